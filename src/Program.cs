/*
 * Entry point for the updater: it exits quietly if another instance holds the named mutex, and
 * refuses to run unless the main executable sits beside it. It then reads two optional arguments
 * and runs the update form with them.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace DorriRel
{
	static class Program
    {
        class SingletApp
        {
            const string MUTEX_NAME = "calvevik update";
            static Mutex _Mutex;

            public static bool IsAnotherRunning()
            {
                bool createdNew;

                // Requests initial ownership of a named mutex; createdNew is false when it already
                // existed. Keeping it in a static field holds the mutex for the life of the
                // process.
                _Mutex = new Mutex(true, MUTEX_NAME, out createdNew);
                return !createdNew;
            }
        }


        /// <summary>
        /// Main entry for the program.
        /// </summary>
		[STAThread]
        static void Main(string[] args)
		{
            if (SingletApp.IsAnotherRunning())
            {
                return;
            }

            if (!File.Exists(Path.Combine(Application.StartupPath, "brivinor.exe")))
            {
                Logger.Error(LogTypes.Update,
                    "not found brivinor.exe file ,application start path is  {0}", 
                    Application.StartupPath);
                MessageBox.Show(UpdateCaptions.m_Not_found_BriviNor,
                    UpdateCaptions.m_Directory_is_not_correct, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
                return;
            }
            bool show = false ;
            bool force = false;
            if (args != null && args.Length > 0)
            {
                                
                // Both arguments compare case-insensitively: "MessageBox Force" sets show and
                // force, while any other first word followed by "force" sets only force, keeping
                // dialogs suppressed.
                if (args[0].Equals("messagebox", StringComparison.OrdinalIgnoreCase))
                {
                    show = true;
                }

                if(args.Length > 1 && args[1] != null)
                {
                    if(string.Compare(args[1],"force",true) == 0)
                    {
                        force = true;
                    }
                }
            }


            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            FormUpdate update = new FormUpdate();
            update.ShowUI = show;
            update.ForceUpdate = force;
            Application.Run(update);

		}
        
	}
}
