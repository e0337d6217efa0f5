/*
 * Builds a small fixed-size confirmation dialog in code: a centered question above OK and Cancel
 * buttons, whose DialogResult values become what ShowDialog returns.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AccredGenerator
{
    /// <summary>
    /// Modal dialog asking to allow a request; OK allows it, Cancel refuses it.
    /// </summary>
    public class PermissionForm : BaseForm
    {
        public PermissionForm(bool closing)
        {
            Label lblQuestion = new Label();
            lblQuestion.Dock = DockStyle.Top;
            lblQuestion.Height = 50;
            lblQuestion.TextAlign = ContentAlignment.MiddleCenter;
            // The closing flag changes only the question text; both variants return the same OK or
            // Cancel results.
            lblQuestion.Text = closing ? "Allow Accred Generator to close?" : "Allow this request?";
            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(60, 56);
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(160, 56);
            Controls.Add(lblQuestion);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            // Enter maps to OK and Escape to Cancel, so the keyboard gives the same results as the
            // buttons.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Text = "Permission";
            ClientSize = new Size(300, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
