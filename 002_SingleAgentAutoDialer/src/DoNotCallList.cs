/*
 * Shows a local do-not-call table in a grid, 23 ids at a time, and lets the user page through it,
 * search by phone number or name, import a file, or delete the whole table. Every read and write
 * goes through DataAccess on the Form1 held in oForm1, so that field has to be set before the form
 * loads. DoNotCallRecords loads the first page and sets two string id markers. Next and Previous
 * move the cursor marker in steps of 23, and a search moves it to its first match. Delete and
 * import both finish by calling DoNotCallRecords again.
 */
namespace SingleAgentAutoDialer
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    public class DoNotCallList : Form
    {
        private IContainer components = null;
        /// <summary>
        /// Supplies DataAccess and the DAL_ selector values. If this is null when the form loads,
        /// the load query throws inside DoNotCallRecords and the error is shown in a message box.
        /// </summary>
        public Form1 oForm1;
        // Both markers stay "0" while the list is empty, so Next finds nothing and Previous stops.
        private string sFirstRecordIDDoNotCall = "0";
        /// <summary>
        /// Holds the lowest id of the page on screen. Next and Previous compute their id ranges
        /// from it.
        /// </summary>
        private string sLastRecordIDDoNotCall = "0";

        public DoNotCallList()
        {
            this.InitializeComponent();
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void bDeleteDNCL_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "Are you sure you want to delete all the Do Not Call Entries from this Predictive Dialer database?", "PrileDor - Dialer", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                // The DELETE has no WHERE clause, so it removes every row. The reload then binds
                // the empty result so the grid clears.
                this.oForm1.DataAccess("DELETE FROM DoNotCallList", this.oForm1.DAL_UPDATEINSERT, this.oForm1.DAL_LOCALDB);
                this.DoNotCallRecords();
            }
        }

        private void bImportDNC_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "Import ";
            dialog.Filter = "Comma Delimited (*.csv;*.txt)|*.csv;*.txt";
            dialog.FilterIndex = 1;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // ImportDNC gets this form and the chosen path and runs modally. The grid is
                // reloaded only after that dialog closes.
                ImportDNC dnc = new ImportDNC();
                dnc.pForm = this;
                dnc.pPath = dialog.FileName;
                dnc.ShowDialog(this);
                dnc.Dispose();
                this.DoNotCallRecords();
            }
            // Reached on both the OK and the cancel path, so the file dialog is always disposed.
            dialog.Dispose();
        }

        private void bNextDoNotCall_Click(object sender, EventArgs e)
        {
            System.Data.DataSet dsDoNotCall = new System.Data.DataSet();
            // Asks for the next window of 23 ids past the current one; with the cursor at 1 this
            // is ids 24 to 46. Pages are id windows, not row counts, so ids missing from the table
            // make a page shorter.
            dsDoNotCall = this.oForm1.DataAccess("Select * FROM DoNotCallList WHERE Id BETWEEN " + Convert.ToString(Convert.ToInt64(this.sLastRecordIDDoNotCall) + 23) + " AND " + Convert.ToString(Convert.ToInt64(this.sLastRecordIDDoNotCall) + 45), this.oForm1.DAL_SELECT, this.oForm1.DAL_LOCALDB);
            if (dsDoNotCall.Tables["dsRecords"].Rows.Count >= 1)
            {
                // The cursor moves only when the window held at least one row, so Next on the last
                // page leaves both the cursor and the grid unchanged.
                this.sLastRecordIDDoNotCall = Convert.ToString(Convert.ToInt64(this.sLastRecordIDDoNotCall) + 23);
                this.dgDoNotCall.DataSource = dsDoNotCall.Tables[0];
            }
        }

        private void bPreviousDoNotCall_Click(object sender, EventArgs e)
        {
            // Previous is refused once the cursor is back at the first id seen by
            // DoNotCallRecords.
            if (Convert.ToInt64(this.sLastRecordIDDoNotCall) > Convert.ToInt64(this.sFirstRecordIDDoNotCall))
            {
                // Steps back one window. From cursor 24 this gives 1, and the query below then
                // shows ids 1 to 23.
                this.sLastRecordIDDoNotCall = Convert.ToString(Convert.ToInt64(this.sLastRecordIDDoNotCall) - 23);
            }
            else
            {
                return;
            }
            System.Data.DataSet dsDoNotCall = new System.Data.DataSet();
            // BETWEEN is inclusive at both ends, so this range covers 23 ids and ends just before
            // the page Next shows from this cursor.
            dsDoNotCall = this.oForm1.DataAccess("Select * FROM DoNotCallList WHERE Id BETWEEN " + Convert.ToString(Convert.ToInt64(this.sLastRecordIDDoNotCall)) + " AND " + Convert.ToString(Convert.ToInt64(this.sLastRecordIDDoNotCall) + 22), this.oForm1.DAL_SELECT, this.oForm1.DAL_LOCALDB);
            if (dsDoNotCall.Tables["dsRecords"].Rows.Count >= 1)
            {
                this.dgDoNotCall.DataSource = dsDoNotCall.Tables[0];
            }
        }

        private void bSearchDialedNumber_Click(object sender, EventArgs e)
        {
            // An empty search box is rejected before any query runs.
            if (string.Compare(this.txtDialedNumber.Text, "") == 0)
            {
                MessageBox.Show(this, "Please enter a valid search criteria.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            else
            {
                // The button stays disabled while the query runs and is re-enabled on every way
                // out, including the case where no criterion is chosen.
                this.bSearchDialedNumber.Enabled = false;
                // The combo text must equal one of its two items exactly. Anything else, including
                // a blank choice, falls to the last branch.
                if (string.Compare(this.cbSearchRecordsBy.Text, "Telephone Number") == 0)
                {
                    this.DNCRecordsWithNumber(this.txtDialedNumber.Text);
                }
                else if (string.Compare(this.cbSearchRecordsBy.Text, "Complete Name") == 0)
                {
                    this.DNCRecordsWithName(this.txtDialedNumber.Text);
                }
                else
                {
                    MessageBox.Show(this, "Please select what you would like to search by.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    this.bSearchDialedNumber.Enabled = true;
                    return;
                }
                // Shown after every search that ran, even when a "No records found" or error box
                // came first.
                MessageBox.Show(this, "Finished searching", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                this.bSearchDialedNumber.Enabled = true;
            }
        }

        private void DNCRecordsWithName(string sDNCName)
        {
            try
            {
                System.Data.DataSet dsDoNotCall = new System.Data.DataSet();
                // LIKE gets the typed text with no wildcards added, so it matches the whole name
                // only, unless the user types % or _. Each single quote is doubled, so O'Brien
                // becomes O''Brien inside the literal.
                dsDoNotCall = this.oForm1.DataAccess("Select * FROM DoNotCallList WHERE CompleteName LIKE '" + ("" + sDNCName).Replace("'", "''") + "'", this.oForm1.DAL_SELECT, this.oForm1.DAL_LOCALDB);
                if (dsDoNotCall.Tables["dsRecords"].Rows.Count >= 1)
                {
                    // Moves the paging cursor to the first match's id, so a later Next continues
                    // 23 ids past that row. Previous still compares against the floor set by
                    // DoNotCallRecords.
                    this.sLastRecordIDDoNotCall = dsDoNotCall.Tables["dsRecords"].Rows[0]["Id"].ToString();
                    this.dgDoNotCall.DataSource = dsDoNotCall.Tables[0];
                }
                else
                {
                    MessageBox.Show(this, "No records found.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, "Error: " + exception.ToString(), "PrileDor - Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        private void DNCRecordsWithNumber(string sPhoneNumber)
        {
            try
            {
                System.Data.DataSet dsDoNotCall = new System.Data.DataSet();
                // Uses the same exact-text LIKE as the name search, applied to PhoneNumber. The
                // text box limits input to 20 characters for either kind of search.
                dsDoNotCall = this.oForm1.DataAccess("Select * FROM DoNotCallList WHERE PhoneNumber LIKE '" + ("" + sPhoneNumber).Replace("'", "''") + "'", this.oForm1.DAL_SELECT, this.oForm1.DAL_LOCALDB);
                if (dsDoNotCall.Tables["dsRecords"].Rows.Count >= 1)
                {
                    this.sLastRecordIDDoNotCall = dsDoNotCall.Tables["dsRecords"].Rows[0]["Id"].ToString();
                    this.dgDoNotCall.DataSource = dsDoNotCall.Tables[0];
                }
                else
                {
                    MessageBox.Show(this, "No records found.", "PrileDor Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, "Error: " + exception.ToString(), "PrileDor - Dashboard", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only on the explicit Dispose path, not when called with
            // disposing false.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void DoNotCallList_Load(object sender, EventArgs e)
        {
            this.DoNotCallRecords();
        }

        /// <summary>
        /// Loads up to 23 rows and makes the Id of the first returned row both the cursor and the
        /// floor that Previous stops at. With no rows, the empty table is still bound so the grid
        /// clears.
        /// </summary>
        private void DoNotCallRecords()
        {
            try
            {
                System.Data.DataSet dsDoNotCall = new System.Data.DataSet();
                // The 23-row limit matches the 23-id step that Next and Previous use.
                dsDoNotCall = this.oForm1.DataAccess("SELECT * FROM DoNotCallList LIMIT 23", this.oForm1.DAL_SELECT, this.oForm1.DAL_LOCALDB);
                if (dsDoNotCall.Tables["dsRecords"].Rows.Count >= 1)
                {
                    this.sLastRecordIDDoNotCall = dsDoNotCall.Tables["dsRecords"].Rows[0]["Id"].ToString();
                    this.sFirstRecordIDDoNotCall = this.sLastRecordIDDoNotCall;
                    this.dgDoNotCall.DataSource = dsDoNotCall.Tables[0];
                }
                else
                {
                    this.dgDoNotCall.DataSource = dsDoNotCall.Tables[0];
                }
            }
            catch (Exception exception)
            {
                // Any failure here, including a null oForm1 on load, shows the full exception
                // text.
                MessageBox.Show(this, "Error: " + exception.ToString(), "PrileDor - Dialer", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Binds the four grid columns to Id, PhoneNumber, CompleteName and CompleteAddress by
        /// DataPropertyName. It hooks up each button's Click handler and the form's Load handler,
        /// and fills the search combo with the two strings the search handler compares against.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DoNotCallList));
            this.cbSearchRecordsBy = new System.Windows.Forms.ComboBox();
            this.bSearchDialedNumber = new System.Windows.Forms.Button();
            this.txtDialedNumber = new System.Windows.Forms.TextBox();
            this.label81 = new System.Windows.Forms.Label();
            this.bDeleteDNCL = new System.Windows.Forms.Button();
            this.bImportDNC = new System.Windows.Forms.Button();
            this.bPreviousDoNotCall = new System.Windows.Forms.Button();
            this.bNextDoNotCall = new System.Windows.Forms.Button();
            this.dgDoNotCall = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn38 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn39 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn40 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn41 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.textBox8 = new System.Windows.Forms.TextBox();
            this.bClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgDoNotCall)).BeginInit();
            base.SuspendLayout();
            this.cbSearchRecordsBy.BackColor = Color.White;
            this.cbSearchRecordsBy.FormattingEnabled = true;
            this.cbSearchRecordsBy.Items.AddRange(new object[] { "Telephone Number", "Complete Name" });
            this.cbSearchRecordsBy.Location = new Point(100, 476);
            this.cbSearchRecordsBy.Name = "cbSearchRecordsBy";
            this.cbSearchRecordsBy.Size = new Size(160, 21);
            this.cbSearchRecordsBy.TabIndex = 90;
            this.bSearchDialedNumber.BackgroundImage = (Image)resources.GetObject("bSearchDialedNumber.BackgroundImage");
            this.bSearchDialedNumber.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.bSearchDialedNumber.ForeColor = Color.White;
            this.bSearchDialedNumber.Location = new Point(414, 475);
            this.bSearchDialedNumber.Name = "bSearchDialedNumber";
            this.bSearchDialedNumber.Size = new Size(71, 23);
            this.bSearchDialedNumber.TabIndex = 92;
            this.bSearchDialedNumber.Text = "&Search";
            this.bSearchDialedNumber.UseVisualStyleBackColor = true;
            this.bSearchDialedNumber.Click += new EventHandler(this.bSearchDialedNumber_Click);
            this.txtDialedNumber.BackColor = Color.White;
            this.txtDialedNumber.Location = new Point(263, 476);
            this.txtDialedNumber.MaxLength = 20;
            this.txtDialedNumber.Name = "txtDialedNumber";
            this.txtDialedNumber.Size = new Size(145, 20);
            this.txtDialedNumber.TabIndex = 93;
            this.label81.AutoSize = true;
            this.label81.Location = new Point(18, 480);
            this.label81.Name = "label81";
            this.label81.Size = new Size(78, 13);
            this.label81.TabIndex = 96;
            this.label81.Text = "Search List By:";
            this.bDeleteDNCL.BackgroundImage = (Image)resources.GetObject("bDeleteDNCL.BackgroundImage");
            this.bDeleteDNCL.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.bDeleteDNCL.ForeColor = Color.White;
            this.bDeleteDNCL.Location = new Point(560, 475);
            this.bDeleteDNCL.Name = "bDeleteDNCL";
            this.bDeleteDNCL.Size = new Size(208, 23);
            this.bDeleteDNCL.TabIndex = 94;
            this.bDeleteDNCL.Text = "&Delete All Do Not Call Entries";
            this.bDeleteDNCL.UseVisualStyleBackColor = true;
            this.bDeleteDNCL.Click += new EventHandler(this.bDeleteDNCL_Click);
            this.bImportDNC.BackgroundImage = (Image)resources.GetObject("bImportDNC.BackgroundImage");
            this.bImportDNC.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.bImportDNC.ForeColor = Color.White;
            this.bImportDNC.Location = new Point(489, 475);
            this.bImportDNC.Name = "bImportDNC";
            this.bImportDNC.Size = new Size(68, 23);
            this.bImportDNC.TabIndex = 95;
            this.bImportDNC.Text = "&Import";
            this.bImportDNC.UseVisualStyleBackColor = true;
            this.bImportDNC.Click += new EventHandler(this.bImportDNC_Click);
            this.bPreviousDoNotCall.BackgroundImage = (Image)resources.GetObject("bPreviousDoNotCall.BackgroundImage");
            this.bPreviousDoNotCall.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.bPreviousDoNotCall.ForeColor = Color.White;
            this.bPreviousDoNotCall.Location = new Point(6, 415);
            this.bPreviousDoNotCall.Name = "bPreviousDoNotCall";
            this.bPreviousDoNotCall.Size = new Size(68, 44);
            this.bPreviousDoNotCall.TabIndex = 89;
            this.bPreviousDoNotCall.Text = "&Previous";
            this.bPreviousDoNotCall.UseVisualStyleBackColor = true;
            this.bPreviousDoNotCall.Click += new EventHandler(this.bPreviousDoNotCall_Click);
            this.bNextDoNotCall.BackgroundImage = (Image)resources.GetObject("bNextDoNotCall.BackgroundImage");
            this.bNextDoNotCall.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.bNextDoNotCall.ForeColor = Color.White;
            this.bNextDoNotCall.Location = new Point(774, 415);
            this.bNextDoNotCall.Name = "bNextDoNotCall";
            this.bNextDoNotCall.Size = new Size(68, 44);
            this.bNextDoNotCall.TabIndex = 91;
            this.bNextDoNotCall.Text = "&Next";
            this.bNextDoNotCall.UseVisualStyleBackColor = true;
            this.bNextDoNotCall.Click += new EventHandler(this.bNextDoNotCall_Click);
            this.dgDoNotCall.AllowUserToAddRows = false;
            this.dgDoNotCall.AllowUserToDeleteRows = false;
            this.dgDoNotCall.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgDoNotCall.Columns.AddRange(new DataGridViewColumn[] { this.dataGridViewTextBoxColumn38, this.dataGridViewTextBoxColumn39, this.dataGridViewTextBoxColumn40, this.dataGridViewTextBoxColumn41 });
            this.dgDoNotCall.Location = new Point(8, 7);
            this.dgDoNotCall.Name = "dgDoNotCall";
            this.dgDoNotCall.ScrollBars = ScrollBars.Vertical;
            this.dgDoNotCall.Size = new Size(834, 402);
            this.dgDoNotCall.TabIndex = 88;
            this.dataGridViewTextBoxColumn38.DataPropertyName = "Id";
            this.dataGridViewTextBoxColumn38.HeaderText = "ID";
            this.dataGridViewTextBoxColumn38.Name = "dataGridViewTextBoxColumn38";
            this.dataGridViewTextBoxColumn38.Resizable = DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn39.DataPropertyName = "PhoneNumber";
            this.dataGridViewTextBoxColumn39.HeaderText = "Phone Number";
            this.dataGridViewTextBoxColumn39.Name = "dataGridViewTextBoxColumn39";
            this.dataGridViewTextBoxColumn39.Width = 150;
            this.dataGridViewTextBoxColumn40.DataPropertyName = "CompleteName";
            this.dataGridViewTextBoxColumn40.HeaderText = "Complete Name";
            this.dataGridViewTextBoxColumn40.Name = "dataGridViewTextBoxColumn40";
            this.dataGridViewTextBoxColumn40.Width = 200;
            this.dataGridViewTextBoxColumn41.DataPropertyName = "CompleteAddress";
            this.dataGridViewTextBoxColumn41.HeaderText = "Complete Address";
            this.dataGridViewTextBoxColumn41.Name = "dataGridViewTextBoxColumn41";
            this.dataGridViewTextBoxColumn41.Width = 500;
            this.textBox8.BackColor = Color.White;
            this.textBox8.BorderStyle = BorderStyle.None;
            this.textBox8.Font = new Font("Arial", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textBox8.ForeColor = Color.Blue;
            this.textBox8.Location = new Point(85, 416);
            this.textBox8.Multiline = true;
            this.textBox8.Name = "textBox8";
            this.textBox8.Size = new Size(692, 45);
            this.textBox8.TabIndex = 97;
            this.textBox8.Text = resources.GetString("textBox8.Text");
            this.bClose.BackgroundImage = (Image)resources.GetObject("bClose.BackgroundImage");
            this.bClose.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.bClose.ForeColor = Color.White;
            this.bClose.Location = new Point(776, 475);
            this.bClose.Name = "bClose";
            this.bClose.Size = new Size(67, 23);
            this.bClose.TabIndex = 98;
            this.bClose.Text = "&Close";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new EventHandler(this.bClose_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.ClientSize = new Size(851, 507);
            base.Controls.Add(this.bClose);
            base.Controls.Add(this.textBox8);
            base.Controls.Add(this.cbSearchRecordsBy);
            base.Controls.Add(this.bSearchDialedNumber);
            base.Controls.Add(this.txtDialedNumber);
            base.Controls.Add(this.label81);
            base.Controls.Add(this.bDeleteDNCL);
            base.Controls.Add(this.bImportDNC);
            base.Controls.Add(this.bPreviousDoNotCall);
            base.Controls.Add(this.bNextDoNotCall);
            base.Controls.Add(this.dgDoNotCall);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DoNotCallList";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Do Not Call List";
            base.Load += new EventHandler(this.DoNotCallList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgDoNotCall)).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// txtDialedNumber holds the search text for either criterion, and cbSearchRecordsBy
        /// chooses which column that text is matched against.
        /// </summary>
        private ComboBox cbSearchRecordsBy;
        private Button bSearchDialedNumber;
        private TextBox txtDialedNumber;
        private Label label81;
        private Button bDeleteDNCL;
        private Button bImportDNC;
        private Button bPreviousDoNotCall;
        private Button bNextDoNotCall;
        private DataGridView dgDoNotCall;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn38;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn39;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn40;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn41;
        private TextBox textBox8;
        private Button bClose;
    }
}
