/*
 * Holds event handlers of the main form for four tasks: copying the database file to a backup
 * folder and back, filling the new-tournament panel from a stored tournament for editing, keeping
 * a start-number label and text box equal, and applying a pick from a lookup list box to the
 * control that opened it. The backup and restore handlers share BackupPath and DBPath. The backup
 * handler stores a changed BackupPath for the restore dialog to start in. The list-box handler
 * relies on lastSender being set beforehand and clears it when it ends.
 */
namespace TimeTracker
{
	using System;
	using System.Windows.Forms;
	using DBFramework;
	using System.IO;
	using Microsoft.Win32;
	using System.Security;

	public partial class Form1 : System.Windows.Forms.Form
	{
		private void button6_Click(object sender, System.EventArgs e)
		{
			importOMA();
		}

		private  void sicherungToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Datenbanksicherung erstellen
			String path = BackupPath;
			folderBrowserDlg.Description = "Datensicherungsverzeichnis";
			folderBrowserDlg.SelectedPath = path; 
			DialogResult result = folderBrowserDlg.ShowDialog();
			if (result != DialogResult.Cancel)
			{
				BackupPath = folderBrowserDlg.SelectedPath;
				// The backup folder is saved under HKEY_USERS\.DEFAULT only if that key already
				// exists. Otherwise, or without write access to that key, the choice lasts only for this session.
				try
				{
					RegistryKey rk = Registry.Users.OpenSubKey(".DEFAULT\\Software\\TimeTracker", true);
					if (rk != null)
					{
						rk.SetValue("Backup-Path", BackupPath);
						rk.Close();
					}
				}
				catch (SecurityException)
				{
				}

				String fileName = "TimeTracker.sqlite";
				// Picks a name no existing file uses: if TimeTracker.sqlite and
				// TimeTracker[1].sqlite both exist, the loop tries [1], then [2], and stops at
				// TimeTracker[2].sqlite.
				if (File.Exists(BackupPath+"\\"+fileName))
				{
					int count=0;
					do
					{
						count++;
						fileName = "TimeTracker[" + count + "].sqlite";
					} while (File.Exists(BackupPath + "\\" + fileName));
				}
				// e0 records whether the copy threw, so the finally block shows the success
				// message only after a copy without error.
				Exception e0 = null;
				try
				{
					// The target name is already unique, so the overwrite flag only matters if a
					// file with that name appears between the check and the copy.
					File.Copy(DBPath + "\\TimeTracker.sqlite", BackupPath+ "\\" + fileName, true);
				}
				catch (Exception ex)
				{
					e0 = ex;
					MessageBox.Show("Datenbanksicherung konnte nicht erstellt werden:\r\n" + e0.Message);
				}
				finally
				{
					if (e0==null)
					{
						MessageBox.Show("Datenbanksicherung wurde erstellt.");
					}
				}
			}
		}
		private void wiederherstellungToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Datenbankwiederherstellung
			OpenFileDialog fd = new OpenFileDialog();
			fd.InitialDirectory = BackupPath;
			fd.Multiselect = false;
			fd.CheckFileExists = true;
			// The dialog starts in the last backup folder; CheckFileExists rejects names typed for
			// files that do not exist.
			fd.Filter = "SQL Datenbank|*.sqlite|allfiles|*.xls";
			DialogResult result = fd.ShowDialog();
			if (result != DialogResult.Cancel)
			{
				Exception e0 = null;
				string pathName = fd.FileName;
				string fileName = fd.SafeFileName;
				try
				{
					// Overwrites the working database file in DBPath with the chosen file.
					File.Copy(pathName, DBPath + "\\TimeTracker.sqlite", true);
				}
				catch (Exception ex)
				{
					e0 = ex;
					MessageBox.Show("Datenbankwiederherstellung ist fehlgeschlagen:\r\n" + e0.Message);
				}
				finally
				{
					if (e0 == null)
					{
						MessageBox.Show("Datenbankrücksicherung wurde durchgeführt.");
						// aktuelle Ansicht neu anzeigen
						buttonNavigation_Click(btnHome, null);
						buttonNavigation_Click(btnTurnier, null);
					}
				}
			}
		}


		private void btnTurEdit_Click(object sender, EventArgs e)
		{
			// When no tournament is found, t is null and the club lookup is made with id 0; every
			// field below then falls back to empty text or unchecked.
			LanviTix.Turnier t = LanviTix.Turnier.getTurnierById(dbCon, turnierId);
			LanviTix.Verein v = LanviTix.Verein.getVereinById(dbCon, t != null ? t.getVeranstalterIdAttr().intValue() : 0);

			cbNtVeranstalter.Text = v != null ? v.getVereinAttr().toString() : "";
			cbNtVerband.Text = v != null ? v.getVerbandAttr().toString() : "";
			// The "KG " prefix is added only when the club's value is not empty, so an empty value
			// leaves the box blank instead of showing "KG ".
			tbNtKg.Text = v != null && !v.getKgAttr().toString().Equals("") ? "KG " + v.getKgAttr().toString() : "";
			tbNtBez.Text = cbTurnierAuswahl.Text;
			tbNtOrt.Text = lTurOrt.Text;
			tbNtDatum.Text = lTurDatum.Text;
			tbNtBem.Text = lTurZusatz.Text;

			// Each of these flags counts as set only at exactly 1; any other stored value leaves
			// its box unchecked.
			cbNtG1.Checked = t != null && t.getGl1Attr().intValue() == 1;
			cbNtG2.Checked = t != null && t.getGl2Attr().intValue() == 1;
			cbNtG5.Checked = t != null && t.getGl5Attr().intValue() == 1;
			cbNtVk1.Checked = t != null && t.getVk1Attr().intValue() == 1;
			cbNtVk2.Checked = t != null && t.getVk2Attr().intValue() == 1;
			cbNtVk3.Checked = t != null && t.getVk3Attr().intValue() == 1;
			cbNtSVk.Checked = t != null && t.getSVkAttr().intValue() == 1;
			cbNtPVK1.Checked = t != null && t.getPVk1Attr().intValue() == 1;
			cbNtPVK2.Checked = t != null && t.getPVk2Attr().intValue() == 1;
			cbNtPVK3.Checked = t != null && t.getPVk3Attr().intValue() == 1;
			// Bits 1, 2 and 4 of one stored value each drive one box; a value of 5, for example,
			// checks the first and third box and leaves the second unchecked.
			cbNtCCS.Checked = t != null && (t.getCcAttr().intValue() & 1) != 0;
			cbNtCCK.Checked = t != null && (t.getCcAttr().intValue() & 2) != 0;
			cbNtCCL.Checked = t != null && (t.getCcAttr().intValue() & 4) != 0;
			cbNtBJS.Checked = t != null && (t.getBjAttr().intValue() & 1) != 0;
			cbNtBJK.Checked = t != null && (t.getBjAttr().intValue() & 2) != 0;
			cbNtBJL.Checked = t != null && (t.getBjAttr().intValue() & 4) != 0;
			cbNtDSS.Checked = t != null && (t.getDsAttr().intValue() & 1) != 0;
			cbNtDSK.Checked = t != null && (t.getDsAttr().intValue() & 2) != 0;
			cbNtDSL.Checked = t != null && (t.getDsAttr().intValue() & 4) != 0;
			cbNtVoA.Checked = t != null && t.getVoAAttr().intValue() == 1;
			cbNtVoB.Checked = t != null && t.getVoBAttr().intValue() == 1;
			cbNtDk1.Checked = t != null && t.getDk1Attr().intValue() == 1;
			cbNtDk2.Checked = t != null && t.getDk2Attr().intValue() == 1;
			cbNtDk3.Checked = t != null && t.getDk3Attr().intValue() == 1;
			cbNtPDk1.Checked = t != null && t.getPDk1Attr().intValue() == 1;
			cbNtPDk2.Checked = t != null && t.getPDk2Attr().intValue() == 1;
			cbNtPDk3.Checked = t != null && t.getPDk3Attr().intValue() == 1;
			cbNtCsc.Checked = t != null && t.getCscAttr().intValue() == 1;
			cbNtShy.Checked = t != null && t.getShyAttr().intValue() == 1;
			cbNtHl.Checked = t != null && t.getHlAttr().intValue() == 1;
			cbNtQsc.Checked = t != null && t.getQscAttr().intValue() == 1;

			cbNtCCS.Checked = t != null && t.getCcSCntAttr().intValue() > 0;
			cbNtCCK.Checked = t != null && t.getCcKCntAttr().intValue() > 0;
			cbNtCCL.Checked = t != null && t.getCcLCntAttr().intValue() > 0;
			cbNtBJS.Checked = t != null && t.getBjSCntAttr().intValue() > 0;
			cbNtBJK.Checked = t != null && t.getBjKCntAttr().intValue() > 0;
			cbNtBJL.Checked = t != null && t.getBjLCntAttr().intValue() > 0;
			cbNtDSS.Checked = t != null && t.getDsSCntAttr().intValue() > 0;
			cbNtDSK.Checked = t != null && t.getDsKCntAttr().intValue() > 0;
			cbNtDSL.Checked = t != null && t.getDsLCntAttr().intValue() > 0;

			tbNtLr1.Text = lTurLr1.Text;
			tbNtLr2.Text = lTurLr2.Text;
			tbNtPrfL.Text = lTurPrfl.Text;
			// Saving is offered as for a new tournament, now that every field is filled.
			cbNtG2_Click(sender, e);
			// Hides the display panel and shows the entry panel in its place, now filled with the
			// tournament's values.
			gbTurnier.Visible = false;
			gbTurnierNeu.Visible = true;

		}

		private void lCscStartNo_TextChanged(object sender, EventArgs e)
		{
			// This handler and the one below copy text in opposite directions, so an edit on
			// either control appears on both.
			tbCscStartNo.Text = lCscStartNo.Text;
		}

		private void tbCscStartNo_TextChanged(object sender, EventArgs e)
		{
			lCscStartNo.Text = tbCscStartNo.Text;
		}


		private void lbTeam_Click(object sender, EventArgs e)
		{
			// lastSender is the input control whose lookup opened this list; the pick is written
			// back to it, or to a ComboBox below.
			ListBox lb = (ListBox)sender;
			if (lastSender != null)
			{
				if (lastSender.GetType().Equals(tbHfdName.GetType()))
				{
					// In the team list, a pick made for any text box other than the two squad
					// fields loads the whole team through setTeamFields instead of filling one
					// field.
					if (sender.Equals(lbTeam) && !(lastSender.Equals(tbTeamCscMannschaft) || lastSender.Equals(tbTeamShyMannschaft)))
					{
						setTeamFields(null);
					}
					else
					{
						// Drops everything up to the first tab, so an item "12\tName" yields
						// "Name"; with nothing selected the text is empty.
						String selectedText = System.Text.RegularExpressions.Regex.Replace(lb.GetItemText(lb.SelectedItem ?? ""), "^.*?\\t", "");
						((TextBox)lastSender).Text = selectedText;

						// A Shorty squad is taken as Enter in its field takes it.
						if (lastSender.Equals(tbTeamShyMannschaft))
						{
							tbTeamShyMannschaft_KeyUp(lastSender, new KeyEventArgs(Keys.Enter));
						}
						// ggfls. Team eines CSC Mannschaftsabschnitts neu anlegen
						else if (lastSender.Equals(tbTeamCscMannschaft))
						{
							// The start-number label must hold an integer, or Convert.ToInt32
							// throws.
							LanviTix.Team tm = LanviTix.Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(lTeamStartnr.Text), turnierId);
							if (tm == null)
							{
								// Both lookups return null when the handler or the chip number is
								// not yet in the database; then no team is created.
								LanviTix.Hundefuehrer hdf = LanviTix.Hundefuehrer.getHundefuehrerByName(dbCon, tbHfVorname.Text, tbHfNachname.Text, false);
								LanviTix.Hund hund = LanviTix.Hund.getHundByChipNr(dbCon, tbHundChipnr.Text);
								if (hdf == null || hund == null)
								{
									lb.Visible = false;
									lastSender = null;
									return;
								}
								int hdfID = hdf.getHundefuehrerIdAttr().intValue();
								int hId = hund.getHundeIdAttr().intValue();
								tm = LanviTix.Team.getNeuesTeam(dbCon, turnierId, hdfID, hId);
							}
							// The section is reset to 0 only when the squad name changes; for the
							// same squad the current section is kept.
							if (!tm.getCscMannschaftAttr().toString().Equals(tbTeamCscMannschaft.Text))
							{
								tm.getCscSectionAttr().setValue(0);
							}
							tm.getCscMannschaftAttr().setValue(tbTeamCscMannschaft.Text);
							tm.getCscAttr().setValue(1);
							// Sections are checked 3, 2, 1, each free one overwriting the last, so
							// the lowest free section wins: with 1 taken and 2 and 3 free, the
							// team gets section 2.
							if (LanviTix.Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 3, turnierId) == null)
							{
								tm.getCscSectionAttr().setValue(3);
							}
							if (LanviTix.Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 2, turnierId) == null)
							{
								tm.getCscSectionAttr().setValue(2);
							}
							if (LanviTix.Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 1, turnierId) == null)
							{
								tm.getCscSectionAttr().setValue(1);
							}
							// A section still 0 means all three sections were taken, so the team
							// is not added and further editing is disabled.
							if (tm.getCscSectionAttr().intValue() > 0)
							{
								tm.getCscMannschaftAttr().setValue(tbTeamCscMannschaft.Text);
								setCscAndShySections(tm);
							}
							else
							{
								setCscAndShySections(tm);
								MessageBox.Show("Das Team kann der Mannschaft nicht hinzugefügt werden, da die Mannschaft bereits voll besetzt ist.");
								btnTeamEdit.Enabled = false;
							}
						}
					}
				}
				else if (lastSender.GetType().Equals(cbTeamStartnr.GetType()))
				{
					((ComboBox)lastSender).Text = System.Text.RegularExpressions.Regex.Replace(lb.GetItemText(lb.SelectedItem ?? ""), "^.*?\\t", "");
				}
			}
			// Hides the list and clears lastSender on every path through the handler, so the next
			// pick has no stale target.
			lb.Visible = false;
			lastSender = null;
		}
	}
}
