using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DBFramework;
using LanviTix;

namespace TimeTracker
{
    /// <summary>
    /// Import dialog. The caller sets the caption (lImportTyp), the database folder (dbPath) and
    /// the tournament (turnierId) before it shows the dialog. The first sheet of the chosen Excel
    /// list is read through the Jet OLE DB provider, with the column names of the OMA registration
    /// list: each row with a handler name becomes handler, dog and team of the tournament.
    /// </summary>
    public partial class FormImport : Form
    {
        public static string dbPath = "";
        public static int turnierId = 0;

        public FormImport()
        {
            InitializeComponent();
        }

        private void btnImportDatei_Click(object sender, EventArgs e)
        {
            OpenFileDialog oFDialog = new OpenFileDialog();
            oFDialog.Filter = "Excel|*.xls|allfiles|*.*";
            if (oFDialog.ShowDialog() == DialogResult.OK)
                tbImportDatei.Text = oFDialog.FileName;
        }

        private void tbImportDatei_TextChanged(object sender, EventArgs e)
        {
            btnImportStart.Enabled = File.Exists(tbImportDatei.Text);
        }

        private void btnImportClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnImportStart_Click(object sender, EventArgs e)
        {
            DataTable results = new DataTable();
            OleDbConnection con = null;
            try
            {
                con = new OleDbConnection(
                    @"provider=Microsoft.Jet.OLEDB.4.0; " +
                    @"data source='" + tbImportDatei.Text + " '; " +
                    @"Extended Properties=Excel 8.0;");
                con.Open();
                // Restriction array for the Tables schema: only worksheets ("TABLE").
                DataTable defTable = con.GetOleDbSchemaTable(OleDbSchemaGuid.Tables,
                    new object[] { null, null, null, "TABLE" });
                string tableName = defTable.Rows[0].ItemArray[2].ToString();
                OleDbDataAdapter adapter = new OleDbDataAdapter("select * from [" + tableName + "]", con);
                adapter.Fill(results);
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, lImportTyp.Text);
                return;
            }
            finally
            {
                if (con != null)
                    con.Close();
            }
            int count = importTeams(results);
            MessageBox.Show(count + " Teams importiert.", lImportTyp.Text);
        }

