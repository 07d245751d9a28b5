using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Net;

namespace TimeTracker
{
	public partial class FormLizenzierung : Form
	{
		public static string server = Properties.Settings.Default.server;

		private System.ComponentModel.Container components;

		public FormLizenzierung()
		{
            InitializeComponent();		
		}

		private void DisposeComponents()
		{
            if (components != null)
                components.Dispose();
        }

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLizenzierung));
            this.tbBestNr = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.rtbGetLic = new System.Windows.Forms.RichTextBox();
            this.btnGetLicense = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.tbEmail = new System.Windows.Forms.TextBox();
            this.btnGetBestNr = new System.Windows.Forms.Button();
            this.rtbRemoveLic = new System.Windows.Forms.RichTextBox();
            this.panelOffline = new System.Windows.Forms.Panel();
            this.tbLicense = new System.Windows.Forms.TextBox();
            this.lSchluessel = new System.Windows.Forms.Label();
            this.tbActivation = new System.Windows.Forms.TextBox();
            this.panelOffline.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbBestNr
            // 
            this.tbBestNr.Location = new System.Drawing.Point(11, 77);
            this.tbBestNr.Name = "tbBestNr";
            this.tbBestNr.Size = new System.Drawing.Size(101, 20);
            this.tbBestNr.TabIndex = 0;
            this.tbBestNr.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tbBestNr.TextChanged += new System.EventHandler(this.tbEmail_TextChanged);
            this.tbBestNr.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbBestNr_KeyUp);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(9, 62);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Bestellnummer";
            // 
            // rtbGetLic
            // 
            this.rtbGetLic.BackColor = System.Drawing.SystemColors.Control;
            this.rtbGetLic.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbGetLic.Location = new System.Drawing.Point(289, 26);
            this.rtbGetLic.Name = "rtbGetLic";
            this.rtbGetLic.Size = new System.Drawing.Size(273, 164);
            this.rtbGetLic.TabIndex = 6;
            this.rtbGetLic.Text = resources.GetString("rtbGetLic.Text");
            // 
            // btnGetLicense
            // 
            this.btnGetLicense.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnGetLicense.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnGetLicense.Enabled = false;
            this.btnGetLicense.Location = new System.Drawing.Point(12, 153);
            this.btnGetLicense.Name = "btnGetLicense";
            this.btnGetLicense.Size = new System.Drawing.Size(260, 23);
            this.btnGetLicense.TabIndex = 8;
            this.btnGetLicense.Text = "Vollversion jetzt aktivieren";
            this.btnGetLicense.UseVisualStyleBackColor = true;
            this.btnGetLicense.Click += new System.EventHandler(this.btnLicensing_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(9, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(91, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "E-Mail-Adresse";
            // 
            // tbEmail
            // 
            this.tbEmail.Location = new System.Drawing.Point(11, 31);
            this.tbEmail.Name = "tbEmail";
            this.tbEmail.Size = new System.Drawing.Size(260, 20);
            this.tbEmail.TabIndex = 10;
            this.tbEmail.TextChanged += new System.EventHandler(this.tbEmail_TextChanged);
            // 
            // btnGetBestNr
            // 
            this.btnGetBestNr.Location = new System.Drawing.Point(128, 75);
            this.btnGetBestNr.Name = "btnGetBestNr";
            this.btnGetBestNr.Size = new System.Drawing.Size(143, 23);
            this.btnGetBestNr.TabIndex = 12;
            this.btnGetBestNr.Text = "Bestellnr. anfordern";
            this.btnGetBestNr.UseVisualStyleBackColor = true;
            this.btnGetBestNr.Click += new System.EventHandler(this.btnLicensing_Click);
            // 
            // rtbRemoveLic
            // 
            this.rtbRemoveLic.BackColor = System.Drawing.SystemColors.Control;
            this.rtbRemoveLic.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbRemoveLic.Location = new System.Drawing.Point(289, 26);
            this.rtbRemoveLic.Name = "rtbRemoveLic";
            this.rtbRemoveLic.Size = new System.Drawing.Size(273, 164);
            this.rtbRemoveLic.TabIndex = 15;
            this.rtbRemoveLic.Text = resources.GetString("rtbRemoveLic.Text");
            this.rtbRemoveLic.Visible = false;
            // 
            // panelOffline
            // 
            this.panelOffline.Controls.Add(this.tbLicense);
            this.panelOffline.Controls.Add(this.lSchluessel);
            this.panelOffline.Controls.Add(this.tbActivation);
            this.panelOffline.Location = new System.Drawing.Point(1, 101);
            this.panelOffline.Name = "panelOffline";
            this.panelOffline.Size = new System.Drawing.Size(281, 50);
            this.panelOffline.TabIndex = 16;
            this.panelOffline.Visible = false;
            // 
            // tbLicense
            // 
            this.tbLicense.Location = new System.Drawing.Point(10, 24);
            this.tbLicense.Name = "tbLicense";
            this.tbLicense.ReadOnly = true;
            this.tbLicense.Size = new System.Drawing.Size(260, 20);
            this.tbLicense.TabIndex = 13;
            this.tbLicense.TextChanged += new System.EventHandler(this.tbLicense_TextChanged);
            // 
            // lSchluessel
            // 
            this.lSchluessel.AutoSize = true;
            this.lSchluessel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lSchluessel.Location = new System.Drawing.Point(8, 8);
            this.lSchluessel.Name = "lSchluessel";
            this.lSchluessel.Size = new System.Drawing.Size(95, 13);
            this.lSchluessel.TabIndex = 12;
            this.lSchluessel.Text = "Lizenzschlüssel";
            this.lSchluessel.UseWaitCursor = true;
            // 
            // tbActivation
            // 
            this.tbActivation.Location = new System.Drawing.Point(10, 24);
            this.tbActivation.Name = "tbActivation";
            this.tbActivation.ReadOnly = true;
            this.tbActivation.Size = new System.Drawing.Size(260, 20);
            this.tbActivation.TabIndex = 14;
            // 
            // FormLizenzierung
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(571, 193);
            this.Controls.Add(this.panelOffline);
            this.Controls.Add(this.btnGetBestNr);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbEmail);
            this.Controls.Add(this.btnGetLicense);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbBestNr);
            this.Controls.Add(this.rtbRemoveLic);
            this.Controls.Add(this.rtbGetLic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormLizenzierung";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Programm aktivieren";
            this.panelOffline.ResumeLayout(false);
            this.panelOffline.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
		}

		private TextBox tbBestNr;
		private Label label1;
		private RichTextBox rtbGetLic;
		private Panel panelOffline;
		private TextBox tbLicense;
		private Label lSchluessel;
		private TextBox tbActivation;
		private Label label5;
		private TextBox tbEmail;
		private Button btnGetBestNr;
		public RichTextBox rtbRemoveLic;
		public Button btnGetLicense;

		public string encodeString(string text, string key)
        {
            text = text.Substring(0, 18);
            StringBuilder stringBuilder;
            string format;
            int i;
            int digits = 2;
            stringBuilder = new StringBuilder(100);
            format = string.Format("{{0:X{0}}}", digits);
            i = 0;
            if (0 < text.Length)
            {
                while (i < 19)
                {
                    if ((i > 0) && (i - ((i / 3)*3))== 0)
                    {
                        stringBuilder.Append("-");
                    }
                    uint keyChar = (uint)key[i % key.Length];
                    uint encoded = (uint)text[i] ^ keyChar;
                    stringBuilder.Append(string.Format(format, encoded));
                    i++;
                    if (i >= text.Length)
                    {
                        break;
                    }
                }
            }
            return stringBuilder.ToString();
        }

		public string decodeString(string text, string key)
        {
            int i;
            StringBuilder stringBuilder;
            text = System.Text.RegularExpressions.Regex.Replace(text, "-", "");
            stringBuilder = new StringBuilder(100);
            i = 0;
            while (i < text.Length)
            {
                int result;
                int index = i / 2;
                if (!int.TryParse(text.Substring(i, 2), System.Globalization.NumberStyles.HexNumber, null, out result))
                {
                    throw new ArgumentException("Fehler beim encodieren", text);
                }
                try
                {
                    stringBuilder.Append(char.ConvertFromUtf32(key[index % key.Length] ^ result));
                }
                catch (ArgumentOutOfRangeException)
                {
                    throw new ArgumentException("Fehler beim encodieren", text);
                }
                i += 2;
            }
            return stringBuilder.ToString();
        }

		private void tbEmail_TextChanged(object sender, EventArgs e)
        {
            if ((System.Text.RegularExpressions.Regex.IsMatch(tbEmail.Text, ".*?@[^.]+[.][a-zA-Z]+$") && System.Text.RegularExpressions.Regex.IsMatch(tbBestNr.Text, "^[^-]{6}-[0-9A-Z]{4}$")))
            {
                btnGetLicense.Enabled = true;
                btnGetBestNr.Enabled = false;
                return;
            }
            btnGetLicense.Enabled = false;
            btnGetBestNr.Enabled = true;
        }

		private void tbBestNr_KeyUp(object sender, KeyEventArgs e)
        {
            tbBestNr.Text = tbBestNr.Text.ToUpper();
            if ((e.KeyValue == 8) && (tbBestNr.Text.Length == 6))
            {
                tbBestNr.Text = tbBestNr.Text.Substring(0, tbBestNr.Text.Length - 1);
            }
            if ((tbBestNr.Text.Length == 6) && (e.KeyValue != 8))
            {
                TextBox applicationVersionBox = tbBestNr;
                applicationVersionBox.Text = applicationVersionBox.Text + "-";
            }
            tbBestNr.SelectionStart = tbBestNr.Text.Length;
        }

		private void tbLicense_TextChanged(object sender, EventArgs e)
        {
            tbLicense.Text = tbLicense.Text.ToUpper();
            if ((System.Text.RegularExpressions.Regex.IsMatch(tbLicense.Text, ".*?[0-9A-F]{6}$") && (tbLicense.Text.Length < 41)))
            {
                TextBox tmpBox = tbLicense;
                tmpBox.Text = tmpBox.Text + "-";
            }
            tbLicense.SelectionStart = tbLicense.Text.Length;
            System.Text.RegularExpressions.Regex.IsMatch(tbLicense.Text, "[0-9A-F-]{6}");
        }

		private void DownloadForm_Load()
        {
            string text = null;
            string bestNrCheck = null;
            string hwid = null;
            string bestNr = null;
            string lic = null;
            string state = null;
            string email = null;
            string remoteErr = null;
            string url = server + "/extras/ordering.php?product=" + "JALSAVAN-TimeTracker" + "&code=" + Uri.EscapeDataString(tbActivation.Text) + "&bestnr=" + Uri.EscapeDataString(tbBestNr.Text) + "&mail=" + Uri.EscapeDataString(tbEmail.Text);
            text = "";
            try
            {
                WebRequest myRequest = WebRequest.Create(url);
                WebResponse myResponse = myRequest.GetResponse();
                System.IO.StreamReader streamReader = new System.IO.StreamReader(myResponse.GetResponseStream());
                var remote = streamReader.ReadToEnd();
                streamReader.Close();
                state = System.Text.RegularExpressions.Regex.Replace(remote, ".*?<status>(.*?)</status>.*$", "$1", System.Text.RegularExpressions.RegexOptions.Singleline);
                email = System.Text.RegularExpressions.Regex.Replace(remote, ".*?<mail>(.*?)</mail>.*$", "$1", System.Text.RegularExpressions.RegexOptions.Singleline);
                hwid = System.Text.RegularExpressions.Regex.Replace(remote, ".*?<hwid>(.*?)</hwid>.*$", "$1", System.Text.RegularExpressions.RegexOptions.Singleline);
                bestNr = System.Text.RegularExpressions.Regex.Replace(remote, ".*?<best>(.*?)</best>.*$", "$1", System.Text.RegularExpressions.RegexOptions.Singleline);
                lic = System.Text.RegularExpressions.Regex.Replace(remote, ".*?<lic>(.*?)</lic>.*$", "$1", System.Text.RegularExpressions.RegexOptions.Singleline);
                bestNrCheck = System.Text.RegularExpressions.Regex.Replace(remote, ".*?<best>(.*?)</best>.*$", "$1", System.Text.RegularExpressions.RegexOptions.Singleline);
                if (System.Text.RegularExpressions.Regex.IsMatch(remote, "<error>.*?</error>.*$", System.Text.RegularExpressions.RegexOptions.Singleline))
                {
                    remoteErr = System.Text.RegularExpressions.Regex.Replace(remote, ".*?<error>(.*?)</error.*$", "$1", System.Text.RegularExpressions.RegexOptions.Singleline);
                    if (remoteErr.Equals("maxlicsreached"))
                    {
                        MessageBox.Show("Das Programm wurde bereits auf 3 Rechnern aktiviert. Wenn das Programm auf diesem Rechner aktiviert werden soll, muss die Lizenz zuerst " + "auf einem anderen Rechner deaktiviert werden.");
                    }
                    else
                    {
                        MessageBox.Show("Ein Fehler ist aufgetreten:\r\n" + System.Text.RegularExpressions.Regex.Replace(remote, ".*?<error>(.*?)</error>.*$", "$1", System.Text.RegularExpressions.RegexOptions.Singleline));
                    }
                }
                else if (!state.Equals("purchased") && (System.Text.RegularExpressions.Regex.IsMatch(remote, "<status>new</status>.*$", System.Text.RegularExpressions.RegexOptions.Singleline) || System.Text.RegularExpressions.Regex.IsMatch(remote, "<status>unavailable</status>.*$", System.Text.RegularExpressions.RegexOptions.Singleline)))
                {
                    Process.Start(server + "/jalsavan-timetracker.php?product=" + "JALSAVAN-TimeTracker" + "&code=" + Uri.EscapeDataString(tbActivation.Text) + "&bestnr=" + Uri.EscapeDataString(tbBestNr.Text) + "&mail=" + Uri.EscapeDataString(tbEmail.Text));
                }
                else if (state.Equals("pending") || state.Equals("unpurchased"))
                {

                    text = "Die Transaktion zum Kauf der Lizenz wurde noch nicht bestätigt.\r\nDer Lizenzschlüssel kann Ihnen ";
                    text += "erst nach bestätigten Zahlungseingang zugestellt werden.\r\nSollte dieser Umstand aus Ihrer Sicht ";
                    text += "ungerechtfertigt sein, setzen Sie sich bitte umgehend mit uns in Verbindung.\r\n";
                    MessageBox.Show(text);
                }
                else if (!tbActivation.Text.Equals(hwid))
                {
                    text = "Die Lizenz für dieses Programm wurde bereits auf einem anderen Rechner aktiviert.\r\n";
                    text += "Bevor die Vollversion auf diesem Rechner aktiviert werden kann, muss die Lizenz auf dem anderen Rechner zuerst deinstalliert werden.\r\n";

                    MessageBox.Show(text);
                }
                else
                {
                    if (!tbBestNr.Text.Equals(bestNrCheck))
                    {
                        if (!tbBestNr.Text.Equals(""))
                        {
                            text = "Sie haben bereits eine Lizenz für diesen Rechner erworben, jedoch eine falsche Bestellnummer angegeben.\r\n";
                            text += "Ihre Eingabe wird jetzt durch die richtige Bestellnummer ersetz.\r\n";
                            MessageBox.Show(text);
                        }
                        tbBestNr.Text = bestNrCheck;
                    }
                    if (!tbEmail.Text.Equals(email))
                    {
                        if (!tbEmail.Text.Equals(""))
                        {
                            text = "Das Programm wurde mit einer anderen E-Mail-Adresse wie oben angegeben lizenziert.\r\nDer Lizenzschlüssel ";
                            text += "wird an die in der Datenbank hinterlegten Adresse " + email + " geschickt.\r\nBitte tragen Sie ";
                            text += "diese E-Mail-Adresse auch im Aktivierungsassistenten ein, da die Freischaltung sonst nicht funktioniert.\r\n";
                            MessageBox.Show(text);
                        }
                        tbEmail.Text = email;
                    }
                    if (!tbBestNr.Text.Equals(bestNr))
                    {
                        text = "Das Programm wurde richtig lizenziert, jedoch unter einer anderen Bestellnummer.\r\n";
                        text += "Die richtige Bestellnummer lautet: " + bestNr + "\r\n";
                        text += "Bitte notieren Sie sich diese Bestellnummer für diesen Rechner.\r\n";
                        MessageBox.Show(text);
                        tbBestNr.Text = bestNr;
                    }
                    if (!lic.Equals(""))
                    {
                        tbLicense.Text = lic;
                        btnActivation_Click(tbLicense, null);
                    }
                }
            }
            catch (Exception)
            {
                text = "\r\nDieser Rechner scheint nicht mit dem Internet verbunden zu sein. Für die Li- zenzierung ist eine Internetverbindung aber zwingend notwendig. ";
                text += "Notieren Sie sich daher die folgenden Werte: \r\n\r\nE-Mail-Adresse:\t   " + tbEmail.Text + "\r\nBestellNr:\t\t   " + tbBestNr.Text + "\r\nAktivierungsschlüssel: ";
                text += tbActivation.Text + "\r\n\r\nGehen Sie mit einem internetfähigen Rechner auf unsere Homepage\r\n\r\n" + server + "/lizenzaktivierung.php\r\n\r\n";
                text += "Geben Sie dort Ihre E-Mail-Adresse, den notierten Aktivierungsschlüssel und die Bestellnr. in die gleichnamigen Felder ein.\r\nNach Abschluss des ";
                text += "Aktivierungsprozesses wird Ihnen der Lizenzschlüssel per Mail zugeschickt. Tragen Sie den Lizenzschlüssel in das gleichnahmige Feld des Aktivierungsassistenten ";
                text += "ein und schalten Sie die Vollversion mit dem Button 'Vollversion jetzt aktivieren' frei.";
                MsgBox ms = new MsgBox();
                ms.lMsgBox.Text = text;
                ms.ShowDialog();
                panelOffline.Visible = true;
                tbLicense.ReadOnly = false;
                tbLicense.Text = "";
            }
        }
		
		private void btnActivation_Click(object sender, EventArgs e)
        {
            string machineName = SystemInformation.ComputerName.ToString();
            if (!tbLicense.Text.Equals(""))
            {
                Microsoft.Win32.RegistryKey registryKey;
                string compName;
                string part1;
                byte[] bytes;
                string verifyKey;
                string lizEnd = tbLicense.Text.Substring(tbLicense.Text.Length - 6);
                string lic = decodeString(tbLicense.Text.Substring(0, tbLicense.Text.Length - 7), tbEmail.Text);
                verifyKey = System.Text.RegularExpressions.Regex.Replace(lic, "^(\\d+\\|)([^|]+).*$", "$1$2");
                compName = System.Text.RegularExpressions.Regex.Replace(lic, "\\d+\\|([^|]+).*$", "$1");
                if (machineName.Length > compName.Length)
                {
                    machineName = machineName.Substring(0, compName.Length);
                }
                bytes = System.Text.Encoding.ASCII.GetBytes(verifyKey);
                part1 = System.BitConverter.ToString(new System.Security.Cryptography.MD5CryptoServiceProvider().ComputeHash(bytes));
                part1 = System.Text.RegularExpressions.Regex.Replace(part1, "-", "");
                part1 = part1.Substring(0, 6);
                if (part1.Equals(lizEnd) && machineName.Equals(compName))
                {
                    registryKey = Microsoft.Win32.Registry.Users.OpenSubKey(".DEFAULT\\Software\\TimeTracker", true);
                    if (registryKey != null)
                    {
                        registryKey.SetValue("CustomerMail", tbEmail.Text);
                        registryKey.SetValue("License", tbLicense.Text);
                        registryKey.SetValue("HardwareId", tbActivation.Text);
                        registryKey.SetValue("OrderNo", tbBestNr.Text);
                        registryKey.Close();
                    }
                    Microsoft.Win32.RegistryKey registryKey1 = Microsoft.Win32.Registry.Users.CreateSubKey(".DEFAULT\\Software\\{" + System.Text.RegularExpressions.Regex.Replace(tbLicense.Text, "-", "") + "}");
                    if (registryKey1 != null)
                    {
                        registryKey1.SetValue("{" + System.Text.RegularExpressions.Regex.Replace(tbLicense.Text, "-", "") + "}", "63");
                        registryKey1.Close();
                    }
                    MessageBox.Show("Vielen Dank für die Aktivierung von " + "JALSAVAN-TimeTracker" + ".\r\n" + "Mit der Aktivierung stehen Ihnen jetzt alle Funktionen uneingeschränkt zur Verfügung.");
                    Close();
                }
                else
                {
                    MessageBox.Show("Der Lizenzcode kann nicht verifiziert werden.\r\nDie Freischaltung der Vollversion wird abgebrochen.", "Lizenzierung fehlgeschlagen");
                }
            }
        }

		public bool initializeFields()
        {
            Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.Users.OpenSubKey(".DEFAULT\\Software\\TimeTracker", true);
            if (registryKey != null)
            {
                tbEmail.Text = registryKey.GetValue("CustomerMail", "").ToString();
                tbLicense.Text = registryKey.GetValue("License", "").ToString();
                string lic = registryKey.GetValue("HardwareId", "").ToString();
                string licPart1;
                if (lic.Length > 41)
                {
                    licPart1 = lic.Substring(0, 41);
                }
                else
                {
                    licPart1 = lic;
                }
                tbActivation.Text = licPart1;
                tbBestNr.Text = registryKey.GetValue("OrderNo", "").ToString();
            }
            string machineName = System.Windows.Forms.SystemInformation.ComputerName.ToString() + "|" + "Agility-JALSAVAN-TimeTracker";
            string keyString = "ijrf38jnWcverüäqkjre98qnFfn%§jcep9ösajrfß0";
            string text = encodeString(machineName, keyString);
            if (tbActivation.Text.Equals(""))
            {
                tbActivation.Text = text;
                Microsoft.Win32.RegistryKey registryKey2 = Microsoft.Win32.Registry.Users.OpenSubKey(".DEFAULT\\Software\\TimeTracker", true);
                if (registryKey2 != null)
                {
                    registryKey2.SetValue("HardwareId", text.Substring(0, 41));
                }
            }
            if (registryKey != null)
            {
                registryKey.Close();
            }
            if (!tbActivation.Text.Equals("") && !text.Equals(tbActivation.Text))
            {
                rtbRemoveLic.Visible = false;
                btnGetLicense.Text = "Vollversion jetzt aktivieren";
                this.Text = "Programm aktivieren";
                tbLicense.Text = "";
                Microsoft.Win32.RegistryKey registryKey3 = Microsoft.Win32.Registry.Users.OpenSubKey(".DEFAULT\\Software\\TimeTracker", true);
                if (registryKey3 != null)
                {
                    registryKey3.DeleteValue("License", false);
                    registryKey3.DeleteValue("HardwareId", false);
                    registryKey3.Close();
                }
            }
            else
            {
                decodeString(tbLicense.Text, tbEmail.Text);
                if (!tbBestNr.Text.Equals("") && !tbLicense.Text.Equals("") && decodeString(tbLicense.Text, tbEmail.Text).StartsWith("63"))
                {
                    rtbRemoveLic.Visible = true;
                    panelOffline.Visible = true;
                    btnGetLicense.Text = "Lizenz freigeben";
                    this.Text = "Vollversion deaktivieren";
                    return true;
                }
                rtbRemoveLic.Visible = false;
                panelOffline.Visible = false;
                btnGetLicense.Text = "Vollversion jetzt aktivieren";
                this.Text = "Programm aktivieren";
            }
            return false;
        }

		public bool chkActivation()
        {
            Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.Users.OpenSubKey(".DEFAULT\\Software\\TimeTracker", true);
            string empty = "";
            string lic = "";
            string nr = "";
            string text = empty;
            nr = empty;
            lic = empty;
            if (registryKey != null)
            {
                text = registryKey.GetValue("CustomerMail", empty).ToString();
                string value = registryKey.GetValue("HardwareId", "").ToString();
                string hwidPart;
                if (value.Length > 41)
                {
                    hwidPart = value.Substring(0, 41);
                }
                else
                {
                    hwidPart = value;
                }
                nr = hwidPart;
                lic = registryKey.GetValue("License", "").ToString();
                registryKey.GetValue("OrderNo", "").ToString();
                registryKey.Close();
            }
            string machineName = System.Windows.Forms.SystemInformation.ComputerName.ToString() + "|" + "Agility-JALSAVAN-TimeTracker";
            string keyString = "ijrf38jnWcverüäqkjre98qnFfn%§jcep9ösajrfß0";
            string currentHwid = encodeString(machineName, keyString);
            if (!nr.Equals("") && !nr.Equals(currentHwid))
            {
                return false;
            }
            if (!lic.Equals("") && decodeString(lic, text).StartsWith("63"))
            {
                return true;
            }
            return false;
        }
        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
                return;
            }
            base.Dispose(false);
        }
    }
}
