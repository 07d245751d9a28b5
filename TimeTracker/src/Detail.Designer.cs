using System;
using System.Windows.Forms;
using DBFramework;

namespace TimeTracker
{
    partial class Detail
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Detail));
            this.gbHfDetail = new System.Windows.Forms.GroupBox();
            this.lbHfd = new System.Windows.Forms.ListBox();
            this.btnHfdCancel = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbHfdVerband = new System.Windows.Forms.ComboBox();
            this.tbHfdTelefon = new System.Windows.Forms.TextBox();
            this.mtbHfdGeburtstag = new System.Windows.Forms.MaskedTextBox();
            this.tbHfdVerein = new System.Windows.Forms.TextBox();
            this.btnHfdSave = new System.Windows.Forms.Button();
            this.label19 = new System.Windows.Forms.Label();
            this.tbHfdEmail = new System.Windows.Forms.TextBox();
            this.label85 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.tbHfdPlz = new System.Windows.Forms.TextBox();
            this.tbHfdOrt = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.tbHfdAdr = new System.Windows.Forms.TextBox();
            this.dpHfdGeburtstag = new System.Windows.Forms.DateTimePicker();
            this.tbHfdName = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.gbHfdGeschlecht = new System.Windows.Forms.GroupBox();
            this.rbHfdFrau = new System.Windows.Forms.RadioButton();
            this.rbHfdMann = new System.Windows.Forms.RadioButton();
            this.label12 = new System.Windows.Forms.Label();
            this.tbHfdMtglNr = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.tbHfdVorname = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.gbHd = new System.Windows.Forms.GroupBox();
            this.lbHd = new System.Windows.Forms.ListBox();
            this.pEinmessen = new System.Windows.Forms.Panel();
            this.gbEinmessen = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.btnEinmessenPrt = new System.Windows.Forms.Button();
            this.label16 = new System.Windows.Forms.Label();
            this.tbSchulterhoehe = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lHdId = new System.Windows.Forms.Label();
            this.tbHdBiPrfg = new System.Windows.Forms.TextBox();
            this.gbHdBesitzer = new System.Windows.Forms.GroupBox();
            this.tbHdBesitzerName = new System.Windows.Forms.TextBox();
            this.label112 = new System.Windows.Forms.Label();
            this.tbHdBesitzerVorname = new System.Windows.Forms.TextBox();
            this.label113 = new System.Windows.Forms.Label();
            this.tbHdBesitzerMtglNr = new System.Windows.Forms.TextBox();
            this.label114 = new System.Windows.Forms.Label();
            this.tbHdTierarzt = new System.Windows.Forms.TextBox();
            this.label115 = new System.Windows.Forms.Label();
            this.gbHdGeschlecht = new System.Windows.Forms.GroupBox();
            this.rbHdHuendin = new System.Windows.Forms.RadioButton();
            this.rbHdRüde = new System.Windows.Forms.RadioButton();
            this.mtbHdImpfdatum = new System.Windows.Forms.MaskedTextBox();
            this.mtbHdWurftag = new System.Windows.Forms.MaskedTextBox();
            this.label101 = new System.Windows.Forms.Label();
            this.label99 = new System.Windows.Forms.Label();
            this.tbHdZbNr = new System.Windows.Forms.TextBox();
            this.label100 = new System.Windows.Forms.Label();
            this.tbHdTaetoNr = new System.Windows.Forms.TextBox();
            this.label111 = new System.Windows.Forms.Label();
            this.tbHdLbNr = new System.Windows.Forms.TextBox();
            this.dpHdImpfdatum = new System.Windows.Forms.DateTimePicker();
            this.label110 = new System.Windows.Forms.Label();
            this.gbHdGroesse = new System.Windows.Forms.GroupBox();
            this.rbHdClass2 = new System.Windows.Forms.RadioButton();
            this.rbHdClass1 = new System.Windows.Forms.RadioButton();
            this.rbHdClass3 = new System.Windows.Forms.RadioButton();
            this.label109 = new System.Windows.Forms.Label();
            this.btnHdSave = new System.Windows.Forms.Button();
            this.btnHdDelete = new System.Windows.Forms.Button();
            this.label102 = new System.Windows.Forms.Label();
            this.tbHdChipNr = new System.Windows.Forms.TextBox();
            this.tbHdFarbe = new System.Windows.Forms.TextBox();
            this.label103 = new System.Windows.Forms.Label();
            this.dpHdWurftag = new System.Windows.Forms.DateTimePicker();
            this.tbHdName = new System.Windows.Forms.TextBox();
            this.label105 = new System.Windows.Forms.Label();
            this.label107 = new System.Windows.Forms.Label();
            this.tbHdNameZusatz = new System.Windows.Forms.TextBox();
            this.label108 = new System.Windows.Forms.Label();
            this.tbHdRasse = new System.Windows.Forms.TextBox();
            this.gbLr = new System.Windows.Forms.GroupBox();
            this.cbLrInternational = new System.Windows.Forms.CheckBox();
            this.btnLrCancel = new System.Windows.Forms.Button();
            this.lbLr = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbLrVerband = new System.Windows.Forms.ComboBox();
            this.tbLrTelefon = new System.Windows.Forms.TextBox();
            this.btnLrSave = new System.Windows.Forms.Button();
            this.tbLrEmail = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.tbLrPlz = new System.Windows.Forms.TextBox();
            this.tbLrOrt = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbLrAdresse = new System.Windows.Forms.TextBox();
            this.tbLrNachname = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.tbLrVorname = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.gbHfDetail.SuspendLayout();
            this.gbHfdGeschlecht.SuspendLayout();
            this.gbHd.SuspendLayout();
            this.pEinmessen.SuspendLayout();
            this.gbEinmessen.SuspendLayout();
            this.gbHdBesitzer.SuspendLayout();
            this.gbHdGeschlecht.SuspendLayout();
            this.gbHdGroesse.SuspendLayout();
            this.gbLr.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbHfDetail
            // 
            this.gbHfDetail.Controls.Add(this.lbHfd);
            this.gbHfDetail.Controls.Add(this.btnHfdCancel);
            this.gbHfDetail.Controls.Add(this.label3);
            this.gbHfDetail.Controls.Add(this.label2);
            this.gbHfDetail.Controls.Add(this.cbHfdVerband);
            this.gbHfDetail.Controls.Add(this.tbHfdTelefon);
            this.gbHfDetail.Controls.Add(this.mtbHfdGeburtstag);
            this.gbHfDetail.Controls.Add(this.tbHfdVerein);
            this.gbHfDetail.Controls.Add(this.btnHfdSave);
            this.gbHfDetail.Controls.Add(this.label19);
            this.gbHfDetail.Controls.Add(this.tbHfdEmail);
            this.gbHfDetail.Controls.Add(this.label85);
            this.gbHfDetail.Controls.Add(this.label20);
            this.gbHfDetail.Controls.Add(this.tbHfdPlz);
            this.gbHfDetail.Controls.Add(this.tbHfdOrt);
            this.gbHfDetail.Controls.Add(this.label18);
            this.gbHfDetail.Controls.Add(this.tbHfdAdr);
            this.gbHfDetail.Controls.Add(this.dpHfdGeburtstag);
            this.gbHfDetail.Controls.Add(this.tbHfdName);
            this.gbHfDetail.Controls.Add(this.label8);
            this.gbHfDetail.Controls.Add(this.gbHfdGeschlecht);
            this.gbHfDetail.Controls.Add(this.label12);
            this.gbHfDetail.Controls.Add(this.tbHfdMtglNr);
            this.gbHfDetail.Controls.Add(this.label13);
            this.gbHfDetail.Controls.Add(this.label14);
            this.gbHfDetail.Controls.Add(this.tbHfdVorname);
            this.gbHfDetail.Controls.Add(this.label15);
            this.gbHfDetail.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbHfDetail.Location = new System.Drawing.Point(12, 12);
            this.gbHfDetail.Name = "gbHfDetail";
            this.gbHfDetail.Size = new System.Drawing.Size(407, 430);
            this.gbHfDetail.TabIndex = 3;
            this.gbHfDetail.TabStop = false;
            this.gbHfDetail.Text = "Hundeführer";
            this.gbHfDetail.Visible = false;
            // 
            // lbHfd
            // 
            this.lbHfd.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbHfd.FormattingEnabled = true;
            this.lbHfd.ItemHeight = 15;
            this.lbHfd.Location = new System.Drawing.Point(330, 20);
            this.lbHfd.Name = "lbHfd";
            this.lbHfd.Size = new System.Drawing.Size(71, 19);
            this.lbHfd.TabIndex = 117;
            this.lbHfd.TabStop = false;
            this.lbHfd.Visible = false;
            // 
            // btnHfdCancel
            // 
            this.btnHfdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHfdCancel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnHfdCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnHfdCancel.Image")));
            this.btnHfdCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnHfdCancel.Location = new System.Drawing.Point(8, 391);
            this.btnHfdCancel.Name = "btnHfdCancel";
            this.btnHfdCancel.Size = new System.Drawing.Size(103, 33);
            this.btnHfdCancel.TabIndex = 75;
            this.btnHfdCancel.Text = "Abbrechen";
            this.btnHfdCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnHfdCancel.UseVisualStyleBackColor = true;
            this.btnHfdCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(155, 248);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(42, 14);
            this.label3.TabIndex = 116;
            this.label3.Text = "E-Mail:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(79, 205);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 14);
            this.label2.TabIndex = 115;
            this.label2.Text = "Wohnort:";
            // 
            // cbHfdVerband
            // 
            this.cbHfdVerband.BackColor = System.Drawing.Color.SeaShell;
            this.cbHfdVerband.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbHfdVerband.FormattingEnabled = true;
            this.cbHfdVerband.Location = new System.Drawing.Point(199, 81);
            this.cbHfdVerband.Name = "cbHfdVerband";
            this.cbHfdVerband.Size = new System.Drawing.Size(201, 22);
            this.cbHfdVerband.TabIndex = 63;
            this.cbHfdVerband.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHfdName_KeyUp);
            // 
            // tbHfdTelefon
            // 
            this.tbHfdTelefon.BackColor = System.Drawing.SystemColors.Window;
            this.tbHfdTelefon.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHfdTelefon.Location = new System.Drawing.Point(9, 264);
            this.tbHfdTelefon.Name = "tbHfdTelefon";
            this.tbHfdTelefon.Size = new System.Drawing.Size(138, 20);
            this.tbHfdTelefon.TabIndex = 72;
            this.tbHfdTelefon.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHfdName_KeyUp);
            // 
            // mtbHfdGeburtstag
            // 
            this.mtbHfdGeburtstag.BackColor = System.Drawing.Color.SeaShell;
            this.mtbHfdGeburtstag.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mtbHfdGeburtstag.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mtbHfdGeburtstag.Location = new System.Drawing.Point(201, 127);
            this.mtbHfdGeburtstag.Mask = "00/00/0000";
            this.mtbHfdGeburtstag.Name = "mtbHfdGeburtstag";
            this.mtbHfdGeburtstag.Size = new System.Drawing.Size(60, 13);
            this.mtbHfdGeburtstag.TabIndex = 65;
            this.mtbHfdGeburtstag.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.mtbHfdGeburtstag.ValidatingType = typeof(System.DateTime);
            // 
            // tbHfdVerein
            // 
            this.tbHfdVerein.BackColor = System.Drawing.Color.SeaShell;
            this.tbHfdVerein.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHfdVerein.Location = new System.Drawing.Point(9, 124);
            this.tbHfdVerein.Name = "tbHfdVerein";
            this.tbHfdVerein.Size = new System.Drawing.Size(179, 20);
            this.tbHfdVerein.TabIndex = 64;
            this.tbHfdVerein.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHfdName_KeyUp);
            // 
            // btnHfdSave
            // 
            this.btnHfdSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHfdSave.Enabled = false;
            this.btnHfdSave.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnHfdSave.Image = ((System.Drawing.Image)(resources.GetObject("btnHfdSave.Image")));
            this.btnHfdSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnHfdSave.Location = new System.Drawing.Point(230, 391);
            this.btnHfdSave.Name = "btnHfdSave";
            this.btnHfdSave.Size = new System.Drawing.Size(168, 33);
            this.btnHfdSave.TabIndex = 74;
            this.btnHfdSave.Text = "Hundeführer anlegen";
            this.btnHfdSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnHfdSave.UseVisualStyleBackColor = true;
            this.btnHfdSave.Click += new System.EventHandler(this.btnHfdSave_Click);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label19.Location = new System.Drawing.Point(7, 108);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(43, 14);
            this.label19.TabIndex = 81;
            this.label19.Text = "Verein";
            // 
            // tbHfdEmail
            // 
            this.tbHfdEmail.BackColor = System.Drawing.SystemColors.Window;
            this.tbHfdEmail.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHfdEmail.Location = new System.Drawing.Point(157, 264);
            this.tbHfdEmail.Name = "tbHfdEmail";
            this.tbHfdEmail.Size = new System.Drawing.Size(243, 20);
            this.tbHfdEmail.TabIndex = 73;
            this.tbHfdEmail.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHfdName_KeyUp);
            // 
            // label85
            // 
            this.label85.AutoSize = true;
            this.label85.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label85.Location = new System.Drawing.Point(7, 248);
            this.label85.Name = "label85";
            this.label85.Size = new System.Drawing.Size(51, 14);
            this.label85.TabIndex = 78;
            this.label85.Text = "Telefon:";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label20.Location = new System.Drawing.Point(7, 205);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(26, 14);
            this.label20.TabIndex = 76;
            this.label20.Text = "Plz:";
            // 
            // tbHfdPlz
            // 
            this.tbHfdPlz.BackColor = System.Drawing.SystemColors.Window;
            this.tbHfdPlz.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHfdPlz.Location = new System.Drawing.Point(9, 221);
            this.tbHfdPlz.Name = "tbHfdPlz";
            this.tbHfdPlz.Size = new System.Drawing.Size(63, 20);
            this.tbHfdPlz.TabIndex = 70;
            this.tbHfdPlz.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHfdName_KeyUp);
            // 
            // tbHfdOrt
            // 
            this.tbHfdOrt.BackColor = System.Drawing.SystemColors.Window;
            this.tbHfdOrt.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHfdOrt.Location = new System.Drawing.Point(82, 221);
            this.tbHfdOrt.Name = "tbHfdOrt";
            this.tbHfdOrt.Size = new System.Drawing.Size(317, 20);
            this.tbHfdOrt.TabIndex = 71;
            this.tbHfdOrt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHfdName_KeyUp);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label18.Location = new System.Drawing.Point(7, 162);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(93, 14);
            this.label18.TabIndex = 72;
            this.label18.Text = "Straße, Hausnr.:";
            // 
            // tbHfdAdr
            // 
            this.tbHfdAdr.BackColor = System.Drawing.SystemColors.Window;
            this.tbHfdAdr.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHfdAdr.Location = new System.Drawing.Point(9, 178);
            this.tbHfdAdr.Name = "tbHfdAdr";
            this.tbHfdAdr.Size = new System.Drawing.Size(391, 20);
            this.tbHfdAdr.TabIndex = 69;
            this.tbHfdAdr.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHfdName_KeyUp);
            // 
            // dpHfdGeburtstag
            // 
            this.dpHfdGeburtstag.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dpHfdGeburtstag.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dpHfdGeburtstag.Location = new System.Drawing.Point(199, 125);
            this.dpHfdGeburtstag.Name = "dpHfdGeburtstag";
            this.dpHfdGeburtstag.Size = new System.Drawing.Size(94, 20);
            this.dpHfdGeburtstag.TabIndex = 66;
            this.dpHfdGeburtstag.TabStop = false;
            this.dpHfdGeburtstag.ValueChanged += new System.EventHandler(this.dpHfdGeburtstag_ValueChanged);
            // 
            // tbHfdName
            // 
            this.tbHfdName.BackColor = System.Drawing.Color.SeaShell;
            this.tbHfdName.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHfdName.Location = new System.Drawing.Point(9, 38);
            this.tbHfdName.Name = "tbHfdName";
            this.tbHfdName.Size = new System.Drawing.Size(179, 20);
            this.tbHfdName.TabIndex = 60;
            this.tbHfdName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHfdName_KeyUp);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(199, 65);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(53, 14);
            this.label8.TabIndex = 65;
            this.label8.Text = "Verband";
            // 
            // gbHfdGeschlecht
            // 
            this.gbHfdGeschlecht.Controls.Add(this.rbHfdFrau);
            this.gbHfdGeschlecht.Controls.Add(this.rbHfdMann);
            this.gbHfdGeschlecht.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbHfdGeschlecht.Location = new System.Drawing.Point(303, 108);
            this.gbHfdGeschlecht.Name = "gbHfdGeschlecht";
            this.gbHfdGeschlecht.Size = new System.Drawing.Size(97, 65);
            this.gbHfdGeschlecht.TabIndex = 46;
            this.gbHfdGeschlecht.TabStop = false;
            this.gbHfdGeschlecht.Text = "Geschlecht";
            // 
            // rbHfdFrau
            // 
            this.rbHfdFrau.AutoSize = true;
            this.rbHfdFrau.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbHfdFrau.Location = new System.Drawing.Point(9, 38);
            this.rbHfdFrau.Name = "rbHfdFrau";
            this.rbHfdFrau.Size = new System.Drawing.Size(65, 18);
            this.rbHfdFrau.TabIndex = 68;
            this.rbHfdFrau.TabStop = true;
            this.rbHfdFrau.Text = "weiblich";
            this.rbHfdFrau.UseVisualStyleBackColor = true;
            // 
            // rbHfdMann
            // 
            this.rbHfdMann.AutoSize = true;
            this.rbHfdMann.Checked = true;
            this.rbHfdMann.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbHfdMann.Location = new System.Drawing.Point(9, 17);
            this.rbHfdMann.Name = "rbHfdMann";
            this.rbHfdMann.Size = new System.Drawing.Size(67, 18);
            this.rbHfdMann.TabIndex = 67;
            this.rbHfdMann.TabStop = true;
            this.rbHfdMann.Text = "männlich";
            this.rbHfdMann.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(199, 108);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(69, 14);
            this.label12.TabIndex = 63;
            this.label12.Text = "Geburtstag";
            // 
            // tbHfdMtglNr
            // 
            this.tbHfdMtglNr.BackColor = System.Drawing.Color.SeaShell;
            this.tbHfdMtglNr.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHfdMtglNr.Location = new System.Drawing.Point(9, 81);
            this.tbHfdMtglNr.Name = "tbHfdMtglNr";
            this.tbHfdMtglNr.Size = new System.Drawing.Size(179, 20);
            this.tbHfdMtglNr.TabIndex = 62;
            this.tbHfdMtglNr.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHfdName_KeyUp);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new System.Drawing.Point(7, 65);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(48, 14);
            this.label13.TabIndex = 60;
            this.label13.Text = "Mitg.Nr.";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new System.Drawing.Point(7, 22);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(64, 14);
            this.label14.TabIndex = 59;
            this.label14.Text = "Nachname";
            // 
            // tbHfdVorname
            // 
            this.tbHfdVorname.BackColor = System.Drawing.Color.SeaShell;
            this.tbHfdVorname.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHfdVorname.Location = new System.Drawing.Point(199, 38);
            this.tbHfdVorname.Name = "tbHfdVorname";
            this.tbHfdVorname.Size = new System.Drawing.Size(201, 20);
            this.tbHfdVorname.TabIndex = 61;
            this.tbHfdVorname.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHfdName_KeyUp);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label15.Location = new System.Drawing.Point(199, 22);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(57, 14);
            this.label15.TabIndex = 55;
            this.label15.Text = "Vorname";
            // 
            // gbHd
            // 
            this.gbHd.Controls.Add(this.lbHd);
            this.gbHd.Controls.Add(this.pEinmessen);
            this.gbHd.Controls.Add(this.label5);
            this.gbHd.Controls.Add(this.lHdId);
            this.gbHd.Controls.Add(this.tbHdBiPrfg);
            this.gbHd.Controls.Add(this.gbHdBesitzer);
            this.gbHd.Controls.Add(this.gbHdGeschlecht);
            this.gbHd.Controls.Add(this.mtbHdImpfdatum);
            this.gbHd.Controls.Add(this.mtbHdWurftag);
            this.gbHd.Controls.Add(this.label101);
            this.gbHd.Controls.Add(this.label99);
            this.gbHd.Controls.Add(this.tbHdZbNr);
            this.gbHd.Controls.Add(this.label100);
            this.gbHd.Controls.Add(this.tbHdTaetoNr);
            this.gbHd.Controls.Add(this.label111);
            this.gbHd.Controls.Add(this.tbHdLbNr);
            this.gbHd.Controls.Add(this.dpHdImpfdatum);
            this.gbHd.Controls.Add(this.label110);
            this.gbHd.Controls.Add(this.gbHdGroesse);
            this.gbHd.Controls.Add(this.label109);
            this.gbHd.Controls.Add(this.btnHdSave);
            this.gbHd.Controls.Add(this.btnHdDelete);
            this.gbHd.Controls.Add(this.label102);
            this.gbHd.Controls.Add(this.tbHdChipNr);
            this.gbHd.Controls.Add(this.tbHdFarbe);
            this.gbHd.Controls.Add(this.label103);
            this.gbHd.Controls.Add(this.dpHdWurftag);
            this.gbHd.Controls.Add(this.tbHdName);
            this.gbHd.Controls.Add(this.label105);
            this.gbHd.Controls.Add(this.label107);
            this.gbHd.Controls.Add(this.tbHdNameZusatz);
            this.gbHd.Controls.Add(this.label108);
            this.gbHd.Controls.Add(this.tbHdRasse);
            this.gbHd.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbHd.Location = new System.Drawing.Point(12, 12);
            this.gbHd.Name = "gbHd";
            this.gbHd.Size = new System.Drawing.Size(407, 430);
            this.gbHd.TabIndex = 4;
            this.gbHd.TabStop = false;
            this.gbHd.Text = "Hunde";
            this.gbHd.Visible = false;
            // 
            // lbHd
            // 
            this.lbHd.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbHd.FormattingEnabled = true;
            this.lbHd.ItemHeight = 15;
            this.lbHd.Location = new System.Drawing.Point(284, 15);
            this.lbHd.Name = "lbHd";
            this.lbHd.Size = new System.Drawing.Size(116, 19);
            this.lbHd.TabIndex = 93;
            this.lbHd.TabStop = false;
            this.lbHd.Visible = false;
            // 
            // pEinmessen
            // 
            this.pEinmessen.Controls.Add(this.gbEinmessen);
            this.pEinmessen.Location = new System.Drawing.Point(6, 337);
            this.pEinmessen.Name = "pEinmessen";
            this.pEinmessen.Size = new System.Drawing.Size(395, 89);
            this.pEinmessen.TabIndex = 114;
            this.pEinmessen.Visible = false;
            // 
            // gbEinmessen
            // 
            this.gbEinmessen.Controls.Add(this.button1);
            this.gbEinmessen.Controls.Add(this.btnEinmessenPrt);
            this.gbEinmessen.Controls.Add(this.label16);
            this.gbEinmessen.Controls.Add(this.tbSchulterhoehe);
            this.gbEinmessen.Controls.Add(this.label6);
            this.gbEinmessen.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbEinmessen.Location = new System.Drawing.Point(2, -1);
            this.gbEinmessen.Name = "gbEinmessen";
            this.gbEinmessen.Size = new System.Drawing.Size(392, 85);
            this.gbEinmessen.TabIndex = 1;
            this.gbEinmessen.TabStop = false;
            this.gbEinmessen.Text = "Einmess-Protokoll";
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button1.Location = new System.Drawing.Point(7, 54);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(132, 25);
            this.button1.TabIndex = 28;
            this.button1.Text = "Abbrechen";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // btnEinmessenPrt
            // 
            this.btnEinmessenPrt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnEinmessenPrt.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEinmessenPrt.Image = ((System.Drawing.Image)(resources.GetObject("btnEinmessenPrt.Image")));
            this.btnEinmessenPrt.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnEinmessenPrt.Location = new System.Drawing.Point(257, 54);
            this.btnEinmessenPrt.Name = "btnEinmessenPrt";
            this.btnEinmessenPrt.Size = new System.Drawing.Size(132, 25);
            this.btnEinmessenPrt.TabIndex = 27;
            this.btnEinmessenPrt.Text = "Protokoll Drucken";
            this.btnEinmessenPrt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEinmessenPrt.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label16.Location = new System.Drawing.Point(295, 26);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(24, 14);
            this.label16.TabIndex = 104;
            this.label16.Text = "cm";
            // 
            // tbSchulterhoehe
            // 
            this.tbSchulterhoehe.BackColor = System.Drawing.Color.SeaShell;
            this.tbSchulterhoehe.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbSchulterhoehe.Location = new System.Drawing.Point(227, 23);
            this.tbSchulterhoehe.Name = "tbSchulterhoehe";
            this.tbSchulterhoehe.Size = new System.Drawing.Size(62, 20);
            this.tbSchulterhoehe.TabIndex = 26;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(78, 26);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(141, 14);
            this.label6.TabIndex = 103;
            this.label6.Text = "Ermittelte Schulterhöhe:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(333, 348);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(20, 14);
            this.label5.TabIndex = 113;
            this.label5.Text = "ID:";
            // 
            // lHdId
            // 
            this.lHdId.Location = new System.Drawing.Point(352, 348);
            this.lHdId.Name = "lHdId";
            this.lHdId.Size = new System.Drawing.Size(41, 13);
            this.lHdId.TabIndex = 112;
            this.lHdId.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbHdBiPrfg
            // 
            this.tbHdBiPrfg.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHdBiPrfg.Location = new System.Drawing.Point(8, 155);
            this.tbHdBiPrfg.Name = "tbHdBiPrfg";
            this.tbHdBiPrfg.Size = new System.Drawing.Size(135, 20);
            this.tbHdBiPrfg.TabIndex = 10;
            this.tbHdBiPrfg.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHdName_KeyUp);
            // 
            // gbHdBesitzer
            // 
            this.gbHdBesitzer.Controls.Add(this.tbHdBesitzerName);
            this.gbHdBesitzer.Controls.Add(this.label112);
            this.gbHdBesitzer.Controls.Add(this.tbHdBesitzerVorname);
            this.gbHdBesitzer.Controls.Add(this.label113);
            this.gbHdBesitzer.Controls.Add(this.tbHdBesitzerMtglNr);
            this.gbHdBesitzer.Controls.Add(this.label114);
            this.gbHdBesitzer.Controls.Add(this.tbHdTierarzt);
            this.gbHdBesitzer.Controls.Add(this.label115);
            this.gbHdBesitzer.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbHdBesitzer.Location = new System.Drawing.Point(8, 232);
            this.gbHdBesitzer.Name = "gbHdBesitzer";
            this.gbHdBesitzer.Size = new System.Drawing.Size(391, 100);
            this.gbHdBesitzer.TabIndex = 21;
            this.gbHdBesitzer.TabStop = false;
            this.gbHdBesitzer.Text = "Eigentümer";
            // 
            // tbHdBesitzerName
            // 
            this.tbHdBesitzerName.BackColor = System.Drawing.Color.SeaShell;
            this.tbHdBesitzerName.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHdBesitzerName.Location = new System.Drawing.Point(6, 32);
            this.tbHdBesitzerName.Name = "tbHdBesitzerName";
            this.tbHdBesitzerName.Size = new System.Drawing.Size(174, 20);
            this.tbHdBesitzerName.TabIndex = 22;
            this.tbHdBesitzerName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHdName_KeyUp);
            // 
            // label112
            // 
            this.label112.AutoSize = true;
            this.label112.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label112.Location = new System.Drawing.Point(6, 17);
            this.label112.Name = "label112";
            this.label112.Size = new System.Drawing.Size(64, 14);
            this.label112.TabIndex = 103;
            this.label112.Text = "Nachname";
            // 
            // tbHdBesitzerVorname
            // 
            this.tbHdBesitzerVorname.BackColor = System.Drawing.Color.SeaShell;
            this.tbHdBesitzerVorname.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHdBesitzerVorname.Location = new System.Drawing.Point(188, 32);
            this.tbHdBesitzerVorname.Name = "tbHdBesitzerVorname";
            this.tbHdBesitzerVorname.Size = new System.Drawing.Size(197, 20);
            this.tbHdBesitzerVorname.TabIndex = 23;
            this.tbHdBesitzerVorname.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHdName_KeyUp);
            // 
            // label113
            // 
            this.label113.AutoSize = true;
            this.label113.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label113.Location = new System.Drawing.Point(188, 17);
            this.label113.Name = "label113";
            this.label113.Size = new System.Drawing.Size(57, 14);
            this.label113.TabIndex = 105;
            this.label113.Text = "Vorname";
            // 
            // tbHdBesitzerMtglNr
            // 
            this.tbHdBesitzerMtglNr.BackColor = System.Drawing.Color.SeaShell;
            this.tbHdBesitzerMtglNr.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHdBesitzerMtglNr.Location = new System.Drawing.Point(6, 72);
            this.tbHdBesitzerMtglNr.Name = "tbHdBesitzerMtglNr";
            this.tbHdBesitzerMtglNr.Size = new System.Drawing.Size(174, 20);
            this.tbHdBesitzerMtglNr.TabIndex = 24;
            this.tbHdBesitzerMtglNr.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHdName_KeyUp);
            // 
            // label114
            // 
            this.label114.AutoSize = true;
            this.label114.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label114.Location = new System.Drawing.Point(188, 57);
            this.label114.Name = "label114";
            this.label114.Size = new System.Drawing.Size(50, 14);
            this.label114.TabIndex = 107;
            this.label114.Text = "Tierarzt";
            // 
            // tbHdTierarzt
            // 
            this.tbHdTierarzt.BackColor = System.Drawing.SystemColors.Window;
            this.tbHdTierarzt.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHdTierarzt.Location = new System.Drawing.Point(188, 72);
            this.tbHdTierarzt.Name = "tbHdTierarzt";
            this.tbHdTierarzt.Size = new System.Drawing.Size(197, 20);
            this.tbHdTierarzt.TabIndex = 25;
            this.tbHdTierarzt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHdName_KeyUp);
            // 
            // label115
            // 
            this.label115.AutoSize = true;
            this.label115.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label115.Location = new System.Drawing.Point(6, 57);
            this.label115.Name = "label115";
            this.label115.Size = new System.Drawing.Size(51, 14);
            this.label115.TabIndex = 109;
            this.label115.Text = "Mitgl.Nr.";
            // 
            // gbHdGeschlecht
            // 
            this.gbHdGeschlecht.Controls.Add(this.rbHdHuendin);
            this.gbHdGeschlecht.Controls.Add(this.rbHdRüde);
            this.gbHdGeschlecht.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbHdGeschlecht.Location = new System.Drawing.Point(264, 180);
            this.gbHdGeschlecht.Name = "gbHdGeschlecht";
            this.gbHdGeschlecht.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.gbHdGeschlecht.Size = new System.Drawing.Size(135, 49);
            this.gbHdGeschlecht.TabIndex = 18;
            this.gbHdGeschlecht.TabStop = false;
            this.gbHdGeschlecht.Text = "Geschlecht";
            // 
            // rbHdHuendin
            // 
            this.rbHdHuendin.AutoSize = true;
            this.rbHdHuendin.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbHdHuendin.Location = new System.Drawing.Point(70, 25);
            this.rbHdHuendin.Name = "rbHdHuendin";
            this.rbHdHuendin.Size = new System.Drawing.Size(63, 18);
            this.rbHdHuendin.TabIndex = 20;
            this.rbHdHuendin.TabStop = true;
            this.rbHdHuendin.Text = "Hündin";
            this.rbHdHuendin.UseVisualStyleBackColor = true;
            this.rbHdHuendin.Click += new System.EventHandler(this.rbHd_Click);
            // 
            // rbHdRüde
            // 
            this.rbHdRüde.AutoSize = true;
            this.rbHdRüde.Checked = true;
            this.rbHdRüde.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbHdRüde.Location = new System.Drawing.Point(6, 25);
            this.rbHdRüde.Name = "rbHdRüde";
            this.rbHdRüde.Size = new System.Drawing.Size(53, 18);
            this.rbHdRüde.TabIndex = 19;
            this.rbHdRüde.TabStop = true;
            this.rbHdRüde.Text = "Rüde";
            this.rbHdRüde.UseVisualStyleBackColor = true;
            this.rbHdRüde.Click += new System.EventHandler(this.rbHd_Click);
            // 
            // mtbHdImpfdatum
            // 
            this.mtbHdImpfdatum.BackColor = System.Drawing.Color.White;
            this.mtbHdImpfdatum.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mtbHdImpfdatum.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mtbHdImpfdatum.Location = new System.Drawing.Point(153, 158);
            this.mtbHdImpfdatum.Mask = "00/00/0000";
            this.mtbHdImpfdatum.Name = "mtbHdImpfdatum";
            this.mtbHdImpfdatum.Size = new System.Drawing.Size(76, 13);
            this.mtbHdImpfdatum.TabIndex = 11;
            this.mtbHdImpfdatum.ValidatingType = typeof(System.DateTime);
            this.mtbHdImpfdatum.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHdName_KeyUp);
            // 
            // mtbHdWurftag
            // 
            this.mtbHdWurftag.BackColor = System.Drawing.Color.SeaShell;
            this.mtbHdWurftag.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mtbHdWurftag.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mtbHdWurftag.Location = new System.Drawing.Point(153, 118);
            this.mtbHdWurftag.Mask = "00/00/0000";
            this.mtbHdWurftag.Name = "mtbHdWurftag";
            this.mtbHdWurftag.Size = new System.Drawing.Size(76, 13);
            this.mtbHdWurftag.TabIndex = 7;
            this.mtbHdWurftag.ValidatingType = typeof(System.DateTime);
            this.mtbHdWurftag.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHdName_KeyUp);
            // 
            // label101
            // 
            this.label101.AutoSize = true;
            this.label101.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label101.Location = new System.Drawing.Point(8, 140);
            this.label101.Name = "label101";
            this.label101.Size = new System.Drawing.Size(43, 14);
            this.label101.TabIndex = 100;
            this.label101.Text = "BiPrfg.";
            // 
            // label99
            // 
            this.label99.AutoSize = true;
            this.label99.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label99.Location = new System.Drawing.Point(9, 100);
            this.label99.Name = "label99";
            this.label99.Size = new System.Drawing.Size(75, 14);
            this.label99.TabIndex = 96;
            this.label99.Text = "ZB / Reg - Nr.";
            // 
            // tbHdZbNr
            // 
            this.tbHdZbNr.BackColor = System.Drawing.Color.SeaShell;
            this.tbHdZbNr.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHdZbNr.Location = new System.Drawing.Point(8, 115);
            this.tbHdZbNr.Name = "tbHdZbNr";
            this.tbHdZbNr.Size = new System.Drawing.Size(135, 20);
            this.tbHdZbNr.TabIndex = 6;
            this.tbHdZbNr.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHdName_KeyUp);
            // 
            // label100
            // 
            this.label100.AutoSize = true;
            this.label100.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label100.Location = new System.Drawing.Point(150, 60);
            this.label100.Name = "label100";
            this.label100.Size = new System.Drawing.Size(55, 14);
            this.label100.TabIndex = 94;
            this.label100.Text = "Täto - Nr.";
            // 
            // tbHdTaetoNr
            // 
            this.tbHdTaetoNr.BackColor = System.Drawing.Color.SeaShell;
            this.tbHdTaetoNr.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHdTaetoNr.Location = new System.Drawing.Point(150, 75);
            this.tbHdTaetoNr.Name = "tbHdTaetoNr";
            this.tbHdTaetoNr.Size = new System.Drawing.Size(108, 20);
            this.tbHdTaetoNr.TabIndex = 4;
            this.tbHdTaetoNr.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHdName_KeyUp);
            // 
            // label111
            // 
            this.label111.AutoSize = true;
            this.label111.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label111.Location = new System.Drawing.Point(265, 60);
            this.label111.Name = "label111";
            this.label111.Size = new System.Drawing.Size(45, 14);
            this.label111.TabIndex = 92;
            this.label111.Text = "LB - Nr.";
            // 
            // tbHdLbNr
            // 
            this.tbHdLbNr.BackColor = System.Drawing.Color.SeaShell;
            this.tbHdLbNr.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHdLbNr.Location = new System.Drawing.Point(265, 75);
            this.tbHdLbNr.Name = "tbHdLbNr";
            this.tbHdLbNr.Size = new System.Drawing.Size(135, 20);
            this.tbHdLbNr.TabIndex = 5;
            this.tbHdLbNr.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHdName_KeyUp);
            // 
            // dpHdImpfdatum
            // 
            this.dpHdImpfdatum.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dpHdImpfdatum.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dpHdImpfdatum.Location = new System.Drawing.Point(150, 155);
            this.dpHdImpfdatum.Name = "dpHdImpfdatum";
            this.dpHdImpfdatum.Size = new System.Drawing.Size(107, 20);
            this.dpHdImpfdatum.TabIndex = 12;
            this.dpHdImpfdatum.TabStop = false;
            // 
            // label110
            // 
            this.label110.AutoSize = true;
            this.label110.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label110.Location = new System.Drawing.Point(150, 140);
            this.label110.Name = "label110";
            this.label110.Size = new System.Drawing.Size(95, 14);
            this.label110.TabIndex = 89;
            this.label110.Text = "Impfdatum (bis)";
            // 
            // gbHdGroesse
            // 
            this.gbHdGroesse.Controls.Add(this.rbHdClass2);
            this.gbHdGroesse.Controls.Add(this.rbHdClass1);
            this.gbHdGroesse.Controls.Add(this.rbHdClass3);
            this.gbHdGroesse.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbHdGroesse.Location = new System.Drawing.Point(8, 180);
            this.gbHdGroesse.Name = "gbHdGroesse";
            this.gbHdGroesse.Size = new System.Drawing.Size(249, 49);
            this.gbHdGroesse.TabIndex = 14;
            this.gbHdGroesse.TabStop = false;
            this.gbHdGroesse.Text = "Klasse";
            // 
            // rbHdClass2
            // 
            this.rbHdClass2.AutoSize = true;
            this.rbHdClass2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbHdClass2.Location = new System.Drawing.Point(95, 25);
            this.rbHdClass2.Name = "rbHdClass2";
            this.rbHdClass2.Size = new System.Drawing.Size(70, 18);
            this.rbHdClass2.TabIndex = 16;
            this.rbHdClass2.Text = "Medium";
            this.rbHdClass2.UseVisualStyleBackColor = true;
            this.rbHdClass2.Click += new System.EventHandler(this.rbHd_Click);
            // 
            // rbHdClass1
            // 
            this.rbHdClass1.AutoSize = true;
            this.rbHdClass1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbHdClass1.Location = new System.Drawing.Point(9, 25);
            this.rbHdClass1.Name = "rbHdClass1";
            this.rbHdClass1.Size = new System.Drawing.Size(55, 18);
            this.rbHdClass1.TabIndex = 15;
            this.rbHdClass1.Text = "Small";
            this.rbHdClass1.UseVisualStyleBackColor = true;
            this.rbHdClass1.Click += new System.EventHandler(this.rbHd_Click);
            // 
            // rbHdClass3
            // 
            this.rbHdClass3.AutoSize = true;
            this.rbHdClass3.Checked = true;
            this.rbHdClass3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbHdClass3.Location = new System.Drawing.Point(181, 25);
            this.rbHdClass3.Name = "rbHdClass3";
            this.rbHdClass3.Size = new System.Drawing.Size(57, 18);
            this.rbHdClass3.TabIndex = 17;
            this.rbHdClass3.TabStop = true;
            this.rbHdClass3.Text = "Large";
            this.rbHdClass3.UseVisualStyleBackColor = true;
            this.rbHdClass3.Click += new System.EventHandler(this.rbHd_Click);
            // 
            // label109
            // 
            this.label109.AutoSize = true;
            this.label109.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label109.Location = new System.Drawing.Point(265, 100);
            this.label109.Name = "label109";
            this.label109.Size = new System.Drawing.Size(41, 14);
            this.label109.TabIndex = 86;
            this.label109.Text = "Rasse";
            // 
            // btnHdSave
            // 
            this.btnHdSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHdSave.Enabled = false;
            this.btnHdSave.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnHdSave.Image = ((System.Drawing.Image)(resources.GetObject("btnHdSave.Image")));
            this.btnHdSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnHdSave.Location = new System.Drawing.Point(248, 391);
            this.btnHdSave.Name = "btnHdSave";
            this.btnHdSave.Size = new System.Drawing.Size(144, 33);
            this.btnHdSave.TabIndex = 29;
            this.btnHdSave.Text = "Hund anlegen";
            this.btnHdSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnHdSave.UseVisualStyleBackColor = true;
            // 
            // btnHdDelete
            // 
            this.btnHdDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnHdDelete.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnHdDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnHdDelete.Image")));
            this.btnHdDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnHdDelete.Location = new System.Drawing.Point(8, 391);
            this.btnHdDelete.Name = "btnHdDelete";
            this.btnHdDelete.Size = new System.Drawing.Size(128, 33);
            this.btnHdDelete.TabIndex = 30;
            this.btnHdDelete.Text = "Abbrechen";
            this.btnHdDelete.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnHdDelete.UseVisualStyleBackColor = true;
            // 
            // label102
            // 
            this.label102.AutoSize = true;
            this.label102.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label102.Location = new System.Drawing.Point(8, 60);
            this.label102.Name = "label102";
            this.label102.Size = new System.Drawing.Size(56, 14);
            this.label102.TabIndex = 72;
            this.label102.Text = "Chip - Nr.";
            // 
            // tbHdChipNr
            // 
            this.tbHdChipNr.BackColor = System.Drawing.Color.SeaShell;
            this.tbHdChipNr.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHdChipNr.Location = new System.Drawing.Point(8, 75);
            this.tbHdChipNr.Name = "tbHdChipNr";
            this.tbHdChipNr.Size = new System.Drawing.Size(135, 20);
            this.tbHdChipNr.TabIndex = 3;
            this.tbHdChipNr.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHdName_KeyUp);
            // 
            // tbHdFarbe
            // 
            this.tbHdFarbe.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHdFarbe.Location = new System.Drawing.Point(265, 155);
            this.tbHdFarbe.Name = "tbHdFarbe";
            this.tbHdFarbe.Size = new System.Drawing.Size(135, 20);
            this.tbHdFarbe.TabIndex = 13;
            this.tbHdFarbe.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHdName_KeyUp);
            // 
            // label103
            // 
            this.label103.AutoSize = true;
            this.label103.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label103.Location = new System.Drawing.Point(265, 140);
            this.label103.Name = "label103";
            this.label103.Size = new System.Drawing.Size(38, 14);
            this.label103.TabIndex = 69;
            this.label103.Text = "Farbe";
            // 
            // dpHdWurftag
            // 
            this.dpHdWurftag.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dpHdWurftag.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dpHdWurftag.Location = new System.Drawing.Point(151, 115);
            this.dpHdWurftag.Name = "dpHdWurftag";
            this.dpHdWurftag.Size = new System.Drawing.Size(107, 20);
            this.dpHdWurftag.TabIndex = 8;
            this.dpHdWurftag.TabStop = false;
            // 
            // tbHdName
            // 
            this.tbHdName.BackColor = System.Drawing.Color.SeaShell;
            this.tbHdName.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHdName.Location = new System.Drawing.Point(8, 35);
            this.tbHdName.Name = "tbHdName";
            this.tbHdName.Size = new System.Drawing.Size(135, 20);
            this.tbHdName.TabIndex = 1;
            this.tbHdName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHdName_KeyUp);
            // 
            // label105
            // 
            this.label105.AutoSize = true;
            this.label105.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label105.Location = new System.Drawing.Point(150, 100);
            this.label105.Name = "label105";
            this.label105.Size = new System.Drawing.Size(50, 14);
            this.label105.TabIndex = 63;
            this.label105.Text = "Wurftag";
            // 
            // label107
            // 
            this.label107.AutoSize = true;
            this.label107.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label107.Location = new System.Drawing.Point(6, 20);
            this.label107.Name = "label107";
            this.label107.Size = new System.Drawing.Size(56, 14);
            this.label107.TabIndex = 59;
            this.label107.Text = "Rufname";
            // 
            // tbHdNameZusatz
            // 
            this.tbHdNameZusatz.BackColor = System.Drawing.SystemColors.Window;
            this.tbHdNameZusatz.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHdNameZusatz.Location = new System.Drawing.Point(150, 35);
            this.tbHdNameZusatz.Name = "tbHdNameZusatz";
            this.tbHdNameZusatz.Size = new System.Drawing.Size(250, 20);
            this.tbHdNameZusatz.TabIndex = 2;
            this.tbHdNameZusatz.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHdName_KeyUp);
            // 
            // label108
            // 
            this.label108.AutoSize = true;
            this.label108.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label108.Location = new System.Drawing.Point(150, 20);
            this.label108.Name = "label108";
            this.label108.Size = new System.Drawing.Size(84, 14);
            this.label108.TabIndex = 55;
            this.label108.Text = "Zwingername";
            // 
            // tbHdRasse
            // 
            this.tbHdRasse.BackColor = System.Drawing.SystemColors.Window;
            this.tbHdRasse.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbHdRasse.Location = new System.Drawing.Point(265, 115);
            this.tbHdRasse.Name = "tbHdRasse";
            this.tbHdRasse.Size = new System.Drawing.Size(135, 20);
            this.tbHdRasse.TabIndex = 9;
            this.tbHdRasse.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbHdName_KeyUp);
            // 
            // gbLr
            // 
            this.gbLr.Controls.Add(this.cbLrInternational);
            this.gbLr.Controls.Add(this.btnLrCancel);
            this.gbLr.Controls.Add(this.lbLr);
            this.gbLr.Controls.Add(this.label1);
            this.gbLr.Controls.Add(this.label4);
            this.gbLr.Controls.Add(this.cbLrVerband);
            this.gbLr.Controls.Add(this.tbLrTelefon);
            this.gbLr.Controls.Add(this.btnLrSave);
            this.gbLr.Controls.Add(this.tbLrEmail);
            this.gbLr.Controls.Add(this.label7);
            this.gbLr.Controls.Add(this.label9);
            this.gbLr.Controls.Add(this.tbLrPlz);
            this.gbLr.Controls.Add(this.tbLrOrt);
            this.gbLr.Controls.Add(this.label10);
            this.gbLr.Controls.Add(this.tbLrAdresse);
            this.gbLr.Controls.Add(this.tbLrNachname);
            this.gbLr.Controls.Add(this.label11);
            this.gbLr.Controls.Add(this.label21);
            this.gbLr.Controls.Add(this.tbLrVorname);
            this.gbLr.Controls.Add(this.label22);
            this.gbLr.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbLr.Location = new System.Drawing.Point(13, 12);
            this.gbLr.Name = "gbLr";
            this.gbLr.Size = new System.Drawing.Size(407, 430);
            this.gbLr.TabIndex = 5;
            this.gbLr.TabStop = false;
            this.gbLr.Text = "Leistungsrichter / Prüfungsleitung";
            this.gbLr.Visible = false;
            // 
            // cbLrInternational
            // 
            this.cbLrInternational.AutoSize = true;
            this.cbLrInternational.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbLrInternational.Location = new System.Drawing.Point(9, 242);
            this.cbLrInternational.Name = "cbLrInternational";
            this.cbLrInternational.Size = new System.Drawing.Size(95, 18);
            this.cbLrInternational.TabIndex = 48;
            this.cbLrInternational.Text = "International";
            this.cbLrInternational.UseVisualStyleBackColor = true;
            // 
            // btnLrCancel
            // 
            this.btnLrCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLrCancel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLrCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnLrCancel.Image")));
            this.btnLrCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLrCancel.Location = new System.Drawing.Point(8, 391);
            this.btnLrCancel.Name = "btnLrCancel";
            this.btnLrCancel.Size = new System.Drawing.Size(103, 33);
            this.btnLrCancel.TabIndex = 50;
            this.btnLrCancel.Text = "Abbrechen";
            this.btnLrCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnLrCancel.UseVisualStyleBackColor = true;
            // 
            // lbLr
            // 
            this.lbLr.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbLr.FormattingEnabled = true;
            this.lbLr.ItemHeight = 14;
            this.lbLr.Location = new System.Drawing.Point(9, 297);
            this.lbLr.Name = "lbLr";
            this.lbLr.Size = new System.Drawing.Size(390, 18);
            this.lbLr.TabIndex = 117;
            this.lbLr.TabStop = false;
            this.lbLr.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(155, 191);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 14);
            this.label1.TabIndex = 116;
            this.label1.Text = "E-Mail:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(79, 148);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(57, 14);
            this.label4.TabIndex = 115;
            this.label4.Text = "Wohnort:";
            // 
            // cbLrVerband
            // 
            this.cbLrVerband.BackColor = System.Drawing.Color.SeaShell;
            this.cbLrVerband.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbLrVerband.FormattingEnabled = true;
            this.cbLrVerband.Location = new System.Drawing.Point(199, 81);
            this.cbLrVerband.Name = "cbLrVerband";
            this.cbLrVerband.Size = new System.Drawing.Size(201, 22);
            this.cbLrVerband.TabIndex = 42;
            // 
            // tbLrTelefon
            // 
            this.tbLrTelefon.BackColor = System.Drawing.SystemColors.Window;
            this.tbLrTelefon.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbLrTelefon.Location = new System.Drawing.Point(9, 207);
            this.tbLrTelefon.Name = "tbLrTelefon";
            this.tbLrTelefon.Size = new System.Drawing.Size(138, 20);
            this.tbLrTelefon.TabIndex = 46;
            // 
            // btnLrSave
            // 
            this.btnLrSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLrSave.Enabled = false;
            this.btnLrSave.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLrSave.Image = ((System.Drawing.Image)(resources.GetObject("btnLrSave.Image")));
            this.btnLrSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLrSave.Location = new System.Drawing.Point(230, 391);
            this.btnLrSave.Name = "btnLrSave";
            this.btnLrSave.Size = new System.Drawing.Size(168, 33);
            this.btnLrSave.TabIndex = 49;
            this.btnLrSave.Text = "Richter/Prüfer anlegen";
            this.btnLrSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnLrSave.UseVisualStyleBackColor = true;
            // 
            // tbLrEmail
            // 
            this.tbLrEmail.BackColor = System.Drawing.SystemColors.Window;
            this.tbLrEmail.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbLrEmail.Location = new System.Drawing.Point(157, 207);
            this.tbLrEmail.Name = "tbLrEmail";
            this.tbLrEmail.Size = new System.Drawing.Size(243, 20);
            this.tbLrEmail.TabIndex = 47;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(7, 191);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(51, 14);
            this.label7.TabIndex = 78;
            this.label7.Text = "Telefon:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(7, 148);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(26, 14);
            this.label9.TabIndex = 76;
            this.label9.Text = "Plz:";
            // 
            // tbLrPlz
            // 
            this.tbLrPlz.BackColor = System.Drawing.SystemColors.Window;
            this.tbLrPlz.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbLrPlz.Location = new System.Drawing.Point(9, 164);
            this.tbLrPlz.Name = "tbLrPlz";
            this.tbLrPlz.Size = new System.Drawing.Size(63, 20);
            this.tbLrPlz.TabIndex = 44;
            // 
            // tbLrOrt
            // 
            this.tbLrOrt.BackColor = System.Drawing.SystemColors.Window;
            this.tbLrOrt.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbLrOrt.Location = new System.Drawing.Point(82, 164);
            this.tbLrOrt.Name = "tbLrOrt";
            this.tbLrOrt.Size = new System.Drawing.Size(317, 20);
            this.tbLrOrt.TabIndex = 45;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(7, 105);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(93, 14);
            this.label10.TabIndex = 72;
            this.label10.Text = "Straße, Hausnr.:";
            // 
            // tbLrAdresse
            // 
            this.tbLrAdresse.BackColor = System.Drawing.SystemColors.Window;
            this.tbLrAdresse.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbLrAdresse.Location = new System.Drawing.Point(9, 121);
            this.tbLrAdresse.Name = "tbLrAdresse";
            this.tbLrAdresse.Size = new System.Drawing.Size(391, 20);
            this.tbLrAdresse.TabIndex = 43;
            // 
            // tbLrNachname
            // 
            this.tbLrNachname.BackColor = System.Drawing.Color.SeaShell;
            this.tbLrNachname.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbLrNachname.Location = new System.Drawing.Point(9, 38);
            this.tbLrNachname.Name = "tbLrNachname";
            this.tbLrNachname.Size = new System.Drawing.Size(179, 20);
            this.tbLrNachname.TabIndex = 40;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new System.Drawing.Point(199, 65);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(53, 14);
            this.label11.TabIndex = 65;
            this.label11.Text = "Verband";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label21.Location = new System.Drawing.Point(7, 22);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(64, 14);
            this.label21.TabIndex = 59;
            this.label21.Text = "Nachname";
            // 
            // tbLrVorname
            // 
            this.tbLrVorname.BackColor = System.Drawing.Color.SeaShell;
            this.tbLrVorname.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbLrVorname.Location = new System.Drawing.Point(199, 38);
            this.tbLrVorname.Name = "tbLrVorname";
            this.tbLrVorname.Size = new System.Drawing.Size(201, 20);
            this.tbLrVorname.TabIndex = 41;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label22.Location = new System.Drawing.Point(199, 22);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(57, 14);
            this.label22.TabIndex = 55;
            this.label22.Text = "Vorname";
            // 
            // Detail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(426, 445);
            this.Controls.Add(this.gbHfDetail);
            this.Controls.Add(this.gbHd);
            this.Controls.Add(this.gbLr);
            this.Name = "Detail";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Detail";
            this.Shown += new System.EventHandler(this.Detail_Shown);
            this.gbHfDetail.ResumeLayout(false);
            this.gbHfDetail.PerformLayout();
            this.gbHfdGeschlecht.ResumeLayout(false);
            this.gbHfdGeschlecht.PerformLayout();
            this.gbHd.ResumeLayout(false);
            this.gbHd.PerformLayout();
            this.pEinmessen.ResumeLayout(false);
            this.gbEinmessen.ResumeLayout(false);
            this.gbEinmessen.PerformLayout();
            this.gbHdBesitzer.ResumeLayout(false);
            this.gbHdBesitzer.PerformLayout();
            this.gbHdGeschlecht.ResumeLayout(false);
            this.gbHdGeschlecht.PerformLayout();
            this.gbHdGroesse.ResumeLayout(false);
            this.gbHdGroesse.PerformLayout();
            this.gbLr.ResumeLayout(false);
            this.gbLr.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private GroupBox gbEinmessen;
        public GroupBox gbHfDetail;
        private Button button1;
        private Button btnEinmessenPrt;
        private Label label16;
        public TextBox tbSchulterhoehe;
        private Label label6;
        public DBConnect dbCon;
        private GroupBox gbHfdGeschlecht;
        private Button btnHfdCancel;
        private ListBox lbHfd;
        private Label label3;
        private Label label2;
        public ComboBox cbHfdVerband;
        public TextBox tbHfdTelefon;
        public MaskedTextBox mtbHfdGeburtstag;
        public TextBox tbHfdVerein;
        public Button btnHfdSave;
        private Label label19;
        public TextBox tbHfdEmail;
        private Label label85;
        private Label label20;
        public TextBox tbHfdPlz;
        public TextBox tbHfdOrt;
        private Label label18;
        public TextBox tbHfdAdr;
        private DateTimePicker dpHfdGeburtstag;
        public TextBox tbHfdName;
        private Label label8;
        public RadioButton rbHfdFrau;
        public RadioButton rbHfdMann;
        private Label label12;
        public TextBox tbHfdMtglNr;
        private Label label13;
        private Label label14;
        public TextBox tbHfdVorname;
        private Label label15;
        public GroupBox gbHd;
        public Panel pEinmessen;
        private ListBox lbHd;
        private Label label5;
        private Label lHdId;
        public TextBox tbHdBiPrfg;
        private GroupBox gbHdBesitzer;
        public TextBox tbHdBesitzerName;
        private Label label112;
        public TextBox tbHdBesitzerVorname;
        private Label label113;
        public TextBox tbHdBesitzerMtglNr;
        private Label label114;
        public TextBox tbHdTierarzt;
        private Label label115;
        private GroupBox gbHdGeschlecht;
        public RadioButton rbHdHuendin;
        public RadioButton rbHdRüde;
        public MaskedTextBox mtbHdImpfdatum;
        public MaskedTextBox mtbHdWurftag;
        private Label label101;
        private Label label99;
        public TextBox tbHdZbNr;
        private Label label100;
        public TextBox tbHdTaetoNr;
        private Label label111;
        public TextBox tbHdLbNr;
        private DateTimePicker dpHdImpfdatum;
        private Label label110;
        private GroupBox gbHdGroesse;
        public RadioButton rbHdClass2;
        public RadioButton rbHdClass1;
        public RadioButton rbHdClass3;
        private Label label109;
        private Button btnHdSave;
        private Button btnHdDelete;
        private Label label102;
        public TextBox tbHdChipNr;
        public TextBox tbHdFarbe;
        private Label label103;
        private DateTimePicker dpHdWurftag;
        public TextBox tbHdName;
        private Label label105;
        private Label label107;
        public TextBox tbHdNameZusatz;
        private Label label108;
        public TextBox tbHdRasse;
        public GroupBox gbLr;
        private CheckBox cbLrInternational;
        private Button btnLrCancel;
        private ListBox lbLr;
        private Label label1;
        private Label label4;
        public ComboBox cbLrVerband;
        public TextBox tbLrTelefon;
        private Button btnLrSave;
        public TextBox tbLrEmail;
        private Label label7;
        private Label label9;
        public TextBox tbLrPlz;
        public TextBox tbLrOrt;
        private Label label10;
        public TextBox tbLrAdresse;
        public TextBox tbLrNachname;
        private Label label11;
        private Label label21;
        public TextBox tbLrVorname;
        private Label label22;
    }
}
