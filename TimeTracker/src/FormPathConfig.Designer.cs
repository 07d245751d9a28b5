using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Microsoft.CSharp;
using Microsoft.Win32;

namespace TimeTracker
{
	public class FormPathConfig : Form
	{
		private Label label1;

		private TextBox tbConfigDBPath;

		private Button btnConfigDBSearch;

		private Button btnConfigReportSearch;

		private TextBox tbConfigReportPath;

		private Label label2;

		private Button btnConfigExportSearch;

		private TextBox tbConfigExportPath;

		private Label label3;

		private Button btnConfigPathSave;

		private Button btnConfigPathCancel;

		private Label label4;

		private FolderBrowserDialog folderBrowserDlg;

		private IContainer components;

		public FormPathConfig()
		{
			bool flag = false;
			try
			{
				InitializeComponent();
				try
				{
				RegistryKey registryKey = Registry.Users.OpenSubKey(".DEFAULT\\Software\\TimeTracker", true);
				if (registryKey == null)
				{
					registryKey = Registry.Users.CreateSubKey(".DEFAULT\\Software\\TimeTracker");
					tbConfigDBPath.Text = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\TimeTracker";
					tbConfigExportPath.Text = System.IO.Path.GetTempPath();
					tbConfigReportPath.Text = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\TimeTracker";
				}
				if (registryKey.GetValue("DB-Path") == null || registryKey.GetValue("DB-Path").ToString().Equals(""))
				{
					registryKey.SetValue("DB-Path", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\TimeTracker\\Datenbank");
				}
				if (registryKey.GetValue("Backup-Path") == null || registryKey.GetValue("Backup-Path").ToString().Equals(""))
				{
					registryKey.SetValue("Backup-Path", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\TimeTracker\\Backup");
				}
				if (registryKey.GetValue("Report-Path") == null || registryKey.GetValue("Report-Path").ToString().Equals(""))
				{
					registryKey.SetValue("Report-Path", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\TimeTracker\\Reports");
				}
				if (registryKey.GetValue("Export-Path") == null || registryKey.GetValue("Export-Path").ToString().Equals(""))
				{
					registryKey.SetValue("Export-Path", System.IO.Path.GetTempPath());
				}
				if (registryKey.GetValue("Contact") == null || registryKey.GetValue("Contact").ToString().Equals(""))
				{
					registryKey.SetValue("Contact", "info@timing-contact.example");
				}
				if (registryKey.GetValue("UrlInfoAbout") == null || registryKey.GetValue("UrlInfoAbout").ToString().Equals(""))
				{
					registryKey.SetValue("UrlInfoAbout", "http://www.timing-contact.example");
				}
				if (registryKey.GetValue("DisplayName") == null || registryKey.GetValue("DisplayName").ToString().Equals(""))
				{
					registryKey.SetValue("DisplayName", "THS-TimeTracker");
				}
				tbConfigDBPath.Text = registryKey.GetValue("DB-Path").ToString();
				tbConfigExportPath.Text = registryKey.GetValue("Export-Path").ToString();
				tbConfigReportPath.Text = registryKey.GetValue("Report-Path").ToString();
				registryKey.Close();
				}
				catch (System.Security.SecurityException)
				{
					LoadPathsReadOnly();
				}
				catch (UnauthorizedAccessException)
				{
					LoadPathsReadOnly();
				}
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					base.Dispose(true);
				}
			}
		}

		private void LoadPathsReadOnly()
		{
			string basePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\TimeTracker";
			RegistryKey registryKey = Registry.Users.OpenSubKey(".DEFAULT\\Software\\TimeTracker", false);
			tbConfigDBPath.Text = ReadPathValue(registryKey, "DB-Path", basePath + "\\Datenbank");
			tbConfigExportPath.Text = ReadPathValue(registryKey, "Export-Path", System.IO.Path.GetTempPath());
			tbConfigReportPath.Text = ReadPathValue(registryKey, "Report-Path", basePath + "\\Reports");
			if (registryKey != null)
			{
				registryKey.Close();
			}
		}

		private static string ReadPathValue(RegistryKey registryKey, string name, string fallback)
		{
			object value = (registryKey == null) ? null : registryKey.GetValue(name);
			return (value == null || value.ToString().Equals("")) ? fallback : value.ToString();
		}

		private void ReleaseComponents()
		{
			IContainer container = components;
			if (container != null)
			{
				container.Dispose();
			}
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormPathConfig));
			label1 = new Label();
			tbConfigDBPath = new TextBox();
			btnConfigDBSearch = new Button();
			btnConfigReportSearch = new Button();
			tbConfigReportPath = new TextBox();
			label2 = new Label();
			btnConfigExportSearch = new Button();
			tbConfigExportPath = new TextBox();
			label3 = new Label();
			btnConfigPathSave = new Button();
			btnConfigPathCancel = new Button();
			label4 = new Label();
			folderBrowserDlg = new FolderBrowserDialog();
			this.SuspendLayout();
			label1.AutoSize = true;
			label1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			label1.Location = new Point(12, 40);
			label1.Name = "label1";
			label1.Size = new Size(87, 13);
			label1.TabIndex = 0;
			label1.Text = "SQL-Datenbank:";
			tbConfigDBPath.Location = new Point(100, 39);
			tbConfigDBPath.Name = "tbConfigDBPath";
			tbConfigDBPath.Size = new Size(303, 20);
			tbConfigDBPath.TabIndex = 1;
			btnConfigDBSearch.Location = new Point(417, 37);
			btnConfigDBSearch.Name = "btnConfigDBSearch";
			btnConfigDBSearch.Size = new Size(88, 23);
			btnConfigDBSearch.TabIndex = 2;
			btnConfigDBSearch.Text = "Durchsuchen...";
			btnConfigDBSearch.UseVisualStyleBackColor = true;
			btnConfigDBSearch.Click += btnConfigPathSearch_Click;
			btnConfigReportSearch.Location = new Point(417, 72);
			btnConfigReportSearch.Name = "btnConfigReportSearch";
			btnConfigReportSearch.Size = new Size(88, 23);
			btnConfigReportSearch.TabIndex = 5;
			btnConfigReportSearch.Text = "Durchsuchen...";
			btnConfigReportSearch.UseVisualStyleBackColor = true;
			btnConfigReportSearch.Click += btnConfigPathSearch_Click;
			tbConfigReportPath.Location = new Point(100, 74);
			tbConfigReportPath.Name = "tbConfigReportPath";
			tbConfigReportPath.Size = new Size(303, 20);
			tbConfigReportPath.TabIndex = 4;
			label2.AutoSize = true;
			label2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			label2.Location = new Point(12, 75);
			label2.Name = "label2";
			label2.Size = new Size(87, 13);
			label2.TabIndex = 3;
			label2.Text = "Report Vorlagen:";
			btnConfigExportSearch.Location = new Point(417, 108);
			btnConfigExportSearch.Name = "btnConfigExportSearch";
			btnConfigExportSearch.Size = new Size(88, 23);
			btnConfigExportSearch.TabIndex = 8;
			btnConfigExportSearch.Text = "Durchsuchen...";
			btnConfigExportSearch.UseVisualStyleBackColor = true;
			btnConfigExportSearch.Click += btnConfigPathSearch_Click;
			tbConfigExportPath.Location = new Point(100, 110);
			tbConfigExportPath.Name = "tbConfigExportPath";
			tbConfigExportPath.Size = new Size(303, 20);
			tbConfigExportPath.TabIndex = 7;
			label3.AutoSize = true;
			label3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			label3.Location = new Point(12, 111);
			label3.Name = "label3";
			label3.Size = new Size(72, 13);
			label3.TabIndex = 6;
			label3.Text = "Daten-Export:";
			btnConfigPathSave.Location = new Point(417, 171);
			btnConfigPathSave.Name = "btnConfigPathSave";
			btnConfigPathSave.Size = new Size(88, 23);
			btnConfigPathSave.TabIndex = 9;
			btnConfigPathSave.Text = "OK";
			btnConfigPathSave.UseVisualStyleBackColor = true;
			btnConfigPathSave.Click += btnConfigPathSave_Click;
			btnConfigPathCancel.Location = new Point(315, 171);
			btnConfigPathCancel.Name = "btnConfigPathCancel";
			btnConfigPathCancel.Size = new Size(88, 23);
			btnConfigPathCancel.TabIndex = 10;
			btnConfigPathCancel.Text = "Abbrechen";
			btnConfigPathCancel.UseVisualStyleBackColor = true;
			btnConfigPathCancel.Click += btnConfigPathSave_Click;
			label4.AutoSize = true;
			label4.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			label4.Location = new Point(12, 8);
			label4.Name = "label4";
			label4.Size = new Size(253, 13);
			label4.TabIndex = 11;
			label4.Text = "Legen Sie hier die Datei - Speicherorte fest";
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(513, 206);
			base.Controls.Add(label4);
			base.Controls.Add(btnConfigPathCancel);
			base.Controls.Add(btnConfigPathSave);
			base.Controls.Add(btnConfigExportSearch);
			base.Controls.Add(tbConfigExportPath);
			base.Controls.Add(label3);
			base.Controls.Add(btnConfigReportSearch);
			base.Controls.Add(tbConfigReportPath);
			base.Controls.Add(label2);
			base.Controls.Add(btnConfigDBSearch);
			base.Controls.Add(tbConfigDBPath);
			base.Controls.Add(label1);
			base.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.Icon = (Icon)resources.GetObject("$this.Icon");
			base.Name = "FormPathConfig";
			base.StartPosition = FormStartPosition.CenterParent;
			base.Text = "Datei - Pfade";
			this.ResumeLayout(false);
			base.PerformLayout();
		}

