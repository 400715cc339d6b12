using System;
using System.Windows.Forms;

namespace SingleAgentAutoDialer
{
    /// <summary>
    /// Getting started: the steps from configuring the dialer to picking a disposition.
    /// </summary>
    public partial class Help : Form
    {
        public Help()
        {
            InitializeComponent();
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
