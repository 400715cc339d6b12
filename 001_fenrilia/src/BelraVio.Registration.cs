/*
 * Registers and unregisters an extension with a phone system over SIP on a UDP socket, and also
 * builds a few other SIP replies. SIPRegister or SIPUnRegister sends the first REGISTER and stores
 * the target address, credentials and caller label in fields. WaitForEventRegistrationNotification
 * then reads datagrams and passes each one to RespondToRegisterSIPMessage, which answers digest
 * challenges, replies to NOTIFY, and sets bRegistrationResult on 200 OK or 404.
 * RegisterExtensionWithPhoneSystem and UnRegisterExtensionWithPhoneSystem run these steps in that
 * order and combine the loop result with bRegistrationResult, while RegisterThread keeps the wait
 * loop running until bExitSystem is set. Shared state includes udpClient, iTryRegister,
 * bUnRegister and the tag and Call-ID fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Media;
using System.Timers;

namespace fenrilia
{
	public partial class BelraVio
	{
		// --------------------------------------------------------------------------------------------
		// --------------------------------------------------------------------------------------------
		private bool RespondToRegisterSIPMessage(string sPhoneSystemIPAddress, string sUserName, string sPassword,
			string sSIPMessageReceived, UdpClient udpClient, string sCallerIDLabel)
		{
			// Classifies one received SIP message by substring search and answers it; the return
			// value tells the wait loop whether to stop. false means keep waiting: a challenge was
			// answered, the message is unknown, the retry limit was hit or an exception occurred.
			// true means a final answer arrived: 200 OK sets bRegistrationResult true, 404 User
			// unknown sets it false, and NOTIFY leaves it unchanged. The branches are tested in
			// order, so a message containing both "407 Proxy Authentication Required" and "200 OK"
			// is handled as a challenge.
			string sSIPSendString = "";
			byte[] bSendBytes;

			string sNonce = "";

			// Registration lifetime in seconds, the same value SIPRegister puts in its first
			// REGISTER; challenge answers sent while bUnRegister is true use 0 instead.
			int iExpires = 1800;

			try
			{
				if (sSIPMessageReceived.IndexOf("407 Proxy Authentication Required",
						StringComparison.OrdinalIgnoreCase) >= 0)
				{
					// iTryRegister is reset to 0 by SIPRegister and SIPUnRegister and is counted
					// across both the 407 and 401 branches, so at most five authenticated
					// REGISTERs go out per attempt; after that each further challenge is ignored
					// and the loop waits until a timeout.
					if (iTryRegister >= 5)
						// Try 5 times to Authenticate and Send Response, if necessary
						return false;

					// The last argument equals the key's length ("nonce=" has 6 characters). The
					// value is first read up to a comma; if that gives null it is read up to the
					// line end instead, and quotes are stripped in both cases.
					sNonce = GetSIPMessageValue(sSIPMessageReceived, "nonce=", ",", 6)?.Replace("\"", "");
					if (sNonce == null)
						sNonce = GetSIPMessageValue(sSIPMessageReceived, "nonce=", "\n", 6).Replace("\"", "");

					// The realm goes into a field rather than a local, and is read with the same
					// comma-then-line-end fallback as the nonce.
					sRegisterRealm = GetSIPMessageValue(sSIPMessageReceived, "realm=", ",", 6)?.Replace("\"", "");
					if (sRegisterRealm == null)
						sRegisterRealm = GetSIPMessageValue(sSIPMessageReceived, "realm=", "\n", 6).Replace("\"", "");

					// The challenge's own branch is reused in the Via of the answer, so the
					// authenticated REGISTER carries the same branch as the request that was
					// challenged.
					string sBranch = GetSIPMessageValue(sSIPMessageReceived, "branch=", ";", 7);

					if(bUnRegister == true)
						iExpires = 0;

					iTryRegister++;
					// The answer is the second request of the exchange (CSeq 2). It reuses the
					// From tag, instance tag and Call-ID set when the first REGISTER was built,
					// and carries the MD5 digest from Calculate407ResponseRegister. In this branch
					// the caller label is the user part of Contact, To and From.
					sSIPSendString = "REGISTER sip:" + sPhoneSystemIPAddress + ":5060 SIP/2.0\r\nVia: SIP/2.0/UDP "
						+ sIPAddress + ":" + iChannelPort.ToString() + ";branch=" + sBranch + ";rport\r\n" +
						"Max-Forwards: 70\r\nContact: <sip:" + sCallerIDLabel + "@" + sIPAddress + ":" +
						iChannelPort.ToString() + ";rinstance=" + sRegistrationInstanceTag + ">\r\n" +
						"To: \"" + sCallerIDLabel + "\"<sip:" + sCallerIDLabel + "@" + sPhoneSystemIPAddress +
						":5060>\r\n" + "From: \"" + sCallerIDLabel + "\"<sip:" + sCallerIDLabel + "@" + sPhoneSystemIPAddress + ":5060>;tag=" +
						sRegistrationTag + "\r\n" + "Call-ID: " + sRegistrationCallerIDTag +
						".\r\nCSeq: 2 REGISTER\r\n" + "Expires: " + iExpires.ToString() + "\r\n" +
						"Proxy-Authorization: Digest username=\"" +
						sUserName + "\",realm=\"" +
						sRegisterRealm + "\",nonce=\"" + sNonce + "\",uri=\"sip:" + sPhoneSystemIPAddress +
						":5060\",response=\"" +
						Calculate407ResponseRegister(sNonce, sPhoneSystemIPAddress, sUserName, sPassword) +
						"\",algorithm=MD5\r\nUser-Agent: PrileDor SIPStack\r\n" + "Content-Length: 0\r\n\r\n";

					bSendBytes = Encoding.ASCII.GetBytes(sSIPSendString);
					udpClient.Send(bSendBytes, bSendBytes.Length);

					LogMessage(iCurrentChannelNum, 0, LF_INFO,
						"RespondToRegisterSIPMessage[g]::With Message[" + sSIPSendString + "]", bTurnOffLogging);

					// Returning false keeps WaitForEventRegistrationNotification reading, so the
					// reply to this authenticated REGISTER is handled on its next pass.
					return false;
				}
				else if (sSIPMessageReceived.IndexOf("401 Unauthorized",
						StringComparison.OrdinalIgnoreCase) >= 0)
				{
					if (iTryRegister >= 5)
						// Try 5 times to Authenticate and Send Response, if necessary
						return false;

					sNonce = GetSIPMessageValue(sSIPMessageReceived, "nonce=", ",", 6)?.Replace("\"", "");
					if (sNonce == null)
						sNonce = GetSIPMessageValue(sSIPMessageReceived, "nonce=", "\n", 6).Replace("\"", "");

					sRegisterRealm = GetSIPMessageValue(sSIPMessageReceived, "realm=", ",", 6)?.Replace("\"", "");
					if (sRegisterRealm == null)
						sRegisterRealm = GetSIPMessageValue(sSIPMessageReceived, "realm=", "\n", 6).Replace("\"", "");

					// The request built below differs from the 407 one in more than the header
					// name: it uses sUserName, not the caller label, as the user part of Contact,
					// To and From.
					string sBranch = GetSIPMessageValue(sSIPMessageReceived, "branch=", ";", 7);

					if(bUnRegister == true)
						iExpires = 0;

					iTryRegister++;
					// A 401 (registrar) challenge is answered with Authorization, a 407 (proxy)
					// challenge with Proxy-Authorization.
					sSIPSendString = "REGISTER sip:" + sPhoneSystemIPAddress + ":5060 SIP/2.0\r\nVia: SIP/2.0/UDP "
						+ sIPAddress + ":" + iChannelPort.ToString() + ";branch=" + sBranch + ";rport\r\n" +
						"Max-Forwards: 70\r\nContact: <sip:" + sUserName + "@" + sIPAddress + ":" +
						iChannelPort.ToString() + ";rinstance=" + sRegistrationInstanceTag + ">\r\n" + "To: \"" +
						sCallerIDLabel + "\"<sip:" + sUserName + "@" + sPhoneSystemIPAddress + ":5060>\r\n" + "From: \"" +
						sCallerIDLabel + "\"<sip:" + sUserName + "@" + sPhoneSystemIPAddress + ":5060>;tag=" + sRegistrationTag
						+ "\r\n" + "Call-ID: " + sRegistrationCallerIDTag +
						".\r\nCSeq: 2 REGISTER\r\nExpires: " + iExpires.ToString() + "\r\n" + "Authorization: Digest username=\"" +
						sUserName + "\",realm=\"" +
						sRegisterRealm + "\",nonce=\"" + sNonce + "\",uri=\"sip:" + sPhoneSystemIPAddress +
						":5060\",response=\"" +
						Calculate407ResponseRegister(sNonce, sPhoneSystemIPAddress, sUserName, sPassword) +
						"\",algorithm=MD5\r\nUser-Agent: PrileDor SIPStack\r\n" + "Content-Length: 0\r\n\r\n";

					bSendBytes = Encoding.ASCII.GetBytes(sSIPSendString);
					udpClient.Send(bSendBytes, bSendBytes.Length);

					LogMessage(iCurrentChannelNum, 0, LF_INFO,
						"RespondToRegisterSIPMessage[h]::With Message[" + sSIPSendString + "]", bTurnOffLogging);

					return false;
				}
				else if (sSIPMessageReceived.IndexOf("NOTIFY sip:",
						StringComparison.OrdinalIgnoreCase) >= 0)
				{
					// After Registering - the Phone System Sends back a NOTIFY message
					// You HAVE TO reply for the SIP Server to Fully respond correctly
					string sPhoneTag = GetSIPMessageValue(sSIPMessageReceived, "tag=", "\n", 4);
					// Each of these values is read up to the line end rather than up to a
					// parameter separator, with the key's length as the offset (8 for "Call-ID:",
					// 7 for "branch=").
					string sCallID = GetSIPMessageValue(sSIPMessageReceived, "Call-ID:", "\n", 8);
					string sBranch = GetSIPMessageValue(sSIPMessageReceived, "branch=", "\n", 7);
					// The NOTIFY is answered with 403, echoing its tag, Call-ID, CSeq and branch.
					// Returning true ends the wait loop without touching bRegistrationResult, so
					// the 200 OK must already have been seen for the caller to report success.
					sSIPSendString = "SIP/2.0 403 Forbidden\r\nVia: SIP/2.0/UDP " + sPhoneSystemIPAddress + ":" +
						iChannelPort.ToString() + ";rport;branch=" + sBranch + "\r\n" +
						"From: <sip:9999@" + sPhoneSystemIPAddress + ":5060>;tag=" + sPhoneTag + "\r\n" +
						"To: <sip:" + sUserName + "@" + sIPAddress + ":" + iChannelPort.ToString() + ">\r\nCall-ID:" +
						sCallID + "\r\nCSeq:" + GetSIPMessageValue(sSIPMessageReceived, "CSeq:", "\n", 5) + "\r\n" + "Content-Length: 0\r\n\r\n";

					// udpClient was connected to the phone system's port 5060 by SIPRegister or
					// SIPUnRegister, so Send without an endpoint goes there.
					bSendBytes = Encoding.ASCII.GetBytes(sSIPSendString);
					udpClient.Send(bSendBytes, bSendBytes.Length);

					LogMessage(iCurrentChannelNum, 0, LF_INFO,
						"RespondToRegisterSIPMessage[i]::With Message[" + sSIPSendString + "]", bTurnOffLogging);

					return true;
				}
				else if (sSIPMessageReceived.IndexOf("200 OK",
						StringComparison.OrdinalIgnoreCase) >= 0)
				{
					// Registration Complete
					bRegistrationResult = true;

					// Only this branch and the 404 branch set bRegistrationResult; the methods
					// that start an attempt read it after their wait loops end.
					return true;
				}
				else if (sSIPMessageReceived.IndexOf("404 User unknown",
						StringComparison.OrdinalIgnoreCase) >= 0)
				{
					// Registration Failed - No Phone System Extension for Username
					bRegistrationResult = false;

					// A 404 ends the loop with true but leaves bRegistrationResult false, so both
					// calling methods still report failure.
					return true;
				}
				else
				{
					// Anything else, for example a provisional response or an OPTIONS request,
					// gets no reply, and the loop reads the next datagram.
					return false;
				}
			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_ERROR,
					"---- Exception in RespondToRegisterSIPMessage ----[" + ex.ToString() + "]", bTurnOffLogging);

				return false;
			}
		}

		// --------------------------------------------------------------------------------------------
		// --------------------------------------------------------------------------------------------
		public bool WaitForEventRegistrationNotification(int iWaitTimeout)
		{
			// Receives datagrams on udpClient until RespondToRegisterSIPMessage reports a final
			// message or bExitSystem is true. It takes the address, credentials and caller label
			// from the fields filled by SIPRegister or SIPUnRegister, so one of those must run
			// first. iWaitTimeout is a per-Receive limit in milliseconds, not a total: every
			// arriving message starts a new wait, so a steady stream of non-final messages keeps
			// the loop going. When nothing arrives in time, Receive throws a SocketException and
			// the method returns false without logging.
			string sSIPReceiveString = "";

			bool bHaveReceivedResponse = false;

			LogMessage(iCurrentChannelNum, 0, LF_INFO, "WFRNS", bTurnOffLogging);

			try
			{
				// Timeout in Milliseconds
				udpClient.Client.ReceiveTimeout = iWaitTimeout;

				// Wait for Response
				do
				{
					// Incoming bytes are decoded with Encoding.Default, while outgoing messages
					// are encoded as ASCII; ipeSender is overwritten with the sender of each
					// datagram.
					sSIPReceiveString = Encoding.Default.GetString(udpClient.Receive(ref ipeSender));

					LogMessage(iCurrentChannelNum, 0, LF_INFO,
						"WaitForEvenRegistrationtNotification::Got Message[" + sSIPReceiveString + "]",
						bTurnOffLogging);
					SIPLogMessageOnly(iCurrentChannelNum, "RECEIVED[" + sSIPReceiveString + "]", bTurnOffLogging);

					// Register
					bHaveReceivedResponse = RespondToRegisterSIPMessage(sPhoneSystemRegisterIPAddress,
						sUserNameRegister, sPasswordRegister, sSIPReceiveString, udpClient, sCallerIDLabelRegister);
				} while (!bExitSystem && (bHaveReceivedResponse != true));

				LogMessage(iCurrentChannelNum, 0, LF_INFO,
					"---------- Registration notification is complete. ----------", bTurnOffLogging);

				// This can be false when the loop ended because bExitSystem was set before any
				// final message arrived.
				return bHaveReceivedResponse;
			}
			catch (SocketException)
			{
				return false;
			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_ERROR,
					"---- Exception in WaitForEventRegistrationNotification ----[" + ex.ToString() + "]",
					bTurnOffLogging);

				return false;
			}
		}

		// --------------------------------------------------------------------------------------------
		// --------------------------------------------------------------------------------------------
		public void SIPUnRegister(string sPhoneSystemIPAddress, string sUserName, string sPassword, string sCallerIDLabel)
		{
			// Sends the same REGISTER as SIPRegister but with Expires 0, and sets bUnRegister so
			// challenge answers from RespondToRegisterSIPMessage also ask for 0. It only sends;
			// WaitForEventRegistrationNotification handles the reply. Exceptions, including a
			// failed Connect or Send, are logged and not rethrown, so the caller sees failure only
			// through the wait.
			try
			{
				string sSIPSendString = "";
				bRegistrationResult = false;

				iTryRegister = 0;

				bUnRegister = true;

				// WaitForEventRegistrationNotification sets its own ReceiveTimeout before
				// receiving, so this value holds only until that call.
				udpClient.Client.ReceiveTimeout = 2000; // wait 2 secs
				// Connecting fixes the default remote endpoint, so every later Send without an
				// address, here and in RespondToRegisterSIPMessage, goes to port 5060 of the phone
				// system.
				udpClient.Connect(sPhoneSystemIPAddress, 5060);

				// A new From tag is made for each attempt. The Call-ID is the uppercase MD5 hex of
				// sRegistrationInstanceTag, so it stays the same while that instance tag does.
				// Challenge answers reuse both fields.
				sRegistrationTag = CreateTag(sUserName);
				sRegistrationCallerIDTag = CalculateMD5HashToHexUPPER(sRegistrationInstanceTag);

				byte[] bSendBytes;

				// The branch is "z9hG4bK-" plus the MD5 hex of the port and the current time, so
				// sends at different times get different branches. Contact here uses
				// sContactIPAddress, while the challenge answers use sIPAddress.
				sSIPSendString = "REGISTER sip:" + sPhoneSystemIPAddress + ":5060 SIP/2.0\r\nVia: SIP/2.0/UDP "
					+ sIPAddress + ":" + iChannelPort.ToString() + ";branch=z9hG4bK-" +
					CalculateMD5HashToHex(iChannelPort.ToString() + DateTime.Now.ToString()) + ";rport\r\n" +
					"Max-Forwards: 70\r\nContact: <sip:" + sCallerIDLabel + "@" + sContactIPAddress + ":" +
					iChannelPort.ToString() + ";rinstance=" + sRegistrationInstanceTag + ">\r\n" +
					"To: \"" + sCallerIDLabel + "\"<sip:" + sCallerIDLabel + "@" + sPhoneSystemIPAddress +
					":5060>\r\n" + "From: \"" + sCallerIDLabel + "\"<sip:" + sCallerIDLabel + "@" + sPhoneSystemIPAddress +
					":5060>;tag=" + sRegistrationTag + "\r\n" + "Call-ID: " + sRegistrationCallerIDTag +
					".\r\nCSeq: 1 REGISTER\r\n" + "Expires: 0\r\n" +
					"User-Agent: PrileDor SIPStack\r\nContent-Length: 0\r\n\r\n";

				bSendBytes = Encoding.ASCII.GetBytes(sSIPSendString);
				udpClient.Send(bSendBytes, bSendBytes.Length);

				LogMessage(iCurrentChannelNum, 0, LF_INFO,
					"SIPRegister::Sent Message[" + sSIPSendString + "]", bTurnOffLogging);
				SIPLogMessageOnly(iCurrentChannelNum, "SENT[" + sSIPSendString + "]", bTurnOffLogging);

				// WaitForEventRegistrationNotification passes these fields to
				// RespondToRegisterSIPMessage. They are assigned only after a successful send, so
				// an earlier exception leaves the previous attempt's values in place.
				sPhoneSystemRegisterIPAddress = sPhoneSystemIPAddress;
				sUserNameRegister = sUserName;
				sPasswordRegister = sPassword;
				sCallerIDLabelRegister = sCallerIDLabel;
			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_ERROR,
					"---- Exception in SIPRegister ----[" + ex.ToString() + "]", bTurnOffLogging);
			}
		}

		// --------------------------------------------------------------------------------------------
		// --------------------------------------------------------------------------------------------
		public void SIPRegister(string sPhoneSystemIPAddress, string sUserName, string sPassword, string sCallerIDLabel)
		{
			// Sends the first, unauthenticated REGISTER (CSeq 1, Expires 1800) and leaves
			// authentication to the challenge branches of RespondToRegisterSIPMessage. It does not
			// assign bUnRegister, so the Expires in challenge answers follows whatever that flag
			// already holds.
			try
			{
				string sSIPSendString = "";
				// Clearing this means a result left over from an earlier attempt cannot count as
				// success for this one.
				bRegistrationResult = false;

				iTryRegister = 0;

				udpClient.Client.ReceiveTimeout = 2000; // wait 2 secs
				udpClient.Connect(sPhoneSystemIPAddress, 5060);

				sRegistrationTag = CreateTag(sUserName);
				sRegistrationCallerIDTag = CalculateMD5HashToHexUPPER(sRegistrationInstanceTag);

				byte[] bSendBytes;

				sSIPSendString = "REGISTER sip:" + sPhoneSystemIPAddress + ":5060 SIP/2.0\r\nVia: SIP/2.0/UDP "
					+ sIPAddress + ":" + iChannelPort.ToString() + ";branch=z9hG4bK-" +
					CalculateMD5HashToHex(iChannelPort.ToString() + DateTime.Now.ToString()) + ";rport\r\n" +
					"Max-Forwards: 70\r\nContact: <sip:" + sCallerIDLabel + "@" + sContactIPAddress + ":" +
					iChannelPort.ToString() + ";rinstance=" + sRegistrationInstanceTag + ">\r\n" +
					"To: \"" + sCallerIDLabel + "\"<sip:" + sCallerIDLabel + "@" + sPhoneSystemIPAddress +
					":5060>\r\n" + "From: \"" + sCallerIDLabel + "\"<sip:" + sCallerIDLabel + "@" + sPhoneSystemIPAddress +
					":5060>;tag=" + sRegistrationTag + "\r\n" + "Call-ID: " + sRegistrationCallerIDTag +
					".\r\nCSeq: 1 REGISTER\r\n" + "Expires: 1800\r\n" +
					"User-Agent: PrileDor SIPStack\r\nContent-Length: 0\r\n\r\n";

				bSendBytes = Encoding.ASCII.GetBytes(sSIPSendString);
				udpClient.Send(bSendBytes, bSendBytes.Length);

				LogMessage(iCurrentChannelNum, 0, LF_INFO,
					"SIPRegister::Sent Message[" + sSIPSendString + "]", bTurnOffLogging);
				SIPLogMessageOnly(iCurrentChannelNum, "SENT[" + sSIPSendString + "]", bTurnOffLogging);

				sPhoneSystemRegisterIPAddress = sPhoneSystemIPAddress;
				sUserNameRegister = sUserName;
				sPasswordRegister = sPassword;
				sCallerIDLabelRegister = sCallerIDLabel;
			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_ERROR, 
					"---- Exception in SIPRegister ----[" + ex.ToString() + "]", bTurnOffLogging);
			}
		}

		// --------------------------------------------------------------------------------------------
		// --------------------------------------------------------------------------------------------
		public void RegisterThread(object pLocalClass)
		{
			// pLocalClass must be a BelraVio. The cast is outside the try, so a wrong type throws
			// out of the thread instead of reaching the catch.
			BelraVio oLocalInstance = (BelraVio)pLocalClass;

			try
			{
				oLocalInstance.LogMessage(oLocalInstance.iCurrentChannelNum, 0, oLocalInstance.LF_INFO, 
					"---------- Registration notification thread is start. ----------", bTurnOffLogging);

				do
				{
					// Without traffic, each call returns after its 500 ms Receive timeout, so
					// bExitSystem is checked about twice a second. Registration messages that
					// arrive in the meantime, such as new challenges or NOTIFYs, are still
					// answered.
					oLocalInstance.WaitForEventRegistrationNotification(500);
				} while (!oLocalInstance.bExitSystem);

				oLocalInstance.LogMessage(oLocalInstance.iCurrentChannelNum, 0, oLocalInstance.LF_INFO,
					"---------- Registration notification thread is complete. ----------", bTurnOffLogging);

				// Teardown happens only after the loop has seen bExitSystem set.
				DestroySIPChannel();

				oLocalInstance.LogMessage(oLocalInstance.iCurrentChannelNum, 0, oLocalInstance.LF_INFO, 
					"---------- Channel Closed/Disposed. ----------", bTurnOffLogging);

				System.Threading.Thread.Sleep(100);
			}
			catch (Exception ex)
			{
				oLocalInstance.LogMessage(iCurrentChannelNum, 0, LF_ERROR,
					"---- Exception in RegisterThread ----[" + ex.ToString() + "]", bTurnOffLogging);
			}
		}

		// --------------------------------------------------------------------------------------------
		// --------------------------------------------------------------------------------------------
		public bool UnRegisterExtensionWithPhoneSystem(string sPhoneSysIPAddr, string sUsernamePSys, string sPasswordPSys, 
			string sFromCallerID, string sSerialNumber)
		{
			// Unregisters through a channel that must already exist: unlike
			// RegisterExtensionWithPhoneSystem it creates none, and it calls DestroySIPChannel
			// before returning. sSerialNumber is not used here.
			bool bRegistrationStatus = false;

			try
			{
				SIPUnRegister(sPhoneSysIPAddr, sUsernamePSys, sPasswordPSys, sFromCallerID);

				// Reset after the send: if it stayed true, the do-while would stop after the first
				// datagram even when that was only a challenge.
				bExitSystem = false;

				// The first wait allows 5 s between datagrams and normally ends on the 200 OK. The
				// second wait's result is ignored; it gives 500 ms to answer a NOTIFY that
				// follows, and a 404 seen there still clears bRegistrationResult.
				bRegistrationStatus = WaitForEventRegistrationNotification(5000);
				WaitForEventRegistrationNotification(500);

				DestroySIPChannel();

				// Success needs both a 200 OK and a loop that ended on a recognised message. A
				// timeout alone leaves bRegistrationStatus false.
				if (bRegistrationResult && bRegistrationStatus)
					return true;
				else
					return false;
			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_ERROR, 
					"---- Exception in RegisterExtensionWithPhoneSystem ----[" + ex.ToString() + "]", bTurnOffLogging);

				return false;
			}
		}

		// --------------------------------------------------------------------------------------------
		// --------------------------------------------------------------------------------------------
		public bool RegisterExtensionWithPhoneSystem(string sPhoneSysIPAddr, string sUsernamePSys, string sPasswordPSys, 
			string sFromCallerID, string sSerialNumber)
		{
			// Creates the registration channel, sends REGISTER and waits for the outcome. The
			// channel is left open whether or not registration succeeds. Example: REGISTER gets
			// 401, an authenticated REGISTER goes out and the loop continues; 200 OK sets the
			// result true and ends the loop with true; the 500 ms wait answers a NOTIFY; the
			// method returns true.
			bool bRegistrationStatus = false;

			try
			{
				CreateSIPChannelRegister(5001, false, sSerialNumber);
				
				SIPRegister(sPhoneSysIPAddr, sUsernamePSys, sPasswordPSys, sFromCallerID);

				// Cleared before waiting so the do-while keeps reading through challenges instead
				// of stopping after the first datagram.
				bExitSystem = false;

				// If the phone system never answers, the first Receive times out after 5000 ms and
				// this wait returns false, so the method returns false whatever the 500 ms wait
				// sees.
				bRegistrationStatus = WaitForEventRegistrationNotification(5000);
				WaitForEventRegistrationNotification(500);

				if (bRegistrationResult && bRegistrationStatus)
					return true;
				else
				{
					return false;
				}
			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_ERROR,
					"---- Exception in RegisterExtensionWithPhoneSystem ----[" + ex.ToString() + "]", bTurnOffLogging);

				return false;
			}
		}

		// --------------------------------------------------------------------------------------------
		// --------------------------------------------------------------------------------------------
		private void Send488_Message(string sSIPMessageReceived, string sPhoneSystemIPAddress, string sUserName,
			string sViaFourEightEight, string sFromFourEightEight, string sToFourEightEight)
		{
			// Rejects a received request with 488 Not acceptable here. It copies the Via, From and
			// To values the caller has already extracted, plus the CSeq of the received message.
			// The Call-ID is built from sRegistrationCallerIDTag and sIPAddress instead of being
			// copied. As a side effect, the tag read from the message is stored in
			// sPhoneSystemTag; sPhoneSystemIPAddress is not used in the reply.
			string sSIPSendString = "";
			try
			{
				sPhoneSystemTag = GetSIPMessageValueStartingAtTOACK(sSIPMessageReceived, "tag=", "\n", 4);
				byte[] bSendBytes;

				string sCSeq = GetSIPMessageValue(sSIPMessageReceived, "CSeq:", "\n", 5);

				sSIPSendString = "SIP/2.0 488 Not acceptable here\r\n" + "Via: " + sViaFourEightEight + "\r\n" + 
					"From: " + sFromFourEightEight + "\r\n" + "To: " + sToFourEightEight + "\r\n" +
					"Call-ID: " + sRegistrationCallerIDTag + "@" + sIPAddress + ".\r\n" +
					"CSeq:" + sCSeq + "\r\n" +
					"Allow: INVITE, ACK, CANCEL, OPTIONS, BYE, REFER, NOTIFY, MESSAGE, SUBSCRIBE, INFO\r\n" +
					"Contact: <sip:" + sUserName + "@" + sContactIPAddress + ":" + iChannelPort.ToString() + ">\r\n" +
					"Content-Length: 0\r\n\r\n";

				bSendBytes = Encoding.ASCII.GetBytes(sSIPSendString);
				udpClient.Send(bSendBytes, bSendBytes.Length);

				LogMessage(iCurrentChannelNum, 0, LF_INFO,
					"RespondToInviteSIPMessage::With Message[" + sSIPSendString + "]", bTurnOffLogging);

				SIPLogMessageOnly(iCurrentChannelNum, "SENT[" + sSIPSendString + "]", bTurnOffLogging);
			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_ERROR,
					"---- Exception in BelraVio ----[" + ex.ToString() + "]", bTurnOffLogging);
			}
		}

		// --------------------------------------------------------------------------------------------
		// --------------------------------------------------------------------------------------------
		private void SendACK_Message(string sSIPMessageReceived, string sPhoneSystemIPAddress, string sUserName)
		{
			// Builds an ACK for an INVITE to sInvitePhoneNumber. It reuses sRegisterBranch, the
			// local tag sRegistrationTag and the Call-ID form used by Send488_Message, and takes
			// the remote tag from the received message into sPhoneSystemTag.
			string sSIPSendString = "";
			try
			{
				sPhoneSystemTag = GetSIPMessageValueStartingAtTOACK(sSIPMessageReceived, "tag=", "\n", 4);
				byte[] bSendBytes;

				string sCSeq = GetSIPMessageValue(sSIPMessageReceived, "CSeq:", "\n", 5);

				// The CSeq number is kept and only the method is swapped, so an extracted value of
				// " 102 INVITE" becomes " 102 ACK".
				sSIPSendString = "ACK sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + " SIP/2.0\r\n" +
					"Via: SIP/2.0/UDP " + sIPAddress + ":" + iChannelPort.ToString() + ";branch=" + sRegisterBranch +
					";rport\r\n" + "From: \"" + sUserName + "\" <sip:" + sUserName + "@" + sPhoneSystemIPAddress +
					">;tag=" + sRegistrationTag + "\r\n" +
					"To: \"" + sInvitePhoneNumber + "\" <sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress +
					">;tag=" + sPhoneSystemTag + "\r\n" + "Call-ID: " + sRegistrationCallerIDTag + "@" + sIPAddress +
					".\r\n" +
					"CSeq:" + sCSeq.Replace("INVITE", "") + "ACK\r\n" + "Content-Length: 0\r\n\r\n";

				bSendBytes = Encoding.ASCII.GetBytes(sSIPSendString);
				udpClient.Send(bSendBytes, bSendBytes.Length);

				LogMessage(iCurrentChannelNum, 0, LF_INFO,
					"RespondToInviteSIPMessage::With Message[" + sSIPSendString + "]", bTurnOffLogging);
				SIPLogMessageOnly(iCurrentChannelNum, "SENT[" + sSIPSendString + "]", bTurnOffLogging);
			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_ERROR, 
					"---- Exception in BelraVio ----[" + ex.ToString() + "]", bTurnOffLogging);
			}
		}

		// --------------------------------------------------------------------------------------------
		// --------------------------------------------------------------------------------------------
		private string ReplaceAbvSIPLabelsWithFullSIPLabels(string sSIPMessageInput)
		{
			// Expands compact SIP header names into the full names at the same position in the
			// parallel array; null input gives "". Each abbreviation gets its own pass over the
			// whole message, and iIndex, incremented before use, picks the matching full name
			// (pass 3 turns "i: " into "Call-ID: ").
			try
			{
				int iIndex = 0;
				int iMatchIndex = 0;
				int iLastIndex = 0;

				string[] sSIPStackAbvNames = {"f: ", "t: ", "i: ", "k: ", "m: ", "c: ", "l: "};
				string[] sSIPStackFullNames = {"From: ", "To: ", "Call-ID: ", "Supported: ", "Contact: ", "Content-Type: ", "Content-Length: "};

				string sLineFeed;

				if (sSIPMessageInput == null)
					return "";

				foreach (string sSIPStackAbvName in sSIPStackAbvNames)
				{
					iLastIndex = 0;

					iIndex++;

					do
					{
						iMatchIndex = sSIPMessageInput.IndexOf(sSIPStackAbvName, iLastIndex);
						if (iMatchIndex >= 0)
						{
							iLastIndex = iMatchIndex + 1;
							// A match is replaced only when the character before it is a line
							// feed, so "f: " inside "Ref: " is left alone. Example: "...\r\ni:
							// abc" becomes "...\r\nCall-ID: abc". A match at position 0 makes
							// Substring throw, and the catch then returns the text as it stands.
							sLineFeed = sSIPMessageInput.Substring(iMatchIndex - 1, 1);

							// Make Sure we have en Lineend before the abreviation - So it is NOT part of a word
							if (sLineFeed[0] == '\n')
							{
								// Each short form is exactly 3 characters, so removing 3 and
								// inserting the full name replaces the label in place. iLastIndex
								// = iMatchIndex + 1 resumes the search past this spot, so a replaced
								// label is never matched again.
								sSIPMessageInput = sSIPMessageInput.Remove(iMatchIndex, 3);
								sSIPMessageInput = sSIPMessageInput.Insert(iMatchIndex, sSIPStackFullNames[iIndex - 1]);
							}
						}
					} while (iMatchIndex != -1);
				}

				return sSIPMessageInput;
			}
			catch (Exception)
			{
				// sSIPMessageInput is reassigned after each replacement, so this returns the
				// partly expanded text rather than the input as passed in.
				return sSIPMessageInput;
			}
		}
	}
}
