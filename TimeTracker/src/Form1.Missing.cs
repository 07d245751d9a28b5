/*
 * Handlers and helpers of the main tournament window. Navigation buttons and menu items show one
 * main panel or tab, and the team fields are filled from, or cleared for, a Team and its handler
 * and dog. Start lists are printed from a text template, and rankings are computed and written
 * into rich text boxes. Data comes through DBFramework objects on dbCon and through raw SQLite on
 * sqlCon, which is opened on demand. A serial port is probed for the base station, and the
 * registered count is read from the registry.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DBFramework;
using LanviTix;
using Microsoft.Win32;

namespace TimeTracker
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        #region Navigation

        /// <summary>
        /// Die Navigationsknöpfe zeigen jeweils ihren Hauptbereich und blenden die anderen aus.
        /// </summary>
        private void buttonNavigation_Click(object sender, EventArgs e)
        {
            // Only the panel whose button is sender stays visible; any other sender hides all five
            // panels.
            panelMainTitle.Visible = sender.Equals(btnHome);
            panelMainTurnier.Visible = sender.Equals(btnTurnier);
            panelMainStammdaten.Visible = sender.Equals(btnStammdaten);
            panelMainBasis.Visible = sender.Equals(btnWettkampf);
            panelMainAuswertung.Visible = sender.Equals(btnAuswertung);
            foreach (Button b in new Button[] { btnHome, btnTurnier, btnStammdaten, btnWettkampf, btnAuswertung })
            {
                // Popup style marks the active button, and the others are reset so only one looks
                // pressed.
                b.FlatStyle = b.Equals(sender) ? FlatStyle.Popup : FlatStyle.Standard;
            }
        }

        /// <summary>
        /// These parameterless overloads forward null or EventArgs.Empty, so they can be called
        /// outside an event.
        /// </summary>
        private void fillDgViewTeams()
        {
            fillDgViewTeams(null);
        }

        private void closeListboxes(object sender)
        {
            closeListboxes(sender, EventArgs.Empty);
        }

        private void clearAllTeamFields()
        {
            // A null sender matches no control, so every field is cleared.
            clearAllTeamFields(null);
        }

        #endregion

        #region Menüs

        private void neuesTurnierToolStripMenuItem_Click(object sender, EventArgs e)
        {
            buttonNavigation_Click(btnTurnier, e);
            cbTurnierAuswahl_SelectedIndexChanged(btnTurNeu, e);
        }

        /// <summary>
        /// Datei-Menü Turnier, Hundeführer, Hundebesitzer, Hund, Prüfer: zeigt deren Stammdaten.
        /// </summary>
        private void stammdatenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The tournament item has its own panel. Every other item opens master data, where the
            // hound and examiner items have their own tabs and any other item lands on the handler
            // tab.
            if (sender.Equals(turnierToolStripMenuItem))
            {
                buttonNavigation_Click(btnTurnier, e);
                return;
            }
            buttonNavigation_Click(btnStammdaten, e);
            if (sender.Equals(hundToolStripMenuItem))
                tabControlStamm.SelectTab("tabStammHund");
            else if (sender.Equals(prüferToolStripMenuItem))
                tabControlStamm.SelectTab("tabStammPrfLtg");
            else
                tabControlStamm.SelectTab("tabStammHf");
        }

        private void pfadeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new FormPathConfig().ShowDialog(this);
        }

        private void tsMiAktivieren_Click(object sender, EventArgs e)
        {
            FormLizenzierung lizenz = new FormLizenzierung();
            lizenz.initializeFields();
            lizenz.ShowDialog(this);
        }

        private void beendenF4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region Teams

        /// <summary>
        /// Altersklasse (Nummer) des Hundeführers im aktuellen Turnier.
        /// </summary>
        private int getAltersklasse(int hundefuehrerId)
        {
            // Uses the form's connection and current tournament; the static overload holds the
            // rules.
            return getAltersklasse(dbCon, hundefuehrerId, turnierId);
        }

        /// <summary>
        /// Das Alter zählt nach Jahrgang: Jahr des Turniers (ohne Turnier das laufende Jahr) minus
        /// Geburtsjahr. Die Altersklasse kommt aus den Altersklassen des Turniers, sonst aus denen
        /// von Turnier 1. Ohne Treffer ist sie 0.
        /// </summary>
        internal static int getAltersklasse(DBConnect dbCon, int hundefuehrerId, int turnierId)
        {
            Hundefuehrer hf = Hundefuehrer.getHundefuehrerById(dbCon, hundefuehrerId);
            if (hf == null)
                return 0;
            // A birth year of zero or less counts as unset. In that case the first four digits of
            // an eight-digit birthday stored as yyyyMMdd are used instead.
            int geburtsjahr = hf.getGeburtsjahrAttr().intValue();
            string geburtstag = hf.getGeburtstagAttr().toString();
            if (geburtsjahr <= 0 && Regex.IsMatch(geburtstag, @"^\d{8}$"))
                geburtsjahr = Convert.ToInt32(geburtstag.Substring(0, 4));
            // Without any year the result is 0, rather than an age counted from year zero.
            if (geburtsjahr <= 0)
                return 0;

            // The reference year is the tournament date's year when that date has eight digits,
            // else the current year. A birth year 14 below it looks up age 14.
            int jahr = DateTime.Now.Year;
            Turnier t = Turnier.getTurnierById(dbCon, turnierId);
            if (t != null && Regex.IsMatch(t.getDatumAttr().toString(), @"^\d{8}$"))
                jahr = Convert.ToInt32(t.getDatumAttr().toString().Substring(0, 4));

            // Tournament 1's age classes serve as the fallback when the current tournament has
            // none for this age.
            Altersklasse ak = Altersklasse.getAltersklasseByTurnierIdAndAlter(dbCon, jahr - geburtsjahr, turnierId);
            if (ak == null)
                ak = Altersklasse.getAltersklasseByTurnierIdAndAlter(dbCon, jahr - geburtsjahr, 1);
            return (ak != null) ? ak.getAltersklasseAttr().intValue() : 0;
        }

        /// <summary>
        /// Zeigt Hundeführer, Hund und Meldung eines Teams; ohne Team werden die Felder geleert.
        /// </summary>
        private void setTeamFields(Team team)
        {
            // A null team clears every field and leaves the edit and remove buttons disabled.
            if (team == null)
            {
                clearAllTeamFields(null);
                return;
            }
            Hundefuehrer hf = Hundefuehrer.getHundefuehrerById(dbCon, team.getHundefuehrerIdAttr().intValue());
            Hund hd = Hund.getHundById(dbCon, team.getHundeIdAttr().intValue());
            // Handler and dog are loaded separately, and one that is not found leaves its fields
            // as they were.
            if (hf != null)
            {
                tbHfVorname.Text = hf.getVornameAttr().toString();
                tbHfNachname.Text = hf.getNachnameAttr().toString();
                tbHfMtglnr.Text = hf.getMitgliedsnrAttr().toString();
                lHfId.Text = hf.getHundefuehrerIdAttr().toString();
                lHfVerein.Text = hf.getVereinAttr().toString();
                rbHfMale.Checked = hf.getGeschlechtAttr().toString().Equals("m");
                rbHfFemale.Checked = hf.getGeschlechtAttr().toString().Equals("w");
                // The class number is turned into a description using tournament 1's table. With
                // no match the label reads unbekannt.
                Altersklasse ak = Altersklasse.getAltersklasseByTurnierIdAndAltersklasse(dbCon,
                    getAltersklasse(hf.getHundefuehrerIdAttr().intValue()), 1);
                lHfAk.Text = (ak != null) ? ak.getBeschreibungAttr().toString() : "unbekannt";
            }
            if (hd != null)
            {
                tbHundName.Text = hd.getNameAttr().toString();
                tbHundChipnr.Text = hd.getChipNrAttr().toString();
                tbHundZbNr.Text = hd.getZbNrAttr().toString();
                rbHundRuede.Checked = hd.getGeschlechtAttr().toString().Equals("r");
                rbHundHuendin.Checked = hd.getGeschlechtAttr().toString().Equals("h");
                rbHundMaxi.Checked = hd.getMinMaxAttr().intValue() != 0;
                rbHundMini.Checked = hd.getMinMaxAttr().intValue() <= 0;
                // Eight digits yyyyMMdd are reordered to dd.MM.yyyy; text of any other shape stays
                // unchanged.
                mtbHundImpfdatum.Text = Regex.Replace(hd.getImpfdatumAttr().toString(), @"(\d{4})(\d{2})(\d{2})", "$3.$2.$1");
                lHundWurftag.Text = Regex.Replace(hd.getWurftagAttr().toString(), @"(\d{4})(\d{2})(\d{2})", "$3.$2.$1");
            }
            lTeamStartnr.Text = team.getStartnrAttr().toString();
            cbTeamStartnr.Text = team.getStartnrAttr().toString();
            // Two decimals in the current culture, so 12.5 shows as 12,50 under German settings.
            tbTeamStartgebuehr.Text = string.Format("{0:f2}", team.getGebuehrAttr().realValue());
            tbTeamBemerkung.Text = team.getBemerkungAttr().toString();
            cbTeamBezahlt.Checked = team.getBezahltAttr().intValue() != 0;
            cbTeamErmaessigt.Checked = team.getErmaessigtAttr().intValue() != 0;
            cbTeamMobil.Checked = team.getGebuehr1Attr().intValue() != 0;
            cbTeamZelt.Checked = team.getGebuehr2Attr().intValue() != 0;
            cbTeamSonstiges.Checked = team.getGebuehr3Attr().intValue() != 0;

            TeamEdit.setTeamFlags(this, team);

            tbTeamCscMannschaft.Text = team.getCscMannschaftAttr().toString();
            tbTeamShyMannschaft.Text = team.getShyMannschaftAttr().toString();
            lCscStartNo.Text = team.getStartNrMannschaftAttr().toString();
            lShyStartNo.Text = team.getStartNrMannschaftAttr().toString();
            // Section numbers outside 1 to 3 for CSC, or 1 to 2 for SHY, leave all section buttons
            // unchecked.
            rbTeamCscSek1.Checked = team.getCscSectionAttr().intValue() == 1;
            rbTeamCscSek2.Checked = team.getCscSectionAttr().intValue() == 2;
            rbTeamCscSek3.Checked = team.getCscSectionAttr().intValue() == 3;
            rbTeamShySek1.Checked = team.getShySectionAttr().intValue() == 1;
            rbTeamShySek2.Checked = team.getShySectionAttr().intValue() == 2;

            // Edit and remove become usable only once a team is shown; clearAllTeamFields disables
            // them again.
            btnTeamEdit.Enabled = true;
            btnTeamRemove.Enabled = true;
        }

        /// <summary>
        /// Leert die Team-Felder; das Feld, in dem gerade getippt wird (sender), bleibt stehen.
        /// </summary>
        private void clearAllTeamFields(object sender)
        {
            // Inside the three group boxes, text inputs are emptied, check boxes and radio buttons
            // are unchecked and list boxes are hidden. Controls of any other type keep their
            // state.
            foreach (GroupBox gb in new GroupBox[] { gbTeams, gbTeamCsc, gbTeamShy })
            {
                foreach (Control c in gb.Controls)
                {
                    // The control equal to sender is skipped, so the text being typed in it
                    // survives.
                    if (c.Equals(sender))
                        continue;
                    if (c is TextBox || c is MaskedTextBox)
                        c.Text = "";
                    else if (c is CheckBox)
                        ((CheckBox)c).Checked = false;
                    else if (c is RadioButton)
                        ((RadioButton)c).Checked = false;
                    else if (c is ListBox)
                        c.Visible = false;
                }
            }
            // These named fields are cleared whatever container holds them, again sparing sender.
            foreach (Control c in new Control[] { tbHfVorname, tbHfNachname, tbHfMtglnr, tbHundName, tbHundChipnr,
                                                  tbHundZbNr, mtbHundImpfdatum, tbTeamStartgebuehr, tbTeamBemerkung,
                                                  tbTeamCscMannschaft, tbTeamShyMannschaft })
            {
                if (!c.Equals(sender))
                    c.Text = "";
            }
            // Labels, radio buttons and buttons from here on are reset unconditionally, even when
            // one of them is sender.
            lHfId.Text = "";
            lHfVerein.Text = "";
            lHfAk.Text = "";
            lHundWurftag.Text = "";
            lTeamStartnr.Text = "";
            lCscStartNo.Text = "";
            lShyStartNo.Text = "";
            rbHfMale.Checked = false;
            rbHfFemale.Checked = false;
            rbHundRuede.Checked = false;
            rbHundHuendin.Checked = false;
            rbHundMaxi.Checked = false;
            rbHundMini.Checked = false;
            btnTeamEdit.Enabled = false;
            btnTeamRemove.Enabled = false;
        }

        #endregion

        #region Drucken

        /// <summary>
        /// Rechnet die Positionen einer Wiederholung aus: "+x" und "+y" in den Positionsangaben
        /// (txtpos-x, rtpos-y, ...) bekommen den Versatz, und Summen wie "10+40" werden zu einer Zahl.
        /// </summary>
        private string setPositionsInReport(string buf, float x, float y)
        {
            // Each element whose tag name ends in pos-x or pos-y, closed by the same name, gets
            // its content rewritten.
            return Regex.Replace(buf, @"<(\w*pos-[xy])>(.*?)</\1>", m =>
            {
                string wert = Regex.Replace(m.Groups[2].Value, @"\+x", "+" + x);
                wert = Regex.Replace(wert, @"\+y", "+" + y);
                // With y = 40, the content "10+y" becomes "10+40". It is split on '+' into 10 and
                // 40, and the element then holds 50.
                float summe = 0;
                foreach (string teil in wert.Split('+'))
                {
                    // Empty parts, such as the one before a leading '+', are skipped. A part that
                    // is not a number makes Convert.ToSingle throw.
                    if (!teil.Trim().Equals(""))
                        summe += Convert.ToSingle(teil.Trim());
                }
                // The sum is written in the current culture, so a fractional result can carry a
                // decimal comma.
                return "<" + m.Groups[1].Value + ">" + summe + "</" + m.Groups[1].Value + ">";
            });
        }

        /// <summary>
        /// Druckt die Starterliste einer Disziplin (wk, z. B. "vk1") und ihres Teils (z. B.
        /// "hürden") mit der Vorlage startliste.rpc: Kopf, je Team ein Wiederholungsblock, nach r
        /// Teams ein Seitenwechsel.
        /// </summary>
        private void printStartlisten(DataView dv, string wk, string teil)
        {
            // Without the template nothing is printed and no message is shown.
            string template = ReportPath + "startliste.rpc";
            if (!File.Exists(template))
                return;

            // FileShare.ReadWrite lets the template be read while another program has it open.
            StreamReader sr = new StreamReader(new FileStream(template, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            bufReport = "";
            // Lines are joined without separators, so the patterns below, where '.' does not cross
            // newlines, see a single line.
            while (sr.Peek() != -1)
                bufReport += sr.ReadLine();
            sr.Close();

            // Each section is cut out by replacing the whole text with one captured group. If a
            // tag is absent the pattern does not match, and the whole template comes back
            // unchanged.
            string head = Regex.Replace(bufReport, @".*?<head>(.*?)</head>.*$", "$1");
            string pages = Regex.Replace(bufReport, @".*?<pages>(.*?)</pages>.*$", "$1");
            string rep = Regex.Replace(bufReport, @".*?<repeat.*?>(.*?)</repeat>.*$", "$1");
            // Everything after </repeat> is added only to the last page.
            string pos = Regex.Replace(bufReport, @".*?</repeat>(.*$)", "$1");
            // The repeat tag's x and y take digits and a comma and are parsed in the current
            // culture; r is the number of rows per page.
            float x = Convert.ToSingle(Regex.Replace(bufReport, @".*?<repeat.*?x=([0-9,]+)\s.*?>.*$", "$1"));
            float y = Convert.ToSingle(Regex.Replace(bufReport, @".*?<repeat.*?y=([0-9,]+)\s.*?>.*$", "$1"));
            int n = Convert.ToInt32(Regex.Replace(bufReport, @".*?<repeat.*?r=(\d+).*?>.*$", "$1"));

            Turnier t = Turnier.getTurnierById(dbCon, turnierId);
            Verein v = Verein.getVereinById(dbCon, t.getVeranstalterIdAttr().intValue());
            // When the part equals the discipline only one name appears: vk1 with vk1 gives VK1,
            // and vk1 with hürden gives VK1 HÜRDEN.
            string disziplin = (wk.Equals(teil) ? wk : wk + " " + teil).ToUpper();
            head = Regex.Replace(head, @"\$disziplin", disziplin);
            head = Regex.Replace(head, @"\$veranstaltungsdatum", Regex.Replace(t.getDatumAttr().toString(), @"(\d\d\d\d)(\d\d)(\d\d)", "$3.$2.$1"));
            head = Regex.Replace(head, @"\$veranstalter", (v != null) ? v.getVereinAttr().toString() : "");
            // Ceiling division: 25 teams at 10 rows give (25+9)/10 = 3 pages, and an empty view
            // still gives 1.
            int pageCount = Math.Max(1, (dv.Count + n - 1) / n);
            pages = Regex.Replace(pages, @"\$pages", pageCount.ToString());

            // CSC and SHY rows are team entries, and this flag passes that to replaceReportVars.
            bool mannschaft = wk.Equals("csc") || wk.Equals("shy");
            report = "";
            bufReport = head;
            int row = 0, page = 1;
            foreach (DataRowView drv in dv)
            {
                // Row k of a page is shifted down by k*y. Because row restarts at 0 on each page,
                // every page starts at the top.
                bufReport += setPositionsInReport(replaceReportVars(drv, rep, mannschaft), 0, row * y);
                row++;
                // A full page is closed with its number and <morepages>, and the next page
                // restarts from the head.
                if (row >= n)
                {
                    report += bufReport + Regex.Replace(pages, @"\$page", page.ToString()) + "<morepages>";
                    bufReport = head;
                    row = 0;
                    page++;
                }
            }
            // The remaining rows form the last page, which alone gets pos and <lastpage>.
            report += bufReport + pos + Regex.Replace(pages, @"\$page", page.ToString()) + "<lastpage>";

            prtDoc.DocumentName = "Starterliste " + disziplin;
            // The assembled text is left in printBuf before Print raises the document's print
            // events.
            printBuf = report;
            prtDoc.Print();
        }

        #endregion

        #region Auswertung

        /// <summary>
        /// Wertet die Disziplin des gewählten Reiters aus (calcAuswertung) und zeigt die Rangliste,
        /// getrennt nach Damen und Herren, je Altersklasse nach Platz.
        /// </summary>
        private void getAuswertung(object sender)
        {
            // Each ranking tab selects the discipline code, result table, place and points
            // columns, grouping column and output boxes. CSC and SHY have a single box and herren
            // set to null, which marks a team ranking. Any unlisted tab ends the call.
            TabPage tab = tabAuswertung.SelectedTab;
            string wk, tabelle, platz = "platz", punkte = "punkte", gruppe = "0";
            RichTextBox damen, herren;
            if (tab.Equals(tabAuswVk)) { wk = "vk"; tabelle = "vk"; gruppe = "r.gruppe"; damen = rtbAuswVkD; herren = rtbAuswVkH; }
            else if (tab.Equals(tabAuswSVk)) { wk = "svk"; tabelle = "vk"; gruppe = "r.gruppe"; damen = rtbAuswSVkD; herren = rtbAuswSVkH; }
            else if (tab.Equals(tabAuswDreikampf)) { wk = "dk"; tabelle = "dk"; gruppe = "r.gruppe"; damen = rtbAuswDkD; herren = rtbAuswDkH; }
            else if (tab.Equals(tabAuswHl)) { wk = "hl"; tabelle = "hl"; punkte = "gesamt"; damen = rtbAuswHlD; herren = rtbAuswHlH; }
            else if (tab.Equals(tabAuswGl)) { wk = "gl"; tabelle = "gl"; damen = rtbAuswGlD; herren = rtbAuswGlH; }
            else if (tab.Equals(tabAuswCaniCross)) { wk = "cc"; tabelle = "gl"; platz = "platzcc"; damen = rtbAuswCcD; herren = rtbAuswCcH; }
            else if (tab.Equals(tabAuswBikeJoering)) { wk = "bj"; tabelle = "gl"; platz = "platzbj"; damen = rtbAuswBjD; herren = rtbAuswBjH; }
            else if (tab.Equals(tabAuswDogScooter)) { wk = "ds"; tabelle = "gl"; platz = "platzds"; damen = rtbAuswDsD; herren = rtbAuswDsH; }
            else if (tab.Equals(tabAuswCsc)) { wk = "csc"; tabelle = "csc"; punkte = "gesamt"; damen = rtbAuswCSC; herren = null; }
            else if (tab.Equals(tabAuswShy)) { wk = "shy"; tabelle = "shy"; punkte = "gesamt"; damen = rtbAuswSHY; herren = null; }
            else return;

            // calcAuswertung places the rows in the order of the points stored before; the second pass
            // places them by the points the first one stored.
            calcAuswertung(wk);
            calcAuswertung(wk);

            bool mannschaft = herren == null;
            // Team rows take their name from the team's CSC and SHY names joined. Individual rows
            // join handler surname, first name and dog name. VK and SVK share the vk table and are
            // split by gruppe (below 4 for VK, exactly 4 for SVK). Rows are ordered by group,
            // class, disqualified flag ascending, then place.
            string sql = mannschaft
                ? "SELECT " + gruppe + " AS gruppe, r.ak, r." + platz + " AS platz, r." + punkte + " AS punkte, r.disqualifiziert, r.startnr, "
                  + "(SELECT cscmannschaft || shymannschaft FROM team WHERE teamid = r.teamid1) AS name "
                  + "FROM " + tabelle + " r WHERE r.turnierid = @turnier ORDER BY r.ak, r.disqualifiziert, r." + platz
                : "SELECT " + gruppe + " AS gruppe, r.gender, r.ak, r." + platz + " AS platz, r." + punkte + " AS punkte, r.disqualifiziert, "
                  + "team.startnummer AS startnr, hfb.nachname || ' ' || hfb.vorname || ' / ' || hund.name AS name "
                  + "FROM " + tabelle + " r JOIN team ON team.teamid = r.teamId "
                  + "LEFT JOIN hfb ON hfb.hfid = team.hundefuehrerid LEFT JOIN hund ON hund.hundeid = team.hundeid "
                  + "WHERE r.turnierid = @turnier" + (wk.Equals("vk") ? " AND r.gruppe < 4" : wk.Equals("svk") ? " AND r.gruppe = 4" : "")
                  + " ORDER BY gruppe, r.ak, r.disqualifiziert, r." + platz;
            SQLiteCommand cmd = new SQLiteCommand(sql, sqlCon);
            // Only the tournament id is a parameter; table and column names come from the fixed
            // strings above.
            cmd.Parameters.AddWithValue("@turnier", turnierId);
            DataTable result = new DataTable();
            // sqlCon is opened only when needed and is left open afterwards.
            if (sqlCon.State != ConnectionState.Open)
                sqlCon.Open();
            new SQLiteDataAdapter(cmd).Fill(result);

            StringBuilder textD = new StringBuilder(), textH = new StringBuilder();
            string akD = null, akH = null;
            foreach (DataRow r in result.Rows)
            {
                // Team rankings have no gender column and all go to the first box. Otherwise rows
                // with gender m go to the men's box and every other row to the women's.
                bool isHerr = !mannschaft && r["gender"].ToString().Equals("m");
                StringBuilder text = isHerr ? textH : textD;
                string ak = r["ak"].ToString(), teil = r["gruppe"].ToString();
                // A heading is written whenever the group/class key of that box changes, tracked
                // separately per box, for example when "1/3" follows "1/2".
                if (!(teil + "/" + ak).Equals(isHerr ? akH : akD))
                {
                    // Prefixing "0" turns an empty class into 0 instead of a conversion error.
                    Altersklasse akObj = Altersklasse.getAltersklasseByTurnierIdAndAltersklasse(dbCon, Convert.ToInt32("0" + ak), 1);
                    // VK 1-3 and DK 1-3 are ranked each on their own (calcAuswertung: by gruppe)
                    text.AppendLine((text.Length > 0 ? "\n" : "") + ((gruppe.Equals("0") || wk.Equals("svk")) ? "" : wk.ToUpper() + " " + teil + "  ") + ((akObj != null) ? akObj.getBeschreibungAttr().toString() : "Altersklasse " + ak));
                    if (isHerr) akH = teil + "/" + ak; else akD = teil + "/" + ak;
                }
                // Disqualified rows show "dis." in place of a rank. Columns are tab-separated:
                // rank, start number, name, points.
                string rang = r["disqualifiziert"].ToString().Equals("1") ? "dis." : r["platz"] + ".";
                text.AppendLine(rang + "\t" + r["startnr"] + "\t" + r["name"] + "\t" + r["punkte"]);
            }
            damen.Text = textD.ToString();
            if (herren != null)
                herren.Text = textH.ToString();
        }

        #endregion

        #region Zeitmessung

        /// <summary>
        /// Fragt die Basisstation an der eingestellten Schnittstelle nach Lichtschranken und
        /// Adressen ("&lt;99&gt;&lt;GETFOREXTERN&gt;"). Antwortet sie innerhalb von zwei Sekunden, ist
        /// die Schnittstelle gefunden.
        /// </summary>
        private bool getBetriebsModus()
        {
            // Any failure to open or write the port is caught; the port is closed and the status
            // reports no station.
            try
            {
                if (!serialPort1.IsOpen)
                    serialPort1.Open();
                // Clearing serDebug first lets the loop below notice a reply as soon as serDebug
                // becomes non-empty.
                serDebug = "";
                serialWrite("<99><GETFOREXTERN>\r\n", true);
                // Up to 20 waits of 100 ms make the two seconds. DoEvents keeps the window
                // responsive while waiting.
                for (int i = 0; i < 20 && serDebug.Equals(""); i++)
                {
                    Thread.Sleep(100);
                    Application.DoEvents();
                }
                if (!serDebug.Equals(""))
                {
                    toolStripStatusLabel1.Text = "Basisstation an " + serialPort1.PortName;
                    return true;
                }
                // With no reply the port is closed again, so another port can be chosen.
                serialPort1.Close();
            }
            catch (Exception)
            {
                if (serialPort1.IsOpen)
                    serialPort1.Close();
            }
            toolStripStatusLabel1.Text = "Keine Basisstation an " + serialPort1.PortName;
            return false;
        }

        /// <summary>
        /// Auswahl einer Schnittstelle im Menü Konfiguration, Schnittstelle.
        /// </summary>
        private void schnittstelleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            // The port name is the item text with spaces removed; an item whose text is empty
            // ignores the click.
            if (item == null || item.Text.Replace(" ", "").Equals(""))
                return;
            if (serialPort1.IsOpen)
                serialPort1.Close();
            serialPort1.PortName = item.Text.Replace(" ", "");
            portFound = getBetriebsModus();
            foreach (ToolStripItem i in schnittstelleToolStripMenuItem.DropDownItems)
            {
                ToolStripMenuItem mi = i as ToolStripMenuItem;
                if (mi != null)
                    mi.Checked = mi.Equals(item) && portFound;
            }
        }

        /// <summary>
        /// Zeigt den zuletzt empfangenen Rahmen in der Statusleiste.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            // A null value is skipped, so the label keeps its last text.
            if (serDebug != null)
                toolStripStatusLabel4.Text = serDebug;
        }

        #endregion

        #region Start

        /// <summary>
        /// Registrierte Anzahl: der Wert, den die Freischaltung (FormLizenzierung) unter dem
        /// Lizenzschlüssel ablegt, nur wenn die Lizenz für diesen Rechner gilt; sonst 10 (Demo).
        /// </summary>
        private int getMaxCount()
        {
            // 10 is kept whenever the key or License value is absent, activation fails, the count
            // key is absent or its value is not an integer.
            int maxCount = 10;
            RegistryKey key = Registry.Users.OpenSubKey(".DEFAULT\\Software\\TimeTracker", false);
            if (key == null)
                return maxCount;
            // Dashes are removed, and the rest, wrapped in braces, names both the subkey and the
            // value that hold the count.
            string lic = Regex.Replace(key.GetValue("License", "").ToString(), "-", "");
            key.Close();
            if (lic.Equals("") || !new FormLizenzierung().chkActivation())
                return maxCount;
            RegistryKey licKey = Registry.Users.OpenSubKey(".DEFAULT\\Software\\{" + lic + "}", false);
            if (licKey != null)
            {
                int anzahl;
                if (int.TryParse(licKey.GetValue("{" + lic + "}", "").ToString(), out anzahl))
                    maxCount = anzahl;
                licKey.Close();
            }
            return maxCount;
        }

        /// <summary>
        /// Ergänzt eine ältere Datenbank: Tabellen und Spalten aus datenbank/schema.sql (neben dem
        /// Programm), die ihr fehlen, werden angelegt.
        /// </summary>
        private void completeFieldsOfDataTable()
        {
            // The schema is looked up in a datenbank folder next to the executable; without it
            // nothing changes.
            string schemaFile = Path.Combine(Path.Combine(Application.StartupPath, "datenbank"), "schema.sql");
            if (!File.Exists(schemaFile))
                return;
            if (sqlCon.State != ConnectionState.Open)
                sqlCon.Open();
            // SQL line comments are stripped first so that commented-out statements are not
            // matched. CREATE TABLE bodies are then matched across lines.
            string schema = Regex.Replace(File.ReadAllText(schemaFile), "--[^\n]*", "");
            foreach (Match table in Regex.Matches(schema, @"CREATE TABLE (\w+) \((.*?)\);", RegexOptions.Singleline))
            {
                string name = table.Groups[1].Value;
                DataTable columns = new DataTable();
                new SQLiteDataAdapter("PRAGMA table_info(" + name + ")", sqlCon).Fill(columns);
                if (columns.Rows.Count == 0)
                {
                    new SQLiteCommand(table.Value, sqlCon).ExecuteNonQuery();
                    continue;
                }
                // Only columns written as a quoted name followed by a type word are recognised.
                // Each one not in table_info is added with ALTER TABLE ADD COLUMN, and existing
                // columns stay as they are.
                foreach (Match column in Regex.Matches(table.Groups[2].Value, "\"([^\"]+)\" (\\w+)"))
                {
                    if (columns.Select("name = '" + column.Groups[1].Value + "'").Length == 0)
                        new SQLiteCommand("ALTER TABLE " + name + " ADD COLUMN \"" + column.Groups[1].Value + "\" "
                                          + column.Groups[2].Value, sqlCon).ExecuteNonQuery();
                }
            }
            // The rest of the program opens sqlCon itself for each command and closes it again.
            sqlCon.Close();
        }

        /// <summary>
        /// Öffnet die exportierte Datei mit dem Programm, das für sie eingetragen ist (Excel).
        /// </summary>
        private void startExcel(string fileName)
        {
            try
            {
                // Given a file path, Process.Start opens it with its registered program; a failure
                // is shown in a message box rather than thrown.
                Process.Start(fileName);
            }
            catch (Exception e)
            {
                MessageBox.Show("Die Datei " + fileName + " kann nicht geöffnet werden:\r\n" + e.Message);
            }
        }

        #endregion
    }
}
