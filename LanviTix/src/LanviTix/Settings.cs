/*
 * Settings maps one row of the settings table onto thirteen attribute objects, each pairing a
 * shared static descriptor with a per-instance value that SQLObjekt reads and writes. The
 * DataTable constructor fills the attributes from row 0 of a query result and marks the object as
 * loaded from the database; the four-value constructor marks it as new; the parameterless one sets
 * defaults only. The static lookups build a search parameter list, call SQLObjekt.sucheInDB on the
 * settings table and wrap the rows they get back. getNeueSettings returns null instead of an
 * object when the four given key values already exist in the table.
 */
using System;
using System.Collections;
using System.Data;
using DBFramework;

namespace LanviTix
{
    public class Settings : SQLObjekt
    {
        // statische Attribute

        private static DBAttrStatic turnierIdStatic = new DBAttrStatic(true, "turnierid", "ID", 5);
        private static DBAttrStatic autoloadStatic = new DBAttrStatic(false, "autoload", "Autoload", 1);
        private static DBAttrStatic disziplinStatic = new DBAttrStatic(false, "disziplin", "Disziplin", 15);
        private static DBAttrStatic startNoStatic = new DBAttrStatic(false, "startno", "Startnr.", 3);
        private static DBAttrStatic durchgangStatic = new DBAttrStatic(false, "durchgang", "durchgang", 2);
        private static DBAttrStatic etikettenIdStatic = new DBAttrStatic(false, "etikettenid", "Etikette", 2);

        private static DBAttrStatic stnoLaeufigStatic = new DBAttrStatic(false, "stnolaeufig", "Läufig", 1);
        private static DBAttrStatic stnoFirstStatic = new DBAttrStatic(false, "stnofirst", "1. Start-Nr", 4);
        private static DBAttrStatic stnoAbstandStatic = new DBAttrStatic(false, "stnoabstand", "Abstand", 3);
        private static DBAttrStatic stnoModusStatic = new DBAttrStatic(false, "stnomodus", "Modus", 20);
        private static DBAttrStatic stnoGroupingStatic = new DBAttrStatic(false, "stnogrouping", "Gruppierung", 20);
        private static DBAttrStatic stnoSortingStatic = new DBAttrStatic(false, "stnosorting", "Sortierung", 20);
        private static DBAttrStatic stnoQueryStatic = new DBAttrStatic(false, "stnoquery", "Query", 20);

        // Attribute
        private DBAttrInt turnierIdAttr;
        private DBAttrIntMitDB autoloadAttr;
        private DBAttrStringMitDB disziplinAttr;
        private DBAttrIntMitDB startNoAttr;
        private DBAttrIntMitDB durchgangAttr;
        private DBAttrIntMitDB etikettenIdAttr;
        private DBAttrIntMitDB stnoLaeufigAttr;
        private DBAttrIntMitDB stnoFirstAttr;
        private DBAttrIntMitDB stnoAbstandAttr;
        private DBAttrStringMitDB stnoModusAttr;
        private DBAttrStringMitDB stnoGroupingAttr;
        private DBAttrStringMitDB stnoSortingAttr;
        private DBAttrStringMitDB stnoQueryAttr;

        // Konstruktoren

        public Settings(DBConnect dbCon, DataTable suchErgebnis)
        {
            // Defaults set here survive for any attribute whose column is absent from the result
            // table; note autoload defaults to 0 here but to 1 in the other two constructors.
            turnierIdAttr = new DBAttrInt(turnierIdStatic, 1);
            autoloadAttr = new DBAttrIntMitDB(autoloadStatic, 0);
            disziplinAttr = new DBAttrStringMitDB(disziplinStatic, "");
            startNoAttr = new DBAttrIntMitDB(startNoStatic, 1);
            durchgangAttr = new DBAttrIntMitDB(durchgangStatic, 1);
            etikettenIdAttr = new DBAttrIntMitDB(etikettenIdStatic, 1);

            stnoLaeufigAttr= new DBAttrIntMitDB(stnoLaeufigStatic, 1);
            stnoFirstAttr = new DBAttrIntMitDB(stnoFirstStatic, 1);
            stnoAbstandAttr = new DBAttrIntMitDB(stnoAbstandStatic, 3);
            stnoModusAttr = new DBAttrStringMitDB(stnoModusStatic, "10ner, min. frei");
            stnoGroupingAttr = new DBAttrStringMitDB(stnoGroupingStatic, "Disziplin / Klasse");
            stnoSortingAttr = new DBAttrStringMitDB(stnoSortingStatic, "Zufällig");
            stnoQueryAttr = new DBAttrStringMitDB(stnoQueryStatic, "");
            
            // The status is set before the values are copied, and the sync call comes only after
            // every value is in place.
            statusInitAusDB();
            // getAttrVector builds a fresh list on each call, so the loop covers every attribute
            // added there; an attribute left out of that list is never loaded from the row.
            for (Int32 i = 0; i < getAttrVector().Count; i++)
            {
                DBAttrBasis attr = (DBAttrBasis)getAttrVector()[i];
                // Only row 0 is read, so a caller with several rows has to hand over a table whose
                // first row is the wanted record, as sucheInDB does by cloning each row into its
                // own table.
                if (suchErgebnis.Rows[0] != null)
                {
                    if (suchErgebnis.Columns[attr.getName()] != null)
                    {
                        // Every value goes through ToString and is parsed back by setValue; a
                        // DBNull cell becomes the empty string.
                        String sWert = suchErgebnis.Rows[0][attr.getName()].ToString();
                        attr.setValue(sWert);
                    }
                }
            }

            syncMitDBEinfuegenOK(dbCon);
        }

