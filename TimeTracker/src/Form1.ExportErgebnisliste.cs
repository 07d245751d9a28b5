/*
 * Exports the result list of the selected evaluation tab to a new Excel worksheet through the Jet
 * OLE DB provider, and prepares the print-options panel for several print buttons. The export
 * handler picks a result table and a fixed column list per discipline, then adds the result
 * table's own columns to that list. It creates the sheet with CREATE TABLE and writes one INSERT
 * per result row, looking up team, handler and dog records for the text columns. Every text value
 * placed in those SQL strings goes through escapeSql. The print handler fills the discipline,
 * start-number and team combo boxes from the tournament's data before it shows the options panel.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Drawing.Printing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DBFramework;
using LanviTix;

namespace TimeTracker
{
    public partial class Form1 : Form
    {
        #region Events

        /// <summary>
        /// Makes a value fit inside a single-quoted SQL literal by doubling each apostrophe, so
        /// "O'Neil" becomes "O''Neil"; null gives an empty string.
        /// </summary>
        private static string escapeSql(string text)
        {
            return (text == null) ? ("") : (text.Replace("'", "''"));
        }

        /// <summary>
        /// Builds the sheet layout before the save dialog, because fields and fieldnames are grown
        /// from the result columns afterwards. The INSERT values are then assembled in exactly the
        /// same column order.
        /// </summary>
        private void btnExpWkEl_Click(object sender, EventArgs e)
        {
            string liste = null;
            string values = null;
            DataTable result = null;
            string tabname = null;
            // Base layout for single-team disciplines. The [VK] column holds the category label
            // and is renamed per discipline by the regex replacements below. Every column is a
            // char type, so points and times reach the sheet as text.
            string fields = "[Start-Nr] char(3)," +
                "[Team] char(80)," +
                "[Verein] char(80)," +
                "[Hf-Nachname] char(80)," +
                "[Hf-Vorname] char(80)," +
                "[Hund-Name] char(80)," +
                "[VK] char(3)," +
                "[Geschlecht] char(1)";
            string fieldnames = "[Start-Nr],[Team],[Verein],[Hf-Nachname],[Hf-Vorname],[Hund-Name],[VK],[Geschlecht]";

            Hundefuehrer hf = null;
            Team team = null;
            Hund hund = null;
            SaveFileDialog fd = new SaveFileDialog();
            fd.InitialDirectory = ExportPath;
            fd.Filter = "Alle Dateien (*.*)|*.*|Excel (*.xls)|*.xls|Excel V8.0 (*.xlsx)|*.xslx";
            fd.FilterIndex = 1;

            // These flags control the choice of result table, the column filter and the per-row
            // value builder, so all three must agree on the selected tab.
            bool isVK = tabAuswertung.SelectedTab.Equals(tabAuswVk);
            bool isHL = tabAuswertung.SelectedTab.Equals(tabAuswHl);
            bool isSVK = tabAuswertung.SelectedTab.Equals(tabAuswSVk);
            bool isGL = tabAuswertung.SelectedTab.Equals(tabAuswGl);
            bool isCC = tabAuswertung.SelectedTab.Equals(tabAuswCaniCross);
            bool isBJ = tabAuswertung.SelectedTab.Equals(tabAuswBikeJoering);
            bool isDS = tabAuswertung.SelectedTab.Equals(tabAuswDogScooter);
            bool isDK = tabAuswertung.SelectedTab.Equals(tabAuswDreikampf);
            
            if (isVK)
            {
                fd.FileName = "Ergebnisliste VK.xls";
                result = VK.getVkResultsByTurnierId(dbCon, "teamid", turnierId, 0);  // alles incl. SprintVierkampf
                tabname = (isSVK) ? ("Sprint Vierkampf") : ("Vierkampf");
            }
            else if (isDK)
            {
                fd.FileName = "Ergebnisliste DK.xls";
                result = DK.getDkResultsByTurnierId(dbCon, "teamid", turnierId, 0);
                tabname = "Dreikampf";
                // Only the [VK] header contains "VK", so this renames just the category column to
                // [DK].
                fields = Regex.Replace(fields, "VK", "DK");
                fieldnames = Regex.Replace(fieldnames, "VK", "DK");
            }
            else if (isSVK)
            {
                fd.FileName = "Ergebnisliste Sprint-Vierkampf.xls";
                result = VK.getVkResultsByTurnierId(dbCon, "teamid", turnierId, 4);
                tabname = "SprintVierkampf";
            }
            else if (isGL || isCC || isBJ || isDS)
            {
                // For example, the CaniCross tab yields "ErgebnislisteCaniCross.xls" and a sheet
                // named CaniCross.
                fd.FileName = "Ergebnisliste" + ((isGL) ? ("Geländelauf") : ((isCC) ? ("CaniCross") : ((isBJ) ? ("BikeJoering") : ("DogScooter")))) + ".xls";
                result = GL.getResultsByTurnierId(dbCon, "teamid", turnierId);
                tabname = (isGL) ? ("GL") : ((isCC) ? ("CaniCross") : ((isBJ) ? ("BikeJoering") : ("DogScooter")));
                fields = Regex.Replace(fields, "VK", (isGL) ? ("GL") : ((isCC) ? ("CaniCross") : ((isBJ) ? ("BikeJoering") : ("DogScooter"))));
                fieldnames = Regex.Replace(fieldnames, "VK", (isGL) ? ("GL") : ((isCC) ? ("CaniCross") : ((isBJ) ? ("BikeJoering") : ("DogScooter"))));
            }
            else if (isHL)
            {
                // Hindernislauf has no category column, so its fixed part has seven fields and the
                // HL value branch below supplies seven values.
                fields = "[Start-Nr] char(3),[Team] char(80),[Verein] char(80),[Hf-Nachname] char(80),"+
                        "[Hf-Vorname] char(80),[Hund-Name] char(80),[Geschlecht] char(1)";
                fieldnames = "[Start-Nr],[Team],[Verein],[Hf-Nachname],[Hf-Vorname],[Hund-Name],[Geschlecht]";
                fd.FileName = "Ergebnisliste Hl.xls";
                result = HL.getResultsByTurnierId(dbCon, "teamid", turnierId);
                tabname = "HL";
            }
            else if (tabAuswertung.SelectedTab.Equals(tabAuswCsc))
            {
                fd.FileName = "Ergebnisliste CSC.xls";
                // CSC and Shorty rows describe a whole team. Their fixed part is the team start
                // number, the team name and one column per section member (three for CSC, two for
                // Shorty).
                result = CSC.getResultsByTurnierId(dbCon, "startnr", turnierId);
                fields = "[Start-Nr] char(3),[Mannschaft] char(80),[Team Sektion 1] char(80),[Team Sektion 2] char(80),[Team Sektion 3] char(80)";
                fieldnames = "[Start-Nr],[Mannschaft],[Team Sektion 1],[Team Sektion 2],[Team Sektion 3]";
                tabname = "CSC";
            }
            else if (tabAuswertung.SelectedTab.Equals(tabAuswShy))
            {
                fd.FileName = "Ergebnisliste Shorty.xls";
                result = SHY.getResultsByTurnierId(dbCon, "startnr", turnierId);
                fields = "[Start-Nr] char(3),[Mannschaft] char(80),[Team Sektion 1] char(80),[Team Sektion 2] char(80)";
                fieldnames = "[Start-Nr],[Mannschaft],[Team Sektion 1],[Team Sektion 2]";
                tabname = "Shorty";
            }

            // Nothing is deleted or written unless the user confirms the dialog.
            if (fd.ShowDialog() == DialogResult.OK)
            {
                string fileName = fd.FileName;
                // An existing file is removed first so that CREATE TABLE starts from an empty
                // workbook instead of meeting an existing sheet of the same name.
                if (File.Exists(fileName))
                    File.Delete(fileName);
                // Jet 4.0 treats the chosen file as an Excel 8.0 workbook. A CREATE TABLE on this
                // connection becomes a worksheet, and each INSERT becomes a row in it.
                OleDbConnection myConnection = new OleDbConnection(@"provider=Microsoft.Jet.OLEDB.4.0; " + @"data source='" + fileName + @" '; " + @"Extended Properties=Excel 8.0;");
                string command = "";

                // Appends the result table's own columns to the layout, starting at index 1 so
                // that column 0 is never exported.
                for (int i = 1; i < result.Columns.Count; i++)
                {
                    DataColumn dc = result.Columns[i];
                    command = dc.ColumnName;
                    // A column passes if a GL, CaniCross, BikeJoering, DogScooter, HL or DK tab is
                    // selected. It also passes on the VK tab unless it is platzsvk, punktesvk or
                    // zeit_sprintvk, or on the SVK tab unless it is platz, punkte or zeit_slalom2.
                    // On the CSC and Shorty tabs no flag is set, so nothing passes and only the
                    // fixed columns are exported.
                    if (!(!isGL && !isCC && !isBJ && !isDS && !isHL && !isDK &&
                        (!isVK || command.Equals("platzsvk") || command.Equals("punktesvk") || command.Equals("zeit_sprintvk")) &&
                        (!isSVK || command.Equals("platz") || command.Equals("punkte") || command.Equals("zeit_slalom2"))))
                    {
                        // Ids, start number, group, gender and the partial point columns listed
                        // here are left out even when the tab filter lets them pass.
                        if ((!command.Equals("teamid1")) && (!command.Equals("teamid2")) && (!command.Equals("teamid3")) && (!command.Equals("startnr")) &&
                            (!command.Equals("pkt_lf")) && (!command.Equals("pkt_sitz")) &&
                            (!command.Equals("pkt_lf")) && (!command.Equals("pkt_ff")) && (!command.Equals("zeit_huerde2")) && (!command.Equals("pkt_platz")) &&
                            (!command.Equals("pkt_huerde2")) && !dc.ColumnName.Equals("po") && (!command.Equals("teamid")) &&
                            (!command.Equals("bonus_huerde2")) && !dc.ColumnName.Equals("gruppe") && !command.Equals("gender") && !command.Equals("pkt_steh"))
                        {
                            // Result columns get char(8), which is enough for places, points and
                            // m:ss times. Only the disqualification reason disgrund gets char(80).
                            fields += ",[" + dc.ColumnName + "] " + ((dc.ColumnName.Equals("disgrund")) ? ("char(80)") : ("char(8)"));
                            fieldnames += ",[" + dc.ColumnName + "]";
                        }
                    }
                }

                try
                {
                    myConnection.Open();
                    // Creates the worksheet named after the discipline, with the fixed columns
                    // followed by the accepted result columns.
                    OleDbCommand myCommand = new OleDbCommand("CREATE TABLE " + tabname + " (" + fields + ")", myConnection);
                    myCommand.ExecuteNonQuery();

                    // Datenübertragung
                    liste = null;
                    DataView dataView = new DataView(result);
                    dataView.Sort = "startnr ASC";
                    // On the VK tab the result table holds every group, including group 4
                    // (Sprint-Vierkampf). This filter keeps groups below 4 there, and only group 4
                    // on the SVK tab. Other tabs get no filter.
                    string sort = ((isSVK) ? ("gruppe = 4")
                        : ((tabAuswertung.SelectedTab.Equals(tabAuswVk)) ? ("gruppe < 4") : ("")));
                    dataView.RowFilter = sort;

                    // One INSERT per visible row, in ascending start-number order. The row
                    // variables are reset so that no data from the previous row is carried over.
                    foreach (DataRowView row in dataView)
                    {
                        team = null;
                        hf = null;
                        hund = null;
                        values = "";
                        if (!tabname.Equals("CSC") && !tabname.Equals("Shorty"))
                        {
                            // In single-team results, column 1 holds the team id. The team gives
                            // the handler and dog ids, which are loaded as separate records.
                            team = Team.getTeamById(dbCon, Convert.ToInt32(row[1].ToString()));
                            int intnr = team.getHundefuehrerIdAttr().intValue();
                            int hundid = team.getHundeIdAttr().intValue();
                            hf = Hundefuehrer.getHundefuehrerById(dbCon, intnr);
                            hund = Hund.getHundById(dbCon, hundid);

                            // The start number is inserted unquoted, as a numeric literal. Team
                            // shows as "Nachname Vorname / Hundname", followed by club, last name
                            // and first name.
                            liste = "" + team.getStartnrAttr().toString();
                            values = liste + ", '" + escapeSql(hf.getNachnameAttr().toString() + " " + hf.getVornameAttr().toString() + " / " + hund.getNameAttr().toString()) + "'";
                            values += ",'" + escapeSql(hf.getVereinAttr().toString()) + "','" + escapeSql(hf.getNachnameAttr().toString()) + "','" + escapeSql(hf.getVornameAttr().toString()) + "'";

                            if (isGL)
                            {
                                // The GL distance comes from the team's flags: gl1 = 1 gives 1km,
                                // otherwise gl2 = 1 gives 2km, and any other case gives 5km.
                                string gl = ((team.getGl1Attr().intValue() == 1) ? (" 1km") : (((team.getGl2Attr().intValue() == 1) ? (" 2km") : (" 5km"))));
                                values += ",'" + escapeSql(hund.getNameAttr().toString()) + "','GL " + gl + "', '" + escapeSql(hf.getGeschlechtAttr().toString()) + "'";
                            }
                            else if (isCC || isBJ || isDS)
                            {
                                GL glResult = GL.getResultByTurnierAndStartNr(dbCon, turnierId, team.getStartnrAttr().intValue());
                                // The course comes from which stored time is set. Any sprint time
                                // (CaniCross or DogScooter above 0, BikeJoering above 1) gives
                                // "Sprint"; otherwise any short-course time by the same thresholds
                                // gives "Kurz"; otherwise "Lang". For example, zeit_ccs 0 with
                                // zeit_cck 245 gives "Kurz".
                                string strecke = ((glResult.getZeitCcsAttr().realValue() > 0) || (glResult.getZeitBjsAttr().realValue() > 1) || (glResult.getZeitDssAttr().realValue() > 0)) ? ("Sprint")
                                    : (((glResult.getZeitCckAttr().realValue() > 0) || (glResult.getZeitBjkAttr().realValue() > 1) || (glResult.getZeitDskAttr().realValue() > 0)) ? ("Kurz") : ("Lang"));
                                values += ",'" + escapeSql(hund.getNameAttr().toString()) + "','" + strecke + "', '" + escapeSql(hf.getGeschlechtAttr().toString()) + "'";
                            }
                            else if (isDK)
                            {
                                // The category label is the discipline prefix plus the row's
                                // group, so gruppe 2 gives "DK2", and "VK2" in the VK branch
                                // below.
                                values += ",'" + escapeSql(hund.getNameAttr().toString()) + "','DK" + escapeSql(row["gruppe"].ToString()) + "', '" + escapeSql(hf.getGeschlechtAttr().toString()) + "'";
                            }
                            else if (isVK)
                            {
                                values += ",'" + escapeSql(hund.getNameAttr().toString()) + "','VK" + escapeSql(row["gruppe"].ToString()) + "', '" + escapeSql(hf.getGeschlechtAttr().toString()) + "'";
                            }
                            else if (isSVK)
                            {
                                values += ",'" + escapeSql(hund.getNameAttr().toString()) + "','SVK" + "', '" + escapeSql(hf.getGeschlechtAttr().toString()) + "'";
                            }
                            else if (isHL)
                            {
                                // Dog name and gender only, matching the HL layout without a
                                // category column.
                                values += ",'" + escapeSql(hund.getNameAttr().toString()) + "','" + escapeSql(hf.getGeschlechtAttr().toString()) + "'";
                            }
                            else if (!tabname.Equals("KOCup"))
                            {
                                values += ",'" + escapeSql(hund.getNameAttr().toString()) + "','" + escapeSql(hf.getGeschlechtAttr().toString()) + "'";
                            }
                        }
                        else
                        {
                            // Team columns 3 to 5 (CSC) or 3 to 4 (Shorty) hold the members' team
                            // ids. Each member is appended as one "Nachname Vorname / Hundname"
                            // value.
                            for (int j = 0; j < ((tabname.Equals("CSC")) ? (3) : (2)); j++)
                            {
                                team = Team.getTeamById(dbCon, Convert.ToInt32(row[j + 3].ToString()));
                                int intnr = team.getHundefuehrerIdAttr().intValue();
                                int hundid = team.getHundeIdAttr().intValue();
                                hf = Hundefuehrer.getHundefuehrerById(dbCon, intnr);
                                hund = Hund.getHundById(dbCon, hundid);

                                values += ",'" + escapeSql(hf.getNachnameAttr().toString() + " " + hf.getVornameAttr().toString() + " / " + hund.getNameAttr().toString()) + "'";
                            }
                            // After the loop, team is the last member. Its CSC or Shorty team name
                            // is used for the whole row.
                            liste = "'" + escapeSql((tabname.Equals("CSC")) ? (team.getCscMannschaftAttr().toString()) : (team.getShyMannschaftAttr().toString())) + "'";
                            // Puts the quoted team start number and the team name in front of the
                            // member values, matching the order of the fixed fields.
                            values = "'" + escapeSql(team.getStartNrMannschaftAttr().toString()) + "'" + "," + liste + values;
                        }

                        // This filter must match the header loop above in every condition, so that
                        // each value falls under its own column. Adding a column to one loop and
                        // not the other breaks the INSERT.
                        for (int i = 1; i < result.Columns.Count; i++)
                        {
                            DataColumn dc = result.Columns[i];
                            command = dc.ColumnName;
                            if (!(!isGL && !isCC && !isBJ && !isDS && !isHL && !isDK &&
                                (!isVK || command.Equals("platzsvk") || command.Equals("punktesvk") || command.Equals("zeit_sprintvk")) &&
                                (!isSVK || command.Equals("platz") || command.Equals("punkte") || command.Equals("zeit_slalom2"))))
                            {
                                if ((!command.Equals("teamid1")) && (!command.Equals("teamid2")) && (!command.Equals("teamid3")) && (!command.Equals("startnr")) &&
                                (!command.Equals("pkt_lf")) && (!command.Equals("pkt_sitz")) &&
                                (!command.Equals("pkt_lf")) && (!command.Equals("pkt_ff")) && (!command.Equals("zeit_huerde2")) && (!command.Equals("pkt_platz")) &&
                                (!command.Equals("pkt_huerde2")) && !command.Equals("po") && (!command.Equals("teamid")) &&
                                (!command.Equals("bonus_huerde2")) && !command.Equals("gruppe") && !command.Equals("gender") && !command.Equals("pkt_steh"))
                                {
                                    if (dc.ColumnName.Equals("ak"))
                                    {
                                        // The age class is stored as an id and is exported as its
                                        // description text.
                                        int akid = Convert.ToInt32(row[i].ToString());
                                        Altersklasse ak = Altersklasse.getAltersklasseById(dbCon, akid);
                                        values += ", '" + escapeSql(ak.getBeschreibungAttr().toString()) + "'";
                                    }
                                    else if (((command.IndexOf("zeit_gl") > -1) || (command.IndexOf("zeit_cc") > -1) || (command.IndexOf("zeit_bj") > -1) || (command.IndexOf("zeit_ds") > -1)))
                                    {
                                        // Run times are whole seconds and are written as m:ss. For
                                        // example, 245 gives min = 4 and 245 − 240 = 5, so "4:05".
                                        // A value that is not an integer or is outside the Int16
                                        // range throws, and the catch below shows the message.
                                        int zeit = Convert.ToInt16(row[i].ToString());
                                        int min = (int)Math.Floor((double)(zeit / 60));
                                        string secs = string.Format("{0}:{1:d02}", min, zeit - min * 60);
                                        values += ", '" + secs + "'";
                                    }
                                    else
                                    {
                                        values += ", '" + escapeSql(row[i].ToString()) + "'";
                                    }
                                }
                            }
                        }
                        // Each row is inserted on its own. If one fails, the catch stops the
                        // export and Excel is not started.
                        myCommand = new OleDbCommand("INSERT INTO " + tabname + " (" + fieldnames + ") Values(" + values + ")", myConnection);
                        myCommand.ExecuteNonQuery();
                    }
                    myConnection.Close();
                    // Opens the finished file, using the path the user confirmed.
                    startExcel(fd.FileName);
                }
                catch (Exception ex) { myConnection.Close(); MessageBox.Show(ex.Message); }
            }
        }
        #endregion

        #region Drucken
        /// <summary>
        /// Shared handler for several print buttons; the sender decides the panel title and which
        /// combo boxes are enabled. Fills the discipline list, start numbers and team names for the
        /// current tournament, then shows the print-options panel in place of the schedule panel.
        /// </summary>
        private void btnPrtMeldekarten_Click(object sender, EventArgs e)
        {
            Turnier t = Turnier.getTurnierById(dbCon, turnierId);
            // Walks all competition descriptions. Each parent competition (partOf) is offered
            // once, by its long name, if the tournament has entries for it.
            DataView dwk = new DataView(WkDesc.getFullWkList(dbCon));
            cbPrtOptDsz.Items.Clear();
            cbPrtOptDsz.Items.Add("Alle");
            Hashtable parts = new Hashtable();
            foreach (DataRowView drow in dwk)
            {
                WkDesc partof = null;
                WkDesc wd = WkDesc.getDescriptionById(dbCon, Convert.ToInt16(drow["id"].ToString()));
                // The parent id is recorded the first time one of its children is seen, whether or
                // not that child passes the count check below. So only the first listed child of
                // each parent decides whether the parent appears.
                if ((wd != null) && !parts.ContainsKey(wd.getPartOfAttr().intValue()))
                {
                    partof = WkDesc.getDescriptionById(dbCon, wd.getPartOfAttr().intValue());
                    parts.Add(wd.getPartOfAttr().intValue(), wd.getPartOfAttr().intValue());
                    string name = drow["shortname"].ToString();

                    if (partof != null)
                    {
                        // A parent is listed only if the tournament's entry count for this child's
                        // short name is above zero. Short names not in this list never add their
                        // parent.
                        if ((name.Equals("vk1") && t.getVk1CntAttr().intValue() > 0) ||
                            (name.Equals("vk2") && t.getVk2CntAttr().intValue() > 0) ||
                            (name.Equals("vk3") && t.getVk3CntAttr().intValue() > 0) ||
                            (name.Equals("svk") && t.getSVkCntAttr().intValue() > 0) ||
                            (name.Equals("pvk1") && t.getPVk1CntAttr().intValue() > 0) ||
                            (name.Equals("pvk2") && t.getPVk2CntAttr().intValue() > 0) ||
                            (name.Equals("pvk3") && t.getPVk3CntAttr().intValue() > 0) ||
                            (name.Equals("dk1") && t.getDk1CntAttr().intValue() > 0) ||
                            (name.Equals("dk2") && t.getDk2CntAttr().intValue() > 0) ||
                            (name.Equals("dk3") && t.getDk3CntAttr().intValue() > 0) ||
                            (name.Equals("gl1") && t.getGl1CntAttr().intValue() > 0) ||
                            (name.Equals("gl2") && t.getGl2CntAttr().intValue() > 0) ||
                            (name.Equals("gl5") && t.getGl5CntAttr().intValue() > 0) ||
                            (name.Equals("voa") && t.getVoACntAttr().intValue() > 0) ||
                            (name.Equals("vob") && t.getVoBCntAttr().intValue() > 0) ||
                            (name.Equals("csc") && t.getCscCntAttr().intValue() > 0) ||
                            (name.Equals("shy") && t.getShyCntAttr().intValue() > 0) ||
                            (name.Equals("qsc") && t.getQscCntAttr().intValue() > 0) ||
                            (name.Equals("hl") && t.getHlCntAttr().intValue() > 0) ||
                            (name.Equals("ccs") && t.getCcSCntAttr().intValue() > 0) ||
                            (name.Equals("cck") && t.getCcKCntAttr().intValue() > 0) ||
                            (name.Equals("ccl") && t.getCcLCntAttr().intValue() > 0) ||
                            (name.Equals("bjs") && t.getBjSCntAttr().intValue() > 0) ||
                            (name.Equals("bjk") && t.getBjKCntAttr().intValue() > 0) ||
                            (name.Equals("bjl") && t.getBjLCntAttr().intValue() > 0) ||
                            (name.Equals("dss") && t.getDsSCntAttr().intValue() > 0) ||
                            (name.Equals("dsk") && t.getDsKCntAttr().intValue() > 0) ||
                            (name.Equals("dsl") && t.getDsLCntAttr().intValue() > 0))
                            cbPrtOptDsz.Items.Add(partof.getLongNameAttr().toString());
                    }
                }
            }
            cbPrtOptDsz.SelectedIndex = 0;  // Etwas seltsam: Wenn man nur updatet und den Index nicht ändert wird das Feld nicht richtig gefüllt
            cbPrtOptDsz.SelectedIndex = 0;

            // Start numbers are offered in ascending order. The VO-list button only offers teams
            // entered in VO A or VO B.
            DataView ds = new DataView(Team.getTeamsByTurnierId(dbCon, "startnummer", turnierId));
            ds.Sort = "startnummer asc";
            ds.RowFilter = (sender.Equals(btnPrtVoListen)) ? ("voa > 0 or vob > 0") : (""); ;
            cbPrtOptStartNr.Items.Clear();
            foreach (DataRowView drow in ds)
            {
                cbPrtOptStartNr.Items.Add(drow["startnummer"].ToString());
            }
            cbPrtOptStartNr.Text = "";

            // The same view is reused with new filters, and its sort stays in place. Comparing
            // with '' skips empty team names, and the Hashtable keeps each CSC team name once.
            ds.RowFilter = "cscmannschaft > ''";
            Hashtable csc_ht = new Hashtable();
            cbPrtOptMs.Items.Clear();
            foreach (DataRowView drow in ds)
            {
                if (!csc_ht.ContainsKey(drow["cscmannschaft"].ToString()))
                {
                    cbPrtOptMs.Items.Add(drow["cscmannschaft"].ToString());
                    csc_ht.Add(drow["cscmannschaft"].ToString(), drow["cscmannschaft"].ToString());
                }
            }
            // Shorty team names are de-duplicated in their own Hashtable. A name used both as a
            // CSC and as a Shorty team therefore appears twice in the list.
            ds.RowFilter = "shymannschaft > ''";
            Hashtable shy_ht = new Hashtable();
            foreach (DataRowView drow in ds)
            {
                if (!shy_ht.ContainsKey(drow["shymannschaft"].ToString()))
                {
                    cbPrtOptMs.Items.Add(drow["shymannschaft"].ToString());
                    shy_ht.Add(drow["shymannschaft"].ToString(), drow["shymannschaft"].ToString());
                }
            }
            cbPrtOptMs.Text = "";
            pPrtOptions.Visible = true;
            pPrtAblaufplan.Visible = false;
            // VO lists and start lists for announcers work across all disciplines and teams, so
            // both filters are disabled there. VO judge sheets allow only the discipline filter.
            if (sender.Equals(btnPrtVoListen))
            {
                gbPrtOptions.Text = "Druckoptionen VO A + B";
                cbPrtOptDsz.Enabled = false;
                cbPrtOptMs.Enabled = false;
            }
            else if (sender.Equals(btnPrtMeldekarten))
            {
                gbPrtOptions.Text = "Druckoptionen Meldescheine";
                cbPrtOptDsz.Enabled = true;            
                cbPrtOptMs.Enabled = true;
            }
            else if (sender.Equals(btnPrtBewertungVK))
            {
                gbPrtOptions.Text = "Druckoptionen Richterblätter";
                cbPrtOptDsz.Enabled = true;
                cbPrtOptMs.Enabled = true;
            }
            else if (sender.Equals(btnPrtVoRb))
            {
                gbPrtOptions.Text = "Druckoptionen Richterblätter VO A+B";
                cbPrtOptDsz.Enabled = true;
                cbPrtOptMs.Enabled = false;
            }
            else if (sender.Equals(btnPrtStartlEwSp))
            {
                gbPrtOptions.Text = "Startlisten für Sprecher / Einweiser";
                cbPrtOptDsz.Enabled = false;
                cbPrtOptMs.Enabled = false;
            }
        }
        #endregion

    }
}
