namespace SingleAgentAutoDialer
{
    partial class SearchCallList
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
            this.dgRecords = new System.Windows.Forms.DataGridView();
            this.colId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPhoneNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFirstName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLastName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCallList = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCampaign = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDisposition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.cbSearchRecordsBy = new System.Windows.Forms.ComboBox();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.bSearch = new System.Windows.Forms.Button();
            this.bSelect = new System.Windows.Forms.Button();
            this.bClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgRecords)).BeginInit();
            this.SuspendLayout();
            // 
            // dgRecords
            // 
            this.dgRecords.AllowUserToAddRows = false;
            this.dgRecords.AllowUserToDeleteRows = false;
            this.dgRecords.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgRecords.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colId,
            this.colPhoneNumber,
            this.colFirstName,
            this.colLastName,
            this.colCallList,
            this.colCampaign,
            this.colDisposition});
            this.dgRecords.Location = new System.Drawing.Point(9, 10);
            this.dgRecords.MultiSelect = false;
            this.dgRecords.Name = "dgRecords";
            this.dgRecords.ReadOnly = true;
            this.dgRecords.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgRecords.Size = new System.Drawing.Size(800, 350);
            this.dgRecords.TabIndex = 0;
            // 
            // colId
            // 
            this.colId.DataPropertyName = "Id";
            this.colId.HeaderText = "ID";
            this.colId.Name = "colId";
            this.colId.Width = 60;
            // 
            // colPhoneNumber
            // 
            this.colPhoneNumber.DataPropertyName = "AISPhoneNumber";
            this.colPhoneNumber.HeaderText = "Phone Number";
            this.colPhoneNumber.Name = "colPhoneNumber";
            this.colPhoneNumber.Width = 110;
            // 
            // colFirstName
            // 
            this.colFirstName.DataPropertyName = "FirstName";
            this.colFirstName.HeaderText = "First Name";
            this.colFirstName.Name = "colFirstName";
            this.colFirstName.Width = 110;
            // 
            // colLastName
            // 
            this.colLastName.DataPropertyName = "LastName";
            this.colLastName.HeaderText = "Last Name";
            this.colLastName.Name = "colLastName";
            this.colLastName.Width = 110;
            // 
            // colCallList
            // 
            this.colCallList.DataPropertyName = "CallList";
            this.colCallList.HeaderText = "Call List";
            this.colCallList.Name = "colCallList";
            this.colCallList.Width = 130;
            // 
            // colCampaign
            // 
            this.colCampaign.DataPropertyName = "Campaign";
            this.colCampaign.HeaderText = "Campaign";
            this.colCampaign.Name = "colCampaign";
            this.colCampaign.Width = 110;
            // 
            // colDisposition
            // 
            this.colDisposition.DataPropertyName = "Disposition";
            this.colDisposition.HeaderText = "Disposition";
            this.colDisposition.Name = "colDisposition";
            this.colDisposition.Width = 110;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 375);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(103, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Search Call List By:";
            // 
            // cbSearchRecordsBy
            // 
            this.cbSearchRecordsBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSearchRecordsBy.FormattingEnabled = true;
            this.cbSearchRecordsBy.Items.AddRange(new object[] {
            "Phone Number",
            "Last Name"});
            this.cbSearchRecordsBy.Location = new System.Drawing.Point(118, 372);
            this.cbSearchRecordsBy.Name = "cbSearchRecordsBy";
            this.cbSearchRecordsBy.Size = new System.Drawing.Size(121, 21);
            this.cbSearchRecordsBy.TabIndex = 2;
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new System.Drawing.Point(245, 372);
            this.txtSearch.MaxLength = 50;
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(150, 20);
            this.txtSearch.TabIndex = 3;
            // 
            // bSearch
            // 
            this.bSearch.Location = new System.Drawing.Point(401, 370);
            this.bSearch.Name = "bSearch";
            this.bSearch.Size = new System.Drawing.Size(75, 23);
            this.bSearch.TabIndex = 4;
            this.bSearch.Text = "&Search";
            this.bSearch.UseVisualStyleBackColor = true;
            this.bSearch.Click += new System.EventHandler(this.bSearch_Click);
            // 
            // bSelect
            // 
            this.bSelect.Location = new System.Drawing.Point(610, 370);
            this.bSelect.Name = "bSelect";
            this.bSelect.Size = new System.Drawing.Size(100, 23);
            this.bSelect.TabIndex = 5;
            this.bSelect.Text = "&Load Record";
            this.bSelect.UseVisualStyleBackColor = true;
            this.bSelect.Click += new System.EventHandler(this.bSelect_Click);
            // 
            // bClose
            // 
            this.bClose.Location = new System.Drawing.Point(739, 370);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(70, 23);
            this.bClose.TabIndex = 6;
            this.bClose.Text = "&Close";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // SearchCallList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(818, 403);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.bSelect);
            this.Controls.Add(this.bSearch);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.cbSearchRecordsBy);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dgRecords);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchCallList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Search Call List";
            this.AcceptButton = this.bSearch;
            this.Load += new System.EventHandler(this.SearchCallList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgRecords)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dgRecords;
        private System.Windows.Forms.DataGridViewTextBoxColumn colId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPhoneNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFirstName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLastName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCallList;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCampaign;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDisposition;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbSearchRecordsBy;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.Button bSearch;
        private System.Windows.Forms.Button bSelect;
        private System.Windows.Forms.Button bClose;
    }
}
