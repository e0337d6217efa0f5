/*
 * Runs a Windows Forms window that shows the configured mall and tenant settings and produces
 * per-day output through GenerateTextFile over a span of dates. A span is run either from the
 * Generate button or automatically for days missed since the last run. The last finished day is
 * kept in ini.txt under the local drive path and mirrored in globalvariables.LastDateGenerated:
 * AutoGeneratePreviousDays reads it and GenerateDateRange advances it. Each day's outcome is
 * written to AccredLogger, and manual runs also show a result table. getData and getDataString
 * post a device id, token and date to the configured endpoints and return parsed JSON or raw text.
 */
using AccredGenerator.entities;
using AccredGenerator.helpers;
using AccredGenerator.model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Timers;
using System.Windows.Forms;

namespace AccredGenerator
{
    public partial class AccredGenerator : BaseForm
    {
        #region Declaration
        /// <summary>
        /// Cleared to false in InitializeConfigDetails and only settable from inside the form.
        /// </summary>
        public bool CloseFlag { get; private set; }
        /// <summary>
        /// SetLastError on both imports lets Marshal.GetLastWin32Error report why a failed call
        /// failed.
        /// </summary>
        [DllImport("advapi32.DLL", SetLastError = true)]
        private static extern int LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);
        private bool _ConnectionStatus = false;
        /// <summary>
        /// Bound to dgvMainDisplay in the constructor, and a BindingList raises ListChanged, so
        /// edits to this list show up in the grid.
        /// </summary>
        private BindingList<dailydata> dailydatalist = new BindingList<dailydata>();
        private List<dailydata> ungenerateddatalist = new List<dailydata>();
        private List<filedata> fileDataList = new List<filedata>();

        private IContainer components;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label lblMallCode;
        private Label lblContractNo;
        private Label lblClassCode;
        private Label lblOutletNo;
        private Label lblSalesType;
        private Label lblMachineNo;
        private Label lblSerialNo;
        private Label lblTenantNo;
        private Label label9;
        private Label lblTradeCode;
        private Button btnGenerate;
        private Label label12;
        private TextBox tbUri;
        private System.Windows.Forms.Timer timer1;
        private BackgroundWorker backgroundWorker1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel tsslTime;
        private System.Windows.Forms.Timer timer2;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private DateTimePicker dtpDate;
        private Label label13;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn Device;
        private DataGridViewTextBoxColumn DeviceToken;
        private Label label10;
        private Label lblInterval;
        private ToolStripStatusLabel toolStripStatusLabel3;
        private DateTimePicker dateTimeTo;
        private ComboBox cbGenType;
        private NotifyIcon notifyIcon1;
        private ContextMenuStrip _contextMenuStrip;
        private ToolStripMenuItem exitToolStripMenuItem;
        private DataGridView dgvMainDisplay;
        private ToolStripStatusLabel tssStatus;
        private DataGridViewTextBoxColumn Date;
        private DataGridViewTextBoxColumn LastSeries;
        private DataGridViewTextBoxColumn TotalSales;
        #endregion

        #region Constructors
        /// <summary>
        /// The designer controls must exist before InitializeConfigDetails writes to them, and the
        /// grid is bound only after the list-building calls have run.
        /// </summary>
        public AccredGenerator()
        {
            InitializeComponent();
            InitializeConfigDetails();
            PopulateDailyDataList();
            GenerateUngeneratedDates();
            RefreshListStatus();
            dgvMainDisplay.DataSource = dailydatalist;
            KeyPreview = true;
        }
        #endregion
        #region Methods

