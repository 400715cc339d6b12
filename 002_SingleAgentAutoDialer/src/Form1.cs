/*
 * Lays out the dialer window's record fields, call-list grid, chart and polling timers.
 */
using System;
using System.Windows.Forms;

namespace SingleAgentAutoDialer
{
    public partial class Form1 : Form
    {
        #region Designer
        
        /// <summary>
        /// Timers are created and wired here, but none is enabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
			System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
			System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
			System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
			this.panel1 = new System.Windows.Forms.Panel();
			this.dateTimePickerAppointment = new System.Windows.Forms.DateTimePicker();
			this.txtFCurrentAppointment = new System.Windows.Forms.TextBox();
			this.lblAppointment = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.dgChannelStatus = new System.Windows.Forms.DataGridView();
			this.ChannelID = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.RecordID = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.NumberDialed = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.FullName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ChannelStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.AgentExtension = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.bApplyLabelChanges = new System.Windows.Forms.Button();
			this.txtFCustom6 = new System.Windows.Forms.TextBox();
			this.txtCustom6 = new System.Windows.Forms.TextBox();
			this.txtFCustom5 = new System.Windows.Forms.TextBox();
			this.txtCustom5 = new System.Windows.Forms.TextBox();
			this.txtFComments = new System.Windows.Forms.TextBox();
			this.txtComments = new System.Windows.Forms.TextBox();
			this.txtFCustom4 = new System.Windows.Forms.TextBox();
			this.txtCustom4 = new System.Windows.Forms.TextBox();
			this.txtFCustom3 = new System.Windows.Forms.TextBox();
			this.txtCustom3 = new System.Windows.Forms.TextBox();
			this.txtFCustom2 = new System.Windows.Forms.TextBox();
			this.txtCustom2 = new System.Windows.Forms.TextBox();
			this.txtFCustom1 = new System.Windows.Forms.TextBox();
			this.txtCustom1 = new System.Windows.Forms.TextBox();
			this.txtFTrackingID = new System.Windows.Forms.TextBox();
			this.txtTrackingID = new System.Windows.Forms.TextBox();
			this.txtFCompany = new System.Windows.Forms.TextBox();
			this.txtCompany = new System.Windows.Forms.TextBox();
			this.txtFPostalCode = new System.Windows.Forms.TextBox();
			this.txtPostalCode = new System.Windows.Forms.TextBox();
			this.txtFState = new System.Windows.Forms.TextBox();
			this.txtState = new System.Windows.Forms.TextBox();
			this.txtFCity = new System.Windows.Forms.TextBox();
			this.txtCity = new System.Windows.Forms.TextBox();
			this.txtFAddressTwo = new System.Windows.Forms.TextBox();
			this.txtAddress2 = new System.Windows.Forms.TextBox();
			this.txtFAddressOne = new System.Windows.Forms.TextBox();
			this.txtAddress1 = new System.Windows.Forms.TextBox();
			this.txtFEmail = new System.Windows.Forms.TextBox();
			this.txtEmail = new System.Windows.Forms.TextBox();
			this.txtFLastName = new System.Windows.Forms.TextBox();
			this.txtLastName = new System.Windows.Forms.TextBox();
			this.txtFFirstName = new System.Windows.Forms.TextBox();
			this.txtFirstName = new System.Windows.Forms.TextBox();
			this.txtFCampaign = new System.Windows.Forms.TextBox();
			this.txtCampaign = new System.Windows.Forms.TextBox();
			this.txtFCallerID = new System.Windows.Forms.TextBox();
			this.txtCallerID = new System.Windows.Forms.TextBox();
			this.txtFRecordID = new System.Windows.Forms.TextBox();
			this.bEditCustomLabels = new System.Windows.Forms.Button();
			this.txtID = new System.Windows.Forms.TextBox();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.sMSEmailToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.upgradeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewLogsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.searchCallListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.callRecordsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dispositionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.campaignsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.doNotCallListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.scriptsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.supportToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuBuy = new System.Windows.Forms.ToolStripMenuItem();
			this.panel2 = new System.Windows.Forms.Panel();
			this.bStopDialing = new System.Windows.Forms.Button();
			this.bStartDialing = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.txtPhoneSystemIPDomain = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtStatus = new System.Windows.Forms.TextBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel6 = new System.Windows.Forms.Panel();
			this.label4 = new System.Windows.Forms.Label();
			this.bImportCallList = new System.Windows.Forms.Button();
			this.dgvCallLists = new System.Windows.Forms.DataGridView();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn13 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn15 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.RecordsProcessed = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Campaign = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.bExport = new System.Windows.Forms.Button();
			this.bClear = new System.Windows.Forms.Button();
			this.bViewList = new System.Windows.Forms.Button();
			this.bUnsetList = new System.Windows.Forms.Button();
			this.bSetList = new System.Windows.Forms.Button();
			this.cbDisposition = new System.Windows.Forms.ComboBox();
			this.bResetCallBackLaterCalls = new System.Windows.Forms.Button();
			this.bResetCallWhenNoAgentIsFound = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tmrRefreshCallLists = new System.Windows.Forms.Timer(this.components);
			this.tmrChannelStatus = new System.Windows.Forms.Timer(this.components);
			this.panel4 = new System.Windows.Forms.Panel();
			this.txtCallStatus = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.cbSelectDisposition = new System.Windows.Forms.ComboBox();
			this.panel5 = new System.Windows.Forms.Panel();
			this.chart1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
			this.tmrRegister = new System.Windows.Forms.Timer(this.components);
			this.tmrExtensionNoAnswer = new System.Windows.Forms.Timer(this.components);
			this.tmrGraphCallRecords = new System.Windows.Forms.Timer(this.components);
			this.tmrCheckTrialStartDate = new System.Windows.Forms.Timer(this.components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgChannelStatus)).BeginInit();
			this.menuStrip1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvCallLists)).BeginInit();
			this.panel4.SuspendLayout();
			this.panel5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.dateTimePickerAppointment);
			this.panel1.Controls.Add(this.txtFCurrentAppointment);
			this.panel1.Controls.Add(this.lblAppointment);
			this.panel1.Controls.Add(this.textBox1);
			this.panel1.Controls.Add(this.dgChannelStatus);
			this.panel1.Controls.Add(this.bApplyLabelChanges);
			this.panel1.Controls.Add(this.txtFCustom6);
			this.panel1.Controls.Add(this.txtCustom6);
			this.panel1.Controls.Add(this.txtFCustom5);
			this.panel1.Controls.Add(this.txtCustom5);
			this.panel1.Controls.Add(this.txtFComments);
			this.panel1.Controls.Add(this.txtComments);
			this.panel1.Controls.Add(this.txtFCustom4);
			this.panel1.Controls.Add(this.txtCustom4);
			this.panel1.Controls.Add(this.txtFCustom3);
			this.panel1.Controls.Add(this.txtCustom3);
			this.panel1.Controls.Add(this.txtFCustom2);
			this.panel1.Controls.Add(this.txtCustom2);
			this.panel1.Controls.Add(this.txtFCustom1);
			this.panel1.Controls.Add(this.txtCustom1);
			this.panel1.Controls.Add(this.txtFTrackingID);
			this.panel1.Controls.Add(this.txtTrackingID);
			this.panel1.Controls.Add(this.txtFCompany);
			this.panel1.Controls.Add(this.txtCompany);
			this.panel1.Controls.Add(this.txtFPostalCode);
			this.panel1.Controls.Add(this.txtPostalCode);
			this.panel1.Controls.Add(this.txtFState);
			this.panel1.Controls.Add(this.txtState);
			this.panel1.Controls.Add(this.txtFCity);
			this.panel1.Controls.Add(this.txtCity);
			this.panel1.Controls.Add(this.txtFAddressTwo);
			this.panel1.Controls.Add(this.txtAddress2);
			this.panel1.Controls.Add(this.txtFAddressOne);
			this.panel1.Controls.Add(this.txtAddress1);
			this.panel1.Controls.Add(this.txtFEmail);
			this.panel1.Controls.Add(this.txtEmail);
			this.panel1.Controls.Add(this.txtFLastName);
			this.panel1.Controls.Add(this.txtLastName);
			this.panel1.Controls.Add(this.txtFFirstName);
			this.panel1.Controls.Add(this.txtFirstName);
			this.panel1.Controls.Add(this.txtFCampaign);
			this.panel1.Controls.Add(this.txtCampaign);
			this.panel1.Controls.Add(this.txtFCallerID);
			this.panel1.Controls.Add(this.txtCallerID);
			this.panel1.Controls.Add(this.txtFRecordID);
			this.panel1.Controls.Add(this.bEditCustomLabels);
			this.panel1.Controls.Add(this.txtID);
			this.panel1.Location = new System.Drawing.Point(4, 28);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(640, 468);
			this.panel1.TabIndex = 0;
			// 
			// dateTimePickerAppointment
			// 
			this.dateTimePickerAppointment.Location = new System.Drawing.Point(218, 358);
			this.dateTimePickerAppointment.Name = "dateTimePickerAppointment";
			this.dateTimePickerAppointment.Size = new System.Drawing.Size(19, 20);
			this.dateTimePickerAppointment.TabIndex = 55;
			this.dateTimePickerAppointment.Visible = false;
			this.dateTimePickerAppointment.CloseUp += new System.EventHandler(this.dateTimePickerAppointment_CloseUp);
			// 
			// txtFCurrentAppointment
			// 
			this.txtFCurrentAppointment.BackColor = System.Drawing.Color.White;
			this.txtFCurrentAppointment.Location = new System.Drawing.Point(78, 358);
			this.txtFCurrentAppointment.Name = "txtFCurrentAppointment";
			this.txtFCurrentAppointment.Size = new System.Drawing.Size(140, 20);
			this.txtFCurrentAppointment.TabIndex = 54;
			this.txtFCurrentAppointment.Visible = false;
			// 
			// lblAppointment
			// 
			this.lblAppointment.AutoSize = true;
			this.lblAppointment.Location = new System.Drawing.Point(4, 361);
			this.lblAppointment.Name = "lblAppointment";
			this.lblAppointment.Size = new System.Drawing.Size(69, 13);
			this.lblAppointment.TabIndex = 100;
			this.lblAppointment.Text = "Appointment:";
			this.lblAppointment.Visible = false;
			// 
			// textBox1
			// 
			this.textBox1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Location = new System.Drawing.Point(14, 390);
			this.textBox1.Name = "textBox1";
			this.textBox1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.textBox1.Size = new System.Drawing.Size(28, 13);
			this.textBox1.TabIndex = 98;
			this.textBox1.TabStop = false;
			this.textBox1.Text = "Call/s:";
			this.textBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// dgChannelStatus
			// 
			this.dgChannelStatus.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgChannelStatus.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ChannelID,
            this.RecordID,
            this.NumberDialed,
            this.FullName,
            this.ChannelStatus,
            this.AgentExtension});
			this.dgChannelStatus.Location = new System.Drawing.Point(49, 387);
			this.dgChannelStatus.Name = "dgChannelStatus";
			this.dgChannelStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.dgChannelStatus.Size = new System.Drawing.Size(564, 70);
			this.dgChannelStatus.TabIndex = 97;
			this.dgChannelStatus.TabStop = false;
			// 
			// ChannelID
			// 
			this.ChannelID.DataPropertyName = "ChannelID";
			this.ChannelID.HeaderText = "Call";
			this.ChannelID.Name = "ChannelID";
			this.ChannelID.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.ChannelID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.ChannelID.Width = 50;
			// 
			// RecordID
			// 
			this.RecordID.DataPropertyName = "RecordID";
			this.RecordID.HeaderText = "Record ID";
			this.RecordID.Name = "RecordID";
			// 
			// NumberDialed
			// 
			this.NumberDialed.DataPropertyName = "NumberDialed";
			this.NumberDialed.HeaderText = "Number Dialed";
			this.NumberDialed.Name = "NumberDialed";
			this.NumberDialed.Width = 110;
			// 
			// FullName
			// 
			this.FullName.DataPropertyName = "FullName";
			this.FullName.HeaderText = "Full Name";
			this.FullName.Name = "FullName";
			// 
			// ChannelStatus
			// 
			this.ChannelStatus.DataPropertyName = "ChannelStatus";
			this.ChannelStatus.HeaderText = "Call Status";
			this.ChannelStatus.Name = "ChannelStatus";
			this.ChannelStatus.Width = 180;
			// 
			// AgentExtension
			// 
			this.AgentExtension.DataPropertyName = "AgentExtension";
			this.AgentExtension.HeaderText = "Agent Ext";
			this.AgentExtension.Name = "AgentExtension";
			this.AgentExtension.Width = 110;
			// 
			// bApplyLabelChanges
			// 
			this.bApplyLabelChanges.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bApplyLabelChanges.ForeColor = System.Drawing.Color.Red;
			this.bApplyLabelChanges.Location = new System.Drawing.Point(507, 293);
			this.bApplyLabelChanges.Name = "bApplyLabelChanges";
			this.bApplyLabelChanges.Size = new System.Drawing.Size(105, 27);
			this.bApplyLabelChanges.TabIndex = 52;
			this.bApplyLabelChanges.Text = "Apply Changes";
			this.bApplyLabelChanges.UseVisualStyleBackColor = true;
			this.bApplyLabelChanges.Visible = false;
			this.bApplyLabelChanges.Click += new System.EventHandler(this.bApplyLabelChanges_Click);
			// 
			// txtFCustom6
			// 
			this.txtFCustom6.Location = new System.Drawing.Point(390, 248);
			this.txtFCustom6.Name = "txtFCustom6";
			this.txtFCustom6.Size = new System.Drawing.Size(224, 20);
			this.txtFCustom6.TabIndex = 18;
			// 
			// txtCustom6
			// 
			this.txtCustom6.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtCustom6.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtCustom6.Location = new System.Drawing.Point(320, 251);
			this.txtCustom6.Name = "txtCustom6";
			this.txtCustom6.ReadOnly = true;
			this.txtCustom6.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtCustom6.Size = new System.Drawing.Size(65, 13);
			this.txtCustom6.TabIndex = 50;
			this.txtCustom6.TabStop = false;
			this.txtCustom6.Text = "Amount:";
			this.txtCustom6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFCustom5
			// 
			this.txtFCustom5.Location = new System.Drawing.Point(78, 248);
			this.txtFCustom5.Name = "txtFCustom5";
			this.txtFCustom5.Size = new System.Drawing.Size(224, 20);
			this.txtFCustom5.TabIndex = 17;
			// 
			// txtCustom5
			// 
			this.txtCustom5.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtCustom5.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtCustom5.Location = new System.Drawing.Point(8, 252);
			this.txtCustom5.Name = "txtCustom5";
			this.txtCustom5.ReadOnly = true;
			this.txtCustom5.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtCustom5.Size = new System.Drawing.Size(65, 13);
			this.txtCustom5.TabIndex = 49;
			this.txtCustom5.TabStop = false;
			this.txtCustom5.Text = "Process:";
			this.txtCustom5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFComments
			// 
			this.txtFComments.Location = new System.Drawing.Point(78, 282);
			this.txtFComments.Multiline = true;
			this.txtFComments.Name = "txtFComments";
			this.txtFComments.Size = new System.Drawing.Size(425, 66);
			this.txtFComments.TabIndex = 19;
			// 
			// txtComments
			// 
			this.txtComments.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtComments.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtComments.Location = new System.Drawing.Point(8, 286);
			this.txtComments.Name = "txtComments";
			this.txtComments.ReadOnly = true;
			this.txtComments.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtComments.Size = new System.Drawing.Size(65, 13);
			this.txtComments.TabIndex = 51;
			this.txtComments.TabStop = false;
			this.txtComments.Text = "Comments:";
			this.txtComments.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFCustom4
			// 
			this.txtFCustom4.Location = new System.Drawing.Point(390, 214);
			this.txtFCustom4.Name = "txtFCustom4";
			this.txtFCustom4.Size = new System.Drawing.Size(224, 20);
			this.txtFCustom4.TabIndex = 16;
			// 
			// txtCustom4
			// 
			this.txtCustom4.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtCustom4.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtCustom4.Location = new System.Drawing.Point(320, 217);
			this.txtCustom4.Name = "txtCustom4";
			this.txtCustom4.ReadOnly = true;
			this.txtCustom4.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtCustom4.Size = new System.Drawing.Size(65, 13);
			this.txtCustom4.TabIndex = 48;
			this.txtCustom4.TabStop = false;
			this.txtCustom4.Text = "Type:";
			this.txtCustom4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFCustom3
			// 
			this.txtFCustom3.Location = new System.Drawing.Point(78, 214);
			this.txtFCustom3.Name = "txtFCustom3";
			this.txtFCustom3.Size = new System.Drawing.Size(224, 20);
			this.txtFCustom3.TabIndex = 15;
			// 
			// txtCustom3
			// 
			this.txtCustom3.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtCustom3.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtCustom3.Location = new System.Drawing.Point(8, 218);
			this.txtCustom3.Name = "txtCustom3";
			this.txtCustom3.ReadOnly = true;
			this.txtCustom3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtCustom3.Size = new System.Drawing.Size(65, 13);
			this.txtCustom3.TabIndex = 47;
			this.txtCustom3.TabStop = false;
			this.txtCustom3.Text = "Service:";
			this.txtCustom3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFCustom2
			// 
			this.txtFCustom2.Location = new System.Drawing.Point(390, 181);
			this.txtFCustom2.Name = "txtFCustom2";
			this.txtFCustom2.Size = new System.Drawing.Size(224, 20);
			this.txtFCustom2.TabIndex = 14;
			// 
			// txtCustom2
			// 
			this.txtCustom2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtCustom2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtCustom2.Location = new System.Drawing.Point(320, 184);
			this.txtCustom2.Name = "txtCustom2";
			this.txtCustom2.ReadOnly = true;
			this.txtCustom2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtCustom2.Size = new System.Drawing.Size(65, 13);
			this.txtCustom2.TabIndex = 46;
			this.txtCustom2.TabStop = false;
			this.txtCustom2.Text = "Category:";
			this.txtCustom2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFCustom1
			// 
			this.txtFCustom1.Location = new System.Drawing.Point(78, 181);
			this.txtFCustom1.Name = "txtFCustom1";
			this.txtFCustom1.Size = new System.Drawing.Size(224, 20);
			this.txtFCustom1.TabIndex = 13;
			// 
			// txtCustom1
			// 
			this.txtCustom1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtCustom1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtCustom1.Location = new System.Drawing.Point(8, 185);
			this.txtCustom1.Name = "txtCustom1";
			this.txtCustom1.ReadOnly = true;
			this.txtCustom1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtCustom1.Size = new System.Drawing.Size(65, 13);
			this.txtCustom1.TabIndex = 45;
			this.txtCustom1.TabStop = false;
			this.txtCustom1.Text = "Product:";
			this.txtCustom1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFTrackingID
			// 
			this.txtFTrackingID.Location = new System.Drawing.Point(316, 147);
			this.txtFTrackingID.Name = "txtFTrackingID";
			this.txtFTrackingID.Size = new System.Drawing.Size(298, 20);
			this.txtFTrackingID.TabIndex = 12;
			// 
			// txtTrackingID
			// 
			this.txtTrackingID.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtTrackingID.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtTrackingID.Location = new System.Drawing.Point(248, 151);
			this.txtTrackingID.Name = "txtTrackingID";
			this.txtTrackingID.ReadOnly = true;
			this.txtTrackingID.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtTrackingID.Size = new System.Drawing.Size(64, 13);
			this.txtTrackingID.TabIndex = 44;
			this.txtTrackingID.TabStop = false;
			this.txtTrackingID.Text = "Tracking ID:";
			this.txtTrackingID.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFCompany
			// 
			this.txtFCompany.Location = new System.Drawing.Point(77, 147);
			this.txtFCompany.Name = "txtFCompany";
			this.txtFCompany.Size = new System.Drawing.Size(132, 20);
			this.txtFCompany.TabIndex = 11;
			// 
			// txtCompany
			// 
			this.txtCompany.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtCompany.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtCompany.Location = new System.Drawing.Point(7, 151);
			this.txtCompany.Name = "txtCompany";
			this.txtCompany.ReadOnly = true;
			this.txtCompany.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtCompany.Size = new System.Drawing.Size(65, 13);
			this.txtCompany.TabIndex = 43;
			this.txtCompany.TabStop = false;
			this.txtCompany.Text = "Company:";
			this.txtCompany.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFPostalCode
			// 
			this.txtFPostalCode.Location = new System.Drawing.Point(500, 113);
			this.txtFPostalCode.Name = "txtFPostalCode";
			this.txtFPostalCode.Size = new System.Drawing.Size(114, 20);
			this.txtFPostalCode.TabIndex = 10;
			// 
			// txtPostalCode
			// 
			this.txtPostalCode.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtPostalCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtPostalCode.Location = new System.Drawing.Point(405, 117);
			this.txtPostalCode.Name = "txtPostalCode";
			this.txtPostalCode.ReadOnly = true;
			this.txtPostalCode.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtPostalCode.Size = new System.Drawing.Size(85, 13);
			this.txtPostalCode.TabIndex = 42;
			this.txtPostalCode.TabStop = false;
			this.txtPostalCode.Text = "Postal Code/Zip:";
			this.txtPostalCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFState
			// 
			this.txtFState.Location = new System.Drawing.Point(263, 113);
			this.txtFState.Name = "txtFState";
			this.txtFState.Size = new System.Drawing.Size(128, 20);
			this.txtFState.TabIndex = 9;
			// 
			// txtState
			// 
			this.txtState.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtState.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtState.Location = new System.Drawing.Point(212, 117);
			this.txtState.Name = "txtState";
			this.txtState.ReadOnly = true;
			this.txtState.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtState.Size = new System.Drawing.Size(44, 13);
			this.txtState.TabIndex = 41;
			this.txtState.TabStop = false;
			this.txtState.Text = "State:";
			this.txtState.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFCity
			// 
			this.txtFCity.Location = new System.Drawing.Point(78, 113);
			this.txtFCity.Name = "txtFCity";
			this.txtFCity.Size = new System.Drawing.Size(132, 20);
			this.txtFCity.TabIndex = 8;
			// 
			// txtCity
			// 
			this.txtCity.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtCity.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtCity.Location = new System.Drawing.Point(8, 117);
			this.txtCity.Name = "txtCity";
			this.txtCity.ReadOnly = true;
			this.txtCity.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtCity.Size = new System.Drawing.Size(65, 13);
			this.txtCity.TabIndex = 40;
			this.txtCity.TabStop = false;
			this.txtCity.Text = "City:";
			this.txtCity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFAddressTwo
			// 
			this.txtFAddressTwo.Location = new System.Drawing.Point(390, 80);
			this.txtFAddressTwo.Name = "txtFAddressTwo";
			this.txtFAddressTwo.Size = new System.Drawing.Size(224, 20);
			this.txtFAddressTwo.TabIndex = 7;
			// 
			// txtAddress2
			// 
			this.txtAddress2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtAddress2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtAddress2.Location = new System.Drawing.Point(320, 83);
			this.txtAddress2.Name = "txtAddress2";
			this.txtAddress2.ReadOnly = true;
			this.txtAddress2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtAddress2.Size = new System.Drawing.Size(65, 13);
			this.txtAddress2.TabIndex = 39;
			this.txtAddress2.TabStop = false;
			this.txtAddress2.Text = "Address 2:";
			this.txtAddress2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFAddressOne
			// 
			this.txtFAddressOne.Location = new System.Drawing.Point(78, 80);
			this.txtFAddressOne.Name = "txtFAddressOne";
			this.txtFAddressOne.Size = new System.Drawing.Size(224, 20);
			this.txtFAddressOne.TabIndex = 6;
			// 
			// txtAddress1
			// 
			this.txtAddress1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtAddress1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtAddress1.Location = new System.Drawing.Point(8, 84);
			this.txtAddress1.Name = "txtAddress1";
			this.txtAddress1.ReadOnly = true;
			this.txtAddress1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtAddress1.Size = new System.Drawing.Size(65, 13);
			this.txtAddress1.TabIndex = 38;
			this.txtAddress1.TabStop = false;
			this.txtAddress1.Text = "Address 1:";
			this.txtAddress1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFEmail
			// 
			this.txtFEmail.Location = new System.Drawing.Point(429, 47);
			this.txtFEmail.Name = "txtFEmail";
			this.txtFEmail.Size = new System.Drawing.Size(185, 20);
			this.txtFEmail.TabIndex = 5;
			// 
			// txtEmail
			// 
			this.txtEmail.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtEmail.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtEmail.Location = new System.Drawing.Point(355, 51);
			this.txtEmail.Name = "txtEmail";
			this.txtEmail.ReadOnly = true;
			this.txtEmail.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtEmail.Size = new System.Drawing.Size(70, 13);
			this.txtEmail.TabIndex = 37;
			this.txtEmail.TabStop = false;
			this.txtEmail.Text = "Email:";
			this.txtEmail.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFLastName
			// 
			this.txtFLastName.Location = new System.Drawing.Point(227, 47);
			this.txtFLastName.Name = "txtFLastName";
			this.txtFLastName.Size = new System.Drawing.Size(114, 20);
			this.txtFLastName.TabIndex = 4;
			// 
			// txtLastName
			// 
			this.txtLastName.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtLastName.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtLastName.Location = new System.Drawing.Point(157, 51);
			this.txtLastName.Name = "txtLastName";
			this.txtLastName.ReadOnly = true;
			this.txtLastName.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtLastName.Size = new System.Drawing.Size(65, 13);
			this.txtLastName.TabIndex = 36;
			this.txtLastName.TabStop = false;
			this.txtLastName.Text = "Last Name:";
			this.txtLastName.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFFirstName
			// 
			this.txtFFirstName.Location = new System.Drawing.Point(79, 47);
			this.txtFFirstName.Name = "txtFFirstName";
			this.txtFFirstName.Size = new System.Drawing.Size(72, 20);
			this.txtFFirstName.TabIndex = 3;
			// 
			// txtFirstName
			// 
			this.txtFirstName.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtFirstName.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtFirstName.Location = new System.Drawing.Point(9, 51);
			this.txtFirstName.Name = "txtFirstName";
			this.txtFirstName.ReadOnly = true;
			this.txtFirstName.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtFirstName.Size = new System.Drawing.Size(65, 13);
			this.txtFirstName.TabIndex = 35;
			this.txtFirstName.TabStop = false;
			this.txtFirstName.Text = "First Name:";
			this.txtFirstName.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFCampaign
			// 
			this.txtFCampaign.BackColor = System.Drawing.Color.OldLace;
			this.txtFCampaign.Location = new System.Drawing.Point(429, 14);
			this.txtFCampaign.Name = "txtFCampaign";
			this.txtFCampaign.ReadOnly = true;
			this.txtFCampaign.Size = new System.Drawing.Size(185, 20);
			this.txtFCampaign.TabIndex = 2;
			this.txtFCampaign.TabStop = false;
			// 
			// txtCampaign
			// 
			this.txtCampaign.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtCampaign.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtCampaign.Location = new System.Drawing.Point(355, 18);
			this.txtCampaign.Name = "txtCampaign";
			this.txtCampaign.ReadOnly = true;
			this.txtCampaign.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtCampaign.Size = new System.Drawing.Size(70, 13);
			this.txtCampaign.TabIndex = 34;
			this.txtCampaign.TabStop = false;
			this.txtCampaign.Text = "Campaign:";
			this.txtCampaign.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFCallerID
			// 
			this.txtFCallerID.BackColor = System.Drawing.Color.OldLace;
			this.txtFCallerID.Location = new System.Drawing.Point(227, 14);
			this.txtFCallerID.Name = "txtFCallerID";
			this.txtFCallerID.ReadOnly = true;
			this.txtFCallerID.Size = new System.Drawing.Size(114, 20);
			this.txtFCallerID.TabIndex = 1;
			this.txtFCallerID.TabStop = false;
			// 
			// txtCallerID
			// 
			this.txtCallerID.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtCallerID.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtCallerID.Location = new System.Drawing.Point(157, 18);
			this.txtCallerID.Name = "txtCallerID";
			this.txtCallerID.ReadOnly = true;
			this.txtCallerID.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtCallerID.Size = new System.Drawing.Size(65, 13);
			this.txtCallerID.TabIndex = 33;
			this.txtCallerID.TabStop = false;
			this.txtCallerID.Text = "Caller ID:";
			this.txtCallerID.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtFRecordID
			// 
			this.txtFRecordID.BackColor = System.Drawing.Color.OldLace;
			this.txtFRecordID.Location = new System.Drawing.Point(79, 14);
			this.txtFRecordID.Name = "txtFRecordID";
			this.txtFRecordID.ReadOnly = true;
			this.txtFRecordID.Size = new System.Drawing.Size(72, 20);
			this.txtFRecordID.TabIndex = 0;
			this.txtFRecordID.TabStop = false;
			// 
			// bEditCustomLabels
			// 
			this.bEditCustomLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bEditCustomLabels.Location = new System.Drawing.Point(507, 324);
			this.bEditCustomLabels.Name = "bEditCustomLabels";
			this.bEditCustomLabels.Size = new System.Drawing.Size(105, 22);
			this.bEditCustomLabels.TabIndex = 53;
			this.bEditCustomLabels.Text = "...";
			this.toolTip1.SetToolTip(this.bEditCustomLabels, "Edit labels");
			this.bEditCustomLabels.UseVisualStyleBackColor = true;
			this.bEditCustomLabels.Click += new System.EventHandler(this.bEditCustomLabels_Click);
			// 
			// txtID
			// 
			this.txtID.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtID.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtID.Location = new System.Drawing.Point(9, 18);
			this.txtID.Name = "txtID";
			this.txtID.ReadOnly = true;
			this.txtID.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtID.Size = new System.Drawing.Size(65, 13);
			this.txtID.TabIndex = 32;
			this.txtID.TabStop = false;
			this.txtID.Text = "Record ID:";
			this.txtID.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.searchCallListToolStripMenuItem,
            this.callRecordsToolStripMenuItem,
            this.dispositionsToolStripMenuItem,
            this.campaignsToolStripMenuItem,
            this.doNotCallListToolStripMenuItem,
            this.scriptsToolStripMenuItem,
            this.supportToolStripMenuItem1,
            this.helpToolStripMenuItem,
            this.toolStripMenuBuy});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(913, 24);
			this.menuStrip1.TabIndex = 1;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.sMSEmailToolStripMenuItem1,
            this.upgradeToolStripMenuItem,
            this.viewLogsToolStripMenuItem,
            this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
			this.fileToolStripMenuItem.Text = "&File";
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(150, 22);
			this.toolStripMenuItem1.Text = "Quick Configure";
			this.toolStripMenuItem1.Click += new System.EventHandler(this.quickConfigureToolStripMenuItem_Click);
			// 
			// sMSEmailToolStripMenuItem1
			// 
			this.sMSEmailToolStripMenuItem1.Enabled = false;
			this.sMSEmailToolStripMenuItem1.Name = "sMSEmailToolStripMenuItem1";
			this.sMSEmailToolStripMenuItem1.Size = new System.Drawing.Size(150, 22);
			this.sMSEmailToolStripMenuItem1.Text = "SMS/Email";
			// 
			// upgradeToolStripMenuItem
			// 
			this.upgradeToolStripMenuItem.Name = "upgradeToolStripMenuItem";
			this.upgradeToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
			this.upgradeToolStripMenuItem.Text = "&Upgrade";
			this.upgradeToolStripMenuItem.Click += new System.EventHandler(this.upgradeToolStripMenuItem_Click);
			// 
			// viewLogsToolStripMenuItem
			// 
			this.viewLogsToolStripMenuItem.Name = "viewLogsToolStripMenuItem";
			this.viewLogsToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
			this.viewLogsToolStripMenuItem.Text = "View Logs";
			this.viewLogsToolStripMenuItem.Click += new System.EventHandler(this.viewLogsToolStripMenuItem_Click);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
			this.exitToolStripMenuItem.Text = "&Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// searchCallListToolStripMenuItem
			// 
			this.searchCallListToolStripMenuItem.Name = "searchCallListToolStripMenuItem";
			this.searchCallListToolStripMenuItem.Size = new System.Drawing.Size(91, 20);
			this.searchCallListToolStripMenuItem.Text = "&Search Call List";
			this.searchCallListToolStripMenuItem.Click += new System.EventHandler(this.searchCallListToolStripMenuItem_Click);
			// 
			// callRecordsToolStripMenuItem
			// 
			this.callRecordsToolStripMenuItem.Name = "callRecordsToolStripMenuItem";
			this.callRecordsToolStripMenuItem.Size = new System.Drawing.Size(78, 20);
			this.callRecordsToolStripMenuItem.Text = "&Call Records";
			this.callRecordsToolStripMenuItem.Click += new System.EventHandler(this.callRecordsToolStripMenuItem_Click);
			// 
			// dispositionsToolStripMenuItem
			// 
			this.dispositionsToolStripMenuItem.Name = "dispositionsToolStripMenuItem";
			this.dispositionsToolStripMenuItem.Size = new System.Drawing.Size(75, 20);
			this.dispositionsToolStripMenuItem.Text = "&Dispositions";
			this.dispositionsToolStripMenuItem.Click += new System.EventHandler(this.dispositionsToolStripMenuItem_Click);
			// 
			// campaignsToolStripMenuItem
			// 
			this.campaignsToolStripMenuItem.Name = "campaignsToolStripMenuItem";
			this.campaignsToolStripMenuItem.Size = new System.Drawing.Size(71, 20);
			this.campaignsToolStripMenuItem.Text = "Campaigns";
			this.campaignsToolStripMenuItem.Click += new System.EventHandler(this.campaignsToolStripMenuItem_Click);
			// 
			// doNotCallListToolStripMenuItem
			// 
			this.doNotCallListToolStripMenuItem.Name = "doNotCallListToolStripMenuItem";
			this.doNotCallListToolStripMenuItem.Size = new System.Drawing.Size(91, 20);
			this.doNotCallListToolStripMenuItem.Text = "&Do Not Call List";
			this.doNotCallListToolStripMenuItem.Click += new System.EventHandler(this.doNotCallListToolStripMenuItem_Click);
			// 
			// scriptsToolStripMenuItem
			// 
			this.scriptsToolStripMenuItem.Name = "scriptsToolStripMenuItem";
			this.scriptsToolStripMenuItem.Size = new System.Drawing.Size(51, 20);
			this.scriptsToolStripMenuItem.Text = "Scripts";
			this.scriptsToolStripMenuItem.Click += new System.EventHandler(this.scriptsToolStripMenuItem_Click);
			// 
			// supportToolStripMenuItem1
			// 
			this.supportToolStripMenuItem1.Name = "supportToolStripMenuItem1";
			this.supportToolStripMenuItem1.Size = new System.Drawing.Size(57, 20);
			this.supportToolStripMenuItem1.Text = "&Support";
			this.supportToolStripMenuItem1.Click += new System.EventHandler(this.supportToolStripMenuItem1_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.helpToolStripMenuItem.BackColor = System.Drawing.Color.AliceBlue;
			this.helpToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8F);
			this.helpToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
			this.helpToolStripMenuItem.Margin = new System.Windows.Forms.Padding(0, 0, 60, 0);
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(118, 20);
			this.helpToolStripMenuItem.Text = "&Help/Getting Started";
			this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
			// 
			// toolStripMenuBuy
			// 
			this.toolStripMenuBuy.BackColor = System.Drawing.Color.AliceBlue;
			this.toolStripMenuBuy.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.toolStripMenuBuy.Name = "toolStripMenuBuy";
			this.toolStripMenuBuy.Size = new System.Drawing.Size(37, 20);
			this.toolStripMenuBuy.Text = "Buy";
			this.toolStripMenuBuy.Click += new System.EventHandler(this.toolStripMenuBuy_Click);
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Controls.Add(this.bStopDialing);
			this.panel2.Controls.Add(this.bStartDialing);
			this.panel2.Controls.Add(this.label2);
			this.panel2.Controls.Add(this.txtPhoneSystemIPDomain);
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this.txtStatus);
			this.panel2.Location = new System.Drawing.Point(648, 28);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(260, 84);
			this.panel2.TabIndex = 2;
			// 
			// bStopDialing
			// 
			this.bStopDialing.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bStopDialing.BackgroundImage")));
			this.bStopDialing.Enabled = false;
			this.bStopDialing.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStopDialing.ForeColor = System.Drawing.Color.White;
			this.bStopDialing.Location = new System.Drawing.Point(133, 54);
			this.bStopDialing.Name = "bStopDialing";
			this.bStopDialing.Size = new System.Drawing.Size(112, 23);
			this.bStopDialing.TabIndex = 31;
			this.bStopDialing.Text = "Stop Dialing";
			this.bStopDialing.UseVisualStyleBackColor = true;
			this.bStopDialing.Click += new System.EventHandler(this.bStopDialing_Click);
			// 
			// bStartDialing
			// 
			this.bStartDialing.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bStartDialing.BackgroundImage")));
			this.bStartDialing.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStartDialing.ForeColor = System.Drawing.Color.White;
			this.bStartDialing.Location = new System.Drawing.Point(10, 54);
			this.bStartDialing.Name = "bStartDialing";
			this.bStartDialing.Size = new System.Drawing.Size(112, 23);
			this.bStartDialing.TabIndex = 30;
			this.bStartDialing.Text = "Start Dialing";
			this.bStartDialing.UseVisualStyleBackColor = true;
			this.bStartDialing.Click += new System.EventHandler(this.bStartDialing_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 33);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(43, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "3CX IP:";
			// 
			// txtPhoneSystemIPDomain
			// 
			this.txtPhoneSystemIPDomain.BackColor = System.Drawing.Color.White;
			this.txtPhoneSystemIPDomain.Location = new System.Drawing.Point(49, 30);
			this.txtPhoneSystemIPDomain.Name = "txtPhoneSystemIPDomain";
			this.txtPhoneSystemIPDomain.ReadOnly = true;
			this.txtPhoneSystemIPDomain.Size = new System.Drawing.Size(196, 20);
			this.txtPhoneSystemIPDomain.TabIndex = 32;
			this.txtPhoneSystemIPDomain.TabStop = false;
			this.txtPhoneSystemIPDomain.Text = "192.168.2.72";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Status:";
			// 
			// txtStatus
			// 
			this.txtStatus.BackColor = System.Drawing.Color.White;
			this.txtStatus.Location = new System.Drawing.Point(49, 5);
			this.txtStatus.Name = "txtStatus";
			this.txtStatus.ReadOnly = true;
			this.txtStatus.Size = new System.Drawing.Size(196, 20);
			this.txtStatus.TabIndex = 0;
			this.txtStatus.TabStop = false;
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel3.Controls.Add(this.panel6);
			this.panel3.Controls.Add(this.bImportCallList);
			this.panel3.Controls.Add(this.dgvCallLists);
			this.panel3.Controls.Add(this.bExport);
			this.panel3.Controls.Add(this.bClear);
			this.panel3.Controls.Add(this.bViewList);
			this.panel3.Controls.Add(this.bUnsetList);
			this.panel3.Controls.Add(this.bSetList);
			this.panel3.Controls.Add(this.cbDisposition);
			this.panel3.Controls.Add(this.bResetCallBackLaterCalls);
			this.panel3.Controls.Add(this.bResetCallWhenNoAgentIsFound);
			this.panel3.Location = new System.Drawing.Point(4, 501);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(904, 204);
			this.panel3.TabIndex = 3;
			// 
			// panel6
			// 
			this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel6.Controls.Add(this.label4);
			this.panel6.Location = new System.Drawing.Point(5, 141);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(739, 20);
			this.panel6.TabIndex = 107;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.ForeColor = System.Drawing.Color.Blue;
			this.label4.Location = new System.Drawing.Point(5, 2);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(541, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "* Right click on your call lists, to see a breakdown of how your call lists are c" +
    "onverting (Connections/Dispositions).";
			// 
			// bImportCallList
			// 
			this.bImportCallList.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(63)))), ((int)(((byte)(154)))));
			this.bImportCallList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bImportCallList.BackgroundImage")));
			this.bImportCallList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bImportCallList.ForeColor = System.Drawing.Color.White;
			this.bImportCallList.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.bImportCallList.Location = new System.Drawing.Point(5, 171);
			this.bImportCallList.Name = "bImportCallList";
			this.bImportCallList.Size = new System.Drawing.Size(185, 23);
			this.bImportCallList.TabIndex = 20;
			this.bImportCallList.Text = "&Import Call List";
			this.bImportCallList.UseVisualStyleBackColor = false;
			this.bImportCallList.Click += new System.EventHandler(this.bImportCallList_Click);
			// 
			// dgvCallLists
			// 
			this.dgvCallLists.AllowUserToAddRows = false;
			this.dgvCallLists.AllowUserToDeleteRows = false;
			this.dgvCallLists.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvCallLists.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn10,
            this.dataGridViewTextBoxColumn11,
            this.dataGridViewTextBoxColumn13,
            this.dataGridViewTextBoxColumn15,
            this.RecordsProcessed,
            this.Status,
            this.Campaign});
			this.dgvCallLists.Location = new System.Drawing.Point(5, 7);
			this.dgvCallLists.MultiSelect = false;
			this.dgvCallLists.Name = "dgvCallLists";
			this.dgvCallLists.ReadOnly = true;
			this.dgvCallLists.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.dgvCallLists.Size = new System.Drawing.Size(739, 132);
			this.dgvCallLists.TabIndex = 20;
			this.dgvCallLists.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvCallLists_CellMouseDown);
			this.dgvCallLists.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvCallLists_CellMouseUp);
			this.dgvCallLists.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvCallLists_ColumnHeaderMouseClick);
			this.dgvCallLists.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgvCallLists_KeyUp);
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.DataPropertyName = "Id";
			this.dataGridViewTextBoxColumn2.HeaderText = "ID";
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			this.dataGridViewTextBoxColumn2.ReadOnly = true;
			this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewTextBoxColumn2.Width = 40;
			// 
			// dataGridViewTextBoxColumn10
			// 
			this.dataGridViewTextBoxColumn10.DataPropertyName = "CallListName";
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dataGridViewTextBoxColumn10.DefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridViewTextBoxColumn10.HeaderText = "Call List Name";
			this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
			this.dataGridViewTextBoxColumn10.ReadOnly = true;
			this.dataGridViewTextBoxColumn10.Width = 150;
			// 
			// dataGridViewTextBoxColumn11
			// 
			this.dataGridViewTextBoxColumn11.DataPropertyName = "Date";
			this.dataGridViewTextBoxColumn11.HeaderText = "Created";
			this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
			this.dataGridViewTextBoxColumn11.ReadOnly = true;
			this.dataGridViewTextBoxColumn11.Width = 90;
			// 
			// dataGridViewTextBoxColumn13
			// 
			this.dataGridViewTextBoxColumn13.DataPropertyName = "Selected";
			this.dataGridViewTextBoxColumn13.HeaderText = "Active";
			this.dataGridViewTextBoxColumn13.Name = "dataGridViewTextBoxColumn13";
			this.dataGridViewTextBoxColumn13.ReadOnly = true;
			this.dataGridViewTextBoxColumn13.Width = 60;
			// 
			// dataGridViewTextBoxColumn15
			// 
			this.dataGridViewTextBoxColumn15.DataPropertyName = "Records";
			this.dataGridViewTextBoxColumn15.HeaderText = "Records";
			this.dataGridViewTextBoxColumn15.Name = "dataGridViewTextBoxColumn15";
			this.dataGridViewTextBoxColumn15.ReadOnly = true;
			this.dataGridViewTextBoxColumn15.Width = 75;
			// 
			// RecordsProcessed
			// 
			this.RecordsProcessed.DataPropertyName = "RecordsProcessed";
			this.RecordsProcessed.HeaderText = "Records Processed";
			this.RecordsProcessed.Name = "RecordsProcessed";
			this.RecordsProcessed.ReadOnly = true;
			this.RecordsProcessed.Width = 130;
			// 
			// Status
			// 
			this.Status.DataPropertyName = "Status";
			this.Status.HeaderText = "Status";
			this.Status.Name = "Status";
			this.Status.ReadOnly = true;
			this.Status.Width = 70;
			// 
			// Campaign
			// 
			this.Campaign.DataPropertyName = "Campaign";
			this.Campaign.HeaderText = "Campaign";
			this.Campaign.Name = "Campaign";
			this.Campaign.ReadOnly = true;
			this.Campaign.Width = 125;
			// 
			// bExport
			// 
			this.bExport.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(63)))), ((int)(((byte)(154)))));
			this.bExport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bExport.BackgroundImage")));
			this.bExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bExport.ForeColor = System.Drawing.Color.White;
			this.bExport.Location = new System.Drawing.Point(750, 171);
			this.bExport.Name = "bExport";
			this.bExport.Size = new System.Drawing.Size(145, 23);
			this.bExport.TabIndex = 24;
			this.bExport.Text = "&Export Call List (.CSV)";
			this.bExport.UseVisualStyleBackColor = false;
			this.bExport.Click += new System.EventHandler(this.bExport_Click);
			// 
			// bClear
			// 
			this.bClear.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(63)))), ((int)(((byte)(154)))));
			this.bClear.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bClear.BackgroundImage")));
			this.bClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bClear.ForeColor = System.Drawing.Color.White;
			this.bClear.Location = new System.Drawing.Point(607, 171);
			this.bClear.Name = "bClear";
			this.bClear.Size = new System.Drawing.Size(137, 23);
			this.bClear.TabIndex = 23;
			this.bClear.Text = "&Delete Call &List";
			this.bClear.UseVisualStyleBackColor = false;
			this.bClear.Click += new System.EventHandler(this.bClear_Click);
			// 
			// bViewList
			// 
			this.bViewList.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.bViewList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bViewList.BackgroundImage")));
			this.bViewList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bViewList.ForeColor = System.Drawing.Color.White;
			this.bViewList.Location = new System.Drawing.Point(749, 138);
			this.bViewList.Name = "bViewList";
			this.bViewList.Size = new System.Drawing.Size(147, 23);
			this.bViewList.TabIndex = 25;
			this.bViewList.Text = "&View Call List";
			this.bViewList.UseVisualStyleBackColor = false;
			this.bViewList.Click += new System.EventHandler(this.bViewList_Click);
			// 
			// bUnsetList
			// 
			this.bUnsetList.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(63)))), ((int)(((byte)(154)))));
			this.bUnsetList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bUnsetList.BackgroundImage")));
			this.bUnsetList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bUnsetList.ForeColor = System.Drawing.Color.White;
			this.bUnsetList.Location = new System.Drawing.Point(423, 171);
			this.bUnsetList.Name = "bUnsetList";
			this.bUnsetList.Size = new System.Drawing.Size(178, 23);
			this.bUnsetList.TabIndex = 22;
			this.bUnsetList.Text = "&Deactivate Call List";
			this.bUnsetList.UseVisualStyleBackColor = false;
			this.bUnsetList.Click += new System.EventHandler(this.bUnsetList_Click);
			// 
			// bSetList
			// 
			this.bSetList.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(63)))), ((int)(((byte)(154)))));
			this.bSetList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bSetList.BackgroundImage")));
			this.bSetList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bSetList.ForeColor = System.Drawing.Color.White;
			this.bSetList.Location = new System.Drawing.Point(196, 171);
			this.bSetList.Name = "bSetList";
			this.bSetList.Size = new System.Drawing.Size(221, 23);
			this.bSetList.TabIndex = 21;
			this.bSetList.Text = "&Activate Call List For Dialing";
			this.bSetList.UseVisualStyleBackColor = false;
			this.bSetList.Click += new System.EventHandler(this.bSetList_Click);
			// 
			// cbDisposition
			// 
			this.cbDisposition.BackColor = System.Drawing.Color.WhiteSmoke;
			this.cbDisposition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDisposition.FormattingEnabled = true;
			this.cbDisposition.Location = new System.Drawing.Point(751, 99);
			this.cbDisposition.Name = "cbDisposition";
			this.cbDisposition.Size = new System.Drawing.Size(147, 21);
			this.cbDisposition.TabIndex = 26;
			// 
			// bResetCallBackLaterCalls
			// 
			this.bResetCallBackLaterCalls.BackColor = System.Drawing.Color.DarkBlue;
			this.bResetCallBackLaterCalls.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bResetCallBackLaterCalls.ForeColor = System.Drawing.Color.White;
			this.bResetCallBackLaterCalls.Location = new System.Drawing.Point(751, 55);
			this.bResetCallBackLaterCalls.Name = "bResetCallBackLaterCalls";
			this.bResetCallBackLaterCalls.Size = new System.Drawing.Size(145, 40);
			this.bResetCallBackLaterCalls.TabIndex = 27;
			this.bResetCallBackLaterCalls.Text = "Reprocess &Calls with Disposition";
			this.bResetCallBackLaterCalls.UseVisualStyleBackColor = false;
			this.bResetCallBackLaterCalls.Click += new System.EventHandler(this.bResetCallBackLaterCalls_Click);
			// 
			// bResetCallWhenNoAgentIsFound
			// 
			this.bResetCallWhenNoAgentIsFound.BackColor = System.Drawing.Color.DarkBlue;
			this.bResetCallWhenNoAgentIsFound.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bResetCallWhenNoAgentIsFound.ForeColor = System.Drawing.Color.White;
			this.bResetCallWhenNoAgentIsFound.Location = new System.Drawing.Point(751, 7);
			this.bResetCallWhenNoAgentIsFound.Name = "bResetCallWhenNoAgentIsFound";
			this.bResetCallWhenNoAgentIsFound.Size = new System.Drawing.Size(145, 40);
			this.bResetCallWhenNoAgentIsFound.TabIndex = 28;
			this.bResetCallWhenNoAgentIsFound.Text = "&Reprocess Calls Not Transferred";
			this.bResetCallWhenNoAgentIsFound.UseVisualStyleBackColor = false;
			this.bResetCallWhenNoAgentIsFound.Click += new System.EventHandler(this.bResetCallWhenNoAgentIsFound_Click);
			// 
			// toolTip1
			// 
			this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTip1.ToolTipTitle = "Edit labels";
			// 
			// tmrRefreshCallLists
			// 
			this.tmrRefreshCallLists.Interval = 2500;
			this.tmrRefreshCallLists.Tick += new System.EventHandler(this.tmrRefreshCallLists_Tick);
			// 
			// tmrChannelStatus
			// 
			this.tmrChannelStatus.Interval = 1000;
			this.tmrChannelStatus.Tick += new System.EventHandler(this.tmrChannelStatus_Tick);
			// 
			// panel4
			// 
			this.panel4.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel4.Controls.Add(this.txtCallStatus);
			this.panel4.Controls.Add(this.label5);
			this.panel4.Controls.Add(this.label3);
			this.panel4.Controls.Add(this.cbSelectDisposition);
			this.panel4.Location = new System.Drawing.Point(648, 429);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(260, 67);
			this.panel4.TabIndex = 5;
			// 
			// txtCallStatus
			// 
			this.txtCallStatus.BackColor = System.Drawing.Color.WhiteSmoke;
			this.txtCallStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtCallStatus.Location = new System.Drawing.Point(83, 9);
			this.txtCallStatus.Name = "txtCallStatus";
			this.txtCallStatus.ReadOnly = true;
			this.txtCallStatus.Size = new System.Drawing.Size(162, 20);
			this.txtCallStatus.TabIndex = 18;
			this.txtCallStatus.TabStop = false;
			this.txtCallStatus.Text = "Idle";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(7, 12);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(71, 13);
			this.label5.TabIndex = 17;
			this.label5.Text = "Agent Status:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(16, 40);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(61, 13);
			this.label3.TabIndex = 16;
			this.label3.Text = "Disposition:";
			// 
			// cbSelectDisposition
			// 
			this.cbSelectDisposition.BackColor = System.Drawing.Color.White;
			this.cbSelectDisposition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSelectDisposition.FormattingEnabled = true;
			this.cbSelectDisposition.Items.AddRange(new object[] {
            "Add To Do Not Call List"});
			this.cbSelectDisposition.Location = new System.Drawing.Point(82, 36);
			this.cbSelectDisposition.Name = "cbSelectDisposition";
			this.cbSelectDisposition.Size = new System.Drawing.Size(165, 21);
			this.cbSelectDisposition.TabIndex = 29;
			this.cbSelectDisposition.SelectedIndexChanged += new System.EventHandler(this.cbSelectDisposition_SelectedIndexChanged);
			// 
			// panel5
			// 
			this.panel5.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel5.Controls.Add(this.chart1);
			this.panel5.Location = new System.Drawing.Point(648, 117);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(260, 308);
			this.panel5.TabIndex = 6;
			// 
			// chart1
			// 
			this.chart1.BackImageTransparentColor = System.Drawing.Color.White;
			this.chart1.BackSecondaryColor = System.Drawing.Color.White;
			this.chart1.BorderlineColor = System.Drawing.Color.MidnightBlue;
			this.chart1.BorderlineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
			this.chart1.BorderSkin.BackColor = System.Drawing.Color.Transparent;
			this.chart1.BorderSkin.BackImageTransparentColor = System.Drawing.Color.Transparent;
			this.chart1.BorderSkin.BackSecondaryColor = System.Drawing.Color.Transparent;
			this.chart1.BorderSkin.BorderColor = System.Drawing.Color.White;
			this.chart1.BorderSkin.BorderWidth = 0;
			this.chart1.BorderSkin.SkinStyle = System.Windows.Forms.DataVisualization.Charting.BorderSkinStyle.Emboss;
			chartArea1.BackColor = System.Drawing.Color.Transparent;
			chartArea1.Name = "Default";
			this.chart1.ChartAreas.Add(chartArea1);
			legend1.Alignment = System.Drawing.StringAlignment.Center;
			legend1.BackColor = System.Drawing.Color.Transparent;
			legend1.BorderColor = System.Drawing.Color.Transparent;
			legend1.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Bottom;
			legend1.Name = "Legend1";
			legend1.TextWrapThreshold = 35;
			this.chart1.Legends.Add(legend1);
			this.chart1.Location = new System.Drawing.Point(2, 3);
			this.chart1.Name = "chart1";
			series1.BorderColor = System.Drawing.Color.Transparent;
			series1.ChartArea = "Default";
			series1.Legend = "Legend1";
			series1.Name = "Default";
			this.chart1.Series.Add(series1);
			this.chart1.Size = new System.Drawing.Size(253, 299);
			this.chart1.TabIndex = 101;
			this.chart1.Text = "chart1";
			title1.Name = "Title1";
			this.chart1.Titles.Add(title1);
			// 
			// tmrRegister
			// 
			this.tmrRegister.Interval = 180000;
			this.tmrRegister.Tick += new System.EventHandler(this.tmrRegister_Tick);
			// 
			// tmrExtensionNoAnswer
			// 
			this.tmrExtensionNoAnswer.Interval = 7000;
			this.tmrExtensionNoAnswer.Tick += new System.EventHandler(this.tmrExtensionNoAnswer_Tick);
			// 
			// tmrGraphCallRecords
			// 
			this.tmrGraphCallRecords.Interval = 10000;
			this.tmrGraphCallRecords.Tick += new System.EventHandler(this.tmrGraphCallRecords_Tick);
			// 
			// tmrCheckTrialStartDate
			// 
			this.tmrCheckTrialStartDate.Interval = 3600000;
			this.tmrCheckTrialStartDate.Tick += new System.EventHandler(this.tmrCheckTrialStartDate_Tick);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(865, -1);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(49, 27);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 4;
			this.pictureBox1.TabStop = false;
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(913, 711);
			this.Controls.Add(this.panel5);
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.menuStrip1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.MaximizeBox = false;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PrileDor - Windows Desktop Auto Dialer (Free Trial) - 4.10";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.Shown += new System.EventHandler(this.Form1_Shown);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgChannelStatus)).EndInit();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel6.ResumeLayout(false);
			this.panel6.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvCallLists)).EndInit();
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.panel5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion
    }
}
