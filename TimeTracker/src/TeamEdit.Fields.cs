/*
 * Event handlers and helpers of the team-registration form that keep the handler, dog and team
 * fields on screen in step with their database records. Checkbox handlers copy fee and
 * registration choices onto the loaded team, looking the team up by the shown start number when
 * none is loaded yet, and then call checkFieldsComplete. That method decides whether the save
 * button may be enabled. Along the way it creates or updates the handler and the dog through
 * saveNewHf and saveNewHund, which copy the form fields onto the records and sync them. The form
 * fields team, hf and hd carry the current records between these calls, and setStartnr fills the
 * start-number list from the tournament's existing teams.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LanviTix;
using DBFramework;
using System.Text.RegularExpressions;

namespace TimeTracker
{
    public partial class TeamEdit : Form
    {
        /// <summary>
        /// Runs for the team's fee and status checkboxes. Each change rewrites all five flags on
        /// the team object as 0 or 1, not only the one that was clicked, and the team is not synced
        /// to the database here.
        /// </summary>
        private void cbTeam_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;

            // Only the discount box and the three extra-fee boxes change the fee, so the paid box
            // skips the fee recalculation.
            if (sender.Equals(cbTeamErmaessigt) || sender.Equals(cbTeamMobil) || sender.Equals(cbTeamZelt) || sender.Equals(cbTeamSonstiges))
            {
                setStartgebuehr();
            }

            // With no team loaded, the record is found by the start number shown in the label and
            // the tournament. If none matches, no flags are stored and only the completeness check
            // runs.
            if (team == null)
            {
                team = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(lTeamStartnr.Text), turnierId);
            }

            if (team != null)
            {
                team.getTeamIdAttr().intValue();

                int bezahlt = (cbTeamBezahlt.Checked ? 1 : 0);
                team.getBezahltAttr().setValue(bezahlt);

                int ermaessigt = (cbTeamErmaessigt.Checked ? 1 : 0);
                team.getErmaessigtAttr().setValue(ermaessigt);

                int gebuehr1 = (cbTeamMobil.Checked ? 1 : 0);
                team.getGebuehr1Attr().setValue(gebuehr1);

                int gebuehr2 = (cbTeamZelt.Checked ? 1 : 0);
                team.getGebuehr2Attr().setValue(gebuehr2);

                int gebuehr3 = (cbTeamSonstiges.Checked ? 1 : 0);
                team.getGebuehr3Attr().setValue(gebuehr3);
            }

            checkFieldsComplete();
        }

        private void cbTeamGemeldet_Click(object sender, EventArgs e)
        {
            if (team == null)
            {
                team = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(lTeamStartnr.Text), turnierId);
            }

            if (team != null)
            {
                team.getTeamIdAttr().intValue();
                // The team is written to the database first; its start number is then read back
                // into both the list and the label, so both show the stored value.
                team.syncMitDB(dbCon);

                cbTeamStartnr.Text = team.getStartnrAttr().toString();
                lTeamStartnr.Text = cbTeamStartnr.Text;
            }
            // A ticked or cleared competition decides whether the team can be saved.
            checkFieldsComplete();
        }

        private void setStartnr()
        {
            // Builds the list of start numbers still free in the tournament. The highest number in
            // use sets the upper bound, and the gaps below it are offered.
            DataView dvTeam = new DataView(Team.getTeamsByTurnierId(dbCon, "startnummer", turnierId));
            dvTeam.Sort = "startnummer desc";

            DataRowView drvTeam;
            if (dvTeam.Count > 0)
            {
                drvTeam = dvTeam[0];
            }
            else
            {
                drvTeam = null;
            }

            // The bound is the highest used number plus 10, or 20 when the tournament has no teams
            // yet. With a highest number of 35 the bound is 45.
            int i = (drvTeam != null ? (Convert.ToInt16(drvTeam["startnummer"].ToString()) + 10) : 20);

            lastStartNr = i;
            
            cbTeamStartnr.Items.Clear();
            int start = 0, m = 0;
            dvTeam.Sort = "startnummer asc";
            // Walks n from 0 up to the bound while m points at the next used number in ascending
            // order. A matching n advances m, and any other n above 0 is added. With used numbers
            // 10, 20 and 35, n=10 advances m and 11 to 19 are added. After the last row, start
            // keeps 35, so 36 to 44 are added too.
            for (int n = 0; n < lastStartNr; n++)
            {
                if (dvTeam.Count > 0 && m < dvTeam.Count)
                {
                    drvTeam = dvTeam[m];
                }
                else
                {
                    drvTeam = null;
                }

                if (drvTeam != null)
                {
                    start = Convert.ToInt16(drvTeam["startnummer"].ToString());
                }

                if (n != start)
                {
                    // Zero is never offered as a start number, even when it is free.
                    if (n > 0)
                    {
                        int j = n;
                        cbTeamStartnr.Items.Add(j.ToString());
                    }
                }
                else
                {
                    m++;
                }
            }

            // A new team gets the bound minus 9 preselected. That is the highest used number plus
            // 1 (36 in the example above), or 11 when no team exists yet.
            if (team == null)
            {
                cbTeamStartnr.SelectedItem = String.Format("{0:D}", (lastStartNr - 9));
                lTeamStartnr.Text = cbTeamStartnr.Text;
            }
        }

        /// <summary>
        /// Clears a group box and, recursively, every group box inside it, except the control
        /// passed as sender, which keeps its content. Nested boxes are cleared with themselves as
        /// sender, so all of their children are cleared.
        /// </summary>
        private void clearFields(object sender, GroupBox gb)
        {
            // Control kinds are matched by exact runtime type against sample controls of the form.
            // A masked text box is not a TextBox and is not caught here, so masked fields are
            // cleared by name further down.
            Type type = tbHdName.GetType(), ts, tdate = dpHdWurftag.GetType();
            Type tgb = gbHd.GetType();
            for (int i = 0; i < gb.Controls.Count; i++)
            {
                ListBox lb = gb.Controls[i] as ListBox;
                if (lb != null)
                {
                    lb.Visible = false;
                }

                ts = gb.Controls[i].GetType();
                if (ts.Equals(tgb) && !gb.Controls[i].Equals(sender))
                {
                    GroupBox gbin = (GroupBox)gb.Controls[i];
                    clearFields(gbin, gbin);
                }
                if (ts.Equals(tgb) && !gb.Controls[i].Equals(sender))
                {
                    GroupBox gbin = (GroupBox)gb.Controls[i];
                    clearFields(gbin, gbin);
                }
                // Text boxes are emptied and enabled again, so fields that were locked earlier
                // become editable.
                if (ts.Equals(type) && !gb.Controls[i].Equals(sender))
                {
                    TextBox tb = (TextBox)gb.Controls[i];
                    tb.Text = "";
                    tb.Enabled = true;
                }
                // Date pickers reset to the current date and time; unlike the other checks, this
                // one does not skip the sender.
                if (ts.Equals(tdate))
                {
                    DateTimePicker dp = (DateTimePicker)gb.Controls[i];
                    dp.Value = DateTime.Now;
                }
            }
            // The radio buttons and masked date fields of the dog and handler groups are reset by
            // name, because the type checks above do not cover them.
            if (gb.Equals(gbHd))
            {
                rbHdRüde.Checked = false;
                rbHdHuendin.Checked = false;
                rbHdMaxi.Checked = false;
                rbHdMini.Checked = false;
                tbHdBesitzerName.Text = "";
                tbHdBesitzerVorname.Text = "";
                tbHdBesitzerMtglNr.Text = "";
                tbHdTierarzt.Text = "";
                mtbHdWurftag.Text = "";
                mtbHdImpfdatum.Text = "";
            }
            if (gb.Equals(gbHfDetail))
            {
                rbHfdFrau.Checked = false;
                rbHfdMann.Checked = false;
                tbHfdVerein.Text = "";
                tbHfdTelefon.Text = "";
                tbHfdEmail.Text = "";
                cbHfdVerband.Text = "";
                mtbHfdGeburtstag.Text = "";
            }
        }

        /// <summary>
        /// Fills the handler fields from a record. When hf is null, the member number is cut from
        /// the text of the selected list entry and the record is loaded by it.
        /// </summary>
        private void setHfdFields(object sender, ListBox lb, Hundefuehrer hf)
        {
            if (hf == null)
            {
                string helper = lb.GetItemText(lb.SelectedItem ?? "");
                // From the handler list, when the call comes from the member-number box, the text
                // before the first comma is taken ("1234, Muster" gives "1234"). Otherwise the
                // text after the first comma is taken ("Muster, 1234" gives "1234"). In that
                // branch an entry without a comma keeps its whole text, because IndexOf gives -1
                // and the cut starts at 0.
                if (lb.Equals(lbHfd) && sender.Equals(tbHfdMtglNr))
                { helper = helper.Substring(0,helper.IndexOf(",")).Trim(); }
                else
                { helper = helper.Substring(helper.IndexOf(", ") + 1).Trim(); }

                hf = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, helper);
            }

            // Only a record chosen from the handler list fills the form. Any other list, or a
            // missing record, falls through to resetting the caption and enabling the save button.
            if (hf != null && lb.Equals(lbHfd))
            {
                hf.getIsFuehrerAttr().setValue(1);

                string erfahrungsKlasse;
                Altersklasse ak;
                // The age class found for the handler sets the class label; "unbekannt" is shown
                // when no class matches.
                int age = getAltersklasse(hf.getHundefuehrerIdAttr().intValue());
                ak = Altersklasse.getAltersklasseByTurnierIdAndAltersklasse(dbCon, age, 1);
                if (ak != null)
                {
                    erfahrungsKlasse = ak.getBeschreibungAttr().toString();
                }
                else
                {
                    erfahrungsKlasse = "unbekannt";
                }

                lAk.Text = erfahrungsKlasse;

                tbHfdName.Text = hf.getNachnameAttr().toString();
                tbHfdVorname.Text = hf.getVornameAttr().toString();
                tbHfdMtglNr.Text = hf.getMitgliedsnrAttr().toString();
                tbHfdAdr.Text = hf.getStrasseAttr().toString();
                tbHfdPlz.Text = hf.getPlzAttr().toString();
                tbHfdOrt.Text = hf.getOrtAttr().toString();
                // Stored birthdays in yyyyMMdd form become dd.MM.yyyy, so "19850312" becomes
                // "12.03.1985"; any other text passes unchanged.
                mtbHfdGeburtstag.Text = (Regex.Replace(hf.getGeburtstagAttr().toString(), "(\\d{4})(\\d{2})(\\d{2})", "$3.$2.$1"));
                dpHfdGeburtstag.Text = (Regex.Replace(hf.getGeburtstagAttr().toString(), "(\\d{4})(\\d{2})(\\d{2})", "$3.$2.$1"));
                tbHfdTelefon.Text = hf.getTelefonAttr().toString();
                tbHfdEmail.Text = hf.getEmailAttr().toString();
                tbHfdVerein.Text = hf.getVereinAttr().toString();
                cbHfdVerband.Text = hf.getVerbandAttr().toString();

                // Both sex radios are set from the stored code, so any code other than "w" or "m"
                // leaves both unticked.
                rbHfdFrau.Checked = ((hf.getGeschlechtAttr().toString() == "w") ? true : false);
                rbHfdMann.Checked = ((hf.getGeschlechtAttr().toString() == "m") ? true : false);

                gbHfDetail.Text = "Hundeführer   ID: " + hf.getHundefuehrerIdAttr().toString();

                // Save is disabled after a handler is loaded; checkFieldsComplete decides later
                // whether it may be enabled again.
                btnTeamSave.Enabled = false;
                return;
            }

            gbHfDetail.Text = "0";
            btnTeamSave.Enabled = true;
            btnTeamSave.Image = imgList.Images[0];
        }

        /// <summary>
        /// Decides whether the team can be saved and, as a side effect, stores the handler and dog
        /// records that the form currently describes. Unless both a handler box (new or edit) and a
        /// dog box (new or edit) are ticked, the method does nothing and the save button keeps its
        /// state.
        /// </summary>
        private void checkFieldsComplete()
        {
            Hundefuehrer frau = null;
            Hund hund = null;
            Turnier trn = null;
            bool eMannschaft = false;

            if (turnierId > 3)
            {
                trn = Turnier.getTurnierById(dbCon, turnierId);
            }

            if (cbHfdNeu.Checked || cbHfdEdit.Checked)
            {
                
                if (cbHdNeu.Checked || cbHdEdit.Checked)
                {
                    // The handler is processed only when name, first name, member number, club,
                    // association and birthday are filled. The birthday counts as empty while the
                    // masked box shows only its separators.
                    if (!tbHfdName.Text.Equals("") && !tbHfdVorname.Text.Equals("") &&
                        !tbHfdMtglNr.Text.Equals("") &&
                        !tbHfdVerein.Text.Equals("") && !cbHfdVerband.Text.Equals("") &&
                        !mtbHfdGeburtstag.Text.Equals("  .  .")
                        )
                    {
                        // Edit mode works on the handler loaded earlier. New mode asks for a fresh
                        // record for the entered names and member number, and that call can return
                        // null.
                        if (cbHfdEdit.Checked)
                        {
                            frau = hf;
                        }
                        else
                        {
                            frau = Hundefuehrer.getNeuenHundefuehrer(dbCon, tbHfdVorname.Text, tbHfdName.Text, tbHfdMtglNr.Text);
                        }

                        if (frau != null)
                        {
                            // A record that is still new is inserted first and then reloaded by
                            // member number, so saveNewHf works on the stored row with its
                            // database id.
                            if (frau.getStatus() == DBObjekt.STATUS_NEU)
                            {
                                frau.getIsFuehrerAttr().setValue(1);
                                frau.syncMitDB(dbCon);
                                frau = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHfdMtglNr.Text);
                            }

                            frau.getIsFuehrerAttr().setValue(1);
                            saveNewHf(frau);

                            btnHfIsHb.Enabled = (frau != null);
                        }
                        else
                        {
                            // When no record comes back, the existing handler with this member
                            // number is loaded and marked as handler.
                            frau = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHfdMtglNr.Text);

                            if (frau != null)
                            {
                                frau.getIsFuehrerAttr().setValue(1);
                                frau.syncMitDB(dbCon);
                            }

                            btnHfIsHb.Enabled = (frau != null);
                        }
                    }
                    // The dog counts only when birth date, name and full owner data are given, at
                    // least one of the four identification numbers is filled, and both a sex and a
                    // size are chosen.
                    if (!mtbHdWurftag.Text.Equals("  .  .") && !tbHdName.Text.Equals("") &&
                        !tbHdBesitzerName.Text.Equals("") &&
                        !tbHdBesitzerVorname.Text.Equals("") &&
                        !tbHdBesitzerMtglNr.Text.Equals(""))
                    {
                        if (!tbHdChipNr.Text.Equals("") || !tbHdTaetoNr.Text.Equals("") ||
                            !tbHdLbNr.Text.Equals("") || !tbHdZbNr.Text.Equals(""))
                        {
                            if (rbHdRüde.Checked || rbHdHuendin.Checked)
                            {
                                if (rbHdMini.Checked || rbHdMaxi.Checked)
                                {
                                    if (cbHdEdit.Checked)
                                    {
                                        hund = hd;
                                    }
                                    else
                                    {
                                        hund = Hund.getNeuenHund(dbCon, tbHdName.Text,
                                            tbHdChipNr.Text, tbHdTaetoNr.Text,
                                            tbHdLbNr.Text, tbHdZbNr.Text);
                                    }

                                    if (hund != null)
                                    {
                                        saveNewHund(hund);
                                    }
                                    else
                                    {
                                        // When no new dog record comes back, the existing one is
                                        // loaded by the first filled number, in the order of the
                                        // chip, Taeto, LB and ZB fields.
                                        string identnr = 
                                            (!tbHdChipNr.Text.Equals("")) ? tbHdChipNr.Text : ((!tbHdTaetoNr.Text.Equals("")) ? tbHdTaetoNr.Text :
                                            ((!tbHdLbNr.Text.Equals("")) ? tbHdLbNr.Text : tbHdZbNr.Text));

                                        hund = Hund.getHundByIdentNr(dbCon, identnr);
                                    }
                                }
                            }
                        }
                    }

                    // eMannschaft becomes true when any checkbox in the competition group is
                    // ticked, looking one level into panel1. The check compares exact types with
                    // the type of cbNTeamBJK.
                    foreach (object o in gbCompetition.Controls)
                    {
                        if (o.GetType().Equals(cbNTeamBJK.GetType()))
                        {
                            if ((o as CheckBox).Checked)
                            {
                                eMannschaft = true;
                            }
                        }
                        else if (o.GetType().Equals(panel1.GetType()))
                        {
                            foreach (object q in panel1.Controls)
                            {
                                if (q.GetType().Equals(cbNTeamBJK.GetType()))
                                {
                                    eMannschaft = ((q as CheckBox).Checked) ? true : eMannschaft;
                                }
                            }
                        }
                    }

                    // With both records known, the team is taken from the form or looked up by
                    // handler, dog and tournament. It is then stored back into the team field for
                    // later handlers.
                    if (frau != null && hund != null)
                    {
                        btnTeamSave.Enabled = true;

                        Team hfdhunTeam = team;
                        if (hfdhunTeam == null)
                        {
                            hfdhunTeam = Team.getTeamByHundefuehrerHundeAndTurnierId(dbCon, frau.getHundefuehrerIdAttr().intValue(), hund.getHundeIdAttr().intValue(), turnierId);
                        }
                        team = hfdhunTeam;

                        // Take a new handler who is also the owner and a new dog that already has
                        // an id. If a team for that pair already exists in this tournament, a
                        // message is shown and the form closes.
                        if (hfdhunTeam != null && cbHfdNeu.Checked && cbHdNeu.Checked &&
                            frau.getIsBesitzerAttr().intValue() > 0 &&
                            hund.getHundeIdAttr().intValue() > 0)
                        {
                            if (Team.getTeamByHundefuehrerHundeAndTurnierId(dbCon, frau.getHundefuehrerIdAttr().intValue(), hund.getHundeIdAttr().intValue(), turnierId) != null
                                && !cbHfdEdit.Checked)
                            {
                                MessageBox.Show("Dieses Team ist bereits für das Turnier gemeldet.\r\nDer Vorgang wird abgebrochen", "Team zu Turnier melden", MessageBoxButtons.OK);
                                Close();
                            }
                        }
                        else
                        {
                            // Otherwise, save stays enabled only when at least one competition is
                            // ticked.
                            btnTeamSave.Enabled = ((!eMannschaft) ? false : true);
                        }
                    }
                    else
                    { btnTeamSave.Enabled = false; }

                    // The CSC and SHY rules can only disable save. A ticked competition with an
                    // empty team-name field blocks it, and so do section radios that are all
                    // enabled and all unticked. A single disabled radio lifts that part of the
                    // rule.
                    if ((cbNTeamCSC.Checked && tbTeamCscMannschaft.Text.Equals("")) ||
                        ((rbTeamCscSek1.Enabled && !rbTeamCscSek1.Checked) &&
                        (rbTeamCscSek2.Enabled && !rbTeamCscSek2.Checked) &&
                        (rbTeamCscSek3.Enabled && !rbTeamCscSek3.Checked)))
                    { btnTeamSave.Enabled = false; }
                    if ((cbNTeamSHY.Checked && tbTeamShyMannschaft.Text.Equals("")) ||
                        ((rbTeamShySek1.Enabled && !rbTeamShySek1.Checked) &&
                        (rbTeamShySek2.Enabled && !rbTeamShySek2.Checked)))
                    { btnTeamSave.Enabled = false; }


                }
            }
        }

        /// <summary>
        /// Copies the handler fields onto the record, marks it as both handler and owner, and
        /// writes it to the database.
        /// </summary>
        private void saveNewHf(Hundefuehrer hfTeam)
        {
            hfTeam.getNachnameAttr().setValue(tbHfdName.Text);
            hfTeam.getVornameAttr().setValue(tbHfdVorname.Text);
            hfTeam.getMitgliedsnrAttr().setValue(tbHfdMtglNr.Text);
            hfTeam.getVerbandAttr().setValue(cbHfdVerband.Text);
            hfTeam.getVereinAttr().setValue(tbHfdVerein.Text);
            string s;
            if (rbHfdMann.Checked)
            { s = "m"; }
            else if ( rbHfdFrau.Checked)
            { s = "w"; }
            else 
            { s = ""; }
            hfTeam.getGeschlechtAttr().setValue(s);
            hfTeam.getStrasseAttr().setValue(tbHfdAdr.Text);
            hfTeam.getPlzAttr().setValue(tbHfdPlz.Text);
            hfTeam.getOrtAttr().setValue(tbHfdOrt.Text);
            hfTeam.getTelefonAttr().setValue(tbHfdTelefon.Text);
            hfTeam.getEmailAttr().setValue(tbHfdEmail.Text);
            hfTeam.getIsFuehrerAttr().setValue(1);
            hfTeam.getIsBesitzerAttr().setValue(1);
            // A date such as "12.03.1985" is stored as "19850312", with the year "1985". Without a
            // matching date, a fixed default date and year are stored.
            if (Regex.IsMatch(mtbHfdGeburtstag.Text, "\\d+.\\d+.\\d+"))
            {
                hfTeam.getGeburtstagAttr().setValue((Regex.Replace(mtbHfdGeburtstag.Text, "(\\d+).(\\d+).(\\d+)", "$3$2$1")).Trim());
                hfTeam.getGeburtsjahrAttr().setValue((Regex.Replace(mtbHfdGeburtstag.Text, "(\\d+).(\\d+).(\\d+)", "$3")).Trim());
            }
            else
            {
                hfTeam.getGeburtstagAttr().setValue("19800101");
                hfTeam.getGeburtsjahrAttr().setValue("1980");
            }
            hfTeam.syncMitDB(dbCon);

            string mtglnr;
            // A member number of the form tournament_name_firstname is a placeholder. After the
            // first save, the record is reloaded and its database id is put in front, so
            // tournament 7, "Muster", "Anna" with id 42 gives "42_7_Muster_Anna".
            if(tbHfdMtglNr.Text.Equals(turnierId+"_"+tbHfdName.Text+"_"+tbHfdVorname.Text))
            {
                mtglnr = tbHfdMtglNr.Text;
                hfTeam = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHfdMtglNr.Text);
                hfTeam.getMitgliedsnrAttr().setValue(hfTeam.getHundefuehrerIdAttr().toString() + 
                                "_" + turnierId + "_" + tbHfdName.Text + "_" + tbHfdVorname.Text);
                hfTeam.syncMitDB(dbCon);
                tbHfdMtglNr.Text = hfTeam.getMitgliedsnrAttr().toString();

                // The owner field is updated as well when it held the same placeholder, so the dog
                // keeps pointing at this person.
                if (tbHdBesitzerMtglNr.Text.Equals(mtglnr))
                { tbHdBesitzerMtglNr.Text = tbHfdMtglNr.Text; }
            }

            // In edit mode the saved record replaces the form's hf field.
            if (cbHfdEdit.Checked) { hf = hfTeam; }
        }

        /// <summary>
        /// Copies the dog fields onto the record, syncs it, resolves the owner by member number and
        /// links the dog to that owner.
        /// </summary>
        private void saveNewHund(Hund hundTeam)
        {
            hundTeam.getNameAttr().setValue(tbHdName.Text);
            hundTeam.getZusatzAttr().setValue(tbHdNameZusatz.Text);
            hundTeam.getChipNrAttr().setValue(tbHdChipNr.Text);

            hundTeam.getTaetoNrAttr().setValue(tbHdTaetoNr.Text);
            hundTeam.getLbNrAttr().setValue(tbHdLbNr.Text);
            hundTeam.getZbNrAttr().setValue(tbHdZbNr.Text);

            hundTeam.getRasseAttr().setValue(tbHdRasse.Text);
            hundTeam.getBiPrfgAttr().setValue(tbHdBiPrfg.Text);
            hundTeam.getFarbeAttr().setValue(tbHdFarbe.Text);
            // The size value is 2 when Mini is ticked and 4 otherwise.
            hundTeam.getMinMaxAttr().setValue(((rbHdMini.Checked) ? 2 : 4));

            string s;
            if (rbHdRüde.Checked)
            { s = "r"; }
            else if (rbHdHuendin.Checked)
            { s = "h"; }
            else 
            { s = ""; }
            hundTeam.getGeschlechtAttr().setValue(s);

            hundTeam.getTierarztAttr().setValue(tbHdTierarzt.Text);
            hundTeam.getBesitzerAttr().setValue(tbHdBesitzerMtglNr.Text);
            // Dates are reordered from dd.MM.yyyy into yyyyMMdd, as in saveNewHf; text that does
            // not match is stored unchanged.
            hundTeam.getImpfdatumAttr().setValue((Regex.Replace(mtbHdImpfdatum.Text, "(\\d+).(\\d+).(\\d+)", "$3$2$1")));
            hundTeam.getWurftagAttr().setValue((Regex.Replace(mtbHdWurftag.Text, "(\\d+).(\\d+).(\\d+)", "$3$2$1")));

            hundTeam.syncMitDB(dbCon);

            // A chip number of the form tournament_name is a placeholder. Once stored, the dog is
            // reloaded and its database id is put in front, so tournament 7, dog "Rex" with id 15
            // gives "15_7_Rex".
            if (tbHdChipNr.Text.Equals(turnierId + "_" + tbHdName.Text))
            {
                hundTeam = Hund.getHundByChipNr(dbCon, tbHdChipNr.Text);
                hundTeam.getChipNrAttr().setValue(hundTeam.getHundeIdAttr().toString() +
                    "_" + turnierId + "_" + tbHdName.Text);

                hundTeam.syncMitDB(dbCon);
                tbHdChipNr.Text = hundTeam.getChipNrAttr().toString();
            }

            // When no person has the owner's member number, a Detail dialog opens modally,
            // prefilled and showing only the person group, so the owner can be created. The
            // values, which may have been edited, are then read back and the owner is loaded
            // again.
            Hundefuehrer hfd = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHdBesitzerMtglNr.Text);
            if (hfd == null)
            {
                Detail hfn = new Detail();
                hfn.dbCon = dbCon;
                hfn.tbHfdName.Text = tbHdBesitzerName.Text;
                hfn.tbHfdVorname.Text = tbHdBesitzerVorname.Text;
                hfn.tbHfdMtglNr.Text = tbHdBesitzerMtglNr.Text;
                hfn.gbHfDetail.Text = "Hundebesitzer";
                hfn.btnHfdSave.Text = "Hundebesitzer anlegen";
                hfn.gbHfDetail.Visible = true;
                hfn.gbHd.Visible = false;
                hfn.gbLr.Visible = false;
                hfn.ShowDialog();

                tbHdBesitzerName.Text = hfn.tbHfdName.Text;
                tbHdBesitzerVorname.Text = hfn.tbHfdVorname.Text;
                tbHdBesitzerMtglNr.Text = hfn.tbHfdMtglNr.Text;

                hfd = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHdBesitzerMtglNr.Text, true);
                if (hfd != null)
                {
                    hfd.getIsBesitzerAttr().setValue(1);
                    hfd.syncMitDB(dbCon);
                }
            }

            // The owner that was found is marked as owner, and the owner fields are refreshed from
            // the stored record.
            if (hfd != null)
            {
                hfd.getIsBesitzerAttr().setValue(1);
                hfd.syncMitDB(dbCon);

                // The dog is read back again by its first filled identification number, so the
                // owner id is written to the stored record.
                string identnr =
                    (!tbHdChipNr.Text.Equals("")) ? tbHdChipNr.Text : ((!tbHdTaetoNr.Text.Equals("")) ? tbHdTaetoNr.Text :
                    ((!tbHdLbNr.Text.Equals("")) ? tbHdLbNr.Text : tbHdZbNr.Text));
                hundTeam = Hund.getHundByIdentNr(dbCon, identnr);
                hundTeam.getBesitzerIdAttr().setValue(hfd.getHundefuehrerIdAttr().intValue());
                tbHdBesitzerName.Text = hfd.getNachnameAttr().toString();
                tbHdBesitzerVorname.Text = hfd.getVornameAttr().toString();
                tbHdBesitzerMtglNr.Text = hfd.getMitgliedsnrAttr().toString();

                hundTeam.syncMitDB(dbCon);
            }

            // In edit mode the last loaded dog record replaces the form's hd field.
            if (cbHdEdit.Checked) { hd = hundTeam; }
        }
    }
}
