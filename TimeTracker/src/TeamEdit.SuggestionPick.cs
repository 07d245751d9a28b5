/*
 * Handles clicks on the form's suggestion list boxes and text changes of the CSC squad combo box.
 * It writes the picked entry into the field that opened the list and loads or updates the related
 * team, handler or dog records. The shared field lastSender holds that field, and each click
 * handler chooses what to fill by which control it is. The team and hf fields carry records
 * between events, and turnierId scopes each team and section lookup to one tournament. Team
 * changes are made on the record's attributes and the team is then passed to setCscAndShySections.
 */
using DBFramework;
using System;
using System.Windows.Forms;
using LanviTix;
using System.Text.RegularExpressions;

namespace TimeTracker
{
    public partial class TeamEdit : Form
    {
        #region Eigenschaften
        /// <summary>
        /// Tournament id passed to every team, new-team and CSC section lookup below; it is 0 until
        /// something sets it.
        /// </summary>
        public int turnierId = 0;
        public static int agility = 0;
        public static int lastStartNr = 0;
        public static int lastTeamNr = 0;
        /// <summary>
        /// As a static initializer, this takes the time once, when the class is first initialized,
        /// not each time it is read.
        /// </summary>
        public static DateTime now = DateTime.Now;
        #endregion

        /// <summary>
        /// Runs on each text change of the squad combo box. The text without its leading number
        /// goes into the squad text box. When the CSC checkbox is checked and a team is known, that
        /// text also goes into the team record, along with the CSC flag and the squad start number.
        /// </summary>
        private void cbTeamCscMannschaft_TextChanged(Object sender, EventArgs e)
        {
            // Removes a leading run of digits and the whitespace after it, so "12 Rudel" becomes
            // "Rudel". Text without such a prefix is copied unchanged.
            tbTeamCscMannschaft.Text = Regex.Replace(cbTeamCscMannschaft.Text, @"^\d+\s+(.*?)", "$1");
            // A team cached in the team field is reused. Otherwise it is looked up by start
            // number, and no lookup is made if the start number box is empty or not numeric.
            int startNr;
            Team t = team ?? (int.TryParse(cbTeamStartnr.Text, out startNr)
                ? Team.getTeamByStartnummerAndTurnierId(dbCon, startNr, turnierId) : null);
            // The result is cached in team, so later edits of the start number box do not switch
            // to another team while that field stays set.
            team = t;

            if(t!= null && cbNTeamCSC.Checked)
            {
                t.getCscAttr().setValue(1);
                t.getCscMannschaftAttr().setValue(tbTeamCscMannschaft.Text);
                // lCscStartNo must hold an integer here, because Convert.ToInt32 throws a
                // FormatException on other text.
                t.getStartNrMannschaftAttr().setValue(Convert.ToInt32(lCscStartNo.Text));
            }
            // This is also called when no team was found, and then it receives null.
            setCscAndShySections(t);
        }

