/*
 * Lets the user view and replace the appointment time of one AISRecords row, identified by
 * sRecordID, which must be set before the form loads. Load shows the stored value as text and in
 * the picker, and Update writes the picker's formatted text back, then closes the form.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace SingleAgentAutoDialer
{
    public partial class ChangeAppointment : Form
    {
        // Public vars
        public Form1 oForm = new Form1();

        public string sRecordID = "";

        public ChangeAppointment()
        {
            InitializeComponent();
        }

        private void ChangeAppointment_Load(object sender, EventArgs e)
        {
            // The custom format decides the exact text Update stores: month/day/year, then 12-hour
            // time with AM or PM.
            dateTimePicker1.Format = DateTimePickerFormat.Custom;
            dateTimePicker1.CustomFormat = "MM/dd/yyyy hh:mm tt";

            DataSet dsCurrentAppointment = new DataSet();

            dsCurrentAppointment = oForm.DataAccess("SELECT * FROM AISRecords WHERE Id=" + QuoteLiteral(sRecordID), oForm.DAL_SELECT, oForm.DAL_LOCALDB);

            if (dsCurrentAppointment.Tables["dsRecords"].Rows.Count < 1)
            {
                
            }
            else
            {
                txtCurrentAppointment.Text = dsCurrentAppointment.Tables["dsRecords"].Rows[0]["AppointmentDateTime"].ToString();

                try
                {
                    // If the stored text does not parse as a date, the picker keeps its initial
                    // value while the text box still shows the raw stored value.
                    dateTimePicker1.Value = Convert.ToDateTime(dsCurrentAppointment.Tables["dsRecords"].Rows[0]["AppointmentDateTime"].ToString());
                }
                catch (Exception)
                {

                }
            }
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Wraps a value as an SQL string literal, treating null as empty and doubling quotes, so
        /// O'Brien becomes 'O''Brien'.
        /// </summary>
        private static string QuoteLiteral(string sValue)
        {
            return "'" + (sValue ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// Along with the new time, this also sets the row's RecordProcessed back to 0.
        /// </summary>
        private void bUpdate_Click(object sender, EventArgs e)
        {
            // Update the local data base

            oForm.DataAccess("UPDATE AISRecords SET RecordProcessed=0, AppointmentDateTime=" + QuoteLiteral(dateTimePicker1.Text) + " WHERE Id=" + QuoteLiteral(sRecordID), oForm.DAL_UPDATEINSERT, oForm.DAL_LOCALDB);

            MessageBox.Show(this, "Updated", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

            this.Close();
        }
    }
}
