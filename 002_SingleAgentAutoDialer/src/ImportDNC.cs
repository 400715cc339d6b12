using System;
using System.IO;
using System.Windows.Forms;
using System.Data.SQLite;

namespace SingleAgentAutoDialer
{
    public partial class ImportDNC : Form
    {
        // Public vars
        public DoNotCallList pForm;
        /// <summary>
        /// Set by the caller before the dialog is shown; displayed on load and read again on
        /// import.
        /// </summary>
        public string pPath = "";

        public ImportDNC()
        {
            InitializeComponent();
        }

        private void ImportDNC_Load(object sender, EventArgs e)
        {
            txtFile.Text = pPath;
        }

        /// <summary>
        /// One DoNotCallList row per line after the header line: phone number, complete name,
        /// and the rest of the line as the complete address (it may hold commas).
        /// </summary>
        private void bImport_Click(object sender, EventArgs e)
        {
            // This runs outside the try, so pForm must be set before Import is clicked.
            Form1 oForm1 = pForm.oForm1;

            try
            {
                string[] arrLines = File.ReadAllLines(pPath);
                int iRecords = 0;

                // Re-enabled only in the catch; on success the form closes instead.
                bImport.Enabled = false;

                // Line 0 holds the column headings.
                for (int i = 1; i < arrLines.Length; i++)
                {
                    // Blank or whitespace-only lines are skipped and not counted.
                    if (String.Compare(arrLines[i].Trim(), "") == 0)
                        continue;

                    string[] arrFields = arrLines[i].Split(new char[] { ',' }, 3);

                    // Spaces are trimmed before the outer quotes, so a field ` "Ann Lee " ` is
                    // stored as "Ann Lee " with its inner trailing space. Missing fields become
                    // empty strings.
                    oForm1.DataAccess("INSERT INTO DoNotCallList (PhoneNumber, CompleteName, CompleteAddress) VALUES (@PhoneNumber, @CompleteName, @CompleteAddress)", oForm1.DAL_UPDATEINSERT, oForm1.DAL_LOCALDB,
                        new SQLiteParameter("@PhoneNumber", arrFields[0].Trim().Trim('"')),
                        new SQLiteParameter("@CompleteName", arrFields.Length > 1 ? arrFields[1].Trim().Trim('"') : ""),
                        new SQLiteParameter("@CompleteAddress", arrFields.Length > 2 ? arrFields[2].Trim().Trim('"') : ""));
                    iRecords++;
                }

                MessageBox.Show(this, iRecords + " do not call entries were imported.", "PrileDor - Dialer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

                this.Close();
            }
            catch (Exception ex)
            {
                bImport.Enabled = true;
                MessageBox.Show(this, "Error: " + ex.ToString(), "PrileDor - Dialer", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