        #region Utilities
        private void AutoGeneratePreviousDays()
        {
            //check latest date on ini.txt
            try
            {
                // Each line is split at its first '=' only, so values may contain '='. Keys are
                // lower-cased and trimmed. A line without '=' or a repeated key throws, and the
                // catch below handles it.
                var ini = File.ReadAllLines(globalvariables.LocalDrivePath + "/" + "ini.txt")
                .Select(l => l.Split(new[] { '=' }, 2))
                .ToDictionary(s => s[0].ToLower().Trim(), s => s[1].Trim());
                // A value that does not parse throws and lands in the catch below.
                globalvariables.LastDateGenerated = DateTime.Parse(ini["lastdategenerated"]);
                // Only a marker older than yesterday triggers a run. For example, a marker three
                // days back runs that day through yesterday, while a marker of yesterday or today
                // does nothing.
                if (globalvariables.LastDateGenerated.Date < DateTime.Now.AddDays(-1).Date)
                {
                    // The range includes the marker day itself, because GenerateDateRange loops
                    // down to DateTimeFrom inclusive, so that day is produced again.
                    GenerateDateRange(globalvariables.LastDateGenerated, DateTime.Now.AddDays(-1), false, 0);
                }
            }
            catch (Exception ex)
            {
                // Any read or parse failure falls back to yesterday. A later range ending
                // yesterday then leaves ini.txt unchanged, since it is not after the marker.
                globalvariables.LastDateGenerated = DateTime.Now.AddDays(-1);
            }
        }
        /// <summary>
        /// Without a connection it returns at once, and manual runs alert the user. Otherwise each
        /// day's result is logged, the status bar is stamped and the marker may advance. For manual
        /// runs the results are shown in a table.
        /// </summary>
        private void GenerateDateRange(DateTime DateTimeFrom, DateTime DateTimeTo, bool manual = false, int type = 0)
        {
            if (!Logger.CheckForInternetConnection())
            {
                if (manual)
                {
                    MessageBox.Show("Please check your internet connection");
                }
                return;
            }
            DataTable ResultTable = new DataTable();
            ResultTable.Columns.Add("Date");
            ResultTable.Columns.Add("Status");
            ResultTable.Columns.Add("Note");
            // Walks newest to oldest and compares dates only. From two days before To gives three
            // passes (To, To minus one, From). When From is after To, no day runs.
            for (DateTime date = DateTimeTo; date.Date >= DateTimeFrom.Date; date = date.AddDays(-1))
            {
                var txtresult = "";
                // type is the generation-type index chosen in cbGenType for manual runs, or 0 for
                // automatic runs.
                if (GenerateTextFile(date, type))
                {
                    txtresult = "[" + date.Date.ToString("yyyy-MM-dd") + "]" + " " + "SUCCESS" + " " + (manual ? "Manual" : "Auto");
                    ResultTable.Rows.Add("[" + date.Date.ToString("yyyy-MM-dd") + "]", "SUCCESS", manual ? "Manual" : "Auto");
                }
                else
                {
                    txtresult = "[" + date.Date.ToString("yyyy-MM-dd") + "]" + " " + "FAILED" + " " + (manual ? "Manual" : "Auto");
                    ResultTable.Rows.Add("[" + date.Date.ToString("yyyy-MM-dd") + "]", "FAILED", manual ? "Manual" : "Auto");
                }
                AccredLogger.Instance.Write(txtresult);
            }
            toolStripStatusLabel2.Text = "Last Run: " + DateTime.Now.ToShortTimeString();
            // The ini file is rewritten only when the range ends after the last generated date, so
            // a run over older days never moves the marker backwards. The value written is
            // DateTimeTo, and it is written whether or not the days in the range succeeded.
            if (DateTimeTo.Date > globalvariables.LastDateGenerated.Date)
            {
                MessageHelper.WriteAllLinesBetter(globalvariables.LocalDrivePath + "/" + "ini.txt", new[] { "lastdategenerated=" + DateTimeTo.ToString("yyyy-MM-dd") });
                globalvariables.LastDateGenerated = DateTimeTo;
            }
            // Automatic runs report only through the log and the status bar, with no dialog.
            if (manual)
                MessageHelper.resultbox(ResultTable);
        }
        /// <summary>
        /// Copies global configuration into the labels, the device grid, the URI box and the window
        /// title, and sets both date pickers to a month-day-year format.
        /// </summary>
        private void InitializeConfigDetails()
        {
            CloseFlag = false;
            notifyIcon1.Text = Application.ProductName;
            dtpDate.CustomFormat = "MMM-dd-yyyy";
            dtpDate.Format = DateTimePickerFormat.Custom;
            dateTimeTo.CustomFormat = "MMM-dd-yyyy";
            dateTimeTo.Format = DateTimePickerFormat.Custom;
            Text += ": " + globalvariables.MallKey.ToString();
            lblInterval.Text = globalvariables.Interval.ToString() + " min.";
            lblContractNo.Text = globalvariables.ContractNo;
            lblMallCode.Text = globalvariables.MallCode;
            lblClassCode.Text = globalvariables.ClassCode;
            lblOutletNo.Text = globalvariables.OutletNumber;
            lblTradeCode.Text = globalvariables.TradeCode;
            lblSalesType.Text = globalvariables.SalesType;
            lblMachineNo.Text = globalvariables.MachineNo;
            lblSerialNo.Text = globalvariables.SerialNo;
            lblTenantNo.Text = globalvariables.TenantNoAcctNo;
            dataGridView1.DataSource = globalvariables.deviceslist;
            tbUri.Text = globalvariables.Uri;
            // The generation-type combo is offered for a single mall key only. For other keys it
            // is disabled and hidden. Where it is shown, it starts on its first entry.
            if (globalvariables.MallKey != MallKeyword.AYALALAND)
            {
                cbGenType.Enabled = false;
                cbGenType.Visible = false;
            }
            else
            {
                cbGenType.SelectedIndex = 0;
            }

            AccredLogger.Instance.Write("[STATUS] Running");
        }

