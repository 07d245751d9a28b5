/*
 * Prints the competition result list for the discipline chosen in cbWkDisziplin. It reads the
 * resultlist.rpc template from ReportPath, cuts out the header, page footer and the discipline
 * section, and appends that section's repeat block once per grid row, filling its $ placeholders
 * from the row's cells. Pages are closed after every r rows and joined into report with
 * <morepages> and <lastpage> markers. The finished text goes to printBuf before the print preview
 * opens, and the tournament is then flagged as printed in the database.
 */
using System.Text.RegularExpressions;
using System.Data.SQLite;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using LanviTix;
using DBFramework;
using System.Drawing.Printing;

namespace TimeTracker {
public partial class Form1 : System.Windows.Forms.Form {

    private void tsBtnWkListPrint_Click(object sender, System.EventArgs e) {
        int pageCount = 0;

        string rpcString;
        int skipped = 0;
        int pages = 0;

        int count=0;
        string wk;

        bufReport = "";
        System.IO.FileStream ifs;
        System.IO.StreamReader ding;

        // Lower-cased so the tests below can map the combo text to the template's section tag, for
        // example "gehorsam_vk1", "hürden", "slalom", "hindernis" or "csc".
        wk = cbWkDisziplin.Text.ToLower();

        Turnier t = Turnier.getTurnierById(dbCon, turnierId);
        Verein v = Verein.getVereinById(dbCon, t.getVeranstalterIdAttr().intValue());

        if(wk.IndexOf("vk")>-1) {
            if(wk.IndexOf("gehorsam")>-1) {
                if(wk.IndexOf("vk 1")>-1)
                    wk = "gehorsam_vk1";
                else
                    wk = "gehorsam_vk2_3";
            }
            if(wk.IndexOf("hürdenlauf")>-1)
                wk = "hürden";
            if(wk.IndexOf("slalom")>-1)
                wk = "slalom";
            if(wk.IndexOf("hindernis")>-1)
                wk = "hindernis";
        }
        if(wk.IndexOf("combi")>-1 || wk.IndexOf("shorty")>-1)
            wk = "csc";

        // Page layout is set before the print dialog opens, so the dialog shows landscape, narrow
        // margins and a page range starting at 1.
        this.prtDoc.DefaultPageSettings.Landscape=true;
        prtDoc.DefaultPageSettings.Margins=new System.Drawing.Printing.Margins(10, 0, 10, 0);
        this.prtDoc.PrinterSettings.PrintRange=System.Drawing.Printing.PrintRange.SomePages;
        this.prtDoc.PrinterSettings.MinimumPage=1;
        this.prtDlgOrg.Document = this.prtDoc;

        if(this.prtDlgOrg.ShowDialog()==DialogResult.OK) {
            rpcString = Form1.ReportPath+"resultlist.rpc";

            // Without a template file nothing is printed and the printed flag is left unchanged.
            if(System.IO.File.Exists(rpcString)) {
	            ifs = new System.IO.FileStream(rpcString, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
	            ding = new System.IO.StreamReader(ifs);
	            bufReport = "";
	            // Lines are joined without separators, so the whole template is one line and the
	            // ".*" patterns below can span what were separate lines.
	            if (ding.Peek()!=-1) {
	                do {
	                    bufReport = bufReport + ding.ReadLine();
	                }while (ding.Peek()!=-1);
	            }

	            ding.Close();
	            ifs.Close();

	            string header;
	            string pagebreak;
	            string uwk;
	            string morepages;
	            int repeatX = 0;
	            int repeatY = 0;
	            int repeatR = 0;
	            string repeatString;

	            // Regex.Replace returns its input unchanged when the pattern does not match, so
	            // the tag is checked first; otherwise header would be the whole template.
	            if(bufReport.IndexOf("<header>")>-1)
	                header = Regex.Replace(bufReport, @".*?<header>(.*?)</header>.*$", "$1");
	            else
	                header = "";

	            // Kept apart so that every page after the first starts again with the header.
	            morepages = header;


	            pagebreak = Regex.Replace(bufReport, @".*?<pages>(.*?)</pages>.*$", "$1");
	            // The total is filled in before any page is written, so every page shows it and
	            // "$page" below does not also match "$pages".
	            if(dgvListenEingabe.Rows.Count>34)
	                pagebreak = Regex.Replace(pagebreak, @"\$pages", "2");
	            else
	                pagebreak = Regex.Replace(pagebreak, @"\$pages", "1");

	            // The tag name is built from the normalised wk, so only templates with a matching
	            // section produce row text.
	            if(bufReport.IndexOf("<"+wk+">")>-1)
	                uwk = Regex.Replace(bufReport, @".*?<"+wk+">(.*?)</"+wk+">.*$", "$1");
	            else
	                uwk = "";


	            if(bufReport.IndexOf("<footer>")>-1)
		            Regex.Replace(bufReport, @".*?<footer>(.*?)</footer>.*$", "$1");

	            // The repeat block is the per-row template; repebuf is whatever follows </repeat>
	            // and is appended once after the last row.
	            repeatString = Regex.Replace(uwk, @".*?<repeat.*?>(.*?)</repeat>.*$", "$1");
	            string repebuf = Regex.Replace(uwk, @".*?</repeat>(.*$)", "$1");

	            // When uwk is empty, repeatString is empty too and repeatX, repeatY and repeatR
	            // stay 0. The attributes are read as <repeat x=.. y=.. r=..>: x and y are offsets
	            // added per row, r is the number of rows per page.
	            if(!repeatString.Equals("")) {
		            repeatX = System.Convert.ToInt32(Regex.Replace(uwk, @".*?<repeat x=(\d+)\s.*?>.*$", "$1"));
		            repeatY = System.Convert.ToInt32(Regex.Replace(uwk, @".*?<repeat.*?y=(\d+)\s.*?>.*$", "$1"));
		            repeatR = System.Convert.ToInt32(Regex.Replace(uwk, @".*?<repeat.*?r=(.*?)>.*$", "$1"));
		            // uwk keeps only the text before the repeat block and is used again as the
		            // static start of each new page.
		            uwk = Regex.Replace(uwk, @"(.*?)<repeat.*$", "$1");
	            }
	            // From here the original spelling is used, so the checks below compare against
	            // capitalised names such as "Gehorsam" and "VK 1".
	            wk = cbWkDisziplin.Text;

	            bufReport = header + uwk;

	            bufReport = Regex.Replace(bufReport, @"\$disziplin", wk);
	            // The stored date is in yyyymmdd form and is reordered, for example 20190512
	            // becomes 12.05.2019.
	            bufReport = Regex.Replace(bufReport, @"\$veranstaltungsdatum", Regex.Replace(t.getDatumAttr().toString(), @"(\d\d\d\d)(\d\d)(\d\d)", "$3.$2.$1"));
	            bufReport = Regex.Replace(bufReport, @"\$veranstalter", v.getVereinAttr().toString());

	            foreach(DataGridViewRow dgvr in this.dgvListenEingabe.Rows) {
		            string startnr = dgvr.Cells[0].Value.ToString();
		            bufReport += repeatString;

		            // count grows by repeatX for each row; this value replaces the "+x" marker in
		            // the block just appended.
		            int dx = count;
		            bufReport = Regex.Replace(bufReport, @"\+x", "+"+dx.ToString());

		            // count and skipped are passed on as the row's running offsets; skipped goes
		            // back to 0 at each page break.
		            bufReport = setPositionsInReport(bufReport, count, skipped);

		            bufReport = Regex.Replace(bufReport, @"\$startnr", dgvr.Cells[0].Value.ToString());
		            bufReport = Regex.Replace(bufReport, @"\$team", dgvr.Cells[1].Value.ToString());

		            if(wk.IndexOf("Gehorsam")>-1) {
		                int gstart;
		                // Obedience exercises sit in five consecutive columns starting at column 1
		                // for VK 2/3 and column 2 otherwise. For VK 1 that gives $lf col 2, $ff
		                // col 3, $sitz col 4, $platz col 5, $steh col 6.
		                if(wk.IndexOf("VK 2")>-1 || wk.IndexOf("VK 3")>-1)
		                    gstart = 1;
		                else
		                    gstart = 2;

		                // A score of "0" is printed as an empty field.
		                if(dgvr.Cells[gstart].Value.ToString().Equals("0"))
		                    bufReport = Regex.Replace(bufReport, @"\$lf", "");
		                else
		                    bufReport = Regex.Replace(bufReport, @"\$lf", dgvr.Cells[gstart].Value.ToString());

		                gstart++;
		                if(dgvr.Cells[gstart].Value.ToString().Equals("0"))
		                    bufReport = Regex.Replace(bufReport, @"\$ff", "");
		                else
		                    bufReport = Regex.Replace(bufReport, @"\$ff", dgvr.Cells[gstart].Value.ToString());

		                gstart++;
		                if(dgvr.Cells[gstart].Value.ToString().Equals("0"))
		                    bufReport = Regex.Replace(bufReport, @"\$sitz", "");
		                else
		                    bufReport = Regex.Replace(bufReport, @"\$sitz", dgvr.Cells[gstart].Value.ToString());

		                gstart++;
		                if(dgvr.Cells[gstart].Value.ToString().Equals("0"))
		                    bufReport = Regex.Replace(bufReport, @"\$platz", "");
		                else
		                    bufReport = Regex.Replace(bufReport, @"\$platz", dgvr.Cells[gstart].Value.ToString());

		                gstart++;
		                if(dgvr.Cells[gstart].Value.ToString().Equals("0"))
		                    bufReport = Regex.Replace(bufReport, @"\$steh", "");
		                else
		                    bufReport = Regex.Replace(bufReport, @"\$steh", dgvr.Cells[gstart].Value.ToString());

		                // A non-empty cell 8 marks the team as disqualified, so "dis." is printed
		                // instead of the total from cell 6.
		                if(dgvr.Cells[8].Value.ToString().Equals(""))
		                    bufReport = Regex.Replace(bufReport, @"\$gesamt", dgvr.Cells[6].Value.ToString());
		                else
		                    bufReport = Regex.Replace(bufReport, @"\$gesamt", "dis.");
		            }
		            if(wk.IndexOf("VK")>-1 && wk.IndexOf("Hürden")>-1) {
		                int zeit;
		                // The disqualification column is 6 for VK 1 and 5 otherwise; when it is
		                // empty, the time from cell 2 is printed.
		                if(wk.IndexOf("VK 1")>-1)
		                    zeit = 6;
		                else
		                    zeit = 5;

		                if(dgvr.Cells[zeit].Value.ToString().Equals(""))
		                    bufReport = Regex.Replace(bufReport, @"\$zeit", dgvr.Cells[2].Value.ToString());
		                else
		                    bufReport = Regex.Replace(bufReport, @"\$zeit", "dis.");

		                bufReport = Regex.Replace(bufReport, @"\$fehler", dgvr.Cells[3].Value.ToString());

		                // Only VK 1 has a bonus column; for other classes the placeholder is
		                // cleared.
		                if(wk.IndexOf("VK 1")>-1)
		                    bufReport = Regex.Replace(bufReport, @"\$bonus", dgvr.Cells[4].Value.ToString());
		                else
		                    bufReport = Regex.Replace(bufReport, @"\$bonus", "");
		            }
		            if(wk.IndexOf("VK")>-1 && wk.IndexOf("Slalom")>-1) {
		                bufReport = Regex.Replace(bufReport, @"\$zeit1", dgvr.Cells[2].Value.ToString());
		                bufReport = Regex.Replace(bufReport, @"\$fehler1", dgvr.Cells[3].Value.ToString());

		                if(wk.IndexOf("VK 1")>-1)
		                    bufReport = Regex.Replace(bufReport, @"\$bonus1", dgvr.Cells[4].Value.ToString());
		                else
		                    bufReport = Regex.Replace(bufReport, @"\$bonus1", "");

		                int zeit;
		                // The second run starts at column 5 for VK 1 and column 4 otherwise, with
		                // disqualification in column 9 or 7. For VK 1: $zeit2 col 5, $fehler2 col
		                // 6, $bonus2 col 7.
		                if(wk.IndexOf("VK 1")>-1)
		                    zeit = 5;
		                else
		                    zeit = 4;

		                int z;
		                if(wk.IndexOf("VK 1")>-1)
		                    z = 9;
		                else
		                    z = 7;

		                if(dgvr.Cells[z].Value.ToString().Equals(""))
		                    bufReport = Regex.Replace(bufReport, @"\$zeit2", dgvr.Cells[zeit].Value.ToString());
		                else
		                    bufReport = Regex.Replace(bufReport, @"\$zeit2", "dis.");

		                zeit++;
		                bufReport = Regex.Replace(bufReport, @"\$fehler2", dgvr.Cells[zeit].Value.ToString());

		                zeit++;
		                if(wk.IndexOf("VK 1")>-1)
		                    bufReport = Regex.Replace(bufReport, @"\$bonus2", dgvr.Cells[zeit].Value.ToString());
		                else
		                    bufReport = Regex.Replace(bufReport, @"\$bonus2", "");
		            }
		            if(wk.IndexOf("VK")>-1 && wk.IndexOf("Hindernis")>-1) {
		                bufReport = Regex.Replace(bufReport, @"\$zeit1", dgvr.Cells[2].Value.ToString());
		                bufReport = Regex.Replace(bufReport, @"\$fehler1", dgvr.Cells[3].Value.ToString());

		                // Cell 7 marks disqualification for the second run.
		                if(dgvr.Cells[7].Value.ToString().Equals(""))
		                    bufReport = Regex.Replace(bufReport, @"\$zeit2", dgvr.Cells[4].Value.ToString());
		                else
		                    bufReport = Regex.Replace(bufReport, @"\$zeit2", "dis.");

		                bufReport = Regex.Replace(bufReport, @"\$fehler2", dgvr.Cells[5].Value.ToString());
		            }
		            if((wk.IndexOf("Combi")>-1 || wk.IndexOf("Shorty")>-1)) {
		                bufReport = Regex.Replace(bufReport, @"\$zeit1", dgvr.Cells[2].Value.ToString());
		                bufReport = Regex.Replace(bufReport, @"\$fehler1", dgvr.Cells[3].Value.ToString());
		                bufReport = Regex.Replace(bufReport, @"\$zeit2", dgvr.Cells[4].Value.ToString());
		                bufReport = Regex.Replace(bufReport, @"\$fehler2", dgvr.Cells[5].Value.ToString());
		                bufReport = Regex.Replace(bufReport, @"\$fehlst", dgvr.Cells[7].Value.ToString());

		                // For Combi/Shorty, cell 9 marks disqualification and cell 6 holds the
		                // total.
		                if(dgvr.Cells[9].Value.ToString().Equals(""))
		                    bufReport = Regex.Replace(bufReport, @"\$gesamt", dgvr.Cells[6].Value.ToString());
		                else
		                    bufReport = Regex.Replace(bufReport, @"\$gesamt", "dis.");
		            }

		            // pageCount counts rows on the current page. When it reaches repeatR the page
		            // is closed with the footer, its number and a <morepages> marker. With repeatR
		            // 0, every row closes a page.
		            skipped = repeatY + skipped;
		            count = count + repeatX;
		            pageCount++;
		            if(pageCount>=repeatR) {
		                pages++;
		                pageCount = 0;
		                prtDoc.DocumentName = "Ergebnisse "+ wk + " "+pages;
		                report += bufReport+Regex.Replace(pagebreak, @"\$page", pages.ToString())+"<morepages>";
		                // The next page restarts from the header and static section; count is not
		                // reset, so "+x" keeps growing across pages.
		                bufReport = morepages + uwk;
		                skipped = 0;
		            }
		        }
		        // The last, possibly partial, page is numbered here, and its footer is followed by
		        // <lastpage> instead of <morepages>.
		        pages++;

		        bufReport += repebuf;

		        report += bufReport+Regex.Replace(pagebreak, @"\$page", pages.ToString())+"<lastpage>";

		        // The assembled text is handed over in printBuf before the preview opens.
		        printBuf = report;
		        printPreviewDlg.Document = this.prtDoc;
		        printPreviewDlg.ShowDialog();

		        // The OR sets bit value 2 and keeps other bits, for example 1 becomes 3. The flag
		        // is set once the preview dialog closes, and syncMitDB then writes it to the
		        // database.
		        t.getPrintedAttr().setValue(t.getPrintedAttr().intValue() | 2);
		        this.btnPrtIdentListe.Image = this.imageList1.Images[10];
		        t.syncMitDB(dbCon);
            }
        }
    }
}
}
