/*
 * Handles keyboard-driven lookup and editing in the tournament form: assigning a team to a squad,
 * finding or creating dog handlers and their club and federation, and deleting handlers, examiners
 * and dogs. Each KeyUp handler runs its own lookup through dbCon, fills a popup ListBox (lbTeam or
 * lbHfd), moves its selection with the arrow keys, hides it on Escape and applies the choice on
 * Enter. Records are changed through their attribute setters and then written with
 * syncMitDB(dbCon). The handlers share the form's text fields, turnierId and lastSender, so the
 * field a handler reads may have been filled by another.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DBFramework;
using LanviTix;
using Team = LanviTix.Team;
using Hundefuehrer = LanviTix.Hundefuehrer;
using Hund = LanviTix.Hund;

namespace TimeTracker
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// Arrow keys move through lbTeam, Escape closes it and Enter assigns the current team to
		/// the typed squad; any other key rebuilds the suggestion list from the typed prefix. The
		/// codes 38, 40, 27 and 13 are the Windows key values for up, down, Escape and Enter.
		/// </summary>
		private void tbTeamShyMannschaft_KeyUp(object sender, KeyEventArgs e)
		{
			lastSender = sender;
			// Up stops at index 0 and down stops at the last item, so neither key wraps around in
			// this list.
			if (e.KeyValue == 38 && lbTeam.SelectedIndex > 0) { // key up
				lbTeam.SelectedIndex = lbTeam.SelectedIndex -1;
				lbTeam.Text = lbTeam.GetItemText(lbTeam.SelectedItem);
				return;
			} else if (e.KeyValue == 40 && lbTeam.Items.Count > lbTeam.SelectedIndex + 1) { // key down
				lbTeam.SelectedIndex = lbTeam.SelectedIndex + 1;
				lbTeam.Text = lbTeam.GetItemText(lbTeam.SelectedItem);
				return;
			} else if (e.KeyValue == 27) { // escape
				lbTeam.Visible = false;
				lbTeam.Text = "";
				return;
			} else if (e.KeyValue == 13) {
				lbTeam.Visible = false;
				// The pattern deletes everything up to and including the first tab, so an item
				// "3\tAdler" leaves "Adler"; with no selection the empty string is used.
				tbTeamShyMannschaft.Text = Regex.Replace(lbTeam.GetItemText(lbTeam.SelectedItem ?? ""), @"^.*?\t","");
				// When no team exists yet for this start number in the tournament, one is created
				// from the handler found by name and the dog found by chip number; if either lookup
				// returns null, nothing is assigned.
				Team team = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(lTeamStartnr.Text), turnierId);
				if (team == null) {
					Hundefuehrer newHf = Hundefuehrer.getHundefuehrerByName(dbCon, tbHfVorname.Text, tbHfNachname.Text, false);
					Hund newHund = Hund.getHundByChipNr(dbCon, tbHundChipnr.Text);
					if (newHf == null || newHund == null) {
						return;
					}
					int hfId = newHf.getHundefuehrerIdAttr().intValue();
					int hundId = newHund.getHundeIdAttr().intValue();
					team = Team.getNeuesTeam(dbCon, turnierId, hfId, hundId);
				}
				// A team moving to another squad gives up its old section.
				if (!tbTeamShyMannschaft.Text.Equals(team.getShyMannschaftAttr().toString())) {
					team.getShySectionAttr().setValue(0);
				}
				team.getShyMannschaftAttr().setValue(tbTeamShyMannschaft.Text);
				team.getShyAttr().setValue(1);
				// Slot 2 is assigned only when the squad has no team in section 2; the slot 1
				// check runs afterwards and overrides it, so a squad with both free gets section
				// 1, and with both taken a team already in this squad keeps its section.
				if (Team.getTeamOfShySection(dbCon, tbTeamShyMannschaft.Text, 2, turnierId) == null) {
					team.getShySectionAttr().setValue(2);
				}
				if (Team.getTeamOfShySection(dbCon, tbTeamShyMannschaft.Text, 1, turnierId) == null) {
					team.getShySectionAttr().setValue(1);
				}
				// A section still at 0 means neither free slot applied, so the squad is full; the
				// team is still passed on, a warning is shown and the edit button is disabled.
				if (team.getShySectionAttr().intValue() > 0) {
					team.getShyMannschaftAttr().setValue(tbTeamShyMannschaft.Text);
					setCscAndShySections(team);
				} else {
					setCscAndShySections(team);
					MessageBox.Show("Das Team kann der Mannschaft nicht hinzugefügt werden, da die Mannschaft bereits voll besetzt ist.");
					btnTeamEdit.Enabled = false;
				}
				return;
			} else {
				// The typed text is sent with a trailing "%" so squads starting with it are
				// returned; the list always opens at the fixed position 405,279 with width 215.
				ArrayList teamStrings = Team.getTeamMannschaften(dbCon, "shy", tbTeamShyMannschaft.Text + "%", turnierId);
				lbTeam.Items.Clear();
				if (teamStrings.Count > 0) {
					lbTeam.Items.Clear();
					for (int i = 0; i < teamStrings.Count; i++) {
						string tmpString = teamStrings[i].ToString();
						lbTeam.Items.Add(tmpString.Trim());
					}
					lbTeam.SelectedIndex = 0;
					System.Drawing.Point loc = new Point(405, 279);
					lbTeam.Location = loc;
					lbTeam.Width = 215;
					// Each row takes 15 pixels plus a 4-pixel margin, capped at 124 once rows*15
					// exceeds 120: 3 rows give 49, while 8 rows (exactly 120) already give 124.
					int listHeight = ((teamStrings.Count * 15) > 120) ? 124 : (teamStrings.Count * 15)+4;
					lbTeam.Height = listHeight;
					lbTeam.Visible = true;
				} else {
					lbTeam.Visible = false;
				}
				// The team in section 2 is preferred, with section 1 as fallback; when the squad
				// has neither, null is passed on.
				Team t = Team.getTeamOfShySection(dbCon, tbTeamShyMannschaft.Text, 2, turnierId);
				if(t == null)
				{
					t = Team.getTeamOfShySection(dbCon, tbTeamShyMannschaft.Text, 1, turnierId);
				}
				setCscAndShySections(t);
			}

		}
		private void rbTeamCscShySektion_CheckedChanged(object sender, EventArgs e)
		{
			// A changed radio button re-runs the team builder's key handler with null event
			// arguments.
			teambuilder_KeyUp(this, null);
		}
		/// <summary>
		/// Serves both team grids: dgTurTeams as sender reads that grid, and any other sender reads
		/// dgvTeamsListe. The first cell of the first selected row is used as the start number for
		/// the team lookup.
		/// </summary>
		private void dgTurTeams_DoubleClick(object sender, EventArgs e)
		{
			Team team;
			DataGridView listXY;
			Hundefuehrer hf = null;
			int hfId1;
			Hund hund1 = null;
			clearAllTeamFields(null);
			if(sender.Equals(dgTurTeams)) {
				listXY = dgTurTeams;
			} else {
				listXY = dgvTeamsListe;
			}
			if (listXY.Rows.Count>0 && listXY.SelectedRows.Count>0) {
				hfId1 = Convert.ToInt32(listXY.SelectedRows[0].Cells[0].Value.ToString());
				team = Team.getTeamByStartnummerAndTurnierId(dbCon, hfId1, turnierId);
				if (team != null) {
					// Any exception in this block, such as the one caused by a handler lookup that
					// returned null, deletes the team and writes the deletion to the database.
					try {
						hf = Hundefuehrer.getHundefuehrerById(dbCon, team.getHundefuehrerIdAttr().intValue());
						tbHfNachname.Text = hf.getNachnameAttr().toString();
						hund1 = Hund.getHundById(dbCon, team.getHundeIdAttr().intValue());
						tbHfNachname.Text = hf.getNachnameAttr().toString();
					} catch (Exception) {
						MessageBox.Show(@"Team ist unvollständig und wird daher aus dem Turnier entfernt!", "Warnung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						team.loeschen();
						team.syncMitDB(dbCon);
					}
				}
				// The start number goes into both the label and the combo box before setTeamFields
				// fills the rest; the fee is computed only when its field is still empty.
				lTeamStartnr.Text = team.getStartnrAttr().toString();
				cbTeamStartnr.Text = lTeamStartnr.Text;
				setTeamFields(team);
				if (tbTeamStartgebuehr.Text.Equals("")) {
					setStartgebuehr();
				}
			}
			// The teams tab is selected even when no row was selected.
			tabControlTurnier.SelectTab("tabStammTeams");
		}
		private void lbHfName_DoubleClick(object sender, EventArgs e)
		{
			MessageBox.Show("Wollen Sie die Daten dieses Teilnehmers ändern?");
		}
		
		/// <summary>
		/// Finds the handler by the id in tbHfdId when it is positive, otherwise by membership
		/// number; the last flag is false only when btnHfdSave is the sender. With no match a new
		/// handler is created, and if that returns null the membership number is looked up again.
		/// </summary>
		private void btnHfdSave_Click(object sender, EventArgs e)
		{
			Hundefuehrer hfd = null;
			int akNr;
			TextBox tbMtgl = tbHfdMtglNr;
			if (!tbHfdId.Text.Equals("") && Convert.ToInt32(tbHfdId.Text) > 0) {
				hfd = Hundefuehrer.getHundefuehrerById(dbCon, Convert.ToInt32(tbHfdId.Text));
			} else {
				hfd = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbMtgl.Text, (sender.Equals(btnHfdSave)) ? false : true);
			}
			Hundefuehrer tmpHfd = hfd;
			TextBox tbVor = tbHfdVorname;
			TextBox tbNach = tbHfdName;
			if (hfd == null) {
				tmpHfd = Hundefuehrer.getNeuenHundefuehrer(dbCon, tbVor.Text, tbNach.Text, tbMtgl.Text);
				if (tmpHfd == null) {
					tmpHfd = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbMtgl.Text);
				}
			}
			// Field values are copied and saved only for the btnHfdSave sender; other senders only
			// reach the tournament-panel sync below.
			if (tmpHfd != null && sender.Equals(btnHfdSave)) {
				if (sender.Equals(btnHfdSave) && btnHfdSave.Text.Equals("Änderung speichern")) {
					// The caption "Änderung speichern" is set by tbHfdAdr_KeyUp; in that mode the
					// record is reloaded by id before it is overwritten.
					tmpHfd = Hundefuehrer.getHundefuehrerById(dbCon, tmpHfd.getHundefuehrerIdAttr().intValue());
				}
				tmpHfd.getVornameAttr().setValue(tbHfdVorname.Text);
				tmpHfd.getNachnameAttr().setValue(tbHfdName.Text);
				tmpHfd.getMitgliedsnrAttr().setValue(tbHfdMtglNr.Text);
				// Reorders a "dd.mm.yyyy" date to yyyymmdd, so "24.12.1985" becomes "19851224";
				// the next line takes characters 6 to 9, "1985", and throws if the text has fewer
				// than 10 characters.
				tmpHfd.getGeburtstagAttr().setValue(Regex.Replace(dpHfdGeburtstag.Text, @"(\d+)\.(\d+)\.(\d+)", "$3$2$1"));
				tmpHfd.getGeburtsjahrAttr().setValue(dpHfdGeburtstag.Text.Substring(6,4));
				string sex = (rbHfdMann.Checked)?"m":"w";
				tmpHfd.getGeschlechtAttr().setValue(sex);
				tmpHfd.getVerbandAttr().setValue(tbHfdVerband.Text);
				tmpHfd.getVereinAttr().setValue(tbHfdVerein.Text);
				tmpHfd.getStrasseAttr().setValue(tbHfdAdr.Text);
				tmpHfd.getPlzAttr().setValue(tbHfdPlz.Text);
				tmpHfd.getOrtAttr().setValue(tbHfdOrt.Text);
				tmpHfd.getTelefonAttr().setValue(tbHfdTelefon.Text);
				tmpHfd.getEmailAttr().setValue(tbHfdEmail.Text);
				tmpHfd.getIsFuehrerAttr().setValue(1);
				tmpHfd.getIsBesitzerAttr().setValue(1);
				tmpHfd.syncMitDB(dbCon);
				// Club and federation names go to getNeuenVerein and getNeuenVerband; a record is
				// synced only when one comes back.
				Verein verein = Verein.getNeuenVerein(dbCon, tbHfdVerein.Text);
				if (verein != null) {
					verein.syncMitDB(dbCon);
				}
				Verband verband = Verband.getNeuenVerband(dbCon, tbHfdVerband.Text);
				if (verband != null) {
					verband.syncMitDB(dbCon);
				}
				setHfdFields(this, lbHfd, tmpHfd);
				fillHfbDataGrid(dgvHfListe);
				// Reselects the first grid row whose first cell equals "Name, Vorname", e.g.
				// "Meier, Anna", after the grid was refilled.
				for (int i = 0; i < dgvHfListe.Rows.Count; i++) {
					string nachVor = tbHfdName.Text + ", " + tbHfdVorname.Text;
					if(dgvHfListe[0,i].Value.ToString().Equals(nachVor)) {
						dgvHfListe.Rows[i].Selected = true;
						dgvHfListe.CurrentCell = dgvHfListe[0,i];
						break;
					}
				}
			}
			// When the tournament panel shows this handler by surname or membership number, the
			// edited data is copied there and the view switches back to the tournament panel. The
			// age class comes from the handler id, or 0 without a handler, and shows "unbekannt"
			// when no matching class exists.
			if (tbHfNachname.Text.Equals(tbHfdName.Text) || tbHfMtglnr.Text.Equals(tbHfdMtglNr.Text)) {
				tmpHfd = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbMtgl.Text);
				akNr = (tmpHfd != null) ? getAltersklasse(tmpHfd.getHundefuehrerIdAttr().intValue()) : 0;
				Altersklasse ak = Altersklasse.getAltersklasseByTurnierIdAndAltersklasse(dbCon, akNr, 1);
				tbHfVorname.Text = tbHfdVorname.Text;
				tbHfNachname.Text = tbHfdName.Text;
				tbHfMtglnr.Text = tbHfdMtglNr.Text;
				lHfAk.Text = (ak != null)? ak.getBeschreibungAttr().toString() : "unbekannt" ;
				lHfVerein.Text = tbHfdVerein.Text;
				rbHfMale.Checked = rbHfdMann.Checked;
				rbHfFemale.Checked = rbHfdFrau.Checked;
				panelMainStammdaten.Visible = false;
				panelMainTurnier.Visible = true;
			}
			cbHfdNeu.Checked = false;
			cbHfdEdit.Enabled = true;
			// The id field keeps the resolved handler's id so the next save finds it by id; it is
			// emptied when none was found.
			tbHfdId.Text = (tmpHfd != null) ? tmpHfd.getHundefuehrerIdAttr().toString() : "";
		}
		/// <summary>
		/// Shared KeyUp for the handler detail boxes, including club and federation. lbHfd is
		/// chosen only when the sender is one of gbHfDetail's controls, matched by hash code;
		/// otherwise tmpLb stays null.
		/// </summary>
		private void tbHfd_KeyUp(object sender, KeyEventArgs e)
		{
			lastSender = sender;
			ListBox tmpLb = null;
			TextBox tmpTb = (TextBox) sender;
			Hundefuehrer tmpHfd = null;
			foreach (Control c in gbHfDetail.Controls) {
				if (c.GetHashCode().Equals(sender.GetHashCode())) {
					tmpLb = lbHfd;
					break;
				}
			}
			// With name, first name and membership number all filled, the handler is looked up by
			// number and then by name; one found with the handler flag at 0 gets it set to 1, is
			// saved, and its grid row is reselected.
			if (!tbHfdName.Text.Equals("") && !tbHfdVorname.Text.Equals("") && !tbHfdMtglNr.Text.Equals("")) {
				Hundefuehrer hfd = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHfdMtglNr.Text);
				tmpHfd = (hfd != null)? hfd : Hundefuehrer.getHundefuehrerByName(dbCon, tbHfdVorname.Text, tbHfdName.Text, false);
				if (tmpHfd != null) {
					if (tmpHfd.getIsFuehrerAttr().intValue() == 0) {
						tmpHfd.getIsFuehrerAttr().setValue(1);
						tmpHfd.syncMitDB(dbCon);
						fillHfbDataGrid(dgvHfListe);
						setHfdFields(sender, tmpLb, tmpHfd);
						for (int i = 0; i < dgvHfListe.Rows.Count; i++) {
							string nachNam = tbHfdName.Text + ", " + tbHfdVorname.Text;
							if (dgvHfListe[0, i].Value.ToString().Equals(nachNam)) {
								dgvHfListe.Rows[i].Selected = true;
								dgvHfListe.CurrentCell = dgvHfListe[0,i];
								break;
							}
						}
					}
					// Edit mode is cleared only while typing in the name box with at most one
					// character; in every other case it is set.
					cbHfdEdit.Checked = (sender.Equals(tbHfdName) && (tbHfdName.Text.Equals("") || tbHfdName.Text.Length == 1)) ? false : true;
					cbHfdNeu.Checked = false;
				} else {
					cbHfdNeu.Checked = true;
				}
			}
			// When a name, first name, club or federation box holds exactly one character, it is
			// uppercased and the caret is put after it.
			if (sender.Equals(tbHfdName) || sender.Equals(tbHfdVorname) || sender.Equals(tbHfdVerein) || sender.Equals(tbHfdVerband)) {
				if (tmpTb.Text.Length == 1) {
					tmpTb.Text = tmpTb.Text.ToUpper();
					tmpTb.SelectionStart = 1;
					tmpTb.SelectionLength = 0;
				}
			}
			// The membership number is uppercased on every key except left (37), tab (9), right
			// (39), backspace (8) and delete (46), and the caret moves to the end.
			if (sender.Equals(tbHfdMtglNr) && e.KeyValue != 37 && e.KeyValue != 9 && e.KeyValue != 39 && e.KeyValue != 8 && e.KeyValue != 46) {
				tbHfdMtglNr.Text = tbHfdMtglNr.Text.ToUpper();
				tmpTb.SelectionStart = tmpTb.Text.Length;
				tmpTb.SelectionLength = 0;
			}

			if (sender.Equals(tbHfdName)) {
				if(tbHfdName.Text.Equals("") || tbHfdName.Text.Length == 1) {
					// Shrinking the name to zero or one character clears the detail fields, unless
					// the membership number is empty or the key was up, down or Enter.
					if (!tbHfdMtglNr.Text.Equals("") && e.KeyValue != 38 && e.KeyValue != 40 && e.KeyValue != 13) {
						clearFields(sender, gbHfDetail);
						lbHfd.Visible = false;
					}
				}
			}
			// The list source follows the sender: the club list, the federation list, or handlers
			// matching first name, name and membership number.
			DataTable tmpDt = new DataTable();
			if (sender.Equals(tbHfdVerein)) {
				tmpDt = Verein.getVereinsliste(dbCon, tbHfdVerein.Text);
			} else if (sender.Equals(tbHfdVerband)) {
				tmpDt = Verband.getVerbandsliste(dbCon, tbHfdVerband.Text);
			} else if (tmpDt.Rows.Count == 0 && tmpLb.Equals(lbHfd)) {
				tmpDt = Hundefuehrer.getHundefuehrerListe(dbCon, tbHfdVorname.Text, tbHfdName.Text, tbHfdMtglNr.Text, false);
			}
			// List navigation and Enter act only while edit mode is off. Up wraps from the first
			// item to the last.
			if (cbHfdEdit.Checked == false && e.KeyValue == 38) { // key up
				int tmpIndex = (tmpLb.SelectedIndex > 0) ? tmpLb.SelectedIndex - 1 : tmpLb.Items.Count -1;
				tmpLb.SelectedIndex = tmpIndex;
				tmpLb.Text = tmpLb.GetItemText(tmpLb.SelectedItem);
			} else if (cbHfdEdit.Checked == false && e.KeyValue == 40) { // key down
				// Down wraps to the first item, e.g. with 3 items index 2 becomes 0, and gives -1
				// when the list is empty.
				int tmpIndex = (tmpLb.Items.Count > tmpLb.SelectedIndex + 1) ? tmpLb.SelectedIndex + 1 : (tmpLb.Items.Count > 0) ? 0 : -1;
				tmpLb.SelectedIndex = tmpIndex;
				tmpLb.Text = tmpLb.GetItemText(tmpLb.SelectedItem);
			} else if (cbHfdEdit.Checked == false && e.KeyValue == 27) { // escape
				tmpLb.Visible = false;
				tmpLb.Text = "";
			} else if (cbHfdEdit.Checked == false && e.KeyValue == 13) { // enter
				// On Enter with matches, handler boxes fill all fields from the found handler,
				// while club and federation boxes take the selected list text; with no handler and
				// no id, the save button gets a create caption and stays disabled.
				if (tmpDt != null && tmpDt.Rows.Count > 0) {
					if (!sender.Equals(tbHfdVerband) && !sender.Equals(tbHfdVerein)) {
						if (tmpLb.Equals(lbHfd)) {
							setHfdFields(sender, tmpLb, tmpHfd);
						}
					} else {
						tmpTb.Text = tmpLb.GetItemText(tmpLb.SelectedItem ?? "");
					}
					if (tmpHfd == null && tbHfdId.Text.Equals("")) {
						btnHfdSave.Text = (tmpLb.Equals(lbHfd))? "Hundeführer anlegen" : "Besitzer anlegen";
						btnHfdSave.Enabled = false;
					}
				} 
				if (tmpLb.Equals(lbHfd)) {
					// Only a complete record with an age class other than "0" is reloaded by
					// membership number and put into edit mode.
					if (!tbHfdName.Text.Equals("") && !tbHfdVorname.Text.Equals("") && !tbHfdMtglNr.Text.Equals("") &&
						!tbHfdVerein.Text.Equals("") && !tbHfdVerband.Text.Equals("") &&!lHfdAk.Text.Equals("0")) {
						tmpHfd = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHfdMtglNr.Text, false);
						if (tmpHfd != null) {
							for (int i = 0; i < dgvHfListe.Rows.Count; i++) {
								string nachNam = tbHfdName.Text + ", " + tbHfdVorname.Text;
								if (dgvHfListe[0, i].Value.ToString().Equals(nachNam)) {
									dgvHfListe.Rows[i].Selected = true;
									dgvHfListe.CurrentCell = dgvHfListe[0,i];
									break;
								}
							}
							cbHfdEdit.Checked = true;
							cbHfdNeu.Checked = false;
						}
						btnHfdDelete.Enabled = true;
						// Reached even when the lookup returned null; then the id is "0".
						tbHfdId.Text = (tmpHfd != null) ? tmpHfd.getHundefuehrerIdAttr().toString() : "0";
					} else {
						btnHfdDelete.Enabled = false;
						tbHfdId.Text = "0";
					}
				}
				// The new flag is set exactly when no handler was found; edit mode is enabled only
				// around the cbEditDetails_Clicked call and re-enabled after it.
				bool add = (tmpHfd == null) ? true : false;
				cbHfdNeu.Checked = add;
				cbHfdEdit.Enabled = (!cbHfdNeu.Checked) ? true : false;
				cbEditDetails_Clicked(cbHfdEdit, null);
				cbHfdEdit.Enabled = true;
				tmpTb.Focus();
				tmpLb.Visible = false;
			} else {
				// Any other key rebuilds the suggestion list after checking the fields for
				// completeness.
				checkHfbdFieldsComplete(tmpLb);
				tmpLb.Items.Clear();
				if (sender.Equals(tbHfdVerein) || sender.Equals(tbHfdVerband) || cbHfdEdit.Checked == false) {
					if (tmpDt != null && tmpDt.Rows.Count > 0) {
						foreach (DataRow dr in tmpDt.Rows) {
							if (!sender.Equals(tbHfdVerein) && !sender.Equals(tbHfdVerband)) {
								if (sender.Equals(tbHfdMtglNr)) {
									// The membership number box lists "Nr, Name Vorname"; the
									// other handler boxes list "Name Vorname, Nr"; club and
									// federation lists show the second column.
									tmpLb.Items.Add(dr["mitglnr"] + ", " + dr["nachname"] + " " + dr["vorname"]);
								} else {
									tmpLb.Items.Add(dr["nachname"] + " " + dr["vorname"] + ", " + dr["mitglnr"]);	
								}
							} else {
								tmpLb.Items.Add(dr[1].ToString());
							}
						}
						tmpLb.SelectedIndex = 0;
						cbHfdNeu.Checked = (tmpLb.Items.Count <= 0) ? true : false;
						System.Drawing.Point loc = tmpTb.Location;
						if (!sender.Equals(tbHfdVerein) && !sender.Equals(tbHfdVerband)) {
							tmpLb.Width = (tmpTb.Width < 270) ? 270 : tmpTb.Width;
						} else {
							tmpLb.Width = (tmpTb.Width < 270) ? 270 : tmpTb.Width;
						}
						// Same height rule as the team list: 15 pixels per row plus 4, capped at
						// 124.
						int listHeight = ((tmpDt.Rows.Count * 15) > 120) ? 124 : (tmpDt.Rows.Count * 15)+4;
						loc = new Point(loc.X, tmpTb.Height+loc.Y); 
						tmpLb.Location = loc;
						tmpLb.Height = listHeight;
						// The handler list shows only while neither the handler nor the dog edit
						// box is checked; club and federation lists always show. The return skips
						// the fallback below.
						tmpLb.Visible = (!cbHfdEdit.Checked && !cbHdEdit.Checked)? true : false;
						tmpLb.Visible = (sender.Equals(tbHfdVerein) || sender.Equals(tbHfdVerband)) ? true : tmpLb.Visible;
						return;
					}
				}
				if (!tbHfdName.Text.Equals("") && !tbHfdVorname.Text.Equals("")) {
					// Without suggestions, an empty number or one matching the generated pattern
					// is rebuilt as day of month, name and first name, e.g. day 7 with "Meier" and
					// "Anna" gives "7_Meier_Anna". An empty birthday mask is preset to
					// "01.01.1980".
					if (tbHfdMtglNr.Text.Equals("") || Regex.IsMatch(tbHfdMtglNr.Text,@"\d+_" + tbHfdName.Text + @"_.*?")) {
						DateTime tmpDate = DateTime.Now;
						tbHfdMtglNr.Text = tmpDate.Day + "_" + tbHfdName.Text + "_" + tbHfdVorname.Text;
						if (mtbHfdGeburtstag.Text.Equals("  .  .")) {
							mtbHfdGeburtstag.Text = "01.01.1980";
							mtbHfdGeburtstag.SelectAll();
						}
					}
				}
				tmpLb.Visible = false;
				if (tmpTb != null) {
					tmpTb.Focus();
				}
				tmpLb.Visible = false;
				// Falling through here always marks the entry as new with edit mode disabled.
				cbHfdNeu.Checked = true;
				cbHfdEdit.Enabled = false;
				cbEditDetails_Clicked(cbHfdEdit, null);
				tmpTb.Focus();
			}
		}
		/// <summary>
		/// Typing in any detail box whose membership number matches a stored handler switches the
		/// save button to "Änderung speichern" and enables it.
		/// </summary>
		private void tbHfdAdr_KeyUp(object sender, KeyEventArgs e)
		{
			lastSender = sender;
			ListBox tmpLb = null;
			foreach (Control c in gbHfDetail.Controls) {
				if (c.GetHashCode().Equals(sender.GetHashCode())) {
					tmpLb = lbHfd;
					break;
				}
			}
			if (tmpLb.Equals(lbHfd)) {
				if (Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHfdMtglNr.Text, false) != null) {
					btnHfdSave.Text = "Änderung speichern";
					btnHfdSave.Enabled = true;
				}
			}
		}
		private void tbHfdName_Enter(object sender, EventArgs e)
		{
			// The birthday mask selects all of its text; any other sender of the exact TextBox
			// type hides the list and rechecks completeness first.
			if (sender.Equals(mtbHfdGeburtstag)) {
				mtbHfdGeburtstag.SelectAll();
			} else if (sender.GetType().Equals(tbHfdName.GetType())) {
				TextBox tmpTb = (TextBox)sender;
				ListBox tmpLb = lbHfd;
				tmpLb.Visible = false;
				checkHfbdFieldsComplete(tmpLb);
				tmpTb.SelectAll();
			}
		}
		/// <summary>
		/// Shared by three buttons. A handler is not deleted, only its handler flag is set to 0 and
		/// saved, while an examiner found by name or a dog found by name, chip and tattoo number is
		/// deleted with loeschen and syncMitDB.
		/// </summary>
		private void btnHfdDelete_Click(object sender, EventArgs e)
		{
			if (sender.Equals(btnHfdDelete)) {
				Hundefuehrer hfd = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHfdMtglNr.Text, false);
				if (hfd != null) {
					hfd.getIsFuehrerAttr().setValue(0);
				}
				// hfd was loaded before the fields are cleared, so clearing them does not change
				// which record is saved next.
				clearFields(sender, gbHfDetail);
				if (hfd != null) {
					hfd.syncMitDB(dbCon);
				}
				fillHfbDataGrid(dgvHfListe);
			} else if (sender.Equals(btnNpCancel)) {
				Pruefer pfr = Pruefer.getPrueferByName(dbCon, tbNpVorname.Text, tbNpNachname.Text);
				if (pfr != null) {
					pfr.loeschen();
					pfr.syncMitDB(dbCon);
					clearFields(sender, gbNewPrfl);
				}
				// The examiner branch refreshes dgvPrfListe through fillHdDataGrid, even when no
				// examiner was found.
				fillHdDataGrid(dgvPrfListe);
				return;
			} else if (sender.Equals(btnHdDelete)) {
				Hund hund = Hund.getHund(dbCon, tbHdName.Text, tbHdChipNr.Text, tbHdTaetoNr.Text);
				if (hund != null) {
					hund.loeschen();
					hund.syncMitDB(dbCon);
					clearFields(sender, gbHd);
					fillHdDataGrid(dgvHundeListe);
				}
				return;
			}
					
		}
    }
}
