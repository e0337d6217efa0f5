using System.Data;
using System.IO;
using System.Windows.Forms;

namespace AccredGenerator.helpers
{
    public static class MessageHelper
    {
        /// <summary>
        /// Overwrites the file with the lines, with no line break after the last.
        /// </summary>
        public static void WriteAllLinesBetter(string path, params string[] lines)
        {
            File.WriteAllText(path, string.Join(System.Environment.NewLine, lines));
        }

        /// <summary>
        /// Shows the table in a modal dialog with a grid and an OK button.
        /// </summary>
        public static void resultbox(DataTable table)
        {
            using (Form form = new Form())
            {
                DataGridView grid = new DataGridView();
                grid.Dock = DockStyle.Fill;
                grid.ReadOnly = true;
                grid.AllowUserToAddRows = false;
                grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                grid.DataSource = table;
                Button btnOK = new Button();
                btnOK.Text = "OK";
                btnOK.Dock = DockStyle.Bottom;
                btnOK.DialogResult = DialogResult.OK;
                form.Controls.Add(grid);
                form.Controls.Add(btnOK);
                form.AcceptButton = btnOK;
                form.Text = "Result";
                form.StartPosition = FormStartPosition.CenterScreen;
                form.ShowDialog();
            }
        }
    }
}
