/*
 * Handles the tournament team tab and the dog and team detail forms: reassigning start numbers by
 * class, removing a team with its results, keeping masked date boxes and date pickers in step,
 * saving dog records, and updating a team's CSC/SHY entries and paid flag. Control values are
 * copied into entity objects (Turnier, Team, Hund, Hundefuehrer and the result classes), and each
 * object is written back through syncMitDB on the shared dbCon. Grids are then refilled. The
 * tournament's printed bitmask drives the check or cross icons on the tab buttons: bit 1 is set
 * after renumbering, and team removal calls clearPrintedFlags with 1.
 */
using System;
using System.Windows.Forms;
using System.Data;
using DBFramework;
using LanviTix;
using System.Text.RegularExpressions;
using System.Drawing;

namespace TimeTracker
{
    public partial class Form1 : Form
    {
        //------------------------------------ Tabbutton + PB-Neuvergabe STN-Nr Team ------------------------------------------------------
        private void btnStartNoNeuvergabe_Click(object sender, EventArgs e)
        {
            // startNo becomes the base passed to every setNewStartNo call, and newStartNo carries
            // the running result from one class call to the next.
            int startNo, newStartNo;
            // Holds the running sum of a row's class flags (gl, vk, dk, hl columns); the scan
            // below ends once it becomes non-zero.
            int DoTeamsExist;
            int printedFlags = 0;

            Turnier tabTurnier = Turnier.getTurnierById(this.dbCon, this.turnierId);
            printedFlags = tabTurnier.getPrintedAttr().intValue();
            newStartNo = 0;
            DoTeamsExist = 0;
            // Loaded ascending but re-sorted descending on the next line, so row 0 holds the
            // highest start number.
            DataView dvTeams = new DataView(Team.getTeamsByTurnierId(this.dbCon, "startnummer asc", this.turnierId));
            dvTeams.Sort = "startnummer desc";
            int loopnumber = dvTeams.Count;
            int counter = 0;
            // The loop reads the rows in turn and ends at the last row, so an empty team list is skipped.
            int index = 0;
            while (DoTeamsExist == 0 && index < loopnumber)
            {
                DataRowView drv = dvTeams[index];
                index++;
                // counter keeps the highest start number plus 10; the loop stops on the first row
                // whose class flags sum to non-zero.
                counter = Math.Max(counter, (Convert.ToInt32(drv["startnummer"].ToString())) + 10);
                int sumGl = Convert.ToInt32(drv["gl2"].ToString()) + Convert.ToInt32(drv["gl5"].ToString());
                DoTeamsExist = Convert.ToInt32(drv["gl1"].ToString()) + sumGl + DoTeamsExist;
                int sumVK = Convert.ToInt32(drv["vk2"].ToString()) + Convert.ToInt32(drv["vk3"].ToString());
                DoTeamsExist = Convert.ToInt32(drv["vk1"].ToString()) + sumVK + DoTeamsExist;
                int sumDK = Convert.ToInt32(drv["dk2"].ToString()) + Convert.ToInt32(drv["dk3"].ToString());
                DoTeamsExist = Convert.ToInt32(drv["dk1"].ToString()) + sumDK + DoTeamsExist;
                DoTeamsExist = Convert.ToInt32(drv["hl"].ToString()) + DoTeamsExist;
            }

            // With start numbers 3, 12 and 57, row 0 gives 57, so counter and startNo are both 67
            // no matter where the scan stopped.
            startNo = counter;

            // The bar is shown for the whole renumbering and hidden again at the end of the
            // handler.
            pBarLoadTurnier.Maximum = (int)dvTeams.Count;
            pBarLoadTurnier.Visible = true;
            // loop to prevail the Startnummer that already exist
            foreach (DataRowView drv in dvTeams)
            {
                // Each team is parked on a number above every existing one, so later lookups by
                // old start number stay unique. With a maximum of 57, the rows get 68, 69, 70 and
                // so on, in descending order of their old numbers. counter advances even for
                // skipped rows, which leaves gaps.
                counter++;
                int currSN = Convert.ToInt32(drv["startnummer"].ToString());
                // Rows with a start number of 0 or below keep their number and are not parked.
                if (currSN > 0)
                {
                    // The team is reloaded by its old number because the view row only supplies
                    // that number. Start number and start position both get the parked value.
                    Team currTeam = Team.getTeamByStartnummerAndTurnierId(this.dbCon, currSN, this.turnierId);
                    currTeam.getStartnrAttr().setValue(counter);
                    currTeam.getStartPosAttr().setValue(counter);
                    currTeam.syncMitDB(this.dbCon);
                }
            }
            // Neuvergabe der Startnummern nach Startklassen
            //vk1
            DataTable teamsForVK = Team.getTeamsForVk1(this.dbCon, this.turnierId);
            // The order of these calls sets the numbering order: vk1, vk2, vk3, SVk, dk1–3, gl1,
            // gl2, gl5, hl, qsc, csc, shy, and teams not running last. Each call receives the
            // previous call's newStartNo.
            newStartNo = setNewStartNo(teamsForVK, startNo, newStartNo);

            //vk2
            teamsForVK = Team.getTeamsForVk2(this.dbCon, this.turnierId);
            newStartNo = setNewStartNo(teamsForVK, startNo, newStartNo);

            //vk3
            teamsForVK = Team.getTeamsForVk3(this.dbCon, this.turnierId);
            // vk3 is the only class that goes through setNewStartNoForVk3 rather than
            // setNewStartNo.
            newStartNo = setNewStartNoForVk3(teamsForVK, startNo, newStartNo);

            // The SVk class comes right after vk3 and before the dk classes.
            teamsForVK = Team.getTeamsForSVk(this.dbCon, this.turnierId);
            newStartNo = setNewStartNo(teamsForVK, startNo, newStartNo);

            //dk1
            DataTable teamsForDK = Team.getTeamsForDk1(this.dbCon, this.turnierId);
            newStartNo = setNewStartNo(teamsForDK, startNo, newStartNo);

            //dk2
            teamsForDK = Team.getTeamsForDk2(this.dbCon, this.turnierId);
            newStartNo = setNewStartNo(teamsForDK, startNo, newStartNo);

            // dk3
            teamsForDK = Team.getTeamsForDk3(this.dbCon, this.turnierId);
            newStartNo = setNewStartNo(teamsForDK, startNo, newStartNo);

            //gl1
            DataTable teamsForGL = Team.getTeamsForGl1(this.dbCon, this.turnierId);
            newStartNo = setNewStartNo(teamsForGL, startNo, newStartNo);

            //gl2
            teamsForGL = Team.getTeamsForGl2(this.dbCon, this.turnierId);
            newStartNo = setNewStartNo(teamsForGL, startNo, newStartNo);

            //gl5
            teamsForGL = Team.getTeamsForGl5(this.dbCon, this.turnierId);
            newStartNo = setNewStartNo(teamsForGL, startNo, newStartNo);

            DataTable teamsForHL = Team.getTeamsForHl(this.dbCon, this.turnierId);
            newStartNo = setNewStartNo(teamsForHL, startNo, newStartNo);

            DataTable teamsForQSC = Team.getTeamsForQsc(this.dbCon, this.turnierId);
            newStartNo = setNewStartNo(teamsForQSC, startNo, newStartNo);

            DataTable teamsForCSC = Team.getTeamsForCsc(this.dbCon, this.turnierId);
            newStartNo = setNewStartNo(teamsForCSC, startNo, newStartNo);

            DataTable teamsForSHY = Team.getTeamsForShy(this.dbCon, this.turnierId);
            newStartNo = setNewStartNo(teamsForSHY, startNo, newStartNo);

            DataTable teamsNotRunning = Team.getTeamsNotRunning(this.dbCon, this.turnierId);
            // Teams not running are numbered after every class.
            newStartNo = setNewStartNo(teamsNotRunning, startNo, newStartNo);

            //Test Startnummmer Mannschaften
            int startNoMannschaft = 0;
            // Team numbers (startnr_mannschaft) are reassigned, CSC first, then SHY, with one
            // shared counter. The counter grows only when a team's section is 1, so a section-1
            // team opens a new number and the following teams share it. CSC sections 1,2,3,1 give
            // 1,1,1,2, and SHY sections 1,2 then give 3,3. Rows before the first section 1 get 0.
            // Lookups use the start numbers assigned above.
            foreach (DataRow drCsc in Team.getTeamsForCsc(this.dbCon, this.turnierId).Rows)
            {
                int currSN = Convert.ToInt32(drCsc["startnummer"].ToString());
                int originalStartNoMannschaft = Convert.ToInt32(drCsc["startnr_mannschaft"].ToString());
                Team currTeam = Team.getTeamByStartnummerAndTurnierId(this.dbCon, currSN, this.turnierId);
                if (currTeam.getCscSectionAttr().intValue() == 1)
                {
                    startNoMannschaft++;
                }
                currTeam.getStartNrMannschaftAttr().setValue(startNoMannschaft);
                currTeam.syncMitDB(this.dbCon);
            }
            // Continues from the last CSC team number, so SHY numbers never overlap CSC numbers.
            foreach (DataRow drShy in Team.getTeamsForShy(this.dbCon, this.turnierId).Rows)
            {
                int currSN = Convert.ToInt32(drShy["startnummer"].ToString());
                int originalStartNoMannschaft = Convert.ToInt32(drShy["startnr_mannschaft"].ToString());
                Team currTeam = Team.getTeamByStartnummerAndTurnierId(this.dbCon, currSN, this.turnierId);
                if (currTeam.getShySectionAttr().intValue() == 1)
                {
                    startNoMannschaft++;
                }
                currTeam.getStartNrMannschaftAttr().setValue(startNoMannschaft);
                currTeam.syncMitDB(this.dbCon);
            }

            // The grid is refilled from a team list view ordered by start number, then the
            // parameterless overload runs as well.
            DataTable newTlView = Team.getTeamlistView(this.dbCon, "", "team.startnummer ASC", this.turnierId);

            fillDgViewTeams(newTlView);
            fillDgViewTeams();

            // Sets bit 1 to record that start numbers were reassigned, keeping the other bits.
            // Because the bit was just set, the check icon (index 10) is the one shown.
            printedFlags = printedFlags | 1;
            tabTurnier.getPrintedAttr().setValue(printedFlags);
            tabTurnier.syncMitDB(this.dbCon);
            if ((printedFlags & 1) == 0)
                btnStartNoNeuvergabe.Image = this.imageList1.Images[9]; //x-Symbol;
            else
                btnStartNoNeuvergabe.Image = this.imageList1.Images[10]; //✓-Symbol;

            pBarLoadTurnier.Visible = false;
        }

