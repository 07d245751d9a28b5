/*
 * Maps rows of the csc table to objects holding sixteen typed attributes, and provides static
 * lookups by tournament ID and start number. Each attribute wraps a static descriptor that all
 * instances and the static helpers share. Objects come from one of three constructors: a private
 * one that copies every column from row 0 of a query result, a private one that sets only the two
 * key values for a record not yet stored, and a public parameterless one. Every query runs through
 * SQLObjekt.sucheInDB with a list of search attributes and the table name, and each result table
 * is then passed to SQLObjekt.rsClose.
 */
using System;
using System.Collections;
using System.Data;
using System.Text.RegularExpressions;
using DBFramework;

namespace LanviTix
{

    public class CSC : SQLObjekt
    {
        /// <summary>
        /// Static descriptors give one definition per column, shared by all instances and by the
        /// static helpers that build search parameters. The static constructor assigns them before
        /// any instance or helper touches them.
        /// </summary>
        private static DBAttrStatic turnierIdStatic;
        private static DBAttrStatic startNrStatic;
        private static DBAttrStatic altersklasseStatic;
        private static DBAttrStatic teamId1Static;
        private static DBAttrStatic teamId2Static;
        private static DBAttrStatic teamId3Static;
        private static DBAttrStatic fruehstartStatic;
        private static DBAttrStatic pktRun1Static;
        private static DBAttrStatic pktRun2Static;
        private static DBAttrStatic zeitRun1Static;
        private static DBAttrStatic zeitRun2Static;
        private static DBAttrStatic gesamtStatic;
        private static DBAttrStatic gesamtMsStatic;
        private static DBAttrStatic platzStatic;
        private static DBAttrStatic disqualStatic;
        private static DBAttrStatic disGrundStatic;
        /// <summary>
        /// The two key attributes are plain DBAttrInt, which the private key constructor sets
        /// through setValue(int). All the others use the MitDB variants.
        /// </summary>
        private DBAttrInt turnierIdAttr;
        private DBAttrInt startNrAttr;
        private DBAttrIntMitDB altersklasseAttr;
        private DBAttrIntMitDB teamId1Attr;
        private DBAttrIntMitDB teamId2Attr;
        private DBAttrIntMitDB teamId3Attr;
        private DBAttrIntMitDB fruehstartAttr;
        private DBAttrIntMitDB pktRun1Attr;
        private DBAttrIntMitDB pktRun2Attr;
        private DBAttrRealMitDB zeitRun1Attr;
        private DBAttrRealMitDB zeitRun2Attr;
        private DBAttrRealMitDB gesamtAttr;
        private DBAttrIntMitDB gesamtMsAttr;
        private DBAttrIntMitDB platzAttr;
        private DBAttrIntMitDB disqualAttr;
        private DBAttrStringMitDB disGrundAttr;

        /// <summary>
        /// Only the first six descriptors pass true as the first argument. The fruehstart and
        /// disqualifiziert descriptors reuse one string for both text arguments.
        /// </summary>
        static CSC()
        {
            turnierIdStatic = new DBAttrStatic(true, "turnierid", "Turnier-ID", 5);
            startNrStatic = new DBAttrStatic(true, "startnr", "Startnr.", 5);
            altersklasseStatic = new DBAttrStatic(true, "ak", "Altersklasse", 1);
            teamId1Static = new DBAttrStatic(true, "teamid1", "Team-ID 1", 5);
            teamId2Static = new DBAttrStatic(true, "teamid2", "Team-ID 2", 5);
            teamId3Static = new DBAttrStatic(true, "teamid3", "Team-ID 3.", 4);
            string str = "fruehstart";
            fruehstartStatic = new DBAttrStatic(false, str, str, 1);
            pktRun1Static = new DBAttrStatic(false, "pkt_r1", "Fehlerpunkte 1. Durchgang", 3);
            pktRun2Static = new DBAttrStatic(false, "pkt_r2", "Fehlerpunkte 2. Durchgang", 3);
            zeitRun1Static = new DBAttrStatic(false, "zeit_r1", "Zeit 1. Durchgang", 8);
            zeitRun2Static = new DBAttrStatic(false, "zeit_r2", "Zeit 2. Durchgang", 8);
            gesamtStatic = new DBAttrStatic(false, "gesamt", "Gesamtzeit", 8);
            gesamtMsStatic = new DBAttrStatic(false, "gesamtms", "Gesamtzeit ms", 8);
            platzStatic = new DBAttrStatic(false, "platz", "Platzierung", 3);
            string str2 = "disqualifiziert";
            disqualStatic = new DBAttrStatic(false, str2, str2, 1);
            disGrundStatic = new DBAttrStatic(false, "disgrund", "Dis Grund", 40);
        }


