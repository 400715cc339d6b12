using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SingleAgentAutoDialer.Tests
{
    /// <summary>
    /// Runs the tests' forms on one UI thread with its own message loop, and answers the modal
    /// dialogs they open (message boxes and forms shown with ShowDialog) by the rules a test sets.
    /// A message box with no rule is answered OK, any other dialog with no rule is cancelled;
    /// every message box text seen is kept in Messages.
    /// </summary>
    public static class Ui
    {
        private static readonly Control marshal;
        private static readonly List<KeyValuePair<Func<Form, bool>, Action<Form>>> rules = new List<KeyValuePair<Func<Form, bool>, Action<Form>>>();
        public static readonly List<string> Messages = new List<string>();
        private static readonly HashSet<Form> pending = new HashSet<Form>();

        static Ui()
        {
            var ready = new ManualResetEvent(false);
            Control created = null;
            var thread = new Thread(() =>
            {
                created = new Control();
                created.CreateControl();
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += delegate { AnswerDialogs(); };
                timer.Start();
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            marshal = created;
        }

        public static void Do(Action action) => marshal.Invoke(action);

        public static T Do<T>(Func<T> func) => (T)marshal.Invoke(func);

        /// <summary>Answers dialogs that match with the action, until the returned object is disposed.</summary>
        public static IDisposable When(Func<Form, bool> match, Action<Form> answer)
        {
            var rule = new KeyValuePair<Func<Form, bool>, Action<Form>>(match, answer);
            lock (rules) rules.Insert(0, rule);
            return new Scope(() => { lock (rules) rules.Remove(rule); });
        }

        /// <summary>Answers message boxes whose text contains the words with the result.</summary>
        public static IDisposable Answer(string words, DialogResult result) =>
            When(f => MessageText(f)?.Contains(words) == true, f => Close(f, result));

        public static string MessageText(Form form) =>
            form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) as string;

        public static void Close(Form form, DialogResult result)
        {
            form.DialogResult = result;
            form.Close();
        }

        /// <summary>Waits on the test's thread, while the UI thread goes on, until the condition holds.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                if (Do(condition))
                    return true;
                Thread.Sleep(100);
            }
            return Do(condition);
        }

        public static bool MessageSeen(string words)
        {
            lock (Messages) return Messages.Any(m => m.Contains(words));
        }

        private static void AnswerDialogs()
        {
            // Only the topmost dialog is answered: the one under it waits for it to close.
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).Reverse().Take(1).ToList())
            {
                string text = MessageText(form);
                if (text != null && form.Tag == null)
                {
                    form.Tag = "seen";
                    lock (Messages) Messages.Add(text);
                }
                if (pending.Contains(form))
                    continue;
                Action<Form> answer;
                lock (rules) answer = rules.FirstOrDefault(r => r.Key(form)).Value;
                // The answer runs after this tick, so a dialog it opens is answered by later ticks.
                pending.Add(form);
                form.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        if (answer != null)
                            answer(form);
                        else
                            Close(form, text != null ? DialogResult.OK : DialogResult.Cancel);
                    }
                    finally
                    {
                        pending.Remove(form);
                    }
                }));
            }
        }

        private sealed class Scope : IDisposable
        {
            private readonly Action end;
            public Scope(Action end) { this.end = end; }
            public void Dispose() => end();
        }
    }

    /// <summary>What every dialer test needs: a first start, the settings, Form1 as Program.Main creates it, and its private members.</summary>
    public static class Dialer
    {
        public const string SettingsKey = "PrileDorWindowsDesktopAutoDialer";

        public static string AppData => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        /// <summary>No settings, no database: the next start is a first start.</summary>
        public static void FirstStart()
        {
            Registry.CurrentUser.DeleteSubKeyTree(SettingsKey, false);
            File.Delete(AppData + "\\SAAD.db");
            lock (Ui.Messages) Ui.Messages.Clear();
        }

        /// <summary>The 16 settings Quick Configure saves, for a phone system on this machine.</summary>
        public static void Configure(params string[] nameValuePairs)
        {
            var values = new Dictionary<string, string>
            {
                ["PhoneSystemIPDomain"] = "127.0.0.1", ["AgentExtension"] = "101", ["DialerExtension"] = "200",
                ["DialersUsername"] = "200", ["DialersDialerPassword"] = "secret200", ["OriginatingCallerID"] = "200",
                ["TTSstring"] = "Hello %FirstName%", ["DisconnectAfterMessage"] = "No", ["SendKeyTones"] = "",
                ["Status"] = "", ["AspectRatio"] = "0", ["SimChannels"] = "1", ["AppointmentReminder"] = "No",
                ["CallDaysBeforeAppointment"] = "", ["TTSVoice"] = "", ["ExternalIPAddress"] = ""
            };
            for (int i = 0; i + 1 < nameValuePairs.Length; i += 2)
                values[nameValuePairs[i]] = nameValuePairs[i + 1];
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey))
                foreach (var value in values)
                    key.SetValue(value.Key, value.Value);
        }

        /// <summary>Creates and shows Form1 on the UI thread and waits until its Shown handler ran.</summary>
        public static Form1 Start()
        {
            Form1 form = Ui.Do(() =>
            {
                var created = new Form1();
                created.Show();
                return created;
            });
            Ui.WaitFor(() => Get<System.Windows.Forms.Timer>(form, "tmrRefreshCallLists").Enabled || form.IsDisposed || !form.Visible
                || Get<TextBox>(form, "txtStatus").Text == "SUPPORT MODE");
            return form;
        }

        public static void Stop(Form form) => Ui.Do(() => { if (!form.IsDisposed) form.Close(); });

        public static T Get<T>(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
                if (field != null)
                    return (T)field.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public static void Set(object target, string name, object value) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

        /// <summary>Calls a private method (a click handler, say) on the UI thread.</summary>
        public static object Call(object target, string name, params object[] args) =>
            Ui.Do(() => target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args));

        /// <summary>Calls a click or tick handler the way the designer's wiring does.</summary>
        public static void Click(object target, string handler) => Call(target, handler, null, EventArgs.Empty);

        public static DataTable Query(Form1 form, string sql) =>
            Ui.Do(() => form.DataAccess(sql, form.DAL_SELECT, form.DAL_LOCALDB).Tables["dsRecords"]);

        public static void Execute(Form1 form, string sql) =>
            Ui.Do(() => form.DataAccess(sql, form.DAL_UPDATEINSERT, form.DAL_LOCALDB));
    }
}
