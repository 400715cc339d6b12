/*
 * Runs one channel's side of a SIP call over UDP and relays the call's RTP audio between two
 * endpoints. SIPInvite sends an INVITE with an SDP offer and stores the target, credentials and
 * caller ID in fields. WaitForEventNotification then reads replies on the same udpClient and
 * passes each one to RespondToInviteSIPMessage until the wanted event arrives, time runs out, or
 * the relay's silence detector sets bSentByeToVoIPProvider. StartRTPRecvRelayPort binds a relay
 * socket whose callback, OnRTPRelayReceive, forwards each datagram to the other party, tracks
 * silence and buffers audio in memory; CloseRTPPort later appends that buffer to the recording
 * file. StartPrimarySIPPort listens on 5060 with OnReceive re-arming after every datagram, and
 * each stop method sets its stop flag before closing the socket so the pending callback ends
 * instead of re-arming.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using System.IO;
namespace fenrilia
{
    public partial class BelraVio
    {
		/// <summary>
		/// Returns the event code produced by the last message handled, EV_NONE when nothing usable
		/// arrived or a socket error occurred, or EV_CALL_DISCONNECTED. Timeouts above 200 use
		/// blocking receives, and 200 or less uses a single poll. It reads and writes the shared
		/// iCallMessageResponse, so callers see the same value in that field afterwards.
		/// </summary>
		public int WaitForEventNotification(int iWaitTimeout, int iSIPEvent, string sTrackID)
		{
			string message = "";
			bool bDataReady = false;
			bool bReceiveTimedOut = false;
			bool bOnlySleepTimer = false;


			LogMessage(iCurrentChannelNum, 0, LF_INFO, "WFNO", bTurnOffLogging);
			try
			{
				// Before the channel is initialized there is no call to wait on, so the caller is
				// told the call is disconnected without touching the socket.
				if (bSIPChannelIsInitialized == false)
				{
					iCallMessageResponse = EV_CALL_DISCONNECTED;

					return iCallMessageResponse;
				}





				// Above 200 the method loops over blocking receives until the requested event is
				// seen. A timeout of exactly 200 goes to the poll branch below.
				if (iWaitTimeout > 200)
				{
					LogMessage(iCurrentChannelNum, 0, LF_INFO, "WaitForEventNotification Event(" + iSIPEvent.ToString() + ") Timeout(" + iWaitTimeout.ToString() + ") sTrackID(" + sTrackID.ToString() + ")", bTurnOffLogging);
					//this portion of the code is used to recieve any invite messages
					if (iWaitTimeout == 3600000)  //by sending 3600000 into the function it is known to send in sleep mode
					{
						// A one-second receive timeout lets the loop wake every second to re-check
						// bExitSystem and bSentByeToVoIPProvider, even when no message arrives.
						udpClient.Client.ReceiveTimeout = 1000;
						bOnlySleepTimer = true;
					}
					else
					{
						// With any other long timeout, a receive that times out throws out of the
						// loop to the outer catch, which returns EV_NONE without logging.
						udpClient.Client.ReceiveTimeout = iWaitTimeout;
					}

					//this is used to recieve the acknowledgement
					do
					{
						// Reset on every pass so that a timeout from the previous pass does not
						// suppress handling of a message that arrives now.
						bReceiveTimedOut = false;

						if (bOnlySleepTimer == true)
						{
							try
							{
								message = System.Text.Encoding.Default.GetString(udpClient.Receive(ref ipeSender));
							}
							catch (SocketException sockex)
							{
								// In sleep mode only a receive timeout is tolerated. It just
								// repeats the loop, while any other socket error ends the wait
								// with EV_NONE.
								if (String.Compare(sockex.SocketErrorCode.ToString(), "TimedOut") == 0)
								{
									bReceiveTimedOut = true;
								}
								else
								{
									LogMessage(iCurrentChannelNum, 0, LF_INFO, "WaitForEventNotification - exception - ERROR CODE (" + sockex.SocketErrorCode.ToString() + ") -- Event(" + iSIPEvent.ToString() + ") Timeout(" + udpClient.Client.ReceiveTimeout.ToString() + ") sTrackID(" + sTrackID.ToString() + ")", bTurnOffLogging);
									return EV_NONE;
								}
							}
						}
						else
						{
							message = System.Text.Encoding.Default.GetString(udpClient.Receive(ref ipeSender));
						}

						//this is used to validate the content again


						if (bReceiveTimedOut == false)
						{
							// Each received message is handed to the reply handler with the call
							// data that SIPInvite stored. The result is compared against iSIPEvent
							// in the loop condition, so the loop keeps going through unrelated
							// replies.
							iCallMessageResponse = RespondToInviteSIPMessage(sCurrentPhoneSystemIPAddress, sInviteUsername, sInvitePassword, message, udpClient,
							sInviteCallerID);
						}
					} while ((bExitSystem == false) && (iCallMessageResponse != iSIPEvent) && (bSentByeToVoIPProvider == false));


					// The silence detector in OnRTPRelayReceive raises this flag. It is consumed
					// here, set back to false, and turned into a disconnect so the next wait does
					// not see it again.
					if (bSentByeToVoIPProvider == true)
					{
						bSentByeToVoIPProvider = false;
						iCallMessageResponse = EV_CALL_DISCONNECTED;
					}

					return iCallMessageResponse;

				}
				else
				{
					// Poll takes microseconds, so the millisecond timeout is multiplied by 1000.
					// For example, 150 becomes 150000. At most one datagram is read and handled,
					// and EV_NONE is returned when none is ready.
					bDataReady = udpClient.Client.Poll(iWaitTimeout * 1000, SelectMode.SelectRead);
					LogMessage(iCurrentChannelNum, 0, LF_INFO, "WaitForEventNotification Poll/Socket Info(" + bDataReady.ToString() + ")[" + sTrackID + "]", bTurnOffLogging);

					if (bDataReady == true)
					{
						message = System.Text.Encoding.Default.GetString(udpClient.Receive(ref ipeSender));
						iCallMessageResponse = RespondToInviteSIPMessage(sCurrentPhoneSystemIPAddress, sInviteUsername, sInvitePassword, message, udpClient,
						sInviteCallerID);
						return iCallMessageResponse;
					}

					return EV_NONE;
				}


			}
			catch (SocketException sockex)
			{
				// Timeouts are the normal way a long wait ends, so only other socket errors are
				// logged.
				if (String.Compare(sockex.SocketErrorCode.ToString(), "TimedOut") != 0)
				{
					LogMessage(iCurrentChannelNum, 0, LF_ERROR, "WaitForEventNotification exception[1]:" + sockex.SocketErrorCode.ToString(), bTurnOffLogging);
				}

				return EV_NONE;
			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_ERROR, "WaitForEventNotification exception[2]:" + ex.ToString(), bTurnOffLogging);
				return EV_NONE;
			}
		}



		/// <summary>
		/// Returns true once the INVITE has been sent and false if any step throws. The caller must
		/// then use WaitForEventNotification to learn the outcome. The values stored in fields here
		/// are what the reply handler and Calculate407ResponseInvite read later.
		/// </summary>
		public bool SIPInvite(string sPhoneNumber, string sPhoneSystemIPAddress, string sUserName, string sPassword, string sCallerIDLabel, bool bHold, int iInviteAudioPort, int iInviteSIPClientPort, bool bPrimaryCall)
		{
			string strInvite = "";
			string strToHeader = "";

			try
			{

				dtCurrentDateTime = System.DateTime.Now;
				if (bPrimaryCall == true)
				{
					// Only a primary call resets the recording byte count, which OnRTPRelayReceive
					// increases by 160 for each frame it writes.
					iSizeOfRecordingData = 0;
					LogMessage(iCurrentChannelNum, 0, LF_INFO, "SIPInvite::Recording Path[" + sRecFileName + "]", bTurnOffLogging);
				}



				// Connecting fixes the default destination, so the Send below needs no endpoint.
				udpClient.Connect(sPhoneSystemIPAddress, iInviteSIPClientPort);

				iTryInvite = 0;
				// These fields carry the call's target and credentials to later replies, challenge
				// responses and WaitForEventNotification.
				sInvitePhoneNumber = sPhoneNumber;
				sCurrentPhoneSystemIPAddress = sPhoneSystemIPAddress;
				sInviteUsername = sUserName;
				sInvitePassword = sPassword;
				sInviteCallerID = sCallerIDLabel;
				iGblInviteAudioPort = iInviteAudioPort;
				// The Call-ID is made from the current millisecond, second, minute and hour, then
				// the dialled number and the channel number, all joined without separators.
				sRegistrationCallerIDTag = System.DateTime.Now.Millisecond.ToString() + System.DateTime.Now.Second.ToString() + System.DateTime.Now.Minute.ToString() + System.DateTime.Now.Hour.ToString() + sInvitePhoneNumber + iCurrentChannelNum.ToString();
				// The branch starts with the z9hG4bK prefix that SIP uses for branch values,
				// followed by an MD5 of the channel port and the current time. This gives each
				// INVITE a new branch.
				sRegisterBranch = "z9hG4bK-" + CalculateMD5HashToHex(iChannelPort.ToString() + System.DateTime.Now.ToString());


				// A new call gets a fresh From tag and no To tag. A hold request reuses the
				// existing From tag and adds the phone system's tag to To, so it is sent inside
				// the existing dialog.
				if (bHold == false)
				{
					strToHeader = "To: \"" + sInvitePhoneNumber + "\" <sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ">\r\n";
					sRegistrationTag = CreateShortTag();
					bCallOnHold = false;

				}
				else
				{
					strToHeader = "To: \"" + sInvitePhoneNumber + "\" <sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + ">;tag=" + sPhoneSystemTag + "\r\n";
					bCallOnHold = true;
				}

				string sRTPMAP = "";
				// PCMU is offered as static payload 0. Any other codec setting gets an rtpmap line
				// for payload 8.
				if (String.Compare(sPCM_ULAW_ALAW, "PCMU") == 0)
				{
					sRTPMAP = "a=rtpmap:0 " + sPCM_ULAW_ALAW + "/8000\r\n";
				}
				else
				{
					sRTPMAP = "a=rtpmap:8 " + sPCM_ULAW_ALAW + "/8000\r\n";
				}
				string sRTPPayload = String.Compare(sPCM_ULAW_ALAW, "PCMA") == 0 ? "8" : "0"; //A-law is offered as the payload its rtpmap line names


				// CSeq rises by one per INVITE. iGlobalCounter serves as both the SDP session id
				// and its version.
				iSequenceInviteCounters++;
				iGlobalCounter++;
				// This copy of the SDP body is used only to compute Content-Length. The body
				// actually sent is written out again at the end of strInvite, so the two texts
				// must be kept identical.
				string strInviteMessage =
				"v=0\r\no=belravio " + iGlobalCounter.ToString() + " " + iGlobalCounter.ToString() + " IN IP4 " + sContactIPAddress + "\r\ns=-\r\nc=IN IP4 " + sContactIPAddress + "\r\nt=0 0\r\nm=audio " + iInviteAudioPort.ToString() + " RTP/AVP " + sRTPPayload + " 101\r\n" + sRTPMAP + "a=rtpmap:101 telephone-event/8000\r\na=fmtp:101 0-15\r\n\r\n";

				// Payload 101 is offered as telephone-event covering events 0 to 15, alongside the
				// chosen audio payload.
				strInvite = "INVITE sip:" + sInvitePhoneNumber + "@" + sPhoneSystemIPAddress + " SIP/2.0\r\nVia: SIP/2.0/UDP " + sIPAddress + ":" + iChannelPort.ToString() + ";branch=" + sRegisterBranch + ";rport\r\nFrom: \"" +
				sInviteCallerID + "\" <sip:" + sInviteCallerID + "@" + sPhoneSystemIPAddress + ">;tag=" + sRegistrationTag + "\r\n" + strToHeader + "Contact: <sip:" + sUserName + "@" + sContactIPAddress + ":" + iChannelPort.ToString() + ">\r\n" +
				"Call-ID: " + sRegistrationCallerIDTag + "@" + sIPAddress + ".\r\n" +
				"CSeq: " + iSequenceInviteCounters.ToString() + " INVITE\r\nAllow: INVITE, ACK, CANCEL, OPTIONS, BYE, REFER, NOTIFY, MESSAGE, SUBSCRIBE, INFO\r\nUser-Agent: PrileDor SIP Stack\r\nContent-Type: application/sdp\r\nContent-Length: " + strInviteMessage.Length.ToString() + "\r\nMax-Forwards: 70\r\n\r\n" +
				"v=0\r\no=belravio " + iGlobalCounter.ToString() + " " + iGlobalCounter.ToString() + " IN IP4 " + sContactIPAddress + "\r\ns=-\r\nc=IN IP4 " + sContactIPAddress + "\r\nt=0 0\r\nm=audio " + iInviteAudioPort.ToString() + " RTP/AVP " + sRTPPayload + " 101\r\n" + sRTPMAP + "a=rtpmap:101 telephone-event/8000\r\na=fmtp:101 0-15\r\n\r\n";


				// Cleared before each INVITE so that a challenge from an earlier attempt does not
				// carry over to this one.
				bProxyAuthenticationWasRequired = false;

				// Set before sending, so the shared response field reads as dialing until a reply
				// replaces it.
				iCallMessageResponse = EV_CALL_DIALING;

				// Encode the data string into a byte array.
				byte[] msgInvite = System.Text.Encoding.ASCII.GetBytes(strInvite);

				// Send the data through the socket.
				udpClient.Send(msgInvite, msgInvite.Length);

				if (bHold == false)
				{
					LogMessage(iCurrentChannelNum, 0, LF_INFO, "---------------------------------Start Call---------------------------------", bTurnOffLogging);
				}
				LogMessage(iCurrentChannelNum, 0, LF_INFO, "SIPInvite::Sent Message[" + strInvite + "]", bTurnOffLogging);

				SIPLogMessageOnly(iCurrentChannelNum, "-------------------------------------------------", bTurnOffLogging);
				SIPLogMessageOnly(iCurrentChannelNum, "------------------- START CALL ------------------", bTurnOffLogging);
				SIPLogMessageOnly(iCurrentChannelNum, "-------------------------------------------------", bTurnOffLogging);
				SIPLogMessageOnly(iCurrentChannelNum, "SENT[" + strInvite + "]", bTurnOffLogging);


				return true;
			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in SIPInvite ----[" + ex.ToString() + "]", bTurnOffLogging);
				return false;
			}
		}


		/// <summary>
		/// Builds the digest response as
		/// MD5(MD5(user:realm:password):nonce:MD5(REGISTER:sip:host:5060)), with no qop values. The
		/// realm comes from the sRegisterRealm field, and the port in the hashed URI is always
		/// 5060. Returns null if hashing throws.
		/// </summary>
		private string Calculate407ResponseRegister(string sNonce, string sPhoneSysIP, string sUserName, string sPassword)
		{
			//hashStr=md5(username:realm:password) -- OBTAIN HASH
			//hashStr2=md5(REGISTER:sip:host:5060) -- OBTAIN HASH

			try
			{
				string hashStr = CalculateMD5HashToHex(sUserName + ":" + sRegisterRealm + ":" + sPassword
				);

				string hashStr2 = CalculateMD5HashToHex(
				"REGISTER" + ":" + "sip:" + sPhoneSysIP + ":" + "5060");

				string response = CalculateMD5HashToHex(hashStr + ":" + sNonce + ":" + hashStr2);

				return response;
			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in Calculate407ResponseRegister ----[" + ex.ToString() + "]", bTurnOffLogging);
				return null;
			}
		}

		/// <summary>
		/// Uses the same digest formula, but the URI hashed is the INVITE target built from the
		/// sInvitePhoneNumber field. For that reason SIPInvite must have run before this method.
		/// Returns null if hashing throws.
		/// </summary>
		private string Calculate407ResponseInvite(string sNonce, string sPhoneSysIP, string sUserName, string sPassword)
		{
			//The sNonce string must be the nonce in the challenge response

			//hashStr=md5(username:realm:password) -- OBTAIN HASH
			//hashStr2=md5(INVITE:sip:" + sInvitePhoneNumber + "@" + sPhoneSysIP + ")

			try
			{
				string hashStr = CalculateMD5HashToHex(sUserName + ":" + sRegisterRealm + ":" + sPassword);

				string hashStr2 = CalculateMD5HashToHex("INVITE" + ":" + "sip:" + sInvitePhoneNumber + "@" + sPhoneSysIP);

				string response = CalculateMD5HashToHex(hashStr + ":" + sNonce + ":" + hashStr2);

				return response;

			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in Calculate407ResponseInvite ----[" + ex.ToString() + "]", bTurnOffLogging);
				return null;
			}
		}


		/// <summary>
		/// Produces the same 32 hex digits as CalculateMD5HashToHex, but in upper case. The input
		/// is ASCII-encoded and the hasher and builder are fields reused across calls, so calls
		/// must not overlap.
		/// </summary>
		private string CalculateMD5HashToHexUPPER(string input)
		{
			try
			{
				// convert string to bytes
				byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);

				// Compute Hash
				byte[] hash = md5CalculateMD5HashToHexUPPER.ComputeHash(inputBytes);


				// convert hexadecimal digest to string
				sbCalculateMD5HashToHexUPPER.Clear();
				foreach (byte b in hash)
				{
					sbCalculateMD5HashToHexUPPER.AppendFormat("{0:x2}", b);
				}

				return sbCalculateMD5HashToHexUPPER.ToString().ToUpper();
			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in CalculateMD5HashToHexUPPER ----[" + ex.ToString() + "]", bTurnOffLogging);
				return null;
			}
		}


		/// <summary>
		/// Returns the MD5 of the ASCII bytes as 32 lower-case hex digits, two per byte. It returns
		/// null on failure. Like the upper-case variant, it reuses a shared hasher and builder.
		/// </summary>
		private string CalculateMD5HashToHex(string input)
		{
			try
			{
				// convert string to bytes
				byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);

				// Compute Hash
				byte[] hash = md5CalculateMD5HashToHex.ComputeHash(inputBytes);

				// convert hexadecimal digest to string
				sbCalculateMD5HashToHex.Clear();
				foreach (byte b in hash)
				{
					sbCalculateMD5HashToHex.AppendFormat("{0:x2}", b);
				}

				return sbCalculateMD5HashToHex.ToString();
			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in CalculateMD5HashToHex ----[" + ex.ToString() + "]", bTurnOffLogging);
				return null;
			}
		}


		/// <summary>
		/// bSIPStopped is set before the socket closes, so the pending OnReceive callback logs the
		/// stop instead of posting another receive.
		/// </summary>
		public void StopSIPPrimarySIPPort()
		{
			try
			{
				StopPrimaryMediaTimer();
				bSIPStopped = true;
				mainSocket.Close(); //close the port so that no more datagrams are recieved
			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_ERROR, "StopSIPPrimarySIPPort - Exception [" + ex.ToString() + "]", bTurnOffLogging);
			}
		}


		/// <summary>
		/// The stop flag is set before closing, so the callback that the close triggers does not
		/// re-arm. When recording is on, the frames buffered in memory are then written in one
		/// block to the recording file.
		/// </summary>
		public void CloseRTPPort()
		{
			try
			{
				bStopRTPReceive = true;
				RTPSocket.Close(); //close the port so that no more datagrams are recieved



				if (mbCallRecordingOn == true)
				{
					msRTPstream.Flush();
					// GetBuffer may hold unused capacity past the data, so only Length bytes are
					// written.
					bwRecordToFileRTP.Write(msRTPstream.GetBuffer(), 0, (int)msRTPstream.Length);
					bwRecordToFileRTP.Close();
					fsRecordingRTP.Close();
					bwRecordingRTP.Close();
					msRTPstream.Close();
				}


				LogMessage(iGlobalSrcRTPport, 0, LF_INFO, "CloseRTPPort - RTP port closed", bTurnOffLogging);
			}
			catch (Exception ex)
			{
				LogMessage(iGlobalSrcRTPport, 0, LF_ERROR, "CloseRTPPort exception:" + ex.ToString(), bTurnOffLogging);
			}
		}


		public void RTPTransmitThread(object pForm)
		{
		}


		//Callback fired when an RTP datagram arrives on the relay port;
		//it forwards the datagram to the other party and records it.
		private void OnRTPRelayReceive(IAsyncResult ar)
		{
			int iBytesReceived = 0;
			int iLogLevel = 0;
			bool bRecordedFromSideOne = false;
			bool bRecordedFromSideTwo = false;
			try
			{
				// Once a stop method has set the flag, the callback does not re-arm, and the
				// receive chain ends.
				if (bStopRTPReceive == false)
				{
					EndPoint epSenderRTPRelay;

					//Prepare the received dtagram to be transmitted to the client
					epSenderRTPRelay = new IPEndPoint(IPAddress.Any, iGlobalSrcRTPport);

					// If completing the receive throws, the byte count stays 0 and the sender
					// stays the placeholder endpoint. No side then matches, so nothing is
					// forwarded.
					try
					{
						iBytesReceived = RTPSocket.EndReceiveFrom(ar, ref epSenderRTPRelay); //This is the method that finishes the asynchronous operation
					}
					catch (Exception)
					{
					}

					// iLogLevel marks progress for the error logs: 1 after receive, 4 and 5 around
					// forwarding from side one, 6 and 7 around side two, and 8 before re-arming.
					iLogLevel = 1;


					//count the number of discrete samples per frame

					int iMeasureOfSilence = 130;
					int iCountDiscreteSamples = 0;
					// The scan skips the 12-byte RTP header and stops 12 bytes before the end. For
					// a 172-byte datagram it checks bytes 12 to 159, which is 148 bytes, counting
					// those in the ranges 220-255, 90-127 or 30-65.
					for (int iCountDiscreteIteration = 12; iCountDiscreteIteration < iBytesReceived - 12; iCountDiscreteIteration++)
					{
						if (!((Convert.ToInt32(byteData[iCountDiscreteIteration]) < 220 || Convert.ToInt32(byteData[iCountDiscreteIteration]) > 255) && (Convert.ToInt32(byteData[iCountDiscreteIteration]) < 90 || Convert.ToInt32(byteData[iCountDiscreteIteration]) > 127) && (Convert.ToInt32(byteData[iCountDiscreteIteration]) < 30 || Convert.ToInt32(byteData[iCountDiscreteIteration]) > 65))) iCountDiscreteSamples++;
					}

					// A frame with 145 or more counted bytes is treated as silent. Any other frame
					// resets the run of consecutive silent frames.
					if (iCountDiscreteSamples >= 145)
					{
						iCheckCountSilence++;
						// The run counter is not reset at 1000, so every silent frame after the
						// 1000th adds one chunk. Chunks are not cleared by sound, so they add up
						// across long silent runs.
						if (iCheckCountSilence >= 1000)
						{
							iCountChunkOfSilence++;
							// With one unbroken run, chunk 15000 is reached at the 15999th
							// consecutive silent frame. Frames from both sides count toward the
							// same run.
							if (iCountChunkOfSilence >= 15000)
							{
								if (bNotifiedThatSilenceHasBeenToLong == false)
								{
									LogMessage(iGlobalSrcRTPport, 0, LF_INFO, "DISCONNECTING CALL - BECAUSE OF LONG PERIOD OF SILENCE = iCountChunkOfSilence[" + iCountChunkOfSilence + "]", bTurnOffLogging);
									bNotifiedThatSilenceHasBeenToLong = true;
									// This flag ends the loop in WaitForEventNotification, which
									// turns it into EV_CALL_DISCONNECTED. The check on the
									// notified flag means it is raised once per relay.
									bSentByeToVoIPProvider = true;
								}
							}
						}
					}
					else
					{
						iCheckCountSilence = 0;
					}

					// A datagram from endpoint one, matched on both port and address text, is
					// forwarded unchanged to endpoint two.
					if ((iPassedDestPortOne == ((IPEndPoint)epSenderRTPRelay).Port) && (String.Compare(sPassedDestAddressOne, ((IPEndPoint)epSenderRTPRelay).Address.ToString()) == 0))
					{
						iLogLevel = 4;
						RTPSocket.SendTo(byteData, iBytesReceived, SocketFlags.None, new IPEndPoint(IPAddress.Parse(sPassedDestAddressTwo), iPassedDestPortTwo));
						iLogLevel = 5;
						// Only frames with at most 130 counted bytes are recorded directly.
						// Louder-looking frames instead count toward silence for recording.
						if ((mbCallRecordingOn == true) && (iCountDiscreteSamples <= iMeasureOfSilence))
						{
							// The 160 payload bytes after the 12-byte header are buffered in
							// memory and written to the file by CloseRTPPort.
							bwRecordingRTP.Write(byteData, 12, 160);
							iSizeOfRecordingData = iSizeOfRecordingData + 160;
							bRecordedFromSideOne = true;
							iWasLastRTPPacketSound = 0;
							iCountSilenceInTheRelayForRecording = 0;
						}
						else
						{
							iCountSilenceInTheRelayForRecording++;
						}
					}
					else if ((iPassedDestPortTwo == ((IPEndPoint)epSenderRTPRelay).Port) && (String.Compare(sPassedDestAddressTwo, ((IPEndPoint)epSenderRTPRelay).Address.ToString()) == 0))
					{
						// This mirrors side one: traffic from endpoint two goes to endpoint one,
						// with the same recording rule.
						iLogLevel = 6;
						RTPSocket.SendTo(byteData, iBytesReceived, SocketFlags.None, new IPEndPoint(IPAddress.Parse(sPassedDestAddressOne), iPassedDestPortOne));
						iLogLevel = 7;
						if ((mbCallRecordingOn == true) && (iCountDiscreteSamples <= iMeasureOfSilence))
						{
							bwRecordingRTP.Write(byteData, 12, 160);
							iSizeOfRecordingData = iSizeOfRecordingData + 160;
							bRecordedFromSideTwo = true;
							iWasLastRTPPacketSound = 0;
							iCountSilenceInTheRelayForRecording = 0;

						}
						else
						{
							iCountSilenceInTheRelayForRecording++;
						}
					}

					// Frames that were not recorded above are partly kept. After four in a row one
					// is written and the counter drops to 3, so from then on every second
					// unrecorded frame is written until a recorded frame resets the counter to 0.
					if (mbCallRecordingOn == true)
					{
						if (bRecordedFromSideOne == false && bRecordedFromSideTwo == false && iWasLastRTPPacketSound >= 4)
						{
							bwRecordingRTP.Write(byteData, 12, 160);
							iSizeOfRecordingData = iSizeOfRecordingData + 160;
							iWasLastRTPPacketSound = 3;
						}
						else if (bRecordedFromSideOne == false && bRecordedFromSideTwo == false && iWasLastRTPPacketSound <= 3)
						{
							iWasLastRTPPacketSound++;
						}
					}


					//Start listening to receive possibly more data from the client application
					iLogLevel = 8;

					// A new 172-byte buffer is allocated for each receive, so the data just
					// handled is not overwritten while a new receive is pending.
					byteData = new byte[172];
					RTPSocket.BeginReceiveFrom(byteData, 0, byteData.Length, SocketFlags.None, ref epSenderRTPRelay, new AsyncCallback(OnRTPRelayReceive), null);

				}
				else
				{
					LogMessage(iGlobalSrcRTPport, 0, LF_INFO, "RTP Info collect stopped.", bTurnOffLogging);
				}
			}
			catch (ObjectDisposedException ode)
			{
				LogMessage(iGlobalSrcRTPport, 0, LF_ERROR, "OnRTPRelayReceive-ObjectDisposedException[" + iLogLevel.ToString() + "]: " + ode.ToString(), bTurnOffLogging);
			}
			catch (Exception ex)
			{
				LogMessage(iGlobalSrcRTPport, 0, LF_ERROR, "OnRTPRelayReceive-Exception[" + iLogLevel.ToString() + "]: " + ex.ToString(), bTurnOffLogging);

				// After an unexpected error the relay tries to keep receiving with a fresh buffer,
				// and only a failure of this restart ends it.
				try
				{
					EndPoint epSenderRTPRelay;

					//Prepare the received dtagram to be transmitted to the client
					epSenderRTPRelay = new IPEndPoint(IPAddress.Any, iGlobalSrcRTPport);
					byteData = new byte[172];
					RTPSocket.BeginReceiveFrom(byteData, 0, byteData.Length, SocketFlags.None, ref epSenderRTPRelay, new AsyncCallback(OnRTPRelayReceive), null);
				}
				catch (Exception ees)
				{
					LogMessage(iGlobalSrcRTPport, 0, LF_ERROR, "OnRTPRelayReceive-Failed to restart RTP relay-Exception[" + iLogLevel.ToString() + "]: " + ees.ToString(), bTurnOffLogging);
				}
			}
		}


		/// <summary>
		/// Starts relaying between two fixed endpoints through a socket bound on iSrcPort. It also
		/// resets the silence counters and, when asked, opens the recording streams. Errors are
		/// logged, and the socket and file opened so far are closed.
		/// </summary>
		public void StartRTPRecvRelayPort(int iSrcPort, int iDestPortOne, string sDestAddressOne, int iDestPortTwo, string sDestAddressTwo, string sSerialNumber, bool bCallRecordingOn)
		{
			try
			{
				// Without the expected serial number the method returns silently, and no socket or
				// recording is set up.
				if (String.Compare(sSerialNumber, "YOUR-SERIAL-NUMBER") != 0)
				{
					return;
				}


				bStopRTPReceive = false;

				iPassedDestPortOne = iDestPortOne;
				iPassedDestPortTwo = iDestPortTwo;
				sPassedDestAddressOne = sDestAddressOne;
				sPassedDestAddressTwo = sDestAddressTwo;

				iGlobalSrcRTPport = iSrcPort;
				EndPoint epSrc = new IPEndPoint(IPAddress.Parse("0.0.0.0"), iSrcPort);

				LogMessage(iGlobalSrcRTPport, 0, LF_INFO, "Starting RTP Relay Channel on Port[" + iSrcPort.ToString() + "] to Destination ports[" + iDestPortOne.ToString() + "][" + iDestPortTwo.ToString() + "]", bTurnOffLogging);



				//Socket for receiving UDP datagram.
				RTPSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				RTPSocket.Bind(epSrc);


				dtSegmentDateTime = System.DateTime.Now;
				mbCallRecordingOn = bCallRecordingOn;
				// Frames collect in a memory stream during the call. The file is opened in append
				// mode, so closing the relay adds to an existing recording instead of replacing
				// it.
				if (mbCallRecordingOn == true)
				{
					msRTPstream = new MemoryStream();

					bwRecordingRTP = new BinaryWriter(msRTPstream);

					fsRecordingRTP = new FileStream(sRecFileName, FileMode.Append, FileAccess.Write);

					bwRecordToFileRTP = new BinaryWriter(fsRecordingRTP);
				}

				// Silence state is per relay, so a new relay starts with no silence counted and
				// can disconnect once again.
				bNotifiedThatSilenceHasBeenToLong = false;
				iCheckCountSilence = 0;
				iCountChunkOfSilence = 0;

				//Prepare the reception of the first dtagram from the client
				RTPSocket.BeginReceiveFrom(byteData, 0, byteData.Length, SocketFlags.None, ref epSrc, new AsyncCallback(OnRTPRelayReceive), null);
				LogMessage(iGlobalSrcRTPport, 0, LF_INFO, "RTP Relay Channel Started Primary[" + iSrcPort.ToString() + "]", bTurnOffLogging);

			}
			catch (Exception ex)
			{
				LogMessage(iGlobalSrcRTPport, 0, LF_INFO, "StartRTPRecvRelayPort Exception[" + iSrcPort.ToString() + "] Exception: " + ex.ToString(), bTurnOffLogging);
				// A failed start releases the port and the recording file it opened.
				if (RTPSocket != null) RTPSocket.Close();
				if (bCallRecordingOn == true && fsRecordingRTP != null) fsRecordingRTP.Close();
			}
		}


		public void RTPRelayReceiveThread(object pForm)
		{
		}

		/// <summary>
		/// This closes the relay like CloseRTPPort but does not write the buffered recording or
		/// close the recording streams.
		/// </summary>
		public void StopRTPPort()
		{
			try
			{
				bStopRTPReceive = true;
				RTPSocket.Close(); //close the port so that no more datagrams are recieved

				LogMessage(iGlobalSrcRTPport, 0, LF_INFO, "StopRTPPort - RTP port closed", bTurnOffLogging);
			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in CreateCallList ----[" + ex.ToString() + "]", bTurnOffLogging);
			}
		}






        /// <summary>
        /// Creates a periodic multimedia timer with a period of 20 and a resolution of 1. It also
        /// stores this instance in pOriginalInstance. Errors are logged rather than thrown.
        /// </summary>
        public void StartPrimaryMediaTimer()
        {
            try
            {
                mmTimer = new Multimedia.Timer();
                mmTimer.Mode = Multimedia.TimerMode.Periodic;
                mmTimer.Period = 20;
                mmTimer.Resolution = 1;
                pOriginalInstance = this;
                mmTimer.Start();
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "StartPrimaryMediaTimer-Exception: " + ex.ToString(), bTurnOffLogging);
            }
        }



        /// <summary>
        /// If the timer was never created, the null reference throws and is only logged.
        /// </summary>
        public void StopPrimaryMediaTimer()
        {
            try
            {
                mmTimer.Stop();
            }
            catch (Exception ex)
            {
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "StopPrimaryMediaTimer-Exception: " + ex.ToString(), bTurnOffLogging);
            }

        }






		/// <summary>
		/// Opens the shared SIP listener on UDP 5060 for all interfaces and starts the media timer
		/// first. A failure after the timer starts leaves the timer running.
		/// </summary>
		public void StartPrimarySIPPort()
		{
			try
			{

				// Logging for the primary listener uses 5060 as its channel number.
				iCurrentChannelNum = 5060;

				LogMessage(iCurrentChannelNum, 0, LF_INFO, "Starting SIP Stack Version: 7.01 for TORDEREL", bTurnOffLogging);

				StartPrimaryMediaTimer();
                
				mainSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

				// ReuseAddress is set before Bind so the bind can share a port that another socket
				// already uses.
				mainSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
				mainSocket.Bind(new IPEndPoint(IPAddress.Parse("0.0.0.0"), 5060));

				// Receiving is a chain: each OnReceive call ends its receive and posts the next
				// one.
				mainSocket.BeginReceive(byteDataSIPPrimaryIn, 0, byteDataSIPPrimaryIn.Length, SocketFlags.None, new AsyncCallback(OnReceive), null);

				LogMessage(iCurrentChannelNum, 0, LF_INFO, "SIP Stack Started", bTurnOffLogging);
			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_INFO, "StartSIP-Exception: " + ex.ToString(), bTurnOffLogging);
			}
		}




		/// <summary>
		/// Handles one datagram from port 5060 and then posts the next receive. It passes SIP
		/// messages to RespondToRegisterClientSIPMessage with the stored registration credentials
		/// and ignores that method's result.
		/// </summary>
		private void OnReceive(IAsyncResult ar)
		{
			try
			{
				if (bSIPStopped == false)
				{
				int iReceivedBytes = mainSocket.EndReceive(ar);

				string sReceivedMessage;

				sReceivedMessage = Encoding.Default.GetString(byteDataSIPPrimaryIn, 0, iReceivedBytes);

				LogMessage(iCurrentChannelNum, 0, LF_INFO, "Got SIP Message on Port 5060 Length[" + sReceivedMessage.Length.ToString() + "] Message [" + sReceivedMessage + "].", bTurnOffLogging);
				// Datagrams without "SIP/2.0" are skipped but still trigger a new receive.
				if (sReceivedMessage.IndexOf("SIP/2.0") >= 0)
				{
					// The Via value is read from after "SIP/2.0/UDP ", which is 12 characters
					// long, up to the first ';'. The result is treated as host or host:port.
					string sReceivingAddressPort = GetSIPMessageValueStartingAtVIAACK(sReceivedMessage, "SIP/2.0/UDP ", ";", 12);
					if (sReceivingAddressPort.IndexOf(":") == -1) sReceivingAddressPort += ":5060"; //A Via without a port means the default port

					string sReceivingAddress = sReceivingAddressPort.Substring(0, sReceivingAddressPort.IndexOf(":"));
					// Everything after the first ':' becomes the port text. For example,
					// host:52105 gives address host and port 52105. A non-numeric port makes
					// Convert.ToInt32 throw, and the error path re-arms the receive.
					string sReceivingPort = sReceivingAddressPort.Substring(sReceivingAddressPort.IndexOf(":") + 1, sReceivingAddressPort.Length - (sReceivingAddressPort.IndexOf(":") + 1));


					//START CALL
					if (sReceivedMessage.IndexOf("INVITE sip:") != -1)
					{
						// The per-call log channel is the sender's port minus 52100, so port 52105
						// logs under channel 5.
						SIPLogMessageOnly(Convert.ToInt32(sReceivingPort) - 52100, "---------------------------------------------------------------", bTurnOffLogging);
						SIPLogMessageOnly(Convert.ToInt32(sReceivingPort) - 52100, "--------------------- START INCOMING CALL ---------------------", bTurnOffLogging);
						SIPLogMessageOnly(Convert.ToInt32(sReceivingPort) - 52100, "---------------------------------------------------------------", bTurnOffLogging);
					}

					//ONGOING CALL
					SIPLogMessageOnly(Convert.ToInt32(sReceivingPort) - 52100, sReceivedMessage, bTurnOffLogging);

					//Listen for SIP messages
					bool bRespond = RespondToRegisterClientSIPMessage(sReceivingAddress, sUserNameRegister, sPasswordRegister, sReceivedMessage, udpClient,
					sCallerIDLabelRegister);
				}

				// A fresh 8192-byte buffer is posted, so the next datagram never lands in the one
				// just decoded.
				byteDataSIPPrimaryIn = new byte[8192];
				mainSocket.BeginReceive(byteDataSIPPrimaryIn, 0, byteDataSIPPrimaryIn.Length, SocketFlags.None, new AsyncCallback(OnReceive), null);

				LogMessage(iCurrentChannelNum, 0, LF_INFO, "--------------------------------END OF SIP REQUEST-------------------------------\r\n\r\n", bTurnOffLogging);
				}
				else
				{
					LogMessage(iCurrentChannelNum, 0, LF_INFO, "SIP Stack Stopped", bTurnOffLogging);
				}

			}
			catch (ObjectDisposedException ex)
			{
				// A disposed socket means the listener was closed, so no new receive is posted.
				LogMessage(iCurrentChannelNum, 0, LF_INFO, "OnReceive-Exception: " + ex.ToString(), bTurnOffLogging);
			}
			catch (Exception ex)
			{
				LogMessage(iCurrentChannelNum, 0, LF_INFO, "OnReceive-Exception: " + ex.ToString(), bTurnOffLogging);

				// Other errors re-arm the listener unless a stop was requested, so one bad message
				// does not end SIP reception.
				if (bSIPStopped == false)
				{
					try
					{
						//Keep listening for further SIP messages
						byteDataSIPPrimaryIn = new byte[8192];
						mainSocket.BeginReceive(byteDataSIPPrimaryIn, 0, byteDataSIPPrimaryIn.Length, SocketFlags.None, new AsyncCallback(OnReceive), null);
					}
					catch (Exception ees)
					{
						LogMessage(iCurrentChannelNum, 0, LF_INFO, "OnReceive-Failed to restart SIP listener-Exception: " + ees.ToString(), bTurnOffLogging);
					}
				}
			}
		}
    }
}
