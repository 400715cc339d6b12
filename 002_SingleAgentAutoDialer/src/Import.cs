using System;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;

namespace SingleAgentAutoDialer
{
    public partial class Import : Form
    {
        // Public vars
        public Form1 pForm;
        public string pPath = "";

        // The file's columns in order, the fields of the agent's form.
        private string[] arrDBFields = new string[] { "AISPhoneNumber", "FirstName", "LastName", "EmailAddress", "Address1", "Address2", "City", "State", "Zip", "Company", "TrackingID", "CustomField1", "CustomField2", "CustomField3", "CustomField4", "CustomField5", "CustomField6", "Comments", "AppointmentDateTime" };

        public Import()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list is named after the file by default; the campaigns come from Campaigns.
        /// </summary>
        private void Import_Load(object sender, EventArgs e)
        {
            txtFile.Text = pPath;
            txtCallListName.Text = Path.GetFileNameWithoutExtension(pPath);

            try
            {
                // pForm must be set before the form is shown.
                DataSet dsCampaigns = pForm.DataAccess("SELECT CampaignName FROM Campaigns ORDER BY CampaignName", pForm.DAL_SELECT, pForm.DAL_LOCALDB);

                for (int i = 0; i < dsCampaigns.Tables["dsRecords"].Rows.Count; i++)
                {
                    cbCampaign.Items.Add(dsCampaigns.Tables["dsRecords"].Rows[i]["CampaignName"].ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error Import_Load: " + ex.ToString(), "PrileDor - Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// One AISRecords row per line after the header line, then the CallLists row with the
        /// count. Fields are split at every comma; missing fields are left empty.
        /// </summary>
        private void bImport_Click(object sender, EventArgs e)
        {
            string sCallListName = txtCallListName.Text.Trim();
            // The list is DropDownList, so Text stays empty until a campaign is picked.
            string sCampaign = cbCampaign.Text;

            if (String.Compare(sCallListName, "") == 0)
            {
                MessageBox.Show(this, "Please enter a name for the call list.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }
            if (String.Compare(sCampaign, "") == 0)
            {
                MessageBox.Show(this, "Please select a campaign for this call list. Campaigns are added under the menu item ‘Campaigns’.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }

            try
            {
                DataSet dsCallLists = pForm.DataAccess("SELECT Id FROM CallLists WHERE CallListName=@CallListName", pForm.DAL_SELECT, pForm.DAL_LOCALDB, new SQLiteParameter("@CallListName", sCallListName));

                // Checked before the file is read, so a duplicate name writes nothing.
                if (dsCallLists.Tables["dsRecords"].Rows.Count >= 1)
                {
                    MessageBox.Show(this, "The call list name [" + sCallListName + "] is already used, please enter another name.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    return;
                }

                string[] arrLines = File.ReadAllLines(pPath);
                // Each parameter name is built from its column name, so arrDBFields must name real
                // AISRecords columns in the file's order.
                string sInsert = "INSERT INTO AISRecords (CallList, Campaign, RecordProcessed, " + String.Join(", ", arrDBFields) + ") VALUES (@CallList, @Campaign, 0, @" + String.Join(", @", arrDBFields) + ")";
                int iRecords = 0;

                // Blocks a second click while importing; every path that keeps the form open
                // enables it again.
                bImport.Enabled = false;

                // Line 0 holds the column headings.
                for (int i = 1; i < arrLines.Length; i++)
                {
                    // Blank lines are neither inserted nor counted.
                    if (String.Compare(arrLines[i].Trim(), "") == 0)
                        continue;

                    string[] arrFields = arrLines[i].Split(',');
                    SQLiteParameter[] arrParameters = new SQLiteParameter[arrDBFields.Length + 2];

                    arrParameters[0] = new SQLiteParameter("@CallList", sCallListName);
                    arrParameters[1] = new SQLiteParameter("@Campaign", sCampaign);
                    for (int j = 0; j < arrDBFields.Length; j++)
                    {
                        // Slots 0 and 1 hold @CallList and @Campaign, so file column j goes to
                        // slot j + 2. A line with 3 fields fills AISPhoneNumber, FirstName and
                        // LastName, and the other 16 get "". Fields after the 19th are dropped.
                        // Trim('"') strips quotes only at the ends.
                        arrParameters[j + 2] = new SQLiteParameter("@" + arrDBFields[j], j < arrFields.Length ? arrFields[j].Trim().Trim('"') : "");
                    }
                    pForm.DataAccess(sInsert, pForm.DAL_UPDATEINSERT, pForm.DAL_LOCALDB, arrParameters);
                    iRecords++;
                }

                // A file with only the header line or blank lines adds no CallLists row.
                if (iRecords < 1)
                {
                    MessageBox.Show(this, "There are no call records in the file [" + pPath + "], the first line is read as the column headings.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    bImport.Enabled = true;
                    return;
                }

                // The list row is written last so Records equals the rows actually inserted. It
                // starts Deactivated and unselected, so nothing is dialed until it is activated.
                // If an insert throws partway, rows already written stay in AISRecords with no
                // CallLists row.
                pForm.DataAccess("INSERT INTO CallLists (CallListName, Date, Selected, Records, RecordsProcessed, Status, Campaign, CallListReprocessed) VALUES (@CallListName, @Date, 0, @Records, 0, 'Deactivated', @Campaign, '0')", pForm.DAL_UPDATEINSERT, pForm.DAL_LOCALDB,
                    new SQLiteParameter("@CallListName", sCallListName), new SQLiteParameter("@Date", DateTime.Now.ToString("MM/dd/yyyy hh:mm tt")), new SQLiteParameter("@Records", iRecords), new SQLiteParameter("@Campaign", sCampaign));

                MessageBox.Show(this, iRecords + " call record/s were imported into the call list [" + sCallListName + "].", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

                this.Close();
            }
            catch (Exception ex)
            {
                bImport.Enabled = true;
                MessageBox.Show(this, "Error: " + ex.ToString(), "PrileDor - Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
