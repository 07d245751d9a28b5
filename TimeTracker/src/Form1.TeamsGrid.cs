/*
 * Fills the main form's tournament team grids and its per-team CSC/SHY section panels from the
 * current tournament's team data (turnierId over dbCon). fillDgViewTeams turns each source team
 * row into a display row holding a start number, a joined handler name, a dog name and an
 * X-or-blank mark per discipline flag. It binds that table to dgTurTeams and navTurnier, and only
 * when it loads the teams itself does it also rebuild the short list shown in dgvTeamsListe and
 * navTeams. It then hides the discipline columns the tournament does not use, widens the handler
 * column to take up the freed space, refills the start-number combo box and moves the list
 * selection back to the chosen team. setCscAndShySections shows which sections of a team's CSC or
 * SHY group other teams already hold and locks those choices, or resets both panels when the team
 * is in neither.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using LanviTix;
using DBFramework;

namespace TimeTracker
{
	public partial class Form1 : System.Windows.Forms.Form
	{
        /// <summary>
        /// Pass null to reload the tournament's teams ordered by start number and rebuild the short
        /// list too, or pass a loaded table to refresh only dgTurTeams. A passed table must hold
        /// the start number in item 0, two name parts in items 1 and 2, the dog name in item 3 and
        /// 21 flag values in items 4 to 24, matching the columns built below.
        /// </summary>
        private void fillDgViewTeams(DataTable allTeams)
        {
            // Set only when allTeams is null; it decides whether tabHf gets its name columns, is
            // filled and is bound to dgvTeamsListe.
            bool loadHfListe = false;
            // The start number is read here, before cbTeamStartnr is cleared and refilled near the
            // end, so the selection can be restored afterwards; an empty box gives null, and
            // non-numeric text makes Convert.ToInt32 throw.
            Team            startNrTeam = (Convert.ToString(cbTeamStartnr.Text).Equals("")) ? null:Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbTeamStartnr.Text), turnierId);
            // If the box gave no team, fall back to the number kept in startNrChanged; it is reset
            // to empty so the fallback applies to one refresh only.
            if((startNrTeam == null) && (!Convert.ToString(startNrChanged).Equals(""))) {
                startNrTeam = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(startNrChanged), turnierId);
                startNrChanged = "";
            }

			//
			// create DataTable with Teams 
			//
            DataTable   tabTurTeams    = new DataTable("Teams");
            // St.Nr. is Int32 so the Sort call below orders it numerically (2 before 10);
            // duplicate numbers are allowed because Unique is false.
            DataColumn  tabTur_StrtNrCol = tabTurTeams.Columns.Add("St.Nr.", Type.GetType("System.Int32"));
            tabTur_StrtNrCol.AllowDBNull = true;
            tabTur_StrtNrCol.Unique = false;
            tabTurTeams.Columns.Add("Hundeführer", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("Hund", Type.GetType("System.String"));
            // GL1 to VoB are 21 flag columns in the order of source items 4 to 24; their indexes 3
            // to 23 are what the visibility and width code below addresses, so adding or moving a
            // column here shifts all of those indexes.
            tabTurTeams.Columns.Add("GL1", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("GL2", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("GL5", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("VK1", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("VK2", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("VK3", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("DK1", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("DK2", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("DK3", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("CSC", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("KO", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("SHY", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("HL", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("PVK1", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("PVK2", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("PVK3", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("CC", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("BJ", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("DS", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("VoA", Type.GetType("System.String"));
            tabTurTeams.Columns.Add("VoB", Type.GetType("System.String"));

            // tabHf gets only its St.Nr. column up front; the two name columns are added only when
            // the teams are loaded here, otherwise the table stays unused.
            DataTable   tabHf = new DataTable("Teams");
            DataColumn  tabHf_StrtNrCol = tabHf.Columns.Add("St.Nr.", Type.GetType("System.Int32"));

            if ( allTeams == null) {
                // Loaded sorted by start number; the row positions found for lastNrIndex below are
                // applied to dgvTeamsListe, which is filled from these same rows.
                allTeams = Team.getTeamlistView(dbCon, "", "team.startnummer ASC", turnierId);

                // Unlike the main table's St.Nr. column, this one rejects DBNull.
                tabHf_StrtNrCol.AllowDBNull = false;
                tabHf_StrtNrCol.Unique = false;
                tabHf.Columns.Add("Hundeführer", Type.GetType("System.String"));
                tabHf.Columns.Add("Hund", Type.GetType("System.String"));

                loadHfListe = true;
            }

            pBarLoadTurnier.Value = 0;
            // Maximum is derived from the row count (20 teams give 41); the loop advances Value by
            // one per row and the bar is hidden again at the end.
            pBarLoadTurnier.Maximum = (allTeams != null) ? allTeams.Rows.Count * 2 + 1 : 1;
            pBarLoadTurnier.Visible = ((allTeams != null) ? true : false);

            // Each source row yields one row in tabTurTeams and, when loadHfListe is set, one in
            // tabHf as well.
            foreach (DataRow row in allTeams.Rows)
            {
                pBarLoadTurnier.Value = pBarLoadTurnier.Value + 1;

                if (loadHfListe) {
                    //
                    // create row for Hf-Liste
                    //
                    DataRow drHfRow = tabHf.NewRow();
                    // The start number goes through its text to Int32, so an empty or non-numeric
                    // value throws here.
                    drHfRow[0] = Convert.ToInt32(row.ItemArray[0].ToString());
                    // Items 1 and 2 are joined with a comma and a space to form the handler column
                    // text.
                    drHfRow[1] = row.ItemArray[1].ToString() + ", " 
                                + row.ItemArray[2].ToString();
                    drHfRow[2] = row.ItemArray[3].ToString();
                    tabHf.Rows.Add(drHfRow);
                }

                //
                // create row for turnierTeams
                //
                DataRow drTurRow = tabTurTeams.NewRow();
                drTurRow[0] = Convert.ToInt32(row.ItemArray[0].ToString());
                drTurRow[1] = row.ItemArray[1].ToString() + ", " 
                            + row.ItemArray[2].ToString();
                drTurRow[2] = row.ItemArray[3].ToString();
                // A flag shows "X" unless its text is exactly "0"; so 1, 2 or any other value, and
                // also DBNull, whose text is empty, all show "X".
                drTurRow[3] = (row.ItemArray[4].ToString().Equals("0")) ? "" : "X";
                drTurRow[4] = (row.ItemArray[5].ToString().Equals("0")) ? "" : "X";
                drTurRow[5] = (row.ItemArray[6].ToString().Equals("0")) ? "" : "X";
                drTurRow[6] = (row.ItemArray[7].ToString().Equals("0")) ? "" : "X";
                drTurRow[7] = (row.ItemArray[8].ToString().Equals("0")) ? "" : "X";
                drTurRow[8] = (row.ItemArray[9].ToString().Equals("0")) ? "" : "X";
                drTurRow[9] = (row.ItemArray[10].ToString().Equals("0")) ? "" : "X";
                drTurRow[10] = (row.ItemArray[11].ToString().Equals("0")) ? "" : "X";
                drTurRow[11] = (row.ItemArray[12].ToString().Equals("0")) ? "" : "X";
                drTurRow[12] = (row.ItemArray[13].ToString().Equals("0")) ? "" : "X";
                drTurRow[13] = (row.ItemArray[14].ToString().Equals("0")) ? "" : "X";
                drTurRow[14] = (row.ItemArray[15].ToString().Equals("0")) ? "" : "X";
                drTurRow[15] = (row.ItemArray[16].ToString().Equals("0")) ? "" : "X";
                drTurRow[16] = (row.ItemArray[17].ToString().Equals("0")) ? "" : "X";
                drTurRow[17] = (row.ItemArray[18].ToString().Equals("0")) ? "" : "X";
                drTurRow[18] = (row.ItemArray[19].ToString().Equals("0")) ? "" : "X";
                drTurRow[19] = (row.ItemArray[20].ToString().Equals("0")) ? "" : "X";
                drTurRow[20] = (row.ItemArray[21].ToString().Equals("0")) ? "" : "X";
                drTurRow[21] = (row.ItemArray[22].ToString().Equals("0")) ? "" : "X";
                drTurRow[22] = (row.ItemArray[23].ToString().Equals("0")) ? "" : "X";
                drTurRow[23] = (row.ItemArray[24].ToString().Equals("0")) ? "" : "X";
                tabTurTeams.Rows.Add(drTurRow);
            }

            //
            // load teams to startnummer-ComboBox
            //
    		if(loadHfListe) {
                // navTeams and dgvTeamsListe share this BindingSource, so moving in the navigator
                // moves the grid's current row and the other way round.
                BindingSource   teamListe = new BindingSource();
                DataSet         dsetHf = new DataSet();

                dsetHf.Tables.Add(tabHf);
                // Binding the DefaultView lets the grid sort the view without reordering tabHf
                // itself.
                teamListe.DataSource = dsetHf.Tables[0].DefaultView;
      			navTeams.BindingSource = teamListe;
                dgvTeamsListe.DataSource = teamListe;

                dgvTeamsListe.Columns[0].Width = 45;                                    // St.Nr.
                dgvTeamsListe.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                dgvTeamsListe.Columns[1].Width = 180;                                   // Hf.Name
                dgvTeamsListe.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                dgvTeamsListe.Columns[2].Width = 100;                                   // Hundname
                dgvTeamsListe.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            }

			// A new BindingSource and DataSet are made on each call, so dgTurTeams and navTurnier
			// always show this call's table.
			BindingSource   teamsTurnier = new BindingSource();
			DataSet         dsetTeams = new DataSet();

            dsetTeams.Tables.Add(tabTurTeams);
			teamsTurnier.DataSource = dsetTeams.Tables[0].DefaultView;
			navTurnier.BindingSource = teamsTurnier;
			dgTurTeams.DataSource = teamsTurnier;

            //
            // modify dataGridView
            //
            Turnier     turnier = Turnier.getTurnierById(dbCon, turnierId);
            // Each visible discipline column takes 35 of these pixels; whatever remains is given
            // to the handler column further down.
            int         tabWidth = 385;     // width of dgTurTeams (without St.Nr.- and HF.-Column)

            // Every column is first made visible so its final state comes only from this
            // tournament's checks below.
            foreach(DataGridViewColumn col in dgTurTeams.Columns) {
                col.Visible = true;
            }

            if ( turnier != null) {
                // Each check hides its column when the attribute is 0 and otherwise subtracts that
                // column's 35 pixels; the column index, not the order of the checks, ties an
                // attribute to a column, e.g. Vk1 to 6 and Dk1 to 9.
                if(turnier.getGl1Attr().intValue() == 0) {
                    dgTurTeams.Columns[3].Visible = false;
                }else
                    tabWidth = tabWidth - 35;
                if(turnier.getGl2Attr().intValue() == 0) {
                    dgTurTeams.Columns[4].Visible = false;
                }else
                    tabWidth = tabWidth - 35;
                if(turnier.getGl5Attr().intValue() == 0) {
                    dgTurTeams.Columns[5].Visible = false;
                }else
                    tabWidth = tabWidth - 35;

                if(turnier.getDk1Attr().intValue() == 0) {
                    dgTurTeams.Columns[9].Visible = false;
                }else
                    tabWidth = tabWidth - 35;
                if(turnier.getDk2Attr().intValue() == 0) {
                    dgTurTeams.Columns[10].Visible = false;
                }else
                    tabWidth = tabWidth - 35;
                if(turnier.getDk3Attr().intValue() == 0) {
                    dgTurTeams.Columns[11].Visible = false;
                }else
                    tabWidth = tabWidth - 35;

                if(turnier.getVk1Attr().intValue() == 0) {
                    dgTurTeams.Columns[6].Visible = false;
                }else
                    tabWidth = tabWidth - 35;
                if(turnier.getVk2Attr().intValue() == 0) {
                    dgTurTeams.Columns[7].Visible = false;
                }else
                    tabWidth = tabWidth - 35;
                if(turnier.getVk3Attr().intValue() == 0) {
                    dgTurTeams.Columns[8].Visible = false;
                }else
                    tabWidth = tabWidth - 35;

                if(turnier.getShyAttr().intValue() == 0) {
                    dgTurTeams.Columns[14].Visible = false;
                }else
                    tabWidth = tabWidth - 35;
                if(turnier.getCscAttr().intValue() == 0) {
                    dgTurTeams.Columns[12].Visible = false;
                }else
                    tabWidth = tabWidth - 35;
                // The Qsc attribute controls column 13, which is headed KO.
                if(turnier.getQscAttr().intValue() == 0) {
                    dgTurTeams.Columns[13].Visible = false;
                }else
                    tabWidth = tabWidth - 35;

                if(turnier.getHlAttr().intValue() == 0) {
                    dgTurTeams.Columns[15].Visible = false;
                }else
                    tabWidth = tabWidth - 35;

                if(turnier.getPVk1Attr().intValue() == 0) {
                    dgTurTeams.Columns[16].Visible = false;
                }else
                    tabWidth = tabWidth - 35;
                if(turnier.getPVk2Attr().intValue() == 0) {
                    dgTurTeams.Columns[17].Visible = false;
                }else
                    tabWidth = tabWidth - 35;
                if(turnier.getPVk3Attr().intValue() == 0) {
                    dgTurTeams.Columns[18].Visible = false;
                }else
                    tabWidth = tabWidth - 35;

                if(turnier.getVoAAttr().intValue() == 0) {
                    dgTurTeams.Columns[22].Visible = false;
                }else
                    tabWidth = tabWidth - 35;
                if(turnier.getVoBAttr().intValue() == 0) {
                    dgTurTeams.Columns[23].Visible = false;
                }else
                    tabWidth = tabWidth - 35;

                // Only the low three bits of CC, BJ and DS decide: 5 (binary 101) shows the
                // column, while 8 gives 8 & 0x07 = 0 and hides it.
                if((turnier.getCcAttr().intValue() & 0x07) == 0) {
                    dgTurTeams.Columns[19].Visible = false;
                }else
                    tabWidth = tabWidth - 35;
                if((turnier.getBjAttr().intValue() & 0x07) == 0) {
                    dgTurTeams.Columns[20].Visible = false;
                }else
                    tabWidth = tabWidth - 35;
                if((turnier.getDsAttr().intValue() & 0x07) == 0) {
                    dgTurTeams.Columns[21].Visible = false;
                }else
                    tabWidth = tabWidth - 35;
            }
            // There are 21 optional columns, so turning on more than 11 drives tabWidth negative
            // (12 shown: 385 - 420 = -35); it is clamped to 0 and the handler column keeps only
            // the scrollbar allowance.
            if (tabWidth < 0)
                tabWidth = 0;           // protect against minus      

            // Checks whether the rows fill the area below the headers: first row height times the
            // table's row count against grid height minus header height. If they do, 103 is used
            // instead of 120, leaving 17 pixels for the vertical scrollbar; an empty grid always
            // gets 120.
            int spaceForVertScrollBar = (dgTurTeams.Rows.Count != 0 && dgTurTeams.Rows[0].Height * tabTurTeams.Rows.Count >= dgTurTeams.Height - dgTurTeams.ColumnHeadersHeight) ?        // see if vertical-Scrollbar is visible
                                        103 : 120;
            // Example: a tournament using only GL1, VK1 and DK1 gives tabWidth 385 - 105 = 280,
            // and with no scrollbar the handler column gets 280 + 120 = 400 pixels.
            int spaceForHfNameColumn = spaceForVertScrollBar + tabWidth;

            // MinimumWidth is set together with Width so a column cannot be dragged narrower than
            // its computed size.
            dgTurTeams.Columns[0].MinimumWidth = 45;                                    // St.Nr.
            dgTurTeams.Columns[0].Width = 45;
            dgTurTeams.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			// The handler column takes the space of the hidden discipline columns, so while
			// tabWidth is not clamped the visible columns add up to 45 + 78 + 120 + 385 = 628
			// pixels, or 611 with the scrollbar allowance.
			dgTurTeams.Columns[1].MinimumWidth = spaceForHfNameColumn;                  // Hf.Name
			dgTurTeams.Columns[1].Width = spaceForHfNameColumn;
            dgTurTeams.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dgTurTeams.Columns[2].MinimumWidth = 78;                                    // Hundname
			dgTurTeams.Columns[2].Width = 78;
            dgTurTeams.Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			// Hidden discipline columns still get their widths set, so any of them appears at 35
			// pixels once shown.
			dgTurTeams.Columns[3].MinimumWidth = 35;                                    // GL1
			dgTurTeams.Columns[3].Width = 35;
            dgTurTeams.Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgTurTeams.Columns[4].MinimumWidth = 35;                                    // GL2
			dgTurTeams.Columns[4].Width = 35;
            dgTurTeams.Columns[4].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgTurTeams.Columns[5].MinimumWidth = 35;                                    // GL5
			dgTurTeams.Columns[5].Width = 35;
            dgTurTeams.Columns[5].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgTurTeams.Columns[6].MinimumWidth = 35;                                    // VK1
			dgTurTeams.Columns[6].Width = 35;
            dgTurTeams.Columns[6].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgTurTeams.Columns[7].MinimumWidth = 35;                                    // VK2
			dgTurTeams.Columns[7].Width = 35;
            dgTurTeams.Columns[7].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgTurTeams.Columns[8].MinimumWidth = 35;                                    // VK3
			dgTurTeams.Columns[8].Width = 35;
            dgTurTeams.Columns[8].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgTurTeams.Columns[9].MinimumWidth = 35;                                    // DK1
			dgTurTeams.Columns[9].Width = 35;
            dgTurTeams.Columns[9].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgTurTeams.Columns[10].MinimumWidth = 35;                                   // DK2
			dgTurTeams.Columns[10].Width = 35;
            dgTurTeams.Columns[10].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgTurTeams.Columns[11].MinimumWidth = 35;                                   // DK3
			dgTurTeams.Columns[11].Width = 35;
            dgTurTeams.Columns[11].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

			dgTurTeams.Columns[12].MinimumWidth = 35;                                   // CSC
			dgTurTeams.Columns[12].Width = 35;
            dgTurTeams.Columns[12].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgTurTeams.Columns[13].MinimumWidth = 35;                                   // KO
			dgTurTeams.Columns[13].Width = 35;
            dgTurTeams.Columns[13].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgTurTeams.Columns[14].MinimumWidth = 35;                                   // SHY
			dgTurTeams.Columns[14].Width = 35;
            dgTurTeams.Columns[14].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

			dgTurTeams.Columns[15].MinimumWidth = 35;                                   // HL
			dgTurTeams.Columns[15].Width = 35;
            dgTurTeams.Columns[15].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

			dgTurTeams.Columns[16].MinimumWidth = 35;                                   // PVK1
			dgTurTeams.Columns[16].Width = 35;
            dgTurTeams.Columns[16].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgTurTeams.Columns[17].MinimumWidth = 35;                                   // PVK2
			dgTurTeams.Columns[17].Width = 35;
            dgTurTeams.Columns[17].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgTurTeams.Columns[18].MinimumWidth = 35;                                   // PVK3
			dgTurTeams.Columns[18].Width = 35;
            dgTurTeams.Columns[18].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

			dgTurTeams.Columns[19].MinimumWidth = 35;                                   // CC
			dgTurTeams.Columns[19].Width = 35;
            dgTurTeams.Columns[19].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgTurTeams.Columns[20].MinimumWidth = 35;                                   // BJ
			dgTurTeams.Columns[20].Width = 35;
            dgTurTeams.Columns[20].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgTurTeams.Columns[21].MinimumWidth = 35;                                   // DS
			dgTurTeams.Columns[21].Width = 35;
            dgTurTeams.Columns[21].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

			dgTurTeams.Columns[22].MinimumWidth = 35;                                   // VoA
			dgTurTeams.Columns[22].Width = 35;
            dgTurTeams.Columns[22].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dgTurTeams.Columns[23].MinimumWidth = 35;                                   // VoB
			dgTurTeams.Columns[23].Width = 35;
            dgTurTeams.Columns[23].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // Sorting on the Int32 St.Nr. column orders the rows numerically, whatever order
            // allTeams came in.
            dgTurTeams.Sort(dgTurTeams.Columns[0], ListSortDirection.Ascending);
            // The count comes from the source rows, the same set shown in dgTurTeams.
            lTurnierTeamsCnt.Text = String.Format("{0}", allTeams.Rows.Count);

            //
            // insert startNrs until 10 after lastNr
            //
            cbTeamStartnr.Items.Clear();
            // Offers start numbers from 1 up to the team count plus 9, e.g. 25 teams give "1" to
            // "34"; the range follows the number of rows, not the highest start number in use.
            for(int startnr = 1; startnr < allTeams.Rows.Count + 10; startnr++) {
                cbTeamStartnr.Items.Add(Convert.ToString(startnr));
            }

            //
            // if startnr changed in user dialog
            //
            int lastNrIndex = 0;
            // A value of 0 means there is no team to restore; the loop below then stops at once
            // and leaves index 0.
            int searchedNr = (startNrTeam != null) ? startNrTeam.getStartnrAttr().intValue() : 0;
            // Counts the rows of allTeams that come before the one with the searched start number;
            // the count is used as a row position in dgvTeamsListe, so it relies on that grid
            // listing the teams in the same order as allTeams.
            foreach(DataRow row in allTeams.Rows) {
                if(Convert.ToInt32(row.ItemArray[0].ToString()) == searchedNr)
                    break;
                if(searchedNr == 0)
                    break;
                lastNrIndex++;
            }

            if(dgvTeamsListe.Rows.Count > 0) {
                // Setting CurrentCell moves the shared BindingSource, so navTeams follows the
                // restored selection.
                dgvTeamsListe.CurrentCell = dgvTeamsListe[0,lastNrIndex];
                // btnAuswertung and btnWettkampf are enabled only when dgTurTeams has rows, and
                // are left as they were when dgvTeamsListe is empty.
                btnAuswertung.Enabled = dgTurTeams.Rows.Count > 0 ? true : false;
                btnWettkampf.Enabled = dgTurTeams.Rows.Count > 0 ? true : false;

                // With no team to restore, the combo box selects its first entry, "1".
                if(startNrTeam == null)
                    cbTeamStartnr.SelectedIndex = 0;
            }

            // The bar is shown only during a refresh and is always hidden here, whatever value it
            // reached.
            pBarLoadTurnier.Visible = false;
        }

        /// <summary>
        /// With CSC attribute 1 the CSC branch runs, and it wins even if SHY is also 1; otherwise
        /// SHY attribute 1 runs the SHY branch; any other team, or null, resets both panels.
        /// </summary>
        private void setCscAndShySections(Team team)
        {
            if(team != null && team.getCscAttr().intValue() == 1) {
                gbTeamCsc.Enabled = true;
                // The group name is written to the text box first because the query below reads it
                // back from tbTeamCscMannschaft.Text.
                tbTeamCscMannschaft.Text = team.getCscMannschaftAttr().toString();

                // Section values 1 to 3 check the matching radio button; any other value leaves
                // all three unchecked.
                rbTeamCscSek1.Checked = (team.getCscSectionAttr().intValue() == 1) ? true:false;
                rbTeamCscSek2.Checked = (team.getCscSectionAttr().intValue() == 2) ? true:false;
                rbTeamCscSek3.Checked = (team.getCscSectionAttr().intValue() == 3) ? true:false;

                // Each team of the group writes its handler and dog names to the labels of the
                // section it holds and disables that section's radio button, so a taken section
                // cannot be picked again. Labels and buttons of sections that no row holds keep
                // the state they had before this call.
                DataTable tabTeams = Team.getTeamsOfCscMannschaft(dbCon, tbTeamCscMannschaft.Text, turnierId);
                if(tabTeams != null && tabTeams.Rows.Count > 0) {
                    foreach(DataRow rowTeam in tabTeams.Rows) {
                        // Handler and dog are loaded one at a time from the ids in each row, so
                        // every group member costs two more lookups.
                        int id_hfer = Convert.ToInt32(rowTeam["hundefuehrerid"].ToString());
                        int id_hund = Convert.ToInt32(rowTeam["hundeid"].ToString());
                        Hundefuehrer hfer = Hundefuehrer.getHundefuehrerById(dbCon, id_hfer);
                        Hund hund = Hund.getHundById(dbCon, id_hund);

                        // Sections are matched by their text "1", "2" or "3"; any other value
                        // fills no label.
                        if(rowTeam["cscsection"].ToString().Equals("1")) {
                            lTeamCscSek1HfName.Text = hfer.getNachnameAttr().toString() + ", " + hfer.getVornameAttr().toString();
                            lTeamCscSek1HundName.Text = hund.getNameAttr().toString();
                            rbTeamCscSek1.Enabled = false;
                        }
                        if(rowTeam["cscsection"].ToString().Equals("2")) {
                            lTeamCscSek2HfName.Text = hfer.getNachnameAttr().toString() + ", " + hfer.getVornameAttr().toString();
                            lTeamCscSek2HundName.Text = hund.getNameAttr().toString();
                            rbTeamCscSek2.Enabled = false;
                        }
                        if(rowTeam["cscsection"].ToString().Equals("3")) {
                            lTeamCscSek3HfName.Text = hfer.getNachnameAttr().toString() + ", " + hfer.getVornameAttr().toString();
                            lTeamCscSek3HundName.Text = hund.getNameAttr().toString();
                            rbTeamCscSek3.Enabled = false;
                        }

                        // The same CSC group rows also fill the SHY labels from their shysection,
                        // although gbTeamShy is not enabled in this branch.
                        if(rowTeam["shysection"].ToString().Equals("1")) {
                            lTeamShySek1HfName.Text = hfer.getNachnameAttr().toString() + ", " + hfer.getVornameAttr().toString();
                            lTeamShySek1HundName.Text = hund.getNameAttr().toString();
                            rbTeamShySek1.Enabled = false;
                        }
                        if(rowTeam["shysection"].ToString().Equals("2")) {
                            lTeamShySek2HfName.Text = hfer.getNachnameAttr().toString() + ", " + hfer.getVornameAttr().toString();
                            lTeamShySek2HundName.Text = hund.getNameAttr().toString();
                            rbTeamShySek2.Enabled = false;
                        }
                    }
                }
            }else if(team != null && team.getShyAttr().intValue() == 1) {
                // SHY has only two sections, so only two radio buttons and two label pairs are
                // used.
                gbTeamShy.Enabled = true;
                tbTeamShyMannschaft.Text = team.getShyMannschaftAttr().toString();
                rbTeamShySek1.Checked = (team.getShySectionAttr().intValue() == 1) ? true:false;
                rbTeamShySek2.Checked = (team.getShySectionAttr().intValue() == 2) ? true:false;

                // As in the CSC branch, the query reads the group name back from the text box set
                // just above, and each held section gets its names and a disabled button.
                DataTable tabTeams = Team.getTeamsOfShyMannschaft(dbCon, tbTeamShyMannschaft.Text, turnierId);
                if(tabTeams != null && tabTeams.Rows.Count > 0) {
                    foreach(DataRow rowTeam in tabTeams.Rows) {
                        int id_hfer = Convert.ToInt32(rowTeam["hundefuehrerid"].ToString());
                        int id_hund = Convert.ToInt32(rowTeam["hundeid"].ToString());
                        Hundefuehrer hfer = Hundefuehrer.getHundefuehrerById(dbCon, id_hfer);
                        Hund hund = Hund.getHundById(dbCon, id_hund);

                        if(rowTeam["shysection"].ToString().Equals("1")) {
                            lTeamShySek1HfName.Text = hfer.getNachnameAttr().toString() + ", " + hfer.getVornameAttr().toString();
                            lTeamShySek1HundName.Text = hund.getNameAttr().toString();
                            rbTeamShySek1.Enabled = false;
                        }
                        if(rowTeam["shysection"].ToString().Equals("2")) {
                            lTeamShySek2HfName.Text = hfer.getNachnameAttr().toString() + ", " + hfer.getVornameAttr().toString();
                            lTeamShySek2HundName.Text = hund.getNameAttr().toString();
                            rbTeamShySek2.Enabled = false;
                        }
                    }
                }
            }else {
                // Only this branch clears the names and re-enables and unchecks every section,
                // undoing the locks set by the branches above; gbTeamCsc and gbTeamShy are not
                // disabled here.
                lTeamCscSek1HfName.Text = "";
                lTeamCscSek2HfName.Text = "";
                lTeamCscSek3HfName.Text = "";
                lTeamCscSek1HundName.Text = "";
                lTeamCscSek2HundName.Text = "";
                lTeamCscSek3HundName.Text = "";
                rbTeamCscSek1.Enabled = true;
                rbTeamCscSek2.Enabled = true;
                rbTeamCscSek3.Enabled = true;
                rbTeamCscSek1.Checked = false;
                rbTeamCscSek2.Checked = false;
                rbTeamCscSek3.Checked = false;
                lTeamShySek1HfName.Text = "";
                lTeamShySek2HfName.Text = "";
                lTeamShySek1HundName.Text = "";
                lTeamShySek2HundName.Text = "";
                rbTeamShySek1.Enabled = true;
                rbTeamShySek2.Enabled = true;
                rbTeamShySek1.Checked = false;
                rbTeamShySek2.Checked = false;
            }
        }
    }
}
