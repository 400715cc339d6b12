namespace SingleAgentAutoDialer
{
    partial class CallListPerformance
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
            this.dgCallStatus = new System.Windows.Forms.DataGridView();
            this.dgDispositions = new System.Windows.Forms.DataGridView();
            this.colCallStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCallStatusRecords = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDisposition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDispositionRecords = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.bClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgCallStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgDispositions)).BeginInit();
            this.SuspendLayout();
            // 
            // dgCallStatus
            // 
            this.dgCallStatus.AllowUserToAddRows = false;
            this.dgCallStatus.AllowUserToDeleteRows = false;
            this.dgCallStatus.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgCallStatus.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCallStatus,
            this.colCallStatusRecords});
            this.dgCallStatus.Location = new System.Drawing.Point(9, 28);
            this.dgCallStatus.MultiSelect = false;
            this.dgCallStatus.Name = "dgCallStatus";
            this.dgCallStatus.ReadOnly = true;
            this.dgCallStatus.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgCallStatus.Size = new System.Drawing.Size(330, 250);
            this.dgCallStatus.TabIndex = 1;
            // 
            // colCallStatus
            // 
            this.colCallStatus.DataPropertyName = "CallStatus";
            this.colCallStatus.HeaderText = "Call Status";
            this.colCallStatus.Name = "colCallStatus";
            this.colCallStatus.Width = 200;
            // 
            // colCallStatusRecords
            // 
            this.colCallStatusRecords.DataPropertyName = "Records";
            this.colCallStatusRecords.HeaderText = "Records";
            this.colCallStatusRecords.Name = "colCallStatusRecords";
            this.colCallStatusRecords.Width = 80;
            // 
            // dgDispositions
            // 
            this.dgDispositions.AllowUserToAddRows = false;
            this.dgDispositions.AllowUserToDeleteRows = false;
            this.dgDispositions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgDispositions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colDisposition,
            this.colDispositionRecords});
            this.dgDispositions.Location = new System.Drawing.Point(348, 28);
            this.dgDispositions.MultiSelect = false;
            this.dgDispositions.Name = "dgDispositions";
            this.dgDispositions.ReadOnly = true;
            this.dgDispositions.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgDispositions.Size = new System.Drawing.Size(330, 250);
            this.dgDispositions.TabIndex = 3;
            // 
            // colDisposition
            // 
            this.colDisposition.DataPropertyName = "Disposition";
            this.colDisposition.HeaderText = "Disposition";
            this.colDisposition.Name = "colDisposition";
            this.colDisposition.Width = 200;
            // 
            // colDispositionRecords
            // 
            this.colDispositionRecords.DataPropertyName = "Records";
            this.colDispositionRecords.HeaderText = "Records";
            this.colDispositionRecords.Name = "colDispositionRecords";
            this.colDispositionRecords.Width = 80;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(106, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "How the calls ended:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(348, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(66, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Dispositions:";
            // 
            // bClose
            // 
            this.bClose.Location = new System.Drawing.Point(608, 290);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(70, 23);
            this.bClose.TabIndex = 4;
            this.bClose.Text = "&Close";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // CallListPerformance
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(687, 323);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dgCallStatus);
            this.Controls.Add(this.dgDispositions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CallListPerformance";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Call List Performance";
            this.Load += new System.EventHandler(this.CallListPerformance_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgCallStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgDispositions)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dgCallStatus;
        private System.Windows.Forms.DataGridView dgDispositions;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCallStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCallStatusRecords;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDisposition;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDispositionRecords;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button bClose;
    }
}
