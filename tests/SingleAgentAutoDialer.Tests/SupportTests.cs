using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace SingleAgentAutoDialer.Tests
{
    /// <summary>
    /// Support (D20), Buy and key activation (D21), Upgrade (D22). The mail goes to Debian's
    /// aiosmtpd on 127.0.0.1:25, which this fixture starts with its Mailbox handler (a Maildir)
    /// and stops; www.priledor.example must point at 127.0.0.1 through /etc/hosts.
    /// </summary>
    public class SupportTests : IClassFixture<SupportTests.MailServer>
    {
        /// <summary>
        /// Support and purchase mail both go to this one recipient.
        /// </summary>
        private const string SupportAddress = "QVT.support@priledor.example";
        private readonly MailServer mail;

        public SupportTests(MailServer mail)
        {
            this.mail = mail;
            // xUnit builds a new test class per test but shares the fixture, so one test's mail
            // would otherwise show up in the next.
            mail.Clear();
        }

        /// <summary>Support, with the request form filled in and sent.</summary>
        private static void Request(Form1 form, string description)
        {
            using (Ui.When(f => f is RequestIssueInfoForm, f =>
            {
                Dialer.Get<TextBox>(f, "txtEmailAddress").Text = "agent@example.org";
                Dialer.Get<TextBox>(f, "txtDescription").Text = description;
                // The handler is called with a null sender.
                Dialer.Call(f, "bSend_Click", null, EventArgs.Empty);
            }))
                Dialer.Click(form, "supportToolStripMenuItem1_Click");
        }

        [Fact]
        public void SupportSendsOneMessageWithDescriptionAndLogs()
        {
            Dialer.FirstStart();
            Dialer.Configure();
            Form1 form = Dialer.Start();
            try
            {
                string logs = Dialer.AppData + "\\PrileDor\\SIPLogs";
                Directory.CreateDirectory(logs);
                File.WriteAllText(logs + "\\SupportTest.log", "support test log line");
                var before = LogNames(logs);
                // Cleared right before the request so the single message counted is this one.
                mail.Clear();

                Request(form, "Calls drop after transfer");

                Mail sent = Assert.Single(mail.Messages());
                Assert.Equal(SupportAddress, sent.Header("To"));
                Assert.Equal("agent@example.org", sent.Header("From"));
                Assert.Equal("WDAD Request or Issue", sent.Header("Subject"));
                Assert.Contains("Calls drop after transfer", sent.Body);
                var attached = sent.Attachments.Keys.ToList();
                Assert.Contains("SupportTest.log", attached);
                Assert.Equal("support test log line", sent.Attachments["SupportTest.log"]);
                // Assert.Subset takes the superset first. This line checks that every log present
                // before sending was attached; the next checks that nothing was attached that is
                // not a log in the folder now.
                Assert.Subset(new HashSet<string>(attached), new HashSet<string>(before));
                Assert.Subset(LogNames(logs), new HashSet<string>(attached));
                Assert.DoesNotContain(Ui.Do(() => Application.OpenForms.Cast<Form>().ToList()), f => f is frmSubmittingRequestPleaseWait);
                Assert.False(Ui.MessageSeen("Could not send"));

                // With no log folder yet, the request goes without logs.
                Directory.Delete(logs, true);
                mail.Clear();
                Request(form, "No logs yet");
                Assert.Contains("No logs yet", Assert.Single(mail.Messages()).Body);
                Assert.DoesNotContain(Ui.Do(() => Application.OpenForms.Cast<Form>().ToList()), f => f is frmSubmittingRequestPleaseWait);
            }
            finally
            {
                Dialer.Stop(form);
            }
        }

        [Fact]
        public void RequestFormRefusesMissingFieldOrBadAddressAndCancelLeavesBothEmpty()
        {
            lock (Ui.Messages) Ui.Messages.Clear();
            RequestIssueInfoForm request = Ui.Do(() => { var f = new RequestIssueInfoForm(); f.Show(); return f; });
            try
            {
                Ui.Do(() => Dialer.Get<TextBox>(request, "txtEmailAddress").Text = "agent@example.org");
                Dialer.Click(request, "bSend_Click");
                Assert.True(Ui.MessageSeen("Please enter your email address and a description"));
                Assert.False(Ui.Do(() => request.IsDisposed));
                // A refused send leaves the output empty.
                Assert.Equal("", request.sEmailAddress);

                // A malformed address never reaches the sending handler, whose MailAddress would throw.
                Ui.Do(() => Dialer.Get<TextBox>(request, "txtDescription").Text = "Something");
                Ui.Do(() => Dialer.Get<TextBox>(request, "txtEmailAddress").Text = "agent at example");
                Dialer.Click(request, "bSend_Click");
                Assert.True(Ui.MessageSeen("Please enter a valid email address. Thank you."));
                Assert.False(Ui.Do(() => request.IsDisposed));
                Assert.Equal("", request.sEmailAddress);

                // Cancel must leave both outputs empty even though the boxes still hold text.
                Dialer.Click(request, "bCancel_Click");
                Assert.True(Ui.Do(() => request.IsDisposed));
                Assert.Equal("", request.sEmailAddress);
                Assert.Equal("", request.sDescription);
            }
            finally
            {
                Dialer.Stop(request);
            }
        }

        [Fact]
        public void BuySendsPurchaseRequestAndRefusesMissingField()
        {
            lock (Ui.Messages) Ui.Messages.Clear();
            ShowPurchaseDialer(buy =>
            {
                // Every field except Country is filled, so the refusal comes from the empty
                // Country alone.
                Fill(buy, "txtEmailAddress", "buyer@example.org", "txtFirstLastName", "Jane Doe", "txtStreetAddress", "1 Main Street",
                    "txtCityStateZip", "Springfield, IL 62701", "txtCountry", "", "txtChannels", "3", "txtResseller", "None");
                Dialer.Click(buy, "bPurchase_Click");
                Assert.True(Ui.MessageSeen("Please enter a valid email address/invoice details"));
                Assert.Empty(mail.Messages());
                Assert.True(Ui.Do(() => buy.Visible));

                // Only Country changes; the other values carry over into the sent body.
                Fill(buy, "txtCountry", "USA");
                Dialer.Click(buy, "bPurchase_Click");
            });

            Mail sent = Assert.Single(mail.Messages());
            Assert.Equal(SupportAddress, sent.Header("To"));
            Assert.Equal("buyer@example.org", sent.Header("From"));
            Assert.Equal("WDAD Purchase", sent.Header("Subject"));
            Assert.Contains("with additional channels[3]", sent.Body);
            Assert.Contains("From [buyer@example.org][Jane Doe][1 Main Street][Springfield, IL 62701][USA] - Resseller[None]", sent.Body);
            Assert.True(Ui.MessageSeen("Your purchase request has been sent"));
            Assert.False(Ui.MessageSeen("Could not send"));
        }

        [Fact]
        public void InvalidProductionKeyIsRefusedAndNothingStored()
        {
            Dialer.FirstStart();
            ShowPurchaseDialer(buy =>
            {
                // Each kind of input must be refused the same way, leaving the dialog open and
                // nothing stored.
                foreach (string key in new[] { "", "not a key", "QUJDREVGR0g=" })
                {
                    lock (Ui.Messages) Ui.Messages.Clear();
                    Fill(buy, "txtProductionKey", key);
                    Dialer.Click(buy, "bActivate_Click");
                    Assert.True(Ui.MessageSeen("Please enter a valid key"));
                    Assert.False(Ui.MessageSeen("Key Activated"));
                    Assert.True(Ui.Do(() => buy.Visible));
                    using (RegistryKey settings = Registry.CurrentUser.OpenSubKey(Dialer.SettingsKey))
                        Assert.Null(settings?.GetValue("ProductionKey"));
                }
                Assert.Equal(Color.Pink, Ui.Do(() => Dialer.Get<TextBox>(buy, "txtProductionKey").BackColor));
            });
        }

        [Fact]
        public void UpgradeClosesAndStartsTheUpdater()
        {
            // The trailing separator is trimmed so the folder text can match inside the log.
            string folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
            Assert.True(File.Exists(Path.Combine(folder, "ApplicationUpdate.exe")));
            string log = Path.Combine(folder, "ApplicationUpdate.log");
            // The old log is deleted so that finding it below proves a new run.
            File.Delete(log);
            string previous = Directory.GetCurrentDirectory();
            Dialer.FirstStart();
            Dialer.Configure();
            Form1 form = Dialer.Start();
            try
            {
                // The current directory is process-wide, so it is restored in finally to keep
                // other tests unaffected.
                Directory.SetCurrentDirectory(folder);
                Dialer.Click(form, "upgradeToolStripMenuItem_Click");
                Assert.True(Ui.Do(() => form.IsDisposed || !form.Visible));
                // 30 s for the process to start and write its log, then 5 s for the expected line.
                Assert.True(SpinWait.SpinUntil(() => File.Exists(log), 30000), "the updater stand-in did not start");
                Assert.True(SpinWait.SpinUntil(() => Read(log).Contains("ApplicationUpdate stand-in started"), 5000));
                Assert.Contains(folder, Read(log));
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
                Dialer.Stop(form);
            }
        }

        private static HashSet<string> LogNames(string folder) =>
            new HashSet<string>(Directory.GetFiles(folder, "*.log", SearchOption.AllDirectories).Select(Path.GetFileName));

        private static string Read(string path)
        {
            // The log may still be held open for writing; reading it as empty lets the poll retry.
            try { return File.ReadAllText(path); } catch (IOException) { return ""; }
        }

        /// <summary>
        /// Shows PurchaseDialer modally, as the dialer does, and runs the steps against it from the
        /// test's thread while the dialog is up (the message boxes they open are answered meanwhile).
        /// </summary>
        private static void ShowPurchaseDialer(Action<PurchaseDialer> steps)
        {
            PurchaseDialer shown = null;
            using (Ui.When(f => f is PurchaseDialer, f => shown = (PurchaseDialer)f))
            {
                // ShowDialog blocks, so it runs on its own thread. IsBackground keeps a stuck
                // dialog from holding the test process open.
                var dialog = new Thread(() => Ui.Do(() => { using (var buy = new PurchaseDialer()) buy.ShowDialog(); })) { IsBackground = true };
                dialog.Start();
                Assert.True(SpinWait.SpinUntil(() => shown != null, 10000));
                try
                {
                    steps(shown);
                }
                finally
                {
                    // The steps may leave the dialog already closed, so only a visible one is
                    // canceled.
                    Ui.Do(() => { if (shown.Visible) Ui.Close(shown, DialogResult.Cancel); });
                    // A dialog still up after 10 s fails the test rather than hanging it.
                    Assert.True(dialog.Join(10000));
                }
            }
        }

        private static void Fill(Form form, params string[] nameValuePairs) => Ui.Do(() =>
        {
            // Arguments come in name, value pairs; a trailing name with no value is ignored.
            for (int i = 0; i + 1 < nameValuePairs.Length; i += 2)
                Dialer.Get<TextBox>(form, nameValuePairs[i]).Text = nameValuePairs[i + 1];
        });

        /// <summary>Debian's aiosmtpd, writing each message it takes into a Maildir.</summary>
        public sealed class MailServer : IDisposable
        {
            public const string Host = "www.priledor.example";
            private readonly string dir = Path.Combine(Path.GetTempPath(), "saad-mail-" + Guid.NewGuid().ToString("N"));
            private readonly Process server;
            private readonly StringBuilder output = new StringBuilder();

            public MailServer()
            {
                if (!Dns.GetHostAddresses(Host).Any(IPAddress.IsLoopback))
                    throw new InvalidOperationException("Add the line '127.0.0.1 " + Host + "' to /etc/hosts");
                // The Mailbox handler makes the Maildir (new, cur, tmp) only when the folder does not exist yet.
                var start = new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:25 -c aiosmtpd.handlers.Mailbox " + dir)
                {
                    UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
                };
                server = Process.Start(start);
                // Handlers are attached before reading begins, so no line is missed. Both streams
                // append to output from other threads, hence the lock.
                server.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                server.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                server.BeginOutputReadLine();
                server.BeginErrorReadLine();
                // HasExited is checked again because SpinUntil also returns true when the process
                // exits, not only once the port answers.
                if (!SpinWait.SpinUntil(() => server.HasExited || Listening(), 15000) || server.HasExited)
                {
                    // A constructor that throws leaves no fixture to dispose, so the process and
                    // folder are cleaned up here.
                    Dispose();
                    lock (output) throw new InvalidOperationException("aiosmtpd did not start on 127.0.0.1:25: " + output);
                }
            }

            private static bool Listening()
            {
                // The sleep on failure paces the poll to about ten tries a second.
                try { using (var client = new TcpClient()) { client.Connect(IPAddress.Loopback, 25); return true; } }
                catch (SocketException) { Thread.Sleep(100); return false; }
            }

            /// <summary>
            /// Delivered mail sits in new, or in cur once read. tmp holds unfinished messages and
            /// is skipped, and a missing folder counts as no mail.
            /// </summary>
            public List<Mail> Messages() =>
                new[] { "new", "cur" }.Select(d => Path.Combine(dir, d)).Where(Directory.Exists)
                    .SelectMany(Directory.GetFiles).Select(f => new Mail(File.ReadAllText(f))).ToList();

            public void Clear()
            {
                // Only files are removed. The folders must stay, because the handler builds them
                // only when the folder does not exist.
                foreach (string d in new[] { "new", "cur", "tmp" }.Select(d => Path.Combine(dir, d)).Where(Directory.Exists))
                    foreach (string f in Directory.GetFiles(d))
                        File.Delete(f);
            }

            public void Dispose()
            {
                try { if (!server.HasExited) { server.Kill(); server.WaitForExit(5000); } } catch (InvalidOperationException) { }
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }

        /// <summary>Just enough MIME to read what the dialer sends: headers, the text body and the attachments by name.</summary>
        public sealed class Mail
        {
            private readonly Dictionary<string, string> headers;
            public string Body { get; private set; } = "";
            public readonly Dictionary<string, string> Attachments = new Dictionary<string, string>();

            public Mail(string raw)
            {
                string content;
                // Line endings are normalised so a blank line splits headers from body for either
                // style.
                headers = Parse(raw.Replace("\r\n", "\n"), out content);
                Add(headers, content);
            }

            public string Header(string name)
            {
                string value;
                headers.TryGetValue(name.ToLowerInvariant(), out value);
                // Returns what is inside angle brackets if present, otherwise the trimmed value; a
                // missing header gives null.
                Match address = Regex.Match(value ?? "", "<([^>]*)>");
                return address.Success ? address.Groups[1].Value : value?.Trim();
            }

            private void Add(Dictionary<string, string> partHeaders, string content)
            {
                string type;
                partHeaders.TryGetValue("content-type", out type);
                Match boundary = Regex.Match(type ?? "", "boundary=\"?([^\";]+)\"?");
                if (boundary.Success)
                {
                    // The first piece is the preamble and is skipped. The closing delimiter leaves
                    // a piece starting with "--", which is skipped too. Nested multiparts recurse.
                    string[] parts = content.Split(new[] { "--" + boundary.Groups[1].Value }, StringSplitOptions.None);
                    foreach (string part in parts.Skip(1).Where(p => !p.StartsWith("--")))
                    {
                        string inner;
                        var innerHeaders = Parse(part.TrimStart('\n'), out inner);
                        Add(innerHeaders, inner);
                    }
                    return;
                }
                string encoding, disposition;
                partHeaders.TryGetValue("content-transfer-encoding", out encoding);
                partHeaders.TryGetValue("content-disposition", out disposition);
                string text = Decode(content, encoding?.Trim().ToLowerInvariant());
                // The pattern also matches "filename=". A name in either header marks an
                // attachment; everything else is appended to Body, so several text parts
                // concatenate.
                Match name = Regex.Match((disposition ?? "") + ";" + (type ?? ""), "name=\"?([^\";]+)\"?");
                if (name.Success)
                    Attachments[name.Groups[1].Value] = text;
                else
                    Body += text;
            }

            private static Dictionary<string, string> Parse(string text, out string content)
            {
                // Text with no blank line is all headers and has empty content.
                int end = text.IndexOf("\n\n", StringComparison.Ordinal);
                content = end < 0 ? "" : text.Substring(end + 2);
                var result = new Dictionary<string, string>();
                string last = null;
                foreach (string line in (end < 0 ? text : text.Substring(0, end)).Split('\n'))
                {
                    // A folded line joins the previous header with one space. A continuation
                    // before any header is dropped, lines without a colon are ignored, and a
                    // repeated header keeps its last value.
                    if ((line.StartsWith(" ") || line.StartsWith("\t")) && last != null)
                        result[last] += " " + line.Trim();
                    else if (line.Contains(":"))
                        result[last = line.Substring(0, line.IndexOf(':')).Trim().ToLowerInvariant()] = line.Substring(line.IndexOf(':') + 1).Trim();
                }
                return result;
            }

            private static string Decode(string content, string encoding)
            {
                if (encoding == "base64")
                    return Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Replace(content, "\\s", "")));
                if (encoding == "quoted-printable")
                {
                    // Soft breaks ("=" at line end) are removed first. This depends on the \n
                    // normalisation done in the constructor.
                    string joined = content.Replace("=\n", "");
                    var bytes = new List<byte>();
                    for (int i = 0; i < joined.Length; i++)
                    {
                        // An "=" without two hex digits after it stays literal; "=41" gives the
                        // byte for "A".
                        if (joined[i] == '=' && i + 2 < joined.Length && Uri.IsHexDigit(joined[i + 1]) && Uri.IsHexDigit(joined[i + 2]))
                        {
                            bytes.Add(Convert.ToByte(joined.Substring(i + 1, 2), 16));
                            i += 2;
                        }
                        else
                            bytes.AddRange(Encoding.UTF8.GetBytes(joined[i].ToString()));
                    }
                    return Encoding.UTF8.GetString(bytes.ToArray());
                }
                return content;
            }
        }
    }
}
