/*
 * Keeps a local ChannelStatus table, one row per dialing channel, in step with the dialer and
 * mirrors it on the form. It also draws a doughnut chart of call outcomes and renders per-channel
 * text-to-speech prompts. IfNeededCreateChannelStatusRecords sizes the table to the configured
 * channel count. UpdateChannelStatus and UpdateChannelStatusByRecordID write statuses, building
 * SQL literals through SqlText and SqlNumber. GetChannelStatusRecords reads the table back to
 * drive the grid, the status box, tmrExtensionNoAnswer and stop-dialing.
 * SetupGraphNoAnswerVSTransfer styles chart1, GraphNoAnswerVSTransfer fills it, and
 * InsertDBFieldsWhereFound merges record fields into prompt text that CreateWAVEFILE speaks to a
 * wave file.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Threading;
using System.Security.Cryptography;
using System.Windows.Forms.DataVisualization.Charting;
using System.Speech.Synthesis;
using System.Speech.AudioFormat;

namespace SingleAgentAutoDialer
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Event handler that refreshes the channel grid and reacts to each channel's status text.
        /// The status strings compared below must match exactly (ordinal-style, case-sensitive)
        /// what UpdateChannelStatus writes, or the row falls through every branch and nothing
        /// happens.
        /// </summary>
        private void GetChannelStatusRecords(object sender, System.EventArgs e)
        {
            int iFirstRowIndex = 0;
            try
            {
                // The scroll position is captured before rebinding, because replacing DataSource
                // resets the grid to the top; it is restored after the loop.
                iFirstRowIndex = dgChannelStatus.FirstDisplayedScrollingRowIndex;

                // Get all records for this agent
                dsGetChannelStatus = DataAccess("SELECT ChannelID, RecordId, NumberDialed, FullName, ChannelStatus FROM ChannelStatus", DAL_SELECT, DAL_LOCALDB);

                // The grid is bound to the first table while the loop reads the table named
                // "dsRecords"; the code assumes DataAccess returns its rows under that name.
                dgChannelStatus.DataSource = dsGetChannelStatus.Tables[0];

                // Every channel row is visited in order, so a later row can undo an earlier row's
                // timer setting. For example, Connected on channel 1 followed by Idle on channel 2
                // leaves tmrExtensionNoAnswer disabled.
                if (dsGetChannelStatus.Tables["dsRecords"].Rows.Count >= 1)
                {
                    // Go through each timer channel record
                    for (int i = 0; i < dsGetChannelStatus.Tables["dsRecords"].Rows.Count; i++)
                    {
                        // Disable Timer when in one of the following modes
                        if ((string.Compare(dsGetChannelStatus.Tables["dsRecords"].Rows[i]["ChannelStatus"].ToString(), "Start Call") == 0))
                        {
                            // The no-answer timer is switched off while a call is still being
                            // placed on this channel.
                            tmrExtensionNoAnswer.Enabled = false;
                        }
                        // If Connected is in process CRM
                        else if ((string.Compare(dsGetChannelStatus.Tables["dsRecords"].Rows[i]["ChannelStatus"].ToString(), "Connected") == 0))
                        {
                            // If connected load record on screen
                            txtCallStatus.Text = "Connected/Please Pickup";

                            // Unlike the Transferred branch, this branch has no "already shown"
                            // check. It runs on every refresh while the row stays Connected,
                            // reloading the record and setting the timer each time.
                            txtCallStatus.BackColor = System.Drawing.Color.LightGreen;
                            txtCallStatus.ForeColor = System.Drawing.Color.Black;

                            // Load and Set current record
                            LoadCallRecordIntoFormFields(dsGetChannelStatus.Tables["dsRecords"].Rows[i]["RecordId"].ToString());

                            // Start Timer that wait for agent to hang up and if not hung up send a disconnect to kill call
                            tmrExtensionNoAnswer.Enabled = true;
                        }
                        else if ((string.Compare(dsGetChannelStatus.Tables["dsRecords"].Rows[i]["ChannelStatus"].ToString(), "Disconnected") == 0))
                        {
                        }
                        else if ((string.Compare(dsGetChannelStatus.Tables["dsRecords"].Rows[i]["ChannelStatus"].ToString(), "Call Not Answered") == 0))
                        {
                        }
                        else if ((string.Compare(dsGetChannelStatus.Tables["dsRecords"].Rows[i]["ChannelStatus"].ToString(), "Not Found") == 0))
                        {
                        }
                        else if ((string.Compare(dsGetChannelStatus.Tables["dsRecords"].Rows[i]["ChannelStatus"].ToString(), "Connected/Sending Keys") == 0))
                        {
                        }
                        else if ((string.Compare(dsGetChannelStatus.Tables["dsRecords"].Rows[i]["ChannelStatus"].ToString(), "Connected/Playing Message") == 0))
                        {
                        }
                        // Transferred
                        else if ((string.Compare(dsGetChannelStatus.Tables["dsRecords"].Rows[i]["ChannelStatus"].ToString(), "Transferred") == 0))
                        {
                            // The text box doubles as state: once it reads "Transferred", later
                            // refreshes of the same row skip the reload, so the record is loaded
                            // only once per transfer.
                            if ((string.Compare(txtCallStatus.Text, "Transferred") != 0))
                            {
                                // Update Call status
                                txtCallStatus.Text = dsGetChannelStatus.Tables["dsRecords"].Rows[i]["ChannelStatus"].ToString();

                                txtCallStatus.BackColor = System.Drawing.Color.LightYellow;
                                txtCallStatus.ForeColor = System.Drawing.Color.Black;

                                // A transfer confirmed within one refresh is never seen as Connected
                                LoadCallRecordIntoFormFields(dsGetChannelStatus.Tables["dsRecords"].Rows[i]["RecordId"].ToString());

                                // Disable timer since call is being processed
                                tmrExtensionNoAnswer.Enabled = false;
                            }
                        }
                        // All Records Done
                        else if ((string.Compare(dsGetChannelStatus.Tables["dsRecords"].Rows[i]["ChannelStatus"].ToString(), "All Records Processed") == 0))
                        {
                            // Update Call status
                            txtCallStatus.Text = dsGetChannelStatus.Tables["dsRecords"].Rows[i]["ChannelStatus"].ToString();

                            // White on light gray marks the finished list, distinct from the green
                            // Connected, yellow Transferred and cyan Updated states.
                            txtCallStatus.BackColor = System.Drawing.Color.LightGray;
                            txtCallStatus.ForeColor = System.Drawing.Color.White;

                            // Stop Dialing (only while dialing: Stop enables Start Dialing, which the expired trial disables)
                            if (!bStopSIPTester) bStopDialing_Click(sender, e);

                            // Disable timer since call is being processed
                            tmrExtensionNoAnswer.Enabled = false;
                        }
                        // Loading Record
                        else if ((string.Compare(dsGetChannelStatus.Tables["dsRecords"].Rows[i]["ChannelStatus"].ToString(), "Updated") == 0))
                        {
                            // Update Call status
                            txtCallStatus.Text = dsGetChannelStatus.Tables["dsRecords"].Rows[i]["ChannelStatus"].ToString();

                            // "Updated" only changes the status box; it neither loads a record nor
                            // touches the timer.
                            txtCallStatus.BackColor = System.Drawing.Color.LightCyan;
                            txtCallStatus.ForeColor = System.Drawing.Color.Black;
                        }
                        else if ((string.Compare(dsGetChannelStatus.Tables["dsRecords"].Rows[i]["ChannelStatus"].ToString(), "Idle") == 0))
                        {
                            // Disable timer
                            tmrExtensionNoAnswer.Enabled = false;
                        }
                    }
                }

                // IF grid is blank, don't do anything
                if (iFirstRowIndex != -1)
                {
                    // FirstDisplayedScrollingRowIndex is -1 when no row was shown, and assigning
                    // -1 back would throw, hence the guard. A saved index larger than the new row
                    // count can still throw, and that lands in the catch below.
                    dgChannelStatus.FirstDisplayedScrollingRowIndex = iFirstRowIndex;
                }
            }
            catch (System.Exception Excep)
            {
                // Any failure in the refresh, including a missing column or table, is shown in a
                // modal message box with the full exception text rather than logged.
                System.Windows.Forms.MessageBox.Show(this, "GetChannelStatusRecords[ " + Excep.ToString(), "PrileDor Windows Desktop Auto Dialer", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }

        // Escapes a value placed inside single quotes in SQL
        private static string SqlText(string sValue)
        {
            // Makes a value safe to put between single quotes in the SQL strings built here. For
            // example, O'Brien becomes O''Brien, and null becomes an empty string.
            return sValue == null ? "" : sValue.Replace("'", "''");
        }

        // Returns a number for SQL, or NULL when the value is not a number
        private static string SqlNumber(string sValue)
        {
            long lValue;
            // long.TryParse accepts surrounding whitespace and a sign, so " 42 " gives 42. Text
            // that is empty or not a whole number gives the literal NULL. A WHERE clause of the
            // form column=NULL matches no row in SQL, so such a call updates or selects nothing.
            return long.TryParse(sValue, out lValue) ? lValue.ToString() : "NULL";
        }

        /// <summary>
        /// Rewrites number, name and status on every ChannelStatus row holding this record id; if
        /// no row holds it, nothing changes.
        /// </summary>
        private void UpdateChannelStatusByRecordID(string sRecordId, string sPhoneNumber, string sName, string sStatus)
        {
            try
            {
                DataAccess("UPDATE ChannelStatus SET NumberDialed='" + SqlText(sPhoneNumber) + "', FullName='" + SqlText(sName) + "', ChannelStatus='" + SqlText(sStatus) + "' WHERE RecordId=" + SqlNumber(sRecordId) + "", DAL_UPDATEINSERT, DAL_LOCALDB);
            }
            catch (System.Exception Excep)
            {
                // Errors are only logged here, so a failed status write is invisible on screen
                // until the next refresh shows the old value.
                LogMessage(1, 0, LF_INFO, Excep.ToString(), false);
            }
        }

        /// <summary>
        /// Rebuilds the channel table only when its row count differs from the configured channel
        /// count. Existing rows and their statuses are kept when the counts already match.
        /// </summary>
        private void IfNeededCreateChannelStatusRecords()
        {
            try
            {
                // Get all records
                dsLoadChannelStatus = DataAccess("SELECT * FROM ChannelStatus", DAL_SELECT, DAL_LOCALDB);

                // Example: sSimChannels is "4" and the table holds 2 rows, so all rows are deleted
                // and channels 1 to 4 are inserted as Idle. A non-numeric sSimChannels throws in
                // Convert.ToInt32, which the catch logs, leaving the table as it was.
                if (dsLoadChannelStatus.Tables["dsRecords"].Rows.Count != Convert.ToInt32(sSimChannels))
                {
                    // Delete ALL records
                    DataAccess("DELETE FROM ChannelStatus", DAL_UPDATEINSERT, DAL_LOCALDB);

                    // Go through each channel
                    for (int i = 0; i < Convert.ToInt32(sSimChannels); i++)
                    {
                        // Insert NEW records for each channel up to the number of channels configured
                        DataAccess("INSERT INTO ChannelStatus (ChannelID, ChannelStatus) VALUES (" + (i + 1) + ", 'Idle')", DAL_UPDATEINSERT, DAL_LOCALDB);
                    }
                }
            }
            catch (System.Exception Excep)
            {
                LogMessage(1, 0, LF_INFO, Excep.ToString(), false);
            }
        }

        /// <summary>
        /// Writes one channel's current call into its row, keyed by ChannelID.
        /// </summary>
        private void UpdateChannelStatus(string sChannelID, string sRecordId, string sPhoneNumber, string sName, string sStatus)
        {
            try
            {
                // Get all records for this agent
                dsLoadChannelStatus = DataAccess("SELECT * FROM ChannelStatus", DAL_SELECT, DAL_LOCALDB);

                // The table-wide count only decides between UPDATE and INSERT. If rows exist but
                // none has this ChannelID, the UPDATE matches nothing and no row is added.
                if (dsLoadChannelStatus.Tables["dsRecords"].Rows.Count >= 1)
                {
                    // Update the records
                    DataAccess("UPDATE ChannelStatus SET RecordId='" + SqlText(sRecordId) + "', NumberDialed='" + SqlText(sPhoneNumber) + "', FullName='" + SqlText(sName) + "', ChannelStatus='" + SqlText(sStatus) + "' WHERE ChannelID=" + SqlNumber(sChannelID) + "", DAL_UPDATEINSERT, DAL_LOCALDB);
                }
                else
                {
                    // SHOULD NEVER GET HERE
                    DataAccess("INSERT INTO ChannelStatus (ChannelID, RecordId, NumberDialed, FullName, ChannelStatus) VALUES (" + SqlNumber(sChannelID) + ", " + SqlNumber(sRecordId) + ", '" + SqlText(sPhoneNumber) + "', '" + SqlText(sName) + "', '" + SqlText(sStatus) + "')", DAL_UPDATEINSERT, DAL_LOCALDB);
                }
            }
            catch (System.Exception Excep)
            {
                LogMessage(1, 0, LF_INFO, Excep.ToString(), false);
            }
        }

        /// <summary>
        /// Counts processed call outcomes in AISRecords and binds them to the doughnut with labels
        /// like "Calls Connected: 25 (12.5%)".
        /// </summary>
        private void GraphNoAnswerVSTransfer()
        {
            // Only indexes 0 to 7 are filled below; all 50 slots are passed to DataBindXY.
            string[] series = new string[50];
            double[] seriesValues = new double[50];
            DataSet dsGraphNoAnswerVSTransfer = new DataSet();

            string sProcessedCalls = "";
            string sTransferredCalls = "";
            string sCallsConnected = "";
            string sCallsDisconnected = "";
            string sCallsNotAnswered = "";
            string sNumberInDNCList = "";
            string sAbandonedCalls = "";
            string sCallsNotFound = "";
            string sCallBacks = "";

            try
            {
                // An aggregate with no GROUP BY returns exactly one row even for an empty table,
                // so each scalar subquery arrives as a column of that single row. The filters
                // differ by category (CallSystemStatus versus ASRText, WaitDays null or not), so
                // categories can overlap and the percentages need not add up to 100.
                dsGraphNoAnswerVSTransfer = DataAccess("SELECT COUNT(Id) AS TotalCallRecords, " +
                    "(SELECT COUNT(Id) FROM AISRecords WHERE ProcessedDateTime IS NOT NULL AND RecordProcessed=1 AND WaitDays IS NULL) AS selProcessedCalls, " +
                    " (SELECT COUNT(Id) FROM AISRecords WHERE ProcessedDateTime IS NOT NULL AND RecordProcessed=1 AND CallSystemStatus='EV_CALL_CONNECTED') AS selCallsConnected, " +
                    " (SELECT COUNT(Id) FROM AISRecords WHERE ProcessedDateTime IS NOT NULL AND RecordProcessed=1 AND ASRText='Transfer To Agent' AND WaitDays IS NULL) AS selTransferedCalls, " +
                    " (SELECT COUNT(Id) FROM AISRecords WHERE ProcessedDateTime IS NOT NULL AND RecordProcessed=1 AND CallSystemStatus='EV_CALL_DISCONNECTED') AS selCallsDisconnected, " +
                    " (SELECT COUNT(Id) FROM AISRecords WHERE ProcessedDateTime IS NOT NULL AND RecordProcessed=1 AND CallSystemStatus='EV_CALL_NOT_ANSWERED') AS selCallsNotAnswered, " +
                    " (SELECT COUNT(Id) FROM AISRecords WHERE ProcessedDateTime IS NOT NULL AND RecordProcessed=1 AND CallSystemStatus='EV_GOT_MACHINE') AS selAnswerMachineFax, " +
                    " (SELECT COUNT(Id) FROM AISRecords WHERE ProcessedDateTime IS NOT NULL AND RecordProcessed=1 AND ASRText='Number in DNC list') AS selNumberInDNCList, " +
                    " (SELECT COUNT(Id) FROM AISRecords WHERE ProcessedDateTime IS NOT NULL AND RecordProcessed=1 AND CallSystemStatus='EV_ABANDONED_CALL') AS selAbandonedCalls, " +
                    " (SELECT COUNT(Id) FROM AISRecords WHERE ProcessedDateTime IS NOT NULL AND RecordProcessed=1 AND CallSystemStatus='EV_NOT_FOUND') AS selCallsNotFound, " +
                    " (SELECT COUNT(Id) FROM AISRecords WHERE ProcessedDateTime IS NOT NULL AND RecordProcessed=0 AND ASRText='Transfer To Agent' AND WaitDays IS NOT NULL) AS selCallBacks " +
                    " FROM AISRecords", DAL_SELECT, DAL_LOCALDB);

                // The percentage divisor is the processed count clamped to at least 1, while the
                // title shows the raw count. Example: 25 connected out of 200 processed gives
                // Math.Round(25 / 200 * 100, 1) = 12.5%.
                if (dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows.Count >= 1)
                {
                    // The shares below are taken of at least one call, so before any call is
                    // processed they show 0%, not NaN.
                    sProcessedCalls = Math.Max(1, Convert.ToInt64(dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selProcessedCalls"])).ToString();
                    // The title uses the unclamped value, so it reads 0 before any call is
                    // processed even though the divisor is 1.
                    chart1.Titles[0].Text = "Calls Processed: " + dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selProcessedCalls"].ToString();

                    sCallsConnected = dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selCallsConnected"].ToString();
                    // Each label embeds the raw count and its share of processed calls rounded to
                    // one decimal; the matching seriesValues entry sets the slice size.
                    series[0] = "Calls Connected: " + dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selCallsConnected"].ToString() + " (" + Convert.ToString(Math.Round((Convert.ToDouble(sCallsConnected) / Convert.ToDouble(sProcessedCalls) * 100.0), 1)) + "%)";
                    seriesValues[0] = Convert.ToDouble(dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selCallsConnected"].ToString());

                    sTransferredCalls = dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selTransferedCalls"].ToString();
                    series[1] = "Transferred Calls: " + dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selTransferedCalls"].ToString() + " (" + Convert.ToString(Math.Round((Convert.ToDouble(sTransferredCalls) / Convert.ToDouble(sProcessedCalls) * 100.0), 1)) + "%)";
                    seriesValues[1] = Convert.ToDouble(dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selTransferedCalls"].ToString());

                    sCallsDisconnected = dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selCallsDisconnected"].ToString();
                    series[2] = "Calls Disconnected: " + dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selCallsDisconnected"].ToString() + " (" + Convert.ToString(Math.Round((Convert.ToDouble(sCallsDisconnected) / Convert.ToDouble(sProcessedCalls) * 100.0), 1)) + "%)";
                    seriesValues[2] = Convert.ToDouble(dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selCallsDisconnected"].ToString());

                    sCallsNotAnswered = dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selCallsNotAnswered"].ToString();
                    series[3] = "Calls Not Answered: " + dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selCallsNotAnswered"].ToString() + " (" + Convert.ToString(Math.Round((Convert.ToDouble(sCallsNotAnswered) / Convert.ToDouble(sProcessedCalls) * 100.0), 1)) + "%)";
                    seriesValues[3] = Convert.ToDouble(dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selCallsNotAnswered"].ToString());

                    sNumberInDNCList = dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selNumberInDNCList"].ToString();
                    series[4] = "Numbers in DNC List: " + dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selNumberInDNCList"].ToString() + " (" + Convert.ToString(Math.Round((Convert.ToDouble(sNumberInDNCList) / Convert.ToDouble(sProcessedCalls) * 100.0), 1)) + "%)";
                    seriesValues[4] = Convert.ToDouble(dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selNumberInDNCList"].ToString());

                    sAbandonedCalls = dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selAbandonedCalls"].ToString();
                    series[5] = "Abandoned Calls: " + dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selAbandonedCalls"].ToString() + " (" + Convert.ToString(Math.Round((Convert.ToDouble(sAbandonedCalls) / Convert.ToDouble(sProcessedCalls) * 100.0), 1)) + "%)";
                    seriesValues[5] = Convert.ToDouble(dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selAbandonedCalls"].ToString());

                    sCallsNotFound = dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selCallsNotFound"].ToString();
                    series[6] = "Numbers Not Found: " + dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selCallsNotFound"].ToString() + " (" + Convert.ToString(Math.Round((Convert.ToDouble(sCallsNotFound) / Convert.ToDouble(sProcessedCalls) * 100.0), 1)) + "%)";
                    seriesValues[6] = Convert.ToDouble(dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selCallsNotFound"].ToString());

                    sCallBacks = dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selCallBacks"].ToString();
                    series[7] = "CallBacks: " + dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selCallBacks"].ToString() + " (" + Convert.ToString(Math.Round((Convert.ToDouble(sCallBacks) / Convert.ToDouble(sProcessedCalls) * 100.0), 1)) + "%)";
                    // CallBacks counts records with RecordProcessed=0, so they are outside the
                    // processed total used as divisor, and their share can exceed what the other
                    // slices imply.
                    seriesValues[7] = Convert.ToDouble(dsGraphNoAnswerVSTransfer.Tables["dsRecords"].Rows[0]["selCallBacks"].ToString());
                }

                // Bind the data to the chart
                chart1.Series["Default"].Points.DataBindXY(series, seriesValues);
            }
            catch (System.Exception Excep)
            {
                // Failures here, such as a non-numeric count, pop a modal message with the
                // exception and leave the chart's previous points in place.
                System.Windows.Forms.MessageBox.Show(this, "Error (NON CRITICAL), click OK and send screen shot of error to support@autodialer.example. [" + Excep.ToString() + "]", "PrileDor - Dialer", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// One-time styling of chart1's "Default" series and area; GraphNoAnswerVSTransfer later
        /// only replaces the points and title text.
        /// </summary>
        private void SetupGraphNoAnswerVSTransfer()
        {
            try
            {
                chart1.Titles[0].Text = "Calls Processed: 0";
                // Setting the title first gives the chart a label before any data is bound.
                chart1.Titles[0].Font = new Font("Ariel", 10, FontStyle.Bold);

                // Setup Pie
                chart1.Series["Default"].ChartType = SeriesChartType.Pie;
                // Slice labels are turned off because the text lives in the point names, which are
                // typically shown through the legend.
                chart1.Series["Default"]["PieLabelStyle"] = "Disabled";
                // To make pie chart a Doughnut chart, set the size of the hole
                chart1.Series["Default"]["DoughnutRadius"] = "60"; //Sets thickness of Doughnut

                // Gradient background runs from Gainsboro at the top to white at the bottom.
                chart1.BackGradientStyle = GradientStyle.TopBottom;
                chart1.BackColor = Color.Gainsboro;
                chart1.BackSecondaryColor = Color.White;

                // Exceptions in this setup are swallowed silently, so a chart lacking a title, a
                // "Default" series or a "Default" area simply stays unstyled.
                chart1.ChartAreas["Default"].Area3DStyle.Enable3D = false;
                chart1.Series["Default"]["PieDrawingStyle"] = "SoftEdge";
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Speaks sText into an AppData wave file named for the channel, so each channel reuses and
        /// overwrites its own prompt file. Returns true on success; on any failure it shows an
        /// error box and returns false.
        /// </summary>
        private bool CreateWAVEFILE(int iChannel, string sText)
        {
            // sRate is fixed at "0", so the custom branch below runs and the speech rate is 0; the
            // -2 default applies only if this were empty.
            string sRate = "0";

            SpeechSynthesizer ss = null;
            try
            {
                // The synthesizer is created first so the catch can dispose it on any later
                // failure.
                ss = new SpeechSynthesizer();

                // Set the path and create the directory
                string sAppDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\MDLsolutions\Prompts\";

                // Create folder that holds the prompts
                if (System.IO.Directory.Exists(sAppDataPath) == false)
                {
                    // CreateDirectory also creates missing parent folders, so the full prompt path
                    // exists before the file is opened.
                    System.IO.Directory.CreateDirectory(sAppDataPath);
                }

                // Output to a file called GenTTSPrompt<channel>.wav
                ss.SetOutputToWaveFile(sAppDataPath + "GenTTSPrompt" + iChannel.ToString() + ".wav", new SpeechAudioFormatInfo(EncodingFormat.ULaw, 8000, 8, 1, 8000, 1, null));

                // BUILD PROMPTS FOR TTS
                PromptBuilder pb = new PromptBuilder();

                // The text is passed as plain text; any %Field% placeholders should already be
                // replaced by InsertDBFieldsWhereFound.
                pb.AppendText(sText);

                // Set speed of TTS output
                if (string.Compare(sRate, "") != 0)
                {
                    // Custom Speed
                    ss.Rate = Convert.ToInt32(sRate);
                }
                else
                {
                    // Default speed is -2
                    ss.Rate = -2;
                }

                // An empty sTTSVoice keeps the synthesizer's default voice. A name that is not
                // installed makes SelectVoice throw, which leads to the false return.
                if (string.Compare(sTTSVoice, "") != 0)
                {
                    // Set Voice from config file.
                    ss.SelectVoice(sTTSVoice);
                }

                // Speak blocks until the whole prompt is written to the file. Rate and voice must
                // be set before this call to take effect.
                ss.Speak(pb);

                // Disposing closes the wave file so another reader can open it.
                ss.Dispose();

                return true;
            }
            catch (System.Exception Excep)
            {
                // ss is null only if the constructor itself failed.
                if (ss != null)
                    ss.Dispose();
                System.Windows.Forms.MessageBox.Show(this, "Unable to create TTS file, Exception [" + Excep.ToString() + "].", "PrileDor Windows Desktop Auto Dialer - WDAD", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return false;
            }
        }

        /// <summary>
        /// Replaces the %FirstName% to %AppointmentDateTime% placeholders with fields of the
        /// AISRecords row whose Id is sPassCallRecord. Example: "Hi %FirstName%" with FirstName Ann
        /// gives "Hi Ann". Matching is case-sensitive, and null or empty fields become empty text.
        /// </summary>
        private string InsertDBFieldsWhereFound(string sPassTTSString, string sPassCallRecord)
        {
            DataSet dsLoadInsertDBRecord = new DataSet();

            // There is no try/catch here, so a database error or a missing column propagates to
            // the caller.
            dsLoadInsertDBRecord = DataAccess("SELECT * FROM AISRecords WHERE Id=" + SqlNumber(sPassCallRecord), DAL_SELECT, DAL_LOCALDB);

            if (dsLoadInsertDBRecord.Tables["dsRecords"].Rows.Count >= 1)
            {
                // Replacements run in sequence on the growing string, so a field value that itself
                // contains a later placeholder such as %City% would also be replaced.
                sPassTTSString = sPassTTSString.Replace("%FirstName%", dsLoadInsertDBRecord.Tables["dsRecords"].Rows[0]["FirstName"].ToString())
                    .Replace("%LastName%", dsLoadInsertDBRecord.Tables["dsRecords"].Rows[0]["LastName"].ToString())
                    .Replace("%Address1%", dsLoadInsertDBRecord.Tables["dsRecords"].Rows[0]["Address1"].ToString())
                    .Replace("%Address2%", dsLoadInsertDBRecord.Tables["dsRecords"].Rows[0]["Address2"].ToString())
                    .Replace("%City%", dsLoadInsertDBRecord.Tables["dsRecords"].Rows[0]["City"].ToString())
                    .Replace("%State%", dsLoadInsertDBRecord.Tables["dsRecords"].Rows[0]["State"].ToString())
                    .Replace("%Zip%", dsLoadInsertDBRecord.Tables["dsRecords"].Rows[0]["Zip"].ToString())
                    .Replace("%EmailAddress%", dsLoadInsertDBRecord.Tables["dsRecords"].Rows[0]["EmailAddress"].ToString())
                    .Replace("%CustomField1%", dsLoadInsertDBRecord.Tables["dsRecords"].Rows[0]["CustomField1"].ToString())
                    .Replace("%AppointmentDateTime%", dsLoadInsertDBRecord.Tables["dsRecords"].Rows[0]["AppointmentDateTime"].ToString());
                return sPassTTSString;
            }
            else
            {
                // A missing record or a non-numeric id (which becomes NULL and matches nothing)
                // returns null rather than the template. Callers must check for null before
                // speaking the text.
                return null;
            }
        }
    }
}
