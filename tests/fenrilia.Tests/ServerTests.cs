using System;
using System.IO;
using Xunit;

namespace fenrilia.Tests
{
    /// <summary>Job L11: the library's SIP server on port 5060, with the test playing the SIP client.</summary>
    public class ServerTests
    {
        static BelraVio Start()
        {
            Net.Until(() => !Net.IsBound(5060), 30000); // another test run may be using the port
            var server = new BelraVio { sIPAddress = Net.Local, sContactIPAddress = Net.Local };
            server.StartPrimarySIPPort();
            return server;
        }

        /// <summary>
        /// The Via branch is built from the CSeq with its spaces removed. For example, "1 INVITE"
        /// gives z9hG4bK1INVITE, so each request of a call gets its own branch. toTag is appended
        /// as given, so pass ";tag=x" with the semicolon, or "" for none. Via carries the peer's
        /// own port so replies come back to it.
        /// </summary>
        static string Headers(Peer p, string callId, string cseq, string from = "1001", string to = "200", string toTag = "")
        {
            return "Via: SIP/2.0/UDP 127.0.0.1:" + p.Port + ";branch=z9hG4bK" + cseq.Replace(" ", "") + ";rport\r\n" +
                "From: \"" + from + "\" <sip:" + from + "@127.0.0.1:" + p.Port + ">;tag=caller1\r\n" +
                "To: <sip:" + to + "@127.0.0.1>" + toTag + "\r\nCall-ID: " + callId + "\r\nCSeq: " + cseq + "\r\n";
        }

        /// <summary>
        /// All REGISTERs for one user share the Call-ID "reg-" + user. expires goes in the Contact
        /// URI, and "0" unregisters.
        /// </summary>
        static string Register(Peer p, string user, string expires)
        {
            return "REGISTER sip:127.0.0.1 SIP/2.0\r\n" + Headers(p, "reg-" + user, "1 REGISTER", user, user) +
                "Contact: <sip:" + user + "@127.0.0.1:" + p.Port + ";rinstance=r1;expires=" + expires + ">\r\nContent-Length: 0\r\n\r\n";
        }

        /// <summary>
        /// Returns the slot in arrstrIncomingCallInformation for this call id, or -1 when there is
        /// none. Only the id and the GET selector are passed; the rest are null.
        /// </summary>
        static int Index(BelraVio server, string unique)
        {
            return server.SetGetDeleteUniqueSIPIncomingCallInformation(unique, server.GET_UNIQUE_SIP_CALLERID_INFO,
                null, null, null, null, null, null, null, null, null, null, null, null);
        }

        /// <summary>The caller INVITEs, gets 100, 180 and 200 with SDP, and ACKs; returns the call's id and the three replies.</summary>
        static string Call(BelraVio server, Peer caller, string callId, int audioPort, out string[] replies, string contact = "Contact: ")
        {
            string unique = null;
            // The handler is attached before the INVITE goes out so the callback cannot be missed.
            // It runs on the server's side and only stores the id.
            CallBackSIPInboundCall onCall = (s, id) => unique = id;
            server.cbhSIPIncomingCall += onCall;
            // Content-Length uses sdp.Length, which equals the byte count because Peer sends
            // ASCII.
            string sdp = "v=0\r\no=caller 1 1 IN IP4 127.0.0.1\r\ns=-\r\nc=IN IP4 127.0.0.1\r\nt=0 0\r\nm=audio " + audioPort + " RTP/AVP 0 101\r\n";
            caller.Send("INVITE sip:200@127.0.0.1 SIP/2.0\r\n" + Headers(caller, callId, "1 INVITE") +
                contact + "<sip:1001@127.0.0.1:" + caller.Port + ">\r\nContent-Type: application/sdp\r\nContent-Length: " + sdp.Length + "\r\n\r\n" + sdp, 5060);
            // Receive drops anything that does not match, so the replies must come as 100, then
            // 180, then 200. A reply arriving out of that order is skipped and the wait fails.
            replies = new[] { caller.Receive("SIP/2.0 100 Trying"), caller.Receive("SIP/2.0 180 Ringing"), caller.Receive("SIP/2.0 200 OK") };
            caller.Send("ACK sip:200@127.0.0.1:5060 SIP/2.0\r\n" + Headers(caller, callId, "1 ACK", toTag: ";tag=x") + "Content-Length: 0\r\n\r\n", 5060);
            Assert.True(Net.Until(() => unique != null));
            // Detached so later calls on the same server do not write into this call's variable.
            server.cbhSIPIncomingCall -= onCall;
            return unique;
        }

