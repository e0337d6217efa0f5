/*
 * Starts the program. It loads configuration, runs an optional forced update behind a loading
 * form, enforces a single running instance and then shows the main form. If configuration cannot
 * be read, the program exits before any window opens.
 */
using ApplicationUpdater;
using AccredGenerator.enums;
using AccredGenerator.helpers;
using AccredGenerator.model;
using System;
using System.Threading;
using System.Windows.Forms;

namespace AccredGenerator
{
    static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // StartupUpdate and the updater settings below are read only after this call succeeds.
            if(!ConfigGetter.GetConfigDetails())
            {
                return;
            }

            if (globalvariables.StartupUpdate)
            {
                frmLoad loadForm = new frmLoad("Please wait while Accred Generator is checking system updates.", "Loading Screen");
                // The update runs on the loading form's background worker, and ShowDialog blocks
                // Main while that form is open.
                loadForm.BackgroundWorker.DoWork += (sender1, e1) =>
                {
                    using (var appUpdater = new AppUpdater())
                    {
                        appUpdater.Url = globalvariables.UpdaterURL;
                        // Convert.ToInt64 throws FormatException if the configured client ID is
                        // not numeric.
                        appUpdater.ClientId = Convert.ToInt64(globalvariables.UpdaterClientID);
                        appUpdater.ClientSecret = globalvariables.UpdaterClientSecret;
                        appUpdater.DbVersion = new Version("2.9");
                        // The startup path sets ForceUpdate, whereas the manual check in
                        // UpdateForm sets ManualUpdate and asks the user first.
                        appUpdater.ForceUpdate = true;
                        appUpdater.Start();
                        Thread.Sleep(1000);
                    }
                };
                loadForm.ShowDialog();
            }

            // The mutex is named after the product, so each copy of the program competes for the
            // same one. The update check above runs before this, so a second copy still performs
            // it.
            using (Mutex mutex = new Mutex(false, Application.ProductName))
            {
                // It waits up to 1000 ms for the mutex before treating the program as already
                // open.
                if (!mutex.WaitOne(1000, false))
                {
                    MessageBox.Show("Application is already open");
                    return;
                }

                // Application.Run sits inside the using block, so the mutex is held until the main
                // form closes.
                Application.Run(new AccredGenerator());
            }

            
        }
    }
}
