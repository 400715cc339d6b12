/*
 * Streams audio to a remote peer as RTP over UDP: each packet is a 12-byte header followed by
 * exactly 160 payload bytes, sent from the instance's RTPSocket. CreateRTPResource binds that
 * socket, SendRTPPacket and its callers send through it, and StopRTPPort closes it.
 * PlayG711MediaFile opens the media file, hooks mmTimer_Tick to the shared timer and then blocks,
 * polling every 250 ms until a DTMF digit, the end of the file or a disconnect. The tick handler
 * and the playing method share state through instance fields: the reader, the channel, the
 * destination address and port, and the completion flags. A managed Multimedia.Timer raises the
 * ticks on thread pool threads.
 */
using System;
using System.IO;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Multimedia;

namespace fenrilia
{
    public partial class BelraVio
    {
        /// <summary>
        /// Per-call SIP details for an inbound call, held as raw strings, plus an event for that
        /// call's disconnect.
        /// </summary>
        public struct strIncomingCallInformation 
        {
            public string   sUniqueSIPCallerIDString;
            public string   sMyToInfo; 
            public string   sMyFromInfo;
            public string   sMyContactInfo;
            public string   sMyCSeqNo;
            public string   sMyTerminationInfo;
            /// <summary>
            /// A ManualResetEvent stays signaled once set until it is reset, so every waiter sees
            /// the disconnect, not just the first one.
            /// </summary>
            public ManualResetEvent hGotDisconnectedCall;
            public string   sSDPInfoFromInviteCIPAddressEquals;
            public string   sInboundCallFromCallerIDNumberOnly;
            public string   sSDPInfoFromInviteMAudioEquals;
            public string   sNegotiatedInboundAudioPort;
            public string   sClientsSIPPort;
            public string   sRegVia;
            public string   sCallerIDTag;
            public string   sRegContact;
        }

        /// <summary>
        /// These events are static, so every BelraVio instance shares them. This one and the
        /// silence event start signaled, so the first wait on them returns at once; the
        /// answering-machine event starts unsignaled.
        /// </summary>
        public static AutoResetEvent hEventGotRFC2833Tone = new AutoResetEvent(true);
        public static AutoResetEvent hEventGotAnsweringMachine = new AutoResetEvent(false);
        public static bool bGotAnsweringMachine = false;
        public static AutoResetEvent hEventGotSilenceAfterAnsweringMachine = new AutoResetEvent(true);