		private void btnConfigPathSearch_Click(object sender, EventArgs e)
		{
			folderBrowserDlg.RootFolder = Environment.SpecialFolder.MyComputer;
			if (sender.Equals(btnConfigDBSearch))
			{
				folderBrowserDlg.Description = "Speicherort der Datenbank";
				folderBrowserDlg.SelectedPath = tbConfigDBPath.Text;
			}
			if (sender.Equals(btnConfigReportSearch))
			{
				folderBrowserDlg.Description = "Speicherort der Report Vorlagen";
				folderBrowserDlg.SelectedPath = tbConfigReportPath.Text;
			}
			if (sender.Equals(btnConfigExportSearch))
			{
				folderBrowserDlg.Description = "Speicherort für Exports";
				folderBrowserDlg.SelectedPath = tbConfigExportPath.Text;
			}
			if (folderBrowserDlg.ShowDialog() == DialogResult.OK)
			{
				if (sender.Equals(btnConfigDBSearch))
				{
					tbConfigDBPath.Text = folderBrowserDlg.SelectedPath;
				}
				if (sender.Equals(btnConfigReportSearch))
				{
					tbConfigReportPath.Text = folderBrowserDlg.SelectedPath;
				}
				if (sender.Equals(btnConfigExportSearch))
				{
					tbConfigExportPath.Text = folderBrowserDlg.SelectedPath;
				}
			}
		}

		private void btnConfigPathSave_Click(object sender, EventArgs e)
		{
			if (sender.Equals(btnConfigPathSave))
			{
				RegistryKey registryKey = Registry.Users.OpenSubKey(".DEFAULT\\Software\\TimeTracker", true);
				if (registryKey == null)
				{
					registryKey = Registry.Users.CreateSubKey(".DEFAULT\\Software\\TimeTracker");
				}
				registryKey.SetValue("DB-Path", tbConfigDBPath.Text);
				registryKey.SetValue("Report-Path", tbConfigReportPath.Text);
				registryKey.SetValue("Export-Path", tbConfigExportPath.Text);
				registryKey.Close();
			}
			Close();
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					ReleaseComponents();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