        static void CallerHangsUp(Peer caller, string callId)
        {
            caller.Send("BYE sip:200@127.0.0.1 SIP/2.0\r\n" + Headers(caller, callId, "2 BYE", toTag: ";tag=x") + "Content-Length: 0\r\n\r\n", 5060);
            caller.Receive("SIP/2.0 200 OK");
        }

        [Fact]
        public void L11_RegistersKnownClientsRefusesOthersAndAnswersSubscribe()
        {
            var server = Start();
            server.cbhSIPClientRegInfo += (s, e) => server.bSIPClientIsInDB = server.sClientExtAndIPAddress == "1001@127.0.0.1";
            try
            {
                using (var client = new Peer())
                {
                    string register = Register(client, "1001", "600");
                    client.Send(register, 5060);
                    Assert.Contains(";expires=600", client.Receive("SIP/2.0 200 OK"));
                    // The log name uses local month_day_year without zero padding. A run that
                    // crosses midnight would look for the next day's name.
                    string day = DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Year;
                    // ReadWrite sharing lets the file be opened while another handle still writes
                    // to it.
                    using (var log = new StreamReader(new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                        @"\PrileDor\SIPLogs\LogFile[5060][" + day + "].log", FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        Assert.Contains("Length[" + register.Length + "] Message [" + register + "].", log.ReadToEnd()); // the datagram, not the whole buffer
                    client.Receive("NOTIFY ");
                    Assert.True(server.bRegisterOrUnregister);
                    client.Send(Register(client, "1002", "600"), 5060);
                    client.Receive("SIP/2.0 404 User unknown");
                    client.Send(Register(client, "1001", "0"), 5060);
                    client.Receive("SIP/2.0 200 OK");
                    Assert.False(server.bRegisterOrUnregister);
                    // A quoted display name before the Contact URI must still register.
                    client.Send(Register(client, "1001", "600").Replace("Contact: <", "Contact: \"Desk phone\" <"), 5060);
                    client.Receive("SIP/2.0 200 OK");
                    client.Receive("NOTIFY ");
                    client.Send("SUBSCRIBE sip:1001@127.0.0.1 SIP/2.0\r\n" + Headers(client, "sub-1", "1 SUBSCRIBE", "1001", "1001") +
                        "Contact: <sip:1001@127.0.0.1:" + client.Port + ">\r\nEvent: message-summary\r\nContent-Length: 0\r\n\r\n", 5060);
                    Assert.Contains("CSeq: 2 SUBSCRIBE", client.Receive("SIP/2.0 200 OK"));
                }
            }
            finally { server.StopSIPPrimarySIPPort(); }
        }

        [Fact]
        public void L11_InboundCallIsAnsweredWithTheCallersNumber()
        {
            var server = Start();
            try
            {
                using (var caller = new Peer())
                {
                    string callId = "in-" + Guid.NewGuid().ToString("N");
                    string unique = Call(server, caller, callId, 4000, out string[] replies);
                    // The server echoes From with no space between the quoted name and "<".
                    foreach (string reply in replies) Assert.Contains("From: \"1001\"<sip:1001@127.0.0.1", reply);
                    Assert.Contains("c=IN IP4 127.0.0.1", replies[2]);
                    Assert.Equal("From: \"1001\"<sip:1001@127.0.0.1>;tag=caller1", server.sInboundCallerID);
                    var info = server.arrstrIncomingCallInformation[Index(server, unique)];
                    Assert.Equal("1001", info.sInboundCallFromCallerIDNumberOnly);
                    Assert.Equal("4000", info.sSDPInfoFromInviteMAudioEquals);
                    CallerHangsUp(caller, callId);
                }
            }
            finally { server.StopSIPPrimarySIPPort(); }
        }

        [Fact]
        public void L11_InboundCallEndReportsWhoHungUp()
        {
            var server = Start();
            // A second instance that reads the call's events through the server it points to.
            var channel = new BelraVio { oBelraVioObjectInstanceInbound = server };
            try
            {
                using (var caller = new Peer())
                {
                    string unique = Call(server, caller, "first", 4000, out _);
                    CallerHangsUp(caller, "first");
                    Assert.True(channel.GetIncomingCallEventNotification(unique, 2000, channel.EV_CALL_DISCONNECTED));
                    // When the caller hangs up, the notification is the BYE request line itself.
                    Assert.Equal("BYE sip:200@127.0.0.1 SIP/2.0", server.WaitForIncomingCallDisconnectNotification(unique, 2000));

                    unique = Call(server, caller, "second", 4000, out _);
                    // The server's BYE goes to the caller's Contact, including its port.
                    server.SIPBye_Inbound(unique, Net.Local);
                    Assert.Contains("Call-ID: second", caller.Receive("BYE sip:1001@127.0.0.1:" + caller.Port + " SIP/2.0"));
                    caller.Send("SIP/2.0 200 OK\r\n" + Headers(caller, "second", "2 BYE") + "Content-Length: 0\r\n\r\n", 5060);
                    // When the server hangs up, the notification is "200 OK - From:" plus the
                    // address that answered.
                    Assert.Equal("200 OK - From:127.0.0.1", server.WaitForIncomingCallDisconnectNotification(unique, 2000));

                    unique = Call(server, caller, "third", 4000, out _, "Contact:"); // no space before the address
                    server.SIPBye_Inbound(unique, Net.Local);
                    Assert.Contains("Call-ID: third", caller.Receive("BYE sip:1001@127.0.0.1:" + caller.Port + " SIP/2.0"));
                }
            }
            finally { server.StopSIPPrimarySIPPort(); }
        }

        [Fact]
        public void ByeForAnUnknownCallLeavesTheCallUp()
        {
            var server = Start();
            var channel = new BelraVio { oBelraVioObjectInstanceInbound = server };
            try
            {
                using (var caller = new Peer())
                {
                    string unique = Call(server, caller, "kept", 4000, out _);
                    // Precondition: no call with id "gone" exists, so the BYE matches nothing.
                    Assert.Equal(-1, Index(server, "gone"));
                    caller.Send("BYE sip:200@127.0.0.1 SIP/2.0\r\n" + Headers(caller, "gone", "2 BYE", toTag: ";tag=x") + "Content-Length: 0\r\n\r\n", 5060);
                    // Waits the full second for a disconnect that must not arrive.
                    Assert.False(channel.GetIncomingCallEventNotification(unique, 1000, channel.EV_CALL_DISCONNECTED));
                    CallerHangsUp(caller, "kept");
                }
            }
            finally { server.StopSIPPrimarySIPPort(); }
        }

        [Fact]
        public void RegisterAndInviteWhoseViaGivesNoPortAreTaken()
        {
            var server = Start();
            string registered = null;
            server.cbhSIPClientRegInfo += (s, e) => registered = server.sClientExtAndIPAddress;
            try
            {
                using (var client = new Peer())
                {
                    string withPort = "127.0.0.1:" + client.Port + ";branch", noPort = "127.0.0.1;branch"; // replies go to 5060, the server itself
                    client.Send(Register(client, "1001", "600").Replace(withPort, noPort), 5060);
                    // With replies going to 5060, the registration can only be observed through
                    // the callback.
                    Assert.True(Net.Until(() => registered == "1001@127.0.0.1"));
                    string sdp = "v=0\r\no=caller 1 1 IN IP4 127.0.0.1\r\ns=-\r\nc=IN IP4 127.0.0.1\r\nt=0 0\r\nm=audio 4000 RTP/AVP 0 101\r\n";
                    client.Send(("INVITE sip:200@127.0.0.1 SIP/2.0\r\n" + Headers(client, "noport", "1 INVITE") + "Contact: <sip:1001@127.0.0.1>\r\n" +
                        "Content-Type: application/sdp\r\nContent-Length: " + sdp.Length + "\r\n\r\n" + sdp).Replace(withPort, noPort), 5060);
                    // The lookup uses " noport" with a leading space, the key this call is found
                    // under.
                    Assert.True(Net.Until(() => Index(server, " noport") >= 0));
                    Assert.Equal("1001", server.arrstrIncomingCallInformation[Index(server, " noport")].sInboundCallFromCallerIDNumberOnly);
                }
            }
            finally { server.StopSIPPrimarySIPPort(); }
        }

        [Fact]
        public void CancelIsConfirmedInTheCallersOwnTransaction()
        {
            var server = Start();
            try
            {
                using (var caller = new Peer())
                {
                    string sdp = "v=0\r\no=caller 1 1 IN IP4 127.0.0.1\r\ns=-\r\nc=IN IP4 127.0.0.1\r\nt=0 0\r\nm=audio 4000 RTP/AVP 0 101\r\n";
                    caller.Send("INVITE sip:200@127.0.0.1 SIP/2.0\r\n" + Headers(caller, "cancelled", "1 INVITE") + "Contact: <sip:1001@127.0.0.1:" + caller.Port + ">\r\n" +
                        "Content-Type: application/sdp\r\nContent-Length: " + sdp.Length + "\r\n\r\n" + sdp, 5060);
                    caller.Receive("SIP/2.0 180 Ringing");
                    string cancel = Headers(caller, "cancelled", "1 CANCEL");
                    caller.Send("CANCEL sip:200@127.0.0.1 SIP/2.0\r\n" + cancel + "Content-Length: 0\r\n\r\n", 5060);
                    string ok;
                    do ok = caller.Receive("SIP/2.0 200 OK"); while (ok.Contains("INVITE")); // the answer to the INVITE may come first
                    // The 200 for CANCEL must repeat the CANCEL's own headers in order, including
                    // CSeq 1 CANCEL.
                    Assert.StartsWith("SIP/2.0 200 OK\r\n" + cancel, ok);
                    // The 487 closes the INVITE transaction, so it carries CSeq 1 INVITE.
                    Assert.Contains("Call-ID: cancelled\r\nCSeq: 1 INVITE\r\n", caller.Receive("SIP/2.0 487 "));
                }
            }
            finally { server.StopSIPPrimarySIPPort(); }
        }

        [Fact]
        public void InboundCallerHearsThePlayedFile()
        {
            var server = Start();
            // Five packets make 58 + 160 * 5 = 858 bytes.
            string file = Net.G711File(5);
            int port = Net.FreePort();
            try
            {
                using (var caller = new Peer())
                using (var audio = new Peer())
                {
                    // The audio peer's port is offered as the SDP m= port, so the played RTP lands
                    // on that peer.
                    string unique = Call(server, caller, "played", audio.Port, out _);
                    var info = server.arrstrIncomingCallInformation[Index(server, unique)];
                    var channel = new BelraVio
                    {
                        bThisObjectInstanceIsInbound = true, oBelraVioObjectInstanceInbound = server,
                        sObjectInstanceInboundUniquSIPCllerID = unique, pOriginalInstance = server
                    };
                    channel.CreateRTPResource(port);
                    // The destination comes from the c= address and m= port the server parsed from
                    // the INVITE.
                    channel.PlayG711MediaFile(file, port, info.sSDPInfoFromInviteCIPAddressEquals,
                        int.Parse(info.sSDPInfoFromInviteMAudioEquals), Key.Play);
                    channel.CloseRTPPort();
                    // One datagram per 160-byte packet gives 5. Count stops after 300 ms without
                    // one.
                    Assert.Equal(5, audio.Count(300));
                    CallerHangsUp(caller, "played");
                }
            }
            finally
            {
                server.StopSIPPrimarySIPPort();
                File.Delete(file);
            }
        }
    }
}
