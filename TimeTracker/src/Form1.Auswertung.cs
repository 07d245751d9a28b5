/*
 * Computes places, and for some events totals or points, for one discipline of the tournament
 * whose id comes from the application settings; the code passed in as wk selects the discipline.
 * Each branch loads the tournament's result rows in an order that keeps every gender and age-class
 * group together with the best entry first. It then walks the rows, counting places within the
 * current group, and loads the matching result object for each row. It copies the handler's gender
 * onto that object, fills in a missing age class, writes the total and the place, and saves the
 * object with syncMitDB. Every load and save goes through the two fields declared below. Several
 * counters are declared once per call, so they carry over between the passes of a branch.
 */
using DBFramework;
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Windows.Forms;
using TimeTracker;
using LanviTix;
using System.Text.RegularExpressions;

namespace TimeTracker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Read from the settings once, when the form is constructed. A later change to the setting
        /// does not reach this instance.
        /// </summary>
        private int turnierId = TimeTracker.Properties.Settings.Default.turnierId;
        /// <summary>
        /// Every lookup and every syncMitDB call in calcAuswertung uses this connection.
        /// </summary>
        private DBConnect dbCon = new DBConnect(DBConnect.DBTutu);

        #region Functions

        // Berechnet das zu bearbeitende Ergebnis
        private void calcAuswertung(string wk)
        {
            // Declared once per call, so the last score of one dk pass is still here when the next
            // pass starts. The zaehler > 1 guard in the tie test keeps that leftover value from
            // counting as a tie.
            var dkPrevPoints = 0;

            // Holds the pass index (1, 2 or 5) of the previous gl-type row. A change of pass
            // restarts the place counter even when gender and age class stay the same.
            var prevGlClass = 0;

            // hlPointsId is the place most recently given in the hl ranking, and hlPrevPoints is
            // the total that earned it. Neither is reset when a group changes, because the first
            // ranked row of a group always takes its place from zaehler.
            var hlPointsId = 0;
            var hlPrevPoints = 0.0F;

            // cscCounter is the last place given, cscAkCounterId counts the ranked entries in the
            // current age class, and cscPrevPoints is the previous row's time, used to detect
            // ties.
            var cscCounter = 0;
            var cscCounterId = -1;
            var cscAkCounterId = 0;
            var cscPrevPoints = 0.0F;

            // The shy counters work the same way as the csc counters above.
            var shyCounter = 0;
            var shyCounterId = -1;
            var shyAkCounterId = 0;
            var shyPrevPoints = 0.0F;

            // Shared by all vk passes, just as dkPrevPoints is shared by the dk passes.
            var vkPrevPoints = 0;

            if ((wk.Equals("hl")))
            {
                // Sorted by gender, then age class, then total ascending, so within a group the
                // lowest total comes first and gets place 1.
                DataTable hlTable = HL.getResultsByTurnierId(dbCon, "gender asc, ak asc, gesamt asc", turnierId);

                var prevAk = 0;
                var prevGender = "";
                var zaehler = 0;

                foreach (DataRow hlRow in hlTable.Rows)
                {
                    var hlGesamt = 0;
                    var hlGesamtFloat = 0.0F;
                    // Changes to this result object reach the database only through syncMitDB.
                    var newHl = HL.getResultByTurnierAndTeamId(this.dbCon, turnierId, Convert.ToInt32(hlRow["teamid"]));

                    // Prüfen, ob Gruppenwechsel, dann Zähler zurücksetzen
                    string gender = hlRow["gender"].ToString();
                    int ak = Convert.ToInt32(hlRow["ak"].ToString());

                    // The comparison uses ak as it was read from the row, before a missing age
                    // class is filled in further down.
                    if ((ak != prevAk) || (!gender.Equals(prevGender)))
                    {
                        zaehler = 0;
                    }

                    prevAk = ak;
                    prevGender = gender;

                    int newHfId = Convert.ToInt32(hlRow["teamid"].ToString());
                    Team newTeam = Team.getTeamById(this.dbCon, newHfId);
                    // newHund holds the handler id taken from the team. Both the gender lookup and
                    // getAltersklasse are given this id.
                    int newHund = newTeam.getHundefuehrerIdAttr().intValue();
                    int newHundId = newTeam.getHundeIdAttr().intValue();

                    // Geschlecht holen
                    Hundefuehrer newHfinfo = Hundefuehrer.getHundefuehrerById(this.dbCon, newHund);
                    // The gender is copied from the handler record again on every run, so the
                    // result row follows the current handler data.
                    newHl.getGeschlechtAttr().setValue((newHfinfo.getGeschlechtAttr()).toString());

                    
                    
                    // Disqualifiziert prüfen
                    string disGrund = hlRow["disgrund"].ToString();
                    // A row with any disgrund text never reaches the scoring branch below. It
                    // falls through to the reset branch, whatever disqualifiziert holds.
                    if (!(disGrund.Equals("")))
                    {
                        if (Convert.ToInt16(hlRow["disqualifiziert"].ToString()) > 0)
                        {
                            hlGesamtFloat = 0;
                        }
                    }

                    // Altersklasse auf 01 prüfen (wenn NULL)
                    if (ak < 1)
                    {
                        // When the row has no age class, one is derived from the handler and saved
                        // at once, so the stored row keeps it even if the entry is not ranked.
                        ak = getAltersklasse(newHund);
                        newHl.getAltersklasseAttr().setValue(ak);
                        newHl.syncMitDB(this.dbCon);
                    }

                    // Only rows with a valid age class and no disqualification reason get a total
                    // and a place.
                    if ((ak > 0) && (disGrund.Equals("")))
                    {
                        var gesamt = getSeconds(hlRow["zeit_r2"].ToString());
                        var gesamt1 = getSeconds(hlRow["zeit_r1"].ToString());

                        // The total is the penalty points of both runs plus the time values of
                        // both runs. For example, 5 + 0 points with 31.2 s and 29.8 s gives 66.0.
                        // Lower is better, which matches the ascending sort.
                        hlGesamt = Convert.ToInt32(hlRow["pkt_r2"].ToString()) + Convert.ToInt32(hlRow["pkt_r1"].ToString());
                        gesamt = gesamt1 + gesamt;
                        
                        
                        hlGesamtFloat = (float)(hlGesamt + gesamt);

                        newHl.getGesamtAttr().setValue(hlGesamtFloat);

                        // ** Hindernislauf Gruppenschutz **
                        var hlGruppe = false;
                        // Each run whose raw time text parses below 5 under the current culture
                        // adds a reason. Convert.ToSingle parses the column text directly, not
                        // through getSeconds. Only whether the reason string ends up empty is used
                        // later; its text is not stored.
                        var hlGruppenschutzGrund = "";

                        // Wenn Zeit-R1 unter 5 sekunden
                        if (Convert.ToSingle(hlRow["zeit_r1"].ToString()) < 5)
                        {
                            hlGruppenschutzGrund = hlGruppenschutzGrund + ", Hindernislauf Durchg. 1";
                        }

                        // Wenn Zeit-R2 unter 5 sekunden
                        if (Convert.ToSingle(hlRow["zeit_r2"].ToString()) < 5)
                        {
                            hlGruppenschutzGrund = hlGruppenschutzGrund + ", Hindernislauf Durchg. 2";
                        }

                        // Grund-String von evtl. führendem Komma befreien
                        hlGruppenschutzGrund = Regex.Replace(hlGruppenschutzGrund, "^, (.*$)", "$1");

                        if (!(hlGruppenschutzGrund.Equals("")))
                        {
                            hlGruppe = true;
                        }
                        // ** Hindernislauf Gruppenschutz **

                        zaehler = zaehler + 1;
                        // Platz
                        hlPointsId++;

                        // A row keeps the previous place when it ties the previous total inside
                        // the same group, or when it is group-protected. For totals 40, 40, 45,
                        // the places come out as 1, 1, 3. On the tie, hlPointsId goes back to 1
                        // while zaehler still reaches 3.
                        if (((hlGesamtFloat == hlPrevPoints) && (zaehler > 1))
                            || (hlGruppe))
                        {
                            hlPointsId--;

                            if (hlGruppe)
                            {
                                // A protected entry gives its count back, so it uses up no
                                // position. For a protected 40 followed by 45, the protected row
                                // gets 999 and the 45 gets place 1.
                                zaehler--;
                            }
                        } else
                        {
                            // A new place equals the entry's position within the group, so places
                            // after a tie skip numbers.
                            hlPointsId = zaehler;
                        }

                        // This is updated for protected rows too, so the next row's tie test
                        // compares against the protected total.
                        hlPrevPoints = hlGesamtFloat;
                        // Protected entries are stored with the marker place 999 instead of a
                        // rank.
                        var place = ((hlGruppe) ? 999 : hlPointsId);

                        newHl.getPlatzAttr().setValue(place);

                        newHl.syncMitDB(this.dbCon);

                        // This changes only the in-memory table row. The table itself is not saved
                        // here.
                        hlRow["platz"] = newHl.getPlatzAttr().toString();
                    }
                    else
                    {
                        // Disqualified rows, and rows still without an age class, have points,
                        // total and place set to 0.
                        newHl.getPunkteAttr().setValue(0);
                        newHl.getGesamtAttr().setValue(0);
                        newHl.getPlatzAttr().setValue(0);
                        newHl.syncMitDB(this.dbCon);
                    }
                }
            }

            if ((wk.Equals("dk")))
            {
                // Three passes, i = 1, 2 and 3. Each loads its own result set for that i and
                // scores it from its own base value.
                for (var i = 1; i < 4; i++)
                {
                    // Sorted by points descending, so the highest score in a group gets place 1.
                    DataTable dkTable = DK.getDkResultsByTurnierId(this.dbCon, "gender asc, gruppe asc, ak asc, punkte desc", turnierId, i);

                    var prevAk = 0;
                    var prevGender = "";
                    var zaehler = 0;
                    var dk1PointsId = 0;

                    foreach (DataRow dkRow in dkTable.Rows)
                    {
                        var dkr1 = 0;
                        var dkr3 = 0;
                        var dkr2 = 0;
                        var dkGesamt = 0;

                        // Base points per pass: 255, 280 or 290. Bonuses are added to the base,
                        // and the rounded time and the penalties are subtracted.
                        if (i == 1)
                        {
                            dkGesamt = 255;
                        } else if (i == 2)
                        {
                            dkGesamt = 280;
                        } else {
                            dkGesamt = 290;
                        }
                        float time = 0;

                        var newDk = DK.getDkResultsByTurnierAndTeamId(this.dbCon, turnierId, Convert.ToInt32(dkRow["teamid"]), i);


                        // Prüfen, ob Gruppenwechsel, dann Zähler zurücksetzen
                        string gender = dkRow["gender"].ToString();
                        int ak = Convert.ToInt32(dkRow["ak"].ToString());

                        // Although the sort also uses gruppe, the counter restarts only when age
                        // class or gender changes.
                        if ((ak != prevAk) || (!gender.Equals(prevGender)))
                        {
                            zaehler = 0;
                        }

                        prevAk = ak;
                        prevGender = gender;

                        int newHfId = Convert.ToInt32(dkRow["teamid"].ToString());
                        Team newTeam = Team.getTeamById(this.dbCon, newHfId);
                        int newHund = newTeam.getHundefuehrerIdAttr().intValue();
                        int newHundId = newTeam.getHundeIdAttr().intValue();

                        // Geschlecht holen
                        Hundefuehrer newHfinfo = Hundefuehrer.getHundefuehrerById(this.dbCon, newHund);

                        newDk.getGenderAttr().setValue((newHfinfo.getGeschlechtAttr()).toString());

                        // As in hl, any disgrund text sends the row to the reset branch below.
                        string disGrund = dkRow["disgrund"].ToString();

                        // Disqualifiziert prüfen
                        if (!(disGrund.Equals("")))
                        {
                            if (Convert.ToInt16(dkRow["disqualifiziert"].ToString()) > 0)
                            {
                                dkGesamt = 0;
                            }
                        }

                        // Altersklasse auf 01 prüfen (wenn NULL)
                        if (ak < 1)
                        {
                            ak = getAltersklasse(newHund);
                            newDk.getAltersklasseAttr().setValue(ak);
                            newDk.syncMitDB(this.dbCon);
                        }

                        if ((ak > 0) && (disGrund.Equals("")))
                        {
                            dkr1 = Convert.ToInt32(dkRow["bonus_huerden"].ToString());
                            dkr2 = Convert.ToInt32(dkRow["bonus_slalom2"].ToString()) + Convert.ToInt32(dkRow["bonus_slalom1"].ToString());

                            var winzeit = getSeconds(dkRow["zeit_huerde1"].ToString());
                            var sEins = getSeconds(dkRow["zeit_slalom1"].ToString()) + winzeit;
                            var sZwei = getSeconds(dkRow["zeit_slalom2"].ToString()) + sEins;
                            var hEins = getSeconds(dkRow["zeit_hindernis1"].ToString()) + sZwei;
                            // The time is the sum of all five segment times: the hurdle, both
                            // slaloms and both obstacle runs.
                            time = (float)(getSeconds(dkRow["zeit_hindernis2"].ToString()) + hEins);

                            var pkt = Convert.ToInt32(dkRow["pkt_hindernis1"].ToString()) +
                                    Convert.ToInt32(dkRow["pkt_hindernis2"].ToString()) +
                                    Convert.ToInt32(dkRow["pkt_slalom2"].ToString()) +
                                    Convert.ToInt32(dkRow["pkt_slalom1"].ToString());

                            // dkr3 holds all penalty points: the hurdle plus the four values
                            // summed just above.
                            dkr3 = Convert.ToInt32(dkRow["pkt_huerde1"].ToString()) + pkt;

                            // Math.Round on a double rounds halves to even, so 60.5 becomes 60 and
                            // 61.5 becomes 62. Example for pass 1: 255 + 15 bonus − (60 + 5) gives
                            // 205.
                            dkGesamt = (int)(dkr2 + dkr1 + dkGesamt - (Math.Round(time) + dkr3));

                            newDk.getPunkteAttr().setValue(dkGesamt);

                            // ** Huerden-Gruppenschutz **
                            var dkGruppe = false;
                            // Any of the five raw times parsing below 5 protects the entry. The
                            // first check assigns the reason and the rest append to it.
                            var dkGruppenschutzGrund = "";

                            // Wenn Zeit-H unter 5 sekunden
                            if (Convert.ToSingle(dkRow["zeit_huerde1"].ToString()) < 5)
                            {
                                dkGruppenschutzGrund = "Hürdenlauf";
                            }

                            // Wenn Zeit-S1 unter 5 sekunden
                            if (Convert.ToSingle(dkRow["zeit_slalom1"].ToString()) < 5)
                            {
                                dkGruppenschutzGrund = dkGruppenschutzGrund + ", Slalom Durchg. 1";
                            }

                            // Wenn Zeit-S2 unter 5 sekunden
                            if (Convert.ToSingle(dkRow["zeit_slalom2"].ToString()) < 5)
                            {
                                dkGruppenschutzGrund = dkGruppenschutzGrund + ", Slalom Durchg. 2";
                            }

                            // Wenn Zeit-h1 unter 5 sekunden
                            if (Convert.ToSingle(dkRow["zeit_hindernis1"].ToString()) < 5)
                            {
                                dkGruppenschutzGrund = dkGruppenschutzGrund + ", Hindernislauf Durchg. 1";
                            }

                            // Wenn Zeit-h2 unter 5 sekunden
                            if (Convert.ToSingle(dkRow["zeit_hindernis2"].ToString()) < 5)
                            {
                                dkGruppenschutzGrund = dkGruppenschutzGrund + ", Hindernislauf Durchg. 2";
                            }

                            // Grund-String von evtl. führendem Komma befreien
                            dkGruppenschutzGrund = Regex.Replace(dkGruppenschutzGrund, "^, (.*$)", "$1");

                            if (!(dkGruppenschutzGrund.Equals("")))
                            {
                                dkGruppe = true;
                            }
                            // ** Huerden-Gruppenschutz **

                            zaehler = zaehler + 1;

                            // Platz
                            dk1PointsId++;



                            // Same place scheme as hl, except that higher points rank first. For
                            // scores 210, 210, 200, the places are 1, 1, 3.
                            if (((dkGesamt == dkPrevPoints) && (zaehler > 1))
                                || (dkGruppe))
                            {
                                dk1PointsId--;

                                if (dkGruppe)
                                {
                                    zaehler--;
                                }
                            }
                            else
                            {
                                dk1PointsId = zaehler;
                            }

                            // This is not reset between passes (see its declaration), so it still
                            // holds the last score when the next pass begins.
                            dkPrevPoints = dkGesamt;

                            var place = ((dkGruppe) ? 999 : dk1PointsId);

                            newDk.getPlatzAttr().setValue(place);
                            newDk.syncMitDB(this.dbCon);
                            dkRow["platz"] = newDk.getPlatzAttr().toString();
                        }
                        else
                        {
                            // Only points and place are reset here; the gender and any age class
                            // set above are still saved.
                            newDk.getPunkteAttr().setValue(0);
                            newDk.getPlatzAttr().setValue(0);
                            newDk.syncMitDB(this.dbCon);
                        }
                    }
                }
            }

            if ((wk.Equals("csc")))
            {
                // Sorted by age class, then gesamtms ascending. Gender plays no part in this
                // ranking.
                DataTable cscTable = CSC.getResultsByTurnierId(this.dbCon, "ak asc, gesamtms asc", turnierId);

                var prevAk = 0;
                
                foreach (DataRow cscRow in cscTable.Rows)
                {
                    float gesamtsek = 0.0F;
                    // The stored result is looked up by start number, not by team.
                    var newCsc = CSC.getResultByTurnierAndStartNr(this.dbCon, turnierId, Convert.ToInt32(cscRow["startnr"]));

                    // Prüfen, ob Gruppenwechsel, dann Zähler zurücksetzen
                    int ak = Convert.ToInt32(cscRow["ak"].ToString());

                    // Only the per-class count restarts. cscCounter is set again on the first
                    // ranked row, because the tie test needs cscAkCounterId above 1.
                    if ((ak != prevAk))
                    {
                        cscAkCounterId = 0;
                    }
                    prevAk = ak;
                    string disGrund = cscRow["disgrund"].ToString();
                    
                    string disqual = cscRow["disqualifiziert"].ToString();
                    // Ties are judged on the value getSeconds returns for gesamt, while the order
                    // comes from gesamtms.
                    gesamtsek = getSeconds(cscRow["gesamt"].ToString());
                    var isNotReady = false;

                    // && binds tighter than ||, so any row whose second run time is 0 counts as
                    // not ready regardless of the disqualified flag.
                    if (disqual.Equals("0") && getSeconds(cscRow["zeit_r1"].ToString()) == 0
                        || getSeconds(cscRow["zeit_r2"].ToString()) == 0)
                    {
                        
                        isNotReady = true;
                    }
                    else if (disGrund.Equals(""))
                    {
                        // For times 30.0, 30.0 and 32.5 in one age class, the places are 1, 1, 3.
                        // The second row's cscCounter goes 2 → 1, and the third row takes its
                        // count of 3.
                        cscAkCounterId += 1;
                        cscCounter++;

                        if ((gesamtsek == cscPrevPoints) && (cscAkCounterId > 1))
                        {
                            cscCounter--;
                        } else
                        {
                            cscCounter = cscAkCounterId;
                        }

                    }

                    // Updated for every row, including not-ready and disqualified ones.
                    cscPrevPoints = gesamtsek;

                    if (cscCounterId == -1 || ak > 0 && cscCounterId != ak)
                    {
                        cscCounterId = ak;
                    }
                    // Not-ready entries get the marker place 999, disqualified ones place 0.
                    var place = ((isNotReady) ? 999 : (disGrund.Equals("") ? cscCounter : 0));
                    newCsc.getPlatzAttr().setValue(place);
                    // Unlike the other branches, csc writes no gender or age class; it saves only
                    // the place.
                    newCsc.syncMitDB(this.dbCon);
                }
            }

            if ((wk.Equals("shy")))
            {
                // Same scheme as csc: sorted by age class and then total, with no gender grouping.
                DataTable shyTable = SHY.getResultsByTurnierId(this.dbCon, "ak asc, gesamt asc", turnierId);

                var prevAk = 0;
               
                foreach (DataRow cscRow in shyTable.Rows)
                {
                    float gesamtsek = 0.0F;
                    var newShy = SHY.getResultByTurnierAndStartNr(this.dbCon, turnierId, Convert.ToInt32(cscRow["startnr"]));

                    // Prüfen, ob Gruppenwechsel, dann Zähler zurücksetzen
                    int ak = Convert.ToInt32(cscRow["ak"].ToString());

                    // Only the per-class count restarts here; shyCounter takes its value again
                    // from the first ranked row.
                    if ((ak != prevAk))
                    {
                        shyAkCounterId = 0;
                    }
                    prevAk = ak;
                    string disGrund = cscRow["disgrund"].ToString();
                    
                    string disqual = cscRow["disqualifiziert"].ToString();
                    gesamtsek = getSeconds(cscRow["gesamt"].ToString());
                    var isNotReady = false;

                    // Same operator precedence as above: a second run time of 0 alone marks the
                    // row as not ready.
                    if (disqual.Equals("0") && getSeconds(cscRow["zeit_r1"].ToString()) == 0
                        || getSeconds(cscRow["zeit_r2"].ToString()) == 0)
                    {
                        
                        isNotReady = true;
                    }
                    else if (disGrund.Equals(""))
                    {
                        // Ties keep the previous place, and otherwise the place is the count of
                        // ranked entries in the class, giving 1, 1, 3 for equal first times.
                        shyAkCounterId += 1;
                        shyCounter++;

                        if ((gesamtsek == shyPrevPoints) && (shyAkCounterId > 1))
                        {
                            shyCounter--;
                        } else
                        {
                            shyCounter = shyAkCounterId;
                        }
                    }
                    
                    shyPrevPoints = gesamtsek;

                    if (shyCounterId == -1 || ak > 0 && shyCounterId != ak)
                    {
                        shyCounterId = ak;
                    }
                    

                    // Not-ready rows get 999, disqualified rows 0, and all others their computed
                    // place.
                    var place = ((isNotReady) ? 999 : (disGrund.Equals("") ? shyCounter : 0));
                    newShy.getPlatzAttr().setValue(place);
                    newShy.syncMitDB(this.dbCon);
                }
            }

            if ((wk.Equals("gl")) || (wk.Equals("cc")) || (wk.Equals("bj")) || (wk.Equals("ds")))
            {
                // Exactly one of these four flags is true, because the enclosing test only admits
                // these four codes.
                var glwert = ((wk.Equals("gl")) ? true : false);
                var ccwert = ((wk.Equals("cc")) ? true : false);
                var bjwert = ((wk.Equals("bj")) ? true : false);
                var dswert = ((wk.Equals("ds")) ? true : false);


                DataTable glTable;

                // Each event sorts by gender, age class and its own time columns. ds falls through
                // to the last branch, which loads the cc column order.
                if (glwert)
                {
                    glTable = GL.getResultsByTurnierId(this.dbCon, "gender asc, ak asc, zeit_gl1 asc, zeit_gl2 asc, zeit_gl5 asc", turnierId);
                }
                else if (ccwert)
                {
                    glTable = GL.getResultsByTurnierId(this.dbCon, "gender asc, ak asc, zeit_ccs asc, zeit_cck asc, zeit_ccl asc", turnierId);
                }
                else if (bjwert)
                {
                    glTable = GL.getResultsByTurnierId(this.dbCon, "gender asc, ak asc, zeit_bjs asc, zeit_bjk asc, zeit_bjl asc", turnierId);
                }
                else
                {
                    glTable = GL.getResultsByTurnierId(this.dbCon, "gender asc, ak asc, zeit_ccs asc, zeit_cck asc, zeit_ccl asc", turnierId);
                }

                // The view sets no Sort, so rows keep the query order, and the RowFilter set in
                // each pass only hides rows.
                var dv = new DataView(glTable);

                // Only three passes run. i = 1 uses "s" and i = 2 uses "k". At i = 3 the loop sets
                // "l" and jumps i to 5, so that pass runs with i = 5 and the next increment ends
                // the loop.
                for (var i = 1; i < 6; i++)
                {
                    String dogColName = "";

                    if (i == 1)
                    {
                        dogColName = "s";
                    }
                    else if (i == 2)
                    {
                        dogColName = "k";
                    }
                    else if (i == 3)
                    {
                        dogColName = "l";
                        i = 5;
                    }

                    var ccString = "";

                    if (glwert)
                    {
                        // For gl, the pass number names the column, giving gl1, gl2 and gl5. The
                        // other events use the letter instead, for example ccs, cck and ccl.
                        ccString = "gl" + i;
                    }
                    else if (ccwert)
                    {
                        ccString = "cc" + dogColName;
                    }
                    else if (bjwert)
                    {
                        ccString = "bj" + dogColName;
                    }
                    else if (dswert)
                    {
                        ccString = "ds" + dogColName;
                    }

                    var prevAk = 0;
                    var prevGender = "";
                    var zaehler = 0;
                    // Only entries with a time above zero in this pass's column are ranked. The
                    // filter is replaced at the start of each pass.
                    dv.RowFilter = "zeit_" + ccString + " > 0";

                    foreach (DataRowView DR in dv)
                    {
                        var glGesamtinhalt = 0.0F;

                        var newGl = GL.getResultByTurnierAndTeamId(this.dbCon, turnierId, Convert.ToInt32(DR["teamid"]));

                        // Prüfen, ob Gruppenwechsel, dann Zähler zurücksetzen
                        string gender = DR["gender"].ToString();
                        int ak = Convert.ToInt32(DR["ak"].ToString());

                        // The counter also restarts when a new pass begins, even if the group
                        // stays the same.
                        if ((ak != prevAk) || (!gender.Equals(prevGender)) || (i != prevGlClass))
                        {
                            zaehler = 0;
                        }

                        prevAk = ak;
                        prevGlClass = i;
                        prevGender = gender;

                        int newHfId = Convert.ToInt32(DR["teamid"].ToString());
                        Team newTeam = Team.getTeamById(this.dbCon, newHfId);
                        int newHund = newTeam.getHundefuehrerIdAttr().intValue();
                        int newHundId = newTeam.getHundeIdAttr().intValue();

                        // Geschlecht holen
                        Hundefuehrer newHfinfo = Hundefuehrer.getHundefuehrerById(this.dbCon, newHund);

                        newGl.getGenderAttr().setValue((newHfinfo.getGeschlechtAttr()).toString());

                        // No disqualifiziert check is made here; any disgrund text alone sends the
                        // row to the reset branch.
                        string disGrund = DR["disgrund"].ToString();

                        // Altersklasse auf 01 prüfen (wenn NULL)
                        if (ak < 1)
                        {
                            ak = getAltersklasse(newHund);
                            newGl.getAltersklasseAttr().setValue(ak);
                            newGl.syncMitDB(this.dbCon);
                        }

                        if ((ak > 0) && (disGrund.Equals("")))
                        {
                            String zeitColName = "";

                            if (glwert)
                            {
                                zeitColName = "gl" + i;
                            }
                            else if (ccwert)
                            {
                                zeitColName = "cc" + dogColName;
                            }
                            else if (bjwert)
                            {
                                zeitColName = "bj" + dogColName;
                            }
                            else if (dswert)
                            {
                                zeitColName = "ds" + dogColName;
                            }

                            var zeitCc = "zeit_" + zeitColName;
                            glGesamtinhalt = getSeconds(DR[zeitCc].ToString());

                            // The place is simply the running position in view order, with no tie
                            // handling, so equal times get consecutive places.
                            zaehler = zaehler + 1;

                            // Platz
                            var i1Counter = zaehler;

                            // Each event has its own place attribute. For gl, all three passes
                            // write the same one, so a team listed in more than one pass keeps the
                            // place from its last pass.
                            if (glwert)
                            {
                                newGl.getPlatzAttr().setValue(zaehler);
                            }

                            if (ccwert)
                            {
                                newGl.getPlatzCcAttr().setValue(zaehler);
                            }

                            if (bjwert)
                            {
                                newGl.getPlatzBjAttr().setValue(zaehler);
                            }

                            if (dswert)
                            {
                                newGl.getPlatzDsAttr().setValue(zaehler);
                            }

                            newGl.syncMitDB(this.dbCon);
                            var platzString = "";

                            if (ccwert)
                            {
                                platzString = "cc";
                            }
                            else if (bjwert)
                            {
                                platzString = "bj";
                            }
                            else if (dswert)
                            {
                                platzString = "ds";
                            }

                            // The column written is platz for gl, or platzcc, platzbj or platzds
                            // for the other events. This touches only the in-memory row.
                            var platzCol = "platz" + platzString;
                            DR[platzCol] = i1Counter.ToString();
                        }
                        else
                        {
                            // Only the place of the event being ranked is reset.
                            if (glwert)
                            {
                                // Only gl also clears points. The other events reset just their
                                // own place and leave the other events' places as they were.
                                newGl.getPunkteAttr().setValue(0);
                                newGl.getPlatzAttr().setValue(0);
                            }
                            if (ccwert)
                            {
                                newGl.getPlatzCcAttr().setValue(0);
                            }
                            if (bjwert)
                            {
                                newGl.getPlatzBjAttr().setValue(0);
                            }
                            if (dswert)
                            {
                                newGl.getPlatzDsAttr().setValue(0);
                            }
                            newGl.syncMitDB(this.dbCon);
                        }
                    }
                }
            }

            if (wk.Equals("vk") || wk.Equals("svk"))
            {

                // vkCounter holds the tournament's ccS length. It scales the sprint time in the
                // svk case.
                var vkCounter = 0;
                var svk = ((wk.Equals("svk")) ? true : false);

                // vk runs passes 1 to 4, while svk jumps straight to pass 4 and runs only that
                // one.
                for (var i = 1; i < 5; i++)
                {
                    
                    if (svk)
                    {
                        i = 4;
                    }

                    if (i == 4)
                    {
                        // The length is loaded only for pass 4, which is the only pass in which
                        // svk uses it.
                        vkCounter = Turnier.getTurnierById(this.dbCon, turnierId).getCcSLengthAttr().intValue();
                    }

                    DataTable vkTable = VK.getVkResultsByTurnierId(this.dbCon, "gender asc, gruppe asc, ak asc, punkte desc", turnierId, i);

                    var prevAk = 0;
                    var prevGender = "";
                    var zaehler = 0;
                    var vk1PointsId = 0;

                    foreach (DataRow vkRow in vkTable.Rows)
                    {
                        var vkr1 = 0;
                        var vkr2 = 0;
                        var vkr3 = 0;
                        var vkr4 = 0;
                        var vkGesamt = 0;
                        var vkZeit = 0.0F;
                        var sprintVkFloat = 0.0F;

                        // Base points per pass: 255, 280, 290, and 340 for pass 4.
                        if (i == 1)
                        {
                            vkGesamt = 255;
                        } else if (i == 2)
                        {
                            vkGesamt = 280;
                        } else if (i == 3)
                        {
                            vkGesamt = 290;
                        } else
                        {
                            vkGesamt = 340;
                        }

                        var newVk = VK.getVkResultsByTurnierAndTeamId(this.dbCon, turnierId, Convert.ToInt32(vkRow["teamid"]), i);

                        // Prüfen, ob Gruppenwechsel, dann Zähler zurücksetzen
                        string gender = vkRow["gender"].ToString();
                        int ak = Convert.ToInt32(vkRow["ak"].ToString());

                        // As in dk, only an age-class or gender change restarts the counter, not a
                        // change of gruppe.
                        if ((ak != prevAk) || (!gender.Equals(prevGender)))
                        {
                            zaehler = 0;
                        }

                        prevAk = ak;
                        prevGender = gender;

                        int newHfId = Convert.ToInt32(vkRow["teamid"].ToString());
                        Team newTeam = Team.getTeamById(this.dbCon, newHfId);
                        int newHund = newTeam.getHundefuehrerIdAttr().intValue();
                        int newHundId = newTeam.getHundeIdAttr().intValue();

                        // Geschlecht holen
                        Hundefuehrer newHfinfo = Hundefuehrer.getHundefuehrerById(this.dbCon, newHund);

                        newVk.getGenderAttr().setValue((newHfinfo.getGeschlechtAttr()).toString());

                        string disGrund = vkRow["disgrund"].ToString();

                        // Disqualifiziert prüfen
                        if (!(disGrund.Equals("")))
                        {
                            if (Convert.ToInt16(vkRow["disqualifiziert"].ToString()) > 0)
                            {
                                vkGesamt = 0;
                            }
                        }

                        // Altersklasse auf 01 prüfen (wenn NULL)
                        if (ak < 1)
                        {
                            ak = getAltersklasse(newHund);
                            newVk.getAltersklasseAttr().setValue(ak);
                            newVk.syncMitDB(this.dbCon);
                        }

                        // As in the other branches, only rows with an age class and no disgrund
                        // are scored.
                        if ((ak > 0) && (disGrund.Equals("")))
                        {
                            vkr1 = Convert.ToInt32(vkRow["bonus_huerden"].ToString());
                            vkr2 = Convert.ToInt32(vkRow["bonus_slalom2"].ToString()) + Convert.ToInt32(vkRow["bonus_slalom1"].ToString());
                            // The sprint time counts in whole seconds.
                            sprintVkFloat = (int)getSeconds(vkRow["zeit_sprintvk"].ToString());

                            // For svk the truncated sprint seconds are scaled to a per-100 value.
                            // For example, 12.7 s becomes 12, and with a length of 50 that gives
                            // 12 * 100 / 50 = 24. Plain vk ignores the sprint.
                            if (svk)
                            {
                                sprintVkFloat = (float)(sprintVkFloat * 100 / vkCounter);
                            } else
                            {
                                sprintVkFloat = 0;
                            }
                            vkZeit = sprintVkFloat;

                            // Unlike dk, the hurdle time is not part of the sum. The scaled sprint
                            // value is added to the two slalom and two obstacle times instead.
                            var sEins = getSeconds(vkRow["zeit_slalom1"].ToString()) + vkZeit;
                            var sZwei = getSeconds(vkRow["zeit_slalom2"].ToString()) + sEins;
                            var hEins = getSeconds(vkRow["zeit_hindernis1"].ToString()) + sZwei;
                            var vkFinalTime = (float)(getSeconds(vkRow["zeit_hindernis2"].ToString()) + hEins);

                            var pkt = Convert.ToInt32(vkRow["pkt_hindernis1"].ToString()) +
                                     Convert.ToInt32(vkRow["pkt_hindernis2"].ToString()) +
                                     Convert.ToInt32(vkRow["pkt_slalom2"].ToString()) +
                                     Convert.ToInt32(vkRow["pkt_slalom1"].ToString());

                            vkr3 = Convert.ToInt32(vkRow["pkt_huerde1"].ToString()) + pkt;
                            // The gehorsam points are added to the score along with the bonuses.
                            vkr4 = Convert.ToInt32(vkRow["pkt_gehorsam"].ToString());

                            // Example for pass 1: 20 gehorsam + 15 bonus + 255 − (rounded time 70
                            // + penalties 10) gives 210.
                            vkGesamt = (int)(vkr4 + vkr2 + vkr1 + vkGesamt - (Math.Round(vkFinalTime) + vkr3));

                            newVk.getPunkteAttr().setValue(vkGesamt);

                            // ** Huerden-Gruppenschutz **
                            var vkGruppe = false;
                            var vkGruppenschutzGrund = "";

                            // Wenn Gehorsam bzw. Sprint nicht gewertet
                            if (!(svk))
                            {
                                // In plain vk, gehorsam text of exactly "0" protects the entry. In
                                // svk, a sprint time of 0 does.
                                if (vkRow["pkt_gehorsam"].ToString().Equals("0"))
                                {
                                    vkGruppe = true;
                                }
                            } else
                            {
                                if (getSeconds(vkRow["zeit_sprintvk"].ToString()) == 0)
                                {
                                    vkGruppe = true;
                                }
                            }
                            // The times below are compared as text, so only a value whose text is
                            // exactly "0" counts as missing.
                            string disqual = "0";
                            // Wenn Zeit-H gleich 0
                            if (vkRow["zeit_huerde1"].ToString().Equals(disqual))
                            {
                                vkGruppenschutzGrund = "Hürdenlauf";
                            }

                            // Wenn Zeit-S1 gleich 0
                            if (vkRow["zeit_slalom1"].ToString().Equals(disqual))
                            {
                                vkGruppenschutzGrund = vkGruppenschutzGrund + ", Slalom Durchg. 1";
                            }

                            // Wenn Zeit-S2 gleich 0
                            if (!(svk))
                            {
                                // Slalom 2 and obstacle 2 are checked only in plain vk passes 1 to
                                // 3. Pass 4 of plain vk skips both checks.
                                if (i < 4)
                                {
                                    if (vkRow["zeit_slalom2"].ToString().Equals(disqual))
                                    {
                                        vkGruppenschutzGrund = vkGruppenschutzGrund + ", Slalom Durchg. 2";
                                    }
                                }
                            }

                            // Wenn Zeit-h1 gleich 0
                            if (vkRow["zeit_hindernis1"].ToString().Equals(disqual))
                            {
                                vkGruppenschutzGrund = vkGruppenschutzGrund + ", Hindernislauf Durchg. 1";
                            }

                            // Wenn Zeit-h2 bzw. Sprint gleich 0


                            if (!(svk))
                            {
                                if (i < 4)
                                {
                                    if (vkRow["zeit_hindernis2"].ToString().Equals(disqual))
                                    {
                                        vkGruppenschutzGrund = vkGruppenschutzGrund + ", Hindernislauf Durchg. 2";
                                    }
                                }
                            } else
                            {
                                // In svk, a sprint time of exactly "0" appends the obstacle-2
                                // label to the reason.
                                if (i == 4)
                                {
                                    if (vkRow["zeit_sprintvk"].ToString().Equals(disqual))
                                    {
                                        vkGruppenschutzGrund = vkGruppenschutzGrund + ", Hindernislauf Durchg. 2";
                                    }
                                    
                                }
                            }

                            // Grund-String von evtl. führendem Komma befreien
                            vkGruppenschutzGrund = Regex.Replace(vkGruppenschutzGrund, "^, (.*$)", "$1");

                            // Any non-empty reason protects the entry, on top of the gehorsam or
                            // sprint check above.
                            if (!(vkGruppenschutzGrund.Equals("")))
                            {
                                vkGruppe = true;
                            }
                            // ** Huerden-Gruppenschutz **

                            zaehler = zaehler + 1;

                            // Platz
                            vk1PointsId++;



                            // Same place scheme as dk: the higher score ranks first, ties share a
                            // place, and protected entries get 999 and give their count back.
                            if (((vkGesamt == vkPrevPoints) && (zaehler > 1))
                                || (vkGruppe))
                            {
                                vk1PointsId--;

                                if (vkGruppe)
                                {
                                    zaehler--;
                                }
                            }
                            else
                            {
                                vk1PointsId = zaehler;
                            }

                            // Not reset between vk passes (see its declaration), so the guard on
                            // zaehler is what prevents a false tie at the start of a pass.
                            vkPrevPoints = vkGesamt;

                            var place = ((vkGruppe) ? 999 : vk1PointsId);

                            newVk.getPlatzAttr().setValue(place);
                            newVk.syncMitDB(this.dbCon);
                            vkRow["platz"] = newVk.getPlatzAttr().toString();
                        }
                        else
                        {
                            // Rows without an age class or with a disgrund text get points and
                            // place 0.
                            newVk.getPunkteAttr().setValue(0);
                            newVk.getPlatzAttr().setValue(0);
                            newVk.syncMitDB(this.dbCon);
                        }
                    }
                }
            }
        }
        #endregion

    }
    
    
}
