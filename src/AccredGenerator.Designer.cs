namespace AccredGenerator
{
    partial class AccredGenerator
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                notifyIcon1.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.lblMallCode = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblContractNo = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblClassCode = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblOutletNo = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lblTradeCode = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblSalesType = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblMachineNo = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblSerialNo = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblTenantNo = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.lblInterval = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.tbUri = new System.Windows.Forms.TextBox();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.dateTimeTo = new System.Windows.Forms.DateTimePicker();
            this.cbGenType = new System.Windows.Forms.ComboBox();
            this.btnGenerate = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Device = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceToken = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvMainDisplay = new System.Windows.Forms.DataGridView();
            this.Date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LastSeries = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TotalSales = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslTime = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this._contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMainDisplay)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this._contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Mall Code:";
            // 
            // lblMallCode
            // 
            this.lblMallCode.AutoSize = true;
            this.lblMallCode.Location = new System.Drawing.Point(110, 12);
            this.lblMallCode.Name = "lblMallCode";
            this.lblMallCode.TabIndex = 1;
            this.lblMallCode.Text = "";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 34);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "Contract No:";
            // 
            // lblContractNo
            // 
            this.lblContractNo.AutoSize = true;
            this.lblContractNo.Location = new System.Drawing.Point(110, 34);
            this.lblContractNo.Name = "lblContractNo";
            this.lblContractNo.TabIndex = 3;
            this.lblContractNo.Text = "";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 56);
            this.label3.Name = "label3";
            this.label3.TabIndex = 4;
            this.label3.Text = "Class Code:";
            // 
            // lblClassCode
            // 
            this.lblClassCode.AutoSize = true;
            this.lblClassCode.Location = new System.Drawing.Point(110, 56);
            this.lblClassCode.Name = "lblClassCode";
            this.lblClassCode.TabIndex = 5;
            this.lblClassCode.Text = "";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 78);
            this.label4.Name = "label4";
            this.label4.TabIndex = 6;
            this.label4.Text = "Outlet No:";
            // 
            // lblOutletNo
            // 
            this.lblOutletNo.AutoSize = true;
            this.lblOutletNo.Location = new System.Drawing.Point(110, 78);
            this.lblOutletNo.Name = "lblOutletNo";
            this.lblOutletNo.TabIndex = 7;
            this.lblOutletNo.Text = "";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 100);
            this.label9.Name = "label9";
            this.label9.TabIndex = 8;
            this.label9.Text = "Trade Code:";
            // 
            // lblTradeCode
            // 
            this.lblTradeCode.AutoSize = true;
            this.lblTradeCode.Location = new System.Drawing.Point(110, 100);
            this.lblTradeCode.Name = "lblTradeCode";
            this.lblTradeCode.TabIndex = 9;
            this.lblTradeCode.Text = "";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(260, 12);
            this.label5.Name = "label5";
            this.label5.TabIndex = 10;
            this.label5.Text = "Sales Type:";
            // 
            // lblSalesType
            // 
            this.lblSalesType.AutoSize = true;
            this.lblSalesType.Location = new System.Drawing.Point(360, 12);
            this.lblSalesType.Name = "lblSalesType";
            this.lblSalesType.TabIndex = 11;
            this.lblSalesType.Text = "";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(260, 34);
            this.label6.Name = "label6";
            this.label6.TabIndex = 12;
            this.label6.Text = "Machine No:";
            // 
            // lblMachineNo
            // 
            this.lblMachineNo.AutoSize = true;
            this.lblMachineNo.Location = new System.Drawing.Point(360, 34);
            this.lblMachineNo.Name = "lblMachineNo";
            this.lblMachineNo.TabIndex = 13;
            this.lblMachineNo.Text = "";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(260, 56);
            this.label7.Name = "label7";
            this.label7.TabIndex = 14;
            this.label7.Text = "Serial No:";
            // 
            // lblSerialNo
            // 
            this.lblSerialNo.AutoSize = true;
            this.lblSerialNo.Location = new System.Drawing.Point(360, 56);
            this.lblSerialNo.Name = "lblSerialNo";
            this.lblSerialNo.TabIndex = 15;
            this.lblSerialNo.Text = "";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(260, 78);
            this.label8.Name = "label8";
            this.label8.TabIndex = 16;
            this.label8.Text = "Tenant No:";
            // 
            // lblTenantNo
            // 
            this.lblTenantNo.AutoSize = true;
            this.lblTenantNo.Location = new System.Drawing.Point(360, 78);
            this.lblTenantNo.Name = "lblTenantNo";
            this.lblTenantNo.TabIndex = 17;
            this.lblTenantNo.Text = "";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(260, 100);
            this.label10.Name = "label10";
            this.label10.TabIndex = 18;
            this.label10.Text = "Interval:";
            // 
            // lblInterval
            // 
            this.lblInterval.AutoSize = true;
            this.lblInterval.Location = new System.Drawing.Point(360, 100);
            this.lblInterval.Name = "lblInterval";
            this.lblInterval.TabIndex = 19;
            this.lblInterval.Text = "";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(12, 126);
            this.label12.Name = "label12";
            this.label12.TabIndex = 20;
            this.label12.Text = "Uri:";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(12, 154);
            this.label13.Name = "label13";
            this.label13.TabIndex = 21;
            this.label13.Text = "Date:";
            // 
            // tbUri
            // 
            this.tbUri.Location = new System.Drawing.Point(110, 123);
            this.tbUri.Name = "tbUri";
            this.tbUri.ReadOnly = true;
            this.tbUri.Size = new System.Drawing.Size(400, 20);
            this.tbUri.TabIndex = 22;
            // 
            // dtpDate
            // 
            this.dtpDate.Location = new System.Drawing.Point(110, 150);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(120, 20);
            this.dtpDate.TabIndex = 23;
            // 
            // dateTimeTo
            // 
            this.dateTimeTo.Location = new System.Drawing.Point(240, 150);
            this.dateTimeTo.Name = "dateTimeTo";
            this.dateTimeTo.Size = new System.Drawing.Size(120, 20);
            this.dateTimeTo.TabIndex = 24;
            // 
            // cbGenType
            // 
            this.cbGenType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGenType.Items.AddRange(new object[] {
            "Generate Files",
            "Generate Files and Print Consolidated Z-Read"});
            this.cbGenType.Location = new System.Drawing.Point(370, 150);
            this.cbGenType.Name = "cbGenType";
            this.cbGenType.Size = new System.Drawing.Size(260, 21);
            this.cbGenType.TabIndex = 25;
            // 
            // btnGenerate
            // 
            this.btnGenerate.Location = new System.Drawing.Point(640, 149);
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Size = new System.Drawing.Size(100, 23);
            this.btnGenerate.TabIndex = 26;
            this.btnGenerate.Text = "Generate";
            this.btnGenerate.UseVisualStyleBackColor = true;
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Device,
            this.DeviceToken});
            this.dataGridView1.Location = new System.Drawing.Point(520, 12);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.Size = new System.Drawing.Size(360, 130);
            this.dataGridView1.TabIndex = 27;
            // 
            // Device
            // 
            this.Device.DataPropertyName = "DeviceID";
            this.Device.HeaderText = "Device";
            this.Device.Name = "Device";
            this.Device.ReadOnly = true;
            // 
            // DeviceToken
            // 
            this.DeviceToken.DataPropertyName = "Token";
            this.DeviceToken.HeaderText = "Device Token";
            this.DeviceToken.Name = "DeviceToken";
            this.DeviceToken.ReadOnly = true;
            // 
            // dgvMainDisplay
            // 
            this.dgvMainDisplay.AllowUserToAddRows = false;
            this.dgvMainDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvMainDisplay.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Date,
            this.LastSeries,
            this.TotalSales});
            this.dgvMainDisplay.Location = new System.Drawing.Point(12, 180);
            this.dgvMainDisplay.Name = "dgvMainDisplay";
            this.dgvMainDisplay.ReadOnly = true;
            this.dgvMainDisplay.Size = new System.Drawing.Size(868, 368);
            this.dgvMainDisplay.TabIndex = 28;
            // 
            // Date
            // 
            this.Date.DataPropertyName = "Date";
            this.Date.DefaultCellStyle.Format = "MMM-dd-yyyy";
            this.Date.HeaderText = "Date";
            this.Date.Name = "Date";
            // 
            // LastSeries
            // 
            this.LastSeries.DataPropertyName = "LastSeries";
            this.LastSeries.HeaderText = "Last Series";
            this.LastSeries.Name = "LastSeries";
            // 
            // TotalSales
            // 
            this.TotalSales.DataPropertyName = "TotalSales";
            this.TotalSales.HeaderText = "Total Sales";
            this.TotalSales.Name = "TotalSales";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.tsslTime,
            this.toolStripStatusLabel3,
            this.tssStatus,
            this.toolStripStatusLabel2});
            this.statusStrip1.Location = new System.Drawing.Point(0, 553);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(892, 22);
            this.statusStrip1.TabIndex = 29;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Text = "Time:";
            // 
            // tsslTime
            // 
            this.tsslTime.Name = "tsslTime";
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Text = "Status:";
            // 
            // tssStatus
            // 
            this.tssStatus.Name = "tssStatus";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Text = "Last Run:";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Enabled = true;
            this.timer2.Interval = 1000;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this._contextMenuStrip;
            this.notifyIcon1.Icon = System.Drawing.SystemIcons.Application;
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.NotifyIcon1_MouseDoubleClick);
            // 
            // _contextMenuStrip
            // 
            this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this._contextMenuStrip.Name = "_contextMenuStrip";
            this._contextMenuStrip.Size = new System.Drawing.Size(94, 26);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(93, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
            // 
            // AccredGenerator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(892, 575);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.lblInterval);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.lblTenantNo);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lblSerialNo);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.lblMachineNo);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lblSalesType);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lblTradeCode);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.lblOutletNo);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblClassCode);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblContractNo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblMallCode);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbUri);
            this.Controls.Add(this.dtpDate);
            this.Controls.Add(this.dateTimeTo);
            this.Controls.Add(this.cbGenType);
            this.Controls.Add(this.btnGenerate);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.dgvMainDisplay);
            this.Controls.Add(this.statusStrip1);
            this.Name = "AccredGenerator";
            this.Text = "Accred Generator";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AccredGenerator_FormClosing);
            this.Load += new System.EventHandler(this.AccredGenerator_Load);
            this.VisibleChanged += new System.EventHandler(this.AccredGenerator_VisibleChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AccredGenerator_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMainDisplay)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this._contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
