/*
 * Runs a keyboard-driven autocomplete for the Hundefuehrer detail group: each key release in one
 * of its fields queries the database through dbCon and fills the shared popup list box lbHfd,
 * placed under the active field. Up and Down move the list selection, Escape hides it, and Enter
 * copies the selection into the fields and reloads the record by member number. Any other key
 * rebuilds the list. The handler reads and changes form state shared with other code: lastSender,
 * hf and the Edit/Neu check boxes. checkFieldsComplete runs before the list is rebuilt and again
 * at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LanviTix;


namespace TimeTracker
{
	public partial class TeamEdit : Form
	{
		#region Hundefuehrer Search

		private void tbHfDetails_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ListBox lb = null;
			DataTable dt;
			TextBox tb = null;
			Hundefuehrer hundefuehrer = null;

			lastSender = sender;
			// Toggle the proper search bar
			foreach (Control c in this.gbHfDetail.Controls)
			{
				// lb is only assigned when the sender is a child of gbHfDetail, matched by hash
				// code. All list handling below works through lb.
				if (c.GetHashCode() == sender.GetHashCode())
				{
					lb = lbHfd;
					break;
				}
			}
			// cbHfdVerband is a combo box, so the TextBox cast is skipped for it and tb stays null
			// in that case.
			if (!sender.Equals(this.cbHfdVerband))
			{
				tb = (TextBox)sender;

				// Handle capitalisation for some controls explicitely
				if (sender.Equals(this.tbHfdName) || sender.Equals(this.tbHfdVorname) || sender.Equals(this.tbHfdAdr) || sender.Equals(this.tbHfdOrt) || sender.Equals(this.tbHfdVerein))
				{
					// Only the first typed character is uppercased. The caret is then moved to the
					// end so typing continues after it.
					if (tb.Text.Length == 1)
					{
						tb.Text = tb.Text.ToUpper();
						tb.SelectionLength = 0;
						tb.SelectionStart = tb.Text.Length;
					}
				}
				if (sender.Equals(this.tbHfdName) || sender.Equals(this.tbHfdVorname) || sender.Equals(this.tbHfdMtglNr))
				{
					// 38, 40, 9 and 13 are the Up, Down, Tab and Enter key values, so navigation
					// keys never trigger the reset. For example, shortening "Mu" to "M" outside
					// new mode clears the group, drops hf and switches to new-entry mode.
					if (tb.Text.Length < 2 && !cbHfdNeu.Checked && (e.KeyValue != 38 && e.KeyValue != 40 && e.KeyValue != 9 && e.KeyValue != 13))
					{
						clearFields(sender, this.gbHfDetail);
						lbHfd.Visible = false;
						hf = null;
						this.cbHfdEdit.Checked = false;
						this.cbHfdNeu.Checked = true;
					}
				}
			}
			// Get Hundefuehrer
			if (hf != null)
				hundefuehrer = Hundefuehrer.getHundefuehrerById(this.dbCon, hf.getHundefuehrerIdAttr().intValue());
			else
			{
				// Lookup by name needs both name fields filled. The member number is only tried
				// when that lookup found nothing.
				if (!this.tbHfdName.Text.Equals("") && !this.tbHfdVorname.Text.Equals(""))
				{
					// Try to load the Hundefuehrer (uncompletely filled to enable changes)
					hundefuehrer = Hundefuehrer.getHundefuehrerByName(this.dbCon, this.tbHfdVorname.Text, this.tbHfdName.Text, false);
				}
				if (!this.tbHfdMtglNr.Text.Equals("") && hundefuehrer == null)
				{
					hundefuehrer = Hundefuehrer.getHundefuehrerByMitgliedsnr(this.dbCon, tbHfdMtglNr.Text);
				}
			}
			// Obtain tables for autocomplete search
			dt = new DataTable();
			if (sender.Equals(this.tbHfdVerein))
			{
				// Searching verein
				dt = Verein.getVereinsliste(this.dbCon, this.tbHfdVerein.Text);
			}
			else if (sender.Equals(this.cbHfdVerband))
			{
				dt = Verband.getVerbandsliste(this.dbCon, this.cbHfdVerband.Text);
			}
			else if (dt.Rows.Count == 0 && lb.Equals(this.lbHfd))
			{
				// dt is still the freshly created empty table here, so every other sender in the
				// group gets the handler list filtered by first name, last name and member number.
				dt = Hundefuehrer.getHundefuehrerListe(this.dbCon, this.tbHfdVorname.Text, this.tbHfdName.Text, this.tbHfdMtglNr.Text, false);
			}
			// Handle arrow keys for alternative word searches in database
			if ((sender.Equals(this.cbHfdVerband) || this.cbHfdEdit.Checked == false) && e.KeyValue == 38)  // UP
			{
				// Up wraps around: from index 0 or -1 it jumps to the last item, so with 5 items
				// index 0 becomes 4.
				lb.SelectedIndex = (lb.SelectedIndex <= 0) ? lb.Items.Count - 1 : lb.SelectedIndex - 1;
				lb.Text = lb.GetItemText(lb.SelectedItem);
			}
			else if ((sender.Equals(this.cbHfdVerband) || this.cbHfdEdit.Checked == false) && e.KeyValue == 40) // DOWN
			{
				// Select the next List item and set proper text!
				lb.SelectedIndex = (lb.Items.Count > lb.SelectedIndex + 1) ? lb.SelectedIndex + 1 : (lb.Items.Count > 0) ? 0 : -1;
				lb.Text = lb.GetItemText(lb.SelectedItem);
			}
			else if ((sender.Equals(this.cbHfdVerband) || this.cbHfdEdit.Checked == false) && e.KeyValue == 27)	// ESC
			{
				lb.Visible = false;
				lb.Text = "";
			}
			else if (e.KeyValue == 13)      // ENTER
			{
				// Successfull insertion --> copy results to text boxes
				if (dt != null && dt.Rows.Count > 0)
				{
					if (sender.Equals(this.tbHfdVerein))
						tb.Text = lb.GetItemText(lb.SelectedItem ?? "");
					else if (sender.Equals(this.cbHfdVerband))
						cbHfdVerband.Text = lb.GetItemText(lb.SelectedItem ?? "");
					else
					{
						if (lb.Equals(this.lbHfd))
							setHfdFields(sender, lb, hundefuehrer);
						this.tbHdName.Focus();
					}
				}
				if (lb.Equals(this.lbHfd))
				{
					if (!this.tbHfdName.Text.Equals("") && !this.tbHfdVorname.Text.Equals("")
							&& !this.tbHfdMtglNr.Text.Equals("") && !this.tbHfdVerein.Text.Equals("")
							&& !this.cbHfdVerband.Text.Equals(""))
					{
						// The record is re-read only when all five fields are filled.
						hundefuehrer = Hundefuehrer.getHundefuehrerByMitgliedsnr(this.dbCon, this.tbHfdMtglNr.Text);
						if (hundefuehrer != null)
						{
							// A birthday stored as yyyyMMdd digits is rewritten for the mask, e.g.
							// 19800101 becomes 01.01.1980.
							this.mtbHfdGeburtstag.Text = (hundefuehrer.getGeburtstagAttr() == null) ? "" : System.Text.RegularExpressions.Regex.Replace(hundefuehrer.getGeburtstagAttr().toString(), @"(\d{4})(\d{2})(\d{2})", "$3.$2.$1");
							this.gbHfDetail.Text = "Hundeführer   ID: " + hundefuehrer.getHundefuehrerIdAttr().toString();
							// Marks the loaded record as a Fuehrer by setting the attribute to 1.
							hundefuehrer.getIsFuehrerAttr().setValue(1);
						}
					}
					else
						this.gbHfDetail.Text = "Hundeführer   ID: 0";
				}
				if (sender.Equals(this.cbHfdVerband))
					this.cbHfdVerband.Focus();
				else if (this.tbHdName.Focused)
					this.tbHdName.Focus();
				else
					tb.Focus();
				lb.Visible = false;
			}
			else
			{
				// The old list items are cleared before refilling, so each key shows only the
				// current query's matches.
				checkFieldsComplete();
				// Clear the old searchbar content
				lb.Items.Clear();
				// Process the new content according to the search controls
				if (sender.Equals(this.tbHfdVerein) || sender.Equals(this.cbHfdVerband))
				{
					foreach (DataRow row in dt.Rows)
					{
						String col;
						if (sender.Equals(this.tbHfdVerein))
							col = row["verein"].ToString();
						else
							col = row["verband"].ToString();
						lb.Items.Add(col);
					}
					if (lb.Items.Count > 0)
					{
						lb.SelectedIndex = 0;
					}
					Point lbPos;
					if (sender.Equals(this.tbHfdVerein))
						lbPos = this.tbHfdVerein.Location;
					else
						lbPos = cbHfdVerband.Location;
					lb.Width = (sender.Equals(this.tbHfdVerein)) ? this.tbHfdVerein.Width : this.cbHfdVerband.Width;
					// Each row takes 15 px plus a 4 px border, capped at 124 px once there are
					// more than 8 rows: 3 rows give 49 px and 9 rows give 124 px.
					int height = (dt.Rows.Count * 15 > 120) ? 124 : dt.Rows.Count * 15 + 4;
					lb.Location = new Point(lbPos.X, lbPos.Y + 20);
					lb.Height = height;
					lb.Visible = true;
				}
				if (!this.cbHfdEdit.Checked && dt != null && dt.Rows.Count > 0)
				{
					if (!sender.Equals(this.cbHfdVerband))
					{
						// The loop runs only when the list is still empty, so Verein rows added
						// above are not added twice. In the member-number field, the number comes
						// first in each entry.
						if (lb.Items.Count == 0)
						foreach (DataRow row in dt.Rows)
						{
							if (sender.Equals(this.tbHfdVerein) || sender.Equals(this.cbHfdVerband))
								lb.Items.Add(row[1].ToString());
							else
							{
								if (sender.Equals(this.tbHfdMtglNr))
									lb.Items.Add(row["mitglnr"].ToString() + ", " + row["nachname"].ToString() + " " + row["vorname"].ToString());
								else
									lb.Items.Add(row["nachname"].ToString() + " " + row["vorname"].ToString() + ", " + row["mitglnr"].ToString());
							}
						}
						if (lb.Items.Count > 0)
						{
							lb.SelectedIndex = 0;
						}
						Point lbPos = tb.Location;
						// Both branches give the same result: the list is at least 270 px wide, or
						// as wide as the text box if that is wider.
						lb.Width = (!sender.Equals(this.tbHfdVerein) && !sender.Equals(this.cbHfdVerband)) ? (tb.Width < 270) ? 270 : tb.Width : (tb.Width < 270) ? 270 : tb.Width;
						int height = (dt.Rows.Count * 15 > 120) ? 124 : dt.Rows.Count * 15 + 4;
						lb.Location = new Point(lbPos.X, lbPos.Y + 20);
						lb.Height = height;
						// The list stays hidden while either edit check box is ticked.
						lb.Visible = (!this.cbHfdEdit.Checked && !this.cbHdEdit.Checked) ? true : false;
					}
					else if (sender.Equals(this.cbHfdVerband) && dt.Rows.Count > 0)
					{
						// Reload Combobox
						if (lb.Items.Count == 0)
						foreach (DataRow row in dt.Rows)
						{
							lb.Items.Add(row["verband"].ToString());
						}
						lb.SelectedIndex = 0;
						Point lbPos = cbHfdVerband.Location;
						lb.Width = cbHfdVerband.Width;
						int height = (dt.Rows.Count * 15 > 120) ? 124 : dt.Rows.Count * 15 + 4;
						lb.Location = new Point(lbPos.X, lbPos.Y + 20);
						lb.Height = height;
						lb.Visible = true;
					}
					else
					{
						lb.Visible = false;
						if (sender.Equals(this.cbHfdVerband))
							this.cbHfdVerband.Focus();
						else
							tb.Focus();
					}
				}
				else if (this.cbHfdNeu.Checked && hundefuehrer == null && !this.tbHfdName.Text.Equals("") && !this.tbHfdVorname.Text.Equals(""))
				{
					// Generate a provisional member number
					if (this.tbHfdMtglNr.Text.Equals("") || this.tbHfdMtglNr.Text.StartsWith(turnierId + "_"))
					{
						// Builds a provisional number from turnierId and both names, e.g.
						// turnierId 7, "Meier", "Anna" gives "7_Meier_Anna". It is regenerated
						// only while the field is empty or still carries this prefix.
						this.tbHfdMtglNr.Text = turnierId + "_" + this.tbHfdName.Text + "_" + this.tbHfdVorname.Text;
						// "  .  ." is the empty date mask; it is replaced by a default date.
						this.mtbHfdGeburtstag.Text = (this.mtbHfdGeburtstag.Text.Equals("  .  .")) ? "01.01.1980" : this.mtbHfdGeburtstag.Text;
					}
				}

				// Don't show the list, if no items are added
				bool bShow = (lb.Items.Count != 0) ? true : false;
				// This final assignment overrides any visibility set above, so an empty list is
				// always hidden.
				lb.Visible = bShow;
			}
			// Runs after every key, including Enter and Escape, so the completeness state reflects
			// the fields as they are now.
			checkFieldsComplete();
		}
		#endregion
	}

}
