/*
 * Shows a message-only dialog with no control box while its public BackgroundWorker runs; DoWork
 * handlers are attached from outside before the form is shown.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AccredGenerator
{
    /// <summary>
    /// Modal loading dialog: starts its worker once shown and closes when the work completes,
    /// also when it threw.
    /// </summary>
    public class frmLoad : BaseForm
    {
        private Label lblMessage;

        public BackgroundWorker BackgroundWorker { get; } = new BackgroundWorker();

        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        public frmLoad(string message, string title)
        {
            lblMessage = new Label();
            lblMessage.Dock = DockStyle.Fill;
            lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            lblMessage.Text = message;
            Controls.Add(lblMessage);
            Text = title;
            ClientSize = new Size(420, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            // Starting on Shown lets DoWork be attached after construction and puts the form on
            // screen before completion tries to close it.
            Shown += (sender, e) => BackgroundWorker.RunWorkerAsync();
            // Close runs whether the work succeeded, threw or was cancelled, since the event
            // arguments are not inspected.
            BackgroundWorker.RunWorkerCompleted += (sender, e) => Close();
        }
    }
}
