using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Data;
using System.IO;
using System.Transactions;
using DBFramework;
using System.Text.RegularExpressions;
using System.Diagnostics;
using Microsoft.Win32;

namespace TimeTracker{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{

		/// <summary>
		/// Constructor
		/// </summary>
		public Form1(){

			reqTb = new TextBox();
			bool completed = false;
			try{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				serNo = new string[2];
				lsAdr = new int[2];
				lsVoltage = new int[2];
				lsLow = new bool[2];
				lsEmpty = new bool[2];
				msec_array = new int[10];
				sec_array = new int[10];
				min_array = new int[10];
				ls1LowCnt = 0;
				ls2LowCnt = 0;

				lTitle.Text += version;

				// Strips the build folder names so that starting from bin\Debug or bin\Release
				// resolves to the project folder. The starter database is looked up under this
				// folder in a "datenbank" subfolder.
				string exePath = Regex.Replace(Application.StartupPath, "Debug", "");
				exePath = Regex.Replace(exePath, "Release", "");
				exePath = Regex.Replace(exePath, "bin$", "");
				// The pattern "\\$" matches one trailing backslash, so exePath never ends with a
				// separator.
				exePath = Regex.Replace(exePath, "\\$", "");

				FormPathConfig frmProp = new FormPathConfig();
				// Program-Preferences
				RegistryKey myKey = Registry.Users.OpenSubKey(".DEFAULT\\Software\\TimeTracker", true);
				if (myKey != null) {

					// Each setting is written only when it is missing or empty, so values the user
					// has changed are kept on later starts.
					if( (myKey.GetValue("DB-Path") == null) || (myKey.GetValue("DB-Path").ToString().Equals("")) ){
						myKey.SetValue("DB-Path", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\TimeTracker\Datenbank");
					}
					if( (myKey.GetValue("Backup-Path") == null) || (myKey.GetValue("Backup-Path").ToString().Equals("")) ){
						myKey.SetValue("Backup-Path", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\TimeTracker\Backup");
					}
					if( (myKey.GetValue("Report-Path") == null) || (myKey.GetValue("Report-Path").ToString().Equals("")) ){
						myKey.SetValue("Report-Path", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\TimeTracker\Reports");
					}
					if( (myKey.GetValue("Export-Path") == null) || (myKey.GetValue("Export-Path").ToString().Equals("")) ){
						myKey.SetValue("Export-Path", Path.GetTempPath());
					}
					if( (myKey.GetValue("Contact") == null) ||(myKey.GetValue("Contact").ToString().Equals("")) ){
						myKey.SetValue("Contact", "info@dogtiming.example");
					}
					if( (myKey.GetValue("UrlInfoAbout") == null) || (myKey.GetValue("UrlInfoAbout").ToString().Equals("")) ){
						myKey.SetValue("UrlInfoAbout", "http://www.dogtiming.example");
					}
					if( (myKey.GetValue("DisplayName") == null) || (myKey.GetValue("DisplayName").ToString().Equals("")) ){
						myKey.SetValue("DisplayName", "JALSAVAN-TimeTracker");
					}
					// für Lizenzdaten
					if( (myKey.GetValue("HardwareId") == null) || (myKey.GetValue("HardwareId").ToString().Equals("")) ){
						new FormLizenzierung().initializeFields();
						// initializeFields closes its own handle on this key, which Mono's registry makes void for myKey too.
						myKey = Registry.Users.OpenSubKey(".DEFAULT\\Software\\TimeTracker", true);
					}

					// These reads assume the defaults above were written. When the key does not
					// exist this block is skipped and the paths keep their earlier values.
					DBPath = myKey.GetValue("DB-Path").ToString();
					BackupPath = myKey.GetValue("Backup-Path").ToString();
					ExportPath = myKey.GetValue("Export-Path").ToString();
					ReportPath = myKey.GetValue("Report-Path").ToString();

					// Every path ends with a backslash from here on, so the "\\TimeTracker.sqlite"
					// joins below produce a doubled separator, which Windows accepts.
					if (!DBPath.EndsWith(@"\")) {
						DBPath += @"\";
					}
					if (!BackupPath.EndsWith(@"\")) {
						BackupPath += @"\";
					}
					if (!ExportPath.EndsWith(@"\")) {
						ExportPath += @"\";
					}
					if (!ReportPath.EndsWith(@"\")) {
						ReportPath += @"\";
					}

				} else {
					// Show properties form 
					frmProp.Show();
				}

				if (myKey != null) {
					myKey.Close();
				}

				if (!Directory.Exists(DBPath)) {
					// Verzeichnis existiert nicht
					// Verzeichnis neu angelegen
					try {
						Directory.CreateDirectory(DBPath);
					} catch (Exception e) {
						MessageBox.Show("Der Pfad zur Datenbank existiert nicht!\r\nBitte kontrollieren Sie die Einstellungen in der Verzeichniskonfiguration.");
					}
				}
				// File.Copy with overwrite set to false never replaces an existing database, so
				// user data survives a reinstall.
				if (!File.Exists(DBPath + "\\TimeTracker.sqlite")) {
					// Datenbank existiert nicht, kopieren Standarddatenbank
					try {
						File.Copy (exePath + @"\datenbank\TimeTracker.sqlite", DBPath + "\\TimeTracker.sqlite", false);
					} catch (Exception e) {
					}
				}

				if (!Directory.Exists(BackupPath)) {
					// Verzeichnis existiert nicht
					// Verzeichnis neu angelegen
					try {
						Directory.CreateDirectory(BackupPath);
					} catch(Exception e) {
						MessageBox.Show("Der Pfad zur Datenbanksicherung existiert nicht!\r\nBitte legen Sie eine neue Datenbanksicherung an.");
					}
				}
				if (!Directory.Exists(ExportPath)) {
					// Verzeichnis existiert nicht
					// Verzeichnis neu angelegen
					try {
						Directory.CreateDirectory(ExportPath);
					} catch(Exception e) {
					}
				}

				if (!Directory.Exists(ReportPath)) {
					// Verzeichnis existiert nicht
					// Verzeichnis neu angelegen
					try {
						Directory.CreateDirectory(ReportPath);
					} catch(Exception e) {
						MessageBox.Show("Der Pfad zu den Formularen existiert nicht!\r\nBitte kontrollieren Sie die Einstellungen in der Verzeichniskonfiguration.");
					}
				}
				// Fehlende Formulare (Reports\*.rpc neben dem Programm) kopieren, vorhandene bleiben wie die Datenbank erhalten
				string shippedReports = Path.Combine(Application.StartupPath, "Reports");
				if (Directory.Exists(shippedReports) && Directory.Exists(ReportPath)) {
					foreach (string rpc in Directory.GetFiles(shippedReports, "*.rpc")) {
						if (!File.Exists(ReportPath + Path.GetFileName(rpc))) {
							try {
								File.Copy(rpc, ReportPath + Path.GetFileName(rpc), false);
							} catch (Exception e) {
							}
						}
					}
				}

				// If the database is still missing, because the folder could not be created or the
				// copy failed, the starter database next to the program is used instead.
				if (!File.Exists(DBPath + "\\TimeTracker.sqlite")) {
					// immernoch da, weil keine Rechte für Programmverzeichnis oder Home-Verzeichnis
					DBPath = exePath + @"\datenbank";
				}
			
				printPreviewDlg.Width = 640;
				printPreviewDlg.Height = 720;
				printPreviewDlg.PrintPreviewControl.Zoom = 0.75;
				// Mono's PrintDialog leaves its printer controller on prtDoc, and Mono's preview then prints
				// through it instead of drawing the pages into the preview, and leaves its own behind, into
				// which a later prtDoc.Print() would go: prtDoc gets a plain one when the preview opens and closes.
				printPreviewDlg.VisibleChanged += delegate { prtDoc.PrintController = new StandardPrintController(); };
				int registeredMaxRows = getMaxCount();

				Splash splash = new Splash();
				// Fewer than 11 allowed rows counts as the demo edition, and 11 or more as the
				// full version.
				if (registeredMaxRows < 11) {
					lVersion.Text = version;
					lVersionTyp.Text = "Demo";
					splash.lDemo.Text = "Demo";
				} else {
					lVersion.Text = version;
					lVersionTyp.Text = "";
					splash.lDemo.Text = "Vollversion";
				}

				portNames = new ArrayList();
				// Devices with the first vendor and product id are preferred. The second pair is
				// searched only when none of the first are found.
				ArrayList al = ComPortNames(VID1, PID1);
				portNames = al;
				if (al.Count < 1) {
					portNames =  ComPortNames(VID, PID);
				}
				portFound = false;

				foreach (String s in portNames) {
					// Port names have the form "COM" plus a number, for example "COM4", which
					// gives 4. A name without a number after "COM" makes Convert throw here.
					int l = Convert.ToInt32(s.Substring(3)); 
					ToolStripMenuItem cb = new ToolStripMenuItem(s);
					cb.Text = s.Substring(0, 3) + " " + s.Substring(3); 
					cb.Image = null;
					cb.Click += new EventHandler(schnittstelleToolStripMenuItem_Click);
					schnittstelleToolStripMenuItem.DropDown.Items.Add(cb);
					// COM1 is skipped. Only the first port whose getBetriebsModus check succeeds
					// is kept, and later ports are only listed.
					if(l > 1){
						if (!portFound) {
							try {
								// The port name cannot be changed while the port is open, so it is
								// closed before each new port is tried.
								if (serialPort1.IsOpen) {
									serialPort1.Close();
								}
								serialPort1.PortName = s;
								portFound = getBetriebsModus();
							} catch (Exception e) {
								MessageBox.Show("Probleme mit der USB-Schnittstelle:\r\n" + e.ToString());
							}
		            	}
					}		
				}
				dbCon = new DBConnect(DBPath + "\\TimeTracker.sqlite");
				String sqlCommand = "Data Source = " + DBPath + "\\TimeTracker.sqlite";
				sqlCon = new SQLiteConnection(sqlCommand);
				try {
					completeFieldsOfDataTable();
				} catch(Exception e) {
					MessageBox.Show("completeFieldsOfDataTable() went wrong:\r\n" + e.ToString());
				}

				fillEtikettenEditor();
				fillVereinsEditor();
				// Turnierauswahl: Eintrag 0 (kein Turnier) und 1 ("Neues Turnier") stehen vor den Turnieren
				cbTurnierAuswahl.DataSource = LanviTix.Turnier.getAllTurniereByVeranstalterIdAndTurnierArtId(dbCon, 0, 0);
				completed = true;
			}
			finally {
				// When any step above throws, the form is disposed before the exception leaves the
				// constructor.
				if (!completed) {
					base.Dispose(true);
				}
			}
		}

		private void ReleaseComponents(){

			serialPort1.Close();

			if (components != null) {
				components.Dispose();
			}
		}
	}
}
