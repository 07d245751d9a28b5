/*
 * Fills the placeholder tokens in an HTML-like report template for one printed entry and returns
 * the finished text. Tokens start with "$" and are replaced with Regex.Replace. Values come from
 * the passed DataRowView and from database lookups through dbCon: handler, dog, owner, age class,
 * tournament and organiser. In team mode the method loops over the team's members and adds each
 * member's section name to every token, so one template holds a set of fields per member. After
 * either branch it strips class markers, fills tournament data for turnierId above 2, and in team
 * mode blanks leftover cells whose token ends in "3".
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Text.RegularExpressions;
using DBFramework;
using LanviTix;

namespace TimeTracker {
    public partial class Form1 : Form {

        /// <summary>
        /// Every Regex.Replace replaces all matches, and no pattern is anchored, so a pattern also
        /// hits the front of any longer token that begins with the same text. The order of the
        /// replacements therefore matters. Replacement values go in as regex replacement strings,
        /// so a "$" inside a data value is read as substitution syntax.
        /// </summary>
        private string replaceReportVars(DataRowView row, string report, bool mannschaft) {
            
            // These are declared outside the branches because the team loop reassigns them for
            // each member. regNr is also reused by the single-starter branch.
            int altersklasse;
            Hund hund;
            Hundefuehrer hundefuehrer;
            Hundefuehrer besitzer;
            string regNr;
            // The sprint flag only changes how the $ak1 to $ak6 checkboxes are marked in the
            // single-starter branch.
            bool sprint = cbPrtOptDsz.Text.IndexOf("Sprint") > -1;
            if (mannschaft) {

                // Mannschaftsinformationen ersetzen
                string mannschaftCscText;
                // Only the exact value "1" gives "X". Any other value, including an empty cell,
                // leaves $csc blank. $shorty works the same way with the shy column.
                if (row["csc"].ToString().Equals("1")) {
                    mannschaftCscText = "X";
                }
                else {
                    mannschaftCscText = "";
                }
                report = Regex.Replace(report, @"\$csc", mannschaftCscText);
                string mannschaftShyText;
                if (row["shy"].ToString().Equals("1")) {
                    mannschaftShyText = "X";
                }
                else {
                    mannschaftShyText = "";
                }
                report = Regex.Replace(report, @"\$shorty", mannschaftShyText);
                // In team mode $startnr takes startnr_mannschaft. The single-starter branch fills
                // it from startnummer instead.
                report = Regex.Replace(report, @"\$startnr", row["startnr_mannschaft"].ToString());
                string mannschaftText;
                // The team name comes from cscmannschaft when csc is "1", and from shymannschaft
                // otherwise.
                if (row["csc"].ToString().Equals("1")) {
                    mannschaftText = row["cscmannschaft"].ToString();
                }
                else {
                    mannschaftText = row["shymannschaft"].ToString();
                }
                report = Regex.Replace(report, @"\$mannschaft", mannschaftText);

                // Starter ersetzen
                DataTable teams;
                // Members are fetched with the same flag, by team name plus turnierId, so a csc
                // team and a shy team are read from different lookups.
                if (row["csc"].ToString().Equals("1")) {
                    teams = Team.getTeamsOfCscMannschaft(dbCon, row["cscmannschaft"].ToString(), turnierId);
                }
                else {
                    teams = Team.getTeamsOfShyMannschaft(dbCon, row["shymannschaft"].ToString(), turnierId);
                }
                foreach (DataRowView teamrow in teams.DefaultView) {
                    // From here on, every column read refers to the member row, not the team row.
                    // The closing team cleanup depends only on the mannschaft parameter, so it is
                    // unaffected.
                    row = teamrow;
                    string colName;
                    // colName is appended to every token pattern in this loop. For example,
                    // section "1" turns "$hdname" into "$hdname1". It is inserted as regex text,
                    // not escaped. If a member's section is empty, that member fills the
                    // unsuffixed tokens.
                    if (row["csc"].ToString().Equals("1")) {
                        colName = row["cscsection"].ToString();
                    }
                    else {
                        colName = row["shysection"].ToString();
                    }

                    // Hundefuehrer ersetzen
                    hundefuehrer = Hundefuehrer.getHundefuehrerById(dbCon, Convert.ToInt32(row["hundefuehrerid"].ToString()));


                    // Convert.ToInt32 throws a FormatException when hundefuehrerid is empty or not
                    // numeric.
                    altersklasse = getAltersklasse(Convert.ToInt32(row["hundefuehrerid"].ToString()));
                    Altersklasse altersklasseObj =
                        Altersklasse.getAltersklasseByTurnierIdAndAltersklasse(dbCon, altersklasse, turnierId);
                    // If the tournament has no definition of its own for this class, the
                    // definition stored under tournament id 1 is used. If neither exists,
                    // altersklasseObj stays null and the next line throws.
                    if (altersklasseObj == null) {
                        altersklasseObj =
                            Altersklasse.getAltersklasseByTurnierIdAndAltersklasse(dbCon, altersklasse, 1);
                    }
                    // The pattern keeps the text before two whitespace characters followed by "(".
                    // For example, "Jugend  (bis 18)" becomes "Jugend". A description without that
                    // pattern passes through unchanged.
                    string akDesc = Regex.Replace(altersklasseObj.getBeschreibungAttr().toString(), @"(.*?)\s{2}\(.*$", "$1");
                    report = Regex.Replace(report, @"\$akdesc" + colName, akDesc);
                    report = Regex.Replace(report, @"\$hfnachname" + colName, hundefuehrer.getNachnameAttr().toString());
                    report = Regex.Replace(report, @"\$hfvorname" + colName, hundefuehrer.getVornameAttr().toString());
                    report = Regex.Replace(report, @"\$hfname" + colName, hundefuehrer.getNachnameAttr().toString() + " " + hundefuehrer.getVornameAttr().toString());
                    report = Regex.Replace(report, @"\$hfstraße" + colName, hundefuehrer.getStrasseAttr().toString());
                    report = Regex.Replace(report, @"\$hfplzort" + colName, hundefuehrer.getPlzAttr().toString() + " " + hundefuehrer.getOrtAttr().toString());
                    report = Regex.Replace(report, @"\$hftelefon" + colName, hundefuehrer.getTelefonAttr().toString());
                    report = Regex.Replace(report, @"\$hfverein" + colName, hundefuehrer.getVereinAttr().toString());
                    report = Regex.Replace(report, @"\$hfmtglnr" + colName, hundefuehrer.getMitgliedsnrAttr().toString());
                    report = Regex.Replace(report, @"\$hfverband" + colName, hundefuehrer.getVerbandAttr().toString());
                    string male;
                    // "m" marks $männlich and "w" marks $weiblich. Any other value leaves both
                    // blank.
                    if (hundefuehrer.getGeschlechtAttr().toString().Equals("m")) {
                        male = "X";
                    }
                    else {
                        male = "";
                    }
                    report = Regex.Replace(report, @"\$männlich" + colName, male);
                    string female;
                    if (hundefuehrer.getGeschlechtAttr().toString().Equals("w")) {
                        female = "X";
                    }
                    else {
                        female = "";
                    }
                    report = Regex.Replace(report, @"\$weiblich" + colName, female);
                    // The pattern reorders an eight-digit date. For example, 19851203 becomes
                    // 03.12.1985. A value that does not fit passes through unchanged.
                    report = Regex.Replace(report, @"\$hfgeburtstag" + colName, Regex.Replace(hundefuehrer.getGeburtstagAttr().toString(), @"(\d\d\d\d)(\d\d)(\d\d)", @"$3.$2.$1"));

                    // Hund ersetzen
                    hund = Hund.getHundById(dbCon, Convert.ToInt32(row["hundeid"].ToString()));
                    report = Regex.Replace(report, @"\$hdname" + colName, hund.getNameAttr().toString());
                    report = Regex.Replace(report, @"\$hdrasse" + colName, hund.getRasseAttr().toString());
                    // The last group is \d+, so it takes all the remaining digits. For example,
                    // 20190307 becomes 07.03.2019. With no match, Regex.Replace returns the value
                    // unchanged.
                    if (Regex.Matches(hund.getWurftagAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)") != null) {
                        report = Regex.Replace(report, @"\$hdwurftag" + colName,
                            Regex.Replace(hund.getWurftagAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)",
                                @"$3.$2.$1"));
                    }
                    else {
                        report = Regex.Replace(report, @"\$hdwurftag" + colName, hund.getWurftagAttr().toString());
                    }
                    if (Regex.Matches(hund.getImpfdatumAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)") != null) {
                        report = Regex.Replace(report, @"\$hdimpfung" + colName,
                            Regex.Replace(hund.getImpfdatumAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)", @"$3.$2.$1"));
                    }
                    else {
                        report = Regex.Replace(report, @"\$hdimpfung" + colName, hund.getImpfdatumAttr().toString());
                    }
                    report = Regex.Replace(report, @"\$hdlbnr" + colName, hund.getLbNrAttr().toString());
                    report = Regex.Replace(report, @"\$hdfarbe" + colName, hund.getFarbeAttr().toString());
                    report = Regex.Replace(report, @"\$hdarzt" + colName, hund.getTierarztAttr().toString());
                    string male1;
                    // Dog sex uses "r" for $rüde and "h" for $hündin. Any other value leaves both
                    // blank.
                    if (hund.getGeschlechtAttr().toString().Equals("r")) {
                        male1 = "X";
                    }
                    else {
                        male1 = "";
                    }
                    report = Regex.Replace(report, @"\$rüde" + colName, male1);
                    string female1;
                    if (hund.getGeschlechtAttr().toString().Equals("h")) {
                        female1 = "X";
                    }
                    else {
                        female1 = "";
                    }
                    report = Regex.Replace(report, @"\$hündin" + colName, female1);
                    // The first non-empty number wins, in this order: chip, tattoo, ZB,
                    // registration. If all four are empty, $hdidentnr becomes an empty string.
                    regNr = hund.getChipNrAttr().toString();
                    if (regNr.Equals("")) {
                        regNr = hund.getTaetoNrAttr().toString();
                    }
                    if (regNr.Equals("")) {
                        regNr = hund.getZbNrAttr().toString();
                    }
                    if (regNr.Equals("")) {
                        regNr = hund.getRegNrAttr().toString();
                    }
                    report = Regex.Replace(report, @"\$hdidentnr" + colName, regNr);

                    // Besitzer ersetzen
                    besitzer =
                        Hundefuehrer.getHundefuehrerById(dbCon, hund.getBesitzerIdAttr().intValue());
                    report = Regex.Replace(report, @"\$akdesc" + colName, akDesc);
                    // Owner tokens use the "hb" prefix. In team mode they are always filled from
                    // the dog's BesitzerId, even when the owner is the handler.
                    report = Regex.Replace(report, @"\$hbnachname" + colName, besitzer.getNachnameAttr().toString());
                    report = Regex.Replace(report, @"\$hbvorname" + colName, besitzer.getVornameAttr().toString());
                    report = Regex.Replace(report, @"\$hbname" + colName,
                        besitzer.getNachnameAttr().toString() + " " + besitzer.getVornameAttr().toString());
                    report = Regex.Replace(report, @"\$hbstraße" + colName, besitzer.getStrasseAttr().toString());
                    report = Regex.Replace(report, @"\$hbplzort" + colName,
                        besitzer.getPlzAttr().toString() + " " + besitzer.getOrtAttr().toString());
                    report = Regex.Replace(report, @"\$hbtelefon" + colName, besitzer.getTelefonAttr().toString());
                    report = Regex.Replace(report, @"\$hbverein" + colName, besitzer.getVereinAttr().toString());
                    report = Regex.Replace(report, @"\$hbmtglnr" + colName, besitzer.getMitgliedsnrAttr().toString());
                    report = Regex.Replace(report, @"\$hbverband" + colName, besitzer.getVerbandAttr().toString());
                    string male2;
                    if (besitzer.getGeschlechtAttr().toString().Equals("m")) {
                        male2 = "X";
                    }
                    else {
                        male2 = "";
                    }
                    report = Regex.Replace(report, @"\$männlich" + colName, male2);
                    string female2;
                    if (besitzer.getGeschlechtAttr().toString().Equals("w")) {
                        female2 = "X";
                    }
                    else {
                        female2 = "";
                    }
                    report = Regex.Replace(report, @"\$weiblich" + colName, female2);
                    // In team mode $geburtstag takes the owner's birth date. The single-starter
                    // branch fills it with the handler's birth date.
                    report = Regex.Replace(report, @"\$geburtstag" + colName, Regex.Replace(besitzer.getGeburtstagAttr().toString(), @"(\d\d\d\d)(\d\d)(\d\d)", @"$3.$2.$1"));
                }
            }
            else {

                // Startnummer ersetzen
                report = Regex.Replace(report, @"\$startnr", row["startnummer"].ToString());

                // Curriculum falls Geländeprüfung
                if (cbPrtOptDsz.Text.IndexOf("Gelände") > -1) {
                    // Only for terrain prints. Each gl flag is marked unless its value is exactly
                    // "0", so an empty cell also gives "X".
                    string c1;
                    if (row["gl1"].ToString().Equals("0")) {
                        c1 = "";
                    }
                    else {
                        c1 = "X";
                    }
                    report = Regex.Replace(report, @"\$gl1", c1);
                    string curliculum;
                    if (row["gl2"].ToString().Equals("0")) {
                        curliculum = "";
                    }
                    else {
                        curliculum = "X";
                    }
                    report = Regex.Replace(report, @"\$gl2", curliculum);
                    string white;
                    if (row["gl5"].ToString().Equals("0")) {
                        white = "";
                    }
                    else {
                        white = "X";
                    }
                    report = Regex.Replace(report, @"\$gl5", white);
                }

                // Hundefuehrer ersetzen
                int hundefuehrerId = Convert.ToInt32(row["hundefuehrerid"].ToString());
                // Handler data for the single starter, looked up by the id parsed just above.
                Hundefuehrer hundefuehrer2 =
                    Hundefuehrer.getHundefuehrerById(dbCon, hundefuehrerId);
                int altersklasse2 = getAltersklasse(Convert.ToInt32(row["hundefuehrerid"].ToString()));

                Altersklasse altersklasseObj =
                    Altersklasse.getAltersklasseByTurnierIdAndAltersklasse(dbCon, altersklasse2, turnierId);
                if (altersklasseObj == null) {
                    altersklasseObj =
                        Altersklasse.getAltersklasseByTurnierIdAndAltersklasse(dbCon, altersklasse2, 1);
                }
                // Same description trimming as in the team loop, for example "Jugend  (bis 18)"
                // becomes "Jugend".
                string akDesc = Regex.Replace(altersklasseObj.getBeschreibungAttr().toString(), @"(.*?)\s{2}\(.*$", "$1");
                report = Regex.Replace(report, @"\$akdesc", akDesc);
                string ak1;
                // Without sprint, each $akN is marked only for class N. With sprint, $ak1 covers
                // classes 1 and 2, $ak3 covers 3 and 4, and $ak5 covers 5 and 6, while $ak2, $ak4
                // and $ak6 stay blank. For example, sprint with class 4 marks only $ak3.
                if (!sprint) {
                    if (altersklasse2 == 1) {
                        ak1 = "X";
                    }
                    else {
                        ak1 = "";
                    }
                }
                else {
                    // The sprint case treats every class below 3 as the first group, so class 0 or
                    // a negative value would also be marked here.
                    if (altersklasse2 < 3) {
                        ak1 = "X";
                    }
                    else {
                        ak1 = "";
                    }
                }
                report = Regex.Replace(report, @"\$ak1", ak1);
                string ak2;
                if (!sprint) {
                    if (altersklasse2 == 2) {
                        ak2 = "X";
                    }
                    else {
                        ak2 = "";
                    }
                }
                else {
                    ak2 = "";
                }
                report = Regex.Replace(report, @"\$ak2", ak2);
                string ak3;
                if (!sprint) {
                    if (altersklasse2 == 3) {
                        ak3 = "X";
                    }
                    else {
                        ak3 = "";
                    }
                }
                else {
                    if (altersklasse2 == 3 || altersklasse2 == 4) {
                        ak3 = "X";
                    }
                    else {
                        ak3 = "";
                    }
                }
                report = Regex.Replace(report, @"\$ak3", ak3);
                string ak4;
                if (!sprint) {
                    if (altersklasse2 == 4) {
                        ak4 = "X";
                    }
                    else {
                        ak4 = "";
                    }
                }
                else {
                    ak4 = "";
                }
                report = Regex.Replace(report, @"\$ak4", ak4);
                string ak5;
                if (!sprint) {
                    if (altersklasse2 == 5) {
                        ak5 = "X";
                    }
                    else {
                        ak5 = "";
                    }
                }
                else {
                    if (altersklasse2 == 5 || altersklasse2 == 6) {
                        ak5 = "X";
                    }
                    else {
                        ak5 = "";
                    }
                }
                report = Regex.Replace(report, @"\$ak5", ak5);
                string ak6;
                if (!sprint) {
                    if (altersklasse2 == 6) {
                        ak6 = "X";
                    }
                    else {
                        ak6 = "";
                    }
                }
                else {
                    ak6 = "";
                }
                report = Regex.Replace(report, @"\$ak6", ak6);
                report =
                    Regex.Replace(report, @"\$hfname",
                        hundefuehrer2.getNachnameAttr().toString() + " " +
                        hundefuehrer2.getVornameAttr().toString());
                // The address comes out as postcode and town, then street, then phone, each part
                // separated by ", ". Empty parts still leave their separators.
                report = Regex.Replace(report, @"\$hfadresse",
                    hundefuehrer2.getPlzAttr().toString() + " " + hundefuehrer2.getOrtAttr().toString() + ", " +
                    hundefuehrer2.getStrasseAttr().toString() + ", " + hundefuehrer2.getTelefonAttr().toString());
                string add;
                // The street carries its own leading ", " so the template can place it right after
                // other text. An empty street leaves no stray comma.
                if (hundefuehrer2.getStrasseAttr().toString().Equals("")) {
                    add = "";
                }
                else {
                    add = ", " + hundefuehrer2.getStrasseAttr().toString();
                }
                report = Regex.Replace(report, @"\$hfstraße", add);
                report = Regex.Replace(report, @"\$hfplzort",
                    hundefuehrer2.getPlzAttr().toString() + " " + hundefuehrer2.getOrtAttr().toString());
                report = Regex.Replace(report, @"\$hftelefon", hundefuehrer2.getTelefonAttr().toString());
                report = Regex.Replace(report, @"\$hfgeburtstag",
                    Regex.Replace(hundefuehrer2.getGeburtstagAttr().toString(), @"(\d\d\d\d)(\d\d)(\d\d)",
                        @"$3.$2.$1"));
                report = Regex.Replace(report, @"\$hfverein", hundefuehrer2.getVereinAttr().toString());
                report = Regex.Replace(report, @"\$hfmtglnr", hundefuehrer2.getMitgliedsnrAttr().toString());
                report = Regex.Replace(report, @"\$hfverband", hundefuehrer2.getVerbandAttr().toString());
                string male;
                if (hundefuehrer2.getGeschlechtAttr().toString().Equals("m")) {
                    male = "X";
                }
                else {
                    male = "";
                }
                // Handler sex marks follow the same "m"/"w" rule as in the team loop.
                report = Regex.Replace(report, @"\$männlich", male);
                string female;
                if (hundefuehrer2.getGeschlechtAttr().toString().Equals("w")) {
                    female = "X";
                }
                else {
                    female = "";
                }
                report = Regex.Replace(report, @"\$weiblich", female);
                // Here $geburtstag repeats the handler's birth date, the same value as
                // $hfgeburtstag.
                report = Regex.Replace(report, @"\$geburtstag",
                    Regex.Replace(hundefuehrer2.getGeburtstagAttr().toString(), @"(\d\d\d\d)(\d\d)(\d\d)",
                        @"$3.$2.$1"));

                // Hund ersetzen
                int hundId = Convert.ToInt32(row["hundeid"].ToString());
                // The dog is looked up from hundeid. It is used for the dog tokens and to find the
                // owner below.
                Hund hund1 = Hund.getHundById(dbCon, hundId);
                report = Regex.Replace(report, @"\$hdname", hund1.getNameAttr().toString());
                report = Regex.Replace(report, @"\$hdrasse", hund1.getRasseAttr().toString());
                // Dates are reformatted as in the team loop. For example, 20200115 becomes
                // 15.01.2020.
                if (Regex.Matches(hund1.getWurftagAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)") != null) {
                    report = Regex.Replace(report, @"\$hdwurftag",
                        Regex.Replace(hund1.getWurftagAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)", @"$3.$2.$1"));
                }
                else {
                    report = Regex.Replace(report, @"\$hdwurftag", hund1.getWurftagAttr().toString());
                }
                if (Regex.Matches(hund1.getImpfdatumAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)") != null) {
                    report = Regex.Replace(report, @"\$hdimpfung", 
                        Regex.Replace(hund1.getImpfdatumAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)", @"$3.$2.$1"));
                }
                else {
                    report = Regex.Replace(report, @"\$hdimpfung", hund1.getImpfdatumAttr().toString());
                }
                report = Regex.Replace(report, @"\$hdlbnr", hund1.getLbNrAttr().toString());
                report = Regex.Replace(report, @"\$hdfarbe", hund1.getFarbeAttr().toString());
                report = Regex.Replace(report, @"\$hdarzt", hund1.getTierarztAttr().toString());
                string male1;
                if (hund1.getGeschlechtAttr().toString().Equals("r")) {
                    male1 = "X";
                }
                else {
                    male1 = "";
                }
                report = Regex.Replace(report, @"\$rüde", male1);
                string female1;
                if (hund1.getGeschlechtAttr().toString().Equals("h")) {
                    female1 = "X";
                }
                else {
                    female1 = "";
                }
                report = Regex.Replace(report, @"\$hündin", female1);
                // The identification fallback is the same as in the team loop: chip, tattoo, ZB,
                // then registration number.
                regNr = hund1.getChipNrAttr().toString();
                if (regNr.Equals("")) {
                    regNr = hund1.getTaetoNrAttr().toString();
                }
                if (regNr.Equals("")) {
                    regNr = hund1.getZbNrAttr().toString();
                }
                if (regNr.Equals("")) {
                    regNr = hund1.getRegNrAttr().toString();
                }
                report = Regex.Replace(report, @"\$hdidentnr", regNr);
                // $hdregnr and $hdzbnr always print their own raw fields, whatever the fallback
                // above chose.
                report = Regex.Replace(report, @"\$hdregnr", hund1.getRegNrAttr().toString());
                report = Regex.Replace(report, @"\$hdzbnr", hund1.getZbNrAttr().toString());

                // Besitzer ersetzen
                int besitzerId = hund1.getBesitzerIdAttr().intValue();
                // The owner is fetched even when the owner is the handler. The checks below decide
                // whether the fetched data is printed.
                Hundefuehrer besitzer1 =
                    Hundefuehrer.getHundefuehrerById(dbCon, besitzerId);
                string hbName;
                // Every owner token is blanked when the handler owns the dog, so owner details
                // appear only for a different owner.
                if (hundefuehrerId != hund1.getBesitzerIdAttr().intValue()) {
                    hbName = besitzer1.getNachnameAttr().toString() + " " + besitzer1.getVornameAttr().toString();
                }
                else {
                    hbName = "";
                }
                report = Regex.Replace(report, @"\$hbname", hbName);
                string hbTelefon;
                if (hundefuehrerId != hund1.getBesitzerIdAttr().intValue()) {
                    hbTelefon = besitzer1.getTelefonAttr().toString();
                }
                else {
                    hbTelefon = "";
                }
                report = Regex.Replace(report, @"\$hbtelefon", hbTelefon);
                string hbAdresse;
                if (hundefuehrerId != hund1.getBesitzerIdAttr().intValue()) {
                    // The owner address leaves out the phone number, unlike $hfadresse. The phone
                    // has its own token, $hbtelefon.
                    hbAdresse = besitzer1.getPlzAttr().toString() + " " + besitzer1.getOrtAttr().toString() + ", " + besitzer1.getStrasseAttr().toString();
                }
                else {
                    hbAdresse = "";
                }
                report = Regex.Replace(report, @"\$hbadresse", hbAdresse);
                string hbVerein;
                if (hundefuehrerId != hund1.getBesitzerIdAttr().intValue()) {
                    hbVerein = besitzer1.getVereinAttr().toString();
                }
                else {
                    hbVerein = "";
                }
                report = Regex.Replace(report, @"\$hbverein", hbVerein);
                string hbMtglNr;
                if (hundefuehrerId != hund1.getBesitzerIdAttr().intValue()) {
                    hbMtglNr = besitzer1.getMitgliedsnrAttr().toString();
                }
                else {
                    hbMtglNr = "";
                }
                report = Regex.Replace(report, @"\$hbmtglnr", hbMtglNr);
                string hbVerband;
                if (hundefuehrerId != hund1.getBesitzerIdAttr().intValue()) {
                    hbVerband = besitzer1.getVerbandAttr().toString();
                }
                else {
                    hbVerband = "";
                }
                report = Regex.Replace(report, @"\$hbverband", hbVerband);
            }

            // zu druckende Klasse aus Report entfernen
            report = Regex.Replace(report, @"\$vk\dq\d.*?<", "<");
            // Both patterns delete from the marker up to the next "<" on the same line and keep
            // the "<". For example, "$vk2q1abc</td>" becomes "</td>". A marker with no "<" after
            // it on its line stays in place.
            report = Regex.Replace(report, @"\$glq.*?<", "<");


            // Turnier ersetzen
            if (turnierId > 2) {
                // Tournament tokens are filled only when turnierId is above 2. Otherwise
                // $veranstaltungsdatum and $veranstalter stay in the report as written.
                Turnier turnier =
                    Turnier.getTurnierById(dbCon, turnierId);
                // The tournament date gets the same eight-digit reordering as the birth dates.
                report = Regex.Replace(report, @"\$veranstaltungsdatum",
                    Regex.Replace(turnier.getDatumAttr().toString(), @"(\d\d\d\d)(\d\d)(\d\d)", @"$3.$2.$1"));
                // The organiser is looked up through the tournament's organiser id, and its club
                // name fills $veranstalter.
                Verein veranstalter =
                    Verein.getVereinById(dbCon, turnier.getVeranstalterIdAttr().intValue());
                report = Regex.Replace(report, @"\$veranstalter", veranstalter.getVereinAttr().toString());
            }
            if (mannschaft) {
                // In team mode, any content that starts with ">$" and reaches the nearest
                // following "3<" on the same line becomes "><". For example, ">$hdname3<" becomes
                // "><", which clears a third member's cells that were left unfilled.
                report = Regex.Replace(report, @">\$.*?3<", "><");
            }
            // The returned string still holds any token that no branch replaced.
            return report;
        }


    }
}