        /// <summary>
        /// Builds one 172-byte RTP packet in memory and sends it to sIPAddressClnt:iPortClnt. The
        /// sequence number and timestamp advance on every call that reaches them, even when the
        /// packet is then dropped for a wrong payload size.
        /// </summary>
        public void SendRTPPacket(byte[] byteRTPFileData,int iOriginatingResPort,string sIPAddressClnt,int iPortClnt)
        {
            int iStep =0;

            try
            {
                using (MemoryStream memStreamForRTPPacket = new MemoryStream())
                {
                    using (BinaryWriter writerForRTPPacket = new BinaryWriter(memStreamForRTPPacket))
                    {
                        iStep=1;

                        // The first two header bytes come from BitArrays converted by
                        // BitArrayToByteArray; the second is built from all-false bits.
                        BitArray bitArrayRTPHeader = new BitArray(new bool[]{false, false, false, false, false, false, false, true});
                        byte[] byteRTPHeader = BitArrayToByteArray(bitArrayRTPHeader);
                        writerForRTPPacket.Write(byteRTPHeader);
                        
                        iStep=2;
                        BitArray bitArrayRTPHeaderBit2 = new BitArray(new bool[]{false, false, false, false, false, false, false, false});
                        byte[] byteRTPHeaderBit2 = BitArrayToByteArray(bitArrayRTPHeaderBit2);
                        writerForRTPPacket.Write(byteRTPHeaderBit2);
                        
                        iStep=3;
                        // The counter is incremented before it is written, so the packet carries
                        // the new value. It is cast to short and swapped to network byte order.
                        usRTPSequenceNumber++;
                        writerForRTPPacket.Write((UInt16)(IPAddress.HostToNetworkOrder((short)usRTPSequenceNumber)));
                        
                        iStep=4;
                        // The timestamp advances 160 per packet, one unit per payload byte.
                        // Starting from 0, the first packet carries 160 and the second 320.
                        iIncrementTS = iIncrementTS+160;
                        writerForRTPPacket.Write((UInt32)(IPAddress.HostToNetworkOrder(iIncrementTS)));
                        
                        iStep=5;
                        // The header's 4-byte source identifier field holds the caller's resource
                        // port, in network byte order.
                        writerForRTPPacket.Write((UInt32)(IPAddress.HostToNetworkOrder(iOriginatingResPort)));
                        
                        iStep=6;

                        // Only a payload of exactly 160 bytes is sent. A shorter final read from
                        // the file, say 100 bytes, is discarded and nothing goes out.
                        if (byteRTPFileData.Length == 160)
                        {
                            writerForRTPPacket.Write(byteRTPFileData, 0, 160);
                        }
                        else
                        {
                            writerForRTPPacket.Close();
                            memStreamForRTPPacket.Close();
                            return;
                        }

                        writerForRTPPacket.Close();
                    }

                    iStep=7;
                    memStreamForRTPPacket.Flush();
                    // GetBuffer returns the stream's backing array, which can be longer than the
                    // data written, so exactly 172 bytes (12 of header plus 160 of payload) are
                    // copied out.
                    Byte[] RTPBuf = memStreamForRTPPacket.GetBuffer();
                    
                    iStep=8;
                    byte[] byteRTPPacketToSend = new byte[172];
                    byte[] byteRTPPayloadReceived = new byte[172];
                    Array.Copy(RTPBuf, byteRTPPacketToSend, 172);
                    Array.Copy(RTPBuf, 12, byteRTPPayloadReceived, 0, 160);
                    
                    iStep=9;
                    iStep=10;

                    // The packet leaves from RTPSocket, so its source port is the one
                    // CreateRTPResource bound.
                    int iSentBytes =RTPSocket.SendTo(byteRTPPacketToSend, 0, byteRTPPacketToSend.Length, SocketFlags.None, new IPEndPoint(IPAddress.Parse(sIPAddressClnt), iPortClnt));
                    memStreamForRTPPacket.Close();
                    
                    iStep=11;
                }
            }
            catch(Exception except)
            {
                // iStep in the log shows how far packet building got before the failure.
                LogMessage(iOriginatingResPort, 0, LF_ERROR, "---- Exception in SendRTPPacket ----iStep["+iStep.ToString()+"]["+except.ToString()+"]",bTurnOffLogging);
            }
        }
        /// <summary>
        /// Sends a single packet of silence, 160 bytes each set to 0xFF, to the current destination
        /// fields. Callers must repeat it to fill a gap.
        /// </summary>
        public void PlaySilenceRTPPackets(int iOriginatingResPort)
        {
            try
            {
                //Play Silence
                byte[] byteG711SilenceArray = new byte[160];
              
                for (int index=0;index<160;index++)
                {
                    byteG711SilenceArray[index] = 0xFF;
                }
                // Convert.ToInt32 runs in this method's try block, so a non-numeric sDestAudioPort
                // is logged here instead of in SendRTPPacket.
                SendRTPPacket(byteG711SilenceArray,iOriginatingResPort,sOnClientOKAudioIPAddress,System.Convert.ToInt32(sDestAudioPort));
            }
            catch(Exception e)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in BelraVio ----["+e.ToString()+"]",bTurnOffLogging);
            }
        }
        /// <summary>
        /// Runs on each timer tick and sends the next 160 bytes of the open media file. It returns
        /// quietly while no reader exists.
        /// </summary>
        private void mmTimer_Tick(System.Object sender, EventArgs e)
        {
            byte[] byteReadRTPFromFile;
            try
            {
                if (brG711FileReader == null)
                {
                    return;
                }

                // ReadBytes returns fewer bytes near the end of the file, and SendRTPPacket drops
                // a short chunk. Only an empty read sets the completion flag that ends
                // PlayG711MediaFile's wait loop.
                if ((byteReadRTPFromFile = brG711FileReader.ReadBytes(160)).Length != 0)
                {
                    SendRTPPacket(byteReadRTPFromFile, iTimerChannel, sOnClientOKAudioIPAddress,System.Convert.ToInt32(sDestAudioPort));
                }
                else
                {
                    bG711MediaFileComplete = true;
                    return;
                }
            }
            catch(Exception except)
            {
                LogMessage(iGlobalRTPport, 0, LF_ERROR, "---- Exception in mmTimer_Tick ----["+except.ToString()+"]",bTurnOffLogging);
            }
        }
        
