using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace SingleAgentAutoDialer
{
    public partial class Form1 : Form
    {
        private void tmrGraphCallRecords_Tick(object sender, EventArgs e)
        {
            GraphNoAnswerVSTransfer();
        }

        /// <summary>
        /// The picked time goes into the appointment field, which UpdateCallListRecord saves.
        /// </summary>
        private void dateTimePickerAppointment_CloseUp(object sender, EventArgs e)
        {
            txtFCurrentAppointment.Text = dateTimePickerAppointment.Text;
        }

        /// <summary>
        /// Opens the folder LogMessage and the SIP stack write their logs to.
        /// </summary>
        private void viewLogsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\PrileDor\\SIPLogs");
            }
            catch (Exception eError)
            {
                MessageBox.Show(this, "Could not open the log folder [" + eError.Message + "]", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Shows the message the dialer speaks to the called party.
        /// </summary>
        private void scriptsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this, sTextToSpeechMessage, "PrileDor Windows Desktop Auto Dialer - Script", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
        }

        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Help oHelpObject = new Help();
            oHelpObject.Show();
        }

        private void toolStripMenuBuy_Click(object sender, EventArgs e)
        {
            PurchaseDialer oPurchaseDialerObject = new PurchaseDialer();
            oPurchaseDialerObject.ShowDialog();
        }
    }
}
