/*
 * Helpers the updater uses to read a four-part file version, create folders, copy files and end a
 * running process. Failures are logged through WriteLog, which calls Logger at error level under
 * LogTypes.Update. CreateFolder also shows a localized error box built from UpdateCaptions, while
 * the other helpers return false or null and leave any message to the caller. KillProcess asks the
 * user to close extra copies before it ends the one that is left.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace DorriRel {
    internal static class Util {
        public static void WriteLog(string txt, Exception ex) {
            // With no text only the exception is written; otherwise the text comes first, as in
            // "create folder " followed by the exception.
            if (string.IsNullOrEmpty(txt)) {
                Logger.Error(LogTypes.Update, "{0}", ex);
            } else {
                Logger.Error(LogTypes.Update, "{0} {1}", txt, ex);
            }
        }

        /// <summary>
        /// 获取exe文件的修订号
        /// </summary>
        public static Version GetExecutableFileVersion(string filename) {
            try {
                if (!string.IsNullOrEmpty(filename) && File.Exists(filename)) {
                    FileVersionInfo dllInfo = FileVersionInfo.GetVersionInfo(filename);

                    string fileVersion = dllInfo.FileVersion;
                    if (!string.IsNullOrEmpty(fileVersion)) {
                        string[] ss = fileVersion.Split('.', ',');
                        if (ss.Length == 4)
                            return new Version(Convert.ToInt32(ss[0]),
                                Convert.ToInt32(ss[1]),
                                Convert.ToInt32(ss[2]),
                                Convert.ToInt32(ss[3]));
                    }
                }
            } catch {
                //不抛异常，只返回null
            }
            return null;
        }

        public static bool CreateFolder(string folder) {
            try {
                // CreateDirectory does nothing if the folder already exists, so true also covers a
                // folder that was already there.
                Directory.CreateDirectory(folder);
                return true;
            } catch (NotSupportedException ex) {
                WriteLog("create folder ", ex);
                string summary = UpdateCaptions.m_Not_support_this_operation + Environment.NewLine + ex.Message;
                MessageBox.Show(summary, UpdateCaptions.m_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            } catch (PathTooLongException ex) {
                WriteLog("create folder ", ex);
                string summary = UpdateCaptions.m_Path_is_too_long + Environment.NewLine + ex.Message;
                MessageBox.Show(summary, UpdateCaptions.m_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            } catch (UnauthorizedAccessException ex) {
                WriteLog("create folder ", ex);
                string summary = UpdateCaptions.m_Not_have_access_to + Environment.NewLine + ex.Message;
                MessageBox.Show(summary, UpdateCaptions.m_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            } catch (Exception ex) {
                WriteLog("create folder ", ex);
                string exMessage = UpdateCaptions.m_Unknown_error + Environment.NewLine + ex.Message;
                // Only unknown errors are also written to the system event log, under the source
                // name Application.
                System.Diagnostics.EventLog.WriteEntry("Application", ex.ToString(), System.Diagnostics.EventLogEntryType.Error);
                MessageBox.Show(exMessage, UpdateCaptions.m_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }


        public static bool CopyFile(string sourceFile, string targetFile) {
            // The source stays and an existing target is overwritten.
            try {
                string folder = Path.GetDirectoryName(targetFile);
                // GetDirectoryName gives null for a root path and an empty string for a bare file
                // name, so such targets are refused rather than copied.
                if (string.IsNullOrEmpty(folder)) {
                    Logger.Error(LogTypes.Update, "folder name is null    {0}", folder);
                    return false;
                }

                if (!Directory.Exists(folder)) {
                    Directory.CreateDirectory(folder);
                }
                File.Copy(sourceFile, targetFile, true);
                return true;
            } catch (Exception ex) {
                WriteLog(string.Format("source file {0}, targetfile {1}",
                    sourceFile, targetFile), ex);
                return false;
            }
        }

        /// <summary>
        /// 结束进程
        /// </summary>
        public static bool KillProcess(string procName) {
            try {
                Process[] ps = Process.GetProcessesByName(procName);
                // The loop repeats until at most one instance is left or the user cancels; each
                // Retry reads the process list again after the user has closed some copies.
                while (ps.Length > 1) {
                    DialogResult r = MessageBox.Show(UpdateCaptions.m_System_i_currently_running_more_than_one_brivinor_exe_turn_off_the_other_try_keep_one,
                        UpdateCaptions.m_Warning, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                    if (r == DialogResult.Cancel)
                        return false;
                    ps = Process.GetProcessesByName(procName);
                }

                // With no instance running there is nothing to end and the method still returns
                // true, so callers can go on either way.
                if (ps.Length == 1) {
                    ps[0].Kill();
                }
                return true;
            } catch (Exception ex) {
                WriteLog("kill process ", ex);
                return false;
            }
        }
    }
}
