using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Microsoft.Win32;
using Xunit;

namespace SingleAgentAutoDialer.Tests
{
    /// <summary>Jobs D1-D4, D11, D13, D14, D23-D26: the start, Quick Configure and the small handlers.</summary>
    public class StartTests
    {
        /// <summary>
        /// Fills every field Quick Configure requires and presses Save. The four extension and ID
        /// boxes share one value, so checks cannot tell them apart by value.
        /// </summary>
        private static IDisposable FillQuickConfigure(bool supportMode = false, string phoneSystem = "127.0.0.1") =>
            Ui.When(f => f is QuickConfigure, f =>
            {
                Dialer.Get<TextBox>(f, "txtPhoneSystemIPDomain").Text = phoneSystem;
                foreach (string box in new[] { "txtAgentExtension", "txtDialerExtension", "txtDialersUsername", "txtOriginatingCallerID" })
                    Dialer.Get<TextBox>(f, box).Text = "200";
                Dialer.Get<TextBox>(f, "txtDialersPassword").Text = "secret200";
                Dialer.Get<CheckBox>(f, "chkSupportMode").Checked = supportMode;
                Dialer.Get<Button>(f, "bSave").PerformClick();
            });

        /// <summary>
        /// Callers read this through Ui.Do, like every other form access here.
        /// </summary>
        private static bool IsOpen<T>() => Application.OpenForms.OfType<T>().Any();

        [Fact]
        public void FirstStartSavesQuickConfigureOpensHelpAndLaterStartsSkipIt()
        {
            Dialer.FirstStart();
            Form1 form;
            using (FillQuickConfigure())
                form = Dialer.Start();
            try
            {
                Assert.True(Ui.Do(() => form.Visible));
                Assert.True(Ui.Do(() => IsOpen<Help>()));
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Dialer.SettingsKey))
                {
                    // These are all the values Quick Configure saves; adding a setting changes
                    // this count.
                    Assert.Equal(16, key.ValueCount);
                    Assert.Equal("127.0.0.1", key.GetValue("PhoneSystemIPDomain"));
                    // SimChannels is stored as the string "1", not a number.
                    Assert.Equal("1", key.GetValue("SimChannels"));
                }
                Assert.Equal("127.0.0.1", Ui.Do(() => Dialer.Get<TextBox>(form, "txtPhoneSystemIPDomain").Text));
                // The shipped schema made every table the code uses.
                Assert.Equal("1", Dialer.Query(form, "SELECT COUNT(*) AS n FROM AgentInterfaceLabels").Rows[0]["n"].ToString());
                // CallLists starts empty; only the labels table holds its one seed row.
                Assert.Empty(Dialer.Query(form, "SELECT * FROM CallLists").Rows.Cast<object>());
            }
            finally
            {
                Dialer.Stop(form);
                // ToList copies the list because closing a form removes it from OpenForms during
                // the loop. Help is closed here or it would remain open in later tests that look
                // for it.
                Ui.Do(() => { foreach (Help help in Application.OpenForms.OfType<Help>().ToList()) help.Close(); });
            }

