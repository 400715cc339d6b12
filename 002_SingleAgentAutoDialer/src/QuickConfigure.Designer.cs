namespace SingleAgentAutoDialer
{
    partial class QuickConfigure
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
            this.lblPhoneSystemIPDomain = new System.Windows.Forms.Label();
            this.txtPhoneSystemIPDomain = new System.Windows.Forms.TextBox();
            this.lblAgentExtension = new System.Windows.Forms.Label();
            this.txtAgentExtension = new System.Windows.Forms.TextBox();
            this.lblDialerExtension = new System.Windows.Forms.Label();
            this.txtDialerExtension = new System.Windows.Forms.TextBox();
            this.lblDialersUsername = new System.Windows.Forms.Label();
            this.txtDialersUsername = new System.Windows.Forms.TextBox();
            this.lblDialersPassword = new System.Windows.Forms.Label();
            this.txtDialersPassword = new System.Windows.Forms.TextBox();
            this.lblOriginatingCallerID = new System.Windows.Forms.Label();
            this.txtOriginatingCallerID = new System.Windows.Forms.TextBox();
            this.lblTTSstring = new System.Windows.Forms.Label();
            this.txtTTSstring = new System.Windows.Forms.TextBox();
            this.lblDisconnectAfterMessage = new System.Windows.Forms.Label();
            this.cbDisconnectAfterMessage = new System.Windows.Forms.ComboBox();
            this.lblSendKeyTones = new System.Windows.Forms.Label();
            this.txtSendKeyTones = new System.Windows.Forms.TextBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.lblSimChannels = new System.Windows.Forms.Label();
            this.nudSimChannels = new System.Windows.Forms.NumericUpDown();
            this.lblAppointmentReminder = new System.Windows.Forms.Label();
            this.cbAppointmentReminder = new System.Windows.Forms.ComboBox();
            this.lblCallDaysBeforeAppointment = new System.Windows.Forms.Label();
            this.nudCallDaysBeforeAppointment = new System.Windows.Forms.NumericUpDown();
            this.lblTTSVoice = new System.Windows.Forms.Label();
            this.txtTTSVoice = new System.Windows.Forms.TextBox();
            this.lblExternalIPAddress = new System.Windows.Forms.Label();
            this.txtExternalIPAddress = new System.Windows.Forms.TextBox();
            this.chkSupportMode = new System.Windows.Forms.CheckBox();
            this.bSave = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudSimChannels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCallDaysBeforeAppointment)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPhoneSystemIPDomain
            // 
            this.lblPhoneSystemIPDomain.AutoSize = true;
            this.lblPhoneSystemIPDomain.Location = new System.Drawing.Point(12, 18);
            this.lblPhoneSystemIPDomain.Name = "lblPhoneSystemIPDomain";
            this.lblPhoneSystemIPDomain.TabIndex = 0;
            this.lblPhoneSystemIPDomain.Text = "Phone System IP/Domain:";
            // 
            // txtPhoneSystemIPDomain
            // 
            this.txtPhoneSystemIPDomain.Location = new System.Drawing.Point(190, 15);
            this.txtPhoneSystemIPDomain.Name = "txtPhoneSystemIPDomain";
            this.txtPhoneSystemIPDomain.Size = new System.Drawing.Size(280, 20);
            this.txtPhoneSystemIPDomain.TabIndex = 1;
            // 
            // lblAgentExtension
            // 
            this.lblAgentExtension.AutoSize = true;
            this.lblAgentExtension.Location = new System.Drawing.Point(12, 45);
            this.lblAgentExtension.Name = "lblAgentExtension";
            this.lblAgentExtension.TabIndex = 2;
            this.lblAgentExtension.Text = "Agent's Extension:";
            // 
            // txtAgentExtension
            // 
            this.txtAgentExtension.Location = new System.Drawing.Point(190, 42);
            this.txtAgentExtension.Name = "txtAgentExtension";
            this.txtAgentExtension.Size = new System.Drawing.Size(280, 20);
            this.txtAgentExtension.TabIndex = 3;
            // 
            // lblDialerExtension
            // 
            this.lblDialerExtension.AutoSize = true;
            this.lblDialerExtension.Location = new System.Drawing.Point(12, 72);
            this.lblDialerExtension.Name = "lblDialerExtension";
            this.lblDialerExtension.TabIndex = 4;
            this.lblDialerExtension.Text = "Dialer's Extension:";
            // 
            // txtDialerExtension
            // 
            this.txtDialerExtension.Location = new System.Drawing.Point(190, 69);
            this.txtDialerExtension.Name = "txtDialerExtension";
            this.txtDialerExtension.Size = new System.Drawing.Size(280, 20);
            this.txtDialerExtension.TabIndex = 5;
            // 
            // lblDialersUsername
            // 
            this.lblDialersUsername.AutoSize = true;
            this.lblDialersUsername.Location = new System.Drawing.Point(12, 99);
            this.lblDialersUsername.Name = "lblDialersUsername";
            this.lblDialersUsername.TabIndex = 6;
            this.lblDialersUsername.Text = "Dialer's User Name:";
            // 
            // txtDialersUsername
            // 
            this.txtDialersUsername.Location = new System.Drawing.Point(190, 96);
            this.txtDialersUsername.Name = "txtDialersUsername";
            this.txtDialersUsername.Size = new System.Drawing.Size(280, 20);
            this.txtDialersUsername.TabIndex = 7;
            // 
            // lblDialersPassword
            // 
            this.lblDialersPassword.AutoSize = true;
            this.lblDialersPassword.Location = new System.Drawing.Point(12, 126);
            this.lblDialersPassword.Name = "lblDialersPassword";
            this.lblDialersPassword.TabIndex = 8;
            this.lblDialersPassword.Text = "Dialer's Password:";
            // 
            // txtDialersPassword
            // 
            this.txtDialersPassword.Location = new System.Drawing.Point(190, 123);
            this.txtDialersPassword.Name = "txtDialersPassword";
            this.txtDialersPassword.Size = new System.Drawing.Size(280, 20);
            this.txtDialersPassword.TabIndex = 9;
            this.txtDialersPassword.UseSystemPasswordChar = true;
            // 
            // lblOriginatingCallerID
            // 
            this.lblOriginatingCallerID.AutoSize = true;
            this.lblOriginatingCallerID.Location = new System.Drawing.Point(12, 153);
            this.lblOriginatingCallerID.Name = "lblOriginatingCallerID";
            this.lblOriginatingCallerID.TabIndex = 10;
            this.lblOriginatingCallerID.Text = "Caller ID:";
            // 
            // txtOriginatingCallerID
            // 
            this.txtOriginatingCallerID.Location = new System.Drawing.Point(190, 150);
            this.txtOriginatingCallerID.Name = "txtOriginatingCallerID";
            this.txtOriginatingCallerID.Size = new System.Drawing.Size(280, 20);
            this.txtOriginatingCallerID.TabIndex = 11;
            // 
            // lblTTSstring
            // 
            this.lblTTSstring.AutoSize = true;
            this.lblTTSstring.Location = new System.Drawing.Point(12, 180);
            this.lblTTSstring.Name = "lblTTSstring";
            this.lblTTSstring.TabIndex = 12;
            this.lblTTSstring.Text = "Message to Speak:";
            // 
            // txtTTSstring
            // 
            this.txtTTSstring.Location = new System.Drawing.Point(190, 177);
            this.txtTTSstring.Name = "txtTTSstring";
            this.txtTTSstring.Size = new System.Drawing.Size(280, 20);
            this.txtTTSstring.TabIndex = 13;
            this.txtTTSstring.Text = "Hello %FirstName%, this is a call about your account. Please hold for an agent.";
            // 
            // lblDisconnectAfterMessage
            // 
            this.lblDisconnectAfterMessage.AutoSize = true;
            this.lblDisconnectAfterMessage.Location = new System.Drawing.Point(12, 207);
            this.lblDisconnectAfterMessage.Name = "lblDisconnectAfterMessage";
            this.lblDisconnectAfterMessage.TabIndex = 14;
            this.lblDisconnectAfterMessage.Text = "Disconnect After Message:";
            // 
            // cbDisconnectAfterMessage
            // 
            this.cbDisconnectAfterMessage.Location = new System.Drawing.Point(190, 204);
            this.cbDisconnectAfterMessage.Name = "cbDisconnectAfterMessage";
            this.cbDisconnectAfterMessage.Size = new System.Drawing.Size(280, 20);
            this.cbDisconnectAfterMessage.TabIndex = 15;
            this.cbDisconnectAfterMessage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDisconnectAfterMessage.Items.AddRange(new object[] {
            "Yes",
            "No"});
            this.cbDisconnectAfterMessage.Text = "No";
            // 
            // lblSendKeyTones
            // 
            this.lblSendKeyTones.AutoSize = true;
            this.lblSendKeyTones.Location = new System.Drawing.Point(12, 234);
            this.lblSendKeyTones.Name = "lblSendKeyTones";
            this.lblSendKeyTones.TabIndex = 16;
            this.lblSendKeyTones.Text = "Send Key Tones:";
            // 
            // txtSendKeyTones
            // 
            this.txtSendKeyTones.Location = new System.Drawing.Point(190, 231);
            this.txtSendKeyTones.Name = "txtSendKeyTones";
            this.txtSendKeyTones.Size = new System.Drawing.Size(280, 20);
            this.txtSendKeyTones.TabIndex = 17;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(12, 261);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.TabIndex = 18;
            this.lblStatus.Text = "Status:";
            // 
            // txtStatus
            // 
            this.txtStatus.Location = new System.Drawing.Point(190, 258);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.Size = new System.Drawing.Size(280, 20);
            this.txtStatus.TabIndex = 19;
            // 
            // lblSimChannels
            // 
            this.lblSimChannels.AutoSize = true;
            this.lblSimChannels.Location = new System.Drawing.Point(12, 288);
            this.lblSimChannels.Name = "lblSimChannels";
            this.lblSimChannels.TabIndex = 20;
            this.lblSimChannels.Text = "Simultaneous Channels:";
            // 
            // nudSimChannels
            // 
            this.nudSimChannels.Location = new System.Drawing.Point(190, 285);
            this.nudSimChannels.Name = "nudSimChannels";
            this.nudSimChannels.Size = new System.Drawing.Size(280, 20);
            this.nudSimChannels.TabIndex = 21;
            this.nudSimChannels.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudSimChannels.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            this.nudSimChannels.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblAppointmentReminder
            // 
            this.lblAppointmentReminder.AutoSize = true;
            this.lblAppointmentReminder.Location = new System.Drawing.Point(12, 315);
            this.lblAppointmentReminder.Name = "lblAppointmentReminder";
            this.lblAppointmentReminder.TabIndex = 22;
            this.lblAppointmentReminder.Text = "Appointment Reminder:";
            // 
            // cbAppointmentReminder
            // 
            this.cbAppointmentReminder.Location = new System.Drawing.Point(190, 312);
            this.cbAppointmentReminder.Name = "cbAppointmentReminder";
            this.cbAppointmentReminder.Size = new System.Drawing.Size(280, 20);
            this.cbAppointmentReminder.TabIndex = 23;
            this.cbAppointmentReminder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAppointmentReminder.Items.AddRange(new object[] {
            "Yes",
            "No"});
            this.cbAppointmentReminder.Text = "No";
            // 
            // lblCallDaysBeforeAppointment
            // 
            this.lblCallDaysBeforeAppointment.AutoSize = true;
            this.lblCallDaysBeforeAppointment.Location = new System.Drawing.Point(12, 342);
            this.lblCallDaysBeforeAppointment.Name = "lblCallDaysBeforeAppointment";
            this.lblCallDaysBeforeAppointment.TabIndex = 24;
            this.lblCallDaysBeforeAppointment.Text = "Call Days Before Appointment:";
            // 
            // nudCallDaysBeforeAppointment
            // 
            this.nudCallDaysBeforeAppointment.Location = new System.Drawing.Point(190, 339);
            this.nudCallDaysBeforeAppointment.Name = "nudCallDaysBeforeAppointment";
            this.nudCallDaysBeforeAppointment.Size = new System.Drawing.Size(280, 20);
            this.nudCallDaysBeforeAppointment.TabIndex = 25;
            this.nudCallDaysBeforeAppointment.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudCallDaysBeforeAppointment.Maximum = new decimal(new int[] { 365, 0, 0, 0 });
            this.nudCallDaysBeforeAppointment.Value = new decimal(new int[] { 0, 0, 0, 0 });
            // 
            // lblTTSVoice
            // 
            this.lblTTSVoice.AutoSize = true;
            this.lblTTSVoice.Location = new System.Drawing.Point(12, 369);
            this.lblTTSVoice.Name = "lblTTSVoice";
            this.lblTTSVoice.TabIndex = 26;
            this.lblTTSVoice.Text = "Voice (blank for default):";
            // 
            // txtTTSVoice
            // 
            this.txtTTSVoice.Location = new System.Drawing.Point(190, 366);
            this.txtTTSVoice.Name = "txtTTSVoice";
            this.txtTTSVoice.Size = new System.Drawing.Size(280, 20);
            this.txtTTSVoice.TabIndex = 27;
            // 
            // lblExternalIPAddress
            // 
            this.lblExternalIPAddress.AutoSize = true;
            this.lblExternalIPAddress.Location = new System.Drawing.Point(12, 396);
            this.lblExternalIPAddress.Name = "lblExternalIPAddress";
            this.lblExternalIPAddress.TabIndex = 28;
            this.lblExternalIPAddress.Text = "External IP Address:";
            // 
            // txtExternalIPAddress
            // 
            this.txtExternalIPAddress.Location = new System.Drawing.Point(190, 393);
            this.txtExternalIPAddress.Name = "txtExternalIPAddress";
            this.txtExternalIPAddress.Size = new System.Drawing.Size(280, 20);
            this.txtExternalIPAddress.TabIndex = 29;
            // 
            // chkSupportMode
            // 
            this.chkSupportMode.AutoSize = true;
            this.chkSupportMode.Location = new System.Drawing.Point(190, 420);
            this.chkSupportMode.Name = "chkSupportMode";
            this.chkSupportMode.TabIndex = 30;
            this.chkSupportMode.Text = "Support mode (open without dialing)";
            // 
            // bSave
            // 
            this.bSave.Location = new System.Drawing.Point(314, 450);
            this.bSave.Name = "bSave";
            this.bSave.Size = new System.Drawing.Size(75, 23);
            this.bSave.TabIndex = 31;
            this.bSave.Text = "&Save";
            this.bSave.UseVisualStyleBackColor = true;
            this.bSave.Click += new System.EventHandler(this.bSave_Click);
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(395, 450);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 32;
            this.bCancel.Text = "&Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // QuickConfigure
            // 
            this.AcceptButton = this.bSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(484, 485);
            this.Controls.Add(this.lblPhoneSystemIPDomain);
            this.Controls.Add(this.txtPhoneSystemIPDomain);
            this.Controls.Add(this.lblAgentExtension);
            this.Controls.Add(this.txtAgentExtension);
            this.Controls.Add(this.lblDialerExtension);
            this.Controls.Add(this.txtDialerExtension);
            this.Controls.Add(this.lblDialersUsername);
            this.Controls.Add(this.txtDialersUsername);
            this.Controls.Add(this.lblDialersPassword);
            this.Controls.Add(this.txtDialersPassword);
            this.Controls.Add(this.lblOriginatingCallerID);
            this.Controls.Add(this.txtOriginatingCallerID);
            this.Controls.Add(this.lblTTSstring);
            this.Controls.Add(this.txtTTSstring);
            this.Controls.Add(this.lblDisconnectAfterMessage);
            this.Controls.Add(this.cbDisconnectAfterMessage);
            this.Controls.Add(this.lblSendKeyTones);
            this.Controls.Add(this.txtSendKeyTones);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.txtStatus);
            this.Controls.Add(this.lblSimChannels);
            this.Controls.Add(this.nudSimChannels);
            this.Controls.Add(this.lblAppointmentReminder);
            this.Controls.Add(this.cbAppointmentReminder);
            this.Controls.Add(this.lblCallDaysBeforeAppointment);
            this.Controls.Add(this.nudCallDaysBeforeAppointment);
            this.Controls.Add(this.lblTTSVoice);
            this.Controls.Add(this.txtTTSVoice);
            this.Controls.Add(this.lblExternalIPAddress);
            this.Controls.Add(this.txtExternalIPAddress);
            this.Controls.Add(this.chkSupportMode);
            this.Controls.Add(this.bSave);
            this.Controls.Add(this.bCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuickConfigure";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Quick Configure - PrileDor Windows Desktop Auto Dialer";
            this.Load += new System.EventHandler(this.QuickConfigure_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudSimChannels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCallDaysBeforeAppointment)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblPhoneSystemIPDomain;
        private System.Windows.Forms.TextBox txtPhoneSystemIPDomain;
        private System.Windows.Forms.Label lblAgentExtension;
        private System.Windows.Forms.TextBox txtAgentExtension;
        private System.Windows.Forms.Label lblDialerExtension;
        private System.Windows.Forms.TextBox txtDialerExtension;
        private System.Windows.Forms.Label lblDialersUsername;
        private System.Windows.Forms.TextBox txtDialersUsername;
        private System.Windows.Forms.Label lblDialersPassword;
        private System.Windows.Forms.TextBox txtDialersPassword;
        private System.Windows.Forms.Label lblOriginatingCallerID;
        private System.Windows.Forms.TextBox txtOriginatingCallerID;
        private System.Windows.Forms.Label lblTTSstring;
        private System.Windows.Forms.TextBox txtTTSstring;
        private System.Windows.Forms.Label lblDisconnectAfterMessage;
        private System.Windows.Forms.ComboBox cbDisconnectAfterMessage;
        private System.Windows.Forms.Label lblSendKeyTones;
        private System.Windows.Forms.TextBox txtSendKeyTones;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.TextBox txtStatus;
        private System.Windows.Forms.Label lblSimChannels;
        private System.Windows.Forms.NumericUpDown nudSimChannels;
        private System.Windows.Forms.Label lblAppointmentReminder;
        private System.Windows.Forms.ComboBox cbAppointmentReminder;
        private System.Windows.Forms.Label lblCallDaysBeforeAppointment;
        private System.Windows.Forms.NumericUpDown nudCallDaysBeforeAppointment;
        private System.Windows.Forms.Label lblTTSVoice;
        private System.Windows.Forms.TextBox txtTTSVoice;
        private System.Windows.Forms.Label lblExternalIPAddress;
        private System.Windows.Forms.TextBox txtExternalIPAddress;
        private System.Windows.Forms.CheckBox chkSupportMode;
        private System.Windows.Forms.Button bSave;
        private System.Windows.Forms.Button bCancel;
    }
}
