using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;

namespace SingleAgentAutoDialer
{
    public partial class CallListRecordView : Form
    {
        // Public vars
        public Form1 oForm1;
        public string sCallList = "";

        public CallListRecordView()
        {
            InitializeComponent();
        }

        private void CallListRecordView_Load(object sender, EventArgs e)
        {
            // The title shows the list name, so sCallList must be set before the form is shown;
            // left empty, it shows "Call List []".
            this.Text = "Call List [" + sCallList + "]";
            LoadCallListRecords();
        }

        private void LoadCallListRecords()
        {
            try
            {
                // Id must stay the first column, because bChangeAppointment_Click reads the record
                // id from Cells[0].
                DataSet dsRecords = oForm1.DataAccess("SELECT Id, AISPhoneNumber, FirstName, LastName, Campaign, CallSystemStatus, Disposition, AppointmentDateTime FROM AISRecords WHERE CallList=@CallList ORDER BY Id", oForm1.DAL_SELECT, oForm1.DAL_LOCALDB, new SQLiteParameter("@CallList", sCallList));

                dgRecords.DataSource = dsRecords.Tables[0];
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error LoadCallListRecords: " + ex.ToString(), "PrileDor - Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Opens ChangeAppointment for the chosen record; the grid is reloaded when it closes so
        /// the new appointment shows.
        /// </summary>
        private void bChangeAppointment_Click(object sender, EventArgs e)
        {
            if (dgRecords.SelectedRows.Count < 1)
            {
                MessageBox.Show(this, "Select the gray area on the left of the record, you want to modify.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            int iSelectedRow = dgRecords.SelectedRows[0].Index;
            ChangeAppointment lfChangeAppointment = new ChangeAppointment();
            lfChangeAppointment.oForm = oForm1;
            // Cells[0] holds Id, given the column order of the SELECT in LoadCallListRecords.
            lfChangeAppointment.sRecordID = dgRecords.Rows[iSelectedRow].Cells[0].FormattedValue.ToString();
            lfChangeAppointment.ShowDialog(this);

            LoadCallListRecords();
            // The reload can leave fewer rows, so the old index is reselected only while it still
            // exists.
            if (iSelectedRow < dgRecords.Rows.Count)
                dgRecords.Rows[iSelectedRow].Selected = true;
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
