/*
 * Builds the team overview grid for the current tournament (turnierId), with one block for CSC
 * teams and one for Shorty teams. For each team, it loads the handler and dog of each section
 * member and writes two display rows: handler names, then dog names. While doing so, it writes
 * each member's team id into the team's CSC or SHY result and saves that result through syncMitDB.
 * The finished table is bound to both dgvMannschaften and navMannschaften through one
 * BindingSource. Rows that contain an empty section are coloured red.
 */
using DBFramework;
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using LanviTix;

namespace TimeTracker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Scans the view in its current order and returns the first row whose cscsection equals
        /// section, or null if there is none. Convert.ToInt32 throws on an empty or non-numeric
        /// cscsection value, and the caller's catch block takes that exception.
        /// </summary>
        private DataRowView findCscMemberBySection(DataView dv, int section)
        {
            foreach (DataRowView member in dv)
            {
                if (Convert.ToInt32(member["cscsection"].ToString()) == section)
                {
                    return member;
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the whole grid from the database on every call. Columns 2–4 hold one section
        /// each. Each team takes two table rows, with its start number and name only on the first.
        /// Each block starts with a header row and ends with a blank row.
        /// </summary>
        private void fillDgViewMannschaften()
        {
            DataRow row;
            // Every column is a string column, so "---" placeholders and names can share a column,
            // and header text can go into St.Nr.
            DataTable tabelle = new DataTable("Teams");
            DataColumn column = tabelle.Columns.Add("St.Nr.", System.Type.GetType("System.String"));
            DataTable DTcscTeams = LanviTix.Team.getTeamsForCsc(this.dbCon, turnierId);
            DataTable DTshortyTeams = LanviTix.Team.getTeamsForShy(this.dbCon, turnierId);
            column.AllowDBNull = true;
            column.Unique = false;

            tabelle.Columns.Add("Mannschaft", System.Type.GetType("System.String"));
            tabelle.Columns.Add("Sektion 1", System.Type.GetType("System.String"));
            tabelle.Columns.Add("Sektion 2", System.Type.GetType("System.String"));
            tabelle.Columns.Add("Sektion 3", System.Type.GetType("System.String"));

            ArrayList listHund = new ArrayList();
            ArrayList listHf = new ArrayList();
            listHund = null;
            listHf = null;
            int count;
            row = null;

            // Sorting by start number and then section puts the members of one team next to each
            // other, with section 1 first. The duplicate-team check below depends on that
            // grouping.
            DataView dvcsc = new DataView(DTcscTeams);
            DataView dvshy = new DataView(DTshortyTeams);
            dvcsc.Sort = "startnr_mannschaft, cscsection";
            dvshy.Sort = "startnr_mannschaft, shysection";

            // This row is only used if there are no CSC teams. Otherwise it is replaced before
            // anything is added.
            row = tabelle.NewRow();
            if (dvcsc.Count > 0)
            {
                row[0] = "CSC";
                row[1] = "- Mannschaftsliste";
                tabelle.Rows.Add(row);
                count = 0;
                DataRowView rowcsc = null;
                Hundefuehrer hfcsc = null;
                Hund hundcsc = null;
                string Mannschaft = "";
                int section = 0;
                foreach (DataRowView rowview in dvcsc)
                {

                    // Runs once for every member row, including rows of teams that are skipped
                    // below. If getNewResult returns null, the existing result for that start
                    // number is loaded instead.
                    CSC result = CSC.getNewResult(this.dbCon, turnierId, Convert.ToInt16(rowview["startnr_mannschaft"].ToString()));

                    if (result == null)
                    {
                        result = CSC.getResultByTurnierAndStartNr(this.dbCon, turnierId, Convert.ToInt16(rowview["startnr_mannschaft"].ToString()));
                    }

                    try
                    {

                        string temp = rowview["startnr_mannschaft"].ToString();
                        string temp2 = rowview["cscmannschaft"].ToString();
                        DataView dv = new DataView(DTcscTeams);
                        // Doubling apostrophes keeps the filter expression valid for a team name
                        // such as O'Neil, which becomes 'O''Neil'. The filtered view keeps only
                        // that team's members.
                        dv.RowFilter = "cscmannschaft='" + rowview["cscmannschaft"].ToString().Replace("'", "''") + "'";
                        // Mannschaft holds the last team that was fully processed. Later member
                        // rows of the same team are skipped, but only when they come right after
                        // it in the sort order.
                        if (dv.Count > 0 && !temp2.Equals(Mannschaft))
                        {

                            count = 1;

                            // Slots 1 to 3 match the three section columns. Each pass fills one
                            // slot of listHf and listHund.
                            while (count < 4)
                            {
                                Team tm = null;
                                // Each slot looks up the member whose section equals the slot
                                // number. When no member has that section, section is 0 and the
                                // slot does not overwrite any team id.
                                rowcsc = findCscMemberBySection(dv, count);
                                section = 0;
                                if (rowcsc != null)
                                {
                                    hfcsc = Hundefuehrer.getHundefuehrerById(this.dbCon, Convert.ToInt32(rowcsc["hundefuehrerid"].ToString()));
                                    hundcsc = Hund.getHundById(this.dbCon, Convert.ToInt32(rowcsc["hundeid"].ToString()));
                                    section = Convert.ToInt32(rowcsc["cscsection"].ToString());
                                    // The team id is looked up by handler and tournament. If no
                                    // team is found, the result keeps its current team id for that
                                    // section.
                                    tm = Team.getTeamByHfAndTurnierId(this.dbCon, hfcsc.getHundefuehrerIdAttr().intValue(), turnierId);
                                    if (tm != null)
                                    {
                                        if (section == 1)
                                        {
                                            result.getTeamId1Attr().setValue(tm.getTeamIdAttr().intValue());
                                        }
                                        else if (section == 2)
                                        {
                                            result.getTeamId2Attr().setValue(tm.getTeamIdAttr().intValue());
                                        }
                                        else if (section == 3)
                                        {
                                            result.getTeamId3Attr().setValue(tm.getTeamIdAttr().intValue());
                                        }
                                    }
                                }

                                // The first slot starts a new table row with the start number and
                                // team name, and fresh lists for the three handler and three dog
                                // cells.
                                if (count == 1)
                                {

                                    row = tabelle.NewRow();
                                    row[0] = temp;
                                    row[1] = temp2;
                                    listHund = new ArrayList();
                                    listHf = new ArrayList();

                                }
                                // A slot is filled only when a member with the slot's section was
                                // found; otherwise the slot shows "---".
                                if (count != section)
                                {
                                    listHf.Add("---");
                                    listHund.Add("---");
                                }
                                else
                                {
                                    listHf.Add(hfcsc.getNachnameAttr().toString() + " " + hfcsc.getVornameAttr().toString());
                                    listHund.Add(hundcsc.getNameAttr().toString());
                                }

                                // After the third slot, the handler list becomes one row. The dog
                                // list goes into a second row that has no start number or name.
                                if (count == 3)
                                {

                                    int a;
                                    for (a = 0; a < listHf.Count; a++)
                                    {
                                        row[2 + a] = listHf[a];

                                    }
                                    tabelle.Rows.Add(row);
                                    row = tabelle.NewRow();
                                    int b;
                                    for (b = 0; b < listHund.Count; b++)
                                    {
                                        row[2 + b] = listHund[b];

                                    }
                                    tabelle.Rows.Add(row);

                                }

                                // The result is saved after every slot, so each CSC team is
                                // written three times.
                                result.syncMitDB(this.dbCon);
                                count++;

                            }
                            // This is only reached when all three slots finished. After an
                            // exception, the next member row of the same team processes the team
                            // again.
                            Mannschaft = temp2;
                        }
                    }
                    catch (Exception ex)
                    {
                        string s = ex.ToString();
                    }
                }
                // The blank row separates the CSC block from the Shorty block.
                row = tabelle.NewRow();
                tabelle.Rows.Add(row);
            }

            // Same structure as the CSC block, but with two sections. Handlers are taken by
            // position in the filtered view instead of being looked up by section.
            if (dvshy.Count > 0)
            {
                row = tabelle.NewRow();
                row[0] = "Shorty";
                row[1] = "- Mannschaftsliste";
                tabelle.Rows.Add(row);
                count = 0;
                DataRowView rowshy = null;
                Hundefuehrer hfshy = null;
                Hund hundshy = null;
                string Mannschaft = "";
                int section = 0;

                foreach (DataRowView rowview in dvshy)
                {

                    SHY result = SHY.getNewResult(this.dbCon, turnierId, Convert.ToInt16(rowview["startnr_mannschaft"].ToString()));

                    if (result == null)
                    {
                        result = SHY.getResultByTurnierAndStartNr(this.dbCon, turnierId, Convert.ToInt16(rowview["startnr_mannschaft"].ToString()));
                    }

                    try
                    {

                        string temp = rowview["startnr_mannschaft"].ToString();
                        string temp2 = rowview["shymannschaft"].ToString();
                        DataView dv = new DataView(DTshortyTeams);
                        // The filtered view has no Sort, so dv[count - 1] follows the order of the
                        // underlying table, not the sorted dvshy order.
                        dv.RowFilter = "shymannschaft='" + rowview["shymannschaft"].ToString().Replace("'", "''") + "'";
                        if (dv.Count > 0 && !temp2.Equals(Mannschaft))
                        {

                            count = 1;

                            while (count < 4)
                            {
                                Team tm = null;
                                // Slot count uses the count-th member of the team, if there is
                                // one. That member fills the slot only when its shysection equals
                                // count.
                                if (count < dv.Count + 1)
                                {
                                    rowshy = dv[count - 1];
                                    hfshy = Hundefuehrer.getHundefuehrerById(this.dbCon, Convert.ToInt32(rowshy["hundefuehrerid"].ToString()));
                                    hundshy = Hund.getHundById(this.dbCon, Convert.ToInt32(rowshy["hundeid"].ToString()));
                                    // section is not reset between slots, so a slot with no member
                                    // keeps the previous slot's section and member. Example: a
                                    // one-member team whose member has section 2 shows "---" under
                                    // Sektion 1 and then that member under Sektion 2.
                                    section = Convert.ToInt32(rowshy["shysection"].ToString());
                                    tm = Team.getTeamByHfAndTurnierId(this.dbCon, hfshy.getHundefuehrerIdAttr().intValue(), turnierId);
                                    if (tm != null)
                                    {
                                        // Only sections 1 and 2 set a team id here, even when a
                                        // third member is loaded in slot 3.
                                        if (section == 1)
                                        {
                                            result.getTeamId1Attr().setValue(tm.getTeamIdAttr().intValue());
                                        }
                                        else if (section == 2)
                                        {
                                            result.getTeamId2Attr().setValue(tm.getTeamIdAttr().intValue());
                                        }                                        
                                    }
                                }

                                if (count == 1)
                                {

                                    row = tabelle.NewRow();
                                    row[0] = temp;
                                    row[1] = temp2;
                                    listHund = new ArrayList();
                                    listHf = new ArrayList();

                                }
                                if (count != section)
                                {
                                    listHf.Add("---");
                                    listHund.Add("---");
                                }
                                else
                                {
                                    listHf.Add(hfshy.getNachnameAttr().toString() + " " + hfshy.getVornameAttr().toString());
                                    listHund.Add(hundshy.getNameAttr().toString());
                                }

                                // Both rows are written after the second slot, so only Sektion 1
                                // and Sektion 2 are filled. Sektion 3 stays DBNull for Shorty
                                // rows. The value added in slot 3 is never copied into a row.
                                if (count == 2)
                                {

                                    int a;
                                    for (a = 0; a < listHf.Count; a++)
                                    {
                                        row[2 + a] = listHf[a];
                                    }

                                    tabelle.Rows.Add(row);
                                    row = tabelle.NewRow();
                                    int b;
                                    for (b = 0; b < listHund.Count; b++)
                                    {
                                        row[2 + b] = listHund[b];

                                    }
                                    tabelle.Rows.Add(row);

                                }

                                // The loop still runs a third slot, so each Shorty result is saved
                                // three times, the same as for CSC.
                                result.syncMitDB(this.dbCon);
                                count++;

                            }
                            Mannschaft = temp2;
                        }
                    }
                    catch (Exception ex)
                    {
                        string s = ex.ToString();
                    }
                }
                row = tabelle.NewRow();
                tabelle.Rows.Add(row);
            }
            // The grid and the navigator share one BindingSource over the table's DefaultView, so
            // moving in the navigator moves the grid's current row.
            BindingSource bsmannschaften = new BindingSource();
            DataSet dset = new DataSet();
            dset.Tables.Add(tabelle);
            bsmannschaften.DataSource = dset.Tables[0].DefaultView;
            this.navMannschaften.BindingSource = bsmannschaften;
            this.dgvMannschaften.DataSource = bsmannschaften;
            // Columns 0–4 are set by index. This assumes the grid generated its columns in the
            // table's order: St.Nr., Mannschaft, Sektion 1–3.
            this.dgvMannschaften.Columns[0].MinimumWidth = 45;
            this.dgvMannschaften.Columns[0].Width = 45;
            this.dgvMannschaften.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.dgvMannschaften.Columns[1].MinimumWidth = 150;
            this.dgvMannschaften.Columns[1].Width = 150;
            this.dgvMannschaften.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.dgvMannschaften.Columns[2].MinimumWidth = 150;
            this.dgvMannschaften.Columns[2].Width = 150;
            this.dgvMannschaften.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.dgvMannschaften.Columns[3].MinimumWidth = 150;
            this.dgvMannschaften.Columns[3].Width = 150;
            this.dgvMannschaften.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.dgvMannschaften.Columns[4].MinimumWidth = 150;
            this.dgvMannschaften.Columns[4].Width = 150;
            this.dgvMannschaften.Columns[4].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;

            // A row turns red when any of its section cells is "---". Both the handler row and the
            // dog row of an incomplete team turn red, because a missing slot puts "---" into both
            // lists. DBNull cells in header, blank and Shorty Sektion 3 rows become "" through
            // ToString and do not match.
            foreach (DataGridViewRow row2 in this.dgvMannschaften.Rows)
            {

                if (row2.Cells["Sektion 1"].Value.ToString().Equals("---") || row2.Cells["Sektion 2"].Value.ToString().Equals("---") || row2.Cells["Sektion 3"].Value.ToString().Equals("---"))
                {
                    Color color = Color.Red;

                    row2.DefaultCellStyle.ForeColor = color;

                }

            }

        }
    }
}