        //------------------------------------ GroupBox Teamdaten ------------------------------------------------------

        private void btnTeamRemove_Click(object sender, EventArgs e)
        {
            // Nothing is deleted unless the user answers Yes.
            if (MessageBox.Show("Wollen Sie dieses Team aus dem Turnier entfernen?",
                "Team entfernen",
                MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // The team is found from the start number label. Its id and team number are read
                // before deletion because the result cleanup below needs both.
                Team currTeam = Team.getTeamByStartnummerAndTurnierId(this.dbCon, Convert.ToInt32(lTeamStartnr.Text), this.turnierId);
                int teamId = currTeam.getTeamIdAttr().intValue();
                int startNoMannschaft = currTeam.getStartNrMannschaftAttr().intValue();
                currTeam.loeschen();
                currTeam.syncMitDB(this.dbCon);
                removeTeamFromTurnier(teamId, startNoMannschaft);
            }
        }

        /// <summary>
        /// Deletes the team's results in each discipline. VK, DK, QSC and GL results are found by
        /// team id, CSC and SHY results by team number. A lookup that returns null is skipped, so a
        /// team with no results in a discipline is handled. Afterwards the team fields are cleared,
        /// clearPrintedFlags is called with 1 and the team grid is refilled.
        /// </summary>
        private void removeTeamFromTurnier(int teamId, int startNoMannschaft)
        {
            VK vk = VK.getVkResultsByTurnierAndTeamId(this.dbCon, turnierId, teamId, 0);
            if (vk != null)
            {
                vk.loeschen();
                vk.syncMitDB(this.dbCon);
            }

            CSC csc;
            // Looked up by team number (startNoMannschaft), not by team id.
            csc = CSC.getResultByTurnierAndStartNr(this.dbCon, this.turnierId, startNoMannschaft);
            if (csc != null)
            {
                csc.loeschen();
                csc.syncMitDB(this.dbCon);
            }

            SHY shy;
            shy = SHY.getResultByTurnierAndStartNr(this.dbCon, this.turnierId, startNoMannschaft);
            if (shy != null)
            {
                shy.loeschen();
                shy.syncMitDB(this.dbCon);
            }

            DK dk = DK.getDkResultsByTurnierAndTeamId(this.dbCon, turnierId, teamId, 0);
            if (dk != null)
            {
                dk.loeschen();
                dk.syncMitDB(this.dbCon);
            }

            QSC qsc = QSC.getResultByTurnierAndTeamId(this.dbCon, turnierId, teamId);
            if (qsc != null)
            {
                qsc.loeschen();
                qsc.syncMitDB(this.dbCon);
            }

            GL gl = GL.getResultByTurnierAndTeamId(this.dbCon, turnierId, teamId);
            if (gl != null)
            {
                gl.loeschen();
                gl.syncMitDB(this.dbCon);
            }
            clearAllTeamFields();
            clearPrintedFlags(1);
            fillDgViewTeams();
        }

        /// <summary>
        /// Shared key-up handler for the handler-birthday, whelping-date and vaccination-date
        /// masked boxes. A length of 10 means the dd.mm.yyyy mask is full, and only then is the
        /// text copied into the matching picker. The save button is switched to change mode only
        /// when the edited record already exists in the database.
        /// </summary>
        private void mtbDatum_KeyUp(object sender, KeyEventArgs e)
        {
            Button btnSave = null;
            if (sender.Equals(mtbHfdGeburtstag))
            {
                if (mtbHfdGeburtstag.Text.Length == 10)
                {
                    dpHfdGeburtstag.Text = mtbHfdGeburtstag.Text;
                }
                Hundefuehrer currHfd = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHfdMtglNr.Text);
                // btnHdSave_Click later checks the button text "Änderung speichern" set below to
                // decide whether to reload the dog by id.
                if (currHfd != null) btnSave = btnHfdSave;
            }
            else if (sender.Equals(mtbHdWurftag))
            {

                if (mtbHdWurftag.Text.Length == 10)
                {
                    dpHdWurftag.Text = mtbHdWurftag.Text;
                }
                // The identifying number is the chip number, else the tattoo number, else the LB
                // number, else the ZB number. With chip and tattoo empty and LB empty, the ZB
                // number is used.
                String chipNr = tbHdChipNr.Text.Equals("") ? tbHdTaetoNr.Text : tbHdChipNr.Text;
                chipNr = chipNr.Equals("") ? (tbHdLbNr.Text.Equals("") ? tbHdZbNr.Text : tbHdLbNr.Text) : chipNr;
                Hund currHd = Hund.getHundByIdentNr(dbCon, chipNr);
                if (currHd != null) btnSave = btnHdSave;
            }
            else if (sender.Equals(mtbHdImpfdatum))
            {
                if (mtbHdImpfdatum.Text.Length == 10)
                {
                    dpHdImpfdatum.Text = mtbHdImpfdatum.Text;
                }
                // Uses the same fallback chain as the whelping-date branch.
                String chipNr = tbHdChipNr.Text.Equals("") ? tbHdTaetoNr.Text : tbHdChipNr.Text;
                chipNr = chipNr.Equals("") ? (tbHdLbNr.Text.Equals("") ? tbHdZbNr.Text : tbHdLbNr.Text) : chipNr;
                Hund currHd = Hund.getHundByIdentNr(dbCon, chipNr);
                if (currHd != null) btnSave = btnHdSave;
            }
            if (btnSave != null)
            {
                btnSave.Text = "Änderung speichern";
                btnSave.Enabled = true;
            }
        }