        /// <summary>
        /// Copies the picked entry of a team-related list into lastSender. When lastSender is the
        /// CSC squad field, it also places the team in that squad and in the lowest free section,
        /// or reports the squad as full.
        /// </summary>
        private void lbTeam_Click(Object sender, EventArgs e)
        {
            ListBox lb = ((ListBox)sender);
            
            if (this.lastSender != null)
            {
                // This compares exact runtime types, so only controls of tbHfdName's TextBox type
                // take this branch, and a ComboBox sender takes the branch further down.
                if (this.lastSender.GetType().Equals(this.tbHfdName.GetType()))
                {
                    // For clicks that come from any list other than the handler and dog lists,
                    // everything up to the first tab is cut from the entry, so "17\tRudel" leaves
                    // "Rudel". With nothing selected, the field is emptied.
                    if (!sender.Equals(this.lbHfd) && !sender.Equals(this.lbHd))
                    {
                        ((TextBox)(this.lastSender)).Text = Regex.Replace(lb.GetItemText(lb.SelectedItem ?? ""), @"^.*?\t", "");
                        // A Shorty squad is taken as Enter in its field takes it.
                        if (this.lastSender.Equals(this.tbTeamShyMannschaft))
                        {
                            tbTeamShyMannschaft_KeyUp(this.lastSender, new KeyEventArgs(Keys.Enter));
                        }
                        else if (this.lastSender.Equals(this.tbTeamCscMannschaft))
                        {
                            // lTeamStartnr must hold an integer, and the team is looked up within
                            // this tournament only.
                            Team t = Team.getTeamByStartnummerAndTurnierId(dbCon,
                                Convert.ToInt32(lTeamStartnr.Text), turnierId);

                            // When no team exists for the start number yet, one is created from
                            // the handler found by name and the dog found by chip number. If
                            // either lookup returns null, no team is created and the pick is not
                            // applied to a team.
                            if (t == null)
                            {
                                Hundefuehrer teamHf = Hundefuehrer.getHundefuehrerByName(dbCon, tbHfdVorname.Text,
                                    tbHfdName.Text, false);
                                Hund teamHd = Hund.getHundByChipNr(dbCon, tbHdChipNr.Text);

                                if (teamHf != null && teamHd != null)
                                {
                                    int hfId = teamHf.getHundefuehrerIdAttr().intValue();
                                    int hdId = teamHd.getHundeIdAttr().intValue();

                                    t = Team.getNeuesTeam(dbCon, turnierId, hfId, hdId);
                                }
                            }
                            // The early return has to hide the list and clear lastSender itself,
                            // because it skips the same two steps at the end of the method.
                            if (t == null)
                            {
                                lb.Visible = false;
                                lastSender = null;
                                return;
                            }
                            // A team moving to another squad gives up its old section.
                            if (!tbTeamCscMannschaft.Text.Equals(t.getCscMannschaftAttr().toString()))
                            {
                                t.getCscSectionAttr().setValue(0);
                            }
                            // The squad and CSC flag are set before the section checks, so a team
                            // that finds no free section still carries the new squad name with
                            // section 0.
                            t.getCscMannschaftAttr().setValue(tbTeamCscMannschaft.Text);
                            t.getCscAttr().setValue(1);

                            // Sections are tried 3, then 2, then 1, and each free one overwrites
                            // the last, so the team ends up in the lowest free section. Example:
                            // if only section 1 is taken, section 2 wins. If none is free, a team
                            // already in this squad keeps its section.
                            if (Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 3, turnierId) == null)
                            {
                                t.getCscSectionAttr().setValue(3);
                            }

                            if (Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 2, turnierId) == null)
                            {
                                t.getCscSectionAttr().setValue(2);
                            }
                            
                            if (Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 1, turnierId) == null)
                            {
                                t.getCscSectionAttr().setValue(1);
                            }

                            // A section of 0 here means the team joined a new squad and found no
                            // free section, so the squad is reported as full. In both cases the
                            // team is passed on for display.
                            if (t.getCscSectionAttr().intValue() > 0)
                            {
                                t.getCscMannschaftAttr().setValue(tbTeamCscMannschaft.Text);
                                setCscAndShySections(t);
                            }
                            else
                            {
                                setCscAndShySections(t);
                                MessageBox.Show("Das Team kann der Mannschaft nicht hinzugefügt werden, da die Mannschaft bereits voll besetzt ist.");
                            }
                        }
                    }
                    else
                    {
                        // A click in the handler or dog list while a text box is lastSender calls
                        // setTeamFields with null instead of copying any text.
                        setTeamFields(null);
                    }
                }
                else if (this.lastSender.GetType().Equals(cbTeamStartnr.GetType()))
                {
                    ((ComboBox)(this.lastSender)).Text = Regex.Replace(lb.GetItemText(lb.SelectedItem ?? ""), @"^.*?\t", "");
                }
            }
            // Every path reaches these two lines except the early return above, which repeats
            // them.
            lb.Visible = false;
            lastSender = null;
        }

        /// <summary>
        /// Fills handler fields from the handler list, the club list or the association list, and
        /// then sets the focus. When all five handler fields are filled, it also loads the handler
        /// by member number to show the birthday and ID.
        /// </summary>
        private void lbHfd_Click(object sender, EventArgs e)
        {
            ListBox lb;
            TextBox tb;
            // This local hf hides the field this.hf, and it is still null when it is passed to
            // setHfdFields.
            Hundefuehrer hf = null;
            
            lb = (ListBox)sender;

            if (this.lastSender != null)
            {
                if (lastSender.GetType().Equals(this.tbHfdName.GetType()))
                {
                    // tb stays null whenever lastSender is not a TextBox, as with the association
                    // combo box.
                    tb = (TextBox)lastSender;
                }
                else
                    tb = null;

                if (lastSender.Equals(tbHfdVerein))
                {
                    // Club entries are copied whole, without the tab cutting that lbTeam_Click
                    // applies.
                    tb.Text = lb.GetItemText(lb.SelectedItem ?? "");
                }
                else if (lastSender.Equals(cbHfdVerband))
                {
                    cbHfdVerband.Text = lb.GetItemText(lb.SelectedItem ?? "");
                }
                else {
                    // Only the handler list fills the handler fields, and focus then moves on to
                    // the dog name.
                    if (lb.Equals(lbHfd))
                    {
                        setHfdFields(lastSender, lb, hf);
                    }

                    tbHdName.Focus();
                }

                string geburtstag;
                // This reads the field this.hf, not the local hf declared above.
                Hundefuehrer t = this.hf;
                if (t != null)
                {
                    Hundefuehrer hundefuehrerById =
                        Hundefuehrer.getHundefuehrerById(this.dbCon, t.getHundefuehrerIdAttr().intValue());
                }
                else
                {
                    if (!this.tbHfdName.Text.Equals("") && !this.tbHfdVorname.Text.Equals(""))
                    {
                        hf = Hundefuehrer.getHundefuehrerByName(this.dbCon, this.tbHfdVorname.Text,
                            this.tbHfdName.Text, false);
                    }

                    if (!this.tbHfdMtglNr.Text.Equals("") && hf == null)
                    {
                        Hundefuehrer hundefuehrerByMitgliedsnr =
                            Hundefuehrer.getHundefuehrerByMitgliedsnr(this.dbCon, this.tbHfdMtglNr.Text);
                    }
                }

                // The member number lookup runs only when name, first name, member number, club
                // and association are all non-empty. If any is empty, the caption shows ID 0. If
                // all are filled but no record is found, the caption is left as it was.
                if (!this.tbHfdName.Text.Equals("") && !this.tbHfdVorname.Text.Equals("") &&
                    !this.tbHfdMtglNr.Text.Equals("") && !this.tbHfdVerein.Text.Equals("") &&
                    !this.cbHfdVerband.Text.Equals(""))
                {
                    hf = Hundefuehrer.getHundefuehrerByMitgliedsnr(this.dbCon, this.tbHfdMtglNr.Text, false);
                    if (hf != null)
                    {
                        if (hf.getGeburtstagAttr() == null)
                        {
                            geburtstag = "";
                        }
                        else
                        {
                            // Rewrites eight digits in year, month, day order as day.month.year,
                            // so 19850314 becomes 14.03.1985. Text without eight digits in a row
                            // passes through unchanged.
                            geburtstag = Regex.Replace(hf.getGeburtstagAttr().toString(), @"(\d{4})(\d{2})(\d{2})",
                                "$3.$2.$1");
                        }

                        this.mtbHfdGeburtstag.Text = geburtstag;
                        this.gbHfDetail.Text = "Hundeführer   ID: " + hf.getHundefuehrerIdAttr().toString();
                        // Only the loaded object's attribute is set here, and this method calls no
                        // syncMitDB afterwards.
                        hf.getIsFuehrerAttr().setValue(1);
                    }
                }
                else
                {
                    this.gbHfDetail.Text = "Hundeführer   ID: 0";
                }

                // Focus goes back to the association box if it opened the list. Otherwise it goes
                // to the opening text box, unless the dog name already has focus.
                if (lastSender.Equals(cbHfdVerband))
                {
                    cbHfdVerband.Focus();
                }
                else if (!tbHdName.Focused)
                {
                    tb.Focus();
                }
                else
                {
                    tbHdName.Focus();
                }
            }

            // Unlike lbTeam_Click, this handler leaves lastSender set.
            lb.Visible = false;
        }

        /// <summary>
        /// Reads the picked row of the dog list and acts according to the field that opened it. It
        /// fills breed or colour, finds or creates the dog's owner, or loads a whole dog record
        /// into the dog fields.
        /// </summary>
        private void lbHd_Click(object sender, EventArgs e)
        {
            Hund hd = null;
            Detail newHf = null;
            Hundefuehrer hf = null;
            int cell = 0;
            TextBox tb = null;
            string[] val;
            string row;
            string identNr1 = null, identNr2 = null, identNr = null;
            Hundefuehrer besitzer = null;

            // The handler always reads lbHd, whichever list raised the click.
            ListBox lb = (ListBox)this.lbHd;
            row = lb.GetItemText(lb.SelectedItem ?? "");
            // Only the first two comma-separated parts are kept, trimmed. For example, "A1, B2,
            // Bello" gives identNr1 "A1" and identNr2 "B2", and any further parts are ignored.
            val = row.Split(',');

            foreach (string c in val)
            {
                if (cell == 0)
                    identNr1 = c.Trim();
                else if (cell == 1)
                {
                    identNr2 = c.Trim();
                }

                cell++;
            }
            if (lastSender.GetType().Equals(this.tbHdName.GetType()))
            {
                tb = (TextBox)lastSender;
            }
            else
                tb = null;

            // The list is hidden before the owner dialog below can open.
            lb.Visible = false;

            if (lastSender.Equals(this.tbHdRasse))
            {
                // Breed and colour take the whole row, commas included.
                this.tbHdRasse.Text = row;
            }
            else if (lastSender.Equals(this.tbHdFarbe))
            {
                this.tbHdFarbe.Text = row;
            }
            else if (lastSender.Equals(this.tbHdBesitzerVorname) || lastSender.Equals(this.tbHdBesitzerName) ||
                     lastSender.Equals(this.tbHdBesitzerMtglNr))
            {
                // An empty first part skips the first lookup, so only the second part can find the
                // owner.
                if (!identNr1.Equals(""))
                {
                    hf = Hundefuehrer.getHundefuehrerByMitgliedsnr(this.dbCon, identNr1);
                }
                else
                {
                    hf = null;
                }

                // An owner found by the first number is used. Otherwise the owner is looked up by
                // the second number, unless it is empty.
                if (hf != null)
                {
                    besitzer = hf;
                }
                else if (identNr2.Equals(""))
                {
                    besitzer = null;
                }
                else
                    besitzer = Hundefuehrer.getHundefuehrerByMitgliedsnr(this.dbCon, identNr2);

                if(besitzer != null)
                {
                    this.tbHdBesitzerMtglNr.Text = besitzer.getMitgliedsnrAttr().toString();
                    this.tbHdBesitzerName.Text = besitzer.getNachnameAttr().toString();
                    this.tbHdBesitzerVorname.Text = besitzer.getVornameAttr().toString();
                    // On this path the owner flag is set only on the loaded object, while the
                    // new-owner path below also calls syncMitDB.
                    besitzer.getIsBesitzerAttr().setValue(1);
                }
                else
                {
                    if (MessageBox.Show(
                            "Wollen Sie einen neuen Hundebesitzer in der Datenbank anlegen?", "Hundebesitzer wurde nicht gefunden",
                            MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // A Detail form is opened with only its handler group shown and is
                        // prefilled from the three owner fields.
                        newHf = new Detail();
                        newHf.dbCon = this.dbCon;
                        newHf.tbHfdName.Text = this.tbHdBesitzerName.Text;
                        newHf.tbHfdVorname.Text = this.tbHdBesitzerVorname.Text;
                        newHf.tbHfdMtglNr.Text = this.tbHdBesitzerMtglNr.Text;
                        newHf.gbHfDetail.Text = "Hundebesitzer";
                        newHf.btnHfdSave.Text = "Hundebesitzer anlegen";
                        newHf.gbHfDetail.Visible = true;
                        newHf.gbHd.Visible = false;
                        newHf.gbLr.Visible = false;

                        // ShowDialog blocks until the form closes. Its three fields are then
                        // copied back into the owner fields, whichever way the form was closed.
                        newHf.ShowDialog();
                        
                        this.tbHdBesitzerName.Text = newHf.tbHfdName.Text;
                        this.tbHdBesitzerVorname.Text = newHf.tbHfdVorname.Text;
                        this.tbHdBesitzerMtglNr.Text = newHf.tbHfdMtglNr.Text;

                        // The true argument differs from the other lookups. Nothing is marked if
                        // no record exists for that member number.
                        Hundefuehrer newHuFu = Hundefuehrer.getHundefuehrerByMitgliedsnr(this.dbCon,
                            this.tbHdBesitzerMtglNr.Text, true);
                        if (newHuFu != null)
                        {
                            newHuFu.getIsBesitzerAttr().setValue(1);

                            newHuFu.syncMitDB(this.dbCon);
                        }
                    }
                }
            }
            else
            {
                // The dog name field looks up the dog by the second part of the row, and every
                // other field by the first part.
                if (lastSender.Equals(this.tbHdName))
                    hd = Hund.getHundByIdentNr(this.dbCon, identNr2);
                else
                    hd = Hund.getHundByIdentNr(this.dbCon, identNr1);
                if (hd != null)
                {
                    this.tbHdName.Text = hd.getNameAttr().toString();
                    this.tbHdNameZusatz.Text = hd.getZusatzAttr().toString();
                    this.tbHdChipNr.Text = hd.getChipNrAttr().toString();
                    this.tbHdTaetoNr.Text = hd.getTaetoNrAttr().toString();
                    this.tbHdZbNr.Text = hd.getZbNrAttr().toString();
                    this.tbHdLbNr.Text = hd.getLbNrAttr().toString();
                    // Regex.Matches returns a collection and never null, so only the non-empty
                    // check decides this branch. Replace rewrites a run of seven or more digits as
                    // day.month.year, so 20180704 becomes 04.07.2018.
                    if (!hd.getWurftagAttr().toString().Equals("") &&
                        Regex.Matches(hd.getWurftagAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)") != null)
                    {
                        this.dpHdWurftag.Text = Regex.Replace(hd.getWurftagAttr().toString(),
                            @"(\d\d\d\d)(\d\d)(\d+)", "$3.$2.$1");
                    }
                    else
                    {
                        this.dpHdWurftag.Text = hd.getWurftagAttr().toString();
                    }

                    this.mtbHdWurftag.Text = this.dpHdWurftag.Text;

                    // Same check and conversion as for the birth date above.
                    if (!hd.getImpfdatumAttr().toString().Equals("") &&
                        Regex.Matches(hd.getImpfdatumAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)") != null)
                    {
                        this.dpHdImpfdatum.Text = Regex.Replace(hd.getImpfdatumAttr().toString(),
                            @"(\d\d\d\d)(\d\d)(\d+)", "$3.$2.$1");
                    }
                    else
                    {
                        this.dpHdImpfdatum.Text = hd.getImpfdatumAttr().toString();
                    }


                    this.mtbHdImpfdatum.Text = this.dpHdImpfdatum.Text;
                    this.tbHdFarbe.Text = hd.getFarbeAttr().toString();
                    this.tbHdTierarzt.Text = hd.getTierarztAttr().toString();
                    this.tbHdRasse.Text = hd.getRasseAttr().toString();
                    // The size value maps to the two buttons as follows: 1 or 4 checks Maxi, 2 or
                    // any value of 0 or below checks Mini, and 3 or any value of 5 or more leaves
                    // both unchecked.
                    int minMax = hd.getMinMaxAttr().intValue();

                    switch (minMax)
                    {
                        case 1:
                        case 4: this.rbHdMaxi.Checked = true;
                            break;
                        default: this.rbHdMaxi.Checked = false;
                            break;
                    }

                    this.rbHdMini.Checked = minMax == 2 || minMax <= 0;

                    // Only "r" or "h" checks a sex button, and any other value clears both.
                    this.rbHdRüde.Checked = hd.getGeschlechtAttr().toString().Equals("r") ? true : false;
                    this.rbHdHuendin.Checked = hd.getGeschlechtAttr().toString().Equals("h") ? true : false;
                    int h = hd.getBesitzerIdAttr().intValue();
                    // The owner fields are overwritten only when a record exists for the dog's
                    // owner id, so otherwise their previous text stays.
                    Hundefuehrer nHu = Hundefuehrer.getHundefuehrerById(this.dbCon, h);
                    if (nHu != null)
                    {
                        this.tbHdBesitzerName.Text = nHu.getNachnameAttr().toString();
                        this.tbHdBesitzerVorname.Text = nHu.getVornameAttr().toString();
                        this.tbHdBesitzerMtglNr.Text = nHu.getMitgliedsnrAttr().toString();
                    }
                }
            }

            if (!this.tbHdChipNr.Text.Equals("")) // Hund anhand der Chipnummer ermitteln
            {
                identNr = this.tbHdChipNr.Text;
            }
            else if (!this.tbHdTaetoNr.Text.Equals(""))
            {
                identNr = this.tbHdTaetoNr.Text;
            }
            else
            {
                identNr = !this.tbHdLbNr.Text.Equals("") ? this.tbHdLbNr.Text : this.tbHdZbNr.Text;
            }

            if(hd == null)
                Hund.getHundByIdentNr(this.dbCon, identNr);

            // Focus returns to the field that opened the list, but only if that field was a text
            // box.
            if (tb != null) tb.Focus();
            lb.Visible = false;
        }
    }
}
