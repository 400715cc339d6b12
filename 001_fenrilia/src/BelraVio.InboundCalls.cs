/*
 * Tracks incoming SIP calls in a table of 1000 slots keyed by Call-ID, and answers each INVITE.
 * ProcessINVITEThread parses the raw INVITE text, claims a slot through
 * SetGetDeleteUniqueSIPIncomingCallInformation with SET, then sends 100 Trying, 180 Ringing and
 * 200 OK with an SDP body to the Via address over mainSocket. A slot is free while its Call-ID
 * string is empty, and DELETE empties it again for reuse.
 * InitArrStrUniqueSIPIncomingCallInformation must run first, because SET looks for "" and DELETE
 * resets the per-slot event that init creates. Audio ports and SDP session numbers come from
 * shared counters bumped with Interlocked.
 */
using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Text;


namespace fenrilia
{
    public partial class BelraVio
    {
        /// <summary>
        /// Puts every one of the 1000 slots into the free state. String.Compare(null, "") is
        /// nonzero, so a slot left null would never be claimed by SET.
        /// </summary>
        private void InitArrStrUniqueSIPIncomingCallInformation()
        {
            try
            {
                for (int i = 0; i < 1000; i++)
                {
                    arrstrIncomingCallInformation[i].sMyToInfo = "";
                    arrstrIncomingCallInformation[i].sMyFromInfo = "";
                    arrstrIncomingCallInformation[i].sMyContactInfo = "";
                    arrstrIncomingCallInformation[i].sMyCSeqNo = "";
                    arrstrIncomingCallInformation[i].sUniqueSIPCallerIDString = "";
                    // Each slot gets one unsignalled event here. It is reused across calls: DELETE
                    // resets it and never replaces it.
                    arrstrIncomingCallInformation[i].hGotDisconnectedCall = new ManualResetEvent(false);
                    arrstrIncomingCallInformation[i].sSDPInfoFromInviteCIPAddressEquals = "";
                    arrstrIncomingCallInformation[i].sInboundCallFromCallerIDNumberOnly = "";
                    arrstrIncomingCallInformation[i].sSDPInfoFromInviteMAudioEquals = "";
                    arrstrIncomingCallInformation[i].sNegotiatedInboundAudioPort = "";
                    arrstrIncomingCallInformation[i].sClientsSIPPort = "";
                    arrstrIncomingCallInformation[i].sRegVia = "";
                    arrstrIncomingCallInformation[i].sCallerIDTag = "";
                    arrstrIncomingCallInformation[i].sRegContact = "";
                    
                }
            }
            catch (System.Exception excep)
            {
                // If an exception stops the loop, slots after the failing index stay
                // uninitialized.
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in BelraVio ----[" + excep.ToString() + "]", bTurnOffLogging);
            }
        }

