/*
 * Runs the dialer window's button, menu and timer handlers: starting and stopping the outbound
 * channels, registering the dialer extension with the phone system, and activating, deactivating,
 * viewing, deleting and exporting call lists kept in the local database. Dialing is coordinated
 * through shared state. sSimChannels gives the channel count, evWaitForDisposition holds one event
 * per channel indexed from 1, evWaitForGetAISRecord paces channel start-up, and bStopSIPTester is
 * a run flag that start sets false and stop and close set true. Call-list handlers read the list
 * name from the selected grid row, change the CallLists and AISRecords tables, then reload the
 * grid through CallListRecords. FillArrayCallTermInfo tallies call termination texts into two
 * parallel arrays.
 */
using System.IO;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Security.Cryptography;
using System.Threading;
using System.Text;
using System.Net.Sockets;

using fenrilia;

namespace SingleAgentAutoDialer
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Counts each distinct termination text in arrCallTermString, with its tally at the same
        /// index in arrCallTermStringCount, using at most 300 slots. For example, three calls
        /// ending in the same text leave that text in one slot with a count of 3.
        /// </summary>
        public void FillArrayCallTermInfo(string sCallTermString)
        {
            try
            {
                // A text containing "@" is cut at its first space and prefixed, so "a@b rest" is
                // tallied as "SIP/2.0 a@b". If there is no space, IndexOf returns -1, Substring
                // throws, and the catch below shows the error instead of counting.
                if (sCallTermString.IndexOf("@") != -1)
                {
                    sCallTermString = "SIP/2.0 " + sCallTermString.Substring(0, sCallTermString.IndexOf(" "));
                }

                // Blank results are all tallied under one "No Response" key.
                if (0 == String.Compare(sCallTermString, ""))
                {
                    sCallTermString = "No Response";
                }

                // Slots fill from index 0 with no gaps, so the first null slot marks the end of
                // the used part. Once all 300 slots hold other texts, a new text is not counted.
                for (int i = 0; i < 300; ++i)
                {
                    // The match test has to come before the null test. String.Compare returns
                    // nonzero for a null slot, so the scan falls through to the branch that claims
                    // that slot.
                    if (0 == String.Compare(arrCallTermString[i], sCallTermString))
                    {
                        arrCallTermStringCount[i] = arrCallTermStringCount[i] + 1;
                        break;
                    }
                    else if (arrCallTermString[i] == null)
                    {
                        arrCallTermString[i] = sCallTermString;
                        arrCallTermStringCount[i] = 1;
                        break;
                    }
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(this, "Error, please email support@dialer.example with this error [" + Ex.ToString() + "]", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Refuses to start while a record is still shown in txtFRecordID. Otherwise it launches
        /// one thread per channel and waits for each one to signal evWaitForGetAISRecord before
        /// launching the next, so the handler returns only after every channel has signalled.
        /// </summary>
        private void bStartDialing_Click(object sender, EventArgs e)
        {
            try
            {
                if (0 != String.Compare(txtFRecordID.Text, ""))
                {
                    MessageBox.Show(this, "Please update your call record before starting the dialer again, by selecting a ‘Disposition’ for it.", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                bStartDialing.Enabled = false;
                bStopDialing.Enabled = true;
                bStopSIPTester = false;
                txtStatus.Text = "Running";
                
                // An empty channel count is treated as one channel. A non-numeric value makes
                // Convert.ToInt32 throw, and the catch below reports it.
                if (0 == String.Compare(sSimChannels, ""))
                    sSimChannels = "1";

                for (int i = 0; i < Convert.ToInt32(sSimChannels); ++i)
                {
                    // This array is the thread's start parameter, with the outbound object first
                    // and the form second.
                    Object ChannelDetails = new Object[] { oGlobalOutboundBelraVioObject, this};
                    UpdateChannelStatus(Convert.ToString(i + 1), "", "", "", "Start Call");
                    txtCallStatus.Text = "";

                    // Channel events are indexed from 1, so loop index 0 is channel 1. The reset
                    // happens before the thread starts, so a signal left over from a previous stop
                    // does not carry into the new run.
                    evWaitForDisposition[i + 1].Reset();
                    Thread runChannel = new Thread(new ParameterizedThreadStart(VoIPOutBoundChannelThread));
                    runChannel.Start(ChannelDetails);
                    Thread.Sleep(100);
                    // Blocks this handler until the new channel signals. The Reset that follows
                    // re-arms the event, so the next channel must signal again.
                    evWaitForGetAISRecord.WaitOne();
                    evWaitForGetAISRecord.Reset();
                }

            }
            catch (Exception Ex)
            {
                MessageBox.Show(this, "Error, please email support@dialer.example with this error [" + Ex.ToString() + "]", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Unregisters the extension using the same contact address and port 5001 used for
        /// registration. The result is not checked, and a failure only surfaces as an exception
        /// message.
        /// </summary>
        private void UnRegisterWithSIPClient()
        {
            try
            {
                oCSIPRegisterObject.sContactIPAddress = ReturnLocalIPAddress();
                oCSIPRegisterObject.iChannelPort = 5001;
                bool bResults = oCSIPRegisterObject.UnRegisterExtensionWithPhoneSystem(sPhoneSystemIPAddress, sDialerUsername, sDialerPassword, sDialerExtension, "SIP-STACK-LICENSE-KEY-PLACEHOLDER");
            }
            catch (Exception Ex)
            {
                MessageBox.Show(this, "Error, please email support@dialer.example with this error [" + Ex.ToString() + "]", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Registers the extension with the phone system and shows the outcome in txtStatus.
        /// </summary>
        private void RegisterWithSIPClient()
        {
            try
            {
                txtStatus.Text = "Trying";
                // Lets the "Trying" text repaint before the registration call blocks the UI
                // thread.
                Application.DoEvents();
                // Clearing bUnRegister here means Form1_FormClosing will unregister when the
                // window closes.
                oCSIPRegisterObject.bUnRegister = false;
                oCSIPRegisterObject.sContactIPAddress = ReturnLocalIPAddress();
                oCSIPRegisterObject.iChannelPort = 5001;
                bool bResults = oCSIPRegisterObject.RegisterExtensionWithPhoneSystem(sPhoneSystemIPAddress, sDialerUsername, sDialerPassword, sDialerExtension, "SIP-STACK-LICENSE-KEY-PLACEHOLDER");
                if (bResults)
                {
                    // After a successful registration, the status turns green only when
                    // txtPhoneSystemIPDomain has text. Otherwise it keeps showing "Trying".
                    if (0 != string.Compare(txtPhoneSystemIPDomain.Text, ""))
                    {
                        txtStatus.Text = "Registered";
                        txtStatus.BackColor = Color.LightGreen;
                    }
                }
                else
                {
                    txtStatus.Text = "Not Registered";
                    txtStatus.BackColor = Color.LightPink;
                }
            }
            catch (Exception Ex)
            {
                MessageBox.Show(this, "Error, please email support@dialer.example with this error [" + Ex.ToString() + "]", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

        }

        private void bRegister_Click(object sender, EventArgs e)
        {
            RegisterWithSIPClient();
        }

        /// <summary>
        /// Signals every channel's disposition event from 1 to the channel count and sets the stop
        /// flag. Unlike start, this handler has no try block around the channel-count conversion.
        /// </summary>
        private void bStopDialing_Click(object sender, EventArgs e)
        {
            bGotConnectedCall = false;
            for (int i = 1; i < Convert.ToInt32(sSimChannels) + 1; ++i)
            {
                evWaitForDisposition[i].Set();
            }
            bStopDialing.Enabled = false;
            bStartDialing.Enabled = true;
            bStopSIPTester = true;
            txtStatus.Text = "Stopped";
        }

        /// <summary>
        /// Unregisters unless bUnRegister is already set. When no channel count was ever set, it
        /// returns early, so the media timer is not stopped.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!oCSIPRegisterObject.bUnRegister)
                UnRegisterWithSIPClient();

            if (0 == String.Compare(sSimChannels, ""))
                return;

            // Signals each channel's disposition event, handling pending UI messages between
            // signals.
            for (int i = 1; i < Convert.ToInt32(sSimChannels) + 1; ++i)
            {
                evWaitForDisposition[i].Set();
                Application.DoEvents();
            }
            bStopSIPTester = true;
            oGlobalOutboundBelraVioObject.StopPrimaryMediaTimer();
        }

        /// <summary>
        /// Choosing a disposition restarts dialing through the start handler. If txtFRecordID still
        /// has text at that point, the start handler only shows its reminder and returns.
        /// </summary>
        private void cbDisposition_SelectedIndexChanged(object sender, EventArgs e)
        {
            bStopSIPTester = false;
            bStartDialing_Click(sender, e);
        }

        /// <summary>
        /// Each timer tick refreshes channel status through GetChannelStatusRecords.
        /// </summary>
        private void tmrChannelStatus_Tick(object sender, EventArgs e)
        {
            GetChannelStatusRecords(sender, e);
        }

        /// <summary>
        /// Activates the selected call list. Yes re-queues every record in the list, and No
        /// re-queues only records never processed or carrying WaitDays. When sDisposition is set,
        /// records that already hold that disposition are left alone in both cases.
        /// </summary>
        private void bSetList_Click(object sender, EventArgs e)
        {
            DataSet dsCampaigns = new DataSet();

            try
            {
                string sCallListName = "";
                // The grid columns used here are cell 1 for the list name, cell 6 for the status
                // and cell 7 for the campaign.
                int iSelectedRow = this.dgvCallLists.SelectedRows[0].Index;
                string sCurStatus = this.dgvCallLists.Rows[iSelectedRow].Cells[6].FormattedValue.ToString();
                string sCampaign = this.dgvCallLists.Rows[iSelectedRow].Cells[7].FormattedValue.ToString();
                // Lists cannot be activated while the dialer shows "Running". It must be stopped
                // first.
                if (0 == string.Compare(this.txtStatus.Text, "Running"))
                {
                    MessageBox.Show(this, "The dialer has completed or is completing all the call records in the currently ‘Activated’ call lists. Please stop the dialer first before activating a new call list. Once the dialer has stopped (Active Channels:0), you can activate a call list and start the dialer again.", "PrileDor - CCM", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The list's campaign must still exist in Campaigns, otherwise the message at the
                // end of this method is shown. DataAccess returns its rows in a table named
                // "dsRecords".
                dsCampaigns = DataAccess("SELECT Id FROM Campaigns WHERE CampaignName='" + SqlText(sCampaign) + "'", DAL_SELECT, DAL_LOCALDB);
                if (dsCampaigns.Tables["dsRecords"].Rows.Count > 0)
                {
                    // With no row selected, the SelectedRows[0] access above has already thrown,
                    // so that case is handled by the catch at the end of the method.
                    if (this.dgvCallLists.SelectedRows.Count >= 1)
                    {
                        int iResult;
                        iResult = (int)MessageBox.Show(this, "Select 'Yes' to set all the call records in this list to be reprocessed. Select 'No' if you just want to process the call records that were not processed before. Client information/dispositions are not affected by this process, and both the 'Yes' and 'No' options will activate the call list.", "PrileDor - CCM", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                        if (iResult == (int)DialogResult.Yes)
                        {
                            int intSelectedRow;
                            intSelectedRow = this.dgvCallLists.SelectedRows[0].Index;
                            sCallListName = SqlText(this.dgvCallLists.Rows[intSelectedRow].Cells[1].FormattedValue.ToString());
                            // The Yes path resets the processed counter to 0. CallListRecords
                            // reloads the grid, which is why the same row index is reselected
                            // afterwards.
                            DataAccess("UPDATE CallLists SET Selected=1, Status='Activated', RecordsProcessed=0 WHERE CallListName='" + sCallListName + "'", DAL_UPDATEINSERT, DAL_LOCALDB);
                            CallListRecords();
                            this.dgvCallLists.Rows[intSelectedRow].Selected = true;
                            // With no disposition filter, every record in the list is re-queued,
                            // and its processed time and wait days are cleared.
                            if (0 == string.Compare(sDisposition, ""))
                                DataAccess("UPDATE AISRecords SET RecordProcessed=0, ProcessedDateTime=NULL, WaitDays=NULL WHERE CallList='" + sCallListName + "'", DAL_UPDATEINSERT, DAL_LOCALDB);
                            else
                            {
                                // When a disposition is entered we need to put an '' empty string where there are Null values
                                DataAccess("UPDATE AISRecords SET Disposition='' WHERE CallList='" + sCallListName + "' AND Disposition IS NULL", DAL_UPDATEINSERT, DAL_LOCALDB);

                                // For example, with sDisposition "Sale", records whose Disposition
                                // is 'Sale' stay processed and all others are re-queued.
                                DataAccess("UPDATE AISRecords SET RecordProcessed=0, ProcessedDateTime=NULL, WaitDays=NULL WHERE CallList='" + sCallListName + "' AND Disposition <> '" + SqlText(sDisposition) + "'", DAL_UPDATEINSERT, DAL_LOCALDB);
                            }
                        }
                        else
                        {
                            int intSelectedRow;
                            intSelectedRow = this.dgvCallLists.SelectedRows[0].Index;
                            sCallListName = SqlText(this.dgvCallLists.Rows[intSelectedRow].Cells[1].FormattedValue.ToString());
                            if (0 == string.Compare(sDisposition, ""))
                                DataAccess("UPDATE AISRecords SET RecordProcessed=0 WHERE CallList='" + sCallListName + "' AND (ProcessedDateTime IS NULL OR WaitDays IS NOT NULL)", DAL_UPDATEINSERT, DAL_LOCALDB);
                            else
                            {
                                // When a disposition is entered we need to put an '' empty string where there are Null values
                                DataAccess("UPDATE AISRecords SET Disposition='' WHERE CallList='" + sCallListName + "' AND Disposition IS NULL", DAL_UPDATEINSERT, DAL_LOCALDB);

                                // This is the same disposition exclusion as the Yes path. It
                                // depends on the blank fill just above for rows with a NULL
                                // Disposition.
                                DataAccess("UPDATE AISRecords SET RecordProcessed=0 WHERE CallList='" + sCallListName + "' AND (ProcessedDateTime IS NULL OR WaitDays IS NOT NULL) AND Disposition != '" + SqlText(sDisposition) + "'", DAL_UPDATEINSERT, DAL_LOCALDB);
                            }

                            // The counter is recomputed from the records still marked processed.
                            // For example, a list of 100 with 30 records left processed shows 30.
                            DataAccess("UPDATE CallLists SET Selected=1, Status='Activated', RecordsProcessed=(SELECT Count(*) FROM AISRecords WHERE CallList='" + sCallListName + "' AND RecordProcessed=1) WHERE CallListName='" + sCallListName + "'", DAL_UPDATEINSERT, DAL_LOCALDB);
                            CallListRecords();
                            this.dgvCallLists.Rows[intSelectedRow].Selected = true;
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, "Select the gray area on the left of the record, you want to modify.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MessageBox.Show(this, "The current campaign [" + sCampaign + "] that is assigned to this call list, is no longer available. Please assign an available campaign to this call list using the ‘Call List Batch Processing’ feature under the menu item ‘File’.", "PrileDor - CCM", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }
            catch (Exception Ex)
            {
                // Any failure in this method, including database errors, shows the row-selection
                // prompt with the exception text appended.
                MessageBox.Show(this, "Select the gray area on the left of the record, you want to modify. [" + Ex.ToString() + "]", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }

        /// <summary>
        /// Deactivates the selected list and marks all of its records as processed. The grid is
        /// reloaded before the AISRecords update runs.
        /// </summary>
        private void bUnsetList_Click(object sender, EventArgs e)
        {
            if (this.dgvCallLists.SelectedRows.Count >= 1)
            {
                int intSelectedRow;
                string sCallListName;
                intSelectedRow = this.dgvCallLists.SelectedRows[0].Index;
                sCallListName = "";
                sCallListName = SqlText(this.dgvCallLists.Rows[intSelectedRow].Cells[1].FormattedValue.ToString());
                DataAccess("UPDATE CallLists SET Selected=0, Status='Deactivated' WHERE CallListName='" + sCallListName + "'", DAL_UPDATEINSERT, DAL_LOCALDB);
                CallListRecords();
                this.dgvCallLists.Rows[intSelectedRow].Selected = true;
                DataAccess("UPDATE AISRecords SET RecordProcessed=1 WHERE CallList='" + sCallListName + "'", DAL_UPDATEINSERT, DAL_LOCALDB);
            }
            else
            {
                MessageBox.Show(this, "Select the gray area on the left of the record, you want to modify.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Opens the record viewer as a modal dialog. It passes this form and the list name from
        /// column 1, then reloads the grid once the dialog closes.
        /// </summary>
        private void bViewList_Click(object sender, EventArgs e)
        {
            if (this.dgvCallLists.SelectedRows.Count >= 1)
            {

                CallListRecordView lfCallListRecordView = new CallListRecordView();
                lfCallListRecordView.oForm1 = this;
                lfCallListRecordView.sCallList = this.dgvCallLists.Rows[this.dgvCallLists.SelectedRows[0].Index].Cells[1].FormattedValue.ToString();
                lfCallListRecordView.ShowDialog(this);
                CallListRecords();
            }
            else
            {
                MessageBox.Show(this, "Select the gray area on the left of the record, you want to view.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void bClear_Click(object sender, EventArgs e)
        {
            if (this.dgvCallLists.SelectedRows.Count >= 1)
            {
                // At least one list must remain, so deleting is refused when the grid has one row
                // or fewer.
                if (this.dgvCallLists.Rows.Count <= 1)
                {
                    MessageBox.Show(this, "There must always be an imported list, please create a new list before deleting this one.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                string sResults = "";
                sResults = this.dgvCallLists.Rows[this.dgvCallLists.SelectedRows[0].Index].Cells[1].FormattedValue.ToString();
                if (MessageBox.Show(this, "Are you sure you want to delete call list (" + sResults + ")?", "PrileDor - Dialer", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    // The list's records are deleted first, then the CallLists row, and then the
                    // grid is reloaded. Both deletions read the list name again from the selected
                    // row.
                    DataAccess("DELETE FROM AISRecords WHERE CallList='" + SqlText(this.dgvCallLists.Rows[this.dgvCallLists.SelectedRows[0].Index].Cells[1].FormattedValue.ToString()) + "'", DAL_UPDATEINSERT, DAL_LOCALDB);
                    DataAccess("DELETE FROM CallLists WHERE CallListName='" + SqlText(this.dgvCallLists.Rows[this.dgvCallLists.SelectedRows[0].Index].Cells[1].FormattedValue.ToString()) + "'", DAL_UPDATEINSERT, DAL_LOCALDB);
                    CallListRecords();
                    MessageBox.Show(this, "Call list: " + sResults + " deleted.", "PrileDor Dialer", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show(this, "Select the gray area on the left of the record, you want to delete.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Writes every AISRecords row of the selected list to a CSV file in UTF-16 and then opens
        /// that file.
        /// </summary>
        private void bExport_Click(object sender, EventArgs e)
        {
            string sLogFilePath = "";

            // See if a record is selected
            if (this.dgvCallLists.SelectedRows.Count >= 1)
            {
                // First see if the result file can be written to before we start the request/export
                System.IO.FileStream fout = null;

                try
                {
                    // The file name holds the list name with slashes removed and the long date. If
                    // the PrileDor folder under AppData is missing, File.Open fails and the message
                    // below is shown.
                    sLogFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\PrileDor\\DialerResultsFor[" + this.dgvCallLists.Rows[this.dgvCallLists.SelectedRows[0].Index].Cells[1].FormattedValue.ToString().Replace("/", "").Replace(@"\", "") + "][" + DateTime.Now.ToLongDateString() + "].csv";
                    // The file is opened before any query runs, so a locked or unwritable target
                    // is caught before the export starts. FileMode.Create overwrites an export of
                    // the same list made on the same date.
                    fout = File.Open(sLogFilePath, FileMode.Create, FileAccess.Write, FileShare.Write);
                }
                catch (Exception Ex)
                {
                    MessageBox.Show(this, "The destination/export file [" + sLogFilePath + "], is either already open or you do not have write permission to the file/folder.", "PrileDor Call Center Manager", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Returning here skips the try/finally below, so nothing is opened.
                    return;
                }

                try
                {
                    string strSQL = "";
                    DataSet dsRecords = new DataSet();
                    // UnicodeEncoding.GetBytes does not include a byte-order mark, so the file is
                    // little-endian UTF-16 with no preamble.
                    UnicodeEncoding uniEncoding = new UnicodeEncoding();

                    // Write out the header columns
                    strSQL = "RecordID, Phone Number, Campaign, Company, First Name, Last Name, Email Address, Tracking ID, Process Date Time, Last Action, Call Status, Disposition, Address1, Address2, City, State, Zip, Country, CustomField1, CustomField2, CustomField3, CustomField4, CustomField5, CustomField6, Agent, Group Name, Campaign, SIP Termination Info, Comments\r\n";
                    byte[] results = uniEncoding.GetBytes(strSQL);
                    // GetByteCount equals the length of the array just produced, so the whole
                    // header is written.
                    fout.Write(results, 0, uniEncoding.GetByteCount(strSQL));

                    dsRecords = DataAccess("Select * FROM AISRecords WHERE CallList='" + SqlText(this.dgvCallLists.Rows[this.dgvCallLists.SelectedRows[0].Index].Cells[1].FormattedValue.ToString()) + "'", DAL_SELECT, DAL_LOCALDB);
                    // A list with no records produces a file that holds only the header line.
                    if (dsRecords.Tables["dsRecords"].Rows.Count >= 1)
                    {
                        int i;
                        for (i = 0; i < dsRecords.Tables["dsRecords"].Rows.Count; ++i)
                        {
                            // Commas inside values become spaces so that each field stays in its
                            // own column. Line breaks in Comments also become spaces, keeping one
                            // record per line. Campaign is written twice, matching the two
                            // Campaign header columns.
                            strSQL = dsRecords.Tables["dsRecords"].Rows[i]["Id"].ToString() + "," + dsRecords.Tables["dsRecords"].Rows[i]["AISPhoneNumber"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["Campaign"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["Company"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["FirstName"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["LastName"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["EmailAddress"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["TrackingID"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["ProcessedDateTime"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["ASRText"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["CallSystemStatus"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["Disposition"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["Address1"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["Address2"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["City"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["State"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["Zip"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["Country"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["CustomField1"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["CustomField2"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["CustomField3"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["CustomField4"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["CustomField5"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["CustomField6"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["AgentExtension"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["GroupName"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["Campaign"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["ExtendedTermInfo"].ToString().Replace(",", " ") + "," + dsRecords.Tables["dsRecords"].Rows[i]["Comments"].ToString().Replace(",", " ").Replace("\r\n", " ") + "\r\n";
                            results = uniEncoding.GetBytes(strSQL);
                            fout.Write(results, 0, uniEncoding.GetByteCount(strSQL));
                        }
                    }
                }
                // At the very end we close the log file receiver
                finally
                {
                    if (fout != null)
                        fout.Close();

                    // Opens the exported file with the program associated with its type. This
                    // happens in finally, so it also runs when the query or a write throws partway
                    // through.
                    Process.Start(sLogFilePath);
                }
            }
            else
            {
                // The export needs a selected row to take the list name from, so without one the
                // user is asked to select a row.
                MessageBox.Show(this, "Select the gray area on the left of the record, you want to export.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

    }
}
