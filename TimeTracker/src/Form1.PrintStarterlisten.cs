/*
 * Handles several Form1 events: printing the start lists and a confirmation report, the selection
 * behaviour of the time text box, moving teams up or down in start order in the team grid, and the
 * manual-start button. Both print handlers set up the shared prtDoc page settings before showing
 * the shared printer dialog prtDlgOrg. After a confirmed print, each one ORs its own bit into the
 * tournament's printed attribute, saves the tournament and changes its button image. The grid
 * handlers decide when the up and down buttons may be used, and swap the start numbers of two
 * neighbouring teams in the database.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DBFramework;
using LanviTix;
using System.Drawing.Printing;
using System.DirectoryServices.ActiveDirectory;
using System.Web.Services.Description;
using System.Drawing.Drawing2D;

namespace TimeTracker
{
    public partial class Form1 : Form
    {
        #region controls

        #endregion

        private void btnPrtStarterlisten_Click(object sender, EventArgs e)
        {
            lastSender = sender;
            // The print options dialog is created on the first click and then reused, so its
            // checkboxes keep their state between openings; the loop below clears them each time.
            if (prtDlg == null)
            {
                prtDlg = new PrintDlg();
            }
            // The same view is filtered again and again below. Each RowFilter assignment replaces
            // the previous filter, so dv.Count always counts only the teams that match the latest
            // filter.
            DataView dv = new DataView(Team.getTeamsByTurnierId(dbCon, "startnummer", turnierId));
            // These instances are created only to get their exact Type. The comparisons below
            // match that type exactly, so a subclass of CheckBox or Panel would not match. The
            // variables are then reused as loop variables.
            CheckBox cb = new CheckBox();
            Type cbType = cb.GetType();
            Panel p = new Panel();
            Type pType = p.GetType();
            // Unchecks every checkbox that sits directly in the start list group box, or one level
            // down inside a panel. Checkboxes nested any deeper are not reached.
            foreach (Control ctrl in prtDlg.gbPrtDlgStarterliste.Controls)
            {
                Type ctrType = ctrl.GetType();
                if (ctrType.Equals(cbType))
                {
                    cb = (CheckBox)ctrl;
                    cb.Checked = false;
                    continue;
                }
                if (ctrType.Equals(pType))
                {
                    p = (Panel)ctrl;
                    foreach (Control ctrl1 in p.Controls)
                        if (ctrl1.GetType().Equals(cbType))
                        {
                            cb = (CheckBox)ctrl1;
                            cb.Checked = false;
                        }
                }
            }
            // canicross holds bit flags: bit 1, bit 2 and bit 4 each enable one checkbox, and the
            // label is enabled when the value is positive. For example, the value 5 sets bits 1
            // and 4, which enables cbPrtDlgCcS and cbPrtDlgCcL but not cbPrtDlgCcK.
            dv.RowFilter = "canicross > 0";
            foreach (DataRowView row in dv)
                if (Convert.ToInt16(row["canicross"].ToString()) > 0)
                {
                    if ((Convert.ToInt16(row["canicross"].ToString()) & 1) > 0)
                        prtDlg.cbPrtDlgCcS.Enabled = true;
                    if ((Convert.ToInt16(row["canicross"].ToString()) & 2) > 0)
                        prtDlg.cbPrtDlgCcK.Enabled = true;
                    if ((Convert.ToInt16(row["canicross"].ToString()) & 4) > 0)
                        prtDlg.cbPrtDlgCcL.Enabled = true;
                    prtDlg.lcc.Enabled = true;
                }
            // Uses the same 1/2/4 bit scheme as the canicross block, applied to the bikejöring
            // checkboxes and their label.
            dv.RowFilter = "bikejöring > 0";
            foreach (DataRowView row in dv)
                if (Convert.ToInt16(row["bikejöring"].ToString()) > 0)
                {
                    if ((Convert.ToInt16(row["bikejöring"].ToString()) & 1) > 0)
                        prtDlg.cbPrtDlgBjS.Enabled = true;
                    if ((Convert.ToInt16(row["bikejöring"].ToString()) & 2) > 0)
                        prtDlg.cbPrtDlgBjK.Enabled = true;
                    if ((Convert.ToInt16(row["bikejöring"].ToString()) & 4) > 0)
                        prtDlg.cbPrtDlgBjL.Enabled = true;
                    prtDlg.lbj.Enabled = true;
                }
            // Uses the same 1/2/4 bit scheme again, for the dogscooter checkboxes and their label.
            dv.RowFilter = "dogscooter > 0";
            foreach (DataRowView row in dv)
                if (Convert.ToInt16(row["dogscooter"].ToString()) > 0)
                {
                    if ((Convert.ToInt16(row["dogscooter"].ToString()) & 1) > 0)
                        prtDlg.cbPrtDlgDsS.Enabled = true;
                    if ((Convert.ToInt16(row["dogscooter"].ToString()) & 2) > 0)
                        prtDlg.cbPrtDlgDsK.Enabled = true;
                    if ((Convert.ToInt16(row["dogscooter"].ToString()) & 4) > 0)
                        prtDlg.cbPrtDlgDsL.Enabled = true;
                    prtDlg.lds.Enabled = true;
                }
            // From here on, each option is enabled when at least one team has a positive value in
            // the matching column. If no team has one, the option is disabled.
            dv.RowFilter = "voa > 0";
            prtDlg.cbPrtDlgVoA.Enabled = dv.Count > 0;
            dv.RowFilter = "vob > 0";
            prtDlg.cbPrtDlgVoB.Enabled = dv.Count > 0;
            dv.RowFilter = "vk1 > 0";
            prtDlg.pPrtDlgVK1.Enabled = dv.Count > 0;
            dv.RowFilter = "vk2 > 0";
            prtDlg.pPrtDlgVK2.Enabled = dv.Count > 0;
            dv.RowFilter = "vk3 > 0";
            prtDlg.pPrtDlgVK3.Enabled = dv.Count > 0;
            dv.RowFilter = "pvk1 > 0";
            prtDlg.pPrtDlgPVK1.Enabled = dv.Count > 0;
            dv.RowFilter = "pvk2 > 0";
            prtDlg.pPrtDlgPVK2.Enabled = dv.Count > 0;
            dv.RowFilter = "pvk3 > 0";
            prtDlg.pPrtDlgPVK3.Enabled = dv.Count > 0;
            // The dk and pdk panels are also hidden when no team is entered, while the vk and pvk
            // panels stay visible but disabled.
            dv.RowFilter = "dk1 > 0";
            prtDlg.pPrtDlgDK1.Enabled = dv.Count > 0;
            prtDlg.pPrtDlgDK1.Visible = dv.Count > 0;
            dv.RowFilter = "dk2 > 0";
            prtDlg.pPrtDlgDK2.Enabled = dv.Count > 0;
            prtDlg.pPrtDlgDK2.Visible = dv.Count > 0;
            dv.RowFilter = "dk3 > 0";
            prtDlg.pPrtDlgDK3.Enabled = dv.Count > 0;
            prtDlg.pPrtDlgDK3.Visible = dv.Count > 0;
            dv.RowFilter = "pdk1 > 0";
            prtDlg.pPrtDlgPDK1.Enabled = dv.Count > 0;
            prtDlg.pPrtDlgPDK1.Visible = dv.Count > 0;
            dv.RowFilter = "pdk2 > 0";
            prtDlg.pPrtDlgPDK2.Enabled = dv.Count > 0;
            prtDlg.pPrtDlgPDK2.Visible = dv.Count > 0;
            dv.RowFilter = "pdk3 > 0";
            prtDlg.pPrtDlgPDK3.Enabled = dv.Count > 0;
            prtDlg.pPrtDlgPDK3.Visible = dv.Count > 0;
            dv.RowFilter = "csc > 0";
            prtDlg.cbPrtDlgCSC.Enabled = dv.Count > 0;
            dv.RowFilter = "shy > 0";
            prtDlg.cbPrtDlgShy.Enabled = dv.Count > 0;
            dv.RowFilter = "hl > 0";
            prtDlg.cbPrtDlgHL.Enabled = dv.Count > 0;
            dv.RowFilter = "qsc > 0";
            prtDlg.cbPrtDlgKoCup.Enabled = dv.Count > 0;
            // A single panel covers all three gl columns, so it is enabled if any one of them has
            // a team.
            dv.RowFilter = "gl1 > 0 or gl2 > 0 or gl5 > 0";
            prtDlg.pPrtDlgGl.Enabled = dv.Count > 0;
            // The dialog gets the connection and tournament id before it is shown, so it can work
            // with this tournament's data.
            prtDlg.dbCon = dbCon;
            prtDlg.turnierId = turnierId;
            prtDlg.gbPrtDlgStarterliste.Visible = true;
            prtDlg.gbPrtDlgLu.Visible = false;
            prtDlgOrg.Document = prtDoc;
            // Printing runs in two steps: first the options dialog, then the printer dialog.
            // Cancelling either one prints nothing and leaves the printed attribute unchanged.
            if (prtDlg.ShowDialog(this) == DialogResult.OK)
            {
                // Margins are in hundredths of an inch, so this sets 0.1 inch on the left and top.
                // MinimumPage and MaximumPage limit the page range the printer dialog will accept
                // to pages 1 through 10.
                prtDoc.DefaultPageSettings.Landscape = true;
                prtDoc.DefaultPageSettings.Margins = new Margins(10, 0, 10, 0);
                prtDoc.PrinterSettings.PrintRange = PrintRange.SomePages;
                prtDoc.PrinterSettings.MinimumPage = 1;
                prtDoc.PrinterSettings.MaximumPage = 10;
                prtDlgOrg.Document = prtDoc;
                if (prtDlgOrg.ShowDialog() == DialogResult.OK)
                {
                    // Takes the copy count chosen in the printer dialog into the document's
                    // settings before any list is printed.
                    prtDoc.DefaultPageSettings.PrinterSettings.Copies = prtDlgOrg.PrinterSettings.Copies;
                    // For each class, the view is first narrowed to that class's teams, then one
                    // printStartlisten call is made for each checked discipline. The lists come
                    // out in the order the calls appear here.
                    dv.RowFilter = "vk1 > 0";
                    if (dv.Count > 0)
                    {
                        if (prtDlg.cbPrtDlgVk1Gehorsam.Checked)
                            printStartlisten(dv, "vk1", "gehorsam");
                        if (prtDlg.cbPrtDlgVk1Huerden.Checked)
                            printStartlisten(dv, "vk1", "hürden");
                        if (prtDlg.cbPrtDlgVk1Slalom.Checked)
                            printStartlisten(dv, "vk1", "slalom");
                        if (prtDlg.cbPrtDlgVk1Hindernis.Checked)
                            printStartlisten(dv, "vk1", "hindernis");
                    }
                    dv.RowFilter = "vk2 > 0";
                    if (dv.Count > 0)
                    {
                        if (prtDlg.cbPrtDlgVk2Gehorsam.Checked)
                            printStartlisten(dv, "vk2", "gehorsam");
                        if (prtDlg.cbPrtDlgVk2Huerden.Checked)
                            printStartlisten(dv, "vk2", "hürden");
                        if (prtDlg.cbPrtDlgVk2Slalom.Checked)
                            printStartlisten(dv, "vk2", "slalom");
                        if (prtDlg.cbPrtDlgVk2Hindernis.Checked)
                            printStartlisten(dv, "vk2", "hindernis");
                    }
                    dv.RowFilter = "vk3 > 0";
                    if (dv.Count > 0)
                    {
                        if (prtDlg.cbPrtDlgVk3Gehorsam.Checked)
                            printStartlisten(dv, "vk3", "gehorsam");
                        if (prtDlg.cbPrtDlgVk3Huerden.Checked)
                            printStartlisten(dv, "vk3", "hürden");
                        if (prtDlg.cbPrtDlgVk3Slalom.Checked)
                            printStartlisten(dv, "vk3", "slalom");
                        if (prtDlg.cbPrtDlgVk3Hindernis.Checked)
                            printStartlisten(dv, "vk3", "hindernis");
                    }
                    dv.RowFilter = "pvk1 > 0";
                    if (dv.Count > 0)
                    {
                        if (prtDlg.cbPrtDlgPVk1Gehorsam.Checked)
                            printStartlisten(dv, "pvk1", "gehorsam");
                        if (prtDlg.cbPrtDlgPVk1Huerden.Checked)
                            printStartlisten(dv, "pvk1", "hürden");
                        if (prtDlg.cbPrtDlgPVk1Slalom.Checked)
                            printStartlisten(dv, "pvk1", "slalom");
                        if (prtDlg.cbPrtDlgPVk1Hindernis.Checked)
                            printStartlisten(dv, "pvk1", "hindernis");
                    }
                    dv.RowFilter = "pvk2 > 0";
                    if (dv.Count > 0)
                    {
                        if (prtDlg.cbPrtDlgPVk2Gehorsam.Checked)
                            printStartlisten(dv, "pvk2", "gehorsam");
                        if (prtDlg.cbPrtDlgPVk2Huerden.Checked)
                            printStartlisten(dv, "pvk2", "hürden");
                        if (prtDlg.cbPrtDlgPVk2Slalom.Checked)
                            printStartlisten(dv, "pvk2", "slalom");
                        if (prtDlg.cbPrtDlgPVk2Hindernis.Checked)
                            printStartlisten(dv, "pvk2", "hindernis");
                    }
                    dv.RowFilter = "pvk3 > 0";
                    if (dv.Count > 0)
                    {
                        if (prtDlg.cbPrtDlgPVk3Gehorsam.Checked)
                            printStartlisten(dv, "pvk3", "gehorsam");
                        if (prtDlg.cbPrtDlgPVk3Huerden.Checked)
                            printStartlisten(dv, "pvk3", "hürden");
                        if (prtDlg.cbPrtDlgPVk3Slalom.Checked)
                            printStartlisten(dv, "pvk3", "slalom");
                        if (prtDlg.cbPrtDlgPVk3Hindernis.Checked)
                            printStartlisten(dv, "pvk3", "hindernis");
                    }
                    // The dk and pdk classes print only three disciplines each. They have no
                    // "gehorsam" list, unlike vk and pvk.
                    dv.RowFilter = "dk1 > 0";
                    if (dv.Count > 0)
                    {
                        if (prtDlg.cbPrtDlgDk1Huerden.Checked)
                            printStartlisten(dv, "dk1", "hürden");
                        if (prtDlg.cbPrtDlgDk1Slalom.Checked)
                            printStartlisten(dv, "dk1", "slalom");
                        if (prtDlg.cbPrtDlgDk1Hindernis.Checked)
                            printStartlisten(dv, "dk1", "hindernis");
                    }
                    dv.RowFilter = "dk2 > 0";
                    if (dv.Count > 0)
                    {
                        if (prtDlg.cbPrtDlgDk2Huerden.Checked)
                            printStartlisten(dv, "dk2", "hürden");
                        if (prtDlg.cbPrtDlgDk2Slalom.Checked)
                            printStartlisten(dv, "dk2", "slalom");
                        if (prtDlg.cbPrtDlgDk2Hindernis.Checked)
                            printStartlisten(dv, "dk2", "hindernis");
                    }
                    dv.RowFilter = "dk3 > 0";
                    if (dv.Count > 0)
                    {
                        if (prtDlg.cbPrtDlgDk3Huerden.Checked)
                            printStartlisten(dv, "dk3", "hürden");
                        if (prtDlg.cbPrtDlgDk3Slalom.Checked)
                            printStartlisten(dv, "dk3", "slalom");
                        if (prtDlg.cbPrtDlgDk3Hindernis.Checked)
                            printStartlisten(dv, "dk3", "hindernis");
                    }
                    dv.RowFilter = "pdk1 > 0";
                    if (dv.Count > 0)
                    {
                        if (prtDlg.cbPrtDlgPDk1Huerden.Checked)
                            printStartlisten(dv, "pdk1", "hürden");
                        if (prtDlg.cbPrtDlgPDk1Slalom.Checked)
                            printStartlisten(dv, "pdk1", "slalom");
                        if (prtDlg.cbPrtDlgPDk1Hindernis.Checked)
                            printStartlisten(dv, "pdk1", "hindernis");
                    }
                    dv.RowFilter = "pdk2 > 0";
                    if (dv.Count > 0)
                    {
                        if (prtDlg.cbPrtDlgPDk2Huerden.Checked)
                            printStartlisten(dv, "pdk2", "hürden");
                        if (prtDlg.cbPrtDlgPDk2Slalom.Checked)
                            printStartlisten(dv, "pdk2", "slalom");
                        if (prtDlg.cbPrtDlgPDk2Hindernis.Checked)
                            printStartlisten(dv, "pdk2", "hindernis");
                    }
                    dv.RowFilter = "pdk3 > 0";
                    if (dv.Count > 0)
                    {
                        if (prtDlg.cbPrtDlgPDk3Huerden.Checked)
                            printStartlisten(dv, "pdk3", "hürden");
                        if (prtDlg.cbPrtDlgPDk3Slalom.Checked)
                            printStartlisten(dv, "pdk3", "slalom");
                        if (prtDlg.cbPrtDlgPDk3Hindernis.Checked)
                            printStartlisten(dv, "pdk3", "hindernis");
                    }
                    // All three gl lists pass the class name "gl" with a distance label. The view
                    // is filtered on gl1, gl2 or gl5, so each list holds only the teams entered
                    // for that distance.
                    dv.RowFilter = "gl1 > 0";
                    if (dv.Count > 0 && prtDlg.cbPrtDlgGl1.Checked)
                        printStartlisten(dv, "gl", "1km");
                    dv.RowFilter = "gl2 > 0";
                    if (dv.Count > 0 && prtDlg.cbPrtDlgGl2.Checked)
                        printStartlisten(dv, "gl", "2km");
                    dv.RowFilter = "gl5 > 0";
                    if (dv.Count > 0 && prtDlg.cbPrtDlgGl5.Checked)
                        printStartlisten(dv, "gl", "5km");
                    dv.RowFilter = "csc > 0";
                    // For csc, shy and qsc the same string is passed as both the class and the
                    // discipline argument.
                    if (dv.Count > 0 && prtDlg.cbPrtDlgCSC.Checked)
                    {
                        string str = "csc";
                        printStartlisten(dv, str, str);
                    }
                    dv.RowFilter = "shy > 0";
                    if (dv.Count > 0 && prtDlg.cbPrtDlgShy.Checked)
                    {
                        string w = "shy";
                        printStartlisten(dv, w, w);
                    }
                    dv.RowFilter = "qsc > 0";
                    if (dv.Count > 0 && prtDlg.cbPrtDlgKoCup.Checked)
                    {
                        string qsc = "qsc";
                        printStartlisten(dv, qsc, qsc);
                    }
                    dv.RowFilter = "hl > 0";
                    if (dv.Count > 0 && prtDlg.cbPrtDlgHL.Checked)
                        printStartlisten(dv, "hl", "Hindernislauf");
                    // Runs after all the lists, whether or not any checkbox was checked. It
                    // reloads the tournament, ORs in 4 while keeping the other bits of the printed
                    // value, saves the change, and sets the button to image 10 of imageList1.
                    Turnier trn = Turnier.getTurnierById(dbCon, turnierId);
                    trn.getPrintedAttr().setValue(trn.getPrintedAttr().intValue() | 4);
                    trn.syncMitDB(dbCon);
                    btnPrtStarterlisten.Image = imageList1.Images[10];
                }
            }
        }

        private void btnPrtPrfLeiter_Click(object sender, EventArgs e)
        {
            // report is reset to null, so the += below yields just the file text. C# treats null
            // as an empty string when concatenating.
            report = null;
            string reportFileName = ReportPath + "best_prfltg.rpc";
            if (File.Exists(reportFileName))
            {
                FileStream rstream = new FileStream(reportFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                StreamReader sreader = new StreamReader(rstream);
                // Lines are joined with no line breaks between them, so the file's text is read as
                // one continuous string.
                bufReport = "";
                if (sreader.Peek() != -1)
                    do
                    {
                        bufReport += sreader.ReadLine();
                    } while (sreader.Peek() != -1);
                sreader.Close();
                rstream.Close();
                prtDoc.DocumentName = "Bestätigung PrfLtg";
                // Unlike the start lists, this report is printed in portrait, with the same
                // margins and page range.
                prtDoc.DefaultPageSettings.Landscape = false;
                prtDoc.DefaultPageSettings.Margins = new Margins(10, 0, 10, 0);
                prtDoc.PrinterSettings.PrintRange = PrintRange.SomePages;
                prtDoc.PrinterSettings.MinimumPage = 1;
                prtDoc.PrinterSettings.MaximumPage = 10;
                prtDlgOrg.Document = prtDoc;
                if (prtDlgOrg.ShowDialog() == DialogResult.OK)
                {
                    Turnier trn = Turnier.getTurnierById(dbCon, turnierId);
                    string vereinName = Verein.getVereinById(dbCon, trn.getVeranstalterIdAttr().intValue()).getVereinAttr().toString();
                    string datum = trn.getDatumAttr().toString();
                    // Changes an eight-digit value into dotted day.month.year form. For example,
                    // "12345678" becomes "78.56.1234". Any text that is not eight digits in a row
                    // is left as it is.
                    datum = Regex.Replace(datum, @"(\d\d\d\d)(\d\d)(\d\d)", "$3.$2.$1");
                    // Fills the $verein and $datum placeholders in the report text. The backslash
                    // makes each $ match literally instead of acting as an anchor.
                    bufReport = Regex.Replace(bufReport, @"\$verein", vereinName);
                    bufReport = Regex.Replace(bufReport, @"\$datum", datum);
                    report += bufReport + "<lastpage>";
                    // The finished text is handed over in printBuf, and the print preview of
                    // prtDoc is opened. The printed bit 128 is set after the preview closes.
                    printBuf = report;
                    printPreviewDlg.Document = prtDoc;
                    printPreviewDlg.ShowDialog();
                    trn.getPrintedAttr().setValue(trn.getPrintedAttr().intValue() | 128);
                    trn.syncMitDB(dbCon);
                    btnPrtPrfLeiter.Image = imageList1.Images[10];
                }
            }
        }

        /// <summary>
        /// Treats the text as three two-character fields that start at positions 0, 3 and 6. After
        /// a digit key (key codes 48–57), a caret at position 2 or 5 jumps to the next field and
        /// selects it. For example, typing two digits into the field at 3 puts the caret at 5,
        /// which then selects positions 6–7.
        /// </summary>
        private void mtbWkTime_KeyUp(object sender, KeyEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // At the start of the text, the first field is selected, so the next keystroke
            // overwrites it.
            if (tb.SelectionStart == 0)
                tb.SelectionLength = 2;
            if (e.KeyValue >= 48 && e.KeyValue <= 57)
            {
                if (tb.SelectionStart == 5)
                {
                    tb.SelectionStart = 6;
                    tb.SelectionLength = 2;
                }
                if (tb.SelectionStart == 2)
                {
                    tb.SelectionStart = 3;
                    tb.SelectionLength = 2;
                }
            }
        }

        /// <summary>
        /// Entering the box always selects the middle field, at positions 3–4.
        /// </summary>
        private void mtbWkTime_Enter(object sender, EventArgs e)
        {
            timeCursorPos = 2;
            TextBox tb = (TextBox)sender;
            tb.SelectionStart = 3;
            tb.SelectionLength = 2;
        }

        /// <summary>
        /// A click also selects the middle field. While gbWkVkLaufe is shown, clicking enables the
        /// save and cancel buttons.
        /// </summary>
        private void mtbWkTime_Click(object sender, EventArgs e)
        {
            timeCursorPos = 3;
            TextBox tb = (TextBox)sender;
            tb.SelectionStart = timeCursorPos;
            tb.SelectionLength = 2;
            if (gbWkVkLaufe.Visible == true)
            {
                btnWkVkSave.Enabled = true;
                btnWkVkAbbruch.Enabled = true;
            }
        }

        private void dgTurTeams_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            DataGridViewColumn c = dgv.SortedColumn;
            dgvSorting = true;
            // The up and down buttons are shown only when the team list selector reads "Turnier",
            // and are hidden for any other choice.
            navTurnierUp.Visible = cbTeamList.Text.Equals("Turnier") ? true : false;
            navTurnierDown.Visible = cbTeamList.Text.Equals("Turnier") ? true : false;
            // With one row or none, the enabled states are left as they were.
            if (dgv.Rows.Count > 1)
            {
                navTurnierDown.Enabled = true;
                // Moving up or down is only allowed while the grid is sorted by "St.Nr.". Under
                // any other sort (or none yet, while the grid is being filled), neighbouring grid
                // rows are not neighbours in start order.
                if (c != null && c.Name.Equals("St.Nr."))
                {
                    // Example: with 5 rows, entering row 0 disables up, and entering row 4
                    // disables down.
                    navTurnierUp.Enabled = e.RowIndex > 0;
                    navTurnierDown.Enabled = e.RowIndex < dgv.Rows.Count - 1;
                }
                else
                {
                    navTurnierUp.Enabled = false;
                    navTurnierDown.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Swaps the start numbers of the selected team and its lower (down) or upper (up)
        /// neighbour. Cells[0] is read as the start number. Example: selected start number 7 at
        /// index 3 with 8 below it; after a down click, the first team has 8 and the other has 7.
        /// </summary>
        private void navTurnierUpDown_Click(object sender, EventArgs e)
        {
            if (sender.Equals(navTurnierDown))
            {
                int idx = dgTurTeams.Rows.IndexOf(dgTurTeams.SelectedRows[0]);
                int startNr = Convert.ToInt32(dgTurTeams.SelectedRows[0].Cells[0].Value.ToString());
                int otherStartNr = Convert.ToInt32(dgTurTeams.Rows[idx + 1].Cells[0].Value.ToString());
                // Both teams are loaded before either one is saved. Once the first team is saved,
                // both teams share a start number in the database, so a lookup by number after
                // that point would no longer find the right team.
                Team t1 = Team.getTeamByStartnummerAndTurnierId(dbCon, startNr, turnierId);
                Team t2 = Team.getTeamByStartnummerAndTurnierId(dbCon, otherStartNr, turnierId);
                t1.getStartnrAttr().setValue(otherStartNr);
                t1.getStartPosAttr().setValue(otherStartNr);
                t1.syncMitDB(dbCon);
                t2.getStartnrAttr().setValue(startNr);
                t2.getStartPosAttr().setValue(startNr);
                t2.syncMitDB(dbCon);
                // After reloading the grid, the row one step below is selected. This is where the
                // moved team lands if the grid is again sorted by start number.
                fillDgViewTeams(null);
                dgTurTeams.Rows[idx + 1].Selected = true;
            }
            if (sender.Equals(navTurnierUp))
            {
                int idx = dgTurTeams.Rows.IndexOf(dgTurTeams.SelectedRows[0]);
                int startNr = Convert.ToInt32(dgTurTeams.SelectedRows[0].Cells[0].Value.ToString());
                int otherStartNr = Convert.ToInt32(dgTurTeams.Rows[idx - 1].Cells[0].Value.ToString());
                Team t1 = Team.getTeamByStartnummerAndTurnierId(dbCon, startNr, turnierId);
                Team t2 = Team.getTeamByStartnummerAndTurnierId(dbCon, otherStartNr, turnierId);
                t1.getStartnrAttr().setValue(otherStartNr);
                t1.getStartPosAttr().setValue(otherStartNr);
                t1.syncMitDB(dbCon);
                t2.getStartnrAttr().setValue(startNr);
                t2.getStartPosAttr().setValue(startNr);
                t2.syncMitDB(dbCon);
                fillDgViewTeams(null);
                dgTurTeams.Rows[idx - 1].Selected = true;
            }
            // Recomputes both buttons from the newly selected row, with no check of the sort
            // column.
            navTurnierUp.Enabled = dgTurTeams.Rows.IndexOf(dgTurTeams.SelectedRows[0]) > 0;
            navTurnierDown.Enabled = dgTurTeams.Rows.IndexOf(dgTurTeams.SelectedRows[0]) < dgTurTeams.Rows.Count - 1;
        }

        private void cbWkDurchgang_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Whenever this selection changes, cbWkStartNr jumps back to its first item, if it has
            // any.
            if (cbWkStartNr.Items.Count > 0)
                cbWkStartNr.SelectedIndex = 0;
        }

        private void btnWkManuell_MouseDown(object sender, MouseEventArgs e)
        {
            // Clears the received flag before dispatching, then picks the action from the button's
            // current caption. A caption that matches none of the four known texts does nothing.
            received = false;
            Button b = (Button)sender;
            if (b.Text.Equals("Start freigeben"))
                button_Click(button12, new EventArgs());
            else if (b.Text.Equals("Manuell starten"))
                button_Click(button11, new EventArgs());
            else if (b.Text.Equals("Manuell stoppen") || b.Text.Equals("Lauf beenden"))
            {
                // The stop and end captions both trigger the same action as "Start freigeben", and
                // then disable this button.
                button_Click(button12, new EventArgs());
                b.Enabled = false;
            }
        }

        private void gbWk_VisibleChanged(object sender, EventArgs e)
        {
        }

        private void btnWkGlSave_click(object sender, EventArgs e)
        {
        }
    }
}
