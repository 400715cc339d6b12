using System;
using System.IO;
using System.Linq;
using Xunit;

namespace fenrilia.Tests
{
    /// <summary>Jobs L9 and L10: RTP received from a peer played by the test.</summary>
    public class RtpTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder and its files
        /// never mix with another test's.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "rtp-" + Guid.NewGuid().ToString("N"));
        ushort seq;

        public RtpTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        void SendAudio(Peer peer, int port, int packets, byte fill = 0x55)
        {
            // seq rises across every packet a test sends, audio and key presses alike.
            for (int i = 0; i < packets; i++) peer.Send(Net.Rtp(0, ++seq, fill), port);
        }

        /// <summary>A receiving channel on a free port, recording to folder/Temp_name.wav.</summary>
        BelraVio Receiver(string name, out int port)
        {
            var b = new BelraVio { sRecFileName = Path.Combine(folder, "Temp_" + name + ".wav") };
            port = Net.FreePort();
            b.CreateRTPResource(port);
            b.StartRTPDTMFVRPort(port, Key.Rtp);
            return b;
        }

        /// <summary>Checks the WAV the library made of the recording and returns its audio.</summary>
        byte[] Wav(string name, int audioBytes)
        {
            // Once finalised, the Temp_ file is gone and the recording lives under the name
            // without the prefix.
            Assert.False(File.Exists(Path.Combine(folder, "Temp_" + name + ".wav")));
            byte[] wav = File.ReadAllBytes(Path.Combine(folder, name + ".wav"));
            // A 44-byte header precedes the audio. For 7 × 160 = 1120 audio bytes the file is 1164
            // bytes, with 1156 at offset 4 and 1120 at offset 40.
            Assert.Equal(44 + audioBytes, wav.Length);
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(wav, 0, 4));
            Assert.Equal(wav.Length - 8, BitConverter.ToInt32(wav, 4));
            Assert.Equal("WAVEfmt data", System.Text.Encoding.ASCII.GetString(wav, 8, 8) + System.Text.Encoding.ASCII.GetString(wav, 36, 4));
            Assert.Equal(audioBytes, BitConverter.ToInt32(wav, 40));
            return wav.Skip(44).ToArray();
        }

        [Fact]
        public void L9_KeyPressIsDetectedAndTheCallIsRecorded()
        {
            var b = Receiver("call", out int port);
            try
            {
                b.ResethEventGotRFC2833ToneEvent();
                using (var peer = new Peer())
                {
                    SendAudio(peer, port, 5);
                    for (int i = 0; i < 2; i++) // an RFC 2833 end packet for key 7, sent twice with the same duration
                    {
                        byte[] key = Net.Rtp(101, ++seq, 0);
                        key[12] = 7; key[13] = 0x8A; key[14] = 0x03; key[15] = 0x20;
                        peer.Send(key, port);
                    }
                }
                Assert.Equal(b.EV_WAIT_SIGNALLED, b.WaitOnDTMForANSMACHINEEvent(BelraVio.hEventGotRFC2833Tone, 2));
                Assert.Equal("7", b.sDTMFValue);
                // Five audio packets plus the two key packets are all recorded, 7 × 160 bytes, but
                // only the first 5 × 160 are checked as audio.
                Assert.True(Net.Until(() => b.iSizeOfRecordingData == 7 * 160));
                b.CreateWAVEHeaderAndFinalRecording();
                Assert.All(Wav("call", 7 * 160).Take(5 * 160), x => Assert.Equal(0x55, x));
            }
            finally { b.StopRTPPort(); }
        }

        [Fact]
        public void RecordingsInARowEachHoldOnlyTheirOwnAudio()
        {
            var b = Receiver("first", out int port);
            try
            {
                using (var peer = new Peer())
                {
                    SendAudio(peer, port, 3, 0x11);
                    Assert.True(Net.Until(() => b.iSizeOfRecordingData == 3 * 160));
                    b.CreateWAVEHeaderAndFinalRecording();
                    b.sRecFileName = Path.Combine(folder, "Temp_second.wav");
                    // The size must be reset by hand, otherwise the second WAV would count the
                    // first recording's bytes too.
                    b.iSizeOfRecordingData = 0; // as SIPInvite does for each new call
                    SendAudio(peer, port, 2, 0x22);
                    Assert.True(Net.Until(() => b.iSizeOfRecordingData == 2 * 160));
                    b.WriteRemainderOfRecordingBuffer();
                    b.CreateWAVEHeaderAndFinalRecording();
                }
                Assert.All(Wav("first", 3 * 160), x => Assert.Equal(0x11, x));
                Assert.All(Wav("second", 2 * 160), x => Assert.Equal(0x22, x));
            }
            finally { b.StopRTPPort(); }
        }

        [Fact]
        public void ShortDatagramDoesNotStopTheRecording()
        {
            var b = Receiver("short", out int port);
            try
            {
                using (var peer = new Peer())
                {
                    // Eight bytes are fewer than an RTP header holds. Receiving must go on to
                    // record the three packets that follow.
                    peer.Send(new byte[8], port);
                    SendAudio(peer, port, 3);
                    Assert.True(Net.Until(() => b.iSizeOfRecordingData == 3 * 160));
                }
            }
            finally { b.StopRTPPort(); }
        }

        [Fact]
        public void L10_RelayCarriesAudioBothWaysAndRecordsIt()
        {
            string file = Path.Combine(folder, "relay.raw");
            var relay = new BelraVio { sRecFileName = file };
            int port = Net.FreePort();
            using (var one = new Peer())
            using (var two = new Peer())
            {
                relay.StartRTPRecvRelayPort(port, one.Port, Net.Local, two.Port, Net.Local, Key.Rtp, true);
                SendAudio(one, port, 3);
                // Audio from one is forwarded to two, and audio from two back to one.
                Assert.Equal(3, two.Count(300));
                SendAudio(two, port, 2);
                Assert.Equal(2, one.Count(300));
                Assert.True(Net.Until(() => relay.iSizeOfRecordingData == 5 * 160));
                relay.CloseRTPPort();
            }
            // Both directions are recorded, 5 × 160 = 800 bytes, with no header added.
            Assert.Equal(5 * 160, new FileInfo(file).Length);
        }
    }
}
