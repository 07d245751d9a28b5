/*
 * Saves one row of the result entry grid to the database whenever a cell edit there ends. The
 * handler picks one branch from the discipline combo box text, checked in a fixed order where the
 * first match wins. Each branch reads the start number from column 0 to find the team or the
 * result record. It then fetches the matching result record, or creates and syncs a new one,
 * copies the row's cells into its attributes and syncs it again. Some branches also write computed
 * values back into the grid. The helpers below read cells as strings, map status letters to codes,
 * and share the fetch and final save steps used by the running disciplines.
 */
namespace TimeTracker {
    partial class Form1 {
        /// <summary>
        /// Reads the whole edited row, not only the changed cell, so every column this discipline
        /// uses must hold a value when any one cell is committed. Which columns mean what depends
        /// on the discipline text and, for VK and DK, on the class parsed from it. The status and
        /// reason cells always sit at the two columns after the last score column.
        /// </summary>
        private void dgvListenEingabe_CellEndEdit(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // Cleared at the end of every edit, before any discipline check, so it is reset even
            // when no branch matches and nothing is saved.
            timeCellEdit = "";
            // The order of these substring checks matters. For example, a text holding both "VK"
            // and "CaniCross" goes to the VK branch, never to the standalone CaniCross branch
            // further down.
            if (cbWkDisziplin.Text.IndexOf("Combinations") > -1)
            {
                // Combinations results are looked up by tournament and start number directly, not
                // through a team record as most other branches do.
                int startNr = getStartNrAusZeile(e.RowIndex);
                LanviTix.CSC csc = LanviTix.CSC.getResultByTurnierAndStartNr((DBFramework.DBConnect)dbCon, turnierId, startNr);
                // A missing result is created and synced once here with its team slots filled,
                // before the row's scores are written and synced again below.
                if (csc == null)
                {
                    csc = LanviTix.CSC.getNewResult((DBFramework.DBConnect)dbCon, turnierId, startNr);
                    // Each team row carries a section number that picks the slot it fills. Rows
                    // with a section other than 1, 2 or 3 are ignored. If two rows share a
                    // section, the later row overwrites the earlier one.
                    foreach (System.Data.DataRow teamZeile in LanviTix.Team.getTeamsForCscByMannschaftStartnr((DBFramework.DBConnect)dbCon, startNr, turnierId).Rows)
                    {
                        // The section text must be numeric and fit in a short; otherwise
                        // Convert.ToInt16 throws and nothing is saved.
                        short abschnitt = System.Convert.ToInt16(teamZeile["cscsection"].ToString());
                        if (abschnitt == 1)
                        {
                            ((DBFramework.DBAttrInt)csc.getTeamId1Attr()).setValue(teamZeile["teamid"].ToString());
                        }

                        if (abschnitt == 2)
                        {
                            ((DBFramework.DBAttrInt)csc.getTeamId2Attr()).setValue(teamZeile["teamid"].ToString());
                        }

                        if (abschnitt == 3)
                        {
                            ((DBFramework.DBAttrInt)csc.getTeamId3Attr()).setValue(teamZeile["teamid"].ToString());
                        }
                    }

                    ((DBFramework.SQLObjekt)csc).syncMitDB(dbCon);
                }

                ((DBFramework.DBAttrString)LanviTix.Team.getTeamById((DBFramework.DBConnect)dbCon, ((DBFramework.DBAttrInt)csc.getTeamId1Attr()).intValue()).getCscMannschaftAttr()).toString();
                ((DBFramework.DBAttrReal)csc.getZeitRun1Attr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                ((DBFramework.DBAttrInt)csc.getPktRun1Attr()).setValue(getZellenWert(e.RowIndex, 3));
                ((DBFramework.DBAttrReal)csc.getZeitRun2Attr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 4));
                ((DBFramework.DBAttrInt)csc.getPktRun2Attr()).setValue(getZellenWert(e.RowIndex, 5));
                ((DBFramework.DBAttrReal)csc.getGesamtzeitAttr()).setValue(getGesamtzeit(((DBFramework.DBAttrReal)csc.getZeitRun1Attr()).realValue(), ((DBFramework.DBAttrReal)csc.getZeitRun2Attr()).realValue(), ((DBFramework.DBAttrInt)csc.getPktRun1Attr()).intValue(), ((DBFramework.DBAttrInt)csc.getPktRun2Attr()).intValue()));
                ((DBFramework.DBAttrInt)csc.getGesamtzeitMsAttr()).setValue((int)(((DBFramework.DBAttrReal)csc.getGesamtzeitAttr()).realValue() * 100.0));
                // The computed total overwrites column 6 on every edit, so a value typed there by
                // hand is replaced. The hundredths value set just before comes from multiplying
                // the total by 100 and truncating with the int cast: for example, 12.345 gives
                // 1234.5 and is stored as 1234.
                dgvListenEingabe.Rows[e.RowIndex].Cells[6].Value = ((DBFramework.DBAttrReal)csc.getGesamtzeitAttr()).realValue();
                ((DBFramework.DBAttrInt)csc.getFruehstartAttr()).setValue(getZellenWert(e.RowIndex, 7));
                ((DBFramework.DBAttrInt)csc.getDisqualAttr()).setValue(getDisqualWert(getZellenWert(e.RowIndex, 8)));
                ((DBFramework.DBAttrString)csc.getDisGrundAttr()).setValue(getZellenWert(e.RowIndex, 9));
                ((DBFramework.SQLObjekt)csc).syncMitDB(dbCon);
            }
            else if (cbWkDisziplin.Text.IndexOf("Shorty") > -1)
            {
                // Works like the Combinations branch but with two team sections. Run times,
                // points, total, early start, status and reason are read from the same columns 2
                // to 9.
                int startNr = getStartNrAusZeile(e.RowIndex);
                LanviTix.SHY shy = LanviTix.SHY.getResultByTurnierAndStartNr((DBFramework.DBConnect)dbCon, turnierId, startNr);
                // As with Combinations, the lookup key is tournament plus start number, and a new
                // record is synced with its team slots before the scores are written.
                if (shy == null)
                {
                    shy = LanviTix.SHY.getNewResult((DBFramework.DBConnect)dbCon, turnierId, startNr);
                    foreach (System.Data.DataRow teamZeile in LanviTix.Team.getTeamsForShyByMannschaftStartnr((DBFramework.DBConnect)dbCon, startNr, turnierId).Rows)
                    {
                        // Only sections 1 and 2 are used here; any other section value in a team
                        // row is skipped.
                        short abschnitt = System.Convert.ToInt16(teamZeile["shysection"].ToString());
                        if (abschnitt == 1)
                        {
                            ((DBFramework.DBAttrInt)shy.getTeamId1Attr()).setValue(teamZeile["teamid"].ToString());
                        }

                        if (abschnitt == 2)
                        {
                            ((DBFramework.DBAttrInt)shy.getTeamId2Attr()).setValue(teamZeile["teamid"].ToString());
                        }
                    }

                    ((DBFramework.SQLObjekt)shy).syncMitDB(dbCon);
                }

                ((DBFramework.DBAttrString)LanviTix.Team.getTeamById((DBFramework.DBConnect)dbCon, ((DBFramework.DBAttrInt)shy.getTeamId1Attr()).intValue()).getShyMannschaftAttr()).toString();
                ((DBFramework.DBAttrReal)shy.getZeitRun1Attr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                ((DBFramework.DBAttrInt)shy.getPktRun1Attr()).setValue(getZellenWert(e.RowIndex, 3));
                ((DBFramework.DBAttrReal)shy.getZeitRun2Attr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 4));
                ((DBFramework.DBAttrInt)shy.getPktRun2Attr()).setValue(getZellenWert(e.RowIndex, 5));
                ((DBFramework.DBAttrReal)shy.getGesamtzeitAttr()).setValue(getGesamtzeit(((DBFramework.DBAttrReal)shy.getZeitRun1Attr()).realValue(), ((DBFramework.DBAttrReal)shy.getZeitRun2Attr()).realValue(), ((DBFramework.DBAttrInt)shy.getPktRun1Attr()).intValue(), ((DBFramework.DBAttrInt)shy.getPktRun2Attr()).intValue()));
                ((DBFramework.DBAttrInt)shy.getGesamtzeitMsAttr()).setValue((int)(((DBFramework.DBAttrReal)shy.getGesamtzeitAttr()).realValue() * 100.0));
                // The total shown in column 6 is recomputed and written back each time, just as in
                // the Combinations branch.
                dgvListenEingabe.Rows[e.RowIndex].Cells[6].Value = ((DBFramework.DBAttrReal)shy.getGesamtzeitAttr()).realValue();
                ((DBFramework.DBAttrInt)shy.getFruehstartAttr()).setValue(getZellenWert(e.RowIndex, 7));
                ((DBFramework.DBAttrInt)shy.getDisqualAttr()).setValue(getDisqualWert(getZellenWert(e.RowIndex, 8)));
                ((DBFramework.DBAttrString)shy.getDisGrundAttr()).setValue(getZellenWert(e.RowIndex, 9));
                ((DBFramework.SQLObjekt)shy).syncMitDB(dbCon);
            }
            else if (cbWkDisziplin.Text.IndexOf("VK") > -1)
            {
                // The start number in column 0 must match a team in this tournament. The team, and
                // through it the handler's gender, are needed before any VK record is touched.
                LanviTix.Team team = getTeamAusZeile(e.RowIndex);
                string geschlecht = getGeschlechtVonTeam(team);
                // Holds the column of the status cell, which is moved on as each score column is
                // consumed. The reason cell is always at spalte + 1.
                int spalte = 2;
                // A discipline text that contains "VK" but not "VK " matches this outer branch yet
                // saves nothing.
                if (cbWkDisziplin.Text.IndexOf("VK ") > -1)
                {
                    int klasse;
                    if (cbWkDisziplin.Text.IndexOf("VK 1") > -1)
                    {
                        klasse = 1;
                    }
                    else if (cbWkDisziplin.Text.IndexOf("VK 2") > -1)
                    {
                        klasse = 2;
                    }
                    else if (cbWkDisziplin.Text.IndexOf("VK 3") > -1)
                    {
                        klasse = 3;
                    }
                    else
                    {
                        // Any VK text without "VK 1", "VK 2" or "VK 3" is treated as class 4.
                        klasse = 4;
                    }

                    // VK results are keyed by tournament, team id and class, so one team can hold
                    // a separate record for each class.
                    LanviTix.VK vk = LanviTix.VK.getVkResultsByTurnierAndTeamId((DBFramework.DBConnect)dbCon, turnierId, team.getTeamIdAttr().intValue(), klasse);
                    if (vk == null)
                    {
                        vk = LanviTix.VK.getNeuesVkResult((DBFramework.DBConnect)dbCon, turnierId, team.getTeamIdAttr().intValue(), klasse);
                        // The new record gets the team's start number and is synced before the
                        // row's values are copied in, so the final sync below works on an existing
                        // record.
                        vk.getStartNrAttr().setValue(((DBFramework.DBAttrInt)team.getStartnrAttr()).intValue());
                        ((DBFramework.SQLObjekt)vk).syncMitDB(dbCon);
                    }

                    // Each sub-discipline sets spalte to the column after its last score cell. If
                    // none of these sub-texts match, spalte stays 2, so columns 2 and 3 are read
                    // as status and reason.
                    if (cbWkDisziplin.Text.IndexOf("Gehorsam") > -1)
                    {
                        int pktGehorsam;
                        // Editing column 6 means the total was typed directly. In any other
                        // column, the total is rebuilt from the four part scores in columns 2 to
                        // 5.
                        if (e.ColumnIndex == 6)
                        {
                            // Outside class 1, a directly typed total clears the four part scores,
                            // both in the grid and in the record. In class 1 the part scores are
                            // left untouched.
                            if (klasse != 1)
                            {
                                dgvListenEingabe.Rows[e.RowIndex].Cells[2].Value = "0";
                                ((DBFramework.DBAttrReal)vk.getPktLeinenfueAttr()).setValue("0");
                                dgvListenEingabe.Rows[e.RowIndex].Cells[3].Value = "0";
                                ((DBFramework.DBAttrReal)vk.getPktFreifolgeAttr()).setValue("0");
                                dgvListenEingabe.Rows[e.RowIndex].Cells[4].Value = "0";
                                ((DBFramework.DBAttrReal)vk.getPktSitzAttr()).setValue("0");
                                dgvListenEingabe.Rows[e.RowIndex].Cells[5].Value = "0";
                                ((DBFramework.DBAttrReal)vk.getPktPlatzAttr()).setValue("0");
                            }

                            // The typed total must be whole-number text within the range of a
                            // short; a decimal such as "36.5" makes Convert.ToInt16 throw.
                            pktGehorsam = System.Convert.ToInt16(getZellenWert(e.RowIndex, 6));
                        }
                        else
                        {
                            ((DBFramework.DBAttrReal)vk.getPktLeinenfueAttr()).setValue(getZellenWert(e.RowIndex, 2));
                            ((DBFramework.DBAttrReal)vk.getPktFreifolgeAttr()).setValue(getZellenWert(e.RowIndex, 3));
                            ((DBFramework.DBAttrReal)vk.getPktSitzAttr()).setValue(getZellenWert(e.RowIndex, 4));
                            ((DBFramework.DBAttrReal)vk.getPktPlatzAttr()).setValue(getZellenWert(e.RowIndex, 5));
                            // The part scores are read back from the record's string form and
                            // parsed with Convert.ToSingle, which uses the current culture. The
                            // text produced by toString must therefore parse under that culture.
                            double summe = System.Convert.ToSingle(((DBFramework.DBAttrReal)vk.getPktPlatzAttr()).toString());
                            summe = System.Convert.ToSingle(((DBFramework.DBAttrReal)vk.getPktSitzAttr()).toString()) + summe;
                            summe = System.Convert.ToSingle(((DBFramework.DBAttrReal)vk.getPktFreifolgeAttr()).toString()) + summe;
                            // Convert.ToInt16 on a float rounds to the nearest whole number, with
                            // ties going to the even one. For example, 10.5 + 8 + 9 + 9 = 36.5 is
                            // stored as 36, while 37.5 would become 38.
                            pktGehorsam = System.Convert.ToInt16((float)(System.Convert.ToSingle(((DBFramework.DBAttrReal)vk.getPktLeinenfueAttr()).toString()) + summe));
                        }

                        ((DBFramework.DBAttrInt)vk.getPktGehorsamAttr()).setValue(pktGehorsam);
                        // The rebuilt or typed total occupies column 6, so status and reason
                        // follow at columns 7 and 8.
                        spalte = 7;
                        // Writes the stored total back as text, so after a part-score edit the
                        // grid shows the new integer sum.
                        dgvListenEingabe.Rows[e.RowIndex].Cells[6].Value = ((DBFramework.DBAttrInt)vk.getPktGehorsamAttr()).toString();
                    }
                    else if (cbWkDisziplin.Text.IndexOf("- Hürden") > -1)
                    {
                        ((DBFramework.DBAttrReal)vk.getZeitHuerde1Attr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                        // Without a bonus column the status sits at column 4. Class 1 has a bonus
                        // in column 4 and pushes the status to column 5.
                        spalte = 4;
                        ((DBFramework.DBAttrInt)vk.getPktHuerde1Attr()).setValue(getZellenWert(e.RowIndex, 3));
                        // Only class 1 has a hurdles bonus column.
                        if (klasse == 1)
                        {
                            spalte = 5;
                            ((DBFramework.DBAttrInt)vk.getBonusHuerdeAttr()).setValue(getZellenWert(e.RowIndex, 4));
                        }
                    }
                    else if (cbWkDisziplin.Text.IndexOf("- Slalom") > -1)
                    {
                        ((DBFramework.DBAttrReal)vk.getZeitSlalom1Attr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                        // Trace for class 1: time 2, points 3, bonus 4, second time 5, points 6,
                        // bonus 7, status 8, reason 9. For classes 2 and 3 it is time 2, points 3,
                        // second time 4, points 5, status 6, reason 7.
                        spalte = 4;
                        ((DBFramework.DBAttrInt)vk.getPktSlalom1Attr()).setValue(getZellenWert(e.RowIndex, 3));
                        if (klasse == 1)
                        {
                            spalte = 5;
                            ((DBFramework.DBAttrInt)vk.getBonusSlalom1Attr()).setValue(getZellenWert(e.RowIndex, 4));
                        }

                        // Class 4 has only one slalom run, so its status stays at column 4 and its
                        // reason at 5.
                        if (klasse < 4)
                        {
                            ((DBFramework.DBAttrReal)vk.getZeitSlalom2Attr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, spalte));
                            // Each increment moves past the column just read, so spalte ends on
                            // the first column after the second run.
                            spalte++;
                            ((DBFramework.DBAttrInt)vk.getPktSlalom2Attr()).setValue(getZellenWert(e.RowIndex, spalte));
                            spalte++;
                            // Only class 1 reads a second bonus, which shifts the status column
                            // one further right.
                            if (klasse == 1)
                            {
                                ((DBFramework.DBAttrInt)vk.getBonusSlalom2Attr()).setValue(getZellenWert(e.RowIndex, spalte));
                                spalte++;
                            }
                        }
                    }
                    else if (cbWkDisziplin.Text.IndexOf("- Hindernis") > -1)
                    {
                        ((DBFramework.DBAttrReal)vk.getZeitHindernis1Attr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                        // Class 4 has a single run and keeps its status at column 4. Classes 1 to
                        // 3 read a second run from columns 4 and 5 and move the status to column
                        // 6.
                        spalte = 4;
                        ((DBFramework.DBAttrInt)vk.getPktHindernis1Attr()).setValue(getZellenWert(e.RowIndex, 3));
                        // Unlike slalom, obstacles use fixed columns 4 and 5 for the second run,
                        // because no class here has a bonus column.
                        if (klasse < 4)
                        {
                            ((DBFramework.DBAttrReal)vk.getZeitHindernis2Attr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 4));
                            // Status at column 6, reason at column 7, for classes 1 to 3.
                            spalte = 6;
                            ((DBFramework.DBAttrInt)vk.getPktHindernis2Attr()).setValue(getZellenWert(e.RowIndex, 5));
                        }
                    }
                    else if (cbWkDisziplin.Text.IndexOf("CaniCross") > -1)
                    {
                        // Only one time column is used here, so status is column 3 and reason
                        // column 4.
                        spalte = 3;
                        ((DBFramework.DBAttrReal)vk.getZeitSprintVkAttr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                    }

                    ((DBFramework.DBAttrInt)vk.getDisqualAttr()).setValue(getDisqualWert(getZellenWert(e.RowIndex, spalte)));
                    ((DBFramework.DBAttrString)vk.getDisGrundAttr()).setValue(getZellenWert(e.RowIndex, spalte + 1));
                    ((DBFramework.DBAttrString)vk.getGenderAttr()).setValue(geschlecht);
                    ((DBFramework.SQLObjekt)vk).syncMitDB(dbCon);
                }
            }
            else if (cbWkDisziplin.Text.IndexOf("DK") > -1)
            {
                // Mirrors the VK branch without the Gehorsam and CaniCross parts, and with classes
                // 1 to 3 only.
                LanviTix.Team team = getTeamAusZeile(e.RowIndex);
                string geschlecht = getGeschlechtVonTeam(team);
                int spalte = 2;
                // A text containing "DK" without a following space saves nothing.
                if (cbWkDisziplin.Text.IndexOf("DK ") > -1)
                {
                    int klasse;
                    if (cbWkDisziplin.Text.IndexOf("DK 1") > -1)
                    {
                        klasse = 1;
                    }
                    else if (cbWkDisziplin.Text.IndexOf("DK 2") > -1)
                    {
                        klasse = 2;
                    }
                    else
                    {
                        // Any DK text that names neither class 1 nor class 2 is treated as class
                        // 3.
                        klasse = 3;
                    }

                    // Keyed by tournament, team id and class, as with VK. A missing record is
                    // created, given the start number and synced before the scores are filled in.
                    LanviTix.DK dk = LanviTix.DK.getDkResultsByTurnierAndTeamId((DBFramework.DBConnect)dbCon, turnierId, team.getTeamIdAttr().intValue(), klasse);
                    if (dk == null)
                    {
                        dk = LanviTix.DK.getNeuesDkResult((DBFramework.DBConnect)dbCon, turnierId, team.getTeamIdAttr().intValue(), klasse);
                        dk.getStartNrAttr().setValue(((DBFramework.DBAttrInt)team.getStartnrAttr()).intValue());
                        ((DBFramework.SQLObjekt)dk).syncMitDB(dbCon);
                    }

                    // Hurdles use the same layout as VK: status at column 4, or column 5 in class
                    // 1 because of the bonus cell.
                    if (cbWkDisziplin.Text.IndexOf("- Hürden") > -1)
                    {
                        ((DBFramework.DBAttrReal)dk.getZeitHuerde1Attr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                        spalte = 4;
                        ((DBFramework.DBAttrInt)dk.getPktHuerde1Attr()).setValue(getZellenWert(e.RowIndex, 3));
                        if (klasse == 1)
                        {
                            spalte = 5;
                            ((DBFramework.DBAttrInt)dk.getBonusHuerdeAttr()).setValue(getZellenWert(e.RowIndex, 4));
                        }
                    }
                    else if (cbWkDisziplin.Text.IndexOf("- Slalom") > -1)
                    {
                        ((DBFramework.DBAttrReal)dk.getZeitSlalom1Attr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                        // DK always has two slalom runs, so the second run is read in every class.
                        // The resulting status column is 8 for class 1 and 6 for classes 2 and 3.
                        spalte = 4;
                        ((DBFramework.DBAttrInt)dk.getPktSlalom1Attr()).setValue(getZellenWert(e.RowIndex, 3));
                        if (klasse == 1)
                        {
                            spalte = 5;
                            ((DBFramework.DBAttrInt)dk.getBonusSlalom1Attr()).setValue(getZellenWert(e.RowIndex, 4));
                        }

                        ((DBFramework.DBAttrReal)dk.getZeitSlalom2Attr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, spalte));
                        // Each step moves spalte past the column just read, so it ends on the
                        // status column.
                        spalte++;
                        ((DBFramework.DBAttrInt)dk.getPktSlalom2Attr()).setValue(getZellenWert(e.RowIndex, spalte));
                        spalte++;
                        if (klasse == 1)
                        {
                            ((DBFramework.DBAttrInt)dk.getBonusSlalom2Attr()).setValue(getZellenWert(e.RowIndex, spalte));
                            spalte++;
                        }
                    }
                    else if (cbWkDisziplin.Text.IndexOf("- Hindernis") > -1)
                    {
                        ((DBFramework.DBAttrReal)dk.getZeitHindernis1Attr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                        ((DBFramework.DBAttrInt)dk.getPktHindernis1Attr()).setValue(getZellenWert(e.RowIndex, 3));
                        ((DBFramework.DBAttrReal)dk.getZeitHindernis2Attr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 4));
                        // Obstacles always read two runs from fixed columns 2 to 5, so the status
                        // is column 6 and the reason column 7 in every DK class.
                        spalte = 6;
                        ((DBFramework.DBAttrInt)dk.getPktHindernis2Attr()).setValue(getZellenWert(e.RowIndex, 5));
                    }

                    ((DBFramework.DBAttrInt)dk.getDisqualAttr()).setValue(getDisqualWert(getZellenWert(e.RowIndex, spalte)));
                    ((DBFramework.DBAttrString)dk.getDisGrundAttr()).setValue(getZellenWert(e.RowIndex, spalte + 1));
                    ((DBFramework.DBAttrString)dk.getGenderAttr()).setValue(geschlecht);
                    ((DBFramework.SQLObjekt)dk).syncMitDB(dbCon);
                }
            }
            else if (cbWkDisziplin.Text.IndexOf("Geländelauf ") > -1)
            {
                // The running disciplines below share one result record per team and tournament.
                // Each one fills in only its own time attribute from column 2.
                LanviTix.Team team = getTeamAusZeile(e.RowIndex);
                string geschlecht = getGeschlechtVonTeam(team);
                // Fetches the team's existing record or creates and syncs a new one, so later
                // edits for other distances land in the same record.
                LanviTix.GL gl = getGlErgebnis(team);
                // If none of the distance texts match, no time is stored, but status, reason and
                // gender are still saved.
                if (cbWkDisziplin.Text.IndexOf("Geländelauf 1") > -1)
                {
                    ((DBFramework.DBAttrReal)gl.getZeit1KmAttr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                }
                else if (cbWkDisziplin.Text.IndexOf("Geländelauf 2") > -1)
                {
                    ((DBFramework.DBAttrReal)gl.getZeit2KmAttr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                }
                else if (cbWkDisziplin.Text.IndexOf("Geländelauf 5") > -1)
                {
                    ((DBFramework.DBAttrReal)gl.getZeit5KmAttr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                }

                // Writes status from column 3 and reason from column 4, sets the gender, syncs,
                // and may reformat the time cell.
                speichereGlAbschluss(gl, e.RowIndex, geschlecht);
            }
            else if (cbWkDisziplin.Text.IndexOf("CaniCross") > -1)
            {
                // Reached only when the text contains none of the earlier keys, such as "VK", "DK"
                // or "Geländelauf ". Its sprint, short and long times go into separate attributes
                // of the shared record.
                LanviTix.Team team = getTeamAusZeile(e.RowIndex);
                string geschlecht = getGeschlechtVonTeam(team);
                LanviTix.GL gl = getGlErgebnis(team);
                // The first matching length wins, so a text containing both "Sprint" and "Kurz" is
                // saved as sprint.
                if (cbWkDisziplin.Text.IndexOf("Sprint") > -1)
                {
                    ((DBFramework.DBAttrReal)gl.getZeitCcsAttr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                }
                else if (cbWkDisziplin.Text.IndexOf("Kurz") > -1)
                {
                    ((DBFramework.DBAttrReal)gl.getZeitCckAttr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                }
                else if (cbWkDisziplin.Text.IndexOf("Lang") > -1)
                {
                    ((DBFramework.DBAttrReal)gl.getZeitCclAttr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                }

                // Same closing step as the Geländelauf branch: status in column 3, reason in
                // column 4.
                speichereGlAbschluss(gl, e.RowIndex, geschlecht);
            }
            else if (cbWkDisziplin.Text.IndexOf("BikeJöring") > -1)
            {
                // Same pattern as CaniCross, writing into the BikeJöring time attributes of the
                // shared record.
                LanviTix.Team team = getTeamAusZeile(e.RowIndex);
                string geschlecht = getGeschlechtVonTeam(team);
                LanviTix.GL gl = getGlErgebnis(team);
                if (cbWkDisziplin.Text.IndexOf("Sprint") > -1)
                {
                    ((DBFramework.DBAttrReal)gl.getZeitBjsAttr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                }
                else if (cbWkDisziplin.Text.IndexOf("Kurz") > -1)
                {
                    ((DBFramework.DBAttrReal)gl.getZeitBjkAttr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                }
                else if (cbWkDisziplin.Text.IndexOf("Lang") > -1)
                {
                    ((DBFramework.DBAttrReal)gl.getZeitBjlAttr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                }

                // Shares the closing save with the other running disciplines.
                speichereGlAbschluss(gl, e.RowIndex, geschlecht);
            }
            else if (cbWkDisziplin.Text.IndexOf("DogScooter") > -1)
            {
                // Same pattern again, writing into the DogScooter time attributes of the shared
                // record.
                LanviTix.Team team = getTeamAusZeile(e.RowIndex);
                string geschlecht = getGeschlechtVonTeam(team);
                LanviTix.GL gl = getGlErgebnis(team);
                if (cbWkDisziplin.Text.IndexOf("Sprint") > -1)
                {
                    ((DBFramework.DBAttrReal)gl.getZeitDssAttr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                }
                else if (cbWkDisziplin.Text.IndexOf("Kurz") > -1)
                {
                    ((DBFramework.DBAttrReal)gl.getZeitDskAttr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                }
                else if (cbWkDisziplin.Text.IndexOf("Lang") > -1)
                {
                    ((DBFramework.DBAttrReal)gl.getZeitDslAttr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                }

                // Shares the closing save with the other running disciplines.
                speichereGlAbschluss(gl, e.RowIndex, geschlecht);
            }
            else if (cbWkDisziplin.Text.Equals("Hindernislauf"))
            {
                LanviTix.Team team = getTeamAusZeile(e.RowIndex);
                string geschlecht = getGeschlechtVonTeam(team);
                // Looked up by tournament and team id without a class. A missing record is created
                // with the team's start number and synced before the run values are written.
                LanviTix.HL hl = LanviTix.HL.getResultByTurnierAndTeamId((DBFramework.DBConnect)dbCon, turnierId, team.getTeamIdAttr().intValue());
                if (hl == null)
                {
                    hl = LanviTix.HL.getNewResult((DBFramework.DBConnect)dbCon, turnierId, team.getTeamIdAttr().intValue());
                    hl.getStartNrAttr().setValue(((DBFramework.DBAttrInt)team.getStartnrAttr()).intValue());
                    ((DBFramework.SQLObjekt)hl).syncMitDB(dbCon);
                }

                ((DBFramework.DBAttrReal)hl.getZeitRun1Attr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 2));
                ((DBFramework.DBAttrInt)hl.getPktRun1Attr()).setValue(getZellenWert(e.RowIndex, 3));
                ((DBFramework.DBAttrReal)hl.getZeitRun2Attr()).setValue(getTimeValue(dgvListenEingabe, e.RowIndex, 4));
                ((DBFramework.DBAttrInt)hl.getPktRun2Attr()).setValue(getZellenWert(e.RowIndex, 5));
                ((DBFramework.DBAttrInt)hl.getDisqualAttr()).setValue(getDisqualWert(getZellenWert(e.RowIndex, 6)));
                ((DBFramework.DBAttrString)hl.getDisGrundAttr()).setValue(getZellenWert(e.RowIndex, 7));
                ((DBFramework.DBAttrString)hl.getGeschlechtAttr()).setValue(geschlecht);
                ((DBFramework.SQLObjekt)hl).syncMitDB(dbCon);
            }
        }

        /// <summary>
        /// Every cell the handler reads goes through here as text. A cell whose Value is null makes
        /// ToString throw, so each column a branch reads must be filled.
        /// </summary>
        private string getZellenWert(int zeile, int spalte)
        {
            return dgvListenEingabe.Rows[zeile].Cells[spalte].Value.ToString();
        }

        /// <summary>
        /// Column 0 holds the start number. Text that is not a valid integer makes Convert.ToInt32
        /// throw a FormatException.
        /// </summary>
        private int getStartNrAusZeile(int zeile)
        {
            return System.Convert.ToInt32(getZellenWert(zeile, 0));
        }

        /// <summary>
        /// Resolves the row to a team in the current tournament through its start number. Callers
        /// then read the team id and handler id from the result.
        /// </summary>
        private LanviTix.Team getTeamAusZeile(int zeile)
        {
            return LanviTix.Team.getTeamByStartnummerAndTurnierId((DBFramework.DBConnect)dbCon, getStartNrAusZeile(zeile), turnierId);
        }

        /// <summary>
        /// Gender is taken from the handler record linked to the team, not from the team itself. It
        /// is stored with every VK, DK, running and obstacle-run save.
        /// </summary>
        private string getGeschlechtVonTeam(LanviTix.Team team)
        {
            return ((DBFramework.DBAttrString)LanviTix.Hundefuehrer.getHundefuehrerById((DBFramework.DBConnect)dbCon, ((DBFramework.DBAttrInt)team.getHundefuehrerIdAttr()).intValue()).getGeschlechtAttr()).toString();
        }

        /// <summary>
        /// Maps the status cell text to a stored code. The comparison is exact and case-sensitive,
        /// so "d", " D" or an empty cell all give 0.
        /// </summary>
        private static int getDisqualWert(string status)
        {
            if (status.Equals("D"))
            {
                return 1;
            }

            if (status.Equals("A"))
            {
                return 2;
            }

            // Any other text, including an empty string, counts as no disqualification.
            return 0;
        }

        /// <summary>
        /// Returns the single running-discipline record for the team in this tournament, creating
        /// it when none exists yet.
        /// </summary>
        private LanviTix.GL getGlErgebnis(LanviTix.Team team)
        {
            LanviTix.GL gl = LanviTix.GL.getResultByTurnierAndTeamId((DBFramework.DBConnect)dbCon, turnierId, team.getTeamIdAttr().intValue());
            // A new record gets the team's start number and is synced at once, so the caller's
            // later edits and sync update a record that already exists.
            if (gl == null)
            {
                gl = LanviTix.GL.getNewResult((DBFramework.DBConnect)dbCon, turnierId, team.getTeamIdAttr().intValue());
                gl.getStartNrAttr().setValue(((DBFramework.DBAttrInt)team.getStartnrAttr()).intValue());
                ((DBFramework.SQLObjekt)gl).syncMitDB(dbCon);
            }

            // The record returned is never null; the caller fills in one time attribute and hands
            // it to speichereGlAbschluss.
            return gl;
        }

        /// <summary>
        /// The closing step shared by the Geländelauf, CaniCross, BikeJöring and DogScooter
        /// branches. It reads status and reason from the fixed columns 3 and 4, sets the gender and
        /// syncs.
        /// </summary>
        private void speichereGlAbschluss(LanviTix.GL gl, int zeile, string geschlecht)
        {
            // When the time cell in column 2 was edited, it is replaced with that time converted
            // to minutes; edits to the status or reason cell leave those cells as entered.
            if (dgvListenEingabe.CurrentCell.ColumnIndex == 2)
            {
                // Uses the grid's current cell rather than the edited row index, so it assumes the
                // cell just committed is still the current one.
                dgvListenEingabe.CurrentCell.Value = getTimeInMinutes(System.Convert.ToSingle(getTimeValue(dgvListenEingabe, zeile, 2)));
            }
            ((DBFramework.DBAttrInt)gl.getDisqualAttr()).setValue(getDisqualWert(getZellenWert(zeile, 3)));
            ((DBFramework.DBAttrString)gl.getDisGrundAttr()).setValue(getZellenWert(zeile, 4));
            ((DBFramework.DBAttrString)gl.getGenderAttr()).setValue(geschlecht);
            ((DBFramework.SQLObjekt)gl).syncMitDB(dbCon);
        }
    }
}
