/*
 * Builds and prints a tournament schedule from a rich text box. Opening the panel reloads the
 * saved schedule text and lists the disciplines the tournament has. Choosing a discipline fills
 * the sub-part list and the start-number lists, using a row filter on the tournament's teams. Each
 * add appends a time line, an optional start-number line and a blank separator line to rtbAblauf.
 * Printing reads the ablaufplan.rpc template, fills one copy of its repeat block per
 * blank-line-separated schedule block, breaks pages by vertical offset, builds the report through
 * the report and bufReport fields, hands the result to printBuf and finally saves the schedule
 * text back to disk.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DBFramework;
using LanviTix;

namespace TimeTracker {
    public partial class Form1 : Form {

        /// <summary>
        /// Restores the schedule saved by btnPrtAblauf_Click, if that file exists, and rebuilds the
        /// discipline list. The list is cleared first so that reopening the panel does not
        /// duplicate entries.
        /// </summary>
        private void btnPrtAblaufplan_Click(object sender, EventArgs e) {
            Turnier turnier = Turnier.getTurnierById(dbCon, turnierId);

            if (File.Exists(DBPath + "\\..\\" + turnierId + "_ablauf.rtf")) {
                rtbAblauf.LoadFile(DBPath + "\\..\\" + turnier.getTurnierIdAttr().intValue() + "_ablauf.rtf", RichTextBoxStreamType.RichText);
            }

            cbPrtDisziplin.Items.Clear();

            pPrtAblaufplan.Visible = true;

            // Summary entries come first. Each one is added when any of its three numbered counts
            // is above zero.
            if (turnier.getSVkAttr().intValue() > 0) {
                cbPrtDisziplin.Items.Add("Sprint Vierkampf");
            }

            if (turnier.getVk1Attr().intValue() > 0 || turnier.getVk2Attr().intValue() > 0 || turnier.getVk3Attr().intValue() > 0) {
                cbPrtDisziplin.Items.Add("Vierkampf 1 - 3");
            }

            if (turnier.getPVk1Attr().intValue() > 0 || turnier.getPVk2Attr().intValue() > 0 || turnier.getPVk3Attr().intValue() > 0) {
                cbPrtDisziplin.Items.Add("Para / Vierkampf 1 - 3");
            }

            if (turnier.getDk1Attr().intValue() > 0 || turnier.getDk2Attr().intValue() > 0 || turnier.getDk3Attr().intValue() > 0) {
                cbPrtDisziplin.Items.Add("Dreikampf 1 - 3");
            }

            if (turnier.getPDk1Attr().intValue() > 0 || turnier.getPDk2Attr().intValue() > 0 || turnier.getPDk3Attr().intValue() > 0) {
                cbPrtDisziplin.Items.Add("Para / Dreikampf 1 - 3");
            }

            // Adds the numbered entries 1 to 3, grouped by number and then by discipline:
            // Vierkampf 1, Para / Vierkampf 1, Dreikampf 1, Para / Dreikampf 1, Vierkampf 2, and
            // so on. An entry such as "Vierkampf 2" is added whenever any of vk1 to vk3 is
            // non-zero, not just vk2. The pass with i = 4 is stopped by the i < 4 guards.
            int i = 1;

            do {
                if (turnier.getVk1Attr().intValue() > 0 || turnier.getVk2Attr().intValue() > 0 || turnier.getVk3Attr().intValue() > 0) {
                    if (i < 4) {
                        cbPrtDisziplin.Items.Add("Vierkampf " + i);
                    }
                }

                if (turnier.getPVk1Attr().intValue() > 0 || turnier.getPVk2Attr().intValue() > 0 || turnier.getPVk3Attr().intValue() > 0) {
                    if (i < 4) {
                        cbPrtDisziplin.Items.Add("Para / Vierkampf " + i);
                    }
                }

                if (turnier.getDk1Attr().intValue() > 0 || turnier.getDk2Attr().intValue() > 0 || turnier.getDk3Attr().intValue() > 0) {
                    if (i < 4) {
                        cbPrtDisziplin.Items.Add("Dreikampf " + i);
                    }
                }

                if (turnier.getPDk1Attr().intValue() > 0 || turnier.getPDk2Attr().intValue() > 0 || turnier.getPDk3Attr().intValue() > 0) {
                    if (i < 4) {
                        cbPrtDisziplin.Items.Add("Para / Dreikampf " + i);
                    }
                }

                i++;
            } while (i < 5);

            // For CaniCross, BikeJöring and DogScooter, the overall entry needs only the main
            // count. Each distance entry also needs its own count for S, K or L to be above zero.
            if (turnier.getCcAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("CaniCross"); }
            if (turnier.getCcAttr().intValue() > 0 && turnier.getCcSCntAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("CaniCross Sprint"); }
            if (turnier.getCcAttr().intValue() > 0 && turnier.getCcKCntAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("CaniCross Kurzstrecke"); }
            if (turnier.getCcAttr().intValue() > 0 && turnier.getCcLCntAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("CaniCross Langstrecke"); }

            if (turnier.getBjAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("BikeJöring"); }
            if (turnier.getBjAttr().intValue() > 0 && turnier.getBjSCntAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("BikeJöring Sprint"); }
            if (turnier.getBjAttr().intValue() > 0 && turnier.getBjKCntAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("BikeJöring Kurzstrecke"); }
            if (turnier.getBjAttr().intValue() > 0 && turnier.getBjLCntAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("BikeJöring Langstrecke"); }


            if (turnier.getDsAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("DogScooter"); }
            if (turnier.getDsAttr().intValue() > 0 && turnier.getDsSCntAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("DogScooter Sprint"); }
            if (turnier.getDsAttr().intValue() > 0 && turnier.getDsKCntAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("DogScooter Kurzstrecke"); }
            if (turnier.getDsAttr().intValue() > 0 && turnier.getDsLCntAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("DogScooter Langstrecke"); }


            // The combined Geländelauf entry appears if at least one distance is offered, followed
            // by one entry for each offered distance.
            if (turnier.getGl1Attr().intValue() > 0 || turnier.getGl2Attr().intValue() > 0 || turnier.getGl5Attr().intValue() > 0) { cbPrtDisziplin.Items.Add("Geländelauf 1km - 5km"); }
            if (turnier.getGl1Attr().intValue() > 0) { cbPrtDisziplin.Items.Add("Geländelauf 1km"); }
            if (turnier.getGl2Attr().intValue() > 0) { cbPrtDisziplin.Items.Add("Geländelauf 2km"); }
            if (turnier.getGl5Attr().intValue() > 0) { cbPrtDisziplin.Items.Add("Geländelauf 5km"); }

            if (turnier.getVoAAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("Vorprüfung Teil A"); }
            if (turnier.getVoBAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("Vorprüfung Teil B"); }

            if (turnier.getCscAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("CSC"); }
            if (turnier.getShyAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("Shorty"); }
            if (turnier.getHlAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("Hindernislauf"); }
            if (turnier.getQscAttr().intValue() > 0) { cbPrtDisziplin.Items.Add("K.O. Cup"); }
        }




        /// <summary>
        /// Rebuilds the sub-part list and the start-number range lists for the chosen discipline.
        /// Each branch also sets dsz, a DataView row filter expression over the team columns, which
        /// limits the start numbers to teams entered in that discipline.
        /// </summary>
        private void cbPrtDisziplin_SelectedIndexChanged(object sender, EventArgs e) {
            Turnier turnier = Turnier.getTurnierById(dbCon, turnierId);
            DataView tblTeam = new DataView(Team.getTeamsByTurnierId(dbCon, "startnummer", turnierId));
            var dsz = "";

            cbPrtDszPart.Items.Clear();
            cbStartNrVon.Items.Clear();
            cbStartNrBis.Items.Clear();

            cbPrtDszPart.Text = "";
            cbStartNrVon.Text = "";
            cbStartNrBis.Text = "";

            if (cbPrtDisziplin.Text.StartsWith("Vierkampf")) {
                // "Vierkampf 1 - 3" gives n = 0, while "Vierkampf 2" is reduced by the regex to
                // "2". For n = 2 the items read "VK 2 - Slalom" and the filter is "vk2 > 0". For n
                // = 0 the number is left out and the filter ORs vk1 to vk3.
                var i = cbPrtDisziplin.Text.IndexOf("1 - 3") > 0 ? "0" : Regex.Replace(cbPrtDisziplin.Text, "Vierkampf (\\d)", "$1");
                int n = Convert.ToInt16(i);


                cbPrtDszPart.Items.Add("VK " + (n > 0 ? n.ToString() : "") + " - Gehorsamsteil");
                cbPrtDszPart.Items.Add("VK " + (n > 0 ? n.ToString() : "") + " - Hürdenlauf");
                cbPrtDszPart.Items.Add("VK " + (n > 0 ? n.ToString() : "") + " - Slalom");
                cbPrtDszPart.Items.Add("VK " + (n > 0 ? n.ToString() : "") + " - Hindernislauf");

                dsz = n > 0 ? "vk" + n + " > 0" : "vk1 > 0 OR vk2 > 0 OR vk3 > 0";
            }
            else if (cbPrtDisziplin.Text.StartsWith("Para / Vierkampf")) {
                // Unlike the Vierkampf branch, the Para and Dreikampf branches always print n. The
                // summary entry therefore yields items like "P/VK 0 - Slalom" together with the OR
                // filter over all three columns.
                int n = cbPrtDisziplin.Text.IndexOf("1 - 3") > -1 ? 0 : Convert.ToInt16(Regex.Replace(cbPrtDisziplin.Text, "Para / Vierkampf (\\d)", "$1"));

                cbPrtDszPart.Items.Add("P/VK " + n + " - Gehorsamsteil");
                cbPrtDszPart.Items.Add("P/VK " + n + " - Hürdenlauf");
                cbPrtDszPart.Items.Add("P/VK " + n + " - Slalom");
                cbPrtDszPart.Items.Add("P/VK " + n + " - Hindernislauf");

                dsz = n > 0 ? "pvk" + n + " > 0" : "pvk1 > 0 OR pvk2 > 0 OR pvk3 > 0";
            }
            else if (cbPrtDisziplin.Text.StartsWith("Dreikampf")) {
                int n = cbPrtDisziplin.Text.IndexOf("1 - 3") > -1 ? 0 : Convert.ToInt16(Regex.Replace(cbPrtDisziplin.Text, "Dreikampf (\\d)", "$1"));

                cbPrtDszPart.Items.Add("DK " + n + " - Hürdenlauf");
                cbPrtDszPart.Items.Add("DK " + n + " - Slalom");
                cbPrtDszPart.Items.Add("DK " + n + " - Hindernislauf");

                dsz = n > 0 ? "dk" + n + " > 0" : "dk1 > 0 OR dk2 > 0 OR dk3 > 0";
            }
            else if (cbPrtDisziplin.Text.StartsWith("Para / Dreikampf")) {
                int n = cbPrtDisziplin.Text.IndexOf("1 - 3") > -1 ? 0 : Convert.ToInt16(Regex.Replace(cbPrtDisziplin.Text, "Para / Dreikampf (\\d)", "$1"));

                cbPrtDszPart.Items.Add("P/DK " + n + " - Hürdenlauf");
                cbPrtDszPart.Items.Add("P/DK " + n + " - Slalom");
                cbPrtDszPart.Items.Add("P/DK " + n + " - Hindernislauf");

                dsz = n > 0 ? "pdk" + n + " > 0" : "pdk1 > 0 OR pdk2 > 0 OR pdk3 > 0";
            }
            else if (cbPrtDisziplin.Text.StartsWith("CaniCross")) {
                // Sub-parts come from bits 1, 2 and 4 of the CaniCross value. A clear bit still
                // adds an empty item, so there are always three entries: a value of 5 gives
                // "Sprint", "" and "Langstrecke".
                cbPrtDszPart.Items.Add((turnier.getCcAttr().intValue() & 1) != 0 ? "Sprint" : "");
                cbPrtDszPart.Items.Add((turnier.getCcAttr().intValue() & 2) != 0 ? "Kurzstrecke" : "");
                cbPrtDszPart.Items.Add((turnier.getCcAttr().intValue() & 4) != 0 ? "Langstrecke" : "");

                dsz = "canicross > 0";
            }
            else if (cbPrtDisziplin.Text.StartsWith("BikeJöring")) {
                cbPrtDszPart.Items.Add((turnier.getBjAttr().intValue() & 1) != 0 ? "Sprint" : "");
                cbPrtDszPart.Items.Add((turnier.getBjAttr().intValue() & 2) != 0 ? "Kurzstrecke" : "");
                cbPrtDszPart.Items.Add((turnier.getBjAttr().intValue() & 4) != 0 ? "Langstrecke" : "");

                dsz = "bikejöring > 0";
            }
            else if (cbPrtDisziplin.Text.StartsWith("DogScooter")) {
                cbPrtDszPart.Items.Add((turnier.getDsAttr().intValue() & 1) != 0 ? "Sprint" : "");
                cbPrtDszPart.Items.Add((turnier.getDsAttr().intValue() & 2) != 0 ? "Kurzstrecke" : "");
                cbPrtDszPart.Items.Add((turnier.getDsAttr().intValue() & 4) != 0 ? "Langstrecke" : "");

                dsz = "dogscooter > 0";
            }
            else if (cbPrtDisziplin.Text.StartsWith("Geländelauf")) {
                // As with the bit-based lists, a distance that is not offered adds an empty item
                // instead of being skipped.
                cbPrtDszPart.Items.Add(turnier.getGl1Attr().intValue() > 0 ? "1 km" : "");
                cbPrtDszPart.Items.Add(turnier.getGl2Attr().intValue() > 0 ? "2 km" : "");
                cbPrtDszPart.Items.Add(turnier.getGl5Attr().intValue() > 0 ? "5 km" : "");

                dsz = "gl1 > 0 OR gl2 > 0 OR gl5 > 0";

            }
            else if (cbPrtDisziplin.Text.StartsWith("Vorprüfung")) {
                cbPrtDszPart.Items.Add(turnier.getVoAAttr().intValue() > 0 ? "Teil A" : "");
                cbPrtDszPart.Items.Add(turnier.getVoBAttr().intValue() > 0 ? "Teil B" : "");

                dsz = "voa > 0 OR vob > 0";
            }

            // For CSC, Shorty, Hindernislauf and K.O. Cup no branch sets dsz. The filter stays
            // empty, so the view lists the start numbers of all teams of the tournament.
            tblTeam.RowFilter = dsz;


            cbStartNrVon.Items.Clear();
            cbStartNrBis.Items.Clear();
            // Both range lists get the same start numbers, in the view's row order.
            foreach (DataRowView drv in tblTeam) {
                String txt = drv["startnummer"].ToString();
                cbStartNrVon.Items.Add(txt);
                cbStartNrBis.Items.Add(txt);
            }
        }

        /// <summary>
        /// A typed start number overrides the discipline and "Ms" choices by disabling them.
        /// Clearing the start number enables them again and resets the discipline choice to "Alle".
        /// </summary>
        private void cbPrtOptStartNr_KeyUp(object sender, KeyEventArgs e) {
            cbPrtOptDsz.Enabled = cbPrtOptStartNr.Text.Equals("") ? true : false;
            cbPrtOptDsz.Text = cbPrtOptStartNr.Text.Equals("") ? "Alle" : "";
            cbPrtOptMs.Enabled = cbPrtOptStartNr.Text.Equals("") ? true : false;
            cbPrtOptMs.Text = "";
        }

        /// <summary>
        /// Appends one schedule block only when the time has the form HH:MM, is not "0:00", and a
        /// discipline has been chosen.
        /// </summary>
        private void btnPrtZeitplan_Click(object sender, EventArgs e) {
            if (Regex.IsMatch(mtbUhrzeit.Text, @"\d{2}:\d{2}") && !mtbUhrzeit.Text.Equals("0:00") && !cbPrtDisziplin.Text.Equals("")) {
                rtbAblauf.SelectionFont = new Font("Arial", 10, FontStyle.Bold);
                // The word "Uhr" and the tab are what btnPrtAblauf_Click later searches for and
                // splits on. For example, "ab ca. 09:30 Uhr \tVK 1 - Slalom" becomes time "ab ca.
                // 09:30 Uhr " and action "VK 1 - Slalom". A chosen sub-part takes precedence over
                // the discipline text.
                rtbAblauf.AppendText("ab ca. " + mtbUhrzeit.Text + " Uhr " + "\t" + (cbPrtDszPart.Text.Equals("") ? cbPrtDisziplin.Text : cbPrtDszPart.Text) + "\r\n");

                if (!cbStartNrVon.Text.Equals("")) {
                    rtbAblauf.SelectionFont = new Font("Arial", 9, FontStyle.Bold);
                    // This line contains "Startnr", which the print routine uses to fill $startnr
                    // with the whole line.
                    rtbAblauf.AppendText("\tStartnr. " + cbStartNrVon.Text + " bis " + cbStartNrBis.Text + "\r\n");
                }

                rtbAblauf.SelectionFont = new Font("Arial", 10, FontStyle.Bold);
                // The empty line ends the block. Printing treats each empty line as the point
                // where one repeat block is finished and the next begins.
                rtbAblauf.AppendText("\r\n");
            }
        }

        /// <summary>
        /// Renders the schedule text through the report template into printBuf and shows a print
        /// preview. The schedule text is then saved even when no template file exists. Cancelling
        /// the printer dialog returns before the save.
        /// </summary>
        private void btnPrtAblauf_Click(object sender, EventArgs e) {
            Turnier turnier = Turnier.getTurnierById(dbCon, turnierId);
            LanviTix.Verein verein = Verein.getVereinById(dbCon, turnier.getVeranstalterIdAttr().intValue());

            // Reorders an eight-digit year-month-day value into day.month.year. A value of any
            // other shape passes through unchanged.
            String curDate = Regex.Replace(turnier.getDatumAttr().toString(), "(\\d{4})(\\d{2})(\\d{2})", "$3.$2.$1");

            report = "";

            float k = 0;
            int seite = 0, x = 0, y = 0, xStep = 0, yStep = 0;

            if (File.Exists(ReportPath + "ablaufplan.rpc")) {
                FileStream myFile = new FileStream(ReportPath + "ablaufplan.rpc", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                StreamReader rptFile = new StreamReader(myFile);

                bufReport = "";
                // Lines are joined without separators, so the template becomes one line. The later
                // patterns without (?s) rely on this, because "." does not match a newline.
                while (rptFile.Peek() != -1) {
                    bufReport = bufReport + rptFile.ReadLine();
                }
                rptFile.Close();
                myFile.Close();
                #region printer config

                prtDoc.DefaultPageSettings.Landscape = true;
                prtDoc.DefaultPageSettings.Margins = new Margins(10, 10, 10, 10);
                prtDoc.PrinterSettings.PrintRange = PrintRange.SomePages;
                prtDoc.PrinterSettings.MinimumPage = 1;
                prtDoc.PrinterSettings.MaximumPage = 50;
                prtDlgOrg.Document = prtDoc;
                if (prtDlgOrg.ShowDialog() != DialogResult.OK) {
                    return;
                }
                #endregion


                // Takes the text between <head> and </head>. If there is no head tag,
                // Regex.Replace finds no match and returns the whole template.
                String hdrPart = Regex.Replace(bufReport, ".*?<head>(.*?)</head>.*$", "$1");
                string bdyPart,
                    bdyOrientation = "landscape",
                    repeatGroup = "";

                // A <format ...> tag is used only when it opens the template. Its attributes must
                // each be followed by whitespace for the patterns to match.
                if (bufReport.IndexOf("<format") > -1) {
                    bdyPart = Regex.Replace(bufReport, "(?s)^(<format[^>]+>).*$", "$1");
                }
                else {
                    bdyPart = "";
                }

                if (!bdyPart.Equals("")) {
                    // hy sets k, which moves the page-break threshold up. The values allow digits
                    // and commas, and Convert.ToSingle parses them in the current culture, so a
                    // comma acts as the decimal separator under a German culture.
                    k = Convert.ToSingle(Regex.Replace(bdyPart, ".*?<format.*?hy=([0-9,]+)\\s.*?>.*$", "$1"));
                    var xs = Convert.ToSingle(Regex.Replace(bdyPart, ".*?<format.*?w=([0-9,]+)\\s.*?>.*$", "$1"));
                    var ys = Convert.ToSingle(Regex.Replace(bdyPart, ".*?<format.*?h=([0-9,]+)\\s.*?>.*$", "$1"));

                    Convert.ToInt32(Regex.Replace(bufReport, "(?s).*?<format.*?z=(\\d+)\\s.*?>.*$", "$1"));
                    var k1 = Convert.ToInt32(Regex.Replace(bufReport, "(?s).*?<format.*?s=(\\d+)\\s.*?>.*$", "$1"));
                    var k2 = Convert.ToInt32(Regex.Replace(bufReport, "(?s).*?<format.*?z=(\\d+)\\s.*?>.*$", "$1"));

                    Convert.ToSingle(Regex.Replace(bdyPart, ".*?<format.*?l=([0-9,]+)\\s.*?>.*$", "$1"));
                    Convert.ToSingle(Regex.Replace(bdyPart, ".*?<format.*?t=([0-9,]+)\\s.*?>.*$", "$1"));
                    // The block width w and height h become horizontal and vertical steps only
                    // when s or z is greater than 1. Otherwise the blocks do not move in that
                    // direction.
                    xStep = k1 > 1 ? (int)xs : 0;
                    yStep = k2 > 1 ? (int)ys : 0;

                    bdyOrientation = Regex.Replace(bdyPart, ".*?<format.*?o=([a-zA-Z]+).*$", "$1");

                    // Strips the format tag so that the repeat and footer patterns below see only
                    // the template body.
                    bufReport = Regex.Replace(bufReport, "(?s)^<format[^>]+>(.*$)", "$1");
                }

                // The repeat block is the per-entry template. Everything after </repeat> is the
                // footer, which is appended once after the last block.
                string reportContentPart = Regex.Replace(bufReport, ".*?<repeat.*?>(.*?)</repeat>.*$", "$1");
                string ftrPart = Regex.Replace(bufReport, ".*?</repeat>(.*$)", "$1");


                if (!reportContentPart.Equals("")) {
                    if (bdyPart.Equals("")) {
                        // Without a format tag, the steps come from the x= and y= attributes of
                        // the repeat tag instead.
                        xStep = Convert.ToInt32(Regex.Replace(bufReport, ".*?<repeat x=(\\d+)\\s.*?>.*$", "$1"));
                        yStep = Convert.ToInt32(Regex.Replace(bufReport, ".*?<repeat.*?y=(\\d+)\\s.*?>.*$", "$1"));
                        Convert.ToInt32(Regex.Replace(bufReport, ".*?<repeat.*?r=(.*?)>.*$", "$1"));
                    }

                    bufReport = Regex.Replace(bufReport, "<repeat.*$", "");
                    // From here on, bufReport collects the filled blocks of the current page.
                    bufReport = "";
                }


                // The header placeholders $verein and $datum are filled once, before the blocks
                // are processed.
                hdrPart = Regex.Replace(hdrPart, "\\$verein", verein.getVereinAttr().toString());
                hdrPart = Regex.Replace(hdrPart, "\\$datum", curDate);


                hdrPart = setPositionsInReport(hdrPart, 0, 0);
                String repeatRawContent = reportContentPart;

                // Mono's RichTextBox keeps the "\r\n" of AppendText, Windows' gives "\n" only.
                string[] rtbLines = this.rtbAblauf.Text.Replace("\r", "").Split(new char[] { '\n' });

                // Non-empty lines fill the placeholders of the current block copy. An empty line
                // closes the block: it appends the block to bufReport, advances the offsets and
                // starts a fresh copy of the raw block. Text like "…Slalom\n\n" splits into the
                // line, "", "". The middle "" closes the block, and the guard at the last index
                // keeps the trailing "" from adding an extra block.
                for (int i = 0; i < rtbLines.Length; i++) {
                    var line = rtbLines[i];
                    repeatRawContent = setPositionsInReport(repeatRawContent, x, y);
                    if (!line.Equals("")) {
                        if (line.IndexOf("Uhr") > -1) {
                            repeatRawContent = Regex.Replace(repeatRawContent, "\\$time", line.Split(new char[] { '\t' })[0]);
                            repeatRawContent = Regex.Replace(repeatRawContent, "\\$action", line.Split(new char[] { '\t' }).Length > 1 ? line.Split(new char[] { '\t' })[1] : "");
                        }

                        if (line.IndexOf("Startnr") > -1) {
                            repeatRawContent = Regex.Replace(repeatRawContent, "\\$startnr", line);
                        }
                    }
                    else {
                        if (i < rtbLines.Length - 1) {
                            x += xStep;
                            y += yStep;

                            bufReport = bufReport + repeatRawContent;
                            repeatRawContent = reportContentPart;

                            // Every "+x" marker still left in the page buffer, including those of
                            // earlier blocks, is replaced with the current x offset.
                            bufReport = Regex.Replace(bufReport, "\\+x", "+" + x);

                            // Landscape pages break once y reaches 161 - k, portrait pages at 231
                            // - k. With yStep 20 and k 0 in landscape, y reaches 180 after the
                            // ninth block, so each page holds nine blocks. The page is then closed
                            // with "<morepages>", and y is reset while x keeps growing.
                            if (!bdyOrientation.Equals("portrait")) {
                                if (y >= (161 - k)) {
                                    seite++;
                                    y = 0;
                                    report = report + bufReport + Regex.Replace(repeatGroup, "\\$page", seite.ToString()) + "<morepages>";
                                    bufReport = "";
                                }
                            }
                            else {
                                if (y >= (231 - k)) {
                                    seite++;
                                    y = 0;
                                    report = report + bufReport + Regex.Replace(repeatGroup, "\\$page", seite.ToString()) + "<morepages>";
                                    bufReport = "";
                                }
                            }
                        }
                    }
                }
                // Counts the last, open page, so the page count is the number of breaks plus one.
                // This count fills $allpages.
                seite++;


                bufReport = bufReport + ftrPart;
                String additionalRawContent = "<lastpage>";

                // The final order is header, full pages, remaining blocks, footer, then
                // "<lastpage>". The placeholders are cleared afterwards, so blocks without a
                // start-number line do not print a literal $startnr.
                report = hdrPart + report + bufReport + Regex.Replace(repeatGroup, "\\$page", seite.ToString()) + additionalRawContent;
                report = Regex.Replace(report, "\\$version", version);
                report = Regex.Replace(report, "\\$allpages", seite.ToString());
                report = Regex.Replace(report, "\\$time", "");
                report = Regex.Replace(report, "\\$action", "");
                report = Regex.Replace(report, "\\$startnr", "");
                printBuf = report;

                string fileName = Regex.Replace(Path.GetFileName(ReportPath + "ablaufplan.rpc"), "\\.rpc", "");
                prtDoc.DocumentName = fileName;

                // An empty orientation, or any value other than "portrait", prints in landscape.
                prtDoc.DefaultPageSettings.Landscape = bdyOrientation.Equals("") ? true : (bdyOrientation.Equals("portrait") ? false : true);
                printPreviewDlg.Document = prtDoc;
                printPreviewDlg.ShowDialog();
            }

            // This is the file btnPrtAblaufplan_Click reloads the next time the panel is opened.
            rtbAblauf.SaveFile(DBPath + "\\..\\" + turnier.getTurnierIdAttr().intValue() + "_ablauf.rtf", RichTextBoxStreamType.RichText);
        }

        /// <summary>
        /// Replaces a typed comma with a dot and puts the caret at the end. Setting Text raises
        /// TextChanged again, and that second pass, now without a comma, enables the save button.
        /// </summary>
        private void mtbWkTime_TextChanged(object sender, EventArgs e) {
            if (mtbWkTime.Text.IndexOf(",") > -1) {
                mtbWkTime.Text = Regex.Replace(mtbWkTime.Text, ",", ".");
                mtbWkTime.SelectionStart = mtbWkTime.Text.Length;
                mtbWkTime.SelectionLength = 1;
            }
            else {
                btnWkVkSave.Enabled = true;
            }
        }
    }
}