        /// <summary>
        /// Copies a picked date back into the masked box. Today's date counts as no date and clears
        /// the box. today is built at midnight, so a picker text holding only a date compares equal
        /// to it when today is picked. A null sender or empty picker text skips everything,
        /// including the completeness check.
        /// </summary>
        private void hundDetail_DatumChanged(object sender, EventArgs e)
        {
            DateTimePicker dtp = (DateTimePicker)sender;
            if (dtp != null && !dtp.Text.Equals(""))
            {
                DateTime now = DateTime.Now;
                DateTime today = new DateTime(now.Year, now.Month, now.Day);
                // DateTime.Parse throws if the picker text is not a parseable date.
                int tmp = DateTime.Compare(DateTime.Parse(dtp.Text), today);
                if (sender.Equals(dpHdWurftag))
                {
                    String wurftag = tmp == 0 ? "" : dtp.Text;
                    mtbHdWurftag.Text = wurftag;
                }
                if (sender.Equals(dpHdImpfdatum))
                {
                    String impfdatum = tmp == 0 ? "" : dtp.Text;
                    mtbHdImpfdatum.Text = impfdatum;
                }

                // Rechecks whether the dog fields are complete once either date has changed.
                checkHdFieldsComplete(lbHd);
            }
        }

        //------------------------------------  Button Hundedaten -------------------------------------------------------
        private void btnHdSave_Click(object sender, EventArgs e)
        {
            // Order of work: look up the owner by member number and the dog by chip number, then
            // store breed and colour. getNeueRasse and getNeueFarbe are called only for non-empty
            // text.
            Hundefuehrer hfd = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHdBesitzerMtglNr.Text);
            Hund currHund = Hund.getHundByChipNr(this.dbCon, tbHdChipNr.Text);
            Rasse currRasse = tbHdRasse.Text.Equals("") ? null : Rasse.getNeueRasse(this.dbCon, tbHdRasse.Text);
            if (currRasse != null) currRasse.syncMitDB(dbCon);
            Farbe currFarbe = tbHdFarbe.Text.Equals("") ? null : Farbe.getNeueFarbe(this.dbCon, tbHdFarbe.Text);
            if (currFarbe != null) currFarbe.syncMitDB(dbCon);

