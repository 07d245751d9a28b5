using System;
using System.Windows.Forms;

namespace TimeTracker
{
    partial class PrintDlg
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
            this.gbPrtDlgStarterliste = new System.Windows.Forms.GroupBox();
            this.gbPrtDlgLu = new System.Windows.Forms.GroupBox();
            this.btnPrtDlgOk = new System.Windows.Forms.Button();
            this.btnPrtDlgCancel = new System.Windows.Forms.Button();
            this.pPrtDlgVK1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.cbPrtDlgVk1Gehorsam = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgVk1Huerden = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgVk1Slalom = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgVk1Hindernis = new System.Windows.Forms.CheckBox();
            this.pPrtDlgVK2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.cbPrtDlgVk2Gehorsam = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgVk2Huerden = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgVk2Slalom = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgVk2Hindernis = new System.Windows.Forms.CheckBox();
            this.pPrtDlgVK3 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.cbPrtDlgVk3Gehorsam = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgVk3Huerden = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgVk3Slalom = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgVk3Hindernis = new System.Windows.Forms.CheckBox();
            this.pPrtDlgPVK1 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.cbPrtDlgPVk1Gehorsam = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgPVk1Huerden = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgPVk1Slalom = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgPVk1Hindernis = new System.Windows.Forms.CheckBox();
            this.pPrtDlgPVK2 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.cbPrtDlgPVk2Gehorsam = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgPVk2Huerden = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgPVk2Slalom = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgPVk2Hindernis = new System.Windows.Forms.CheckBox();
            this.pPrtDlgPVK3 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.cbPrtDlgPVk3Gehorsam = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgPVk3Huerden = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgPVk3Slalom = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgPVk3Hindernis = new System.Windows.Forms.CheckBox();
            this.pPrtDlgDK1 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.cbPrtDlgDk1Huerden = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgDk1Slalom = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgDk1Hindernis = new System.Windows.Forms.CheckBox();
            this.pPrtDlgDK2 = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.cbPrtDlgDk2Huerden = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgDk2Slalom = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgDk2Hindernis = new System.Windows.Forms.CheckBox();
            this.pPrtDlgDK3 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.cbPrtDlgDk3Huerden = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgDk3Slalom = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgDk3Hindernis = new System.Windows.Forms.CheckBox();
            this.pPrtDlgPDK1 = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.cbPrtDlgPDk1Huerden = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgPDk1Slalom = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgPDk1Hindernis = new System.Windows.Forms.CheckBox();
            this.pPrtDlgPDK2 = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.cbPrtDlgPDk2Huerden = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgPDk2Slalom = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgPDk2Hindernis = new System.Windows.Forms.CheckBox();
            this.pPrtDlgPDK3 = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.cbPrtDlgPDk3Huerden = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgPDk3Slalom = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgPDk3Hindernis = new System.Windows.Forms.CheckBox();
            this.pPrtDlgGl = new System.Windows.Forms.Panel();
            this.label13 = new System.Windows.Forms.Label();
            this.cbPrtDlgGl1 = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgGl2 = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgGl5 = new System.Windows.Forms.CheckBox();
            this.lcc = new System.Windows.Forms.Label();
            this.cbPrtDlgCcS = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgCcK = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgCcL = new System.Windows.Forms.CheckBox();
            this.lbj = new System.Windows.Forms.Label();
            this.cbPrtDlgBjS = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgBjK = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgBjL = new System.Windows.Forms.CheckBox();
            this.lds = new System.Windows.Forms.Label();
            this.cbPrtDlgDsS = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgDsK = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgDsL = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgVoA = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgVoB = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgCSC = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgShy = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgHL = new System.Windows.Forms.CheckBox();
            this.cbPrtDlgKoCup = new System.Windows.Forms.CheckBox();
            this.pPrtDlgVK1.SuspendLayout();
            this.pPrtDlgVK2.SuspendLayout();
            this.pPrtDlgVK3.SuspendLayout();
            this.pPrtDlgPVK1.SuspendLayout();
            this.pPrtDlgPVK2.SuspendLayout();
            this.pPrtDlgPVK3.SuspendLayout();
            this.pPrtDlgDK1.SuspendLayout();
            this.pPrtDlgDK2.SuspendLayout();
            this.pPrtDlgDK3.SuspendLayout();
            this.pPrtDlgPDK1.SuspendLayout();
            this.pPrtDlgPDK2.SuspendLayout();
            this.pPrtDlgPDK3.SuspendLayout();
            this.pPrtDlgGl.SuspendLayout();
            this.gbPrtDlgStarterliste.SuspendLayout();
            this.gbPrtDlgLu.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbPrtDlgStarterliste
            // 
            this.gbPrtDlgStarterliste.Controls.Add(this.pPrtDlgVK1);
            this.gbPrtDlgStarterliste.Controls.Add(this.pPrtDlgVK2);
            this.gbPrtDlgStarterliste.Controls.Add(this.pPrtDlgVK3);
            this.gbPrtDlgStarterliste.Controls.Add(this.pPrtDlgPVK1);
            this.gbPrtDlgStarterliste.Controls.Add(this.pPrtDlgPVK2);
            this.gbPrtDlgStarterliste.Controls.Add(this.pPrtDlgPVK3);
            this.gbPrtDlgStarterliste.Controls.Add(this.pPrtDlgDK1);
            this.gbPrtDlgStarterliste.Controls.Add(this.pPrtDlgDK2);
            this.gbPrtDlgStarterliste.Controls.Add(this.pPrtDlgDK3);
            this.gbPrtDlgStarterliste.Controls.Add(this.pPrtDlgPDK1);
            this.gbPrtDlgStarterliste.Controls.Add(this.pPrtDlgPDK2);
            this.gbPrtDlgStarterliste.Controls.Add(this.pPrtDlgPDK3);
            this.gbPrtDlgStarterliste.Controls.Add(this.pPrtDlgGl);
            this.gbPrtDlgStarterliste.Controls.Add(this.lcc);
            this.gbPrtDlgStarterliste.Controls.Add(this.cbPrtDlgCcS);
            this.gbPrtDlgStarterliste.Controls.Add(this.cbPrtDlgCcK);
            this.gbPrtDlgStarterliste.Controls.Add(this.cbPrtDlgCcL);
            this.gbPrtDlgStarterliste.Controls.Add(this.lbj);
            this.gbPrtDlgStarterliste.Controls.Add(this.cbPrtDlgBjS);
            this.gbPrtDlgStarterliste.Controls.Add(this.cbPrtDlgBjK);
            this.gbPrtDlgStarterliste.Controls.Add(this.cbPrtDlgBjL);
            this.gbPrtDlgStarterliste.Controls.Add(this.lds);
            this.gbPrtDlgStarterliste.Controls.Add(this.cbPrtDlgDsS);
            this.gbPrtDlgStarterliste.Controls.Add(this.cbPrtDlgDsK);
            this.gbPrtDlgStarterliste.Controls.Add(this.cbPrtDlgDsL);
            this.gbPrtDlgStarterliste.Controls.Add(this.cbPrtDlgVoA);
            this.gbPrtDlgStarterliste.Controls.Add(this.cbPrtDlgVoB);
            this.gbPrtDlgStarterliste.Controls.Add(this.cbPrtDlgCSC);
            this.gbPrtDlgStarterliste.Controls.Add(this.cbPrtDlgShy);
            this.gbPrtDlgStarterliste.Controls.Add(this.cbPrtDlgHL);
            this.gbPrtDlgStarterliste.Controls.Add(this.cbPrtDlgKoCup);
            this.gbPrtDlgStarterliste.Location = new System.Drawing.Point(12, 12);
            this.gbPrtDlgStarterliste.Name = "gbPrtDlgStarterliste";
            this.gbPrtDlgStarterliste.Size = new System.Drawing.Size(470, 522);
            this.gbPrtDlgStarterliste.TabIndex = 90;
            this.gbPrtDlgStarterliste.TabStop = false;
            this.gbPrtDlgStarterliste.Text = "Starterlisten";
            // 
            // gbPrtDlgLu
            // 
            this.gbPrtDlgLu.Location = new System.Drawing.Point(12, 12);
            this.gbPrtDlgLu.Name = "gbPrtDlgLu";
            this.gbPrtDlgLu.Size = new System.Drawing.Size(470, 522);
            this.gbPrtDlgLu.TabIndex = 91;
            this.gbPrtDlgLu.TabStop = false;
            this.gbPrtDlgLu.Text = "Laufunterlagen";
            this.gbPrtDlgLu.Visible = false;
            // 
            // btnPrtDlgOk
            // 
            this.btnPrtDlgOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnPrtDlgOk.Location = new System.Drawing.Point(286, 544);
            this.btnPrtDlgOk.Name = "btnPrtDlgOk";
            this.btnPrtDlgOk.Size = new System.Drawing.Size(95, 27);
            this.btnPrtDlgOk.TabIndex = 92;
            this.btnPrtDlgOk.Text = "Drucken";
            this.btnPrtDlgOk.UseVisualStyleBackColor = true;
            // 
            // btnPrtDlgCancel
            // 
            this.btnPrtDlgCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnPrtDlgCancel.Location = new System.Drawing.Point(387, 544);
            this.btnPrtDlgCancel.Name = "btnPrtDlgCancel";
            this.btnPrtDlgCancel.Size = new System.Drawing.Size(95, 27);
            this.btnPrtDlgCancel.TabIndex = 93;
            this.btnPrtDlgCancel.Text = "Abbrechen";
            this.btnPrtDlgCancel.UseVisualStyleBackColor = true;
            // 
            // pPrtDlgVK1
            // 
            this.pPrtDlgVK1.Controls.Add(this.label1);
            this.pPrtDlgVK1.Controls.Add(this.cbPrtDlgVk1Gehorsam);
            this.pPrtDlgVK1.Controls.Add(this.cbPrtDlgVk1Huerden);
            this.pPrtDlgVK1.Controls.Add(this.cbPrtDlgVk1Slalom);
            this.pPrtDlgVK1.Controls.Add(this.cbPrtDlgVk1Hindernis);
            this.pPrtDlgVK1.Location = new System.Drawing.Point(10, 20);
            this.pPrtDlgVK1.Name = "pPrtDlgVK1";
            this.pPrtDlgVK1.Size = new System.Drawing.Size(450, 24);
            this.pPrtDlgVK1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = false;
            this.label1.Location = new System.Drawing.Point(3, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "Vierkampf 1";
            // 
            // cbPrtDlgVk1Gehorsam
            // 
            this.cbPrtDlgVk1Gehorsam.Location = new System.Drawing.Point(110, 2);
            this.cbPrtDlgVk1Gehorsam.Name = "cbPrtDlgVk1Gehorsam";
            this.cbPrtDlgVk1Gehorsam.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgVk1Gehorsam.TabIndex = 3;
            this.cbPrtDlgVk1Gehorsam.Text = "Gehorsam";
            this.cbPrtDlgVk1Gehorsam.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgVk1Huerden
            // 
            this.cbPrtDlgVk1Huerden.Location = new System.Drawing.Point(195, 2);
            this.cbPrtDlgVk1Huerden.Name = "cbPrtDlgVk1Huerden";
            this.cbPrtDlgVk1Huerden.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgVk1Huerden.TabIndex = 4;
            this.cbPrtDlgVk1Huerden.Text = "Hürden";
            this.cbPrtDlgVk1Huerden.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgVk1Slalom
            // 
            this.cbPrtDlgVk1Slalom.Location = new System.Drawing.Point(280, 2);
            this.cbPrtDlgVk1Slalom.Name = "cbPrtDlgVk1Slalom";
            this.cbPrtDlgVk1Slalom.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgVk1Slalom.TabIndex = 5;
            this.cbPrtDlgVk1Slalom.Text = "Slalom";
            this.cbPrtDlgVk1Slalom.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgVk1Hindernis
            // 
            this.cbPrtDlgVk1Hindernis.Location = new System.Drawing.Point(365, 2);
            this.cbPrtDlgVk1Hindernis.Name = "cbPrtDlgVk1Hindernis";
            this.cbPrtDlgVk1Hindernis.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgVk1Hindernis.TabIndex = 6;
            this.cbPrtDlgVk1Hindernis.Text = "Hindernis";
            this.cbPrtDlgVk1Hindernis.UseVisualStyleBackColor = true;
            // 
            // pPrtDlgVK2
            // 
            this.pPrtDlgVK2.Controls.Add(this.label2);
            this.pPrtDlgVK2.Controls.Add(this.cbPrtDlgVk2Gehorsam);
            this.pPrtDlgVK2.Controls.Add(this.cbPrtDlgVk2Huerden);
            this.pPrtDlgVK2.Controls.Add(this.cbPrtDlgVk2Slalom);
            this.pPrtDlgVK2.Controls.Add(this.cbPrtDlgVk2Hindernis);
            this.pPrtDlgVK2.Location = new System.Drawing.Point(10, 46);
            this.pPrtDlgVK2.Name = "pPrtDlgVK2";
            this.pPrtDlgVK2.Size = new System.Drawing.Size(450, 24);
            this.pPrtDlgVK2.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = false;
            this.label2.Location = new System.Drawing.Point(3, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 17);
            this.label2.TabIndex = 8;
            this.label2.Text = "Vierkampf 2";
            // 
            // cbPrtDlgVk2Gehorsam
            // 
            this.cbPrtDlgVk2Gehorsam.Location = new System.Drawing.Point(110, 2);
            this.cbPrtDlgVk2Gehorsam.Name = "cbPrtDlgVk2Gehorsam";
            this.cbPrtDlgVk2Gehorsam.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgVk2Gehorsam.TabIndex = 9;
            this.cbPrtDlgVk2Gehorsam.Text = "Gehorsam";
            this.cbPrtDlgVk2Gehorsam.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgVk2Huerden
            // 
            this.cbPrtDlgVk2Huerden.Location = new System.Drawing.Point(195, 2);
            this.cbPrtDlgVk2Huerden.Name = "cbPrtDlgVk2Huerden";
            this.cbPrtDlgVk2Huerden.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgVk2Huerden.TabIndex = 10;
            this.cbPrtDlgVk2Huerden.Text = "Hürden";
            this.cbPrtDlgVk2Huerden.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgVk2Slalom
            // 
            this.cbPrtDlgVk2Slalom.Location = new System.Drawing.Point(280, 2);
            this.cbPrtDlgVk2Slalom.Name = "cbPrtDlgVk2Slalom";
            this.cbPrtDlgVk2Slalom.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgVk2Slalom.TabIndex = 11;
            this.cbPrtDlgVk2Slalom.Text = "Slalom";
            this.cbPrtDlgVk2Slalom.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgVk2Hindernis
            // 
            this.cbPrtDlgVk2Hindernis.Location = new System.Drawing.Point(365, 2);
            this.cbPrtDlgVk2Hindernis.Name = "cbPrtDlgVk2Hindernis";
            this.cbPrtDlgVk2Hindernis.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgVk2Hindernis.TabIndex = 12;
            this.cbPrtDlgVk2Hindernis.Text = "Hindernis";
            this.cbPrtDlgVk2Hindernis.UseVisualStyleBackColor = true;
            // 
            // pPrtDlgVK3
            // 
            this.pPrtDlgVK3.Controls.Add(this.label3);
            this.pPrtDlgVK3.Controls.Add(this.cbPrtDlgVk3Gehorsam);
            this.pPrtDlgVK3.Controls.Add(this.cbPrtDlgVk3Huerden);
            this.pPrtDlgVK3.Controls.Add(this.cbPrtDlgVk3Slalom);
            this.pPrtDlgVK3.Controls.Add(this.cbPrtDlgVk3Hindernis);
            this.pPrtDlgVK3.Location = new System.Drawing.Point(10, 72);
            this.pPrtDlgVK3.Name = "pPrtDlgVK3";
            this.pPrtDlgVK3.Size = new System.Drawing.Size(450, 24);
            this.pPrtDlgVK3.TabIndex = 13;
            // 
            // label3
            // 
            this.label3.AutoSize = false;
            this.label3.Location = new System.Drawing.Point(3, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 17);
            this.label3.TabIndex = 14;
            this.label3.Text = "Vierkampf 3";
            // 
            // cbPrtDlgVk3Gehorsam
            // 
            this.cbPrtDlgVk3Gehorsam.Location = new System.Drawing.Point(110, 2);
            this.cbPrtDlgVk3Gehorsam.Name = "cbPrtDlgVk3Gehorsam";
            this.cbPrtDlgVk3Gehorsam.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgVk3Gehorsam.TabIndex = 15;
            this.cbPrtDlgVk3Gehorsam.Text = "Gehorsam";
            this.cbPrtDlgVk3Gehorsam.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgVk3Huerden
            // 
            this.cbPrtDlgVk3Huerden.Location = new System.Drawing.Point(195, 2);
            this.cbPrtDlgVk3Huerden.Name = "cbPrtDlgVk3Huerden";
            this.cbPrtDlgVk3Huerden.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgVk3Huerden.TabIndex = 16;
            this.cbPrtDlgVk3Huerden.Text = "Hürden";
            this.cbPrtDlgVk3Huerden.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgVk3Slalom
            // 
            this.cbPrtDlgVk3Slalom.Location = new System.Drawing.Point(280, 2);
            this.cbPrtDlgVk3Slalom.Name = "cbPrtDlgVk3Slalom";
            this.cbPrtDlgVk3Slalom.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgVk3Slalom.TabIndex = 17;
            this.cbPrtDlgVk3Slalom.Text = "Slalom";
            this.cbPrtDlgVk3Slalom.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgVk3Hindernis
            // 
            this.cbPrtDlgVk3Hindernis.Location = new System.Drawing.Point(365, 2);
            this.cbPrtDlgVk3Hindernis.Name = "cbPrtDlgVk3Hindernis";
            this.cbPrtDlgVk3Hindernis.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgVk3Hindernis.TabIndex = 18;
            this.cbPrtDlgVk3Hindernis.Text = "Hindernis";
            this.cbPrtDlgVk3Hindernis.UseVisualStyleBackColor = true;
            // 
            // pPrtDlgPVK1
            // 
            this.pPrtDlgPVK1.Controls.Add(this.label4);
            this.pPrtDlgPVK1.Controls.Add(this.cbPrtDlgPVk1Gehorsam);
            this.pPrtDlgPVK1.Controls.Add(this.cbPrtDlgPVk1Huerden);
            this.pPrtDlgPVK1.Controls.Add(this.cbPrtDlgPVk1Slalom);
            this.pPrtDlgPVK1.Controls.Add(this.cbPrtDlgPVk1Hindernis);
            this.pPrtDlgPVK1.Location = new System.Drawing.Point(10, 98);
            this.pPrtDlgPVK1.Name = "pPrtDlgPVK1";
            this.pPrtDlgPVK1.Size = new System.Drawing.Size(450, 24);
            this.pPrtDlgPVK1.TabIndex = 19;
            // 
            // label4
            // 
            this.label4.AutoSize = false;
            this.label4.Location = new System.Drawing.Point(3, 4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 17);
            this.label4.TabIndex = 20;
            this.label4.Text = "Para VK 1";
            // 
            // cbPrtDlgPVk1Gehorsam
            // 
            this.cbPrtDlgPVk1Gehorsam.Location = new System.Drawing.Point(110, 2);
            this.cbPrtDlgPVk1Gehorsam.Name = "cbPrtDlgPVk1Gehorsam";
            this.cbPrtDlgPVk1Gehorsam.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPVk1Gehorsam.TabIndex = 21;
            this.cbPrtDlgPVk1Gehorsam.Text = "Gehorsam";
            this.cbPrtDlgPVk1Gehorsam.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgPVk1Huerden
            // 
            this.cbPrtDlgPVk1Huerden.Location = new System.Drawing.Point(195, 2);
            this.cbPrtDlgPVk1Huerden.Name = "cbPrtDlgPVk1Huerden";
            this.cbPrtDlgPVk1Huerden.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPVk1Huerden.TabIndex = 22;
            this.cbPrtDlgPVk1Huerden.Text = "Hürden";
            this.cbPrtDlgPVk1Huerden.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgPVk1Slalom
            // 
            this.cbPrtDlgPVk1Slalom.Location = new System.Drawing.Point(280, 2);
            this.cbPrtDlgPVk1Slalom.Name = "cbPrtDlgPVk1Slalom";
            this.cbPrtDlgPVk1Slalom.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPVk1Slalom.TabIndex = 23;
            this.cbPrtDlgPVk1Slalom.Text = "Slalom";
            this.cbPrtDlgPVk1Slalom.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgPVk1Hindernis
            // 
            this.cbPrtDlgPVk1Hindernis.Location = new System.Drawing.Point(365, 2);
            this.cbPrtDlgPVk1Hindernis.Name = "cbPrtDlgPVk1Hindernis";
            this.cbPrtDlgPVk1Hindernis.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPVk1Hindernis.TabIndex = 24;
            this.cbPrtDlgPVk1Hindernis.Text = "Hindernis";
            this.cbPrtDlgPVk1Hindernis.UseVisualStyleBackColor = true;
            // 
            // pPrtDlgPVK2
            // 
            this.pPrtDlgPVK2.Controls.Add(this.label5);
            this.pPrtDlgPVK2.Controls.Add(this.cbPrtDlgPVk2Gehorsam);
            this.pPrtDlgPVK2.Controls.Add(this.cbPrtDlgPVk2Huerden);
            this.pPrtDlgPVK2.Controls.Add(this.cbPrtDlgPVk2Slalom);
            this.pPrtDlgPVK2.Controls.Add(this.cbPrtDlgPVk2Hindernis);
            this.pPrtDlgPVK2.Location = new System.Drawing.Point(10, 124);
            this.pPrtDlgPVK2.Name = "pPrtDlgPVK2";
            this.pPrtDlgPVK2.Size = new System.Drawing.Size(450, 24);
            this.pPrtDlgPVK2.TabIndex = 25;
            // 
            // label5
            // 
            this.label5.AutoSize = false;
            this.label5.Location = new System.Drawing.Point(3, 4);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 17);
            this.label5.TabIndex = 26;
            this.label5.Text = "Para VK 2";
            // 
            // cbPrtDlgPVk2Gehorsam
            // 
            this.cbPrtDlgPVk2Gehorsam.Location = new System.Drawing.Point(110, 2);
            this.cbPrtDlgPVk2Gehorsam.Name = "cbPrtDlgPVk2Gehorsam";
            this.cbPrtDlgPVk2Gehorsam.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPVk2Gehorsam.TabIndex = 27;
            this.cbPrtDlgPVk2Gehorsam.Text = "Gehorsam";
            this.cbPrtDlgPVk2Gehorsam.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgPVk2Huerden
            // 
            this.cbPrtDlgPVk2Huerden.Location = new System.Drawing.Point(195, 2);
            this.cbPrtDlgPVk2Huerden.Name = "cbPrtDlgPVk2Huerden";
            this.cbPrtDlgPVk2Huerden.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPVk2Huerden.TabIndex = 28;
            this.cbPrtDlgPVk2Huerden.Text = "Hürden";
            this.cbPrtDlgPVk2Huerden.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgPVk2Slalom
            // 
            this.cbPrtDlgPVk2Slalom.Location = new System.Drawing.Point(280, 2);
            this.cbPrtDlgPVk2Slalom.Name = "cbPrtDlgPVk2Slalom";
            this.cbPrtDlgPVk2Slalom.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPVk2Slalom.TabIndex = 29;
            this.cbPrtDlgPVk2Slalom.Text = "Slalom";
            this.cbPrtDlgPVk2Slalom.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgPVk2Hindernis
            // 
            this.cbPrtDlgPVk2Hindernis.Location = new System.Drawing.Point(365, 2);
            this.cbPrtDlgPVk2Hindernis.Name = "cbPrtDlgPVk2Hindernis";
            this.cbPrtDlgPVk2Hindernis.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPVk2Hindernis.TabIndex = 30;
            this.cbPrtDlgPVk2Hindernis.Text = "Hindernis";
            this.cbPrtDlgPVk2Hindernis.UseVisualStyleBackColor = true;
            // 
            // pPrtDlgPVK3
            // 
            this.pPrtDlgPVK3.Controls.Add(this.label6);
            this.pPrtDlgPVK3.Controls.Add(this.cbPrtDlgPVk3Gehorsam);
            this.pPrtDlgPVK3.Controls.Add(this.cbPrtDlgPVk3Huerden);
            this.pPrtDlgPVK3.Controls.Add(this.cbPrtDlgPVk3Slalom);
            this.pPrtDlgPVK3.Controls.Add(this.cbPrtDlgPVk3Hindernis);
            this.pPrtDlgPVK3.Location = new System.Drawing.Point(10, 150);
            this.pPrtDlgPVK3.Name = "pPrtDlgPVK3";
            this.pPrtDlgPVK3.Size = new System.Drawing.Size(450, 24);
            this.pPrtDlgPVK3.TabIndex = 31;
            // 
            // label6
            // 
            this.label6.AutoSize = false;
            this.label6.Location = new System.Drawing.Point(3, 4);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 17);
            this.label6.TabIndex = 32;
            this.label6.Text = "Para VK 3";
            // 
            // cbPrtDlgPVk3Gehorsam
            // 
            this.cbPrtDlgPVk3Gehorsam.Location = new System.Drawing.Point(110, 2);
            this.cbPrtDlgPVk3Gehorsam.Name = "cbPrtDlgPVk3Gehorsam";
            this.cbPrtDlgPVk3Gehorsam.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPVk3Gehorsam.TabIndex = 33;
            this.cbPrtDlgPVk3Gehorsam.Text = "Gehorsam";
            this.cbPrtDlgPVk3Gehorsam.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgPVk3Huerden
            // 
            this.cbPrtDlgPVk3Huerden.Location = new System.Drawing.Point(195, 2);
            this.cbPrtDlgPVk3Huerden.Name = "cbPrtDlgPVk3Huerden";
            this.cbPrtDlgPVk3Huerden.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPVk3Huerden.TabIndex = 34;
            this.cbPrtDlgPVk3Huerden.Text = "Hürden";
            this.cbPrtDlgPVk3Huerden.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgPVk3Slalom
            // 
            this.cbPrtDlgPVk3Slalom.Location = new System.Drawing.Point(280, 2);
            this.cbPrtDlgPVk3Slalom.Name = "cbPrtDlgPVk3Slalom";
            this.cbPrtDlgPVk3Slalom.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPVk3Slalom.TabIndex = 35;
            this.cbPrtDlgPVk3Slalom.Text = "Slalom";
            this.cbPrtDlgPVk3Slalom.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgPVk3Hindernis
            // 
            this.cbPrtDlgPVk3Hindernis.Location = new System.Drawing.Point(365, 2);
            this.cbPrtDlgPVk3Hindernis.Name = "cbPrtDlgPVk3Hindernis";
            this.cbPrtDlgPVk3Hindernis.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPVk3Hindernis.TabIndex = 36;
            this.cbPrtDlgPVk3Hindernis.Text = "Hindernis";
            this.cbPrtDlgPVk3Hindernis.UseVisualStyleBackColor = true;
            // 
            // pPrtDlgDK1
            // 
            this.pPrtDlgDK1.Controls.Add(this.label7);
            this.pPrtDlgDK1.Controls.Add(this.cbPrtDlgDk1Huerden);
            this.pPrtDlgDK1.Controls.Add(this.cbPrtDlgDk1Slalom);
            this.pPrtDlgDK1.Controls.Add(this.cbPrtDlgDk1Hindernis);
            this.pPrtDlgDK1.Location = new System.Drawing.Point(10, 176);
            this.pPrtDlgDK1.Name = "pPrtDlgDK1";
            this.pPrtDlgDK1.Size = new System.Drawing.Size(450, 24);
            this.pPrtDlgDK1.TabIndex = 37;
            // 
            // label7
            // 
            this.label7.AutoSize = false;
            this.label7.Location = new System.Drawing.Point(3, 4);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 17);
            this.label7.TabIndex = 38;
            this.label7.Text = "Dreikampf 1";
            // 
            // cbPrtDlgDk1Huerden
            // 
            this.cbPrtDlgDk1Huerden.Location = new System.Drawing.Point(195, 2);
            this.cbPrtDlgDk1Huerden.Name = "cbPrtDlgDk1Huerden";
            this.cbPrtDlgDk1Huerden.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgDk1Huerden.TabIndex = 39;
            this.cbPrtDlgDk1Huerden.Text = "Hürden";
            this.cbPrtDlgDk1Huerden.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgDk1Slalom
            // 
            this.cbPrtDlgDk1Slalom.Location = new System.Drawing.Point(280, 2);
            this.cbPrtDlgDk1Slalom.Name = "cbPrtDlgDk1Slalom";
            this.cbPrtDlgDk1Slalom.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgDk1Slalom.TabIndex = 40;
            this.cbPrtDlgDk1Slalom.Text = "Slalom";
            this.cbPrtDlgDk1Slalom.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgDk1Hindernis
            // 
            this.cbPrtDlgDk1Hindernis.Location = new System.Drawing.Point(365, 2);
            this.cbPrtDlgDk1Hindernis.Name = "cbPrtDlgDk1Hindernis";
            this.cbPrtDlgDk1Hindernis.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgDk1Hindernis.TabIndex = 41;
            this.cbPrtDlgDk1Hindernis.Text = "Hindernis";
            this.cbPrtDlgDk1Hindernis.UseVisualStyleBackColor = true;
            // 
            // pPrtDlgDK2
            // 
            this.pPrtDlgDK2.Controls.Add(this.label8);
            this.pPrtDlgDK2.Controls.Add(this.cbPrtDlgDk2Huerden);
            this.pPrtDlgDK2.Controls.Add(this.cbPrtDlgDk2Slalom);
            this.pPrtDlgDK2.Controls.Add(this.cbPrtDlgDk2Hindernis);
            this.pPrtDlgDK2.Location = new System.Drawing.Point(10, 202);
            this.pPrtDlgDK2.Name = "pPrtDlgDK2";
            this.pPrtDlgDK2.Size = new System.Drawing.Size(450, 24);
            this.pPrtDlgDK2.TabIndex = 42;
            // 
            // label8
            // 
            this.label8.AutoSize = false;
            this.label8.Location = new System.Drawing.Point(3, 4);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(100, 17);
            this.label8.TabIndex = 43;
            this.label8.Text = "Dreikampf 2";
            // 
            // cbPrtDlgDk2Huerden
            // 
            this.cbPrtDlgDk2Huerden.Location = new System.Drawing.Point(195, 2);
            this.cbPrtDlgDk2Huerden.Name = "cbPrtDlgDk2Huerden";
            this.cbPrtDlgDk2Huerden.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgDk2Huerden.TabIndex = 44;
            this.cbPrtDlgDk2Huerden.Text = "Hürden";
            this.cbPrtDlgDk2Huerden.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgDk2Slalom
            // 
            this.cbPrtDlgDk2Slalom.Location = new System.Drawing.Point(280, 2);
            this.cbPrtDlgDk2Slalom.Name = "cbPrtDlgDk2Slalom";
            this.cbPrtDlgDk2Slalom.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgDk2Slalom.TabIndex = 45;
            this.cbPrtDlgDk2Slalom.Text = "Slalom";
            this.cbPrtDlgDk2Slalom.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgDk2Hindernis
            // 
            this.cbPrtDlgDk2Hindernis.Location = new System.Drawing.Point(365, 2);
            this.cbPrtDlgDk2Hindernis.Name = "cbPrtDlgDk2Hindernis";
            this.cbPrtDlgDk2Hindernis.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgDk2Hindernis.TabIndex = 46;
            this.cbPrtDlgDk2Hindernis.Text = "Hindernis";
            this.cbPrtDlgDk2Hindernis.UseVisualStyleBackColor = true;
            // 
            // pPrtDlgDK3
            // 
            this.pPrtDlgDK3.Controls.Add(this.label9);
            this.pPrtDlgDK3.Controls.Add(this.cbPrtDlgDk3Huerden);
            this.pPrtDlgDK3.Controls.Add(this.cbPrtDlgDk3Slalom);
            this.pPrtDlgDK3.Controls.Add(this.cbPrtDlgDk3Hindernis);
            this.pPrtDlgDK3.Location = new System.Drawing.Point(10, 228);
            this.pPrtDlgDK3.Name = "pPrtDlgDK3";
            this.pPrtDlgDK3.Size = new System.Drawing.Size(450, 24);
            this.pPrtDlgDK3.TabIndex = 47;
            // 
            // label9
            // 
            this.label9.AutoSize = false;
            this.label9.Location = new System.Drawing.Point(3, 4);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(100, 17);
            this.label9.TabIndex = 48;
            this.label9.Text = "Dreikampf 3";
            // 
            // cbPrtDlgDk3Huerden
            // 
            this.cbPrtDlgDk3Huerden.Location = new System.Drawing.Point(195, 2);
            this.cbPrtDlgDk3Huerden.Name = "cbPrtDlgDk3Huerden";
            this.cbPrtDlgDk3Huerden.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgDk3Huerden.TabIndex = 49;
            this.cbPrtDlgDk3Huerden.Text = "Hürden";
            this.cbPrtDlgDk3Huerden.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgDk3Slalom
            // 
            this.cbPrtDlgDk3Slalom.Location = new System.Drawing.Point(280, 2);
            this.cbPrtDlgDk3Slalom.Name = "cbPrtDlgDk3Slalom";
            this.cbPrtDlgDk3Slalom.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgDk3Slalom.TabIndex = 50;
            this.cbPrtDlgDk3Slalom.Text = "Slalom";
            this.cbPrtDlgDk3Slalom.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgDk3Hindernis
            // 
            this.cbPrtDlgDk3Hindernis.Location = new System.Drawing.Point(365, 2);
            this.cbPrtDlgDk3Hindernis.Name = "cbPrtDlgDk3Hindernis";
            this.cbPrtDlgDk3Hindernis.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgDk3Hindernis.TabIndex = 51;
            this.cbPrtDlgDk3Hindernis.Text = "Hindernis";
            this.cbPrtDlgDk3Hindernis.UseVisualStyleBackColor = true;
            // 
            // pPrtDlgPDK1
            // 
            this.pPrtDlgPDK1.Controls.Add(this.label10);
            this.pPrtDlgPDK1.Controls.Add(this.cbPrtDlgPDk1Huerden);
            this.pPrtDlgPDK1.Controls.Add(this.cbPrtDlgPDk1Slalom);
            this.pPrtDlgPDK1.Controls.Add(this.cbPrtDlgPDk1Hindernis);
            this.pPrtDlgPDK1.Location = new System.Drawing.Point(10, 254);
            this.pPrtDlgPDK1.Name = "pPrtDlgPDK1";
            this.pPrtDlgPDK1.Size = new System.Drawing.Size(450, 24);
            this.pPrtDlgPDK1.TabIndex = 52;
            // 
            // label10
            // 
            this.label10.AutoSize = false;
            this.label10.Location = new System.Drawing.Point(3, 4);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(100, 17);
            this.label10.TabIndex = 53;
            this.label10.Text = "Para DK 1";
            // 
            // cbPrtDlgPDk1Huerden
            // 
            this.cbPrtDlgPDk1Huerden.Location = new System.Drawing.Point(195, 2);
            this.cbPrtDlgPDk1Huerden.Name = "cbPrtDlgPDk1Huerden";
            this.cbPrtDlgPDk1Huerden.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPDk1Huerden.TabIndex = 54;
            this.cbPrtDlgPDk1Huerden.Text = "Hürden";
            this.cbPrtDlgPDk1Huerden.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgPDk1Slalom
            // 
            this.cbPrtDlgPDk1Slalom.Location = new System.Drawing.Point(280, 2);
            this.cbPrtDlgPDk1Slalom.Name = "cbPrtDlgPDk1Slalom";
            this.cbPrtDlgPDk1Slalom.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPDk1Slalom.TabIndex = 55;
            this.cbPrtDlgPDk1Slalom.Text = "Slalom";
            this.cbPrtDlgPDk1Slalom.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgPDk1Hindernis
            // 
            this.cbPrtDlgPDk1Hindernis.Location = new System.Drawing.Point(365, 2);
            this.cbPrtDlgPDk1Hindernis.Name = "cbPrtDlgPDk1Hindernis";
            this.cbPrtDlgPDk1Hindernis.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPDk1Hindernis.TabIndex = 56;
            this.cbPrtDlgPDk1Hindernis.Text = "Hindernis";
            this.cbPrtDlgPDk1Hindernis.UseVisualStyleBackColor = true;
            // 
            // pPrtDlgPDK2
            // 
            this.pPrtDlgPDK2.Controls.Add(this.label11);
            this.pPrtDlgPDK2.Controls.Add(this.cbPrtDlgPDk2Huerden);
            this.pPrtDlgPDK2.Controls.Add(this.cbPrtDlgPDk2Slalom);
            this.pPrtDlgPDK2.Controls.Add(this.cbPrtDlgPDk2Hindernis);
            this.pPrtDlgPDK2.Location = new System.Drawing.Point(10, 280);
            this.pPrtDlgPDK2.Name = "pPrtDlgPDK2";
            this.pPrtDlgPDK2.Size = new System.Drawing.Size(450, 24);
            this.pPrtDlgPDK2.TabIndex = 57;
            // 
            // label11
            // 
            this.label11.AutoSize = false;
            this.label11.Location = new System.Drawing.Point(3, 4);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(100, 17);
            this.label11.TabIndex = 58;
            this.label11.Text = "Para DK 2";
            // 
            // cbPrtDlgPDk2Huerden
            // 
            this.cbPrtDlgPDk2Huerden.Location = new System.Drawing.Point(195, 2);
            this.cbPrtDlgPDk2Huerden.Name = "cbPrtDlgPDk2Huerden";
            this.cbPrtDlgPDk2Huerden.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPDk2Huerden.TabIndex = 59;
            this.cbPrtDlgPDk2Huerden.Text = "Hürden";
            this.cbPrtDlgPDk2Huerden.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgPDk2Slalom
            // 
            this.cbPrtDlgPDk2Slalom.Location = new System.Drawing.Point(280, 2);
            this.cbPrtDlgPDk2Slalom.Name = "cbPrtDlgPDk2Slalom";
            this.cbPrtDlgPDk2Slalom.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPDk2Slalom.TabIndex = 60;
            this.cbPrtDlgPDk2Slalom.Text = "Slalom";
            this.cbPrtDlgPDk2Slalom.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgPDk2Hindernis
            // 
            this.cbPrtDlgPDk2Hindernis.Location = new System.Drawing.Point(365, 2);
            this.cbPrtDlgPDk2Hindernis.Name = "cbPrtDlgPDk2Hindernis";
            this.cbPrtDlgPDk2Hindernis.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPDk2Hindernis.TabIndex = 61;
            this.cbPrtDlgPDk2Hindernis.Text = "Hindernis";
            this.cbPrtDlgPDk2Hindernis.UseVisualStyleBackColor = true;
            // 
            // pPrtDlgPDK3
            // 
            this.pPrtDlgPDK3.Controls.Add(this.label12);
            this.pPrtDlgPDK3.Controls.Add(this.cbPrtDlgPDk3Huerden);
            this.pPrtDlgPDK3.Controls.Add(this.cbPrtDlgPDk3Slalom);
            this.pPrtDlgPDK3.Controls.Add(this.cbPrtDlgPDk3Hindernis);
            this.pPrtDlgPDK3.Location = new System.Drawing.Point(10, 306);
            this.pPrtDlgPDK3.Name = "pPrtDlgPDK3";
            this.pPrtDlgPDK3.Size = new System.Drawing.Size(450, 24);
            this.pPrtDlgPDK3.TabIndex = 62;
            // 
            // label12
            // 
            this.label12.AutoSize = false;
            this.label12.Location = new System.Drawing.Point(3, 4);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(100, 17);
            this.label12.TabIndex = 63;
            this.label12.Text = "Para DK 3";
            // 
            // cbPrtDlgPDk3Huerden
            // 
            this.cbPrtDlgPDk3Huerden.Location = new System.Drawing.Point(195, 2);
            this.cbPrtDlgPDk3Huerden.Name = "cbPrtDlgPDk3Huerden";
            this.cbPrtDlgPDk3Huerden.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPDk3Huerden.TabIndex = 64;
            this.cbPrtDlgPDk3Huerden.Text = "Hürden";
            this.cbPrtDlgPDk3Huerden.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgPDk3Slalom
            // 
            this.cbPrtDlgPDk3Slalom.Location = new System.Drawing.Point(280, 2);
            this.cbPrtDlgPDk3Slalom.Name = "cbPrtDlgPDk3Slalom";
            this.cbPrtDlgPDk3Slalom.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPDk3Slalom.TabIndex = 65;
            this.cbPrtDlgPDk3Slalom.Text = "Slalom";
            this.cbPrtDlgPDk3Slalom.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgPDk3Hindernis
            // 
            this.cbPrtDlgPDk3Hindernis.Location = new System.Drawing.Point(365, 2);
            this.cbPrtDlgPDk3Hindernis.Name = "cbPrtDlgPDk3Hindernis";
            this.cbPrtDlgPDk3Hindernis.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgPDk3Hindernis.TabIndex = 66;
            this.cbPrtDlgPDk3Hindernis.Text = "Hindernis";
            this.cbPrtDlgPDk3Hindernis.UseVisualStyleBackColor = true;
            // 
            // pPrtDlgGl
            // 
            this.pPrtDlgGl.Controls.Add(this.label13);
            this.pPrtDlgGl.Controls.Add(this.cbPrtDlgGl1);
            this.pPrtDlgGl.Controls.Add(this.cbPrtDlgGl2);
            this.pPrtDlgGl.Controls.Add(this.cbPrtDlgGl5);
            this.pPrtDlgGl.Location = new System.Drawing.Point(10, 332);
            this.pPrtDlgGl.Name = "pPrtDlgGl";
            this.pPrtDlgGl.Size = new System.Drawing.Size(450, 24);
            this.pPrtDlgGl.TabIndex = 67;
            // 
            // label13
            // 
            this.label13.AutoSize = false;
            this.label13.Location = new System.Drawing.Point(3, 4);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(100, 17);
            this.label13.TabIndex = 68;
            this.label13.Text = "Geländelauf";
            // 
            // cbPrtDlgGl1
            // 
            this.cbPrtDlgGl1.Location = new System.Drawing.Point(110, 2);
            this.cbPrtDlgGl1.Name = "cbPrtDlgGl1";
            this.cbPrtDlgGl1.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgGl1.TabIndex = 69;
            this.cbPrtDlgGl1.Text = "1 km";
            this.cbPrtDlgGl1.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgGl2
            // 
            this.cbPrtDlgGl2.Location = new System.Drawing.Point(195, 2);
            this.cbPrtDlgGl2.Name = "cbPrtDlgGl2";
            this.cbPrtDlgGl2.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgGl2.TabIndex = 70;
            this.cbPrtDlgGl2.Text = "2 km";
            this.cbPrtDlgGl2.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgGl5
            // 
            this.cbPrtDlgGl5.Location = new System.Drawing.Point(280, 2);
            this.cbPrtDlgGl5.Name = "cbPrtDlgGl5";
            this.cbPrtDlgGl5.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgGl5.TabIndex = 71;
            this.cbPrtDlgGl5.Text = "5 km";
            this.cbPrtDlgGl5.UseVisualStyleBackColor = true;
            // 
            // lcc
            // 
            this.lcc.AutoSize = false;
            this.lcc.Enabled = false;
            this.lcc.Location = new System.Drawing.Point(13, 362);
            this.lcc.Name = "lcc";
            this.lcc.Size = new System.Drawing.Size(100, 17);
            this.lcc.TabIndex = 72;
            this.lcc.Text = "CaniCross";
            // 
            // cbPrtDlgCcS
            // 
            this.cbPrtDlgCcS.Enabled = false;
            this.cbPrtDlgCcS.Location = new System.Drawing.Point(120, 360);
            this.cbPrtDlgCcS.Name = "cbPrtDlgCcS";
            this.cbPrtDlgCcS.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgCcS.TabIndex = 73;
            this.cbPrtDlgCcS.Text = "Sprint";
            this.cbPrtDlgCcS.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgCcK
            // 
            this.cbPrtDlgCcK.Enabled = false;
            this.cbPrtDlgCcK.Location = new System.Drawing.Point(205, 360);
            this.cbPrtDlgCcK.Name = "cbPrtDlgCcK";
            this.cbPrtDlgCcK.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgCcK.TabIndex = 74;
            this.cbPrtDlgCcK.Text = "Kurz";
            this.cbPrtDlgCcK.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgCcL
            // 
            this.cbPrtDlgCcL.Enabled = false;
            this.cbPrtDlgCcL.Location = new System.Drawing.Point(290, 360);
            this.cbPrtDlgCcL.Name = "cbPrtDlgCcL";
            this.cbPrtDlgCcL.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgCcL.TabIndex = 75;
            this.cbPrtDlgCcL.Text = "Lang";
            this.cbPrtDlgCcL.UseVisualStyleBackColor = true;
            // 
            // lbj
            // 
            this.lbj.AutoSize = false;
            this.lbj.Enabled = false;
            this.lbj.Location = new System.Drawing.Point(13, 388);
            this.lbj.Name = "lbj";
            this.lbj.Size = new System.Drawing.Size(100, 17);
            this.lbj.TabIndex = 76;
            this.lbj.Text = "BikeJöring";
            // 
            // cbPrtDlgBjS
            // 
            this.cbPrtDlgBjS.Enabled = false;
            this.cbPrtDlgBjS.Location = new System.Drawing.Point(120, 386);
            this.cbPrtDlgBjS.Name = "cbPrtDlgBjS";
            this.cbPrtDlgBjS.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgBjS.TabIndex = 77;
            this.cbPrtDlgBjS.Text = "Sprint";
            this.cbPrtDlgBjS.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgBjK
            // 
            this.cbPrtDlgBjK.Enabled = false;
            this.cbPrtDlgBjK.Location = new System.Drawing.Point(205, 386);
            this.cbPrtDlgBjK.Name = "cbPrtDlgBjK";
            this.cbPrtDlgBjK.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgBjK.TabIndex = 78;
            this.cbPrtDlgBjK.Text = "Kurz";
            this.cbPrtDlgBjK.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgBjL
            // 
            this.cbPrtDlgBjL.Enabled = false;
            this.cbPrtDlgBjL.Location = new System.Drawing.Point(290, 386);
            this.cbPrtDlgBjL.Name = "cbPrtDlgBjL";
            this.cbPrtDlgBjL.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgBjL.TabIndex = 79;
            this.cbPrtDlgBjL.Text = "Lang";
            this.cbPrtDlgBjL.UseVisualStyleBackColor = true;
            // 
            // lds
            // 
            this.lds.AutoSize = false;
            this.lds.Enabled = false;
            this.lds.Location = new System.Drawing.Point(13, 414);
            this.lds.Name = "lds";
            this.lds.Size = new System.Drawing.Size(100, 17);
            this.lds.TabIndex = 80;
            this.lds.Text = "Dog Scooter";
            // 
            // cbPrtDlgDsS
            // 
            this.cbPrtDlgDsS.Enabled = false;
            this.cbPrtDlgDsS.Location = new System.Drawing.Point(120, 412);
            this.cbPrtDlgDsS.Name = "cbPrtDlgDsS";
            this.cbPrtDlgDsS.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgDsS.TabIndex = 81;
            this.cbPrtDlgDsS.Text = "Sprint";
            this.cbPrtDlgDsS.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgDsK
            // 
            this.cbPrtDlgDsK.Enabled = false;
            this.cbPrtDlgDsK.Location = new System.Drawing.Point(205, 412);
            this.cbPrtDlgDsK.Name = "cbPrtDlgDsK";
            this.cbPrtDlgDsK.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgDsK.TabIndex = 82;
            this.cbPrtDlgDsK.Text = "Kurz";
            this.cbPrtDlgDsK.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgDsL
            // 
            this.cbPrtDlgDsL.Enabled = false;
            this.cbPrtDlgDsL.Location = new System.Drawing.Point(290, 412);
            this.cbPrtDlgDsL.Name = "cbPrtDlgDsL";
            this.cbPrtDlgDsL.Size = new System.Drawing.Size(80, 20);
            this.cbPrtDlgDsL.TabIndex = 83;
            this.cbPrtDlgDsL.Text = "Lang";
            this.cbPrtDlgDsL.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgVoA
            // 
            this.cbPrtDlgVoA.Location = new System.Drawing.Point(13, 438);
            this.cbPrtDlgVoA.Name = "cbPrtDlgVoA";
            this.cbPrtDlgVoA.Size = new System.Drawing.Size(180, 20);
            this.cbPrtDlgVoA.TabIndex = 84;
            this.cbPrtDlgVoA.Text = "Vorprüfung Teil A";
            this.cbPrtDlgVoA.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgVoB
            // 
            this.cbPrtDlgVoB.Location = new System.Drawing.Point(205, 438);
            this.cbPrtDlgVoB.Name = "cbPrtDlgVoB";
            this.cbPrtDlgVoB.Size = new System.Drawing.Size(180, 20);
            this.cbPrtDlgVoB.TabIndex = 85;
            this.cbPrtDlgVoB.Text = "Vorprüfung Teil B";
            this.cbPrtDlgVoB.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgCSC
            // 
            this.cbPrtDlgCSC.Location = new System.Drawing.Point(13, 464);
            this.cbPrtDlgCSC.Name = "cbPrtDlgCSC";
            this.cbPrtDlgCSC.Size = new System.Drawing.Size(180, 20);
            this.cbPrtDlgCSC.TabIndex = 86;
            this.cbPrtDlgCSC.Text = "CSC";
            this.cbPrtDlgCSC.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgShy
            // 
            this.cbPrtDlgShy.Location = new System.Drawing.Point(205, 464);
            this.cbPrtDlgShy.Name = "cbPrtDlgShy";
            this.cbPrtDlgShy.Size = new System.Drawing.Size(180, 20);
            this.cbPrtDlgShy.TabIndex = 87;
            this.cbPrtDlgShy.Text = "Shorty";
            this.cbPrtDlgShy.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgHL
            // 
            this.cbPrtDlgHL.Location = new System.Drawing.Point(13, 490);
            this.cbPrtDlgHL.Name = "cbPrtDlgHL";
            this.cbPrtDlgHL.Size = new System.Drawing.Size(180, 20);
            this.cbPrtDlgHL.TabIndex = 88;
            this.cbPrtDlgHL.Text = "Hindernislauf";
            this.cbPrtDlgHL.UseVisualStyleBackColor = true;
            // 
            // cbPrtDlgKoCup
            // 
            this.cbPrtDlgKoCup.Location = new System.Drawing.Point(205, 490);
            this.cbPrtDlgKoCup.Name = "cbPrtDlgKoCup";
            this.cbPrtDlgKoCup.Size = new System.Drawing.Size(180, 20);
            this.cbPrtDlgKoCup.TabIndex = 89;
            this.cbPrtDlgKoCup.Text = "K.O. Cup";
            this.cbPrtDlgKoCup.UseVisualStyleBackColor = true;
            // 
            // PrintDlg
            // 
            this.AcceptButton = this.btnPrtDlgOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnPrtDlgCancel;
            this.ClientSize = new System.Drawing.Size(494, 583);
            this.Controls.Add(this.gbPrtDlgStarterliste);
            this.Controls.Add(this.gbPrtDlgLu);
            this.Controls.Add(this.btnPrtDlgOk);
            this.Controls.Add(this.btnPrtDlgCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Druckoptionen";
            this.pPrtDlgVK1.ResumeLayout(false);
            this.pPrtDlgVK1.PerformLayout();
            this.pPrtDlgVK2.ResumeLayout(false);
            this.pPrtDlgVK2.PerformLayout();
            this.pPrtDlgVK3.ResumeLayout(false);
            this.pPrtDlgVK3.PerformLayout();
            this.pPrtDlgPVK1.ResumeLayout(false);
            this.pPrtDlgPVK1.PerformLayout();
            this.pPrtDlgPVK2.ResumeLayout(false);
            this.pPrtDlgPVK2.PerformLayout();
            this.pPrtDlgPVK3.ResumeLayout(false);
            this.pPrtDlgPVK3.PerformLayout();
            this.pPrtDlgDK1.ResumeLayout(false);
            this.pPrtDlgDK1.PerformLayout();
            this.pPrtDlgDK2.ResumeLayout(false);
            this.pPrtDlgDK2.PerformLayout();
            this.pPrtDlgDK3.ResumeLayout(false);
            this.pPrtDlgDK3.PerformLayout();
            this.pPrtDlgPDK1.ResumeLayout(false);
            this.pPrtDlgPDK1.PerformLayout();
            this.pPrtDlgPDK2.ResumeLayout(false);
            this.pPrtDlgPDK2.PerformLayout();
            this.pPrtDlgPDK3.ResumeLayout(false);
            this.pPrtDlgPDK3.PerformLayout();
            this.pPrtDlgGl.ResumeLayout(false);
            this.pPrtDlgGl.PerformLayout();
            this.gbPrtDlgStarterliste.ResumeLayout(false);
            this.gbPrtDlgStarterliste.PerformLayout();
            this.gbPrtDlgLu.ResumeLayout(false);
            this.gbPrtDlgLu.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public GroupBox gbPrtDlgStarterliste;
        public GroupBox gbPrtDlgLu;
        private Button btnPrtDlgOk;
        private Button btnPrtDlgCancel;
        public Panel pPrtDlgVK1;
        private Label label1;
        public CheckBox cbPrtDlgVk1Gehorsam;
        public CheckBox cbPrtDlgVk1Huerden;
        public CheckBox cbPrtDlgVk1Slalom;
        public CheckBox cbPrtDlgVk1Hindernis;
        public Panel pPrtDlgVK2;
        private Label label2;
        public CheckBox cbPrtDlgVk2Gehorsam;
        public CheckBox cbPrtDlgVk2Huerden;
        public CheckBox cbPrtDlgVk2Slalom;
        public CheckBox cbPrtDlgVk2Hindernis;
        public Panel pPrtDlgVK3;
        private Label label3;
        public CheckBox cbPrtDlgVk3Gehorsam;
        public CheckBox cbPrtDlgVk3Huerden;
        public CheckBox cbPrtDlgVk3Slalom;
        public CheckBox cbPrtDlgVk3Hindernis;
        public Panel pPrtDlgPVK1;
        private Label label4;
        public CheckBox cbPrtDlgPVk1Gehorsam;
        public CheckBox cbPrtDlgPVk1Huerden;
        public CheckBox cbPrtDlgPVk1Slalom;
        public CheckBox cbPrtDlgPVk1Hindernis;
        public Panel pPrtDlgPVK2;
        private Label label5;
        public CheckBox cbPrtDlgPVk2Gehorsam;
        public CheckBox cbPrtDlgPVk2Huerden;
        public CheckBox cbPrtDlgPVk2Slalom;
        public CheckBox cbPrtDlgPVk2Hindernis;
        public Panel pPrtDlgPVK3;
        private Label label6;
        public CheckBox cbPrtDlgPVk3Gehorsam;
        public CheckBox cbPrtDlgPVk3Huerden;
        public CheckBox cbPrtDlgPVk3Slalom;
        public CheckBox cbPrtDlgPVk3Hindernis;
        public Panel pPrtDlgDK1;
        private Label label7;
        public CheckBox cbPrtDlgDk1Huerden;
        public CheckBox cbPrtDlgDk1Slalom;
        public CheckBox cbPrtDlgDk1Hindernis;
        public Panel pPrtDlgDK2;
        private Label label8;
        public CheckBox cbPrtDlgDk2Huerden;
        public CheckBox cbPrtDlgDk2Slalom;
        public CheckBox cbPrtDlgDk2Hindernis;
        public Panel pPrtDlgDK3;
        private Label label9;
        public CheckBox cbPrtDlgDk3Huerden;
        public CheckBox cbPrtDlgDk3Slalom;
        public CheckBox cbPrtDlgDk3Hindernis;
        public Panel pPrtDlgPDK1;
        private Label label10;
        public CheckBox cbPrtDlgPDk1Huerden;
        public CheckBox cbPrtDlgPDk1Slalom;
        public CheckBox cbPrtDlgPDk1Hindernis;
        public Panel pPrtDlgPDK2;
        private Label label11;
        public CheckBox cbPrtDlgPDk2Huerden;
        public CheckBox cbPrtDlgPDk2Slalom;
        public CheckBox cbPrtDlgPDk2Hindernis;
        public Panel pPrtDlgPDK3;
        private Label label12;
        public CheckBox cbPrtDlgPDk3Huerden;
        public CheckBox cbPrtDlgPDk3Slalom;
        public CheckBox cbPrtDlgPDk3Hindernis;
        public Panel pPrtDlgGl;
        private Label label13;
        public CheckBox cbPrtDlgGl1;
        public CheckBox cbPrtDlgGl2;
        public CheckBox cbPrtDlgGl5;
        public Label lcc;
        public CheckBox cbPrtDlgCcS;
        public CheckBox cbPrtDlgCcK;
        public CheckBox cbPrtDlgCcL;
        public Label lbj;
        public CheckBox cbPrtDlgBjS;
        public CheckBox cbPrtDlgBjK;
        public CheckBox cbPrtDlgBjL;
        public Label lds;
        public CheckBox cbPrtDlgDsS;
        public CheckBox cbPrtDlgDsK;
        public CheckBox cbPrtDlgDsL;
        public CheckBox cbPrtDlgVoA;
        public CheckBox cbPrtDlgVoB;
        public CheckBox cbPrtDlgCSC;
        public CheckBox cbPrtDlgShy;
        public CheckBox cbPrtDlgHL;
        public CheckBox cbPrtDlgKoCup;
    }
}
