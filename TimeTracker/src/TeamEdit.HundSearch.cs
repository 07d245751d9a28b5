/*
 * Autocomplete for the dog and owner fields of the team editor. Each key released in one of these
 * fields does one of two things: it moves through, closes or applies the suggestion list lbHd, or
 * it reruns a database search and refills that list just below the field. Applying a dog
 * suggestion loads the whole dog record, its reformatted dates and its owner into the form.
 * Applying an owner suggestion fills the owner fields or, when no owner matches, offers a Detail
 * dialog to create one. The edit checkbox cbHdEdit turns suggestions off, checkFieldsComplete runs
 * again after each change, and small handlers hide the lists, capitalize names and copy the
 * handler into the owner fields.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LanviTix;
using DBFramework;
using System.Text.RegularExpressions;

namespace TimeTracker
{
    public partial class TeamEdit : Form
    {
        /// <summary>
        /// Shared KeyUp handler for the dog detail fields. The control that raised it (sender)
        /// decides which search is run, how suggestion items are formatted and what Enter applies.
        /// </summary>
        private void hundDetail_KeyUp(object sender, KeyEventArgs e)
        {
            ListBox box = lbHd;
            lastSender = sender;
            // With nothing selected, the empty string is used, so value is "". The split then
            // yields one empty part: taetonr becomes "" and chipnr stays null.
            string value = box.GetItemText(box.SelectedItem ?? "");
            string taetonr = null;
            string chipnr = null;
            Hund hund = null;
            int index = 0;
            // Items are built further down as "part1, part2", and only the first two parts are
            // kept. Name suggestions read "name, number", so the number is the second part. Chip,
            // tattoo, ZB and LB suggestions start with the number, so it is the first part. The
            // names taetonr and chipnr just hold the first and second part.
            foreach (string property in value.Split(','))
            {
                if (index == 0)
                {
                    taetonr = property.Trim();
                }
                else if (index == 1)
                {
                    chipnr = property.Trim();
                }
                index++;
            }
            TextBox tb;
            // Only a TextBox sender gets tb; for any other control tb stays null, and the
            // capitalizing and refocusing below are skipped.
            if (sender.GetType().Equals((new TextBox()).GetType()))
            {
                tb = (TextBox)sender;
            }
            else
            {
                tb = null;
            }
            if (sender.Equals(tbHdName) || sender.Equals(tbHdRasse) || sender.Equals(tbHdFarbe) || sender.Equals(tbHdFarbe) || sender.Equals(tbHdBesitzerName) || sender.Equals(tbHdBesitzerVorname))
            {
                // Only the first typed character is uppercased, so "b" becomes "B". The caret is
                // then set after it, so further typing appends instead of replacing a selection.
                if (tb != null && tb.Text.Length == 1)
                {
                    tb.Text = tb.Text.ToUpper();
                    tb.SelectionLength = 0;
                    tb.SelectionStart = tb.Text.Length;
                }
            }

            // Key values 38 and 40 are Up and Down. They move the selection one step and stop at
            // the first and last item; with nothing selected (index -1), Down goes to the first
            // item.
            if (e.KeyValue == 38 && box.SelectedIndex > 0)
            {
                box.SelectedIndex = box.SelectedIndex - 1;
                box.Text = box.GetItemText(box.SelectedItem);
            }
            else if (e.KeyValue == 40 && box.Items.Count > box.SelectedIndex + 1)
            {
                box.SelectedIndex = box.SelectedIndex + 1;
                box.Text = box.GetItemText(box.SelectedItem);
            }
            else if (e.KeyValue == 27)
            {
                // Escape (27) hides the list and empties its text without applying anything.
                box.Visible = false;
                box.Text = "";
            }
            else if (e.KeyValue == 13)
            {
                // Enter (13) applies the selected suggestion in the way the sending field calls
                // for.
                box.Visible = false;
                // Breed and color suggestions are single values, so the whole item text is taken
                // over.
                if (sender.Equals(tbHdRasse))
                {
                    tbHdRasse.Text = value;
                }
                else if (sender.Equals(tbHdFarbe))
                {
                    tbHdFarbe.Text = value;
                }
                else if (!sender.Equals(tbHdBesitzerVorname) && !sender.Equals(tbHdBesitzerName) && !sender.Equals(tbHdBesitzerMtglNr))
                {
                    Hund gefunden;
                    if (sender.Equals(tbHdName))
                    {
                        // A name suggestion carries the number second, and every other dog field
                        // carries it first, hence the different part passed to the lookup.
                        gefunden = Hund.getHundByIdentNr(dbCon, chipnr);
                    }
                    else
                    {
                        gefunden = Hund.getHundByIdentNr(dbCon, taetonr);
                    }
                    hund = gefunden;
                    if (gefunden != null)
                    {
                        tbHdName.Text = gefunden.getNameAttr().toString();
                        tbHdNameZusatz.Text = gefunden.getZusatzAttr().toString();
                        tbHdChipNr.Text = gefunden.getChipNrAttr().toString();
                        tbHdTaetoNr.Text = gefunden.getTaetoNrAttr().toString();
                        tbHdZbNr.Text = gefunden.getZbNrAttr().toString();
                        tbHdLbNr.Text = gefunden.getLbNrAttr().toString();
                        string wurftag = gefunden.getWurftagAttr().toString();
                        // The stored date holds year, month and day digits, and the replace
                        // reorders them, so "20150307" becomes "07.03.2015". A string that does
                        // not match the pattern is left unchanged.
                        if (!wurftag.Equals("") && Regex.Matches(wurftag, "(\\d\\d\\d\\d)(\\d\\d)(\\d+)") != null)
                        {
                            dpHdWurftag.Text = Regex.Replace(wurftag, "(\\d\\d\\d\\d)(\\d\\d)(\\d+)", "$3.$2.$1");
                        }
                        else
                        {
                            dpHdWurftag.Text = wurftag;
                        }
                        // The masked box shows the same converted date as the date picker.
                        mtbHdWurftag.Text = dpHdWurftag.Text;
                        string impfdatum = gefunden.getImpfdatumAttr().toString();
                        if (!impfdatum.Equals("") && Regex.Matches(impfdatum, "(\\d\\d\\d\\d)(\\d\\d)(\\d+)") != null)
                        {
                            dpHdImpfdatum.Text = Regex.Replace(impfdatum, "(\\d\\d\\d\\d)(\\d\\d)(\\d+)", "$3.$2.$1");
                        }
                        else
                        {
                            dpHdImpfdatum.Text = impfdatum;
                        }
                        mtbHdImpfdatum.Text = dpHdImpfdatum.Text;
                        tbHdFarbe.Text = gefunden.getFarbeAttr().toString();
                        tbHdTierarzt.Text = gefunden.getTierarztAttr().toString();
                        tbHdRasse.Text = gefunden.getRasseAttr().toString();
                        int minMax = gefunden.getMinMaxAttr().intValue();
                        // A stored value of 4 or 1 checks Maxi, and 2 or anything up to 0 checks
                        // Mini. Any other value leaves both buttons unchecked.
                        rbHdMaxi.Checked = minMax == 4 || minMax == 1;
                        rbHdMini.Checked = minMax == 2 || minMax <= 0;
                        // Sex is stored as "r" or "h"; any other value unchecks both buttons.
                        rbHdRüde.Checked = gefunden.getGeschlechtAttr().toString().Equals("r");
                        rbHdHuendin.Checked = gefunden.getGeschlechtAttr().toString().Equals("h");
                        int besitzerId = gefunden.getBesitzerIdAttr().intValue();
                        // The owner is looked up by the owner id stored on the dog. If none is
                        // found, the owner fields keep what they held.
                        Hundefuehrer besitzer = Hundefuehrer.getHundefuehrerById(dbCon, besitzerId);
                        if (besitzer != null)
                        {
                            tbHdBesitzerName.Text = besitzer.getNachnameAttr().toString();
                            tbHdBesitzerVorname.Text = besitzer.getVornameAttr().toString();
                            tbHdBesitzerMtglNr.Text = besitzer.getMitgliedsnrAttr().toString();
                        }
                    }
                }
                else
                {
                    Hundefuehrer item;
                    // Owner items read "Nachname Vorname, Mitgliedsnr" from the name fields and
                    // "Mitgliedsnr, Nachname Vorname" from the member number field. So the first
                    // part is tried as a member number and, failing that, the second part. taetonr
                    // is never null here, because a split always yields at least one part.
                    if (taetonr.Equals(""))
                    {
                        item = null;
                    }
                    else
                    {
                        item = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, taetonr);
                    }
                    Hundefuehrer byMitgliedsnr;
                    if (item != null)
                    {
                        byMitgliedsnr = item;
                    }
                    else if (string.IsNullOrEmpty(chipnr))
                    {
                        byMitgliedsnr = null;
                    }
                    else
                    {
                        byMitgliedsnr = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, chipnr);
                    }
                    if (byMitgliedsnr != null)
                    {
                        // The owner flag is set only on the loaded object and is not saved here,
                        // unlike in the new-owner path below.
                        byMitgliedsnr.getIsBesitzerAttr().setValue(1);
                        tbHdBesitzerMtglNr.Text = byMitgliedsnr.getMitgliedsnrAttr().toString();
                        tbHdBesitzerName.Text = byMitgliedsnr.getNachnameAttr().toString();
                        tbHdBesitzerVorname.Text = byMitgliedsnr.getVornameAttr().toString();
                        checkFieldsComplete();
                    }
                    else if(MessageBox.Show("Wollen Sie einen neuen Hundebesitzer in der Datenbank anlegen?", "Hundebesitzer wurde nicht gefunden", MessageBoxButtons.YesNo).Equals(DialogResult.Yes))
                    {
                        // No owner matched and the user answered Yes. A Detail dialog is shown
                        // with only its handler group visible, relabeled for an owner and
                        // prefilled with what was typed.
                        Detail dlg = new Detail();
                        dlg.dbCon = dbCon;
                        dlg.tbHfdName.Text = tbHdBesitzerName.Text;
                        dlg.tbHfdVorname.Text = tbHdBesitzerVorname.Text;
                        dlg.tbHfdMtglNr.Text = tbHdBesitzerMtglNr.Text;
                        dlg.gbHfDetail.Text = "Hundebesitzer";
                        dlg.btnHfdSave.Text = "Hundebesitzer anlegen";
                        dlg.gbHfDetail.Visible = true;
                        dlg.gbHd.Visible = false;
                        dlg.gbLr.Visible = false;
                        dlg.ShowDialog();
                        // Whatever the dialog fields hold when it closes is copied back, whatever
                        // button closed it.
                        tbHdBesitzerName.Text = dlg.tbHfdName.Text;
                        tbHdBesitzerVorname.Text = dlg.tbHfdVorname.Text;
                        tbHdBesitzerMtglNr.Text = dlg.tbHfdMtglNr.Text;
                        // The new owner is read again by the member number now in the field,
                        // flagged as owner, and that flag is saved with syncMitDB.
                        Hundefuehrer hundefuehrer = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHdBesitzerMtglNr.Text, true);
                        if (hundefuehrer != null)
                        {
                            hundefuehrer.getIsBesitzerAttr().setValue(1);
                            hundefuehrer.syncMitDB(dbCon);
                        }
                    }
                }
                string identnr;
                // Identification number priority is chip, then tattoo, then LB, then ZB. For
                // example, empty chip and tattoo fields with LB "4711" give "4711".
                if (!tbHdChipNr.Text.Equals(""))
                {
                    identnr = tbHdChipNr.Text;
                }
                else
                {
                    identnr = (tbHdTaetoNr.Text.Equals("")) ? ((tbHdLbNr.Text.Equals("")) ? tbHdZbNr.Text : tbHdLbNr.Text) : tbHdTaetoNr.Text;
                }
                if (hund == null)
                {
                    Hund.getHundByIdentNr(dbCon, identnr);
                }
                // Focus returns to the field the key came from, so typing continues there.
                if (tb != null)
                    tb.Focus();
                box.Visible = false;
            }
            else
            {
                // Any other key reruns the search for the sending field and rebuilds the list.
                DataTable dataTable = null;
                if (!sender.Equals(tbHdRasse) && !sender.Equals(tbHdFarbe))
                {
                    if (!sender.Equals(tbHdBesitzerName) && !sender.Equals(tbHdBesitzerVorname) && !sender.Equals(tbHdBesitzerMtglNr))
                    {
                        // The dog is looked up by chip, then tattoo, then LB number; each later
                        // lookup runs only while no dog has been found.
                        if (!tbHdChipNr.Text.Equals(""))
                        {
                            hund = Hund.getHundByIdentNr(dbCon, tbHdChipNr.Text);
                        }
                        if (!tbHdTaetoNr.Text.Equals("") && hund == null)
                        {
                            hund = Hund.getHundByIdentNr(dbCon, tbHdTaetoNr.Text);
                        }
                        if (!tbHdLbNr.Text.Equals("") && hund == null)
                        {
                            hund = Hund.getHundByIdentNr(dbCon, tbHdLbNr.Text);
                        }
                        // A name key with a chip, tattoo or LB number still filled resets the
                        // group. This applies to any key outside edit mode, or to the first letter
                        // in edit mode. clearFields runs on gbHd, edit mode is switched off, new
                        // mode on, and hd is dropped.
                        if (!cbHdEdit.Checked || tbHdName.Text.Length == 1)
                        {
                            if (sender.Equals(tbHdName))
                            {
                                if (!tbHdChipNr.Text.Equals("") || !tbHdTaetoNr.Text.Equals("") || !tbHdLbNr.Text.Equals(""))
                                {
                                    this.clearFields(sender, gbHd);
                                    lbHd.Visible = false;
                                    cbHdEdit.Checked = false;
                                    cbHdNeu.Checked = true;
                                    hd = null;
                                }
                            }
                        }
                        // With all five dog search fields empty, no query runs and no suggestions
                        // are shown.
                        if (tbHdName.Text.Equals("") && tbHdChipNr.Text.Equals("") && tbHdTaetoNr.Text.Equals("") && tbHdZbNr.Text.Equals("") && tbHdLbNr.Text.Equals(""))
                        {
                            dataTable = null;
                        }
                        else
                        {
                            dataTable = Hund.getHundeListe(dbCon, tbHdName.Text, tbHdChipNr.Text, tbHdTaetoNr.Text, tbHdZbNr.Text, tbHdLbNr.Text);
                        }
                    }
                    else
                    {
                        // The owner query uses all three owner fields as they stand. Typing in the
                        // surname clears first name and member number only after the query, so
                        // this search still used them.
                        dataTable = Hundefuehrer.getHundefuehrerListe(dbCon, tbHdBesitzerVorname.Text, tbHdBesitzerName.Text, tbHdBesitzerMtglNr.Text, true);
                        if (sender.Equals(tbHdBesitzerName))
                        {
                            tbHdBesitzerVorname.Text = "";
                            tbHdBesitzerMtglNr.Text = "";
                        }
                    }
                }
                else
                {
                    DataTable dataTable2;
                    if (sender.Equals(tbHdRasse))
                    {
                        // Breeds and colors are filtered by the text typed so far.
                        dataTable2 = Rasse.getAllRassen(dbCon, tbHdRasse.Text);
                    }
                    else
                    {
                        dataTable2 = Farbe.getAllFarben(dbCon, tbHdFarbe.Text);
                    }
                    dataTable = dataTable2;
                }
                // The list is always emptied; it is refilled only outside edit mode and only when
                // rows came back.
                box.Items.Clear();
                if (!cbHdEdit.Checked)
                {
                    checkFieldsComplete();
                }
                if (!cbHdEdit.Checked && dataTable != null && dataTable.Rows.Count > 0)
                {
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        if (sender.Equals(tbHdName))
                        {
                            // A name suggestion shows the chip number, or the tattoo number when
                            // the chip is empty, e.g. "Bello, 12345".
                            string text = dataRow["chipnr"].ToString().Equals("") ? dataRow["taetonr"].ToString() : dataRow["chipnr"].ToString();
                            box.Items.Add(dataRow["name"].ToString() + ", " + text);
                        }
                        else if (!sender.Equals(tbHdChipNr) && !sender.Equals(tbHdTaetoNr))
                        {
                            if (sender.Equals(tbHdZbNr))
                            {
                                box.Items.Add(dataRow["zbnr"].ToString() + ", " + dataRow["name"].ToString());
                            }
                            else if (sender.Equals(tbHdLbNr))
                            {
                                box.Items.Add(dataRow["lbnr"].ToString() + ", " + dataRow["name"].ToString());
                            }
                            else if (sender.Equals(tbHdRasse))
                            {
                                box.Items.Add(dataRow["rasse"].ToString());
                            }
                            else if (sender.Equals(tbHdFarbe))
                            {
                                box.Items.Add(dataRow["farbe"].ToString());
                            }
                            else if (sender.Equals(tbHdBesitzerName) || sender.Equals(tbHdBesitzerVorname))
                            {
                                box.Items.Add(dataRow["nachname"].ToString() + " " + dataRow["vorname"].ToString() + ", " + dataRow["mitglnr"].ToString());
                            }
                            else if (sender.Equals(tbHdBesitzerMtglNr))
                            {
                                box.Items.Add(dataRow["mitglnr"].ToString() + ", " + dataRow["nachname"].ToString() + " " + dataRow["vorname"].ToString());
                            }
                        }
                        else
                        {
                            // Chip and tattoo suggestions put the number first and the name
                            // second, matching the split at the top.
                            string text2 = dataRow["chipnr"].ToString().Equals("") ? dataRow["taetonr"].ToString() : dataRow["chipnr"].ToString();
                            box.Items.Add(text2 + ", " + dataRow["name"].ToString());
                        }
                    }
                    if (box.Items.Count > 0)
                    {
                        // The first item is preselected, so Enter applies it without any arrow
                        // key.
                        box.SelectedIndex = 0;
                    }
                    // Date pickers are skipped; any other sender reaching this point is cast to
                    // TextBox.
                    if (!sender.Equals(dpHdImpfdatum) && !sender.Equals(dpHdWurftag) && !sender.Equals(dpHdWurftag))
                    {
                        TextBox textBox = (TextBox)sender;
                        Point location = textBox.Location;
                        if (sender.Equals(tbHdBesitzerName) || sender.Equals(tbHdBesitzerVorname) || sender.Equals(tbHdBesitzerMtglNr))
                        {
                            // Owner fields sit inside gbHdBesitzer, so the group's location is
                            // added to the field's own location.
                            Point location2 = gbHdBesitzer.Location;
                            location.X = location2.X + location.X;
                            location.Y = location2.Y + location.Y;
                        }
                        if (!sender.Equals(tbHfdVerein) && !sender.Equals(cbHfdVerband))
                        {
                            if (!sender.Equals(tbHdRasse) && !sender.Equals(tbHdFarbe))
                            {
                                // Dog and owner lists are at least 270 wide and widen with wider
                                // fields. Breed and color lists are at most 150 wide and narrow
                                // with narrower fields.
                                if (textBox.Width < 270)
                                {
                                    box.Width = 270;
                                }
                                else
                                {
                                    box.Width = textBox.Width;
                                }
                            }
                            else if (textBox.Width > 150)
                            {
                                box.Width = 150;
                            }
                            else
                            {
                                box.Width = textBox.Width;
                            }
                        }
                        else if (textBox.Width < 270)
                        {
                            box.Width = 270;
                        }
                        else
                        {
                            box.Width = textBox.Width;
                        }
                        int height;
                        // Height is 15 pixels per row plus 4, capped at 124. Three rows give 49,
                        // eight rows give exactly 124, and from nine rows on (135 > 120) it stays
                        // 124.
                        if (dataTable.Rows.Count * 15 > 120)
                        {
                            height = 124;
                        }
                        else
                        {
                            height = dataTable.Rows.Count * 15 + 4;
                        }
                        // The list is placed 18 pixels below the top of the field.
                        Point location3 = new Point(location.X, location.Y + 18);
                        box.Location = location3;
                        box.Height = height;
                        if (cbHdEdit.Checked && team != null && !sender.Equals(tbHdBesitzerName) && !sender.Equals(tbHdBesitzerVorname) && !sender.Equals(tbHdBesitzerMtglNr) && !sender.Equals(tbHdRasse) && !sender.Equals(tbHdFarbe))
                        {
                            box.Visible = false;
                        }
                        else
                        {
                            box.Visible = true;
                        }
                    }
                }
                else
                {
                    // No suggestions were found but a name was typed and no chip number is set. A
                    // placeholder chip number "turnierId_name" is made, so for tournament 12 and
                    // the name "Bello" it is "12_Bello". A chip number already there, placeholder
                    // or not, is kept.
                    if (!tbHdName.Text.Equals("") && tbHdChipNr.Text.Equals(""))
                    {
                        tbHdChipNr.Text = turnierId.ToString() + "_" + tbHdName.Text;
                        // An empty date mask "  .  ." is set to 01.01.1980, so a dog given a
                        // placeholder chip number also has both dates filled.
                        mtbHdWurftag.Text = (mtbHdWurftag.Text.Equals("  .  .")) ? "01.01.1980" : mtbHdWurftag.Text;
                        mtbHdImpfdatum.Text = (mtbHdImpfdatum.Text.Equals("  .  .")) ? "01.01.1980" : mtbHdImpfdatum.Text;
                    }
                    // Without suggestions the list is hidden and focus stays in the typing field.
                    box.Visible = false;
                    if (tb != null)
                        tb.Focus();
                }
            }
            if (!cbHdEdit.Checked)
            {
                Hund hund2;
                if (!tbHdChipNr.Text.Equals(""))
                {
                    hund2 = Hund.getHundByChipNr(dbCon, tbHdChipNr.Text);
                }
                else
                {
                    hund2 = Hund.getHundByTaetoNr(dbCon, tbHdTaetoNr.Text);
                }
                if (hund2 == null)
                {
                    Hund.getHundByLbNr(dbCon, tbHdLbNr.Text);
                }
            }
            // The form's completeness is checked after every key, whatever branch ran.
            checkFieldsComplete();
        }

        private void rbHdNotMes_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling this radio button changes what counts as complete, so the check runs again.
            checkFieldsComplete();
        }

        private void closeListboxes(object sender, EventArgs e)
        {
            // Only these three name fields are capitalized on leaving. "mueller" becomes
            // "Mueller", while text starting with "von", as in "von Berg", stays as typed.
            if (sender.Equals(tbHfdName) || sender.Equals(tbHfdVorname) || sender.Equals(tbHdName))
            {
                TextBox tb = (TextBox)sender;
                if(!tb.Text.StartsWith("von") && tb.Text.Length > 0)
                    tb.Text = tb.Text.Substring(0, 1).ToUpper()+tb.Text.Substring(1);
            }
            // Both suggestion lists are hidden, whichever control raised the event.
            lbHfd.Visible = false;
            lbHd.Visible = false;
            checkFieldsComplete();
        }

        private void btnHfIsHb_Click(object sender, EventArgs e)
        {
            // The dog handler is also the owner: the handler's member number and names are copied
            // into the owner fields, and completeness is checked again.
            tbHdBesitzerMtglNr.Text = tbHfdMtglNr.Text;
            tbHdBesitzerName.Text = tbHfdName.Text;
            tbHdBesitzerVorname.Text = tbHfdVorname.Text;
            checkFieldsComplete();
        }
    }
}
