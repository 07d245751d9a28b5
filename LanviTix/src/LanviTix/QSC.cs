/*
 * Maps rows of the qsc table, keyed by tournament and team ID, to objects with ten typed
 * attributes, and offers static lookups and a create-if-absent factory. The descriptors are static
 * and shared, so each instance only wraps them in value attributes. An object is loaded by copying
 * row 0 of a query result into the attributes, in the order given by getAttrVector. Other objects
 * start as unsaved records, either blank or with both keys set. Every query goes through
 * SQLObjekt.sucheInDB, and each result table is then passed to SQLObjekt.rsClose.
 */
using System;
using System.Collections;
using System.Data;
using System.Text.RegularExpressions;
using DBFramework;

namespace LanviTix
{

    public class QSC : SQLObjekt
    {
        /// <summary>
        /// One descriptor per column, shared by all instances and used directly by the static
        /// helpers to build search parameters.
        /// </summary>
        private static DBAttrStatic turnierIdStatic;
        private static DBAttrStatic teamIdStatic;
        private static DBAttrStatic altersklasseStatic;
        private static DBAttrStatic punkteStatic;
        private static DBAttrStatic genderStatic;
        private static DBAttrStatic pktRun1Static;
        private static DBAttrStatic pktRun2Static;
        private static DBAttrStatic zeitRun1Static;
        private static DBAttrStatic zeitRun2Static;
        private static DBAttrStatic disqualStatic;
        private DBAttrInt turnierIdAttr;
        private DBAttrInt teamIdAttr;
        private DBAttrIntMitDB altersklasseAttr;
        private DBAttrStringMitDB genderAttr;
        private DBAttrIntMitDB punkteAttr;
        private DBAttrIntMitDB pktRun1Attr;
        private DBAttrIntMitDB pktRun2Attr;
        private DBAttrRealMitDB zeitRun1Attr;
        private DBAttrRealMitDB zeitRun2Attr;
        private DBAttrIntMitDB disqualAttr;

        /// <summary>
        /// Only turnierid, teamId, ak and punkte pass true as the first argument. The
        /// disqualifiziert descriptor uses the same string for both text arguments.
        /// </summary>
        static QSC()
        {
            turnierIdStatic = new DBAttrStatic(true, "turnierid", "Turnier-ID", 5);
            teamIdStatic = new DBAttrStatic(true, "teamId", "Team-ID", 40);
            altersklasseStatic = new DBAttrStatic(true, "ak", "Altersklasse", 1);
            punkteStatic = new DBAttrStatic(true, "punkte", "Punkte", 3);
            genderStatic = new DBAttrStatic(false, "gender", "Geschlecht", 3);
            pktRun1Static = new DBAttrStatic(false, "pkt_r1", "Fehlerpunkte 1. Durchgang", 3);
            pktRun2Static = new DBAttrStatic(false, "pkt_r2", "Fehlerpunkte 2. Durchgang", 3);
            zeitRun1Static = new DBAttrStatic(false, "zeit_r1", "Zeit 1. Durchgang", 8);
            zeitRun2Static = new DBAttrStatic(false, "zeit_r2", "Zeit 2. Durchgang", 8);
            string str = "disqualifiziert";
            disqualStatic = new DBAttrStatic(false, str, str, 1);
        }


