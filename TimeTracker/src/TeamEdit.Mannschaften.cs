/*
 * Lets the team-edit form assign a team to a CSC squad with three sections or a SHY squad with
 * two, and works out the start and extra fees. The two KeyUp handlers share the popup list lbTeam.
 * Typed keys fill it with matching squad names, the arrow keys move the highlight, Escape hides
 * it, and Enter puts the form's team into the lowest free section. After each change the handlers
 * call setCscAndShySections, which redraws the section labels and radio buttons from the database
 * and fills the squad start number. The form fields team, dbCon, turnierId and lastSender are
 * shared by all handlers, and team is loaded on demand by start number or built from the handler
 * and dog fields.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using LanviTix;
using DBFramework;
using System.Drawing.Printing;

namespace TimeTracker
{
    public partial class TeamEdit : Form
    {
    #region intern
        /// <summary>
        /// Redraws the CSC or SHY section panel for the squad named in the matching textbox; team
        /// decides which section button is checked, and null checks none. CSC wins when both event
        /// boxes are checked, and with neither checked every label is cleared and every button is
        /// enabled again. It ends by filling the squad start-number label.
        /// </summary>
        private void setCscAndShySections(Team team)
        {
            DataTable cscTeams = new DataTable();
            if (cbNTeamCSC.Checked)
            {
                // The squad is looked up by the textbox text as it stood on entry, before that
                // text is replaced by team's squad name a few lines on.
                cscTeams = Team.getTeamsOfCscMannschaft(dbCon, tbTeamCscMannschaft.Text, turnierId);
                gbTeamCsc.Enabled = true;

                string teamName;
                if (team != null)
                    teamName = team.getCscMannschaftAttr().toString();
                else
                    teamName = tbTeamCscMannschaft.Text;
                tbTeamCscMannschaft.Text = teamName;
                bool sec1Checked;
                // A button is checked only when team's CSC section is exactly 1, 2 or 3; any other
                // value, or a null team, leaves all three unchecked.
                if (team != null && team.getCscSectionAttr().intValue() == 1)
                    sec1Checked = true;
                else
                    sec1Checked = false;
                rbTeamCscSek1.Checked = sec1Checked;
                bool sec2Checked;
                if (team != null && team.getCscSectionAttr().intValue() == 2)
                    sec2Checked = true;
                else
                    sec2Checked = false;
                rbTeamCscSek2.Checked = sec2Checked;
                bool sec3Checked;
                if (team != null && team.getCscSectionAttr().intValue() == 3)
                    sec3Checked = true;
                else
                    sec3Checked = false;
                rbTeamCscSek3.Checked = sec3Checked;
                // Each row is a member of the squad; its cscsection fills that section's labels
                // and disables its button so no second team can pick it. Sections without a row
                // keep whatever label text and enabled state they had before, so a caller wanting
                // a blank panel has to reset it first.
                if (cscTeams != null && cscTeams.Rows.Count > 0)
                {
                    foreach (DataRow dataRow in cscTeams.Rows)
                    {
                        // Both ids are read through ToString and parsed, so each row needs numeric
                        // hundefuehrerid and hundeid values.
                        int hundefuehrerid = Convert.ToInt32(dataRow["hundefuehrerid"].ToString());
                        int hundid = Convert.ToInt32(dataRow["hundeid"].ToString());
                        Hundefuehrer hf = Hundefuehrer.getHundefuehrerById(dbCon, hundefuehrerid);
                        Hund hund = Hund.getHundById(dbCon, hundid);

                        if (dataRow["cscsection"].ToString().Equals("1"))
                        {
                            lTeamCscSek1HfName.Text = hf.getNachnameAttr().toString() + ", " + hf.getVornameAttr().toString();
                            lTeamCscSek1HundName.Text = hund.getNameAttr().toString();
                            rbTeamCscSek1.Enabled = false;
                        }
                        if (dataRow["cscsection"].ToString().Equals("2"))
                        {
                            lTeamCscSek2HfName.Text = hf.getNachnameAttr().toString() + ", " + hf.getVornameAttr().toString();
                            lTeamCscSek2HundName.Text = hund.getNameAttr().toString();
                            rbTeamCscSek2.Enabled = false;
                        }
                        if (dataRow["cscsection"].ToString().Equals("3"))
                        {
                            lTeamCscSek3HfName.Text = hf.getNachnameAttr().toString() + ", " + hf.getVornameAttr().toString();
                            lTeamCscSek3HundName.Text = hund.getNameAttr().toString();
                            rbTeamCscSek3.Enabled = false;
                        }
                        // Members found in the CSC squad also fill the SHY labels from their
                        // shysection value.
                        if (dataRow["shysection"].ToString().Equals("1"))
                        {
                            lTeamShySek1HfName.Text = hf.getNachnameAttr().toString() + ", " + hf.getVornameAttr().toString();
                            lTeamShySek1HundName.Text = hund.getNameAttr().toString();
                            rbTeamShySek1.Enabled = false;
                        }
                        if (dataRow["shysection"].ToString().Equals("2"))
                        {
                            lTeamShySek2HfName.Text = hf.getNachnameAttr().toString() + ", " + hf.getVornameAttr().toString();
                            lTeamShySek2HundName.Text = hund.getNameAttr().toString();
                            rbTeamShySek2.Enabled = false;
                        }
                    }
                }
            }
            else if (cbNTeamSHY.Checked)
            {
                gbTeamShy.Enabled = true;
                // As in the CSC branch, a null team (a new squad) keeps the name as typed.
                tbTeamShyMannschaft.Text = (team != null) ? team.getShyMannschaftAttr().toString() : tbTeamShyMannschaft.Text;

                // Same rule as in the CSC branch: only a section of 1 or 2 checks a button.
                bool sec1Checked = team != null && team.getShySectionAttr().intValue() == 1;
                rbTeamShySek1.Checked = sec1Checked;
                bool sec2Checked = team != null && team.getShySectionAttr().intValue() == 2;
                rbTeamShySek2.Checked = sec2Checked;


                // Unlike the CSC branch, this lookup runs after the textbox has been set from
                // team, so a non-null team's own SHY squad name is used.
                DataTable shyTeams = Team.getTeamsOfShyMannschaft(dbCon, tbTeamShyMannschaft.Text, turnierId);
                if (shyTeams != null && shyTeams.Rows.Count > 0)
                {
                    foreach (DataRow dataRow in shyTeams.Rows)
                    {
                        int hundefuehrerid = Convert.ToInt32(dataRow["hundefuehrerid"].ToString());
                        int hundid = Convert.ToInt32(dataRow["hundeid"].ToString());
                        Hundefuehrer hf = Hundefuehrer.getHundefuehrerById(dbCon, hundefuehrerid);
                        Hund hund = Hund.getHundById(dbCon, hundid);

                        if (dataRow["shysection"].ToString().Equals("1"))
                        {
                            lTeamShySek1HfName.Text = hf.getNachnameAttr().toString() + ", " + hf.getVornameAttr().toString();
                            lTeamShySek1HundName.Text = hund.getNameAttr().toString();
                            rbTeamShySek1.Enabled = false;
                        }
                        if (dataRow["shysection"].ToString().Equals("2"))
                        {
                            lTeamShySek2HfName.Text = hf.getNachnameAttr().toString() + ", " + hf.getVornameAttr().toString();
                            lTeamShySek2HundName.Text = hund.getNameAttr().toString();
                            rbTeamShySek2.Enabled = false;
                        }
                    }
                }
            }
            else
            {
                // Neither event is checked, so both panels go back to empty labels with every
                // button enabled and unchecked.
                lTeamCscSek1HfName.Text = "";
                lTeamCscSek2HfName.Text = "";
                lTeamCscSek3HfName.Text = "";
                lTeamCscSek1HundName.Text = "";
                lTeamCscSek2HundName.Text = "";
                lTeamCscSek3HundName.Text = "";
                rbTeamCscSek1.Enabled = true;
                rbTeamCscSek2.Enabled = true;
                rbTeamCscSek3.Enabled = true;
                rbTeamCscSek1.Checked = false;
                rbTeamCscSek2.Checked = false;
                rbTeamCscSek3.Checked = false;


                lTeamShySek1HfName.Text = "";
                lTeamShySek2HfName.Text = "";
                lTeamShySek1HundName.Text = "";
                lTeamShySek2HundName.Text = "";
                rbTeamShySek1.Enabled = true;
                rbTeamShySek2.Enabled = true;
                rbTeamShySek1.Checked = false;
                rbTeamShySek2.Checked = false;
            }
            // The highest positive startnr_mannschaft of the tournament is kept as startno before
            // the view is narrowed to one squad. Example: numbers 0, 4, 9 and 7 give startno 9, so
            // a squad with no rows yet is shown 10; a tournament with no positive number gives 1.
            DataView teams = new DataView(Team.getTeamsByTurnierId(dbCon, "startnr_mannschaft", turnierId));
            int startno = 0;
            teams.RowFilter = "startnr_mannschaft > 0";
            if (teams.Count > 0)
            {
                teams.Sort = "startnr_mannschaft desc";
                startno = Convert.ToInt32(teams[0]["startnr_mannschaft"].ToString());
            }
            if (cbNTeamCSC.Checked)
            {
                // Replacing RowFilter drops the "> 0" filter but keeps the descending sort, so
                // teams[0] is the squad member with the largest start number. Each apostrophe is
                // doubled so the name stays a valid string literal in the filter, e.g. A'B becomes
                // 'A''B'.
                teams.RowFilter = "cscmannschaft='" + tbTeamCscMannschaft.Text.Replace("'", "''") + "'";                
                if (teams.Count > 0)
                {
                    DataRowView teamRow = teams[0];
                    lCscStartNo.Text = teamRow["startnr_mannschaft"].ToString();
                    
                }
                else
                {
                    lCscStartNo.Text = (startno + 1).ToString();
                }
            }
            else if (cbNTeamSHY.Checked)
            {              
                teams.RowFilter = "shymannschaft='" + tbTeamShyMannschaft.Text.Replace("'", "''") + "'";
                if (teams.Count > 0)
                {
                    DataRowView teamRow = teams[0];
                    lShyStartNo.Text = teamRow["startnr_mannschaft"].ToString();
                }
                else
                {
                    lShyStartNo.Text = (startno + 1).ToString();
                }
            }
        }
        private void cbHfdVerband_SelectedIndexChanged(object sender, EventArgs e)
        {
            checkFieldsComplete();
        }

        /// <summary>
        /// Fills tbTeamStartgebuehr with the sum for the checked disciplines and tbTeamSonstGebuehr
        /// with the sum for the rows matched by the Mobil, Zelt and Sonstiges boxes.
        /// cbTeamErmaessigt picks the ermaessigt column instead of standard for both totals.
        /// </summary>
        private void setStartgebuehr()
        {
            DataTable geb = Gebuehr.getGebuehrenTabelle(dbCon, turnierId);
            //wenn nicht vorhanden nimm urspunrgstabelle
            if (geb.Rows.Count == 0)
                geb = Gebuehr.getGebuehrenTabelle(dbCon, 0);

            // A row adds its fee at most once to each total, however many checkboxes match it.
            float gesamt = 0;
            float gesamtMSO = 0;
            foreach (DataRow dataRow in geb.Rows)
            {
                // Convert.ToSingle parses the row's string with the current culture's decimal
                // separator.
                float sGebuehr = Convert.ToSingle(dataRow["standard"].ToString());
                float eGebuehr = Convert.ToSingle(dataRow["ermaessigt"].ToString());
                string oldDiszi = dataRow["disziplin"].ToString();

                // Most disciplines match by exact name, but the CaniCross, BikeJöring, DogScooter,
                // km and Hindernis boxes match by substring. Any one of CCS, CCK or CCL therefore
                // adds every row whose name contains CaniCross, and checking two of them still
                // adds each such row once, because the whole test is one OR per row.
                if ((cbNTeamVK1.Checked && oldDiszi.Equals("VK1")) || (cbNTeamVK2.Checked && oldDiszi.Equals("VK2")) || (cbNTeamVK3.Checked && oldDiszi.Equals("VK3"))
                    || (cbNTeamPVK1.Checked && oldDiszi.Equals("P/VK1")) || (cbNTeamSVK.Checked && oldDiszi.Equals("Sprint Vierkampf")) || (cbNTeamPVK2.Checked && oldDiszi.Equals("P/VK2")) || (cbNTeamPVK3.Checked && oldDiszi.Equals("P/VK3"))
                    || (cbNTeamDK1.Checked && oldDiszi.Equals("DK1")) || (cbNTeamDK2.Checked && oldDiszi.Equals("DK2")) || (cbNTeamDK3.Checked && oldDiszi.Equals("DK3"))
                    || (cbNTeamPDK1.Checked && oldDiszi.Equals("P/DK1")) || (cbNTeamPDK2.Checked && oldDiszi.Equals("P/DK2")) || (cbNTeamPDK3.Checked && oldDiszi.Equals("P/DK3"))
                    || (cbNTeamCCS.Checked && oldDiszi.IndexOf("CaniCross") > -1) || (cbNTeamCCK.Checked && oldDiszi.IndexOf("CaniCross") > -1) || (cbNTeamCCL.Checked && oldDiszi.IndexOf("CaniCross") > -1) || (cbNTeamBJS.Checked && oldDiszi.IndexOf("BikeJöring") > -1) || (cbNTeamBJK.Checked && oldDiszi.IndexOf("BikeJöring") > -1) || (cbNTeamBJL.Checked && oldDiszi.IndexOf("BikeJöring") > -1) || (cbNTeamDSS.Checked && oldDiszi.IndexOf("DogScooter") > -1) || (cbNTeamDSK.Checked && oldDiszi.IndexOf("DogScooter") > -1) || (cbNTeamDSL.Checked && oldDiszi.IndexOf("DogScooter") > -1)
                    || (cbNTeamG1.Checked && oldDiszi.IndexOf("1 km") > -1) || (cbNTeamG2.Checked && oldDiszi.IndexOf("2 km") > -1) || (cbNTeamG5.Checked && oldDiszi.IndexOf("5 km") > -1) || (cbNTeamCSC.Checked && oldDiszi.Equals("CSC")) || (cbNTeamSHY.Checked && oldDiszi.Equals("Shorty")) || (cbNTeamVOA.Checked && oldDiszi.Equals("Vorprüfung Teil A")) || (cbNTeamVOB.Checked && oldDiszi.Equals("Vorprüfung Teil B")) || (cbNTeamHL.Checked && oldDiszi.IndexOf("Hindernis")>-1) || (cbNTeamQSC.Checked && oldDiszi.Equals("KO-Cup")))
                {
                    float gebuehr;
                    if (cbTeamErmaessigt.Checked)
                        gebuehr = eGebuehr;
                    else
                        gebuehr = sGebuehr;
                    gesamt += gebuehr;
                }
                // && binds tighter than ||, so each box is paired with its own substring; a row
                // passing both this test and the one above counts toward both totals.
                if ((cbTeamMobil.Checked && oldDiszi.IndexOf("Mobil") > -1 || cbTeamZelt.Checked && oldDiszi.IndexOf("Zelt") > -1 || cbTeamSonstiges.Checked && oldDiszi.IndexOf("Sonst") > -1))
                {
                    float gebuehr;
                    if (cbTeamErmaessigt.Checked)
                        gebuehr = eGebuehr;
                    else
                        gebuehr = sGebuehr;
                    gesamtMSO += gebuehr;
                }
            }
            // f2 gives two decimals in the current culture, e.g. fees 12.5 and 8 show as 20.50, or
            // 20,50 under a German culture.
            tbTeamStartgebuehr.Text = string.Format("{0:f2}", gesamt);
            tbTeamSonstGebuehr.Text = string.Format("{0:f2}", gesamtMSO);
        }

        /// <summary>
        /// Drives the CSC squad textbox through the shared popup lbTeam. Up and Down move the
        /// highlight, Escape closes the popup, Enter assigns the team to the chosen squad, and
        /// every other key reruns the squad search for the text typed so far.
        /// </summary>
        private void tbTeamCscMannschaft_KeyUp(object sender, KeyEventArgs e)
        {
            // lastSender records the textbox that raised this key event before any branch runs.
            lastSender = sender;

            // Up on the first item fails this bounds test and falls through to the final else, so
            // it reruns the search like a typed key; Down on the last item does the same.
            if (e.KeyValue == (int)Keys.Up && lbTeam.SelectedIndex > 0)
            {
                lbTeam.SelectedIndex = lbTeam.SelectedIndex - 1;
                lbTeam.Text = lbTeam.GetItemText(lbTeam.SelectedItem);
            }
            else if (e.KeyValue == (int)Keys.Down && lbTeam.Items.Count > (lbTeam.SelectedIndex + 1))
            {
                lbTeam.SelectedIndex = lbTeam.SelectedIndex + 1;
                lbTeam.Text = lbTeam.GetItemText(lbTeam.SelectedItem);
            }
            else if (e.KeyValue == (int)Keys.Escape)
            {
                lbTeam.Visible = false;
                lbTeam.Text = "";
            }
            else if (e.KeyValue == (int)Keys.Enter)
            {
                // The popup is hidden before the count test, so Enter closes it even when the list
                // is empty.
                lbTeam.Visible = false;
                if (lbTeam.Items.Count > 0)
                {
                    //pattern: "^.*?\t" -
                    //entfernt alles bis zum ersten Tab einschl. Tab
                    tbTeamCscMannschaft.Text = Regex.Replace(lbTeam.GetItemText(lbTeam.SelectedItem ?? ""), @"^.*?\t", "");

                    // The team is resolved in order: the form's field, then the start number in
                    // lTeamStartnr, which must hold an integer for Convert.ToInt32, then a new
                    // team built from the handler name and the dog chip number on the form.
                    if (team == null)
                        team = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(lTeamStartnr.Text), turnierId);
                    if (team == null)
                    {
                        Hundefuehrer teamHf = Hundefuehrer.getHundefuehrerByName(dbCon, tbHfdVorname.Text, tbHfdName.Text, false);
                        Hund teamHd = Hund.getHundByChipNr(dbCon, tbHdChipNr.Text);
                        // If the handler or dog is not found, the method returns with the popup
                        // hidden, the textbox already set to the chosen squad and team still null.
                        if (teamHf == null || teamHd == null)
                            return;
                        team = Team.getNeuesTeam(dbCon, turnierId, teamHf.getHundefuehrerIdAttr().intValue(), teamHd.getHundeIdAttr().intValue());
                    }

                    // A team moving to another squad gives up its old section.
                    if (!tbTeamCscMannschaft.Text.Equals(team.getCscMannschaftAttr().toString()))
                        team.getCscSectionAttr().setValue(0);
                    // The squad name and the CSC flag are set before the free-section search, so
                    // in the full case the team keeps them with section 0.
                    team.getCscMannschaftAttr().setValue(tbTeamCscMannschaft.Text);
                    team.getCscAttr().setValue(1);

                    // Sections are probed from 3 down to 1 and each free one overwrites the last,
                    // so the lowest free section wins. If section 1 is taken but 2 and 3 are free,
                    // the team gets 2. If all three are taken, a team already in this squad keeps
                    // its section.
                    if (Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 3, turnierId) == null)
                        team.getCscSectionAttr().setValue(3);
                    if (Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 2, turnierId) == null)
                        team.getCscSectionAttr().setValue(2);
                    if (Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 1, turnierId) == null)
                        team.getCscSectionAttr().setValue(1);

                    // Section 0 after the probes means all three sections were taken and the team
                    // was not already in this squad.
                    if (team.getCscSectionAttr().intValue() > 0)
                    {
                        team.getCscMannschaftAttr().setValue(tbTeamCscMannschaft.Text);
                        setCscAndShySections(team);
                    }
                    else
                    {
                        setCscAndShySections(team);
                        MessageBox.Show("Das Team kann der Mannschaft nicht hinzugefügt werden, da die Mannschaft bereits voll besetzt ist.");
                    }
                }
            }
            else 
            {
                
                // Any other key reloads the list with the squad names returned for the typed text
                // followed by %.
                ArrayList matchingMannschaften = Team.getTeamMannschaften(dbCon, "csc", tbTeamCscMannschaft.Text+"%", turnierId);
                // The list is cleared before the count test so a search with no result leaves it
                // empty.
                lbTeam.Items.Clear();
                if (matchingMannschaften.Count > 0)
                {
                    lbTeam.Items.Clear();
                    for (int i = 0; i < matchingMannschaften.Count; i++)
                    {
                        string mannschaft = matchingMannschaften[i].ToString();
                        lbTeam.Items.Add(mannschaft.Trim());
                    }
                    // The first match is preselected, so Enter without arrow keys takes it.
                    lbTeam.SelectedIndex = 0;
                    int height;
                    // The popup is placed just below whichever squad textbox raised the event and
                    // given its width; the offset adds the textbox position inside the group box
                    // to the group box position.
                    if (sender.Equals(tbTeamCscMannschaft))
                    {
                        Point loc = new Point(gbTeamCsc.Location.X + tbTeamCscMannschaft.Location.X, gbTeamCsc.Location.Y + tbTeamCscMannschaft.Location.Y + tbTeamCscMannschaft.Height);
                        lbTeam.Location = loc;
                        lbTeam.Width = tbTeamCscMannschaft.Width;
                    }
                    else if (sender.Equals(tbTeamShyMannschaft))
                    {
                        Point loc = new Point(gbTeamShy.Location.X + tbTeamShyMannschaft.Location.X, gbTeamShy.Location.Y + tbTeamShyMannschaft.Location.Y + tbTeamShyMannschaft.Height);
                        lbTeam.Location = loc;
                        lbTeam.Width = tbTeamShyMannschaft.Width;
                    }
                    // Each item takes 15 pixels plus 4 in all for the border, capped at 124.
                    // Example: 3 matches give 49, 8 give 124 by the formula, and 9 or more give
                    // 124 by the cap.
                    if (matchingMannschaften.Count * 15 > 120)
                    {
                        height = 124;
                    }
                    else
                    {
                        height = matchingMannschaften.Count * 15 + 4;
                    }
                    lbTeam.Height = height;
                    lbTeam.Visible = true;
                }
                else
                {
                    // With no match the typed name is a new squad, so all three sections are shown
                    // free.
                    lbTeam.Visible = false;
                    lTeamCscSek1HfName.Text = "unbesetzt";
                    lTeamCscSek1HundName.Text = "unbesetzt";
                    rbTeamCscSek1.Enabled = true;
                    rbTeamCscSek1.Checked = false;
                    lTeamCscSek2HfName.Text = "unbesetzt";
                    lTeamCscSek2HundName.Text = "unbesetzt";
                    rbTeamCscSek2.Enabled = true;
                    rbTeamCscSek2.Checked = false;
                    lTeamCscSek3HfName.Text = "unbesetzt";
                    lTeamCscSek3HundName.Text = "unbesetzt";
                    rbTeamCscSek3.Enabled = true;
                    rbTeamCscSek3.Checked = false;
                }

                // An existing member of the squad, searched from section 3 down, drives the redraw
                // and has its own section button checked. With no member, null is passed and the
                // typed name stays in the textbox.
                Team cscTeam = Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 3, turnierId);
                if (cscTeam == null)
                {
                    cscTeam = Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 2, turnierId);
                }
                if (cscTeam == null)
                {
                    cscTeam = Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 1, turnierId);
                }
                setCscAndShySections(cscTeam);
            }
        }

        /// <summary>
        /// SHY counterpart of the CSC handler, with two sections and the same key handling, team
        /// resolution and early return.
        /// </summary>
        private void tbTeamShyMannschaft_KeyUp(object sender, KeyEventArgs e)
        {
            lastSender = sender;

            // As in the CSC handler, Up on the first item or Down on the last falls through to the
            // final else and reruns the search.
            if (e.KeyValue == (int)Keys.Up && lbTeam.SelectedIndex > 0)
            {
                lbTeam.SelectedIndex = lbTeam.SelectedIndex - 1;
                lbTeam.Text = lbTeam.GetItemText(lbTeam.SelectedItem);
            }
            else if (e.KeyValue == (int)Keys.Down && lbTeam.Items.Count > (lbTeam.SelectedIndex + 1))
            {
                lbTeam.SelectedIndex = lbTeam.SelectedIndex + 1;
                lbTeam.Text = lbTeam.GetItemText(lbTeam.SelectedItem);
            }
            else if (e.KeyValue == (int)Keys.Escape)
            {
                lbTeam.Visible = false;
                lbTeam.Text = "";
            }
            else if (e.KeyValue == (int)Keys.Enter)
            {
                lbTeam.Visible = false;
                if (lbTeam.Items.Count > 0)
                {
                    //pattern: "^.*?\t" -
                    //entfernt alles bis zum ersten Tab einschl. Tab
                    tbTeamShyMannschaft.Text = Regex.Replace(lbTeam.GetItemText(lbTeam.SelectedItem ?? ""), @"^.*?\t", "");

                    // Same order as for CSC: the field, then the start number, then a new team
                    // from the handler name and chip number, or a silent return.
                    if (team == null)
                        team = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(lTeamStartnr.Text), turnierId);
                    if (team == null)
                    {
                        Hundefuehrer teamHf = Hundefuehrer.getHundefuehrerByName(dbCon, tbHfdVorname.Text, tbHfdName.Text, false);
                        Hund teamHd = Hund.getHundByChipNr(dbCon, tbHdChipNr.Text);
                        if (teamHf == null || teamHd == null)
                            return;
                        team = Team.getNeuesTeam(dbCon, turnierId, teamHf.getHundefuehrerIdAttr().intValue(), teamHd.getHundeIdAttr().intValue());
                    }

                    // A team moving to another squad gives up its old section.
                    if (!tbTeamShyMannschaft.Text.Equals(team.getShyMannschaftAttr().toString()))
                        team.getShySectionAttr().setValue(0);
                    // The name and SHY flag are set before the probes, so they stay set even when
                    // no section is free.
                    team.getShyMannschaftAttr().setValue(tbTeamShyMannschaft.Text);
                    team.getShyAttr().setValue(1);

                    // As with CSC, probing 2 then 1 leaves the lowest free section. If both are
                    // taken, a team already in this squad keeps its section.
                    if (Team.getTeamOfShySection(dbCon, tbTeamShyMannschaft.Text, 2, turnierId) == null)
                        team.getShySectionAttr().setValue(2);
                    if (Team.getTeamOfShySection(dbCon, tbTeamShyMannschaft.Text, 1, turnierId) == null)
                        team.getShySectionAttr().setValue(1);


                    if (team.getShySectionAttr().intValue() > 0)
                    {
                        team.getShyMannschaftAttr().setValue(tbTeamShyMannschaft.Text);
                        setCscAndShySections(team);
                    }
                    else
                    {
                        setCscAndShySections(team);
                        MessageBox.Show("Das Team kann der Mannschaft nicht hinzugefügt werden, da die Mannschaft bereits voll besetzt ist.");
                    }
                }
            }
            else
            {

                // The search passes "shy" where the CSC handler passes "csc", with the typed text
                // followed by %.
                ArrayList matchingMannschaften = Team.getTeamMannschaften(dbCon, "shy", tbTeamShyMannschaft.Text + "%", turnierId);
                lbTeam.Items.Clear();
                if (matchingMannschaften.Count > 0)
                {
                    lbTeam.Items.Clear();
                    for (int i = 0; i < matchingMannschaften.Count; i++)
                    {
                        string mannschaft = matchingMannschaften[i].ToString();
                        lbTeam.Items.Add(mannschaft.Trim());
                    }
                    lbTeam.SelectedIndex = 0;
                    int height;
                    // Only the SHY textbox moves the popup here; any other sender leaves it where
                    // it last was.
                    if (sender.Equals(tbTeamShyMannschaft))
                    {
                        Point loc = new Point(gbTeamShy.Location.X + tbTeamShyMannschaft.Location.X, gbTeamShy.Location.Y + tbTeamShyMannschaft.Location.Y + tbTeamShyMannschaft.Height);
                        lbTeam.Location = loc;
                        lbTeam.Width = tbTeamShyMannschaft.Width;
                    }
                    // Same height rule as for CSC: 15 pixels per item plus 4, capped at 124.
                    if (matchingMannschaften.Count * 15 > 120)
                    {
                        height = 124;
                    }
                    else
                    {
                        height = matchingMannschaften.Count * 15 + 4;
                    }
                    lbTeam.Height = height;
                    lbTeam.Visible = true;
                }
                else
                {
                    // With no match both SHY sections are shown free.
                    lbTeam.Visible = false;
                    lTeamShySek1HfName.Text = "unbesetzt";
                    lTeamShySek1HundName.Text = "unbesetzt";
                    rbTeamShySek1.Enabled = true;
                    rbTeamShySek1.Checked = false;
                    lTeamShySek2HfName.Text = "unbesetzt";
                    lTeamShySek2HundName.Text = "unbesetzt";
                    rbTeamShySek2.Enabled = true;
                    rbTeamShySek2.Checked = false;
                }

                // With no SHY section occupied, null is passed, which the SHY branch accepts.
                Team shyTeam = Team.getTeamOfShySection(dbCon, tbTeamShyMannschaft.Text, 2, turnierId);
                if (shyTeam == null)
                {
                    shyTeam = Team.getTeamOfShySection(dbCon, tbTeamShyMannschaft.Text, 1, turnierId);
                }
                setCscAndShySections(shyTeam);
            }
        }

        /// <summary>
        /// Shared CheckedChanged handler for the CSC and SHY section buttons; it writes the edited
        /// team's handler and dog names into the labels of the sender's section. With a known team
        /// the names come from the database; without one they come from the form's textboxes and
        /// only the CSC labels change.
        /// </summary>
        private void rbTeamCscShySektion_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;

            // The start-number lookup runs only when the label is not empty, which keeps
            // Convert.ToInt32 from getting an empty string.
            if (!lTeamStartnr.Text.Equals(""))
            {
                if (team == null)
                    team = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(lTeamStartnr.Text), turnierId);
            }

            if (team != null)
            {
                Hundefuehrer hf = Hundefuehrer.getHundefuehrerById(dbCon, team.getHundefuehrerIdAttr().intValue());
                Hund hund = Hund.getHundById(dbCon, team.getHundeIdAttr().intValue());

                // Names here read "Nachname Vorname" with a space, unlike the comma form written
                // by setCscAndShySections.
                string hfName = hf.getNachnameAttr().toString() + " " + hf.getVornameAttr().toString();
                string hundName = hund.getNameAttr().toString();

                // The CSC and SHY blocks are separate ifs, so both run when both events are
                // checked; each one only changes labels whose button is the sender.
                if (cbNTeamCSC.Checked)
                {
                    if (!tbTeamCscMannschaft.Text.Equals(""))
                    {
                        if (hf != null && hund != null)
                        {
                            if (sender.Equals(rbTeamCscSek1))
                            {
                                lTeamCscSek1HfName.Text = hfName;
                                lTeamCscSek1HundName.Text = hundName;
                            }
                            else if (sender.Equals(rbTeamCscSek2))
                            {
                                lTeamCscSek2HfName.Text = hfName;
                                lTeamCscSek2HundName.Text = hundName;
                            }
                            else if (sender.Equals(rbTeamCscSek3))
                            {
                                lTeamCscSek3HfName.Text = hfName;
                                lTeamCscSek3HundName.Text = hundName;
                            }
                        }
                    }
                    else
                    {
                        // With no squad name no section can be chosen, so the button is unchecked
                        // again.
                        MessageBox.Show("Bitte zuerst ein Mannschaft auswählen/erstellen.");
                        rb.Checked = false;
                    }
                }
                if (cbNTeamSHY.Checked)
                {
                    if (!tbTeamShyMannschaft.Text.Equals(""))
                    {
                        if (hf != null && hund != null)
                        {
                            if (sender.Equals(rbTeamShySek1))
                            {
                                lTeamShySek1HfName.Text = hfName;
                                lTeamShySek1HundName.Text = hundName;
                            }
                            else if (sender.Equals(rbTeamShySek2))
                            {
                                lTeamShySek2HfName.Text = hfName;
                                lTeamShySek2HundName.Text = hundName;
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Bitte zuerst ein Mannschaft auswählen/erstellen.");
                        rb.Checked = false;
                    }
                }
            }
            else
            {
                // Without a team the sender's CSC section shows the form's handler and dog names,
                // and the other two read "unbesetzt". A SHY button matches none of the three
                // tests, so then all three CSC sections read "unbesetzt".
                string hfName;

                if (sender.Equals(rbTeamCscSek1))
                    hfName = tbHfdName.Text + " " + tbHfdVorname.Text;
                else
                    hfName = "unbesetzt";

                lTeamCscSek1HfName.Text = hfName;

                if (sender.Equals(rbTeamCscSek2))
                    hfName = tbHfdName.Text + " " + tbHfdVorname.Text;
                else
                    hfName = "unbesetzt";

                lTeamCscSek2HfName.Text = hfName;

                if (sender.Equals(rbTeamCscSek3))
                    hfName = tbHfdName.Text + " " + tbHfdVorname.Text;
                else
                    hfName = "unbesetzt";

                lTeamCscSek3HfName.Text = hfName;

                string hundName;
                if (sender.Equals(rbTeamCscSek1))
                    hundName = tbHdName.Text;
                else
                    hundName = "unbesetzt";
                lTeamCscSek1HundName.Text = hundName;

                if (sender.Equals(rbTeamCscSek2))
                    hundName = tbHdName.Text;
                else
                    hundName = "unbesetzt";
                lTeamCscSek2HundName.Text = hundName;

                if (sender.Equals(rbTeamCscSek3))
                    hundName = tbHdName.Text;
                else
                    hundName = "unbesetzt";
                lTeamCscSek3HundName.Text = hundName;
            }
            // The completeness check runs on every path, after the labels have been updated.
            checkFieldsComplete();
        }
    #endregion
    }
}
