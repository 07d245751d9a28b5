/*
 * Fills the tournament tab whenever a different entry is picked in the tournament combo box, or
 * when the handler is invoked with the new-tournament button as sender. For an existing
 * tournament, it loads the organiser, examiner and event fields into labels. It then recounts the
 * teams entered in each discipline, writes those counts onto a freshly loaded tournament object
 * and syncs it, creates settings if none exist, and rebuilds the discipline combo box. Index 0
 * resets the labels instead, and the "Neues Turnier" path switches to the new-tournament group
 * box. A final step sets the print-status icons from the tournament's printed bit field.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LanviTix;
using DBFramework;


namespace TimeTracker {
    public partial class Form1 : Form {
        /// <summary>
        /// Combo index meaning as used here: 0 clears the display and sets turnierId to 1, 1 loads
        /// nothing and leaves turnierId at 0, and 2 or higher loads the tournament named by the
        /// combo text.
        /// </summary>
        private void cbTurnierAuswahl_SelectedIndexChanged(object sender, EventArgs e) {
            DataTable tb;
            DataRow tbrow=null;
            Pruefer pruefer = null;
            string n;
            // Reset first so that the new-tournament path and index 1 leave turnierId at 0; the
            // load branch assigns the real id further down.
            turnierId = 0;
            // These three visibilities are only a first guess; the load branch later overwrites
            // edit, import and delete with its own rules.
            btnTurImport.Visible = cbTurnierAuswahl.SelectedIndex >= 2;
            btnTurEdit.Visible = cbTurnierAuswahl.SelectedIndex >= 2;
            btnTurDelete.Visible = cbTurnierAuswahl.SelectedIndex >= 2;
            pBarLoadTurnier.Visible = false;
            // The text check and the sender check both lead to the new-tournament else branch, so
            // calling this handler with btnTurNeu as sender forces that branch whatever is
            // selected.
            if (!cbTurnierAuswahl.Text.Equals("Neues Turnier") && !sender.Equals(btnTurNeu)) {
                if (cbTurnierAuswahl.SelectedIndex > 1) {
                    //
                    // Tab EXTRAS
                    //
                    rbExtrasTurnierGebuehren.Enabled = true;
                    //
                    // Tab STAMMDATEN
                    //
                    tabStammTeams.Enabled = true;
                    //
                    // Tab TURNIER
                    //
                    gbTeams.Visible = true;
                    // The tournament is looked up by its display name, so the combo text must
                    // match the stored name exactly.
                    Turnier t = Turnier.getTurnierByNameVeranstalterIdAndturnierArtId(dbCon, cbTurnierAuswahl.Text, 0, 0);
                    // If no tournament matches, the delete button and the tab are hidden and the
                    // method returns early, which also skips the print-status block at the end.
                    if (t == null) { btnTurDelete.Visible = false; tabTurnier.Visible = false; return; }
                    // veranstalterId is a form field, so the organiser id stays available to other
                    // handlers after this one returns.
                    veranstalterId = t.getVeranstalterIdAttr().intValue();
                    Verein veranst = Verein.getVereinById(dbCon, veranstalterId);
                    btnTurDelete.Visible = t != null;
                    if (veranst != null) {
                        lTurVeranstalter.Text = veranst.getVereinAttr().toString();
                        lTurVerband.Text = veranst.getVerbandAttr().toString();
                        lTurKg.Text = veranst.getKgAttr().toString();
                    }
                    // pruefer keeps its value past this branch; the final block hides tabTurnier
                    // when it is still null, so a tournament without a matching examiner is never
                    // shown.
                    pruefer = Pruefer.getPrueferById(dbCon, t.getPrueferIdAttr().intValue());
                    if (pruefer != null) {
                        lTurPrfl.Text = pruefer.getNachnameAttr().toString() + " " + pruefer.getVornameAttr().toString();
                        lTurPrfAdr.Text = pruefer.getStrasseAttr().toString() + " " + pruefer.getHausnrAttr().toString();
                        lTurPrfAdr.Text += ", " + pruefer.getPlzAttr().toString() + " " + pruefer.getOrtAttr().toString();
                    }
                    lTurOrt.Text = t.getVeranstaltungsortAttr().toString();
                    // The stored date is expected as eight digits (year, month, day); the regex
                    // rearranges them to day.month.year with dots. Text that does not match this
                    // pattern is shown unchanged.
                    lTurDatum.Text = System.Text.RegularExpressions.Regex.Replace(t.getDatumAttr().toString(), @"(\d\d\d\d)(\d\d)(\d\d)", "$3.$2.$1");
                    lTurSchutz.Text = t.getSchutzNrAttr().toString();
                    lTurZusatz.Text = t.getZusatztextAttr().toString();
                    // All commas are stripped from these two fields before display, for example
                    // "a,b" becomes "ab".
                    lTurLr1.Text = System.Text.RegularExpressions.Regex.Replace(t.getLr1Attr().toString(), @",", "");
                    lTurLr2.Text = System.Text.RegularExpressions.Regex.Replace(t.getLr2Attr().toString(), @",", "");
                    // turnierId and turnierArtId are form fields set here before fillDgViewTeams
                    // and the team queries below, which take the id.
                    turnierId = t.getTurnierIdAttr().intValue();
                    turnierArtId = t.getTurnierArtIdAttr().intValue();
                    fillDgViewTeams(null);
                    // One DataView over all teams of the tournament is reused for every count
                    // below; each RowFilter assignment replaces the previous filter, so Count
                    // always reflects only the current condition.
                    DataView tmpdv = new DataView(Team.getTeamsByTurnierId(dbCon, "startnummer", turnierId));
                    int cntScan = 0, cntKlein = 0, cntLinks = 0;
                    int cntBikeScan = 0, cntBikeKlei = 0, cntBikeLink = 0;
                    int cntDogScootScan = 0, cntDogScootKlei = 0, cntDogScootLink = 0;
                    int tmpval;
                    // The tournament is fetched again by id, so the counters are written to this
                    // second object and not to t.
                    Turnier currtrn = Turnier.getTurnierById(dbCon, turnierId);
                    DBObjekt.ObjectStatus status = currtrn.getStatus();
                    // Each "x > 0" filter counts the teams entered in that discipline, and the
                    // count is stored on the matching counter attribute.
                    tmpdv.RowFilter = "svk > 0";
                    currtrn.getSVkCntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "vk1 > 0";
                    currtrn.getVk1CntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "vk2 > 0";
                    currtrn.getVk2CntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "vk3 > 0";
                    currtrn.getVk3CntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "pvk1 > 0";
                    currtrn.getPVk1CntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "pvk2 > 0";
                    currtrn.getPVk2CntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "pvk3 > 0";
                    currtrn.getPVk3CntAttr().setValue(tmpdv.Count);
                    // canicross, bikejöring and dogscooter hold bit fields rather than plain
                    // flags, so their teams are counted per bit instead of with a single Count.
                    tmpdv.RowFilter = "canicross > 0";
                    foreach (DataRowView row in tmpdv) {
                        // The column text is parsed as a 16-bit integer, so a non-numeric or
                        // out-of-range value throws here. Bit 1 feeds the first counter, bit 2 the
                        // second and bit 4 the third. For example, a value of 5 adds one to
                        // cntScan and one to cntLinks.
                        tmpval = System.Convert.ToInt16(row["canicross"].ToString());
                        cntScan += (tmpval & 1) > 0 ? 1 : 0;
                        cntKlein += (tmpval & 2) > 0 ? 1 : 0;
                        cntLinks += (tmpval & 4) > 0 ? 1 : 0;
                    }
                    // The column name contains an umlaut, and it must match the DataTable column
                    // exactly for the filter and the row indexer to work.
                    tmpdv.RowFilter = "bikejöring > 0";
                    foreach (DataRowView row in tmpdv) {
                        string val = row["bikejöring"].ToString();
                        tmpval = System.Convert.ToInt16(row["bikejöring"].ToString());
                        cntBikeScan += (tmpval & 1) > 0 ? 1 : 0;
                        cntBikeKlei += (tmpval & 2) > 0 ? 1 : 0;
                        cntBikeLink += (tmpval & 4) > 0 ? 1 : 0;
                    }
                    tmpdv.RowFilter = "dogscooter > 0";
                    foreach (DataRowView row in tmpdv) {
                        tmpval = System.Convert.ToInt16(row["dogscooter"].ToString());
                        cntDogScootScan += (tmpval & 1) > 0 ? 1 : 0;
                        cntDogScootKlei += (tmpval & 2) > 0 ? 1 : 0;
                        cntDogScootLink += (tmpval & 4) > 0 ? 1 : 0;
                    }
                    status = currtrn.getStatus();
                    // The nine bit-field totals are only written after all three loops have
                    // finished, because each loop rebuilds its own counters from zero.
                    currtrn.getCcSCntAttr().setValue(cntScan);
                    currtrn.getCcKCntAttr().setValue(cntKlein);
                    currtrn.getCcLCntAttr().setValue(cntLinks);
                    currtrn.getBjSCntAttr().setValue(cntBikeScan);
                    currtrn.getBjKCntAttr().setValue(cntBikeKlei);
                    currtrn.getBjLCntAttr().setValue(cntBikeLink);
                    currtrn.getDsSCntAttr().setValue(cntDogScootScan);
                    currtrn.getDsKCntAttr().setValue(cntDogScootKlei);
                    currtrn.getDsLCntAttr().setValue(cntDogScootLink);
                    // The remaining disciplines are plain flags again, so each is counted directly
                    // with a filter and Count.
                    tmpdv.RowFilter = "voa > 0";
                    currtrn.getVoACntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "vob > 0";
                    currtrn.getVoBCntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "dk1 > 0";
                    currtrn.getDk1CntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "dk2 > 0";
                    currtrn.getDk2CntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "dk3 > 0";
                    currtrn.getDk3CntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "pdk1 > 0";
                    currtrn.getPDk1CntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "pdk2 > 0";
                    currtrn.getPDk2CntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "pdk3 > 0";
                    currtrn.getPDk3CntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "gl1 > 0";
                    currtrn.getGl1CntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "gl2 > 0";
                    currtrn.getGl2CntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "gl5 > 0";
                    currtrn.getGl5CntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "csc > 0";
                    currtrn.getCscCntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "qsc > 0";
                    currtrn.getQscCntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "shy > 0";
                    currtrn.getShyCntAttr().setValue(tmpdv.Count);
                    tmpdv.RowFilter = "hl > 0";
                    currtrn.getHlCntAttr().setValue(tmpdv.Count);
                    status = currtrn.getStatus();
                    // All counters are set before syncMitDB is called, and the labels below read
                    // them back from currtrn after the sync.
                    currtrn.syncMitDB(dbCon);
                    lTurVK1Cnt.Text = currtrn.getVk1CntAttr().toString();
                    lTurVK2Cnt.Text = currtrn.getVk2CntAttr().toString();
                    lTurVK3Cnt.Text = currtrn.getVk3CntAttr().toString();
                    lTurSVkCnt.Text = currtrn.getSVkCntAttr().toString();
                    lTurPVK1Cnt.Text = currtrn.getPVk1CntAttr().toString();
                    lTurPVK2Cnt.Text = currtrn.getPVk2CntAttr().toString();
                    lTurPVK3Cnt.Text = currtrn.getPVk3CntAttr().toString();
                    lTurCCSCnt.Text = currtrn.getCcSCntAttr().toString();
                    lTurCCKCnt.Text = currtrn.getCcKCntAttr().toString();
                    lTurCCLCnt.Text = currtrn.getCcLCntAttr().toString();
                    lTurBJSCnt.Text = currtrn.getBjSCntAttr().toString();
                    lTurBJKCnt.Text = currtrn.getBjKCntAttr().toString();
                    lTurBJLCnt.Text = currtrn.getBjLCntAttr().toString();
                    lTurDSSCnt.Text = currtrn.getDsSCntAttr().toString();
                    lTurDSKCnt.Text = currtrn.getDsKCntAttr().toString();
                    lTurDSLCnt.Text = currtrn.getDsLCntAttr().toString();
                    lTurVOACnt.Text = currtrn.getVoACntAttr().toString();
                    lTurVOBCnt.Text = currtrn.getVoBCntAttr().toString();
                    lTurDK1Cnt.Text = currtrn.getDk1CntAttr().toString();
                    lTurDK2Cnt.Text = currtrn.getDk2CntAttr().toString();
                    lTurDK3Cnt.Text = currtrn.getDk3CntAttr().toString();
                    lTurPDK1Cnt.Text = currtrn.getPDk1CntAttr().toString();
                    lTurPDK2Cnt.Text = currtrn.getPDk2CntAttr().toString();
                    lTurPDK3Cnt.Text = currtrn.getPDk3CntAttr().toString();
                    lTurG1Cnt.Text = currtrn.getGl1CntAttr().toString();
                    lTurG2Cnt.Text = currtrn.getGl2CntAttr().toString();
                    lTurG5Cnt.Text = currtrn.getGl5CntAttr().toString();
                    lTurCscCnt.Text = currtrn.getCscCntAttr().toString();
                    lTurQscCnt.Text = currtrn.getQscCntAttr().toString();
                    lTurShyCnt.Text = currtrn.getShyCntAttr().toString();
                    lTurHlCnt.Text = currtrn.getHlCntAttr().toString();

                    // A null result means this tournament has no settings yet; that case is
                    // handled after the start discipline and start number are worked out.
                    Settings sett = Settings.getSettingsByTurnierId(dbCon, turnierId);
                    String wkart = "";
                    // Each line only acts while wkart is still empty, so the first discipline with
                    // a nonzero count in this fixed order wins: vk1–vk3, pvk1–pvk3, svk, voa, vob,
                    // then canicross, bikejöring and dogscooter, then dk, pdk and gl, then csc,
                    // shy, qsc and finally hl. For example, if all vk counts are 0 and pvk2 is 3,
                    // wkart becomes "pvk2" and later lines keep it. If every count is 0, wkart
                    // stays empty.
                    wkart = wkart==""? currtrn.getVk1CntAttr().intValue()>0?"vk1":currtrn.getVk2CntAttr().intValue()>0?"vk2":currtrn.getVk3CntAttr().intValue()>0?"vk3":"":wkart;
                    wkart = wkart == "" ? currtrn.getPVk1CntAttr().intValue() > 0 ? "pvk1" : currtrn.getPVk2CntAttr().intValue() > 0 ? "pvk2" : currtrn.getPVk3CntAttr().intValue() > 0 ? "pvk3" : "" : wkart;
                    wkart = wkart == "" ? currtrn.getSVkCntAttr().intValue() > 0 ? "svk" : currtrn.getVoACntAttr().intValue() > 0 ? "voa" : currtrn.getVoBCntAttr().intValue() > 0 ? "vob" : "" : wkart;
                    wkart = wkart == "" ? currtrn.getCcSCntAttr().intValue() > 0 ? "ccs" : currtrn.getCcKCntAttr().intValue() > 0 ? "cck" : currtrn.getCcLCntAttr().intValue() > 0 ? "ccl" : "" : wkart;
                    wkart = wkart == "" ? currtrn.getBjSCntAttr().intValue() > 0 ? "bjs" : currtrn.getBjKCntAttr().intValue() > 0 ? "bjk" : currtrn.getBjLCntAttr().intValue() > 0 ? "bjl" : "" : wkart;
                    wkart = wkart == "" ? currtrn.getDsSCntAttr().intValue() > 0 ? "dss" : currtrn.getDsKCntAttr().intValue() > 0 ? "dsk" : currtrn.getDsLCntAttr().intValue() > 0 ? "dsl" : "" : wkart;
                    wkart = wkart == "" ? currtrn.getDk1CntAttr().intValue() > 0 ? "dk1" : currtrn.getDk2CntAttr().intValue() > 0 ? "dk2" : currtrn.getDk3CntAttr().intValue() > 0 ? "dk3" : "" : wkart;
                    wkart = wkart == "" ? currtrn.getPDk1CntAttr().intValue() > 0 ? "pdk1" : currtrn.getPDk2CntAttr().intValue() > 0 ? "pdk2" : currtrn.getPDk3CntAttr().intValue() > 0 ? "pdk3" : "" : wkart;
                    wkart = wkart == "" ? currtrn.getGl1CntAttr().intValue() > 0 ? "gl1" : currtrn.getGl2CntAttr().intValue() > 0 ? "gl2" : currtrn.getGl5CntAttr().intValue() > 0 ? "gl5" : "" : wkart;
                    wkart = wkart == "" ? currtrn.getCscCntAttr().intValue() > 0 ? "csc" : currtrn.getShyCntAttr().intValue() > 0 ? "shy" : currtrn.getQscCntAttr().intValue() > 0 ? "qsc" : "" : wkart;
                    wkart = wkart == "" ? currtrn.getHlCntAttr().intValue() > 0 ? "hl" : "" : wkart;
                    // The team list is requested again with "startnummer" as the order argument,
                    // and only its first row is used.
                    tb = Team.getTeamsByTurnierId(dbCon, "startnummer", turnierId);
                    if (tb.Rows.Count>0) tbrow = tb.Rows[0];
                    // The start number comes from the first team row and falls back to 1 when the
                    // tournament has no teams; a non-numeric startnummer throws here.
                    int startnr = tbrow != null ? System.Convert.ToInt32(tbrow["startnummer"].ToString()) : 1;
                    // wkart and startnr are only used when new settings are created; existing
                    // settings are synced as they are.
                    if (sett == null) {
                        sett = Settings.getNeueSettings(dbCon, turnierId, wkart, startnr, 1);
                        if (sett != null) sett.syncMitDB(dbCon);
                    } else sett.syncMitDB(dbCon);
                    // turnierId is taken again from currtrn, so the discipline queries below use
                    // the id of the reloaded tournament.
                    turnierId = currtrn.getTurnierIdAttr().intValue();
                    DataTable wkTabs = new DataTable();
                    DataTable wkList = WkDesc.getFullWkList(dbCon);
                    // The discipline combo is rebuilt from scratch on every load, so entries from
                    // a previously selected tournament do not linger.
                    cbWkDisziplin.Items.Clear();
                    foreach (DataRow row in wkList.Rows) {
                        // shortname is the key matched below; longname is what the user sees in
                        // the combo.
                        n = row["shortname"].ToString();
                        // A discipline qualifies when the tournament's flag for it is 1, or, for
                        // the canicross (ccs/cck/ccl), bikejöring (bjs/bjk/bjl) and dogscooter
                        // (dss/dsk/dsl) families, when its bit 1, 2 or 4 is set in the shared
                        // field.
                        if (n.Equals("vk1") && currtrn.getVk1Attr().intValue() == 1 ||
                            n.Equals("vk2") && currtrn.getVk2Attr().intValue() == 1 ||
                            n.Equals("vk3") && currtrn.getVk3Attr().intValue() == 1 ||
                            n.Equals("gl1") && currtrn.getGl1Attr().intValue() == 1 ||
                            n.Equals("pvk1") && currtrn.getPVk1Attr().intValue() == 1 ||
                            n.Equals("pvk2") && currtrn.getPVk2Attr().intValue() == 1 ||
                            n.Equals("pvk3") && currtrn.getPVk3Attr().intValue() == 1 ||
                            n.Equals("svk") && currtrn.getPVk2Attr().intValue() == 1 ||
                            n.Equals("dk1") && currtrn.getDk1Attr().intValue() == 1 ||
                            n.Equals("dk2") && currtrn.getDk2Attr().intValue() == 1 ||
                            n.Equals("dk3") && currtrn.getDk3Attr().intValue() == 1 ||
                            n.Equals("gl1") && currtrn.getGl1Attr().intValue() == 1 ||
                            n.Equals("gl2") && currtrn.getGl2Attr().intValue() == 1 ||
                            n.Equals("gl5") && currtrn.getGl5Attr().intValue() == 1 ||
                            n.Equals("ccs") && (currtrn.getCcAttr().intValue() & 1) != 0 ||
                            n.Equals("bjs") && (currtrn.getBjAttr().intValue() & 1) != 0 ||
                            n.Equals("cck") && (currtrn.getCcAttr().intValue() & 2) != 0 ||
                            n.Equals("bjk") && (currtrn.getBjAttr().intValue() & 2) != 0 ||
                            n.Equals("ccl") && (currtrn.getCcAttr().intValue() & 4) != 0 ||
                            n.Equals("bjl") && (currtrn.getBjAttr().intValue() & 4) != 0 ||
                            n.Equals("dss") && (currtrn.getDsAttr().intValue() & 1) != 0 ||
                            n.Equals("dsk") && (currtrn.getDsAttr().intValue() & 2) != 0 ||
                            n.Equals("dsl") && (currtrn.getDsAttr().intValue() & 4) != 0 ||
                            n.Equals("svk") && currtrn.getSVkAttr().intValue() == 1 ||
                            n.Equals("csc") && currtrn.getCscAttr().intValue() == 1 ||
                            n.Equals("qsc") && currtrn.getQscAttr().intValue() == 1 ||
                            n.Equals("shy") && currtrn.getShyAttr().intValue() == 1 ||
                            n.Equals("hl") && currtrn.getHlAttr().intValue() == 1
                            ) {
                            // tb is cleared first so that a shortname with no lookup below stays
                            // null and is not added.
                            tb = null;
                            if (n.Equals("vk1")) tb = Team.getTeamsForVk1(dbCon, turnierId);
                            if (n.Equals("vk2")) tb = Team.getTeamsForVk2(dbCon, turnierId);
                            if (n.Equals("vk3")) tb = Team.getTeamsForVk3(dbCon, turnierId);
                            if (n.Equals("svk")) tb = Team.getTeamsForSVk(dbCon, turnierId);
                            if (n.Equals("dk1")) tb = Team.getTeamsForDk1(dbCon, turnierId);
                            if (n.Equals("dk2")) tb = Team.getTeamsForDk2(dbCon, turnierId);
                            if (n.Equals("dk3")) tb = Team.getTeamsForDk3(dbCon, turnierId);
                            if (n.Equals("dk1")) tb = Team.getTeamsForDk1(dbCon, turnierId);
                            if (n.Equals("dk2")) tb = Team.getTeamsForDk2(dbCon, turnierId);
                            if (n.Equals("dk3")) tb = Team.getTeamsForDk3(dbCon, turnierId);
                            if (n.Equals("gl1")) tb = Team.getTeamsForGl1(dbCon, turnierId);
                            if (n.Equals("gl2")) tb = Team.getTeamsForGl2(dbCon, turnierId);
                            if (n.Equals("gl5")) tb = Team.getTeamsForGl5(dbCon, turnierId);
                            if (n.Equals("ccs")) tb = Team.getTeamsForCaniCrossSprint(dbCon, turnierId);
                            if (n.Equals("cck")) tb = Team.getTeamsForCaniCrossKurz(dbCon, turnierId);
                            if (n.Equals("ccl")) tb = Team.getTeamsForCaniCrossLang(dbCon, turnierId);
                            if (n.Equals("bjs")) tb = Team.getTeamsForBikeJoeringSprint(dbCon, turnierId);
                            if (n.Equals("bjk")) tb = Team.getTeamsForBikeJoeringKurz(dbCon, turnierId);
                            if (n.Equals("bjl")) tb = Team.getTeamsForBikeJoeringLang(dbCon, turnierId);
                            if (n.Equals("dss")) tb = Team.getTeamsForDogScooterSprint(dbCon, turnierId);
                            if (n.Equals("dsk")) tb = Team.getTeamsForDogScooterKurz(dbCon, turnierId);
                            if (n.Equals("dsl")) tb = Team.getTeamsForDogScooterLang(dbCon, turnierId);
                            if (n.Equals("csc")) tb = Team.getTeamsForCsc(dbCon, turnierId);
                            if (n.Equals("shy")) tb = Team.getTeamsForShy(dbCon, turnierId);
                            if (n.Equals("hl")) tb = Team.getTeamsForHl(dbCon, turnierId);
                            // A qualifying discipline is only listed when its team query returns
                            // at least one row, so enabled disciplines with no teams are left out.
                            if (tb != null && tb.Rows.Count > 0) {
                                cbWkDisziplin.Items.Add(row["longname"].ToString());
                            }
                        }
                    }
                    // After Clear, SelectedIndex is -1, so selecting the first entry changes the
                    // index and raises the discipline combo's own SelectedIndexChanged handler.
                    if (cbWkDisziplin.Items.Count > 0) cbWkDisziplin.SelectedIndex = 0;
                    // The import button is shown for any non-empty name other than "Neues
                    // Turnier", replacing the index-based visibility set at the start.
                    if (cbTurnierAuswahl.Text.Equals("") || cbTurnierAuswahl.Text.Equals("Neues Turnier"))
                        btnTurImport.Visible = false;
                    else
                        btnTurImport.Visible = true;
                    // Delete visibility is decided by the tournament id here, not by the combo
                    // index as at the start of the method.
                    btnTurDelete.Visible = this.turnierId >= 2;
                    btnTurEdit.Enabled = true;
                    btnTurEdit.Visible = true;
                    pBarLoadTurnier.Visible = false;
                } else if (cbTurnierAuswahl.SelectedIndex == 0) {
                    gbTeams.Visible = false;
                    this.turnierId = 1;
                    this.turnierArtId = 0;
                    lTurPrfl.Text = "";
                    lTurPrfAdr.Text = "";
                    lTurOrt.Text = "";
                    lTurDatum.Text = "";
                    lTurSchutz.Text = "";
                    lTurZusatz.Text = "";
                    lTurLr1.Text = "";
                    lTurLr2.Text = "";
                    lTurVK1Cnt.Text = "0";
                    lTurVK2Cnt.Text = "0";
                    lTurVK3Cnt.Text = "0";
                    lTurPVK1Cnt.Text = "0";
                    lTurPVK2Cnt.Text = "0";
                    lTurPVK3Cnt.Text = "0";
                    lTurVOACnt.Text = "0";
                    lTurVOBCnt.Text = "0";
                    lTurG1Cnt.Text = "0";
                    lTurG2Cnt.Text = "0";
                    lTurG5Cnt.Text = "0";
                    lTurCscCnt.Text = "0";
                    lTurDK1Cnt.Text = "0";
                    lTurDK2Cnt.Text = "0";
                    lTurDK3Cnt.Text = "0";
                    lTurQscCnt.Text = "0";
                    lTurShyCnt.Text = "0";
                    lTurCCSCnt.Text = "0";
                    lTurCCKCnt.Text = "0";
                    lTurCCLCnt.Text = "0";
                    lTurBJSCnt.Text = "0";
                    lTurBJKCnt.Text = "0";
                    lTurBJLCnt.Text = "0";
                    lTurDSSCnt.Text = "0";
                    lTurDSKCnt.Text = "0";
                    lTurDSLCnt.Text = "0";
                    lTurPDK1Cnt.Text = "0";
                    lTurPDK2Cnt.Text = "0";
                    lTurPDK3Cnt.Text = "0";
                    lTurHlCnt.Text = "0";
                    // The total team count label is only reset here; the load branch above does
                    // not set it.
                    lTurnierTeamsCnt.Text = "0";
                    gbTeams.Visible = false;
                } 
            }
            else {
                // New-tournament mode: the fee option is disabled, the display group is swapped
                // for the entry group, and the tournament tab is hidden.
                rbExtrasTurnierGebuehren.Enabled = false;
                tabStammTeams.Enabled = true;
                gbTurnier.Visible = false;
                gbTurnierNeu.Visible = true;
                tabTurnier.Visible = false;
            }
            // This runs after either branch, so for index 1, or for a tournament whose examiner
            // lookup found nothing, the tab ends up hidden.
            if (cbTurnierAuswahl.SelectedIndex >= 1) {
                if (pruefer == null)
                    tabTurnier.Visible = false;
                else {
                    tabTurnier.Visible = true;
                    // The tournament is loaded a third time to read its printed field; each bit
                    // marks one print step, and the checks are not mutually exclusive.
                    int prtedIdOf = Turnier.getTurnierById(dbCon, this.turnierId).getPrintedAttr().intValue();
                    // Bits 1, 2, 4, 8, 32, 64 and 128 each choose one button's icon: image 9 when
                    // the bit is clear and image 10 when it is set. For example, a value of 6
                    // gives image 10 on the ident-list and starter-list buttons and image 9 on the
                    // rest.
                    btnStartNoNeuvergabe.Image = (prtedIdOf & 1) == 0 ? this.imageList1.Images[9] : this.imageList1.Images[10];
                    btnPrtIdentListe.Image = (prtedIdOf & 2) == 0 ? this.imageList1.Images[9] : this.imageList1.Images[10];
                    btnPrtStarterlisten.Image = (prtedIdOf & 4) == 0 ? this.imageList1.Images[9] : this.imageList1.Images[10];
                    btnPrtKontrollliste.Image = (prtedIdOf & 8) == 0 ? this.imageList1.Images[9] : this.imageList1.Images[10];
                    btnPrtMeldekarten.Image = (prtedIdOf & 32) == 0 ? this.imageList1.Images[9] : this.imageList1.Images[10];
                    btnPrtBewertungVK.Image = (prtedIdOf & 64) == 0 ? this.imageList1.Images[9] : this.imageList1.Images[10];
                    btnPrtPrfLeiter.Image = (prtedIdOf & 128) == 0 ? this.imageList1.Images[9] : this.imageList1.Images[10];
                }
            }
        }
    }
}
