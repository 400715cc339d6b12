using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using fenrilia;
using Xunit;

namespace SingleAgentAutoDialer.Tests
{
    /// <summary>stubs/PhoneSystem on 127.0.0.1:5060, with the dialer's account 200, the agent's 101 and the test's numbers.</summary>
    sealed class Phone : IDisposable
    {
        Process process;
        readonly List<string> lines = new List<string>();
        readonly string file = Path.GetTempFileName();

        public Phone(params string[] numbers)
        {
            File.WriteAllLines(file, new[] { "account 200 secret200", "account 101 secret101" }.Concat(numbers));
            string exe = typeof(Phone).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "PhoneSystemExe").Value;
            // Another test run on this machine may hold 5060 for a while: wait and try again.
            var sw = Stopwatch.StartNew();
            while (true)
            {
                DialingTests.Until(() => !IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners().Any(e => e.Port == 5060), 30000);
                process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" 127.0.0.1 \"" + file + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
                process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
                process.BeginOutputReadLine();
                DialingTests.Until(() => Printed("phone system stand-in on 127.0.0.1:5060") || process.HasExited, 10000);
                if (Printed("phone system stand-in on 127.0.0.1:5060") || sw.ElapsedMilliseconds > 90000)
                    break;
                Dispose();
            }
            File.Delete(file);
            Assert.True(Printed("phone system stand-in on 127.0.0.1:5060"), "stand-in did not start: " + Printed());
        }

        public bool Printed(string line) { lock (lines) return lines.Contains(line); }

        public string Printed() { lock (lines) return string.Join(" | ", lines); }

        public bool Saw(string line, int ms = 15000) => DialingTests.Until(() => Printed(line), ms);

