namespace SingleAgentAutoDialer
{
    partial class Help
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
            this.txtGettingStarted = new System.Windows.Forms.TextBox();
            this.bClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtGettingStarted
            // 
            this.txtGettingStarted.BackColor = System.Drawing.Color.White;
            this.txtGettingStarted.Location = new System.Drawing.Point(12, 12);
            this.txtGettingStarted.Multiline = true;
            this.txtGettingStarted.Name = "txtGettingStarted";
            this.txtGettingStarted.ReadOnly = true;
            this.txtGettingStarted.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtGettingStarted.Size = new System.Drawing.Size(560, 300);
            this.txtGettingStarted.TabIndex = 0;
            this.txtGettingStarted.Text = "Getting Started\r\n\r\n" +
    "1. Configure: File > Quick Configure holds the phone system address, the agent's extension, the dialer's extension, " +
    "user name and password, the caller ID, the message the dialer speaks and the number of channels.\r\n\r\n" +
    "2. Import a call list: Import Call List reads a comma-separated file (one record a line, the first line is the header), " +
    "names the list and gives it a campaign (File > Campaigns).\r\n\r\n" +
    "3. Activate it: select the list and press Activate Call List For Dialing.\r\n\r\n" +
    "4. Start dialing: Start Dialing calls the activated lists, plays the message and hands answered calls to your extension; " +
    "the record of the call shows on screen.\r\n\r\n" +
    "5. Pick a disposition: when the call is done, pick its disposition; the record is saved and the dialer dials on.";
            // 
            // bClose
            // 
            this.bClose.Location = new System.Drawing.Point(497, 322);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(75, 23);
            this.bClose.TabIndex = 1;
            this.bClose.Text = "&Close";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // Help
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(584, 357);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.txtGettingStarted);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Help";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Help - Getting Started";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtGettingStarted;
        private System.Windows.Forms.Button bClose;
    }
}
