/*
 * Refreshes the competition-entry area whenever a team is picked, and always writes a fresh
 * per-team or per-squad summary into the rich text box. The discipline combo's text picks the
 * branch by substring tests in a fixed order: VK, DK, Jöring, Cross, Scooter, Geländelauf,
 * Hindernislauf, then Combinations or Shorty. Each branch keeps two selection combos on the same
 * index, reads the team's club and dog, and fetches the stored result for the tournament in
 * turnierId over dbCon. If no result exists, it creates one and saves it at once. A disqualified
 * result makes the handler step the start-number combo forward, and after the last team it shows a
 * message and calls itself with a null sender. Unless a branch returns early, focus ends in the
 * time mask box.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DBFramework;
using LanviTix;

namespace TimeTracker
{
    public partial class Form1 : Form
    {
        //-----------------------------------------------------------------------------
        // ComboBox-Eingabe Stratnummer Wettkampfteam
        //-----------------------------------------------------------------------------
        private void cbWkHf_SelectedIndexChanged(object sender, EventArgs e)
        {
            //-----------------------------------------------------------------------------
            // VierKampf
            //-----------------------------------------------------------------------------
            if (cbWkDisziplin.Text.IndexOf("VK") > -1)
            {
                // The VK and DK branches show the bonus group and bonus field, and the
                // Hindernislauf branch hides them. The other branches leave their visibility as it
                // was, so it stays as the last VK, DK or Hindernislauf selection set it.
                gbWkVkSonderpkt.Visible = true;
                tbWkBonuspkt.Visible = true;

                int iVerlaufId;
                // Derives the round number from the discipline text by the first match. "VK 1"
                // gives 1, "VK 2" gives 2 and "VK 3" gives 3. Any other VK text gives 4, which the
                // display code below treats as the sprint variant: it has no bonus column and adds
                // a CaniCross time line.
                if (cbWkDisziplin.Text.IndexOf("VK 1") > -1)
                    iVerlaufId = 1;
                else
                {
                    if (cbWkDisziplin.Text.IndexOf("VK 2") > -1)
                        iVerlaufId = 2;
                    else
                        iVerlaufId = cbWkDisziplin.Text.IndexOf("VK 3") > -1 ? 3 : 4;
                }
                // Synchronisation
                if (cbWkHf.SelectedIndex != cbWkStartNr.SelectedIndex)
                {
                    // Copies the index from the combo that raised the event into the other one, so
                    // the handler list and the start-number list point at the same entry. Setting
                    // SelectedIndex raises that combo's SelectedIndexChanged event. If this
                    // handler is attached there too, the nested call finds both indices equal and
                    // skips this block.
                    if (sender.Equals(cbWkHf))
                    {
                        cbWkStartNr.SelectedIndex = cbWkHf.SelectedIndex;
                    }
                    else
                    {
                        cbWkHf.SelectedIndex = cbWkStartNr.SelectedIndex;
                    }
                }

                // The start-number text must parse as an integer, or Convert.ToInt32 throws a
                // FormatException, for example on an empty box. A null return means no team holds
                // this start number in the current tournament. That case is handled below by
                // blanking the fields and returning after the summary box is cleared.
                Team currentTeam = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId);
                if (currentTeam != null)
                {
                    // Looks the team up again by the same start number to read the handler id and
                    // the dog id. These ids key the Hundefuehrer and Hund lookups that fill the
                    // club and dog-name boxes.
                    int iHundefuehrerId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                    int iHundId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundeIdAttr()).intValue();
                    tbWkVerein.Text = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundefuehrerId).getVereinAttr()).toString();
                    tbWkHund.Text = ((DBAttrString)Hund.getHundById(dbCon, iHundId).getNameAttr()).toString();
                    // The position counter is one-based against the item count. Selecting the
                    // third of twelve start numbers shows "3 / 12".
                    lWkTeamOfTeams.Text = string.Format("{0} / {1}", cbWkStartNr.SelectedIndex + 1, cbWkStartNr.Items.Count);

                    // Aktuelle Bonus-Übersicht
                    btnWkBonus.Enabled = (cbWkDisziplin.Text.IndexOf("VK 1") > -1 || iVerlaufId == 4) && cbWkDisziplin.Text.IndexOf("Hindernis") == -1 ? true : false;
                    // Hürdenlauf - 10 Punkte
                    if (cbWkDisziplin.Text.IndexOf("VK 1") > -1 && cbWkDisziplin.Text.IndexOf("Hürdenlauf") > -1)
                    {
                        // Only two cases keep the bonus entry live. "VK 1" with "Hürdenlauf"
                        // preloads 10 points, and "VK 1" with "Slalom" preloads 5. Every other VK
                        // text, including all rounds 2 to 4, shows 0 with the field and the bonus
                        // button disabled.
                        tbWkBonuspkt.Text = "10";
                        tbWkBonuspkt.Enabled = true;
                        btnWkBonus.Enabled = true;
                    }
                    else if (cbWkDisziplin.Text.IndexOf("VK 1") > -1 && cbWkDisziplin.Text.IndexOf("Slalom") > -1)
                    {
                        tbWkBonuspkt.Text = "5";
                        tbWkBonuspkt.Enabled = true;
                        btnWkBonus.Enabled = true;
                    }
                    else
                    {
                        tbWkBonuspkt.Text = "0";
                        tbWkBonuspkt.Enabled = false;
                        btnWkBonus.Enabled = false;
                    }
                }
                else
                {
                    // With no team behind the start number, the club, dog and counter are blanked
                    // and bonus entry is switched off, so no values from the previously shown team
                    // remain.
                    tbWkVerein.Text = "";
                    tbWkHund.Text = "";
                    lWkTeamOfTeams.Text = "0 / 0";
                    tbWkBonuspkt.Text = "0";
                    tbWkBonuspkt.Enabled = false;
                    btnWkBonus.Enabled = false; 
                }

                // Übersicht aktuelle Teamanzeige
                rtRunThsTeamConsumption.Clear();
                // The summary box is cleared and retitled before the null check. As a result, even
                // the early return for a missing team leaves an empty overview rather than the
                // previous team's data.
                gbWkSummarie.Text = "Übersicht aktuelles Team";

                // Returning here also skips the final focus step on mtbWkTime at the end of the
                // handler.
                if (currentTeam == null)
                    return;
                int iTeamId = currentTeam.getTeamIdAttr().intValue();
                // Fetches the stored result row for this tournament, team id and round number. A
                // null result means this team has no row yet for the selected round.
                VK teamResult = VK.getVkResultsByTurnierAndTeamId(dbCon, turnierId, iTeamId, iVerlaufId);
                if (teamResult == null)
                {
                    // The handler's gender and the age class from getAltersklasse are copied into
                    // the new row. The row then carries them without another lookup in
                    // Hundefuehrer.
                    int iHundeFuehrernId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                    string sGender = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundeFuehrernId).getGeschlechtAttr()).toString();
                    int iAgc = getAltersklasse(iHundeFuehrernId);
                    // Builds the missing row and fills in gender, age class and start number.
                    // Round 1 gets default bonuses of 10 for the hurdles and 5 for each slalom
                    // run; rounds 2 to 4 get 0 for all three.
                    teamResult = VK.getNeuesVkResult(dbCon, this.turnierId, iTeamId, iVerlaufId);
                    ((DBAttrString)teamResult.getGenderAttr()).setValue(sGender);
                    ((DBAttrInt)teamResult.getAltersklasseAttr()).setValue(iAgc);
                    teamResult.getStartNrAttr().setValue(((DBAttrInt)currentTeam.getStartnrAttr()).intValue());
                    ((DBAttrInt)teamResult.getBonusHuerdeAttr()).setValue((iVerlaufId <= 1) ? 10 : 0);
                    ((DBAttrInt)teamResult.getBonusSlalom1Attr()).setValue((iVerlaufId <= 1) ? 5 : 0);
                    ((DBAttrInt)teamResult.getBonusSlalom2Attr()).setValue((iVerlaufId <= 1) ? 5 : 0);
                    // Writes the new row before anything is displayed. The next selection of this
                    // team therefore finds it through getVkResultsByTurnierAndTeamId instead of
                    // creating another one.
                    teamResult.syncMitDB(dbCon);
                }

                // A disqualification value of 1 or more skips the display and the entry reset, and
                // falls through to the else branch that moves on to the next start number.
                if (teamResult != null && ((DBAttrInt)teamResult.getDisqualAttr()).intValue() < 1)
                {
                    // The summary is built only when the team is entered in at least one of VK
                    // rounds 1 to 3. A team entered in none still gets its entry fields reset
                    // below, but the overview stays empty.
                    if (((DBAttrInt)currentTeam.getVk1Attr()).intValue() > 0 || ((DBAttrInt)currentTeam.getVk2Attr()).intValue() > 0 || ((DBAttrInt)currentTeam.getVk3Attr()).intValue() > 0)
                    {
                        float fTime;
                        int iSec;
                        int iBonus;
                        int iPkt;
                        string sTyp = string.Format("{0}", iVerlaufId);
                        // The obedience points are read up front. They are printed only for rounds
                        // 1 to 3; the sprint layout for round 4 has no obedience line.
                        int iBonusObedience = ((DBAttrInt)teamResult.getPktGehorsamAttr()).intValue();
                        // Anzeige Team/Hundefuehrer
                        rtRunThsTeamConsumption.AppendText(string.Format("Team: {0}  {1} / {2}\n\n", cbWkStartNr.Text, cbWkHf.Text, tbWkHund.Text));

                        // Round 4 uses a header without the Bonus column. Rounds 1 to 3 put the
                        // round digit after "Vierkampf ", giving for example "Vierkampf 2".
                        if (iVerlaufId == 4)
                            rtRunThsTeamConsumption.AppendText("Sprint Vierkampf " + "\t\tRun\tLaufzeit\t\tFehler\n");
                        else
                            rtRunThsTeamConsumption.AppendText("Vierkampf " + sTyp + "\t\t\tRun\tLaufzeit\t\tFehler\tBonus\n");

                        // Hürdenlauf-Anzeige
                        fTime = ((DBAttrReal)teamResult.getZeitHuerde1Attr()).realValue();
                        // The bonus and points for the single hurdle run come from the same row as
                        // the time read just above.
                        iBonus = ((DBAttrInt)teamResult.getBonusHuerdeAttr()).intValue();
                        iPkt = ((DBAttrInt)teamResult.getPktHuerde1Attr()).intValue();
                        // A bonus below 10 has one digit, so two extra spaces keep it
                        // right-aligned under a two-digit bonus such as 10.
                        string sBonusHuerde = iBonus < 10 ? "  " : "";
                        // The padding for the time column depends on the value. A time under 10,
                        // such as 9.87, gets six spaces, and 12.34 gets five, so both end in the
                        // same column when printed with two decimals.
                        string sTimeHuerde = fTime < 10 ? "      " : "     ";

                        // Rounds 1 to 3 append the padded bonus after the error points. The sprint
                        // round prints only run number, time and points.
                        if (iVerlaufId < 4)
                            rtRunThsTeamConsumption.AppendText(string.Format("\tHürdenlauf:\t\t  1\t" + sTimeHuerde + "{0:f2}\t\t    {1}\t   {2}{3}\n\n", fTime, iPkt, sBonusHuerde, iBonus));
                        else
                            rtRunThsTeamConsumption.AppendText(string.Format("\tHürdenlauf:\t\t  1\t" + sTimeHuerde + "{0:f2}\t\t    {1}\n\n", fTime, iPkt));

                        // Slalom-Anzeige
                        fTime = ((DBAttrReal)teamResult.getZeitSlalom1Attr()).realValue();
                        // Slalom has two runs, each with its own time, points and bonus, read from
                        // separate attributes of the same result row.
                        float fTime2 = ((DBAttrReal)teamResult.getZeitSlalom2Attr()).realValue();
                        int iBonusS1 = ((DBAttrInt)teamResult.getBonusSlalom1Attr()).intValue();
                        int iBonusS2 = ((DBAttrInt)teamResult.getBonusSlalom2Attr()).intValue();
                        iPkt = ((DBAttrInt)teamResult.getPktSlalom1Attr()).intValue();
                        int iPkt2 = ((DBAttrInt)teamResult.getPktSlalom2Attr()).intValue();
                        // The padding variable is reused for every time column. It is recomputed
                        // from each run's own time right before that run's line is written.
                        sTimeHuerde = fTime < 10 ? "      " : "     ";

                        if (iVerlaufId < 4)
                        {
                            // Rounds 1 to 3 print both slalom runs, the second on an indented line
                            // without the discipline label. The sprint round prints only run 1 and
                            // no bonus.
                            rtRunThsTeamConsumption.AppendText(string.Format("\tSlalom:\t\t\t  1\t" + sTimeHuerde + "{0:f2}\t\t    {1}\t     {2:D}\n", fTime, iPkt, iBonusS1));
                            sTimeHuerde = fTime2 < 10 ? "      " : "     ";
                            rtRunThsTeamConsumption.AppendText(string.Format("\t\t\t\t  2\t" + sTimeHuerde + "{0:f2}\t\t    {1}\t     {2:D}\n\n", fTime2, iPkt2, iBonusS2));
                        }
                        else
                            rtRunThsTeamConsumption.AppendText(string.Format("\tSlalom:\t\t\t  1\t" + sTimeHuerde + "{0:f2}\t\t    {1}\t     \n\n", fTime, iPkt));

                        // Hindernislauf-Anzeige
                        fTime = ((DBAttrReal)teamResult.getZeitHindernis1Attr()).realValue();
                        // Hindernislauf also has two runs. Run 1 is printed for every round, and
                        // run 2 only inside the rounds 1 to 3 block below.
                        fTime2 = ((DBAttrReal)teamResult.getZeitHindernis2Attr()).realValue();
                        iPkt = ((DBAttrInt)teamResult.getPktHindernis1Attr()).intValue();
                        iPkt2 = ((DBAttrInt)teamResult.getPktHindernis2Attr()).intValue();
                        sTimeHuerde = fTime < 10 ? "      " : "     ";
                        rtRunThsTeamConsumption.AppendText(string.Format("\tHindernislauf:\t\t  1\t" + sTimeHuerde + "{0:f2}\t\t    {1}\n", fTime, iPkt));
                        sTimeHuerde = fTime2 < 10 ? "      " : "     ";

                        // Rounds 1 to 3 add the second obstacle run, then the obedience points,
                        // then set fonts. Fonts are applied only after all text is appended,
                        // because AppendText after a selection change would not keep the
                        // formatting in place.
                        if (iVerlaufId < 4)
                        {
                            rtRunThsTeamConsumption.AppendText(string.Format("\t\t\t\t  2\t" + sTimeHuerde + "{0:f2}\t\t    {1}\n\n", fTime2, iPkt2));
                            rtRunThsTeamConsumption.AppendText(string.Format("\tGehorsamsübung:\t\t\t\t\t  {0} Pkt.\n", iBonusObedience));
                            // Find returns the first index of the heading. Eleven characters cover
                            // "Vierkampf " plus the round digit, for example "Vierkampf 1", which
                            // is set bold italic.
                            rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Vierkampf "), 11);
                            rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold | FontStyle.Italic);
                            // Bolds everything from the "Team" header up to the start of the
                            // heading. The selection length is the distance between the two Find
                            // results, so the team line and the blank line after it become bold.
                            rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Team"), rtRunThsTeamConsumption.Find("Vierkampf") - rtRunThsTeamConsumption.Find("Team"));
                            rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold);
                        }
                        else
                        {
                            // The sprint time is truncated to whole seconds and split into minutes
                            // and seconds. For example, 754.8 becomes 754 seconds, that is 12
                            // minutes and 34 seconds, printed as "12:34" because d2 zero-pads the
                            // seconds.
                            iSec = (int)((DBAttrReal)teamResult.getZeitSprintVkAttr()).realValue();
                            int iMin = iSec / 60;
                            // The leading padding here is the one computed from the second
                            // obstacle run's time just above.
                            rtRunThsTeamConsumption.AppendText(string.Format("\n\n\tCaniCross:\t\t   \t" + sTimeHuerde + "{0}:{1:d2}\n", iMin, iSec - iMin * 60));

                            // Seventeen characters are exactly "Sprint Vierkampf ", including the
                            // trailing space, so the heading word is styled without the tab
                            // columns after it.
                            rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Sprint Vierkampf "), 17);
                            rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold | FontStyle.Italic);
                            rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Team"), rtRunThsTeamConsumption.Find("Sprint Vierkampf") - rtRunThsTeamConsumption.Find("Team"));
                            rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold);
                        }
                    }
                    // Clears the four obedience score boxes, their total and the obedience
                    // disqualification reason. The obedience save button starts disabled for each
                    // newly shown team.
                    tbWkGehorsam1.Text = "0";
                    tbWkGehorsam2.Text = "0";
                    tbWkGehorsam3.Text = "0";
                    tbWkGehorsam4.Text = "0";
                    tbWkGehorsamGesamt.Text = "0";
                    tbWkGhDis.Text = "";
                    tbWkGhDis.Enabled = false;
                    btnWkGehorsamSave.Enabled = false;

                    // Resets the run-entry fields to their neutral values. The time mask then
                    // starts at "0.00" and both disqualification reason boxes are empty and
                    // locked.
                    tbWkFehlerpkt.Text = "0";
                    tbWkVklDis.Text = "";
                    tbWkGlDis.Text = "";
                    tbWkVklDis.Enabled = false;
                    tbWkGlDis.Enabled = false;
                    mtbWkTime.Text = "0.00";
                }
                else
                {
                    // For a disqualified team the start-number combo moves one entry forward.
                    // Because setting SelectedIndex raises SelectedIndexChanged, the next team is
                    // loaded through this handler if it is attached to that combo.
                    if (cbWkStartNr.SelectedIndex + 1 < cbWkStartNr.Items.Count)
                    {
                        cbWkStartNr.SelectedIndex = cbWkStartNr.SelectedIndex + 1;

                    }
                    else if (sender != null)
                    {
                        // At the last entry the handler shows the last-team message and runs
                        // itself once more with a null sender. The sender != null guard keeps that
                        // nested call from showing the message again when it lands on the same
                        // case.
                        showMessageLastTeam();
                        cbWkHf_SelectedIndexChanged(null, null);
                    }
                }
            }
            //-----------------------------------------------------------------------------
            // DreiKampf
            //-----------------------------------------------------------------------------
            else if (cbWkDisziplin.Text.IndexOf("DK") > -1)
            {
                // DK mirrors the VK flow with three rounds and no sprint variant: it uses the DK
                // result and the Dk1 to Dk3 entry flags, and it has no obedience fields.
                gbWkVkSonderpkt.Visible = true;
                tbWkBonuspkt.Visible = true;

                int iVerlaufId;
                // "DK 1" gives round 1 and "DK 2" gives round 2. Any other DK text counts as round
                // 3.
                if (cbWkDisziplin.Text.IndexOf("DK 1") > -1)
                    iVerlaufId = 1;
                else
                    iVerlaufId = cbWkDisziplin.Text.IndexOf("DK 2") > -1 ? 2 : 3;
                // Synchronisation
                if (cbWkHf.SelectedIndex != cbWkStartNr.SelectedIndex)
                {
                    // Same index synchronisation as in the VK branch. The combo that raised the
                    // event wins.
                    if (sender.Equals(cbWkHf))
                    {
                        cbWkStartNr.SelectedIndex = cbWkHf.SelectedIndex;
                    }
                    else
                    {
                        cbWkHf.SelectedIndex = cbWkStartNr.SelectedIndex;
                    }
                }

                // Start-number lookup with the same parsing precondition and null handling as in
                // the VK branch.
                Team currentTeam = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId);
                if (currentTeam != null)
                {
                    int iHundefuehrerId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                    int iHundId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundeIdAttr()).intValue();
                    tbWkVerein.Text = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundefuehrerId).getVereinAttr()).toString();
                    tbWkHund.Text = ((DBAttrString)Hund.getHundById(dbCon, iHundId).getNameAttr()).toString();
                    // Shows the one-based position and the total number of start numbers, for
                    // example "1 / 8".
                    lWkTeamOfTeams.Text = string.Format("{0} / {1}", cbWkStartNr.SelectedIndex + 1, cbWkStartNr.Items.Count);

                    // Aktuelle Bonus-Übersicht
                    btnWkBonus.Enabled = cbWkDisziplin.Text.IndexOf("DK 1") > -1 && cbWkDisziplin.Text.IndexOf("Hindernis") == -1 ? true : false;
                    // Hürdenlauf - 10 Punkte
                    if (cbWkDisziplin.Text.IndexOf("DK 1") > -1 && cbWkDisziplin.Text.IndexOf("Hürdenlauf") > -1)
                    {
                        // As in VK, only round 1 hurdles (10 points) and round 1 slalom (5 points)
                        // leave bonus entry enabled. All other DK texts show 0 and lock the field
                        // and the button.
                        tbWkBonuspkt.Text = "10";
                        tbWkBonuspkt.Enabled = true;
                        btnWkBonus.Enabled = true;
                    }
                    else if (cbWkDisziplin.Text.IndexOf("DK 1") > -1 && cbWkDisziplin.Text.IndexOf("Slalom") > -1)
                    {
                        tbWkBonuspkt.Text = "5";
                        tbWkBonuspkt.Enabled = true;
                        btnWkBonus.Enabled = true;
                    }
                    else
                    {
                        tbWkBonuspkt.Text = "0";
                        tbWkBonuspkt.Enabled = false;
                        btnWkBonus.Enabled = false;
                    }
                }
                else
                {
                    // With no matching team, the fields are blanked and bonus entry is locked
                    // before the summary is cleared and the branch returns.
                    tbWkVerein.Text = "";
                    tbWkHund.Text = "";
                    lWkTeamOfTeams.Text = "0 / 0";
                    tbWkBonuspkt.Text = "0";
                    tbWkBonuspkt.Enabled = false;
                    btnWkBonus.Enabled = false;
                }

                // Übersicht aktuelle Teamanzeige
                rtRunThsTeamConsumption.Clear();
                gbWkSummarie.Text = "Übersicht aktuelles Team";
                if (currentTeam == null)
                    return;
                int iTeamId = currentTeam.getTeamIdAttr().intValue();
                // Looks up the result row keyed by tournament, team and DK round. A null result
                // leads to the creation of a row with the same defaults as in VK.
                DK teamResult = DK.getDkResultsByTurnierAndTeamId(dbCon, turnierId, iTeamId, iVerlaufId);
                if (teamResult == null)
                {
                    int iHundeFuehrernId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                    string sGender = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundeFuehrernId).getGeschlechtAttr()).toString();
                    int iAgc = getAltersklasse(iHundeFuehrernId);
                    // The new row copies gender, age class and start number. Round 1 gets the
                    // 10/5/5 bonus defaults and later rounds get 0. It is saved at once so the
                    // next lookup finds it.
                    teamResult = DK.getNeuesDkResult(dbCon, this.turnierId, iTeamId, iVerlaufId);
                    ((DBAttrString)teamResult.getGenderAttr()).setValue(sGender);
                    ((DBAttrInt)teamResult.getAltersklasseAttr()).setValue(iAgc);
                    teamResult.getStartNrAttr().setValue(((DBAttrInt)currentTeam.getStartnrAttr()).intValue());
                    ((DBAttrInt)teamResult.getBonusHuerdeAttr()).setValue((iVerlaufId <= 1) ? 10 : 0);
                    ((DBAttrInt)teamResult.getBonusSlalom1Attr()).setValue((iVerlaufId <= 1) ? 5 : 0);
                    ((DBAttrInt)teamResult.getBonusSlalom2Attr()).setValue((iVerlaufId <= 1) ? 5 : 0);
                    teamResult.syncMitDB(dbCon);
                }

                // Disqualified rows skip the display and move to the next start number, exactly as
                // in the VK branch.
                if (teamResult != null && ((DBAttrInt)teamResult.getDisqualAttr()).intValue() < 1)
                {
                    // The overview is built only if the team is entered in any DK round. The entry
                    // reset below runs either way for a non-disqualified row.
                    if (((DBAttrInt)currentTeam.getDk1Attr()).intValue() > 0 || ((DBAttrInt)currentTeam.getDk2Attr()).intValue() > 0 || ((DBAttrInt)currentTeam.getDk3Attr()).intValue() > 0)
                    {
                        string sTyp = string.Format("{0}", iVerlaufId);

                        string sTime;
                        string sTime2;
                        string sTimeHuerde;
                        string sBonusHuerde;
                        int iBonusHuerde;
                        int iPkt;
                        int iBonusS1;
                        int iBonusS2;
                        int iPkt2;
                        // Anzeige Team/Hundefuehrer
                        rtRunThsTeamConsumption.AppendText(string.Format("Team: {0}  {1} / {2}\n\n", cbWkStartNr.Text, cbWkHf.Text, tbWkHund.Text));

                        // Unlike VK round 4, every DK round prints the Bonus column. The header
                        // shows the round digit after "Dreikampf ".
                        rtRunThsTeamConsumption.AppendText("Dreikampf " + sTyp + "\t\t\tRun\tLaufzeit\t\tFehler\tBonus\n");
                        // Hürdenlauf-Anzeige
                        sTime = Regex.Replace(((DBAttrReal)teamResult.getZeitHuerde1Attr()).toString(), "00:00:00", "0.00");
                        iBonusHuerde = ((DBAttrInt)teamResult.getBonusHuerdeAttr()).intValue();
                        iPkt = ((DBAttrInt)teamResult.getPktHuerde1Attr()).intValue();
                        sBonusHuerde = iBonusHuerde < 10 ? "  " : "";
                        // The DK layout works on the text form of each time, not on the float. Any
                        // "00:00:00" in that text is first replaced by "0.00". The padding then
                        // depends on the text length: 4 characters such as "9.87" get six spaces,
                        // 5 characters such as "12.34" get five, and any other length gets three.
                        if (sTime.Length == 4)
                            sTimeHuerde = "      ";
                        else if (sTime.Length == 5)
                            sTimeHuerde = "     ";
                        else
                            sTimeHuerde = "   ";
                        // The hurdle line prints the time text as it is, followed by the points
                        // and the bonus. A bonus below 10 is padded by two spaces so it lines up
                        // with 10.
                        rtRunThsTeamConsumption.AppendText(string.Format("\tHürdenlauf:\t\t  1\t" + sTimeHuerde + "{0}\t\t    {1}\t   {2}{3}\n\n", sTime, iPkt, sBonusHuerde, iBonusHuerde));

                        // Slalom-Anzeige
                        sTime = Regex.Replace(((DBAttrReal)teamResult.getZeitSlalom1Attr()).toString(), "00:00:00", "0.00");
                        // Both slalom times go through the same "00:00:00" replacement before
                        // their lengths set the padding.
                        sTime2 = Regex.Replace(((DBAttrReal)teamResult.getZeitSlalom2Attr()).toString(), "00:00:00", "0.00");
                        iBonusS1 = ((DBAttrInt)teamResult.getBonusSlalom1Attr()).intValue();
                        iBonusS2 = ((DBAttrInt)teamResult.getBonusSlalom2Attr()).intValue();
                        iPkt = ((DBAttrInt)teamResult.getPktSlalom1Attr()).intValue();
                        iPkt2 = ((DBAttrInt)teamResult.getPktSlalom2Attr()).intValue();
                        if (sTime.Length == 4)
                            sTimeHuerde = "      ";
                        else if (sTime.Length == 5)
                            sTimeHuerde = "     ";
                        else
                            sTimeHuerde = "   ";
                        // Run 1 of the slalom carries the label. Its padding comes from the first
                        // time's text length.
                        rtRunThsTeamConsumption.AppendText(string.Format("\tSlalom:\t\t\t  1\t" + sTimeHuerde + "{0}\t\t    {1}\t     {2:D}\n", sTime, iPkt, iBonusS1));
                        // Run 2 gets its own padding from the second time's text length, so a
                        // longer second time is not misaligned by the first one's spacing.
                        if (sTime2.Length == 4)
                            sTimeHuerde = "      ";
                        else if (sTime2.Length == 5)
                            sTimeHuerde = "     ";
                        else
                            sTimeHuerde = "   ";
                        sTimeHuerde = Regex.Replace(sTimeHuerde, "00:00:00", "0.00");
                        // The second slalom line leaves the label column empty and prints the
                        // second run's points and bonus.
                        rtRunThsTeamConsumption.AppendText(string.Format("\t\t\t\t  2\t" + sTimeHuerde + "{0}\t\t    {1}\t     {2:D}\n\n", sTime2, iPkt2, iBonusS2));

                        // Hindernislauf-Anzeige
                        sTime = Regex.Replace(((DBAttrReal)teamResult.getZeitHindernis1Attr()).toString(), "00:00:00", "0.00");
                        // The obstacle times use the same text conversion and length-based padding
                        // as the hurdle and slalom lines, but the lines have no bonus column.
                        sTime2 = Regex.Replace(((DBAttrReal)teamResult.getZeitHindernis2Attr()).toString(), "00:00:00", "0.00");
                        iPkt = ((DBAttrInt)teamResult.getPktHindernis1Attr()).intValue();
                        iPkt2 = ((DBAttrInt)teamResult.getPktHindernis2Attr()).intValue();
                        if (sTime.Length == 4)
                            sTimeHuerde = "      ";
                        else if (sTime.Length == 5)
                            sTimeHuerde = "     ";
                        else
                            sTimeHuerde = "   ";

                        // Run 1 of Hindernislauf. Run 2 follows on its own line with a blank line
                        // after it.
                        rtRunThsTeamConsumption.AppendText(string.Format("\tHindernislauf:\t\t  1\t" + sTimeHuerde + "{0}\t\t    {1}\n", sTime, iPkt));
                        if (sTime2.Length == 4)
                            sTimeHuerde = "      ";
                        else if (sTime2.Length == 5)
                            sTimeHuerde = "     ";
                        else
                            sTimeHuerde = "   ";
                        rtRunThsTeamConsumption.AppendText(string.Format("\t\t\t\t  2\t" + sTimeHuerde + "{0}\t\t    {1}\n\n", sTime2, iPkt2));

                        // Eleven characters cover "Dreikampf " plus the round digit, for example
                        // "Dreikampf 3", which is styled bold italic.
                        rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Dreikampf "), 11);
                        rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold | FontStyle.Italic);
                        // The bold span runs from the first "Team" to the first "Dreikampf", which
                        // covers the team header block.
                        rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Team"), rtRunThsTeamConsumption.Find("Dreikampf") - rtRunThsTeamConsumption.Find("Team"));
                        rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold);
                    }
                    // DK resets only the run-entry fields. It has no obedience boxes to clear,
                    // unlike VK.
                    tbWkFehlerpkt.Text = "0";
                    tbWkVklDis.Text = "";
                    tbWkGlDis.Text = "";
                    tbWkVklDis.Enabled = false;
                    tbWkGlDis.Enabled = false;
                    mtbWkTime.Text = "0.00";
                }
                else
                {
                    // Disqualified DK rows advance to the next start number. At the end of the
                    // list they trigger the last-team message, guarded by a non-null sender as in
                    // VK.
                    if (cbWkStartNr.SelectedIndex + 1 < cbWkStartNr.Items.Count)
                    {
                        cbWkStartNr.SelectedIndex = cbWkStartNr.SelectedIndex + 1;

                    }
                    else if (sender != null)
                    {
                        showMessageLastTeam();
                        cbWkHf_SelectedIndexChanged(null, null);
                    }
                }
            }
            //-----------------------------------------------------------------------------
            // BikeJöring
            //-----------------------------------------------------------------------------
            else if (cbWkDisziplin.Text.IndexOf("Jöring") > -1)
            {

                // Synchronisation
                if (cbWkHf.SelectedIndex != cbWkStartNr.SelectedIndex)
                {
                    // BikeJöring has no bonus handling. It leaves the visibility of the bonus
                    // group as an earlier VK, DK or Hindernislauf selection set it.
                    if (sender.Equals(cbWkHf))
                    {
                        cbWkStartNr.SelectedIndex = cbWkHf.SelectedIndex;
                    }
                    else
                    {
                        cbWkHf.SelectedIndex = cbWkStartNr.SelectedIndex;
                    }
                }

                // Start-number lookup; when no team is found, club, dog and counter are blanked
                // and the branch returns once the summary box is cleared.
                Team currentTeam = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId);
                if (currentTeam != null)
                {
                    int iHundefuehrerId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                    int iHundId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundeIdAttr()).intValue();
                    tbWkVerein.Text = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundefuehrerId).getVereinAttr()).toString();
                    tbWkHund.Text = ((DBAttrString)Hund.getHundById(dbCon, iHundId).getNameAttr()).toString();
                    // The counter shows the one-based index over the item count, for example "4 /
                    // 10".
                    lWkTeamOfTeams.Text = string.Format("{0} / {1}", cbWkStartNr.SelectedIndex + 1, cbWkStartNr.Items.Count);
                }
                else
                {
                    tbWkVerein.Text = "";
                    tbWkHund.Text = "";
                    lWkTeamOfTeams.Text = "0 / 0";
                }

                // Übersicht aktuelle Teamanzeige
                rtRunThsTeamConsumption.Clear();
                gbWkSummarie.Text = "Übersicht aktuelles Team";

                if (currentTeam == null)
                    return;
                int iTeamId = currentTeam.getTeamIdAttr().intValue();
                // The GL row is keyed by tournament and team only, without a round. The sprint,
                // short and long variants read different time attributes of that one row.
                GL teamResult = GL.getResultByTurnierAndTeamId(dbCon, turnierId, iTeamId);
                if (teamResult == null)
                {
                    int iHundeFuehrernId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                    string sGender = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundeFuehrernId).getGeschlechtAttr()).toString();
                    int iAgc = getAltersklasse(iHundeFuehrernId);
                    // Creates the missing GL row with gender, age class and start number, and
                    // saves it immediately. No bonus defaults are set for this row.
                    teamResult = GL.getNewResult(dbCon, turnierId, iTeamId);
                    ((DBAttrString)teamResult.getGenderAttr()).setValue(sGender);
                    ((DBAttrInt)teamResult.getAltersklasseAttr()).setValue(iAgc);
                    teamResult.getStartNrAttr().setValue(((DBAttrInt)currentTeam.getStartnrAttr()).intValue());
                    teamResult.syncMitDB(dbCon);
                }

                // Übersicht aktuelle Teamanzeige
                if (teamResult != null)
                {
                    // Entry in this discipline is taken from the team's Cc flag. The same flag
                    // gates the CaniCross and DogScooter branches.
                    if (((DBAttrInt)currentTeam.getCcAttr()).intValue() > 0)
                    {
                        string discipline;
                        // Picks the label by the first match: text containing "Sprint" gives
                        // "Sprint", then "Kurz" gives "Kurz", and anything else is labelled
                        // "Lang".
                        if (cbWkDisziplin.Text.IndexOf("Sprint") > -1)
                            discipline = "Sprint";
                        else
                            discipline = cbWkDisziplin.Text.IndexOf("Kurz") > -1 ? "Kurz" : "Lang";
                        // Picks the matching time attribute in the same order: Bjs for Sprint, Bjk
                        // for Kurz, and Bjl otherwise.
                        float fTime;
                        // Anzeige Team/Hundefuehrer
                        if (cbWkDisziplin.Text.IndexOf("Sprint") > -1)
                            fTime = ((DBAttrReal)teamResult.getZeitBjsAttr()).realValue();
                        else
                            fTime = cbWkDisziplin.Text.IndexOf("Kurz") > -1 ? ((DBAttrReal)teamResult.getZeitBjkAttr()).realValue() : ((DBAttrReal)teamResult.getZeitBjlAttr()).realValue();

                        // Truncates to whole seconds, then splits. For 187.6 the result is 187
                        // seconds, 3 minutes and 7 seconds remaining, printed later as "3:07".
                        int iSec = (int)fTime;
                        int iMin = iSec / 60;
                        rtRunThsTeamConsumption.AppendText(string.Format("Team: {0}  {1} / {2}\n\n", cbWkStartNr.Text, cbWkHf.Text, tbWkHund.Text));

                        rtRunThsTeamConsumption.AppendText("BikeJöring " + discipline + "\t\t\tLaufzeit (mm:ss)\n");
                        // The heading is selected from the start of "BikeJöring " for the
                        // discipline label's length plus ten characters, then styled bold italic.
                        rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("BikeJöring "), discipline.Length + 10);
                        rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold | FontStyle.Italic);
                        // Everything from the "Team" header to the BikeJöring heading is set bold.
                        rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Team"), rtRunThsTeamConsumption.Find("BikeJöring") - rtRunThsTeamConsumption.Find("Team"));
                        rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold);

                        // A non-disqualified row prints the run time in minutes and seconds and
                        // clears the reason box. A disqualified row prints "Dis/Abbruch" and shows
                        // the stored reason.
                        if (((DBAttrInt)teamResult.getDisqualAttr()).intValue() < 1)
                        {
                            rtRunThsTeamConsumption.AppendText(string.Format("\t\t\t\t\t{0}:{1:d2}\n", iMin, iSec - iMin * 60));
                            tbWkGlDis.Text = "";
                        }
                        else
                        {
                            rtRunThsTeamConsumption.AppendText("\t\t\t\t\tDis/Abbruch\n");
                            tbWkGlDis.Text = ((DBAttrString)teamResult.getDisGrundAttr()).toString();
                        }

                        // The reason box stays locked whatever branch was taken. The lap-time mask
                        // is reset to "0:00", focused and fully selected so a new entry overwrites
                        // it.
                        tbWkGlDis.Enabled = false;
                        tbWkGlDis.Enabled = false;
                        mtbWkGlLaufzeit.Text = "0:00";
                        mtbWkGlLaufzeit.Focus();
                        mtbWkGlLaufzeit.SelectAll();
                    }
                }
                else
                {
                    // This branch runs only when no result row could be obtained. It then steps to
                    // the next start number, or after the last one shows the message and re-runs
                    // with a null sender.
                    if (cbWkStartNr.SelectedIndex + 1 < cbWkStartNr.Items.Count)
                    {
                        cbWkStartNr.SelectedIndex = cbWkStartNr.SelectedIndex + 1;

                    }
                    else
                    {
                        showMessageLastTeam();
                        cbWkHf_SelectedIndexChanged(null, null);
                    }
                }
            }
            //-----------------------------------------------------------------------------
            // CaniCross
            //-----------------------------------------------------------------------------
            else if (cbWkDisziplin.Text.IndexOf("Cross") > -1)
            {

                // Synchronisation
                if (cbWkHf.SelectedIndex != cbWkStartNr.SelectedIndex)
                {
                    // Index synchronisation between the handler and start-number combos, identical
                    // to the other single-team branches.
                    if (sender.Equals(cbWkHf)) // ComboBox Hundeführer
                    {
                        cbWkStartNr.SelectedIndex = cbWkHf.SelectedIndex;
                    }
                    else  // ComboBox Startnummer
                    {
                        cbWkHf.SelectedIndex = cbWkStartNr.SelectedIndex;
                    }
                }
                // Same team lookup and field filling as in BikeJöring. The missing-team case also
                // zeroes and locks the bonus entry.
                Team currentTeam = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId);
                if (currentTeam != null)
                {
                    int iHundefuehrerId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                    int iHundId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundeIdAttr()).intValue();
                    tbWkVerein.Text = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundefuehrerId).getVereinAttr()).toString();
                    tbWkHund.Text = ((DBAttrString)Hund.getHundById(dbCon, iHundId).getNameAttr()).toString();
                    lWkTeamOfTeams.Text = string.Format("{0} / {1}", cbWkStartNr.SelectedIndex + 1, cbWkStartNr.Items.Count);
                }
                else
                {
                    tbWkVerein.Text = "";
                    tbWkHund.Text = "";
                    lWkTeamOfTeams.Text = "0 / 0";
                    tbWkBonuspkt.Text = "0";
                    tbWkBonuspkt.Enabled = false;
                    btnWkBonus.Enabled = false;
                }

                // Übersicht aktuelle Teamanzeige
                rtRunThsTeamConsumption.Clear();
                gbWkSummarie.Text = "Übersicht aktuelles Team";

                if (currentTeam == null)
                    return;
                int iTeamId = currentTeam.getTeamIdAttr().intValue();
                // CaniCross reads the same GL row per tournament and team that BikeJöring uses. It
                // creates and saves the row when it is missing.
                GL teamResult = GL.getResultByTurnierAndTeamId(dbCon, turnierId, iTeamId);
                if (teamResult == null)
                {
                    int iHundeFuehrernId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                    string sGender = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundeFuehrernId).getGeschlechtAttr()).toString();
                    int iAgc = getAltersklasse(iHundeFuehrernId);
                    teamResult = GL.getNewResult(dbCon, turnierId, iTeamId);
                    ((DBAttrString)teamResult.getGenderAttr()).setValue(sGender);
                    ((DBAttrInt)teamResult.getAltersklasseAttr()).setValue(iAgc);
                    teamResult.getStartNrAttr().setValue(((DBAttrInt)currentTeam.getStartnrAttr()).intValue());
                    teamResult.syncMitDB(dbCon);
                }

                // Übersicht aktuelle Teamanzeige
                if (teamResult != null)
                {
                    // The Cc entry flag decides whether any CaniCross summary is written. With the
                    // flag at 0 the box stays empty after the clear above.
                    if (((DBAttrInt)currentTeam.getCcAttr()).intValue() > 0)
                    {
                        string discipline;
                        if (cbWkDisziplin.Text.IndexOf("Sprint") > -1)
                            discipline = "Sprint";
                        else
                            discipline = cbWkDisziplin.Text.IndexOf("Kurz") > -1 ? "Kurz" : "Lang";

                        // The time attribute follows the discipline label: Ccs for Sprint, Cck for
                        // Kurz, and Ccl otherwise.
                        float fTime;
                        // Anzeige Team/Hundefuehrer
                        if (cbWkDisziplin.Text.IndexOf("Sprint") > -1)
                            fTime = ((DBAttrReal)teamResult.getZeitCcsAttr()).realValue();
                        else
                            fTime = cbWkDisziplin.Text.IndexOf("Kurz") > -1 ? ((DBAttrReal)teamResult.getZeitCckAttr()).realValue() : ((DBAttrReal)teamResult.getZeitCclAttr()).realValue();

                        // Whole seconds are split into minutes and remaining seconds. For example,
                        // 62.9 becomes 62, printed as "1:02".
                        int iSec = (int)fTime;
                        int iMin = iSec / 60;
                        rtRunThsTeamConsumption.AppendText(string.Format("Team: {0}  {1} / {2}\n\n", cbWkStartNr.Text, cbWkHf.Text, tbWkHund.Text));

                        rtRunThsTeamConsumption.AppendText("CaniCross " + discipline + "\t\t\tLaufzeit (mm:ss)" + "\n");
                        // "CaniCross " is ten characters, so adding the label length selects
                        // exactly "CaniCross Sprint", "CaniCross Kurz" or "CaniCross Lang".
                        rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("CaniCross "), discipline.Length + 10);
                        rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold | FontStyle.Italic);
                        rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Team"), rtRunThsTeamConsumption.Find("CaniCross") - rtRunThsTeamConsumption.Find("Team"));
                        rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold);


                        // The disqualification value decides between the time line and
                        // "Dis/Abbruch" with the stored reason, as in the BikeJöring branch.
                        if (((DBAttrInt)teamResult.getDisqualAttr()).intValue() < 1)
                        {
                            rtRunThsTeamConsumption.AppendText(string.Format("\t\t\t\t\t{0}:{1:d2}\n", iMin, iSec - iMin * 60));
                            tbWkGlDis.Text = "";
                        }
                        else
                        {
                            rtRunThsTeamConsumption.AppendText("\t\t\t\t\tDis/Abbruch\n");
                            tbWkGlDis.Text = ((DBAttrString)teamResult.getDisGrundAttr()).toString();
                        }

                        // Same post-display reset as in BikeJöring: the reason box is locked and
                        // the lap-time mask is set to "0:00", focused and selected.
                        tbWkGlDis.Enabled = false;
                        tbWkGlDis.Enabled = false;
                        mtbWkGlLaufzeit.Text = "0:00";
                        mtbWkGlLaufzeit.Focus();
                        mtbWkGlLaufzeit.SelectAll();
                    }
                }
                else
                {
                    // Advance or last-team handling when no GL row is available.
                    if (cbWkStartNr.SelectedIndex + 1 < cbWkStartNr.Items.Count)
                    {
                        cbWkStartNr.SelectedIndex = cbWkStartNr.SelectedIndex + 1;

                    }
                    else
                    {
                        showMessageLastTeam();
                        cbWkHf_SelectedIndexChanged(null, null);
                    }
                }
            }
            //-----------------------------------------------------------------------------
            // DogScooter
            //-----------------------------------------------------------------------------
            else if (cbWkDisziplin.Text.IndexOf("Scooter") > -1)
            {

                // Synchronisation
                if (cbWkHf.SelectedIndex != cbWkStartNr.SelectedIndex)
                {
                    // DogScooter follows the CaniCross layout and uses the same GL row and the
                    // same Cc entry flag.
                    if (sender.Equals(cbWkHf)) // ComboBox Hundeführer
                    {
                        cbWkStartNr.SelectedIndex = cbWkHf.SelectedIndex;
                    }
                    else  // ComboBox Startnummer
                    {
                        cbWkHf.SelectedIndex = cbWkStartNr.SelectedIndex;
                    }
                }
                // Lookup and field filling for the selected start number. A missing team clears
                // the fields and returns after the summary reset.
                Team currentTeam = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId);
                if (currentTeam != null)
                {
                    int iHundefuehrerId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                    int iHundId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundeIdAttr()).intValue();
                    tbWkVerein.Text = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundefuehrerId).getVereinAttr()).toString();
                    tbWkHund.Text = ((DBAttrString)Hund.getHundById(dbCon, iHundId).getNameAttr()).toString();
                    lWkTeamOfTeams.Text = string.Format("{0} / {1}", cbWkStartNr.SelectedIndex + 1, cbWkStartNr.Items.Count);
                }
                else
                {
                    tbWkVerein.Text = "";
                    tbWkHund.Text = "";
                    lWkTeamOfTeams.Text = "0 / 0";
                    tbWkBonuspkt.Text = "0";
                    tbWkBonuspkt.Enabled = false;
                    btnWkBonus.Enabled = false;
                }

                // Übersicht aktuelle Teamanzeige
                rtRunThsTeamConsumption.Clear();
                gbWkSummarie.Text = "Übersicht aktuelles Team";

                if (currentTeam == null)
                    return;
                int iTeamId = currentTeam.getTeamIdAttr().intValue();
                // Fetches or creates the shared GL row for this team. A new row is saved with
                // gender, age class and start number.
                GL teamResult = GL.getResultByTurnierAndTeamId(dbCon, turnierId, iTeamId);
                if (teamResult == null)
                {
                    int iHundeFuehrernId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                    string sGender = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundeFuehrernId).getGeschlechtAttr()).toString();
                    int iAgc = getAltersklasse(iHundeFuehrernId);
                    teamResult = GL.getNewResult(dbCon, turnierId, iTeamId);
                    ((DBAttrString)teamResult.getGenderAttr()).setValue(sGender);
                    ((DBAttrInt)teamResult.getAltersklasseAttr()).setValue(iAgc);
                    teamResult.getStartNrAttr().setValue(((DBAttrInt)currentTeam.getStartnrAttr()).intValue());
                    teamResult.syncMitDB(dbCon);
                }

                // Übersicht aktuelle Teamanzeige
                if (teamResult != null)
                {
                    if (((DBAttrInt)currentTeam.getCcAttr()).intValue() > 0)
                    {
                        string discipline;
                        if (cbWkDisziplin.Text.IndexOf("Sprint") > -1)
                            discipline = "Sprint";
                        else
                            discipline = cbWkDisziplin.Text.IndexOf("Kurz") > -1 ? "Kurz" : "Lang";
                        // Time attribute by label: Dss for Sprint, Dsk for Kurz, and Dsl
                        // otherwise.
                        float fTime;
                        // Anzeige Team/Hundefuehrer
                        if (cbWkDisziplin.Text.IndexOf("Sprint") > -1)
                            fTime = ((DBAttrReal)teamResult.getZeitDssAttr()).realValue();
                        else
                            fTime = cbWkDisziplin.Text.IndexOf("Kurz") > -1 ? ((DBAttrReal)teamResult.getZeitDskAttr()).realValue() : ((DBAttrReal)teamResult.getZeitDslAttr()).realValue();

                        // Converts to whole minutes and seconds for the mm:ss output. For example,
                        // 305.4 is printed as "5:05".
                        int iSec = (int)fTime;
                        int iMin = iSec / 60;
                        rtRunThsTeamConsumption.AppendText(string.Format("Team: {0}  {1} / {2}\n\n", cbWkStartNr.Text, cbWkHf.Text, tbWkHund.Text));

                        rtRunThsTeamConsumption.AppendText("DogScooter " + discipline+"\t\t\tLaufzeit (mm:ss)\n");
                        // Selects from "DogScooter " for the label length plus ten characters and
                        // styles that span bold italic.
                        rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("DogScooter "), discipline.Length + 10);
                        rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold | FontStyle.Italic);
                        rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Team"), rtRunThsTeamConsumption.Find("DogScooter") - rtRunThsTeamConsumption.Find("Team"));
                        rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold);


                        // Prints the time, or "Dis/Abbruch" with the reason when the row is
                        // disqualified.
                        if (((DBAttrInt)teamResult.getDisqualAttr()).intValue() < 1)
                        {
                            rtRunThsTeamConsumption.AppendText(string.Format("\t\t\t\t\t{0}:{1:d2}\n", iMin, iSec - iMin * 60));
                            tbWkGlDis.Text = "";
                        }
                        else
                        {
                            rtRunThsTeamConsumption.AppendText("\t\t\t\t\tDis/Abbruch\n");
                            tbWkGlDis.Text = ((DBAttrString)teamResult.getDisGrundAttr()).toString();
                        }

                        // Locks the reason box and readies the lap-time mask for the next entry.
                        tbWkGlDis.Enabled = false;
                        tbWkGlDis.Enabled = false;
                        mtbWkGlLaufzeit.Text = "0:00";
                        mtbWkGlLaufzeit.Focus();
                        mtbWkGlLaufzeit.SelectAll();
                    }
                }
                else
                {
                    // Advance or last-team handling when no GL row is available.
                    if (cbWkStartNr.SelectedIndex + 1 < cbWkStartNr.Items.Count)
                    {
                        cbWkStartNr.SelectedIndex = cbWkStartNr.SelectedIndex + 1;

                    }
                    else
                    {
                        showMessageLastTeam();
                        cbWkHf_SelectedIndexChanged(null, null);
                    }
                }
            }
            //-----------------------------------------------------------------------------
            // Geländelauf
            //-----------------------------------------------------------------------------
            else if (cbWkDisziplin.Text.IndexOf("Geländelauf") > -1)
            {
                // Synchronisation
                if (cbWkHf.SelectedIndex != cbWkStartNr.SelectedIndex)
                {
                    // The Geländelauf branch first syncs the combos and verifies that a team
                    // exists. All display work happens in the blocks below.
                    if (sender.Equals(cbWkHf)) // ComboBox Hundeführer
                    {
                        cbWkStartNr.SelectedIndex = cbWkHf.SelectedIndex;
                    }
                    else  // ComboBox Startnummer
                    {
                        cbWkHf.SelectedIndex = cbWkStartNr.SelectedIndex;
                    }
                }
                // Every lookup in this branch uses the same start-number text. The team found here
                // therefore also stands behind the later currentTeam variables that are used
                // without their own null check.
                if (Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId) != null)
                {
                    int iHundefuehrerId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                    int iHundId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundeIdAttr()).intValue();
                    tbWkVerein.Text = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundefuehrerId).getVereinAttr()).toString();
                    tbWkHund.Text = ((DBAttrString)Hund.getHundById(dbCon, iHundId).getNameAttr()).toString();
                }
                else
                {
                    // With no team, the branch blanks the fields, clears the summary and returns
                    // at once. This skips the title update and the final focus step.
                    tbWkVerein.Text = "";
                    tbWkHund.Text = "";
                    lWkTeamOfTeams.Text = "0 / 0";
                    rtRunThsTeamConsumption.Clear();
                    return;
                }

                // Gelaendelauf
                if (cbWkDisziplin.Text.IndexOf("Gelände") > -1)
                {
                    // The distance comes from the discipline text: "1km" gives 1, then "2km" gives
                    // 2, and anything else gives 5.
                    int iAnzKM = cbWkDisziplin.Text.IndexOf("1km") > -1? 1 :
                                 cbWkDisziplin.Text.IndexOf("2km") > -1? 2 : 5;
                    // Synchronisation
                    if (cbWkHf.SelectedIndex != cbWkStartNr.SelectedIndex)
                    {
                        if (sender.Equals(cbWkHf)) // ComboBox Hundeführer
                        {
                            cbWkStartNr.SelectedIndex = cbWkHf.SelectedIndex;
                        }
                        else  // ComboBox Startnummer
                        {
                            cbWkHf.SelectedIndex = cbWkStartNr.SelectedIndex;
                        }
                    }
                    // After the synchronisation above this repeat finds the indices already equal.
                    // The team is then looked up again for the display.
                    Team currentTeam = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId);
                    if (currentTeam != null)
                    {
                        int iHundefuehrerId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                        int iHundId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundeIdAttr()).intValue();
                        tbWkVerein.Text = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundefuehrerId).getVereinAttr()).toString();
                        tbWkHund.Text = ((DBAttrString)Hund.getHundById(dbCon, iHundId).getNameAttr()).toString();
                        lWkTeamOfTeams.Text = string.Format("{0} / {1}", cbWkStartNr.SelectedIndex + 1, cbWkStartNr.Items.Count);
                    }
                    else
                    {
                        tbWkVerein.Text = "";
                        tbWkHund.Text = "";
                        lWkTeamOfTeams.Text = "0 / 0";
                        tbWkBonuspkt.Text = "0";
                        tbWkBonuspkt.Enabled = false;
                        btnWkBonus.Enabled = false;
                    }

                    // Übersicht aktuelle Teamanzeige
                    rtRunThsTeamConsumption.Clear();
                    gbWkSummarie.Text = "Übersicht aktuelles Team";

                    // The team id keys the GL row, the same row used by the BikeJöring, CaniCross
                    // and DogScooter branches.
                    int iTeamId = currentTeam.getTeamIdAttr().intValue();
                    GL teamResult = GL.getResultByTurnierAndTeamId(dbCon, turnierId, iTeamId);
                    if (teamResult == null)
                    {
                        int iHundeFuehrernId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                        string sGender = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundeFuehrernId).getGeschlechtAttr()).toString();
                        int iAgc = getAltersklasse(iHundeFuehrernId);
                        teamResult = GL.getNewResult(dbCon, turnierId, iTeamId);
                        ((DBAttrString)teamResult.getGenderAttr()).setValue(sGender);
                        ((DBAttrInt)teamResult.getAltersklasseAttr()).setValue(iAgc);
                        teamResult.getStartNrAttr().setValue(((DBAttrInt)currentTeam.getStartnrAttr()).intValue());
                        // A missing row is created with gender, age class and start number, and
                        // stored before display.
                        teamResult.syncMitDB(dbCon);
                    }

                    // Übersicht aktuelle Teamanzeige
                    if (teamResult != null)
                    {
                        // The summary is written when the team is entered in any of the 1, 2 or 5
                        // km runs.
                        if (((DBAttrInt)currentTeam.getGl1Attr()).intValue() > 0 || ((DBAttrInt)currentTeam.getGl2Attr()).intValue() > 0 || ((DBAttrInt)currentTeam.getGl5Attr()).intValue() > 0)
                        {
                            // Picks the first positive stored time in the order 1 km, 2 km, 5 km.
                            // This does not depend on iAnzKM, so a team with a 1 km time shows
                            // that time even under a 5 km heading.
                            float fTime;
                            // Anzeige Team/Hundefuehrer
                            if (((DBAttrReal)teamResult.getZeit1KmAttr()).realValue() > 0)
                                fTime = ((DBAttrReal)teamResult.getZeit1KmAttr()).realValue();
                            else if (((DBAttrReal)teamResult.getZeit2KmAttr()).realValue() > 0)
                                fTime = ((DBAttrReal)teamResult.getZeit2KmAttr()).realValue();
                            else
                                fTime = ((DBAttrReal)teamResult.getZeit5KmAttr()).realValue();

                            // Despite its name, iSec holds whole minutes here, and fTime is then
                            // reduced to the leftover seconds. For 125.4 stored seconds this gives
                            // 2 minutes and 5.4 seconds.
                            int iSec = (int)(fTime / 60);
                            if (((DBAttrReal)teamResult.getZeit1KmAttr()).realValue() > 0)
                                fTime = ((DBAttrReal)teamResult.getZeit1KmAttr()).realValue() - iSec * 60;
                            else if (((DBAttrReal)teamResult.getZeit2KmAttr()).realValue() > 0)
                                fTime = ((DBAttrReal)teamResult.getZeit2KmAttr()).realValue() - iSec * 60;
                            else
                                fTime = ((DBAttrReal)teamResult.getZeit5KmAttr()).realValue() - iSec * 60;
                            // The heading uses the distance from the discipline text, for example
                            // "Geländelauf 2km".
                            string sSprache = string.Format("{0}", iAnzKM);
                            rtRunThsTeamConsumption.AppendText(string.Format("Team: {0}  {1} / {2}\n\n", cbWkStartNr.Text, cbWkHf.Text, tbWkHund.Text));

                            rtRunThsTeamConsumption.AppendText("Geländelauf "+ sSprache +"km\t\t\tLaufzeit (mm:ss)\n");
                            // Fifteen characters cover "Geländelauf " plus a one-digit distance
                            // and "km", for example "Geländelauf 5km".
                            rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Geländelauf "), 15);
                            rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold | FontStyle.Italic);
                            rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Team"), rtRunThsTeamConsumption.Find("Geländelauf") - rtRunThsTeamConsumption.Find("Team"));
                            rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold);

                            if (((DBAttrInt)teamResult.getDisqualAttr()).intValue() < 1)
                            {
                                // The leftover seconds are truncated and zero-padded. For 2
                                // minutes and 5.4 seconds the output is "2:05".
                                rtRunThsTeamConsumption.AppendText(string.Format("\t\t\t\t\t{0}:{1:d2}\n", iSec, (int)fTime));
                                tbWkGlDis.Text = "";
                            }
                            else
                            {
                                rtRunThsTeamConsumption.AppendText("\t\t\t\t\tDis/Abbruch\n");
                                tbWkGlDis.Text = ((DBAttrString)teamResult.getDisGrundAttr()).toString();
                            }

                            // Locks the reason box and resets and focuses the lap-time mask for
                            // the next entry.
                            tbWkGlDis.Enabled = false;
                            tbWkGlDis.Enabled = false;
                            mtbWkGlLaufzeit.Text = "0:00";
                            mtbWkGlLaufzeit.Focus();
                            mtbWkGlLaufzeit.SelectAll();
                        }
                    }
                    else
                    {
                        // Steps to the next start number only when no GL row was obtained. At the
                        // end of the list it shows the message and re-runs with a null sender.
                        if (cbWkStartNr.SelectedIndex + 1 < cbWkStartNr.Items.Count)
                        {
                            int cnt = cbWkStartNr.SelectedIndex + 1;
                            cbWkStartNr.SelectedIndex = cnt;

                        }
                        else
                        {
                            showMessageLastTeam();
                            cbWkHf_SelectedIndexChanged(null, null);
                        }
                    }
                }
                // This test is true for every text that reached the Geländelauf branch. The
                // lookup, row creation and summary are therefore carried out once more, and the
                // summary box is cleared and rebuilt.
                if (cbWkDisziplin.Text.IndexOf("Gelände") > -1)
                {
                    int iAnzKM = cbWkDisziplin.Text.IndexOf("1km") > -1 ? 1 :
                                 cbWkDisziplin.Text.IndexOf("2km") > -1 ? 2 : 5;
                    // Synchronisation
                    if (cbWkHf.SelectedIndex != cbWkStartNr.SelectedIndex)
                    {
                        if (sender.Equals(cbWkHf)) // ComboBox Hundeführer
                        {
                            cbWkStartNr.SelectedIndex = cbWkHf.SelectedIndex;
                        }
                        else  // ComboBox Startnummer
                        {
                            cbWkHf.SelectedIndex = cbWkStartNr.SelectedIndex;
                        }
                    }
                    // The team is looked up again by the same start number, and the club, dog and
                    // counter are filled for it.
                    Team currentTeam = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId);
                    if (currentTeam != null)
                    {
                        int iHundefuehrerId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                        int iHundId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundeIdAttr()).intValue();
                        tbWkVerein.Text = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundefuehrerId).getVereinAttr()).toString();
                        tbWkHund.Text = ((DBAttrString)Hund.getHundById(dbCon, iHundId).getNameAttr()).toString();
                        lWkTeamOfTeams.Text = string.Format("{0} / {1}", cbWkStartNr.SelectedIndex + 1, cbWkStartNr.Items.Count);
                    }
                    else
                    {
                        tbWkVerein.Text = "";
                        tbWkHund.Text = "";
                        lWkTeamOfTeams.Text = "0 / 0";
                        tbWkBonuspkt.Text = "0";
                        tbWkBonuspkt.Enabled = false;
                        btnWkBonus.Enabled = false;
                    }

                    // Übersicht aktuelle Teamanzeige
                    rtRunThsTeamConsumption.Clear();
                    gbWkSummarie.Text = "Übersicht aktuelles Team";

                    int iTeamId = currentTeam.getTeamIdAttr().intValue();
                    // The GL row is fetched again and created if still missing. After the block
                    // above it normally exists already.
                    GL teamResult = GL.getResultByTurnierAndTeamId(dbCon, turnierId, iTeamId);
                    if (teamResult == null)
                    {
                        int iHundeFuehrernId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                        string sGender = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundeFuehrernId).getGeschlechtAttr()).toString();
                        int iAgc = getAltersklasse(iHundeFuehrernId);
                        teamResult = GL.getNewResult(dbCon, turnierId, iTeamId);
                        ((DBAttrString)teamResult.getGenderAttr()).setValue(sGender);
                        ((DBAttrInt)teamResult.getAltersklasseAttr()).setValue(iAgc);
                        teamResult.getStartNrAttr().setValue(((DBAttrInt)currentTeam.getStartnrAttr()).intValue());
                        teamResult.syncMitDB(dbCon);
                    }

                    // Übersicht aktuelle Teamanzeige
                    if (teamResult != null)
                    {
                        // Same entry test across the 1, 2 and 5 km flags as above.
                        if (((DBAttrInt)currentTeam.getGl1Attr()).intValue() > 0 || ((DBAttrInt)currentTeam.getGl2Attr()).intValue() > 0 || ((DBAttrInt)currentTeam.getGl5Attr()).intValue() > 0)
                        {
                            float fTime;
                            // Anzeige Team/Hundefuehrer
                            if (((DBAttrReal)teamResult.getZeit1KmAttr()).realValue() > 0)
                                fTime = ((DBAttrReal)teamResult.getZeit1KmAttr()).realValue();
                            else if (((DBAttrReal)teamResult.getZeit2KmAttr()).realValue() > 0)
                                fTime = ((DBAttrReal)teamResult.getZeit2KmAttr()).realValue();
                            else
                                fTime = ((DBAttrReal)teamResult.getZeit5KmAttr()).realValue();

                            // Same split as above: whole minutes go into iSec, and fTime keeps the
                            // remaining seconds.
                            int iSec = (int)(fTime / 60);
                            if (((DBAttrReal)teamResult.getZeit1KmAttr()).realValue() > 0)
                                fTime = ((DBAttrReal)teamResult.getZeit1KmAttr()).realValue() - iSec * 60;
                            else if (((DBAttrReal)teamResult.getZeit2KmAttr()).realValue() > 0)
                                fTime = ((DBAttrReal)teamResult.getZeit2KmAttr()).realValue() - iSec * 60;
                            else
                                fTime = ((DBAttrReal)teamResult.getZeit5KmAttr()).realValue() - iSec * 60;
                            string sSprache = string.Format("{0}", iAnzKM);
                            rtRunThsTeamConsumption.AppendText(string.Format("Team: {0}  {1} / {2}\n\n", cbWkStartNr.Text, cbWkHf.Text, tbWkHund.Text));

                            rtRunThsTeamConsumption.AppendText("Geländelauf " + sSprache + "km\t\t\tLaufzeit (mm:ss)\n");
                            // Styles the distance heading with the same fifteen-character span.
                            rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Geländelauf "), 15);
                            rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold | FontStyle.Italic);
                            rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Team"), rtRunThsTeamConsumption.Find("Geländelauf") - rtRunThsTeamConsumption.Find("Team"));
                            rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold);

                            // Time line or disqualification text with the stored reason.
                            if (((DBAttrInt)teamResult.getDisqualAttr()).intValue() < 1)
                            {
                                rtRunThsTeamConsumption.AppendText(string.Format("\t\t\t\t\t{0}:{1:d2}\n", iSec, (int)fTime));
                                tbWkGlDis.Text = "";
                            }
                            else
                            {
                                rtRunThsTeamConsumption.AppendText("\t\t\t\t\tDis/Abbruch\n");
                                tbWkGlDis.Text = ((DBAttrString)teamResult.getDisGrundAttr()).toString();
                            }

                            // Final reset of the reason box and the lap-time mask for this block.
                            tbWkGlDis.Enabled = false;
                            tbWkGlDis.Enabled = false;
                            mtbWkGlLaufzeit.Text = "0:00";
                            mtbWkGlLaufzeit.Focus();
                            mtbWkGlLaufzeit.SelectAll();
                        }
                    }
                    else
                    {
                        // Advance or last-team handling when no GL row is available.
                        if (cbWkStartNr.SelectedIndex + 1 < cbWkStartNr.Items.Count)
                        {
                            int cnt = cbWkStartNr.SelectedIndex + 1;
                            cbWkStartNr.SelectedIndex = cnt;

                        }
                        else
                        {
                            showMessageLastTeam();
                            cbWkHf_SelectedIndexChanged(null, null);
                        }
                    }
                }
            }
            //-----------------------------------------------------------------------------
            // Hindernislauf
            //-----------------------------------------------------------------------------
            else if (cbWkDisziplin.Text.IndexOf("Hindernislauf") > -1)
            {
                // Hindernislauf has no bonus column, so the bonus group and the bonus field are
                // hidden.
                gbWkVkSonderpkt.Visible = false;
                tbWkBonuspkt.Visible = false;

                // Synchronisation
                if (cbWkHf.SelectedIndex != cbWkStartNr.SelectedIndex)
                {
                    // Index synchronisation between the handler and start-number combos.
                    if (sender.Equals(cbWkHf)) // ComboBox Hundeführer
                    {
                        cbWkStartNr.SelectedIndex = cbWkHf.SelectedIndex;
                    }
                    else  // ComboBox Startnummer
                    {
                        cbWkHf.SelectedIndex = cbWkStartNr.SelectedIndex;
                    }
                }
                // The team found here is reused for the second field fill and for the result
                // lookup below.
                Team currentTeam = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId);
                if (currentTeam != null)
                {
                    int iHundefuehrerId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                    int iHundId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundeIdAttr()).intValue();
                    tbWkVerein.Text = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundefuehrerId).getVereinAttr()).toString();
                    tbWkHund.Text = ((DBAttrString)Hund.getHundById(dbCon, iHundId).getNameAttr()).toString();
                }
                else
                {
                    tbWkVerein.Text = "";
                    tbWkHund.Text = "";
                }
 
                // Synchronisation
                if (cbWkHf.SelectedIndex != cbWkStartNr.SelectedIndex)
                {
                    // After the first synchronisation the indices already match, so this block
                    // changes nothing in that case.
                    if (sender.Equals(cbWkHf)) // ComboBox Hundeführer
                    {
                        cbWkStartNr.SelectedIndex = cbWkHf.SelectedIndex;
                    }
                    else  // ComboBox Startnummer
                    {
                        cbWkHf.SelectedIndex = cbWkStartNr.SelectedIndex;
                    }
                }
                // Fills club and dog again and also sets the position counter. A missing team
                // additionally zeroes and locks the bonus entry.
                if (currentTeam != null)
                {
                    int iHundefuehrerId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                    int iHundId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundeIdAttr()).intValue();
                    tbWkVerein.Text = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundefuehrerId).getVereinAttr()).toString();
                    tbWkHund.Text = ((DBAttrString)Hund.getHundById(dbCon, iHundId).getNameAttr()).toString();
                    lWkTeamOfTeams.Text = string.Format("{0} / {1}", cbWkStartNr.SelectedIndex + 1, cbWkStartNr.Items.Count);
                }
                else
                {
                    tbWkVerein.Text = "";
                    tbWkHund.Text = "";
                    lWkTeamOfTeams.Text = "0 / 0";
                    tbWkBonuspkt.Text = "0";
                    tbWkBonuspkt.Enabled = false;
                    btnWkBonus.Enabled = false;
                }

                // Übersicht aktuelle Teamanzeige
                rtRunThsTeamConsumption.Clear();
                // The summary is cleared before the null check, so a missing team leaves an empty
                // box when the branch returns.
                gbWkSummarie.Text = "Übersicht aktuelles Team";

                if (currentTeam == null)
                    return;
                int iTeamId = currentTeam.getTeamIdAttr().intValue();
                // Looks up the HL row by tournament and team, without a round.
                HL teamResult = HL.getResultByTurnierAndTeamId(dbCon, turnierId, iTeamId);
                if (teamResult == null)
                {
                    int iHundeFuehrernId = ((DBAttrInt)Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), this.turnierId).getHundefuehrerIdAttr()).intValue();
                    string sGender = ((DBAttrString)Hundefuehrer.getHundefuehrerById(dbCon, iHundeFuehrernId).getGeschlechtAttr()).toString();
                    int iAgc = getAltersklasse(iHundeFuehrernId);
                    // A new HL row stores the gender through getGeschlechtAttr, together with age
                    // class and start number, and is saved at once.
                    teamResult = HL.getNewResult(dbCon, turnierId, iTeamId);
                    ((DBAttrString)teamResult.getGeschlechtAttr()).setValue(sGender);
                    ((DBAttrInt)teamResult.getAltersklasseAttr()).setValue(iAgc);
                    teamResult.getStartNrAttr().setValue(((DBAttrInt)currentTeam.getStartnrAttr()).intValue());
                    teamResult.syncMitDB(dbCon);
                }

                // Übersicht aktuelle Teamanzeige
                if (teamResult != null && ((DBAttrInt)currentTeam.getHlAttr()).intValue() > 0)
                {
                    // Reads both runs' times and error points for the two-line layout.
                    float fTime1 = ((DBAttrReal)teamResult.getZeitRun1Attr()).realValue();
                    float fTime2 = ((DBAttrReal)teamResult.getZeitRun2Attr()).realValue();
                    int iPkt1 = ((DBAttrInt)teamResult.getPktRun1Attr()).intValue();
                    int iPkt2 = ((DBAttrInt)teamResult.getPktRun2Attr()).intValue();
                    // Anzeige Team/Hundefuehrer
                    rtRunThsTeamConsumption.AppendText(string.Format("Team: {0}  {1} / {2}\n\n", cbWkStartNr.Text, cbWkHf.Text, tbWkHund.Text));

                    // Eight tabs lead to the column headers. The first fifteen characters,
                    // "Hindernislauf:" plus its following tab, are styled bold italic.
                    rtRunThsTeamConsumption.AppendText("Hindernislauf:" + "\t\t\t\tRun\tLaufzeit\t\tFehler\n");
                    rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Hindernis"), 15);
                    rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold | FontStyle.Italic);
                    // The bold span runs from the "Team" header to the "Hindernislauf:" heading.
                    rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Team"), rtRunThsTeamConsumption.Find("Hindernislauf:") - rtRunThsTeamConsumption.Find("Team"));
                    rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold);

                    // Non-disqualified rows print both runs. Times below 10 get six spaces of
                    // padding and others five, so 9.87 and 12.34 end in the same column.
                    if (((DBAttrInt)teamResult.getDisqualAttr()).intValue() < 1)
                    {
                        string sTimeHuerde = fTime1 < 10 ? "      " : "     ";
                        rtRunThsTeamConsumption.AppendText(string.Format("\t\t\t\t\t  1\t" + sTimeHuerde + "{0:f2}\t\t    {1}\n", fTime1, iPkt1));
                        sTimeHuerde = fTime2 < 10 ? "      " : "     ";
                        rtRunThsTeamConsumption.AppendText(string.Format("\t\t\t\t\t  2\t" + sTimeHuerde + "{0:f2}\t\t    {1}\n\n", fTime2, iPkt2));
                        tbWkVklDis.Text = "";
                    }
                    else
                    {
                        // Disqualified rows print "Dis/Abbruch" and put the stored reason into the
                        // reason box.
                        rtRunThsTeamConsumption.AppendText("\t\t\t\t\tDis/Abbruch\n");
                        tbWkGlDis.Text = ((DBAttrString)teamResult.getDisGrundAttr()).toString();
                    }

                    // The entry fields are reset after the display whether or not the row was
                    // disqualified. This includes clearing both reason boxes.
                    tbWkFehlerpkt.Text = "0";
                    tbWkVklDis.Text = "";
                    tbWkGlDis.Text = "";
                    tbWkVklDis.Enabled = false;
                    tbWkGlDis.Enabled = false;
                    mtbWkTime.Text = "0.00";
                }
                else
                {
                    // This else also runs when the team has no Hindernislauf entry, because that
                    // flag is part of the condition above. Such teams are skipped by stepping to
                    // the next start number.
                    if (cbWkStartNr.SelectedIndex + 1 < cbWkStartNr.Items.Count)
                    {
                        int cnt = cbWkStartNr.SelectedIndex + 1;
                        cbWkStartNr.SelectedIndex = cnt;

                    }
                    else
                    {
                        // At the last start number the handler shows the message and re-runs with
                        // a null sender.
                        showMessageLastTeam();
                        cbWkHf_SelectedIndexChanged(null, null);
                    }
                }
            }
            //-----------------------------------------------------------------------------
            // Combinations / Shorty
            //-----------------------------------------------------------------------------
            else if (cbWkDisziplin.Text.IndexOf("Combinations") > -1 || cbWkDisziplin.Text.IndexOf("Shorty") > -1)
            {
                // Synchronisation
                if (cbWkStartnrMannschaft.SelectedIndex != cbWkMannschaft.SelectedIndex) // Mannschaft
                {
                    // Squad disciplines keep a different pair of combos in step: the squad name
                    // and the squad start number.
                    if (sender.Equals(cbWkMannschaft)) // ComboBox Mannschaftname
                    {
                        cbWkStartnrMannschaft.SelectedIndex = cbWkMannschaft.SelectedIndex;

                    }
                    else  // ComboBox Startnummer
                    {
                        cbWkMannschaft.SelectedIndex = cbWkStartnrMannschaft.SelectedIndex;
                    }
                    // iRunden is one past the last section number. Combinations uses 4, so the
                    // loop visits sections 1 to 3. Shorty uses 3, so it visits sections 1 and 2.
                    int cnt;
                    int iRunden;
                    if (cbWkDisziplin.Text.IndexOf("Combinations") > -1)
                    {
                      iRunden = 4;
                      cnt = 1;
                    }
                    else
                    {
                      iRunden = 3;
                      cnt = 1;
                    }
                    // The do-while runs at least once. The section labels and the squad counter
                    // are refreshed only when the two squad combos had differed on entry.
                    do
                    {
                        Team currentTeam;
                        // Each section's team is looked up by squad name, section number and
                        // tournament, through the Combinations or the Shorty lookup.
                        if (cbWkDisziplin.Text.IndexOf("Combinations") > -1)
                            currentTeam = Team.getTeamOfCscSection(dbCon, cbWkMannschaft.Text, cnt, turnierId);
                        else
                            currentTeam = Team.getTeamOfShySection(dbCon, cbWkMannschaft.Text, cnt, turnierId);

                        // Every section team must exist, because its handler and dog ids are read
                        // without a null check.
                        int iHundefuehrerId = ((DBAttrInt)currentTeam.getHundefuehrerIdAttr()).intValue();
                        int iHundId = ((DBAttrInt)currentTeam.getHundeIdAttr()).intValue();
                        Hundefuehrer h = Hundefuehrer.getHundefuehrerById(dbCon, iHundefuehrerId);
                        Hund hh = Hund.getHundById(dbCon, iHundId);
                        // Names are shown as surname, a space, then first name, followed by " / "
                        // and the dog's name.
                        string sHf = ((DBAttrString)h.getNachnameAttr()).toString() + " " + ((DBAttrString)h.getVornameAttr()).toString();
                        string sH = ((DBAttrString)hh.getNameAttr()).toString();
                        // Sections 1 to 3 go to the labels lWkTeam1 to lWkTeam3. Shorty blanks the
                        // third label while filling section 2, because it has only two sections.
                        if (cnt == 1)
                        {
                            lWkTeam1.Text = sHf + " / " + sH;
                        }
                        else if (cnt == 2)
                        {
                            lWkTeam2.Text = sHf + " / " + sH;
                            if (cbWkDisziplin.Text.IndexOf("Shorty") > -1)
                            {
                                lWkTeam3.Text = "";
                            }
                        }
                        else if (cnt == 3)
                        {
                            lWkTeam3.Text = sHf + " / " + sH;
                        }
                        cnt++;
                    }
                    while (cnt < iRunden);
                    // The squad counter has no spaces around the slash, for example "2/5".
                    lWkMannschaftOfMannschaften.Text = string.Format("{0}/{1}", cbWkStartnrMannschaft.SelectedIndex + 1, cbWkStartnrMannschaft.Items.Count);
                }

                // Übersicht aktuelle Teamanzeige
                gbWkSummarie.Text = "Übersicht aktuelle Mannschaft";
                // The squad start-number text must parse as an integer. The result rows for
                // Combinations and Shorty are keyed by this number, not by a team id.
                int iStartnummer = Convert.ToInt32(cbWkStartnrMannschaft.Text);
                rtRunThsTeamConsumption.Clear();
                if (cbWkDisziplin.Text.IndexOf("Combinations") > -1)
                {
                    // The three section team ids are resolved on every call. They are written into
                    // the row only when a new row is created.
                    CSC cscResult = CSC.getResultByTurnierAndStartNr(dbCon, turnierId, iStartnummer);
                    int iTeamId1 = Team.getTeamOfCscSection(dbCon, cbWkMannschaft.Text, 1, turnierId).getTeamIdAttr().intValue();
                    int iTeamId2 = Team.getTeamOfCscSection(dbCon, cbWkMannschaft.Text, 2, turnierId).getTeamIdAttr().intValue();
                    int iTeamId3 = Team.getTeamOfCscSection(dbCon, cbWkMannschaft.Text, 3, turnierId).getTeamIdAttr().intValue();
                    if (cscResult == null)
                    {
                        // A missing squad row is created with its three section team ids and saved
                        // before display.
                        cscResult = CSC.getNewResult(dbCon, turnierId, iStartnummer);
                        ((DBAttrInt)cscResult.getTeamId1Attr()).setValue(iTeamId1);
                        ((DBAttrInt)cscResult.getTeamId2Attr()).setValue(iTeamId2);
                        ((DBAttrInt)cscResult.getTeamId3Attr()).setValue(iTeamId3);
                        cscResult.syncMitDB(dbCon);
                    }
                    // A disqualified or missing squad row leads to the else branch, which moves on
                    // to the next squad start number.
                    if (cscResult != null && ((DBAttrInt)cscResult.getDisqualAttr()).intValue() < 1)
                    {
                        // Each section's handler and dog are looked up separately to build the
                        // "Sektion" lines of the summary.
                        Team t1 = Team.getTeamById(dbCon, iTeamId1);
                        Team t2 = Team.getTeamById(dbCon, iTeamId2);
                        Team t3 = Team.getTeamById(dbCon, iTeamId3);
                        Hundefuehrer h = Hundefuehrer.getHundefuehrerById(dbCon, ((DBAttrInt)t1.getHundefuehrerIdAttr()).intValue());
                        Hund hh = Hund.getHundById(dbCon, ((DBAttrInt)t1.getHundeIdAttr()).intValue());
                        string sTeam = ((DBAttrString)h.getNachnameAttr()).toString() + " " + ((DBAttrString)h.getVornameAttr()).toString() + " / " + ((DBAttrString)hh.getNameAttr()).toString();
                        rtRunThsTeamConsumption.AppendText("Mannschaft:  " + cbWkMannschaft.Text + "\n\n");
                        rtRunThsTeamConsumption.AppendText("Teams:\t Sektion 1:\t" + sTeam + "\n");
                        h = Hundefuehrer.getHundefuehrerById(dbCon, ((DBAttrInt)t2.getHundefuehrerIdAttr()).intValue());
                        hh = Hund.getHundById(dbCon, ((DBAttrInt)t2.getHundeIdAttr()).intValue());
                        sTeam = ((DBAttrString)h.getNachnameAttr()).toString() + " " + ((DBAttrString)h.getVornameAttr()).toString() + " / " + ((DBAttrString)hh.getNameAttr()).toString();
                        rtRunThsTeamConsumption.AppendText("\t Sektion 2:\t" + sTeam + "\n");
                        h = Hundefuehrer.getHundefuehrerById(dbCon, ((DBAttrInt)t3.getHundefuehrerIdAttr()).intValue());
                        hh = Hund.getHundById(dbCon, ((DBAttrInt)t3.getHundeIdAttr()).intValue());
                        sTeam = ((DBAttrString)h.getNachnameAttr()).toString() + " " + ((DBAttrString)h.getVornameAttr()).toString() + " / " + ((DBAttrString)hh.getNameAttr()).toString();
                        rtRunThsTeamConsumption.AppendText("\t Sektion 3:\t" + sTeam + "\n\n");
                        // The run table has columns for run number, raw time, error points and the
                        // combined total from getGesamtzeit.
                        rtRunThsTeamConsumption.AppendText("\t\t\tRun\tLaufzeit\tFehler\t  Gesamt\n");
                        float fRunT1 = ((DBAttrReal)cscResult.getZeitRun1Attr()).realValue();
                        float fRunT2 = ((DBAttrReal)cscResult.getZeitRun2Attr()).realValue();
                        int iPkt1 = ((DBAttrInt)cscResult.getPktRun1Attr()).intValue();
                        int iPkt2 = ((DBAttrInt)cscResult.getPktRun2Attr()).intValue();
                        // getGesamtzeit is called with the other run's time and points set to zero
                        // to get a figure for each run. It is called with both runs for the squad
                        // total printed on the last line.
                        float fRun1 = getGesamtzeit(fRunT1, 0, iPkt1, 0);
                        float fRun2 = getGesamtzeit(0, fRunT2, 0, iPkt2);
                        // The raw times are printed with two decimals. The per-run totals, and the
                        // squad total below, use default float formatting.
                        rtRunThsTeamConsumption.AppendText(string.Format("\t\t\t  1\t\t{0:f2}\t    {1}\t   {2}\n", fRunT1, iPkt1, fRun1));
                        rtRunThsTeamConsumption.AppendText(string.Format("\t\t\t  2\t\t{0:f2}\t    {1}\t   {2}\n\n", fRunT2, iPkt2, fRun2));
                        rtRunThsTeamConsumption.AppendText(string.Format("Gesamtzeit:\t\t\t\t\t\t   {0}\n", getGesamtzeit(fRunT1, fRunT2, iPkt1, iPkt2)));
                        // "Mannschaft:" is eleven characters and "Teams:" six, so each Select
                        // covers exactly its label for bold italic.
                        rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Mannschaft:"), 11);
                        rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold | FontStyle.Italic);
                        rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Teams:\t"), 6);
                        rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold | FontStyle.Italic);
                        int iStart = rtRunThsTeamConsumption.Find("Run\t");
                        int iEnd = rtRunThsTeamConsumption.Find("Gesamt") - 1;
                        // Bolds the table header from "Run" through "Gesamt" and one character
                        // beyond. For example, with "Run\t" at 40 and "Gesamt" at 64, iEnd is 63
                        // and the length is 31, so the selection ends at 71.
                        rtRunThsTeamConsumption.Select(iStart, iEnd - iStart + 8);
                        rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold);
                        rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Gesamtzeit:"), 11);
                        rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold | FontStyle.Italic);

                        // Resets the time and error entry fields for the squad and locks the squad
                        // reason box.
                        tbWkFehlerpkt.Text = "0";
                        tbWkVklDis.Text = "";
                        tbWkVklDis.Enabled = false;
                        mtbWkTime.Text = "0.00";
                    }
                    else
                    {
                        // Steps to the next squad start number. At the end it shows the message
                        // once, since the nested call passes a null sender.
                        if (cbWkStartnrMannschaft.SelectedIndex + 1 < cbWkStartnrMannschaft.Items.Count)
                        {
                            int cnt = cbWkStartnrMannschaft.SelectedIndex + 1;
                            cbWkStartnrMannschaft.SelectedIndex = cnt;

                        }
                        else if (sender != null)
                        {
                            showMessageLastTeam();
                            cbWkHf_SelectedIndexChanged(null, null);
                        }
                    }
                }
                else
                {
                    // Shorty uses its own row keyed by tournament and squad start number, with two
                    // section team ids.
                    SHY shyResult = SHY.getResultByTurnierAndStartNr(dbCon, turnierId, iStartnummer);

                    // Zeiteintrag Team 1+2
                    int iTeamId1 = Team.getTeamOfShySection(dbCon, cbWkMannschaft.Text, 1, turnierId).getTeamIdAttr().intValue();
                    // Both Shorty section teams are resolved through the Shorty section lookup by
                    // squad name.
                    int iTeamId2 = Team.getTeamOfShySection(dbCon, cbWkMannschaft.Text, 2, turnierId).getTeamIdAttr().intValue();

                    // A missing Shorty row is created with the two team ids and saved at once.
                    if (shyResult == null)
                    {
                        shyResult = SHY.getNewResult(dbCon, turnierId, iStartnummer);
                        ((DBAttrInt)shyResult.getTeamId1Attr()).setValue(iTeamId1);
                        ((DBAttrInt)shyResult.getTeamId2Attr()).setValue(iTeamId2);
                        shyResult.syncMitDB(dbCon);
                    }
                    // Only non-disqualified rows produce the two-section summary. Otherwise the
                    // handler advances.
                    if (shyResult != null && ((DBAttrInt)shyResult.getDisqualAttr()).intValue() < 1)
                    {
                        // Anzeige Team/Hundefuehrer
                        Team t1 = Team.getTeamById(dbCon, iTeamId1);
                        Team t2 = Team.getTeamById(dbCon, iTeamId2);
                        Hundefuehrer h = Hundefuehrer.getHundefuehrerById(dbCon, ((DBAttrInt)t1.getHundefuehrerIdAttr()).intValue());
                        Hund hh = Hund.getHundById(dbCon, ((DBAttrInt)t1.getHundeIdAttr()).intValue());
                        string sTeam = ((DBAttrString)h.getNachnameAttr()).toString() + " " + ((DBAttrString)h.getVornameAttr()).toString() + " / " + ((DBAttrString)hh.getNameAttr()).toString();
                        rtRunThsTeamConsumption.AppendText("Mannschaft:  " + cbWkMannschaft.Text + "\n\n");
                        rtRunThsTeamConsumption.AppendText("Teams:\t Sektion 1:\t" + sTeam + "\n");
                        h = Hundefuehrer.getHundefuehrerById(dbCon, ((DBAttrInt)t2.getHundefuehrerIdAttr()).intValue());
                        hh = Hund.getHundById(dbCon, ((DBAttrInt)t2.getHundeIdAttr()).intValue());
                        sTeam = ((DBAttrString)h.getNachnameAttr()).toString() + " " + ((DBAttrString)h.getVornameAttr()).toString() + " / " + ((DBAttrString)hh.getNameAttr()).toString();
                        rtRunThsTeamConsumption.AppendText("\t Sektion 2:\t" + sTeam + "\n");
                        // The Shorty table header follows the "Sektion 2" line directly, without
                        // the extra blank line the Combinations layout has.
                        rtRunThsTeamConsumption.AppendText("\t\t\tRun\tLaufzeit\tFehler\t  Gesamt\n");
                        float fRunT1 = ((DBAttrReal)shyResult.getZeitRun1Attr()).realValue();
                        float fRunT2 = ((DBAttrReal)shyResult.getZeitRun2Attr()).realValue();
                        int iPkt1 = ((DBAttrInt)shyResult.getPktRun1Attr()).intValue();
                        int iPkt2 = ((DBAttrInt)shyResult.getPktRun2Attr()).intValue();
                        float fRun1 = getGesamtzeit(fRunT1, 0, iPkt1, 0);
                        float fRun2 = getGesamtzeit(0, fRunT2, 0, iPkt2);
                        rtRunThsTeamConsumption.AppendText(string.Format("\t\t\t  1\t\t{0:f2}\t    {1}\t   {2}\n", fRunT1, iPkt1, fRun1));
                        rtRunThsTeamConsumption.AppendText(string.Format("\t\t\t  2\t\t{0:f2}\t    {1}\t   {2}\n\n", fRunT2, iPkt2, fRun2));
                        // Unlike the Combinations total, the Shorty squad total is printed with
                        // two decimals.
                        rtRunThsTeamConsumption.AppendText(string.Format("Gesamtzeit:\t\t\t\t\t\t   {0:f2}\n", getGesamtzeit(fRunT1, fRunT2, iPkt1, iPkt2)));
                        rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Mannschaft:"), 11);
                        rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold | FontStyle.Italic);
                        rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Teams:\t"), 6);
                        rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold | FontStyle.Italic);
                        int iStart = rtRunThsTeamConsumption.Find("Run\t");
                        int iEnd = rtRunThsTeamConsumption.Find("Gesamt") - 1;
                        rtRunThsTeamConsumption.Select(iStart, iEnd - iStart + 8);
                        rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold);
                        rtRunThsTeamConsumption.Select(rtRunThsTeamConsumption.Find("Gesamtzeit:"), 11);
                        rtRunThsTeamConsumption.SelectionFont = new Font("Tahoma", 10, FontStyle.Bold | FontStyle.Italic);

                        tbWkFehlerpkt.Text = "0";
                        tbWkVklDis.Text = "";
                        tbWkVklDis.Enabled = false;
                        mtbWkTime.Text = "0.00";
                    }
                    else
                    {
                        // Moves to the next squad start number, or shows the last-team message
                        // once at the end of the list.
                        if (cbWkStartnrMannschaft.SelectedIndex + 1 < cbWkStartnrMannschaft.Items.Count)
                        {
                              int cnt = cbWkStartnrMannschaft.SelectedIndex + 1;
                              cbWkStartnrMannschaft.SelectedIndex = cnt;

                        }
                        else if (sender != null)
                        {
                            showMessageLastTeam();
                            cbWkHf_SelectedIndexChanged(null, null);
                        }
                    }
                }
            }
            // Runs after every branch that did not return early. It selects the whole text of
            // mtbWkTime and focuses it, so focus set earlier on mtbWkGlLaufzeit does not remain.
            mtbWkTime.SelectionStart = 0;
            mtbWkTime.SelectionLength = mtbWkTime.Text.Length;
            mtbWkTime.Focus();
        }
    }
}