        public void Dispose()
        {
            try { process.Kill(); process.WaitForExit(5000); } catch (InvalidOperationException) { }
            process.Dispose();
        }
    }

    /// <summary>
    /// Jobs D9, D10, D12 against the phone-system stand-in. The trial copy keeps Start Dialing
    /// disabled and the SIP stack refuses the dialer's licence string, so each test opens channel 1
    /// itself with the library's own value and calls bStartDialing_Click itself.
    /// </summary>
    public class DialingTests
    {
        const string SipKey = "DVGHESL#V$%W$@!DF1954CXZ&$5#F@3V1";

        public static bool Until(Func<bool> condition, int ms)
        {
            var sw = Stopwatch.StartNew();
            while (!condition() && sw.ElapsedMilliseconds < ms) Thread.Sleep(100);
            return condition();
        }

        static Form1 StartDialer(params string[] settings)
        {
            Dialer.FirstStart();
            Dialer.Configure(settings);
            Form1 form = Dialer.Start();
            Assert.True(Ui.WaitFor(() => Ui.MessageSeen("has expired")));
            Assert.False(Ui.Do(() => Dialer.Get<Button>(form, "bStartDialing").Enabled));
            Dialer.Set(form, "iRingTime", 3000);
            return form;
        }

        static void AddList(Form1 form, string list, string status, params string[] numbers)
        {
            Dialer.Execute(form, "INSERT INTO CallLists (CallListName, Date, Selected, Records, RecordsProcessed, Status, Campaign) VALUES ('" + list +
                "', '2017-01-01', " + (status == "Activated" ? 1 : 0) + ", " + numbers.Length + ", 0, '" + status + "', 'Campaign')");
            foreach (string number in numbers)
                Dialer.Execute(form, "INSERT INTO AISRecords (CallList, Campaign, AISPhoneNumber, FirstName, LastName, RecordProcessed) VALUES ('" + list +
                    "', 'Campaign', '" + number + "', 'First" + number + "', 'Last', 0)");
        }

        static DataRow Record(Form1 form, string number) =>
            Dialer.Query(form, "SELECT * FROM AISRecords WHERE AISPhoneNumber='" + number + "'").Rows[0];

        static DataRow[] Calls(Form1 form, string number) =>
            Dialer.Query(form, "SELECT * FROM CallRecords WHERE TelNumberDialed='" + number + "' ORDER BY Id").Rows.Cast<DataRow>().ToArray();

        static string Status(Form1 form) =>
            Dialer.Query(form, "SELECT ChannelStatus FROM ChannelStatus WHERE ChannelID=1").Rows[0][0].ToString();

        static BelraVio Channel(Form1 form) => Dialer.Get<BelraVio[]>(form, "arrCSIPChannel")[1];

        static bool ChannelFree(Form1 form) =>
            Dialer.Get<int[]>(form, "arrChannelIndexes")[0] == 0 && (Channel(form) == null || !Channel(form).bSIPChannelIsInitialized);

        /// <summary>Opens channel 1 with the library's own licence value, once the last thread has closed it.</summary>
        static void OpenChannel(Form1 form)
        {
            Assert.True(Until(() => ChannelFree(form), 15000));
            Ui.Do(() =>
            {
                BelraVio[] channels = Dialer.Get<BelraVio[]>(form, "arrCSIPChannel");
                if (channels[1] == null) channels[1] = new BelraVio();
                channels[1].CreateSIPChannel(1, SipKey, false);
            });
            Assert.True(Channel(form).bSIPChannelIsInitialized);
        }

        static void Transferred(Form1 form, string number)
        {
            string id = Record(form, number)["Id"].ToString();
            Assert.True(Until(() => Status(form) == "Transferred" && ChannelFree(form), 30000), Status(form));
            Assert.True(Ui.WaitFor(() => Dialer.Get<TextBox>(form, "txtFRecordID").Text == id));
        }

        static void Pick(Form1 form, string disposition) => Ui.Do(() =>
        {
            ComboBox box = Dialer.Get<ComboBox>(form, "cbSelectDisposition");
            box.SelectedIndex = box.Items.IndexOf(disposition);
        });

        static void Finish(Form1 form)
        {
            try
            {
                Dialer.Click(form, "bStopDialing_Click");
                Until(() => ChannelFree(form), 15000);
            }
            finally
            {
                Dialer.Stop(form);
            }
        }

        static string Appointment(double days) =>
            DateTime.Now.AddDays(days).ToString("MM/dd/yyyy hh:mm tt", CultureInfo.InvariantCulture);

        [Fact]
        public void D9_StartDialingDialsTheListAndTransfersTheAnsweredCallToTheAgent()
        {
            using (var phone = new Phone("number 5552486 busy", "number 5552404 notfound", "number 5552999 noanswer"))
            {
                string prompt = Path.Combine(Dialer.AppData, "MDLsolutions", "Prompts", "GenTTSPrompt1.wav");
                if (File.Exists(prompt)) File.Delete(prompt);
                Form1 form = StartDialer("SendKeyTones", "12");
                try
                {
                    AddList(form, "Calls", "Activated", "5552111", "5552486", "5552404", "5552999", "5552000");
                    Dialer.Execute(form, "INSERT INTO DoNotCallList (PhoneNumber, CompleteName, CompleteAddress) VALUES ('5552111', 'D N', '')");
                    OpenChannel(form);
                    Dialer.Click(form, "bStartDialing_Click");

                    Transferred(form, "5552000");
                    Assert.True(Ui.WaitFor(() => Dialer.Get<TextBox>(form, "txtCallStatus").Text == "Transferred"));
                    foreach (string line in new[] { "call 5552486 from 200: busy", "call 5552404 from 200: not found", "call 5552999 from 200: ringing, no answer",
                        "cancelled call 5552999", "call 5552000 from 200: answered", "key 1 on call 5552000", "key 2 on call 5552000",
                        "transfer call 5552000 to 101: accepted", "hang-up call 5552000" })
                        Assert.True(phone.Saw(line), line + " not in: " + phone.Printed());
                    Assert.DoesNotContain("5552111", phone.Printed());
                    Assert.True(File.Exists(prompt), "the spoken message is not at " + prompt);

                    DataRow dnc = Record(form, "5552111"), busy = Record(form, "5552486"), notFound = Record(form, "5552404"),
                        noAnswer = Record(form, "5552999"), answered = Record(form, "5552000");
                    Assert.Equal(new object[] { "1", "Number in DNC list" }, new object[] { dnc["RecordProcessed"].ToString(), dnc["ASRText"] });
                    // A first busy goes back in the queue
                    Assert.Equal(new object[] { "0", "EV_CALL_DISCONNECTED", "SIP/2.0 486 Busy Here" },
                        new object[] { busy["RecordProcessed"].ToString(), busy["CallSystemStatus"], busy["ExtendedTermInfo"] });
                    Assert.Equal("EV_NOT_FOUND", notFound["CallSystemStatus"]);
                    Assert.Equal("EV_CALL_NOT_ANSWERED", noAnswer["CallSystemStatus"]);
                    Assert.Equal(new object[] { "1", "EV_TRANSFERRED", "Transfer To Agent", "101" },
                        new object[] { answered["RecordProcessed"].ToString(), answered["CallSystemStatus"], answered["ASRText"], answered["AgentExtension"] });
                    Assert.False(string.IsNullOrEmpty(answered["ProcessedDateTime"].ToString()));

                    Assert.Empty(Calls(form, "5552111"));
                    foreach (string number in new[] { "5552486", "5552404", "5552999", "5552000" })
                        Assert.Equal("1", Assert.Single(Calls(form, number))["CallChannel"].ToString());
                    Assert.Equal(new object[] { "EV_TRANSFERRED", "101", answered["Id"].ToString() },
                        new object[] { Calls(form, "5552000")[0]["CallTermStatus"], Calls(form, "5552000")[0]["AgentExtension"], Calls(form, "5552000")[0]["CallRecordID"] });

                    DataRow channel = Dialer.Query(form, "SELECT * FROM ChannelStatus WHERE ChannelID=1").Rows[0];
                    Assert.Equal(new object[] { answered["Id"].ToString(), "5552000", "First5552000 Last" },
                        new object[] { channel["RecordId"].ToString(), channel["NumberDialed"], channel["FullName"] });
                }
                finally { Finish(form); }
            }
        }

        [Fact]
        public void D10_DispositionSavesTheRecordAndTheNextCallStarts()
        {
            using (var phone = new Phone())
            {
                Form1 form = StartDialer("AppointmentReminder", "Yes", "CallDaysBeforeAppointment", "2");
                try
                {
                    AddList(form, "Calls", "Activated", "5553001", "5553002", "5553003");
                    Dialer.Execute(form, "UPDATE AISRecords SET AppointmentDateTime='" + Appointment(1) + "'");
                    Dialer.Execute(form, "INSERT INTO Dispositions (Description, WaitDays) VALUES ('Call Back', '3')");
                    Dialer.Call(form, "LoadDispositions");
                    OpenChannel(form);
                    Dialer.Click(form, "bStartDialing_Click");

                    // Wait days
                    Transferred(form, "5553001");
                    OpenChannel(form);
                    Pick(form, "Call Back");
                    DataRow first = Record(form, "5553001");
                    Assert.Equal(new object[] { "0", "3", "Call Back", "Transfer To Agent" },
                        new object[] { first["RecordProcessed"].ToString(), first["WaitDays"], first["Disposition"], first["ASRText"] });
                    Assert.True(DateTime.Parse(first["WaitDaysDate"].ToString()) > DateTime.Now.AddDays(2));
                    Assert.Equal("Call Back", Calls(form, "5553001")[0]["CallTermStatus"]);

                    // The next call starts
                    Assert.True(phone.Saw("call 5553002 from 200: answered"), phone.Printed());
                    Transferred(form, "5553002");
                    OpenChannel(form);
                    Pick(form, "Add To Do Not Call List");
                    Assert.Equal("5553002", Assert.Single(Dialer.Query(form, "SELECT PhoneNumber FROM DoNotCallList").Rows.Cast<DataRow>())[0]);
                    Assert.Equal("Add To Do Not Call List", Record(form, "5553002")["Disposition"]);

                    // Changed appointment: dialed again only once the new time is near
                    Transferred(form, "5553003");
                    OpenChannel(form);
                    string later = Appointment(30);
                    Ui.Do(() => Dialer.Get<TextBox>(form, "txtFCurrentAppointment").Text = later);
                    Pick(form, "Changed Appointment");
                    DataRow third = Record(form, "5553003");
                    Assert.Equal(new object[] { "0", later, "Changed Appointment" },
                        new object[] { third["RecordProcessed"].ToString(), third["AppointmentDateTime"], third["Disposition"] });

                    // Nothing is due: the dialer stops, the screen is clear
                    Assert.True(Until(() => Status(form) == "All Records Processed", 15000), Status(form));
                    Assert.True(Ui.WaitFor(() => Dialer.Get<TextBox>(form, "txtStatus").Text == "Stopped"));
                    Assert.Equal("", Ui.Do(() => Dialer.Get<TextBox>(form, "txtFRecordID").Text));
                    Assert.Single(Calls(form, "5553001"));
                }
                finally { Finish(form); }
            }
        }

        [Fact]
        public void D12_AgentNoAnswerEndsTheCallAndDialingGoesOn()
        {
            // The phone system refuses the transfer to 109 (no such account), so the agent never picks up.
            using (var phone = new Phone())
            {
                Form1 form = StartDialer("AgentExtension", "109");
                try
                {
                    Ui.Do(() => Dialer.Get<System.Windows.Forms.Timer>(form, "tmrExtensionNoAnswer").Interval = 2000);
                    AddList(form, "Calls", "Activated", "5554001", "5554002");
                    OpenChannel(form);
                    Dialer.Click(form, "bStartDialing_Click");

                    Assert.True(phone.Saw("transfer call 5554001 to 109: refused, no such account"), phone.Printed());
                    string id = Record(form, "5554001")["Id"].ToString();
                    Assert.True(Ui.WaitFor(() => Dialer.Get<TextBox>(form, "txtCallStatus").Text == "Connected/Please Pickup"
                        && Dialer.Get<TextBox>(form, "txtFRecordID").Text == id));
                    Assert.True(phone.Saw("hang-up call 5554001"), phone.Printed());
                    Assert.True(phone.Saw("call 5554002 from 200: answered"), phone.Printed());

                    DataRow first = Record(form, "5554001");
                    Assert.Equal(new object[] { "1", "EV_CALL_CONNECTED", "" },
                        new object[] { first["RecordProcessed"].ToString(), first["CallSystemStatus"], first["AgentExtension"].ToString() });
                    Assert.Equal("EV_CALL_CONNECTED", Assert.Single(Calls(form, "5554001"))["CallTermStatus"]);
                }
                finally { Finish(form); }
            }
        }

        [Fact]
        public void RecordSelection_WaitDaysAppointmentsAndActivatedListsOnly()
        {
            string[] numbers = { "5555001", "5555002", "5555003", "5555004", "5555005", "5555006", "5555007" };
            using (var phone = new Phone(numbers.Select(n => "number " + n + " notfound").ToArray()))
            {
                Form1 form = StartDialer("AppointmentReminder", "Yes", "CallDaysBeforeAppointment", "2");
                try
                {
                    AddList(form, "Calls", "Activated", numbers.Take(6).ToArray());
                    AddList(form, "Off", "Deactivated", "5555007");
                    Dialer.Execute(form, "UPDATE AISRecords SET AppointmentDateTime='" + Appointment(1) + "'");
                    Dialer.Execute(form, "UPDATE AISRecords SET WaitDays='3', WaitDaysDate='" + DateTime.Now.AddDays(3) + "' WHERE AISPhoneNumber='5555001'");
                    Dialer.Execute(form, "UPDATE AISRecords SET WaitDays='1', WaitDaysDate='" + DateTime.Now.AddDays(-1) + "' WHERE AISPhoneNumber='5555002'");
                    Dialer.Execute(form, "UPDATE AISRecords SET AppointmentDateTime='" + Appointment(10) + "' WHERE AISPhoneNumber='5555004'");
                    Dialer.Execute(form, "UPDATE AISRecords SET AppointmentDateTime='" + Appointment(-1) + "' WHERE AISPhoneNumber='5555005'");
                    Dialer.Execute(form, "UPDATE AISRecords SET AppointmentDateTime=NULL WHERE AISPhoneNumber='5555006'");
                    OpenChannel(form);
                    Dialer.Click(form, "bStartDialing_Click");

                    Assert.True(Until(() => Status(form) == "All Records Processed", 30000), Status(form));
                    Assert.True(Ui.WaitFor(() => Dialer.Get<TextBox>(form, "txtStatus").Text == "Stopped"));
                    var dialed = numbers.Where(n => phone.Printed("call " + n + " from 200: not found")).ToArray();
                    Assert.Equal(new[] { "5555002", "5555003" }, dialed);
                    DataRow waited = Record(form, "5555002");
                    Assert.Equal(new object[] { "1", "", "EV_NOT_FOUND" },
                        new object[] { waited["RecordProcessed"].ToString(), waited["WaitDays"].ToString(), waited["CallSystemStatus"] });
                    Assert.Equal("3", Record(form, "5555001")["WaitDays"]);
                    foreach (string number in new[] { "5555001", "5555004", "5555005", "5555006", "5555007" })
                        Assert.Equal("0", Record(form, number)["RecordProcessed"].ToString());
                }
                finally { Finish(form); }
            }
        }

        [Fact]
        public void AnsweredCallsThatDoNotReachTheAgent_DisconnectAfterMessageAndAbandonedCall()
        {
            using (var phone = new Phone())
            {
                Form1 form = StartDialer("DisconnectAfterMessage", "Yes");
                try
                {
                    AddList(form, "Calls", "Activated", "5556001", "5556002");
                    OpenChannel(form);
                    Dialer.Click(form, "bStartDialing_Click");
                    Assert.True(Until(() => Status(form) == "All Records Processed", 30000), Status(form));
                    foreach (string number in new[] { "5556001", "5556002" })
                    {
                        Assert.True(phone.Saw("hang-up call " + number), phone.Printed());
                        Assert.Equal("EV_CALL_CONNECTED", Record(form, number)["CallSystemStatus"]);
                    }
                    Assert.DoesNotContain("transfer", phone.Printed());

                    // The agent already has a call: an answered call is abandoned and the channel stops
                    AddList(form, "More", "Activated", "5556003", "5556004");
                    Dialer.Set(form, "sTTSMessage", "No");
                    Dialer.Set(form, "bGotConnectedCall", true);
                    OpenChannel(form);
                    Dialer.Click(form, "bStartDialing_Click");
                    Assert.True(phone.Saw("hang-up call 5556003"), phone.Printed());
                    Assert.True(Until(() => ChannelFree(form), 15000));
                    Assert.Equal(new object[] { "1", "EV_ABANDONED_CALL", "" },
                        new object[] { Record(form, "5556003")["RecordProcessed"].ToString(), Record(form, "5556003")["CallSystemStatus"], Record(form, "5556003")["AgentExtension"].ToString() });
                    Assert.Equal("0", Record(form, "5556004")["RecordProcessed"].ToString());
                    Assert.DoesNotContain("transfer", phone.Printed());
                    Assert.DoesNotContain("5556004", phone.Printed());
                }
                finally { Finish(form); }
            }
        }

        [Fact]
        public void DialingStops_SipLicenceRefusedStopDialingAndStopWhileTheAgentHasACall()
        {
            using (var phone = new Phone("number 5557001 noanswer"))
            {
                Form1 form = StartDialer();
                try
                {
                    AddList(form, "Calls", "Activated", "5557001", "5557002");

                    // The SIP stack refuses the dialer's own licence string: no channel, no call
                    Dialer.Click(form, "bStartDialing_Click");
                    Assert.True(Until(() => Status(form) == "Idle" && ChannelFree(form), 10000), Status(form));
                    Assert.Equal("0", Record(form, "5557001")["RecordProcessed"].ToString());

                    // Stop Dialing while a number rings: that call ends, no other is made
                    Dialer.Set(form, "iRingTime", 4000);
                    OpenChannel(form);
                    Dialer.Click(form, "bStartDialing_Click");
                    Assert.True(phone.Saw("call 5557001 from 200: ringing, no answer"), phone.Printed());
                    Dialer.Click(form, "bStopDialing_Click");
                    Assert.Equal("Stopped", Ui.Do(() => Dialer.Get<TextBox>(form, "txtStatus").Text));
                    Assert.True(phone.Saw("cancelled call 5557001"), phone.Printed());
                    Assert.True(Until(() => ChannelFree(form), 10000));
                    Assert.Equal("EV_CALL_NOT_ANSWERED", Record(form, "5557001")["CallSystemStatus"]);
                    Assert.Equal("0", Record(form, "5557002")["RecordProcessed"].ToString());
                    Assert.DoesNotContain("5557002", phone.Printed());

                    // Stop while the agent has a call: the channel is released, the disposition is saved, no new call
                    Dialer.Execute(form, "UPDATE AISRecords SET RecordProcessed=1 WHERE AISPhoneNumber='5557001'");
                    OpenChannel(form);
                    Dialer.Click(form, "bStartDialing_Click");
                    Transferred(form, "5557002");
                    Dialer.Click(form, "bStopDialing_Click");
                    Pick(form, "Add To Do Not Call List");
                    Assert.Equal("Add To Do Not Call List", Record(form, "5557002")["Disposition"]);
                    Assert.True(Until(() => Status(form) == "Updated", 5000), Status(form));
                    Thread.Sleep(1000);
                    Assert.Equal("Updated", Status(form));
                    Assert.Single(Calls(form, "5557002"));
                }
                finally { Finish(form); }
            }
        }
    }
}
