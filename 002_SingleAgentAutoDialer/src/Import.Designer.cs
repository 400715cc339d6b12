namespace SingleAgentAutoDialer
{
    partial class Import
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
            this.label1 = new System.Windows.Forms.Label();
            this.txtFile = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtCallListName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbCampaign = new System.Windows.Forms.ComboBox();
            this.lblColumns = new System.Windows.Forms.Label();
            this.bImport = new System.Windows.Forms.Button();
            this.bClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(26, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "File:";
            // 
            // txtFile
            // 
            this.txtFile.BackColor = System.Drawing.Color.White;
            this.txtFile.Location = new System.Drawing.Point(105, 12);
            this.txtFile.Name = "txtFile";
            this.txtFile.ReadOnly = true;
            this.txtFile.Size = new System.Drawing.Size(330, 20);
            this.txtFile.TabIndex = 1;
            this.txtFile.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Call List Name:";
            // 
            // txtCallListName
            // 
            this.txtCallListName.Location = new System.Drawing.Point(105, 41);
            this.txtCallListName.MaxLength = 100;
            this.txtCallListName.Name = "txtCallListName";
            this.txtCallListName.Size = new System.Drawing.Size(330, 20);
            this.txtCallListName.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 73);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Campaign:";
            // 
            // cbCampaign
            // 
            this.cbCampaign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCampaign.FormattingEnabled = true;
            this.cbCampaign.Location = new System.Drawing.Point(105, 70);
            this.cbCampaign.Name = "cbCampaign";
            this.cbCampaign.Size = new System.Drawing.Size(200, 21);
            this.cbCampaign.TabIndex = 5;
            // 
            // lblColumns
            // 
            this.lblColumns.ForeColor = System.Drawing.Color.Blue;
            this.lblColumns.Location = new System.Drawing.Point(12, 100);
            this.lblColumns.Name = "lblColumns";
            this.lblColumns.Size = new System.Drawing.Size(423, 55);
            this.lblColumns.TabIndex = 6;
            this.lblColumns.Text = "Comma delimited, the first line holds the column headings. Columns: Phone Number, First Name, Last Name, Email, Address 1, Address 2, City, State, Zip, Company, Tracking ID, Custom 1, Custom 2, Custom 3, Custom 4, Custom 5, Custom 6, Comments, Appointment Date/Time.";
            // 
            // bImport
            // 
            this.bImport.Location = new System.Drawing.Point(279, 163);
            this.bImport.Name = "bImport";
            this.bImport.Size = new System.Drawing.Size(75, 23);
            this.bImport.TabIndex = 7;
            this.bImport.Text = "&Import";
            this.bImport.UseVisualStyleBackColor = true;
            this.bImport.Click += new System.EventHandler(this.bImport_Click);
            // 
            // bClose
            // 
            this.bClose.Location = new System.Drawing.Point(360, 163);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(75, 23);
            this.bClose.TabIndex = 8;
            this.bClose.Text = "&Close";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // Import
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(447, 196);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.bImport);
            this.Controls.Add(this.lblColumns);
            this.Controls.Add(this.cbCampaign);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtCallListName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtFile);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Import";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Import Call List";
            this.Load += new System.EventHandler(this.Import_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtFile;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtCallListName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbCampaign;
        private System.Windows.Forms.Label lblColumns;
        private System.Windows.Forms.Button bImport;
        private System.Windows.Forms.Button bClose;
    }
}
