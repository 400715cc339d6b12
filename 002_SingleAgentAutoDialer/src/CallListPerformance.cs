using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;

namespace SingleAgentAutoDialer
{
    public partial class CallListPerformance : Form
    {
        // Public vars
        public string sFormHeading = "";
        /// <summary>
        /// Must be set before the form is shown; Load queries through it.
        /// </summary>
        public Form1 pForm;

        public CallListPerformance()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Counts the list's records by how their calls ended and by disposition. Records with
        /// none are counted as "NOT SET", as in the main window's disposition box.
        /// </summary>
        private void CallListPerformance_Load(object sender, EventArgs e)
        {
            // sFormHeading is also the call list name that filters both queries.
            this.Text = "Call List Performance [" + sFormHeading + "]";

            try
            {
                // NULLIF turns empty text into NULL, so empty and missing statuses both count
                // under 'NOT SET'. GROUP BY 1 groups by that label, and ORDER BY 2 DESC puts the
                // largest counts first.
                DataSet dsCallStatus = pForm.DataAccess("SELECT IFNULL(NULLIF(CallSystemStatus, ''), 'NOT SET') AS CallStatus, COUNT(Id) AS Records FROM AISRecords WHERE CallList=@CallList GROUP BY 1 ORDER BY 2 DESC", pForm.DAL_SELECT, pForm.DAL_LOCALDB, new SQLiteParameter("@CallList", sFormHeading));
                DataSet dsDispositions = pForm.DataAccess("SELECT IFNULL(NULLIF(Disposition, ''), 'NOT SET') AS Disposition, COUNT(Id) AS Records FROM AISRecords WHERE CallList=@CallList GROUP BY 1 ORDER BY 2 DESC", pForm.DAL_SELECT, pForm.DAL_LOCALDB, new SQLiteParameter("@CallList", sFormHeading));

                dgCallStatus.DataSource = dsCallStatus.Tables[0];
                dgDispositions.DataSource = dsDispositions.Tables[0];
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error CallListPerformance: " + ex.ToString(), "PrileDor - Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
