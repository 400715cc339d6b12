using System;
using System.Windows.Forms;

namespace SingleAgentAutoDialer
{
    public partial class frmSubmittingRequestPleaseWait : Form
    {
        public frmSubmittingRequestPleaseWait()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The caller sends the e-mail on the UI thread right after Show, so the form paints itself
        /// as soon as it is visible; otherwise it would stay blank until the send is over.
        /// </summary>
        private void frmSubmittingRequestPleaseWait_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                Refresh();
            }
        }
    }
}