            // With settings now stored, any Quick Configure dialog fails the test; the cancel
            // keeps the start from waiting on it.
            bool asked = false;
            using (Ui.When(f => f is QuickConfigure, f => { asked = true; Ui.Close(f, DialogResult.Cancel); }))
            {
                form = Dialer.Start();
                Dialer.Stop(form);
            }
            Assert.False(asked);
        }

        [Fact]
        public void QuickConfigureCancelClosesTheProgramAndEmptyFieldIsRefused()
        {
            Dialer.FirstStart();
            Form1 form;
            using (Ui.When(f => f is QuickConfigure, f =>
            {
                // The first pass saves with every field empty. Once the refusal has been shown,
                // the next pass cancels.
                if (!Ui.MessageSeen("Please enter the phone system IP address or domain"))
                    Dialer.Get<Button>(f, "bSave").PerformClick();
                else
                    Dialer.Get<Button>(f, "bCancel").PerformClick();
            }))
                form = Dialer.Start();
            // Cancel ends the program; either a disposed form or a hidden one is accepted.
            Assert.True(Ui.WaitFor(() => form.IsDisposed || !form.Visible));
            Assert.True(Ui.MessageSeen("Please enter the phone system IP address or domain"));
            // CreateSubKey is used because the key may not exist after a cancel, and OpenSubKey
            // would return null.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Dialer.SettingsKey))
                Assert.Equal(0, key.ValueCount);
        }

        [Fact]
        public void SupportModeShowsItAndDisablesStartDialing()
        {
            Dialer.FirstStart();
            Form1 form;
            using (FillQuickConfigure(supportMode: true))
                form = Dialer.Start();
            try
            {
                Assert.True(Ui.WaitFor(() => Dialer.Get<TextBox>(form, "txtStatus").Text == "SUPPORT MODE"));
                Assert.False(Ui.Do(() => Dialer.Get<Button>(form, "bStartDialing").Enabled));
            }
            finally
            {
                Dialer.Stop(form);
            }
        }

        [Fact]
        public void TrialExpiryAtStartAndHourlyStaysInForce()
        {
            Dialer.FirstStart();
            Dialer.Configure();
            bool purchaseOffered = false;
            Form1 form;
            using (Ui.When(f => f is PurchaseDialer, f => { purchaseOffered = true; Ui.Close(f, DialogResult.Cancel); }))
            {
                form = Dialer.Start();
                try
                {
                    Assert.True(Ui.MessageSeen("has expired"));
                    Assert.True(purchaseOffered);
                    Assert.False(Ui.Do(() => Dialer.Get<Button>(form, "bStartDialing").Enabled));
                    Assert.False(Ui.Do(() => Dialer.Get<Button>(form, "bImportCallList").Enabled));
                    // The re-check timer stays on after expiry so each tick repeats the check.
                    Assert.True(Ui.Do(() => Dialer.Get<Timer>(form, "tmrCheckTrialStartDate").Enabled));
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Dialer.SettingsKey))
                        Assert.Equal("5", key.GetValue("AspectRatio"));

                    // The hourly re-check does the same again.
                    Ui.Do(() => Dialer.Get<Button>(form, "bStartDialing").Enabled = true);
                    // The flag is reset so only an offer raised by the tick below counts.
                    purchaseOffered = false;
                    // The handler runs directly instead of waiting an hour for the timer.
                    Dialer.Click(form, "tmrCheckTrialStartDate_Tick");
                    Assert.True(purchaseOffered);
                    Assert.False(Ui.Do(() => Dialer.Get<Button>(form, "bStartDialing").Enabled));
                }
                finally
                {
                    Dialer.Stop(form);
                }
            }
        }

        [Fact]
        public void RegistrationIsRefusedForThePlaceholderLicenceAndCaptionsAreKept()
        {
            Dialer.FirstStart();
            Dialer.Configure();
            Form1 form = Dialer.Start();
            try
            {
                // The SIP stack refuses the dialer's placeholder licence string.
                Assert.Equal("Not Registered", Ui.Do(() => Dialer.Get<TextBox>(form, "txtStatus").Text));

                Dialer.Click(form, "bEditCustomLabels_Click");
                Ui.Do(() => Dialer.Get<TextBox>(form, "txtFirstName").Text = "Given Name:");
                Dialer.Click(form, "bApplyLabelChanges_Click");
                // This reads the database rather than the box, so a change made only in the form
                // fails.
                Assert.Equal("Given Name:", Dialer.Query(form, "SELECT FirstName FROM AgentInterfaceLabels").Rows[0]["FirstName"]);
            }
            finally
            {
                Dialer.Stop(form);
            }
            // A fresh start must load the saved caption back into the box.
            form = Dialer.Start();
            try
            {
                Assert.Equal("Given Name:", Ui.Do(() => Dialer.Get<TextBox>(form, "txtFirstName").Text));
            }
            finally
            {
                Dialer.Stop(form);
            }
        }

        [Fact]
        public void ChartShowsTheOutcomeCountsOfAISRecords()
        {
            Dialer.FirstStart();
            Dialer.Configure();
            Form1 form = Dialer.Start();
            try
            {
                // Two of the four rows share a status, so the shares are 2/4 = 50% and 1/4 = 25%
                // each.
                foreach (string status in new[] { "EV_CALL_NOT_ANSWERED", "EV_CALL_NOT_ANSWERED", "EV_NOT_FOUND", "EV_CALL_DISCONNECTED" })
                    Dialer.Execute(form, "INSERT INTO AISRecords (CallList, AISPhoneNumber, RecordProcessed, ProcessedDateTime, CallSystemStatus) VALUES ('L', '5551000', 1, '2026-12-01 10:00', '" + status + "')");
                Dialer.Click(form, "tmrGraphCallRecords_Tick");
                Chart chart = Dialer.Get<Chart>(form, "chart1");
                Assert.Equal("Calls Processed: 4", Ui.Do(() => chart.Titles[0].Text));
                // Points without an axis label are dropped; only labelled points carry the counts.
                string[] labels = Ui.Do(() => chart.Series["Default"].Points.Select(p => p.AxisLabel).Where(l => l != null).ToArray());
                Assert.Contains("Calls Not Answered: 2 (50%)", labels);
                Assert.Contains("Numbers Not Found: 1 (25%)", labels);
                Assert.Contains("Calls Disconnected: 1 (25%)", labels);
            }
            finally
            {
                Dialer.Stop(form);
            }
        }

        [Fact]
        public void MenusOpenWhatTheyShouldAndExitCloses()
        {
            Dialer.FirstStart();
            // The placeholder token must be shown verbatim, not filled in.
            Dialer.Configure("TTSstring", "Hello %FirstName%, your order is ready");
            Form1 form = Dialer.Start();
            try
            {
                // D24 Scripts shows the spoken message.
                Dialer.Click(form, "scriptsToolStripMenuItem_Click");
                Assert.True(Ui.MessageSeen("Hello %FirstName%, your order is ready"));

                // D25 Help/Getting Started.
                Dialer.Click(form, "helpToolStripMenuItem_Click");
                Assert.True(Ui.Do(() => IsOpen<Help>()));

                // D21 Buy opens the purchase dialog.
                bool purchase = false;
                using (Ui.When(f => f is PurchaseDialer, f => { purchase = true; Ui.Close(f, DialogResult.Cancel); }))
                    Dialer.Click(form, "toolStripMenuBuy_Click");
                Assert.True(purchase);

                // D11 the picked appointment goes into the appointment field.
                Ui.Do(() => Dialer.Get<DateTimePicker>(form, "dateTimePickerAppointment").Value = new DateTime(2027, 3, 7, 14, 30, 0));
                Dialer.Click(form, "dateTimePickerAppointment_CloseUp");
                // This compares against the picker's own Text, so the check follows the machine's
                // date format.
                Assert.Equal(Ui.Do(() => Dialer.Get<DateTimePicker>(form, "dateTimePickerAppointment").Text), Ui.Do(() => Dialer.Get<TextBox>(form, "txtFCurrentAppointment").Text));

                // D4 the designer's Quick Configure item opens the dialog; a cancel registers again.
                bool quick = false;
                // Cancel here must leave the main form open, unlike the cancel at first start,
                // which ends the program.
                using (Ui.When(f => f is QuickConfigure, f => { quick = true; Ui.Close(f, DialogResult.Cancel); }))
                    Ui.Do(() => Dialer.Get<ToolStripMenuItem>(form, "toolStripMenuItem1").PerformClick());
                Assert.True(quick);
                Assert.True(Ui.Do(() => form.Visible));

                // D26 Exit closes, and the library's media timer that the start began stops.
                object library = Dialer.Get<object>(form, "oGlobalOutboundBelraVioObject");
                Dialer.Click(form, "exitToolStripMenuItem_Click");
                Assert.True(Ui.WaitFor(() => form.IsDisposed || !form.Visible));
                Assert.Null(Dialer.Get<System.Threading.Timer>(Dialer.Get<object>(library, "mmTimer"), "timer"));
            }
            finally
            {
                Dialer.Stop(form);
                Ui.Do(() => { foreach (Help help in Application.OpenForms.OfType<Help>().ToList()) help.Close(); });
            }
        }
    }
}