        /// <summary>
        /// Precondition: suchErgebnis must hold at least one row and a column for every attribute
        /// name, or the indexers throw. Only row 0 is read, which is why sucheInDB first copies
        /// each row into its own single-row table.
        /// </summary>
        private CSC(DBConnect dbCon, DataTable suchErgebnis)
        {
            this.turnierIdAttr = new DBAttrInt(turnierIdStatic, 0);
            this.startNrAttr = new DBAttrInt(startNrStatic, 0);
            this.altersklasseAttr = new DBAttrIntMitDB(altersklasseStatic, 0);
            this.teamId1Attr = new DBAttrIntMitDB(teamId1Static, 0);
            this.teamId2Attr = new DBAttrIntMitDB(teamId2Static, 0);
            this.teamId3Attr = new DBAttrIntMitDB(teamId3Static, 0);
            this.fruehstartAttr = new DBAttrIntMitDB(fruehstartStatic, 0);
            this.pktRun1Attr = new DBAttrIntMitDB(pktRun1Static, 0);
            this.pktRun2Attr = new DBAttrIntMitDB(pktRun2Static, 0);
            this.zeitRun1Attr = new DBAttrRealMitDB(zeitRun1Static, 0f);
            this.zeitRun2Attr = new DBAttrRealMitDB(zeitRun2Static, 0f);
            this.gesamtAttr = new DBAttrRealMitDB(gesamtStatic, 0f);
            this.gesamtMsAttr = new DBAttrIntMitDB(gesamtMsStatic, 0);
            this.platzAttr = new DBAttrIntMitDB(platzStatic, 0);
            this.disqualAttr = new DBAttrIntMitDB(disqualStatic, 0);
            this.disGrundAttr = new DBAttrStringMitDB(disGrundStatic, "");
            base.statusInitAusDB();
            int index = 0;
            // Every attribute field must already be assigned here, because getAttrVector builds
            // its list from the fields and would otherwise hand back nulls to cast and call.
            ArrayList attrVector = this.getAttrVector();
            if (0 < attrVector.Count)
            {
                do
                {
                    DBAttrBasis objA = (DBAttrBasis)attrVector[index];
                    DataRow row = suchErgebnis.Rows[0];
                    DataColumn column = suchErgebnis.Columns[objA.getName()];
                    // Each value passes through ToString before setValue(string), so a DBNull
                    // column arrives as an empty string and numbers arrive in their text form.
                    string str = suchErgebnis.Rows[0][objA.getName()].ToString();
                    objA.setValue(str);
                    index++;
                }
                while (index < attrVector.Count);
            }
            // Runs only after every attribute has been filled from the row.
            base.syncMitDBEinfuegenOK(dbCon);
        }

        /// <summary>
        /// Creates an unsaved record with both keys set and every other attribute at its default of
        /// 0, 0f or an empty string. In this class it is reached only through getNewResult and
        /// getEmptyResult.
        /// </summary>
        private CSC(int turnierId, int startNr)
        {
            this.turnierIdAttr = new DBAttrInt(turnierIdStatic, 0);
            this.startNrAttr = new DBAttrInt(startNrStatic, 0);
            this.altersklasseAttr = new DBAttrIntMitDB(altersklasseStatic, 0);
            this.teamId1Attr = new DBAttrIntMitDB(teamId1Static, 0);
            this.teamId2Attr = new DBAttrIntMitDB(teamId2Static, 0);
            this.teamId3Attr = new DBAttrIntMitDB(teamId3Static, 0);
            this.fruehstartAttr = new DBAttrIntMitDB(fruehstartStatic, 0);
            this.pktRun1Attr = new DBAttrIntMitDB(pktRun1Static, 0);
            this.pktRun2Attr = new DBAttrIntMitDB(pktRun2Static, 0);
            this.zeitRun1Attr = new DBAttrRealMitDB(zeitRun1Static, 0f);
            this.zeitRun2Attr = new DBAttrRealMitDB(zeitRun2Static, 0f);
            this.gesamtAttr = new DBAttrRealMitDB(gesamtStatic, 0f);
            this.gesamtMsAttr = new DBAttrIntMitDB(gesamtMsStatic, 0);
            this.platzAttr = new DBAttrIntMitDB(platzStatic, 0);
            this.disqualAttr = new DBAttrIntMitDB(disqualStatic, 0);
            this.disGrundAttr = new DBAttrStringMitDB(disGrundStatic, "");
            base.statusInitNeu();
            this.turnierIdAttr.setValue(turnierId);
            this.startNrAttr.setValue(startNr);
        }


