using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace fenrilia.Tests
{
    /// <summary>Jobs L1-L8 as the dialer uses them, against stubs/PhoneSystem on 127.0.0.1:5060.</summary>
    public class OutboundTests : IClassFixture<PhoneSystem>
    {
        /// <summary>
        /// One stub phone system is shared by every test in this class. Expect checks the lines it
        /// prints, so a test must consume each line its call produces.
        /// </summary>
        readonly PhoneSystem phone;

        public OutboundTests(PhoneSystem phone)
        {
            this.phone = phone;
        }

        static BelraVio Channel(int number)
        {
            // Channel n binds SIP port 52100 + n (11 gives 52111), which lets tests send straight
            // to a channel. Both transfer tests use 15, relying on tests in one class not running
            // in parallel.
            var b = new BelraVio { sIPAddress = Net.Local, sContactIPAddress = Net.Local, sPCM_ULAW_ALAW = "PCMU" };
            b.CreateSIPChannel(number, Key.Sip, false);
            return b;
        }

        static BelraVio Registrar()
        {
            return new BelraVio { sIPAddress = Net.Local, sContactIPAddress = Net.Local };
        }

        static string Dial(BelraVio b, string number, string password = "secret1001", int audioPort = 0, int ms = 5000)
        {
            b.SIPInvite(number, Net.Local, "1001", password, "1001", false, audioPort, 5060, true);
            // On timeout the name returned is "EV_NONE", which RingingCallWithNoAnswerIsCancelled
            // relies on.
            return b.sReturnCallStatusString(b.WaitForEventFourNotifications(ms,
                b.EV_CALL_CONNECTED, b.EV_CALL_DISCONNECTED, b.EV_NOT_FOUND, b.EV_CALL_NOT_ANSWERED));
        }

        void Answered(BelraVio b, int audioPort = 0)
        {
            Assert.Equal("EV_CALL_CONNECTED", Dial(b, "5551000", audioPort: audioPort));
            phone.Expect("call 5551000 from 1001: answered");
        }

        /// <summary>
        /// A null count skips the audio line. A count of 0 still expects "audio packets 0".
        /// </summary>
        void HangUp(BelraVio b, int? audioPackets = null)
        {
            b.SIPBye(Net.Local, "1001", "secret1001", false, 5060);
            Assert.Equal(b.EV_CALL_DISCONNECTED, b.WaitForEventNotification(2000, b.EV_CALL_DISCONNECTED, "bye"));
            if (audioPackets != null) phone.Expect("audio packets " + audioPackets + " on call 5551000");
            phone.Expect("hang-up call 5551000");
        }

        [Fact]
        public void L1_SipChannelHoldsItsPortUntilDestroyed()
        {
            var b = Channel(11);
            Assert.True(Net.IsBound(52111));
            b.DestroySIPChannel();
            Assert.False(Net.IsBound(52111));
        }

        [Fact]
        public void L2_ChallengedInviteIsAnsweredWithItsAudioAddress()
        {
            var b = Channel(12);
            try
            {
                Answered(b);
                Assert.Equal(Net.Local, b.sOnClientOKAudioIPAddress);
                Assert.True(int.Parse(b.sDestAudioPort) > 0);
                HangUp(b);
            }
            finally { b.DestroySIPChannel(); }
        }

        [Fact]
        public void L3_ByeAndAuthenticatedByeEndTheCall()
        {
            var b = Channel(13);
            try
            {
                Answered(b);
                HangUp(b);
                // The same channel places a second call after a plain BYE, then ends it through
                // the authenticated path.
                Answered(b);
                b.SIPByeWithProxyAuthentication(Net.Local, "1001", "secret1001", 5060);
                Assert.Equal(b.EV_CALL_DISCONNECTED, b.WaitForEventNotification(2000, b.EV_CALL_DISCONNECTED, "bye"));
                phone.Expect("hang-up call 5551000");
            }
            finally { b.DestroySIPChannel(); }
        }

        [Fact]
        public void AuthenticatedByeQuotesTheWholeUri()
        {
            var b = Channel(14);
            try
            {
                // No phone system here: the peer only captures the BYE, so no reply is needed.
                using (var pbx = new Peer())
                {
                    b.SIPByeWithProxyAuthentication(Net.Local, "1001", "secret1001", pbx.Port);
                    Assert.Matches("Proxy-Authorization: Digest [^\r\n]*,uri=\"sip:[^\"]*\",response=\"", pbx.Receive("BYE "));
                }
            }
            finally { b.DestroySIPChannel(); }
        }

        [Fact]
        public void L4_TransferIsAcceptedThenCompleted()
        {
            var b = Channel(15);
            try
            {
                Answered(b);
                b.SIPRefer(Net.Local, "1001", "secret1001", Net.Local, "1002");
                // The REFER is first accepted. The final outcome comes later and arrives as either
                // the transfer event or a NOTIFY.
                Assert.Equal(b.EV_ACCEPTED, b.WaitForEventNotification(3000, b.EV_ACCEPTED, "refer"));
                Assert.Equal(b.EV_CALL_TRANSFERRED, b.WaitForEventThreeNotifications(3000, b.EV_CALL_TRANSFERRED, b.EV_NOTIFY, b.EV_CALL_DISCONNECTED));
                phone.Expect("transfer call 5551000 to 1002: accepted");
                HangUp(b);
            }
            finally { b.DestroySIPChannel(); }
        }

        [Fact]
        public void TransferToAnUnknownTargetIsRefused()
        {
            var b = Channel(15);
            try
            {
                Answered(b);
                b.SIPRefer(Net.Local, "1001", "secret1001", Net.Local, "7777");
                Assert.Equal(b.EV_ACCEPTED, b.WaitForEventNotification(3000, b.EV_ACCEPTED, "refer"));
                // A refused target yields EV_NOTIFY instead of EV_CALL_TRANSFERRED, and the call
                // stays up to be hung up.
                Assert.Equal(b.EV_NOTIFY, b.WaitForEventThreeNotifications(3000, b.EV_CALL_TRANSFERRED, b.EV_NOTIFY, b.EV_CALL_DISCONNECTED));
                phone.Expect("transfer call 5551000 to 7777: refused, no such account");
                HangUp(b);
            }
            finally { b.DestroySIPChannel(); }
        }

        [Fact]
        public void L5_ExtensionRegistersUnregistersAndRegisterThreadClosesTheChannel()
        {
            var once = Registrar();
            try
            {
                Assert.True(once.RegisterExtensionWithPhoneSystem(Net.Local, "1001", "secret1001", "1001", Key.Sip));
                phone.Expect("registered 1001 at 127.0.0.1:5001");
                Assert.True(once.UnRegisterExtensionWithPhoneSystem(Net.Local, "1001", "secret1001", "1001", Key.Sip));
                phone.Expect("unregistered 1001");
            }
            finally { once.DestroySIPChannel(); }

            var kept = Registrar();
            Assert.True(kept.RegisterExtensionWithPhoneSystem(Net.Local, "1002", "secret1002", "1002", Key.Sip));
            phone.Expect("registered 1002 at 127.0.0.1:5001");
            // RegisterThread takes the instance as its argument. Once bExitSystem is set it must
            // return and close the channel, which frees 5001.
            var thread = new Thread(kept.RegisterThread);
            thread.Start(kept);
            // Gives the thread time to start before it is told to exit.
            Thread.Sleep(200);
            kept.bExitSystem = true;
            Assert.True(thread.Join(3000));
            Assert.False(Net.IsBound(5001));
        }

        [Fact]
        public void RegistrationIsRefusedForUnknownAccountOrBadPassword()
        {
            foreach (var (user, password, printed) in new[] {
                ("9999", "secret1001", "refused registration 9999: unknown account"),
                ("1001", "wrong", "refused registration 1001: bad password") })
            {
                var r = Registrar();
                try
                {
                    // An unknown account and a bad password must both make registration return
                    // false.
                    Assert.False(r.RegisterExtensionWithPhoneSystem(Net.Local, user, password, user, Key.Sip));
                    phone.Expect(printed);
                }
                finally { r.DestroySIPChannel(); }
            }
        }

        [Fact]
        public void L6_RtpPacketsAndSilenceReachTheCall()
        {
            int port = Net.FreePort();
            var b = Channel(16);
            try
            {
                b.CreateRTPResource(port);
                Answered(b, port);
                int dest = int.Parse(b.sDestAudioPort);
                // Four whole 160-byte packets and one packet per silence call give the six the
                // phone is expected to count.
                for (int i = 0; i < 4; i++) b.SendRTPPacket(new byte[160], port, b.sOnClientOKAudioIPAddress, dest);
                b.SendRTPPacket(new byte[100], port, b.sOnClientOKAudioIPAddress, dest); // not a whole packet: not sent
                b.PlaySilenceRTPPackets(port);
                b.PlaySilenceRTPPackets(port);
                HangUp(b, 6);
                // The port is freed both by StopRTPPort with its number and by CloseRTPPort, and
                // it can be bound again in between.
                b.StopRTPPort(port);
                Assert.False(Net.IsBound(port));
                b.CreateRTPResource(port);
                Assert.True(Net.IsBound(port));
                b.CloseRTPPort();
                Assert.False(Net.IsBound(port));
            }
            finally { b.DestroySIPChannel(); }
        }

        [Fact]
        public void L7_G711FileIsPlayedToTheCall()
        {
            int port = Net.FreePort();
            string file = Net.G711File(10);
            // Playback is paced by the media timer of the instance set as pOriginalInstance.
            // Stopping it in finally keeps the timer from outliving the test.
            var timer = new BelraVio();
            timer.StartPrimaryMediaTimer();
            var b = Channel(17);
            b.pOriginalInstance = timer;
            try
            {
                b.CreateRTPResource(port);
                Answered(b, port);
                b.PlayG711MediaFile(file, port, b.sOnClientOKAudioIPAddress, int.Parse(b.sDestAudioPort), Key.Play);
                // The phone should count one audio packet per packet of the ten-packet file.
                HangUp(b, 10);
            }
            finally
            {
                timer.StopPrimaryMediaTimer();
                b.CloseRTPPort();
                b.DestroySIPChannel();
                File.Delete(file);
            }
        }

        [Fact]
        public void PlaybackAfterAMissingFileKeepsItsPace()
        {
            int port = Net.FreePort();
            string file = Net.G711File(50);
            var timer = new BelraVio();
            timer.StartPrimaryMediaTimer();
            var b = Channel(23);
            b.pOriginalInstance = timer;
            try
            {
                using (var peer = new Peer())
                {
                    b.CreateRTPResource(port);
                    // A failed play of a missing file comes first. The next play must still keep
                    // the normal pace.
                    b.PlayG711MediaFile(file + ".missing", port, Net.Local, peer.Port, Key.Play);
                    var sw = System.Diagnostics.Stopwatch.StartNew();
                    b.PlayG711MediaFile(file, port, Net.Local, peer.Port, Key.Play);
                    // 50 packets at one per 20 ms tick take about 1000 ms, so 900 leaves room for
                    // timer jitter.
                    Assert.InRange(sw.ElapsedMilliseconds, 900, 5000); // one packet per 20 ms tick
                    Assert.Equal(50, peer.Count(300));
                }
            }
            finally
            {
                timer.StopPrimaryMediaTimer();
                b.CloseRTPPort();
                b.DestroySIPChannel();
                File.Delete(file);
            }
        }

        [Fact]
        public void ALawCallOffersPayload8BeforeAndAfterTheChallenge()
        {
            var b = Channel(24);
            // PCMA is set after the channel exists but before the INVITE. The offer must carry
            // payload 8 both before and after the 407 challenge.
            b.sPCM_ULAW_ALAW = "PCMA";
            try
            {
                using (var pbx = new Peer())
                {
                    b.SIPInvite("5551000", Net.Local, "1001", "secret1001", "1001", false, 4000, pbx.Port, true);
                    string invite = pbx.Receive("INVITE ");
                    Assert.Contains("m=audio 4000 RTP/AVP 8 101\r\na=rtpmap:8 PCMA/8000\r\n", invite);
                    // 52124 is channel 24's SIP port.
                    RegistrarTests.Reply(pbx, invite, "407 Proxy Authentication Required", "Proxy-Authenticate: Digest nonce=\"n1\",algorithm=MD5,realm=\"pbx\"\r\n", 52124);
                    Assert.Equal(b.EV_CALL_DIALING, b.WaitForEventNotification(3000, b.EV_CALL_DIALING, "alaw"));
                    Assert.Contains("m=audio 4000 RTP/AVP 8 101\r\na=rtpmap:8 PCMA/8000\r\n", pbx.Receive("INVITE "));
                }
            }
            finally { b.DestroySIPChannel(); }
        }

        [Fact]
        public void KeepAliveInsideTheCallIsAnsweredAndTheCallGoesOn()
        {
            var b = Channel(25);
            try
            {
                using (var pbx = new Peer())
                {
                    b.SIPInvite("5551000", Net.Local, "1001", "secret1001", "1001", false, 4000, pbx.Port, true);
                    string callId = pbx.Receive("INVITE ").Split(new[] { "\r\n" }, System.StringSplitOptions.None).First(l => l.StartsWith("Call-ID: "));
                    // The OPTIONS carries the call's own Call-ID and goes to channel 25's port
                    // 52125.
                    pbx.Send("OPTIONS sip:1001@127.0.0.1:52125 SIP/2.0\r\nVia: SIP/2.0/UDP 127.0.0.1:" + pbx.Port + ";branch=z9hG4bKka\r\n" +
                        "From: <sip:5551000@127.0.0.1>;tag=pbx\r\nTo: <sip:1001@127.0.0.1>\r\n" + callId + "\r\nCSeq: 7 OPTIONS\r\nContent-Length: 0\r\n\r\n", 52125);
                    // EV_NONE within a second shows the keep-alive did not end the call.
                    Assert.Equal(b.EV_NONE, b.WaitForEventNotification(1000, b.EV_CALL_DISCONNECTED, "options"));
                    Assert.Contains("OPTIONS", pbx.Receive("SIP/2.0 200 OK"));
                }
            }
            finally { b.DestroySIPChannel(); }
        }

        [Fact]
        public void L8_DtmfDigitsReachTheCall()
        {
            int port = Net.FreePort();
            var b = Channel(18);
            try
            {
                b.CreateRTPResource(port);
                Answered(b, port);
                b.SendDTMFDigits('5', port, b.sOnClientOKAudioIPAddress, int.Parse(b.sDestAudioPort));
                b.SendDTMFDigits('#', port, b.sOnClientOKAudioIPAddress, int.Parse(b.sDestAudioPort));
                phone.Expect("key 5 on call 5551000");
                phone.Expect("key # on call 5551000");
                // DTMF events are not counted as audio packets, so the phone reports 0.
                HangUp(b, 0);
            }
            finally
            {
                b.CloseRTPPort();
                b.DestroySIPChannel();
            }
        }

        [Theory]
        [InlineData("5551486", "secret1001", "EV_CALL_DISCONNECTED", "486 Busy Here", "call 5551486 from 1001: busy")]
        [InlineData("5551404", "secret1001", "EV_NOT_FOUND", "404 Not Found", "call 5551404 from 1001: not found")]
        [InlineData("5551480", "secret1001", "EV_CALL_DISCONNECTED", "480 Temporarily Unavailable", "call 5551480 from 1001: unavailable")]
        [InlineData("5551000", "wrong", "EV_CALL_DISCONNECTED", "403 Forbidden", "refused call 5551000 from 1001: bad credentials")]
        public void CallsThatAreNotAnsweredEndWithTheirStatus(string number, string password, string ev, string status, string printed)
        {
            var b = Channel(19);
            try
            {
                // 486, 480 and 403 all end as EV_CALL_DISCONNECTED and only 404 has its own event.
                // The status line itself is kept in sExtendedTermInfo.
                Assert.Equal(ev, Dial(b, number, password));
                Assert.Contains(status, b.sExtendedTermInfo);
                phone.Expect(printed);
            }
            finally { b.DestroySIPChannel(); }
        }

        [Fact]
        public void RingingCallWithNoAnswerIsCancelled()
        {
            var b = Channel(20);
            try
            {
                // 5551999 rings but is never answered, so the wait runs out after 1.5 s.
                Assert.Equal("EV_NONE", Dial(b, "5551999", ms: 1500));
                phone.Expect("call 5551999 from 1001: ringing, no answer");
                b.SIPCancel(Net.Local, "1001", "secret1001");
                Assert.Equal(b.EV_CALL_NOT_ANSWERED, b.WaitForEventNotification(3000, b.EV_CALL_NOT_ANSWERED, "cancel"));
                Assert.Contains("487 Request Terminated", b.sExtendedTermInfo);
                phone.Expect("cancelled call 5551999");
            }
            finally { b.DestroySIPChannel(); }
        }
    }

    /// <summary>Job L5 against a registrar played by the test on 127.0.0.1:5060.</summary>
    public class RegistrarTests
    {
        public RegistrarTests()
        {
            // Tests here bind 5060 themselves, so they wait up to 30 s for whoever holds it to let
            // go.
            Net.Until(() => !Net.IsBound(5060), 30000); // another test run may be using the port
        }

        /// <summary>A reply to the library's request (sent from local port 5001) with its Via, From, To, Call-ID and CSeq.</summary>
        internal static void Reply(Peer registrar, string request, string status, string extra, int port = 5001)
        {
            // Copying Via, From, To, Call-ID and CSeq lets the library match the reply to its
            // request. Any extra headers must end in CRLF, and the body is always empty.
            registrar.Send("SIP/2.0 " + status + "\r\n" + string.Concat(request.Split(new[] { "\r\n" }, StringSplitOptions.None)
                .Where(l => new[] { "Via:", "From:", "To:", "Call-ID:", "CSeq:" }.Any(l.StartsWith)).Select(l => l + "\r\n")) +
                extra + "Content-Length: 0\r\n\r\n", port);
        }

        [Fact]
        public void RegistrarChallengeIsAnsweredWithAuthorizationAndItsOkEndsTheWait()
        {
            var r = new BelraVio { sIPAddress = Net.Local, sContactIPAddress = Net.Local };
            using (var registrar = new Peer(5060))
            {
                try
                {
                    foreach (bool unregister in new[] { false, true })
                    {
                        // Registering blocks until the final reply, so it runs on another task
                        // while the test plays the registrar.
                        var done = Task.Run(() => unregister ? r.UnRegisterExtensionWithPhoneSystem(Net.Local, "1001", "secret1001", "1001", Key.Sip)
                            : r.RegisterExtensionWithPhoneSystem(Net.Local, "1001", "secret1001", "1001", Key.Sip));
                        Reply(registrar, registrar.Receive("REGISTER "), "401 Unauthorized", "WWW-Authenticate: Digest realm=\"pbx\",nonce=\"n1\",algorithm=MD5\r\n");
                        string retry = registrar.Receive("REGISTER ");
                        Assert.Contains("\r\nAuthorization: Digest username=\"1001\",realm=\"pbx\",nonce=\"n1\",", retry);
                        // Registration asks for 1800 seconds and unregistration for 0.
                        Assert.Contains(unregister ? "\r\nExpires: 0\r\n" : "\r\nExpires: 1800\r\n", retry);
                        Reply(registrar, retry, "200 OK", "Allow: INVITE, ACK, CANCEL, OPTIONS, BYE, REFER, NOTIFY\r\n");
                        Assert.True(done.Result);
                    }
                }
                finally { r.DestroySIPChannel(); }
            }
        }

        [Fact]
        public void ProxyChallengeIsAnsweredWhateverTheOrderOfItsParameters()
        {
            var r = new BelraVio { sIPAddress = Net.Local, sContactIPAddress = Net.Local };
            using (var registrar = new Peer(5060))
            {
                try
                {
                    var done = Task.Run(() => r.RegisterExtensionWithPhoneSystem(Net.Local, "1001", "secret1001", "1001", Key.Sip));
                    Reply(registrar, registrar.Receive("REGISTER "), "407 Proxy Authentication Required", "Proxy-Authenticate: Digest realm=\"pbx\",nonce=\"n1\",algorithm=MD5\r\n");
                    string retry = registrar.Receive("REGISTER ");
                    Assert.Contains("Proxy-Authorization: Digest username=\"1001\",realm=\"pbx\",nonce=\"n1\",", retry);
                    // The second challenge moves nonce after algorithm. The retry must still pick
                    // up the new nonce n2.
                    Reply(registrar, retry, "407 Proxy Authentication Required", "Proxy-Authenticate: Digest realm=\"pbx\",algorithm=MD5,nonce=\"n2\"\r\n");
                    retry = registrar.Receive("REGISTER ");
                    Assert.Contains("Proxy-Authorization: Digest username=\"1001\",realm=\"pbx\",nonce=\"n2\",", retry);
                    Reply(registrar, retry, "200 OK", "");
                    Assert.True(done.Result);
                }
                finally { r.DestroySIPChannel(); }
            }
        }
    }
}