            // For an unknown owner, answering No aborts the whole save, so the dog is not written
            // either.
            if (hfd == null)
            {
                if (MessageBox.Show("Wollen Sie einen neuen Hundebesitzer in der Datenbank anlegen?",
                    "Hundebesitzer wurde nicht gefunden",
                    MessageBoxButtons.YesNo) != DialogResult.Yes)
                    return;

                // Only the owner group of the Detail dialog is shown, prefilled from the owner
                // fields. After the modal dialog closes, its values are copied back and the owner
                // is looked up again with the extra true argument.
                Detail dlgDetail = new Detail();
                dlgDetail.dbCon = this.dbCon;
                dlgDetail.tbHfdName.Text = tbHdBesitzerName.Text;
                dlgDetail.tbHfdVorname.Text = tbHdBesitzerVorname.Text;
                dlgDetail.tbHfdMtglNr.Text = tbHdBesitzerMtglNr.Text;
                dlgDetail.gbHfDetail.Text = "Hundebesitzer";
                dlgDetail.btnHfdSave.Text = "Hundebesitzer anlegen";
                dlgDetail.gbHfDetail.Visible = true;
                dlgDetail.gbHd.Visible = false;
                dlgDetail.gbLr.Visible = false;
                dlgDetail.ShowDialog();
                tbHdBesitzerName.Text = dlgDetail.tbHfdName.Text;
                tbHdBesitzerVorname.Text = dlgDetail.tbHfdVorname.Text;
                tbHdBesitzerMtglNr.Text = dlgDetail.tbHfdMtglNr.Text;
                hfd = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHdBesitzerMtglNr.Text, true);
                if (hfd != null)
                {
                    // An owner found after the dialog is marked as owner (value 1) and saved
                    // before the dog is processed.
                    hfd.getIsBesitzerAttr().setValue(1);
                    hfd.syncMitDB(this.dbCon);
                }
            }

