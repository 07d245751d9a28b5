/*
 * Fills the team edit form when it is first shown, working from the form's fields dbCon,
 * turnierId, team, hf and hd. It first makes sure the tournament has its own "Camping Mobil",
 * "Camping Zelt" and "Sonstiges" Gebuehr records, copying amounts from the records stored under id
 * 0 and caching them in the gebuehrStd/gebuehrErm fields. Inside one try block it then works out
 * lastStartNr and lastTeamNr from the tournament's teams and copies the team, hf and hd records
 * into the controls. When a team is being edited, the tournament's flags decide which checkboxes
 * are enabled. Finally it builds the CSC Mannschaft combo list, and any exception in that part is
 * shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.DirectoryServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DBFramework;
using LanviTix;

namespace TimeTracker
{
    public partial class TeamEdit : Form
    {
        private void TeamEdit_Shown(object sender, EventArgs e)
        {
            Turnier turnier;
            DataView dvTeams = null;
            Gebuehr gebuehrMobil = null;
            Gebuehr gebuehrZelt = null;
            Gebuehr gebuehrSonstiges;
            Hundefuehrer hfdFuehrer = null;
            Gebuehr sonstigesGebuehr = null;
            // Keys are CSC Mannschaft names and values are their startnr_mannschaft. The table is
            // used only to skip names that were already added to the combo box.
            Hashtable teamNameList = null;
            IEnumerator myEnumerator = null;
            DataRowView drvTeams = null;
            string mannschaft = null;
            DataTable dtTeam = null;
            DataTable verbaende;

            verbaende = Verband.getVerbandsliste(dbCon, "");
            // The query is sorted by "startnummer", but the DataView below re-sorts the rows as
            // needed, so later steps do not rely on this order.
            dtTeam = Team.getTeamsByTurnierId(dbCon, "startnummer", turnierId);
            dvTeams = new DataView(dtTeam);

            gebuehrMobil = Gebuehr.getGebuehr(dbCon, "Camping Mobil", turnierId);
            gebuehrZelt = Gebuehr.getGebuehr(dbCon, "Camping Zelt", turnierId);
            gebuehrSonstiges = Gebuehr.getGebuehr(dbCon, "Sonstiges", turnierId);

            // All three fee blocks below run only when the tournament has no "Camping Mobil"
            // record of its own. A tournament that already has one keeps whatever Zelt and
            // Sonstiges records it has.
            if (gebuehrMobil == null)
            {
                // The record with id 0 serves as the template. Its ermaessigt value is copied as a
                // string and its standard value as realValue, then the new record is written with
                // syncMitDB.
                Gebuehr grundGebuehrM = Gebuehr.getGebuehr(dbCon, "Camping Mobil", 0);
                gebuehrMobil = Gebuehr.getNeueGebuehr(dbCon, "Camping Mobil", turnierId);
                if (gebuehrMobil != null)
                {
                    gebuehrMobil.getErmaessigtAttr().setValue(grundGebuehrM.getErmaessigtAttr().toString());
                    gebuehrMobil.getStandardAttr().setValue(grundGebuehrM.getStandardAttr().realValue());
                    gebuehrMobil.syncMitDB(dbCon);
                    // These cached floats come from the values just written. Convert.ToSingle on
                    // the ermaessigt string parses it with the current culture.
                    gebuehrStd1 = Convert.ToSingle(gebuehrMobil.getStandardAttr().realValue());
                    gebuehrErm1 = Convert.ToSingle(gebuehrMobil.getErmaessigtAttr().toString());
                }

                // Despite its name, this variable holds the id-0 "Camping Zelt" template used just
                // below.
                sonstigesGebuehr = Gebuehr.getGebuehr(dbCon, "Camping Zelt", 0);
                // Here the guard tests the tournament's own Zelt record, so an existing one is
                // left untouched.
                if (gebuehrZelt == null)
                {
                    gebuehrZelt = Gebuehr.getNeueGebuehr(dbCon, "Camping Zelt", turnierId);
                    gebuehrZelt.getErmaessigtAttr().setValue(sonstigesGebuehr.getErmaessigtAttr().toString());
                    gebuehrZelt.getStandardAttr().setValue(sonstigesGebuehr.getStandardAttr().realValue());
                    gebuehrZelt.syncMitDB(dbCon);
                    gebuehrStd2 = Convert.ToSingle(gebuehrZelt.getStandardAttr().realValue());
                    gebuehrErm2 = Convert.ToSingle(gebuehrZelt.getErmaessigtAttr().toString());
                }
                Gebuehr sonstigesG = Gebuehr.getGebuehr(dbCon, "Sonstiges", 0);
                // This guard tests the id-0 template rather than gebuehrSonstiges. A new
                // tournament record is therefore requested whenever the template exists, even if
                // the tournament already has its own record.
                if (sonstigesG != null)
                {
                    gebuehrSonstiges = Gebuehr.getNeueGebuehr(dbCon, "Sonstiges", turnierId);
                    gebuehrSonstiges.getErmaessigtAttr().setValue(sonstigesG.getErmaessigtAttr().toString());
                    gebuehrSonstiges.getStandardAttr().setValue(sonstigesG.getStandardAttr().realValue());
                    gebuehrSonstiges.syncMitDB(dbCon);
                    gebuehrStd3 = Convert.ToSingle(gebuehrSonstiges.getStandardAttr().realValue());
                    gebuehrErm3 = Convert.ToSingle(gebuehrSonstiges.getErmaessigtAttr().toString());
                }
            }

            try
            {
                // Example: with start numbers 10, 20 and 40 the next number is 40 + 10 = 50.
                // lastTeamNr is the highest teamid itself, without adding anything. A non-numeric
                // value makes Convert.ToInt32 throw, and the outer catch handles it.
                if (dtTeam.Rows.Count > 0)
                {
                    dvTeams.Sort = "startnummer desc";
                    drvTeams = dvTeams[0];
                    lastStartNr = Convert.ToInt32(drvTeams["startnummer"].ToString()) + 10;
                    // Both lookups reuse the same view. Each Sort change reorders the view, so
                    // dvTeams[0] is always the top row for the sort just set.
                    dvTeams.Sort = "teamid desc";
                    drvTeams = dvTeams[0];
                    lastTeamNr = Convert.ToInt32(drvTeams["teamid"].ToString());
                }
                else
                {
                    // With no teams yet, numbering starts at 10 and lastTeamNr starts at 1.
                    lastStartNr = 10;
                    lastTeamNr = 1;
                }
                if (team != null)
                {
                    tbTeamCscMannschaft.Text = team.getCscMannschaftAttr().toString();
                    tbTeamShyMannschaft.Text = team.getShyMannschaftAttr().toString();
                    btnTeamSave.Text = "Änderung speichern";
                    // hf and hd are loaded here from the team's ids. When no team is set they keep
                    // whatever values the form already had, and the checks below decide the
                    // Neu/Edit checkbox state from them.
                    hf = Hundefuehrer.getHundefuehrerById(dbCon, team.getHundefuehrerIdAttr().intValue());
                    hd = Hund.getHundById(dbCon, team.getHundeIdAttr().intValue());
                }
                else
                {
                    btnTeamSave.Text = "Team hinzufügen";
                }

                // DisplayMember names the "Verband" column of the DataTable that is shown in the
                // list.
                cbHfdVerband.DataSource = verbaende;
                cbHfdVerband.DisplayMember = "Verband";

                if (hf != null)
                {
                    setHfdFields(tbHfdName, lbHfd, hf);

                    // The Neu and Edit checkboxes are always set as opposite pairs, here and in
                    // the else branch.
                    cbHfdNeu.Checked = false;
                    cbHfdEdit.Checked = true;
                }
                else
                {
                    cbHfdNeu.Checked = true;
                    cbHfdEdit.Checked = false;
                }
                if (hd != null)
                {
                    cbHdNeu.Checked = false;
                    cbHdEdit.Checked = true;
                    tbHdName.Text = hd.getNameAttr().toString();
                    tbHdNameZusatz.Text = hd.getZusatzAttr().toString();
                    tbHdChipNr.Text = hd.getChipNrAttr().toString();
                    tbHdTaetoNr.Text = hd.getTaetoNrAttr().toString();
                    tbHdLbNr.Text = hd.getLbNrAttr().toString();
                    tbHdZbNr.Text = hd.getZbNrAttr().toString();
                    tbHdRasse.Text = hd.getRasseAttr().toString();
                    tbHdBiPrfg.Text = hd.getBiPrfgAttr().toString();
                    try
                    {
                        // Dates stored as yyyyMMdd are rewritten to dd.MM.yyyy, so "20190305"
                        // becomes "05.03.2019". A string without eight digits passes through
                        // Regex.Replace unchanged.
                        mtbHdImpfdatum.Text = Regex.Replace(hd.getImpfdatumAttr().toString(), @"(\d{4})(\d{2})(\d{2})", "$3.$2.$1");
                        dpHdImpfdatum.Text = Regex.Replace(hd.getImpfdatumAttr().toString(), @"(\d{4})(\d{2})(\d{2})", "$3.$2.$1");
                        mtbHdWurftag.Text = Regex.Replace(hd.getWurftagAttr().toString(), @"(\d{4})(\d{2})(\d{2})", "$3.$2.$1");
                        dpHdWurftag.Text = Regex.Replace(hd.getWurftagAttr().toString(), @"(\d{4})(\d{2})(\d{2})", "$3.$2.$1");
                    }
                    catch (Exception)
                    {
                        // If any assignment above throws, all four controls get the raw stored
                        // strings instead.
                        mtbHdImpfdatum.Text = hd.getImpfdatumAttr().toString();
                        dpHdImpfdatum.Text = hd.getImpfdatumAttr().toString();
                        mtbHdWurftag.Text = hd.getWurftagAttr().toString();
                        dpHdWurftag.Text = hd.getWurftagAttr().toString();
                    }
                    int minMax = hd.getMinMaxAttr().intValue();
                    tbHdFarbe.Text = hd.getFarbeAttr().toString();
                    // minMax values of 0 or less, and 2, select Mini; 1 and 4 select Maxi. Any
                    // other value, such as 3, leaves both radio buttons unchecked.
                    rbHdMini.Checked = minMax <= 0 || minMax == 2 ? true : false;
                    rbHdMaxi.Checked = (minMax == 1 || minMax == 4) ? true : false;
                    // Only the exact strings "r" and "h" match. Any other value, including upper
                    // case, leaves both unchecked.
                    rbHdRüde.Checked = hd.getGeschlechtAttr().toString().Equals("r") ? true : false;
                    rbHdHuendin.Checked = hd.getGeschlechtAttr().toString().Equals("h") ? true : false;
                    tbHdTierarzt.Text = hd.getTierarztAttr().toString();

                    // The owner is looked up by BesitzerId first. If that finds nothing, the
                    // Besitzer string is tried as a Mitgliedsnr.
                    hfdFuehrer = Hundefuehrer.getHundefuehrerById(dbCon, hd.getBesitzerIdAttr().intValue());
                    if (hfdFuehrer == null)
                    {
                        hfdFuehrer = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, hd.getBesitzerAttr().toString());
                    }
                    if (hfdFuehrer != null)
                    {
                        tbHdBesitzerName.Text = hfdFuehrer.getNachnameAttr().toString();
                        tbHdBesitzerVorname.Text = hfdFuehrer.getVornameAttr().toString();
                        tbHdBesitzerMtglNr.Text = hfdFuehrer.getMitgliedsnrAttr().toString();
                        hfdFuehrer.getIsBesitzerAttr().setValue(1);
                    }
                }
                else
                {
                    cbHdNeu.Checked = true;
                    cbHdEdit.Checked = false;
                }

                // The text is cleared before setStartnr runs. It is filled again further down only
                // when an existing team is edited.
                tbTeamCscMannschaft.Text = "";
                setStartnr();
                if (team != null)
                {
                    // Any nonzero stored fee value counts as selected.
                    int gebuehr1 = team.getGebuehr1Attr().intValue();
                    int gebuehr2 = team.getGebuehr2Attr().intValue();
                    int gebuehr3 = team.getGebuehr3Attr().intValue();
                    cbTeamMobil.Checked = gebuehr1 != 0 ? true : false;
                    cbTeamZelt.Checked = gebuehr2 != 0 ? true : false;
                    cbTeamSonstiges.Checked = gebuehr3 != 0 ? true : false;

                    tbTeamCscMannschaft.Text = team.getCscMannschaftAttr().toString();
                    tbTeamShyMannschaft.Text = team.getShyMannschaftAttr().toString();
                    lCscStartNo.Text = team.getStartNrMannschaftAttr().toString();
                    lShyStartNo.Text = team.getStartNrMannschaftAttr().toString();

                    cbTeamBezahlt.Checked = team.getBezahltAttr().intValue() != 0 ? true : false;
                    cbTeamErmaessigt.Checked = team.getErmaessigtAttr().intValue() != 0 ? true : false;
                    cbNTeamG1.Checked = team.getGl1Attr().intValue() != 0 ? true : false;
                    cbNTeamG2.Checked = team.getGl2Attr().intValue() != 0 ? true : false;
                    cbNTeamG5.Checked = team.getGl5Attr().intValue() != 0 ? true : false;
                    cbNTeamVK1.Checked = team.getVk1Attr().intValue() != 0 ? true : false;
                    cbNTeamVK2.Checked = team.getVk2Attr().intValue() != 0 ? true : false;
                    cbNTeamVK3.Checked = team.getVk3Attr().intValue() != 0 ? true : false;
                    cbNTeamSVK.Checked = team.getSVkAttr().intValue() != 0 ? true : false;
                    cbNTeamPVK1.Checked = team.getPVk1Attr().intValue() != 0 ? true : false;
                    cbNTeamPVK2.Checked = team.getPVk2Attr().intValue() != 0 ? true : false;
                    cbNTeamPVK3.Checked = team.getPVk3Attr().intValue() != 0 ? true : false;
                    // The cc, bj and ds values are bit sets: bit 0 is S, bit 1 is K and bit 2 is
                    // L. In C# the shift binds tighter than &. For example, cc = 5 (binary 101)
                    // checks CCS and CCL but not CCK.
                    cbNTeamCCS.Checked = (team.getCcAttr().intValue() & 1) != 0;
                    cbNTeamCCK.Checked = (team.getCcAttr().intValue() >> 1 & 1) != 0;
                    cbNTeamCCL.Checked = (team.getCcAttr().intValue() >> 2 & 1) != 0;
                    cbNTeamBJS.Checked = (team.getBjAttr().intValue() & 1) != 0;
                    cbNTeamBJK.Checked = (team.getBjAttr().intValue() >> 1 & 1) != 0;
                    cbNTeamBJL.Checked = (team.getBjAttr().intValue() >> 2 & 1) != 0;
                    cbNTeamDSS.Checked = (team.getDsAttr().intValue() & 1) != 0;
                    cbNTeamDSK.Checked = (team.getDsAttr().intValue() >> 1 & 1) != 0;
                    cbNTeamDSL.Checked = (team.getDsAttr().intValue() >> 2 & 1) != 0;
                    cbNTeamDK1.Checked = team.getDk1Attr().intValue() != 0 ? true : false;
                    cbNTeamDK2.Checked = team.getDk2Attr().intValue() != 0 ? true : false;
                    cbNTeamDK3.Checked = team.getDk3Attr().intValue() != 0 ? true : false;
                    cbNTeamPDK1.Checked = team.getPDk1Attr().intValue() != 0 ? true : false;
                    cbNTeamPDK2.Checked = team.getPDk2Attr().intValue() != 0 ? true : false;
                    cbNTeamPDK3.Checked = team.getPDk3Attr().intValue() != 0 ? true : false;
                    // VoA and VoB are checked only for the exact value 1, while the Enabled logic
                    // below uses any nonzero value.
                    cbNTeamVOA.Checked = team.getVoAAttr().intValue() == 1;
                    cbNTeamVOB.Checked = team.getVoBAttr().intValue() == 1;
                    cbNTeamCSC.Checked = team.getCscAttr().intValue() != 0 ? true : false;
                    cbNTeamSHY.Checked = team.getShyAttr().intValue() != 0 ? true : false;
                    cbNTeamQSC.Checked = team.getQscAttr().intValue() != 0 ? true : false;
                    cbNTeamHL.Checked = team.getHlAttr().intValue() != 0 ? true : false;
                    // Section values outside 1–3 for CSC, or 1–2 for SHY, leave every section
                    // radio button unchecked.
                    rbTeamCscSek1.Checked = team.getCscSectionAttr().intValue() == 1;
                    rbTeamCscSek2.Checked = team.getCscSectionAttr().intValue() == 2;
                    rbTeamCscSek3.Checked = team.getCscSectionAttr().intValue() == 3;
                    rbTeamShySek1.Checked = team.getShySectionAttr().intValue() == 1;
                    rbTeamShySek2.Checked = team.getShySectionAttr().intValue() == 2;

                    // This call runs after the section radio buttons have been set from the team.
                    setCscAndShySections(team);

                    // Enabling by tournament flags happens only when an existing team is edited.
                    // For a new team the checkboxes keep their current Enabled state.
                    turnier = Turnier.getTurnierById(dbCon, turnierId);
                    if (turnier != null)
                    {
                        cbNTeamG1.Enabled = turnier.getGl1Attr().intValue() != 0 ? true : false;
                        cbNTeamG2.Enabled = turnier.getGl2Attr().intValue() != 0 ? true : false;
                        cbNTeamG5.Enabled = turnier.getGl5Attr().intValue() != 0 ? true : false;
                        cbNTeamVK1.Enabled = turnier.getVk1Attr().intValue() != 0 ? true : false;
                        cbNTeamVK2.Enabled = turnier.getVk2Attr().intValue() != 0 ? true : false;
                        cbNTeamVK3.Enabled = turnier.getVk3Attr().intValue() != 0 ? true : false;
                        cbNTeamSVK.Enabled = turnier.getSVkAttr().intValue() != 0 ? true : false;
                        cbNTeamPVK1.Enabled = turnier.getPVk1Attr().intValue() != 0 ? true : false;
                        cbNTeamPVK2.Enabled = turnier.getPVk2Attr().intValue() != 0 ? true : false;
                        cbNTeamPVK3.Enabled = turnier.getPVk3Attr().intValue() != 0 ? true : false;
                        // The same bit layout as the team values applies: each S/K/L checkbox is
                        // enabled only if the tournament has that bit set.
                        cbNTeamCCS.Enabled = (turnier.getCcAttr().intValue() & 1) != 0;
                        cbNTeamCCK.Enabled = (turnier.getCcAttr().intValue() >> 1 & 1) != 0;
                        cbNTeamCCL.Enabled = (turnier.getCcAttr().intValue() >> 2 & 1) != 0;
                        cbNTeamBJS.Enabled = (turnier.getBjAttr().intValue() & 1) != 0;
                        cbNTeamBJK.Enabled = (turnier.getBjAttr().intValue() >> 1 & 1) != 0;
                        cbNTeamBJL.Enabled = (turnier.getBjAttr().intValue() >> 2 & 1) != 0;
                        cbNTeamDSS.Enabled = (turnier.getDsAttr().intValue() & 1) != 0;
                        cbNTeamDSK.Enabled = (turnier.getDsAttr().intValue() >> 1 & 1) != 0;
                        cbNTeamDSL.Enabled = (turnier.getDsAttr().intValue() >> 2 & 1) != 0;
                        cbNTeamVOA.Enabled = turnier.getVoAAttr().intValue() != 0 ? true : false;
                        cbNTeamVOB.Enabled = turnier.getVoBAttr().intValue() != 0 ? true : false;
                        cbNTeamDK1.Enabled = turnier.getDk1Attr().intValue() != 0 ? true : false;
                        cbNTeamDK2.Enabled = turnier.getDk2Attr().intValue() != 0 ? true : false;
                        cbNTeamDK3.Enabled = turnier.getDk3Attr().intValue() != 0 ? true : false;
                        cbNTeamPDK1.Enabled = turnier.getPDk1Attr().intValue() != 0 ? true : false;
                        cbNTeamPDK2.Enabled = turnier.getPDk2Attr().intValue() != 0 ? true : false;
                        cbNTeamPDK3.Enabled = turnier.getPDk3Attr().intValue() != 0 ? true : false;
                        cbNTeamCSC.Enabled = turnier.getCscAttr().intValue() != 0 ? true : false;
                        cbNTeamSHY.Enabled = turnier.getShyAttr().intValue() != 0 ? true : false;
                        cbNTeamQSC.Enabled = turnier.getQscAttr().intValue() != 0 ? true : false;
                        cbNTeamHL.Enabled = turnier.getHlAttr().intValue() != 0 ? true : false;
                    }
                }
                // This runs after every field has been filled, so it sees the loaded values rather
                // than empty ones.
                checkFieldsComplete();

                // Sorting by startnr_mannschaft means the first row seen for each name has that
                // Mannschaft's lowest start number, and that number is the one stored. The filter
                // drops rows whose cscmannschaft is an empty string.
                dvTeams.Sort = "startnr_mannschaft";
                dvTeams.RowFilter = "not cscmannschaft=''";
                teamNameList = new Hashtable();
                cbTeamCscMannschaft.Items.Clear();
                myEnumerator = dvTeams.GetEnumerator();
                try
                {
                    // dtTeam is reassigned inside the loop, but dvTeams keeps its own table
                    // reference, so the enumeration is not affected.
                    while (myEnumerator.MoveNext())
                    {
                        drvTeams = (DataRowView)myEnumerator.Current;
                        mannschaft = drvTeams["cscmannschaft"].ToString();
                        if (!teamNameList.ContainsKey(mannschaft))
                        {
                            // Each combo entry is the number of teams sharing that start number,
                            // two spaces, then the name. For example, three teams in "X" give "3
                            // X".
                            dtTeam = Team.getTeamsForCscByMannschaftStartnr(dbCon, Convert.ToInt32(drvTeams["startnr_mannschaft"]), turnierId);
                            teamNameList.Add(mannschaft, drvTeams["startnr_mannschaft"].ToString());
                            cbTeamCscMannschaft.Items.Add(dtTeam.Rows.Count.ToString() + "  " + mannschaft);
                        }
                    }
                }
                finally
                {
                    // The enumerator is disposed in finally, as foreach would do, even if a lookup
                    // in the loop throws.
                    IDisposable disposable = myEnumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }

                // The filter is cleared so the view shows all rows again.
                dvTeams.RowFilter = null;
            }
            catch (Exception ex)
            {
                // Any failure after the fee section ends up here, and the form stays open with
                // whatever fields were filled before the exception.
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
