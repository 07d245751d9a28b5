/*
 * Event handlers of the main form for several data-entry tabs: a shared list box works as a
 * type-ahead drop-down under input fields, some radio buttons write dog and handler attributes
 * straight to their database records, label layout records are loaded and saved, and club,
 * association and district group records are browsed, edited and deleted. Two form fields carry
 * state between handlers. lastSender names the field last typed in and tells lbHfd_Click where a
 * chosen entry goes. lastEditField names the category that cbVereinName_Enter bound to the
 * navigator and that bNavVerein_Click follows. fillComboBoxes fills the combo boxes whose text
 * cbStammVerein_SelectedIndexChanged reads; that handler stores record ids in labels that
 * tsBtnVereinDelete_Click later reads.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DBFramework;

using System.Transactions;
using System.Windows.Forms.VisualStyles;
using System.Resources;
using System.Reflection.Emit;
using LanviTix;

namespace TimeTracker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// methode zur bewegung des listboxfensters hoch (38) und runter (40) ...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbNtVeranstalter_KeyUp(object sender, KeyEventArgs e)
        {
            // lastSender keeps the control the user last typed in; lbHfd_Click reads it to decide
            // which text boxes take the chosen list entry.
            lastSender = sender;
            // The one list box lbNtPrfL serves as a drop-down for several fields: it takes the
            // sender's width and is placed 22 pixels below the field's top edge, just under the
            // field.
            ListBox lb = this.lbNtPrfL;
            System.Windows.Forms.ComboBox cb = (System.Windows.Forms.ComboBox)sender;
            Point location = cb.Location;
            lb.Width = cb.Width;
            lb.Location = new Point(location.X, location.Y + 22);
            if (sender.Equals(cbNtVeranstalter))
            {
                // The club list is queried with the current text as filter on every key release,
                // including the navigation keys, though only the final branch uses the result.
                DataView dv = new DataView(LanviTix.Verein.getVereinsliste(dbCon, cb.Text));
                // Key codes 38 (Up) and 40 (Down) move the selection only within the list's
                // bounds, and both clear the field's text, so the typed filter is dropped while
                // browsing.
                if (e.KeyValue == 38 && lb.SelectedIndex > 0)
                {
                    lb.SelectedIndex--;
                    cb.Text = "";
                }
                else
                    if (e.KeyValue == 40 && (lb.Items.Count > (lb.SelectedIndex + 1)))
                    {
                        lb.SelectedIndex++;
                        cb.Text = "";
                    }
                    else
                        if (e.KeyValue == 27)
                        {
                            lb.Visible = false;
                            cb.Text = "";
                        }
                        else
                            if (e.KeyValue == 13)
                            {
                                lb.Visible = false;
                                cb.Text = lb.GetItemText(lb.SelectedItem ?? "");
                            }
                            else
                            {
                                // Any other key rebuilds the list from the "verein" column of the
                                // filtered rows; it is shown with the first entry preselected only
                                // when there is at least one match.
                                lb.Items.Clear();

                                foreach (DataRowView row in dv)
                                {
                                    lb.Items.Add(row["verein"].ToString());
                                }

                                if (dv.Count > 0)
                                {
                                    lb.SelectedIndex = 0;
                                    lb.Visible = true;
                                }
                                else
                                {
                                    lb.Visible = false;
                                }
                                int height;
                                // Each row is counted as 15 pixels, with the height capped at 124:
                                // 3 matches give 3*15+34 = 79; 6 matches give 124 in either
                                // branch; 7 matches give (9*15 = 135 > 120) the cap of 124.
                                if (((dv.Count + 2) * 15) > 120)
                                    height = 124;
                                else
                                    height = (dv.Count * 15) + 34;
                                lb.Height = height;
                            }
            }
            // This call runs for every key and every sender, after whichever branch was taken.
            cbNtG2_Click(sender, new EventArgs());
        }

        /// <summary>
        /// methode zum uebernehmen der kg zum textfeld ...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbNtKg_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps the text before the first colon, so an entry "7:abc" puts "7" into tbNtKg;
            // text without a colon is copied unchanged.
            tbNtKg.Text = Regex.Replace(cbNtKg.Text, @"([^:]+):.*$", "$1");
        }

        /// <summary>
        /// methode zur aenderung der gruppenbeschreibung ...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbNtKg_TextChanged(object sender, EventArgs e)
        {
            // Passes null as the EventArgs, whereas cbNtVeranstalter_KeyUp passes a new instance
            // to the same method.
            this.cbNtG2_Click(sender, null);
        }

        /// <summary>
        /// methode einer speziellen listbox zur verbirgung
        /// wenn eine listbox in einem bestimmten feld hinter ein anderes gerutscht ist ...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fieldTur_leave(object sender, EventArgs e)
        {
            // The shared suggestion list is hidden whenever any of these fields loses focus, and
            // cbNtVerband and cbNtKg are also shrunk back to their MinimumSize width.
            lbNtPrfL.Visible = false;
            if (sender.Equals(cbNtVerband))
            {
                Size size = cbNtVerband.MinimumSize;
                cbNtVerband.Width = size.Width;
            }
            if (sender.Equals(cbNtKg))
            {
                Size size = cbNtKg.MinimumSize;
                cbNtKg.Width = size.Width;
            }
        }

        /// <summary>
        /// methode zum setzen des geschlechts ...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbHundHuendin_CheckedChanged(object sender, EventArgs e)
        {
            // The dog is found by the chip number field; if there is no matching record, nothing
            // is written.
            Hund hund = Hund.getHundByIdentNr(dbCon, tbHundChipnr.Text);
            if (hund != null)
            {
                // Both attributes are rewritten on any change: sex "r" when rbHundRuede is
                // checked, otherwise "h", and the min/max value 1 when rbHundMini is checked,
                // otherwise 4. syncMitDB then stores them.
                var geschlecht = rbHundRuede.Checked ? "r" : "h";
                ((DBAttrString)hund.getGeschlechtAttr()).setValue(geschlecht);
                var minMax = rbHundMini.Checked ? 1 : 4;
                ((DBAttrInt)hund.getMinMaxAttr()).setValue(minMax);
                hund.syncMitDB(dbCon);
            }
        }

        /// <summary>
        /// methode zum setzen des geschlechts zum hundefuehrer ...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbHfMale_CheckedChanged(object sender, EventArgs e)
        {
            // The handler is found by member number; with no matching record, the radio change is
            // not stored.
            Hundefuehrer hf = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHfMtglnr.Text);
            if (hf != null)
            {
                // The value is "m" when rbHfMale is checked, otherwise "w", and syncMitDB writes
                // the change.
                var geschlecht = rbHfMale.Checked ? "m" : "w";
                ((DBAttrString)hf.getGeschlechtAttr()).setValue(geschlecht);
                hf.syncMitDB(dbCon);
            }
        }

        /// <summary>
        /// Any change of these radio buttons re-runs the completeness check against lbHfd.
        /// </summary>
        private void rbHfd_CheckedChanged(object sender, EventArgs e)
        {
            this.checkHfbdFieldsComplete(this.lbHfd);
        }

        private void tbInputField_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// methode zur bereinigung von gb's wenn das panel auf invisible gestellt wird ...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panelMainStammdaten_VisibleChanged(object sender, EventArgs e)
        {
            // Only the hiding transition clears the three group boxes; becoming visible leaves
            // their contents as they are.
            if (!panelMainStammdaten.Visible)
            {
                this.clearFields(sender, this.gbHfDetail);
                this.clearFields(sender, this.gbHd);
                this.clearFields(sender, this.gbNewPrfl);
            }
        }

        /// <summary>
        /// methode zur listboxeinstellungsuebernahme zum textbox ...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbHfd_Click(object sender, EventArgs e)
        {
            ListBox lb = (ListBox)sender;
            TextBox tb = null;
            // The exact runtime type of lastSender is compared with the TextBox type, so a
            // ComboBox sender such as cbNtVeranstalter does not enter this branch.
            if (lastSender.GetType().Equals(this.tbHfdName.GetType()))
            {
                tb = (TextBox)lastSender;
                if ((tb.Equals(this.tbHfdName))
                    || (tb.Equals(this.tbHfdVorname))
                    || (tb.Equals(this.tbHfdMtglNr)))
                {
                    // One pattern splits the entry into three groups: the text up to the first
                    // whitespace, then the text up to the comma, then the rest after the comma and
                    // whitespace. "A B, 17" gives "A", "B" and "17", and "A B C, 17" gives "A", "B
                    // C" and "17". An entry that does not match is copied whole into all three
                    // boxes.
                    this.tbHfdName.Text = Regex.Replace(lb.GetItemText(lb.SelectedItem ?? ""), @"^(.*?)\s+([^,]+),\s+(.*$)", "$1");
                    this.tbHfdVorname.Text = Regex.Replace(lb.GetItemText(lb.SelectedItem ?? ""), @"^(.*?)\s+([^,]+),\s+(.*$)", "$2");
                    this.tbHfdMtglNr.Text = Regex.Replace(lb.GetItemText(lb.SelectedItem ?? ""), @"^(.*?)\s+([^,]+),\s+(.*$)", "$3");
                }
                else
                    if (
                        (tb.Equals(this.tbHfdVerein))
                        || (tb.Equals(this.tbHfdVerband))
                       )
                    {
                        // The club and association fields take the whole entry unchanged.
                        tb.Text = lb.GetItemText(lb.SelectedItem ?? "");
                    }
            }
            lb.Visible = false;
            {
                // After filling, the handler record is looked up by the member number now in
                // tbHfdMtglNr.
                Hundefuehrer hfd = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, this.tbHfdMtglNr.Text);
                this.setHfdFields(tbHfdName, lb, hfd);
                // cbHfdNeu is checked when no record exists. cbHfdEdit is disabled for a new
                // record while cbEditDetails_Clicked runs, and is then enabled again in every
                // case.
                this.cbHfdNeu.Checked = (hfd == null) ? true : false;
                this.cbHfdEdit.Enabled = this.cbHfdNeu.Checked ? false : true;
                this.cbEditDetails_Clicked(this.cbHfdEdit, null);
                this.cbHfdEdit.Enabled = true;
                tb.Focus();
                lb.Visible = false;
                if (lb.Equals(this.lbHfd))
                {
                    // The id and the delete button are set only when all five text fields are
                    // filled and lHfdAk is not "0"; otherwise the delete button is disabled and
                    // the id cleared.
                    if ((!this.tbHfdName.Text.Equals(""))
                        && (!this.tbHfdVorname.Text.Equals(""))
                        && (!this.tbHfdMtglNr.Text.Equals(""))
                        && (!this.tbHfdVerein.Text.Equals(""))
                        && (!this.tbHfdVerband.Text.Equals(""))
                        && (!this.lHfdAk.Text.Equals("0")))
                    {
                        // If this lookup returns null, the id box below is left empty.
                        hfd = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, this.tbHfdMtglNr.Text, false);
                        if (hfd != null)
                        {
                            int index = 0;
                            // The row count check keeps the do-while from reading row 0 of an
                            // empty grid. The loop selects the first row whose column 0 equals
                            // "Name, Vorname" and makes that row current.
                            if (0 < this.dgvHfListe.Rows.Count)
                                do
                                {
                                    var name = this.tbHfdName.Text + ", " + this.tbHfdVorname.Text;
                                    if (this.dgvHfListe[0, index].Value.ToString().Equals(name))
                                    {
                                        this.dgvHfListe.Rows[index].Selected = true;
                                        this.dgvHfListe.CurrentCell = this.dgvHfListe[0, index];
                                        break;
                                    }
                                    else
                                    {
                                        index++;
                                    }
                                } while (index < this.dgvHfListe.Rows.Count);
                        }
                        // The delete button is enabled once the fields are complete, whether or
                        // not the lookup found a record.
                        this.btnHfdDelete.Enabled = true;
                        this.tbHfdId.Text = (hfd != null) ? hfd.getHundefuehrerIdAttr().toString() : "";
                    }
                    else
                    {
                        this.btnHfdDelete.Enabled = false;
                        this.tbHfdId.Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// index zur aktivierung der werte der listbox ...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbEtikettenTyp_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The save button gets image 9, the same image it gets after a save;
            // tbEtiketten_KeyPress switches it to image 10 when a value is typed.
            this.tsBtnEtikettSave.Image = (Image)imageList1.Images[9];
            // IsMatch finds a digit anywhere in the id text, and only then is the label record
            // loaded.
            if (Regex.IsMatch(this.cbEtikettenId.Text, @"\d+"))
            {
                Etiketten etiketten = Etiketten.getEtikettenById(dbCon, (Int32)Convert.ToInt32(this.cbEtikettenId.Text));
                this.tbEtikettenVorlage.Text = ((DBAttrString)etiketten.getFileNameAttr()).toString();
                // Each measure is shown with two decimals: 12.5 becomes 12.50, written with the
                // current culture's decimal separator.
                this.tbEtikettenLeft.Text = string.Format("{0:f2}", ((DBAttrReal)etiketten.getLeftAttr()).realValue());
                this.tbEtikettenTop.Text = string.Format("{0:f2}", ((DBAttrReal)etiketten.getTopAttr()).realValue());
                this.tbEtikettenWidth.Text = string.Format("{0:f2}", ((DBAttrReal)etiketten.getWidthAttr()).realValue());
                this.tbEtikettenHeight.Text = string.Format("{0:f2}", ((DBAttrReal)etiketten.getHeightAttr()).realValue());
                this.tbEtikettenHDif.Text = string.Format("{0:f2}", ((DBAttrReal)etiketten.getHBetweenAttr()).realValue());
                this.tbEtikettenVDif.Text = string.Format("{0:f2}", ((DBAttrReal)etiketten.getVBetweenAttr()).realValue());
                this.tbEtikettenOffsetX.Text = string.Format("{0:f2}", ((DBAttrReal)etiketten.getKorLeftAttr()).realValue());
                this.tbEtikettenOffsetY.Text = string.Format("{0:f2}", ((DBAttrReal)etiketten.getKorTopAttr()).realValue());
                // The chosen label id is also stored in the settings of the current turnierId,
                // when such settings exist, so the choice is saved as soon as it is made.
                LanviTix.Settings settings = LanviTix.Settings.getSettingsByTurnierId(dbCon, turnierId);
                if (settings != null) {
                    ((DBAttrInt)settings.getEtikettenIdAttr()).setValue(Convert.ToInt32(this.cbEtikettenId.Text));
                    settings.syncMitDB(dbCon);
                }
            }
        }

        /// <summary>
        /// methode zur ueberpruefung von gueltigen tastenanschlaegen ...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbEtiketten_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits, Backspace, comma and period get through; Handled = true swallows every
            // other key.
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != (Char)Keys.Back && e.KeyChar != ',' && e.KeyChar != '.')
            {
                e.Handled = true;
            }
            else
            {
                // A period is turned into a comma, so the typed values use one decimal separator
                // when tsBtnEtikettSave_Click parses them with Convert.ToSingle. Any accepted key
                // switches the save button to image 10 and enables it.
                e.KeyChar = (e.KeyChar == '.') ? ',' : e.KeyChar;
                this.tsBtnEtikettSave.Image = (Image)imageList1.Images[10];
                this.tsBtnEtikettSave.Enabled = true;
            }
        }

        /// <summary>
        /// methode zur sicherung der etikettendaten ...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsBtnEtikettSave_Click(object sender, EventArgs e)
        {
            Etiketten etiketten;
            int id = Convert.ToInt32(cbEtikettenId.Text);
            etiketten = Etiketten.getEtikettenById(dbCon, id);
            if (etiketten != null) {
                etiketten.getNameAttr().toString();
            }
            // Records form a chain in steps of 5 from the selected id, the same step
            // cbEtikettenWk_SelectedIndexChanged uses to pick a record per index. The loop writes
            // the measures to each record until a lookup returns null: id 2 updates 2, 7, 12 and
            // so on. If id itself has no record, nothing is written.
            do
            {
                etiketten = Etiketten.getEtikettenById(dbCon, (Int32)id);
                if (etiketten != null)
                {
                    // The template file name goes only to the record whose Wk text equals the
                    // chosen cbEtikettenWk entry, while the measures below go to every record in
                    // the chain.
                    if (((DBAttrString)etiketten.getWkAttr()).toString().Equals(cbEtikettenWk.Text))
                    {
                        ((DBAttrString)etiketten.getFileNameAttr()).setValue(this.tbEtikettenVorlage.Text);
                    }
                    ((DBAttrReal)etiketten.getLeftAttr()).setValue(Convert.ToSingle(this.tbEtikettenLeft.Text));
                    ((DBAttrReal)etiketten.getTopAttr()).setValue(Convert.ToSingle(this.tbEtikettenTop.Text));
                    ((DBAttrReal)etiketten.getWidthAttr()).setValue(Convert.ToSingle(this.tbEtikettenWidth.Text));
                    ((DBAttrReal)etiketten.getHeightAttr()).setValue(Convert.ToSingle(this.tbEtikettenHeight.Text));
                    ((DBAttrReal)etiketten.getHBetweenAttr()).setValue(Convert.ToSingle(this.tbEtikettenHDif.Text));
                    ((DBAttrReal)etiketten.getVBetweenAttr()).setValue(Convert.ToSingle(this.tbEtikettenVDif.Text));
                    ((DBAttrReal)etiketten.getKorLeftAttr()).setValue(Convert.ToSingle(this.tbEtikettenOffsetX.Text));
                    ((DBAttrReal)etiketten.getKorTopAttr()).setValue(Convert.ToSingle(this.tbEtikettenOffsetY.Text));
                    etiketten.syncMitDB(dbCon);
                }
                id += 5;
            } while (etiketten != null);
            // The save button returns to image 9 and stays disabled until the next accepted
            // keypress.
            this.tsBtnEtikettSave.Image = (Image)imageList1.Images[9];
            this.tsBtnEtikettSave.Enabled = false;
        }

        /// <summary>
        /// methode zur aktualisierung des bindingsource_changed events ...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void navEtiketten_Changed(object sender, EventArgs e)
        {
            // Both combo boxes follow the navigator position, which assumes they list the labels
            // in the same order as the binding source.
            System.Windows.Forms.BindingSource bs = this.bNavEtiketten.BindingSource;
            this.cbEtikettenId.SelectedIndex = bs.Position;
            this.cbEtikettenTyp.SelectedIndex = bs.Position;
        }

        /// <summary>
        /// cb setzt sich auf seine etikettenvorlage ...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbEtikettenWk_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Record id = base id + Wk index * 5; for example, base 3 with the third entry (index
            // 2) gives 13.
            int id = Convert.ToInt16(this.cbEtikettenId.Text);
            id = (this.cbEtikettenWk.SelectedIndex * 5) + id;
            LanviTix.Etiketten etiketten = LanviTix.Etiketten.getEtikettenById(dbCon, id);
            // With no record for that id, the file name field keeps its previous text.
            if (etiketten != null)
            {
                this.tbEtikettenVorlage.Text = ((DBAttrString)etiketten.getFileNameAttr()).toString();
            }
        }

        /// <summary>
        /// index aenderung ...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbEtikettenTyp_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            // Each type change returns the Wk selection to the first entry; if that changes the
            // index, the Wk box's SelectedIndexChanged event fires as well.
            this.cbEtikettenWk.SelectedIndex = 0;
        }

        /// <summary>
        /// Runs on entering any of the club, association or district group fields; lastEditField
        /// holds which category, "Verein", "Verband" or "Kg", was edited before.
        /// </summary>
        private void cbVereinName_Enter(object sender, EventArgs e)
        {
            // wenn zum verein wechsel der Verein stammdatenzurzeit auf verband ...
            if (this.lastEditField.Equals("Verband") && (!sender.Equals(this.tbVerbandBezeichnung)))
            {
                // A prompt appears only while the save button is enabled; answering Yes runs
                // tsBtnVereinSave_Click before the category switches.
                if (this.tsBtnVereinSave.Enabled
                   && (MessageBox.Show("Änderungen wurden noch nicht gespeichert. Jetzt speichern?", "Verband", MessageBoxButtons.YesNo) == DialogResult.Yes))
                {
                    tsBtnVereinSave_Click(this.tsBtnVereinSave, null);
                }
            }
                // wenn zum verein wechsel der Verein stammdatenzurzeit auf kreisgruppe ...
            else
                if (this.lastEditField.Equals("Kg") && (!sender.Equals(this.tbKgBezeichnung)))
                {
                    if (this.tsBtnVereinSave.Enabled
                       && (MessageBox.Show("Änderungen wurden noch nicht gespeichert. Jetzt speichern?", "Kreisgruppe", MessageBoxButtons.YesNo) == DialogResult.Yes))
                    {
                        tsBtnVereinSave_Click(this.tsBtnVereinSave, null);
                    }
                }
            // wenn zum verein wechsel der Verein stammdatenzurzeit auf verein ...
            if (this.lastEditField.Equals("Verein"))
            {
                // Leaving the club category prompts only when entering the Verband or Kg text box,
                // not their combo boxes.
                if (sender.Equals(this.tbVerbandBezeichnung) || sender.Equals(this.tbKgBezeichnung))
                {
                    if (this.tsBtnVereinSave.Enabled
                       && (MessageBox.Show("Änderungen wurden noch nicht gespeichert. Jetzt speichern?", "Verein", MessageBoxButtons.YesNo) == DialogResult.Yes))
                    {
                        tsBtnVereinSave_Click(this.tsBtnVereinSave, null);
                    }
                }
            }
            DataTable ds;
            // The sender chooses the new category: the Verband text or combo box gives "Verband",
            // the Kg text or combo box gives "Kg", and anything else gives "Verein". The other two
            // categories' fields are cleared.
            if (!sender.Equals(tbVerbandBezeichnung) && !sender.Equals(cbVerbandBezeichnung))
            {
                if (!sender.Equals(tbKgBezeichnung) && !sender.Equals(cbKgBezeichnung))
                {
                    this.lastEditField = "Verein";
                    ds = LanviTix.Verein.getVereinsliste(dbCon, "");
                    this.clearAllStammdatenFields("Kg");
                    this.clearAllStammdatenFields("Verband");
                }
                else
                {
                    // wenn zum verein wechsel der Verein stammdatenzurzeit auf kreisgruppe ...
                    this.lastEditField = "Kg";
                    ds = LanviTix.KG.getKreisgruppenliste(dbCon, "");
                    this.clearAllStammdatenFields("Verein");
                    this.clearAllStammdatenFields("Verband");
                }
            }
            else
            {
                // wenn zum verein wechsel der Verein stammdatenzurzeit auf Verband toggelt ...
                this.lastEditField = "Verband";
                ds = LanviTix.Verband.getVerbandsliste(dbCon, "");
                this.clearAllStammdatenFields("Verein");
                this.clearAllStammdatenFields("Kg");
            }
            // The full list (empty filter) of the chosen category is bound to bNavVereine through
            // a new BindingSource, whose Position bNavVerein_Click maps onto the category's combo
            // box.
            DataView dv = new DataView(ds);
            System.Windows.Forms.BindingSource bs = new System.Windows.Forms.BindingSource();
            bs.DataSource = dv;
            this.bNavVereine.BindingSource = (System.Windows.Forms.BindingSource)bs;
        }

        /// <summary>
        /// This handler is shared by cbVereinName, cbVereinKg, cbVereinVerband,
        /// cbVerbandBezeichnung and cbKgBezeichnung, and tells them apart by sender.
        /// </summary>
        private void cbStammVerein_SelectedIndexChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.BindingSource bs1 = this.bNavVereine.BindingSource;
            // The club is looked up by cbVereinName's text for every sender, though only the
            // cbVereinName branch uses it.
            Verein verein = LanviTix.Verein.getVereinByName(dbCon, this.cbVereinName.Text);
            Verband verband;
            string verbandName;
            KG kg;
            string kgName;
            int gbKg;
            if (sender.Equals(this.cbVereinName))
            {
                // Selecting a club first blanks its detail fields, so an unknown name leaves them
                // empty and fills in only the name.
                this.cbVereinKg.Text = "";
                this.cbVereinVerband.Text = "";
                this.tbVereinAnsprechpartner.Text = "";
                this.tbVereinTelefon.Text = "";
                this.tbVereinEmail.Text = "";
                this.tbVereinWeb.Text = "";
                this.tbVereinName.Text = this.cbVereinName.Text;
                if (verein != null)
                {
                    verband = LanviTix.Verband.getVerbandByName(dbCon, ((DBAttrString)verein.getVerbandAttr()).toString());
                    // The district group number is stored as text; an empty value becomes 0 before
                    // the lookup.
                    gbKg = ((DBAttrString)verein.getKgAttr()).toString().Equals("") ? 0 : Convert.ToInt16(((DBAttrString)verein.getKgAttr()).toString());
                    kg = LanviTix.KG.getKreisgruppeByKgNr(dbCon, gbKg);
                    // kgName is built as number, space, name, the same form fillComboBoxes puts
                    // into cbVereinKg, so setting SelectedItem can find the entry; number 5 and
                    // name abc give "5 abc".
                    kgName = (kg != null) ? ((DBAttrInt)kg.getKgNrAttr()).toString() + " " + ((DBAttrString)kg.getKgAttr()).toString() : "";
                    verbandName = (verband != null) ? ((DBAttrString)verband.getVerbandAttr()).toString() : "";
                    this.tbVereinKg.Text = kgName;
                    this.tbVereinVerband.Text = verbandName;
                    this.cbVereinKg.SelectedItem = kgName;
                    this.cbVereinVerband.SelectedItem = verbandName;
                    this.tbVereinAnsprechpartner.Text = ((DBAttrString)verein.getAnsprechpartnerAttr()).toString();
                    this.tbVereinTelefon.Text = ((DBAttrString)verein.getTelefonAttr()).toString();
                    this.tbVereinEmail.Text = ((DBAttrString)verein.getEmailAttr()).toString();
                    this.tbVereinWeb.Text = ((DBAttrString)verein.getWebAttr()).toString();
                    this.lVereinId.Text = verein.getVereinIdAttr().intValue().ToString();
                    // The navigator follows the combo box index, which relies on both listing the
                    // clubs in the same order.
                    if(bs1 != null) bs1.Position = cbVereinName.SelectedIndex;
                }
                // The detail fields are editable only when a club name is present; delete needs an
                // existing record, and save stays off until a selection changes.
                this.cbVereinKg.Enabled = (!this.tbVereinName.Text.Equals("")) ? true : false;
                this.cbVereinVerband.Enabled = (!this.tbVereinName.Text.Equals("")) ? true : false;
                this.tbVereinKg.Enabled = this.cbVereinKg.Enabled;
                this.tbVereinVerband.Enabled = this.cbVereinVerband.Enabled;
                this.tbVereinAnsprechpartner.Enabled = (!this.tbVereinName.Text.Equals("")) ? true : false;
                this.tbVereinTelefon.Enabled = (!this.tbVereinName.Text.Equals("")) ? true : false;
                this.tbVereinEmail.Enabled = (!this.tbVereinName.Text.Equals("")) ? true : false;
                this.tbVereinWeb.Enabled = (!this.tbVereinName.Text.Equals("")) ? true : false;
                this.tsBtnVereinDelete.Enabled = (verein != null) ? true : false;
                this.tsBtnVereinSave.Enabled = false;
            }
            else
            {
                if (sender.Equals(this.cbVereinKg))
                {
                    // lVereinId holds the loaded club's id; delete stays enabled only for an id
                    // above 0, and the changed selection enables save.
                    int id = Convert.ToInt32(this.lVereinId.Text);
                    this.tbVereinKg.Text = this.cbVereinKg.Text;
                    this.tsBtnVereinDelete.Enabled = (id > 0) ? true : false;
                    this.tsBtnVereinSave.Enabled = true;
                }
                else
                {
                    if (sender.Equals(this.cbVereinVerband))
                    {
                        int id = Convert.ToInt32(this.lVereinId.Text);
                        this.tbVereinVerband.Text = this.cbVereinVerband.Text;
                        this.tsBtnVereinDelete.Enabled = (id > 0) ? true : false;
                        this.tsBtnVereinSave.Enabled = true;
                    }
                    else
                    {
                        if (sender.Equals(this.cbVerbandBezeichnung))
                        {
                            verband = LanviTix.Verband.getVerbandByName(dbCon, this.cbVerbandBezeichnung.Text);
                            // An unknown association name yields id 0, which is shown in
                            // lVerbandId and keeps delete disabled.
                            int id = Convert.ToInt32((verband != null) ? verband.getVerbandIdAttr().intValue() : 0);
                            this.lVerbandId.Text = (verband != null) ? verband.getVerbandIdAttr().intValue().ToString() : "0";
                            this.tbVerbandBezeichnung.Text = this.cbVerbandBezeichnung.Text;
                            this.tsBtnVereinDelete.Enabled = (id > 0) ? true : false;
                            this.tsBtnVereinSave.Enabled = true;
                        }
                        else
                        {
                            if (sender.Equals(this.cbKgBezeichnung))
                            {
                                int ii = Convert.ToInt32(Regex.Replace(this.cbKgBezeichnung.Text, @"^(\d+).*$", "$1"));
                                // The leading number is removed, so "5 abc" is looked up by the
                                // name "abc"; lKgId receives the found id or "0".
                                kgName = Regex.Replace(this.cbKgBezeichnung.Text, @"^\d+\s+(.*$)", "$1");
                                kg = LanviTix.KG.getKreisgruppeByName(dbCon, kgName);
                                int id = Convert.ToInt32((kg != null) ? kg.getKgIdAttr().intValue() : 0);
                                this.lKgId.Text = (kg != null) ? kg.getKgIdAttr().intValue().ToString() : "0";
                                this.tbKgBezeichnung.Text = this.cbKgBezeichnung.Text;
                                this.tsBtnVereinDelete.Enabled = (id > 0) ? true : false;
                                this.tsBtnVereinSave.Enabled = true;
                            }
                        }
                    }
                }
            }
            if (sender.Equals(this.cbVereinKg)) this.tbVereinKg.Text = this.cbVereinKg.Text;
            if (sender.Equals(this.cbVereinVerband)) this.tbVereinVerband.Text = this.cbVereinVerband.Text;
            if (sender.Equals(this.cbKgBezeichnung)) this.tbKgBezeichnung.Text = this.cbKgBezeichnung.Text;
            if (sender.Equals(this.cbVerbandBezeichnung)) this.tbVerbandBezeichnung.Text = this.cbVerbandBezeichnung.Text;
        }

        /// <summary>
        /// Moves the combo box of the current category to the navigator position; for any other
        /// lastEditField value, nothing happens.
        /// </summary>
        private void bNavVerein_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.BindingSource bs = this.bNavVereine.BindingSource;
            if (this.lastEditField.Equals("Verein"))
            {
                this.cbVereinName.SelectedIndex = bs.Position;
            }
            else
                if (this.lastEditField.Equals("Verband"))
                {
                    this.cbVerbandBezeichnung.SelectedIndex = bs.Position;
                }
                else
                    if (this.lastEditField.Equals("Kg"))
                    {
                        this.cbKgBezeichnung.SelectedIndex = bs.Position;
                    }
        }

        /// <summary>
        /// Editing the association or district group text only enables save. For club fields, every
        /// detail field, both combo boxes and save follow whether a club name is present, and
        /// delete follows whether lVereinId is not "0".
        /// </summary>
        private void setNavBarButtons(object sender)
        {
            if (sender.Equals(this.tbVerbandBezeichnung))
            {
                this.tsBtnVereinSave.Enabled = true;
            }
            else
                if (sender.Equals(this.tbKgBezeichnung))
                {
                    this.tsBtnVereinSave.Enabled = true;
                }
                else
                {
                    this.tbVereinEmail.Enabled = (!this.tbVereinName.Text.Equals("")) ? true : false;
                    this.tbVereinWeb.Enabled = (!this.tbVereinName.Text.Equals("")) ? true : false;
                    this.tbVereinKg.Enabled = (!this.tbVereinName.Text.Equals("")) ? true : false;
                    this.tbVereinVerband.Enabled = (!this.tbVereinName.Text.Equals("")) ? true : false;
                    this.tbVereinAnsprechpartner.Enabled = (!this.tbVereinName.Text.Equals("")) ? true : false;
                    this.tbVereinTelefon.Enabled = (!this.tbVereinName.Text.Equals("")) ? true : false;
                    this.cbVereinKg.Enabled = (!this.tbVereinName.Text.Equals("")) ? true : false;
                    this.cbVereinVerband.Enabled = (!this.tbVereinName.Text.Equals("")) ? true : false;
                    this.tsBtnVereinSave.Enabled = (!this.tbVereinName.Text.Equals("")) ? true : false;
                    this.tsBtnVereinDelete.Enabled = (!this.lVereinId.Text.Equals("0")) ? true : false;
                }
        }

        /// <summary>
        /// Refills cb from dt. For cbVereinKg and cbVereinVerband, the matching cbKgBezeichnung or
        /// cbVerbandBezeichnung is cleared and given the same entries, so the club's assignment
        /// list and the category editor show the same items. Any other combo box is only cleared.
        /// </summary>
        private void fillComboBoxes(DataTable dt, System.Windows.Forms.ComboBox cb)
        {
            DataView dv = new DataView(dt);
            if (cb.Equals(this.cbVereinKg))
            {
                this.cbKgBezeichnung.Items.Clear();
            }
            if (cb.Equals(this.cbVereinVerband))
            {
                this.cbVerbandBezeichnung.Items.Clear();
            }
            cb.Items.Clear();
            foreach (DataRowView row in dv)
            {
                if (cb.Equals(this.cbVereinKg)) {
                    // District groups appear as "kgnr kg", the format
                    // cbStammVerein_SelectedIndexChanged both builds and splits.
                    cb.Items.Add(row["kgnr"].ToString() + " " + row["kg"].ToString());
                    this.cbKgBezeichnung.Items.Add(row["kgnr"].ToString() + " " + row["kg"].ToString());
                }
                else
                    if (cb.Equals(this.cbVereinVerband)) {
                        cb.Items.Add(row["verband"].ToString());
                        this.cbVerbandBezeichnung.Items.Add(row["verband"].ToString());
                    }
                    else
                        if (cb.Equals(this.cbVereinName))
                            cb.Items.Add(row["verein"].ToString());
            }
        }

        /// <summary>
        /// Checks the ids in lVereinId, lVerbandId and lKgId in turn; each record found gets its
        /// own confirmation, so one click can delete up to three records.
        /// </summary>
        private void tsBtnVereinDelete_Click(object sender, EventArgs e)
        {
            KG kg;
            Verband verband;
            Verein verein;
            int id, localId;
            id = Convert.ToInt32(this.lVereinId.Text);
            verein = LanviTix.Verein.getVereinById(dbCon, id);
            if ((verein != null)
                && (MessageBox.Show("Soll der gewählte Verein aus der Datenbank gelöscht werden?", "Verein löschen", MessageBoxButtons.YesNo) == DialogResult.Yes))
            {
                // loeschen is followed by syncMitDB with the connection, the same call used for
                // saving elsewhere here; the fields are then cleared and the combo box reloaded
                // from the database.
                verein.loeschen();
                verein.syncMitDB(dbCon);
                this.clearAllStammdatenFields("Verein");
                this.fillComboBoxes(LanviTix.Verein.getVereinsliste(dbCon, ""), this.cbVereinName);
            }

            localId = Convert.ToInt32(this.lVerbandId.Text);
            verband = LanviTix.Verband.getVerbandById(dbCon, localId);
            if ((verband != null)
                && (MessageBox.Show("Soll der gewählte Verband aus der Datenbank gelöscht werden?", "Verband löschen", MessageBoxButtons.YesNo) == DialogResult.Yes))
            {
                verband.loeschen();
                verband.syncMitDB(dbCon);
                this.clearAllStammdatenFields("Verband");
                // Reloading cbVereinVerband also refills cbVerbandBezeichnung through
                // fillComboBoxes.
                this.fillComboBoxes(LanviTix.Verband.getVerbandsliste(dbCon, ""), this.cbVereinVerband);
            }
            id = Convert.ToInt32(this.lKgId.Text);
            kg = LanviTix.KG.getKreisgruppeById(dbCon, id);
            if ((kg != null)
                && (MessageBox.Show("Soll die gewählte Kreisgruppe aus der Datenbank gelöscht werden?", "Kreisgruppe löschen", MessageBoxButtons.YesNo) == DialogResult.Yes))
            {
                kg.loeschen();
                kg.syncMitDB(dbCon);
                this.clearAllStammdatenFields("Kg");
                // Reloading cbVereinKg also refills cbKgBezeichnung through fillComboBoxes.
                this.fillComboBoxes(LanviTix.KG.getKreisgruppenliste(dbCon, ""), this.cbVereinKg);
            }
        }
    }
}
