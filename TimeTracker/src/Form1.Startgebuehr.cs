/*
 * Sizes grid columns, exports the result-entry grid to an Excel workbook, works out a team's start
 * and extra fees, seeds per-tournament fee rows and opens the team import dialog. Fee work reads
 * rows from the Gebuehr table through the shared dbCon for the current turnierId. setStartgebuehr
 * sums amounts for the ticked discipline and extra boxes and writes the result back to the Team
 * record. rbTeamErmaessigt_Click copies default fee rows (tournament id 0) into the current
 * tournament and then refreshes the fee grid. The export builds its table layout from the grid's
 * column headers and writes each row through Jet OLE DB.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using System.Data.SQLite;

using DBFramework;
using LanviTix;
using System.Data.OleDb;


namespace TimeTracker
{
    public partial class Form1 : Form
    {
        private void dgvMannschaften_Resize(object sender, EventArgs e)
        {
 			// Width beyond a fixed 600 pixels is shared equally by four columns on top of their
 			// minimum widths, e.g. width 1000 gives (1000 - 600) / 4 = 100 extra per column; below
 			// 600 the share is negative.
 			int w = System.Convert.ToInt16((dgvMannschaften.Width - 600)/4);
			if(dgvMannschaften.ColumnCount > 3)
			{
				 // startnummer
				dgvMannschaften.Columns[1].Width = dgvMannschaften.Columns[1].MinimumWidth + w;
				 // vorname
				dgvMannschaften.Columns[2].Width = dgvMannschaften.Columns[2].MinimumWidth + w;
				 // nachname
				dgvMannschaften.Columns[3].Width = dgvMannschaften.Columns[3].MinimumWidth + w;
				 // ort
				dgvMannschaften.Columns[4].Width = dgvMannschaften.Columns[4].MinimumWidth + w;
			}
        }
        private void dgvHfListe_Resize(object sender, EventArgs e)
        {
			// The grid is taken from sender rather than a field, so this handler works for any
			// grid with at least four columns.
			DataGridView dgv = (DataGridView)sender;
 			// Same split as above with 540 reserved pixels, e.g. a 940-pixel grid gives 100 extra
 			// to each of the first four columns.
 			int w = System.Convert.ToInt16((dgv.Width - 540)/4);
            dgv.Columns[0].Width = dgv.Columns[0].MinimumWidth + w;
            dgv.Columns[1].Width = dgv.Columns[1].MinimumWidth + w;
            dgv.Columns[2].Width = dgv.Columns[2].MinimumWidth + w;
            dgv.Columns[3].Width = dgv.Columns[3].MinimumWidth + w;
        }
        private void dgvHundeListe_Resize(object sender, EventArgs e)
        {
			// Five columns share the width beyond 530 pixels, e.g. width 1030 gives (1030 - 530) /
			// 5 = 100 extra each.
			int w = System.Convert.ToInt16((dgvHundeListe.Width - 530)/5);
			if(dgvHundeListe.ColumnCount > 0)
			{
				 // Pos
				dgvHundeListe.Columns[0].Width = dgvHundeListe.Columns[0].MinimumWidth + w;
				 // Startnummer
				dgvHundeListe.Columns[1].Width = dgvHundeListe.Columns[1].MinimumWidth + w;
				 // Hundename
				dgvHundeListe.Columns[2].Width = dgvHundeListe.Columns[2].MinimumWidth + w;
				 // Vorname
				dgvHundeListe.Columns[3].Width = dgvHundeListe.Columns[3].MinimumWidth + w;
				 // Nachname
				dgvHundeListe.Columns[4].Width = dgvHundeListe.Columns[4].MinimumWidth + w;
			}
        }
        private void tsBtnWkListExport_Click(object sender, EventArgs e)
        {    
			SaveFileDialog sSFD = null;
			string fieldDefinition = "";
			string fieldNames = "";
			string sInsertStr = "";
			int i, j;

	        sSFD = new SaveFileDialog();

            sSFD.InitialDirectory = ExportPath;
            sSFD.Filter = "Alle Dateien (*.*)|*.*|Excel (*.xls)|*.xls|Excel V8.0 (*.xlsx)|*.xslx";
            // The suggested file name carries the selected discipline, while FilterIndex 1 shows
            // all files.
            sSFD.FileName = "Ergebnisliste " + cbWkDisziplin.Text + ".xls";
			sSFD.FilterIndex = 1;

			Regex reg = new Regex(@"\s+");

			string sDisName = reg.Replace(cbWkDisziplin.Text, "");
			fieldDefinition = "";
			fieldNames = "";
			sInsertStr = "";

            if (sSFD.ShowDialog() == DialogResult.OK)
            {
				string sSavePathName = sSFD.FileName;
				// An existing file is removed first, so the provider writes a new workbook instead
				// of adding to the old one.
				if (File.Exists(sSavePathName))
                {
                    File.Delete(sSavePathName);
                }
				// Extended Properties "Excel 8.0" makes Jet treat the file as an .xls workbook
				// whose sheets act as tables.
				OleDbConnection excel_con = new OleDbConnection(
					"provider=Microsoft.Jet.OLEDB.4.0; " +
					"data source='" + sSavePathName + " '; " +
					"Extended Properties=Excel 8.0;");

				// Column definitions and the insert column list are both built from the header
				// texts in grid order. Dis-Grund and Team become char(80), every other column
				// char(8); e.g. headers "Pos" and "Team" give "[Pos] char(8),[Team] char(80)".
				foreach(DataGridViewColumn Column in dgvListenEingabe.Columns)
				{
					if(!fieldDefinition.Equals(""))
						fieldDefinition += ",";

					fieldDefinition += "[" + Column.HeaderText;
					if(Column.HeaderText.Equals("Dis-Grund") || Column.HeaderText.Equals("Team"))
						fieldDefinition += "] char(80)";
					else
						fieldDefinition += "] char(8)";

					if(!fieldNames.Equals(""))
						fieldNames += ",";
					fieldNames += "[" + Column.HeaderText + "]";
				}

				// These patterns are regular expressions, so each "." matches any character;
				// "[St.Nr.] char(8)" becomes "[Startnummer] char(8)".
				fieldDefinition = Regex.Replace(fieldDefinition, "St.Nr.", "Startnummer");
				fieldDefinition = Regex.Replace(fieldDefinition, "Leinenf.", "Leinenführung");
				fieldDefinition = Regex.Replace(fieldDefinition, "Dis/Abbr.", "Dis");

				// The same renames must hit the insert column list, or its names would not match
				// the created table.
				fieldNames = Regex.Replace(fieldNames, "St.Nr.", "Startnummer");
				fieldNames = Regex.Replace(fieldNames, "Leinenf.", "Leinenführung");
				fieldNames = Regex.Replace(fieldNames, "Dis/Abbr.", "Dis");

				try 
				{
                    excel_con.Open();
					// Creates the sheet Ergebnisliste with one column per grid column.
					OleDbCommand create_table_cmd  = new OleDbCommand("CREATE TABLE Ergebnisliste (" + fieldDefinition + ")",excel_con);
					create_table_cmd.ExecuteNonQuery();
					for (i = 0; i < dgvListenEingabe.Rows.Count; i++)
					{
						// The grid's blank new-row placeholder is not exported.
						if (dgvListenEingabe.Rows[i].IsNewRow)
							continue;
						sInsertStr = "";
						List<string> values = new List<string>();
						// One "?" per column, e.g. three columns give "?,?,?"; Convert.ToString
						// turns a null cell value into an empty string.
						for (j = 0; j < dgvListenEingabe.ColumnCount; j++)
						{
							if(!sInsertStr.Equals(""))
								sInsertStr += ",";

							sInsertStr += "?";
							values.Add(System.Convert.ToString(dgvListenEingabe.Rows[i].Cells[j].Value));
						}
						// OLE DB parameters are positional, so they must be added in the same
						// column order as the placeholders; the "?" names are not used for
						// matching.
						create_table_cmd  = new OleDbCommand("INSERT INTO Ergebnisliste (" + fieldNames + ") Values(" + sInsertStr + ")",excel_con);
						foreach (string value in values)
							create_table_cmd.Parameters.AddWithValue("?", value);
						create_table_cmd.ExecuteNonQuery();
					}
					// The connection is closed before startExcel so the written workbook can be
					// opened.
					excel_con.Close();
				    
                    startExcel(sSFD.FileName);
				}
				catch(Exception eee)
				{
					// Any failure while creating or filling the sheet ends the export with the
					// error message; rows inserted before the failure stay in the file.
					excel_con.Close();
					MessageBox.Show(eee.Message);
				}
			}
        }
        /// <summary>
        /// Fees come from the current tournament's table; if it has no rows, the default table
        /// under id 0 is used instead.
        /// </summary>
        private void setStartgebuehr()
        {
            DataTable dt = Gebuehr.getGebuehrenTabelle(dbCon, turnierId);
            if (dt.Rows.Count == 0)
                dt = Gebuehr.getGebuehrenTabelle(dbCon, 0);

            string disciplin;
            float startGebuehr = 0;
            float sonstigesGebuehr = 0;

            foreach (DataRow dr in dt.Rows)
            {
                // Convert.ToSingle parses with the current culture and throws on text that is not
                // a number, which would end the whole calculation.
                float standardgebuehr = (float)System.Convert.ToSingle(dr["standard"].ToString());
                float ermaessigtgebuehr = (float)System.Convert.ToSingle(dr["ermaessigt"].ToString());

                disciplin = dr["disziplin"].ToString();
                // Each fee row is counted at most once here, because the checks are OR-ed. The
                // three CaniCross boxes all match any row containing "CaniCross": with one such
                // row priced 10, ticking both CCS and CCK still adds 10, not 20.
                if ((cbNTeamVK1.Checked && disciplin.Equals("VK1"))
                    || (cbNTeamVK2.Checked && disciplin.Equals("VK2"))
                    || (cbNTeamVK3.Checked && disciplin.Equals("VK3"))
                    || (cbNTeamPVk1.Checked && disciplin.Equals("P/VK1"))
                    || (cbNTeamPVk2.Checked && disciplin.Equals("P/VK2"))
                    || (cbNTeamPVk3.Checked && disciplin.Equals("P/VK3"))
                    || (cbNTeamDK1.Checked && disciplin.Equals("DK1"))
                    || (cbNTeamDK2.Checked && disciplin.Equals("DK2"))
                    || (cbNTeamDK3.Checked && disciplin.Equals("DK3"))
                    || (cbNTeamPDK1.Checked && disciplin.Equals("P/DK1"))
                    || (cbNTeamPDK2.Checked && disciplin.Equals("P/DK2"))
                    || (cbNTeamPDK3.Checked && disciplin.Equals("P/DK3"))
                    || (cbNTeamCCS.Checked && disciplin.IndexOf("CaniCross") > -1)
                    || (cbNTeamCCK.Checked && disciplin.IndexOf("CaniCross") > -1)
                    || (cbNTeamCCL.Checked && disciplin.IndexOf("CaniCross") > -1)
                    || (cbNTeamBJS.Checked && disciplin.IndexOf("BikeJöring") > -1)
                    || (cbNTeamBJK.Checked && disciplin.IndexOf("BikeJöring") > -1)
                    || (cbNTeamBJL.Checked && disciplin.IndexOf("BikeJöring") > -1)
                    || (cbNTeamDSS.Checked && disciplin.IndexOf("DogScooter") > -1)
                    || (cbNTeamDSK.Checked && disciplin.IndexOf("DogScooter") > -1)
                    || (cbNTeamDSL.Checked && disciplin.IndexOf("DogScooter") > -1)
                    || (cbNTeamG1.Checked && disciplin.IndexOf("1 km") > -1)
                    || (cbNTeamG2.Checked && disciplin.IndexOf("2 km") > -1)
                    || (cbNTeamG5.Checked && disciplin.IndexOf("5 km") > -1)
                    || (cbNTeamSVk.Checked && disciplin.IndexOf("Sprint Vierkampf") > -1)
                    || (cbNTeamVoA.Checked && disciplin.Equals("Vorprüfung Teil A"))
                    || (cbNTeamVoB.Checked && disciplin.Equals("Vorprüfung Teil B"))
                    || (cbNTeamHL.Checked && disciplin.IndexOf("Hindernis") > -1)
                    || (cbNTeamQSC.Checked && disciplin.Equals("KO-Cup"))
                  )
                {
                    // One reduced flag decides for every matching row whether the reduced or the
                    // standard amount is added.
                    if(cbTeamErmaessigt.Checked)
                        startGebuehr += (float)ermaessigtgebuehr;
                    else
                        startGebuehr += (float)standardgebuehr;
                }
                // This is a separate check, not an else, so one row can add to both the start sum
                // and the extras sum.
                if ((cbTeamMobil.Checked && disciplin.IndexOf("Mobil") > -1)
                    || (cbTeamZelt.Checked && disciplin.IndexOf("Zelt") > -1)
                    || (cbTeamSonstiges.Checked && disciplin.IndexOf("Sonst") > -1)
                    )
                {
                    if (cbTeamErmaessigt.Checked)
                        sonstigesGebuehr += (float)ermaessigtgebuehr;
                    else
                        sonstigesGebuehr += (float)standardgebuehr;
                }
            }
            // Both totals are shown with two decimals in the current culture, e.g. 12.5 becomes
            // "12.50" or "12,50".
            tbTeamStartgebuehr.Text = string.Format("{0:f2}", startGebuehr);
            tbTeamSonstGebuehr.Text = string.Format("{0:f2}", sonstigesGebuehr);

            // The team is found by the start number shown in the label; a label that is not a
            // number makes Convert.ToInt16 throw.
            Team t = Team.getTeamByStartnummerAndTurnierId(dbCon, (int)System.Convert.ToInt16(lTeamStartnr.Text), turnierId);
            if (t != null)
            {
                // Stored are the reduced flag, the start fee as its displayed text, and the three
                // extras as 0/1 flags; the extras total itself is not stored.
                t.getErmaessigtAttr().setValue(cbTeamErmaessigt.Checked ? (int)1 : (int)0);
                t.getGebuehrAttr().setValue(tbTeamStartgebuehr.Text);
                t.getGebuehr1Attr().setValue(cbTeamMobil.Checked ? (int)1 : (int)0);
                t.getGebuehr2Attr().setValue(cbTeamZelt.Checked ? (int)1 : (int)0);
                t.getGebuehr3Attr().setValue(cbTeamSonstiges.Checked ? (int)1 : (int)0);
                t.syncMitDB(dbCon);
            }
        }
        private void rbTeamErmaessigt_Click(object sender, EventArgs e)
        {
            // Only the tournament-fees button triggers the copy; any other sender just refreshes
            // the grid at the end.
            if (sender.Equals(rbExtrasTurnierGebuehren))
            {
                rbExtrasAllgebuehren.Checked = false;
                DataTable dt = Gebuehr.getGebuehrenTabelle(dbCon, 0);

                string disciplin;

                DataView dv = new DataView(dt);
                // Default fee rows are visited in gebuehrid order, so new fee entries are created
                // in that order.
                dv.Sort = "gebuehrid";

                Turnier t = LanviTix.Turnier.getTurnierById(dbCon, turnierId);
                if (t != null)
                {
                    // A discipline counts as held at this tournament when its attribute value is
                    // above zero.
                    bool VK1 = t.getVk1Attr().intValue() > 0;
                    bool VK2 = t.getVk2Attr().intValue() > 0;
                    bool VK3 = t.getVk3Attr().intValue() > 0;
                    bool SVk = t.getSVkAttr().intValue() > 0;
                    bool PVk1 = t.getPVk1Attr().intValue() > 0;
                    bool PVk2 = t.getPVk2Attr().intValue() > 0;
                    bool PVk3 = t.getPVk3Attr().intValue() > 0;
                    bool DK1 = t.getDk1Attr().intValue() > 0;
                    bool DK2 = t.getDk2Attr().intValue() > 0;
                    bool DK3 = t.getDk3Attr().intValue() > 0;
                    bool PDK1 = t.getPDk1Attr().intValue() > 0;
                    bool PDK2 = t.getPDk2Attr().intValue() > 0;
                    bool PDK3 = t.getPDk3Attr().intValue() > 0;
                    bool Gl1 = t.getGl1Attr().intValue() > 0;
                    bool Gl2 = t.getGl2Attr().intValue() > 0;
                    bool Gl5 = t.getGl5Attr().intValue() > 0;
                    bool Shy = t.getShyAttr().intValue() > 0;
                    bool CSC = t.getCscAttr().intValue() > 0;
                    bool HL = t.getHlAttr().intValue() > 0;
                    bool QSC = t.getQscAttr().intValue() > 0;
                    bool VoA = t.getVoAAttr().intValue() > 0;
                    bool VoB = t.getVoBAttr().intValue() > 0;
                    bool CC = t.getCcAttr().intValue() > 0;
                    bool BJ = t.getBjAttr().intValue() > 0;
                    bool DS = t.getDsAttr().intValue() > 0;

                    foreach (DataRowView dr in dv)
                    {
                        disciplin = dr["disziplin"].ToString();

                        // Held disciplines match by name, CaniCross, BikeJöring and DogScooter by
                        // substring, while Camping Mobil, Camping Zelt and Sonstiges are copied
                        // for every tournament.
                        if ((VK1 && disciplin.Equals("VK1"))
                            || (VK2 && disciplin.Equals("VK2"))
                            || (VK3 && disciplin.Equals("VK3"))
                            || (PVk1 && disciplin.Equals("P/VK1"))
                            || (SVk && disciplin.Equals("Sprint Vierkampf"))
                            || (PVk2 && disciplin.Equals("P/VK2"))
                            || (PVk3 && disciplin.Equals("P/VK3"))
                            || (DK1 && disciplin.Equals("DK1"))
                            || (DK2 && disciplin.Equals("DK2"))
                            || (DK3 && disciplin.Equals("DK3"))
                            || (PDK1 && disciplin.Equals("P/DK1"))
                            || (PDK2 && disciplin.Equals("P/DK2"))
                            || (PDK3 && disciplin.Equals("P/DK3"))
                            || (CSC && disciplin.Equals("CSC"))
                            || (Shy && disciplin.Equals("Shorty"))
                            || (VoA && disciplin.Equals("Vorprüfung Teil A"))
                            || (VoB && disciplin.Equals("Vorprüfung Teil B"))
                            || (HL && disciplin.Equals("Hindernislauf"))
                            || (QSC && disciplin.Equals("KO-Cup"))
                            || (CC && disciplin.IndexOf("CaniCross") > -1)
                            || (BJ && disciplin.IndexOf("BikeJöring") > -1)
                            || (DS && disciplin.IndexOf("DogScooter") > -1)
                            || (Gl1 && disciplin.Equals("Geländelauf 1 km"))
                            || (Gl2 && disciplin.Equals("Geländelauf 2 km"))
                            || (Gl5 && disciplin.Equals("Geländelauf 5 km"))
                            || disciplin.Equals("Camping Mobil")
                            || disciplin.Equals("Camping Zelt")
                            || disciplin.Equals("Sonstiges")
                          )
                        {
                            // A null result from getNeueGebuehr skips the row; otherwise the
                            // default standard and reduced amounts are copied in and saved.
                            Gebuehr g = Gebuehr.getNeueGebuehr(dbCon, dr["disziplin"].ToString(), turnierId);
                            if (g != null)
                            {
                                g.getStandardAttr().setValue((float)System.Convert.ToSingle(dr["standard"].ToString()));
                                g.getErmaessigtAttr().setValue((float)System.Convert.ToSingle(dr["ermaessigt"].ToString()));
                                g.syncMitDB(dbCon);
                            }
                        }
                    }
                }
            }
            // Redraws the fee grid so it shows the tournament's fees after any copying.
            fillGebuehrenDataGrid(dgvExtrasStartgebuehr);
        }

        /// <summary>
        /// dbPath and turnierId are static on FormImport, so they are set before Show and apply to
        /// every instance; the dialog is modeless and this method returns at once.
        /// </summary>
        private void tSBtnTeamsImport_Click(object sender, EventArgs e)
        {
            FormImport fimp = new FormImport();
            fimp.lImportTyp.Text = "Teams aus Excelliste importieren";
            FormImport.dbPath = DBPath;
            FormImport.turnierId = turnierId;
            fimp.Show();
        }
    }
}