        #region Button
        private void btnGenerate_Click(object sender, EventArgs e)
        {
            // A From date after the To date is ignored silently. Times of day do not matter here,
            // because only the date parts are compared.
            if (dtpDate.Value.Date <= dateTimeTo.Value.Date)
            {
                // The picker values keep their time of day when passed, but the loop and the ini
                // write use only the date part.
                GenerateDateRange(dtpDate.Value, dateTimeTo.Value, true, cbGenType.SelectedIndex);
            }
        }
        #endregion
        #region WebAPI QueryAPI

        /// <summary>
        /// additional picks Uri3 instead of Uri. The body is decoded as UTF-8 and handed to
        /// Newtonsoft without a target type, so the result is a JToken such as a JObject or JArray
        /// that the caller must cast.
        /// </summary>
        private object getData(DateTime date, devices pos, bool additional)
        {
            // The date is sent as yyyy-MM-dd, matching the format stored in ini.txt.
            byte[] response = Http.Post((!additional ? globalvariables.Uri : globalvariables.Uri3), new NameValueCollection()
            {
                {
                    "device_id",
                    pos.DeviceID
                },
                {
                    "token",
                    pos.Token
                },
                {
                    "date",
                    date.ToString("yyyy-MM-dd")
                }
            });
            return JsonConvert.DeserializeObject(Encoding.UTF8.GetString(response));
        }
        /// <summary>
        /// Same form post as getData, but secondary switches to Uri2, and the body is returned as
        /// undecoded JSON text for the caller to parse.
        /// </summary>
        private string getDataString(DateTime date, devices pos, bool secondary = false)
        {
            byte[] response = Http.Post((!secondary ? globalvariables.Uri : globalvariables.Uri2), new NameValueCollection()
            {
                {
                    "device_id",
                    pos.DeviceID
                },
                {
                    "token",
                    pos.Token
                },
                {
                    "date",
                    date.ToString("yyyy-MM-dd")
                }
            });
            // The response bytes are read as UTF-8 regardless of any charset the server declares.
            return Encoding.UTF8.GetString(response);
        }
        #endregion
        #endregion
        #endregion
    }
}
