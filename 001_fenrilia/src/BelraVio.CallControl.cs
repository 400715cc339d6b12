/*
 * Builds SIP BYE, REFER and CANCEL requests as plain text for one channel's call, ASCII-encodes
 * them and sends them over UDP. It also waits on the channel's udpClient for replies, which
 * RespondToInviteSIPMessage turns into event codes. The senders read dialog state kept in fields
 * of the class (tags, the Call-ID tag, the sequence number, the nonce, and stored contact and
 * route strings), so those must already hold the current call's values. Outbound requests go
 * through udpClient, connected to the target just before each send; a BYE to an inbound caller
 * goes through mainSocket, using the per-call entry in arrstrIncomingCallInformation that is found
 * by its caller ID tag. Inbound waits block on that entry's hGotDisconnectedCall handle, and
 * WaitForIncomingCallDisconnectNotification deletes the entry once its wait ends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace fenrilia
{
    public partial class BelraVio
    {
        //Required function to process incoming channel operations

        /// <summary>
        /// This function sends out a bye to terminate a call. It does not
        /// wait for a reply however. It is sent and any response received
        /// on the channel just kicks us back to the main loop
        /// </summary>
        /// <param name="sPhoneSystemIPAddress">the current IP address of the phone system we are dealing with</param>
        /// <param name="sUserName">the current user name for this channel</param>
        /// <param name="sPassword">the current password for this channel</param>
        public void SIPBye(string sPhoneSystemIPAddress, string sUserName, string sPassword, bool bVoIPProvider, int iInviteSIPClientPort)
        {
            //Send out the bye request
            string sMessage = "";
            // iGuidanceCounter records the last step reached, so the exception log shows where the
            // send failed: a failure inside Connect logs [2], one while building the message logs
            // [4] or [5], and one during Send logs [6].
            int iGuidanceCounter = 0;
            try
            {
                iGuidanceCounter = 1;
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "SIPBye::Sent PhoneSystemIPAddress[" + sPhoneSystemIPAddress +
                    "] Username[" + sUserName + "] bVoIPProvider[" + bVoIPProvider.ToString() + "] iInviteSIPClientPort[" + iInviteSIPClientPort.ToString() + "]", 
                    bTurnOffLogging);

                iGuidanceCounter = 2;
                // Send(byte[], int) below takes no endpoint, so the host and iInviteSIPClientPort
                // must be fixed on udpClient here first; the setting stays on the shared udpClient
                // after this method returns.
                udpClient.Connect(sPhoneSystemIPAddress, iInviteSIPClientPort);

                iGuidanceCounter = 3;
                // bVoIPProvider picks between two layouts. The plain one targets
                // sInvitePhoneNumber at the phone system on port 5060 and names port 5060 in Via.
                // The provider one targets the far end's stored contact, names iChannelPort in Via
                // and adds sFinalRouteString.
                if (!bVoIPProvider)
                {
                    iGuidanceCounter = 4;
                    // The Via branch is the z9hG4bK prefix plus an MD5 hex of the channel port and
                    // the current time text, so it differs between calls made at different times.
                    // CSeq is iChannelInstanceSequenceNumber + 1 without storing it back: with the
                    // field at 7 the BYE carries CSeq 8 and the field stays 7.
                    sMessage =
                          "BYE sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ":5060 SIP/2.0\r\n" +
                          "Via: SIP/2.0/UDP " + sIPAddress + ":5060;rport;branch=z9hG4bK-" + CalculateMD5HashToHex(Convert.ToString(iChannelPort) + DateTime.Now.ToString()) + "\r\n" +
                          "From: '' <sip:" + sUserName + "@" + sPhoneSystemIPAddress + ">;tag=" + sRegistrationTag + "\r\n" +
                          "To: " + sInvitePhoneNumber + " <sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ">;tag=" + sPhoneSystemTagRinging + "\r\n" +
                          "Contact: <sip:" + sUserName + "@" + sContactIPAddress + ":" + Convert.ToString(iChannelPort) + ">\r\n" +
                          "Max-Forwards: 70\r\n" +
                          "Call-ID: " + sRegistrationCallerIDTag + "@" + sIPAddress + ".\r\n" +
                          "CSeq: " + Convert.ToString(iChannelInstanceSequenceNumber + 1) + " BYE\r\n" +
                          "User-Agent: PrileDor SIP Stack\r\n" +
                          "Content-Length: 0\r\n" +
                          "\r\n";
                }
                else //For the VoIP provider, we need to send out the complete incoming SIP header
                {
                    iGuidanceCounter = 5;
                    // The request URI is sContactInformation with angle brackets, spaces and plus
                    // signs removed, so "<sip:+123@host:5070>" becomes "sip:123@host:5070".
                    // sFinalRouteString is inserted as it stands, so it must be empty or end with
                    // its own CRLF to keep the header lines apart.
                    sMessage =
                          "BYE " + sContactInformation.Replace("<", "").Replace(">", "").Replace(" ", "").Replace("+", "") + " SIP/2.0\r\n" +
                          "Via: SIP/2.0/UDP " + sIPAddress + ":" + Convert.ToString(iChannelPort) + ";branch=z9hG4bK-" + CalculateMD5HashToHex(Convert.ToString(iChannelPort) + DateTime.Now.ToString()) + ";rport\r\n" +
                          "From: \"" + sUserName + "\" <sip:" + sUserName + "@" + sPhoneSystemIPAddress + ">;tag=" + sRegistrationTag + "\r\n" +
                          "To: \"" + sInvitePhoneNumber + "\" <sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ">;tag=" + sPhoneSystemTagRinging + "\r\n" +
                          "Contact: <sip:" + sUserName + "@" + sContactIPAddress + ":" + Convert.ToString(iChannelPort) + ">\r\n" +
                          "Max-Forwards: 70\r\n" +
                          "Call-ID: " + sRegistrationCallerIDTag + "@" + sIPAddress + ".\r\n" +
                          sFinalRouteString +
                          "CSeq: " + Convert.ToString(iChannelInstanceSequenceNumber + 1) + " BYE\r\n" +
                          "User-Agent: PrileDor SIP Stack\r\n" +
                          "Content-Length: 0\r\n" +
                          "\r\n";
                }
                iGuidanceCounter = 6;
                // Encoding.ASCII replaces any non-ASCII character in names or numbers with '?'.
                Byte[] baRegMessage = Encoding.ASCII.GetBytes(sMessage);
                udpClient.Send(baRegMessage, baRegMessage.Length);
                // The same text goes to the general log here and to the SIP-only log below.
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "SIPBye::Sent Message[" + sMessage + "]", bTurnOffLogging);

                SIPLogMessageOnly(iCurrentChannelNum, "SENT[" + sMessage + "]", bTurnOffLogging);

                // The flag is set only after Send returns; if building or sending throws, the
                // catch skips this line and the flag keeps its earlier value.
                bSentByeToVoIPProvider = true;

                //Final pause prior to terminating the call
                Thread.Sleep(250);

                // Reaching 7 means the send and the pause both completed.
                iGuidanceCounter = 7;
            }
            catch (Exception ex)
            {
                // The error is logged with the step counter and not rethrown, so the caller gets
                // no sign that the BYE was not sent.
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in SIPBye ----[" + iGuidanceCounter + "][" + ex.ToString() + "]", bTurnOffLogging);
            }
        }

        //This sends a BYE request to the calling party (far end)
        public void SIPBye_Inbound(string sUniqueCallerIDTag, string sPhoneSystemIPAddress)
        {
            //Send out the bye request
            string sMessageToSendOutFarEnd="";
            // Used as in SIPBye; here the recorded steps are 1, 3, 6 and 7.
            int iGuidanceCounter = 0;
            try
            {
                iGuidanceCounter = 1;
                // Finds this call's slot in arrstrIncomingCallInformation by its caller ID tag;
                // every header field below is read from that slot.
                int iGetIndexOfUniqSIPCallInfo = SetGetDeleteUniqueSIPIncomingCallInformation(sUniqueCallerIDTag, GET_UNIQUE_SIP_CALLERID_INFO,
                    null, null, null, null, null, null, null, null, null, null, null, null);
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "sUniqueCallerIDTag[" + sUniqueCallerIDTag + "]", bTurnOffLogging);
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "iGetIndexOfUniqSIPCallInfo[" + iGetIndexOfUniqSIPCallInfo.ToString() + "]", bTurnOffLogging);
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "sMyToInfo[" + arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sMyToInfo + "]", bTurnOffLogging);
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "sPhoneSystemIPAddress[" + sPhoneSystemIPAddress + "]", bTurnOffLogging);
                iGuidanceCounter = 3;

                // A fresh branch for this request, built from the channel port and the current
                // time.
                string sBranch = "z9hG4bK-" + CalculateMD5HashToHex(Convert.ToString(iChannelPort) + DateTime.Now.ToString());
                // The BYE reverses the roles of the incoming INVITE: the stored To line, which
                // names this side, is sent as From, and the stored From line is sent as To,
                // keeping their tags. The request URI is the caller's stored contact without angle
                // brackets. CSeq is the stored number plus one, so "41" gives "42 BYE"; a
                // non-numeric value throws FormatException and lands in the catch.
                sMessageToSendOutFarEnd =
                      "BYE " + arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sRegContact.Replace("<", "").Replace(">", "").Trim() + " SIP/2.0\r\n" +
                      "Via: SIP/2.0/UDP " + sIPAddress + ":5060;branch=" + sBranch + ";rport\r\n" +
                      "Max-Forwards: 70\r\n" +
                      "Contact: <sip:" + arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sMyContactInfo.Replace(">", "") + ":5060>\r\n" +
                      arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sMyToInfo.Replace("To:", "From:") + "\r\n" +
                      arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sMyFromInfo.Replace("From:", "To:") + "\r\n" +
                      "Call-ID:" + arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sCallerIDTag + "\r\n" +
                      "CSeq: " + Convert.ToString(Convert.ToInt32(arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sMyCSeqNo)+1) + " BYE\r\n" +
                      "User-Agent: PrileDor SIP Stack\r\n" +
                      "Content-Length: 0\r\n" +
                      "\r\n";

                iGuidanceCounter = 6;
                Byte[] baRegMessage = Encoding.ASCII.GetBytes(sMessageToSendOutFarEnd);
                // Sent on mainSocket rather than udpClient, to sPhoneSystemIPAddress at the
                // caller's stored SIP port. IPAddress.Parse accepts only a literal address, so a
                // host name throws and is logged by the catch.
                mainSocket.SendTo(baRegMessage, baRegMessage.Length, SocketFlags.None,
                    new IPEndPoint(IPAddress.Parse(sPhoneSystemIPAddress), Convert.ToInt32(arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sClientsSIPPort)));
                // The SIP-only log below files the message under the caller's port minus 52100, so
                // a stored port of 52103 logs as channel 3.
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "SIPBye::Sent Message[" + sMessageToSendOutFarEnd + "]", bTurnOffLogging);
                //The sock is on 52100 for this sub port, we need to modify that right into the socket port
                SIPLogMessageOnly(Convert.ToInt32(arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sClientsSIPPort)-52100, sMessageToSendOutFarEnd, bTurnOffLogging);


                //Final pause prior to terminating the call
                Thread.Sleep(250);

                iGuidanceCounter = 7;
            }
            catch (Exception ex)
            {
                // Bad number text, a bad address or a send error is logged here and swallowed.
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in SIPBye_Inbound ----[" + iGuidanceCounter + "][" + ex.ToString() + "]", bTurnOffLogging);
            }
        }

        /// <summary>
        /// Sends a REFER asking the phone system to transfer the current call to sTransferUserName
        /// at sTransferPhoneSystemIPAddress. It waits one second first, always targets port 5060,
        /// and signs the request with a digest that Calculate407ResponseInvite builds from the
        /// stored invite nonce and sRegisterRealm. It does not wait for the answer. CSeq is
        /// iChannelInstanceSequenceNumber + 1 without updating the field.
        /// </summary>
        public void SIPRefer(string sPhoneSystemIPAddress, string sUserName, string sPassword, string sTransferPhoneSystemIPAddress,
            string sTransferUserName)
        {
            string sMessage="";
            try
            {
                // This one-second sleep blocks the calling thread before anything is sent.
                Thread.Sleep(1000);
                udpClient.Connect(sPhoneSystemIPAddress, 5060);

                // To carries sPhoneSystemTag rather than the sPhoneSystemTagRinging used by the
                // BYE builders, and Refer-To and Referred-By both name port 5060.
                sMessage =
                      "REFER sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ":5060 SIP/2.0\r\n" +
                      "Via: SIP/2.0/UDP " + sIPAddress + ":" + Convert.ToString(iChannelPort) + ";branch=z9hG4bK-" + CalculateMD5HashToHex(Convert.ToString(iChannelPort) + DateTime.Now.ToString()) + "\r\n" +
                      "Proxy-Authorization: Digest username=\"" + sUserName + "\"," +
                      "realm=\"" + sRegisterRealm + "\"," +
                      "nonce=\"" + sInviteNonce + "\"," +
                      "uri=\"sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + "\"" +
                      ",response=\"" + Calculate407ResponseInvite(sInviteNonce, sPhoneSystemIPAddress, sUserName, sPassword) + "\",algorithm=MD5\r\n" +
            "Max-Forwards: 70\r\n" +
            "From: \"" + sUserName + "\" <sip:" + sUserName + "@" + sPhoneSystemIPAddress + ":5060>;tag=" + sRegistrationTag + "\r\n" +
            "To: \"" + sInvitePhoneNumber + "\" <sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ":5060>;tag=" + sPhoneSystemTag + "\r\n" +
              "Call-ID: " + sRegistrationCallerIDTag + "@" + sIPAddress + ".\r\n" +
            "CSeq:" + Convert.ToString(iChannelInstanceSequenceNumber + 1) + " REFER\r\n" +
            "Contact: \"" + sUserName + "\" <sip:" + sUserName + "@" + sContactIPAddress + ":" + Convert.ToString(iChannelPort) + ";transport=udp>\r\n" +
            "Refer-To: \"" + sTransferUserName + "\" <sip:" + sTransferUserName + "@" + sTransferPhoneSystemIPAddress + ":5060>\r\n" +
            "Referred-By: <sip:" + sUserName + "@" + sPhoneSystemIPAddress + ":5060>\r\n" +
            "User-Agent: PrileDor SIP Stack\r\n" +
            "Content-Length: 0\r\n" +
            "\r\n";

                Byte[] baRegMessage = Encoding.ASCII.GetBytes(sMessage);
                udpClient.Send(baRegMessage, baRegMessage.Length);
                // This log and the catch below pass false instead of bTurnOffLogging.
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "SIPRefer::Sent Message[" + sMessage + "]", false);
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in SIPBye ----[" + ex.ToString() + "]", false);
            }
        }

        //Required function to handle hanging up a call when authentication is required
        /// <summary>
        /// This function sends out a bye to terminate a call. It does not
        /// wait for a reply however. It is sent and any response received
        /// on the channel just kicks us back to the main loop
        /// </summary>
        /// <param name="sPhoneSystemIPAddress">the current IP address of the phone system we are dealing with</param>
        /// <param name="sUserName">the current user name for this channel</param>
        /// <param name="sPassword">the current password for this channel</param>
        public void SIPByeWithProxyAuthentication(string sPhoneSystemIPAddress, string sUserName, string sPassword, int iInviteSIPClientPort)
        {
            string sMessage = "";
            try
            {
                // The field is advanced here and the message adds one more: with the field at 7 it
                // becomes 8 and the BYE carries CSeq 9. The change to the field stays even if the
                // send later fails.
                iChannelInstanceSequenceNumber = iChannelInstanceSequenceNumber + 1;
                // Targets iInviteSIPClientPort, as SIPBye does, instead of the fixed 5060 used by
                // REFER and CANCEL.
                udpClient.Connect(sPhoneSystemIPAddress, iInviteSIPClientPort);

                // Same layout as the provider BYE in SIPBye but without sFinalRouteString. It adds
                // a Proxy-Authorization digest from Calculate407ResponseInvite over the stored
                // invite nonce, with sRegisterRealm as the realm.
                sMessage =
                      "BYE " + sContactInformation.Replace("<", "").Replace(">", "").Replace(" ", "").Replace("+", "") + " SIP/2.0\r\n" +
                      "Via: SIP/2.0/UDP " + sIPAddress + ":" + Convert.ToString(iChannelPort) + ";branch=z9hG4bK-" + CalculateMD5HashToHex(Convert.ToString(iChannelPort) + DateTime.Now.ToString()) + ";rport\r\n" +
                      "From: \"" + sUserName + "\" <sip:" + sUserName + "@" + sPhoneSystemIPAddress + ">;tag=" + sRegistrationTag + "\r\n" +
                      "To: \"" + sInvitePhoneNumber + "\" <sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ">;tag=" + sPhoneSystemTagRinging + "\r\n" +
                      "Contact: <sip:" + sUserName + "@" + sContactIPAddress + ":" + Convert.ToString(iChannelPort) + ">\r\n" +
                      "Max-Forwards: 70\r\n" +
                      "Call-ID: " + sRegistrationCallerIDTag + "@" + sIPAddress + ".\r\n" +
                      "CSeq: " + Convert.ToString(iChannelInstanceSequenceNumber + 1) + " BYE\r\n" +
                      "Proxy-Authorization: Digest username=\"" + sUserName + "\"," +
                      "realm=\"" + sRegisterRealm + "\"," +
                      "nonce=\"" + sInviteNonce + "\"," +
                      "uri=\"sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + "\"" +
                      ",response=\"" + Calculate407ResponseInvite(sInviteNonce, sPhoneSystemIPAddress, sUserName, sPassword) + "\",algorithm=MD5\r\n" +
                      "User-Agent: PrileDor SIP Stack\r\n" +
                      "Content-Length: 0\r\n" +
                      "\r\n";
                Byte[] baRegMessage = Encoding.ASCII.GetBytes(sMessage);
                udpClient.Send(baRegMessage, baRegMessage.Length);
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "SIPBye::Sent Message[" + sMessage + "]", false);
                // Set only once Send has returned without throwing.
                bSentByeToVoIPProvider = true;

                //Final pause prior to terminating the call
                Thread.Sleep(250);
            }
            catch (Exception ex)
            {
                // Logs with false passed for bTurnOffLogging and does not rethrow.
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in SIPBye ----[" + ex.ToString() + "]", false);
            }
        }

        /// <summary>
        /// This function sends out a cancel to terminate a pending call. It does not
        /// wait for a reply however. It is sent and any response received
        /// on the channel just kicks us back to the main loop
        /// </summary>
        /// <param name="sPhoneSystemIPAddress">the current IP address of the phone system we are dealing with</param>
        /// <param name="sUserName">the current user name for this channel</param>
        /// <param name="sPassword">the current password for this channel</param>
        public void SIPCancel(string sPhoneSystemIPAddress, string sUserName, string sPassword)
        {
            try
            {
                string sMessage = "";
                // A CANCEL always goes to port 5060 on the phone system.
                udpClient.Connect(sPhoneSystemIPAddress, 5060);

                // bProxyAuthenticationWasRequired only decides whether a Proxy-Authorization line
                // is added; otherwise both forms match line for line.
                if (bProxyAuthenticationWasRequired)
                {
                    // The Via branch reuses this.sRegisterBranch instead of a fresh hash. CSeq
                    // reuses the stored INVITE CSeq with "INVITE" removed, so "5 INVITE" becomes
                    // "5 CANCEL", since a CANCEL carries the sequence number of the request it
                    // cancels. The To line has no tag. The realm is inserted from sPARealmTag as
                    // stored, without the quotes the other builders put around sRegisterRealm.
                    sMessage =
                          "CANCEL sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ":5060 SIP/2.0\r\n" +
                          "Via: SIP/2.0/UDP " + sIPAddress + ":" + Convert.ToString(iChannelPort) + ";branch=" + this.sRegisterBranch + ";" + "rport" + "\r\n" +
                          "Max-Forwards: 70\r\n" +
                          "To: \"" + sInvitePhoneNumber + "\" <sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ">\r\n" +
                          "From: \"" + sUserName + "\" <sip:" + sUserName + "@" + sPhoneSystemIPAddress + ">;tag=" + sRegistrationTag + "\r\n" +
                          "Call-ID: " + sRegistrationCallerIDTag + "@" + sIPAddress + ".\r\n" +
                          "CSeq:" + sSessionProgressSequenceNumber.Replace("INVITE", "") + "CANCEL\r\n" +
                         "Proxy-Authorization: Digest username=\"" + sUserName + "\"," +
                          "realm=" + sPARealmTag + ",nonce=\"" + sInviteNonce + "\"," +
                          "uri=\"sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + "\"" +
                          ",response=\"" + Calculate407ResponseInvite(sInviteNonce, sPhoneSystemIPAddress, sUserName, sPassword) + "\",algorithm=MD5\r\n" +
          "User-Agent: PrileDor SIP Stack\r\n" +
          "Content-Length: 0\r\n" +
          "\r\n";
                }
                else
                {
                    sMessage =
                      "CANCEL sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ":5060 SIP/2.0\r\n" +
                      "Via: SIP/2.0/UDP " + sIPAddress + ":" + Convert.ToString(iChannelPort) + ";branch=" + this.sRegisterBranch + ";" + "rport" + "\r\n" +
                      "Max-Forwards: 70\r\n" +
                      "To: \"" + sInvitePhoneNumber + "\" <sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ">\r\n" +
                      "From: \"" + sUserName + "\" <sip:" + sUserName + "@" + sPhoneSystemIPAddress + ">;tag=" + sRegistrationTag + "\r\n" +
                      "Call-ID: " + sRegistrationCallerIDTag + "@" + sIPAddress + ".\r\n" +
                      "CSeq:" + sSessionProgressSequenceNumber.Replace("INVITE", "") + "CANCEL\r\n" +
                      "User-Agent: PrileDor SIP Stack\r\n" +
                      "Content-Length: 0\r\n" +
                      "\r\n";
                }

                Byte[] baRegMessage = Encoding.ASCII.GetBytes(sMessage);
                udpClient.Send(baRegMessage, baRegMessage.Length);
                // The message is written both to the general log and to the SIP-only log.
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "SIPCancel::Sent Message[" + sMessage + "]", bTurnOffLogging);

                SIPLogMessageOnly(iCurrentChannelNum, "SENT[" + sMessage + "]", bTurnOffLogging);
            }
            catch (Exception ex)
            {
                // Errors are logged, never rethrown, and nothing here waits for a reply.
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in SIPCancel ----[" + ex.ToString() + "]", bTurnOffLogging);
            }
        }

        /// <summary>
        /// This function handles waiting for event notifications that it need to handle.
        /// It will wait for the given timeout for an event notification and after that time has
        /// elapsed then it returns with EV_CALL_NOT_ANSWERED.
        /// </summary>
        /// <param name="iWaitTimeout">the amount of time to wait for a response</param>
        /// <param name="iSIPEvent1">the value of event one to exit on with success</param>
        /// <param name="iSIPEvent2">the value of event two to exit on wiith success</param>
        /// <returns>the value of the event received or EV_CALL_NOT_ANSWERED for timeout or EV_NONE for abormal exit</returns>
        public int WaitForEventNotifications(int iWaitTimeout, int iSIPEvent1, int iSIPEvent2)
        {            
            string sMessage = "";
            LogMessage(iCurrentChannelNum, 0, LF_INFO, "WFTNS", bTurnOffLogging);

            try
            {
                try
                {
                    // The deadline is dtCurrentDateTime plus iWaitTimeout. If dtCurrentDateTime
                    // was set 2 s ago and iWaitTimeout is 5000, only about 3 s of waiting remain;
                    // WaitForEventFourNotifications is one method that sets this field.
                    dtEndDateTime = dtCurrentDateTime.AddMilliseconds(iWaitTimeout);
                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "WaitForEventNotifications::Got Wait Request: TimeOut[" + iWaitTimeout.ToString() + "]", bTurnOffLogging);
                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "WaitForEventNotifications::Request Will Timeout At: End[" +
                        dtEndDateTime.ToString() + "]", bTurnOffLogging);

                    // Each pass recomputes the remaining wait in milliseconds from dtEndDateTime,
                    // so the receive timeout shrinks as messages that match neither event arrive.
                    // With 0.9 s left the timeout is 900 ms; only when no time is left does it
                    // return EV_CALL_NOT_ANSWERED.
                    // The end time is taken from dtCurrentDateTime as it stands on entry; this
                    // method does not refresh it.
                    do
                    {
                        //check how many milliseconds are left
                        int iMillisecondsLeft = (int)dtEndDateTime.Subtract(DateTime.Now).TotalMilliseconds;
                        LogMessage(iCurrentChannelNum, 0, LF_INFO, "WaitForEventNotifications::Request iSecondsLeft[" + iMillisecondsLeft.ToString() + "]", bTurnOffLogging);
                        // The cast truncates, so 0.6 ms left counts as 0 and times out. This test
                        // also keeps zero from reaching ReceiveTimeout, where zero means waiting
                        // without limit.
                        if (iMillisecondsLeft <= 0)
                        {
                            LogMessage(iCurrentChannelNum, 0, LF_INFO, "WaitForEventNotifications::TIME OUT HAS OCCURED[" + DateTime.Now.ToString() + "]", bTurnOffLogging);
                            return EV_CALL_NOT_ANSWERED;
                        }                       
                        udpClient.Client.ReceiveTimeout = iMillisecondsLeft;

                        // Receive blocks until a datagram arrives or the timeout passes, and
                        // ipeSender is overwritten with each sender. A timeout raises
                        // SocketException, which the inner catch turns into EV_NONE, not
                        // EV_CALL_NOT_ANSWERED.
                        sMessage = Encoding.Default.GetString(udpClient.Receive(ref ipeSender));

                        // The code RespondToInviteSIPMessage returns is stored in the field
                        // iCallMessageResponse rather than a local, so it still holds the last
                        // code after this method returns.
                        iCallMessageResponse = RespondToInviteSIPMessage(sCurrentPhoneSystemIPAddress, sInviteUsername,
                            sInvitePassword, sMessage, udpClient, sInviteCallerID);

                    } while (!bExitSystem && ((iCallMessageResponse != iSIPEvent1) && (iCallMessageResponse != iSIPEvent2)));
                    // Reached when a code matches either event or when bExitSystem is set; in the
                    // second case the returned code may match neither event.
                    return iCallMessageResponse;
                }
                catch (System.Net.Sockets.SocketException)
                {
                    // A receive timeout or any other socket error ends the wait with EV_NONE and
                    // writes no log line.
                    return EV_NONE;
                }
            }
            catch (Exception ex)
            {
                // Other exceptions, such as one thrown while handling a message, are logged and
                // also give EV_NONE.
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "WaitForEventNotifications exception:" + ex.ToString(), bTurnOffLogging);
                return EV_NONE;
            }
        }

        /// <summary>
        /// Loops like WaitForEventNotifications but accepts any of four event codes, and applies
        /// iWaitTimeout to each Receive instead of to the whole wait. Each non-matching message
        /// restarts the full timeout, so with 5000 ms and a stray message at 4 s the wait can last
        /// about 9 s. There is no deadline check, so a timeout always comes back as EV_NONE through
        /// the socket exception.
        /// </summary>
        public int WaitForEventFourNotifications(int iWaitTimeout, int iSIPEvent1, int iSIPEvent2, int iSIPEvent3, int iSIPEvent4)
        {
            string sMessage = "";
            LogMessage(iCurrentChannelNum, 0, LF_INFO, "WFFNS", bTurnOffLogging);

            try
            {
                try
                {
                    // Refreshes the shared dtCurrentDateTime, from which WaitForEventNotifications
                    // builds its deadline; this method does not read it itself.
                    dtCurrentDateTime = System.DateTime.Now;
                    // A value of zero here would make every Receive wait without limit.
                    udpClient.Client.ReceiveTimeout = iWaitTimeout;

                    do
                    {
                        sMessage = Encoding.Default.GetString(udpClient.Receive(ref ipeSender));
                        iCallMessageResponse = RespondToInviteSIPMessage(sCurrentPhoneSystemIPAddress, sInviteUsername,
                            sInvitePassword, sMessage, udpClient, sInviteCallerID);
                    } while (!bExitSystem && ((iCallMessageResponse != iSIPEvent1) && (iCallMessageResponse != iSIPEvent2) &&
                        (iCallMessageResponse != iSIPEvent3) && (iCallMessageResponse != iSIPEvent4)));
                    // Returns the matching code, or the last code seen if bExitSystem stopped the
                    // loop.
                    return iCallMessageResponse;
                }
                catch (System.Net.Sockets.SocketException)
                {
                    return EV_NONE;
                }
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "WaitForEventFourNotifications exception:" + ex.ToString(), bTurnOffLogging);
                return EV_NONE;
            }
        }

        /// <summary>
        /// The three-event form of the same loop. Like the four-event form it applies iWaitTimeout
        /// to each Receive, but it leaves dtCurrentDateTime unchanged.
        /// </summary>
        public int WaitForEventThreeNotifications(int iWaitTimeout, int iSIPEvent1, int iSIPEvent2, int iSIPEvent3)
        {
            string sMessage = "";
            LogMessage(iCurrentChannelNum, 0, LF_INFO, "WFTNS", bTurnOffLogging);

            try
            {
                try
                {
                    udpClient.Client.ReceiveTimeout = iWaitTimeout;

                    do
                    {
                        sMessage = Encoding.Default.GetString(udpClient.Receive(ref ipeSender));
                        iCallMessageResponse = RespondToInviteSIPMessage(sCurrentPhoneSystemIPAddress, sInviteUsername,
                            sInvitePassword, sMessage, udpClient, sInviteCallerID);
                    } while (!bExitSystem && ((iCallMessageResponse != iSIPEvent1) && (iCallMessageResponse != iSIPEvent2) &&(iCallMessageResponse != iSIPEvent3)));
                    return iCallMessageResponse;
                }
                catch (System.Net.Sockets.SocketException)
                {
                    // A timeout on any Receive ends the wait here with EV_NONE.
                    return EV_NONE;
                }
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "WaitForEventThreeNotifications exception:" + ex.ToString(), bTurnOffLogging);
                return EV_NONE;
            }
        }
        

        /// <summary>
        /// Waits up to iWFICNWaitTime ms on the disconnect handle of a call stored in the object
        /// held by oBelraVioObjectInstanceInbound, not in this instance. It returns true only if
        /// iWFICNEventType is EV_CALL_DISCONNECTED and the handle is signalled in time; any other
        /// event type returns false at once. The entry is left in place.
        /// </summary>
        public bool GetIncomingCallEventNotification(string sUniqueSIPCallerID, int iWFICNWaitTime, int iWFICNEventType)
        {
            bool bMyReturnValue = false;

            try
            {
                int iGetIndexOfUniqSIPCallerInfo = oBelraVioObjectInstanceInbound.SetGetDeleteUniqueSIPIncomingCallInformation
                    (sUniqueSIPCallerID, GET_UNIQUE_SIP_CALLERID_INFO, null, null, null, null, null, null, null, null, null, null, null, null);

                if (iWFICNEventType == EV_CALL_DISCONNECTED)
                {
                    // WaitOne(int) returns false when the time runs out; Timeout.Infinite (-1)
                    // would wait without limit.
                    bMyReturnValue = oBelraVioObjectInstanceInbound.arrstrIncomingCallInformation[
                        iGetIndexOfUniqSIPCallerInfo].hGotDisconnectedCall.WaitOne(iWFICNWaitTime);
                }
                return bMyReturnValue;
            }
            catch (Exception ex)
            {
                // Any failure, including one in the lookup, yields false, the same result as a
                // timeout.
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in BelraVio ----[" + ex.ToString() + "]", bTurnOffLogging);
                return false;
            }
        }

        /// <summary>
        /// Waits up to iWFICNWaitTime ms for the disconnect of an inbound call in this instance's
        /// table, then returns that call's sMyTerminationInfo and deletes its entry. The WaitOne
        /// result is ignored, so the text is returned and the entry deleted whether the handle was
        /// signalled or the wait ran out.
        /// </summary>
        public string WaitForIncomingCallDisconnectNotification(string sUniqueSIPCallerID, int iWFICNWaitTime)
        {
            try
            {
                int iGetIndexOfUniqSIPCallerInfo = SetGetDeleteUniqueSIPIncomingCallInformation
                    (sUniqueSIPCallerID, GET_UNIQUE_SIP_CALLERID_INFO, null, null, null, null, null, null, null, null, null, null, null, null);

                arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallerInfo].hGotDisconnectedCall.WaitOne(iWFICNWaitTime);
                // The termination info is read before the delete blanks the entry.
                string sMyTerminationInfo = arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallerInfo].sMyTerminationInfo;

                // Of the methods shown, only this one deletes an incoming-call entry;
                // GetIncomingCallEventNotification only waits on it.
                SetGetDeleteUniqueSIPIncomingCallInformation
                    (sUniqueSIPCallerID, DELETE_UNIQUE_SIP_CALLERID_INFO, null, null, null, null, null, null, null, null, null, null, null, null);

                return sMyTerminationInfo;
            }
            catch (Exception ex)
            {
                // On failure it returns null, so callers must handle null as well as the stored
                // text.
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in BelraVio ----[" + ex.ToString() + "]", bTurnOffLogging);
                return null;
            }
        }
    }
}
