/*
 * Saves one timed or scored result for the selected start number on the competition tab, then
 * moves the selection on to the next start number. A single click handler branches on the text of
 * cbWkDisziplin. Combinations and Shorty store per-team run records (CSC, SHY), DK and VK store
 * per-team group records, Hindernislauf stores HL records, and the remaining running disciplines
 * store GL records. Each branch either writes a disqualification straight to the database or
 * copies times and points from the form, asks before overwriting a stored value and syncs only
 * while saving is still allowed. Afterwards the save and abort buttons are disabled and the manual
 * start controls are re-armed.
 */
using System;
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
        /// <summary>
        /// Both save and abort buttons route here, and the sender decides whether anything beyond a
        /// disqualification is written. Every branch follows the same order: load or create the
        /// record, fill it from the form, sync it if save is still true, then advance cbWkStartNr
        /// or cbWkStartnrMannschaft.
        /// </summary>
        private void btnWkVkSave_Click(object sender, EventArgs e)
        {
            // The run number picks which run columns are written. Any value other than 1 is
            // treated as run 2 by the else branches below, and Convert.ToInt32 throws if the combo
            // text is not a number.
            int run = Convert.ToInt32(cbWkDurchgang.Text);
            // These tests are substring searches, not equality, so the order of the else-if chain
            // matters: a discipline text matching an earlier branch never reaches a later one.
            if (cbWkDisziplin.Text.IndexOf("Combinations") > -1)
            {
                int startNr = Convert.ToInt32(cbWkStartnrMannschaft.Text);
                // False when the handler was triggered by one of the abort buttons. Because save
                // starts with the same value, an abort neither asks about overwriting nor syncs at
                // the end of the branch.
                bool checkExisting = !sender.Equals(btnWkVkAbbruch) && !sender.Equals(btnWkGehorsamAbbruch);
                bool save = checkExisting;
                // The record is looked up first and created only when none exists, so repeated
                // saves for the same start number keep updating one record.
                CSC csc = CSC.getResultByTurnierAndStartNr(dbCon, turnierId, startNr);
                if (csc == null)
                {
                    csc = CSC.getNewResult(dbCon, turnierId, startNr);
                }
                csc.getAltersklasseAttr().intValue();
                // An enabled disqualification box selects the disqualification path. It stores the
                // reason, zeroes both run times, both point values and the totals, and syncs at
                // once, whatever save holds.
                if (tbWkVklDis.Enabled)
                {
                    csc.getDisGrundAttr().setValue(tbWkVklDis.Text);
                    csc.getGesamtzeitAttr().setValue(0f);
                    csc.getGesamtzeitMsAttr().setValue(0);
                    csc.getZeitRun1Attr().setValue(0f);
                    csc.getZeitRun2Attr().setValue(0f);
                    csc.getPktRun1Attr().setValue(0);
                    csc.getPktRun2Attr().setValue(0);
                    csc.syncMitDB(dbCon);
                }
                else
                {
                    // The dot is replaced with a comma because Convert.ToSingle parses with the
                    // current culture. For example "45.67" becomes "45,67", which reads as 45.67
                    // only under a culture whose decimal separator is a comma.
                    string startTime;
                    if (mtbWkTime.Text.IndexOf(".") > -1)
                    {
                        startTime = Regex.Replace(mtbWkTime.Text, "\\.", ",");
                    }
                    else
                    {
                        startTime = mtbWkTime.Text;
                    }
                    // A positive stored time for the chosen run counts as an existing result. The
                    // dialog's answer is ANDed into save, so declining keeps the new values in
                    // memory but prevents the sync further down.
                    if ((run == 1 && csc.getZeitRun1Attr().realValue() > 0f) || (run == 2 && csc.getZeitRun2Attr().realValue() > 0f))
                    {
                        if (checkExisting)
                        {
                            save = showAllreadyExistMessage() && save;
                        }
                    }
                    // Points are passed on as the raw text and times as the parsed float. A
                    // non-numeric time makes Convert.ToSingle throw here, before any sync happens.
                    if (run == 1)
                    {
                        csc.getPktRun1Attr().setValue(tbWkFehlerpkt.Text);
                        csc.getZeitRun1Attr().setValue(Convert.ToSingle(startTime));
                    }
                    else
                    {
                        csc.getPktRun2Attr().setValue(tbWkFehlerpkt.Text);
                        csc.getZeitRun2Attr().setValue(Convert.ToSingle(startTime));
                    }
                    // The total is recomputed from both runs on every save, so saving run 2
                    // combines the new run 2 values with whatever run 1 values are already stored.
                    csc.getGesamtzeitAttr().setValue(getGesamtzeit(csc.getZeitRun1Attr().realValue(), csc.getZeitRun2Attr().realValue(), csc.getPktRun1Attr().intValue(), csc.getPktRun2Attr().intValue()));
                    // Stores the total as an integer in hundredths: the value is multiplied by 100
                    // and the int cast drops any remaining fraction, so 12.5 becomes 1250.
                    csc.getGesamtzeitMsAttr().setValue((int)(csc.getGesamtzeitAttr().realValue() * 100d));
                }
                // Skipped after an abort or a declined overwrite. In the disqualification case the
                // record was already synced above.
                if (save)
                {
                    csc.syncMitDB(dbCon);
                }
                // If another entry follows in the list, the selection simply advances by one.
                // Setting SelectedIndex raises the combo box's SelectedIndexChanged event.
                int lastIndex = cbWkStartnrMannschaft.Items.Count - 1;
                if (cbWkStartnrMannschaft.SelectedIndex < lastIndex)
                {
                    cbWkStartnrMannschaft.SelectedIndex = cbWkStartnrMannschaft.SelectedIndex + 1;
                }
                else if (CSC.getResultsByTurnierId(dbCon, "startnr asc", turnierId).Rows.Count < cbWkStartnrMannschaft.Items.Count)
                {
                    // Reached only at the last entry when fewer results are stored than start
                    // numbers are listed. The loop scans from the top and selects the first start
                    // number without a result, and break keeps that first gap. For example, with
                    // items 1 to 5 and results for 1, 2, 4 and 5, it selects index 2.
                    for (int i = 0; i < cbWkStartnrMannschaft.Items.Count; i++)
                    {
                        csc = CSC.getResultByTurnierAndStartNr(dbCon, turnierId, Convert.ToInt32(cbWkStartnrMannschaft.GetItemText(cbWkStartnrMannschaft.Items[i])));
                        if (csc == null)
                        {
                            cbWkStartnrMannschaft.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    // The stored count is not below the number of listed entries, so the user is
                    // told this was the last team and cbWkHf_SelectedIndexChanged is run with null
                    // arguments.
                    showMessageLastTeam();
                    cbWkHf_SelectedIndexChanged(null, null);
                }
            }
            else if (cbWkDisziplin.Text.IndexOf("Shorty") > -1)
            {
                // Mirrors the Combinations branch step for step using SHY records. Its
                // disqualification path additionally zeroes the Platz value.
                int startNr = Convert.ToInt32(cbWkStartnrMannschaft.Text);
                bool checkExisting = !sender.Equals(btnWkVkAbbruch) && !sender.Equals(btnWkGehorsamAbbruch);
                bool save = checkExisting;
                SHY shorty = SHY.getResultByTurnierAndStartNr(dbCon, turnierId, startNr);
                if (shorty == null)
                {
                    shorty = SHY.getNewResult(dbCon, turnierId, startNr);
                }
                shorty.getAltersklasseAttr().intValue();
                if (tbWkVklDis.Enabled)
                {
                    shorty.getDisGrundAttr().setValue(tbWkVklDis.Text);
                    shorty.getZeitRun1Attr().setValue(0f);
                    shorty.getZeitRun2Attr().setValue(0f);
                    shorty.getGesamtzeitAttr().setValue(0f);
                    shorty.getGesamtzeitMsAttr().setValue(0);
                    shorty.getPktRun1Attr().setValue(0);
                    shorty.getPktRun2Attr().setValue(0);
                    shorty.getPlatzAttr().setValue(0);
                    shorty.syncMitDB(dbCon);
                }
                else
                {
                    string startTime;
                    if (mtbWkTime.Text.IndexOf(".") > -1)
                    {
                        startTime = Regex.Replace(mtbWkTime.Text, "\\.", ",");
                    }
                    else
                    {
                        startTime = mtbWkTime.Text;
                    }
                    // Same overwrite rule as for Combinations: a positive stored time for the
                    // chosen run prompts, and declining clears save.
                    if ((run == 1 && shorty.getZeitRun1Attr().realValue() > 0f) || (run == 2 && shorty.getZeitRun2Attr().realValue() > 0f))
                    {
                        if (checkExisting)
                        {
                            save = showAllreadyExistMessage() && save;
                        }
                    }
                    if (run == 1)
                    {
                        shorty.getPktRun1Attr().setValue(tbWkFehlerpkt.Text);
                        shorty.getZeitRun1Attr().setValue(Convert.ToSingle(startTime));
                    }
                    else
                    {
                        shorty.getPktRun2Attr().setValue(tbWkFehlerpkt.Text);
                        shorty.getZeitRun2Attr().setValue(Convert.ToSingle(startTime));
                    }
                    // The total and its hundredths form are recomputed from both runs exactly as
                    // in the Combinations branch.
                    shorty.getGesamtzeitAttr().setValue(getGesamtzeit(shorty.getZeitRun1Attr().realValue(), shorty.getZeitRun2Attr().realValue(), shorty.getPktRun1Attr().intValue(), shorty.getPktRun2Attr().intValue()));
                    shorty.getGesamtzeitMsAttr().setValue((int)(shorty.getGesamtzeitAttr().realValue() * 100d));
                }
                if (save)
                {
                    shorty.syncMitDB(dbCon);
                }
                // Advances through the team list the same way, but the completeness test counts
                // SHY results for the tournament.
                int lastIndex = cbWkStartnrMannschaft.Items.Count - 1;
                if (cbWkStartnrMannschaft.SelectedIndex < lastIndex)
                {
                    cbWkStartnrMannschaft.SelectedIndex = cbWkStartnrMannschaft.SelectedIndex + 1;
                }
                else if (SHY.getResultsByTurnierId(dbCon, "startnr asc", turnierId).Rows.Count < cbWkStartnrMannschaft.Items.Count)
                {
                    for (int i = 0; i < cbWkStartnrMannschaft.Items.Count; i++)
                    {
                        shorty = SHY.getResultByTurnierAndStartNr(dbCon, turnierId, Convert.ToInt32(cbWkStartnrMannschaft.GetItemText(cbWkStartnrMannschaft.Items[i])));
                        if (shorty == null)
                        {
                            cbWkStartnrMannschaft.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    showMessageLastTeam();
                    cbWkHf_SelectedIndexChanged(null, null);
                }
            }
            else if (cbWkDisziplin.Text.IndexOf("DK") > -1)
            {
                // The start number comes from cbWkStartNr, the single-start list, and is parsed
                // with Convert.ToInt16, which throws on values above 32767.
                int startNr = Convert.ToInt16(cbWkStartNr.Text);
                int dkGroup;
                // "DK 1" and "DK 2" are matched by substring, and any other DK text falls through
                // to group 3.
                if (cbWkDisziplin.Text.IndexOf("DK 1") > -1)
                {
                    dkGroup = 1;
                }
                else if (cbWkDisziplin.Text.IndexOf("DK 2") > -1)
                {
                    dkGroup = 2;
                }
                else
                {
                    dkGroup = 3;
                }
                // In this branch only the VK abort button turns saving off.
                bool checkExisting = !sender.Equals(btnWkVkAbbruch);
                bool save = checkExisting;
                Team team = Team.getTeamByStartnummerAndTurnierId(dbCon, startNr, turnierId);
                // Creating a new DK record for the team and group is tried first. When that
                // returns null, the existing record for the same team and group is loaded instead.
                // The team itself is resolved from the start number.
                DK dk = DK.getNeuesDkResult(dbCon, turnierId, team.getTeamIdAttr().intValue(), dkGroup);
                if (dk == null)
                {
                    dk = DK.getDkResultsByTurnierAndTeamId(dbCon, turnierId, team.getTeamIdAttr().intValue(), dkGroup);
                }
                // Start number, handler gender and group are written on every save, whether the
                // record is new or existing.
                dk.getStartNrAttr().setValue(team.getStartnrAttr().intValue());
                dk.getGenderAttr().setValue(Hundefuehrer.getHundefuehrerById(dbCon, team.getHundefuehrerIdAttr().intValue()).getGeschlechtAttr().toString());
                dk.getDkGruppeAttr().setValue(dkGroup);
                string startTime;
                if (mtbWkTime.Text.IndexOf(".") > -1)
                {
                    startTime = Regex.Replace(mtbWkTime.Text, "\\.", ",");
                }
                else
                {
                    startTime = mtbWkTime.Text;
                }
                // The Hürden, Slalom and Hindernis tests are independent ifs, not an else chain,
                // so a text containing several of these words fills each matching section.
                if (cbWkDisziplin.Text.IndexOf("Hürden") > -1)
                {
                    // Disqualification stores the reason and zero points and syncs at once. Stored
                    // times are left as they are.
                    if (tbWkVklDis.Enabled)
                    {
                        dk.getDisGrundAttr().setValue(tbWkVklDis.Text);
                        dk.getPunkteAttr().setValue(0);
                        dk.syncMitDB(dbCon);
                    }
                    else
                    {
                        // Hurdles has a single timed attempt, so the run number is not consulted
                        // here. Bonus points from tbWkBonuspkt are stored alongside the error
                        // points.
                        if (dk.getZeitHuerde1Attr().realValue() > 0f && checkExisting)
                        {
                            save = showAllreadyExistMessage() && save;
                        }
                        dk.getPktHuerde1Attr().setValue(tbWkFehlerpkt.Text);
                        dk.getBonusHuerdeAttr().setValue(tbWkBonuspkt.Text);
                        dk.getZeitHuerde1Attr().setValue(Convert.ToSingle(startTime));
                    }
                }
                if (cbWkDisziplin.Text.IndexOf("Slalom") > -1)
                {
                    if (tbWkVklDis.Enabled)
                    {
                        dk.getDisGrundAttr().setValue(tbWkVklDis.Text);
                        dk.getPunkteAttr().setValue(0);
                        dk.syncMitDB(dbCon);
                    }
                    else
                    {
                        // This check tests save rather than checkExisting. Since save starts equal
                        // to checkExisting, aborts still skip the prompt, and once an earlier
                        // question was declined no second dialog appears.
                        if ((run == 1 && dk.getZeitSlalom1Attr().realValue() > 0f) || (run == 2 && dk.getZeitSlalom2Attr().realValue() > 0f))
                        {
                            if (save)
                            {
                                save = showAllreadyExistMessage() && save;
                            }
                        }
                        // Run 1 and run 2 each have their own error, bonus and time columns.
                        if (run == 1)
                        {
                            dk.getPktSlalom1Attr().setValue(tbWkFehlerpkt.Text);
                            dk.getBonusSlalom1Attr().setValue(tbWkBonuspkt.Text);
                            dk.getZeitSlalom1Attr().setValue(Convert.ToSingle(startTime));
                        }
                        else
                        {
                            dk.getPktSlalom2Attr().setValue(tbWkFehlerpkt.Text);
                            dk.getBonusSlalom2Attr().setValue(tbWkBonuspkt.Text);
                            dk.getZeitSlalom2Attr().setValue(Convert.ToSingle(startTime));
                        }
                    }
                }
                if (cbWkDisziplin.Text.IndexOf("Hindernis") > -1)
                {
                    if (tbWkVklDis.Enabled)
                    {
                        dk.getDisGrundAttr().setValue(tbWkVklDis.Text);
                        dk.getPunkteAttr().setValue(0);
                        dk.syncMitDB(dbCon);
                    }
                    else
                    {
                        // Same prompt rule as Slalom, applied to the stored obstacle-course time
                        // of the chosen run.
                        if ((run == 1 && dk.getZeitHindernis1Attr().realValue() > 0f) || (run == 2 && dk.getZeitHindernis2Attr().realValue() > 0f))
                        {
                            if (save)
                            {
                                save = showAllreadyExistMessage() && save;
                            }
                        }
                        if (run == 1)
                        {
                            dk.getPktHindernis1Attr().setValue(tbWkFehlerpkt.Text);
                            dk.getZeitHindernis1Attr().setValue(startTime);
                        }
                        else
                        {
                            dk.getPktHindernis2Attr().setValue(tbWkFehlerpkt.Text);
                            dk.getZeitHindernis2Attr().setValue(startTime);
                        }
                    }
                }
                if (save)
                {
                    dk.syncMitDB(dbCon);
                }
                // Advances the same way as the team branches, but the completeness test counts DK
                // results for this group only. The gap search also resolves each listed start
                // number to its team first.
                int lastIndex = cbWkStartNr.Items.Count - 1;
                if (cbWkStartNr.SelectedIndex < lastIndex)
                {
                    cbWkStartNr.SelectedIndex = cbWkStartNr.SelectedIndex + 1;
                }
                else if (DK.getDkResultsByTurnierId(dbCon, "ak asc", turnierId, dkGroup).Rows.Count < cbWkStartNr.Items.Count)
                {
                    for (int i = 0; i < cbWkStartNr.Items.Count; i++)
                    {
                        Team nextTeam = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.GetItemText(cbWkStartNr.Items[i])), turnierId);
                        dk = DK.getDkResultsByTurnierAndTeamId(dbCon, turnierId, nextTeam.getTeamIdAttr().intValue(), dkGroup);
                        if (dk == null)
                        {
                            cbWkStartNr.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    showMessageLastTeam();
                    cbWkHf_SelectedIndexChanged(null, null);
                }
            }
            else if (cbWkDisziplin.Text.IndexOf("Geländelauf") <= -1 && (cbWkDisziplin.Text.IndexOf("VK") >= 0 || cbWkDisziplin.Text.IndexOf("Cross") <= -1 && cbWkDisziplin.Text.IndexOf("Jöring") <= -1 && cbWkDisziplin.Text.IndexOf("Scooter") <= -1))
            {
                // This branch is reached for any text without "Geländelauf" that either contains
                // "VK" or contains none of "Cross", "Jöring" and "Scooter". Only the exact text
                // "Hindernislauf" goes to HL records; everything else is VK.
                if (cbWkDisziplin.Text.Equals("Hindernislauf"))
                {
                    int startNr = Convert.ToInt16(cbWkStartNr.Text);
                    // Here saving is switched off only by the Geländelauf abort button.
                    bool checkExisting = !sender.Equals(btnWkGlAbbruch);
                    bool save = checkExisting;
                    Team team = Team.getTeamByStartnummerAndTurnierId(dbCon, startNr, turnierId);
                    // Gender is read up front but written only, together with the start number,
                    // inside the save block below.
                    string gender = Hundefuehrer.getHundefuehrerById(dbCon, team.getHundefuehrerIdAttr().intValue()).getGeschlechtAttr().toString();
                    getAltersklasse(team.getHundefuehrerIdAttr().intValue());
                    string startTime;
                    if (mtbWkTime.Text.IndexOf(".") > -1)
                    {
                        startTime = Regex.Replace(mtbWkTime.Text, "\\.", ",");
                    }
                    else
                    {
                        startTime = mtbWkTime.Text;
                    }
                    // Creation is tried first, as in DK. The fallback, however, looks the record
                    // up by start number rather than by team id.
                    HL hl = HL.getNewResult(dbCon, turnierId, team.getTeamIdAttr().intValue());
                    if (hl == null)
                    {
                        hl = HL.getResultByTurnierAndStartNr(dbCon, turnierId, startNr);
                    }
                    // Disqualification stores the reason and zero points and syncs immediately.
                    if (tbWkVklDis.Enabled)
                    {
                        hl.getDisGrundAttr().setValue(tbWkVklDis.Text);
                        hl.getPunkteAttr().setValue(0);
                        hl.syncMitDB(dbCon);
                    }
                    else
                    {
                        // A positive stored time for the chosen run prompts before it is
                        // overwritten.
                        if ((run == 1 && hl.getZeitRun1Attr().realValue() > 0f) || (run == 2 && hl.getZeitRun2Attr().realValue() > 0f))
                        {
                            if (checkExisting)
                            {
                                save = showAllreadyExistMessage() && save;
                            }
                        }
                        if (run == 1)
                        {
                            hl.getPktRun1Attr().setValue(tbWkFehlerpkt.Text);
                            hl.getZeitRun1Attr().setValue(Convert.ToSingle(startTime));
                        }
                        else
                        {
                            hl.getPktRun2Attr().setValue(tbWkFehlerpkt.Text);
                            hl.getZeitRun2Attr().setValue(Convert.ToSingle(startTime));
                        }
                    }
                    // Start number and gender are set only when saving. A disqualification synced
                    // above leaves those two fields as they were.
                    if (save)
                    {
                        hl.getStartNrAttr().setValue(team.getStartnrAttr().intValue());
                        hl.getGeschlechtAttr().setValue(gender);
                        hl.syncMitDB(dbCon);
                    }
                    // The gap search below resolves start numbers to teams and looks for an HL
                    // record by team id. The completeness test counts all HL results of the
                    // tournament.
                    int lastIndex = cbWkStartNr.Items.Count - 1;
                    if (cbWkStartNr.SelectedIndex < lastIndex)
                    {
                        cbWkStartNr.SelectedIndex = cbWkStartNr.SelectedIndex + 1;
                    }
                    else if (HL.getResultsByTurnierId(dbCon, "ak asc", turnierId).Rows.Count < cbWkStartNr.Items.Count)
                    {
                        for (int i = 0; i < cbWkStartNr.Items.Count; i++)
                        {
                            Team nextTeam = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.GetItemText(cbWkStartNr.Items[i])), turnierId);
                            hl = HL.getResultByTurnierAndTeamId(dbCon, turnierId, nextTeam.getTeamIdAttr().intValue());
                            if (hl == null)
                            {
                                cbWkStartNr.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                    else
                    {
                        showMessageLastTeam();
                        cbWkHf_SelectedIndexChanged(null, null);
                    }
                }
                else
                {
                    // Single-start VK disciplines: the start number is parsed as Int16 like the DK
                    // branch.
                    int startNr = Convert.ToInt16(cbWkStartNr.Text);
                    int vkGroup;
                    // "VK 1" to "VK 3" are matched by substring, and any other text maps to group
                    // 4.
                    if (cbWkDisziplin.Text.IndexOf("VK 1") > -1)
                    {
                        vkGroup = 1;
                    }
                    else if (cbWkDisziplin.Text.IndexOf("VK 2") > -1)
                    {
                        vkGroup = 2;
                    }
                    else if (cbWkDisziplin.Text.IndexOf("VK 3") > -1)
                    {
                        vkGroup = 3;
                    }
                    else
                    {
                        vkGroup = 4;
                    }
                    bool checkExisting = !sender.Equals(btnWkVkAbbruch) && !sender.Equals(btnWkGehorsamAbbruch);
                    bool save = checkExisting;
                    Team team = Team.getTeamByStartnummerAndTurnierId(dbCon, startNr, turnierId);
                    // Creation is tried first, with a fallback to the existing record for team and
                    // group, as in DK.
                    VK vk = VK.getNeuesVkResult(dbCon, turnierId, team.getTeamIdAttr().intValue(), vkGroup);
                    if (vk == null)
                    {
                        vk = VK.getVkResultsByTurnierAndTeamId(dbCon, turnierId, team.getTeamIdAttr().intValue(), vkGroup);
                    }
                    // Start number, gender and group are refreshed on every save.
                    vk.getStartNrAttr().setValue(team.getStartnrAttr().intValue());
                    vk.getGenderAttr().setValue(Hundefuehrer.getHundefuehrerById(dbCon, team.getHundefuehrerIdAttr().intValue()).getGeschlechtAttr().toString());
                    vk.getVkGruppenAttr().setValue(vkGroup);
                    string startTime;
                    if (mtbWkTime.Text.IndexOf(".") > -1)
                    {
                        startTime = Regex.Replace(mtbWkTime.Text, "\\.", ",");
                    }
                    else
                    {
                        startTime = mtbWkTime.Text;
                    }
                    // Hürden, Slalom, Hindernis, Gehorsam and Cani are independent ifs, and each
                    // disqualification path syncs at once.
                    if (cbWkDisziplin.Text.IndexOf("Hürden") > -1)
                    {
                        if (tbWkVklDis.Enabled)
                        {
                            vk.getDisGrundAttr().setValue(tbWkVklDis.Text);
                            vk.getPunkteAttr().setValue(0);
                            vk.syncMitDB(dbCon);
                        }
                        else
                        {
                            // There is a single hurdles attempt, so the run number is ignored and
                            // only a positive stored time prompts.
                            if (vk.getZeitHuerde1Attr().realValue() > 0f && checkExisting)
                            {
                                save = showAllreadyExistMessage() && save;
                            }
                            vk.getPktHuerde1Attr().setValue(tbWkFehlerpkt.Text);
                            vk.getBonusHuerdeAttr().setValue(tbWkBonuspkt.Text);
                            vk.getZeitHuerde1Attr().setValue(Convert.ToSingle(startTime));
                        }
                    }
                    if (cbWkDisziplin.Text.IndexOf("Slalom") > -1)
                    {
                        if (tbWkVklDis.Enabled)
                        {
                            vk.getDisGrundAttr().setValue(tbWkVklDis.Text);
                            vk.getPunkteAttr().setValue(0);
                            vk.syncMitDB(dbCon);
                        }
                        else
                        {
                            // Prompting is gated on save, so an abort or an earlier declined
                            // question suppresses this dialog.
                            if ((run == 1 && vk.getZeitSlalom1Attr().realValue() > 0f) || (run == 2 && vk.getZeitSlalom2Attr().realValue() > 0f))
                            {
                                if (save)
                                {
                                    save = showAllreadyExistMessage() && save;
                                }
                            }
                            if (run == 1)
                            {
                                vk.getPktSlalom1Attr().setValue(tbWkFehlerpkt.Text);
                                vk.getBonusSlalom1Attr().setValue(tbWkBonuspkt.Text);
                                vk.getZeitSlalom1Attr().setValue(Convert.ToSingle(startTime));
                            }
                            else
                            {
                                vk.getPktSlalom2Attr().setValue(tbWkFehlerpkt.Text);
                                vk.getBonusSlalom2Attr().setValue(tbWkBonuspkt.Text);
                                vk.getZeitSlalom2Attr().setValue(Convert.ToSingle(startTime));
                            }
                        }
                    }
                    if (cbWkDisziplin.Text.IndexOf("Hindernis") > -1)
                    {
                        if (tbWkVklDis.Enabled)
                        {
                            vk.getDisGrundAttr().setValue(tbWkVklDis.Text);
                            vk.getPunkteAttr().setValue(0);
                            vk.syncMitDB(dbCon);
                        }
                        else
                        {
                            // The obstacle-course time for the chosen run is checked against the
                            // stored value before being replaced.
                            if ((run == 1 && vk.getZeitHindernis1Attr().realValue() > 0f) || (run == 2 && vk.getZeitHindernis2Attr().realValue() > 0f))
                            {
                                if (save)
                                {
                                    save = showAllreadyExistMessage() && save;
                                }
                            }
                            if (run == 1)
                            {
                                vk.getPktHindernis1Attr().setValue(tbWkFehlerpkt.Text);
                                vk.getZeitHindernis1Attr().setValue(Convert.ToSingle(startTime));
                            }
                            else
                            {
                                vk.getPktHindernis2Attr().setValue(tbWkFehlerpkt.Text);
                                vk.getZeitHindernis2Attr().setValue(Convert.ToSingle(startTime));
                            }
                        }
                    }
                    // Obedience uses its own disqualification box, tbWkGhDis. Here an existing
                    // point total above zero, not a time, triggers the overwrite question.
                    if (cbWkDisziplin.Text.IndexOf("Gehorsam") > -1)
                    {
                        if (tbWkGhDis.Enabled)
                        {
                            vk.getDisGrundAttr().setValue(tbWkGhDis.Text);
                            vk.getPunkteAttr().setValue(0);
                            vk.syncMitDB(dbCon);
                        }
                        else
                        {
                            if (vk.getPktGehorsamAttr().intValue() > 0 && save)
                            {
                                save = showAllreadyExistMessage() && save;
                            }
                            // Group 1 maps the four score boxes to Leinenfue, Freifolge, Sitz and
                            // Platz. Other groups shift by one and use Freifolge, Sitz, Platz and
                            // Steh, so box 1 stands for a different exercise depending on the
                            // group.
                            if (vkGroup == 1)
                            {
                                vk.getPktLeinenfueAttr().setValue(tbWkGehorsam1.Text);
                                vk.getPktFreifolgeAttr().setValue(tbWkGehorsam2.Text);
                                vk.getPktSitzAttr().setValue(tbWkGehorsam3.Text);
                                vk.getPktPlatzAttr().setValue(tbWkGehorsam4.Text);
                            }
                            else
                            {
                                vk.getPktFreifolgeAttr().setValue(tbWkGehorsam1.Text);
                                vk.getPktSitzAttr().setValue(tbWkGehorsam2.Text);
                                vk.getPktPlatzAttr().setValue(tbWkGehorsam3.Text);
                                vk.getPktStehAttr().setValue(tbWkGehorsam4.Text);
                            }
                            // The total is stored as typed in tbWkGehorsamGesamt and is not summed
                            // from the four boxes here.
                            vk.getPktGehorsamAttr().setValue(tbWkGehorsamGesamt.Text);
                        }
                    }
                    // The Cani disqualification also comes from tbWkGhDis. Its time is read from
                    // the run-time box in minutes:seconds form.
                    if (cbWkDisziplin.Text.IndexOf("Cani") > -1)
                    {
                        if (tbWkGhDis.Enabled)
                        {
                            vk.getDisGrundAttr().setValue(tbWkGhDis.Text);
                            vk.getPunkteAttr().setValue(0);
                            vk.syncMitDB(dbCon);
                        }
                        else
                        {
                            if (vk.getZeitSprintVkAttr().realValue() > 0f && save)
                            {
                                save = showAllreadyExistMessage() && save;
                            }
                            // Converts m:ss to seconds. For "12:34" the first pattern keeps "12",
                            // which gives 720. The second pattern replaces "12:34" with "34", so
                            // the total is 754. Both parts go through Convert.ToInt16, which
                            // throws on non-numeric text.
                            int seconds = Convert.ToInt16(Regex.Replace(mtbWkGlLaufzeit.Text, "^(\\d+).*$", "$1")) * 60;
                            seconds = Convert.ToInt16(Regex.Replace(mtbWkGlLaufzeit.Text, "^\\d+:(\\d\\d)", "$1")) + seconds;
                            vk.getZeitSprintVkAttr().setValue((float)seconds);
                            // After storing the time, the run-time box is reset to "0:00", focused
                            // and fully selected, ready for the next entry.
                            tbWkGlDis.Enabled = false;
                            mtbWkGlLaufzeit.Text = "0:00";
                            mtbWkGlLaufzeit.Focus();
                            mtbWkGlLaufzeit.SelectAll();
                        }
                    }
                    if (save)
                    {
                        vk.syncMitDB(dbCon);
                    }
                    // The completeness test counts VK results for this group only. The gap search
                    // resolves each listed start number to a team and selects the first one
                    // without a record in the group.
                    int lastIndex = cbWkStartNr.Items.Count - 1;
                    if (cbWkStartNr.SelectedIndex < lastIndex)
                    {
                        cbWkStartNr.SelectedIndex = cbWkStartNr.SelectedIndex + 1;
                    }
                    else if (VK.getVkResultsByTurnierId(dbCon, "ak asc", turnierId, vkGroup).Rows.Count < cbWkStartNr.Items.Count)
                    {
                        for (int i = 0; i < cbWkStartNr.Items.Count; i++)
                        {
                            Team nextTeam = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.GetItemText(cbWkStartNr.Items[i])), turnierId);
                            vk = VK.getVkResultsByTurnierAndTeamId(dbCon, turnierId, nextTeam.getTeamIdAttr().intValue(), vkGroup);
                            if (vk == null)
                            {
                                cbWkStartNr.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                    else
                    {
                        showMessageLastTeam();
                        cbWkHf_SelectedIndexChanged(null, null);
                    }
                }
            }
            else
            {
                // Everything not caught above lands here: Geländelauf texts, and Cross, Jöring or
                // Scooter texts without "VK". The record is looked up by start number first and
                // created only as a fallback.
                int startNr = Convert.ToInt16(cbWkStartNr.Text);
                bool checkExisting = !sender.Equals(btnWkGlAbbruch);
                bool save = checkExisting;
                GL gl = GL.getResultByTurnierAndStartNr(dbCon, turnierId, startNr);
                if (gl == null)
                {
                    gl = GL.getNewResult(dbCon, turnierId, startNr);
                }
                gl.getAltersklasseAttr().intValue();
                // Disqualification sets the flag to 1 and stores the reason, then zeroes only the
                // time column named by the discipline text. Each block syncs and a final sync
                // follows, so the record is written even when save is false.
                if (tbWkGlDis.Enabled)
                {
                    gl.getDisqualAttr().setValue(1);
                    gl.getDisGrundAttr().setValue(tbWkGlDis.Text);
                    // This path chooses columns by "Geländelauf 1", "Geländelauf 2" and
                    // "Geländelauf 5", whereas the time entry path below chooses them by "Sprint",
                    // "Kurz" and "Lang".
                    if (cbWkDisziplin.Text.IndexOf("Geländelauf") > -1)
                    {
                        if (cbWkDisziplin.Text.IndexOf("Geländelauf 1") > -1)
                        {
                            gl.getZeit1KmAttr().setValue(0f);
                        }
                        if (cbWkDisziplin.Text.IndexOf("Geländelauf 2") > -1)
                        {
                            gl.getZeit2KmAttr().setValue(0f);
                        }
                        if (cbWkDisziplin.Text.IndexOf("Geländelauf 5") > -1)
                        {
                            gl.getZeit5KmAttr().setValue(0f);
                        }
                        gl.syncMitDB(dbCon);
                    }
                    // For Cross, Jöring and Scooter, "Sprint", "Kurz" and "Lang" each select one
                    // of that discipline's three time columns to zero.
                    if (cbWkDisziplin.Text.IndexOf("Cross") > -1)
                    {
                        if (cbWkDisziplin.Text.IndexOf("Sprint") > -1)
                        {
                            gl.getZeitCcsAttr().setValue(0f);
                        }
                        if (cbWkDisziplin.Text.IndexOf("Kurz") > -1)
                        {
                            gl.getZeitCckAttr().setValue(0f);
                        }
                        if (cbWkDisziplin.Text.IndexOf("Lang") > -1)
                        {
                            gl.getZeitCclAttr().setValue(0f);
                        }
                        gl.syncMitDB(dbCon);
                    }
                    if (cbWkDisziplin.Text.IndexOf("Jöring") > -1)
                    {
                        if (cbWkDisziplin.Text.IndexOf("Sprint") > -1)
                        {
                            gl.getZeitBjsAttr().setValue(0f);
                        }
                        if (cbWkDisziplin.Text.IndexOf("Kurz") > -1)
                        {
                            gl.getZeitBjkAttr().setValue(0f);
                        }
                        if (cbWkDisziplin.Text.IndexOf("Lang") > -1)
                        {
                            gl.getZeitBjlAttr().setValue(0f);
                        }
                        gl.syncMitDB(dbCon);
                    }
                    if (cbWkDisziplin.Text.IndexOf("Scooter") > -1)
                    {
                        if (cbWkDisziplin.Text.IndexOf("Sprint") > -1)
                        {
                            gl.getZeitDssAttr().setValue(0f);
                        }
                        if (cbWkDisziplin.Text.IndexOf("Kurz") > -1)
                        {
                            gl.getZeitDskAttr().setValue(0f);
                        }
                        if (cbWkDisziplin.Text.IndexOf("Lang") > -1)
                        {
                            gl.getZeitDslAttr().setValue(0f);
                        }
                    }
                    gl.syncMitDB(dbCon);
                }
                else
                {
                    // Same m:ss conversion as the Cani case: "1:05" gives 60 + 5 = 65 seconds.
                    int time = Convert.ToInt16(Regex.Replace(mtbWkGlLaufzeit.Text, "^(\\d+).*$", "$1")) * 60;
                    time = Convert.ToInt16(Regex.Replace(mtbWkGlLaufzeit.Text, "^\\d+:(\\d\\d)", "$1")) + time;
                    if (cbWkDisziplin.Text.IndexOf("Geländelauf") > -1)
                    {
                        // Only this first check tests checkExisting, and all later ones test save.
                        // A declined question therefore suppresses every further question as well
                        // as the sync.
                        if (cbWkDisziplin.Text.IndexOf("Sprint") > -1 && gl.getZeit1KmAttr().realValue() > 0f && checkExisting)
                        {
                            save = showAllreadyExistMessage() && save;
                        }
                        if (cbWkDisziplin.Text.IndexOf("Kurz") > -1 && gl.getZeit2KmAttr().realValue() > 0f && save)
                        {
                            save = showAllreadyExistMessage() && save;
                        }
                        if (cbWkDisziplin.Text.IndexOf("Lang") > -1 && gl.getZeit5KmAttr().realValue() > 0f && save)
                        {
                            save = showAllreadyExistMessage() && save;
                        }
                        // Seconds are stored as a float in the column chosen by "Sprint", "Kurz"
                        // or "Lang". A text containing none of these words stores no time for the
                        // discipline.
                        if (cbWkDisziplin.Text.IndexOf("Sprint") > -1)
                        {
                            gl.getZeit1KmAttr().setValue((float)time);
                        }
                        if (cbWkDisziplin.Text.IndexOf("Kurz") > -1)
                        {
                            gl.getZeit2KmAttr().setValue((float)time);
                        }
                        if (cbWkDisziplin.Text.IndexOf("Lang") > -1)
                        {
                            gl.getZeit5KmAttr().setValue((float)time);
                        }
                    }
                    // Cross, Jöring and Scooter repeat the Geländelauf pattern: first the
                    // overwrite questions for whichever column matches, then the new time written
                    // into it.
                    if (cbWkDisziplin.Text.IndexOf("Cross") > -1)
                    {
                        if (cbWkDisziplin.Text.IndexOf("Sprint") > -1 && gl.getZeitCcsAttr().realValue() > 0f && save)
                        {
                            save = showAllreadyExistMessage() && save;
                        }
                        if (cbWkDisziplin.Text.IndexOf("Kurz") > -1 && gl.getZeitCckAttr().realValue() > 0f && save)
                        {
                            save = showAllreadyExistMessage() && save;
                        }
                        if (cbWkDisziplin.Text.IndexOf("Lang") > -1 && gl.getZeitCclAttr().realValue() > 0f && save)
                        {
                            save = showAllreadyExistMessage() && save;
                        }
                        if (cbWkDisziplin.Text.IndexOf("Sprint") > -1)
                        {
                            gl.getZeitCcsAttr().setValue((float)time);
                        }
                        if (cbWkDisziplin.Text.IndexOf("Kurz") > -1)
                        {
                            gl.getZeitCckAttr().setValue((float)time);
                        }
                        if (cbWkDisziplin.Text.IndexOf("Lang") > -1)
                        {
                            gl.getZeitCclAttr().setValue((float)time);
                        }
                    }
                    if (cbWkDisziplin.Text.IndexOf("Jöring") > -1)
                    {
                        if (cbWkDisziplin.Text.IndexOf("Sprint") > -1 && gl.getZeitBjsAttr().realValue() > 0f && save)
                        {
                            save = showAllreadyExistMessage() && save;
                        }
                        if (cbWkDisziplin.Text.IndexOf("Kurz") > -1 && gl.getZeitBjkAttr().realValue() > 0f && save)
                        {
                            save = showAllreadyExistMessage() && save;
                        }
                        if (cbWkDisziplin.Text.IndexOf("Lang") > -1 && gl.getZeitBjlAttr().realValue() > 0f && save)
                        {
                            save = showAllreadyExistMessage() && save;
                        }
                        if (cbWkDisziplin.Text.IndexOf("Sprint") > -1)
                        {
                            gl.getZeitBjsAttr().setValue((float)time);
                        }
                        if (cbWkDisziplin.Text.IndexOf("Kurz") > -1)
                        {
                            gl.getZeitBjkAttr().setValue((float)time);
                        }
                        if (cbWkDisziplin.Text.IndexOf("Lang") > -1)
                        {
                            gl.getZeitBjlAttr().setValue((float)time);
                        }
                    }
                    if (cbWkDisziplin.Text.IndexOf("Scooter") > -1)
                    {
                        if (cbWkDisziplin.Text.IndexOf("Sprint") > -1 && gl.getZeitDssAttr().realValue() > 0f && save)
                        {
                            save = showAllreadyExistMessage() && save;
                        }
                        if (cbWkDisziplin.Text.IndexOf("Kurz") > -1 && gl.getZeitDskAttr().realValue() > 0f && save)
                        {
                            save = showAllreadyExistMessage() && save;
                        }
                        if (cbWkDisziplin.Text.IndexOf("Lang") > -1 && gl.getZeitDslAttr().realValue() > 0f && save)
                        {
                            save = showAllreadyExistMessage() && save;
                        }
                        if (cbWkDisziplin.Text.IndexOf("Sprint") > -1)
                        {
                            gl.getZeitDssAttr().setValue((float)time);
                        }
                        if (cbWkDisziplin.Text.IndexOf("Kurz") > -1)
                        {
                            gl.getZeitDskAttr().setValue((float)time);
                        }
                        if (cbWkDisziplin.Text.IndexOf("Lang") > -1)
                        {
                            gl.getZeitDslAttr().setValue((float)time);
                        }
                    }
                }
                // Skipped after an abort or a declined overwrite. A disqualification has already
                // been synced above.
                if (save)
                {
                    gl.syncMitDB(dbCon);
                }
                int lastIndex = cbWkStartNr.Items.Count - 1;
                if (cbWkStartNr.SelectedIndex < lastIndex)
                {
                    cbWkStartNr.SelectedIndex = cbWkStartNr.SelectedIndex + 1;
                }
                else if (GL.getResultsByTurnierId(dbCon, "startnr", turnierId).Rows.Count < cbWkStartNr.Items.Count)
                {
                    // The completeness test counts every GL result of the tournament, sorted by
                    // start number. The gap search resolves each listed start number to a team and
                    // looks up its GL record by team id.
                    for (int i = 0; i < cbWkStartNr.Items.Count; i++)
                    {
                        Team nextTeam = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.GetItemText(cbWkStartNr.Items[i])), turnierId);
                        gl = GL.getResultByTurnierAndTeamId(dbCon, turnierId, nextTeam.getTeamIdAttr().intValue());
                        if (gl == null)
                        {
                            cbWkStartNr.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    showMessageLastTeam();
                    cbWkHf_SelectedIndexChanged(null, null);
                }
            }
            // After any branch, the save and abort buttons of both panels are disabled.
            btnWkGlSave.Enabled = false;
            btnWkGlAbbruch.Enabled = false;
            btnWkVkSave.Enabled = false;
            btnWkVkAbbruch.Enabled = false;
            // While the manual button shows neither of these two labels, its mouse-down handler is
            // invoked directly, with a button as sender and null event arguments. The team button
            // is passed for disciplines other than Combinations and Shorty, and the single button
            // for those two.
            if (!btnWkManuell.Text.Equals("Manuell starten") && !btnWkManuell.Text.Equals("Start freigeben"))
            {
                if (cbWkDisziplin.Text.IndexOf("Combinations") <= -1 && cbWkDisziplin.Text.IndexOf("Shorty") <= -1)
                {
                    btnWkManuell_MouseDown(btnWkManuellMannschaft, null);
                }
                else
                {
                    btnWkManuell_MouseDown(btnWkManuell, null);
                }
            }
            else if (!sender.Equals(btnWkGehorsamSave))
            {
                // Otherwise both manual buttons are re-enabled, unless the call came from the
                // obedience save button.
                btnWkManuell.Enabled = true;
                btnWkManuellMannschaft.Enabled = true;
            }
        }
    }
}
