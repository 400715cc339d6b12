/*
 * Shows rows of the local CallRecords table in a grid and lets the user reload or filter them.
 * Every query goes through oForm1.DataAccess and its result is read from a table named dsRecords,
 * so oForm1 must be assigned before the form is shown, because the Shown handler runs the first
 * load. The search button reads the combo box text to pick one of three query methods; each of
 * these binds its result to the grid only when rows come back. The load button reruns the
 * newest-first query with a row count the user chooses, and every query method catches its own
 * errors and reports them in a message box.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace SingleAgentAutoDialer
{
    public partial class CallRecords : Form
    {
        // Public vars
        public Form1 oForm1;

        // Private var
        private string sLastRecordIDCallAction = "";
        /// <summary>
        /// This field and the one above are both set to the Id of row 0 of each non-empty result,
        /// just before that result is bound to the grid.
        /// </summary>
        private string sFirstRecordIDCallAction = "";

        public CallRecords()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads at most iAmountOfRecords rows, highest Id first; for 100 the query ends in ORDER
        /// BY Id DESC LIMIT 100. The count is an int, so it is concatenated without quoting. An
        /// empty result leaves the grid on whatever it was bound to before.
        /// </summary>
        private void fnCallRecords(int iAmountOfRecords)
        {
            // Get the data

            try
            {
                DataSet dsCallRecords = new DataSet();
                
                dsCallRecords = oForm1.DataAccess("SELECT * FROM CallRecords ORDER BY Id DESC LIMIT " + iAmountOfRecords, oForm1.DAL_SELECT, oForm1.DAL_LOCALDB);

                if (dsCallRecords.Tables["dsRecords"].Rows.Count < 1)
                {
                }
                else
                {
                    // For the first load

                    sLastRecordIDCallAction = dsCallRecords.Tables["dsRecords"].Rows[0]["Id"].ToString();
                    sFirstRecordIDCallAction = sLastRecordIDCallAction;

                    dgCallRecords.DataSource = dsCallRecords.Tables[0];
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one inside DataAccess, is reported with the full
                // exception text and leaves the grid unchanged.
                MessageBox.Show(this, "Error fnCallRecords: " + ex.ToString() , "PrileDor - Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Shown fires after the form first appears, so the grid fills with the window already
        /// visible; it always uses 100 here and does not read txtNumberOfRecords.
        /// </summary>
        private void CallRecords_Shown(object sender, EventArgs e)
        {
            // Load the records at the start of the program (DEFAULT)
            
            // The last 100 records by Id

            fnCallRecords(100);
        }

        /// <summary>
        /// Matches TelNumberDialed exactly and lists the newest call first. Doubling single quotes
        /// keeps the value inside the SQL literal: O'Brien becomes 'O''Brien'.
        /// </summary>
        private void CallRecordsWithNumber(string sPhoneNumber)
        {
            try
            {
                DataSet dsCallRecords = new DataSet();

                dsCallRecords = oForm1.DataAccess("Select * FROM CallRecords WHERE TelNumberDialed='" + sPhoneNumber.Replace("'", "''") + "' ORDER BY CallStartTime DESC;", oForm1.DAL_SELECT, oForm1.DAL_LOCALDB);

                // With no match the user is told and the grid keeps its previous rows.
                if (dsCallRecords.Tables["dsRecords"].Rows.Count < 1)
                {

                    MessageBox.Show(this, "No records found.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    sLastRecordIDCallAction = dsCallRecords.Tables["dsRecords"].Rows[0]["Id"].ToString();
                    sFirstRecordIDCallAction = sLastRecordIDCallAction;

                    dgCallRecords.DataSource = dsCallRecords.Tables[0];
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: " + ex.ToString(), "PrileDor - Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Same pattern as the dialed-number search, but it matches the CallTermStatus column
        /// exactly.
        /// </summary>
        private void CallRecordsWithCallTermStatus(string sCallTermStatus)
        {
            try
            {
                DataSet dsCallRecords = new DataSet();

                dsCallRecords = oForm1.DataAccess("Select * FROM CallRecords WHERE CallTermStatus='" + sCallTermStatus.Replace("'", "''") + "' ORDER BY CallStartTime DESC;", oForm1.DAL_SELECT, oForm1.DAL_LOCALDB);

                if (dsCallRecords.Tables["dsRecords"].Rows.Count < 1)
                {

                    MessageBox.Show(this, "No records found.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    sLastRecordIDCallAction = dsCallRecords.Tables["dsRecords"].Rows[0]["Id"].ToString();
                    sFirstRecordIDCallAction = sLastRecordIDCallAction;

                    dgCallRecords.DataSource = dsCallRecords.Tables[0];
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: " + ex.ToString(), "PrileDor - Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Works in two steps. It first collects the AISRecords Ids whose CustomField1 equals the
        /// input, then queries CallRecords once per Id by CallRecordID. Merge gathers each batch
        /// into dsCallRecords1: two Ids matching 3 and 2 calls give 5 rows, grouped in lookup order
        /// with each group newest first.
        /// </summary>
        private void CallRecordsWithCustomField1(string sCustomField1)
        {
            try
            {
                DataSet dsCallRecords = new DataSet();
                DataSet dsGetAID = new DataSet();
                DataSet dsCallRecords1 = new DataSet();

                dsGetAID = oForm1.DataAccess("SELECT Id FROM AISRecords WHERE CustomField1='" + sCustomField1.Replace("'", "''") + "'", oForm1.DAL_SELECT, oForm1.DAL_LOCALDB);

                if (dsGetAID.Tables["dsRecords"].Rows.Count < 1)
                {

                    MessageBox.Show(this, "No records found.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    // Returning here skips the grid update and the row-0 bookkeeping below.
                    return;
                }
                else
                {
                    for(int i=0; i < dsGetAID.Tables["dsRecords"].Rows.Count; i++)
                    {
                        // The Id comes from the previous query's result and is inserted unquoted,
                        // as a number.
                        dsCallRecords = oForm1.DataAccess("SELECT * FROM CallRecords WHERE CallRecordID=" + dsGetAID.Tables["dsRecords"].Rows[i]["Id"].ToString() + " ORDER BY CallStartTime DESC;", oForm1.DAL_SELECT, oForm1.DAL_LOCALDB);

                        dsCallRecords1.Merge(dsCallRecords);
                    }
                }

                // Every lookup can return no calls, and in that case the grid is not rebound.
                if (dsCallRecords1.Tables["dsRecords"].Rows.Count < 1)
                {

                }
                else
                {
                    sLastRecordIDCallAction = dsCallRecords1.Tables["dsRecords"].Rows[0]["Id"].ToString();
                    sFirstRecordIDCallAction = sLastRecordIDCallAction;

                    dgCallRecords.DataSource = dsCallRecords1.Tables[0];
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: " + ex.ToString(), "PrileDor - Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Dispatches on the exact combo box text, which is case-sensitive; text typed into the
        /// combo that matches no item falls to the final branch.
        /// </summary>
        private void bSearchDialedNumber_Click(object sender, EventArgs e)
        {
            // Only an empty box is refused, so a value made only of spaces is still searched.
            if (String.Compare(txtDialedNumber.Text, "") == 0)
            {
                MessageBox.Show(this, "Please enter a valid search criteria.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            else
            {
                bSearchDialedNumber.Enabled = false;

                // Search by Dialed Number

                if (String.Compare(cbSearchRecordsBy.Text, "Dialed Number") == 0)
                {
                    // txtDialedNumber supplies the search value for all three modes, not just this
                    // one.
                    CallRecordsWithNumber(txtDialedNumber.Text);
                }
                else if (String.Compare(cbSearchRecordsBy.Text, "Call Term Status") == 0)
                {
                    CallRecordsWithCallTermStatus(txtDialedNumber.Text);
                }
                else if (String.Compare(cbSearchRecordsBy.Text, "Custom Field 1") == 0)
                {
                    CallRecordsWithCustomField1(txtDialedNumber.Text);
                }
                else
                {
                    // The button is re-enabled before returning early, so every path out of this
                    // branch restores it.
                    MessageBox.Show(this, "Please select what you would like to search by.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

                    bSearchDialedNumber.Enabled = true;

                    return;
                }
                // Shown after every dispatched search, even after a "No records found" or error
                // message, because the search methods catch their own exceptions and always return
                // here.
                MessageBox.Show(this, "Finished searching", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

                bSearchDialedNumber.Enabled = true;
            }
        }

        private void bLoadCallRecords_Click(object sender, EventArgs e)
        {
            int iNumberOfRecords;
            // TryParse refuses empty text, non-digits and values outside the int range. Zero
            // passes: LIMIT 0 returns no rows, so the grid keeps its old data and "Loaded" still
            // appears.
            if (!int.TryParse(txtNumberOfRecords.Text, out iNumberOfRecords))
            {
                MessageBox.Show(this, "Please enter a value between 1 and 99999.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            else
            {
                bLoadCallRecords.Enabled = false;

                // Text that is not a number was refused above. MaxLength caps input at 99999, and
                // SQLite treats a negative LIMIT as no limit.
                fnCallRecords(iNumberOfRecords);

                // Appears whether or not rows were loaded, since fnCallRecords reports its own
                // errors and returns normally.
                MessageBox.Show(this, "Loaded", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

                bLoadCallRecords.Enabled = true;
            }
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
