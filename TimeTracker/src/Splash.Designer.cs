using System;
using System.Windows.Forms;

namespace TimeTracker
{
    partial class Splash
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
            this.components = new System.ComponentModel.Container();
            this.lSplashTitel = new System.Windows.Forms.Label();
            this.lDemo = new System.Windows.Forms.Label();
            this.tSplash = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lSplashTitel
            // 
            this.lSplashTitel.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lSplashTitel.ForeColor = System.Drawing.Color.Navy;
            this.lSplashTitel.Location = new System.Drawing.Point(12, 40);
            this.lSplashTitel.Name = "lSplashTitel";
            this.lSplashTitel.Size = new System.Drawing.Size(396, 40);
            this.lSplashTitel.TabIndex = 0;
            this.lSplashTitel.Text = "JALSAVAN-TimeTracker";
            this.lSplashTitel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lSplashTitel.Click += new System.EventHandler(this.Splash_Close);
            // 
            // lDemo
            // 
            this.lDemo.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lDemo.ForeColor = System.Drawing.Color.DarkRed;
            this.lDemo.Location = new System.Drawing.Point(12, 100);
            this.lDemo.Name = "lDemo";
            this.lDemo.Size = new System.Drawing.Size(396, 30);
            this.lDemo.TabIndex = 1;
            this.lDemo.Text = "Demo";
            this.lDemo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lDemo.Click += new System.EventHandler(this.Splash_Close);
            // 
            // tSplash
            // 
            this.tSplash.Interval = 3000;
            this.tSplash.Tick += new System.EventHandler(this.Splash_Close);
            // 
            // Splash
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(420, 180);
            this.Controls.Add(this.lDemo);
            this.Controls.Add(this.lSplashTitel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Splash";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Splash";
            this.TopMost = true;
            this.Click += new System.EventHandler(this.Splash_Close);
            this.ResumeLayout(false);

        }

        #endregion

        private Label lSplashTitel;
        public Label lDemo;
        private Timer tSplash;
    }
}
