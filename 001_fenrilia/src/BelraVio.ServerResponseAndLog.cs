/*
 * Handles one received SIP message per call by searching its text for a request or status marker
 * in a fixed order, building a reply as plain text and sending it with mainSocket to the host and
 * port named in the message's Via header. Each branch reads header values with the
 * GetSIPMessageValue helpers and shares class fields with other code: the Via port (sViarPort),
 * the registration flags, the inbound caller fields and the per-call records in
 * arrstrIncomingCallInformation, whose hGotDisconnectedCall handle is signalled when a call ends.
 * REGISTER raises cbhSIPClientRegInfo and then reads bSIPClientIsInDB to choose its reply, and ACK
 * raises cbhSIPIncomingCall. Every step is written to a per-channel, per-day log file through
 * LogMessage.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Runtime.InteropServices;
using System.IO;
namespace fenrilia
{
    public partial class BelraVio
    {
        /// <summary>
        /// Returns true only after answering a REGISTER or SUBSCRIBE; every other path returns
        /// false, including the branches that handle INVITE, ACK, CANCEL, 488, 200 OK, BYE and a
        /// 407 challenge. Markers are matched anywhere in the text, so the order of the checks
        /// decides the branch: a message holding both "REGISTER sip:" and "200 OK" is treated as a
        /// REGISTER.
        /// </summary>
        private bool RespondToRegisterClientSIPMessage(string sClientIPAddressVal, string sUserName, string sPassword, string sSIPMessageReceived, UdpClient udpClient, string sCallerIDLabel)
        {
            string sProcessMessageToSend = "";
            byte[] byteSIPMessageToSend;
            // Progress marker included in the exception log: 0 means the failure came before any
            // send, 6 means it came while building the endpoint or sending, and 7 means it came
            // after the send.
            int iLFLineNumber = 0;
            try
            {
                // A null message also passes this test, and the Substring call then throws into
                // the catch block, which logs it and returns false.
                if (String.Compare(sSIPMessageReceived, "") != 0)
                {
                    // Keeps the first line, such as "REGISTER sip:... SIP/2.0", in a shared field.
                    // If the text has no line feed, IndexOf gives -1, Substring throws, and the
                    // method returns false from the catch block.
                    sExtendedTermInfo = sSIPMessageReceived.Substring(0, sSIPMessageReceived.IndexOf("\n"));
                }
                if (sSIPMessageReceived.IndexOf("REGISTER sip:", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // Reads the caller's tag, which is echoed back as the From tag in every reply
                    // in this branch.
                    string sMyToInfo = GetSIPMessageValueStartingAtTOACK(sSIPMessageReceived, "tag=", "\n", 4);

                    string sCallId = GetSIPMessageValue(sSIPMessageReceived, "Call-ID:", "\n", 8);
                    string sViaInfo = GetSIPMessageValue(sSIPMessageReceived, "Via:", "\n", 4);
                    string sContactInfo = GetSIPMessageValue(sSIPMessageReceived, "Contact:", "\n", 8);
                    string sViaSendTo = GetSIPMessageValueStartingAtVIAACK(sSIPMessageReceived, "SIP/2.0/UDP ", ";", 12);
                    if (sViaSendTo.IndexOf(":") == -1) sViaSendTo += ":5060"; //A Via without a port means the default port

                    // Splits "host:port" at the first colon, for example "host:5070" gives "host"
                    // and "5070" (start 5, length 9 - 5 = 4). The port goes into the shared field
                    // sViarPort, so later code reading that field sees the port of the last
                    // message handled.
                    string sFromHost = sViaSendTo.Substring(0, sViaSendTo.IndexOf(":"));
                    sViarPort = sViaSendTo.Substring(sViaSendTo.IndexOf(":") + 1, sViaSendTo.Length - (sViaSendTo.IndexOf(":") + 1));

                    // The new To tag is made from the client's port string.
                    string sToTag = CreateTag(sViarPort);
                    // Takes the user part between "sip:" and the first "@" of the Contact value,
                    // so "<sip:1001@host>" yields "1001". A Contact with no "@" gives a negative
                    // length, and the catch block then returns false.
                    string sRegisterUser = sContactInfo.Substring(sContactInfo.IndexOf("sip:") + 4, sContactInfo.IndexOf("@") - (sContactInfo.IndexOf("sip:") + 4));

                    // The rinstance value runs up to ">", and it is put back into the request URI
                    // and To header of the NOTIFY below.
                    string sRegistrationRInstance = GetSIPMessageValue(sSIPMessageReceived, "rinstance=", ">", 10);

                    // Any "expires=0" in the message marks an unregister, and the match is
                    // case-sensitive. Every other REGISTER counts as a registration.
                    if (sSIPMessageReceived.IndexOf("expires=0") == -1)
                    {
                        bRegisterOrUnregister = true;
                    }
                    else
                    {
                        bRegisterOrUnregister = false;
                    }

                    // Copying the delegate to a local first means the null check and the call see
                    // the same handler, even if another thread unsubscribes between them.
                    EventHandler ehClientRegInfo = cbhSIPClientRegInfo;
                    if (ehClientRegInfo != null)
                    {
                        // The handler reads the client identity from this field, in the form
                        // user@host, because it is called with null event args.
                        sClientExtAndIPAddress = sRegisterUser + "@" + sFromHost;
                        ehClientRegInfo(this, null);
                    }

                    // Read right after the callback returns. A client that is not known gets the
                    // 404 below, whether it was registering or unregistering.
                    if (bSIPClientIsInDB == true)
                    {
                        if (bRegisterOrUnregister == true)
                        {
                            // Registration accepted: 200 OK with a 600-second expiry on the
                            // Contact. The To and From headers use this server's sIPAddress and
                            // port 5060, and the fixed CSeq "2 REGISTER" does not depend on the
                            // request's CSeq.
                            sProcessMessageToSend = "SIP/2.0 200 OK\r\nVia:" + sViaInfo + "=" + sViarPort + "\r\nContact:" + sContactInfo + ";expires=600\r\nTo: \"" + sRegisterUser + "\"<sip:" + sRegisterUser + "@" + sIPAddress + ":5060>;tag=" + sToTag + "\r\nFrom: \"" + sRegisterUser + "\"<sip:" + sRegisterUser + "@" + sIPAddress + ":5060>;tag=" + sMyToInfo + "\r\nCall-ID:" + sCallId + "\r\nCSeq: 2 REGISTER\r\nUser-Agent: PrileDor SIP Stack\r\nContent-Length: 0\r\n\r\n";
                            byteSIPMessageToSend = Encoding.ASCII.GetBytes(sProcessMessageToSend);
                            // Marks the send that follows. An address or port that cannot be
                            // parsed throws here and is logged with marker 6.
                            iLFLineNumber = 6;
                            mainSocket.SendTo(byteSIPMessageToSend, byteSIPMessageToSend.Length, SocketFlags.None, new IPEndPoint(IPAddress.Parse(sFromHost), Convert.ToInt32(sViarPort)));
                            iLFLineNumber = 7;
                            LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToRegisterSIPMessage[a]::With Message[" + sProcessMessageToSend + "]", bTurnOffLogging);
                            // Blocks this thread for half a second between the 200 OK and the
                            // NOTIFY, so the two datagrams go out at least 500 ms apart.
                            Thread.Sleep(500);
                            // After a registration, a message-summary NOTIFY with a fixed body is
                            // sent to the client's own address and port. It reports no waiting
                            // messages.
                            sProcessMessageToSend = "NOTIFY sip:" + sRegisterUser + "@" + sFromHost + ":" + sViarPort + ";rinstance=" + sRegistrationRInstance + " SIP/2.0\r\nVia:" + sViaInfo + "\r\nMax-Forwards: 70\r\nContact:<sip:" + sRegisterUser + "@" + sIPAddress + ":5060>\r\nTo: \"" + sRegisterUser + "\"<sip:" + sRegisterUser + "@" + sFromHost + ":" + sViarPort + ">;rinstance=" + sRegistrationRInstance + "\r\nFrom: \"" + sRegisterUser + "\"<sip:" + sRegisterUser + "@" + sIPAddress + ":5060>;tag=" + sMyToInfo + "\r\nCall-ID:" + sCallId + "\r\nCSeq: 1 NOTIFY\r\nAllow: INVITE, ACK, CANCEL, OPTIONS, BYE, REGISTER, SUBSCRIBE, NOTIFY, REFER, INFO, MESSAGE\r\nContent-Type: application/simple-message-summary\r\nSupported: replaces\r\nUser-Agent: PrileDor SIP Stack\r\nEvent: message-summary\r\nContent-Length: 42\r\n\r\nMessages-Waiting: no\r\nvoice-message: 0/1\r\n\r\n";
                            byteSIPMessageToSend = Encoding.ASCII.GetBytes(sProcessMessageToSend);
                            iLFLineNumber = 6;
                            mainSocket.SendTo(byteSIPMessageToSend, byteSIPMessageToSend.Length, SocketFlags.None, new IPEndPoint(IPAddress.Parse(sFromHost), Convert.ToInt32(sViarPort)));
                            iLFLineNumber = 7;
                            LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToRegisterSIPMessage[b]::With Message[" + sProcessMessageToSend + "]", bTurnOffLogging);
                        }
                        else
                        {
                            // Unregister accepted: the same 200 OK without the expiry, and no
                            // NOTIFY follows.
                            sProcessMessageToSend = "SIP/2.0 200 OK\r\nVia:" + sViaInfo + "=" + sViarPort + "\r\nContact:" + sContactInfo + "\r\nTo: \"" + sRegisterUser + "\"<sip:" + sRegisterUser + "@" + sIPAddress + ":5060>;tag=" + sToTag + "\r\nFrom: \"" + sRegisterUser + "\"<sip:" + sRegisterUser + "@" + sIPAddress + ":5060>;tag=" + sMyToInfo + "\r\nCall-ID:" + sCallId + "\r\nCSeq: 2 REGISTER\r\nUser-Agent: PrileDor SIP Stack\r\nContent-Length: 0\r\n\r\n";
                            byteSIPMessageToSend = Encoding.ASCII.GetBytes(sProcessMessageToSend);
                            iLFLineNumber = 6;
                            mainSocket.SendTo(byteSIPMessageToSend, byteSIPMessageToSend.Length, SocketFlags.None, new IPEndPoint(IPAddress.Parse(sFromHost), Convert.ToInt32(sViarPort)));
                            iLFLineNumber = 7;
                            LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToRegisterSIPMessage[c]::With Message[" + sProcessMessageToSend + "]", bTurnOffLogging);
                        }
                    }
                    else
                    {
                        // Client not known: 404 with the same Via, To, From and Call-ID layout as
                        // the 200 replies.
                        sProcessMessageToSend = "SIP/2.0 404 User unknown.\r\nVia:" + sViaInfo + "=" + sViarPort + "\r\nTo: \"" + sRegisterUser + "\"<sip:" + sRegisterUser + "@" + sIPAddress + ":5060>;tag=" + sToTag + "\r\nFrom: \"" + sRegisterUser + "\"<sip:" + sRegisterUser + "@" + sIPAddress + ":5060>;tag=" + sMyToInfo + "\r\nCall-ID:" + sCallId + "\r\nCSeq: 2 REGISTER\r\nUser-Agent: PrileDor SIP Stack\r\nContent-Length: 0\r\n\r\n";
                        byteSIPMessageToSend = Encoding.ASCII.GetBytes(sProcessMessageToSend);
                        iLFLineNumber = 6;
                        mainSocket.SendTo(byteSIPMessageToSend, byteSIPMessageToSend.Length, SocketFlags.None, new IPEndPoint(IPAddress.Parse(sFromHost), Convert.ToInt32(sViarPort)));
                        iLFLineNumber = 7;
                        LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToRegisterSIPMessage[d]::With Message[" + sProcessMessageToSend + "]", bTurnOffLogging);
                    }
                    return true;
                }
                else if (sSIPMessageReceived.IndexOf("INVITE sip:", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // INVITE handling runs on a new thread that receives the whole message text.
                    // This method does not wait for it and goes on to the final log line,
                    // returning false.
                    Thread ProcessInviteMessageReceived = new Thread(new ParameterizedThreadStart(ProcessINVITEThread));
                    ProcessInviteMessageReceived.Start(sSIPMessageReceived);
                }
                else if (sSIPMessageReceived.IndexOf("ACK sip:", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    string sCallId = GetSIPMessageValue(sSIPMessageReceived, "Call-ID:", "\n", 8);
                    // Finds the stored call record by Call-ID and copies its From and To values
                    // into the inbound fields before the event fires, so the handler can read
                    // them. The handler gets the Call-ID as its sender argument.
                    int iGetIndexOfUniqSIPCallInfo = SetGetDeleteUniqueSIPIncomingCallInformation(sCallId, GET_UNIQUE_SIP_CALLERID_INFO, null, null, null, null, null, null, null, null, null, null, null, null);
                    sInboundCallerID = arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sMyFromInfo;
                    sInboundToNumber = arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sMyToInfo;
                    if (cbhSIPIncomingCall != null)
                    {
                        cbhSIPIncomingCall(this, sCallId);
                    }
                }
                else if (sSIPMessageReceived.IndexOf("CANCEL sip:", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    string sViaSendTo = GetSIPMessageValueStartingAtVIAACK(sSIPMessageReceived, "SIP/2.0/UDP ", ";", 12);
                    if (sViaSendTo.IndexOf(":") == -1) sViaSendTo += ":5060"; //A Via without a port means the default port
                    string sFromHost = sViaSendTo.Substring(0, sViaSendTo.IndexOf(":"));
                    // Unlike REGISTER, the CANCEL branch leaves the shared registration fields
                    // alone, but it still overwrites sViarPort.
                    string sCallId = GetSIPMessageValue(sSIPMessageReceived, "Call-ID:", "\n", 8);
                    sViarPort = sViaSendTo.Substring(sViaSendTo.IndexOf(":") + 1, sViaSendTo.Length - (sViaSendTo.IndexOf(":") + 1));
                    //The replies carry the CANCEL's own Via, From, To, Call-ID and CSeq number, so the caller can match them
                    string sCancelHeaders = "Via:" + GetSIPMessageValue(sSIPMessageReceived, "Via:", "\n", 4) + "\r\nFrom:" + GetSIPMessageValue(sSIPMessageReceived, "From:", "\n", 5) + "\r\nTo:" + GetSIPMessageValue(sSIPMessageReceived, "To:", "\n", 3) + "\r\nCall-ID:" + sCallId + "\r\n";
                    string sCSeq = GetSIPMessageValue(sSIPMessageReceived, "CSeq:", "\n", 5);
                    // The first reply answers the CANCEL itself and copies its CSeq value back
                    // unchanged.
                    sProcessMessageToSend = "SIP/2.0 200 OK\r\n" + sCancelHeaders + "CSeq:" + sCSeq + "\r\nContent-Length: 0\r\n\r\n";
                    byteSIPMessageToSend = Encoding.ASCII.GetBytes(sProcessMessageToSend);
                    mainSocket.SendTo(byteSIPMessageToSend, byteSIPMessageToSend.Length, SocketFlags.None, new IPEndPoint(IPAddress.Parse(sFromHost), Convert.ToInt32(sViarPort)));

                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToInviteSIPMessage::With Message[" + sProcessMessageToSend + "]", bTurnOffLogging);
                    SIPLogMessageOnly(iCurrentChannelNum, "SENT[" + sProcessMessageToSend + "]", bTurnOffLogging);

                    // Waits one second, then ends the cancelled INVITE transaction with 487. The
                    // CSeq method is rewritten, so " 1 CANCEL" becomes " 1 INVITE".
                    Thread.Sleep(1000);
                    sProcessMessageToSend = "SIP/2.0 487 transaction terminated\r\n" + sCancelHeaders + "CSeq:" + sCSeq.Replace("CANCEL", "INVITE") + "\r\nContent-Length: 0\r\n\r\n";
                    byteSIPMessageToSend = Encoding.ASCII.GetBytes(sProcessMessageToSend);
                    mainSocket.SendTo(byteSIPMessageToSend, byteSIPMessageToSend.Length, SocketFlags.None, new IPEndPoint(IPAddress.Parse(sFromHost), Convert.ToInt32(sViarPort)));

                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToInviteSIPMessage::With Message[" + sProcessMessageToSend + "]", bTurnOffLogging);
                    SIPLogMessageOnly(iCurrentChannelNum, "SENT[" + sProcessMessageToSend + "]", bTurnOffLogging);
                }
                else if (sSIPMessageReceived.IndexOf("SIP/2.0 488", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // This branch adds no default port. A Via address without a colon makes the
                    // Substring below throw, and the catch block logs it.
                    string sViaSendTo = GetSIPMessageValueStartingAtVIAACK(sSIPMessageReceived, "SIP/2.0/UDP ", ";", 12);
                    string sFromHost = sViaSendTo.Substring(0, sViaSendTo.IndexOf(":"));
                    string sCallId = GetSIPMessageValue(sSIPMessageReceived, "Call-ID:", "\n", 8);

                    sViarPort = sViaSendTo.Substring(sViaSendTo.IndexOf(":") + 1, sViaSendTo.Length - (sViaSendTo.IndexOf(":") + 1));
                    // The numbered step logs show how far the branch got before a failure, because
                    // the exception log has no marker from this branch.
                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "Respond to 488 step 1", bTurnOffLogging);
                    // Answers a 488 with an ACK built from this side's address, iChannelPort and
                    // the stored registration branch and tag. Its From and To come from the
                    // sUserName parameter and sInvitePhoneNumber, and a "." is added after the
                    // Call-ID.
                    sProcessMessageToSend = "ACK sip:5550100123@192.168.2.24 SIP/2.0\r\nVia: SIP/2.0/UDP " + sIPAddress + ":" + iChannelPort.ToString() + ";branch=" + sRegisterBranch + ";rport\r\nFrom: \"" + sUserName + "\" <sip:" + sUserName + "@192.168.2.24>;tag=" + sRegistrationTag + "\r\nTo: \"" + sInvitePhoneNumber + "\" <sip:" + sInvitePhoneNumber + "@192.168.2.24>;tag=abcabctest\r\nCall-ID:" + sCallId + ".\r\nCSeq:1 ACK\r\nContent-Length: 0\r\n\r\n";
                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "Respond to 488 step 2", bTurnOffLogging);
                    byteSIPMessageToSend = Encoding.ASCII.GetBytes(sProcessMessageToSend);
                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "Respond to 488 step 3", bTurnOffLogging);
                    mainSocket.SendTo(byteSIPMessageToSend, byteSIPMessageToSend.Length, SocketFlags.None, new IPEndPoint(IPAddress.Parse(sFromHost), Convert.ToInt32(sViarPort)));
                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "Respond to 488 step 4", bTurnOffLogging);
                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToInviteSIPMessage::With Message[" + sProcessMessageToSend + "]", bTurnOffLogging);
                    SIPLogMessageOnly(iCurrentChannelNum, "SENT[" + sProcessMessageToSend + "]", bTurnOffLogging);
                }
                else if (sSIPMessageReceived.IndexOf("200 OK", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // A "200 OK" found anywhere in the text lands here, unless an earlier marker
                    // matched first. The CSeq value tells which request it answers.
                    string sCallId = GetSIPMessageValue(sSIPMessageReceived, "Call-ID:", "\n", 8);
                    string sCSeq = GetSIPMessageValue(sSIPMessageReceived, "CSeq:", "\n", 5);
                    int iGetIndexOfUniqSIPCallInfo = SetGetDeleteUniqueSIPIncomingCallInformation(sCallId, GET_UNIQUE_SIP_CALLERID_INFO, null, null, null, null, null, null, null, null, null, null, null, null);
                    // Records where the final 200 OK came from in the call record, keyed by
                    // Call-ID.
                    arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sMyTerminationInfo = "200 OK - From:" + sClientIPAddressVal;
                    // Only a 200 answering a BYE ends the call. Setting the handle releases any
                    // thread waiting on hGotDisconnectedCall for this call.
                    if (sCSeq.IndexOf("BYE") != -1)
                    {
                        arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].hGotDisconnectedCall.Set();
                    }
                }
                else if (sSIPMessageReceived.IndexOf("BYE sip:", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // Replies 200 OK to an incoming BYE, using the host and port from its Via and
                    // the stored record for this Call-ID.
                    string sCallId = GetSIPMessageValue(sSIPMessageReceived, "Call-ID:", "\n", 8);
                    string sViaInfo = GetSIPMessageValue(sSIPMessageReceived, "Via:", "\n", 4);
                    string sViaSendTo = GetSIPMessageValueStartingAtVIAACK(sSIPMessageReceived, "SIP/2.0/UDP ", ";", 12);
                    if (sViaSendTo.IndexOf(":") == -1) sViaSendTo += ":5060"; //A Via without a port means the default port
                    string sFromHost = sViaSendTo.Substring(0, sViaSendTo.IndexOf(":"));
                    sViarPort = sViaSendTo.Substring(sViaSendTo.IndexOf(":") + 1, sViaSendTo.Length - (sViaSendTo.IndexOf(":") + 1));
                    int iGetIndexOfUniqSIPCallInfo = SetGetDeleteUniqueSIPIncomingCallInformation(sCallId, GET_UNIQUE_SIP_CALLERID_INFO, null, null, null, null, null, null, null, null, null, null, null, null);

                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "iGetIndexOfUniqSIPCallInfo[" + iGetIndexOfUniqSIPCallInfo + "]", bTurnOffLogging);

                    // The stored To and From strings are inserted as whole header lines. The
                    // Contact is the stored contact without ">" plus ":5060>". The CSeq is the
                    // stored number plus one, so "3" gives "4 BYE", and a stored value that is not
                    // a number throws into the catch block.
                    sProcessMessageToSend = "SIP/2.0 200 OK\r\nVia:" + sViaInfo + "=" + sViarPort + "\r\nContact: <sip:" + arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sMyContactInfo.Replace(">", "") + ":5060>\r\n" + arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sMyToInfo + "\r\n" + arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sMyFromInfo + "\r\nCall-ID:" + sCallId + "\r\nCSeq: " + Convert.ToString(Convert.ToInt32(arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sMyCSeqNo) + 1) + " BYE\r\nUser-Agent: PrileDor SIP Stack\r\nContent-Length: 0\r\n\r\n";
                    byteSIPMessageToSend = Encoding.ASCII.GetBytes(sProcessMessageToSend);
                    mainSocket.SendTo(byteSIPMessageToSend, byteSIPMessageToSend.Length, SocketFlags.None, new IPEndPoint(IPAddress.Parse(sFromHost), Convert.ToInt32(sViarPort)));
                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToInviteSIPMessage::With Message[" + sProcessMessageToSend + "]", bTurnOffLogging);
                    // The log channel here is the reply port minus 52100, not iCurrentChannelNum.
                    // A port of 52103 gives 3.
                    SIPLogMessageOnly(Convert.ToInt32(sViarPort) - 52100, sProcessMessageToSend, bTurnOffLogging);
                    sInboundCallerID = arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sMyFromInfo;
                    // The termination text keeps the BYE request line, so it can be told apart
                    // from the "200 OK - From:" text set when this side ended the call.
                    arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].sMyTerminationInfo = "BYE sip:" + GetSIPMessageValue(sSIPMessageReceived, "BYE sip:", "\n", 8);
                    bool bRepeatedBye = arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].hGotDisconnectedCall.WaitOne(0); //A retransmitted BYE finds the call ended already
                    arrstrIncomingCallInformation[iGetIndexOfUniqSIPCallInfo].hGotDisconnectedCall.Set();
                    // The shared counters drop only for the first BYE of a call, so a
                    // retransmitted BYE does not count twice. Interlocked makes each decrement
                    // atomic against other threads using the same counters.
                    if (!bRepeatedBye)
                    {
                        Interlocked.Decrement(ref iGlobalCounterInbound);
                        Interlocked.Decrement(ref iGlobalInboundAudioPort);
                    }
                }
                else if (sSIPMessageReceived.IndexOf("SUBSCRIBE sip:", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // SUBSCRIBE gets the same kind of 200 OK as a registration, with a 300-second
                    // Expires. It raises no callback and does no client lookup.
                    string sMyToInfo = GetSIPMessageValueStartingAtTOACK(sSIPMessageReceived, "tag=", "\n", 4);
                    string sCallId = GetSIPMessageValue(sSIPMessageReceived, "Call-ID:", "\n", 8);
                    string sViaInfo = GetSIPMessageValue(sSIPMessageReceived, "Via:", "\n", 4);
                    string sContactInfo = GetSIPMessageValue(sSIPMessageReceived, "Contact:", "\n", 8);
                    string sViaSendTo = GetSIPMessageValueStartingAtVIAACK(sSIPMessageReceived, "SIP/2.0/UDP ", ";", 12);
                    if (sViaSendTo.IndexOf(":") == -1) sViaSendTo += ":5060"; //A Via without a port means the default port
                    string sFromHost = sViaSendTo.Substring(0, sViaSendTo.IndexOf(":"));
                    // Keeps the port in a local instead of the shared sViarPort, so answering a
                    // SUBSCRIBE leaves that field unchanged.
                    string sViaPortIn = sViaSendTo.Substring(sViaSendTo.IndexOf(":") + 1, sViaSendTo.Length - (sViaSendTo.IndexOf(":") + 1));
                    string sToTag = CreateTag(sViaPortIn);
                    string sRegisterUser = sContactInfo.Substring(sContactInfo.IndexOf("sip:") + 4, sContactInfo.IndexOf("@") - (sContactInfo.IndexOf("sip:") + 4));
                    sProcessMessageToSend = "SIP/2.0 200 OK\r\nVia:" + sViaInfo + "=" + sViaPortIn + "\r\nContact:" + sContactInfo + "\r\nTo: \"" + sRegisterUser + "\"<sip:" + sRegisterUser + "@" + sIPAddress + ":5060>;tag=" + sToTag + "\r\nFrom: \"" + sRegisterUser + "\"<sip:" + sRegisterUser + "@" + sIPAddress + ":5060>;tag=" + sMyToInfo + "\r\nCall-ID:" + sCallId + "\r\nCSeq: 2 SUBSCRIBE\r\nExpires: 300\r\nUser-Agent: PrileDor SIP Stack\r\nContent-Length: 0\r\n\r\n";
                    byteSIPMessageToSend = Encoding.ASCII.GetBytes(sProcessMessageToSend);
                    iLFLineNumber = 6;
                    mainSocket.SendTo(byteSIPMessageToSend, byteSIPMessageToSend.Length, SocketFlags.None, new IPEndPoint(IPAddress.Parse(sFromHost), Convert.ToInt32(sViaPortIn)));
                    iLFLineNumber = 7;
                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToRegisterSIPMessage[e]::With Message[" + sProcessMessageToSend + "]", bTurnOffLogging);
                    return true;
                }
                else if (sSIPMessageReceived.IndexOf("407 Proxy Authentication Required", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // iTryRegister is raised on each answered challenge and is not reset here, so
                    // after five challenges any further 407 is ignored and the method returns
                    // false.
                    if (iTryRegister < 5)
                    {
                        // Reads the nonce up to the next comma. If that lookup gives null, it
                        // reads to the end of the line instead, for a challenge where the nonce is
                        // the last parameter.
                        string sChallengeNonce = GetSIPMessageValue(sSIPMessageReceived, "Digest nonce=", ",", 14);
                        if (sChallengeNonce == null)
                        {
                            sChallengeNonce = GetSIPMessageValue(sSIPMessageReceived, "Digest nonce=", "\n", 14);
                        }

                        // The realm uses the same comma-then-line-end fallback, and its quotes are
                        // removed because it is re-quoted in the header below. It is kept in a
                        // field, not a local.
                        sRegisterRealm = GetSIPMessageValue(sSIPMessageReceived, "realm=", ",", 6)?.Replace("\"", "");
                        if (sRegisterRealm == null)
                        {
                            sRegisterRealm = GetSIPMessageValue(sSIPMessageReceived, "realm=", "\n", 6).Replace("\"", "");
                        }
                        // The new REGISTER reuses the branch value from the challenge's Via.
                        string sNewBranch = GetSIPMessageValue(sSIPMessageReceived, "branch=", ";", 7);

                        string sViaSendTo = GetSIPMessageValueStartingAtVIAACK(sSIPMessageReceived, "SIP/2.0/UDP ", ";", 12);
                        string sFromHost = sViaSendTo.Substring(0, sViaSendTo.IndexOf(":"));
                        string sRetViaPort = sViaSendTo.Substring(sViaSendTo.IndexOf(":") + 1, sViaSendTo.Length - (sViaSendTo.IndexOf(":") + 1));
                        // The count goes up before the resend, so a throw later in the branch
                        // still uses up an attempt.
                        iTryRegister += 1;
                        // Resends the REGISTER to the host and port from the challenge's Via, with
                        // a Proxy-Authorization digest that Calculate407ResponseRegister computes
                        // from the nonce, server address, user and password. The request URI is
                        // sip:sIPAddress:5060, the same URI placed in the digest.
                        sProcessMessageToSend = "REGISTER sip:" + sIPAddress + ":5060 SIP/2.0\r\nVia: SIP/2.0/UDP " + sIPAddress + ":" + iChannelPort.ToString() + ";branch=" + sNewBranch + ";rport\r\nMax-Forwards: 70\r\nContact: <sip:" + sUserName + "@" + sIPAddress + ":" + iChannelPort.ToString() + ";rinstance=" + sRegistrationInstanceTag + ">\r\nTo: \"" + sCallerIDLabel + "\"<sip:" + sUserName + "@" + sIPAddress + ":5060>\r\nFrom: \"" + sCallerIDLabel + "\"<sip:" + sUserName + "@" + sIPAddress + ":5060>;tag=" + sRegistrationTag + "\r\nCall-ID: " + sRegistrationCallerIDTag + ".\r\nCSeq: 2 REGISTER\r\nExpires: 1800\r\nProxy-Authorization: Digest username=\"" + sUserName + "\",realm=\"" + sRegisterRealm + "\",nonce=\"" + sChallengeNonce + "\",uri=\"sip:" + sIPAddress + ":5060\",response=\"" + Calculate407ResponseRegister(sChallengeNonce, sIPAddress, sUserName, sPassword) + "\",algorithm=MD5\r\nUser-Agent: PrileDor SIPStack\r\nContent-Length: 0\r\n\r\n";

                        byteSIPMessageToSend = Encoding.ASCII.GetBytes(sProcessMessageToSend);
                        mainSocket.SendTo(byteSIPMessageToSend, byteSIPMessageToSend.Length, SocketFlags.None, new IPEndPoint(IPAddress.Parse(sFromHost), Convert.ToInt32(sRetViaPort)));
                        LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToRegisterSIPMessage[f]::With Message[" + sProcessMessageToSend + "]", bTurnOffLogging);
                        // Returns false even after the authenticated REGISTER is sent, so the
                        // caller cannot tell a resent request from an ignored challenge.
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                // Reached by unmatched messages and also after every INVITE, ACK, CANCEL, 488, 200
                // OK and BYE branch, so those are logged here as unrecognised too.
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "RespondToRegisterSIPMessage::Got unrecognised message[" + sSIPMessageReceived + "]", bTurnOffLogging);
                return false;
            }
            catch (Exception e)
            {
                // Every exception in the method ends here and is logged with the progress marker.
                // Nothing is rethrown.
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in RespondToRegisterClientSIPMessage ----[" + iLFLineNumber.ToString() + "][" + e.ToString() + "]", bTurnOffLogging);
                return false;
            }
        }
        /// <summary>
        /// Appends one timestamped line to a log file named by channel and the current month, day
        /// and year, so each channel gets a new file each day. The iLineNumber value is only
        /// printed in the line, in parentheses.
        /// </summary>
        public void LogMessage(int iChannel, int iLineNumber, int iMessageType, string sMessage, bool bDoNotLog)
        {
            try
            {
                // When bDoNotLog is true, the method returns before touching the disk.
                if (bDoNotLog == true) { return; }
                string sData = sMessage + "\r\n";
                byte[] array;
                string sDirData;
                // The log folder sits under the user's roaming application data folder and is
                // created on first use.
                string sAppDataDir = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\PrileDor";
                if (!Directory.Exists(sAppDataDir + "\\SIPLogs"))
                {
                    Directory.CreateDirectory(sAppDataDir + "\\SIPLogs");
                }
                // Opened in append mode with read sharing, so other programs can read the log
                // while it is being written. A second writer opening the same file at the same
                // moment gets an IOException, which the empty catch swallows, and that line is not
                // written.
                FileStream f = new FileStream(sAppDataDir + "\\SIPLogs\\LogFile[" + iChannel.ToString() + "][" + DateTime.Now.Month.ToString() + "_" + DateTime.Now.Day + "_" + DateTime.Now.Year + "].log", FileMode.Append, FileAccess.Write, FileShare.Read);
                // A message type other than these four constants still opens and closes the file
                // but writes nothing.
                if (iMessageType == LF_INFO)
                {
                    sDirData = "INFO[" + iChannel + "](" + iLineNumber + ")-" + DateTime.Now.ToString() + "[" + DateTime.Now.Millisecond.ToString() + "ms] : " + sData;
                    array = System.Text.Encoding.ASCII.GetBytes(sDirData);
                    // Writing sDirData.Length bytes matches the array, because ASCII encoding
                    // gives one byte per character. Characters outside ASCII are written as '?'.
                    f.Write(array, 0, sDirData.Length);
                }
                else if (iMessageType == LF_ERROR)
                {
                    sDirData = "ERROR[" + iChannel + "](" + iLineNumber + ")-" + DateTime.Now.ToString() + "[" + DateTime.Now.Millisecond.ToString() + "ms] : " + sData;
                    array = System.Text.Encoding.ASCII.GetBytes(sDirData);
                    f.Write(array, 0, sDirData.Length);
                }
                else if (iMessageType == LF_WARNING)
                {
                    sDirData = "WARNING[" + iChannel + "](" + iLineNumber + ")-" + DateTime.Now.ToString() + "[" + DateTime.Now.Millisecond.ToString() + "ms] : " + sData;
                    array = System.Text.Encoding.ASCII.GetBytes(sDirData);
                    f.Write(array, 0, sDirData.Length);
                }
                else if (iMessageType == LF_DEBUG)
                {
                    sDirData = "DEBUG[" + iChannel + "](" + iLineNumber + ")-" + DateTime.Now.ToString() + "[" + DateTime.Now.Millisecond.ToString() + "ms] : " + sData;
                    array = System.Text.Encoding.ASCII.GetBytes(sDirData);
                    f.Write(array, 0, sDirData.Length);
                }
                // Closing after each line flushes it to disk, so the file holds every line written
                // up to a crash.
                f.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