        /// <summary>
        /// Needs at least one row, with a column for each attribute name; only row 0 is read. The
        /// attribute fields are assigned first because getAttrVector lists them.
        /// </summary>
        private QSC(DBConnect dbCon, DataTable suchErgebnis)
        {
            this.turnierIdAttr = new DBAttrInt(turnierIdStatic, 0);
            this.teamIdAttr = new DBAttrInt(teamIdStatic, 0);
            this.altersklasseAttr = new DBAttrIntMitDB(altersklasseStatic, 0);
            this.genderAttr = new DBAttrStringMitDB(genderStatic, "");
            this.punkteAttr = new DBAttrIntMitDB(punkteStatic, 0);
            this.pktRun1Attr = new DBAttrIntMitDB(pktRun1Static, 0);
            this.pktRun2Attr = new DBAttrIntMitDB(pktRun2Static, 0);
            this.zeitRun1Attr = new DBAttrRealMitDB(zeitRun1Static, 0f);
            this.zeitRun2Attr = new DBAttrRealMitDB(zeitRun2Static, 0f);
            this.disqualAttr = new DBAttrIntMitDB(disqualStatic, 0);
            base.statusInitAusDB();
            int index = 0;
            ArrayList attrVector = this.getAttrVector();
            if (0 < attrVector.Count)
            {
                do
                {
                    DBAttrBasis objA = (DBAttrBasis)attrVector[index];
                    DataRow row = suchErgebnis.Rows[0];
                    DataColumn column = suchErgebnis.Columns[objA.getName()];
                    // Values reach setValue as strings, and DBNull becomes an empty string through
                    // ToString.
                    string str = suchErgebnis.Rows[0][objA.getName()].ToString();
                    objA.setValue(str);
                    index++;
                }
                while (index < attrVector.Count);
            }
            base.syncMitDBEinfuegenOK(dbCon);
        }

        /// <summary>
        /// Sets only the two keys and leaves every other attribute at its default. It is called
        /// from getNewResult and getEmptyResult.
        /// </summary>
        private QSC(int turnierId, int teamId)
        {
            this.turnierIdAttr = new DBAttrInt(turnierIdStatic, 0);
            this.teamIdAttr = new DBAttrInt(teamIdStatic, 0);
            this.altersklasseAttr = new DBAttrIntMitDB(altersklasseStatic, 0);
            this.genderAttr = new DBAttrStringMitDB(genderStatic, "");
            this.punkteAttr = new DBAttrIntMitDB(punkteStatic, 0);
            this.pktRun1Attr = new DBAttrIntMitDB(pktRun1Static, 0);
            this.pktRun2Attr = new DBAttrIntMitDB(pktRun2Static, 0);
            this.zeitRun1Attr = new DBAttrRealMitDB(zeitRun1Static, 0f);
            this.zeitRun2Attr = new DBAttrRealMitDB(zeitRun2Static, 0f);
            this.disqualAttr = new DBAttrIntMitDB(disqualStatic, 0);
            base.statusInitNeu();
            this.turnierIdAttr.setValue(turnierId);
            this.teamIdAttr.setValue(teamId);
        }


        /// <summary>
        /// Parameterless form with both keys left at 0 and the same new status as the key
        /// constructor.
        /// </summary>
        public QSC()
        {
            this.turnierIdAttr = new DBAttrInt(turnierIdStatic, 0);
            this.teamIdAttr = new DBAttrInt(teamIdStatic, 0);
            this.altersklasseAttr = new DBAttrIntMitDB(altersklasseStatic, 0);
            this.genderAttr = new DBAttrStringMitDB(genderStatic, "");
            this.punkteAttr = new DBAttrIntMitDB(punkteStatic, 0);
            this.pktRun1Attr = new DBAttrIntMitDB(pktRun1Static, 0);
            this.pktRun2Attr = new DBAttrIntMitDB(pktRun2Static, 0);
            this.zeitRun1Attr = new DBAttrRealMitDB(zeitRun1Static, 0f);
            this.zeitRun2Attr = new DBAttrRealMitDB(zeitRun2Static, 0f);
            this.disqualAttr = new DBAttrIntMitDB(disqualStatic, 0);
            base.statusInitNeu();
        }


        protected override string getTableName()
        {
            return "qsc";
        }


        /// <summary>
        /// Copy order for the loading constructor: gender precedes punkte here, unlike the field
        /// declarations. All ten attributes are listed.
        /// </summary>
        protected override ArrayList getAttrVector()
        {
            return new ArrayList { turnierIdAttr, teamIdAttr, altersklasseAttr, genderAttr, punkteAttr, pktRun1Attr, pktRun2Attr, zeitRun1Attr, zeitRun2Attr, disqualAttr };
        }


        /// <summary>
        /// Used by the static helpers, which cannot reach the instance override. It must return the
        /// same name as getTableName.
        /// </summary>
        private static string getThisTableName()
        {
            return "qsc";
        }


