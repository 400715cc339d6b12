using System;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;

namespace SingleAgentAutoDialer
{
    public partial class Form1 : Form
    {
        // How long (ms) a dialed number may ring before the call is cancelled.
        private int iRingTime = 30000;
        // How long (ms) the phone system has to confirm a transfer; tmrExtensionNoAnswer ends it sooner.
        private int iTransferTime = 60000;
        // Set by tmrExtensionNoAnswer_Tick for a channel whose transfer the agent did not pick up.
        private bool[] arrExtensionNoAnswer = new bool[100];
        // Keeps two channels from taking the same call record, or the agent, at the same time.
        private object oChannelThreadLock = new object();

        /// <summary>
        /// One dialing channel: takes the next record, dials it through the phone system and hands an
        /// answered call to the agent's extension, until Stop Dialing, no record is left or the agent
        /// has a call. Started by bStartDialing_Click with new object[] { media timer object, Form1 }.
        /// </summary>
        private void VoIPOutBoundChannelThread(object oChannelDetails)
        {
            int iChannel = 0;
            int iRTPPort = 0;
            bool bGotAISRecordSignalled = false;
            bool bCallWentToAgent = false;
            fenrilia.BelraVio oChannel = null;

            try
            {
                fenrilia.BelraVio oMediaTimer = (fenrilia.BelraVio)((object[])oChannelDetails)[0];

                // Channels are numbered from 1, so they match ChannelStatus and evWaitForDisposition.
                iChannel = ChannelIndexManagement(0, ASSIGN_CHANNEL_INDEX);
                iRTPPort = 54000 + (iChannel * 2);
                LogMessage(iChannel, __LINE__, LF_INFO, "VoIPOutBoundChannelThread: start, RTP port " + iRTPPort.ToString(), bTurnOffLogging);

                if (arrCSIPChannel[iChannel] == null)
                {
                    arrCSIPChannel[iChannel] = new fenrilia.BelraVio();
                }
                oChannel = arrCSIPChannel[iChannel];
                oChannel.sContactIPAddress = ReturnLocalIPAddress();
                oChannel.sPCM_ULAW_ALAW = sPCM;
                oChannel.pOriginalInstance = oMediaTimer;
                oChannel.CreateSIPChannel(iChannel, "SIP-STACK-LICENSE-KEY-PLACEHOLDER", false);

                if (!oChannel.bSIPChannelIsInitialized)
                {
                    LogMessage(iChannel, __LINE__, LF_ERROR, "VoIPOutBoundChannelThread: the SIP channel could not be opened", bTurnOffLogging);
                    UpdateChannelStatus(iChannel.ToString(), "", "", "", "Idle");
                    return;
                }
                oChannel.CreateRTPResource(iRTPPort);

                while (!bStopSIPTester)
                {
                    DataRow drRecord = GetNextAISRecord();

                    if (!bGotAISRecordSignalled)
                    {
                        bGotAISRecordSignalled = true;
                        evWaitForGetAISRecord.Set();
                    }

                    if (drRecord == null)
                    {
                        UpdateChannelStatus(iChannel.ToString(), "", "", "", "All Records Processed");
                        break;
                    }

                    bCallWentToAgent = DialAISRecord(iChannel, iRTPPort, oChannel, drRecord);

                    // This call, or another channel's, went to the agent.
                    if (bCallWentToAgent || bGotConnectedCall)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage(iChannel, __LINE__, LF_ERROR, "VoIPOutBoundChannelThread: " + ex.ToString(), bTurnOffLogging);
            }
            finally
            {
                // bStartDialing_Click waits for this before it starts the next channel.
                if (!bGotAISRecordSignalled)
                {
                    evWaitForGetAISRecord.Set();
                }

                if (oChannel != null)
                {
                    oChannel.CloseRTPPort();
                    oChannel.DestroySIPChannel();
                }

                if (iChannel > 0)
                {
                    ChannelIndexManagement(iChannel, DELETE_CHANNEL_INDEX);
                }
                LogMessage(iChannel, __LINE__, LF_INFO, "VoIPOutBoundChannelThread: channel closed", bTurnOffLogging);
            }

            // The agent has the call: hold this channel until a disposition is picked or dialing stops.
            if (bCallWentToAgent)
            {
                evWaitForDisposition[iChannel].WaitOne();
                LogMessage(iChannel, __LINE__, LF_INFO, "VoIPOutBoundChannelThread: released", bTurnOffLogging);
            }
        }

        /// <summary>
        /// Takes the next record of an activated, selected call list: RecordProcessed=0, its wait
        /// (WaitDaysDate) over when WaitDays is set, and with the appointment reminder on, an
        /// appointment within the configured days. Records never dialed come before redials. The
        /// record is marked taken (and its wait cleared) so no other channel gets it. Null if none.
        /// </summary>
        private DataRow GetNextAISRecord()
        {
            lock (oChannelThreadLock)
            {
                DataTable dtRecords = DataAccess("SELECT AISRecords.* FROM AISRecords INNER JOIN CallLists ON AISRecords.CallList=CallLists.CallListName " +
                    "WHERE AISRecords.RecordProcessed=0 AND CallLists.Status=@Status AND CallLists.Selected=1 " +
                    "ORDER BY AISRecords.ProcessedDateTime IS NOT NULL, AISRecords.Id", DAL_SELECT, DAL_LOCALDB,
                    new SQLiteParameter("@Status", "Activated")).Tables["dsRecords"];

                foreach (DataRow drRecord in dtRecords.Rows)
                {
                    DateTime dtDate;

                    if (String.Compare(drRecord["WaitDays"].ToString(), "") != 0 && DateTime.TryParse(drRecord["WaitDaysDate"].ToString(), out dtDate) && dtDate > DateTime.Now)
                    {
                        continue;
                    }

                    if (String.Compare(sAppointmentReminder, "Yes") == 0)
                    {
                        int iDays = 0;
                        int.TryParse(sCallDaysBeforeAppointment, out iDays);
                        if (!DateTime.TryParse(drRecord["AppointmentDateTime"].ToString(), out dtDate) || dtDate < DateTime.Now || dtDate > DateTime.Now.AddDays(iDays))
                        {
                            continue;
                        }
                    }

                    DataAccess("UPDATE AISRecords SET RecordProcessed=1, WaitDays=NULL WHERE Id=@RecordId", DAL_UPDATEINSERT, DAL_LOCALDB,
                        new SQLiteParameter("@RecordId", drRecord["Id"].ToString()));
                    return drRecord;
                }
                return null;
            }
        }

        /// <summary>
        /// Dials one record and records the outcome. Returns true when the call went to the agent.
        /// </summary>
        private bool DialAISRecord(int iChannel, int iRTPPort, fenrilia.BelraVio oChannel, DataRow drRecord)
        {
            string sRecordId = drRecord["Id"].ToString();
            string sPhoneNumber = drRecord["AISPhoneNumber"].ToString();
            string sFullName = drRecord["FirstName"].ToString() + " " + drRecord["LastName"].ToString();
            string sChannelStatus = "Disconnected";
            string sCallSystemStatus = "EV_CALL_DISCONNECTED";
            string sASRText = "";
            string sAgentExtensionUsed = "";
            bool bTransferred = false;

            DataTable dtDNC = DataAccess("SELECT Id FROM DoNotCallList WHERE PhoneNumber=@PhoneNumber", DAL_SELECT, DAL_LOCALDB,
                new SQLiteParameter("@PhoneNumber", sPhoneNumber)).Tables["dsRecords"];
            if (dtDNC.Rows.Count >= 1)
            {
                LogMessage(iChannel, __LINE__, LF_INFO, "DialAISRecord: " + sPhoneNumber + " is in the DNC list, not dialed", bTurnOffLogging);
                UpdateAISRecord(sRecordId, "1", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "0", "Number in DNC list", "", "");
                return false;
            }

            UpdateChannelStatus(iChannel.ToString(), sRecordId, sPhoneNumber, sFullName, "Start Call");

            // The spoken message with this record's fields, written to GenTTSPrompt<channel>.wav
            string sMessage = InsertDBFieldsWhereFound(sTextToSpeechMessage, sRecordId);
            CreateWAVEFILE(iChannel, sMessage ?? sTextToSpeechMessage);
            string sPromptFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\MDLsolutions\Prompts\GenTTSPrompt" + iChannel.ToString() + ".wav";

            DateTime dtStart = DateTime.Now;
            oChannel.sExtendedTermInfo = "";
            oChannel.SIPInvite(sPhoneNumber, sPhoneSystemIPAddress, sDialerUsername, sDialerPassword, sOriginatingCallerID, false, iRTPPort, 5060, true);
            int iEvent = WaitForCallEvent(oChannel, iRingTime, oChannel.EV_CALL_CONNECTED, oChannel.EV_CALL_DISCONNECTED, oChannel.EV_NOT_FOUND, oChannel.EV_CALL_NOT_ANSWERED);
            DateTime dtAnswered = DateTime.Now;
            LogMessage(iChannel, __LINE__, LF_INFO, "DialAISRecord: " + sPhoneNumber + " " + oChannel.sReturnCallStatusString(iEvent), bTurnOffLogging);

            if (iEvent == oChannel.EV_CALL_CONNECTED)
            {
                sCallSystemStatus = "EV_CALL_CONNECTED";
                UpdateChannelStatus(iChannel.ToString(), sRecordId, sPhoneNumber, sFullName, "Connected/Playing Message");
                oChannel.StartRTPDTMFVRPort(iRTPPort, "SIP-STACK-LICENSE-KEY-PLACEHOLDER");
                oChannel.PlayG711MediaFile(sPromptFile, iRTPPort, oChannel.sOnClientOKAudioIPAddress, Convert.ToInt32(oChannel.sDestAudioPort), "SIP-STACK-LICENSE-KEY-PLACEHOLDER");

                if (String.Compare(sKeyTones, "") != 0)
                {
                    UpdateChannelStatus(iChannel.ToString(), sRecordId, sPhoneNumber, sFullName, "Connected/Sending Keys");
                    foreach (char cKey in sKeyTones)
                    {
                        oChannel.SendDTMFDigits(cKey, iRTPPort, oChannel.sOnClientOKAudioIPAddress, Convert.ToInt32(oChannel.sDestAudioPort));
                    }
                }

                if (oChannel.WaitOnDTMForANSMACHINEEvent(fenrilia.BelraVio.hEventGotAnsweringMachine, 1) == oChannel.EV_WAIT_SIGNALLED && fenrilia.BelraVio.bGotAnsweringMachine)
                {
                    sCallSystemStatus = "EV_GOT_MACHINE";
                    HangUpCall(iChannel, oChannel);
                }
                else if (String.Compare(sTTSMessage, "Yes") == 0)
                {
                    // Disconnect after message
                    HangUpCall(iChannel, oChannel);
                }
                else if (!TakeAgent())
                {
                    sCallSystemStatus = "EV_ABANDONED_CALL";
                    HangUpCall(iChannel, oChannel);
                }
                else
                {
                    // The window loads the record for the agent while the status is Connected.
                    arrExtensionNoAnswer[iChannel] = false;
                    UpdateChannelStatus(iChannel.ToString(), sRecordId, sPhoneNumber, sFullName, "Connected");
                    oChannel.SIPRefer(sPhoneSystemIPAddress, sDialerUsername, sDialerPassword, sPhoneSystemIPAddress, sAgentExtension);

                    DateTime dtTransferEnd = DateTime.Now.AddMilliseconds(iTransferTime);
                    do
                    {
                        iEvent = oChannel.WaitForEventNotification(200, oChannel.EV_CALL_TRANSFERRED, "VoIPOutBoundChannelThread");
                    } while (iEvent != oChannel.EV_CALL_TRANSFERRED && iEvent != oChannel.EV_CALL_DISCONNECTED && !arrExtensionNoAnswer[iChannel] && DateTime.Now < dtTransferEnd);

                    if (iEvent == oChannel.EV_CALL_TRANSFERRED)
                    {
                        bTransferred = true;
                        sChannelStatus = "Transferred";
                        sCallSystemStatus = "EV_TRANSFERRED";
                        sASRText = "Transfer To Agent";
                        sAgentExtensionUsed = sAgentExtension;
                        UpdateChannelStatus(iChannel.ToString(), sRecordId, sPhoneNumber, sFullName, sChannelStatus);
                    }
                    else
                    {
                        // The agent did not pick up, or the caller hung up: not transferred.
                        LogMessage(iChannel, __LINE__, LF_INFO, "DialAISRecord: " + sPhoneNumber + " not transferred, agent no answer[" + arrExtensionNoAnswer[iChannel].ToString() + "]", bTurnOffLogging);
                        bGotConnectedCall = false;
                    }

                    // The phone system has the call now (or it ended): this channel leaves it.
                    if (iEvent != oChannel.EV_CALL_DISCONNECTED)
                    {
                        HangUpCall(iChannel, oChannel);
                    }
                }
            }
            else if (iEvent == oChannel.EV_NOT_FOUND)
            {
                sChannelStatus = "Not Found";
                sCallSystemStatus = "EV_NOT_FOUND";
            }
            else if (iEvent == oChannel.EV_CALL_DISCONNECTED)
            {
                // Busy, unavailable and other failures
                sChannelStatus = "Disconnected";
                sCallSystemStatus = "EV_CALL_DISCONNECTED";
            }
            else
            {
                // Not answered in the ring time
                if (iEvent != oChannel.EV_CALL_NOT_ANSWERED)
                {
                    oChannel.SIPCancel(sPhoneSystemIPAddress, sDialerUsername, sDialerPassword);
                    if (WaitForCallEvent(oChannel, 5000, oChannel.EV_CALL_NOT_ANSWERED, oChannel.EV_CALL_CONNECTED) == oChannel.EV_CALL_CONNECTED)
                    {
                        HangUpCall(iChannel, oChannel);
                    }
                }
                sChannelStatus = "Call Not Answered";
                sCallSystemStatus = "EV_CALL_NOT_ANSWERED";
            }

            DateTime dtEnd = DateTime.Now;
            string sTermInfo = (oChannel.sExtendedTermInfo ?? "").Trim();

            if (!bTransferred)
            {
                UpdateChannelStatus(iChannel.ToString(), sRecordId, sPhoneNumber, sFullName, sChannelStatus);
            }

            UpdateAISRecord(sRecordId, "1", dtEnd.ToString("yyyy-MM-dd HH:mm:ss"), iEvent.ToString(), sASRText, sCallSystemStatus, sTermInfo);
            if (bTransferred)
            {
                DataAccess("UPDATE AISRecords SET AgentExtension=@AgentExtension WHERE Id=@RecordId", DAL_UPDATEINSERT, DAL_LOCALDB,
                    new SQLiteParameter("@AgentExtension", sAgentExtensionUsed),
                    new SQLiteParameter("@RecordId", sRecordId));
            }

            RecordCallDetails(sPhoneNumber, dtStart.ToString("yyyy-MM-dd HH:mm:ss"), dtEnd.ToString("yyyy-MM-dd HH:mm:ss"),
                Convert.ToString((int)(dtEnd - dtStart).TotalSeconds), sCallSystemStatus, iChannel.ToString(), "1", sRecordId,
                sTermInfo, sAgentExtensionUsed, Convert.ToString((int)(dtAnswered - dtStart).TotalSeconds));
            FillArrayCallTermInfo(sTermInfo);

            return bTransferred;
        }

        /// <summary>
        /// Reads the channel's SIP messages until one of the events comes or the time runs out
        /// (EV_NONE).
        /// </summary>
        private int WaitForCallEvent(fenrilia.BelraVio oChannel, int iWaitTime, params int[] arrEvents)
        {
            DateTime dtEnd = DateTime.Now.AddMilliseconds(iWaitTime);
            while (DateTime.Now < dtEnd)
            {
                int iEvent = oChannel.WaitForEventNotification(200, arrEvents[0], "VoIPOutBoundChannelThread");
                if (Array.IndexOf(arrEvents, iEvent) >= 0)
                {
                    return iEvent;
                }
            }
            return oChannel.EV_NONE;
        }

        private void HangUpCall(int iChannel, fenrilia.BelraVio oChannel)
        {
            LogMessage(iChannel, __LINE__, LF_INFO, "HangUpCall", bTurnOffLogging);
            oChannel.SIPBye(sPhoneSystemIPAddress, sDialerUsername, sDialerPassword, false, 5060);
            oChannel.WaitForEventNotification(2000, oChannel.EV_CALL_DISCONNECTED, "HangUpCall");
        }

        /// <summary>
        /// The agent takes one call at a time: false when the agent already has one.
        /// </summary>
        private bool TakeAgent()
        {
            lock (oChannelThreadLock)
            {
                if (bGotConnectedCall)
                {
                    return false;
                }
                bGotConnectedCall = true;
                return true;
            }
        }

        /// <summary>
        /// The agent picked a disposition for the record on screen: save it, release the channel
        /// waiting on it and dial on.
        /// </summary>
        private void cbSelectDisposition_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string sRecordId = txtFRecordID.Text;

                // No record on screen (UpdateCallListRecord clears the fields, which comes back here)
                if (String.Compare(sRecordId, "") == 0 || cbSelectDisposition.SelectedIndex < 0)
                {
                    return;
                }

                string sDispositionText = cbSelectDisposition.Text;
                string sPhoneNumber = txtFCallerID.Text;
                string sName = txtFFirstName.Text + " " + txtFLastName.Text;
                string sWaitDays = "0";
                int iWaitDays = 0;

                // "Add To Do Not Call List" and "Changed Appointment" are built in and wait 0 days.
                DataTable dtDisposition = DataAccess("SELECT WaitDays FROM Dispositions WHERE Description=@Description", DAL_SELECT, DAL_LOCALDB,
                    new SQLiteParameter("@Description", sDispositionText)).Tables["dsRecords"];
                if (String.Compare(sDispositionText, "Add To Do Not Call List") != 0 && String.Compare(sDispositionText, "Changed Appointment") != 0 &&
                    dtDisposition.Rows.Count >= 1 && int.TryParse(dtDisposition.Rows[0]["WaitDays"].ToString(), out iWaitDays))
                {
                    sWaitDays = iWaitDays.ToString();
                }

                // The channel that handed this record to the agent waits for its disposition.
                DataTable dtChannel = DataAccess("SELECT ChannelID FROM ChannelStatus WHERE RecordId=@RecordId AND ChannelStatus=@ChannelStatus", DAL_SELECT, DAL_LOCALDB,
                    new SQLiteParameter("@RecordId", sRecordId),
                    new SQLiteParameter("@ChannelStatus", "Transferred")).Tables["dsRecords"];

                LogMessage(0, __LINE__, LF_INFO, "cbSelectDisposition: record[" + sRecordId + "] disposition[" + sDispositionText + "] wait days[" + sWaitDays + "]", bTurnOffLogging);

                AddToDoNotCallListIfSelected();
                UpdateCallListRecord(sWaitDays);
                UpdateCallRecord(sRecordId, sDispositionText);
                UpdateChannelStatusByRecordID(sRecordId, sPhoneNumber, sName, "Updated");

                if (dtChannel.Rows.Count >= 1)
                {
                    foreach (DataRow drChannel in dtChannel.Rows)
                    {
                        evWaitForDisposition[Convert.ToInt32(drChannel["ChannelID"].ToString())].Set();
                    }
                    bGotConnectedCall = false;

                    if (!bStopSIPTester)
                    {
                        cbDisposition_SelectedIndexChanged(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage(0, __LINE__, LF_ERROR, "cbSelectDisposition_SelectedIndexChanged: " + ex.ToString(), bTurnOffLogging);
            }
        }

        /// <summary>
        /// Runs while a channel shows Connected (the agent's extension is ringing): the agent did
        /// not pick up in time, so that call is ended and the channel dials on.
        /// </summary>
        private void tmrExtensionNoAnswer_Tick(object sender, EventArgs e)
        {
            try
            {
                tmrExtensionNoAnswer.Enabled = false;

                DataTable dtChannels = DataAccess("SELECT ChannelID FROM ChannelStatus WHERE ChannelStatus=@ChannelStatus", DAL_SELECT, DAL_LOCALDB,
                    new SQLiteParameter("@ChannelStatus", "Connected")).Tables["dsRecords"];
                foreach (DataRow drChannel in dtChannels.Rows)
                {
                    int iChannel = Convert.ToInt32(drChannel["ChannelID"].ToString());
                    LogMessage(iChannel, __LINE__, LF_INFO, "tmrExtensionNoAnswer_Tick: agent extension " + sAgentExtension + " did not answer, ending the call", bTurnOffLogging);
                    arrExtensionNoAnswer[iChannel] = true;
                }
            }
            catch (Exception ex)
            {
                LogMessage(0, __LINE__, LF_ERROR, "tmrExtensionNoAnswer_Tick: " + ex.ToString(), bTurnOffLogging);
            }
        }
    }
}
