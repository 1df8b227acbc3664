/*
 * Checks for and installs updates. On load it downloads an update description to a temp file,
 * compares its entries with files in the startup folder and the cache folder, and then prompts,
 * closes or proceeds. Downloads run one at a time: each completion handler renames the cache file
 * and starts the next through DownloadFiles. When none remain, MoveFile ends the main program,
 * copies every item from the cache into the startup folder and relaunches it. DownloadList,
 * MoveList and CacheFolder hold the shared state and are set before downloading starts; ShowUI and
 * ForceUpdate control whether dialogs appear.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using System.Net;
using DorriRel.Properties;

namespace DorriRel
{
	internal partial class FormUpdate : Form
	{
        private const string SERVER_XML_ADDRESS = "http://www.calvevik.example/software/update/info.xml";

        /// <summary>
        /// Cache for downloaded files, under the startup folder; it is created only once the
        /// description has loaded and filtering is about to start.
        /// </summary>
        private static string _CacheFolder = Path.Combine(Application.StartupPath, "update");

        private bool _showUI;
		
        public bool ShowUI
        {
            get
            {
                return _showUI;
            }
            set
            {
                _showUI = value;
                // Setting false minimizes the window and silences every message that goes through
                // MessageShow; dialogs shown directly with MessageBox still appear.
                if (!_showUI)
                {
                    WindowState = FormWindowState.Minimized;
                    Console.WriteLine(WindowState);
                }
                
            }
        }

		/// <summary>
		/// When true, no confirmation is asked: missing files are downloaded automatically and
		/// MoveFile proceeds as if the user agreed.
		/// </summary>
		public bool ForceUpdate { get; set; }

		internal FormUpdate()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
            // The form starts minimized and only becomes Normal once the check finds work to show,
            // or ShowUI asks for the no-update result.
            WindowState = FormWindowState.Minimized;
            StartPosition = FormStartPosition.CenterScreen;
		}

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Starting the check from OnLoad means it runs as soon as Application.Run shows the
            // form.
            UpdateXml();
        }

        #region  check 

        private void UpdateXml()
        {
            WebClient client = new WebClient(); 

            // GetTempFileName creates an empty file with a unique name; the completion handler
            // deletes it on both the error and the success path.
            tempXmlFile = Path.GetTempFileName();

            client.DownloadFileAsync(new Uri(SERVER_XML_ADDRESS), tempXmlFile);

            // Completion and progress events arrive on the UI thread's synchronization context,
            // which is why the handlers touch controls directly.
            client.DownloadFileCompleted +=clientXml_DownloadFileCompleted;
            client.DownloadProgressChanged += clientXml_DownloadProgressChanged;
            
        }


        /// <summary>
        /// Counts retries of the description download across repeated calls.
        /// </summary>
        private int retryCount= 0;
      
        private void clientXml_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            ((WebClient)sender).Dispose();

            if (e.Error != null)
            {
                Logger.Error(LogTypes.Update, "client_DownloadFileError {0} ", e.Error);
                File.Delete(tempXmlFile);
                // The check passes for retryCount 0 to 3, so after the first failure up to four
                // more attempts are made; a fifth failure in a row is only logged and leaves the
                // form as it is.
                if (retryCount <= 3)
                {
                    UpdateXml();
                    retryCount++ ;
                }
              
                return;
            }

            label1.Text = UpdateCaptions.m_Check_finished;
            progressBar1.Visible = false;
            UpdateInfo[] updateInfos = null;
            string[] informations=null;

            try
            {
                // LoadXml returns the entries and, through the out array, the text lines shown in
                // the text box; a parse error is logged and the check ends.
                updateInfos = UpdateInfo.LoadXml(tempXmlFile, out informations);

            }
            catch (Exception ex)
            {

                Logger.Error(LogTypes.Update, "client_DownloadLoadXmlError ,read xml {0} ", ex);
                return;
            }
            finally
            {
                // The finally block removes the temp file whether parsing succeeded or threw,
                // including on the early return.
                File.Delete(tempXmlFile);
            }

            if(!Directory.Exists(_CacheFolder))
            {
                try
                {
                    Directory.CreateDirectory(_CacheFolder);
                }
                catch (Exception ex)
                {
                    Logger.Error(LogTypes.Update, "{0}", ex);
                    return;
                }
            }

            // needMoveFile holds items whose startup-folder copy is missing or older; needDownload
            // is the subset of those with no versioned file in the cache yet.
            List<DownloadItem> needMoveFile = FilterMainFolder(updateInfos);
                    
            List<DownloadItem> needDownload = FilterTempFolder(needMoveFile);

            DownloadList = needDownload;
            MoveList = needMoveFile;
                    
            CacheFolder = _CacheFolder;
            labelCount.Visible = true;
            // With ForceUpdate, a fully cached set goes straight to MoveFile, missing files are
            // downloaded first through the button handler, and nothing to do closes the form.
            if (ForceUpdate)
            {

                // first time , local file have all latest allready.
                if(needDownload.Count == 0 && needMoveFile.Count > 0)
                {
                    Logger.Info("client_Forced update file counts{0}", needMoveFile.Count);
                    DeployUpdateFile();
                    MoveFile();
                }
                // else may be first time,need download some file, or never time.
                else if (needDownload.Count > 0)
                {
                    Logger.Info("client_Forced update and  download file count{0}", needDownload.Count);
                    // Passing nulls works because the handler ignores its arguments; it builds the
                    // download client and starts the chain.
                    buttonUpdateNow_Click(null, null);
                }
                else
                {
                    // third time, have all latest file alleady.
                    Close();
                }
            }
            else
            {
                // Without ForceUpdate the window is shown with the release notes and file count,
                // and installation waits for the user to press the button.
                if (needMoveFile.Count > 0)
                {
                    SetInformations(informations);
                    WindowState = FormWindowState.Normal;
                    labelCount.Text = string.Format(UpdateCaptions.m_Update_file_count, needMoveFile.Count);
                    buttonUpdateNow.Text = UpdateCaptions.m_Update_now;
                }
                else if (needDownload.Count > 0)
                {
                    SetInformations(informations);
                    WindowState = FormWindowState.Normal;
                    labelCount.Text = string.Format(UpdateCaptions.m_Update_file_count, needDownload.Count);
                    buttonUpdateNow.Text = UpdateCaptions.m_download_and_updated;
                }
                else if (needMoveFile.Count == 0)
                {
                    // Nothing to install: the button is disabled, and the form closes unless
                    // ShowUI asks to display this result.
                    labelCount.Text = UpdateCaptions.m_No_files_need_to_be_updated;
                    buttonUpdateNow.Enabled = false;
                    if (!ShowUI)
                    {
                        this.Close();
                    }
                    else
                    {
                        WindowState = FormWindowState.Normal;
                    }
                }
            }
            Logger.Info("client_DownloadFileCompleted info.xml download complete");
        }

        private void clientXml_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            progressBar1.Visible = true;
            label1.Text = UpdateCaptions.m_Is_checking_update;
            labelCount.Visible = false;
            // The same progress bar is reused later for the file downloads.
            this.progressBar1.Value = e.ProgressPercentage;

        }


        private static List<DownloadItem> FilterTempFolder(List<DownloadItem> needMoveFile)
        {
            List<DownloadItem> needDownload = new List<DownloadItem>();
            foreach (var item in needMoveFile)
            {
                var finalName = Path.GetFileName(item.DownloadLink);
                string path = Path.Combine(_CacheFolder, finalName + item.FileVersion + ".tmp");
                if (!File.Exists(path))
                {
                    needDownload.Add(item); 
                } 
            } 
            return needDownload;
        }
        
        /// <summary>
        /// Expands each outdated entry into its main file followed by its accessory files, all
        /// carrying the entry's version; AccessoryRename is read by the same index as
        /// AccessoryDownloadLink.
        /// </summary>
        private static List<DownloadItem> FilterMainFolder(UpdateInfo[] infos)
        {
            Logger.Info("GetUpdateInfoListCompleted updateInfos count {0}", infos.Length);

            List<UpdateInfo> updateInfos = CompareMainFolder(infos, Application.StartupPath);

            List<DownloadItem> updateItemList = new List<DownloadItem>();

            foreach (var item in updateInfos)
            {
                updateItemList.Add(new DownloadItem(item.DownloadLink, item.Rename, item.FileVersion));
                for (int count = 0; count < item.AccessoryDownloadLink.Length; count++)
                {
                    updateItemList.Add(new DownloadItem(item.AccessoryDownloadLink[count], item.AccessoryRename[count], item.FileVersion));
                }

                // Logged inside the loop, so each line shows the running total after that entry.
                Logger.Info("GetUpdateInfoListCompleted updateItemList count {0}", updateItemList.Count);
            }
            return updateItemList;
        }

      private static List<UpdateInfo> CompareMainFolder(IEnumerable<UpdateInfo> fileList, String folder)
        {
            List<UpdateInfo> needUpdateInfo = new List<UpdateInfo>();

            foreach (var updateInfo in fileList)
            {
                var fileName = Path.GetFileName(updateInfo.DownloadLink);
                String localfile = Path.Combine(folder, fileName ?? string.Empty);

                if (File.Exists(localfile))
                {
                    Version localVersion = Util.GetExecutableFileVersion(localfile);

                    if (localVersion == null || localVersion < new Version(updateInfo.FileVersion))
                    {
                        needUpdateInfo.Add(updateInfo);
                        Logger.Error(LogTypes.Update, "The downloaded file's version is not the same as {0}.", localfile);
                    }
                }
                else
                {
                    needUpdateInfo.Add(updateInfo);
                }
            }

            return needUpdateInfo;
        }

        public void SetInformations(string[] infos)
        {
            StringBuilder sb = new StringBuilder();

            foreach (var item in infos)
            {
                sb.AppendLine(item);
            }
            textBox1.Text = sb.ToString();
        }

        #endregion

        #region 下载升级文件

         /// <summary>
         /// Created by the update button and shared by every file download; OnClosed disposes it if
         /// it exists.
         /// </summary>
         WebClient _clientDownloadFile = null;

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if(_clientDownloadFile != null)
            {
                _clientDownloadFile.Dispose();
            }
        }

        private void _clientDownloadFile_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            this.progressBar1.Value = e.ProgressPercentage;
        }

        private void _clientDownloadFile_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                try
                {
                    
                    foreach (var item in this._downloadList)
                    {
                        // UserState carries the hash code passed to DownloadFileAsync;
                        // DownloadItem does not override GetHashCode, so this matches the item
                        // object that started this download.
                        int hashCode = (int)e.UserState;
                        var name = Path.GetFileName(item.DownloadLink);
                        if (item.GetHashCode() == hashCode)
                        {
                            // The download lands in name.tmp and is copied to the versioned cache
                            // name; the unversioned file is removed only when the copy reports
                            // success.
                            string tmpPath = Path.Combine(_saveFolder, name + ".tmp");
                            string finalPath = Path.Combine(_saveFolder, name + item.FileVersion + ".tmp");
                            if (Util.CopyFile(tmpPath, finalPath))
                            {
                                File.Delete(tmpPath);
                            }
                            // Setting TempPath to an existing file makes IsFinish true, so
                            // DownloadFiles moves on to the next item.
                            item.TempPath = Path.Combine(_saveFolder, name + item.FileVersion + ".tmp");

                            // FinalPath is the Rename value under the startup folder, or the
                            // link's file name when Rename is empty.
                            if (string.IsNullOrEmpty(item.Rename))
                            {
                                item.FinalPath = Path.Combine(Application.StartupPath, Path.GetFileName(item.DownloadLink));
                            }
                            else
                            {
                                item.FinalPath = Path.Combine(Application.StartupPath, item.Rename);
                            }
                            break;
                        }

                    };
                }
                catch (Exception ex)
                {
                    Logger.Exception(LogTypes.Update, ex);
                    MessageShow(ex.Message, UpdateCaptions.m_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    
                }
                
            }
            else
            {
                // A failed download shows an error and stops the chain; the remaining items are
                // not attempted.
                MessageShow(UpdateCaptions.m_update_failed, UpdateCaptions.m_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Reached after success and also after a caught exception in the loop above.
            DownloadFiles();

        }
       
        public void MessageShow(string message, string title, MessageBoxButtons button, MessageBoxIcon icon)
        {
            // Every message routed here is dropped when ShowUI is false.
            if(!ShowUI)
            {
                return;
            }
            MessageBox.Show(message, title, button, icon);
        }


		#endregion

		#region  manipulate UI


		private void buttonCancel_Click(object sender, EventArgs e)
		{
            Close();
		}

        private void DeleteFile(string file)
        {
            // Retries the delete for as long as the user answers Retry; a successful delete or a
            // Cancel answer ends the loop.
            DialogResult rt = DialogResult.Retry;
            while (rt == DialogResult.Retry)
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    string text = string.Format("delete file error {0}", file);
                    Util.WriteLog(text, ex);
                    rt = MessageBox.Show(UpdateCaptions.m_delete_using_file_error,
                        UpdateCaptions.m_delete_file,
                        MessageBoxButtons.RetryCancel,
                        MessageBoxIcon.Question);
                    continue;
                }
                break;
            }
        }

     

        private void DownloadFiles()
        {
            int count = 0;
            // Walks the list in order and starts only the first item whose cache file is not in
            // place, then returns; its completion handler calls back here, so files download one
            // after another. For the third of five items the label receives 3 and 5.
            foreach (var item in _downloadList)
            {
                count++;
                if (!item.IsFinish)
                {
                    string url = item.DownloadLink;
                    string fileName = Path.Combine(_saveFolder, Path.GetFileName(url) + ".tmp");
                    labelCount.Text = string.Format(UpdateCaptions.l_download_state_format, count, _downloadList.Count);
                    Uri uri = new Uri(url, UriKind.Absolute);
                    _clientDownloadFile.DownloadFileAsync(uri, fileName, item.GetHashCode());
                    return;
                }
            }
            progressBar1.Value = 100;
            this.progressBar1.Refresh();
            // Once every item is finished, the move is queued to the thread pool and marshalled
            // back with Invoke, so this call returns before MoveFile shows its dialogs on the UI
            // thread.
            System.Threading.WaitCallback method = new WaitCallback((obj) =>
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    if (_updateList.Count > 0)
                    {
                        MoveFile();
                    }
                    else
                    {
                        MessageShow(UpdateCaptions.m_No_files_need_to_be_updated,
                            UpdateCaptions.m_Information,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                }));
            });
            System.Threading.ThreadPool.QueueUserWorkItem(method);

        }
   
        
        /// <summary>
        /// copy file
        /// </summary>
        public void MoveFile()
        {
            DialogResult dia;
            // ForceUpdate answers yes without asking; otherwise a Yes/No box with
            // ServiceNotification is shown even when ShowUI is false.
            if (ForceUpdate)
            {
                dia = DialogResult.Yes;
            }
            else
            {
                dia = MessageBox.Show(UpdateCaptions.m_The_download_is_complete_it_update,
                    UpdateCaptions.m_Prompted_to_update,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1,
                    MessageBoxOptions.ServiceNotification);
            }

            const string process = "BriviNor";
            if (dia == DialogResult.Yes)
            {
                /*
                set the temp file value
                */
                DeployUpdateFile();

                // KillProcess is retried until it succeeds; under ForceUpdate a single failure
                // cancels, and a Cancel answer returns without closing the form or exiting.
                while (!Util.KillProcess(process))
                {
                    if (ForceUpdate)
                    {
                        dia = DialogResult.Cancel;
                    }
                    else
                    {
                        dia = MessageBox.Show(
                            UpdateCaptions.m_Please_exit_the_main_program_try_again,
                            UpdateCaptions.m_error,
                            MessageBoxButtons.RetryCancel,
                            MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button1);
                    }
                    if (dia == DialogResult.Cancel)
                    {
                        return;
                    }
                }
                // Waits 500 milliseconds after the process is ended and before any file is
                // overwritten.
                Thread.Sleep(500);

                if (MoveFiles())
                {
                    MessageShow(UpdateCaptions.m_Updated_successfully,
                        UpdateCaptions.m_Information,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);

                    try
                    {
                        // On success the whole cache folder is removed and the main executable
                        // restarted; a failure in either step is only logged.
                        Directory.Delete(_saveFolder, true);
                    }
                    catch (Exception ex)
                    {
                        Util.WriteLog("when update success delete cachefolder " + _saveFolder, ex);
                    }

                    try
                    {
                        string file = Path.Combine(Application.StartupPath, "brivinor.exe");
                        if(File.Exists(file))
                        {
                            System.Diagnostics.Process.Start(file);
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(LogTypes.Update, "{0}", ex);
                    }
                    


                }
                else
                {
                    // On failure the cache folder is kept, and its path is put in the message so
                    // files can be replaced by hand.
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(UpdateCaptions.i_Update_file_error);
                    sb.AppendLine("");
                    sb.AppendLine(UpdateCaptions.i_Can_be_manually_updated);
                    sb.AppendLine(_saveFolder);
                    sb.AppendLine(UpdateCaptions.i_Procedures_for_the_replacement_BriviNor);
                    MessageShow(sb.ToString(), UpdateCaptions.m_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // Whether the user declined or the copy ran, the form closes and the whole application
            // exits.
            Close();
            Application.Exit();

        }

     

        /// <summary>
        /// Copies items in list order and stops at the first failed copy or exception; files copied
        /// before that stay in the startup folder.
        /// </summary>
        private bool MoveFiles()
        {
            try
            {
                foreach (var item in _updateList)
                {
                    if (!Util.CopyFile(item.TempPath, item.FinalPath))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Util.WriteLog("Move file error targetfolder", ex);
                return false;
            }
        }

        private void DeployUpdateFile()
        {
            /*
             * 本地缓存文件命名规则 
             * 名字为源文件名 + 版本号 + ".tmp"
             * 根据本地temp文件修改文件最终文件信息 
             */
            for (int i = 0; i < _updateList.Count; i++)
            {
                _updateList[i].TempPath = Path.Combine(_saveFolder, Path.GetFileName(_updateList[i].DownloadLink) + _updateList[i].FileVersion + ".tmp");
                if (string.IsNullOrEmpty(_updateList[i].Rename))
                {
                    _updateList[i].FinalPath = Path.Combine(Application.StartupPath, Path.GetFileName(_updateList[i].DownloadLink));
                }
                else
                {
                    _updateList[i].FinalPath = Path.Combine(Application.StartupPath, _updateList[i].Rename);
                }
            }
        }


        #endregion

        /// <summary>
        /// Minimizing to the tray hides the form and shows the notify icon; clicking the icon
        /// reverses both.
        /// </summary>
        private void buttonMinSize_Click(object sender, EventArgs e)
        {
            this.Hide();
            this.notifyIcon1.Visible = true;  

        }

        private void notifyIcon1_Click(object sender, EventArgs e)
        {
            Show();
            notifyIcon1.Visible = false;
        }

        /// <summary>
        /// Iterated by DownloadFiles and the download completion handler, while _updateList behind
        /// MoveList is used by DeployUpdateFile and MoveFiles; both are set together once filtering
        /// ends.
        /// </summary>
        List<DownloadItem> _downloadList;

        public List<DownloadItem> DownloadList
        {
            get { return _downloadList; }
            set { _downloadList = value; }
        }

        List<DownloadItem> _updateList ;

        public List<DownloadItem> MoveList
        {
            get { return _updateList; }
            set { _updateList = value; }
        }

        string _saveFolder;
        /// <summary>
        /// Static, so it holds the path of the latest description download across retries.
        /// </summary>
        static string tempXmlFile;

        public string CacheFolder
        {
            get { return _saveFolder; }
            set { _saveFolder = value; }
        }

        /// <summary>
        /// Also called directly with null arguments in the forced path; it creates a fresh client,
        /// attaches handlers and starts the first download.
        /// </summary>
        private void buttonUpdateNow_Click(object sender, EventArgs e)
        {           
            label1.Text = UpdateCaptions.m_DownLoadFiles;
            progressBar1.Visible = true;
            buttonUpdateNow.Enabled = false;
            _clientDownloadFile = new WebClient();
            _clientDownloadFile.DownloadFileCompleted += new AsyncCompletedEventHandler(_clientDownloadFile_DownloadFileCompleted);
            _clientDownloadFile.DownloadProgressChanged += new DownloadProgressChangedEventHandler(_clientDownloadFile_DownloadProgressChanged);
            DownloadFiles();
          
        }


    }
}