        /// <summary>
        /// Leaves both keys at 0 and gives the object the same new status as the key constructor.
        /// </summary>
        public CSC()
        {
            this.turnierIdAttr = new DBAttrInt(turnierIdStatic, 0);
            this.startNrAttr = new DBAttrInt(startNrStatic, 0);
            this.altersklasseAttr = new DBAttrIntMitDB(altersklasseStatic, 0);
            this.teamId1Attr = new DBAttrIntMitDB(teamId1Static, 0);
            this.teamId2Attr = new DBAttrIntMitDB(teamId2Static, 0);
            this.teamId3Attr = new DBAttrIntMitDB(teamId3Static, 0);
            this.fruehstartAttr = new DBAttrIntMitDB(fruehstartStatic, 0);
            this.pktRun1Attr = new DBAttrIntMitDB(pktRun1Static, 0);
            this.pktRun2Attr = new DBAttrIntMitDB(pktRun2Static, 0);
            this.zeitRun1Attr = new DBAttrRealMitDB(zeitRun1Static, 0f);
            this.zeitRun2Attr = new DBAttrRealMitDB(zeitRun2Static, 0f);
            this.gesamtAttr = new DBAttrRealMitDB(gesamtStatic, 0f);
            this.gesamtMsAttr = new DBAttrIntMitDB(gesamtMsStatic, 0);
            this.platzAttr = new DBAttrIntMitDB(platzStatic, 0);
            this.disqualAttr = new DBAttrIntMitDB(disqualStatic, 0);
            this.disGrundAttr = new DBAttrStringMitDB(disGrundStatic, "");
            base.statusInitNeu();
        }


        protected override string getTableName()
        {
            return "csc";
        }


        /// <summary>
        /// Builds a new list on each call. Its order is the order in which the loading constructor
        /// copies columns, and it includes all sixteen attribute fields.
        /// </summary>
        protected override ArrayList getAttrVector()
        {
            return new ArrayList { turnierIdAttr, startNrAttr, altersklasseAttr, teamId1Attr, teamId2Attr, teamId3Attr, fruehstartAttr, pktRun1Attr, pktRun2Attr, zeitRun1Attr, zeitRun2Attr, gesamtAttr, gesamtMsAttr, platzAttr, disqualAttr, disGrundAttr };
        }


        /// <summary>
        /// Static twin of getTableName for the static helpers, which have no instance on which to
        /// call the override. Both must return the same literal.
        /// </summary>
        private static string getThisTableName()
        {
            return "csc";
        }


        /// <summary>
        /// Returns true for null, for an empty string, or for text made only of letters, digits,
        /// underscores, spaces, commas and dots. For example, "platz, startnr" passes, while
        /// "platz;" and anything with quotes or parentheses fails.
        /// </summary>
        private static bool isSafeOrderClause(string orderStr)
        {
            return string.IsNullOrEmpty(orderStr) || Regex.IsMatch(orderStr, "^[A-Za-z0-9_ ,.]*$");
        }


        public DBAttrInt getTurnierIdAttr()
        {
            return this.turnierIdAttr;
        }


        public DBAttrInt getStartNrAttr()
        {
            return this.startNrAttr;
        }


        public DBAttrIntMitDB getAltersklasseAttr()
        {
            return this.altersklasseAttr;
        }


        public DBAttrIntMitDB getTeamId1Attr()
        {
            return this.teamId1Attr;
        }


        public DBAttrIntMitDB getTeamId2Attr()
        {
            return this.teamId2Attr;
        }


        public DBAttrIntMitDB getTeamId3Attr()
        {
            return this.teamId3Attr;
        }


        public DBAttrIntMitDB getFruehstartAttr()
        {
            return this.fruehstartAttr;
        }


        public DBAttrIntMitDB getPktRun1Attr()
        {
            return this.pktRun1Attr;
        }


        public DBAttrIntMitDB getPktRun2Attr()
        {
            return this.pktRun2Attr;
        }


        public DBAttrRealMitDB getZeitRun1Attr()
        {
            return this.zeitRun1Attr;
        }


        public DBAttrRealMitDB getZeitRun2Attr()
        {
            return this.zeitRun2Attr;
        }


        public DBAttrRealMitDB getGesamtzeitAttr()
        {
            return this.gesamtAttr;
        }