        public Settings(Int32 turnierId, String disziplin, Int32 startNo, Int32 durchgang)
        {
            // The given key values are stored unchecked; getNeueSettings runs the duplicate check
            // before calling this.
            turnierIdAttr = new DBAttrInt(turnierIdStatic, turnierId);
            autoloadAttr = new DBAttrIntMitDB(autoloadStatic, 1);
            disziplinAttr = new DBAttrStringMitDB(disziplinStatic, disziplin);
            startNoAttr = new DBAttrIntMitDB(startNoStatic, startNo);
            durchgangAttr = new DBAttrIntMitDB(durchgangStatic, durchgang);
            etikettenIdAttr = new DBAttrIntMitDB(etikettenIdStatic, 1);

            stnoLaeufigAttr = new DBAttrIntMitDB(stnoLaeufigStatic, 1);
            stnoFirstAttr = new DBAttrIntMitDB(stnoFirstStatic, 1);
            stnoAbstandAttr= new DBAttrIntMitDB(stnoAbstandStatic, 3);
            stnoModusAttr = new DBAttrStringMitDB(stnoModusStatic, "10ner, min. frei");
            stnoGroupingAttr = new DBAttrStringMitDB(stnoGroupingStatic, "Disziplin / Klasse");
            stnoSortingAttr = new DBAttrStringMitDB(stnoSortingStatic, "Zufällig");
            stnoQueryAttr = new DBAttrStringMitDB(stnoQueryStatic, "");
            
            // Marks the object as new rather than loaded, which is the difference from the
            // DataTable constructor.
            statusInitNeu();
        }

        /// <summary>
        /// No status call is made here, unlike both other constructors.
        /// </summary>
        public Settings()
        {
            turnierIdAttr = new DBAttrInt(turnierIdStatic, 1);
            autoloadAttr = new DBAttrIntMitDB(autoloadStatic, 1);
            disziplinAttr = new DBAttrStringMitDB(disziplinStatic, "");
            startNoAttr = new DBAttrIntMitDB(startNoStatic, 1);
            durchgangAttr = new DBAttrIntMitDB(durchgangStatic, 1);
            etikettenIdAttr = new DBAttrIntMitDB(etikettenIdStatic, 1);

            stnoLaeufigAttr = new DBAttrIntMitDB(stnoLaeufigStatic, 1);
            stnoFirstAttr = new DBAttrIntMitDB(stnoFirstStatic, 1);
            stnoAbstandAttr = new DBAttrIntMitDB(stnoAbstandStatic, 3);
            stnoModusAttr = new DBAttrStringMitDB(stnoModusStatic, "10ner, min. frei");
            stnoGroupingAttr = new DBAttrStringMitDB(stnoGroupingStatic, "Disziplin / Klasse");
            stnoSortingAttr = new DBAttrStringMitDB(stnoSortingStatic, "Zufällig");
            stnoQueryAttr = new DBAttrStringMitDB(stnoQueryStatic, "");
        }                

        //  Methoden

        protected override String getTableName()
        {
            return "settings";
        }

        /// <summary>
        /// The order of this list is the order in which the DataTable constructor visits the
        /// attributes.
        /// </summary>
        protected override ArrayList getAttrVector()
        {
            ArrayList v = new ArrayList();
            v.Add(turnierIdAttr);
            v.Add(autoloadAttr);
            v.Add(disziplinAttr);
            v.Add(startNoAttr);
            v.Add(durchgangAttr);
            v.Add(etikettenIdAttr);

            v.Add(stnoLaeufigAttr);
            v.Add(stnoFirstAttr);
            v.Add(stnoAbstandAttr);
            v.Add(stnoModusAttr);
            v.Add(stnoGroupingAttr);
            v.Add(stnoSortingAttr);
            v.Add(stnoQueryAttr);
            return v;
        }

        /// <summary>
        /// Same name as getTableName, but static so the static lookup methods can use it without an
        /// instance.
        /// </summary>
        private static String getThisTableName()
        {
            return "settings";
        }

        // get - Methoden

        public DBAttrInt getTurnierIdAttr()
        { return turnierIdAttr; }

        public DBAttrIntMitDB getAutoloadAttr()
        { return autoloadAttr; }

        public DBAttrStringMitDB getDisziplinAttr()
        { return disziplinAttr; }

        public DBAttrIntMitDB getStartNoAttr()
        { return startNoAttr; }

