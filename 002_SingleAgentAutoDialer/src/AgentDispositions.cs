using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;

namespace SingleAgentAutoDialer
{
    public partial class AgentDispositions : Form
    {
        // Public vars
        public Form1 oForm1;

        public AgentDispositions()
        {
            InitializeComponent();
        }

        private void AgentDispositions_Load(object sender, EventArgs e)
        {
            // oForm1 must be set before the form is shown, because loading reads through it.
            LoadDispositions();
        }

        private void LoadDispositions()
        {
            try
            {
                // The column names returned must match the grid columns' DataPropertyName values
                // Id, Description and WaitDays.
                DataSet dsDispositions = oForm1.DataAccess("SELECT Id, Description, WaitDays FROM Dispositions ORDER BY Id", oForm1.DAL_SELECT, oForm1.DAL_LOCALDB);

                dgDispositions.DataSource = dsDispositions.Tables[0];
            }
            catch (Exception ex)
            {
                // On failure the grid keeps whatever it showed before.
                MessageBox.Show(this, "Error LoadDispositions: " + ex.ToString(), "PrileDor - Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// The chosen disposition goes into the text boxes, ready to be changed.
        /// </summary>
        private void dgDispositions_SelectionChanged(object sender, EventArgs e)
        {
            // This can fire with no row selected, for example while the grid is rebound, so the
            // row is read only when one exists.
            if (dgDispositions.SelectedRows.Count >= 1)
            {
                // Cell indices follow the designer's column order: 0 Id, 1 Description, 2
                // WaitDays. Reordering the columns breaks these reads and the Id reads below.
                txtDescription.Text = dgDispositions.SelectedRows[0].Cells[1].FormattedValue.ToString();
                txtWaitDays.Text = dgDispositions.SelectedRows[0].Cells[2].FormattedValue.ToString();
            }
        }

        /// <summary>
        /// A description and a whole number of wait days (0 means none) are needed; the user is
        /// told which one is missing.
        /// </summary>
        private bool EntriesValid()
        {
            int iWaitDays;

            if (String.Compare(txtDescription.Text.Trim(), "") == 0)
            {
                MessageBox.Show(this, "Please enter a description for the disposition.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return false;
            }
            // TryParse rejects text and values beyond int range, and negatives are refused; zero
            // passes. MaxLength 5 caps input at 99999.
            if (!int.TryParse(txtWaitDays.Text.Trim(), out iWaitDays) || iWaitDays < 0)
            {
                MessageBox.Show(this, "Please enter the wait days as a whole number, 0 means the call record is not called again.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return false;
            }
            return true;
        }

        private void bAdd_Click(object sender, EventArgs e)
        {
            if (!EntriesValid())
                return;

            // WaitDays goes in as the trimmed text, so EntriesValid must pass first. No Id is
            // supplied here.
            oForm1.DataAccess("INSERT INTO Dispositions (Description, WaitDays) VALUES (@Description, @WaitDays)", oForm1.DAL_UPDATEINSERT, oForm1.DAL_LOCALDB, new SQLiteParameter("@Description", txtDescription.Text.Trim()), new SQLiteParameter("@WaitDays", txtWaitDays.Text.Trim()));
            LoadDispositions();
        }

        private void bChange_Click(object sender, EventArgs e)
        {
            if (dgDispositions.SelectedRows.Count < 1)
            {
                MessageBox.Show(this, "Select the gray area on the left of the record, you want to modify.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (!EntriesValid())
                return;

            // The Id comes from the selected row, while the new values come from the text boxes,
            // which may have been edited since the row was chosen.
            oForm1.DataAccess("UPDATE Dispositions SET Description=@Description, WaitDays=@WaitDays WHERE Id=@Id", oForm1.DAL_UPDATEINSERT, oForm1.DAL_LOCALDB, new SQLiteParameter("@Description", txtDescription.Text.Trim()), new SQLiteParameter("@WaitDays", txtWaitDays.Text.Trim()), new SQLiteParameter("@Id", dgDispositions.SelectedRows[0].Cells[0].FormattedValue.ToString()));
            LoadDispositions();
        }

        private void bDelete_Click(object sender, EventArgs e)
        {
            if (dgDispositions.SelectedRows.Count < 1)
            {
                MessageBox.Show(this, "Select the gray area on the left of the record, you want to delete.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Read before the dialog so the confirmation names the record.
            string sDescription = dgDispositions.SelectedRows[0].Cells[1].FormattedValue.ToString();

            if (MessageBox.Show(this, "Are you sure you want to delete disposition (" + sDescription + ")?", "PrileDor - Dialer", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                oForm1.DataAccess("DELETE FROM Dispositions WHERE Id=@Id", oForm1.DAL_UPDATEINSERT, oForm1.DAL_LOCALDB, new SQLiteParameter("@Id", dgDispositions.SelectedRows[0].Cells[0].FormattedValue.ToString()));
                LoadDispositions();
            }
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