        public DBAttrIntMitDB getGesamtzeitMsAttr()
        {
            return this.gesamtMsAttr;
        }


        public DBAttrIntMitDB getPlatzAttr()
        {
            return this.platzAttr;
        }


        public DBAttrIntMitDB getDisqualAttr()
        {
            return this.disqualAttr;
        }


        public DBAttrStringMitDB getDisGrundAttr()
        {
            return this.disGrundAttr;
        }


        /// <summary>
        /// Changes only the status through the base class. This method issues no query itself.
        /// </summary>
        public void loeschen()
        {
            base.statusLoeschen();
        }


        /// <summary>
        /// Searches with the caller's parameters and no extra clause. Each row whose startnr is
        /// above 0 is wrapped in its own object, so rows with startnr 0 or below are dropped from
        /// the list. Returns an empty list when nothing qualifies.
        /// </summary>
        public override ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter)
        {
            ArrayList arrayList = new ArrayList();
            DataTable table = SQLObjekt.sucheInDB(dbCon, suchparameter, "", this.getTableName());
            IEnumerator enumerator = table.Rows.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    if (System.Convert.ToInt16(((DataRow)enumerator.Current)[startNrStatic.getName()]) > 0)
                    {
                        // Clone copies the schema but no rows, so after ImportRow the kept row is
                        // row 0, which is the only row the loading constructor reads.
                        DataTable rowTable = table.Clone();
                        rowTable.ImportRow((DataRow)enumerator.Current);
                        arrayList.Add(new CSC(dbCon, rowTable));
                    }
                }
            }
            finally
            {
                // Disposes the enumerator if it implements IDisposable, even when a constructor
                // inside the loop throws.
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SQLObjekt.rsClose(table);
            return arrayList;
        }


        /// <summary>
        /// Returns null for a negative key or when no row matches both values. A key of 0 is
        /// accepted. Each pass of the loop builds from row 0 of resultTable rather than from the
        /// current row, so the result always reflects the first matching row.
        /// </summary>
        public static CSC getResultByTurnierAndStartNr(DBConnect dbCon, int turnierId, int startNr)
        {
            if (turnierId < 0 || startNr < 0)
            {
                return null;
            }
            ArrayList suchparameter = new ArrayList {
                new DBAttrInt(turnierIdStatic, turnierId),
                new DBAttrInt(startNrStatic, startNr)
            };
            DataTable resultTable = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());
            CSC result = null;
            IEnumerator enumerator = resultTable.Rows.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    DataRow current = (DataRow)enumerator.Current;
                    result = new CSC(dbCon, resultTable);
                    SQLObjekt.rsClose(resultTable);
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SQLObjekt.rsClose(resultTable);
            return result;
        }


        /// <summary>
        /// Returns the raw DataTable of all rows for one tournament, or null for a negative ID or
        /// for a sort text that the character check rejects. The sort text is placed directly into
        /// the clause handed to sucheInDB; for example, "gesamt, platz" becomes " ORDER BY gesamt,
        /// platz ".
        /// </summary>
        public static DataTable getResultsByTurnierId(DBConnect dbCon, string orderStr, int turnierId)
        {
            if (turnierId < 0 || !isSafeOrderClause(orderStr))
            {
                return null;
            }
            DataTable resultTable = SQLObjekt.sucheInDB(dbCon, new ArrayList {
                new DBAttrInt(turnierIdStatic, turnierId)
            }, " ORDER BY " + orderStr + " ", getThisTableName());
            SQLObjekt.rsClose(resultTable);
            return resultTable;
        }


        /// <summary>
        /// Returns null for a negative key or when a row for this tournament and start number
        /// already exists. Otherwise it returns an unsaved object with both keys set. Zero keys
        /// pass the check.
        /// </summary>
        public static CSC getNewResult(DBConnect dbCon, int turnierId, int startNr)
        {
            if (turnierId < 0 || startNr < 0)
            {
                return null;
            }
            ArrayList suchparameter = new ArrayList {
                new DBAttrInt(turnierIdStatic, turnierId),
                new DBAttrInt(startNrStatic, startNr)
            };
            DataTable table = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());
            if (table.Rows.Count != 0)
            {
                SQLObjekt.rsClose(table);
                return null;
            }
            SQLObjekt.rsClose(table);
            return new CSC(turnierId, startNr);
        }


        /// <summary>
        /// Returns an unsaved object with both keys at 0. Note that sucheInDB skips rows whose
        /// startnr is not above 0.
        /// </summary>
        public static CSC getEmptyResult()
        {
            return new CSC(0, 0);
        }
    }
}
