/*
 * Provides a small modal dialog that shows the product name and version and offers a manual update
 * check. The check and any update run on a loading form's background worker. The user must confirm
 * before an available update starts. Failures and exceptions are reported in message boxes rather
 * than thrown.
 */
using ApplicationUpdater;
using AccredGenerator.helpers;
using AccredGenerator.model;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AccredGenerator
{
    public partial class UpdateForm : BaseForm
    {
        public UpdateForm()
        {
            InitializeComponent();
        }

        private void UpdateForm_Load(object sender, EventArgs e)
        {
            DisplayAppDetails();
        }

        private void DisplayAppDetails()
        {
            // "\r\n" puts the version on its own line under the product name.
            lblAppDetails.Text = Application.ProductName + "\r\n" + Application.ProductVersion;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            CheckForUpdates();
        }
        private void CheckForUpdates()
        {
            frmLoad loadForm = new frmLoad("Checking for Updates...", "Loading Screen");
            loadForm.BackgroundWorker.DoWork += (sender1, e1) =>
            {
                using (var appUpdater = new AppUpdater())
                {
                    // Unlike the startup update, this path does not set ForceUpdate; it sets
                    // ManualUpdate instead.
                    appUpdater.ManualUpdate = true;
                    appUpdater.Url = globalvariables.UpdaterURL;
                    appUpdater.ClientId = Convert.ToInt64(globalvariables.UpdaterClientID);
                    appUpdater.ClientSecret = globalvariables.UpdaterClientSecret;
                    appUpdater.DbVersion = new Version("2.9");
                    try
                    {
                        // This call runs on the worker thread, so the message boxes in this block
                        // are shown from that thread.
                        if (appUpdater.CheckForUpdates())
                        {
                            var result = MessageBox.Show("Updates Available. Please Inform your Provider that you are updating Accred Generator.", "Continue Update?", MessageBoxButtons.YesNo);
                            if (result == DialogResult.Yes)
                            {
                                // Invoke moves the message change onto the UI thread that owns the
                                // loading form.
                                this.Invoke((Action)(() =>
                                {
                                    loadForm.Message = "Running Updates...";
                                }));

                                // Start returning false is reported as a failed update; an
                                // exception from it falls through to the catch below.
                                if (!appUpdater.Start())
                                {
                                    MessageBox.Show("Update Failed. Please check your internet connection and try again!");
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show("No Updates available");
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            };
            loadForm.ShowDialog();
        }
    }
}
