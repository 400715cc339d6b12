/*
 * Receives an RTP audio stream on a UDP socket through an asynchronous callback that re-arms
 * itself after each datagram. The callback appends each payload to a temporary recording file
 * through a shared buffer, picks out RFC 2833 telephone-event digits, and classifies payload bytes
 * in 500 ms segments to raise answering-machine and silence events. StartRTPDTMFVRPort resets the
 * per-call detection state and issues the first receive on an RTPSocket that already exists;
 * OnRTPDTMFVRReceive then runs once per datagram until bStopRTPReceive is set or the socket is
 * disposed. CreateWAVEHeaderAndFinalRecording belongs after reception ends: it flushes the
 * buffered remainder and wraps the temporary file in a WAVE header sized from the byte count the
 * callback accumulated. SendDTMFDigits builds RFC 2833 event packets by hand and sends them from
 * the same socket, while the other helpers wait on events or append log and test lines to files.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Threading;
using System.Collections;

namespace fenrilia
{
    public partial class BelraVio
    {
        #region *** Global Methods ***

        /// <summary>
        /// Appends one timestamped line to a per-channel, per-day log file, or does nothing when
        /// bDoNotLog is true. Every failure, including a locked file, is caught and dropped, so
        /// logging never throws into the caller.
        /// </summary>
        public void SIPLogMessageOnly(int iChannel, string sMessage, bool bDoNotLog)
        {
            try
            {
                if (bDoNotLog)
                {
                    return;
                }
                string sLineToWrite = sMessage + "\r\n";

                // The folder sits under the user's roaming application-data folder and is created
                // on first use. CreateDirectory also creates any missing parent, so checking the
                // subfolder alone is enough.
                string sAppDataFolderInfo = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\MDLsolutions";
                if (!Directory.Exists(sAppDataFolderInfo + @"\SIPMessages"))
                {
                    Directory.CreateDirectory(sAppDataFolderInfo 
                        + @"\SIPMessages");
                }

                // The file name carries the channel number and the current month, day and year
                // without zero padding. Each channel therefore gets a new file each day, and
                // FileMode.Append adds to it across calls; FileShare.Read lets readers open the
                // file meanwhile.
                FileStream fStreamLogFile = new FileStream(sAppDataFolderInfo 
                    + @"\SIPMessages\SIPInfo[" 
                        + iChannel.ToString() + "][" 
                        + DateTime.Now.Month.ToString() + "_"
                        + DateTime.Now.Day.ToString() + "_"
                        + DateTime.Now.Year.ToString() 
                            + "].log"
                        , FileMode.Append, FileAccess.Write, FileShare.Read);
                // Each line starts with the local date-time text plus the milliseconds, since the
                // default date-time text stops at whole seconds.
                string sNewLogLine = DateTime.Now.ToString() + "[" 
                    + DateTime.Now.Millisecond.ToString() + "ms] : " 
                        + sLineToWrite;
                // ASCII encoding gives exactly one byte per character and turns non-ASCII
                // characters into '?', so the string length used as the write count matches the
                // byte array length.
                byte[] bytearrLogMessage = System.Text.Encoding.ASCII.GetBytes(sNewLogLine);
                fStreamLogFile.Write(bytearrLogMessage, 0, sNewLogLine.Length);
                fStreamLogFile.Close();
            }
            catch (Exception)
            {
                    /* do not object if writen to log file, this is a system-wide exception 
                     * a log entry would cause an infinite loop because file is locked currently */
            }
        }

        /// <summary>
        /// Appends one line per number, from lRootNumber up to lRootNumber + iNumberPhoneCount - 1,
        /// to a fixed list file, each number followed by the same three fixed fields. A count of
        /// zero or less writes nothing but still creates the folder and opens the file; errors are
        /// logged rather than thrown.
        /// </summary>
        public void CreateCallList(long lRootNumber, long iNumberPhoneCount)
        {
            try
            {
                string sAppDataFolderInfo = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\MDLsolutions";
                if (!Directory.Exists(sAppDataFolderInfo + @"\SIPLogs"))
                {
                    Directory.CreateDirectory(sAppDataFolderInfo
                        + @"\SIPLogs");
                }

                FileStream fStreamLogFile = new FileStream(sAppDataFolderInfo
                  + @"\SIPLogs\GeneratedCallList.txt"
                        , FileMode.Append, FileAccess.Write, FileShare.Read);

                // For root 1000 and count 3 the loop writes 1000, 1001 and 1002 and stops when
                // lCurrent reaches 1003.
                for (long lCurrent = lRootNumber; lCurrent < (lRootNumber + iNumberPhoneCount); lCurrent++)
                {
                    string sNewLogLine = lCurrent.ToString() + ", TestNumber, Generated, CALSARIX" + "\r\n";
                    byte[] bytearrLogMessage = System.Text.Encoding.ASCII.GetBytes(sNewLogLine);
                    fStreamLogFile.Write(bytearrLogMessage, 0, sNewLogLine.Length);
                }


                fStreamLogFile.Close();
            }
            catch (Exception e)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in CreateCallList ----[" + e.ToString() + "]",
                    bTurnOffLogging);
            }
        }

        /// <summary>
        /// Packs a BitArray into bytes, with bit index 0 as the least significant bit of the first
        /// byte, so eight flags with only index 7 set give 128. When the copy fails, the method
        /// returns null instead of throwing.
        /// </summary>
        public static byte[] BitArrayToByteArray(BitArray bits)
        {
            try
            {
                // The byte count is rounded down. A BitArray whose length is not a multiple of
                // eight leaves too little room for CopyTo, which throws, so the method returns
                // null; zero bits give an empty array.
                byte[] ret = new byte[bits.Length / 8];
                bits.CopyTo(ret, 0);
                return ret;
            }
            catch (Exception)
            {
                return (null);
            }
        }

        /* This has been replaced by methods in this class, so this is really an outdated test function */
        public void CreateRTPPacket()
        {
            try
            {
                BitArray bitArrayRTPHeader;
                // Only index 7 is set, so the converted byte is 128, the same first header byte
                // SendDTMFDigitInstance writes.
                bool[] bits = new bool[8] {false, false, false, false, false, false, false, true };
                bitArrayRTPHeader = new BitArray(bits);

                byte[] bytes = BitArrayToByteArray(bitArrayRTPHeader);
            }
            catch (Exception e)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in CreateRTPPacket ----[" + e.ToString() + "]",
                    bTurnOffLogging);
            }
        }
        
        /// <summary>
        /// Blocks the calling thread for up to iWaitSeconds on the given event. Returns
        /// EV_WAIT_SIGNALLED if the event is set in time and EV_WAIT_TIMED_OUT otherwise. Any
        /// exception, such as a negative wait that WaitOne rejects, is logged and also reported as
        /// EV_WAIT_TIMED_OUT, so callers cannot tell a failure from a timeout.
        /// </summary>
        public int WaitOnDTMForANSMACHINEEvent(AutoResetEvent areDTMFEvent, int iWaitSeconds)
        {
            try
            {
                // A zero wait only tests the event's current state, without blocking.
                TimeSpan waitTs = new TimeSpan(0, 0, iWaitSeconds);
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "CONFIRM - Wait Time - WaitOnDTMForANSMACHINEEvent Seconds[" + iWaitSeconds.ToString() + "]",
                    bTurnOffLogging);
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "CONFIRM - Start - WaitOnDTMForANSMACHINEEvent Timespan[" + waitTs.ToString() + "]",
                    bTurnOffLogging);
                // An AutoResetEvent goes back to non-signalled when this wait is released, so one
                // Set from the receive callback satisfies a single wait.
                if (areDTMFEvent.WaitOne(waitTs, false))
                {
                    LogMessage(iCurrentChannelNum, 0, LF_INFO, "CONFIRM - Complete - WaitOnDTMForANSMACHINEEvent [" + waitTs.ToString() + "]",
                        bTurnOffLogging);
                    return (EV_WAIT_SIGNALLED);
                }
                LogMessage(iCurrentChannelNum, 0, LF_INFO, "CONFIRM - Timed out - WaitOnDTMForANSMACHINEEvent [" + waitTs.ToString() + "]",
                    bTurnOffLogging);
                return (EV_WAIT_TIMED_OUT);
            }
            catch (Exception e)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in WaitOnDTMForANSMACHINEEvent ----[" + e.ToString() + "]",
                    bTurnOffLogging);
                return (EV_WAIT_TIMED_OUT);
            }
        }

        /// <summary>
        /// Clears hEventGotRFC2833Tone, which the receive callback sets when it accepts a digit.
        /// Calling this before a wait stops an earlier digit from ending the next wait at once.
        /// </summary>
        public void ResethEventGotRFC2833ToneEvent()
        {
            try
            {
                hEventGotRFC2833Tone.Reset();
            }
            catch (Exception e)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in BelraVio ----[" + e.ToString() + "]",
                    bTurnOffLogging);
            }
        }
        #endregion

        #region *** WriteRemainderOfRecordingBuffer ***
        /****************************************************************/
        /* WriteRemainderOfRecordingBuffer:  Good control of disk writes */
        /*  - Really only needs to write a 32K buffer to disk */
        /*  - Reason: Runs with less disk contention with other */
        /*            operations on the server at the time */
        /*  - Download and fast loading not affected when buffered */
        /* Buffer Construction and Write */
        public void WriteRemainderOfRecordingBuffer()
        {
            // Appends the bytes still held in the shared disk buffer to the temporary recording
            // file. The receive callback writes the buffer only when it fills, so without this
            // call the last partial buffer is left out of the recording.
            try
            {
                FileStream oStream = new FileStream(sRecFileName, FileMode.Append, FileAccess.Write);
                BinaryWriter oWriter = new BinaryWriter(oStream);
                // iOffsetDiskBuffer is the next free position in the buffer, so only the pending
                // bytes are written. For example, 50 packets since the last full flush give 50 ×
                // 160 = 8000 bytes.
                oWriter.Write(byteDiskWriteRTPDataBuffer, 0, iOffsetDiskBuffer);
                iOffsetDiskBuffer = 0; // written out, so the next recording starts with an empty buffer
                oWriter.Close();
                oStream.Close();
            }
            catch (Exception)
            {
                LogMessage(iGlobalRTPport, 0, LF_ERROR, "Could not wirte the remainder of the RTP buffer.",
                    bTurnOffLogging);
            }
        }
        #endregion

        #region *** On RTP Voice and DTMF Receive ***
        /********************************************/
        /* UDP/RTP Receive Async Callback Processor */
        private void OnRTPDTMFVRReceive(IAsyncResult ar)
        {
            // Runs once per completed receive on RTPSocket. It reads the 12-byte RTP header and
            // buffers the payload for the recording. It then either checks a telephone-event
            // packet for a digit or classifies the payload for the segment statistics, and finally
            // issues the next BeginReceive so reception goes on. These per-packet counters start
            // at zero on every call; only the segment totals held in fields carry over between
            // packets.
            int iPushSilenceDetectedPackets = 0;
            int iPushFaxDetectedPackets = 0;

            int iPushSilencePackets = 0;
            int iPushVoicedPackets = 0;
            int iPushUndecidedPackets = 0;

            int iPushMachineDetectedPackets = 0;

            int iStep = 0;
            int nReceived = 0;

            int iStepPacketTotal = 0;
            double dsPercent = 0.0d;

            int iPayloadIndex;
            string sPayloadBytes;


            try
            {
                // Once bStopRTPReceive is set, the next completed receive only logs and does not
                // re-arm, which ends the receive loop.
                if (!bStopRTPReceive)
                {
                    try
                    {
                        iStep = 1;
                        nReceived = RTPSocket.EndReceive(ar);
                        iStep = 2;
                        // Arrival times are taken in pairs: the first, third and fifth packets
                        // store the first time, and the packets after them store the second. Only
                        // the gap inside each pair is measured, never the gap between pairs.
                        if (!bSwitchRecIntFirstSecond)
                        {
                            dtRTPReceiveIntervalFirstTime = DateTime.Now;
                            bSwitchRecIntFirstSecond = true;
                        }
                        else
                        {
                            dtRTPReceiveIntervalSecondTime = DateTime.Now;
                            bSwitchRecIntFirstSecond = false;
                            // For example, a pair arriving 20 ms apart counts as on time, and a
                            // pair arriving 40 ms apart counts as delayed.
                            iRTPReceiveIntervalInMSec = (int)dtRTPReceiveIntervalSecondTime.Subtract(dtRTPReceiveIntervalFirstTime).TotalMilliseconds;
                            // An interval under 26 ms counts as on time.
                            if (26 > iRTPReceiveIntervalInMSec)
                            {
                                iRTPReceiveOntimePackets++;
                            }
                            else
                            {
                                iRTPReceiveDelayedPackets++;
                            }
                        }
                    }
                    catch (SocketException e)
                    {
                        if (e.ErrorCode == 10054)
                        {
                            /* A destination unreachable ICMP packet may be generated
                             * in response to one of the host’s UDP packets.
                             * If such a packet is generated,
                             * The next operation not block the network unless the port is closed by the
                             * ICMP response, then UDP will return a SocketError.ConnectionReset Error 
                             * ERROR : 10054: Description : An existing connection was forcibly closed
                             * by the remote host.
                             * This normally results if the peer application on the remote host
                             * is suddenly stopped, the host is rebooted, the host or remote
                             * network interface is disabled, or the remote host uses a hard
                             * close (see setsockopt for more information on the SO_LINGER option on
                             * the remote socket).
                             * This error may also result if a connection was
                             * broken due to keep-alive activity detecting a failure while one or
                             * more operations are in progress.
                             * Operations that were in progress fail with WSAENETRESET.
                             * Subsequent operations fail with WSAECONNRESET.
                             * DO NOTHING BECAUSE UDP is NOT connection orientated
                            */

                        }
                        else
                        {
                            LogMessage(iGlobalRTPport, 0, LF_ERROR, "EndReceived failed[" + e.ErrorCode.ToString()
                                + "], try to recover by calling BeginReceive. If packets continue to come in the recovery worked. CHECK (nReceived equal to 172) nReceived[" + nReceived.ToString() + "] Exception: " + e.ToString(),
                                bTurnOffLogging);
                        }
                        // After any socket error on EndReceive, whether ignored or logged,
                        // reception is re-armed with a fresh 172-byte buffer and this packet is
                        // skipped, because byteMainRTPData holds no usable datagram.
                        byteMainRTPData = new byte[172]; /* header is 12 - plus payload 160 */
                        RTPSocket.BeginReceive(byteMainRTPData, 0, byteMainRTPData.Length, SocketFlags.None, new AsyncCallback(OnRTPDTMFVRReceive), null);
                        return;
                    }

                    /* SINGLE LOOP PASS TO IDENTIFY VOICE/SILENCE RATIO */

                    MemoryStream memRTPReceived = new MemoryStream(byteMainRTPData, 0, nReceived);
                    // The reader is limited to nReceived bytes. A datagram shorter than 12 bytes
                    // makes a header read throw, and the general handler below logs that and
                    // re-arms.
                    BinaryReader bReadRTPReceived = new BinaryReader(memRTPReceived);

                    /* Read the packet number from the RTP header */
                    byte v = bReadRTPReceived.ReadByte();
                    // The second byte is kept whole, marker bit included, so it equals 101 in the
                    // test below only when the marker bit is clear.
                    byte p = bReadRTPReceived.ReadByte();
                    UInt16 seq = (UInt16)IPAddress.NetworkToHostOrder(bReadRTPReceived.ReadInt16());
                    // A sequence number other than the previous one plus one counts as out of
                    // order, except while iLastSequenceNumber is still 0. For example, after 41 a
                    // packet numbered 43 is counted. A wrap from 65535 to 0 is also counted, since
                    // 0 is compared with 65536.
                    if (Convert.ToInt32(seq) != (iLastSequenceNumber + 1))
                    {
                        iRTPPacketCurrentSequenceNumber = Convert.ToInt32(seq);
                        if (iLastSequenceNumber != 0)
                        {
                            iRTPPacketBadSequenceNumber++;
                        }
                    }
                    else
                    {
                        iRTPPacketCurrentSequenceNumber = Convert.ToInt32(seq);
                    }

                    // Reading these two four-byte fields moves the reader to offset 12, where the
                    // telephone-event fields read below start.
                    UInt32 ts = (UInt32)IPAddress.NetworkToHostOrder(bReadRTPReceived.ReadInt32());
                    UInt32 ssrc = (UInt32)IPAddress.NetworkToHostOrder(bReadRTPReceived.ReadInt32());

                    iStep = 3;
                    bool bFlagSetToFinal = false;
                    /*  << START - Accumulate into write buffer to reduce writes to disk */
                    FileStream oStream = new FileStream(sRecFileName, FileMode.Append, FileAccess.Write);
                    BinaryWriter oWriter = new BinaryWriter(oStream);
                    // The copy takes the 160 bytes after the header from the 172-byte array,
                    // whatever nReceived is. Every packet, telephone events included, therefore
                    // adds 160 bytes at iOffsetDiskBuffer. The recording file is opened and closed
                    // for each packet, even when nothing is written.
                    System.Buffer.BlockCopy(byteMainRTPData, 12, byteDiskWriteRTPDataBuffer,
                            iOffsetDiskBuffer, (byteMainRTPData.Length - 12));
                    /* If reached end then write out the buffer to disk, otherwise continue to accmulate the buffer */
                    if (iOffsetDiskBuffer >= 32000)
                    {
                        oWriter.Write(byteDiskWriteRTPDataBuffer, 0, byteDiskWriteRTPDataBuffer.Length);
                        iOffsetDiskBuffer = 0;
                        Array.Clear(byteDiskWriteRTPDataBuffer, 0, byteDiskWriteRTPDataBuffer.Length);
                    }
                    else
                    {
                        /* 160 of the 172 in the RTP buffer are actual data - the other 12 are empty */
                        iOffsetDiskBuffer = iOffsetDiskBuffer + 160;
                    }
                    // iSizeOfRecordingData grows by 160 for every packet, flushed or not, and
                    // later becomes the data size in the WAVE header.
                    iSizeOfRecordingData = iSizeOfRecordingData + 160;
                    /*  << END - Accumulate into write buffer to reduce writes to disk */
                    oWriter.Close();
                    oStream.Close();

                    iStep = 4;
                    // Payload type 101 is handled as an RFC 2833 telephone-event packet, which
                    // carries a digit instead of audio samples.
                    if (Convert.ToInt32(p) == 101)
                    {
                        byte event_id = bReadRTPReceived.ReadByte();
                        byte bitpacket = bReadRTPReceived.ReadByte();
                        // These two bytes follow the event and flags bytes; in an RFC 2833 payload
                        // that position holds the event duration.
                        UInt16 iDTMFSequence = (UInt16)IPAddress.NetworkToHostOrder(bReadRTPReceived.ReadInt16());
                        iStep = 6;

                        // A digit is accepted when two packets in a row carry the same value, and
                        // it is reported once until the value changes. With SendDTMFDigits below,
                        // the values 160, 320, 480, 640, 800, 800, 800 accept the digit at the
                        // second 800 and skip the third; the next digit's 160 then clears
                        // bGotGoodDTMFDigit.
                        if (Convert.ToInt32(iDTMFSequence) == iLastDTMFDuration)
                        {
                            if (!bGotGoodDTMFDigit)
                            {
                                LogMessage(iGlobalRTPport, 0, LF_INFO, "DTMF Tone [" + event_id.ToString() + "].",
                                    bTurnOffLogging);
                                // The value is the event code as decimal text, so '*' arrives as
                                // 10 and '#' as 11.
                                sDTMFValue = event_id.ToString();
                                bGotGoodDTMFDigit = true;
                                // sDTMFValue is assigned before the event is set, so a thread
                                // woken by hEventGotRFC2833Tone reads the new digit.
                                hEventGotRFC2833Tone.Set();
                            }
                        }
                        else
                        {
                            bGotGoodDTMFDigit = false;
                        }
                        iLastDTMFDuration = Convert.ToInt32(iDTMFSequence);
                        iStep = 7;
                    }
                    else
                    {
                        iStep = 8;
                        sPayloadBytes = "";
                        // Indexes run from 12 to nReceived - 13, so a 172-byte datagram classifies
                        // 148 payload bytes and iStepPacketTotal ends at 148. A datagram of 24
                        // bytes or fewer classifies none.
                        for (iPayloadIndex = 12; iPayloadIndex < (nReceived - 12); iPayloadIndex++)
                        {
                            sPayloadBytes = sPayloadBytes + "[" + Convert.ToInt32(byteMainRTPData[iPayloadIndex]).ToString() + "]";
                            // Each byte lands in one class only: 255 and 127 count as silence, 177
                            // as voiced, and every other value as undecided.
                            if (255 == Convert.ToInt32(byteMainRTPData[iPayloadIndex]))
                            {
                                iPushSilencePackets++;
                            }
                            else
                            {
                                if (177 == Convert.ToInt32(byteMainRTPData[iPayloadIndex]))
                                {
                                    iPushVoicedPackets++;
                                }
                                else
                                {
                                    if (127 == Convert.ToInt32(byteMainRTPData[iPayloadIndex]))
                                    {
                                        /* Uses 127 to be able to better detect the Answering Machines Beep */
                                        iPushSilencePackets++;
                                    }
                                    else
                                    {
                                        /*******************/
                                        iPushUndecidedPackets++;
                                    }
                                }
                            }
                            iStepPacketTotal++;
                        }

                        // Both pattern tests below look only at the first payload bytes of each
                        // packet and add 0 or 1 per packet. The fax test checks bytes 12 to 15 and
                        // byte 20 against fixed ranges. The machine test needs every byte from 12
                        // to 17 to lie in 120–135 or 250–255, and a packet failing it is counted
                        // in iPushSilenceDetectedPackets.
                        iStep = 9;

                        /* FAX TONE --- up to 50% */
                        if (Convert.ToInt32(byteMainRTPData[12]) >= 40 &&
                            Convert.ToInt32(byteMainRTPData[12]) <= 90 &&
                            Convert.ToInt32(byteMainRTPData[13]) >= 30 &&
                            Convert.ToInt32(byteMainRTPData[13]) <= 230 &&
                            Convert.ToInt32(byteMainRTPData[14]) >= 80 &&
                            Convert.ToInt32(byteMainRTPData[14]) <= 220 &&
                            Convert.ToInt32(byteMainRTPData[15]) >= 45 &&
                            Convert.ToInt32(byteMainRTPData[15]) <= 198 &&
                            /* ------------------- */
                            /* 5th byte is also a 20 entirely .. a good reading */
                            Convert.ToInt32(byteMainRTPData[20]) >= 30 &&
                            Convert.ToInt32(byteMainRTPData[20]) <= 90)
                        {
                            iPushFaxDetectedPackets++;
                        }

                        /* 
                         * Machine Detected Packets:  Net special values from 128 to 134 now be
                         * used to help detect the individual frequencies of an Answering Machines Beep ahead of it.
                         * --- up to 50%
                         */
                        if (((Convert.ToInt32(byteMainRTPData[12]) >= 120 && Convert.ToInt32(byteMainRTPData[12]) <= 135)
                                || (Convert.ToInt32(byteMainRTPData[12]) >= 250 && Convert.ToInt32(byteMainRTPData[12]) <= 255))
                            && ((Convert.ToInt32(byteMainRTPData[13]) >= 120 && Convert.ToInt32(byteMainRTPData[13]) <= 135)
                                || (Convert.ToInt32(byteMainRTPData[13]) >= 250 && Convert.ToInt32(byteMainRTPData[13]) <= 255))
                            && ((Convert.ToInt32(byteMainRTPData[14]) >= 120 && Convert.ToInt32(byteMainRTPData[14]) <= 135)
                                || (Convert.ToInt32(byteMainRTPData[14]) >= 250 && Convert.ToInt32(byteMainRTPData[14]) <= 255))
                            && ((Convert.ToInt32(byteMainRTPData[15]) >= 120 && Convert.ToInt32(byteMainRTPData[15]) <= 135)
                                || (Convert.ToInt32(byteMainRTPData[15]) >= 250 && Convert.ToInt32(byteMainRTPData[15]) <= 255))
                            && ((Convert.ToInt32(byteMainRTPData[16]) >= 120 && Convert.ToInt32(byteMainRTPData[16]) <= 135)
                                || (Convert.ToInt32(byteMainRTPData[16]) >= 250 && Convert.ToInt32(byteMainRTPData[16]) <= 255))
                            && ((Convert.ToInt32(byteMainRTPData[17]) >= 120 && Convert.ToInt32(byteMainRTPData[17]) <= 135)
                                || (Convert.ToInt32(byteMainRTPData[17]) >= 250 && Convert.ToInt32(byteMainRTPData[17]) <= 255)))
                        {
                            /* is ansmwering machine beep */
                            iPushMachineDetectedPackets++;
                        }
                        else
                        {
                            /* NOT ansmwering machine beep */
                            iPushSilenceDetectedPackets++;
                        }

                        iStep = 10;


                        iStep = 11;
                        // Packets arriving within 500 ms of dtSegmentDateTime are added to the
                        // current segment. The first packet after that closes the segment, is
                        // added neither to it nor to the next one, and restarts the 500 ms window.
                        if (dtSegmentDateTime.AddMilliseconds(500) >= DateTime.Now)
                        {
                            iStep = 12;

                            // dSegmentCountSilence below receives the machine-test count, and
                            // dSegmentCountVoice receives the count of packets that failed that
                            // test. The segment shares worked out at closing are built on these
                            // two and on dSegmentCountFax.
                            dSegmentCount177Bytes = dSegmentCount177Bytes + iPushVoicedPackets;
                            dSegmentCount255Bytes = iPushMachineDetectedPackets + iPushMachineDetectedPackets;
                            dSegmentRemainderBytes = dSegmentRemainderBytes + iPushUndecidedPackets;
                            dSegmentTotalBytes = dSegmentTotalBytes + iStepPacketTotal;

                            dSegmentTotalPackets++;
                            dSegmentCountFax = dSegmentCountFax + iPushFaxDetectedPackets;
                            dSegmentCountSilence = dSegmentCountSilence + iPushMachineDetectedPackets;
                            dSegmentCountVoice = dSegmentCountVoice + iPushSilenceDetectedPackets;

                        }
                        else
                        {
                            iStep = 13;
                            // iCountVoiceSegments counts closed segments whatever they held, so it
                            // reaches 5 after five windows, roughly 2.5 s of steady packets.
                            iCountVoiceSegments++;

                            if (dSegmentCountSilence != 0 && dSegmentTotalPackets != 0)
                            {
                                // A share of 80 or more marks silence after voice only if
                                // bGotGoodVoice is already set. Because the voice test comes later
                                // in this block, that flag must have been set at an earlier
                                // closing.
                                dsPercent = System.Math.Round(dSegmentCountSilence / dSegmentTotalPackets * 100, 2);
                                if ((dsPercent >= 80) && bGotGoodVoice)
                                {
                                    bGotGoodSilenceAfterVoice = true;
                                }
                            }

                            iStep = 14;
                            if (dSegmentCountFax != 0)
                            {
                                // A fax share of 50 or more jumps iCountVoiceSegments to 5. The
                                // decision below then reports a machine at this closing without
                                // waiting for five windows, unless silence after voice was already
                                // seen.
                                dsPercent = System.Math.Round(dSegmentCountFax / dSegmentTotalPackets * 100, 2);
                                if (dsPercent >= 50)
                                {
                                    iCountVoiceSegments = 5;
                                }
                            }

                            if (dSegmentCountVoice != 0)
                            {
                                // The voice share counts packets that failed the machine test. A
                                // share of 40 or more sets bGotGoodVoice, which stays set for the
                                // rest of the call because only StartRTPDTMFVRPort clears it.
                                dsPercent = System.Math.Round(dSegmentCountVoice / dSegmentTotalPackets * 100, 2);
                                if (dsPercent >= 40)
                                {
                                    bGotGoodVoice = true;
                                }
                            }

                            iStep = 15;
                            // dsPercent holds whichever of the three shares was computed last at
                            // this closing, or 0 if none was, since a share is skipped when its
                            // count is zero.
                            if (bFirstSegmentComplete)
                            {
                                if (dsPercent <= 20)
                                {
                                    if (iCountVoiceSegments <= 5)
                                    {
                                        iCountGotVoiceSegments++;
                                    }
                                    else
                                    {
                                        if (iCountGotVoiceSegments >= 1)
                                        {
                                            iCountGotVoiceSegments++;
                                        }
                                    }
                                }
                            }

                            iStep = 16;
                            // The first matching case wins. Silence after voice with no machine
                            // seen sets the machine event but leaves bGotAnsweringMachine false,
                            // so it fires again at every later closing. Five or more closings
                            // without that silence mark a machine. Once both conditions hold, the
                            // silence-after-machine event fires instead.
                            if (bGotGoodSilenceAfterVoice && (!bGotAnsweringMachine))
                            {
                                bGotAnsweringMachine = false;
                                hEventGotAnsweringMachine.Set();
                            }
                            else if (iCountVoiceSegments >= 5 &&
                                    (!bGotGoodSilenceAfterVoice) &&
                                    (!bGotAnsweringMachine))
                            {
                                bGotAnsweringMachine = true;
                                hEventGotAnsweringMachine.Set();
                            }
                            else if (bGotAnsweringMachine && bGotGoodSilenceAfterVoice)
                            {
                                hEventGotSilenceAfterAnsweringMachine.Set();
                            }

                            iStep = 17;
                            // Clearing the totals and moving dtSegmentDateTime to now starts the
                            // next 500 ms window; bFirstSegmentComplete stays true from here on.
                            dSegmentCount177Bytes = 0;
                            dSegmentCount255Bytes = 0;
                            dSegmentRemainderBytes = 0;
                            dSegmentTotalBytes = 0;
                            dtSegmentDateTime = DateTime.Now;

                            bFirstSegmentComplete = true;

                            dSegmentTotalPackets = 0;
                            dSegmentCountFax = 0;
                            dSegmentCountSilence = 0;
                            dSegmentCountVoice = 0;
                        }
                    }
                    iStep = 18;
                    // This runs after both branches, so the next packet's sequence check compares
                    // against this one, telephone events included.
                    iLastSequenceNumber = Convert.ToInt32(seq);

                    iStep = 181;
                    try
                    {
                        // This path issues one new BeginReceive with this same callback, into a
                        // fresh 172-byte array: 12 header bytes plus 160 payload bytes.
                        byteMainRTPData = new byte[172]; /* header is 12 - plus payload 160 */
                        RTPSocket.BeginReceive(byteMainRTPData, 0, byteMainRTPData.Length, SocketFlags.None, new AsyncCallback(OnRTPDTMFVRReceive), null);
                    }
                    catch (Exception)
                    {
                        // If re-arming throws, the socket is closed and replaced by a new UDP
                        // socket bound to iGlobalRTPport on all local addresses, and reception
                        // restarts there.
                        RTPSocket.Close();
                        RTPSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                        RTPSocket.Bind(new IPEndPoint(IPAddress.Parse("0.0.0.0"), iGlobalRTPport));
                        byteMainRTPData = new byte[172]; /* header is 12 - plus payload 160 */
                        RTPSocket.BeginReceive(byteMainRTPData, 0, byteMainRTPData.Length, SocketFlags.None, new AsyncCallback(OnRTPDTMFVRReceive), null);
                        LogMessage(iGlobalRTPport, 0, LF_INFO, "RTP/UDP receive reset port[" + iGlobalRTPport.ToString() + "].",
                               bTurnOffLogging);
                    }
                    iStep = 19;
                }
                else
                {
                    iStep = 20;
                    LogMessage(iGlobalRTPport, 0, LF_INFO, "RTP Info collect stopped.",
                        bTurnOffLogging);
                }
            }
            catch (ObjectDisposedException e)
            {
                // A disposed socket is only logged here; no receive is issued, so the loop ends.
                LogMessage(iGlobalRTPport, 0, LF_ERROR, "OnRTPDTMFVRReceive-Exception:[A][" + iStep.ToString()
                    + "]" + e.ToString(),
                    bTurnOffLogging);
            }
            catch (Exception e)
            {
                /* if wave file is deleted -- recording is done -- this will stop process later */
                
                if (e.ToString().IndexOf("0x80004005") >= 0)
                {
                    // Exceptions whose text contains that error code rebuild the socket on
                    // iGlobalRTPport before re-arming. The log entry holds the step reached, the
                    // datagram length and the recording path.
                    LogMessage(iGlobalRTPport, 0, LF_WARNING, 
                        "Ignore if at end of call - OnRTPDTMFVRReceive-Exception:[B]" +
                        "[" + iStep.ToString() + "]" +
                        " Length[" + nReceived.ToString() + "]" +
                        " Exception[" + e.ToString() + "]" +
                        " Rec Path[" + sRecFileName + "]",
                        bTurnOffLogging);

                    RTPSocket.Close();
                    RTPSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    RTPSocket.Bind(new IPEndPoint(IPAddress.Parse("0.0.0.0"), iGlobalRTPport));
                    byteMainRTPData = new byte[172]; /* header is 12 - plus payload 160 */
                    RTPSocket.BeginReceive(byteMainRTPData, 0, byteMainRTPData.Length, SocketFlags.None, new AsyncCallback(OnRTPDTMFVRReceive), null);
                    
                }
                else
                {
                    // Any other exception keeps the current socket. iStep in the log shows the
                    // stage that failed, for example 3 during the recording-file write.
                    LogMessage(iGlobalRTPport, 0, LF_ERROR, "OnRTPDTMFVRReceive-Exception:[B]Lenth RTP Packet[" 
                        + nReceived.ToString() 
                        + "]["
                        + iStep.ToString() 
                        + "] Rec Path["
                        + sRecFileName 
                        + "]: " 
                        + e.ToString(),
                    bTurnOffLogging);
                    // The receive is re-armed, so one short datagram or a briefly unavailable
                    // recording file does not end RTP reception for the rest of the call.
                    byteMainRTPData = new byte[172]; /* header is 12 - plus payload 160 */
                    RTPSocket.BeginReceive(byteMainRTPData, 0, byteMainRTPData.Length, SocketFlags.None, new AsyncCallback(OnRTPDTMFVRReceive), null);
                }
            }
        }
        #endregion

        #region *** Create Wav File From RTP Stream ***
        /************************************************/
        /* Create Wav File From RTP Stream - Encase G711 */
        /*  - The Reference that I followed was Viper   */
        public void CreateWAVEHeaderAndFinalRecording()
        {
            // Turns the temporary recording into the final WAVE file. It flushes the buffered
            // remainder, writes a 44-byte header whose sizes come from iSizeOfRecordingData,
            // copies the temporary file after the header and deletes the temporary file. Call it
            // only after reception has stopped, since the callback appends to the same temporary
            // file.
            byte[] byteAudioChunk;
            int headSize;
            short channels;
            int sampleRate;
            short bits;
            FileStream fsNew = null;
            FileStream fsTempReadStream = null;

            try
            {
                headSize = 36;
                channels = 1;
                sampleRate = 8000;
                bits = 8;

                // With no temporary file the method returns before flushing, so no WAVE file is
                // created.
                if (!File.Exists(sRecFileName))
                {
                    return;
                }

                // The flush must come first, so that the bytes still in the disk buffer reach the
                // temporary file before it is copied.
                WriteRemainderOfRecordingBuffer();

                // The output path is the temporary path with every "Temp_" removed;
                // FileMode.Create replaces any existing file of that name.
                fsNew = new FileStream(sRecFileName.Replace("Temp_", ""), FileMode.Create, FileAccess.Write);
                BinaryWriter bwNew = new BinaryWriter(fsNew);
                bwNew.Write("RIFF".ToCharArray());
                // The RIFF size is the 36 header bytes that follow it plus the audio data.
                bwNew.Write(headSize + iSizeOfRecordingData);
                bwNew.Write("WAVEfmt ".ToCharArray());
                // 16 is the fmt chunk length for the fields after it: format tag 2, channels 2,
                // sample rate 4, byte rate 4, block align 2 and bits 2 bytes.
                bwNew.Write(16);
                bwNew.Write((UInt16)7);
                bwNew.Write(channels);
                bwNew.Write(sampleRate);
                // With 8000 samples per second, one channel and 8 bits, the byte rate is 8000 × (8
                // × 1 / 8) = 8000 and the block align is 1 byte.
                bwNew.Write(sampleRate * (bits * channels / 8));
                bwNew.Write((short)(bits * channels / 8));
                bwNew.Write(bits);
                bwNew.Write("data".ToCharArray());
                // iSizeOfRecordingData counts 160 bytes per received packet, so 500 packets give a
                // data size of 80000 and a RIFF size of 80036.
                bwNew.Write(iSizeOfRecordingData);

                fsTempReadStream = new FileStream(sRecFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryReader br = new BinaryReader(fsTempReadStream);
                // The copy loop ends when ReadBytes returns an empty array at end of file; the
                // last chunk may be shorter than 160 bytes.
                byteAudioChunk = br.ReadBytes(160); /* 160 is a constant in this method */
                while (byteAudioChunk.Length > 0)
                {
                    bwNew.Write(byteAudioChunk, 0, byteAudioChunk.Length);
                    byteAudioChunk = br.ReadBytes(160);
                }

                br.Close();
                fsTempReadStream.Close();
                bwNew.Close();
                fsNew.Close();

                // The temporary file is deleted only after every copy and close has succeeded;
                // after an exception it stays in place.
                File.Delete(sRecFileName);
            }
            catch (Exception e)
            {
                LogMessage(iGlobalRTPport, 0, LF_INFO, "CreateWAVEHeaderAndFinalRecording-Exception: " 
                    + e.ToString(),
                            bTurnOffLogging);
                // The null-conditional closes release whichever streams were opened before the
                // failure, so neither file is left open.
                fsTempReadStream?.Close();
                fsNew?.Close();
            }
        }
        #endregion

        #region *** Start RTP DTMF VR Port ***
        /***********************************************/
        /* Server START RTP Packet on Server Recording */
        public void StartRTPDTMFVRPort(int iPort, string sSerialNumber)
        {
            // Arms reception for a new call. After the serial check it clears the detection flags,
            // the segment counters and the two machine events, starts the first segment window and
            // issues the first BeginReceive with OnRTPDTMFVRReceive. RTPSocket, byteMainRTPData
            // and sRecFileName must already be set up, because this method neither creates nor
            // binds the socket; iPort is used only for logging and for the callback's socket
            // rebuilds.
            try
            {
                // Any serial number other than this exact string, compared case-sensitively,
                // returns before any state is reset, so no reception starts.
                if (String.Compare(sSerialNumber, "YOUR-SERIAL-NUMBER") != 0)
                {
                    return;
                }
                // Clearing bStopRTPReceive lets the callback keep re-arming; setting it later is
                // what stops the loop.
                bStopRTPReceive = false;
                iGlobalRTPport = iPort;

                /* Beginning of call */
                bGotGoodVoice = false;
                bGotGoodSilenceAfterVoice = false;
                bGotAnsweringMachine = false;
                hEventGotSilenceAfterAnsweringMachine.Reset();
                hEventGotAnsweringMachine.Reset();
                iCountVoiceSegments = 0;
                iCountSilenceSegments = 0;
                iCountGotVoiceSegments = 0;
                bFirstSegmentComplete = false;

                dSegmentCount255Bytes = 0;
                dSegmentRemainderBytes = 0;
                dSegmentTotalBytes = 0;

                dSegmentTotalPackets = 0;
                dSegmentCountFax = 0;
                dSegmentCountSilence = 0;
                dSegmentCountVoice = 0;

                LogMessage(iGlobalRTPport, 0, LF_INFO,
                "Starting - StartRTPDTMFVRPort - Channel on Port[" + iPort.ToString() + "] Recorded File: [" + sRecFileName + "]",
                bTurnOffLogging);
                // The first segment closes with the first packet that arrives more than 500 ms
                // after this point.
                dtSegmentDateTime = DateTime.Now;

                /* Main async listen off the UDP stream */
                RTPSocket.BeginReceive(byteMainRTPData, 0, byteMainRTPData.Length, SocketFlags.None, new AsyncCallback(OnRTPDTMFVRReceive), null);
                LogMessage(iGlobalRTPport, 0, LF_INFO, "Started - StartRTPDTMFVRPort - Channel on Port[" + iPort.ToString() + "]",
                    bTurnOffLogging);
            }
            catch (Exception e)
            {
                LogMessage(iGlobalRTPport, 0, LF_INFO, "StartRTPDTMFVRPort Exception[" + iPort.ToString() + "] Exception: " + e.ToString(),
                    bTurnOffLogging);
            }
        }
        #endregion

        #region *** Send DTMF Digits ***
        /***********************************/
        /* Method to Send DTMF RFC2833 RTP packets */
        /*
         *  Seven Byte Telephonic-Events
         *  --------------------------------------------------------------
         *  |   Binary RFC Data		|	Hex RFC Data		| Event		|
         *  |						|						| code |
         *  |--------------------------------------------------------------|
         *  |   1	2	3	4 	5  6	7 | 0x	1	2	3	4	5	6	7	8	|
         *  |--------------------------------------------------------------|
         *  |   0	0   0   0   0  0	1 | 0x	0   0   1   2	0	1	E	5 	| 0 |
         *  |--------------------------------------------------------------|
         *  |   0	0   0   0   0  0	1 | 0x	0	0   1	0	0	0	0	0 | 1 |
         *  |--------------------------------------------------------------|
         *  |   0   0   0   0   0  0  1 | 0x	0	0   1	0	0	0	0	1 | 2 |
         *  |--------------------------------------------------------------|
         *  |   0   0   0   0   0  0  1 | 0x	0	0   1	0	0	0	1	0 | 3 |
         *  |--------------------------------------------------------------|
         *  |   0   0   0   0   0  1  0 | 0x	0	0   1	0	1	0	0	0 | 4 |
         *  |--------------------------------------------------------------|
         *  |   0   0   0   0   0  1  0 | 0x	0	0   1	0	1	0	0	1 | 5 |
         *  |--------------------------------------------------------------|
         *  |   0   0   0   0   0  1  0 | 0x	0	0   1	0	1	0	1	0 | 6 |
         *  |--------------------------------------------------------------|
         *  |   0   0   0   0   0  1  1 | 0x	0	0   1	0	1	1	0	0 | 7 |
         *  |--------------------------------------------------------------|
         *  |   0   0   0   0   0  1  1 | 0x	0	0   1	0	1	1	0	1 | 8 |
         *  |--------------------------------------------------------------|
         *  |   0   0   0   0   0  1  1 | 0x	0	0   1	0	1	1	1	0 | 9 |
         *  |--------------------------------------------------------------|
         *  |   0   0   0   0   1  0  0 | 0x	0	0   1	1	0	0	0	0 | * |
         *  |--------------------------------------------------------------|
         *  |   0   0   0   0   1  0  0 | 0x	0	0   1	1	0	0	0	1 | 0 |
         *  |--------------------------------------------------------------|
         *  |   0   0   0   0   1  0  1 | 0x	0	0   1	1	0	1	1	1 | # |
         *  |--------------------------------------------------------------|
         *  ----------------------------------------------------------------
                                 * Extensions */
        /*  |   0   0   0   0   1  1  0 | 0x	0	0   1	1	0	0	0	1 | A |
         *  |--------------------------------------------------------------|
         *  |   0   0   0   0   1  1  0 | 0x	0	0   1	1	0	0	0	0 | B |
         *  |--------------------------------------------------------------|
         *  |   0   0   0   0   1  1  1 | 0x	0	0   1	1	0	1	0	0 | C |
         *  |--------------------------------------------------------------|
         *  |   0   0   0   0   1  1  1 | 0x	0	0   1	1	0	1	0	0 | D |
         *  |--------------------------------------------------------------|
         *  ----------------------------------------------------------------
         * */
        public void SendDTMFDigits(char cDTMFDigit, int iOriginatingResPort, 
            string sIPAddressClnt, int iPortClnt)
        {
            // Sends one digit as seven RFC 2833 packets: four progress packets 25 ms apart with
            // growing durations, a 25 ms pause, three end packets back to back, then 100 ms of
            // quiet, about 225 ms of sleep in all. A comma sends nothing and waits one second. The
            // calling thread is blocked for the whole sequence, and errors are logged rather than
            // thrown.
            try
            {
                // A comma is a 1-second pause; no digit is sent for it.
                if (String.Compare(cDTMFDigit.ToString(), ",") == 0)
                {
                    Thread.Sleep(1000);
                    return;
                }

                int ic = 1;
                for (; ic < 5; ic++)
                {
                    // ic runs from 1 to 4, so the durations are 160, 320, 480 and 640 samples,
                    // which is 20, 40, 60 and 80 ms.
                    int iTempStop = 160 * ic;
                    SendDTMFDigitInstance(cDTMFDigit, iOriginatingResPort,
                        sIPAddressClnt, iPortClnt, false, (Int16)iTempStop);
                    Thread.Sleep(25);
                }
                Thread.Sleep(25);
                
                ic = 0;  /* this is the way Dialogic did */
                for (; ic < 3; ic++)
                {
                    // The three end packets repeat the same 800-sample duration. The receive
                    // callback accepts a digit when two values in a row match, so it takes the
                    // digit at the second end packet and skips the third.
                    SendDTMFDigitInstance(cDTMFDigit, iOriginatingResPort,
                         sIPAddressClnt, iPortClnt, true, 800);
                }
                Thread.Sleep(100);
                
            }
            catch (Exception e)
            {
                LogMessage(iCurrentChannelNum, 0, LF_ERROR, "---- Exception in BelraVio ----[" + e.ToString() + "]",
                    bTurnOffLogging);
            }
        } /* END SendDTMFDigits */

        /// <summary>
        /// Builds and sends one telephone-event packet. The 12-byte RTP header holds version byte
        /// 128, marker and payload type, the next sequence number, a timestamp advanced by 160 and
        /// the originating port as SSRC; a 4-byte event of digit code, end/volume byte and duration
        /// follows. Each call advances usRTPSequenceNumber and iIncrementTS, which are shared by
        /// every send on this object.
        /// </summary>
        public void SendDTMFDigitInstance(char cDTMFDigit, int iOriginatingResPort,
            string sIPAddressClnt, int iPortClnt, bool bEndOfEvent, 
                Int16 iDTMFInstanceDuration)
        {
            int iStep = 0;
            try
            {
                LogMessage(iOriginatingResPort, 0, LF_INFO, 
                    "SendDTMFDigits ("
                    + iOriginatingResPort.ToString()
                    + " - "
                    + sIPAddressClnt.ToString()
                    + " - "
                    + iPortClnt.ToString()
                    + ")",
                    bTurnOffLogging);
                using (MemoryStream memDTMFStream = new MemoryStream())
                {
                    using (BinaryWriter bSendDTMFWriter = new BinaryWriter(memDTMFStream))
                    {
                        iStep = 1;
                        
                        /* New Payload - Instead of 01100110 - 11100010 */
                        BitArray bitArrayNewHeader;
                        bool[] bitsNewHead = new bool[8] { false, false, false, false, false, 
                            false, false, true };

                        bitArrayNewHeader = new BitArray(bitsNewHead);
                        // Only index 7 is set, so this byte is 128: RTP version 2 with no padding,
                        // no extension and no contributing sources.
                        byte[] bytesTempHeader = BitArrayToByteArray(bitArrayNewHeader);
                    
                        bSendDTMFWriter.Write(bytesTempHeader);

                        iStep = 2;
                        /* Two Bit Version 10 0 ETC --  7 Bit Payload Type
                         * 101 + Lowe Nibble 2 -- END => 10100010 (162 => 82 HEX)
                         * 00001001 - Set #
                         * 00000110 - Set 101 + Mark
                         * Set Marker = 1 -----> this is a 10100010 (0x82 "End Event")
                        */
                        // Again least significant first: bits 0, 2, 5, 6 and 7 give 1 + 4 + 32 +
                        // 64 + 128 = 229 (0xE5), which is the marker bit plus payload type 101.
                        BitArray bitArrayMarkerAndPayloadType = new BitArray(new bool[] {true,false,true,false,
                                    false,true,true,true });
                        byte[] byteMarkerAndPayloadType = BitArrayToByteArray(bitArrayMarkerAndPayloadType);

                        bSendDTMFWriter.Write(byteMarkerAndPayloadType);

                        iStep = 3;
                        /* Sequence Number:
                        * 16 BIT word where 8 HOBs are first octet and then 8 LOBs
                        */
                        /* Sequence number will UINT 16 wrap */
                        usRTPSequenceNumber++;
                        // The counter is advanced before it is written, so each packet of a digit
                        // carries the next number after the previous send.
                        bSendDTMFWriter.Write((UInt16)IPAddress.HostToNetworkOrder(usRTPSequenceNumber));

                        iStep = 4;
                        /* Timestamp: (32) can use static clock or system timer */
                        /* Another resonable time source is an AD converter that samples an audio input. 
                        * When starting a session the initial timestamp should be randomly selected.
                        * It is recomended that the timestamp rate is the same of the sample rate, so 
                        * between two consecutive packets in a periodic stream the timestamp difference 
                        * should correspond to the packet period.  20ms and 160 samples of a 8 kHz 
                        * sampling rate, would give an difference of 160.
                        */
                        iIncrementTS += 160;
                        // Each packet advances the timestamp by 160, so the seven packets of one
                        // digit carry seven different timestamps.
                        bSendDTMFWriter.Write((UInt32)IPAddress.HostToNetworkOrder(iIncrementTS));

                        // The SSRC written below is the originating resource port number in
                        // network byte order, so packets from different ports carry different
                        // sources.
                        iStep = 5;
                        /* Synchronization Source (SSRC) and  Max 15 CSRC identifiers
                        * can be used but in this case none are.
                        * New from Dialogic .dll VB
                        * Created by blocking the DTMF ResourcePort 
                        * */
                        bSendDTMFWriter.Write((UInt32)IPAddress.HostToNetworkOrder(iOriginatingResPort));

                        iStep = 6;
                        /* Send The Actual Payload */
                        byte bDTMFDigitForPackage;
                        // '*' maps to event 10 and '#' to 11. Any other character goes through
                        // Convert.ToByte, so '0' to '9' give 0 to 9, while a letter such as 'A'
                        // throws; that is logged and nothing is sent.
                        if (String.Compare(cDTMFDigit.ToString(), "*") == 0)
                        {
                            bDTMFDigitForPackage = Convert.ToByte("10");
                        }
                        else if (String.Compare(cDTMFDigit.ToString(), "#") == 0)
                        {
                            bDTMFDigitForPackage = Convert.ToByte("11");
                        }
                        else
                        {
                            /* Extensions not feasable as value wil be from A - D */
                            bDTMFDigitForPackage = Convert.ToByte(cDTMFDigit.ToString());
                        }
                        bSendDTMFWriter.Write(bDTMFDigitForPackage);
                        
                        // The byte after the event holds the end flag in its top bit and the
                        // volume below it. Because index 0 is the lowest bit, the progress form is
                        // 2 + 8 = 10 and the end form adds 128 to make 138.
                        if (!bEndOfEvent)
                        {
                            /* INTERMEDIATE - Early Event - I guess this stands for first packet of a digit */
                            /*  0000 1010 - Second end bit and first volume bit */
                            bool[] bitsNewHead2 = new bool[8] { false, true, false, true, false, 
                            false, false, false };
                            BitArray bitArrayNewHeader2 = new BitArray(bitsNewHead2);
                            bytesTempHeader = BitArrayToByteArray(bitArrayNewHeader2);
                            bSendDTMFWriter.Write(bytesTempHeader);
                        }
                        else
                        {
                            /* END - Late Event - I guess this stands for the last packet of a digit */
                            /* 0000 1010 - Second end bit and first volume bit */
                            BitArray bitArrayEndAndVolume = new BitArray(new bool[] {false,true,false,true,false,
                                    false,false,true });
                            byte[] byteEndAndVolume = BitArrayToByteArray(bitArrayEndAndVolume);
                            bSendDTMFWriter.Write(byteEndAndVolume);
                        }


                        /*  1 Second == 8000 */
                        // Duration is in 8000 Hz sample units, so 160 is 20 ms and 800 is 100 ms.
                        bSendDTMFWriter.Write((UInt16)
                            IPAddress.HostToNetworkOrder(iDTMFInstanceDuration));

                        bSendDTMFWriter.Close();
                    }
                    iStep = 7;

                    memDTMFStream.Flush();
                    byte[] bytesDTMFStreamGetBuffer = memDTMFStream.GetBuffer();

                    iStep = 8;
                    // The datagram is always 172 bytes: the 16 bytes written above (12 header plus
                    // 4 event), followed by the rest of the stream's backing buffer, copied
                    // without trimming to the stream length.
                    byte[] bytesDTMFPacketToSend = new byte[172];
                    byte[] bytTempCopy = new byte[172];
                    Array.Copy(bytesDTMFStreamGetBuffer, bytesDTMFPacketToSend, 172);
                    Array.Copy(bytesDTMFStreamGetBuffer, 12, bytTempCopy, 0, 160); 

                    iStep = 9;
                    // SendTo uses RTPSocket, the same socket the receive loop listens on.
                    // sIPAddressClnt must be a literal IP address, because IPAddress.Parse does
                    // not resolve host names; a bad address throws and is logged.
                    int iSentDTMFBytes = RTPSocket.SendTo(bytesDTMFPacketToSend, 0, bytesDTMFPacketToSend.Length, SocketFlags.None,
                            new IPEndPoint(IPAddress.Parse(sIPAddressClnt),
                                iPortClnt));

                    memDTMFStream.Close();
                    iStep = 11;
                }
            }
            catch (Exception e)
            {
                LogMessage(iOriginatingResPort, 0, LF_ERROR, "---- Exception in SendDTMFDigits ----iStep[" + iStep.ToString() + "][" + e.ToString() + "]",
                    bTurnOffLogging);
            }

        }


        #endregion

    }   // End BelraVio
}       // End Namespace fenrilia
