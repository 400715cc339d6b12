using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;

namespace SingleAgentAutoDialer
{
    public partial class SearchCallList : Form
    {
        // Public vars
        public Form1 oForm1;
        public string sRecordIDSelected = "";

        public SearchCallList()
        {
            InitializeComponent();
        }

        private void SearchCallList_Load(object sender, EventArgs e)
        {
            cbSearchRecordsBy.SelectedIndex = 0;
        }

        /// <summary>
        /// Matches the phone number or last name with LIKE, as the Do Not Call List search does:
        /// the whole value (any case) unless the user types % or _ themselves.
        /// </summary>
        private void bSearch_Click(object sender, EventArgs e)
        {
            if (String.Compare(txtSearch.Text.Trim(), "") == 0)
            {
                MessageBox.Show(this, "Please enter a valid search criteria.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }

            string sField = (cbSearchRecordsBy.SelectedIndex == 1) ? "LastName" : "AISPhoneNumber";

            try
            {
                DataSet dsRecords = oForm1.DataAccess("SELECT Id, AISPhoneNumber, FirstName, LastName, CallList, Campaign, Disposition FROM AISRecords WHERE " + sField + " LIKE @Search ORDER BY Id", oForm1.DAL_SELECT, oForm1.DAL_LOCALDB, new SQLiteParameter("@Search", txtSearch.Text.Trim()));

                dgRecords.DataSource = dsRecords.Tables[0];

                if (dsRecords.Tables["dsRecords"].Rows.Count < 1)
                {
                    MessageBox.Show(this, "No records found.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: " + ex.ToString(), "PrileDor - Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Hands the chosen record's Id back to the main window, which loads it into the agent's
        /// form.
        /// </summary>
        private void bSelect_Click(object sender, EventArgs e)
        {
            if (dgRecords.SelectedRows.Count < 1)
            {
                MessageBox.Show(this, "Select the gray area on the left of the record, you want to load.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            sRecordIDSelected = dgRecords.SelectedRows[0].Cells[0].FormattedValue.ToString();
            this.Close();
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