            // If no dog matches the chip number, the search falls back to tattoo number, then LB
            // number, then ZB number via getHundByIdentNr. A new dog is created only if all of
            // these fail.
            if (currHund == null)
            {
                currHund = Hund.getHundByTaetoNr(this.dbCon, tbHdTaetoNr.Text);
                if (currHund == null)
                {
                    currHund = Hund.getHundByLbNr(this.dbCon, tbHdLbNr.Text);
                    if (currHund == null)
                    {
                        currHund = Hund.getHundByIdentNr(this.dbCon, tbHdZbNr.Text);
                        if (currHund == null)
                        {
                            currHund = Hund.getNeuenHund(dbCon, tbHdName.Text, tbHdChipNr.Text, tbHdTaetoNr.Text,
                                tbHdLbNr.Text, tbHdZbNr.Text);
                        }
                    }
                }
            }

            // da kann sonstwas passiert sein, das verhindert speichern
            if (currHund != null)
            {
                if (sender.Equals(btnHdSave))
                {
                    // In change mode the dog is reloaded by its id before the fields are written
                    // over it.
                    if (btnHdSave.Text.Equals("Änderung speichern"))
                    {
                        currHund = Hund.getHundById(dbCon, currHund.getHundeIdAttr().intValue());
                    }
                }

                if (hfd != null)
                {

                    currHund.getBesitzerIdAttr().setValue(hfd.getHundefuehrerIdAttr().intValue());
                    currHund.getBesitzerAttr().setValue(hfd.getMitgliedsnrAttr().toString());
                }

                currHund.getNameAttr().setValue(tbHdName.Text);
                currHund.getZusatzAttr().setValue(tbHdNameZusatz.Text);
                currHund.getBiPrfgAttr().setValue(cbHdBiPrfg.Text);
                // Gender is "r" when the Rüde button is checked, else "h". minMax is 1 only when
                // Maxi is checked.
                String geschlecht = rbHdRüde.Checked ? "r" : "h";
                currHund.getGeschlechtAttr().setValue(geschlecht);
                int minMax = rbHdMaxi.Checked == false ? 0 : 1;
                currHund.getMinMaxAttr().setValue(minMax);
                currHund.getChipNrAttr().setValue(tbHdChipNr.Text);
                currHund.getTaetoNrAttr().setValue(tbHdTaetoNr.Text);
                currHund.getLbNrAttr().setValue(tbHdLbNr.Text);
                currHund.getZbNrAttr().setValue(tbHdZbNr.Text);
                currHund.getFarbeAttr().setValue(tbHdFarbe.Text);

                // The regex turns dd.mm.yyyy into yyyymmdd. Its dot matches any character. A blank
                // mask whose text is "  .  ." has no digits, so it stays unchanged and is replaced
                // by the fixed fallback value in the code.
                String temp = Regex.Replace(mtbHdWurftag.Text, @"(\d+).(\d+).(\d+)", "$3$2$1");
                String wurftag = temp.Equals("  .  .") ? "19800101" : temp;
                currHund.getWurftagAttr().setValue(wurftag);
                temp = Regex.Replace(mtbHdImpfdatum.Text, @"(\d+).(\d+).(\d+)", "$3$2$1");
                String impfdatum = temp.Equals("  .  .") ? "19800101" : temp;
                currHund.getImpfdatumAttr().setValue(impfdatum);
                currHund.getRasseAttr().setValue(tbHdRasse.Text);
                currHund.getTierarztAttr().setValue(tbHdTierarzt.Text);
                currHund.syncMitDB(this.dbCon);
            }