        /// <summary>
        /// Plays a media file synchronously: the timer handler does the sending while this thread
        /// waits, then unhooks the handler and closes the file.
        /// </summary>
        public void PlayG711MediaFile(string sFileName, int iOriginatingResPort, string sIPAddressClnt, int iPortClnt, string sSerialNumber)
        {
            int iStep = 0;

            try
            {
                // The comparison is case-sensitive; any other value makes the method return before
                // logging or playing anything.
                if (string.Compare(sSerialNumber,
                        "SERIAL_NUMBER_PLACEHOLDER",
                        false) != 0)
                    return;

                LogMessage(iOriginatingResPort, 0, LF_INFO, "PlayG711MediaFile - Filename[" + sFileName + "] Client IP Address[" + sIPAddressClnt + "] Client Port["+iPortClnt.ToString()+"]",bTurnOffLogging);
                
                iStep=1;

                // The handler goes onto pOriginalInstance's timer, so ticks from that shared timer
                // drive this instance's playback.
                pOriginalInstance.mmTimer.Tick += new EventHandler(mmTimer_Tick);
                iStep = 2;

                iTimerChannel = iOriginatingResPort; //save the iOriginatingResPort to a global so this event handler knows which timer this corresponds to
                sOnClientOKAudioIPAddress = sIPAddressClnt; sDestAudioPort = iPortClnt.ToString(); //mmTimer_Tick sends to these, for inbound calls too
                bGotGoodDTMFDigit = false;
                bG711MediaFileComplete = false;

                // FileShare.Read lets other readers open the same file while it plays.
                FileStream fileTimerStream = new FileStream(sFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                brG711FileReader = new BinaryReader(fileTimerStream);
    
                // The first 58 bytes are consumed before streaming begins.
                byte[] byteReadWavHeader = brG711FileReader.ReadBytes(58);

                // Inbound and outbound calls learn of a disconnect through different calls, each
                // waiting up to 250 ms per loop pass.
                if (bThisObjectInstanceIsInbound == true)
                {
                    // The loop body is empty; each condition check waits up to 250 ms, so the loop
                    // polls about four times a second.
                    while (!bGotGoodDTMFDigit && !bG711MediaFileComplete &&
                                !GetIncomingCallEventNotification(sObjectInstanceInboundUniquSIPCllerID,
                                                250, EV_CALL_DISCONNECTED))
                    {
                    }

                    LogMessage(iOriginatingResPort, 0, LF_INFO, "DEBUG - PlayG711MediaFile bGotGoodDTMFDigit[" +bGotGoodDTMFDigit.ToString()+ 
                                                            "] bG711MediaFileComplete[" +bG711MediaFileComplete.ToString()+
                                                            "] EV_CALL_DSICONNECT [" +GetIncomingCallEventNotification(sObjectInstanceInboundUniquSIPCllerID,250, EV_CALL_DISCONNECTED)+"]- Stop RTP/Timer",bTurnOffLogging);
                }
                else
                {
                    while (!bGotGoodDTMFDigit && !bG711MediaFileComplete &&
                            (EV_CALL_DISCONNECTED != WaitForEventNotification(250, EV_CALL_DISCONNECTED, "1453")))
                    {
                        //Let's wait syncronously here
                    }
                }

                LogMessage(iOriginatingResPort, 0, LF_INFO, "PlayG711MediaFile bGotGoodDTMFDigit["+bGotGoodDTMFDigit.ToString()+"] bG711MediaFileComplete["+bG711MediaFileComplete.ToString()+"] - Stop RTP/Timer",bTurnOffLogging);
                // Removing a new delegate works because delegates compare equal on target and
                // method, so it matches the one added earlier.
                pOriginalInstance.mmTimer.Tick -= new EventHandler(mmTimer_Tick);

                bG711MediaFileComplete = false;//If this was not done, and if this function was called again - this flag value is carried over
                // A tick already running when the handler was removed may still be reading; the
                // short pause gives it time to finish before the reader is closed.
                Thread.Sleep(50);
                brG711FileReader.Close();
                fileTimerStream.Close();
           }
            catch(Exception e)
            {
                LogMessage(iOriginatingResPort, 0, LF_ERROR, "---- Exception in PlayG711MediaFile ["+iStep.ToString()+"] ----["+e.ToString()+"]",bTurnOffLogging);
                if (iStep == 2) pOriginalInstance.mmTimer.Tick -= new EventHandler(mmTimer_Tick); //e.g. the file could not be opened: no handler is left behind
            }

        }
        /// <summary>
        /// Creates the UDP socket that all sends use, bound on every IPv4 interface at
        /// iPortResource. A failed bind is only logged.
        /// </summary>
        public void CreateRTPResource(int iPortResource)
        {
            try
            {
                LogMessage(iPortResource,0, LF_INFO,"Create RTP Resource [" + iPortResource.ToString() + "]",bTurnOffLogging);

                RTPSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                RTPSocket.Bind(new IPEndPoint(IPAddress.Parse("0.0.0.0"), iPortResource));
            }
            catch(Exception e)
            {
                LogMessage(iPortResource, 0, LF_ERROR, "---- Exception in CreateRTPResource ----["+e.ToString()+"]",bTurnOffLogging);
            }
        }

        /// <summary>
        /// The stop flag is set before the socket is closed, and both stay that way until a new
        /// resource is created.
        /// </summary>
        public void StopRTPPort(int iPortResource)
        {
            try
            {
                bStopRTPReceive = true;
                RTPSocket.Close();
                LogMessage(iGlobalSrcRTPport, 0, LF_INFO, "StopRTPPort - RTP port closed",bTurnOffLogging);
            }
            catch(Exception e)
            {
                LogMessage(iPortResource, 0, LF_ERROR, "---- Exception in StopRTPPort ----["+e.ToString()+"]",bTurnOffLogging);
            }
        }
    }
}

