using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SingleAgentAutoDialer
{
    /// <summary>
    /// Quick Configure: edits the settings Form1's Get3CXAndApplicationSettings reads and saves
    /// them under HKCU\PrileDorWindowsDesktopAutoDialer.
    /// </summary>
    public partial class QuickConfigure : Form
    {
        // Public vars, read by Form1 once the dialog closes
        public bool bGoodToGo = false;       // the settings were saved (or support mode was chosen)
        public bool bSupportModeQS = false;  // open the dialer in support mode, without dialing
        public bool bDoNotShutdown = false;  // saved settings take effect after a restart

        public QuickConfigure()
        {
            InitializeComponent();
        }

        private void QuickConfigure_Load(object sender, EventArgs e)
        {
            // CreateSubKey opens the key or creates it empty, so on a first start every GetValue
            // falls back to the designer value.
            RegistryKey myKey = Registry.CurrentUser.CreateSubKey("PrileDorWindowsDesktopAutoDialer");

            // Settings already saved are shown for editing; a first start shows the defaults.
            txtPhoneSystemIPDomain.Text = myKey.GetValue("PhoneSystemIPDomain", txtPhoneSystemIPDomain.Text).ToString();
            txtAgentExtension.Text = myKey.GetValue("AgentExtension", txtAgentExtension.Text).ToString();
            txtDialerExtension.Text = myKey.GetValue("DialerExtension", txtDialerExtension.Text).ToString();
            txtDialersUsername.Text = myKey.GetValue("DialersUsername", txtDialersUsername.Text).ToString();
            txtDialersPassword.Text = myKey.GetValue("DialersDialerPassword", txtDialersPassword.Text).ToString();
            txtOriginatingCallerID.Text = myKey.GetValue("OriginatingCallerID", txtOriginatingCallerID.Text).ToString();
            txtTTSstring.Text = myKey.GetValue("TTSstring", txtTTSstring.Text).ToString();
            cbDisconnectAfterMessage.Text = myKey.GetValue("DisconnectAfterMessage", cbDisconnectAfterMessage.Text).ToString();
            txtSendKeyTones.Text = myKey.GetValue("SendKeyTones", txtSendKeyTones.Text).ToString();
            txtStatus.Text = myKey.GetValue("Status", txtStatus.Text).ToString();
            // SimChannels is stored as text; a stored value outside 1 to 99 makes the Value setter
            // throw.
            nudSimChannels.Value = Convert.ToDecimal(myKey.GetValue("SimChannels", nudSimChannels.Value).ToString());
            cbAppointmentReminder.Text = myKey.GetValue("AppointmentReminder", cbAppointmentReminder.Text).ToString();
            string sDaysBefore = myKey.GetValue("CallDaysBeforeAppointment", "").ToString();
            // An empty string is what Save writes when no reminder is set, so it loads as 0.
            nudCallDaysBeforeAppointment.Value = sDaysBefore == "" ? 0 : Convert.ToDecimal(sDaysBefore);
            txtTTSVoice.Text = myKey.GetValue("TTSVoice", txtTTSVoice.Text).ToString();
            txtExternalIPAddress.Text = myKey.GetValue("ExternalIPAddress", txtExternalIPAddress.Text).ToString();

            myKey.Close();
        }

        private void bSave_Click(object sender, EventArgs e)
        {
            // Required-field checks are skipped as well, and bDoNotShutdown stays false.
            if (chkSupportMode.Checked)
            {
                // Support mode opens the dialer without dialing; nothing is saved.
                bSupportModeQS = true;
                bGoodToGo = true;
                Close();
                return;
            }

            // The two arrays run in parallel and must keep the same order and length. The first
            // blank field gets the message and the focus, with whitespace counted as blank.
            TextBox[] arrRequired = { txtPhoneSystemIPDomain, txtAgentExtension, txtDialerExtension, txtDialersUsername, txtDialersPassword, txtOriginatingCallerID, txtTTSstring };
            string[] arrRequiredNames = { "phone system IP address or domain", "agent extension", "dialer extension", "dialer user name", "dialer password", "caller ID", "message to speak" };
            for (int i = 0; i < arrRequired.Length; i++)
            {
                if (String.Compare(arrRequired[i].Text.Trim(), "") == 0)
                {
                    MessageBox.Show(this, "Please enter the " + arrRequiredNames[i] + ". Thank you.", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    arrRequired[i].Focus();
                    return;
                }
            }

            RegistryKey myKey = Registry.CurrentUser.CreateSubKey("PrileDorWindowsDesktopAutoDialer");
            myKey.SetValue("PhoneSystemIPDomain", txtPhoneSystemIPDomain.Text.Trim());
            myKey.SetValue("AgentExtension", txtAgentExtension.Text.Trim());
            myKey.SetValue("DialerExtension", txtDialerExtension.Text.Trim());
            myKey.SetValue("DialersUsername", txtDialersUsername.Text.Trim());
            // The password and message to speak are stored as typed, spaces included; the other
            // text fields are trimmed.
            myKey.SetValue("DialersDialerPassword", txtDialersPassword.Text);
            myKey.SetValue("OriginatingCallerID", txtOriginatingCallerID.Text.Trim());
            myKey.SetValue("TTSstring", txtTTSstring.Text);
            myKey.SetValue("DisconnectAfterMessage", cbDisconnectAfterMessage.Text);
            myKey.SetValue("SendKeyTones", txtSendKeyTones.Text.Trim());
            myKey.SetValue("Status", txtStatus.Text);
            // The expiry marker of the trial is kept as it is; a new install starts with "0".
            myKey.SetValue("AspectRatio", myKey.GetValue("AspectRatio", "0").ToString());
            // Written as decimal text such as "3", which Load turns back with Convert.ToDecimal.
            myKey.SetValue("SimChannels", nudSimChannels.Value.ToString());
            myKey.SetValue("AppointmentReminder", cbAppointmentReminder.Text);
            // Days are kept only when the reminder is Yes; otherwise an empty string is written,
            // which Load reads as 0.
            myKey.SetValue("CallDaysBeforeAppointment", cbAppointmentReminder.Text == "Yes" ? nudCallDaysBeforeAppointment.Value.ToString() : "");
            myKey.SetValue("TTSVoice", txtTTSVoice.Text.Trim());
            myKey.SetValue("ExternalIPAddress", txtExternalIPAddress.Text.Trim());
            myKey.Close();

            bGoodToGo = true;
            bDoNotShutdown = true;
            Close();
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            // Closing here leaves bGoodToGo false, so nothing is taken as saved.
            Close();
        }
    }
}
