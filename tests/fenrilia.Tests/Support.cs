using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Xunit;

// Several tests bind fixed ports (5060, 5001, 52100+N), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace fenrilia.Tests
{
    /// <summary>The values the library's licence checks compare against, passed as the tests' own arguments.</summary>
    static class Key
    {
        public const string Sip = "DVGHESL#V$%W$@!DF1954CXZ&$5#F@3V1";
        public const string Rtp = "YOUR-SERIAL-NUMBER";
        public const string Play = "SERIAL_NUMBER_PLACEHOLDER";
    }

    static class Net
    {
        public const string Local = "127.0.0.1";

        /// <summary>
        /// Port 0 lets the OS pick a port. The socket is closed on return, so the port is only free
        /// at that moment.
        /// </summary>
        public static int FreePort()
        {
            using (var u = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)u.Client.LocalEndPoint).Port;
        }

        /// <summary>
        /// Matches a UDP listener on any local address with this port.
        /// </summary>
        public static bool IsBound(int port)
        {
            return IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners().Any(e => e.Port == port);
        }

        /// <summary>Waits up to ms for the condition.</summary>
        public static bool Until(Func<bool> condition, int ms = 3000)
        {
            var sw = Stopwatch.StartNew();
            while (!condition() && sw.ElapsedMilliseconds < ms) Thread.Sleep(10);
            // Checked once more after the deadline, so a condition met at the last moment still
            // counts.
            return condition();
        }

        public static byte[] Rtp(int payloadType, ushort seq, byte fill = 0x55)
        {
            // 172 bytes = a 12-byte header + 160 payload bytes.
            var p = new byte[172];
            // Version 2, with no padding, extension or CSRCs.
            p[0] = 0x80;
            // The marker bit stays clear only while payloadType is below 128.
            p[1] = (byte)payloadType;
            // Sequence number in big-endian order: 0x0102 gives bytes 1 and 2. Timestamp and SSRC
            // are left at zero.
            p[2] = (byte)(seq >> 8);
            p[3] = (byte)seq;
            for (int i = 12; i < p.Length; i++) p[i] = fill;
            return p;
        }

        /// <summary>A G.711 file as PlayG711MediaFile reads it: a 58-byte header, then 160-byte packets.</summary>
        public static string G711File(int packets)
        {
            // GetTempFileName creates the file, which the caller deletes.
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[58 + 160 * packets]);
            return file;
        }
    }

    /// <summary>A UDP endpoint on 127.0.0.1 played by the test.</summary>
    sealed class Peer : IDisposable
    {
        public readonly UdpClient Udp = new UdpClient(AddressFamily.InterNetwork) { ExclusiveAddressUse = true }; // Mono would share the port
        public int Port => ((IPEndPoint)Udp.Client.LocalEndPoint).Port;

        public Peer(int port = 0)
        {
            Udp.Client.Bind(new IPEndPoint(IPAddress.Loopback, port));
        }

        public void Send(string text, int port) => Send(Encoding.ASCII.GetBytes(text), port);
        public void Send(byte[] data, int port) => Udp.Send(data, data.Length, Net.Local, port);

        public byte[] ReceiveBytes(int ms = 3000)
        {
            Udp.Client.ReceiveTimeout = ms;
            var from = new IPEndPoint(IPAddress.Any, 0);
            try { return Udp.Receive(ref from); }
            catch (SocketException) { return null; }
        }

        /// <summary>The next message starting with start, skipping others; fails after ms.</summary>
        public string Receive(string start, int ms = 3000)
        {
            var sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms)
            {
                // At least 1 ms, because a ReceiveTimeout of 0 would wait forever.
                byte[] data = ReceiveBytes((int)Math.Max(1, ms - sw.ElapsedMilliseconds));
                // Strips trailing NUL bytes so StartsWith and Contains see only the text.
                string text = data == null ? null : Encoding.ASCII.GetString(data).TrimEnd('\0');
                if (text != null && text.StartsWith(start)) return text;
            }
            throw new Xunit.Sdk.XunitException("no message starting with \"" + start + "\" within " + ms + " ms");
        }

        public int Count(int ms)
        {
            int n = 0;
            while (ReceiveBytes(ms) != null) n++;
            return n;
        }

        public void Dispose() => Udp.Close();
    }

    /// <summary>stubs/PhoneSystem started with mono from its build output, on 127.0.0.1:5060.</summary>
    public sealed class PhoneSystem : IDisposable
    {
        readonly Process process;
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        readonly string folder = Path.Combine(Path.GetTempPath(), "phonesystem-" + Guid.NewGuid().ToString("N"));

        public PhoneSystem()
        {
            Net.Until(() => !Net.IsBound(5060), 30000); // another test run may be using the port
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "phonesystem.txt");
            File.WriteAllLines(file, new[] {
                "account 1001 secret1001", "account 1002 secret1002", "number 5551486 busy",
                "number 5551404 notfound", "number 5551480 unavailable", "number 5551999 noanswer" });
            // First throws if the test assembly lacks the PhoneSystemExe metadata.
            string exe = typeof(PhoneSystem).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                .First(a => a.Key == "PhoneSystemExe").Value;
            process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" 127.0.0.1 \"" + file + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true });
            // The handler is attached before reading starts. Null Data marks the end of the
            // stream.
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
            process.BeginOutputReadLine();
            // Blocks until the ready line is printed, failing after 5 s.
            Expect("phone system stand-in on 127.0.0.1:5060");
        }

        /// <summary>Waits for the stand-in to print this line, skipping other lines.</summary>
        public void Expect(string line, int ms = 5000)
        {
            var seen = new StringBuilder();
            var sw = Stopwatch.StartNew();
            string got;
            // The remaining time is clamped to 0 so TryTake returns at once after the deadline.
            while (lines.TryTake(out got, (int)Math.Max(0, ms - sw.ElapsedMilliseconds)))
            {
                if (got == line) return;
                seen.Append(" | " + got);
            }
            throw new Xunit.Sdk.XunitException("phone system did not print \"" + line + "\"; printed:" + seen);
        }

        public void Dispose()
        {
            // Kill throws InvalidOperationException if the process has already exited.
            try { process.Kill(); process.WaitForExit(5000); } catch (InvalidOperationException) { }
            process.Dispose();
            // The folder is left behind if its files are still in use.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }
}
