namespace SingleAgentAutoDialer
{
    partial class CallListRecordView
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
            this.colCampaign = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCallStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDisposition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAppointment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bChangeAppointment = new System.Windows.Forms.Button();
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
            this.colCampaign,
            this.colCallStatus,
            this.colDisposition,
            this.colAppointment});
            this.dgRecords.Location = new System.Drawing.Point(9, 10);
            this.dgRecords.MultiSelect = false;
            this.dgRecords.Name = "dgRecords";
            this.dgRecords.ReadOnly = true;
            this.dgRecords.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgRecords.Size = new System.Drawing.Size(845, 434);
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
            // colCampaign
            // 
            this.colCampaign.DataPropertyName = "Campaign";
            this.colCampaign.HeaderText = "Campaign";
            this.colCampaign.Name = "colCampaign";
            this.colCampaign.Width = 100;
            // 
            // colCallStatus
            // 
            this.colCallStatus.DataPropertyName = "CallSystemStatus";
            this.colCallStatus.HeaderText = "Call Status";
            this.colCallStatus.Name = "colCallStatus";
            this.colCallStatus.Width = 120;
            // 
            // colDisposition
            // 
            this.colDisposition.DataPropertyName = "Disposition";
            this.colDisposition.HeaderText = "Disposition";
            this.colDisposition.Name = "colDisposition";
            this.colDisposition.Width = 110;
            // 
            // colAppointment
            // 
            this.colAppointment.DataPropertyName = "AppointmentDateTime";
            this.colAppointment.HeaderText = "Appointment";
            this.colAppointment.Name = "colAppointment";
            this.colAppointment.Width = 140;
            // 
            // bChangeAppointment
            // 
            this.bChangeAppointment.Location = new System.Drawing.Point(9, 455);
            this.bChangeAppointment.Name = "bChangeAppointment";
            this.bChangeAppointment.Size = new System.Drawing.Size(130, 23);
            this.bChangeAppointment.TabIndex = 1;
            this.bChangeAppointment.Text = "Change &Appointment";
            this.bChangeAppointment.UseVisualStyleBackColor = true;
            this.bChangeAppointment.Click += new System.EventHandler(this.bChangeAppointment_Click);
            // 
            // bClose
            // 
            this.bClose.Location = new System.Drawing.Point(784, 455);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(70, 23);
            this.bClose.TabIndex = 2;
            this.bClose.Text = "&Close";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // CallListRecordView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(862, 488);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.bChangeAppointment);
            this.Controls.Add(this.dgRecords);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CallListRecordView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Call List";
            this.Load += new System.EventHandler(this.CallListRecordView_Load);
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
        private System.Windows.Forms.DataGridViewTextBoxColumn colCampaign;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCallStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDisposition;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAppointment;
        private System.Windows.Forms.Button bChangeAppointment;
        private System.Windows.Forms.Button bClose;
    }
}