        /// <summary>
        /// Accepts null, an empty string, or only letters, digits, underscores, spaces, commas and
        /// dots. For example, "punkte DESC" passes, while "punkte)" fails.
        /// </summary>
        private static bool isSafeOrderClause(string sortOrder)
        {
            return string.IsNullOrEmpty(sortOrder) || Regex.IsMatch(sortOrder, "^[A-Za-z0-9_ ,.]*$");
        }


        public DBAttrInt getTurnierIdAttr()
        {
            return this.turnierIdAttr;
        }


        public DBAttrInt getTeamIdAttr()
        {
            return this.teamIdAttr;
        }


        public DBAttrIntMitDB getAltersklasseAttr()
        {
            return this.altersklasseAttr;
        }


        public DBAttrIntMitDB getPunkteAttr()
        {
            return this.punkteAttr;
        }


        public DBAttrStringMitDB getGeschlechtAttr()
        {
            return this.genderAttr;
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


        public DBAttrIntMitDB getDisqualAttr()
        {
            return this.disqualAttr;
        }


        /// <summary>
        /// Only updates the status through the base class. No query runs here.
        /// </summary>
        public void loeschen()
        {
            base.statusLoeschen();
        }


        /// <summary>
        /// Rows whose team ID is 0 or less are left out of the returned list.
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
                    if (System.Convert.ToInt32(((DataRow)enumerator.Current)[teamIdStatic.getName()]) > 0)
                    {
                        // A schema-only clone with the one imported row makes that row row 0 for
                        // the loading constructor.
                        DataTable einzelZeile = table.Clone();
                        einzelZeile.ImportRow((DataRow)enumerator.Current);
                        arrayList.Add(new QSC(dbCon, einzelZeile));
                    }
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
            SQLObjekt.rsClose(table);
            return arrayList;
        }


        /// <summary>
        /// Returns null for a negative key or when no row matches; a team ID of 0 is accepted.
        /// Every pass of the loop builds from row 0 of resultTable, so the first matching row is
        /// the one returned.
        /// </summary>
        public static QSC getResultByTurnierAndTeamId(DBConnect dbCon, int turnierId, int teamId)
        {
            if (turnierId < 0 || teamId < 0)
            {
                return null;
            }
            ArrayList suchparameter = new ArrayList {
                new DBAttrInt(turnierIdStatic, turnierId),
                new DBAttrInt(teamIdStatic, teamId)
            };
            DataTable resultTable = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());
            QSC result = null;
            IEnumerator enumerator = resultTable.Rows.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    DataRow current = (DataRow)enumerator.Current;
                    result = new QSC(dbCon, resultTable);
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
        /// Returns null if the tournament ID is negative or if the sort text contains a character
        /// outside the allowed set. Otherwise the sort text is appended after ORDER BY, and all
        /// rows for the tournament come back as a DataTable.
        /// </summary>
        public static DataTable getResultsByTurnierId(DBConnect dbCon, string sortOrder, int turnierId)
        {
            if (turnierId < 0 || !isSafeOrderClause(sortOrder))
            {
                return null;
            }
            DataTable resultTable = SQLObjekt.sucheInDB(dbCon, new ArrayList {
                new DBAttrInt(turnierIdStatic, turnierId)
            }, " ORDER BY " + sortOrder + " ", getThisTableName());
            SQLObjekt.rsClose(resultTable);
            return resultTable;
        }


        /// <summary>
        /// Returns null for a negative key or when a row with this tournament and team ID already
        /// exists. Otherwise it returns an unsaved object carrying both keys.
        /// </summary>
        public static QSC getNewResult(DBConnect dbCon, int turnierId, int teamId)
        {
            if (turnierId < 0 || teamId < 0)
            {
                return null;
            }
            ArrayList suchparameter = new ArrayList {
                new DBAttrInt(turnierIdStatic, turnierId),
                new DBAttrInt(teamIdStatic, teamId)
            };
            DataTable table = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());
            if (table.Rows.Count > 0)
            {
                SQLObjekt.rsClose(table);
                return null;
            }
            SQLObjekt.rsClose(table);
            return new QSC(turnierId, teamId);
        }


        /// <summary>
        /// Returns an unsaved object with both keys at 0. sucheInDB drops rows whose team ID is not
        /// above 0.
        /// </summary>
        public static QSC getEmptyResult()
        {
            return new QSC(0, 0);
        }
    }
}
