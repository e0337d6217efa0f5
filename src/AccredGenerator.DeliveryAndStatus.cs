/*
 * Formats, writes and delivers the mall sales report files, and tracks on the form which days have
 * all their files. timer1 starts backgroundWorker1, which catches up earlier days and then
 * generates today. timer2 updates the clock and connection label, and calls GetAPIData again when
 * the connection comes back. It then recolors each grid row from the files found on disk.
 * dailydatalist is indexed by grid row index, so it must hold one entry per dgvMainDisplay row in
 * the same order. Closing the window only hides it, unless Exit was chosen and the permission
 * dialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Timers;
using AccredGenerator.model;
using AccredGenerator.enums;
using AccredGenerator.helpers;
using AccredGenerator.entities;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace AccredGenerator
{
    public partial class AccredGenerator : BaseForm
    {
        /// <summary>
        /// Joins the lines with the separator each mall's format uses. For ["A","B"] the result is
        /// "A,B" for SM, "AB" for AYALALAND and "A\nB" for RLC, MEGAWORLD, SHANGRILA and FILINVEST.
        /// Any other mall key returns null rather than an empty string, so callers must handle
        /// null.
        /// </summary>
        public static string SalesFormat(List<string> mylist)
        {
            string mysalesformats = "";
            switch (globalvariables.MallKey)
            {
                case MallKeyword.SM:
                    mysalesformats = String.Join(",", mylist);
                    break;

                case MallKeyword.AYALALAND:
                    mysalesformats = String.Join("", mylist);
                    break;

                case MallKeyword.RLC: case MallKeyword.MEGAWORLD: case MallKeyword.SHANGRILA: case MallKeyword.FILINVEST:
                    mysalesformats = String.Join("\n", mylist);
                    break;

                default:
                    return null;
            }

            return mysalesformats;
        }

        /// <summary>
        /// Chooses the column schema by the daily flag and passes it with the rows to
        /// OleDbHelper.WriteDbfTable: 21 columns for a daily table, 6 for an hourly one. Keys are
        /// backtick-quoted column names and values are their type declarations.
        /// </summary>
        public void CreateDBFFile(string path, string filename, bool daily, List<string> data)
        {
            if (daily)
            {
                Dictionary<string, string> DBFColDaily = new Dictionary<string, string>()
                {
                    {"`TRANDATE`", "Date"},
                    {"`OLDGT`", "Numeric(15, 2)"},
                    {"`NEWGT`", "Numeric(15, 2)"},
                    {"`DLYSALE`", "Numeric(11, 2)"},
                    {"`TOTDISC`", "Numeric(11, 2)"},
                    {"`TOTREF`", "Numeric(11, 2)"},
                    {"`TOTCAN`", "Numeric(11, 2)"},
                    {"`VAT`", "Numeric(11, 2)"},
                    {"`TENTNAME`", "Character(15)"},
                    {"`BEGINV`", "Numeric(15)"},
                    {"`ENDINV`", "Numeric(15)"},
                    {"`BEGOR`", "Numeric(15)"},
                    {"`ENDOR`", "Numeric(15)"},
                    {"`TRANCNT`", "Numeric(9)"},
                    {"`LOCALTX`", "Numeric(11, 2)"},
                    {"`SERVCHARGE`", "Numeric(11, 2)"},
                    {"`NOTAXSALE`", "Numeric(11, 2)"},
                    {"`RAWGROSS`", "Numeric(11, 2)"},
                    {"`DLYLOCTAX`", "Numeric(11, 2)"},
                    {"`OTHERS`", "Numeric(11)"},
                    {"`TERMNUM`", "Numeric(3)"},
                };
                OleDbHelper.WriteDbfTable(path, filename, DBFColDaily, data);
            }
            else
            {
                Dictionary<string, string> DBFColHourly = new Dictionary<string, string>()
                {
                    {"`TRANDATE`", "Date"},
                    {"`HOUR`", "Character(5)"},
                    {"`SALES`", "Numeric(11, 2)"},
                    {"`TRANCNT`", "Numeric(9)"},
                    {"`TENTNAME`", "Character(15)"},
                    {"`TERMNUM`", "Numeric(3)"},
                };
                OleDbHelper.WriteDbfTable(path, filename, DBFColHourly, data);
            }
        }

        #region "Network Types"
        /// <summary>
        /// Saves the data, split at '\n', to both the EOD Reports and TEMP folders, then uploads
        /// the TEMP copy to the FTP root at FTPAddress under the same name. This method does not
        /// create either folder, so both must already exist.
        /// </summary>
        public void SendViaFTP(string data, string fileName, DateTime date)
        {
            string uri = "ftp://" + globalvariables.FTPAddress + "/";
            List<string> listFileNames = new List<string>();

            File.WriteAllLines("EOD Reports\\" + fileName, data.Split('\n'));
            File.WriteAllLines("TEMP\\" + fileName, data.Split('\n'));
            listFileNames.Add(fileName);

            foreach (var f in listFileNames)
            {
                string sourcefile = $"TEMP\\"+ f;

                StreamReader sr = new StreamReader(sourcefile);
                string s = sr.ReadToEnd();
                // The TEMP copy is read back as text and encoded as UTF-8, and ContentLength is
                // set from those bytes so it matches exactly what is written to the request
                // stream.
                byte[] fileContents = Encoding.UTF8.GetBytes(s);
                sr.Close();
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri + f);

                request.Credentials = new NetworkCredential(globalvariables.FTPUserName, globalvariables.FTPPassword);
                request.Method = WebRequestMethods.Ftp.UploadFile;
                request.KeepAlive = true;
                // UsePassive set to false selects active-mode FTP transfers.
                request.UsePassive = false;
                request.ContentLength = fileContents.Length;
                using (System.IO.Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(fileContents, 0, fileContents.Length);
                }
                request.GetResponse();
                FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                response.Close();
                
                // The TEMP copy is removed only after the server has responded; an exception in
                // any earlier step leaves it in TEMP.
                File.Delete(sourcefile);
            }

        }
        /// <summary>
        /// Saves the report to EOD Reports and TEMP, creating either folder if it is missing, then
        /// logs on with the configured network credentials. While impersonating that user, it
        /// copies the TEMP file to the share folder and overwrites any file with the same name. If
        /// the logon fails, nothing is copied and no error is raised. The TEMP copy is left in
        /// place in every case.
        /// </summary>
        public void SendViaNetwork(string data, string fileName, DateTime date)
        {
            string networkName = globalvariables.NetworkAddress;
            string usr = globalvariables.NetworkUserName;
            string pwrd = globalvariables.NetworkPassword;
            string tempfilenamepath = $"TEMP\\{fileName}";
            string destination = networkName + "\\" + fileName;

            // An empty user name or password is replaced by "1" before the logon call.
            if (usr == "") usr = "1";
            if (pwrd == "") pwrd = "1";

            //create directories if it is not located in path
            if (!Directory.Exists(@"EOD Reports\"))
            {
                Directory.CreateDirectory(@"EOD Reports\");
            }

            if (!Directory.Exists(@"TEMP\"))
            {
                Directory.CreateDirectory(@"TEMP\");
            }

            File.WriteAllLines($"EOD Reports\\{fileName}", data.Split('\n'));
            File.WriteAllLines(tempfilenamepath, data.Split('\n'));

            IntPtr tokenHandle = new IntPtr(0);

            //USER LOG IN
            int ret = LogonUser(usr, "domain", pwrd, 9, 0, ref tokenHandle);

            // LogonUser returns zero on failure, so only a nonzero result means tokenHandle holds
            // a usable token.
            if (ret != 0)
            {
                using (WindowsIdentity newId = new WindowsIdentity(tokenHandle))
                using (WindowsImpersonationContext impersonatedUser = newId.Impersonate())
                {
                    // The identity holds its own copy of the token.
                    CloseHandle(tokenHandle);
                    File.Copy(tempfilenamepath, destination, true);
                }
            }

        }
        #endregion
        /// <summary>
        /// Skips the tick while a run is still in progress, so runs never overlap; RunWorkerAsync
        /// throws if the worker is already busy.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (!backgroundWorker1.IsBusy)
            {
                backgroundWorker1.RunWorkerAsync();
            }
        }

        private void AccredGenerator_Load(object sender, EventArgs e)
        {
            // The setting is in minutes and the timer needs milliseconds, so an Interval of 5
            // gives 300000.
            timer1.Interval = 1000 * 60 * globalvariables.Interval;
            timer1.Start();

            // The button column is added after the columns already in the grid, and
            // dgvMainDisplay_CellContentClick handles clicks on it.
            DataGridViewButtonColumn buttonColumn = new DataGridViewButtonColumn();
            buttonColumn.Name = "Send";
            buttonColumn.HeaderText = "Action";
            buttonColumn.Text = "Send/Re-send";
            buttonColumn.UseColumnTextForButtonValue = true;
            dgvMainDisplay.Columns.Add(buttonColumn);
            dgvMainDisplay.CellContentClick += new DataGridViewCellEventHandler(dgvMainDisplay_CellContentClick);
            
            // After each data binding, the columns are sized to their content and the last column
            // fills the remaining width.
            dgvMainDisplay.DataBindingComplete += (o, _) =>
            {
                if (o is DataGridView dgv)
                {
                    dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
                    dgv.Columns[dgv.ColumnCount - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                }
            };

            foreach(DataGridViewColumn column in dgvMainDisplay.Columns)
            {
                column.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
               column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }

            dgvMainDisplay.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

        }

        /// <summary>
        /// Reacts only to the button column in data rows; header clicks have RowIndex -1. The row
        /// index selects the day in dailydatalist, and that single day is regenerated with the flag
        /// argument set to true.
        /// </summary>
        private void dgvMainDisplay_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            var senderGrid = (DataGridView)sender;

            if (senderGrid.Columns[e.ColumnIndex] is DataGridViewButtonColumn && 
                e.RowIndex >= 0)
            {
                GenerateDateRange(dailydatalist[e.RowIndex].Date, dailydatalist[e.RowIndex].Date, true);
            }

        }
        
        /// <summary>
        /// Runs on the worker thread. Earlier days are generated first. For every mall except SM,
        /// today is skipped once LastDateGenerated falls on today; SM regenerates today on every
        /// run.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            AutoGeneratePreviousDays();
            if (globalvariables.MallKey != MallKeyword.SM)
            {
                if (globalvariables.LastDateGenerated.Date == DateTime.Now.Date)
                    return;
            }

            GenerateDateRange(DateTime.Now, DateTime.Now);
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after every worker run, whether or not it generated anything.
            toolStripStatusLabel2.Text = "Last Run:" + DateTime.Now.ToShortTimeString();
        }

        /// <summary>
        /// _ConnectionStatus holds the result from the previous tick. GetAPIData is therefore
        /// called only when the previous check found no connection and this one finds one, not on
        /// every online tick. Row colors are refreshed on every tick, whether online or not.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            tsslTime.Text = DateTime.Now.ToLongTimeString();

            if (Logger.CheckForInternetConnection())
            {
                tssStatus.Text = "ONLINE";
                tssStatus.ForeColor = Color.Green;
                
                if (_ConnectionStatus == false) {
                    GetAPIData();
                }
                _ConnectionStatus = true;
            }
            else
            {
                tssStatus.Text = "OFFLINE";
                tssStatus.ForeColor = Color.Red;
                _ConnectionStatus = false;
            }

            RefreshListStatus();
        }

        private void NotifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Show();
            BringToFront();
            Focus();
        }

        /// <summary>
        /// A close from the title bar (CloseFlag unset) is cancelled and the form is hidden to the
        /// tray. After Exit sets the flag, the form closes only when the permission dialog returns
        /// OK; otherwise it is hidden again.
        /// </summary>
        private void AccredGenerator_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (CloseFlag)
            {
                PermissionForm permissionform = new PermissionForm(true);
                if (permissionform.ShowDialog() == DialogResult.OK)
                {
                    AccredLogger.Instance.Write("[STATUS] Exit");
                }
                else
                {
                    e.Cancel = true;
                    Hide();
                }
            }
            else
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Show();
            CloseFlag = true;
            this.Close();
        }

        /// <summary>
        /// Hiding clears CloseFlag, so a later title-bar close hides the form again instead of
        /// asking for permission.
        /// </summary>
        private void AccredGenerator_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.Visible)
            {
                CloseFlag = false;
            }
        }

        /// <summary>
        /// Yields each calendar day from one date to the other, both inclusive, with the time part
        /// dropped. It steps forward when from is earlier, otherwise backward, so day 3 to day 1
        /// yields day 3, day 2, day 1. Equal dates yield a single day.
        /// </summary>
        public IEnumerable<DateTime> EachDay(DateTime from, DateTime thru)
        {
            if (from < thru)
                for (var day = from.Date; day.Date <= thru.Date; day = day.AddDays(1))
                    yield return day;
            else
                for (var day = from.Date; day.Date >= thru.Date; day = day.AddDays(-1))
                    yield return day;
        }

        #region "Checkers/Refreshers"
        #region Local Function

        /// <summary>
        /// The folder of a day's files, where GenerateTextFile writes them.
        /// </summary>
        private static string GetAccessPath(DateTime date)
        {
            // For malls other than SM and FILINVEST, the four-digit year is appended directly to
            // LocalDrivePath with no separator added, so any separator must come from
            // LocalDrivePath itself.
            return globalvariables.MallKey != MallKeyword.SM && globalvariables.MallKey != MallKeyword.FILINVEST ? globalvariables.LocalDrivePath + date.Year.ToString() : globalvariables.LocalDrivePath;
        }

        /// <summary>
        /// Check if has all the data required files in the EOD Directory on date range select.
        /// </summary>
        /// <returns>Returns the send status of the day and the write time of the first file found</returns>
        public KeyValuePair<Status, string> IsCompleteFilesOfTheDay(DateTime date)
        {
            Dictionary<string, bool> filenames = new Dictionary<string, bool>();
            Dictionary<string, bool> filestateperterminal = new Dictionary<string, bool>();

            string accessPath = GetAccessPath(date);

            KeyValuePair<Status, string> status = new KeyValuePair<Status, string>();

            FileInfo info = null;

            // Builds the set of files a complete day needs for the current mall. RLC and FILINVEST
            // need one set per terminal. If GetTextFileName returns the same name twice,
            // Dictionary.Add throws ArgumentException.
            switch (globalvariables.MallKey)
            {
                case MallKeyword.AYALALAND:
                    filenames.Add(Accreditation.GetTextFileName(date, enums.Type.Daily, "0", false), false);
                    filenames.Add(Accreditation.GetTextFileName(date, enums.Type.Hourly, "0", false), false);
                    filenames.Add(Accreditation.GetTextFileName(date, enums.Type.Daily, "0", true) + ".DBF", false);
                    filenames.Add(Accreditation.GetTextFileName(date, enums.Type.Hourly, "0", true) + ".DBF", false);
                    break;

                case MallKeyword.SM:
                    filenames.Add(Accreditation.GetTextFileName(date, enums.Type.Daily, "0", false), false);
                    // SM also expects a flag file named "Z" followed by the date as yyMMdd and
                    // ".flg".
                    filenames.Add("Z" + date.ToString("yyMMdd") + ".flg", false);
                    break;

                case MallKeyword.MEGAWORLD:
                    filenames.Add(Accreditation.GetTextFileName(date, enums.Type.Daily, "0", false), false);
                    filenames.Add(Accreditation.GetTextFileName(date, enums.Type.Hourly, "0", false), false);
                    filenames.Add(Accreditation.GetTextFileName(date, enums.Type.Discount, "0", true), false);
                    break;

                case MallKeyword.RLC:
                    foreach (var device in globalvariables.deviceslist)
                    {
                        filenames.Add(Accreditation.GetTextFileName(date, enums.Type.Daily, device.TerminalNo, false), false);
                    }
                    break;

                case MallKeyword.SHANGRILA:
                    filenames.Add(Accreditation.GetTextFileName(date, enums.Type.Daily, "0", false), false);
                    break;

                case MallKeyword.FILINVEST:
                    foreach (var device in globalvariables.deviceslist)
                    {
                        filenames.Add(Accreditation.GetTextFileName(date, enums.Type.Daily, device.TerminalNo, false), false);
                        filenames.Add(Accreditation.GetTextFileName(date, enums.Type.Hourly, device.TerminalNo, false), false);
                    }

                    break;

            }

            foreach (var keyValuePair in filenames)
            {
                string filepath = accessPath + "/" + keyValuePair.Key;

                if (File.Exists(filepath))
                {
                    filestateperterminal.Add(keyValuePair.Key, true);
                    // Only the first file found is kept, so its last write time is the one shown
                    // for the day.
                    info ??= new FileInfo(filepath);
                    continue;
                }

                filestateperterminal.Add(keyValuePair.Key, false);
            }

            // With an empty filenames set, such as RLC or FILINVEST with no devices, no file was
            // found, so the day is Unsent.
            if (info != null && filestateperterminal.All(x => x.Value))
            {
                // Sent requires every expected file; none found gives Unsent with no time; a mix
                // gives InComplete. Times are formatted as "MMM dd hh:mm tt".
                status = new KeyValuePair<Status, string>(Status.Sent, info.LastWriteTime.ToString("MMM dd hh:mm tt"));
            }
            else if (filestateperterminal.All(x => !x.Value))
            {
                status = new KeyValuePair<Status, string>(Status.Unsent, "");
            }
            else
            {
                // This branch is reached only when some files exist and others do not, so info is
                // non-null here.
                status = new KeyValuePair<Status, string>(Status.InComplete, info.LastWriteTime.ToString("MMM dd hh:mm tt"));
            }


            // Each call replaces the day's entry, so a refresh on each timer tick keeps one entry
            // per day that has any file.
            fileDataList.RemoveAll(x => x.Date == date);
            // A day with no files gets no fileDataList entry. The exact Date match works because
            // callers pass midnight values taken from EachDay.
            if (info != null)
            {
                fileDataList.Add(new filedata()
                {
                    Date = date,
                    FileInfo = info,
                    FileName = info.Name
                });
            }

            return status;

        }

        /// <summary>
        /// Refresh the status of the datagrid row status.
        /// </summary>
        public void RefreshListStatus()
        {
            // Evaluates each day again from disk so that files written since the last tick are
            // counted.
            foreach (var item in dailydatalist)
            {
                item.Status = IsCompleteFilesOfTheDay(item.Date);
            }

            // Each grid row is colored from the dailydatalist entry at the same index; a grid with
            // more rows than list entries throws ArgumentOutOfRangeException.
            foreach (DataGridViewRow row in dgvMainDisplay.Rows)
            {
                switch (dailydatalist[row.Index].Status.Key)
                {
                    case Status.Sent:
                        row.DefaultCellStyle.BackColor = Color.LawnGreen;
                        break;
                    case Status.Unsent:
                        row.DefaultCellStyle.BackColor = Color.Red;
                        break;
                    case Status.InComplete:
                        row.DefaultCellStyle.BackColor = Color.DarkOrange;
                        break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Calls the generate method for every date in the list of unsent dates.
        /// </summary>
        public void GenerateUngeneratedDates()
        {

            // Only a message is shown here; each listed date is still passed to GenerateDateRange.
            if (!Logger.CheckForInternetConnection())
            {
                MessageBox.Show("Unable to generate unsent dates due to network problems.");
            }

            foreach (var item in ungenerateddatalist)
            {
                GenerateDateRange(item.Date, item.Date);
            }
        }


        #endregion


        #region Form Method

        /// <summary>
        /// Fills the grid list with today and the 30 days before it, newest first, skipping days
        /// before FirstSalesData. Each day starts with placeholder text until GetAPIData supplies
        /// the figures.
        /// </summary>
        private void PopulateDailyDataList()
        {
            //fill data value if not generated
            List<string> initialValue = new List<string>();
            globalvariables.deviceslist.ForEach(data =>
            {
                // Each device contributes a line such as "POS1: FETCHING". The lines are joined
                // with newlines and used for both LastSeries and TotalSales.
                initialValue.Add("POS" + data.TerminalNo + ": FETCHING");
            });
            var placeholder = string.Join(Environment.NewLine, initialValue);
            foreach (DateTime forDate in EachDay(DateTime.Now, DateTime.Now.AddDays(-30)))
            {
                // forDate is at midnight, so a FirstSalesData value with a time part also skips
                // the day it falls on.
                if (forDate < globalvariables.FirstSalesData)
                {
                    continue;
                }

                var daystatus = IsCompleteFilesOfTheDay(forDate);

                dailydatalist.Add(new dailydata()
                {
                    Date = forDate,
                    LastSeries = placeholder,
                    TotalSales = placeholder,
                    Status = daystatus
                });

                if (daystatus.Key == Status.Unsent)
                {
                    // Unsent days are also recorded as separate dailydata objects in
                    // ungenerateddatalist, which GenerateUngeneratedDates works through.
                    ungenerateddatalist.Add(new dailydata() {
                        Date = forDate,
                        LastSeries = placeholder,
                        TotalSales = placeholder,
                        Status = daystatus
                    });
                }
            }

            // Fetches the actual figures after the list is built.
            GetAPIData();

        }
        #endregion
    }
}