        public DBAttrIntMitDB getDurchgangAttr()
        { return durchgangAttr; }

        public DBAttrIntMitDB getEtikettenIdAttr()
        { return etikettenIdAttr; }

        public DBAttrIntMitDB getStartNoLaeufigAttr()
        { return stnoLaeufigAttr; }

        public DBAttrIntMitDB getStartNoFirstAttr()
        { return stnoFirstAttr; }

        public DBAttrIntMitDB getStartNoAbstandAttr()
        { return stnoAbstandAttr; }

        public DBAttrStringMitDB getStartNoModusAttr()
        { return stnoModusAttr; }

        public DBAttrStringMitDB getStartNoGroupingAttr()
        { return stnoGroupingAttr; }

        public DBAttrStringMitDB getStartNoSortingAttr()
        { return stnoSortingAttr; }

        public DBAttrStringMitDB getStartNoQueryAttr()
        { return stnoQueryAttr; }

        // Datenbank - Methoden

        public void loeschen()
        { statusLoeschen(); }

        public override ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter)
        {
            ArrayList vgl = new ArrayList();
            DataTable suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, "", this.getTableName());
            foreach (DataRow s in suchErgebnis.Rows)
            {
                // Rows with a tournament id of 0 or less are skipped. Convert.ToInt32 throws for a
                // DBNull id.
                if (Convert.ToInt32(s[turnierIdStatic.getName()]) > 0)
                {
                    // Clone copies only the schema, ImportRow then adds this one row, giving a
                    // table whose row 0 is s for the Settings constructor.
                    DataTable einzelZeile = suchErgebnis.Clone();
                    einzelZeile.ImportRow(s);
                    vgl.Add(new Settings(dbCon, einzelZeile));
                }
            }

            SQLObjekt.rsClose(suchErgebnis);
            return vgl;
        }

        /// <summary>
        /// An empty parameter list puts no filter on the search, so every row is fetched and null
        /// comes back only when the table is empty.
        /// </summary>
        public static Settings getSettings(DBConnect dbCon)
        {
            Settings s = null;

            ArrayList suchparameter = new ArrayList();
            DataTable suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());
            foreach (DataRow rs in suchErgebnis.Rows)
            {
                // The whole result table is passed in, so each pass builds from row 0; with three
                // rows, the same first row is loaded three times and that object is returned.
                s = new Settings(dbCon, suchErgebnis);
                SQLObjekt.rsClose(suchErgebnis);
            }

            SQLObjekt.rsClose(suchErgebnis);
            return s;
        }

        /// <summary>
        /// The turnierId parameter narrows the search; when several rows share the id, the first
        /// row returned wins, as in getSettings.
        /// </summary>
        public static Settings getSettingsByTurnierId(DBConnect dbCon, Int32 turnierId)
        {
            Settings s = null;

            ArrayList suchparameter = new ArrayList();
            suchparameter.Add(new DBAttrInt(turnierIdStatic, turnierId));

            DataTable suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());
            foreach (DataRow rs in suchErgebnis.Rows)
            {
                s = new Settings(dbCon, suchErgebnis);
                SQLObjekt.rsClose(suchErgebnis);
            }

            SQLObjekt.rsClose(suchErgebnis);
            return s;
        }

        /// <summary>
        /// The table is returned after rsClose, so the caller gets the DataTable object that was
        /// passed to rsClose.
        /// </summary>
        public static DataTable getSettingsTable(DBConnect dbCon)
        {
            ArrayList suchparameter = new ArrayList();
            DataTable suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, " ", getThisTableName());
            SQLObjekt.rsClose(suchErgebnis);
            return suchErgebnis;
        }

        /// <summary>
        /// All four values together act as the lookup key; for example, with a row turnierId 5,
        /// disziplin "A", startNo 1, durchgang 1 already present, the same four values give null,
        /// while durchgang 2 gives a new unsaved object.
        /// </summary>
        public static Settings getNeueSettings(DBConnect dbCon, Int32 turnierId, String disziplin,
            Int32 startNo, Int32 durchgang)
        {
            ArrayList suchparameter = new ArrayList();
            suchparameter.Add(new DBAttrInt(turnierIdStatic, turnierId));
            suchparameter.Add(new DBAttrString(disziplinStatic, disziplin));
            suchparameter.Add(new DBAttrInt(startNoStatic, startNo));
            suchparameter.Add(new DBAttrInt(durchgangStatic, durchgang));

            DataTable suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());
            // Any match at all, even one row, counts as taken; the result is closed on both paths
            // before returning.
            if (suchErgebnis.Rows.Count > 0)
            {
                SQLObjekt.rsClose(suchErgebnis);
                return null;
            }
            SQLObjekt.rsClose(suchErgebnis);
            return new Settings(turnierId, disziplin, startNo, durchgang);
        }

        public static Settings getLeereSettings()
        {
            // Zero ids, an empty discipline and the new status from the four-value constructor, so
            // autoload is 1 and the start-number fields carry their defaults.
            return new Settings(0, "", 0, 0);
        }
    }
}
