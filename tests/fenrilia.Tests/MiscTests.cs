using System;
using System.IO;
using System.Threading;
using Xunit;

namespace fenrilia.Tests
{
    /// <summary>Jobs L12-L14 and the licence checks.</summary>
    public class MiscTests
    {
        /// <summary>
        /// Deleting first means only this call's output can pass the check; File.Delete does
        /// nothing when the file is absent.
        /// </summary>
        static readonly string AppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        [Fact]
        public void L12_CallEventsHaveTheirNames()
        {
            var b = new BelraVio();
            Assert.Equal("EV_CALL_CONNECTED", b.sReturnCallStatusString(b.EV_CALL_CONNECTED));
            Assert.Equal("EV_BUSY_HERE", b.sReturnCallStatusString(b.EV_BUSY_HERE));
            Assert.Equal("EV_NOT_FOUND", b.sReturnCallStatusString(b.EV_NOT_FOUND));
            Assert.Equal("EV_CALL_TIMEOUT", b.sReturnCallStatusString(b.EV_CALL_TIMEOUT));
        }

        [Fact]
        public void L13_GeneratedCallListHoldsTheNumbers()
        {
            string file = AppData + @"\MDLsolutions\SIPLogs\GeneratedCallList.txt";
            File.Delete(file);
            // Three numbers counting up from 5551000 give one line each: 5551000, 5551001 and
            // 5551002.
            new BelraVio().CreateCallList(5551000, 3);
            Assert.Equal(new[] {
                "5551000, TestNumber, Generated, CALSARIX", "5551001, TestNumber, Generated, CALSARIX",
                "5551002, TestNumber, Generated, CALSARIX" }, File.ReadAllLines(file));
        }

        [Fact]
        public void L14_LogsAreWrittenUnlessTurnedOff()
        {
            var b = new BelraVio();
            // Month_Day_Year with no zero padding, matching the names the library gives its daily
            // log files.
            string day = DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Year;
            string log = AppData + @"\PrileDor\SIPLogs\LogFile[4242][" + day + "].log";
            string sip = AppData + @"\MDLsolutions\SIPMessages\SIPInfo[4242][" + day + "].log";
            File.Delete(log);
            File.Delete(sip);
            // With the last argument true neither file is created. The pair below passes false and
            // writes both.
            b.LogMessage(4242, 0, b.LF_INFO, "not written", true);
            b.SIPLogMessageOnly(4242, "not written", true);
            Assert.False(File.Exists(log) || File.Exists(sip));
            b.LogMessage(4242, 7, b.LF_ERROR, "hello log", false);
            b.SIPLogMessageOnly(4242, "hello sip", false);
            Assert.StartsWith("ERROR[4242](7)-", File.ReadAllText(log));
            Assert.EndsWith(" : hello log\r\n", File.ReadAllText(log));
            Assert.EndsWith(" : hello sip\r\n", File.ReadAllText(sip));
        }

        [Fact]
        public void LicenceChecksRefuseAnyOtherKey()
        {
            // Every call gets the key "wrong". Each is judged by its effect: no bound port,
            // nothing sent and nothing recorded.
            var b = new BelraVio { sIPAddress = Net.Local, sContactIPAddress = Net.Local, sRecFileName = Path.GetTempFileName() };
            string file = Net.G711File(3);
            int port = Net.FreePort(), relayPort = Net.FreePort();
            try
            {
                b.CreateSIPChannel(21, "wrong", false);
                // Channel 21 would bind 52121 and a registration binds 5001, so both ports staying
                // free shows the key was refused.
                Assert.False(Net.IsBound(52121));
                Assert.False(b.RegisterExtensionWithPhoneSystem(Net.Local, "1001", "secret1001", "1001", "wrong"));
                Assert.False(Net.IsBound(5001));
                b.CreateRTPResource(port);
                b.StartRTPDTMFVRPort(port, "wrong");
                b.StartRTPRecvRelayPort(relayPort, port, Net.Local, port, Net.Local, "wrong", false);
                Assert.False(Net.IsBound(relayPort));
                using (var peer = new Peer())
                {
                    // A packet reaches the RTP port before playback. Because the receiver was
                    // refused it is never recorded, so the size below stays 0.
                    peer.Send(Net.Rtp(0, 1), port);
                    b.PlayG711MediaFile(file, port, Net.Local, peer.Port, "wrong");
                    Assert.Null(peer.ReceiveBytes(200));
                }
                Assert.Equal(0, b.iSizeOfRecordingData);
            }
            finally
            {
                b.StopRTPPort();
                File.Delete(file);
                File.Delete(b.sRecFileName);
            }
        }
    }
}
