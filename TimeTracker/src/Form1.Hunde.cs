/*
 * Drives the dog ("Hund") detail panel of a master-data form. One KeyUp handler, shared by the
 * panel's text boxes, looks up dogs, owners, breeds and colours in the database as the user types,
 * lists the matches in the pop-up list box lbHd, and on Enter copies the chosen record into the
 * fields. The checkboxes cbHdEdit and cbHdNeu carry the edit/new state: the handler reads and
 * rewrites them on each key, and they gate list navigation and the clearing of owner fields. Two
 * fill methods bind label and club/association/group data to combo boxes. The tab-change handler
 * refills the selected tab's grid and clears the field groups of the other tabs.
 */
using DBFramework;
using System;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Printing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using File = System.IO.File;

using LanviTix;

namespace TimeTracker
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// Shared KeyUp handler; the sender decides which search runs, how list items are formatted
		/// and which part of a chosen item is read back on Enter.
		/// </summary>
		private void hundDetail_KeyUp(object sender, KeyEventArgs e) {
			ListBox             listBox     = this.lbHd;
			// The list text is captured before this call changes the list. With no selection it is
			// "", so the split below leaves firstItemPart as "" and secondItemPart as null.
			string selectedListBoxItem	 = listBox.GetItemText(listBox.SelectedItem ?? "");
			string              firstItemPart  = null;
			string              secondItemPart = null;
			DataTable           table;
			Hund                check;

			string checkField;
			string selection;
			// Stored before the Tab check, so it also records the control that received a Tab.
			lastSender = sender;
			TextBox t;
			
			// Tab returns at once, so moving between fields starts no lookup and changes no state.
			if (e.KeyValue == 9) {
				// Tab-key
				return;
			}
			
			int partNo = 0;
			// Only the first two comma-separated parts are kept, e.g. "Bello, 276098100123456"
			// gives firstItemPart "Bello" and secondItemPart the number; any further parts are
			// ignored.
			foreach (string part in selectedListBoxItem.Split(',')) {
				if (partNo == 0)
					firstItemPart = part.Trim();
				else if (partNo == 1)
					secondItemPart = part.Trim();
				partNo++;
			}
			
			// t is set only when the sender is a TextBox; for the date pickers it stays null,
			// which is why the Focus calls below test it.
			if (sender.GetType().Equals(tbHdName.GetType())) {
				t = (TextBox)sender;
			} else {
				t = null;
			}
			
			// Runs only when a name and at least one identification number are filled; it decides
			// between editing an existing dog and creating a new one.
			if (!tbHdName.Text.Equals("")) {
				if (!tbHdChipNr.Text.Equals("") || !(tbHdTaetoNr.Text.Equals("")) || !(tbHdLbNr.Text.Equals("")) || !(tbHdZbNr.Text.Equals(""))) {
					if (sender.Equals((object)tbHdName)) {
						if (tbHdName.Text.Equals("") || tbHdName.Text.Length == 1) {
							this.lHdId.Text = "";
						} else {
							this.lHdId.Text = this.lHdId.Text;
						}
					}
					
					// The number used for the lookup is chosen in the order chip, tattoo, LB, then
					// ZB.
					if (!tbHdChipNr.Text.Equals(""))
						checkField = tbHdChipNr.Text;
					else if (!tbHdTaetoNr.Text.Equals(""))
						checkField = tbHdTaetoNr.Text;
					else if (!tbHdLbNr.Text.Equals(""))
						checkField = tbHdLbNr.Text;
					else
						checkField = tbHdZbNr.Text;
					
					int hdId;
					
					// lHdId holds the database id of the loaded dog; empty is treated as 0,
					// meaning none.
					if (lHdId.Text.Equals(""))
						hdId = 0;
					else
						hdId = Convert.ToInt32(lHdId.Text);
					
					Hund hd = Hund.getHundByIdentNr(dbCon, checkField);
					
					// The id lookup is only a fallback for when no dog matches the identification
					// number.
					if (hd == null && hdId > 0) {
						hd = Hund.getHundById(dbCon, hdId);
					}
					
					// A match switches to edit mode, except while the name box holds fewer than
					// two characters. With no match and edit mode off, the dog is marked as new.
					if (hd != null) {
						if (sender.Equals((object)tbHdName)) {
							if (tbHdName.Text.Equals("") || tbHdName.Text.Length == 1) {
								cbHdEdit.Checked = false;
							} else {
								cbHdEdit.Checked = true;
							}
						} else {
							cbHdEdit.Checked = true;
						}
						cbHdNeu.Checked  = false;
					} else if (!cbHdEdit.Checked) {
						cbHdNeu.Checked  = true;
					}
					
				}
			}
			
			// Capitalises the first letter typed into a name box and puts the caret after it so
			// typing continues, e.g. "b" becomes "B".
			if (sender.Equals((object)tbHdName) || sender.Equals((object)tbHdNameZusatz) || sender.Equals((object)tbHdBesitzerName) || sender.Equals((object)tbHdBesitzerVorname)) {
				if (t.Text.Length == 1) {
					t.Text = t.Text.ToUpper();
					t.SelectionStart  = 1;
					t.SelectionLength = 0;
				}
			}
			
			// Typing a surname while a member number is filled (and not editing) clears the other
			// owner fields and the vet, so a new surname is not kept with the previous owner's
			// data.
			if (sender.Equals((object)tbHdBesitzerName)) {
				if (!tbHdBesitzerMtglNr.Text.Equals("") && !cbHdEdit.Checked) {
					tbHdBesitzerVorname.Text = "";
					tbHdBesitzerMtglNr.Text  = "";
					tbHdTierarzt.Text        = "";
				}
			}
			
			if (sender.Equals((object)tbHdBesitzerVorname)) {
				if (!tbHdBesitzerName.Text.Equals("") && !cbHdEdit.Checked && !cbHdNeu.Checked) {
					tbHdBesitzerName.Text    = "";
					tbHdBesitzerMtglNr.Text  = "";
					tbHdTierarzt.Text        = "";
				}
			}
			
			if (sender.Equals((object)tbHdBesitzerMtglNr)) {
				if (!tbHdBesitzerName.Text.Equals("") && !cbHdEdit.Checked && !cbHdNeu.Checked) {
					tbHdBesitzerName.Text    = "";
					tbHdBesitzerVorname.Text = "";
					tbHdTierarzt.Text        = "";
				}
			}
			
			// Key codes 38 (up) and 40 (down) move the list selection within its bounds, 27 hides
			// the list and 13 accepts the selection; all of them only apply while not editing.
			if (e.KeyValue == 38 && !cbHdEdit.Checked && listBox.SelectedIndex > 0) {
				// cursor up
				listBox.SelectedIndex = listBox.SelectedIndex -1;
				listBox.Text = this.lbHd.GetItemText(this.lbHd.SelectedItem);
			} else if (e.KeyValue == 40 && !cbHdEdit.Checked && listBox.Items.Count > listBox.SelectedIndex + 1) {
				// cursor down
				listBox.SelectedIndex = listBox.SelectedIndex +1;
				listBox.Text = this.lbHd.GetItemText(this.lbHd.SelectedItem);
			} else if (e.KeyValue == 27 && !cbHdEdit.Checked) {
				// Escape-key
				listBox.Visible = false;
				listBox.Text = "";
			} else if (e.KeyValue == 13 && !cbHdEdit.Checked) {
				// Enter-Key
				listBox.Visible = false;
				
				// Breed and colour items are plain values, so the whole item text is copied.
				if (sender.Equals((object)tbHdRasse)) {
					tbHdRasse.Text = selectedListBoxItem;
					return;
				} else if (sender.Equals((object)tbHdFarbe)) {
					tbHdFarbe.Text = selectedListBoxItem;
					return;
				} else if (!sender.Equals((object)tbHdBesitzerVorname) && !sender.Equals((object)tbHdBesitzerName) && !sender.Equals((object)tbHdBesitzerMtglNr)) {
					Hund hd = null;
					// Items from the name box are "name, ident", so the number is the second part;
					// items from the number boxes start with the number.
					if (sender.Equals((object)tbHdName)) {
						hd = Hund.getHundByIdentNr(dbCon, secondItemPart);
					} else {
						hd = Hund.getHundByIdentNr(dbCon, firstItemPart);
					}
					
					if (hd != null) {
						tbHdName.Text              = hd.getNameAttr().toString();
						tbHdNameZusatz.Text        = hd.getZusatzAttr().toString();
						tbHdChipNr.Text            = hd.getChipNrAttr().toString();
						tbHdTaetoNr.Text           = hd.getTaetoNrAttr().toString();
						tbHdZbNr.Text              = hd.getZbNrAttr().toString();
						tbHdLbNr.Text              = hd.getLbNrAttr().toString();
						
						// Dates stored as yyyyMMdd are shown as dd.MM.yyyy, e.g. "20190315"
						// matches 2019, 03, 15 and becomes "15.03.2019".
						if (!hd.getWurftagAttr().toString().Equals("") && Regex.Matches(hd.getWurftagAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)") != null)
							dpHdWurftag.Text = Regex.Replace(hd.getWurftagAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)",
			                                             "$3.$2.$1");
						else
							dpHdWurftag.Text = hd.getWurftagAttr().toString();
						
						if (!hd.getImpfdatumAttr().toString().Equals("") && Regex.Matches(hd.getImpfdatumAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)") != null)
							dpHdImpfdatum.Text = Regex.Replace(hd.getImpfdatumAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)",
			                                           "$3.$2.$1");
						else
							dpHdImpfdatum.Text = hd.getImpfdatumAttr().toString();
						
						tbHdFarbe.Text             = hd.getFarbeAttr().toString();
						tbHdTierarzt.Text          = hd.getTierarztAttr().toString();
						tbHdRegNr.Text             = hd.getRegNrAttr().toString();
						tbHdRasse.Text             = hd.getRasseAttr().toString();
						
						// A MinMax value above 0 selects Maxi and anything else Mini. Gender "r"
						// selects Rüde and "h" Hündin; any other value leaves both unchecked.
						bool  mm                   = hd.getMinMaxAttr().intValue() > 0;
						rbHdMaxi.Checked           = mm;
						bool  mi                   = hd.getMinMaxAttr().intValue() <= 0;
						rbHdMini.Checked           = mi;
						bool  rü                   = hd.getGeschlechtAttr().toString().Equals("r");
						rbHdRüde.Checked           = rü;
						bool  hü                   = hd.getGeschlechtAttr().toString().Equals("h");
						rbHdHuendin.Checked        = hü;
						
						int      hdfId = hd.getBesitzerIdAttr().intValue();
						// The owner is loaded by the id stored on the dog; if none is found, the
						// owner fields keep their current text.
						Hundefuehrer hdf = Hundefuehrer.getHundefuehrerById(dbCon, hdfId);
						if (hdf != null) {
							tbHdBesitzerName.Text      = hdf.getNachnameAttr().toString();
							tbHdBesitzerVorname.Text   = hdf.getVornameAttr().toString();
							tbHdBesitzerMtglNr.Text    = hdf.getMitgliedsnrAttr().toString();
						}
						
						// Selects the first grid row whose column 1 equals the chip number, or the
						// tattoo number when the chip field is empty.
						if (dgvHundeListe.Rows.Count > 0) {
							int i = 0;
							string chkField;
							
							if (!tbHdChipNr.Text.Equals(""))
								chkField = tbHdChipNr.Text;
							else
								chkField = tbHdTaetoNr.Text;
							
							while (i < dgvHundeListe.Rows.Count) {
								if (dgvHundeListe[1, i].Value.ToString().Equals(chkField)) {
									dgvHundeListe.Rows[i].Selected = true;
									dgvHundeListe.CurrentCell = dgvHundeListe[1, i];
									break;
								}
								i++;
							}
						}
					}
					
					// After a pick, cbHdEdit shows whether a dog was found, cbHdNeu ends
					// unchecked, and focus returns to the name box with its text selected.
					cbHdNeu.Checked    = (hd == null);
					cbHdEdit.Checked   = (hd != null);
					cbHdEdit.Enabled   = true;
					tbHdName.Focus();
					tbHdName.SelectAll();
					listBox.Visible    = false;
					cbHdNeu.Checked    = false;
				} else {
					// Owner items are "nachname vorname, mitglnr" from the name boxes and
					// "mitglnr, nachname vorname" from the member box, so both parts are tried as
					// a membership number.
					Hundefuehrer hdf;
					if (firstItemPart.Equals(""))
						hdf = null;
					else
						hdf = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, firstItemPart, true);
					if (hdf == null && !String.IsNullOrEmpty(secondItemPart))
						hdf = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, secondItemPart, true);
					
					if (hdf != null) {
						tbHdBesitzerMtglNr.Text    = hdf.getMitgliedsnrAttr().toString();
						tbHdBesitzerName.Text      = hdf.getNachnameAttr().toString();
						tbHdBesitzerVorname.Text   = hdf.getVornameAttr().toString();
					} else if (MessageBox.Show("Wollen Sie einen neuen Hundebesitzer in der Datenbank anlegen?", "Hundebesitzer wurde nicht gefunden", MessageBoxButtons.YesNo) == DialogResult.Yes) {
						tabControlStamm.SelectTab("tabStammHf");
						tbHfdName.Text = (tbHdBesitzerName.Text.Length > 0) ? tbHdBesitzerName.Text.Substring(0, 1).ToUpper() : "";
						string tmpAdd;
						if (tbHdBesitzerName.Text.Length > 1) {
							tmpAdd = tbHdBesitzerName.Text.Substring(1).ToLower();
						} else {
							tmpAdd = "";
						}
						tbHfdName.Text += tmpAdd;
						tbHfdName.Focus();
					}
					
					checkHdFieldsComplete(lbHd);
					return;
				}
				
			} else {
				// Any other key runs a search; its table depends on the sender: dogs, owners,
				// breeds or colours.
				if (!sender.Equals((object)tbHdRasse) && !sender.Equals((object)tbHdFarbe)) {
					
					if (!sender.Equals((object)tbHdBesitzerName) && !sender.Equals((object)tbHdBesitzerVorname) && !sender.Equals((object)tbHdBesitzerMtglNr)) {
						
						Hund hd = null;
						{
							// The dog for this key is found by chip number, then tattoo number,
							// then LB number, and finally by the id in lHdId.
							if (!tbHdChipNr.Text.Equals(""))
								hd = Hund.getHundByIdentNr(dbCon, tbHdChipNr.Text);
							
							if (!tbHdTaetoNr.Text.Equals("") && hd == null)  // search only if no chipnr match found
								hd = Hund.getHundByIdentNr(dbCon, tbHdTaetoNr.Text);
							
							if (!tbHdLbNr.Text.Equals("")) { // search only if no taeto/chipnr match found
								if (hd == null) 
									hd = Hund.getHundByIdentNr(dbCon, tbHdLbNr.Text);
							}
							
							if (hd == null && !lHdId.Text.Equals("")) {
								hd = Hund.getHundById(dbCon, Convert.ToInt32(lHdId.Text));
							}
						}
						
						// While not editing, clearing the name box down to one character with
						// numbers still present clears the whole group. Arrow keys can reach this
						// point at either end of the list, and the key check keeps them from
						// clearing.
						if (!cbHdEdit.Checked) {
							if (sender.Equals((object)tbHdName) &&
							    (t.Text.Equals("") || t.Text.Length == 1) &&
							    (!tbHdChipNr.Text.Equals("") || !tbHdTaetoNr.Text.Equals("") || !tbHdLbNr.Text.Equals(""))) {
								if (!(e.KeyValue == 38 || e.KeyValue == 40 || e.KeyValue == 13)) {
									clearFields(sender, gbHd);
									lbHd.Visible = false;
									if (t != null) {
										t.Focus();
									}
								}
							}
						} else {
							btnHdSave.Enabled = true;
						}
						
						// With every dog field empty no query runs, and the null table later hides
						// the list.
						if (tbHdName.Text.Equals("") && tbHdChipNr.Text.Equals("") && tbHdTaetoNr.Text.Equals("") && tbHdZbNr.Text.Equals("") && tbHdLbNr.Text.Equals("")) {
							table = null;
						} else {
							table = Hund.getHundeListe(dbCon, tbHdName.Text, tbHdChipNr.Text, tbHdTaetoNr.Text, tbHdZbNr.Text, tbHdLbNr.Text);
						}
					} else {
						table = Hundefuehrer.getHundefuehrerListe(dbCon, tbHdBesitzerVorname.Text, tbHdBesitzerName.Text, tbHdBesitzerMtglNr.Text, true);
					}
				} else {
					if (sender.Equals((object)tbHdRasse)) {
						table = Rasse.getAllRassen(dbCon, tbHdRasse.Text);
					} else {
						table = Farbe.getAllFarben(dbCon, tbHdFarbe.Text);
					}
				}
				
				listBox.Items.Clear();
				
				if (!cbHdEdit.Checked && !btnHdSave.Enabled) {
					checkHdFieldsComplete(listBox);
				}
				
				if (table != null && table.Rows.Count > 0) {
					
					// Item formats depend on the sender and match the part order read back on
					// Enter.
					foreach (DataRow row in table.Rows) {
						if (sender.Equals((object)tbHdName)) {
							if (row["chipnr"].ToString().Equals("")) {
								selection = row["taetonr"].ToString();
							} else {
								selection = row["chipnr"].ToString();
							}
							listBox.Items.Add(row["name"] + ", " + selection);
						} else if (!sender.Equals((object)tbHdChipNr) && !sender.Equals((object)tbHdTaetoNr)) {
							if (sender.Equals((object)tbHdZbNr)) {
								listBox.Items.Add(row["zbnr"] + ", " + row["name"]);
							} else if (sender.Equals((object)tbHdLbNr)) {
								listBox.Items.Add(row["lbnr"] + ", " + row["name"]);
							} else if (sender.Equals((object)tbHdRasse)) {
								listBox.Items.Add(row["rasse"]);
							} else if (sender.Equals((object)tbHdFarbe)) {
								listBox.Items.Add(row["farbe"]);
							} else {
								// The member box adds "mitglnr, nachname vorname", the two name
								// boxes add "nachname vorname, mitglnr", and other senders add
								// nothing.
								if (!sender.Equals((object)tbHdBesitzerName) && !sender.Equals((object)tbHdBesitzerVorname)) {
									if (sender.Equals((object)tbHdBesitzerMtglNr)) {
										listBox.Items.Add(row["mitglnr"] + ", " + row["nachname"] + " " + row["vorname"]);
									}
								} else {
									listBox.Items.Add(row["nachname"] + " " + row["vorname"] + ", " + row["mitglnr"]);
								}
							}
						} else {
							// The chip and tattoo boxes list "ident, name", preferring the chip
							// number.
							if (row["chipnr"].ToString().Equals("")) {
								selection = row["taetonr"].ToString();
							} else {
								selection = row["chipnr"].ToString();
							}
							listBox.Items.Add(selection + ", " + row["name"]);
						}
					}
					if (listBox.Items.Count > 0)
						listBox.SelectedIndex = 0;
					// The date pickers are excluded because the cast below only applies to text
					// boxes.
					if (!sender.Equals((object)dpHdImpfdatum) && !sender.Equals((object)dpHdWurftag)) {
						TextBox ctl = (TextBox)sender;
						
						if (listBox.Items.Count <= 0)
							cbHdNeu.Checked = true;
						else
							cbHdNeu.Checked = false;
						
						var location = ctl.Location;
						// The list is at least 270 px wide, except for breed and colour, where it
						// is at most 150 px.
						if (sender.Equals((object)tbHfdVerein) || sender.Equals((object)tbHfdVerband)) {
							listBox.Width  = ((ctl.Width < 270) ? 270 : ctl.Width);
						} else if (sender.Equals((object)tbHdRasse) || sender.Equals((object)tbHdFarbe)) {
							listBox.Width  = ((ctl.Width > 150) ? 150 : ctl.Width);
						} else {
							listBox.Width  = ((ctl.Width < 270) ? 270 : ctl.Width);
						}
						
						
						// 15 px per row plus 4, capped at 124: 5 rows give 79, 8 rows give 124,
						// and 9 rows (135) are capped to 124.
						int height =  table.Rows.Count * 15;
						if (height > 120)
							height =  124;
						else
							height += 4;
						// The list is placed 21 px below the sender, at the same left edge.
						listBox.Location = new System.Drawing.Point(location.X, location.Y + 21);
						listBox.Height   = height;
						listBox.Visible  = (!cbHfdEdit.Checked && !cbHdEdit.Checked);
					}
					
				} else {
					// With no match, a dog field marks the record as new and runs the
					// edit-checkbox handler; the owner fields only refresh completeness.
					listBox.Visible = false;
					if (!sender.Equals((object)tbHdBesitzerName) && !sender.Equals((object)tbHdBesitzerVorname) && !sender.Equals((object)tbHdBesitzerMtglNr)) {
						cbHdNeu.Checked = true;
						cbEditDetails_Clicked(cbHdEdit, null);
					}
					checkHdFieldsComplete(lbHd);
					if (t != null) {
						t.Focus();
					}
				}
			}
			
			// Runs for every key except Tab and the early returns: the save caption and delete
			// button follow whether a dog exists with the chip number (or tattoo number if there
			// is no chip), else with the LB number.
			if (tbHdChipNr.Text.Equals(""))
				check = Hund.getHundByTaetoNr(dbCon, tbHdTaetoNr.Text);
			else
				check = Hund.getHundByChipNr(dbCon, tbHdChipNr.Text);
			
			if (check == null)
				check                      = Hund.getHundByLbNr(dbCon, tbHdLbNr.Text);
			
			if (check != null) {
				btnHdSave.Text		    = "Änderung speichern";
				btnHdDelete.Enabled		= true;
			} else
				btnHdSave.Text		    = "Hund anlegen";
		}   // private void hundDetail_KeyUp
		
		
		private void fillEtikettenEditor() {
			// Only label rows whose wk column is 'VK' are shown.
			DataView viewEtiketten = new DataView(Etiketten.getAllEtiketten(dbCon));
			viewEtiketten.RowFilter = "wk='VK'";
			// Both combo boxes bind to the same view, so they share one position and picking an id
			// shows the matching name; the navigator uses its own BindingSource over the same
			// view.
			cbEtikettenId.DataSource = viewEtiketten;
			cbEtikettenId.DisplayMember = "sort";
			cbEtikettenTyp.DataSource = viewEtiketten;
			cbEtikettenTyp.DisplayMember = "name";
			cbEtikettenId.SelectedIndex = 0;
			BindingSource bindingSource1 = new BindingSource();
			bindingSource1.DataSource = viewEtiketten;
			bNavEtiketten.BindingSource = bindingSource1;
			}
		
		
		private void fillVereinsEditor() {
			DataView viewVerein   = new DataView(LanviTix.Verein.getVereinsliste(dbCon, ""));
			DataView viewVerbaende = new DataView(LanviTix.Verband.getVerbandsliste(dbCon, ""));
			DataView viewKg       = new DataView(LanviTix.KG.getKreisgruppenliste(dbCon, ""));
			
			cbVereinKg.Items.Clear();
			cbVereinVerband.Items.Clear();
			cbVerbandBezeichnung.Items.Clear();
			cbKgBezeichnung.Items.Clear();
			
			// Group entries appear as "kgnr kg" in both the club editor and the group editor combo
			// boxes.
			foreach (DataRowView row in viewKg) {
				cbVereinKg.Items.Add(row["kgnr"] + " " + row["kg"]);
				cbKgBezeichnung.Items.Add(row["kgnr"] + " " + row["kg"]);
			}
			
			foreach (DataRowView row in viewVerbaende) {
				cbVereinVerband.Items.Add(row["verband"]);
				cbVerbandBezeichnung.Items.Add(row["verband"]);
			}
			
			foreach (DataRowView row in viewVerein) {
				cbVereinName.Items.Add(row["verein"]);
			}
		}   // private void fillVereinsEditor

		
		private void fillKgFields() {
			DataView viewKg       = new DataView(LanviTix.KG.getKreisgruppenliste(dbCon, ""));
			
		}   // private void fillKgFields
		


		/// <summary>
		/// Tab 0 refills the handler grid, 1 the dog grid, 2 the dgvPrfListe grid and 3 the fee
		/// grid; each branch clears the field groups of the other tabs.
		/// </summary>
		private void tabControlStamm_SelectedIndexChanged(object sender, EventArgs e) {
			if (tabControlStamm.SelectedIndex == 0)  {
				fillHfbDataGrid(dgvHfListe);
				clearFields(sender, gbHd);
				clearFields(sender, gbNewPrfl);
			} else if (tabControlStamm.SelectedIndex == 1) {
				fillHdDataGrid(dgvHundeListe);
				clearFields(sender, gbHfDetail);
				clearFields(sender, gbNewPrfl);
			} else if (tabControlStamm.SelectedIndex == 2) {
				fillHdDataGrid(dgvPrfListe);
				clearFields(sender, gbHfDetail);
				clearFields(sender, gbHd);
			} else if (tabControlStamm.SelectedIndex == 3) {
				fillGebuehrenDataGrid(dgvExtrasStartgebuehr);
				int etiketId = 0;
				// The label id comes from the current tournament's settings, or 1 if there are
				// none.
				Settings set = Settings.getSettingsByTurnierId(dbCon, turnierId);
				if (set != null) {
					etiketId = set.getEtikettenIdAttr().intValue();
				} else {
					etiketId = 1;
				}
				int etikettenIdId;
				// The stored id is 1-based. With 5 items, id 3 selects index 3 here and then 2
				// below; id 5 gives 0 here and then 4; id 7 gives 0 in both steps; id 0 selects
				// the last item.
				if (etiketId < cbEtikettenId.Items.Count) {
					etikettenIdId = etiketId;
				} else {
					etikettenIdId = 0;
				}
				int preSelectedItem 		= etikettenIdId;
				cbEtikettenId.SelectedIndex = preSelectedItem;
				int chosenItem;
				if (etiketId > 0) {
					chosenItem = (etiketId <= cbEtikettenId.Items.Count) ? etiketId - 1 : preSelectedItem;
				} else {
					chosenItem = cbEtikettenId.Items.Count - 1;
				}
				cbEtikettenId.SelectedIndex = chosenItem;
				clearFields(sender, gbHfDetail);
				clearFields(sender, gbHd);
				clearFields(sender, gbNewPrfl);
			}
		}   // private void tabControlStamm_SelectedIndexChanged
	}
}
