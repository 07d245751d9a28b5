using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using DBFramework;
using LanviTix;

namespace TimeTracker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Print button of the options panel: the Meldescheine of the teams chosen by start number,
        /// discipline and squad, two cards (meldeschein.rpc) per page, into the print preview. The
        /// other printouts of the panel have no template and print nothing.
        /// </summary>
        private void btnPrtOptPrint_Click(object sender, EventArgs e)
        {
            String template = ReportPath + "meldeschein.rpc";
            pPrtOptions.Visible = false;
            if (!gbPrtOptions.Text.Equals("Druckoptionen Meldescheine") || !File.Exists(template))
                return;

            StreamReader sr = new StreamReader(new FileStream(template, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            String card = "";
            while (sr.Peek() != -1)
                card += sr.ReadLine();
            sr.Close();

            // "Alle" (or no text) names no discipline; a discipline filters by its team column.
            WkDesc wd = WkDesc.getWkDescByLongName(dbCon, cbPrtOptDsz.Text);
            String wk = (wd != null) ? wd.getShortNameAttr().toString() : "";
            DataView dv = new DataView(Team.getTeamsByTurnierId(dbCon, "startnummer asc", turnierId));
            report = "";
            int cards = 0;
            foreach (DataRowView drv in dv)
            {
                if ((!cbPrtOptStartNr.Text.Equals("") && !cbPrtOptStartNr.Text.Equals(drv["startnummer"].ToString())) ||
                    (dv.Table.Columns.Contains(wk) && Convert.ToInt16(drv[wk].ToString()) == 0) ||
                    (!cbPrtOptMs.Text.Equals("") && !cbPrtOptMs.Text.Equals(drv["cscmannschaft"].ToString()) && !cbPrtOptMs.Text.Equals(drv["shymannschaft"].ToString())))
                    continue;
                cards++;
                report += ((cards % 2 == 1 && cards > 1) ? "<morepages>" : "") + "<card><cardinpage>" + (2 - cards % 2) + "</cardinpage>"
                    + replaceReportVars(drv, card, false) + "</card>";
            }
            report += "<lastpage>";

            prtDoc.DefaultPageSettings.Landscape = false;
            prtDoc.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(10, 0, 10, 0);
            prtDoc.DocumentName = "Meldescheine";
            printBuf = report;
            printPreviewDlg.Document = prtDoc;
            printPreviewDlg.ShowDialog();

            Turnier t = Turnier.getTurnierById(dbCon, turnierId);
            t.getPrintedAttr().setValue(t.getPrintedAttr().intValue() | 32);
            btnPrtMeldekarten.Image = imageList1.Images[10];
            t.syncMitDB(dbCon);
        }
    }
}
