/*
 * Partial Form1 logic for the call-list grid, its menus and the open call record form, all working
 * on the local AISRecords, CallLists and DoNotCallList tables through DataAccess with values
 * passed through SqlText. The two reset buttons take the call list named in the selected grid row,
 * count matching records, ask for confirmation, set those records back to unprocessed, recount
 * CallLists.RecordsProcessed, refresh the grid with CallListRecords and set CallListReprocessed to
 * '1'. Grid mouse handlers keep a row selected so those buttons find it in SelectedRows. Menu
 * handlers open modal dialogs and reload data when they close. Other handlers send a support mail,
 * re-register with the SIP client, and save the record form through UpdateCallListRecord, which
 * clears the form afterwards.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.ComponentModel;
using System.Data.SQLite;
using fenrilia;
using System.IO;
using System.Media;
using System.Diagnostics;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;
using System.Xml.Serialization;

namespace SingleAgentAutoDialer
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Makes processed records that never reached an agent dialable again. A record qualifies
        /// when RecordProcessed=1, AgentExtension is NULL and CallSystemStatus is not
        /// EV_TRANSFERRED. When the sDisposition field is not empty, records whose disposition
        /// equals it are kept out of the reset.
        /// </summary>
        private void bResetCallWhenNoAgentIsFound_Click(object sender, EventArgs e)
        {
            DataSet dsRecords = new DataSet();
            DataSet dsRecordsNotFound = new DataSet();
            DataSet dsSelectedCallList = new DataSet();
            string sCallList = "";
            // Only checked against 1 at the end to decide whether to offer activation, so its
            // exact value does not matter.
            int iTotalResetRecords = 0;

            if (dgvCallLists.SelectedRows.Count >= 1)
            {
                int iRecordRow = dgvCallLists.SelectedRows[0].Index;
                // Column 1 of the grid holds the call list name, which every query below matches
                // against CallList or CallListName.
                sCallList = dgvCallLists.Rows[iRecordRow].Cells[1].FormattedValue.ToString();

                // A list whose CallListReprocessed is '1' is refused. This handler and the
                // callback reset both set that flag and neither clears it.
                dsSelectedCallList = DataAccess("SELECT ID FROM CallLists WHERE CallListName='" + SqlText(sCallList) + "' AND CallListReprocessed='1'", DAL_SELECT, DAL_LOCALDB);
                if (dsSelectedCallList.Tables["dsRecords"].Rows.Count >= 1)
                {
                    MessageBox.Show(this, "This call list [" + sCallList + "] has already been reprocessed. Please wait for it to complete before reprocessing.",
                            "PrileDor - Call Center Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    return;
                }

                // These are the reset candidates; their count is the number offered to the user,
                // and nothing has changed yet if they answer No.
                dsRecords = DataAccess("SELECT Id FROM AISRecords WHERE CallList='" + SqlText(sCallList) +
                    "' AND CallSystemStatus<>'EV_TRANSFERRED' AND AgentExtension IS NULL AND RecordProcessed=1", DAL_SELECT, DAL_LOCALDB);
                if (dsRecords.Tables["dsRecords"].Rows.Count >= 1)
                {
                    iTotalResetRecords = dsRecords.Tables["dsRecords"].Rows.Count;
                    if (MessageBox.Show(this, dsRecords.Tables["dsRecords"].Rows.Count +
                            " call record/s were found, that were not transferred to an agent. Would you like to reset/call these call records/telephone numbers again?",
                            "PrileDor - Call Center Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.No)
                    {
                        return;
                    }
                }
                else
                {
                    MessageBox.Show(this, "There are no call records/telephone numbers to reset, all call records were transferred to an agent.",
                            "PrileDor - Call Center Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    return;
                }

                // EV_NOT_FOUND rows also pass the first query's filter, so this set is a subset of
                // dsRecords. For example, 40 candidates of which 12 are EV_NOT_FOUND produce "Out
                // of the 40 ... 12 ...".
                dsRecordsNotFound = DataAccess("SELECT Id FROM AISRecords WHERE CallList='" + SqlText(sCallList) + "' AND CallSystemStatus='EV_NOT_FOUND' AND AgentExtension IS NULL AND RecordProcessed=1",
                    DAL_SELECT, DAL_LOCALDB);
                if (dsRecordsNotFound.Tables["dsRecords"].Rows.Count >= 1)
                {
                    // Overwritten with the not-found count. It is still at least 1, so the
                    // activation prompt is offered either way.
                    iTotalResetRecords = dsRecordsNotFound.Tables["dsRecords"].Rows.Count;
                    if (MessageBox.Show(this, "Out of the " + dsRecords.Tables["dsRecords"].Rows.Count + " call record/s that were found. " +
                            dsRecordsNotFound.Tables["dsRecords"].Rows.Count + " call record/s were found, that were not transferred to an agent, and " +
                            "were reported as numbers that ‘DO NOT EXIST’ or ‘CANNOT BE FOUND’ at the time the telephone numbers were dialed/called. " +
                            "Would you like to reset/call these call records/telephone numbers again?",
                            "PrileDor - Call Center Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.No)
                    {
                        // No keeps the not-found numbers out of the reset; an empty sDisposition
                        // means no disposition is excluded.
                        if (String.Compare(sDisposition, "") == 0)
                        {
                            DataAccess("UPDATE AISRecords SET RecordProcessed=0, CallSystemStatus=NULL, ProcessedDateTime=NULL, ASRText=NULL, Recording=NULL WHERE CallList='" + SqlText(sCallList) +
                                    "' AND CallSystemStatus<>'EV_TRANSFERRED' AND CallSystemStatus<>'EV_NOT_FOUND' AND AgentExtension IS NULL AND RecordProcessed=1",
                                    DAL_UPDATEINSERT, DAL_LOCALDB);
                        }
                        else
                        {
                            // NULL dispositions are turned into '' first because in SQL "NULL <>
                            // 'x'" is not true, so rows without a disposition would otherwise drop
                            // out of the "Disposition <> ..." filter and not be reset.
                            DataAccess("UPDATE AISRecords SET Disposition='' WHERE CallList='" + SqlText(sCallList) + "' AND Disposition IS NULL", DAL_UPDATEINSERT, DAL_LOCALDB);
                            // Clears the dial results (status, processed time, ASR text,
                            // recording) along with the flag, so the record looks as if it was
                            // never dialed.
                            DataAccess("UPDATE AISRecords SET RecordProcessed=0, CallSystemStatus=NULL, ProcessedDateTime=NULL, ASRText=NULL, Recording=NULL WHERE CallList='" + SqlText(sCallList) +
                                    "' AND CallSystemStatus<>'EV_TRANSFERRED' AND CallSystemStatus<>'EV_NOT_FOUND' AND AgentExtension IS NULL AND RecordProcessed=1 AND Disposition <> '" + SqlText(sDisposition) + "'",
                                    DAL_UPDATEINSERT, DAL_LOCALDB);
                        }
                    }
                    else
                    {
                        // Yes resets the not-found numbers together with the rest, so the update
                        // has no EV_NOT_FOUND exclusion.
                        if (String.Compare(sDisposition, "") == 0)
                        {
                            DataAccess("UPDATE AISRecords SET RecordProcessed=0, CallSystemStatus=NULL, ProcessedDateTime=NULL, ASRText=NULL, Recording=NULL WHERE CallList='" + SqlText(sCallList) +
                                    "' AND CallSystemStatus<>'EV_TRANSFERRED' AND AgentExtension IS NULL AND RecordProcessed=1",
                                    DAL_UPDATEINSERT, DAL_LOCALDB);
                        }
                        else
                        {
                            DataAccess("UPDATE AISRecords SET Disposition='' WHERE CallList='" + SqlText(sCallList) + "' AND Disposition IS NULL", DAL_UPDATEINSERT, DAL_LOCALDB);
                            DataAccess("UPDATE AISRecords SET RecordProcessed=0, CallSystemStatus=NULL, ProcessedDateTime=NULL, ASRText=NULL, Recording=NULL WHERE CallList='" + SqlText(sCallList) +
                                    "' AND CallSystemStatus<>'EV_TRANSFERRED' AND AgentExtension IS NULL AND RecordProcessed=1 AND Disposition <> '" + SqlText(sDisposition) + "'",
                                    DAL_UPDATEINSERT, DAL_LOCALDB);
                        }                            
                    }
                }
                else
                {
                    // No not-found records exist, so the user is not asked about them and every
                    // candidate is reset.
                    if (String.Compare(sDisposition, "") == 0)
                    {
                        DataAccess("UPDATE AISRecords SET RecordProcessed=0, CallSystemStatus=NULL, ProcessedDateTime=NULL, ASRText=NULL, Recording=NULL WHERE CallList='" + SqlText(sCallList) +
                                "' AND CallSystemStatus<>'EV_TRANSFERRED' AND AgentExtension IS NULL AND RecordProcessed=1",
                                DAL_UPDATEINSERT, DAL_LOCALDB);
                    }
                    else
                    {
                        DataAccess("UPDATE AISRecords SET Disposition='' WHERE CallList='" + SqlText(sCallList) + "' AND Disposition IS NULL", DAL_UPDATEINSERT, DAL_LOCALDB);
                        DataAccess("UPDATE AISRecords SET RecordProcessed=0, CallSystemStatus=NULL, ProcessedDateTime=NULL, ASRText=NULL, Recording=NULL WHERE CallList='" + SqlText(sCallList) +
                                "' AND CallSystemStatus<>'EV_TRANSFERRED' AND AgentExtension IS NULL AND RecordProcessed=1 AND Disposition <> '" + SqlText(sDisposition) + "'",
                                DAL_UPDATEINSERT, DAL_LOCALDB);
                    }
                }

                // Recomputes the list's processed counter from the records after the reset. For
                // example, 100 processed records minus 40 reset gives 60.
                DataAccess("UPDATE CallLists SET RecordsProcessed=(SELECT COUNT(*) FROM AISRecords WHERE CallList='" + SqlText(sCallList) +
                        "' AND RecordProcessed=1) WHERE CallListName='" + SqlText(sCallList) + "'", DAL_UPDATEINSERT, DAL_LOCALDB);

                CallListRecords();
                // The selection is restored by row index, not by call list name, after
                // CallListRecords has reloaded the grid.
                dgvCallLists.Rows[iRecordRow].Selected = true;

                // Set only after the records were reset and the grid refreshed, so the guard above
                // blocks a second reprocess of this list.
                DataAccess("UPDATE CallLists SET CallListReprocessed='1' WHERE CallListName='" + SqlText(sCallList) + "'", DAL_UPDATEINSERT, DAL_LOCALDB);
            }
            else
            {
                MessageBox.Show(this, "Select the gray area on the left of the record, you want to modify.", "PrileDor Dashboard",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }

            if (iTotalResetRecords >= 1)
            {
                // Activation is offered only after records were actually reset; every early return
                // above skips it.
                if (MessageBox.Show(this, "Call records have been reset, would you like to 'Activate' this call list [" + sCallList + "] at this time?", "PrileDor - Call Center Manager",
                           MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    // Marks the list selected and activated in CallLists, then reloads the grid so
                    // the new status shows.
                    DataAccess("UPDATE CallLists SET Selected=1, Status='Activated' WHERE CallListName='" + SqlText(sCallList) + "'", DAL_UPDATEINSERT, DAL_LOCALDB);
                    CallListRecords();
                }
            }
        }

        /// <summary>
        /// Resets every record of the selected call list that carries the disposition chosen in
        /// cbDisposition. This lets records marked for a later call be dialed again. It follows the
        /// same confirm, reset, recount, refresh and flag steps as the no-agent reset.
        /// </summary>
        private void bResetCallBackLaterCalls_Click(object sender, EventArgs e)
        {
            DataSet dsRecords = new DataSet();
            DataSet dsRecordsToReset = new DataSet();
            int iTotalResetRecords = 0;
            string sCallList = "";

            // A disposition is required before anything else, because both queries below filter on
            // it.
            if (String.Compare(cbDisposition.Text, "") == 0)
            {
                MessageBox.Show(this, "Please select a disposition first.", "PrileDor Call Center Manager",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }

            if (dgvCallLists.SelectedRows.Count >= 1)
            {
                int iRecordRow = dgvCallLists.SelectedRows[0].Index;
                sCallList = dgvCallLists.Rows[iRecordRow].Cells[1].FormattedValue.ToString();

                dsRecords = DataAccess("SELECT ID FROM CallLists WHERE CallListName='" + SqlText(sCallList) + "' AND CallListReprocessed='1'", DAL_SELECT, DAL_LOCALDB);

                // "NOT SET" stands for records with no disposition: NULL, or the '' that the
                // no-agent reset stores for NULL.
                if (String.Compare(cbDisposition.Text, "NOT SET") == 0)
                {
                    dsRecordsToReset = DataAccess("SELECT Id FROM AISRecords WHERE CallList='" + SqlText(sCallList) +
                            "' AND (Disposition IS NULL OR Disposition='') AND RecordProcessed=1", DAL_SELECT, DAL_LOCALDB);
                    if (dsRecordsToReset.Tables["dsRecords"].Rows.Count >= 1)
                    {
                        iTotalResetRecords = dsRecordsToReset.Tables["dsRecords"].Rows.Count;
                        if (MessageBox.Show(this, dsRecordsToReset.Tables["dsRecords"].Rows.Count +
                                " call record/s were found, that have the disposition [" + cbDisposition.Text + 
                                "]. Would you like to reset/call these call records/telephone numbers again?",
                                "PrileDor - Call Center Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.No)
                        {
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, "There are no call records/telephone numbers to reset, there were no processed call records with this disposition.",
                                "PrileDor - Call Center Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    // Unlike the no-agent reset, this keeps ProcessedDateTime, ASRText and
                    // Recording, and writes the literal status 'Call Status Reset'. The update has
                    // no RecordProcessed=1 condition, so matching records that were not yet
                    // processed get that status too.
                    DataAccess("UPDATE AISRecords SET RecordProcessed=0, CallSystemStatus='Call Status Reset' WHERE CallList='" + SqlText(sCallList) +
                            "' AND (Disposition IS NULL OR Disposition='')", DAL_UPDATEINSERT, DAL_LOCALDB);
                }
                else
                {
                    // Any other choice must match the stored disposition text exactly.
                    dsRecordsToReset = DataAccess("SELECT Id FROM AISRecords WHERE CallList='" + SqlText(sCallList) + "' AND Disposition='" + SqlText(cbDisposition.Text) +
                            "' AND RecordProcessed=1", DAL_SELECT, DAL_LOCALDB);
                    if (dsRecordsToReset.Tables["dsRecords"].Rows.Count >= 1)
                    {
                        iTotalResetRecords = dsRecordsToReset.Tables["dsRecords"].Rows.Count;
                        if (MessageBox.Show(this, dsRecordsToReset.Tables["dsRecords"].Rows.Count +
                                " call record/s were found, that have the disposition [" + cbDisposition.Text + 
                                "]. Would you like to reset/call these call records/telephone numbers again?",
                                "PrileDor - Call Center Manager", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.No)
                        {
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, "There are no call records/telephone numbers to reset, there were no processed call records with this disposition.",
                                "PrileDor - Call Center Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    // As in the "NOT SET" branch, this is filtered only by list and disposition,
                    // not by RecordProcessed.
                    DataAccess("UPDATE AISRecords SET RecordProcessed=0, CallSystemStatus='Call Status Reset' WHERE CallList='" + SqlText(sCallList) +
                            "' AND Disposition='" + SqlText(cbDisposition.Text) + "'", DAL_UPDATEINSERT, DAL_LOCALDB);
                }

                // Same recount as in the no-agent reset, so RecordsProcessed drops by the number
                // of processed records that were reset.
                DataAccess("UPDATE CallLists SET RecordsProcessed=(SELECT COUNT(*) FROM AISRecords WHERE CallList='" + SqlText(sCallList) +
                        "' AND RecordProcessed=1) WHERE CallListName='" + SqlText(sCallList) + "'", DAL_UPDATEINSERT, DAL_LOCALDB);

                CallListRecords();
                dgvCallLists.Rows[iRecordRow].Selected = true;

                // Sets the same reprocessed flag that the no-agent reset checks before it runs.
                DataAccess("UPDATE CallLists SET CallListReprocessed='1' WHERE CallListName='" + SqlText(sCallList) + "'", DAL_UPDATEINSERT, DAL_LOCALDB);
            }
            else
            {
                MessageBox.Show(this, "Select the gray area on the left of the record, you want to modify.", "PrileDor Dashboard",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }

            if (iTotalResetRecords >= 1)
            {
                if (MessageBox.Show(this, "Call records have been reset, would you like to 'Activate' this call list [" + sCallList + "] at this time?", "PrileDor - Call Center Manager",
                           MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    DataAccess("UPDATE CallLists SET Selected=1, Status='Activated' WHERE CallListName='" +  SqlText(sCallList) + "'", DAL_UPDATEINSERT, DAL_LOCALDB);
                    CallListRecords();
                }
            }
        }

        private void dgvCallLists_KeyUp(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Check for Control-g being pressed and show a message.
            if (e.KeyCode == Keys.G && e.Control)
            {
                // Only confirms the key combination; no other action is tied to Control-G here.
                MessageBox.Show(this, "You have selected - Cntrl G", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// A right-click on a data row selects that row and opens the performance dialog for its
        /// call list.
        /// </summary>
        private void dgvCallLists_CellMouseDown(System.Object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    int iSelectedRow = e.RowIndex;

                    // RowIndex is -1 when the column header is clicked, which has no call list to
                    // show.
                    if (iSelectedRow == -1)
                        return;

                    string sCallList = dgvCallLists.Rows[iSelectedRow].Cells[1].FormattedValue.ToString();
                    dgvCallLists.Rows[iSelectedRow].Selected = true;

                    /// call list performance information.
                    CallListPerformance lfCallListPerformance = new CallListPerformance();
                    // The dialog gets the call list name as its heading and a reference to this
                    // form through pForm.
                    lfCallListPerformance.sFormHeading = sCallList;
                    lfCallListPerformance.pForm = this;
                    // Shown modally, so the grid cannot be used until the dialog closes.
                    lfCallListPerformance.ShowDialog();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A left-click on a cell selects the whole row, which the reset buttons then read from
        /// SelectedRows.
        /// </summary>
        private void dgvCallLists_CellMouseUp(System.Object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int iSelectedRow = e.RowIndex;

                // Header clicks give -1 and would fail as a Rows index, so they are ignored.
                if (iSelectedRow == -1)
                    return;

                dgvCallLists.Rows[iSelectedRow].Selected = true;
            }
        }

        /// <summary>
        /// Records the clicked column and the grid's sort direction in form fields.
        /// </summary>
        private void dgvCallLists_ColumnHeaderMouseClick(System.Object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            // Remember call list sort order.
            iCallListsLastSortedColumnIndex = e.ColumnIndex;
            // When SortOrder is None, lodCallListLastSortedColumn keeps its earlier value while
            // the column index is still updated.
            if (dgvCallLists.SortOrder == SortOrder.Ascending)
            {
                lodCallListLastSortedColumn = ListSortDirection.Ascending;
            }
            else if (dgvCallLists.SortOrder == SortOrder.Descending)
            {
                lodCallListLastSortedColumn = ListSortDirection.Descending;
            }
        }

        private void doNotCallListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The do-not-call dialog gets this form through oForm1 and is shown modally.
            DoNotCallList lfDNCList = new DoNotCallList();
            lfDNCList.oForm1 = this;
            lfDNCList.ShowDialog();
        }

        private void callListsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Create an instance of the open file dialog box.
            OpenFileDialog oOpenFileDialog = new OpenFileDialog();

            // Set filter options and filter index.
            oOpenFileDialog.Title = "Import ";
            // The filter offers .csv and .txt files under a single comma-delimited entry, which
            // FilterIndex 1 selects.
            oOpenFileDialog.Filter = "Comma Delimited (*.csv;*.txt)|*.csv;*.txt";
            oOpenFileDialog.FilterIndex = 1;

            // Cancelling the file dialog leaves the grid untouched; only OK opens the import.
            if (oOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                Import lfImport = new Import();
                lfImport.pForm = this;
                lfImport.pPath = oOpenFileDialog.FileName;
                lfImport.ShowDialog(this);
                // Runs after the modal import dialog has closed, so the grid shows any newly
                // imported list.
                CallListRecords();
            }
        }

        private void callRecordsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CallRecords lfCallRecords = new CallRecords();
            lfCallRecords.oForm1 = this;
            lfCallRecords.ShowDialog();
        }

        private void bImportCallList_Click(object sender, EventArgs e)
        {
            // The import button and the menu item share one code path.
            callListsToolStripMenuItem_Click(sender, e);
        }

        private void dispositionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AgentDispositions lfAgentDispositions = new AgentDispositions();
            lfAgentDispositions.oForm1 = this;
            lfAgentDispositions.ShowDialog();
            // Reloads the dispositions after the dialog closes, since it may have changed them.
            LoadDispositions();
        }

        private void searchCallListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SearchCallList lfSearchCallList = new SearchCallList();
            lfSearchCallList.oForm1 = this;
            lfSearchCallList.ShowDialog();

            // An empty sRecordIDSelected means the search closed without a record chosen, so the
            // form fields stay as they are.
            if (String.Compare(lfSearchCallList.sRecordIDSelected, "") != 0)
            {
                LoadCallRecordIntoFormFields(lfSearchCallList.sRecordIDSelected);
            }
        }

        /// <summary>
        /// Collects an email address and a description from the user, then mails them to support
        /// with the SIP client logs attached.
        /// </summary>
        private void supportToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            RequestIssueInfoForm lfInfo = new RequestIssueInfoForm();

            // Both values are cleared before the dialog so that closing it without entering both
            // is detected below and nothing is sent.
            lfInfo.sEmailAddress = "";
            lfInfo.sDescription = "";
            lfInfo.ShowDialog();

            if (String.Compare(lfInfo.sEmailAddress, "") == 0 || String.Compare(lfInfo.sDescription, "") == 0)
            {
                return;
            }

            // Shown modelessly as a status window while the mail is built and sent; each path
            // below closes it.
            frmSubmittingRequestPleaseWait lfPleaseWait = new frmSubmittingRequestPleaseWait();
            lfPleaseWait.Show();

            System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient();
            // The mail account password is read from the SupportMailPassword entry of the
            // application's appSettings.
            System.Net.NetworkCredential AuthenticationInfo = new System.Net.NetworkCredential("QVT.support@priledor.example", System.Configuration.ConfigurationManager.AppSettings["SupportMailPassword"]);

            System.Net.Mail.MailMessage email = new System.Net.Mail.MailMessage();
            // The user's own entered address becomes the From address of the message.
            System.Net.Mail.MailAddress fromAddress = new System.Net.Mail.MailAddress(lfInfo.sEmailAddress);

            smtp.Host = "www.priledor.example";
            smtp.UseDefaultCredentials = false;
            // UseDefaultCredentials is false, so the explicit NetworkCredential above is used to
            // log on to the SMTP host.
            smtp.Credentials = AuthenticationInfo;

            email.From = fromAddress;
            email.Subject = "WDAD Request or Issue";
            email.Body = lfInfo.sDescription;

            // Add To Email Addresses.
            email.To.Add("QVT.support@priledor.example");

            /// send debug files.

            // Add Logs for users.
            System.Net.Mail.Attachment file;
            // The logs are read from a SIPLogs folder under the user's roaming application data
            // folder.
            string sFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + "PrileDor" + "\\" + "SIPLogs";
            // AllDirectories also collects logs in subfolders of SIPLogs. With no log folder yet
            // the request goes without logs.
            string[] arrSIPClientLogs = Directory.Exists(sFolder) ? Directory.GetFiles(sFolder, "*.log", SearchOption.AllDirectories) : new string[0];
            foreach (String strSIPLogFile in arrSIPClientLogs)
            {
                file = new System.Net.Mail.Attachment(strSIPLogFile);
                email.Attachments.Add(file);
            }

            try
            {
                // Send is synchronous, so the form stays unresponsive until the server accepts the
                // message or fails.
                smtp.Send(email);
                lfPleaseWait.Close();
            }
            catch (Exception eSendMail)
            {
                lfPleaseWait.Close();
                // On failure the full exception text, including its stack trace, is shown to the
                // user.
                MessageBox.Show(this, "Could not send request/issue[" + eSendMail.ToString() + "].", "PrileDor Quick VoIP Tester - QVT",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            // Disposing the message closes the attached log files.
            email.Dispose();
        }

        /// <summary>
        /// Closes this form and starts the update program from the application's folder.
        /// </summary>
        private void upgradeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Close this form and initiate child process.
                Close();

                // Run Application Update application.
                // The updater is installed in the executable's folder, whatever the working
                // directory is.
                string dir = AppDomain.CurrentDomain.BaseDirectory;

                // Close has already returned by this point, so this still runs and starts the
                // updater as a separate process.
                Process.Start(Path.Combine(dir, "ApplicationUpdate.exe"));

                // Lets pending window messages from the close be processed before the handler
                // returns.
                Application.DoEvents();
            }
            catch (Exception)
            {
                // Ignore
            }
        }

        /// <summary>
        /// Quick configuration runs while unregistered from the SIP client, so the settings are
        /// edited with no active registration.
        /// </summary>
        private void quickConfigureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unregister from SIP Client.
            UnRegisterWithSIPClient();

            QuickConfigure lfQC = new QuickConfigure();
            // Modal; bDoNotShutdown is read only after the dialog has closed.
            lfQC.ShowDialog();

            // When bDoNotShutdown is set, the new settings need a restart: Yes closes the form
            // instead of registering again, No keeps it open on the old settings.
            if (lfQC.bDoNotShutdown && MessageBox.Show(this, "You need to close this application and start it back up before the changes will take effect.",
                    "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                // Closing here skips re-registration, so the application comes back up with the
                // new settings.
                Close();
            }
            else
            {
                // Back together.
                RegisterWithSIPClient();
            }
        }

        private void campaignsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Campaigns lfCampaigns = new Campaigns();
            lfCampaigns.oForm1 = this;
            lfCampaigns.ShowDialog();
        }

        /// <summary>
        /// Each timer tick unregisters and registers again with the SIP client, renewing the
        /// registration on the timer's interval.
        /// </summary>
        private void tmrRegister_Tick(object sender, EventArgs e)
        {
            try
            {
                UnRegisterWithSIPClient();
                RegisterWithSIPClient();
            }
            catch (Exception eError)
            {
                // A failure shows a modal box, which pauses this handler until it is dismissed.
                MessageBox.Show(this, "Could not reregister with phone system. Please email error to support@priledor.example [" + eError.ToString() + "]", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Writes the record form's fields back to the AISRecords row whose Id is in txtFRecordID,
        /// then clears the form. sWaitDays must be "0" or a whole number of days, because it is
        /// passed to Convert.ToInt32 in the last case.
        /// </summary>
        private void UpdateCallListRecord(string sWaitDays)
        {
            string sSQL = "";

            // With no wait and a normal disposition, the contact data, appointment and disposition
            // are saved and RecordProcessed is left as it was, so the record is not dialed again.
            if (String.Compare(sWaitDays, "0") == 0 && String.Compare(cbSelectDisposition.Text, "Changed Appointment") != 0)
            {
                sSQL = "UPDATE AISRecords SET FirstName='" + SqlText(txtFFirstName.Text) + "', LastName='" + SqlText(txtFLastName.Text) + "', EmailAddress='" + SqlText(txtFEmail.Text) + 
                        "', Address1='" + SqlText(txtFAddressOne.Text) + "', Address2='" + SqlText(txtFAddressTwo.Text) + "', City='" + SqlText(txtFCity.Text) + "', State='" + SqlText(txtFState.Text) +
                        "', Zip='" + SqlText(txtFPostalCode.Text) + "', Company='" + SqlText(txtFCompany.Text) + "', TrackingID='" + SqlText(txtFTrackingID.Text) + "', CustomField1='" + SqlText(txtFCustom1.Text) +
                        "', CustomField2='" + SqlText(txtFCustom2.Text) + "', CustomField3='" + SqlText(txtFCustom3.Text) + "', CustomField4='" + SqlText(txtFCustom4.Text) + "', CustomField5='" + SqlText(txtFCustom5.Text) + 
                        "', CustomField6='" + SqlText(txtFCustom6.Text) + "', Comments='" + SqlText(txtFComments.Text) + "', AppointmentDateTime='" + SqlText(txtFCurrentAppointment.Text) + 
                        "', Disposition='" + SqlText(cbSelectDisposition.Text) + "' WHERE Id='" + SqlText(txtFRecordID.Text) + "'";
            }
            else if (String.Compare(sWaitDays, "0") == 0 && String.Compare(cbSelectDisposition.Text, "Changed Appointment") == 0)
            {
                // "Changed Appointment" also sets RecordProcessed=0, so the record goes back into
                // the dialing queue.
                sSQL = "UPDATE AISRecords SET FirstName='" + SqlText(txtFFirstName.Text) + "', LastName='" + SqlText(txtFLastName.Text) + "', EmailAddress='" + SqlText(txtFEmail.Text) +
                        "', Address1='" + SqlText(txtFAddressOne.Text) + "', Address2='" + SqlText(txtFAddressTwo.Text) + "', City='" + SqlText(txtFCity.Text) + "', State='" + SqlText(txtFState.Text) +
                        "', Zip='" + SqlText(txtFPostalCode.Text) + "', Company='" + SqlText(txtFCompany.Text) + "', TrackingID='" + SqlText(txtFTrackingID.Text) + "', CustomField1='" + SqlText(txtFCustom1.Text) +
                        "', CustomField2='" + SqlText(txtFCustom2.Text) + "', CustomField3='" + SqlText(txtFCustom3.Text) + "', CustomField4='" + SqlText(txtFCustom4.Text) + "', CustomField5='" + SqlText(txtFCustom5.Text) +
                        "', CustomField6='" + SqlText(txtFCustom6.Text) + "', Comments='" + SqlText(txtFComments.Text) + "', AppointmentDateTime='" + SqlText(txtFCurrentAppointment.Text) +
                        "', RecordProcessed=0, Disposition='" + SqlText(cbSelectDisposition.Text) + "' WHERE Id='" + SqlText(txtFRecordID.Text) + "'";
            }
            else
            {
                // With a wait, AppointmentDateTime is not saved and RecordProcessed=0 is set.
                // WaitDaysDate is the current time plus that many days: for sWaitDays "3" it is
                // exactly three days after saving, written as the DateTime's current-culture text.
                sSQL = "UPDATE AISRecords SET FirstName='" + SqlText(txtFFirstName.Text) + "', LastName='" + SqlText(txtFLastName.Text) + "', EmailAddress='" + SqlText(txtFEmail.Text) +
                        "', Address1='" + SqlText(txtFAddressOne.Text) + "', Address2='" + SqlText(txtFAddressTwo.Text) + "', City='" + SqlText(txtFCity.Text) + "', State='" + SqlText(txtFState.Text) +
                        "', Zip='" + SqlText(txtFPostalCode.Text) + "', Company='" + SqlText(txtFCompany.Text) + "', TrackingID='" + SqlText(txtFTrackingID.Text) + "', CustomField1='" + SqlText(txtFCustom1.Text) +
                        "', CustomField2='" + SqlText(txtFCustom2.Text) + "', CustomField3='" + SqlText(txtFCustom3.Text) + "', CustomField4='" + SqlText(txtFCustom4.Text) + "', CustomField5='" + SqlText(txtFCustom5.Text) +
                        "', CustomField6='" + SqlText(txtFCustom6.Text) + "', Comments='" + SqlText(txtFComments.Text) + "', Disposition='" + SqlText(cbSelectDisposition.Text) + 
                        "', RecordProcessed=0, WaitDays='" + SqlText(sWaitDays) + "', WaitDaysDate='" + DateTime.Now.AddDays(Convert.ToInt32(sWaitDays)) + "' WHERE Id='" + SqlText(txtFRecordID.Text) + "'";
            }

            // The form is cleared whether or not the update matched a row.
            DataAccess(sSQL, DAL_UPDATEINSERT, DAL_LOCALDB);

            // Every form field is cleared below, so code that still needs them, such as
            // AddToDoNotCallListIfSelected, has to run before this method.
            txtFRecordID.Text = "";
            txtFCallerID.Text = "";
            txtFCampaign.Text = "";
            txtFFirstName.Text = "";
            txtFLastName.Text = "";
            txtFEmail.Text = "";
            txtFAddressOne.Text = "";
            txtFAddressTwo.Text = "";
            txtFCity.Text = "";
            txtFState.Text = "";
            txtFPostalCode.Text = "";
            txtFCompany.Text = "";
            txtFTrackingID.Text = "";
            txtFCustom1.Text = "";
            txtFCustom2.Text = "";
            txtFCustom3.Text = "";
            txtFCustom4.Text = "";
            txtFCustom5.Text = "";
            txtFCustom6.Text = "";
            txtFComments.Text = "";
            cbSelectDisposition.Text = "";
            txtFCurrentAppointment.Text = "";
        }

        /// <summary>
        /// Adds the caller shown in the form to the do-not-call table when the chosen disposition
        /// is "Add To Do Not Call List".
        /// </summary>
        private void AddToDoNotCallListIfSelected()
        {
            if (String.Compare(cbSelectDisposition.Text, "Add To Do Not Call List") == 0)
            {
                // The name is first and last joined by a space, and the address is both address
                // lines, city and state joined by spaces, with no postal code. No check for an
                // existing entry is made here, so each call with this disposition inserts a new
                // row.
                DataAccess("INSERT INTO DoNotCallList (PhoneNumber, CompleteName, CompleteAddress) VALUES ('" + SqlText(txtFCallerID.Text) + "', '" + SqlText(txtFFirstName.Text) + " " + SqlText(txtFLastName.Text) + "', '" + SqlText(txtFAddressOne.Text) + " " + SqlText(txtFAddressTwo.Text) + " " + SqlText(txtFCity.Text) + " " + SqlText(txtFState.Text) + "')", DAL_UPDATEINSERT, DAL_LOCALDB);
            }
        }
    }
}
