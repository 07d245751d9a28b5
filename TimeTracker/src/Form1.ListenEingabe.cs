/*
 * Builds the editable result list for the discipline picked in cbWkDisziplin, bound to
 * dgvListenEingabe and navWkListe. fillDgvWkList first derives the column set from substrings of
 * the combo text. It then fills one row per team from teams, or, when teams is null, one row per
 * team start number from mannschaften. Along the way it loads the matching VK, DK, GL, HL, CSC or
 * SHY result record through LanviTix, and for the first four it creates and syncs a record when
 * none exists yet. After binding it sizes the grid columns, so column creation, row filling and
 * sizing all branch on the same text tests and must be changed together.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DBFramework;
using System.DirectoryServices;
using LanviTix;
using System.Web.Services;

namespace TimeTracker
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// Rebuilds the list from scratch on every call and reads the fields dbCon and turnierId.
        /// teams rows must carry teamid, startnummer, hundefuehrerid and hundeid; mannschaften rows
        /// must carry startnr_mannschaft and teamid. A null teams switches to the mannschaften
        /// path, and if both are null the grid gets the columns but no rows.
        /// </summary>
        private void fillDgvWkList(System.Data.DataTable teams, System.Data.DataTable mannschaften)
        {
            // Running column index, reused for filling each row and later for sizing the grid;
            // every write post-increments it so the next value lands in the next column.
            int colidx = 0;
            // dr holds the row for one team on the teams path; drTeamen holds the row for one team
            // start number on the mannschaften path.
            DataRow dr;
            DataRow drTeamen;
            // The order in which columns are added here fixes the grid column indices that the row
            // filling and the width code below address by number.
            DataTable dtWkListe = new DataTable("Results");

            // Column 0 holds the start number as text; nulls and duplicates are allowed, so the
            // table never rejects a row because of this column.
            DataColumn dcStnr = dtWkListe.Columns.Add("St.Nr.", System.Type.GetType("System.String"));
            dcStnr.AllowDBNull = true;
            dcStnr.Unique = false;

            // Column 1 is headed Mannschaft for the two team disciplines and Team otherwise; on
            // the teams path it holds the handler and dog name, on the mannschaften path the team
            // name.
            if ((cbWkDisziplin.Text.IndexOf("Combinations") > -1) || (cbWkDisziplin.Text.IndexOf("Shorty") > -1))
            {
                dtWkListe.Columns.Add("Mannschaft", System.Type.GetType("System.String"));
            }
            else
            {
                dtWkListe.Columns.Add("Team", System.Type.GetType("System.String"));
            }

            // Drops the grid columns generated for the previous discipline, so the columns created
            // when the new table is bound match its layout.
            dgvListenEingabe.Columns.Clear();

            // Both stay 0 unless the text contains "VK " or "DK " respectively; they pick the
            // result set to load and gate the bonus and second-run columns.
            int altersKlasse = 0;
            int DkWertung = 0;

            // The trailing space keeps this test from matching other text that merely contains the
            // letters VK.
            if (cbWkDisziplin.Text.IndexOf("VK ") > -1)
            {                
                if (cbWkDisziplin.Text.IndexOf("VK 1") > -1)
                {
                    altersKlasse = 1;
                }
                else
                {
                    // Maps the class from the text: "VK 2 - Slalom" gives 2, "VK 3 ..." gives 3,
                    // and any other VK text falls through to 4, which later limits Slalom and
                    // Hindernis to a single run.
                    altersKlasse = (cbWkDisziplin.Text.IndexOf("VK 2") > -1) ? 2 : ((cbWkDisziplin.Text.IndexOf("VK 3") > -1) ? 3 : 4);
                }

                // Obedience always gets five scoring columns (indices 2 to 6): VK 1 has Leinenf.
                // in front and no Steh, the other classes have Steh instead. The Single columns
                // receive strings later, which the DataTable converts to the column type.
                if (cbWkDisziplin.Text.IndexOf("Gehorsam") > -1)
                {
                    if (cbWkDisziplin.Text.IndexOf("VK 1") > -1) dtWkListe.Columns.Add("Leinenf.", System.Type.GetType("System.Single"));
                    dtWkListe.Columns.Add("Freifolge", System.Type.GetType("System.Single"));
                    dtWkListe.Columns.Add("Sitz", System.Type.GetType("System.Single"));
                    dtWkListe.Columns.Add("Ablegen", System.Type.GetType("System.Single"));
                    if (cbWkDisziplin.Text.IndexOf("VK 1") == -1) dtWkListe.Columns.Add("Steh", System.Type.GetType("System.Single"));
                    dtWkListe.Columns.Add("Gesamt", System.Type.GetType("System.String"));
                }
                else if (cbWkDisziplin.Text.IndexOf("CaniCross") > -1)
                {
                    dtWkListe.Columns.Add("Laufzeit", System.Type.GetType("System.String"));
                }
                else if (cbWkDisziplin.Text.IndexOf("- Hürden") > -1)
                {
                    // Hurdles has one run: time and errors, plus a Bonus column only for VK 1,
                    // giving 2, 3 or 4 columns at indices 2 to 4.
                    dtWkListe.Columns.Add("Laufzeit", System.Type.GetType("System.String"));
                    dtWkListe.Columns.Add("Fehler", System.Type.GetType("System.String"));
                    if (cbWkDisziplin.Text.IndexOf("VK 1") > -1) dtWkListe.Columns.Add("Bonus", System.Type.GetType("System.String"));
                }
                else if (cbWkDisziplin.Text.IndexOf("- Slalom") > -1)
                {
                    // Class 4 gets a single run, so its headings carry no run number.
                    if (altersKlasse == 4)
                    {
                        dtWkListe.Columns.Add("Laufzeit", System.Type.GetType("System.String"));
                        dtWkListe.Columns.Add("Fehler", System.Type.GetType("System.String"));
                    }
                    else
                    {
                        // Classes 1 to 3 get two runs; with the VK 1 bonus columns the order is
                        // time, errors, bonus for run 1, then the same for run 2 (indices 2 to 7).
                        dtWkListe.Columns.Add("Laufzeit 1", System.Type.GetType("System.String"));
                        dtWkListe.Columns.Add("Fehler 1", System.Type.GetType("System.String"));
                        if (cbWkDisziplin.Text.IndexOf("VK 1") > -1) dtWkListe.Columns.Add("Bonus 1", System.Type.GetType("System.String"));
                        dtWkListe.Columns.Add("Laufzeit 2", System.Type.GetType("System.String"));
                        dtWkListe.Columns.Add("Fehler 2", System.Type.GetType("System.String"));
                        if (cbWkDisziplin.Text.IndexOf("VK 1") > -1) dtWkListe.Columns.Add("Bonus 2", System.Type.GetType("System.String"));
                    }
                }
                else if (cbWkDisziplin.Text.IndexOf("- Hindernis") > -1)
                {
                    // Obstacle course mirrors Slalom without bonus columns: one run for class 4,
                    // two runs (indices 2 to 5) otherwise.
                    if (altersKlasse == 4)
                    {
                        dtWkListe.Columns.Add("Laufzeit", System.Type.GetType("System.String"));
                        dtWkListe.Columns.Add("Fehler", System.Type.GetType("System.String"));
                    }
                    else
                    {
                        dtWkListe.Columns.Add("Laufzeit 1", System.Type.GetType("System.String"));
                        dtWkListe.Columns.Add("Fehler 1", System.Type.GetType("System.String"));
                        dtWkListe.Columns.Add("Laufzeit 2", System.Type.GetType("System.String"));
                        dtWkListe.Columns.Add("Fehler 2", System.Type.GetType("System.String"));
                    }
                }                
            }
            else if (cbWkDisziplin.Text.IndexOf("DK ") > -1)
            {
                // "DK 1" gives 1, "DK 2" gives 2, and any other DK text gives 3; only 1 adds bonus
                // columns and non-zero bonuses.
                DkWertung = (cbWkDisziplin.Text.IndexOf("DK 1") > -1) ? 1 : ((cbWkDisziplin.Text.IndexOf("DK 2") > -1) ? 2 : 3);

                // DK has no class-4 case, so Slalom and Hindernis here always get two runs.
                if (cbWkDisziplin.Text.IndexOf("- Hürden") > -1)
                {
                    dtWkListe.Columns.Add("Laufzeit", System.Type.GetType("System.String"));
                    dtWkListe.Columns.Add("Fehler", System.Type.GetType("System.String"));
                    if (cbWkDisziplin.Text.IndexOf("DK 1") > -1) dtWkListe.Columns.Add("Bonus", System.Type.GetType("System.String"));
                }
                else if (cbWkDisziplin.Text.IndexOf("- Slalom") > -1)
                {
                    dtWkListe.Columns.Add("Laufzeit 1", System.Type.GetType("System.String"));
                    dtWkListe.Columns.Add("Fehler 1", System.Type.GetType("System.String"));
                    if (cbWkDisziplin.Text.IndexOf("DK 1") > -1) dtWkListe.Columns.Add("Bonus 1", System.Type.GetType("System.String"));
                    dtWkListe.Columns.Add("Laufzeit 2", System.Type.GetType("System.String"));
                    dtWkListe.Columns.Add("Fehler 2", System.Type.GetType("System.String"));
                    if (cbWkDisziplin.Text.IndexOf("DK 1") > -1) dtWkListe.Columns.Add("Bonus 2", System.Type.GetType("System.String"));
                }
                else if (cbWkDisziplin.Text.IndexOf("- Hindernis") > -1)
                {
                    dtWkListe.Columns.Add("Laufzeit 1", System.Type.GetType("System.String"));
                    dtWkListe.Columns.Add("Fehler 1", System.Type.GetType("System.String"));
                    dtWkListe.Columns.Add("Laufzeit 2", System.Type.GetType("System.String"));
                    dtWkListe.Columns.Add("Fehler 2", System.Type.GetType("System.String"));
                }                
            }
            else if ((cbWkDisziplin.Text.IndexOf("Combinations") > -1) || (cbWkDisziplin.Text.IndexOf("Shorty") > -1))
            {
                // Unlike the other disciplines these columns are typed numerically, and the row
                // code stores float and int values directly; Gesamtzeit is later made read-only.
                dtWkListe.Columns.Add("Laufzeit 1", System.Type.GetType("System.Single"));
                dtWkListe.Columns.Add("Fehler 1", System.Type.GetType("System.Int16"));
                dtWkListe.Columns.Add("Laufzeit 2", System.Type.GetType("System.Single"));
                dtWkListe.Columns.Add("Fehler 2", System.Type.GetType("System.Int16"));
                dtWkListe.Columns.Add("Gesamtzeit", System.Type.GetType("System.Single"));
                dtWkListe.Columns.Add("Fehlstarts", System.Type.GetType("System.String"));
            }
            else if (cbWkDisziplin.Text.IndexOf("Geländelauf ") > -1 || cbWkDisziplin.Text.IndexOf("CaniCross") > -1 || cbWkDisziplin.Text.IndexOf("BikeJöring") > -1 || cbWkDisziplin.Text.IndexOf("DogScooter") > -1)
            {
                dtWkListe.Columns.Add("Laufzeit", System.Type.GetType("System.String"));
            }
            else  if  (cbWkDisziplin.Text.Equals("Hindernislauf")) 
            {
                dtWkListe.Columns.Add("Laufzeit 1", System.Type.GetType("System.String"));
                dtWkListe.Columns.Add("Fehler 1", System.Type.GetType("System.Int16"));
                dtWkListe.Columns.Add("Laufzeit 2", System.Type.GetType("System.String"));
                dtWkListe.Columns.Add("Fehler 2", System.Type.GetType("System.Int16"));
            }

            // These two columns close every layout; the sizing code gives Dis/Abbr. 65 pixels and
            // hands Dis-Grund all remaining width.
            dtWkListe.Columns.Add("Dis/Abbr.", System.Type.GetType("System.String"));
            dtWkListe.Columns.Add("Dis-Grund", System.Type.GetType("System.String"));

            // Declared outside the loop on purpose: after the loop the last assigned result tells
            // the sizing code which layout is active. With no input rows all of them stay null.
            VK vkResult = null;
            DK dkResult = null;
            CSC cscResult = null;
            SHY shyResult = null;
            GL gelaendeResult = null;
            HL hlResult = null;

            // Teams path: one grid row per entry in teams, each backed by a stored result record
            // for the current turnierId.
            if (teams != null)
            {
                // Führe einen sync mit der Tabellen "VK" und "DK" aus
                foreach (DataRow hOwners in teams.Rows)
                {
                    // Exactly one of these branches runs per row, chosen in the same order as the
                    // column branches above, so at most one result type is ever non-null.
                    if (cbWkDisziplin.Text.IndexOf("VK ") > -1)
                    {
                        // VK results are keyed by tournament, team id and the class from the combo
                        // text, so the same team can hold separate records per class.
                        vkResult = VK.getVkResultsByTurnierAndTeamId(dbCon, turnierId, System.Convert.ToInt32(hOwners["teamid"].ToString()), altersKlasse);
                        if (vkResult == null)
                        {
                            // No record yet: the gender and Altersklasse attributes are taken from
                            // the team's handler before the record is created.
                            Team teamResult = Team.getTeamById(dbCon, System.Convert.ToInt32(hOwners["teamid"].ToString()));
                            int hfid = ((DBAttrInt)teamResult.getHundefuehrerIdAttr()).intValue();
                            Hundefuehrer hfPerson = Hundefuehrer.getHundefuehrerById(dbCon, hfid);
                            String geschlecht = ((DBAttrString)hfPerson.getGeschlechtAttr()).toString();
                            // getAltersklasse computes a per-handler value for the record's
                            // Altersklasse attribute; it is separate from the local altersKlasse,
                            // which comes only from the combo text.
                            Int32 ak = getAltersklasse(hfid);

                            // getNeuesVkResult creates the record for this tournament, team and
                            // class; the start number is copied from the teams row right after.
                            vkResult = LanviTix.VK.getNeuesVkResult(dbCon, turnierId, System.Convert.ToInt32(hOwners["teamid"].ToString()), altersKlasse);
                            vkResult.getStartNrAttr().setValue(System.Convert.ToInt32(hOwners["startnummer"].ToString()));

                            // Class 1 starts with a hurdle bonus of 10 and slalom bonuses of 5 per
                            // run; classes 2 to 4 start at 0 for all three.
                            int bonus_huerde = (altersKlasse < 2) ? 10 : 0;
                            ((DBAttrInt)vkResult.getBonusHuerdeAttr()).setValue(bonus_huerde);
                            int bonus_slalom1 = (altersKlasse < 2) ? 5 : 0;
                            ((DBAttrInt)vkResult.getBonusSlalom1Attr()).setValue(bonus_slalom1);
                            int bonus_slalom2 = (altersKlasse < 2) ? 5 : 0;
                            ((DBAttrInt)vkResult.getBonusSlalom2Attr()).setValue(bonus_slalom2);
                            ((DBAttrString)vkResult.getGenderAttr()).setValue(geschlecht);
                            ((DBAttrInt)vkResult.getAltersklasseAttr()).setValue(ak);

                            // Persists the new record so later fills find it through
                            // getVkResultsByTurnierAndTeamId instead of creating another one.
                            vkResult.syncMitDB(dbCon);
                        }
                    }
                    else if (cbWkDisziplin.Text.IndexOf("DK ") > -1)
                    {
                        // Same lookup-or-create pattern as VK, keyed by DkWertung instead of the
                        // VK class.
                        dkResult = LanviTix.DK.getDkResultsByTurnierAndTeamId(dbCon, turnierId, System.Convert.ToInt32(hOwners["teamid"].ToString()), DkWertung);
                        if (dkResult == null)
                        {
                            Team teamResult = Team.getTeamById(dbCon, System.Convert.ToInt32(hOwners["teamid"].ToString()));
                            int hfid = ((DBAttrInt)teamResult.getHundefuehrerIdAttr()).intValue();
                            Hundefuehrer hfPerson = Hundefuehrer.getHundefuehrerById(dbCon, hfid);
                            String geschlecht = ((DBAttrString)hfPerson.getGeschlechtAttr()).toString();
                            Int32 ak = getAltersklasse(hfid);

                            dkResult = LanviTix.DK.getNeuesDkResult(dbCon, turnierId, System.Convert.ToInt32(hOwners["teamid"].ToString()), DkWertung);
                            dkResult.getStartNrAttr().setValue(System.Convert.ToInt32(hOwners["startnummer"].ToString()));

                            // Only DK 1 (DkWertung 1) starts with bonuses: 10 for hurdles and 5
                            // for each slalom run.
                            int bonus_huerde = (DkWertung < 2) ? 10 : 0;
                            ((DBAttrInt)dkResult.getBonusHuerdeAttr()).setValue(bonus_huerde);
                            int bonus_slalom1 = (DkWertung < 2) ? 5 : 0;
                            ((DBAttrInt)dkResult.getBonusSlalom1Attr()).setValue(bonus_slalom1);
                            int bonus_slalom2 = (DkWertung < 2) ? 5 : 0;
                            ((DBAttrInt)dkResult.getBonusSlalom2Attr()).setValue(bonus_slalom2);
                            ((DBAttrString)dkResult.getGenderAttr()).setValue(geschlecht);
                            ((DBAttrInt)dkResult.getAltersklasseAttr()).setValue(ak);

                            dkResult.syncMitDB(dbCon);
                        }

                    }
                    else if (cbWkDisziplin.Text.IndexOf("Geländelauf ") > -1 || cbWkDisziplin.Text.IndexOf("CaniCross") > -1 || cbWkDisziplin.Text.IndexOf("BikeJöring") > -1 || cbWkDisziplin.Text.IndexOf("DogScooter") > -1)
                    {
                        // Run results are keyed by tournament and team only; one record holds
                        // every distance, and the combo text picks which time is shown.
                        gelaendeResult = LanviTix.GL.getResultByTurnierAndTeamId(dbCon, turnierId, System.Convert.ToInt32(hOwners["teamid"].ToString()));
                        if (gelaendeResult == null)
                        {
                            gelaendeResult = LanviTix.GL.getNewResult(dbCon, turnierId, System.Convert.ToInt32(hOwners["teamid"].ToString()));
                            gelaendeResult.getStartNrAttr().setValue(System.Convert.ToInt32(hOwners["startnummer"].ToString()));
                            gelaendeResult.syncMitDB(dbCon);
                        }
                    }
                    else if (cbWkDisziplin.Text.Equals("Hindernislauf"))
                    {
                        // Obstacle-run records follow the run pattern: created with the start
                        // number and synced when missing, with no gender or class set here.
                        hlResult = LanviTix.HL.getResultByTurnierAndTeamId(dbCon, turnierId, System.Convert.ToInt32(hOwners["teamid"].ToString()));
                        if (hlResult == null)
                        {
                            hlResult = LanviTix.HL.getNewResult(dbCon, turnierId, System.Convert.ToInt32(hOwners["teamid"].ToString()));
                            hlResult.getStartNrAttr().setValue(System.Convert.ToInt32(hOwners["startnummer"].ToString()));
                            hlResult.syncMitDB(dbCon);
                        }
                    }

                    // Convert.ToInt32 on ToString means an empty or DBNull cell becomes "" and
                    // throws FormatException, so these three columns must be filled in every teams
                    // row.
                    int startnr = System.Convert.ToInt32(hOwners["startnummer"].ToString());
                    int hfID = System.Convert.ToInt32(hOwners["hundefuehrerid"].ToString());
                    int idx = System.Convert.ToInt32(hOwners["hundeid"].ToString());

                    // The handler is looked up through the row's hundefuehrerid, while a new VK or
                    // DK record above took its handler from the team record.
                    Hundefuehrer hundefuehrer = Hundefuehrer.getHundefuehrerById(dbCon, hfID);
                    Hund hund = Hund.getHundById(dbCon, idx);

                    // Display name follows the pattern "Nachname Vorname / dog name".
                    String nameHundfuehrer = ((DBAttrString)hundefuehrer.getNachnameAttr()).toString() + " " + ((DBAttrString)hundefuehrer.getVornameAttr()).toString()
                     + " / " + ((DBAttrString)hund.getNameAttr()).toString();
                    dr = dtWkListe.NewRow();

                    // Alle DataGridWiews müssen St. Nr. und Hundeführer bzw. HF/
                    colidx = 0;
                    // Columns 0 and 1 are written first for every discipline, so discipline values
                    // start at index 2.
                    dr[colidx++] = hOwners["startnummer"].ToString();
                    dr[colidx++] = nameHundfuehrer;

                    // The handler's gender is copied onto the record and written back on every
                    // fill, for both existing and new records.
                    if (vkResult != null)
                    {
                        vkResult.getGenderAttr().setValue(((DBAttrString)hundefuehrer.getGeschlechtAttr()).toString());
                        vkResult.syncMitDB(dbCon);

                        // Write order must match the Gehorsam column order: the VK 1 row starts
                        // with Leinenf. and skips Steh, other classes end their points with Steh,
                        // and the total comes last.
                        if (cbWkDisziplin.Text.IndexOf("Gehorsam") > -1)
                        {
                            if (cbWkDisziplin.Text.IndexOf("VK 1") > -1)
                            {
                                dr[colidx++] = vkResult.getPktLeinenfueAttr().toString();
                            }
                            dr[colidx++] = vkResult.getPktFreifolgeAttr().toString();
                            dr[colidx++] = vkResult.getPktSitzAttr().toString();
                            dr[colidx++] = vkResult.getPktPlatzAttr().toString();
                            if (cbWkDisziplin.Text.IndexOf("VK 1") == -1)
                            {
                                dr[colidx++] = vkResult.getPktStehAttr().toString();
                            }
                            dr[colidx++] = vkResult.getPktGehorsamAttr().toString();
                        }
                        else if (cbWkDisziplin.Text.IndexOf("- Hürden") > -1)
                        {
                            // The explicit index assignments restate the positions already reached
                            // by post-increment: time at 2, errors at 3, bonus at 4 for VK 1.
                            colidx = 2;
                            dr[colidx++] = vkResult.getZeitHuerde1Attr().toString();
                            colidx = 3;
                            dr[colidx++] = vkResult.getPktHuerde1Attr().toString();
                            if (cbWkDisziplin.Text.IndexOf("VK 1") > -1)
                            {
                                colidx = 4;
                                dr[colidx++] = vkResult.getBonusHuerdeAttr().toString();
                            }
                        }
                        else if (cbWkDisziplin.Text.IndexOf("- Slalom") > -1)
                        {
                            colidx = 2;
                            dr[colidx++] = vkResult.getZeitSlalom1Attr().toString();
                            colidx = 3;
                            dr[colidx++] = vkResult.getPktSlalom1Attr().toString();
                            if (cbWkDisziplin.Text.IndexOf("VK 1") > -1)
                            {
                                colidx = 4;
                                dr[colidx++] = vkResult.getBonusSlalom1Attr().toString();
                            }
                            // The second run is written only for classes 1 to 3, matching the
                            // columns created above; for class 4 colidx stays at 4, where
                            // Dis/Abbr. sits.
                            if (altersKlasse < 4)
                            {
                                dr[colidx++] = vkResult.getZeitSlalom2Attr().toString();
                                dr[colidx++] = vkResult.getPktSlalom2Attr().toString();
                                if (cbWkDisziplin.Text.IndexOf("VK 1") > -1)
                                {
                                    dr[colidx++] = vkResult.getBonusSlalom2Attr().toString();
                                }
                            }
                        }
                        else if (cbWkDisziplin.Text.IndexOf("- Hindernis") > -1)
                        {
                            colidx = 2;
                            dr[colidx++] = vkResult.getZeitHindernis1Attr().toString();
                            colidx = 3;
                            dr[colidx++] = vkResult.getPktHindernis1Attr().toString();
                            // For classes 1 to 3 the second run goes to indices 4 and 5; class 4
                            // leaves colidx at 4 for the disqualification columns.
                            if (altersKlasse < 4)
                            {
                                colidx = 4;
                                dr[colidx++] = vkResult.getZeitHindernis2Attr().toString();
                                colidx = 5;
                                dr[colidx++] = vkResult.getPktHindernis2Attr().toString();
                            }
                        }
                        else if (cbWkDisziplin.Text.IndexOf("CaniCross") > -1)
                        {
                            // getTimeInMinutes formats the stored real value for the text Laufzeit
                            // column.
                            colidx = 2;
                            dr[colidx++] = this.getTimeInMinutes(vkResult.getZeitSprintVkAttr().realValue());
                        }

                        // Disqualification code to label: 0 or below shows empty, 1 shows "D", 2
                        // or more shows "A"; the same mapping is repeated for every result type.
                        string sdisq = (((DBAttrInt)vkResult.getDisqualAttr()).intValue() < 1) ? "" : ((((DBAttrInt)vkResult.getDisqualAttr()).intValue() == 1) ? "D" : "A");
                        dr[colidx++] = sdisq;
                        dr[colidx++] = ((DBAttrString)vkResult.getDisGrundAttr()).toString();
                    }

                    // DK writes rely purely on post-increment from index 2, in the same order as
                    // its columns were created.
                    if (dkResult != null)
                    {
                        dkResult.getGenderAttr().setValue(((DBAttrString)hundefuehrer.getGeschlechtAttr()).toString());
                        dkResult.syncMitDB(dbCon);

                        // Hurdles: time at 2, errors at 3, and the bonus at 4 only for DK 1.
                        if (cbWkDisziplin.Text.IndexOf("- Hürden") > -1)
                        {
                            dr[colidx++] = dkResult.getZeitHuerde1Attr().toString();
                            dr[colidx++] = dkResult.getPktHuerde1Attr().toString();
                            if (cbWkDisziplin.Text.IndexOf("DK 1") > -1)
                            {
                                dr[colidx++] = dkResult.getBonusHuerdeAttr().toString();
                            }
                        }
                        else if (cbWkDisziplin.Text.IndexOf("- Slalom") > -1)
                        {
                            // Slalom always writes both runs; with DK 1 each run carries its
                            // bonus, so the run-2 time lands at 5, otherwise at 4.
                            dr[colidx++] = dkResult.getZeitSlalom1Attr().toString();
                            dr[colidx++] = dkResult.getPktSlalom1Attr().toString();
                            if (cbWkDisziplin.Text.IndexOf("DK 1") > -1)
                            {
                                dr[colidx++] = dkResult.getBonusSlalom1Attr().toString();
                            }
                            dr[colidx++] = dkResult.getZeitSlalom2Attr().toString();
                            dr[colidx++] = dkResult.getPktSlalom2Attr().toString();
                            if (cbWkDisziplin.Text.IndexOf("DK 1") > -1)
                            {
                                dr[colidx++] = dkResult.getBonusSlalom2Attr().toString();
                            }
                        }
                        else if (cbWkDisziplin.Text.IndexOf("- Hindernis") > -1)
                        {
                            dr[colidx++] = dkResult.getZeitHindernis1Attr().toString();
                            dr[colidx++] = dkResult.getPktHindernis1Attr().toString();
                            dr[colidx++] = dkResult.getZeitHindernis2Attr().toString();
                            dr[colidx++] = dkResult.getPktHindernis2Attr().toString();
                        }

                        // Same code-to-label mapping as for VK; these two values fill Dis/Abbr.
                        // and Dis-Grund.
                        string sdisq = (((DBAttrInt)dkResult.getDisqualAttr()).intValue() < 1) ? "" : ((((DBAttrInt)dkResult.getDisqualAttr()).intValue() == 1) ? "D" : "A");
                        dr[colidx++] = sdisq;
                        dr[colidx++] = ((DBAttrString)dkResult.getDisGrundAttr()).toString();
                    }
                    else if (gelaendeResult != null)
                    {
                        // As with VK and DK, the gender is refreshed from the handler and written
                        // back on every fill.
                        gelaendeResult.getGenderAttr().setValue(((DBAttrString)hundefuehrer.getGeschlechtAttr()).toString());
                        gelaendeResult.syncMitDB(dbCon);

                        // Each test picks which stored time goes into the single Laufzeit column
                        // at index 2; for example text containing "Cross Kurz" shows
                        // getZeitCckAttr.
                        if (cbWkDisziplin.Text.IndexOf("Geländelauf 1") > -1)
                        {
                            dr[colidx++] = this.getTimeInMinutes(gelaendeResult.getZeit1KmAttr().realValue());
                        }
                        if (cbWkDisziplin.Text.IndexOf("Geländelauf 2") > -1)
                        {
                            dr[colidx++] = this.getTimeInMinutes(gelaendeResult.getZeit2KmAttr().realValue());
                        }
                        if (cbWkDisziplin.Text.IndexOf("Geländelauf 5") > -1)
                        {
                            dr[colidx++] = this.getTimeInMinutes(gelaendeResult.getZeit5KmAttr().realValue());
                        }
                        if (cbWkDisziplin.Text.IndexOf("Cross Sprint") > -1)
                        {
                            dr[colidx++] = this.getTimeInMinutes(gelaendeResult.getZeitCcsAttr().realValue());
                        }
                        if (cbWkDisziplin.Text.IndexOf("Cross Kurz") > -1)
                        {
                            dr[colidx++] = this.getTimeInMinutes(gelaendeResult.getZeitCckAttr().realValue());
                        }
                        if (cbWkDisziplin.Text.IndexOf("Cross Lang") > -1)
                        {
                            dr[colidx++] = this.getTimeInMinutes(gelaendeResult.getZeitCclAttr().realValue());
                        }
                        if (cbWkDisziplin.Text.IndexOf("Jöring Sprint") > -1)
                        {
                            dr[colidx++] = this.getTimeInMinutes(gelaendeResult.getZeitBjsAttr().realValue());
                        }
                        if (cbWkDisziplin.Text.IndexOf("Jöring Kurz") > -1)
                        {
                            dr[colidx++] = this.getTimeInMinutes(gelaendeResult.getZeitBjkAttr().realValue());
                        }
                        if (cbWkDisziplin.Text.IndexOf("Jöring Lang") > -1)
                        {
                            dr[colidx++] = this.getTimeInMinutes(gelaendeResult.getZeitBjlAttr().realValue());
                        }
                        if (cbWkDisziplin.Text.IndexOf("Scooter Sprint") > -1)
                        {
                            dr[colidx++] = this.getTimeInMinutes(gelaendeResult.getZeitDssAttr().realValue());
                        }
                        if (cbWkDisziplin.Text.IndexOf("Scooter Kurz") > -1)
                        {
                            dr[colidx++] = this.getTimeInMinutes(gelaendeResult.getZeitDskAttr().realValue());
                        }
                        if (cbWkDisziplin.Text.IndexOf("Scooter Lang") > -1)
                        {
                            dr[colidx++] = this.getTimeInMinutes(gelaendeResult.getZeitDslAttr().realValue());
                        }

                        string sdisq = (((DBAttrInt)gelaendeResult.getDisqualAttr()).intValue() < 1) ? "" : ((((DBAttrInt)gelaendeResult.getDisqualAttr()).intValue() == 1) ? "D" : "A");
                        dr[colidx++] = sdisq;
                        dr[colidx++] = ((DBAttrString)gelaendeResult.getDisGrundAttr()).toString();
                    }
                    else if (hlResult != null)
                    {
                        // Obstacle runs write both runs' time and errors in column order (2 to 5),
                        // then the disqualification columns at 6 and 7; no gender is written back.
                        if (cbWkDisziplin.Text.Equals("Hindernislauf"))
                        {
                            dr[colidx++] = hlResult.getZeitRun1Attr().toString();
                            dr[colidx++] = hlResult.getPktRun1Attr().toString();
                            dr[colidx++] = hlResult.getZeitRun2Attr().toString();
                            dr[colidx++] = hlResult.getPktRun2Attr().toString();
                            string sdisq = (((DBAttrInt)hlResult.getDisqualAttr()).intValue() < 1) ? "" : ((((DBAttrInt)hlResult.getDisqualAttr()).intValue() == 1) ? "D" : "A");
                            dr[colidx++] = sdisq;
                            dr[colidx++] = ((DBAttrString)hlResult.getDisGrundAttr()).toString();
                        }
                    }

                    // neue row hinzufügen
                    dtWkListe.Rows.Add(dr);

                }
            }
            else
            {
                //  CSC Tabelle auslesen 

                if (mannschaften != null)
                {
                    // Holds the previous start number so consecutive rows of the same team
                    // collapse into one grid row; it starts at 0.
                    int msnr_old = 0;
                    foreach (DataRow dcTeamen in mannschaften.Rows)
                    {
                        // Both values go through ToString and Convert.ToInt32, so empty cells
                        // throw FormatException just as on the teams path.
                        int msnr = System.Convert.ToInt32(dcTeamen["startnr_mannschaft"].ToString());
                        int tId = System.Convert.ToInt32(dcTeamen["teamid"].ToString());
                        string dsq = "";

                        string mannschaft = "";
                        // Combinations and Shorty keep separate result tables; everything else on
                        // this path uses SHY.
                        if (cbWkDisziplin.Text.IndexOf("Combinations") > -1)
                        {
                            // Team results are keyed by tournament and team start number, not by
                            // team id, so all members of a team share one record.
                            cscResult = LanviTix.CSC.getResultByTurnierAndStartNr(dbCon, turnierId, msnr);
                            if (cscResult == null)
                            {
                                // A missing record is created here but not synced in this method,
                                // so it only holds the values that getNewResult set.
                                cscResult = LanviTix.CSC.getNewResult(dbCon, turnierId, msnr);
                            }
                            // The team name is read from the current row's team, using the CSC or
                            // SHY team attribute to match the discipline.
                            mannschaft = ((DBAttrString)LanviTix.Team.getTeamById(dbCon, tId).getCscMannschaftAttr()).toString();
                        }
                        else
                        {
                            shyResult = LanviTix.SHY.getResultByTurnierAndStartNr(dbCon, turnierId, msnr);
                            if (shyResult == null)
                            {
                                shyResult = LanviTix.SHY.getNewResult(dbCon, turnierId, msnr);
                            }
                            mannschaft = ((DBAttrString)LanviTix.Team.getTeamById(dbCon, tId).getShyMannschaftAttr()).toString();
                        }

                        // Only the first of a run of equal start numbers adds a grid row, so
                        // mannschaften must be grouped by startnr_mannschaft. For example 7, 7, 7,
                        // 8 gives two rows, while 7, 8, 7 would give three.
                        if (msnr_old != msnr)
                        {
                            msnr_old = msnr;
                            drTeamen = dtWkListe.NewRow();
                            colidx = 0;
                            drTeamen[colidx++] = dcTeamen["startnr_mannschaft"].ToString();
                            drTeamen[colidx++] = mannschaft;
                            
                            // Typed values go straight into the Single and Int16 columns: run
                            // times, errors, total time, false starts, then the disqualification
                            // label and reason.
                            if (cscResult != null)
                            {
                                float zges = cscResult.getGesamtzeitAttr().realValue();
                                drTeamen[colidx++] = cscResult.getZeitRun1Attr().realValue();
                                drTeamen[colidx++] = cscResult.getPktRun1Attr().intValue();
                                drTeamen[colidx++] = cscResult.getZeitRun2Attr().realValue();
                                drTeamen[colidx++] = cscResult.getPktRun2Attr().intValue();
                                drTeamen[colidx++] = zges;
                                drTeamen[colidx++] = cscResult.getFruehstartAttr().toString();
                                dsq = (((DBAttrInt)cscResult.getDisqualAttr()).intValue() < 1) ? "" : ((((DBAttrInt)cscResult.getDisqualAttr()).intValue() == 1) ? "D" : "A");
                                drTeamen[colidx++] = dsq;
                                drTeamen[colidx++] = cscResult.getDisGrundAttr().toString();
                            }
                            else if (shyResult != null)
                            {
                                drTeamen[colidx++] = shyResult.getZeitRun1Attr().realValue();
                                drTeamen[colidx++] = shyResult.getPktRun1Attr().intValue();
                                 drTeamen[colidx++] = shyResult.getZeitRun2Attr().realValue();
                                drTeamen[colidx++] = shyResult.getPktRun2Attr().intValue();
                                drTeamen[colidx++] = shyResult.getGesamtzeitAttr().realValue();
                                drTeamen[colidx++] = shyResult.getFruehstartAttr().toString();
                                dsq = (((DBAttrInt)shyResult.getDisqualAttr()).intValue() < 1) ? "" : ((((DBAttrInt)shyResult.getDisqualAttr()).intValue() == 1) ? "D" : "A");
                                drTeamen[colidx++] = dsq;
                                drTeamen[colidx++] = shyResult.getDisGrundAttr().toString();
                            }
                            dtWkListe.Rows.Add(drTeamen);
                        }
                    }
                }
            }

            // The table is wrapped in a DataSet and exposed through its DefaultView; navWkListe
            // and the grid share one BindingSource, so navigating and selecting stay in step.
            BindingSource bsWkListe = new BindingSource();
            DataSet dsWkListe = new DataSet();
            dsWkListe.Tables.Add(dtWkListe);
            bsWkListe.DataSource = dsWkListe.Tables[0].DefaultView;
            navWkListe.BindingSource = bsWkListe;
            dgvListenEingabe.DataSource = bsWkListe;

            // Columns 0 and 1 together take 50 + 250 = 300 pixels, which is the default startextra
            // below.
            dgvListenEingabe.Columns[0].Width = 50;
            dgvListenEingabe.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            dgvListenEingabe.Columns[1].Width = 250;
            // Default position of Dis/Abbr. when no discipline branch below moves it.
            colidx = 2;
            dgvListenEingabe.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;

            // startextra is the total width of all columns before Dis/Abbr., used at the end to
            // give Dis-Grund the rest of the grid width.
            int startextra = 300;
            // Despite its name, width holds the index of the column just sized, captured before
            // colidx advances.
            int width;

            // The layout is chosen by which result variable the loop left set, not by the text
            // alone. If teams had no rows, every result is null and only the final
            // Dis/Abbr./Dis-Grund sizing runs, on columns 2 and 3.
            if (vkResult != null)
            {
                if (cbWkDisziplin.Text.IndexOf("Gehorsam") > -1)
                {
                    // Obedience columns 2 to 5 show one decimal place; with column 6 the five
                    // 60-pixel columns give 300 + 5 × 60 = 600.
                    dgvListenEingabe.Columns[2].Width = 60;
                    dgvListenEingabe.Columns[2].DefaultCellStyle.Format = "N1";
                    dgvListenEingabe.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    dgvListenEingabe.Columns[3].Width = 60;
                    dgvListenEingabe.Columns[3].DefaultCellStyle.Format = "N1";
                    dgvListenEingabe.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    dgvListenEingabe.Columns[4].Width = 60;
                    dgvListenEingabe.Columns[4].DefaultCellStyle.Format = "N1";
                    dgvListenEingabe.Columns[4].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    dgvListenEingabe.Columns[5].Width = 60;
                    dgvListenEingabe.Columns[5].DefaultCellStyle.Format = "N1";
                    dgvListenEingabe.Columns[5].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    dgvListenEingabe.Columns[6].Width = 60;
                    colidx = 7;
                    dgvListenEingabe.Columns[6].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    startextra = 600;
                }
                else if (cbWkDisziplin.Text.IndexOf("- Hürden") > -1)
                {
                    // Hurdles: 300 + 70 + 60 = 430 without bonus; with the 65-pixel VK 1 bonus
                    // column, startextra is set to 365 and ends at 495.
                    dgvListenEingabe.Columns[2].Width = 70;
                    dgvListenEingabe.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    dgvListenEingabe.Columns[3].Width = 60;
                    colidx = 4;
                    dgvListenEingabe.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    if (cbWkDisziplin.Text.IndexOf("VK 1") > -1)
                    {
                        dgvListenEingabe.Columns[4].Width = 65;
                        colidx = 5;
                        dgvListenEingabe.Columns[4].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        startextra = 365;
                    }

                    startextra += 130;
                }
                else if (cbWkDisziplin.Text.IndexOf("- Slalom") > -1)
                {
                    // First slalom run: time 90 and errors 80 pixels, plus an 80-pixel bonus for
                    // VK 1.
                    dgvListenEingabe.Columns[2].Width = 90;
                    dgvListenEingabe.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    dgvListenEingabe.Columns[3].Width = 80;
                    colidx = 4;
                    dgvListenEingabe.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    if (cbWkDisziplin.Text.IndexOf("VK 1") > -1)
                    {
                        dgvListenEingabe.Columns[4].Width = 80;
                        colidx = 5;
                        dgvListenEingabe.Columns[4].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        startextra = 380;
                    }

                    // Sizes the second run from wherever colidx stands, so the same code serves
                    // layouts with and without bonus columns. Without VK 1 that gives 300 + 340 =
                    // 640 for time and errors of both runs.
                    if (altersKlasse < 4)
                    {
                        dgvListenEingabe.Columns[colidx].Width = 90;
                        // Stores the index just sized and moves colidx on; the next statement
                        // styles that stored column.
                        width = colidx++;
                        dgvListenEingabe.Columns[width].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        dgvListenEingabe.Columns[colidx].Width = 80;
                        width = colidx++;
                        dgvListenEingabe.Columns[width].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        if (cbWkDisziplin.Text.IndexOf("VK 1") > -1)
                        {
                            dgvListenEingabe.Columns[colidx].Width = 80;
                            width = colidx++;
                            dgvListenEingabe.Columns[width].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                            startextra += 70;
                        }
                        startextra += 340;
                    }
                }
                else if (cbWkDisziplin.Text.IndexOf("- Hindernis") > -1)
                {
                    // Class 4 has one obstacle run, 300 + 90 + 80 = 470; the other classes have
                    // two runs, 470 + 170 = 640.
                    if (altersKlasse == 4)
                    {
                        dgvListenEingabe.Columns[2].Width = 90;
                        dgvListenEingabe.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        dgvListenEingabe.Columns[3].Width = 80;
                        colidx = 4;
                        dgvListenEingabe.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        startextra = 470;
                    }
                    else
                    {
                        dgvListenEingabe.Columns[2].Width = 90;
                        dgvListenEingabe.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        dgvListenEingabe.Columns[3].Width = 80;
                        dgvListenEingabe.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        dgvListenEingabe.Columns[4].Width = 90;
                        dgvListenEingabe.Columns[4].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        dgvListenEingabe.Columns[5].Width = 80;
                        colidx = 6;
                        dgvListenEingabe.Columns[5].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        startextra = 640;
                    }
                }
                else if (cbWkDisziplin.Text.IndexOf("CaniCross") > -1)
                {
                    // CaniCross has only the formatted time column at index 2, right-aligned.
                    dgvListenEingabe.Columns[2].Width = 90;
                    colidx = 3;
                    dgvListenEingabe.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    startextra = 395;
                }                
            }
            else if (dkResult != null)
            {
                // Same widths and startextra values as the VK Hürden layout, keyed on DK 1 for the
                // bonus column.
                if (cbWkDisziplin.Text.IndexOf("- Hürden") > -1)
                {
                    dgvListenEingabe.Columns[2].Width = 70;
                    dgvListenEingabe.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    dgvListenEingabe.Columns[3].Width = 60;
                    colidx = 4;
                    dgvListenEingabe.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    if (cbWkDisziplin.Text.IndexOf("DK 1") > -1)
                    {
                        dgvListenEingabe.Columns[4].Width = 65;
                        colidx = 5;
                        dgvListenEingabe.Columns[4].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        startextra = 365;
                    }

                    startextra += 130;
                }
                else if (cbWkDisziplin.Text.IndexOf("- Slalom") > -1)
                {
                    dgvListenEingabe.Columns[2].Width = 90;
                    dgvListenEingabe.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    dgvListenEingabe.Columns[3].Width = 80;
                    colidx = 4;
                    dgvListenEingabe.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    if (cbWkDisziplin.Text.IndexOf("DK 1") > -1)
                    {
                        dgvListenEingabe.Columns[4].Width = 80;
                        colidx = 5;
                        dgvListenEingabe.Columns[4].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        startextra = 380;
                    }
                    // DK Slalom always has a second run, so this block runs unconditionally,
                    // unlike the VK class-4 case.
                    dgvListenEingabe.Columns[colidx].Width = 90;
                    width = colidx++;
                    dgvListenEingabe.Columns[width].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    dgvListenEingabe.Columns[colidx].Width = 80;
                    width = colidx++;
                    dgvListenEingabe.Columns[width].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    if (cbWkDisziplin.Text.IndexOf("DK 1") > -1)
                    {
                        dgvListenEingabe.Columns[colidx].Width = 80;
                        width = colidx++;
                        dgvListenEingabe.Columns[width].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        startextra += 70;
                    }
                    startextra += 340;
                }
                else if (cbWkDisziplin.Text.IndexOf("- Hindernis") > -1)
                {
                    dgvListenEingabe.Columns[2].Width = 90;
                    dgvListenEingabe.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    dgvListenEingabe.Columns[3].Width = 80;
                    dgvListenEingabe.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    dgvListenEingabe.Columns[4].Width = 90;
                    dgvListenEingabe.Columns[4].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    dgvListenEingabe.Columns[5].Width = 80;
                    colidx = 6;
                    dgvListenEingabe.Columns[5].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    startextra = 640;
                }                
            }
            else if ((cscResult != null) || (shyResult != null))
            {
                // Team layout: 300 + 90 + 75 + 90 + 75 + 80 + 70 = 780 for start number through
                // false starts.
                dgvListenEingabe.Columns[2].Width = 90;
                dgvListenEingabe.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dgvListenEingabe.Columns[3].Width = 75;
                dgvListenEingabe.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                dgvListenEingabe.Columns[4].Width = 90;
                dgvListenEingabe.Columns[4].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dgvListenEingabe.Columns[5].Width = 75;
                dgvListenEingabe.Columns[5].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                dgvListenEingabe.Columns[6].Width = 80;
                dgvListenEingabe.Columns[6].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dgvListenEingabe.Columns[7].Width = 70;
                colidx = 8;
                dgvListenEingabe.Columns[7].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                // Column 6 is Gesamtzeit, which is shown but cannot be edited in the grid.
                dgvListenEingabe.Columns[6].ReadOnly = true;
                startextra = 780;
            }
            else
            {
                // Run disciplines have only the time column at index 2, centred.
                if (gelaendeResult != null)
                {
                    dgvListenEingabe.Columns[2].Width = 80;
                    colidx = 3;
                    dgvListenEingabe.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    startextra = 385;
                }
                else
                {
                    // Obstacle run: two runs at indices 2 to 5, totalling 300 + 340 = 640, the
                    // same as two-run Hindernis.
                    if (cbWkDisziplin.Text.Equals("Hindernislauf"))
                    {
                        dgvListenEingabe.Columns[2].Width = 90;
                        dgvListenEingabe.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        dgvListenEingabe.Columns[3].Width = 80;
                        dgvListenEingabe.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        dgvListenEingabe.Columns[4].Width = 90;
                        dgvListenEingabe.Columns[4].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        dgvListenEingabe.Columns[5].Width = 80;
                        colidx = 6;
                        dgvListenEingabe.Columns[5].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        startextra = 640;
                    }
                }
            }
            // Dis/Abbr. is always 65 pixels wide; afterwards colidx points at Dis-Grund.
            dgvListenEingabe.Columns[colidx].Width = 65;
            width = colidx++;
            dgvListenEingabe.Columns[width].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            int extra = 0;
            // Example: with startextra 600, RowHeadersWidth 41 and a grid 1000 pixels wide, extra
            // is -706 and Dis-Grund gets 294 pixels.
            extra = -65 - startextra - dgvListenEingabe.RowHeadersWidth;
            int wid = dgvListenEingabe.Width + extra;

            // Dis-Grund takes whatever width is left, so a grid narrower than the fixed columns
            // plus the row headers gives a small or negative value here.
            dgvListenEingabe.Columns[colidx].Width = wid;
            dgvListenEingabe.Columns[colidx].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;

            // Start number and name come from the registration data and are kept read-only; only
            // result columns are editable.
            dgvListenEingabe.Columns[0].ReadOnly = true;
            dgvListenEingabe.Columns[1].ReadOnly = true;
        }
    }
}
