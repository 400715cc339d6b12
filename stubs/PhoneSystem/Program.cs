// Stand-in for the phone system (the PBX that the dialer and the fenrilia library talk to).
// It is not a phone system: it answers the SIP the library sends, over UDP on <address>:5060,
// challenges REGISTER and INVITE with an MD5 digest, gives each dialed number the outcome
// listed in its text file, receives the call's RTP, and prints one line per event.
// Start: mono PhoneSystem.exe [address (127.0.0.1)] [file (phonesystem.txt)]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace PhoneSystem
{
    class Message
    {
        public string First = "", Body = "";
        public List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();

        public string this[string name]
        {
            get
            {
                foreach (var h in Headers)
                    if (string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)) return h.Value;
                return null;
            }
        }

        public static Message Parse(string text)
        {
            var m = new Message();
            int end = text.IndexOf("\r\n\r\n");
            if (end >= 0) m.Body = text.Substring(end + 4);
            string[] lines = (end >= 0 ? text.Substring(0, end) : text).Replace("\r\n", "\n").Split('\n');
            m.First = lines[0].Trim();
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0)
                    m.Headers.Add(new KeyValuePair<string, string>(lines[i].Substring(0, colon).Trim(), lines[i].Substring(colon + 1).Trim()));
            }
            return m;
        }
    }

    class Call
    {
        public string Number;
        public Message Invite;
        public IPEndPoint From;
        public string ToTag;
        public UdpClient Rtp;
        public Thread RtpThread;
        public volatile bool Done;
        public int Audio;
        public bool KeyEnded;
    }

    static class Program
    {
        const string Realm = "phonesystem";
        static string address;
        static UdpClient sip;
        static readonly Dictionary<string, string> accounts = new Dictionary<string, string>();
        static readonly Dictionary<string, string> outcomes = new Dictionary<string, string>();
        static readonly HashSet<string> nonces = new HashSet<string>();
        static readonly Dictionary<string, Call> calls = new Dictionary<string, Call>();

        static int Main(string[] args)
        {
            address = args.Length > 0 ? args[0] : "127.0.0.1";
            foreach (string line in File.ReadAllLines(args.Length > 1 ? args[1] : "phonesystem.txt"))
            {
                string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 3 && f[0] == "account") accounts[f[1]] = f[2];
                if (f.Length == 3 && f[0] == "number") outcomes[f[1]] = f[2];
            }
            sip = new UdpClient(AddressFamily.InterNetwork) { ExclusiveAddressUse = true }; // Mono would share the port
            sip.Client.Bind(new IPEndPoint(IPAddress.Parse(address), 5060));
            Say("phone system stand-in on " + address + ":5060");
            while (true)
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                try
                {
                    Handle(Message.Parse(Encoding.ASCII.GetString(sip.Receive(ref from))), from);
                }
                catch (SocketException) { }
                catch (Exception e) { Say("error " + e.Message); }
            }
        }

        static void Say(string line)
        {
            lock (Console.Out)
            {
                Console.Out.WriteLine(line);
                Console.Out.Flush();
            }
        }

        static void Handle(Message m, IPEndPoint from)
        {
            if (m.First.StartsWith("SIP/2.0")) return; // replies of the library (to NOTIFY) need nothing
            switch (m.First.Split(' ')[0])
            {
                case "REGISTER": Register(m, from); break;
                case "INVITE": Invite(m, from); break;
                case "ACK": break;
                case "CANCEL": Cancel(m, from); break;
                case "BYE": Bye(m, from); break;
                case "REFER": Refer(m, from); break;
                default: Reply(m, from, "501 Not Implemented", null); break;
            }
        }

        static void Send(string text, IPEndPoint to)
        {
            byte[] data = Encoding.ASCII.GetBytes(text);
            sip.Send(data, data.Length, to);
        }

        static void Reply(Message req, IPEndPoint to, string status, string toTag, string extra = "", string body = "")
        {
            var sb = new StringBuilder("SIP/2.0 " + status + "\r\n");
            foreach (var h in req.Headers)
                if (string.Equals(h.Key, "Via", StringComparison.OrdinalIgnoreCase)) sb.Append("Via: " + h.Value + "\r\n");
            string toHeader = req["To"] ?? "";
            if (toTag != null && toHeader.IndexOf(";tag=") < 0) toHeader += ";tag=" + toTag;
            sb.Append("From: " + req["From"] + "\r\nTo: " + toHeader + "\r\nCall-ID: " + req["Call-ID"] + "\r\nCSeq: " + req["CSeq"] + "\r\n");
            sb.Append(extra + "Content-Length: " + body.Length + "\r\n\r\n" + body);
            Send(sb.ToString(), to);
        }

        static string NewTag()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        static string UserOf(string uri)
        {
            int start = uri.IndexOf("sip:");
            if (start < 0) return "";
            start += 4;
            int at = uri.IndexOf('@', start);
            return at < 0 ? uri.Substring(start) : uri.Substring(start, at - start);
        }

        static string Md5(string text)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.ASCII.GetBytes(text))) sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        static string Param(string header, string name)
        {
            Match match = Regex.Match(header, "[ ,]" + name + "=\"?([^\",]*)\"?");
            return match.Success ? match.Groups[1].Value : "";
        }

        enum Auth { None, Good, UnknownAccount, BadPassword }

        // HA1 = MD5(user:realm:password), HA2 = MD5(method:uri), response = MD5(HA1:nonce:HA2)
        static Auth Check(Message m, string method, out string user)
        {
            string header = m["Proxy-Authorization"];
            user = header == null ? UserOf(m["From"] ?? "") : Param(header, "username");
            if (header == null) return Auth.None;
            string password;
            if (!accounts.TryGetValue(user, out password)) return Auth.UnknownAccount;
            string nonce = Param(header, "nonce");
            string ha1 = Md5(user + ":" + Realm + ":" + password);
            string ha2 = Md5(method + ":" + Param(header, "uri"));
            bool good;
            lock (nonces) good = nonces.Contains(nonce) && Param(header, "realm") == Realm;
            return good && Param(header, "response") == Md5(ha1 + ":" + nonce + ":" + ha2) ? Auth.Good : Auth.BadPassword;
        }

        static void Challenge(Message m, IPEndPoint from)
        {
            string nonce = NewTag() + NewTag();
            lock (nonces) nonces.Add(nonce);
            Reply(m, from, "407 Proxy Authentication Required", NewTag(),
                "Proxy-Authenticate: Digest nonce=\"" + nonce + "\",algorithm=MD5,realm=\"" + Realm + "\"\r\n");
        }

        static void Register(Message m, IPEndPoint from)
        {
            string user;
            Auth auth = Check(m, "REGISTER", out user);
            if (auth == Auth.None) Challenge(m, from);
            else if (auth == Auth.UnknownAccount)
            {
                Reply(m, from, "404 User unknown", NewTag());
                Say("refused registration " + user + ": unknown account");
            }
            else if (auth == Auth.BadPassword)
            {
                Reply(m, from, "403 Forbidden", NewTag());
                Say("refused registration " + user + ": bad password");
            }
            else
            {
                string expires = (m["Expires"] ?? "1800").Trim();
                Reply(m, from, "200 OK", NewTag(), "Contact: " + m["Contact"] + "\r\nExpires: " + expires + "\r\n");
                Say(expires == "0" ? "unregistered " + user : "registered " + user + " at " + from);
            }
        }

        static void Invite(Message m, IPEndPoint from)
        {
            string user;
            Auth auth = Check(m, "INVITE", out user);
            if (auth == Auth.None)
            {
                Challenge(m, from);
                return;
            }
            string number = UserOf(m.First);
            if (auth != Auth.Good)
            {
                Reply(m, from, "403 Forbidden", NewTag());
                Say("refused call " + number + " from " + user + ": bad credentials");
                return;
            }
            var call = new Call { Number = number, Invite = m, From = from, ToTag = NewTag() };
            lock (calls) calls[m["Call-ID"] ?? ""] = call;
            Reply(m, from, "100 Trying", null);
            Reply(m, from, "180 Ringing", call.ToTag);
            string outcome;
            if (!outcomes.TryGetValue(number, out outcome)) outcome = "answer";
            string said = "call " + number + " from " + user + ": ";
            switch (outcome)
            {
                case "busy": End(call, "486 Busy Here"); Say(said + "busy"); break;
                case "notfound": End(call, "404 Not Found"); Say(said + "not found"); break;
                case "unavailable": End(call, "480 Temporarily Unavailable"); Say(said + "unavailable"); break;
                case "noanswer": Say(said + "ringing, no answer"); break;
                default: Answer(call); Say(said + "answered"); break;
            }
        }

        static void End(Call call, string status)
        {
            lock (calls) calls.Remove(call.Invite["Call-ID"] ?? "");
            Reply(call.Invite, call.From, status, call.ToTag);
        }

        static void Answer(Call call)
        {
            call.Rtp = new UdpClient(new IPEndPoint(IPAddress.Parse(address), 0));
            call.RtpThread = new Thread(() => ReceiveRtp(call)) { IsBackground = true };
            call.RtpThread.Start();
            string sdp = "v=0\r\no=phonesystem 1 1 IN IP4 " + address + "\r\ns=-\r\nc=IN IP4 " + address + "\r\nt=0 0\r\n" +
                "m=audio " + ((IPEndPoint)call.Rtp.Client.LocalEndPoint).Port + " RTP/AVP 0 101\r\n" +
                "a=rtpmap:0 PCMU/8000\r\na=rtpmap:101 telephone-event/8000\r\na=fmtp:101 0-15\r\n";
            Reply(call.Invite, call.From, "200 OK", call.ToTag,
                "Contact: <sip:" + call.Number + "@" + address + ":5060>\r\nContent-Type: application/sdp\r\n", sdp);
        }

        // RFC 2833 events (payload type 101) are reported once per key, at the first end packet.
        static void ReceiveRtp(Call call)
        {
            var any = new IPEndPoint(IPAddress.Any, 0);
            call.Rtp.Client.ReceiveTimeout = 100;
            while (!call.Done || call.Rtp.Available > 0)
            {
                byte[] p;
                try { p = call.Rtp.Receive(ref any); }
                catch (SocketException) { continue; }
                if (p.Length < 12) continue;
                if ((p[1] & 0x7F) != 101) { call.Audio++; continue; }
                if (p.Length < 16) continue;
                bool end = (p[13] & 0x80) != 0;
                if (end && !call.KeyEnded) Say("key " + "0123456789*#ABCD"[p[12] & 15] + " on call " + call.Number);
                call.KeyEnded = end;
            }
            call.Rtp.Close();
        }

        static Call Take(string callId)
        {
            lock (calls)
            {
                Call call;
                if (calls.TryGetValue(callId ?? "", out call)) calls.Remove(callId);
                return call;
            }
        }

        static void Cancel(Message m, IPEndPoint from)
        {
            Call call;
            lock (calls) calls.TryGetValue(m["Call-ID"] ?? "", out call);
            if (call == null || call.Rtp != null)
            {
                Reply(m, from, "481 Call/Transaction Does Not Exist", null);
                return;
            }
            Take(m["Call-ID"]);
            Reply(m, from, "200 OK", call.ToTag);
            Reply(call.Invite, call.From, "487 Request Terminated", call.ToTag);
            Say("cancelled call " + call.Number);
        }

        static void Bye(Message m, IPEndPoint from)
        {
            Call call = Take(m["Call-ID"]);
            Reply(m, from, call == null ? "481 Call/Transaction Does Not Exist" : "200 OK", null);
            if (call == null) return;
            if (call.Rtp != null)
            {
                call.Done = true;
                call.RtpThread.Join();
                Say("audio packets " + call.Audio + " on call " + call.Number);
            }
            Say("hang-up call " + call.Number);
        }

        static void Refer(Message m, IPEndPoint from)
        {
            Call call;
            lock (calls) calls.TryGetValue(m["Call-ID"] ?? "", out call);
            if (call == null)
            {
                Reply(m, from, "481 Call/Transaction Does Not Exist", null);
                return;
            }
            string target = UserOf(m["Refer-To"] ?? "");
            bool known = accounts.ContainsKey(target);
            Reply(m, from, "202 Accepted", null);
            string frag = known ? "SIP/2.0 200 OK" : "SIP/2.0 404 Not Found";
            Send("NOTIFY sip:" + UserOf(m["From"] ?? "") + "@" + from.Address + ":" + from.Port + " SIP/2.0\r\n" +
                "Via: SIP/2.0/UDP " + address + ":5060;branch=z9hG4bK" + NewTag() + "\r\n" +
                "From: " + m["To"] + "\r\nTo: " + m["From"] + "\r\nCall-ID: " + m["Call-ID"] + "\r\nCSeq: 1 NOTIFY\r\n" +
                "Event: refer\r\nSubscription-State: terminated\r\nContent-Type: message/sipfrag\r\n" +
                "Content-Length: " + frag.Length + "\r\n\r\n" + frag, from);
            Say("transfer call " + call.Number + " to " + target + (known ? ": accepted" : ": refused, no such account"));
        }
    }
}
