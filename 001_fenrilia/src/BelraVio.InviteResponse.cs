/*
 * Interprets one received SIP message for the outbound call that a channel is placing, turns it
 * into a call event code, and sends whatever SIP reply that message needs over the channel's
 * UdpClient. The method first rewrites and logs the text. It then acts only on messages whose
 * Call-ID matches sRegistrationCallerIDTag, answers OPTIONS keep-alives, and tests the rest
 * against an ordered chain of case-insensitive substring checks, where the first match wins.
 * Branches read and write shared fields of the partial class, such as tags, branches, nonce,
 * realm, routes, audio port and the INVITE, ACK and NOTIFY counters. So a 407, 180 or 183 leaves
 * values that the ACK sent for a later 200 OK reuses. An exception inside the try block yields
 * EV_CALL_DISCONNECTED.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;

namespace fenrilia
{
    public partial class BelraVio
    {
        /// <summary>
        /// Returns one of the EV_ event codes. When the message is not interpreted (no From,
        /// another Call-ID, or an OPTIONS request), it returns iCallMessageResponse instead, so the
        /// channel's current event is kept. sUserName and sPassword feed the digest responses, and
        /// sPhoneSystemIPAddress is the host part of most URIs built here.
        /// </summary>
        private int RespondToInviteSIPMessage(string sPhoneSystemIPAddress, string sUserName, string sPassword, string sSIPMessageReceived, UdpClient udpClient, string sCallerIDLabel)
        {
            // sSIPMessage is reused for every reply built below, and sendBytes holds its ASCII
            // encoding just before each send.
            string sSIPMessage = "";
            Byte[] sendBytes;
            string sCallID = "";

            // The rewrite happens before logging and before any search, so every test below sees
            // the rewritten text, not the bytes as received.
            sSIPMessageReceived = ReplaceAbvSIPLabelsWithFullSIPLabels(sSIPMessageReceived);

            // These log calls and the rewrite above run before the try block, so the catch at the
            // end does not cover them.
            LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToInviteSIPMessage::Got Message[" + sSIPMessageReceived + "]", bTurnOffLogging);
            SIPLogMessageOnly(iCurrentChannelNum, "RECEIVED[" + sSIPMessageReceived + "]", bTurnOffLogging);

            try
            {

                // A message with no "From:" anywhere in it is only logged, and the method returns
                // iCallMessageResponse unchanged.
                if (sSIPMessageReceived.IndexOf("From:", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // Outgoing headers write Call-ID as sRegistrationCallerIDTag + "@" +
                    // sIPAddress + ".", so only the text before "@" is taken here and compared
                    // with the tag.
                    sCallID = GetSIPMessageValueCallID(sSIPMessageReceived, "Call-ID: ", "@", 9);

                    // Only messages for the call this channel placed are interpreted. OPTIONS
                    // keep-alives are answered whatever their Call-ID, the call's own included, and
                    // anything else is only logged.
                    if (string.Compare(sCallID, sRegistrationCallerIDTag) == 0 && sSIPMessageReceived.IndexOf("OPTIONS sip", StringComparison.OrdinalIgnoreCase) < 0)
                    {

                        if (string.Compare(sSIPMessageReceived, "") != 0)
                        {
                            // Keeps the start line of the message, the text before the first "\n",
                            // which includes a trailing "\r" when lines end in CRLF. A message
                            // without any "\n" makes Substring throw, and the outer catch turns
                            // that into EV_CALL_DISCONNECTED.
                            sExtendedTermInfo = sSIPMessageReceived.Substring(0, sSIPMessageReceived.IndexOf("\n"));
                        }

                        // Every test in this chain searches the whole text, headers and body
                        // alike, and ignores case. The earliest test that matches decides the
                        // event, so a message holding several listed phrases is handled by
                        // whichever phrase comes first here. A 407 is checked before all others.
                        if (sSIPMessageReceived.IndexOf("407 Proxy Authentication Required", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // iTryInvite is not reset in this method. Starting from 0, the first
                            // five 407s are answered (0 to 4 increment it), and the sixth, which
                            // finds 5, ends the call without an ACK.
                            if (iTryInvite >= 5)
                            {
                                return (EV_CALL_DISCONNECTED);
                            }
                            iTryInvite++;

                            // The realm is read up to a comma. If the helper returns null, it is
                            // read again up to the end of the line, which covers a realm that is
                            // the last parameter of the header.
                            sPARealmTag = GetSIPMessageValueStartingAtProxyAuthenticate(sSIPMessageReceived, "realm=", ",", 6);
                            if (sPARealmTag == null) sPARealmTag = GetSIPMessageValueStartingAtProxyAuthenticate(sSIPMessageReceived, "realm=", "\n", 6);
                            // sPARealmTag keeps its quotes and goes into the re-INVITE's realm=
                            // unchanged. sRegisterRealm is the unquoted copy that the 200 OK ACK
                            // wraps in quotes itself.
                            sRegisterRealm = sPARealmTag.Replace("\"", "");

                            // The To tag of the 407 is needed by the ACK below, and by the
                            // re-INVITE's To header when the call is on hold.
                            String sACKPToAuth = GetSIPMessageValueStartingAtTOACK(sSIPMessageReceived, "tag=", "\n", 4);
                            // iSequenceAckCounters is a separate counter from the INVITE CSeq. Each
                            // ACK sent from this method increases it.
                            iSequenceAckCounters++;


                            // This ACK uses the branch still held in sRegisterBranch, since the
                            // field is replaced only after the ACK has been sent. For example,
                            // with iSequenceAckCounters at 0 before the increment, the header
                            // reads "CSeq: 1 ACK".
                            sSIPMessage =
                                "ACK sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + " SIP/2.0\r\n" +
                                "From: \"" + sInviteCallerID + "\" <sip:" + sInviteCallerID + "@" + sPhoneSystemIPAddress + ">;tag=" + sRegistrationTag + "\r\n" +
                                "To: \"" + sInvitePhoneNumber + "\" <sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ">;tag=" + sACKPToAuth + "\r\n" +
                                "Call-ID: " + sRegistrationCallerIDTag + "@" + sIPAddress + ".\r\n" +
                                "CSeq: " + iSequenceAckCounters + " ACK\r\n" +
                                "Content-Length: 0\r\n" +
                                "Via: SIP/2.0/UDP " + sIPAddress + ":" + iChannelPort.ToString() + ";branch=" + sRegisterBranch + ";rport\r\n\r\n";



                            // UdpClient.Send(bytes, length) sends to the default remote host that
                            // udpClient was connected to. Every reply in this method therefore
                            // goes to that one peer, whatever address the received message came
                            // from.
                            sendBytes = Encoding.ASCII.GetBytes(sSIPMessage);
                            udpClient.Send(sendBytes, sendBytes.Length);

                            LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToInviteSIPMessage::With Message[" + sSIPMessage + "]", bTurnOffLogging);
                            SIPLogMessageOnly(iCurrentChannelNum, "SENT[" + sSIPMessage + "]", bTurnOffLogging);

                            // Blocks the calling thread for one second between the ACK and the new
                            // INVITE. Nothing else on this thread runs in that time.
                            System.Threading.Thread.Sleep(1000);


                            // The nonce is read up to its closing quote and kept in sInviteNonce,
                            // which the 200 OK ACK later reuses. The new branch is the MD5 hex of
                            // the port text followed by DateTime.Now.ToString(), prefixed with
                            // "z9hG4bK-", and it replaces the shared field that the 482 ACK also
                            // reads.
                            sInviteNonce = GetSIPMessageValueRegNonce(sSIPMessageReceived, "nonce=", "\"", 7);
                            sRegisterBranch = "z9hG4bK-" + CalculateMD5HashToHex(iChannelPort.ToString() + DateTime.Now.ToString());

                            string sToHeader;

                            // When not on hold, the To header carries no tag. When bCallOnHold is
                            // set, it carries the tag taken from the 407.
                            if (bCallOnHold == false)
                            {
                                sToHeader = "To: \"" + sInvitePhoneNumber + "\" <sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ">\r\n";
                            }
                            else
                            {
                                sToHeader = "To: \"" + sInvitePhoneNumber + "\" <sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ">;tag=" + sACKPToAuth + "\r\n";
                            }


                            // The INVITE counter is separate from the ACK counter. If it held 1,
                            // the re-INVITE goes out with "CSeq: 2 INVITE".
                            iSequenceInviteCounters++;


                            string sSDPInfoRequest = "";

                            // Only "PCMU" selects static payload type 0. Any other value of
                            // sPCM_ULAW_ALAW is sent as type 8 under that name; the media line
                            // offers 8 for "PCMA" (A-law) and 0 for any other value.
                            if (string.Compare(sPCM_ULAW_ALAW, "PCMU") == 0)
                            {
                                sSDPInfoRequest = "a=rtpmap:0 " + sPCM_ULAW_ALAW + "/8000\r\n";
                            }
                            else
                            {
                                sSDPInfoRequest = "a=rtpmap:8 " + sPCM_ULAW_ALAW + "/8000\r\n";
                            }
                            // Examples: with "PCMU" the SDP has "a=rtpmap:0 PCMU/8000" and
                            // "m=audio <port> RTP/AVP 0 101". With "PCMA" it has "a=rtpmap:8
                            // PCMA/8000" and "RTP/AVP 8 101".
                            string sSDPPayload = string.Compare(sPCM_ULAW_ALAW, "PCMA") == 0 ? "8" : "0";

                            // sSDPBody exists only so its length can fill Content-Length. The same
                            // text is written out again after the headers, so the two copies must
                            // be kept identical or the length will be wrong.
                            string sSDPBody =
                                "v=0\r\n" +
                                "o=belravio " + iGlobalCounter.ToString() + " " + iGlobalCounter.ToString() + " IN IP4 " + sContactIPAddress + "\r\n" +
                                "s=-\r\n" +
                                "c=IN IP4 " + sContactIPAddress + "\r\n" +
                                "t=0 0\r\n" +
                                "m=audio " + iGblInviteAudioPort.ToString() + " RTP/AVP " + sSDPPayload + " 101\r\n" +
                                sSDPInfoRequest +
                                "a=rtpmap:101 telephone-event/8000\r\n" +
                                "a=fmtp:101 0-15\r\n\r\n";


                            // The re-INVITE repeats the call's Call-ID and From tag and adds a
                            // Proxy-Authorization digest. Calculate407ResponseInvite computes that
                            // digest from the nonce, phone system address, user name and password.
                            // Content-Length counts the characters of sSDPBody, and ASCII encoding
                            // writes one byte per character, so the number matches the bytes of
                            // the body that follows the blank line. Payload 101 advertises
                            // telephone-event with events 0-15.
                            sSIPMessage =
                                "INVITE sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + " SIP/2.0\r\n" +
                                "Via: SIP/2.0/UDP " + sIPAddress + ":" + iChannelPort.ToString() + ";branch=" + sRegisterBranch + ";rport\r\n" +
                                "From: \"" + sInviteCallerID + "\" <sip:" + sUserName + "@" + sPhoneSystemIPAddress + ">;tag=" + sRegistrationTag + "\r\n" +
                                sToHeader +
                                "Contact: <sip:" + sUserName + "@" + sContactIPAddress + ":" + iChannelPort + ">\r\n" +
                                "Call-ID: " + sRegistrationCallerIDTag + "@" + sIPAddress + ".\r\n" +
                                "CSeq: " + iSequenceInviteCounters.ToString() + " INVITE\r\n" +
                                "Content-Length: " + sSDPBody.Length.ToString() + "\r\n" +
                                "Proxy-Authorization: Digest username=\"" + sUserName + "\",realm=" + sPARealmTag + ",nonce=\"" + sInviteNonce + "\",uri=\"sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + "\",response=\"" + Calculate407ResponseInvite(sInviteNonce, sPhoneSystemIPAddress, sUserName, sPassword) + "\",algorithm=MD5\r\n" +
                                "Content-Type: application/sdp\r\n" +
                                "Allow: INVITE, ACK, CANCEL, OPTIONS, BYE, REFER, NOTIFY, MESSAGE, SUBSCRIBE, INFO\r\n" +
                                "Max-Forwards: 70\r\n\r\n" +
                                "v=0\r\n" +
                                "o=belravio " + iGlobalCounter.ToString() + " " + iGlobalCounter.ToString() + " IN IP4 " + sContactIPAddress + "\r\n" +
                                "s=-\r\n" +
                                "c=IN IP4 " + sContactIPAddress + "\r\n" +
                                "t=0 0\r\n" +
                                "m=audio " + iGblInviteAudioPort.ToString() + " RTP/AVP " + sSDPPayload + " 101\r\n" +
                                sSDPInfoRequest +
                                "a=rtpmap:101 telephone-event/8000\r\n" +
                                "a=fmtp:101 0-15\r\n\r\n";



                            sendBytes = Encoding.ASCII.GetBytes(sSIPMessage);
                            udpClient.Send(sendBytes, sendBytes.Length);

                            LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToInviteSIPMessage::With Message[" + sSIPMessage + "]", bTurnOffLogging);
                            SIPLogMessageOnly(iCurrentChannelNum, "SENT[" + sSIPMessage + "]", bTurnOffLogging);

                            // The flag is left set for other code to read, and EV_CALL_DIALING
                            // tells the caller the call is still being set up, now awaiting a
                            // reply to the new INVITE.
                            bProxyAuthenticationWasRequired = true;

                            return (EV_CALL_DIALING);
                        }
                        else if (sSIPMessageReceived.IndexOf("202 Accepted", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // A 202 is reported as EV_ACCEPTED without any reply being sent.
                            return (EV_ACCEPTED);

                        }
                        else if (sSIPMessageReceived.IndexOf("408 Request Timeout", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // Most failure branches below follow this pattern: SendACK_Message is
                            // given the received text, the phone system address and the user name,
                            // and the call is reported as EV_CALL_DISCONNECTED.
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("400 Bad Request", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("603 Decline", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("404 User unknown", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // Matching uses the reason phrase as well as the code, so "404 User
                            // unknown" gives EV_CALL_DISCONNECTED while "404 User Not Found" and
                            // "404 Not Found" further down give EV_NOT_FOUND.
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("500 Overlapping Requests", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("500 Service Unavailable", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("504 Server Time-out", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("405 Method not allowed", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("ACK sip:", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // An ACK from the peer on this Call-ID is reported as connected, and
                            // nothing is sent back.
                            return (EV_CALL_CONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("INVITE sip:", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // An INVITE received on this Call-ID has its Via, From and To values
                            // handed to Send488_Message, which builds and sends the reply. The
                            // method then returns EV_CALL_CONNECTED.
                            string sFromInvite = GetSIPMessageValue(sSIPMessageReceived, "From: ", "\n", 6);
                            string sViaInvite = GetSIPMessageValue(sSIPMessageReceived, "Via: ", "\n", 5);
                            string sToInvite = GetSIPMessageValue(sSIPMessageReceived, "To: ", "\n", 4);

                            Send488_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName, sViaInvite, sFromInvite, sToInvite);
                            return (EV_CALL_CONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("NOTIFY sip:", StringComparison.OrdinalIgnoreCase) >= 0)
                        {

                            // The 200 OK reuses the branch and the CSeq copied from the NOTIFY,
                            // and port 5060 is fixed.
                            string sBranch = GetSIPMessageValue(sSIPMessageReceived, "branch=", "\n", 7);
                            this.iSequenceNotifyCounters++;

                            // To carries this side's sRegistrationTag, and From carries the peer
                            // tag that the 200 OK branch stored in sPhoneSystemTag. A NOTIFY that
                            // arrives before any 200 OK therefore gets whatever sPhoneSystemTag
                            // already holds.
                            sSIPMessage =
                                "SIP/2.0 200 OK\r\n" +
                                "Via: SIP/2.0/UDP " + sIPAddress + ":5060;rport=5060;branch=" + sBranch + "\r\n" +
                                "Contact: <sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ":5060>\r\n" +
                                "To: \"Extension " + sUserName + " Agent\"<sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ":5060>;tag=" + sRegistrationTag + "\r\n" +
                                "From: <sip:" + sInvitePhoneNumber + "@" + sIPAddress + ":5060>;tag=" + sPhoneSystemTag + "\r\n" +
                                "Call-ID: " + sRegistrationCallerIDTag + "@" + sIPAddress + ".\r\n" +
                                "CSeq:" + GetSIPMessageValue(sSIPMessageReceived, "CSeq:", "\n", 5) + "\r\n" +
                                "User-Agent: PrileDor SIP Stack\r\n" +
                                "Content-Length: 0\r\n\r\n";



                            sendBytes = Encoding.ASCII.GetBytes(sSIPMessage);
                            udpClient.Send(sendBytes, sendBytes.Length);

                            LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToInviteSIPMessage::With Message[" + sSIPMessage + "]", bTurnOffLogging);
                            SIPLogMessageOnly(iCurrentChannelNum, "SENT[" + sSIPMessage + "]", bTurnOffLogging);

                            // The search covers the NOTIFY's body too. A NOTIFY whose text
                            // contains "200 OK" reports EV_CALL_TRANSFERRED, and any other NOTIFY
                            // reports EV_NOTIFY.
                            if (sSIPMessageReceived.IndexOf("200 OK", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                return (EV_CALL_TRANSFERRED);
                            }
                            return (EV_NOTIFY);
                        }
                        else if (sSIPMessageReceived.IndexOf("100 Trying", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // Provisional responses send nothing back and only report progress.
                            return (EV_CALL_TRYING);
                        }
                        else if (sSIPMessageReceived.IndexOf("180 Ringing", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // The branch, To tag and CSeq of the 180 are kept in shared fields.
                            // sRingingBranch becomes the Via branch of the ACK sent when the 200
                            // OK arrives.
                            sRingingBranch = GetSIPMessageValue(sSIPMessageReceived, "branch=", "\n", 7);
                            sPhoneSystemTagRinging = GetSIPMessageValueStartingAtTOACK(sSIPMessageReceived, "tag=", "\n", 4);
                            sSessionProgressSequenceNumber = GetSIPMessageValue(sSIPMessageReceived, "CSeq:", "\n", 5);

                            return (EV_CALL_RINGING);
                        }
                        else if (sSIPMessageReceived.IndexOf("183 Session Progress", StringComparison.OrdinalIgnoreCase) >= 0)

                        {
                            // A 183 stores the same three fields and returns the same event as a
                            // 180, so the later ACK cannot tell which one came last.
                            sRingingBranch = GetSIPMessageValue(sSIPMessageReceived, "branch=", "\n", 7);
                            sPhoneSystemTagRinging = GetSIPMessageValueStartingAtTOACK(sSIPMessageReceived, "tag=", "\n", 4);
                            sSessionProgressSequenceNumber = GetSIPMessageValue(sSIPMessageReceived, "CSeq:", "\n", 5);

                            return (EV_CALL_RINGING);
                        }
                        else if (sSIPMessageReceived.IndexOf("200 OK", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // The To tag of the 200 OK becomes sPhoneSystemTag, which the ACK
                            // below and later BYE and NOTIFY replies use as the peer's tag.
                            // Contact is kept as the ACK's request target.
                            sPhoneSystemTag = GetSIPMessageValueStartingAtTOACK(sSIPMessageReceived, "tag=", "\n", 4);
                            string sPhoneSystemCSeqNumber = GetSIPMessageValue(sSIPMessageReceived, "CSeq:", "\n", 5);
                            sContactInformation = GetSIPMessageValue(sSIPMessageReceived, "Contact:", "\n", 8);

                            string sBranch = GetSIPMessageValueStartingAtVIAACK(sSIPMessageReceived, "rport=", ";", 6);

                            string sLocalSIPRouteBuild = "";

                            LogMessage(iCurrentChannelNum, 0, LF_INFO, "sPhoneSystemCSeqType: " + sPhoneSystemCSeqNumber, bTurnOffLogging);

                            // The CSeq method name decides which request this 200 answers. For
                            // example, " 3 BYE" or " 4 CANCEL" means the call is over, and no ACK
                            // is sent.
                            if (sPhoneSystemCSeqNumber.IndexOf("BYE") >= 0 || sPhoneSystemCSeqNumber.IndexOf("CANCEL") >= 0)
                            {
                                LogMessage(iCurrentChannelNum, 0, LF_INFO, "Got 200 OK to BYE or CANCEL, return EV_CALL_DISCONNECT", bTurnOffLogging);
                                return (EV_CALL_DISCONNECTED);
                            }
                            else if (sPhoneSystemCSeqNumber.IndexOf("INVITE") >= 0)
                            {
                                // The route list is stored in arrRoutesFinal, and the audio port
                                // and address from the SDP are stored in shared fields before the
                                // ACK is built.
                                arrRoutesFinal = GetMultipleSIPMessageValue(sSIPMessageReceived, "Route: <sip:", ">", 12, "Record-");


                                sDestAudioPort = GetSIPMessageValueExtLength(sSIPMessageReceived, "m=audio ", " ", 8);
                                sOnClientOKAudioIPAddress = GetSIPMessageValueStartingAtAudioIPAddress(sSIPMessageReceived, "IP4 ", "\n", 4);
                                sPhoneSystemTagRinging = GetSIPMessageValueStartingAtTOACK(sSIPMessageReceived, "tag=", "\n", 4);

                                LogMessage(iCurrentChannelNum, 0, LF_INFO, "Destination audio port on connect[" + sDestAudioPort + "]", bTurnOffLogging);

                                sFinalRouteString = "";

                                // The first loop moves from index 1 to the first empty entry. With
                                // entries "a", "b", "" it stops at 2. The second loop then steps
                                // back through 1 and 0 and appends "b" then "a", so Route lines
                                // come out in reverse order of the array.
                                int iCounter = 0;

                                //get to the end of the array
                                do
                                {
                                    iCounter++;
                                } while (string.Compare(arrRoutesFinal[iCounter], "") != 0);


                                do
                                {
                                    iCounter--;
                                    if (string.Compare(arrRoutesFinal[iCounter], "") != 0)
                                    {
                                        sFinalRouteString = sFinalRouteString + "Route: <sip:" + arrRoutesFinal[iCounter] + ">\r\n";
                                    }
                                } while (iCounter != 0);


                                
                                if (string.Compare(sFinalRouteString, "") == 0)
                                {
                                    sLocalSIPRouteBuild = "Via: SIP/2.0/UDP " + sIPAddress + ":" + iChannelPort.ToString()
                                        + ";branch=" + sRingingBranch + ";rport\r\n";
                                }
                                else
                                {
                                    sLocalSIPRouteBuild = "Via: SIP/2.0/UDP " + sIPAddress + ":" + iChannelPort.ToString()
                                        + ";branch=" + sRingingBranch + ";rport\r\n";
                                }



                                try
                                {
                                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "----------------------------------------------------------------------", bTurnOffLogging);
                                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "sPhoneSystemCSeqNumber[" + sPhoneSystemCSeqNumber.Replace("INVITE", "").Replace(" ", "") + "]", bTurnOffLogging);

                                    // The CSeq value with "INVITE" and all spaces removed is
                                    // parsed. For example, " 2 INVITE" becomes "2", so
                                    // iChannelInstanceSequenceNumber is 2.
                                    iChannelInstanceSequenceNumber = Convert.ToInt32(sPhoneSystemCSeqNumber.Replace("INVITE", "").Replace(" ", ""));

                                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "iChannelInstanceSequenceNumber=" + iChannelInstanceSequenceNumber.ToString(), bTurnOffLogging);
                                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "----------------------------------------------------------------------", bTurnOffLogging);
                                }
                                catch (Exception)
                                {
                                    // If parsing fails, the sequence number falls back to 2 and
                                    // the ACK is still sent.
                                    iChannelInstanceSequenceNumber = 2;
                                    LogMessage(iCurrentChannelNum, 0, LF_ERROR, "Could not get iGlobalChannelInstanceSequenceNumber, set to 2 for now.", bTurnOffLogging);
                                }

                                // The ACK counter is incremented, but this ACK's CSeq is taken
                                // from the 200 OK, not from the counter.
                                iSequenceAckCounters++;

                                // The request URI is the stored Contact value with "<", ">" and
                                // spaces removed, so " <sip:x@host>" becomes "sip:x@host". The
                                // CSeq reuses the INVITE number: " 2 INVITE" gives "CSeq: 2 ACK".
                                // The digest reuses sInviteNonce and sRegisterRealm, the values
                                // kept from the last 407.
                                sSIPMessage =
                                    "ACK " + sContactInformation.Replace("<", "").Replace(">", "").Replace(" ", "") + " SIP/2.0\r\n" +
                                    "From: \"" + sUserName + "\"<sip:" + sUserName + "@" + sPhoneSystemIPAddress + ">;tag=" + sRegistrationTag + "\r\n" +
                                    "To: <sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ">;tag=" + sPhoneSystemTag + "\r\n" +
                                    "Contact: <sip:" + sUserName + "@" + sContactIPAddress + ":" + iChannelPort.ToString() + ">\r\n" +
                                    "Max-Forwards: 70\r\n" +
                                    sLocalSIPRouteBuild +
                                    "Call-ID: " + sRegistrationCallerIDTag + "@" + sIPAddress + ".\r\n" +
                                    "CSeq:" + sPhoneSystemCSeqNumber.Replace("INVITE", "") + "ACK\r\n" +
                                    "Content-Length: 0\r\n" +
                                    sFinalRouteString +
                                    "Proxy-Authorization: Digest username=\"" + sUserName + "\",realm=\"" + sRegisterRealm + "\",nonce=\"" + sInviteNonce + "\",uri=\"sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + "\",response=\"" + Calculate407ResponseInvite(sInviteNonce, sPhoneSystemIPAddress, sUserName, sPassword) + "\",algorithm=MD5\r\n" +
                                    "User-Agent: PrileDor SIP Stack\r\n\r\n";



                                sendBytes = Encoding.ASCII.GetBytes(sSIPMessage);
                                udpClient.Send(sendBytes, sendBytes.Length);

                                LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToInviteSIPMessage::With Message[" + sSIPMessage + "]", bTurnOffLogging);
                                SIPLogMessageOnly(iCurrentChannelNum, "SENT[" + sSIPMessage + "]", bTurnOffLogging);

                                LogMessage(iCurrentChannelNum, 0, LF_INFO, "Got 200 OK to INVITE, return EV_CALL_CONNECTED", bTurnOffLogging);
                                // Only a 200 OK whose CSeq names INVITE reports EV_CALL_CONNECTED,
                                // after the ACK has been sent.
                                return (EV_CALL_CONNECTED);
                            }


                            // A 200 OK whose CSeq names none of BYE, CANCEL or INVITE sends
                            // nothing and reports EV_UNKOWN.
                            LogMessage(iCurrentChannelNum, 0, LF_INFO, "Got 200 OK to nothing, return EV_UNKOWN", bTurnOffLogging);

                            return (EV_UNKOWN);

                        }
                        else if (sSIPMessageReceived.IndexOf("BYE sip:", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // The 200 OK for a BYE copies the BYE's CSeq value as it was received,
                            // and it rebuilds the Via lines from the BYE's own Via entries.
                            string sBranch = GetSIPMessageValue(sSIPMessageReceived, "branch=", "\n", 7);
                            string sCSeq_CountPart = GetSIPMessageValue(sSIPMessageReceived, "CSeq:", "\n", 5);

                            int i = 0;
                            string sSendBackVIA = "";
                            bool bFoundSelfInVIA = false;
                            bool bFoundSelfInVIAAddedReceived = false;

                            arrByeVia = GetMultipleSIPMessageValueVia(sSIPMessageReceived, "SIP/2.0/UDP", "\n", 11, "Via:");

                            // Sets bFoundSelfInVIA when any Via entry contains the phone system
                            // address. Both loops check an entry and then stop at the first empty
                            // entry after it, so the array must end with an empty string.
                            do
                            {
                                if (string.Compare(arrByeVia[i], "") != 0)
                                {
                                    if (arrByeVia[i].IndexOf(sPhoneSystemIPAddress) >= 0)
                                    {
                                        bFoundSelfInVIA = true;
                                    }
                                }
                                i++;
                            } while (string.Compare(arrByeVia[i], "") != 0);

                            i = 0;

                            do
                            {
                                if (string.Compare(arrByeVia[i], "") != 0)
                                {
                                    if (bFoundSelfInVIA == true)
                                    {
                                        // When the phone system address was found, every entry
                                        // loses its last character and any rport, and
                                        // ";rport=5060" is added. For example, "
                                        // host;branch=b1;rport" plus one trailing character
                                        // becomes "Via: SIP/2.0/UDP host;branch=b1;rport=5060".
                                        sSendBackVIA = sSendBackVIA + "Via: SIP/2.0/UDP" + arrByeVia[i].Remove(arrByeVia[i].Length - 1, 1).Replace(";rport", "").Replace("rport", "") + ";rport=5060\r\n";
                                    }
                                    else
                                    {
                                        // Otherwise only the first non-empty entry is changed: its
                                        // last character is dropped and ";received=" plus the
                                        // phone system address is appended. Later entries are
                                        // copied unchanged and end with "\n".
                                        if (bFoundSelfInVIAAddedReceived == false)
                                        {
                                            bFoundSelfInVIAAddedReceived = true;
                                            sSendBackVIA = sSendBackVIA + "Via: SIP/2.0/UDP" + arrByeVia[i].Remove(arrByeVia[i].Length - 1, 1) + ";received=" + sPhoneSystemIPAddress + "\r\n";
                                        }
                                        else
                                        {
                                            sSendBackVIA = sSendBackVIA + "Via: SIP/2.0/UDP" + arrByeVia[i] + "\n";
                                        }

                                    }

                                }
                                i++;
                            } while (string.Compare(arrByeVia[i], "") != 0);

                            // To carries this side's sRegistrationTag and From carries
                            // sPhoneSystemTag. After the reply is sent, the BYE is reported as
                            // EV_CALL_DISCONNECTED.
                            string sByeOKMessage =
                                "SIP/2.0 200 OK\r\n" +
                                sSendBackVIA +
                                "To: \"" + sUserName + "\"<sip:" + sUserName + "@" + sPhoneSystemIPAddress + ":5060>;tag=" + sRegistrationTag + "\r\n" +
                                "From: <sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ":5060>;tag=" + sPhoneSystemTag + "\r\n" +
                                "Call-ID: " + sRegistrationCallerIDTag + "@" + sIPAddress + ".\r\n" +
                                "CSeq:" + sCSeq_CountPart + "\r\n" +
                                "User-Agent: PrileDor SIP Stack\r\n" +
                                "Content-Length: 0\r\n\r\n";


                            sendBytes = Encoding.ASCII.GetBytes(sByeOKMessage);
                            udpClient.Send(sendBytes, sendBytes.Length);

                            LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToInviteSIPMessage::With Message[" + sByeOKMessage + "]", bTurnOffLogging);
                            SIPLogMessageOnly(iCurrentChannelNum, "SENT[" + sByeOKMessage + "]", bTurnOffLogging);

                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("200 canceling", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // "200 canceling" sends nothing and reports
                            // EV_WAIT_FOR_FINAL_RESPONSE, so the caller keeps waiting for a final
                            // response.
                            return (EV_WAIT_FOR_FINAL_RESPONSE);
                        }
                        else if (sSIPMessageReceived.IndexOf("487 transaction terminated", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // Each 487 wording is acknowledged and reported as
                            // EV_CALL_NOT_ANSWERED rather than EV_CALL_DISCONNECTED.
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_NOT_ANSWERED);
                        }
                        else if (sSIPMessageReceived.IndexOf("487 Transaction Cancelled", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_NOT_ANSWERED);
                        }
                        else if (sSIPMessageReceived.IndexOf("487 Request Terminated", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_NOT_ANSWERED);
                        }
                        else if (sSIPMessageReceived.IndexOf("480 Temporarily Unavailable", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("503 Orig Rate Not Found", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("480 Temporarily not available", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("484 Address Incomplete", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("600 Busy Everywhere", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("406 Not Acceptable", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("410 Gone", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // "410 Gone" is grouped with the not-found responses and reports
                            // EV_NOT_FOUND after the ACK.
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_NOT_FOUND);
                        }
                        else if (sSIPMessageReceived.IndexOf("404 User Not Found", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_NOT_FOUND);
                        }
                        else if (sSIPMessageReceived.IndexOf("404 Not Found", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_NOT_FOUND);
                        }
                        else if (sSIPMessageReceived.IndexOf("486 No Answer", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // "486 No Answer", "486 Busy Here" and "486 User Busy" are all
                            // acknowledged and reported as EV_CALL_DISCONNECTED, so a busy result
                            // is not told apart from other failures by the event code.
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("403 Forbidden", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("486 Busy Here", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("486 User Busy", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("481 transaction does not exist", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // Three wordings of 481 are listed separately in this chain, and each
                            // one leads to an ACK and EV_CALL_DISCONNECTED.
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);

                        }
                        else if (sSIPMessageReceived.IndexOf("481 Call Leg/Transaction Does Not Exist", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("400 Parse Failure", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }

                        else if (sSIPMessageReceived.IndexOf("501 Not Implemented", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("606 Not Acceptable", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("503 Not Found", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("503 Service Unavailable", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("503 Carrier Service Unavailable", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);

                        }
                        else if (sSIPMessageReceived.IndexOf("503 No Circuit Available", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);

                        }
                        else if (sSIPMessageReceived.IndexOf("504 Gateway Time-out", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("100 Giving a try", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // "100 Trying" is tested earlier, so only a 100 with this other
                            // wording reaches this test. It reports the same EV_CALL_TRYING.
                            return (EV_CALL_TRYING);
                        }
                        else if (sSIPMessageReceived.IndexOf("503 No Routes to Destination", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("481 Call/Transaction Does Not Exist", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("500 Server Internal Error", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("500 Internal Server Error", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                            return (EV_CALL_DISCONNECTED);
                        }
                        else if (sSIPMessageReceived.IndexOf("482 Merged Request", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // The 482's To tag replaces sPhoneSystemTag. This changes the peer tag
                            // that later BYE and NOTIFY replies use.
                            sPhoneSystemTag = GetSIPMessageValueStartingAtTOACK(sSIPMessageReceived, "tag=", "\n", 4);


                            // The To tag and the CSeq number come from the 482. Port 5060 is used
                            // here, unlike the other ACKs, and the call event is left unchanged.
                            sSIPMessage =
                                "ACK sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ":5060 SIP/2.0\r\n" +
                                "From: '' <sip:" + sUserName + "@" + sPhoneSystemIPAddress + ">;tag=" + sRegistrationTag + "\r\n" +
                                "To: " + sInvitePhoneNumber + " <sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ">;tag=" + sPhoneSystemTag + "\r\n" +
                                "Call-ID: " + sRegistrationCallerIDTag + "@" + sIPAddress + ".\r\n" +
                                "CSeq:" + GetSIPMessageValue(sSIPMessageReceived, "CSeq:", "\n", 5).Replace("INVITE", "") + "ACK\r\nContent-Length: 0\r\n" +
                                "Via: SIP/2.0/UDP " + sIPAddress + ":5060;rport;branch=" + sRegisterBranch + "\r\n" +
                                "Max-Forwards: 70\r\n\r\n";



                            // The ACK for the 482 is sent with the branch last stored in
                            // sRegisterBranch. For example, " 5 INVITE" in the 482 gives "CSeq: 5
                            // ACK".
                            sendBytes = Encoding.ASCII.GetBytes(sSIPMessage);
                            udpClient.Send(sendBytes, sendBytes.Length);

                            LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToInviteSIPMessage::With Message[" + sSIPMessage + "]", bTurnOffLogging);
                            SIPLogMessageOnly(iCurrentChannelNum, "SENT[" + sSIPMessage + "]", bTurnOffLogging);

                            return (iCallMessageResponse);
                        }
                        else
                        {
                            // A message on this Call-ID that matches none of the listed phrases
                            // ends here and returns EV_CALL_DISCONNECTED. That includes a known
                            // code with an unlisted reason phrase, such as "486 Busy".
                            if (string.Compare(sSIPMessage, "") != 0)
                            {
                                LogMessage(iCurrentChannelNum, 0, LF_INFO, "!!!!---- UNKOWN -- RespondToInviteSIPMessage::With Message[" + sSIPMessage + "] ----!!!!", bTurnOffLogging);
                                SendACK_Message(sSIPMessageReceived, sPhoneSystemIPAddress, sUserName);
                                return (EV_CALL_DISCONNECTED);
                            }

                            LogMessage(iCurrentChannelNum, 0, LF_INFO, "!!!!---- UNKOWN -- RespondToInviteSIPMessage::With Message[" + sSIPMessage + "] ----!!!!", bTurnOffLogging);
                            LogMessage(iCurrentChannelNum, 0, LF_INFO, "EMPTY RESPONSE", bTurnOffLogging);




                            return (EV_CALL_DISCONNECTED);
                        }

                    }
                    else if (sSIPMessageReceived.IndexOf("OPTIONS sip", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // This branch is reached for a keep-alive with any Call-ID, so one inside
                        // the call is answered too and does not end it. The reply echoes the Via,
                        // From, Call-ID and CSeq of the request.
                        string sNewToTag = CreateTag("10001000");
                        // Each header value is read from just after its name to the end of its
                        // line. A new To tag is made with CreateTag for every OPTIONS request
                        // answered.
                        string sOptionsFrom = GetSIPMessageValue(sSIPMessageReceived, "From: ", "\n", 6);
                        string sOptionsVia = GetSIPMessageValue(sSIPMessageReceived, "Via: ", "\n", 5);
                        string sOptionsCallID = GetSIPMessageValue(sSIPMessageReceived, "Call-ID: ", "\n", 9);
                        string sOptionsTo = GetSIPMessageValue(sSIPMessageReceived, "To: ", "\n", 4);

                        // From is rebuilt by closing the URI before its first parameter:
                        // "sip:a@host;tag=x" becomes "<sip:a@host>;tag=x". The To value is wrapped
                        // in angle brackets and given the new tag.
                        sSIPMessage =
                            "SIP/2.0 200 OK\r\n" +
                            "Via: " + sOptionsVia + "\r\n" +
                            "Contact: <sip:" + sIPAddress + ":5060>\r\n" +
                            "To: <" + sOptionsTo + ">;tag=" + sNewToTag + "\r\n" +
                            "From: <" + sOptionsFrom.Replace(";", ">;") + "\r\n" +
                            "Call-ID: " + sOptionsCallID + "\r\n" +
                            "CSeq:" + GetSIPMessageValue(sSIPMessageReceived, "CSeq:", "\n", 5) + "\r\n" +
                            "Accept: application/sdp\r\n" +
                            "Accept-Language: en\r\n" +
                            "Allow: INVITE, ACK, CANCEL, OPTIONS, BYE, REGISTER, SUBSCRIBE, NOTIFY, REFER, INFO, MESSAGE\r\n" +
                            "Supported: replaces\r\n" +
                            "Allow-Events: presence, message-summary, dialog, call-info, line-seize\r\n" +
                            "User-Agent: PrileDor SIP Stack\r\n" +
                            "Content-Length: 0\r\n\r\n";



                        // After the reply is sent, control falls through to the final return, so
                        // answering an OPTIONS request never changes the call's event.
                        sendBytes = Encoding.ASCII.GetBytes(sSIPMessage);
                        udpClient.Send(sendBytes, sendBytes.Length);

                        LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToInviteSIPMessage::With Message[" + sSIPMessage + "]", bTurnOffLogging);
                        SIPLogMessageOnly(iCurrentChannelNum, "SENT[" + sSIPMessage + "]", bTurnOffLogging);




                    }
                    else
                    {
                        // Messages for other Call-IDs are logged with both IDs and otherwise
                        // ignored.
                        LogMessage(iCurrentChannelNum, 0, LF_INFO, "!!-- CALL ID did not match current call Local [" + sRegistrationCallerIDTag + "] Remote [" + sCallID + "]  --!!\r\n\r\n", bTurnOffLogging);
                    }


                }
                else
                {
                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "SIP message did not have a from: [" + sSIPMessageReceived + "] \r\n", bTurnOffLogging);
                }


                // Reached after OPTIONS, a Call-ID mismatch or a missing From.
                // iCallMessageResponse is returned as it stands.
                return (iCallMessageResponse);
            }
            catch (Exception e)
            {
                // Any exception inside the try block, such as a failed parse, a helper returning
                // null, or a socket error from Send, is logged and ends the call.
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in RespondToInviteSIPMessage ----[" + e.ToString() + "]\r\n\r\n", bTurnOffLogging);
                return (EV_CALL_DISCONNECTED);
            }



        }


    }
}