        /// <summary>
        /// One entry point for three operations chosen by iGetOrSet. GET and DELETE find a slot by
        /// Call-ID; SET fills the first empty slot from the string arguments. The result is the
        /// slot index, or -1. The field arguments are used only by SET.
        /// </summary>
        public int SetGetDeleteUniqueSIPIncomingCallInformation(string sUniqueIncomingSIPCallID, int iGetOrSet, string sFnMyToInfo, string sFnMyFromInfo, string sFnMyContactInfo, string sFnMyCSeqNo, string sFnSDPInfoFromInviteCIPAddressEquals, string sFnInboundCallFromCallerIDNumberOnly, string sFnSDPInfoFromInviteMAudioEquals, string sFnNegotiatedInboundAudioPort, string sFnClientsSIPPort, string sFnRegVia, string sFnCallerIDTag, string sFnRegContact)
        {
            try
            {
                // GET scans without the lock and returns the lowest index whose Call-ID matches.
                // An empty id therefore returns the first free slot.
                if (iGetOrSet == GET_UNIQUE_SIP_CALLERID_INFO)
                {
                    for (int i = 0; i < 1000; i++)
                    {
                        // String.Compare is culture-sensitive and case-sensitive, so Call-IDs that
                        // differ only in case count as different keys.
                        if (String.Compare(arrstrIncomingCallInformation[i].sUniqueSIPCallerIDString, sUniqueIncomingSIPCallID) == 0)
                        {
                            return i; //Found Record

                        }//End if record found
                    }//End for loop for MAX_UNIQUE_SIP_CALLLER_ID
                }//End if iGetOrSet == GET_UNIQUE_SIP_CALLERID_INFO
                else if (iGetOrSet == SET_UNIQUE_SIP_CALLERID_INFO)
                {
                    // SET does not check whether the Call-ID is already stored, so a repeated
                    // INVITE with the same Call-ID claims a second slot. GET and DELETE will then
                    // act on the lower index.
                    lock (arrstrIncomingCallInformation) //INVITE threads claim free slots one at a time
                    for (int i = 0; i < 1000; i++)
                    {
                        // An empty Call-ID marks a free slot. Slot 0 is taken first, then 1, and
                        // so on.
                        if (String.Compare(arrstrIncomingCallInformation[i].sUniqueSIPCallerIDString, "") == 0)
                        {
                            arrstrIncomingCallInformation[i].sMyToInfo = sFnMyToInfo;
                            arrstrIncomingCallInformation[i].sMyFromInfo = sFnMyFromInfo;
                            arrstrIncomingCallInformation[i].sMyContactInfo = sFnMyContactInfo;
                            arrstrIncomingCallInformation[i].sMyCSeqNo = sFnMyCSeqNo;
                            arrstrIncomingCallInformation[i].sUniqueSIPCallerIDString = sUniqueIncomingSIPCallID;
                            arrstrIncomingCallInformation[i].sSDPInfoFromInviteCIPAddressEquals = sFnSDPInfoFromInviteCIPAddressEquals;
                            arrstrIncomingCallInformation[i].sInboundCallFromCallerIDNumberOnly = sFnInboundCallFromCallerIDNumberOnly;
                            arrstrIncomingCallInformation[i].sSDPInfoFromInviteMAudioEquals = sFnSDPInfoFromInviteMAudioEquals;
                            arrstrIncomingCallInformation[i].sNegotiatedInboundAudioPort = sFnNegotiatedInboundAudioPort;
                            arrstrIncomingCallInformation[i].sClientsSIPPort = sFnClientsSIPPort;
                            arrstrIncomingCallInformation[i].sRegVia = sFnRegVia;
                            arrstrIncomingCallInformation[i].sCallerIDTag = sFnCallerIDTag;
                            arrstrIncomingCallInformation[i].sRegContact = sFnRegContact;
                            
                            return i; //Found Record

                        }//End if record found
                    }//End for loop for MAX_UNIQUE_SIP_CALLLER_ID
                }//End if iGetOrSet == SET_UNIQUE_SIP_CALLERID_INFO
                else if (iGetOrSet == DELETE_UNIQUE_SIP_CALLERID_INFO)
                {
                    // DELETE frees only the lowest matching slot and returns its index. The
                    // cleared slot becomes the next free one for SET.
                    lock (arrstrIncomingCallInformation)
                    for (int i = 0; i < 1000; i++)
                    {
                        if (String.Compare(arrstrIncomingCallInformation[i].sUniqueSIPCallerIDString, sUniqueIncomingSIPCallID) == 0)
                        {
                            arrstrIncomingCallInformation[i].sMyToInfo = "";
                            arrstrIncomingCallInformation[i].sMyFromInfo = "";
                            arrstrIncomingCallInformation[i].sMyContactInfo = "";
                            arrstrIncomingCallInformation[i].sMyCSeqNo = "";
                            arrstrIncomingCallInformation[i].sUniqueSIPCallerIDString = "";
                            // This is the only place in the file that writes sMyTerminationInfo;
                            // init and SET leave it as it was.
                            arrstrIncomingCallInformation[i].sMyTerminationInfo = "";
                            arrstrIncomingCallInformation[i].hGotDisconnectedCall.Reset(); //Make signal nonsignalled
                            arrstrIncomingCallInformation[i].sSDPInfoFromInviteCIPAddressEquals = "";
                            arrstrIncomingCallInformation[i].sInboundCallFromCallerIDNumberOnly = "";
                            arrstrIncomingCallInformation[i].sSDPInfoFromInviteMAudioEquals = "";
                            arrstrIncomingCallInformation[i].sNegotiatedInboundAudioPort = "";
                            arrstrIncomingCallInformation[i].sClientsSIPPort = "";
                            arrstrIncomingCallInformation[i].sRegVia = "";
                            arrstrIncomingCallInformation[i].sCallerIDTag = "";
                            arrstrIncomingCallInformation[i].sRegContact = "";
                            return i;//Found Record
                        }//End if record found
                    }//End for loop for MAX_UNIQUE_SIP_CALLLER_ID
                }//End if iGetOrSet == DELETE_UNIQUE_SIP_CALLERID_INFO
                return -1; //Not found NOT A REAL RECORD: indexing with it throws, so no caller acts on another call's record
            }
            catch (System.Exception excep)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in BelraVio ----[" + excep.ToString() + "]", bTurnOffLogging);
                // An exception also yields -1, so callers cannot tell a failure from "not found".
                return -1;
            }
        }