            // After saving, the grid is refilled and the first row whose column 1 equals the chip
            // number (or the tattoo number if the chip is empty) is selected and made current.
            btnHdSave.Enabled = false;
            fillHdDataGrid(dgvHundeListe);
            for (int counter = 0; counter < dgvHundeListe.Rows.Count; counter++)
            {
                String currHdId = tbHdChipNr.Text.Equals("") ? tbHdTaetoNr.Text : tbHdChipNr.Text;
                if (dgvHundeListe[1, counter].Value.ToString().Equals(currHdId))
                {
                    dgvHundeListe.Rows[counter].Selected = true;
                    dgvHundeListe.CurrentCell = dgvHundeListe[1, counter];
                    break;
                }
            }
        }

        /// <summary>
        /// Closes any open list boxes and rechecks the dog fields.
        /// </summary>
        private void rbHdRüde_Click(object sender, EventArgs e)
        {
            closeListboxes(sender);
            checkHdFieldsComplete(lbHd);
        }

        /// <summary>
        /// Tab 1 refills the team-groups grid. Tab 2 calls the VK result lookup and sets each
        /// button's icon from one bit of printedFlags: 1 start numbers, 2 ident list, 4 starter
        /// lists, 32 registration cards, 64 VK rating. Image 9 is the cross, image 10 the check.
        /// printedFlags 5 (bits 1 and 4) gives checks on the renumber and starter-list buttons and
        /// crosses on the rest.
        /// </summary>
        private void tabTurnier_TabIndexChanged(object sender, EventArgs e)
        {
            if (tabTurnier.SelectedIndex == 1) fillDgViewMannschaften();
            if (tabTurnier.SelectedIndex == 2)
            {
                VK.getVkResultsByTurnierId(this.dbCon, "startnr", turnierId, 0);
                Turnier tab = Turnier.getTurnierById(dbCon, turnierId);
                int printedFlags = tab.getPrintedAttr().intValue();
                if ((printedFlags & 1) == 0)
                    btnStartNoNeuvergabe.Image = this.imageList1.Images[9]; //x-Symbol;
                else
                    btnStartNoNeuvergabe.Image = this.imageList1.Images[10]; //✓-Symbol;
                if ((printedFlags & 1) == 0)
                    btnStartNoNeuvergabe.Image = this.imageList1.Images[9]; //x-Symbol;
                else
                    btnStartNoNeuvergabe.Image = this.imageList1.Images[10]; //✓-Symbol;

                if ((printedFlags & 2) == 0)
                    btnPrtIdentListe.Image = this.imageList1.Images[9]; //x-Symbol;
                else
                    btnPrtIdentListe.Image = this.imageList1.Images[10]; //✓-Symbol;
                if ((printedFlags & 4) == 0)
                    btnPrtStarterlisten.Image = this.imageList1.Images[9]; //x-Symbol;
                else
                    btnPrtStarterlisten.Image = this.imageList1.Images[10]; //✓-Symbol;
                if ((printedFlags & 32) == 0)
                    btnPrtMeldekarten.Image = this.imageList1.Images[9]; //x-Symbol;
                else
                    btnPrtMeldekarten.Image = this.imageList1.Images[10]; //✓-Symbol;
                if ((printedFlags & 64) == 0)
                    btnPrtBewertungVK.Image = this.imageList1.Images[9]; //x-Symbol;
                else
                    btnPrtBewertungVK.Image = this.imageList1.Images[10]; //✓-Symbol;
            }
        }

        /// <summary>
        /// Saves directly to the dog found by the chip number text, and does nothing if none is
        /// found. A key-up in the ZB box writes the ZB number on every key.
        /// </summary>
        private void mtbHundImpfdatum_KeyUp(object sender, KeyEventArgs e)
        {
            Hund currHund = Hund.getHundByIdentNr(this.dbCon, this.tbHundChipnr.Text);
            if (currHund != null)
            {
                if (sender.Equals(tbHundZbNr))
                {
                    currHund.getZbNrAttr().setValue(tbHundZbNr.Text);
                    currHund.syncMitDB(this.dbCon);
                }
                else if (sender.Equals(mtbHundImpfdatum))
                {
                    // The input is converted to yyyymmdd. The stored date may already be eight
                    // digits or still in dotted form, and the dotted form is converted the same
                    // way so the two values compare in one format.
                    String temp = Regex.Replace(mtbHundImpfdatum.Text, @"(\d+).(\d+).(\d+)", "$3$2$1");
                    String impfdatum = temp.Equals("  .  .") ? "19800101" : temp;
                    String currImpfDat = currHund.getImpfdatumAttr().toString();
                    String currImpfDat1;
                    if (Regex.IsMatch(currImpfDat, "\\d{8}"))
                    {
                        currImpfDat1 = currImpfDat;
                    }
                    else
                    {
                        currImpfDat1 = Regex.Replace(currImpfDat, @"(\d+).(\d+).(\d+)", "$3$2$1");
                    }

                    // Writes only when the converted input has eight characters and differs from
                    // the stored value, so repeated keys with the same date do not write again.
                    if (impfdatum.Length == 8 && !currImpfDat1.Equals(impfdatum))
                    {
                        currHund.getImpfdatumAttr().setValue(impfdatum);
                        currHund.syncMitDB(this.dbCon);
                        // The text turns red when the vaccination date is before this.today, and
                        // black when it is today or later.
                        Color impfDatColor = DateTime.Compare(DateTime.Parse(mtbHundImpfdatum.Text), this.today) >= 0 ? Color.Black : Color.Red;
                        mtbHundImpfdatum.ForeColor = impfDatColor;
                    }
                }
            }
        }

        /// <summary>
        /// Toggles CSC/SHY for the current team. The fee is recalculated first, and the team is
        /// loaded only if the start number label is set.
        /// </summary>
        private void cbNTeamCscShy_Click(object sender, EventArgs e)
        {
            setStartgebuehr();
            Team currTeam = lTeamStartnr.Text.Equals("") ? null : Team.getTeamByStartnummerAndTurnierId(this.dbCon, Convert.ToInt32(lTeamStartnr.Text), this.turnierId);
            if (sender.Equals(cbNTeamCSC))
            {
                gbTeamCsc.Visible = cbNTeamCSC.Checked ? true : false;
                gbTeamShy.Visible = false;
            }
            if (sender.Equals(cbNTeamSHY))
            {
                gbTeamCsc.Visible = false;
                gbTeamShy.Visible = cbNTeamSHY.Checked ? true : false;
            }
            // This last assignment decides the SHY group's visibility: it is shown exactly when
            // the SHY box raised the event, whether checked or not.
            gbTeamShy.Visible = sender.Equals(cbNTeamSHY) ? true : false;
            gbTeamCsc.Enabled = cbNTeamCSC.Checked;
            rbTeamCscSek1.Enabled = cbNTeamCSC.Checked;
            rbTeamCscSek2.Enabled = cbNTeamCSC.Checked;
            rbTeamCscSek3.Enabled = cbNTeamCSC.Checked;

            rbTeamShySek1.Enabled = cbNTeamSHY.Checked;
            rbTeamShySek2.Enabled = cbNTeamSHY.Checked;
            if (currTeam != null)
            {
                btnTeamEdit.Enabled = true;
                // Unchecking CSC clears the team's CSC flag, team name and section. The SHY block
                // does the same for SHY.
                if (currTeam.getCscAttr().intValue() == 1 && !cbNTeamCSC.Checked)
                {
                    tbTeamCscMannschaft.Text = "";
                    currTeam.getCscAttr().setValue(0);
                    currTeam.getCscMannschaftAttr().setValue("");
                    currTeam.getCscSectionAttr().setValue(0);
                }
                if (currTeam.getShyAttr().intValue() == 1 && !cbNTeamSHY.Checked)
                {
                    tbTeamShyMannschaft.Text = "";
                    currTeam.getShyAttr().setValue(0);
                    currTeam.getShyMannschaftAttr().setValue("");
                    currTeam.getShySectionAttr().setValue(0);
                    currTeam.syncMitDB(this.dbCon);
                }
                // A team in neither CSC nor SHY gets team number 0. The team is saved before
                // setCscAndShySections reads it.
                if (currTeam.getCscAttr().intValue() == 0 && currTeam.getShyAttr().intValue() == 0)
                {
                    currTeam.getStartNrMannschaftAttr().setValue(0);
                }
                currTeam.syncMitDB(this.dbCon);
                setCscAndShySections(currTeam);
            }
            // Reruns the team-builder check, passing null key args.
            teambuilder_KeyUp(sender, null);
        }

        private void tbTeamStartgebuehr_TextChanged(object sender, EventArgs e)
        {
            teambuilder_KeyUp(sender, null);
            if (!tbTeamStartgebuehr.Text.Equals("")) cbTeamBezahlt.Enabled = true;
            else cbTeamBezahlt.Enabled = false;
            // Convert.ToInt16 throws OverflowException for start numbers above 32767.
            Team currTeam = lTeamStartnr.Text.Equals("") ? null : Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt16(lTeamStartnr.Text), turnierId);
            if (currTeam != null)
            {
                // The team's paid flag mirrors the checkbox (1 when checked) and is saved on every
                // fee text change.
                int flag = cbTeamBezahlt.Checked ? 1 : 0;
                currTeam.getBezahltAttr().setValue(flag);
                currTeam.syncMitDB(this.dbCon);
            }
        }

        /// <summary>
        /// Any competition checkbox click recalculates the fee and reruns the team-builder check.
        /// </summary>
        private void cbNTeamWk_Click(object sender, EventArgs e)
        {
            setStartgebuehr();
            teambuilder_KeyUp(sender, null);
        }

        private void lbHd_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicking the list box shows only a fixed message.
            MessageBox.Show("Jetzt klappts");
        }
    }
}
