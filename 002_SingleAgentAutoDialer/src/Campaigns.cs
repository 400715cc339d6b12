using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;

namespace SingleAgentAutoDialer
{
    public partial class Campaigns : Form
    {
        // Public vars
        public Form1 oForm1;

        public Campaigns()
        {
            InitializeComponent();
        }

        private void Campaigns_Load(object sender, EventArgs e)
        {
            LoadCampaigns();
        }

        private void LoadCampaigns()
        {
            try
            {
                DataSet dsCampaigns = oForm1.DataAccess("SELECT Id, CampaignName FROM Campaigns ORDER BY CampaignName", oForm1.DAL_SELECT, oForm1.DAL_LOCALDB);

                dgCampaigns.DataSource = dsCampaigns.Tables[0];
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error LoadCampaigns: " + ex.ToString(), "PrileDor - Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// The chosen campaign's name goes into the text box, ready to be renamed.
        /// </summary>
        private void dgCampaigns_SelectionChanged(object sender, EventArgs e)
        {
            if (dgCampaigns.SelectedRows.Count >= 1)
            {
                // Cells[1] is colCampaignName and Cells[0] is colId, following the designer's
                // column order; the other handlers read the same indexes.
                txtCampaignName.Text = dgCampaigns.SelectedRows[0].Cells[1].FormattedValue.ToString();
            }
        }

        /// <summary>
        /// Returns the name typed, or "" after telling the user a name is needed.
        /// </summary>
        private string CampaignNameEntered()
        {
            // The name is trimmed, so a name of only spaces counts as empty.
            string sCampaignName = txtCampaignName.Text.Trim();

            // An empty name returns "" after the message; callers test for "" and stop without
            // touching the database.
            if (String.Compare(sCampaignName, "") == 0)
            {
                MessageBox.Show(this, "Please enter a campaign name.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            return sCampaignName;
        }

        private void bAdd_Click(object sender, EventArgs e)
        {
            string sCampaignName = CampaignNameEntered();

            if (String.Compare(sCampaignName, "") == 0)
                return;

            oForm1.DataAccess("INSERT INTO Campaigns (CampaignName) VALUES (@CampaignName)", oForm1.DAL_UPDATEINSERT, oForm1.DAL_LOCALDB, new SQLiteParameter("@CampaignName", sCampaignName));
            LoadCampaigns();
        }

        /// <summary>
        /// The call lists and their records that use the old name take the new one, so they can
        /// still be activated.
        /// </summary>
        private void bRename_Click(object sender, EventArgs e)
        {
            // Needs a selected row, because the Id to update comes from it.
            if (dgCampaigns.SelectedRows.Count < 1)
            {
                MessageBox.Show(this, "Select the gray area on the left of the record, you want to modify.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            string sCampaignName = CampaignNameEntered();

            if (String.Compare(sCampaignName, "") == 0)
                return;

            string sId = dgCampaigns.SelectedRows[0].Cells[0].FormattedValue.ToString();
            // The old name has to be read before the update and the reload, because call lists and
            // records are matched by name text, not by campaign Id.
            string sOldName = dgCampaigns.SelectedRows[0].Cells[1].FormattedValue.ToString();

            oForm1.DataAccess("UPDATE Campaigns SET CampaignName=@CampaignName WHERE Id=@Id", oForm1.DAL_UPDATEINSERT, oForm1.DAL_LOCALDB, new SQLiteParameter("@CampaignName", sCampaignName), new SQLiteParameter("@Id", sId));
            // The Campaigns row is renamed first, then CallLists and AISRecords. Each statement
            // runs on its own connection with no transaction, so a failure partway leaves the
            // tables with different names.
            oForm1.DataAccess("UPDATE CallLists SET Campaign=@CampaignName WHERE Campaign=@OldName", oForm1.DAL_UPDATEINSERT, oForm1.DAL_LOCALDB, new SQLiteParameter("@CampaignName", sCampaignName), new SQLiteParameter("@OldName", sOldName));
            oForm1.DataAccess("UPDATE AISRecords SET Campaign=@CampaignName WHERE Campaign=@OldName", oForm1.DAL_UPDATEINSERT, oForm1.DAL_LOCALDB, new SQLiteParameter("@CampaignName", sCampaignName), new SQLiteParameter("@OldName", sOldName));
            LoadCampaigns();
        }

        private void bDelete_Click(object sender, EventArgs e)
        {
            if (dgCampaigns.SelectedRows.Count < 1)
            {
                MessageBox.Show(this, "Select the gray area on the left of the record, you want to delete.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            string sCampaignName = dgCampaigns.SelectedRows[0].Cells[1].FormattedValue.ToString();

            // Nothing is deleted unless the user answers Yes.
            if (MessageBox.Show(this, "Are you sure you want to delete campaign (" + sCampaignName + ")?", "PrileDor - Dialer", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                oForm1.DataAccess("DELETE FROM Campaigns WHERE Id=@Id", oForm1.DAL_UPDATEINSERT, oForm1.DAL_LOCALDB, new SQLiteParameter("@Id", dgCampaigns.SelectedRows[0].Cells[0].FormattedValue.ToString()));
                LoadCampaigns();
            }
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
