using System;
using System.Windows.Forms;

namespace TimeTracker
{
    partial class FormImport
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
            this.lImportTyp = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbImportDatei = new System.Windows.Forms.TextBox();
            this.btnImportDatei = new System.Windows.Forms.Button();
            this.pbImport = new System.Windows.Forms.ProgressBar();
            this.btnImportStart = new System.Windows.Forms.Button();
            this.btnImportClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lImportTyp
            // 
            this.lImportTyp.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lImportTyp.Location = new System.Drawing.Point(12, 12);
            this.lImportTyp.Name = "lImportTyp";
            this.lImportTyp.Size = new System.Drawing.Size(440, 20);
            this.lImportTyp.TabIndex = 0;
            this.lImportTyp.Text = "Import";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Excel-Datei:";
            // 
            // tbImportDatei
            // 
            this.tbImportDatei.Location = new System.Drawing.Point(12, 62);
            this.tbImportDatei.Name = "tbImportDatei";
            this.tbImportDatei.Size = new System.Drawing.Size(390, 20);
            this.tbImportDatei.TabIndex = 2;
            this.tbImportDatei.TextChanged += new System.EventHandler(this.tbImportDatei_TextChanged);
            // 
            // btnImportDatei
            // 
            this.btnImportDatei.Location = new System.Drawing.Point(408, 60);
            this.btnImportDatei.Name = "btnImportDatei";
            this.btnImportDatei.Size = new System.Drawing.Size(44, 24);
            this.btnImportDatei.TabIndex = 3;
            this.btnImportDatei.Text = "...";
            this.btnImportDatei.UseVisualStyleBackColor = true;
            this.btnImportDatei.Click += new System.EventHandler(this.btnImportDatei_Click);
            // 
            // pbImport
            // 
            this.pbImport.Location = new System.Drawing.Point(12, 96);
            this.pbImport.Name = "pbImport";
            this.pbImport.Size = new System.Drawing.Size(440, 18);
            this.pbImport.TabIndex = 4;
            this.pbImport.Visible = false;
            // 
            // btnImportStart
            // 
            this.btnImportStart.Enabled = false;
            this.btnImportStart.Location = new System.Drawing.Point(256, 126);
            this.btnImportStart.Name = "btnImportStart";
            this.btnImportStart.Size = new System.Drawing.Size(95, 27);
            this.btnImportStart.TabIndex = 5;
            this.btnImportStart.Text = "Importieren";
            this.btnImportStart.UseVisualStyleBackColor = true;
            this.btnImportStart.Click += new System.EventHandler(this.btnImportStart_Click);
            // 
            // btnImportClose
            // 
            this.btnImportClose.Location = new System.Drawing.Point(357, 126);
            this.btnImportClose.Name = "btnImportClose";
            this.btnImportClose.Size = new System.Drawing.Size(95, 27);
            this.btnImportClose.TabIndex = 6;
            this.btnImportClose.Text = "Schließen";
            this.btnImportClose.UseVisualStyleBackColor = true;
            this.btnImportClose.Click += new System.EventHandler(this.btnImportClose_Click);
            // 
            // FormImport
            // 
            this.AcceptButton = this.btnImportStart;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 165);
            this.Controls.Add(this.btnImportClose);
            this.Controls.Add(this.btnImportStart);
            this.Controls.Add(this.pbImport);
            this.Controls.Add(this.btnImportDatei);
            this.Controls.Add(this.tbImportDatei);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lImportTyp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormImport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public Label lImportTyp;
        private Label label1;
        private TextBox tbImportDatei;
        private Button btnImportDatei;
        private ProgressBar pbImport;
        private Button btnImportStart;
        private Button btnImportClose;
    }
}
