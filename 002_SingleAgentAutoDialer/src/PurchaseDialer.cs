/*
 * Collects buyer and invoice details and emails a purchase request that carries this machine's
 * network hardware address, DES-encrypted and Base64-encoded. Activation works in reverse: the
 * user pastes a key, it is decrypted with the same static key and IV, and it is accepted only if
 * it holds a "PK[" marker and the text after its first three characters, up to the first "]",
 * equals the current hardware address. An accepted key is stored, still encrypted, under a
 * current-user registry subkey. EnCrypt and Decrypt both read the static key and iv fields, so the
 * two must stay in step.
 */
namespace SingleAgentAutoDialer
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Net;
    using System.Net.Mail;
    using System.Net.NetworkInformation;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows.Forms;
    using Microsoft.Win32;

    public class PurchaseDialer : Form
    {
        private Panel panel1;
        private TextBox textBox1;
        private Label label1;
        private TextBox txtEmailAddress;
        private Label label2;
        private TextBox txtChannels;
        private Button bPurchase;
        private Panel panel2;
        private Label label3;
        private TextBox txtProductionKey;
        private Button button1;
        private Button bActivate;
        private Label label4;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// DES needs exactly 8 bytes here. EnCrypt and Decrypt both use this field, so changing it
        /// invalidates every key issued before the change.
        /// </summary>
        internal static byte[] key = new byte[] { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88 };
        private Label label7;
        private TextBox txtCountry;
        private Label label6;
        private TextBox txtCityStateZip;
        private Label label5;
        private TextBox txtStreetAddress;
        private Label label9;
        private TextBox txtResseller;
        private Label label8;
        private TextBox txtFirstLastName;
        /// <summary>
        /// The 8-byte DES IV. It is paired with key in both directions.
        /// </summary>
        internal static byte[] iv = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };

        public PurchaseDialer()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Encodes the text as UTF-16, so each character is 2 bytes, then pads it into 8-byte DES
        /// blocks. For example, a 12-character address becomes 24 bytes, gains a full padding block
        /// to reach 32 bytes, and comes out as 44 Base64 characters.
        /// </summary>
        private string EnCrypt(string text)
        {
            SymmetricAlgorithm algorithm = DES.Create();
            ICryptoTransform transform = algorithm.CreateEncryptor(key, iv);
            byte[] bytes = Encoding.Unicode.GetBytes(text);
            byte[] inArray = transform.TransformFinalBlock(bytes, 0, bytes.Length);
            return Convert.ToBase64String(inArray);
        }

        /// <summary>
        /// Returns null for an empty string. Any Base64, padding or key failure returns the literal
        /// "invalid", which contains no "PK[" marker, so bActivate_Click rejects it.
        /// </summary>
        private string Decrypt(string text)
        {
            try
            {
                if (string.Compare(text, "") == 0)
                {
                    return null;
                }
                SymmetricAlgorithm algorithm = DES.Create();
                ICryptoTransform transform = algorithm.CreateDecryptor(key, iv);
                byte[] inputBuffer = Convert.FromBase64String(text);
                byte[] bytes = transform.TransformFinalBlock(inputBuffer, 0, inputBuffer.Length);
                return Encoding.Unicode.GetString(bytes);
            }
            catch (Exception)
            {
                return "invalid";
            }
        }

        /// <summary>
        /// Returns the first interface whose physical address is non-empty and whose type is
        /// Ethernet or Wireless80211. The address comes back as bare hex digits, such as
        /// "001122334455". Both purchase and activation compare against this value, so the order in
        /// which interfaces are enumerated matters.
        /// </summary>
        private string GetMACAddress()
        {
            bool flag = false;
            IPGlobalProperties iPGlobalProperties = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
            NetworkInterface[] allNetworkInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface networkInterface in allNetworkInterfaces)
            {
                if (string.Compare(networkInterface.GetPhysicalAddress().ToString(), "") != 0)
                {
                    if ((string.Compare(networkInterface.NetworkInterfaceType.ToString(), "Ethernet") == 0) || (string.Compare(networkInterface.NetworkInterfaceType.ToString(), "Wireless80211") == 0))
                    {
                        flag = true;
                        return networkInterface.GetPhysicalAddress().ToString();
                    }
                }
            }
            // This is reached only when no interface qualified; the user is told and null is
            // returned.
            if (!flag)
            {
                MessageBox.Show(this, "Windows Desktop Auto Dialer was unable to find a valid network connection. Please enable your current network connection and make sure it is connected to the Internet. Thank you.", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            return null;
        }

        /// <summary>
        /// The channel count and reseller fields are optional. The email, name, street, city and
        /// country fields must be non-empty, and the email must also parse as the message's From
        /// address.
        /// </summary>
        private void bPurchase_Click(object sender, EventArgs e)
        {
            if (((string.Compare(this.txtEmailAddress.Text, "") == 0) || (string.Compare(this.txtFirstLastName.Text, "") == 0)) || ((string.Compare(this.txtStreetAddress.Text, "") == 0) || (string.Compare(this.txtCityStateZip.Text, "") == 0) || (string.Compare(this.txtCountry.Text, "") == 0)))
            {
                MessageBox.Show(this, "Please enter a valid email address/invoice details, where your invoice will be sent to. Thank you.", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            else
            {
                // The wait form stays open during the synchronous send and is closed on both the
                // success path and the failure path.
                frmSubmittingRequestPleaseWait wait = new frmSubmittingRequestPleaseWait();
                wait.Show();
                SmtpClient client = new SmtpClient();
                // The mail password is read from the application configuration key
                // SupportMailPassword rather than from the form.
                NetworkCredential credential = new NetworkCredential("QVT.support@priledor.example", System.Configuration.ConfigurationManager.AppSettings["SupportMailPassword"]);
                MailMessage message = new MailMessage();
                MailAddress from = new MailAddress(this.txtEmailAddress.Text);
                client.Host = "www.priledor.example";
                client.UseDefaultCredentials = false;
                client.Credentials = credential;
                message.From = from;
                message.Subject = "WDAD Purchase";
                // The body is a bracketed record: the encrypted hardware address, then the channel
                // count, email, name, street, city/state/zip, country and reseller. For activation
                // to succeed, the issued key must encrypt "PK[" followed by that same address and
                // "]".
                message.Body = "Purchase [" + this.EnCrypt(this.GetMACAddress()) + "] with additional channels[" + this.txtChannels.Text + "] From [" + this.txtEmailAddress.Text + "][" + this.txtFirstLastName.Text + "][" + this.txtStreetAddress.Text + "][" + this.txtCityStateZip.Text + "][" + this.txtCountry.Text + "] - Resseller[" + this.txtResseller.Text + "]";
                message.To.Add("QVT.support@priledor.example");
                try
                {
                    client.Send(message);
                    wait.Close();
                    this.Close();
                    MessageBox.Show(this, "Your purchase request has been sent, you should receive a PayPal invoice within the next 24 hours. If you have any questions please feel free to contact our sales department at sales@priledor.example. Thank you.", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
                catch (Exception exception)
                {
                    wait.Close();
                    MessageBox.Show(this, "Could not send purchase request [" + exception.ToString() + "].", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void txtEmailAddress_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this, "The email address you provide, is where your online PayPal invoice will be sent to.", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// The caller must already have confirmed that a "PK[" marker is present. The substring
        /// starts at a fixed offset of 3 and runs up to the first "]". For example,
        /// "PK[001122334455]" has "]" at index 15, giving Substring(3, 12), which is
        /// "001122334455".
        /// </summary>
        private bool CheckProductionKeyMatchesMACAddress(string sProductionKey)
        {
            string str = "";
            str = sProductionKey.Substring(3, sProductionKey.IndexOf("]") - 3);
            if (string.Compare(this.GetMACAddress(), str) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A key goes through three checks in order: non-empty, then decrypts to text containing
        /// "PK[", then embeds this machine's address. The empty check comes first, so Decrypt never
        /// sees an empty string from here.
        /// </summary>
        private void bActivate_Click(object sender, EventArgs e)
        {
            string str = "";
            if (string.Compare(this.txtProductionKey.Text, "") == 0)
            {
                MessageBox.Show(this, "Please enter a valid key. Thank you.", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            else
            {
                str = this.Decrypt(this.txtProductionKey.Text);
                if ((str.IndexOf("PK[") == -1) || !this.CheckProductionKeyMatchesMACAddress(str))
                {
                    MessageBox.Show(this, "Please enter a valid key. Thank you.", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    // The pink background marks the key box as rejected. Nothing resets it on this
                    // form.
                    this.txtProductionKey.BackColor = Color.Pink;
                }
                else
                {
                    // CreateSubKey opens the subkey if it already exists, so re-activating
                    // overwrites the stored ProductionKey. The value saved is the encrypted text
                    // as typed, not the decrypted form.
                    RegistryKey key = Registry.CurrentUser.CreateSubKey("PrileDorWindowsDesktopAutoDialer");
                    key.SetValue("ProductionKey", this.txtProductionKey.Text);
                    key.Close();
                    MessageBox.Show(this, "Key Activated! Thank you.", "PrileDor Windows Desktop Auto Dialer", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Releases the designer component container, if one was created, before the base form's
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Tab order runs email, name, street, city/state/zip, country,
        /// reseller, channel count, then Buy. The channel count defaults to "0", and the images and
        /// intro text load from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(PurchaseDialer));
            this.panel1 = new Panel();
            this.pictureBox2 = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.label4 = new Label();
            this.bActivate = new Button();
            this.button1 = new Button();
            this.label3 = new Label();
            this.txtProductionKey = new TextBox();
            this.panel2 = new Panel();
            this.bPurchase = new Button();
            this.txtChannels = new TextBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.txtEmailAddress = new TextBox();
            this.textBox1 = new TextBox();
            this.label5 = new Label();
            this.txtStreetAddress = new TextBox();
            this.label6 = new Label();
            this.txtCityStateZip = new TextBox();
            this.label7 = new Label();
            this.txtCountry = new TextBox();
            this.label8 = new Label();
            this.txtFirstLastName = new TextBox();
            this.label9 = new Label();
            this.txtResseller = new TextBox();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)this.pictureBox2).BeginInit();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            base.SuspendLayout();
            this.panel1.BackColor = Color.WhiteSmoke;
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.txtResseller);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.txtFirstLastName);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.txtCountry);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.txtCityStateZip);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.txtStreetAddress);
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.bActivate);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.txtProductionKey);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.bPurchase);
            this.panel1.Controls.Add(this.txtChannels);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.txtEmailAddress);
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Location = new Point(7, 9);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(537, 449);
            this.panel1.TabIndex = 1;
            this.pictureBox2.BackgroundImage = (Image)manager.GetObject("pictureBox2.BackgroundImage");
            this.pictureBox2.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox2.Location = new Point(453, 380);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(70, 50);
            this.pictureBox2.TabIndex = 13;
            this.pictureBox2.TabStop = false;
            this.pictureBox1.BackgroundImage = (Image)manager.GetObject("pictureBox1.BackgroundImage");
            this.pictureBox1.BackgroundImageLayout = ImageLayout.Center;
            this.pictureBox1.InitialImage = (Image)manager.GetObject("pictureBox1.InitialImage");
            this.pictureBox1.Location = new Point(17, 294);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(72, 50);
            this.pictureBox1.TabIndex = 12;
            this.pictureBox1.TabStop = false;
            this.label4.AutoSize = true;
            this.label4.Location = new Point(278, 261);
            this.label4.Name = "label4";
            this.label4.Size = new Size(216, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "$15 (US) for each additional calling channel.";
            this.bActivate.BackColor = Color.White;
            this.bActivate.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.bActivate.Location = new Point(208, 412);
            this.bActivate.Name = "bActivate";
            this.bActivate.Size = new Size(75, 23);
            this.bActivate.TabIndex = 10;
            this.bActivate.Text = "&Activate";
            this.bActivate.UseVisualStyleBackColor = false;
            this.bActivate.Click += new EventHandler(this.bActivate_Click);
            this.button1.BackColor = Color.White;
            this.button1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.button1.Location = new Point(444, 308);
            this.button1.Name = "button1";
            this.button1.Size = new Size(75, 23);
            this.button1.TabIndex = 8;
            this.button1.Text = "&Close";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.label3.AutoSize = true;
            this.label3.Location = new Point(32, 383);
            this.label3.Name = "label3";
            this.label3.Size = new Size(82, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Production Key:";
            this.txtProductionKey.Location = new Point(118, 380);
            this.txtProductionKey.Name = "txtProductionKey";
            this.txtProductionKey.Size = new Size(331, 20);
            this.txtProductionKey.TabIndex = 9;
            this.panel2.BorderStyle = BorderStyle.FixedSingle;
            this.panel2.Location = new Point(15, 358);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(505, 1);
            this.panel2.TabIndex = 8;
            this.bPurchase.BackColor = Color.White;
            this.bPurchase.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.bPurchase.Location = new Point(208, 308);
            this.bPurchase.Name = "bPurchase";
            this.bPurchase.Size = new Size(75, 23);
            this.bPurchase.TabIndex = 7;
            this.bPurchase.Text = "&Buy";
            this.bPurchase.UseVisualStyleBackColor = false;
            this.bPurchase.Click += new EventHandler(this.bPurchase_Click);
            this.txtChannels.Location = new Point(235, 259);
            this.txtChannels.Name = "txtChannels";
            this.txtChannels.Size = new Size(39, 20);
            this.txtChannels.TabIndex = 6;
            this.txtChannels.Text = "0";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(34, 262);
            this.label2.Name = "label2";
            this.label2.Size = new Size(198, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Additional Channels (2 already included):";
            this.label1.AutoSize = true;
            this.label1.Location = new Point(155, 92);
            this.label1.Name = "label1";
            this.label1.Size = new Size(76, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Email Address:";
            this.txtEmailAddress.Location = new Point(235, 89);
            this.txtEmailAddress.Name = "txtEmailAddress";
            this.txtEmailAddress.Size = new Size(283, 20);
            this.txtEmailAddress.TabIndex = 0;
            this.txtEmailAddress.Click += new EventHandler(this.txtEmailAddress_Click);
            this.textBox1.BackColor = Color.WhiteSmoke;
            this.textBox1.BorderStyle = BorderStyle.None;
            this.textBox1.Location = new Point(7, 7);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(523, 70);
            this.textBox1.TabIndex = 0;
            this.textBox1.TabStop = false;
            this.textBox1.Text = manager.GetString("textBox1.Text");
            this.label5.AutoSize = true;
            this.label5.Location = new Point(152, 146);
            this.label5.Name = "label5";
            this.label5.Size = new Size(79, 13);
            this.label5.TabIndex = 15;
            this.label5.Text = "Street Address:";
            this.txtStreetAddress.Location = new Point(235, 143);
            this.txtStreetAddress.Name = "txtStreetAddress";
            this.txtStreetAddress.Size = new Size(283, 20);
            this.txtStreetAddress.TabIndex = 2;
            this.label6.AutoSize = true;
            this.label6.Location = new Point(90, 173);
            this.label6.Name = "label6";
            this.label6.Size = new Size(141, 13);
            this.label6.TabIndex = 17;
            this.label6.Text = "City, State, Zip/Postal Code:";
            this.txtCityStateZip.Location = new Point(235, 170);
            this.txtCityStateZip.Name = "txtCityStateZip";
            this.txtCityStateZip.Size = new Size(283, 20);
            this.txtCityStateZip.TabIndex = 3;
            this.label7.AutoSize = true;
            this.label7.Location = new Point(185, 200);
            this.label7.Name = "label7";
            this.label7.Size = new Size(46, 13);
            this.label7.TabIndex = 19;
            this.label7.Text = "Country:";
            this.txtCountry.Location = new Point(235, 197);
            this.txtCountry.Name = "txtCountry";
            this.txtCountry.Size = new Size(174, 20);
            this.txtCountry.TabIndex = 4;
            this.label8.AutoSize = true;
            this.label8.Location = new Point(124, 119);
            this.label8.Name = "label8";
            this.label8.Size = new Size(107, 13);
            this.label8.TabIndex = 21;
            this.label8.Text = "First and Last Name::";
            this.txtFirstLastName.Location = new Point(235, 116);
            this.txtFirstLastName.Name = "txtFirstLastName";
            this.txtFirstLastName.Size = new Size(174, 20);
            this.txtFirstLastName.TabIndex = 1;
            this.label9.AutoSize = true;
            this.label9.Location = new Point(34, 227);
            this.label9.Name = "label9";
            this.label9.Size = new Size(197, 13);
            this.label9.TabIndex = 23;
            this.label9.Text = "Reseller (If purchased through a reseller)";
            this.txtResseller.Location = new Point(235, 224);
            this.txtResseller.Name = "txtResseller";
            this.txtResseller.Size = new Size(174, 20);
            this.txtResseller.TabIndex = 5;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.ClientSize = new Size(550, 466);
            base.Controls.Add(this.panel1);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = (Icon)manager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "PurchaseDialer";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "PrileDor Windows Desktop Auto Dialer";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)this.pictureBox2).EndInit();
            ((ISupportInitialize)this.pictureBox1).EndInit();
            base.ResumeLayout(false);
        }
    }
}