        /// <summary>
        /// Creates or finds handler and dog for every row and enters them as a team in turnierId.
        /// Handlers are found by membership number, dogs by chip, tattoo, Leistungsbuch or
        /// Zuchtbuch number. New teams get the next start numbers after the highest one of the
        /// tournament; a team already entered keeps its number and gets the disciplines of the
        /// row. Returns the number of teams written.
        /// </summary>
        public int importTeams(DataTable results)
        {
            DBConnect dbCon = new DBConnect(dbPath + "\\TimeTracker.sqlite");
            int startnummer = 0;
            foreach (DataRow rr in Team.getTeamsByTurnierId(dbCon, "startnummer asc", turnierId).Rows)
            {
                int nr;
                if (int.TryParse(rr["startnummer"].ToString(), out nr) && nr > startnummer)
                    startnummer = nr;
            }

            int count = 0;
            pbImport.Maximum = Math.Max(results.Rows.Count, 1);
            pbImport.Value = 0;
            pbImport.Visible = true;
            for (int i = 0; i < results.Rows.Count; i++)
            {
                DataRow r = results.Rows[i];
                pbImport.Value = i + 1;
                string vorname = getCell(r, "Starter Vorname");
                string nachname = getCell(r, "Starter Nachname");
                string mitgliedsnr = Regex.Replace(getCell(r, "Starter Mitgliedsnummer"), @"\s", "");
                if (nachname.Equals(""))
                    continue;
                try
                {
                    Hundefuehrer f = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, mitgliedsnr);
                    if (f == null)
                    {
                        f = Hundefuehrer.getNeuenHundefuehrer(dbCon, vorname, nachname, mitgliedsnr);
                        if (f == null)
                            continue;
                        f.getIsFuehrerAttr().setValue(1);
                        f.getVereinAttr().setValue(getCell(r, "Starter Verein"));
                        f.syncMitDB(dbCon);
                        // read back for the generated id
                        f = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, mitgliedsnr);
                    }

                    string chipnr = Regex.Replace(getCell(r, "Hund Chipnummer"), @"\s", "");
                    string tatonr = Regex.Replace(getCell(r, "Hund Tatonummer"), @"\s", "");
                    string lbnr = Regex.Replace(getCell(r, "Hund Leistungsbuchnummer"), @"\s", "");
                    string zbnr = Regex.Replace(getCell(r, "Hund ZB/Reg#-Nr"), @"\s", "");
                    string ident = (!chipnr.Equals("")) ? chipnr :
                        (!tatonr.Equals("")) ? tatonr :
                        (!lbnr.Equals("")) ? lbnr : zbnr;
                    Hund h = Hund.getHundByIdentNr(dbCon, ident);
                    if (h == null)
                    {
                        h = Hund.getNeuenHund(dbCon, getCell(r, "Hund Rufname"), chipnr, tatonr, lbnr, zbnr);
                        if (h == null)
                            continue;
                        h.getBesitzerIdAttr().setValue(f.getHundefuehrerIdAttr().intValue());
                        h.syncMitDB(dbCon);
                        h = Hund.getHundByIdentNr(dbCon, ident);
                    }

                    int hfId = f.getHundefuehrerIdAttr().intValue();
                    int hundeId = h.getHundeIdAttr().intValue();
                    Team t = Team.getNeuesTeam(dbCon, turnierId, hfId, hundeId);
                    if (t == null)
                        t = Team.getTeamByHundefuehrerHundeAndTurnierId(dbCon, hfId, hundeId, turnierId);

                    // Disciplines are found by substring, with the names of the OMA list.
                    string hk = getCell(r, "Disziplinen");
                    t.getVk1Attr().setValue((hk.IndexOf("VK1") > -1) ? 1 : 0);
                    t.getVk2Attr().setValue((hk.IndexOf("VK2") > -1) ? 1 : 0);
                    t.getVk3Attr().setValue((hk.IndexOf("VK3") > -1) ? 1 : 0);
                    t.getDk1Attr().setValue((hk.IndexOf("DK1") > -1) ? 1 : 0);
                    t.getDk2Attr().setValue((hk.IndexOf("DK2") > -1) ? 1 : 0);
                    t.getDk3Attr().setValue((hk.IndexOf("DK3") > -1) ? 1 : 0);
                    t.getGl1Attr().setValue((hk.IndexOf("GL_1000") > -1) ? 1 : 0);
                    t.getGl2Attr().setValue((hk.IndexOf("GL_2000") > -1) ? 1 : 0);
                    t.getGl5Attr().setValue((hk.IndexOf("GL_5000") > -1) ? 1 : 0);
                    t.getHlAttr().setValue((hk.IndexOf("Hindernislauf") > -1) ? 1 : 0);
                    t.getQscAttr().setValue((hk.IndexOf("KO Cup") > -1) ? 1 : 0);
                    t.getCscAttr().setValue((hk.IndexOf("CSC") > -1) ? 1 : 0);
                    t.getShyAttr().setValue((hk.IndexOf("Shorty") > -1) ? 1 : 0);

                    if (t.getStatus() == DBObjekt.STATUS_NEU)
                    {
                        startnummer++;
                        t.getStartnrAttr().setValue(startnummer);
                        t.getStartPosAttr().setValue(startnummer);
                    }
                    t.syncMitDB(dbCon);
                    count++;
                }
                catch (Exception exp)
                {
                    MessageBox.Show(exp.Message, lImportTyp.Text);
                }
            }
            pbImport.Visible = false;
            return count;
        }

        /// <summary>
        /// Cell text of the named column; "" when the sheet has no such column.
        /// </summary>
        private static string getCell(DataRow r, string column)
        {
            return r.Table.Columns.Contains(column) ? r[column].ToString().Trim() : "";
        }
    }
}