namespace Multimedia

{
    //Interop structure for wrapping the TIMECAPS used by the timeGetDevCaps function.

    public struct TimerCaps
    {
        public int periodMin;
        public int periodMax;
    }

    public enum TimerMode
    {
        OneShot,    // Event occurs once, after TimerPeriod milliseconds. 
        Periodic    // Event occurs every TimerPeriod milliseconds. 
    }

    public class TimerStartException : System.ApplicationException
    {
        public TimerStartException(string message) : base(message) {

        }
    }

    /// <summary>
    /// Raises Tick every Period milliseconds (once in OneShot mode). winmm.dll is not there under
    /// Mono, so a managed timer does the ticking; its thread pool thread never keeps the process alive.
    /// </summary>
    public class Timer
    {
        private System.Threading.Timer timer;

        public TimerMode Mode { get; set; } = TimerMode.Periodic;
        public int Period { get; set; } = 1;
        public int Resolution { get; set; }
        public event System.EventHandler Tick;

        /// <summary>
        /// Calling Stop first means a repeated Start replaces the running timer rather than adding
        /// a second one. The first Tick comes after Period ms; OneShot passes Infinite as the
        /// repeat interval, so it fires only once.
        /// </summary>
        public void Start()
        {
            Stop();
            // Callbacks run on thread pool threads and can overlap when a handler takes longer
            // than Period. The event is read at each tick, so handlers added or removed take
            // effect on the next tick.
            timer = new System.Threading.Timer(delegate { Tick?.Invoke(this, System.EventArgs.Empty); },
                null, Period, Mode == TimerMode.OneShot ? System.Threading.Timeout.Infinite : Period);
        }

        public void Stop()
        {
            // This does nothing if no timer exists, so Stop can be called before Start.
            timer?.Dispose();
            timer = null;
        }
    }
}

namespace fenrilia
{
    /// <summary>
    /// Callback signature for reporting an inbound call, identified by its unique SIP caller ID
    /// string.
    /// </summary>
    public delegate void CallBackSIPInboundCall(object sender,string sUniqueSIPCallerID);
}
