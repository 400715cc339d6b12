using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace SingleAgentAutoDialer.Tests
{
    /// <summary>
    /// The call-list and data screens (D5-D8, D15-D19), opened the way Form1 opens them, on a
    /// fresh database behind the trial check. Where Form1 first asks for a file, the test does
    /// what the handler does after the file dialog: the screen with pPath set, then the refresh.
    /// </summary>
    public class DataScreenTests
    {
        /// <summary>
        /// The import file's header row. The first record of ImportAddsCallListWithItsRecords fills
        /// all 19 columns in this order, so each value can be checked against its AISRecords field.
        /// </summary>
        private const string Header = "Phone,First,Last,Email,Address1,Address2,City,State,Zip,Company,TrackingID,Custom1,Custom2,Custom3,Custom4,Custom5,Custom6,Comments,Appointment";
        /// <summary>
        /// Steps run inside a dialog's message loop keep any exception here, so it does not escape
        /// that loop. Each On call resets it, and callers assert it is still null once the dialog
        /// has closed.
        /// </summary>
        private static Exception failure;

        /// <summary>
        /// Every test starts here and calls Dialer.Stop in its finally, so each test runs on its
        /// own fresh database.
        /// </summary>
        private static Form1 StartDialer()
        {
            Dialer.FirstStart();
            Dialer.Configure();
            Form1 form = Dialer.Start();
            // The rest of Form1_Shown has run once the column it adds last is there.
            Assert.True(Ui.WaitFor(() => form.DataAccess("PRAGMA table_info(AISRecords)", form.DAL_SELECT, form.DAL_LOCALDB).Tables[0].Select("name='AppointmentDateTime'").Length == 1));
            // The tests tick the refresh timer themselves, so counts change only when they ask.
            Ui.Do(() => Dialer.Get<Timer>(form, "tmrRefreshCallLists").Stop());
            return form;
        }

        /// <summary>Campaign Sales and call list Spring with three records (Ids 1-3), in the grid.</summary>
        private static Form1 StartWithList()
        {
            Form1 form = StartDialer();
            Dialer.Execute(form, "INSERT INTO Campaigns (CampaignName) VALUES ('Sales')");
            AddList(form, "Spring", "5550001,Ann,Smith", "5550002,Bob,Jones", "5550003,Cy,Brown");
            return form;
        }

        /// <summary>
        /// Inserts straight into the tables, so names and fields must not contain a quote, and each
        /// record needs at least three comma-separated fields. Ids follow insert order: after
        /// StartWithList, a list added next gets Id 4 for its first record. The list starts
        /// Deactivated with nothing processed, and CallListRecords reloads the grid.
        /// </summary>
        private static void AddList(Form1 form, string name, params string[] records)
        {
            Dialer.Execute(form, "INSERT INTO CallLists (CallListName, Date, Selected, Records, RecordsProcessed, Status, Campaign, CallListReprocessed) VALUES ('" + name + "', '01/01/2030', 0, " + records.Length + ", 0, 'Deactivated', 'Sales', '0')");
            foreach (string record in records)
            {
                string[] f = record.Split(',');
                Dialer.Execute(form, "INSERT INTO AISRecords (CallList, Campaign, AISPhoneNumber, FirstName, LastName, RecordProcessed) VALUES ('" + name + "', 'Sales', '" + f[0] + "', '" + f[1] + "', '" + f[2] + "', 0)");
            }
            Dialer.Call(form, "CallListRecords");
        }

        /// <summary>
        /// Runs the steps once on the first dialog of type T, from its own message loop (so the
        /// message boxes they raise are answered), then closes it if the steps left it open.
        /// </summary>
        private static IDisposable On<T>(Action<T> steps) where T : Form
        {
            failure = null;
            return Ui.When(f => f is T, f =>
            {
                // Tag marks a dialog whose steps are already queued, so the steps run at most once
                // per dialog even if the callback fires for it again.
                if (f.Tag != null)
                    return;
                f.Tag = "steps";
                f.BeginInvoke(new Action(() =>
                {
                    try { steps((T)f); }
                    catch (Exception e) { failure = e; }
                    // The steps may already have closed the dialog, for example through an Update
                    // button. Close on a disposed form throws.
                    if (!f.IsDisposed && f.Visible)
                        f.Close();
                }));
            });
        }

        /// <summary>
        /// Turns an exception recorded by the steps of the opened screen into a failure of the test
        /// that opened it.
        /// </summary>
        private static void Open(Form1 form, string handler)
        {
            Dialer.Click(form, handler);
            Assert.Null(failure);
        }

        /// <summary>What Form1's import handlers do once the file is chosen.</summary>
        private static void RunImport(Form1 form, string path, Action<Import> steps)
        {
            // The dialog is built and shown as Form1's handler does after its file dialog. The
            // refresh afterwards puts the new list into the grid.
            using (On(steps))
                Ui.Do(() => new Import { pForm = form, pPath = path }.ShowDialog(form));
            Assert.Null(failure);
            Dialer.Call(form, "CallListRecords");
        }

        /// <summary>
        /// Only the campaign Sales exists when this runs, so index 0 is Sales. Leaving it unset is
        /// what ImportRefusesNoCampaign tests.
        /// </summary>
        private static void ChooseCampaign(Import import) => Dialer.Get<ComboBox>(import, "cbCampaign").SelectedIndex = 0;

        private static string WriteFile(string name, params string[] lines)
        {
            // One fixed folder, and files such as Spring.csv are rewritten by each test before its
            // import.
            string path = Path.Combine(Path.GetTempPath(), "dialer-data-screens");
            Directory.CreateDirectory(path);
            path = Path.Combine(path, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        private static string Scalar(Form1 form, string sql) => Dialer.Query(form, sql).Rows[0][0].ToString();

        /// <summary>As a click on the row: the current cell moves there and the row is selected.</summary>
        private static void Select(DataGridView grid, int row)
        {
            grid.CurrentCell = grid.Rows[row].Cells[1];
            grid.Rows[row].Selected = true;
        }

        /// <summary>
        /// Each row becomes its chosen cells joined by '=', and rows are joined by '; '. For
        /// example, columns 0 and 7 of the record view give "1=; 2=01/02/2030 03:30 PM; 3=".
        /// </summary>
        private static string Cells(DataGridView grid, params int[] columns) =>
            string.Join("; ", grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("=", columns.Select(c => r.Cells[c].FormattedValue))));

        /// <summary>
        /// Status|Selected|RecordsProcessed|CallListReprocessed of Spring, e.g. "Activated|1|2|0".
        /// </summary>
        private static string ListState(Form1 form) =>
            string.Join("|", Dialer.Query(form, "SELECT Status, Selected, RecordsProcessed, CallListReprocessed FROM CallLists WHERE CallListName='Spring'").Rows[0].ItemArray);

        /// <summary>
        /// RecordProcessed of every record in Id order, e.g. "1,1,0" for Ids 1 to 3.
        /// </summary>
        private static string Processed(Form1 form) => Scalar(form, "SELECT group_concat(RecordProcessed, ',') FROM (SELECT RecordProcessed FROM AISRecords ORDER BY Id)");

        [Fact]
        public void ImportAddsCallListWithItsRecords()
        {
            Form1 form = StartDialer();
            try
            {
                Dialer.Execute(form, "INSERT INTO Campaigns (CampaignName) VALUES ('Sales')");
                // The blank line between Bob and Cy must be skipped. Three records are expected,
                // not four, and Cy is the third row.
                string file = WriteFile("Spring.csv", Header,
                    "5550001,Ann,Smith,ann@example.org,1 Main St,Apt 2,Springfield,IL,62701,Acme,T-1,c1,c2,c3,c4,c5,c6,Mornings only,01/02/2030 03:30 PM",
                    "5550002,Bob,Jones", "", "5550003,Cy,Brown");
                RunImport(form, file, import => { ChooseCampaign(import); Dialer.Click(import, "bImport_Click"); });

                Assert.True(Ui.MessageSeen("3 call record/s were imported into the call list [Spring]."));
                Assert.Equal("Spring=3=0=Deactivated=Sales", Ui.Do(() => Cells(Dialer.Get<DataGridView>(form, "dgvCallLists"), 1, 4, 5, 6, 7)));
                // An import leaves the list Deactivated, not selected, and with nothing processed.
                Assert.Equal("Deactivated|0|0|0", ListState(form));
                DataTable records = Dialer.Query(form, "SELECT * FROM AISRecords ORDER BY Id");
                Assert.Equal(3, records.Rows.Count);
                Assert.Equal("Spring|Sales|0|5550001|Ann|Smith|ann@example.org|1 Main St|Apt 2|Springfield|IL|62701|Acme|T-1|c1|c6|Mornings only|01/02/2030 03:30 PM",
                    string.Join("|", new[] { "CallList", "Campaign", "RecordProcessed", "AISPhoneNumber", "FirstName", "LastName", "EmailAddress", "Address1", "Address2", "City", "State", "Zip", "Company", "TrackingID", "CustomField1", "CustomField6", "Comments", "AppointmentDateTime" }.Select(c => records.Rows[0][c])));
                Assert.Equal("5550003|Brown|", string.Join("|", records.Rows[2]["AISPhoneNumber"], records.Rows[2]["LastName"], records.Rows[2]["EmailAddress"]));
            }
            finally { Dialer.Stop(form); }
        }

        [Fact]
        public void ActivateWithYesAndNoThenDeactivateAndComplete()
        {
            Form1 form = StartWithList();
            try
            {
                const string Question = "Select 'Yes' to set all the call records in this list to be reprocessed.";
                // All three records are processed. The CASE gives WaitDays '3' to Id 3 only and
                // NULL to the others.
                Dialer.Execute(form, "UPDATE AISRecords SET RecordProcessed=1, ProcessedDateTime='01/01/2030', WaitDays=(CASE Id WHEN 3 THEN '3' END)");
                using (Ui.Answer(Question, DialogResult.Yes))
                    Dialer.Click(form, "bSetList_Click");
                Assert.Equal("Activated|1|0|0", ListState(form));
                Assert.Equal("0,0,0", Processed(form));
                // Yes also clears ProcessedDateTime and WaitDays on every record.
                Assert.Equal("3", Scalar(form, "SELECT COUNT(*) FROM AISRecords WHERE ProcessedDateTime IS NULL AND WaitDays IS NULL"));

                // No requeues only the record never processed or waiting (Id 3).
                Dialer.Execute(form, "UPDATE AISRecords SET RecordProcessed=1, ProcessedDateTime='01/01/2030', WaitDays=(CASE Id WHEN 3 THEN '3' END)");
                using (Ui.Answer(Question, DialogResult.No))
                    Dialer.Click(form, "bSetList_Click");
                // RecordsProcessed 2 counts Ids 1 and 2, which stay processed.
                Assert.Equal("Activated|1|2|0", ListState(form));
                Assert.Equal("1,1,0", Processed(form));
                Assert.False(Ui.MessageSeen("is no longer available"));

                // Deactivating sets the last unprocessed record (Id 3) to processed.
                // RecordsProcessed stays 2 until the refresh timer counts again.
                Dialer.Click(form, "bUnsetList_Click");
                Assert.Equal("Deactivated|0|2|0", ListState(form));
                Assert.Equal("1,1,1", Processed(form));

                // The refresh timer counts the processed records and marks the list Complete.
                Dialer.Execute(form, "UPDATE AISRecords SET WaitDays=NULL");
                Dialer.Click(form, "tmrRefreshCallLists_Tick");
                Assert.Equal("Complete|0|3|0", ListState(form));
                Assert.Equal("Spring=3=Complete", Ui.Do(() => Cells(Dialer.Get<DataGridView>(form, "dgvCallLists"), 1, 5, 6)));
            }
            finally { Dialer.Stop(form); }
        }

        [Fact]
        public void ExportWritesTheListThenDeleteRemovesIt()
        {
            Form1 form = StartWithList();
            try
            {
                AddList(form, "Summer", "5550009,Di,Green");
                Dialer.Execute(form, "UPDATE AISRecords SET Company='Acme', TrackingID='T1', EmailAddress='ann@example.com' WHERE Id=1");
                Ui.Do(() => Select(Dialer.Get<DataGridView>(form, "dgvCallLists"), 0));
                // After writing, the handler opens the file with Process.Start; this Mono has no
                // handler for a .csv and throws Win32Exception there, after the file is complete.
                Exception opening = Record.Exception(() => Dialer.Click(form, "bExport_Click"));
                Assert.True(opening == null || opening.GetBaseException() is System.ComponentModel.Win32Exception, opening?.ToString());
                // The date is taken after the click. A run crossing midnight between the click and
                // this line would look for the wrong file name.
                string csv = Dialer.AppData + "\\PrileDor\\DialerResultsFor[Spring][" + DateTime.Now.ToLongDateString() + "].csv";
                // The export is expected in UTF-16 with CRLF line ends. Empty lines are dropped
                // before counting.
                string[] lines = File.ReadAllText(csv, Encoding.Unicode).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                // One header line plus Spring's Ids 1 to 3. Summer's record (Id 4) must not be in
                // the file.
                Assert.Equal(4, lines.Length);
                Assert.StartsWith("RecordID, Phone Number, Campaign,", lines[0]);
                Assert.StartsWith("1,5550001,Sales,Acme,Ann,Smith,ann@example.com,T1,", lines[1]);
                // Id 3 has no Company, so that field is empty between two commas.
                Assert.StartsWith("3,5550003,Sales,,Cy,Brown,", lines[3]);

                using (Ui.Answer("Are you sure you want to delete call list (Spring)?", DialogResult.Yes))
                    Dialer.Click(form, "bClear_Click");
                Assert.True(Ui.MessageSeen("Call list: Spring deleted."));
                // Deleting a list removes its row and all its records, leaving Summer untouched.
                Assert.Equal("Summer", Scalar(form, "SELECT group_concat(CallListName) FROM CallLists"));
                Assert.Equal("Summer", Scalar(form, "SELECT group_concat(DISTINCT CallList) FROM AISRecords"));
                Assert.Equal(1, Ui.Do(() => Dialer.Get<DataGridView>(form, "dgvCallLists").Rows.Count));
            }
            finally { Dialer.Stop(form); }
        }

        [Fact]
        public void ReprocessNotTransferredThenByDisposition()
        {
            Form1 form = StartWithList();
            try
            {
                Dialer.Execute(form, "UPDATE AISRecords SET RecordProcessed=1, ProcessedDateTime='01/01/2030', CallSystemStatus='EV_NO_ANSWER'");
                Dialer.Execute(form, "UPDATE AISRecords SET CallSystemStatus='EV_TRANSFERRED', AgentExtension='101', Disposition='Call Back' WHERE Id=1");
                // Two questions in turn: the count of records to reset, then whether to activate
                // the list. Id 1 was transferred, so only Ids 2 and 3 are counted and reset.
                using (Ui.Answer("2 call record/s were found, that were not transferred to an agent.", DialogResult.Yes))
                using (Ui.Answer("would you like to 'Activate' this call list [Spring]", DialogResult.Yes))
                    Dialer.Click(form, "bResetCallWhenNoAgentIsFound_Click");
                Assert.Equal("1,0,0", Processed(form));
                Assert.Equal("Activated|1|1|1", ListState(form));

                Dialer.Execute(form, "INSERT INTO Dispositions (Description, WaitDays) VALUES ('Call Back', '0')");
                Dialer.Call(form, "LoadDispositions");
                Ui.Do(() => Dialer.Get<ComboBox>(form, "cbDisposition").SelectedItem = "Call Back");
                // Only Id 1 has the disposition Call Back, so one record is found. After this,
                // nothing is processed and RecordsProcessed drops to 0.
                using (Ui.Answer("1 call record/s were found, that have the disposition [Call Back].", DialogResult.Yes))
                    Dialer.Click(form, "bResetCallBackLaterCalls_Click");
                Assert.Equal("0,0,0", Processed(form));
                Assert.Equal("Call Status Reset", Scalar(form, "SELECT CallSystemStatus FROM AISRecords WHERE Id=1"));
                Assert.Equal("Activated|1|0|1", ListState(form));

                // A no-agent reset that keeps one disposition stores '' for none; NOT SET still finds those records.
                Dialer.Execute(form, "UPDATE AISRecords SET RecordProcessed=1, ProcessedDateTime='01/01/2030', CallSystemStatus='EV_NO_ANSWER'");
                Dialer.Execute(form, "UPDATE CallLists SET CallListReprocessed='0'");
                Dialer.Set(form, "sDisposition", "Call Back");
                // Id 1 keeps its processed flag because Call Back is the disposition kept. Ids 2
                // and 3 are reset with Disposition ''.
                using (Ui.Answer("2 call record/s were found, that were not transferred to an agent.", DialogResult.Yes))
                using (Ui.Answer("would you like to 'Activate' this call list [Spring]", DialogResult.No))
                    Dialer.Click(form, "bResetCallWhenNoAgentIsFound_Click");
                Assert.Equal("1,0,0", Processed(form));
                Dialer.Execute(form, "UPDATE AISRecords SET RecordProcessed=1");
                Ui.Do(() => Dialer.Get<ComboBox>(form, "cbDisposition").SelectedItem = "NOT SET");
                using (Ui.Answer("2 call record/s were found, that have the disposition [NOT SET].", DialogResult.Yes))
                    Dialer.Click(form, "bResetCallBackLaterCalls_Click");
                // Ids 2 and 3, now '', are found as NOT SET. Id 1, still Call Back, stays
                // processed.
                Assert.Equal("1,0,0", Processed(form));
            }
            finally { Dialer.Stop(form); }
        }

        [Fact]
        public void PerformanceCountsHowCallsEndedAndDispositions()
        {
            Form1 form = StartWithList();
            try
            {
                AddList(form, "Summer", "5550009,Di,Green");
                // Id 4 is Summer's record. The counts below must cover Spring only: Ids 2 and 3 as
                // no answer, Id 1 as transferred.
                Dialer.Execute(form, "UPDATE AISRecords SET CallSystemStatus='EV_NO_ANSWER' WHERE Id IN (2, 3, 4)");
                Dialer.Execute(form, "UPDATE AISRecords SET CallSystemStatus='EV_TRANSFERRED', Disposition='Sale' WHERE Id=1");
                string title = null, endings = null, dispositions = null;
                // A right mouse-down on row 0, column 1 of the call-list grid opens the
                // performance screen for Spring. The steps read its grids before it closes.
                using (On<CallListPerformance>(p =>
                {
                    title = p.Text;
                    endings = Cells(Dialer.Get<DataGridView>(p, "dgCallStatus"), 0, 1);
                    dispositions = Cells(Dialer.Get<DataGridView>(p, "dgDispositions"), 0, 1);
                }))
                    Dialer.Call(form, "dgvCallLists_CellMouseDown", Dialer.Get<DataGridView>(form, "dgvCallLists"),
                        new DataGridViewCellMouseEventArgs(1, 0, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)));
                Assert.Null(failure);
                Assert.Contains("Spring", title);
                Assert.Equal("EV_NO_ANSWER=2; EV_TRANSFERRED=1", endings);
                // Records with no disposition are counted as NOT SET.
                Assert.Equal("NOT SET=2; Sale=1", dispositions);
            }
            finally { Dialer.Stop(form); }
        }

        [Fact]
        public void ListViewChangesAnAppointment()
        {
            Form1 form = StartWithList();
            try
            {
                string shown = null;
                // Registered around the record view, so it is in place when
                // bChangeAppointment_Click opens the change dialog from within the view's steps.
                // Row 1 of the view is Id 2.
                using (On<ChangeAppointment>(change =>
                {
                    Dialer.Get<DateTimePicker>(change, "dateTimePicker1").Value = new DateTime(2030, 1, 2, 15, 30, 0);
                    Dialer.Click(change, "bUpdate_Click");
                }))
                using (On<CallListRecordView>(view =>
                {
                    DataGridView grid = Dialer.Get<DataGridView>(view, "dgRecords");
                    Select(grid, 1);
                    Dialer.Click(view, "bChangeAppointment_Click");
                    shown = Cells(grid, 0, 7);
                }))
                    Open(form, "bViewList_Click");
                Assert.True(Ui.MessageSeen("Updated"));
                // The grid is read after the change dialog has closed, so it already shows the new
                // time, formatted as 03:30 PM.
                Assert.Equal("1=; 2=01/02/2030 03:30 PM; 3=", shown);
                Assert.Equal("01/02/2030 03:30 PM", Scalar(form, "SELECT AppointmentDateTime FROM AISRecords WHERE Id=2"));
            }
            finally { Dialer.Stop(form); }
        }

        [Fact]
        public void DispositionsAddedChangedAndDeleted()
        {
            Form1 form = StartDialer();
            try
            {
                // Row 0 is Call Back, added first, whose wait days become 5. Row 1, Sale, is
                // deleted after the confirmation answered here.
                using (Ui.Answer("Are you sure you want to delete disposition (Sale)?", DialogResult.Yes))
                using (On<AgentDispositions>(d =>
                {
                    TextBox description = Dialer.Get<TextBox>(d, "txtDescription"), days = Dialer.Get<TextBox>(d, "txtWaitDays");
                    DataGridView grid = Dialer.Get<DataGridView>(d, "dgDispositions");
                    description.Text = "Call Back"; days.Text = "3";
                    Dialer.Click(d, "bAdd_Click");
                    description.Text = "Sale"; days.Text = "0";
                    Dialer.Click(d, "bAdd_Click");
                    Select(grid, 0);
                    days.Text = "5";
                    Dialer.Click(d, "bChange_Click");
                    Select(grid, 1);
                    Dialer.Click(d, "bDelete_Click");
                }))
                    Open(form, "dispositionsToolStripMenuItem_Click");
                Assert.Equal("Call Back|5", string.Join("|", Dialer.Query(form, "SELECT Description, WaitDays FROM Dispositions").Rows.Cast<DataRow>().SelectMany(r => r.ItemArray)));
                // The main form's disposition choices must reflect the edits once the dialog has
                // closed.
                var choices = Ui.Do(() => Dialer.Get<ComboBox>(form, "cbSelectDisposition").Items.Cast<object>().Select(i => i.ToString()).ToList());
                Assert.Contains("Call Back", choices);
                Assert.DoesNotContain("Sale", choices);

                // A failed read of the dispositions leaves the built-in choices only.
                Dialer.Execute(form, "DROP TABLE Dispositions");
                Dialer.Call(form, "LoadDispositions");
                Assert.Equal(new[] { "NOT SET" }, Ui.Do(() => Dialer.Get<ComboBox>(form, "cbDisposition").Items.Cast<object>().Select(i => i.ToString()).ToArray()));
            }
            finally { Dialer.Stop(form); }
        }

        [Fact]
        public void CampaignsAddedRenamedAndDeleted()
        {
            Form1 form = StartDialer();
            try
            {
                // The list names campaign Sales before that campaign exists. Renaming Sales to
                // Sales East must carry over to CallLists and AISRecords.
                AddList(form, "Spring", "5550001,Ann,Smith");
                using (Ui.Answer("Are you sure you want to delete campaign (Temp)?", DialogResult.Yes))
                using (On<Campaigns>(c =>
                {
                    TextBox name = Dialer.Get<TextBox>(c, "txtCampaignName");
                    DataGridView grid = Dialer.Get<DataGridView>(c, "dgCampaigns");
                    name.Text = "Sales";
                    Dialer.Click(c, "bAdd_Click");
                    name.Text = "Temp";
                    Dialer.Click(c, "bAdd_Click");
                    Select(grid, 0);
                    name.Text = "Sales East";
                    Dialer.Click(c, "bRename_Click");
                    Select(grid, 1);
                    Dialer.Click(c, "bDelete_Click");
                }))
                    Open(form, "campaignsToolStripMenuItem_Click");
                Assert.Equal("Sales East", Scalar(form, "SELECT group_concat(CampaignName) FROM Campaigns"));
                Assert.Equal("Sales East", Scalar(form, "SELECT Campaign FROM CallLists"));
                Assert.Equal("Sales East", Scalar(form, "SELECT Campaign FROM AISRecords"));
            }
            finally { Dialer.Stop(form); }
        }

        [Fact]
        public void SearchFillsTheAgentForm()
        {
            Form1 form = StartWithList();
            try
            {
                using (On<SearchCallList>(s =>
                {
                    Dialer.Get<ComboBox>(s, "cbSearchRecordsBy").SelectedIndex = 1;
                    // Lower case on purpose: Bob Jones must still be found.
                    Dialer.Get<TextBox>(s, "txtSearch").Text = "jones";
                    Dialer.Click(s, "bSearch_Click");
                    Select(Dialer.Get<DataGridView>(s, "dgRecords"), 0);
                    Dialer.Click(s, "bSelect_Click");
                }))
                    Open(form, "searchCallListToolStripMenuItem_Click");
                Assert.Equal("2|5550002|Sales|Bob|Jones", string.Join("|", new[] { "txtFRecordID", "txtFCallerID", "txtFCampaign", "txtFFirstName", "txtFLastName" }
                    .Select(n => Ui.Do(() => Dialer.Get<TextBox>(form, n).Text))));
            }
            finally { Dialer.Stop(form); }
        }

        [Fact]
        public void CallRecordsLoadsTheLastCallsAndRefusesACountThatIsNotANumber()
        {
            Form1 form = StartDialer();
            try
            {
                foreach (string number in new[] { "5550001", "5550002", "5550003" })
                    Dialer.Execute(form, "INSERT INTO CallRecords (TelNumberDialed, CallTermStatus) VALUES ('" + number + "', 'EV_CALL_NOT_ANSWERED')");
                string shown = null;
                bool enabled = false;
                using (On<CallRecords>(c =>
                {
                    Dialer.Get<TextBox>(c, "txtNumberOfRecords").Text = "ten";
                    Dialer.Click(c, "bLoadCallRecords_Click");
                    enabled = Dialer.Get<Button>(c, "bLoadCallRecords").Enabled;
                    // After "ten" is refused, the button must stay enabled. A count of 2 must give
                    // the two most recent calls, newest first.
                    Dialer.Get<TextBox>(c, "txtNumberOfRecords").Text = "2";
                    Dialer.Click(c, "bLoadCallRecords_Click");
                    shown = Cells(Dialer.Get<DataGridView>(c, "dgCallRecords"), 1);
                }))
                    Open(form, "callRecordsToolStripMenuItem_Click");
                Assert.True(Ui.MessageSeen("Please enter a value between 1 and 99999."));
                Assert.True(enabled);
                Assert.Equal("5550003; 5550002", shown);
            }
            finally { Dialer.Stop(form); }
        }

        [Fact]
        public void DoNotCallImportSearchPagingAndDeleteAll()
        {
            Form1 form = StartDialer();
            try
            {
                // Thirty entries, 5559001 to 5559030. The address holds a comma, so the fourth
                // field must stay part of the address ("7 Main St, Springfield").
                string file = WriteFile("dnc.csv", new[] { "Phone,Name,Address" }.Concat(Enumerable.Range(1, 30).Select(i => "55590" + i.ToString("00") + ",Name " + i + "," + i + " Main St, Springfield")).ToArray());
                var rows = new List<int>();
                string found = null;
                using (Ui.Answer("delete all the Do Not Call Entries", DialogResult.Yes))
                using (On<ImportDNC>(i => Dialer.Click(i, "bImport_Click")))
                using (On<DoNotCallList>(d =>
                {
                    DataGridView grid = Dialer.Get<DataGridView>(d, "dgDoNotCall");
                    // Paging an empty list finds nothing.
                    Dialer.Click(d, "bNextDoNotCall_Click");
                    Dialer.Click(d, "bPreviousDoNotCall_Click");
                    rows.Add(grid.Rows.Count);
                    // What bImportDNC_Click does once the file is chosen.
                    new ImportDNC { pForm = d, pPath = file }.ShowDialog(d);
                    // The rows seen are 0 for the empty list, then 23 on the first page, 7 on the
                    // second (30 - 23), 23 again going back, and 0 after deleting all.
                    Dialer.Call(d, "DoNotCallRecords");
                    rows.Add(grid.Rows.Count);
                    Dialer.Click(d, "bNextDoNotCall_Click");
                    rows.Add(grid.Rows.Count);
                    Dialer.Click(d, "bPreviousDoNotCall_Click");
                    rows.Add(grid.Rows.Count);
                    Dialer.Get<ComboBox>(d, "cbSearchRecordsBy").SelectedIndex = 1;
                    Dialer.Get<TextBox>(d, "txtDialedNumber").Text = "Name 7";
                    Dialer.Click(d, "bSearchDialedNumber_Click");
                    found = Cells(grid, 1, 2, 3);
                    Dialer.Click(d, "bDeleteDNCL_Click");
                    rows.Add(grid.Rows.Count);
                }))
                    Open(form, "doNotCallListToolStripMenuItem_Click");
                Assert.True(Ui.MessageSeen("30 do not call entries were imported."));
                Assert.Equal(new[] { 0, 23, 7, 23, 0 }, rows);
                Assert.Equal("5559007=Name 7=7 Main St, Springfield", found);
                Assert.Equal("0", Scalar(form, "SELECT COUNT(*) FROM DoNotCallList"));
            }
            finally { Dialer.Stop(form); }
        }

        // The harmless mistakes each screen refuses.

        private static void ImportRefused(string message, string file, Action<Import> steps, string existingList = null)
        {
            Form1 form = StartDialer();
            try
            {
                Dialer.Execute(form, "INSERT INTO Campaigns (CampaignName) VALUES ('Sales')");
                if (existingList != null)
                    Dialer.Execute(form, "INSERT INTO CallLists (CallListName, Records) VALUES ('" + existingList + "', 0)");
                RunImport(form, file, import => { steps(import); Dialer.Click(import, "bImport_Click"); });
                Assert.True(Ui.MessageSeen(message));
                Assert.Equal(existingList == null ? "0" : "1", Scalar(form, "SELECT COUNT(*) FROM CallLists"));
                Assert.Equal("0", Scalar(form, "SELECT COUNT(*) FROM AISRecords"));
            }
            finally { Dialer.Stop(form); }
        }

        [Fact]
        public void ImportRefusesAnEmptyName() =>
            ImportRefused("Please enter a name for the call list.", WriteFile("Spring.csv", Header, "5550001,Ann,Smith"),
                import => { ChooseCampaign(import); Dialer.Get<TextBox>(import, "txtCallListName").Text = " "; });

        [Fact]
        public void ImportRefusesNoCampaign() =>
            ImportRefused("Please select a campaign for this call list.", WriteFile("Spring.csv", Header, "5550001,Ann,Smith"), import => { });

        [Fact]
        public void ImportRefusesANameAlreadyUsed() =>
            ImportRefused("The call list name [Spring] is already used", WriteFile("Spring.csv", Header, "5550001,Ann,Smith"), ChooseCampaign, "Spring");

        [Fact]
        public void ImportRefusesAFileWithoutRecords() =>
            ImportRefused("There are no call records in the file", WriteFile("Spring.csv", Header), ChooseCampaign);

        /// <summary>
        /// Messages are cleared after setup, so the comparison sees only what the screen raised, in
        /// order and with nothing else.
        /// </summary>
        private static void ScreenRefuses<T>(string handler, string[] messages, Action<T> steps, Action<Form1> setup = null) where T : Form
        {
            Form1 form = StartWithList();
            try
            {
                setup?.Invoke(form);
                lock (Ui.Messages) Ui.Messages.Clear();
                using (On(steps))
                    Open(form, handler);
                lock (Ui.Messages) Assert.Equal(messages, Ui.Messages.ToArray());
            }
            finally { Dialer.Stop(form); }
        }

        [Fact]
        public void CampaignsRefuseAnEmptyName() =>
            ScreenRefuses<Campaigns>("campaignsToolStripMenuItem_Click", new[] { "Please enter a campaign name.", "Please enter a campaign name." }, c =>
            {
                Select(Dialer.Get<DataGridView>(c, "dgCampaigns"), 0);
                Dialer.Get<TextBox>(c, "txtCampaignName").Text = " ";
                Dialer.Click(c, "bAdd_Click");
                Dialer.Click(c, "bRename_Click");
                Assert.Equal(1, Dialer.Get<DataGridView>(c, "dgCampaigns").Rows.Count);
            });

        [Fact]
        public void CampaignsNeedARowSelected() =>
            ScreenRefuses<Campaigns>("campaignsToolStripMenuItem_Click", new[] { "Select the gray area on the left of the record, you want to modify.", "Select the gray area on the left of the record, you want to delete." }, c =>
            {
                Dialer.Get<DataGridView>(c, "dgCampaigns").ClearSelection();
                Dialer.Get<TextBox>(c, "txtCampaignName").Text = "Other";
                Dialer.Click(c, "bRename_Click");
                Dialer.Click(c, "bDelete_Click");
                Assert.Equal("Sales", Dialer.Get<DataGridView>(c, "dgCampaigns").Rows[0].Cells[1].FormattedValue);
            });

        [Fact]
        public void DispositionsRefuseAnEmptyDescription() =>
            ScreenRefuses<AgentDispositions>("dispositionsToolStripMenuItem_Click", new[] { "Please enter a description for the disposition." }, d =>
            {
                Dialer.Get<TextBox>(d, "txtDescription").Text = "";
                Dialer.Click(d, "bAdd_Click");
                Assert.Equal(0, Dialer.Get<DataGridView>(d, "dgDispositions").Rows.Count);
            });

        [Fact]
        public void DispositionsRefuseWaitDaysThatAreNotAWholeNumber() =>
            ScreenRefuses<AgentDispositions>("dispositionsToolStripMenuItem_Click", Enumerable.Repeat("Please enter the wait days as a whole number, 0 means the call record is not called again.", 2).ToArray(), d =>
            {
                Dialer.Get<TextBox>(d, "txtDescription").Text = "Call Back";
                foreach (string days in new[] { "two", "-1" })
                {
                    Dialer.Get<TextBox>(d, "txtWaitDays").Text = days;
                    Dialer.Click(d, "bAdd_Click");
                }
                Assert.Equal(0, Dialer.Get<DataGridView>(d, "dgDispositions").Rows.Count);
            });

        [Fact]
        public void DispositionsNeedARowSelected() =>
            ScreenRefuses<AgentDispositions>("dispositionsToolStripMenuItem_Click", new[] { "Select the gray area on the left of the record, you want to modify.", "Select the gray area on the left of the record, you want to delete." }, d =>
            {
                Dialer.Get<DataGridView>(d, "dgDispositions").ClearSelection();
                Dialer.Click(d, "bChange_Click");
                Dialer.Click(d, "bDelete_Click");
                Assert.Equal(1, Dialer.Get<DataGridView>(d, "dgDispositions").Rows.Count);
            }, form => Dialer.Execute(form, "INSERT INTO Dispositions (Description, WaitDays) VALUES ('Sale', '0')"));

        [Fact]
        public void ListViewNeedsARowSelected()
        {
            bool opened = false;
            // Should the change dialog open at all, it is cancelled. It must never open.
            using (Ui.When(f => f is ChangeAppointment, f => { opened = true; Ui.Close(f, DialogResult.Cancel); }))
                ScreenRefuses<CallListRecordView>("bViewList_Click", new[] { "Select the gray area on the left of the record, you want to modify." }, v =>
                {
                    Dialer.Get<DataGridView>(v, "dgRecords").ClearSelection();
                    Dialer.Click(v, "bChangeAppointment_Click");
                });
            Assert.False(opened);
        }

        [Fact]
        public void SearchRefusesEmptyCriteria() =>
            ScreenRefuses<SearchCallList>("searchCallListToolStripMenuItem_Click", new[] { "Please enter a valid search criteria." }, s =>
            {
                Dialer.Get<TextBox>(s, "txtSearch").Text = " ";
                Dialer.Click(s, "bSearch_Click");
            });

        [Fact]
        public void SearchNeedsARowSelected()
        {
            Form1 form = null;
            // ScreenRefuses starts its own form, so the form is taken out through setup. No search
            // ran, so no row can be selected.
            ScreenRefuses<SearchCallList>("searchCallListToolStripMenuItem_Click", new[] { "Select the gray area on the left of the record, you want to load." }, s =>
            {
                Dialer.Click(s, "bSelect_Click");
                Assert.Equal("", s.sRecordIDSelected);
            }, f => form = f);
            Assert.Equal("", Ui.Do(() => Dialer.Get<TextBox>(form, "txtFRecordID").Text));
        }

        [Fact]
        public void CallListButtonsNeedARowSelected()
        {
            Form1 form = StartWithList();
            try
            {
                // Each of the five buttons must refuse with no selection and leave the list and
                // its records as they were.
                Ui.Do(() => Dialer.Get<DataGridView>(form, "dgvCallLists").ClearSelection());
                lock (Ui.Messages) Ui.Messages.Clear();
                foreach (string handler in new[] { "bUnsetList_Click", "bViewList_Click", "bClear_Click", "bExport_Click", "bResetCallWhenNoAgentIsFound_Click" })
                    Dialer.Click(form, handler);
                lock (Ui.Messages) Assert.Equal(5, Ui.Messages.Count(m => m.StartsWith("Select the gray area on the left of the record, you want to")));
                Assert.Equal("Deactivated|0|0|0", ListState(form));
                Assert.Equal("3", Scalar(form, "SELECT COUNT(*) FROM AISRecords"));
            }
            finally { Dialer.Stop(form); }
        }

        [Fact]
        public void ReprocessByDispositionNeedsADisposition()
        {
            Form1 form = StartWithList();
            try
            {
                Dialer.Execute(form, "UPDATE AISRecords SET RecordProcessed=1, Disposition='Sale'");
                // No disposition is chosen in cbDisposition, so the reset is refused and every
                // record stays processed.
                Dialer.Click(form, "bResetCallBackLaterCalls_Click");
                Assert.True(Ui.MessageSeen("Please select a disposition first."));
                Assert.Equal("1,1,1", Processed(form));
            }
            finally { Dialer.Stop(form); }
        }
    }
}
