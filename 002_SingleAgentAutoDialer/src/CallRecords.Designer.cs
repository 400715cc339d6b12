namespace SingleAgentAutoDialer
{
    partial class CallRecords
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallRecords));
            this.dgCallRecords = new System.Windows.Forms.DataGridView();
            this.cbSearchRecordsBy = new System.Windows.Forms.ComboBox();
            this.bSearchDialedNumber = new System.Windows.Forms.Button();
            this.txtDialedNumber = new System.Windows.Forms.TextBox();
            this.txtNumberOfRecords = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.bLoadCallRecords = new System.Windows.Forms.Button();
            this.bClose = new System.Windows.Forms.Button();
            this.dataGridViewTextBoxColumn18 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn19 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn20 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn21 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn22 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn23 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn24 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WringTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NumberOfEnquiries = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Disposition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgCallRecords)).BeginInit();
            this.SuspendLayout();
            // 
            // dgCallRecords
            // 
            this.dgCallRecords.AllowUserToAddRows = false;
            this.dgCallRecords.AllowUserToDeleteRows = false;
            this.dgCallRecords.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgCallRecords.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn18,
            this.dataGridViewTextBoxColumn19,
            this.dataGridViewTextBoxColumn20,
            this.dataGridViewTextBoxColumn21,
            this.dataGridViewTextBoxColumn22,
            this.dataGridViewTextBoxColumn23,
            this.dataGridViewTextBoxColumn24,
            this.WringTime,
            this.NumberOfEnquiries,
            this.Disposition});
            this.dgCallRecords.Location = new System.Drawing.Point(9, 10);
            this.dgCallRecords.Name = "dgCallRecords";
            this.dgCallRecords.Size = new System.Drawing.Size(845, 434);
            this.dgCallRecords.TabIndex = 29;
            this.dgCallRecords.TabStop = false;
            // 
            // cbSearchRecordsBy
            // 
            this.cbSearchRecordsBy.BackColor = System.Drawing.Color.Gainsboro;
            this.cbSearchRecordsBy.FormattingEnabled = true;
            this.cbSearchRecordsBy.Items.AddRange(new object[] {
            "Dialed Number",
            "Call Term Status",
            "Custom Field 1"});
            this.cbSearchRecordsBy.Location = new System.Drawing.Point(186, 461);
            this.cbSearchRecordsBy.Name = "cbSearchRecordsBy";
            this.cbSearchRecordsBy.Size = new System.Drawing.Size(121, 21);
            this.cbSearchRecordsBy.TabIndex = 34;
            // 
            // bSearchDialedNumber
            // 
            this.bSearchDialedNumber.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bSearchDialedNumber.BackgroundImage")));
            this.bSearchDialedNumber.ForeColor = System.Drawing.Color.White;
            this.bSearchDialedNumber.Location = new System.Drawing.Point(445, 459);
            this.bSearchDialedNumber.Name = "bSearchDialedNumber";
            this.bSearchDialedNumber.Size = new System.Drawing.Size(86, 23);
            this.bSearchDialedNumber.TabIndex = 36;
            this.bSearchDialedNumber.Text = "&Search";
            this.bSearchDialedNumber.UseVisualStyleBackColor = true;
            this.bSearchDialedNumber.Click += new System.EventHandler(this.bSearchDialedNumber_Click);
            // 
            // txtDialedNumber
            // 
            this.txtDialedNumber.BackColor = System.Drawing.Color.Gainsboro;
            this.txtDialedNumber.Location = new System.Drawing.Point(310, 461);
            this.txtDialedNumber.MaxLength = 50;
            this.txtDialedNumber.Name = "txtDialedNumber";
            this.txtDialedNumber.Size = new System.Drawing.Size(133, 20);
            this.txtDialedNumber.TabIndex = 35;
            // 
            // txtNumberOfRecords
            // 
            this.txtNumberOfRecords.BackColor = System.Drawing.Color.Gainsboro;
            this.txtNumberOfRecords.Location = new System.Drawing.Point(710, 461);
            this.txtNumberOfRecords.MaxLength = 5;
            this.txtNumberOfRecords.Name = "txtNumberOfRecords";
            this.txtNumberOfRecords.Size = new System.Drawing.Size(51, 20);
            this.txtNumberOfRecords.TabIndex = 38;
            this.txtNumberOfRecords.Text = "100";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(60, 464);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(122, 13);
            this.label5.TabIndex = 39;
            this.label5.Text = "Search Call Records By:";
            // 
            // bLoadCallRecords
            // 
            this.bLoadCallRecords.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bLoadCallRecords.BackgroundImage")));
            this.bLoadCallRecords.ForeColor = System.Drawing.Color.White;
            this.bLoadCallRecords.Location = new System.Drawing.Point(579, 459);
            this.bLoadCallRecords.Name = "bLoadCallRecords";
            this.bLoadCallRecords.Size = new System.Drawing.Size(129, 23);
            this.bLoadCallRecords.TabIndex = 37;
            this.bLoadCallRecords.Text = "&Load Call Records";
            this.bLoadCallRecords.UseVisualStyleBackColor = true;
            this.bLoadCallRecords.Click += new System.EventHandler(this.bLoadCallRecords_Click);
            // 
            // bClose
            // 
            this.bClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bClose.BackgroundImage")));
            this.bClose.ForeColor = System.Drawing.Color.White;
            this.bClose.Location = new System.Drawing.Point(784, 459);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(70, 23);
            this.bClose.TabIndex = 40;
            this.bClose.Text = "&Close";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // dataGridViewTextBoxColumn18
            // 
            this.dataGridViewTextBoxColumn18.DataPropertyName = "Id";
            this.dataGridViewTextBoxColumn18.HeaderText = "ID";
            this.dataGridViewTextBoxColumn18.Name = "dataGridViewTextBoxColumn18";
            this.dataGridViewTextBoxColumn18.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewTextBoxColumn19
            // 
            this.dataGridViewTextBoxColumn19.DataPropertyName = "TelNumberDialed";
            this.dataGridViewTextBoxColumn19.HeaderText = "Dialed #";
            this.dataGridViewTextBoxColumn19.Name = "dataGridViewTextBoxColumn19";
            this.dataGridViewTextBoxColumn19.Width = 130;
            // 
            // dataGridViewTextBoxColumn20
            // 
            this.dataGridViewTextBoxColumn20.DataPropertyName = "CallStartTime";
            this.dataGridViewTextBoxColumn20.HeaderText = "Call Start Time";
            this.dataGridViewTextBoxColumn20.Name = "dataGridViewTextBoxColumn20";
            this.dataGridViewTextBoxColumn20.Width = 150;
            // 
            // dataGridViewTextBoxColumn21
            // 
            this.dataGridViewTextBoxColumn21.DataPropertyName = "CallEndTime";
            this.dataGridViewTextBoxColumn21.HeaderText = "Call End Time";
            this.dataGridViewTextBoxColumn21.Name = "dataGridViewTextBoxColumn21";
            this.dataGridViewTextBoxColumn21.Visible = false;
            this.dataGridViewTextBoxColumn21.Width = 150;
            // 
            // dataGridViewTextBoxColumn22
            // 
            this.dataGridViewTextBoxColumn22.DataPropertyName = "CallLength";
            this.dataGridViewTextBoxColumn22.HeaderText = "Call Length";
            this.dataGridViewTextBoxColumn22.Name = "dataGridViewTextBoxColumn22";
            this.dataGridViewTextBoxColumn22.Visible = false;
            this.dataGridViewTextBoxColumn22.Width = 120;
            // 
            // dataGridViewTextBoxColumn23
            // 
            this.dataGridViewTextBoxColumn23.DataPropertyName = "CallTermStatus";
            this.dataGridViewTextBoxColumn23.HeaderText = "Call Term Status";
            this.dataGridViewTextBoxColumn23.Name = "dataGridViewTextBoxColumn23";
            this.dataGridViewTextBoxColumn23.Width = 200;
            // 
            // dataGridViewTextBoxColumn24
            // 
            this.dataGridViewTextBoxColumn24.DataPropertyName = "CallChannel";
            this.dataGridViewTextBoxColumn24.HeaderText = "Chan #";
            this.dataGridViewTextBoxColumn24.Name = "dataGridViewTextBoxColumn24";
            this.dataGridViewTextBoxColumn24.Width = 80;
            // 
            // WringTime
            // 
            this.WringTime.DataPropertyName = "WringTime";
            this.WringTime.HeaderText = "WringTime";
            this.WringTime.Name = "WringTime";
            this.WringTime.Visible = false;
            // 
            // NumberOfEnquiries
            // 
            this.NumberOfEnquiries.DataPropertyName = "NumberOfEnquiries";
            this.NumberOfEnquiries.HeaderText = "NumberOfEnquiries";
            this.NumberOfEnquiries.Name = "NumberOfEnquiries";
            this.NumberOfEnquiries.Visible = false;
            // 
            // Disposition
            // 
            this.Disposition.DataPropertyName = "Disposition";
            this.Disposition.HeaderText = "Disposition";
            this.Disposition.Name = "Disposition";
            this.Disposition.Visible = false;
            // 
            // CallRecords
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(862, 493);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.cbSearchRecordsBy);
            this.Controls.Add(this.bSearchDialedNumber);
            this.Controls.Add(this.txtDialedNumber);
            this.Controls.Add(this.txtNumberOfRecords);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.bLoadCallRecords);
            this.Controls.Add(this.dgCallRecords);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CallRecords";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CallRecords";
            this.Shown += new System.EventHandler(this.CallRecords_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dgCallRecords)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dgCallRecords;
        private System.Windows.Forms.ComboBox cbSearchRecordsBy;
        private System.Windows.Forms.Button bSearchDialedNumber;
        private System.Windows.Forms.TextBox txtDialedNumber;
        private System.Windows.Forms.TextBox txtNumberOfRecords;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button bLoadCallRecords;
        private System.Windows.Forms.Button bClose;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn18;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn19;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn20;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn21;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn22;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn23;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn24;
        private System.Windows.Forms.DataGridViewTextBoxColumn WringTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn NumberOfEnquiries;
        private System.Windows.Forms.DataGridViewTextBoxColumn Disposition;
    }
}