        /// <summary>
        /// Thread body for one INVITE, whose text arrives in data. It replies on mainSocket to the
        /// address in the top Via header, not to the packet's source. There is a 250 ms pause after
        /// each of the three responses.
        /// </summary>
        public void ProcessINVITEThread(Object data)
        {

            // A non-string argument throws here, before the try block, so the error is not logged.
            String dataStr = (String)data;

            String str = "";


            // This runs before the try, so every INVITE takes a port number even if parsing fails
            // later. Example: with the counter at 10000, this call offers 10001.
            int iLocalInboundAudioPort = Interlocked.Increment(ref iGlobalInboundAudioPort); //Allows for a port per concurrent call


            try
            {
			byte[] message;

			// The last argument of each lookup equals the length of its marker, e.g. 8 for
			// "Call-ID:" and 12 for "SIP/2.0/UDP ".
			String strTag = GetSIPMessageValueStartingAtFROMACK(dataStr, "tag=", "\n", 4);
			String strCallID = GetSIPMessageValue(dataStr, "Call-ID:", "\n", 8);
                    String strVia = GetSIPMessageValue(dataStr, "Via:", "\n", 4);
			String strContact = GetSIPMessageValue(dataStr, "Contact:", "\n", 8);
			String strToTag = GetSIPMessageValueStartingAtTOACK(dataStr, "sip:", "\n", 4);
                    String strViaAddress = GetSIPMessageValueStartingAtVIAACK(dataStr, "SIP/2.0/UDP ", ";", 12);
                    if (strViaAddress.IndexOf(":") == -1) strViaAddress += ":5060"; //A Via without a port means the default port

			String strViaIP;
			String strViaPort;
            		strViaIP = strViaAddress.Substring(0, strViaAddress.IndexOf(":"));
			strViaPort = strViaAddress.Substring(strViaAddress.IndexOf(":") + 1, strViaAddress.Length - (strViaAddress.IndexOf(":") + 1));

                    // This is the local To tag for the dialog. It is stored in the slot and sent
                    // in both 180 and 200, so the two responses carry the same tag.
                    String strToTagNew =CreateShortTag();
	                String strFrom = GetSIPMessageValue(dataStr, "From:", "\n", 5).Split(new[] { "sip:" }, StringSplitOptions.None)[1].Split('@')[0];
			String strRInstance = GetSIPMessageValue(dataStr, "rinstance=", ">", 10);
			String strTo = GetSIPMessageValue(dataStr, "To:", "\n", 3);
			String strCSeq  = GetSIPMessageValue(dataStr, "CSeq:", "\n", 5);
			String strSDPV = GetSIPMessageValue(dataStr, "v=", "\n", 2);
			String strSDPO = GetSIPMessageValue(dataStr, "o=", "\n", 2);
			String strSDPS = GetSIPMessageValue(dataStr, "s=", "\n", 2);
			String strSDPT = GetSIPMessageValue(dataStr, "t=", "\n", 2);
		        // The Call-ID is the table key, so any later GET or DELETE for this call must pass
		        // the same string.
		        String strUniqueSIPCallerIDString = strCallID;



			int iReturnedIndex;

			// Stores the call in a slot. To gets the new local tag, From is rebuilt around
			// this.sIPAddress, and the INVITE's To URI becomes the contact. "INVITE" is removed
			// from CSeq, e.g. " 1 INVITE" becomes " 1 ". Spaces are removed from the c= and
			// m=audio values, e.g. " 4000 " becomes "4000". The Call-ID is passed again as the
			// caller-ID tag.
			iReturnedIndex = SetGetDeleteUniqueSIPIncomingCallInformation(strUniqueSIPCallerIDString, SET_UNIQUE_SIP_CALLERID_INFO, 
				"To:" + strTo + ";tag=" + strToTagNew,
				"From: \"" + strFrom + "\"<sip:" + strFrom + "@" + this.sIPAddress + ">;tag=" + strTag,
				strToTag,
				strCSeq.Replace("INVITE", ""),
				GetSIPMessageValue(dataStr, "c=IN IP4", "\n", 8).Replace(" ", ""),
				strFrom,
				GetSIPMessageValue(dataStr, "m=audio", "RTP/AVP", 7).Replace(" ", ""),
				iLocalInboundAudioPort.ToString(),
				strViaPort,
				strVia,
				strCallID,
				strContact
				);		


			// The 100 Trying echoes To without the local tag; the tag first appears in 180.
			str = "SIP/2.0 100 Trying\r\n" +
				"Via:" + strVia + "=" + strViaPort + "\r\n" +
				"To:" + strTo+ "\r\n" +
				"From: \"" + strFrom + "\"<sip:" + strFrom + "@" + this.sIPAddress + ":5060>;tag=" + strTag + "\r\n" +
				"Call-ID:" + strCallID + "\r\n" +
				"CSeq:" + strCSeq.Replace("INVITE", "") + "INVITE\r\n" +
				"Content-Length: 0\r\n" +
				"\r\n";
			// The message is encoded as ASCII. IPAddress.Parse or Convert.ToInt32 throw on a
			// malformed Via, which ends the thread through the catch.
			message = Encoding.ASCII.GetBytes(str);
			mainSocket.SendTo(message, message.Length, SocketFlags.None, new IPEndPoint(IPAddress.Parse(strViaIP), Convert.ToInt32(strViaPort)));
			LogMessage(iCurrentChannelNum, 0, LF_INFO, str, bTurnOffLogging);
                    // The logger's first argument is the Via port minus 52100; for example, port
                    // 52105 gives 5.
                    SIPLogMessageOnly(Convert.ToInt32(strViaPort) - 52100, str, bTurnOffLogging);
			System.Threading.Thread.Sleep(250);

			str = "SIP/2.0 180 Ringing\r\n" +
				"Via:" + strVia + "=" + strViaPort + "\r\n" +
				"Contact: <sip:" + strToTag + "\r\n" +
				"To:" + strTo + ";tag=" + strToTagNew +"\r\n" +
				"From: \"" + strFrom + "\"<sip:" + strFrom + "@" + this.sIPAddress + ">;tag=" + strTag + "\r\n" +
				"Call-ID:" + strCallID + "\r\n" +
				"CSeq:" + strCSeq.Replace("INVITE", "") + "INVITE\r\n" +
				"User-Agent: PrileDor SIP Stack\r\n" +
				"Content-Length: 0\r\n" +
				"\r\n";

			message = Encoding.ASCII.GetBytes(str);
			mainSocket.SendTo(message, message.Length, SocketFlags.None, new IPEndPoint(IPAddress.Parse(strViaIP), Convert.ToInt32(strViaPort)));
			LogMessage(iCurrentChannelNum, 0, LF_INFO, str, bTurnOffLogging);
                    SIPLogMessageOnly((Convert.ToInt32(strViaPort) - 52100), str, bTurnOffLogging);
			System.Threading.Thread.Sleep(250);


			// Each INVITE gets a distinct number, even across concurrent threads. It is used as
			// both the session id and the version in the o= line.
			int iLocalCounterInbound = Interlocked.Increment(ref iGlobalCounterInbound);

			String strSDP;
			// Answers with PCMU (payload 0) and telephone-event (101, events 0-15) on this call's
			// port at sContactIPAddress. Only the v= value is copied from the INVITE.
			strSDP = "v=" + strSDPV + "\r\n" +
				"o=belravio " + iLocalCounterInbound.ToString() + " " + iLocalCounterInbound.ToString() + " IN IP4 " + sContactIPAddress + "\r\n" +
				"s=PrileDor SIP Stack\r\n" +
				"c=IN IP4 " + sContactIPAddress + "\r\n" +
				"t=0 0\r\n" +
				"m=audio " + iLocalInboundAudioPort.ToString() + " RTP/AVP 0 101\r\n" +
				"a=rtpmap:0 PCMU/8000\r\n" +
				"a=rtpmap:101 telephone-event/8000\r\n" +
				"a=fmtp:101 0-15\r\n" +
				"a=sendrecv\r\n" ;


			// Content-Length is strSDP.Length. All characters are ASCII, so characters equal
			// bytes. The Contact is the INVITE's To URI with ">" removed and ":5060>" appended.
			str = "SIP/2.0 200 OK\r\n" +
				"Via:" + strVia + "=" + strViaPort + "\r\n" +
				"Contact: <sip:" + strToTag.Replace(">", "") + ":5060>\r\n" +
				"To:" + strTo + ";tag=" + strToTagNew + "\r\n" +
				"From: \"" + strFrom + "\"<sip:" + strFrom + "@" + this.sIPAddress + ">;tag=" + strTag + "\r\n" +
				"Call-ID:" + strCallID + "\r\n" +
				"CSeq:" + strCSeq.Replace("INVITE", "") + "INVITE\r\n" +
				"Allow: INVITE, ACK, CANCEL, OPTIONS, BYE, REGISTER, SUBSCRIBE, NOTIFY, REFER, INFO, MESSAGE\r\n" +
				"Content-Type: application/sdp\r\n" +
				"Supported: replaces\r\n" +
				"User-Agent: PrileDor SIP Stack\r\n" +
				"Content-Length: " + strSDP.Length.ToString() + "\r\n" +
				"\r\n" +
				strSDP +
				"\r\n";

			message = Encoding.ASCII.GetBytes(str);
			mainSocket.SendTo(message, message.Length, SocketFlags.None, new IPEndPoint(IPAddress.Parse(strViaIP), Convert.ToInt32(strViaPort)));
			LogMessage(iCurrentChannelNum, 0, LF_INFO, str, bTurnOffLogging);
                    SIPLogMessageOnly((Convert.ToInt32(strViaPort) - 52100), str, bTurnOffLogging);
			System.Threading.Thread.Sleep(250);

            }
            catch (System.Exception excep)
            {
                // Any parse, send or format error is logged here and ends the thread. Responses
                // that were already sent are not withdrawn.
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in BelraVio ----[" + excep.ToString() + "]", bTurnOffLogging);
            }
        }
    }//End class

}//End namespace
