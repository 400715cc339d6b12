using System;
using System.Windows.Forms;

namespace SingleAgentAutoDialer
{
    public partial class RequestIssueInfoForm : Form
    {
        // Public vars: the agent's e-mail address and the request or issue. Both stay empty unless
        // the agent sends the request, so the caller sends nothing after Cancel.
        public string sEmailAddress = "";
        public string sDescription = "";

        public RequestIssueInfoForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hands both fields back and closes. A missing field, or an address that is not an
        /// e-mail address, is refused and the form stays open.
        /// </summary>
        private void bSend_Click(object sender, EventArgs e)
        {
            string sEmail = txtEmailAddress.Text.Trim();
            string sText = txtDescription.Text.Trim();

            if (String.Compare(sEmail, "") == 0 || String.Compare(sText, "") == 0)
            {
                MessageBox.Show(this, "Please enter your email address and a description of your request or issue. Thank you.", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }

            try
            {
                // The reply goes to this address, and the request is sent from it.
                new System.Net.Mail.MailAddress(sEmail);
            }
            catch (Exception)
            {
                MessageBox.Show(this, "Please enter a valid email address. Thank you.", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }

            sEmailAddress = sEmail;
            sDescription = sText;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            sEmailAddress = "";
            sDescription = "";
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
