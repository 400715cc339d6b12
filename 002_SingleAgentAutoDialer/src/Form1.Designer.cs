using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Data.SQLite;

namespace SingleAgentAutoDialer
{
    public partial class Form1 : Form
    {
        private const int ASSIGN_CHANNEL_INDEX = 201;
        private const int DELETE_CHANNEL_INDEX = 202;
        private const int INIT_CHANNEL_INDEX = 203;
        private const int DAL_SUCCESS = 204;
        private const int DAL_FAIL = 205;
        private const int LF_INFO = 206;
        private const int LF_ERROR = 207;
        private const int LF_WARNING = 208;
        private const int LF_DEBUG = 209;

        private Panel panel1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private Panel panel2;
        private Panel panel3;
        private PictureBox pictureBox1;
        private TextBox txtID;
        private Button bEditCustomLabels;
        private ToolTip toolTip1;
        private TextBox txtFRecordID;
        private TextBox txtFCallerID;
        private TextBox txtCallerID;
        private TextBox txtFCampaign;
        private TextBox txtCampaign;
        private TextBox txtFEmail;
        private TextBox txtEmail;
        private TextBox txtFLastName;
        private TextBox txtLastName;
        private TextBox txtFFirstName;
        private TextBox txtFirstName;
        private TextBox txtFAddressTwo;
        private TextBox txtAddress2;
        private TextBox txtFAddressOne;
        private TextBox txtAddress1;
        private TextBox txtFPostalCode;
        private TextBox txtPostalCode;
        private TextBox txtFState;
        private TextBox txtState;
        private TextBox txtFCity;
        private TextBox txtCity;
        private TextBox txtFTrackingID;
        private TextBox txtTrackingID;
        private TextBox txtFCompany;
        private TextBox txtCompany;
        private TextBox txtFCustom2;
        private TextBox txtCustom2;
        private TextBox txtCustom1;
        private TextBox txtFCustom4;
        private TextBox txtCustom4;
        private TextBox txtFCustom3;
        private TextBox txtCustom3;
        private TextBox txtFCustom6;
        private TextBox txtCustom6;
        private TextBox txtFCustom5;
        private TextBox txtCustom5;
        private TextBox txtFComments;
        private TextBox txtComments;
        private TextBox txtFCustom1;
        private Label label1;
        private TextBox txtStatus;
        private Button bApplyLabelChanges;
        private System.Windows.Forms.Timer tmrRefreshCallLists;
        private Label label2;
        private TextBox txtPhoneSystemIPDomain;
        private DataGridView dgChannelStatus;
        private System.Windows.Forms.Timer tmrChannelStatus;
        private Button bResetCallBackLaterCalls;
        private Button bResetCallWhenNoAgentIsFound;
        private ComboBox cbDisposition;
        private Button bSetList;
        private Button bUnsetList;
        private Button bViewList;
        private Button bClear;
        private Button bExport;
        private Panel panel4;
        private Label label3;
        private ComboBox cbSelectDisposition;
        private Panel panel5;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart1;
        private DataGridView dgvCallLists;
        private ToolStripMenuItem doNotCallListToolStripMenuItem;
        private ToolStripMenuItem callRecordsToolStripMenuItem;
        private ToolStripMenuItem dispositionsToolStripMenuItem;
        private Button bImportCallList;
        private ToolStripMenuItem searchCallListToolStripMenuItem;
        private TextBox textBox1;
        private ToolStripMenuItem upgradeToolStripMenuItem;
        private ToolStripMenuItem supportToolStripMenuItem1;
        private ToolStripMenuItem campaignsToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private Button bStopDialing;
        private Button bStartDialing;
        private System.Windows.Forms.Timer tmrRegister;
        private Panel panel6;
        private Label label4;
        private TextBox txtCallStatus;
        private Label label5;
        private System.Windows.Forms.Timer tmrExtensionNoAnswer;
        private System.Windows.Forms.Timer tmrGraphCallRecords;
        private ToolStripMenuItem scriptsToolStripMenuItem;
        private DataGridViewTextBoxColumn ChannelID;
        private DataGridViewTextBoxColumn RecordID;
        private DataGridViewTextBoxColumn NumberDialed;
        private DataGridViewTextBoxColumn FullName;
        private DataGridViewTextBoxColumn ChannelStatus;
        private DataGridViewTextBoxColumn AgentExtension;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn13;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn15;
        private DataGridViewTextBoxColumn RecordsProcessed;
        private DataGridViewTextBoxColumn Status;
        private DataGridViewTextBoxColumn Campaign;
        private TextBox txtFCurrentAppointment;
        private Label lblAppointment;
        private DateTimePicker dateTimePickerAppointment;
        private ToolStripMenuItem sMSEmailToolStripMenuItem1;
        private System.Windows.Forms.Timer tmrCheckTrialStartDate;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuBuy;
        private ToolStripMenuItem viewLogsToolStripMenuItem;

        private ListSortDirection lodCallListLastSortedColumn;
        public string sCallDaysBeforeAppointment;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
