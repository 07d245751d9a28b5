using System;
using System.Windows.Forms;

namespace TimeTracker
{
    partial class MsgBox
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
            this.lMsgBox = new System.Windows.Forms.Label();
            this.btnMsgBoxOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lMsgBox
            // 
            this.lMsgBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lMsgBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lMsgBox.Location = new System.Drawing.Point(12, 12);
            this.lMsgBox.Name = "lMsgBox";
            this.lMsgBox.Size = new System.Drawing.Size(536, 330);
            this.lMsgBox.TabIndex = 0;
            this.lMsgBox.Text = "";
            // 
            // btnMsgBoxOk
            // 
            this.btnMsgBoxOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMsgBoxOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnMsgBoxOk.Location = new System.Drawing.Point(448, 352);
            this.btnMsgBoxOk.Name = "btnMsgBoxOk";
            this.btnMsgBoxOk.Size = new System.Drawing.Size(100, 27);
            this.btnMsgBoxOk.TabIndex = 1;
            this.btnMsgBoxOk.Text = "OK";
            this.btnMsgBoxOk.UseVisualStyleBackColor = true;
            // 
            // MsgBox
            // 
            this.AcceptButton = this.btnMsgBoxOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnMsgBoxOk;
            this.ClientSize = new System.Drawing.Size(560, 391);
            this.Controls.Add(this.btnMsgBoxOk);
            this.Controls.Add(this.lMsgBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MsgBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Hinweis";
            this.ResumeLayout(false);

        }

        #endregion

        public Label lMsgBox;
        private Button btnMsgBoxOk;
    }
}
