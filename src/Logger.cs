/*
 * Appends timestamped lines to one log file per log type, in a logs folder beside the assembly. A
 * single instance is built on first use, and building it renames oversized logs before any
 * writing. Info always writes as the Update type, while Error and Exception take the type from the
 * caller; failures while logging are swallowed.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace DorriRel
{
    public class Logger
    {
       
        private static Logger instance;

        private LogLevels baseLogLevel;
        private string _logFolder;

        private static Logger Instance
        {
            get
            {
                // Lazily creates the instance on first access, with the logs folder next to the
                // assembly that holds Logger.
                return instance
                       ??
                       (instance =
                        new Logger(Path.Combine(Path.GetDirectoryName(Assembly.GetAssembly(typeof (Logger)).Location),
                            "logs")));
            }
        }

        public static void Info(string logFormat, params object[] args)
        {
            Instance.WriteLog(LogTypes.Update, LogLevels.Info, logFormat, args);
        }
        public static void Error(LogTypes logType, string logFormat, params object[] args)
        {
            Instance.WriteLog(logType, LogLevels.Error, logFormat, args);
        }


        public static void Exception(LogTypes logType, Exception ex)
        {
            Error(logType, "{0}", ex);
        }


        private Logger(string folder)
        {
            _logFolder = folder;
            BackupLogs();
        }

        private void BackupLogs()
        {
            try
            {

                foreach (var item in Enum.GetNames(typeof(LogTypes)))
                {
                    string logFile = Path.Combine(_logFolder, string.Format("{0}.log", item));
                    if (File.Exists(logFile))
                    {
                        var info = new FileInfo(logFile);
                        // A log over 2 * 1024 * 1024 = 2,097,152 bytes is renamed to
                        // type_timestamp.log, the timestamp being UTC file time, so the next write
                        // starts a fresh file.
                        if (info.Length > 2 * 1024 * 1024)
                        {
                            info.MoveTo(Path.Combine(_logFolder, string.Format("{0}_{1}.log", item, DateTime.Now.ToFileTimeUtc())));
                        }
                    }
                }
            }
            catch
            {
            }

        }
       

        private StreamWriter GetStreamWriter(LogTypes logType)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(_logFolder);
            // Create succeeds when the folder already exists, so calling it on each write keeps
            // the folder present.
            directoryInfo.Create();
            return File.AppendText(Path.Combine(_logFolder, string.Format("{0}.log", logType)));
        }

        private void WriteLog(LogTypes logType, LogLevels logLevel, string logFormat, params object[] args)
        {
            // Only levels whose value is not above baseLogLevel are written; the field is never
            // assigned here, so it keeps the enum's default value.
            if (logLevel <= baseLogLevel)
            {
                try
                {
                    DateTime datetime = DateTime.Now;
                    StringBuilder sb = new StringBuilder();
                    string message = string.Format(logFormat, args);
                    sb.AppendFormat("<{0}><{1}>[{2}] {3}", logLevel, datetime, logType, message);

                    // Locks the singleton so concurrent writers do not open the same file
                    // together; the file is reopened and closed for each line.
                    lock (instance)
                    {
                        using (StreamWriter writer = GetStreamWriter(logType))
                        {
                            writer.WriteLine(sb.ToString());
                        }
                    }
                }
                catch 
                {
                }
            }
        }
    }
}
