/*
 * Normalises time values typed into grid cells and builds a printable team list from a text
 * template. getTimeValue rewrites a cell holding a comma value, a bare number or an m:ss value and
 * returns a number, and getTimeInMinutes turns a count back into m:ss. The print handler reads a
 * .rpc template into the shared bufReport field. It splits the template into head, page footer,
 * repeated block and trailer, then appends one filled copy of the block per team and closes a page
 * after every r entries. Closed pages collect in the report field, which becomes printBuf for the
 * print preview.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using DBFramework;
using LanviTix;

namespace TimeTracker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Normalises the text of one cell, writes the normalised form back into that cell and
        /// returns a float; sender must be a DataGridView.
        /// </summary>
        private float getTimeValue(object sender, int row, int col)
        {
            DataGridView dtv = (DataGridView)sender;
            double tmp;
            float hours;
            float minutes;
            int pos;

            // The branch depends only on whether the text has a comma or a colon; an empty cell
            // skips all three and reaches the final conversion unchanged, where Convert.ToSingle
            // throws a FormatException.
            string str = dtv.Rows[row].Cells[col].Value.ToString();

            if (str.IndexOf(",") > -1)
            {
                // The part before the comma is taken whole and the part after it is divided by
                // 100; if either part is empty or not numeric, Convert.ToInt16 throws.
                minutes = Convert.ToInt16(str.Substring(0, str.IndexOf(",")));
                float seconds = Convert.ToInt16(str.Substring(str.IndexOf(",") + 1));
                hours = Convert.ToInt16(minutes / 60.0f);
                tmp = hours * 60;
                // tmp is subtracted and added back, so the value is just minutes + seconds/100:
                // "12,5" gives 12 + 5/100 = 12.05, formatted with two decimals in the current
                // culture, which also parses it again at the return.
                str = String.Format("{0:f2}", (minutes - tmp) + tmp + seconds/100.0f);
                dtv.Rows[row].Cells[col].Value = str;
            }
            else if (!str.Equals("") && str.IndexOf(":") == -1)
            {
                float secthslow = Convert.ToSingle(str);
                hours = Convert.ToSingle(secthslow / 60.0f);
                tmp = hours * 60;
                // A bare number is rounded to a whole value by {0:0} and given a literal ",00", so
                // "75" becomes "75,00" in the cell; the hours/tmp steps again leave the value
                // unchanged.
                str = String.Format("{0:0},00", secthslow - tmp + tmp);
                dtv.Rows[row].Cells[col].Value = str;
            }
            else if (!str.Equals("") && str.IndexOf(":") > -1)
            {
                // m:ss becomes one number, the first part times 60 plus the second: "1:15" gives
                // 1*60 + 15 = 75. The cell keeps its m:ss text, and only the return value is the
                // number.
                pos = Convert.ToInt16(Regex.Replace(str, @"(\d+):.*$", "$1"));
                pos *= 60;
                pos = Convert.ToInt16(Regex.Replace(str, @"\d+:(\d+)$", "$1")) + pos;
                dtv.Rows[row].Cells[col].Value = str;
                str = String.Format("{0:0}", pos);
            }
            return Convert.ToSingle(str);
        }

        /// <summary>
        /// Reverses the colon branch above. The float is truncated, not rounded, so 75.9 gives 75,
        /// split into 1 whole 60 with 15 left, returned as "1:15"; d2 pads the remainder to two
        /// digits.
        /// </summary>
        private String getTimeInMinutes(float seconds)
        {
            int ss = (int)seconds;
            int min = ss / 60;

            return String.Format("{0:0}:{1:d2}", min, ss - (min * 60));
        }

        private void btnPrtIdentListe_Click(object sender, EventArgs e)
        {
            Turnier t;
            String hfname;
            String hundname;
            String chipnr;
            StreamReader sr;
            float row = 0;
            float col = 0;
            float rowc = 0;
            int nextPage = 0;
            String template;
            String rpcFile;

            // btnPrtVoListen gets its own template, portrait pages and a row filter; any other
            // sender gets the ident template in landscape.
            if (sender.Equals(btnPrtVoListen))
                rpcFile = "tnvoab.rpc";
            else
                rpcFile = "ident_vordruck.rpc";

            template = ReportPath + rpcFile;

            if (File.Exists(template))
            {
                // FileShare.ReadWrite lets the template be read while another program has it open
                // for writing.
                FileStream file = new FileStream(template, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                sr = new StreamReader(file);
                bufReport = "";
                if (sr.Peek() != -1)
                {
                    do
                    {
                        // Lines are joined without newlines, so the later patterns, most of them
                        // without (?s), can let . match across what were separate lines.
                        bufReport = bufReport + sr.ReadLine();
                    } while (sr.Peek() != -1);
                }
                sr.Close();
                file.Close();

                prtDoc.DefaultPageSettings.Landscape = (sender.Equals(btnPrtVoListen) ? false : true);
                // Margins are in hundredths of an inch: 10 at left and top, none at right and
                // bottom.
                prtDoc.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(10, 0, 10, 0);
                prtDoc.PrinterSettings.PrintRange = System.Drawing.Printing.PrintRange.SomePages;
                prtDoc.PrinterSettings.MinimumPage = 1;
                prtDoc.PrinterSettings.MaximumPage = 1;            // Maximum page
                prtDlgOrg.Document = prtDoc;

                // Nothing is built or marked as printed unless the print dialog is confirmed.
                if (prtDlgOrg.ShowDialog() == DialogResult.OK)
                {
                    // head and pages are copied out before their tags are handled. head starts
                    // every later page, and the pages footer is removed from the body and appended
                    // once per closed page.
                    String head = Regex.Replace(bufReport, @".*?<head>(.*?)</head>.*$", "$1");
                    String pages = Regex.Replace(bufReport, @".*?<pages>(.*?)</pages>.*$", "$1");

                    bufReport = Regex.Replace(bufReport, @"<head>(.*?)</head>", head);
                    bufReport = Regex.Replace(bufReport, @"<pages>.*?</pages>", "");
                    // rep, the text between <repeat ...> and </repeat>, is copied once per team;
                    // pos, everything after </repeat>, is added after the last team.
                    String rep = Regex.Replace(bufReport, @".*?<repeat.*?>(.*?)</repeat>.*$", "$1");
                    String pos = Regex.Replace(bufReport, @".*?</repeat>(.*$)", "$1");
                    float x = 0;
                    float y = 0;
                    int n = 0;
                    if (!rep.Equals(""))
                    {
                        // The repeat tag supplies the x and y steps, written with digits and a
                        // decimal comma and followed by whitespace, and r, the entries per page.
                        // Everything from <repeat onward is then cut, leaving only the text before
                        // the block in bufReport.
                        x = Convert.ToSingle(Regex.Replace(bufReport, @"(?s).*?<repeat.*?x=([0-9,]+)\s.*?>.*$", "$1"));
                        y = Convert.ToSingle(Regex.Replace(bufReport, @"(?s).*?<repeat.*?y=([0-9,]+)\s.*?>.*$", "$1"));
                        n = Convert.ToInt32(Regex.Replace(bufReport, @"(?s).*?<repeat.*?r=(\d+).*?>.*$", "$1"));
                        bufReport = Regex.Replace(bufReport, @"<repeat.*$", "");
                    }

                    t = Turnier.getTurnierById(dbCon, turnierId);
                    // The stored date is eight digits of year, month and day, rearranged to
                    // day.month.year.
                    bufReport = Regex.Replace(bufReport, @"\$veranstaltungsdatum", Regex.Replace(t.getDatumAttr().toString(), @"(\d\d\d\d)(\d\d)(\d\d)", "$3.$2.$1"));

                    Verein v = Verein.getVereinById(dbCon, t.getVeranstalterIdAttr().intValue());
                    bufReport = Regex.Replace(bufReport, @"\$prnr", "");
                    bufReport = Regex.Replace(bufReport, @"\$veranstalter", v.getVereinAttr().toString());
                    bufReport = Regex.Replace(bufReport, @"\$ausrichternr", "");
                    bufReport = Regex.Replace(bufReport, @"\$lr1", t.getLr1Attr().toString());
                    bufReport = Regex.Replace(bufReport, @"\$lr2", t.getLr2Attr().toString());

                    DataView dv = new DataView(Team.getTeamsByTurnierId(dbCon, "startnummer asc", turnierId));
                    // Teams come in start-number order; for btnPrtVoListen, only teams with voa or
                    // vob above zero are kept.
                    dv.RowFilter = (sender.Equals(btnPrtVoListen) ? "voa > 0 OR vob > 0" : "");
                    int pageCount = 0;
                    // The page total is 2 whenever more than 20 teams remain and 1 otherwise; it
                    // is written into the footer text once, before any page is closed.
                    if (dv.Count > 20)
                        pageCount = 2;
                    else
                        pageCount = 1;

                    pages = Regex.Replace(pages, @"\$pages", pageCount.ToString());

                    foreach (DataRowView drv1 in dv)
                    {
                        int hfid = Convert.ToInt32(drv1["hundefuehrerid"].ToString());
                        int hid = Convert.ToInt32(drv1["hundeid"].ToString());
                        Hundefuehrer hft = Hundefuehrer.getHundefuehrerById(dbCon, hfid);
                        Hund ht = Hund.getHundById(dbCon, hid);
                        hfname = hft.getNachnameAttr().toString() + " " + hft.getVornameAttr().toString();
                        hundname = ht.getNameAttr().toString();
                        // An empty chip number falls back to getTaetoNrAttr.
                        if (ht.getChipNrAttr().toString().Equals(""))
                            chipnr = ht.getTaetoNrAttr().toString();
                        else
                            chipnr = ht.getChipNrAttr().toString();

                        String teamstnr = drv1["startnummer"].ToString();

                        // Replacements act on the whole buffer, but earlier copies are already
                        // filled, so each one below reaches only this newly appended copy of rep.
                        // A placeholder left unfilled here would later be filled with another
                        // team's data.
                        bufReport += rep;

                        float tmp = col;
                        // +x in the new copy becomes +col, the sum of x steps of all earlier
                        // entries; col is never reset, while rowc restarts at 0 on each page.
                        bufReport = Regex.Replace(bufReport, @"\+x", "+" + tmp);
                        bufReport = setPositionsInReport(bufReport, col, rowc);
                        int alk_id = getAltersklasse(hft.getHundefuehrerIdAttr().intValue());
                        Altersklasse k = Altersklasse.getAltersklasseById(dbCon, alk_id);
                        String tmpbuf1;
                        if (k != null)
                            tmpbuf1 = Regex.Replace(k.getBeschreibungAttr().toString(), @"^(.*?)\s\(.*$", "$1");
                        else
                            tmpbuf1 = "";
                        bufReport = Regex.Replace(bufReport, @"\$hfak", tmpbuf1);
                        bufReport = Regex.Replace(bufReport, @"\$hfgender", hft.getGeschlechtAttr().toString());
                        bufReport = Regex.Replace(bufReport, @"\$hfverein", hft.getVereinAttr().toString());
                        bufReport = Regex.Replace(bufReport, @"\$hfvorname", hft.getVornameAttr().toString());
                        bufReport = Regex.Replace(bufReport, @"\$hfnachname", hft.getNachnameAttr().toString());
                        bufReport = Regex.Replace(bufReport, @"\$hfname", hfname);
                        bufReport = Regex.Replace(bufReport, @"\$hdname", hundname);
                        bufReport = Regex.Replace(bufReport, @"\$chipnr", chipnr);
                        // The start number fills $vkstnr, $dkstnr and $glstnr when any of the
                        // three checked flags is exactly "1"; the gl check uses gl1, gl2 and gl5.
                        if (!drv1["vk1"].ToString().Equals("1") && !drv1["vk2"].ToString().Equals("1") && !drv1["vk3"].ToString().Equals("1"))
                            tmpbuf1 = "";
                        else
                            tmpbuf1 = teamstnr;
                        bufReport = Regex.Replace(bufReport, @"\$vkstnr", tmpbuf1);

                        if (!drv1["dk1"].ToString().Equals("1") && !drv1["dk2"].ToString().Equals("1") && !drv1["dk3"].ToString().Equals("1"))
                            tmpbuf1 = "";
                        else
                            tmpbuf1 = teamstnr;
                        bufReport = Regex.Replace(bufReport, @"\$dkstnr", tmpbuf1);

                        if (!drv1["gl1"].ToString().Equals("1") && !drv1["gl2"].ToString().Equals("1") && !drv1["gl5"].ToString().Equals("1"))
                            tmpbuf1 = "";
                        else
                            tmpbuf1 = teamstnr;
                        bufReport = Regex.Replace(bufReport, @"\$glstnr", tmpbuf1);

                        // $cscstnr takes startnr_mannschaft instead of startnummer. qsc, hl and
                        // shy each show startnummer when their flag is "1", and shy fills
                        // $shostnr.
                        if (drv1["csc"].ToString().Equals("1"))
                            tmpbuf1 = drv1["startnr_mannschaft"].ToString();
                        else
                            tmpbuf1 = "";
                        bufReport = Regex.Replace(bufReport, @"\$cscstnr", tmpbuf1);

                        if (drv1["qsc"].ToString().Equals("1"))
                            tmpbuf1 = teamstnr;
                        else
                            tmpbuf1 = "";
                        bufReport = Regex.Replace(bufReport, @"\$qscstnr", tmpbuf1);

                        if (drv1["hl"].ToString().Equals("1"))
                            tmpbuf1 = teamstnr;
                        else
                            tmpbuf1 = "";
                        bufReport = Regex.Replace(bufReport, @"\$hlstnr", tmpbuf1);

                        if (drv1["shy"].ToString().Equals("1"))
                            tmpbuf1 = teamstnr;
                        else
                            tmpbuf1 = "";
                        bufReport = Regex.Replace(bufReport, @"\$shostnr", tmpbuf1);

                        col += x;
                        rowc += y;
                        row++;
                        // After r rows the page is closed with its footer and "<morepages>". The
                        // next page starts again from the head, with its head placeholders refilled.
                        if (row >= (int)n)
                        {
                            // With r = 20, the 20th team closes page 1 and nextPage becomes 1. If
                            // no repeat attributes were read, n stays 0, so every team closes a
                            // page.
                            int page = nextPage+1;
                            nextPage++;
                            rowc = 0;
                            report += bufReport + Regex.Replace(pages, @"\$page", page.ToString()) + "<morepages>";
                            bufReport = head;
                            bufReport = Regex.Replace(bufReport, @"\$veranstaltungsdatum", Regex.Replace(t.getDatumAttr().toString(), @"(\d\d\d\d)(\d\d)(\d\d)", "$3.$2.$1"));
                            bufReport = Regex.Replace(bufReport, @"\$veranstalter", v.getVereinAttr().toString());
                            bufReport = Regex.Replace(bufReport, @"\$prnr", "");
                            bufReport = Regex.Replace(bufReport, @"\$ausrichternr", "");
                            bufReport = Regex.Replace(bufReport, @"\$lr1", t.getLr1Attr().toString());
                            bufReport = Regex.Replace(bufReport, @"\$lr2", t.getLr2Attr().toString());
                            row = 0;
                        }
                    }

                    // The trailer and the footer with the final page number close the last page,
                    // marked "<lastpage>" where earlier pages end with "<morepages>".
                    bufReport += pos;
                    int lastpage = nextPage + 1;
                    report += bufReport + Regex.Replace(pages, @"\$page", lastpage.ToString()) + "<lastpage>";

                    prtDoc.DocumentName = "Ident";
                    printBuf = report;
                    printPreviewDlg.Document = prtDoc;
                    printPreviewDlg.ShowDialog();

                    // Bit 2 of the printed flags is set with OR, keeping the other bits, and saved
                    // to the database only after the preview dialog closes.
                    t.getPrintedAttr().setValue((t.getPrintedAttr().intValue() | 2));
                    btnPrtIdentListe.Image = imageList1.Images[10];
                    t.syncMitDB(dbCon);
                }
            }
        }
    }
}
