using System;
using DBFramework;
using System.Collections;
using System.Data;

namespace LanviTix
{
    /// <summary>
    /// Gehorsam stellt die Punktwertung des Hundeführers im Gehorsam dar.
    /// </summary>
    public class Gehorsam : SQLObjekt
    {
        //******************************************************************
        // Statische Attribute
        //******************************************************************
        private static DBAttrStatic gehorsamIdStatic = new DBAttrStatic(true, "gehorsamid", "Gehorsam-ID", 5);
        /// <summary>
        /// Every column except gehorsamid carries the same first flag; the meaning of that flag and
        /// of the trailing number lives in DBAttrStatic and is not decided here.
        /// </summary>
        private static DBAttrStatic vkIdStatic = new DBAttrStatic(true, "vkId", "Vk-ID", 40);
        private static DBAttrStatic desc1Static = new DBAttrStatic(true, "desc1", "Part 1", 40);
        private static DBAttrStatic desc2Static = new DBAttrStatic(true, "desc2", "Part 2", 40);
        private static DBAttrStatic desc3Static = new DBAttrStatic(true, "desc3", "Part 3", 40);
        private static DBAttrStatic desc4Static = new DBAttrStatic(true, "desc4", "Part 4", 40);
        private static DBAttrStatic punkte1Static = new DBAttrStatic(true, "punkte1", "Punkte 1", 2);
        private static DBAttrStatic punkte2Static = new DBAttrStatic(true, "punkte2", "Punkte 2", 2);
        private static DBAttrStatic punkte3Static = new DBAttrStatic(true, "punkte3", "Punkte 3", 2);
        private static DBAttrStatic punkte4Static = new DBAttrStatic(true, "punkte4", "Punkte 4", 2);

        //******************************************************************
        // Nicht Statische Attribute
        //******************************************************************
        /// <summary>
        /// Objektvariable für die gehorsamId
        /// </summary>
        private DBAttrInt gehorsamIdAttr;
        /// <summary>
        /// Objektvariable für die vkId
        /// </summary>
        private DBAttrInt vkIdAttr;
        /// <summary>
        /// Objektvariable für die Punkte der Übung 1.
        /// </summary>
        private DBAttrInt punkte1Attr;
        /// <summary>
        /// Objektvariable für die Punkte der Übung 2.
        /// </summary>
        private DBAttrInt punkte2Attr;
        /// <summary>
        /// Objektvariable für die Punkte der Übung 3.
        /// </summary>
        private DBAttrInt punkte3Attr;
        /// <summary>
        /// Objektvariable für die Punkte der Übung 4.
        /// </summary>
        private DBAttrInt punkte4Attr;
        /// <summary>
        /// Objektvariable zur Beschreibung der ersten Übung.
        /// </summary>
        private DBAttrStringMitDB desc1Attr;
        /// <summary>
        /// Objektvariable zur Beschreibung der 2ten Übung.
        /// </summary>
        private DBAttrStringMitDB desc2Attr;
        /// <summary>
        /// Objektvariable zur Beschreibung der 3ten Übung.
        /// </summary>
        private DBAttrStringMitDB desc3Attr;
        /// <summary>
        /// Objektvariable zur Beschreibung der 4ten Übung.
        /// </summary>
        private DBAttrStringMitDB desc4Attr;

        //******************************************************************
        // Konstruktoren
        //******************************************************************

        /// <summary>
        /// Konstruktor Gehorsam gehorsam
        /// </summary>
        /// <param name="dbCon"> DBConnect object</param>
        /// <param name="suchErgebnis"> DataTable mit dem Suchergebnis der Anfrage an die Datenbank</param>
        private Gehorsam(DBConnect dbCon, System.Data.DataTable suchErgebnis)
        {
            // gehorsamId and vkId are plain DBAttrInt, while points and descriptions use the MitDB
            // variants; keep this split identical in all three constructors.
            this.gehorsamIdAttr = new DBAttrInt(gehorsamIdStatic, 1);
            this.vkIdAttr = new DBAttrInt(vkIdStatic, 0);
            this.punkte1Attr = new DBAttrIntMitDB(punkte1Static, 0);
            this.punkte2Attr = new DBAttrIntMitDB(punkte2Static, 0);
            this.punkte3Attr = new DBAttrIntMitDB(punkte3Static, 0);
            this.punkte4Attr = new DBAttrIntMitDB(punkte4Static, 0);
            this.desc1Attr = new DBAttrStringMitDB(desc1Static, "");
            this.desc2Attr = new DBAttrStringMitDB(desc2Static, "");
            this.desc3Attr = new DBAttrStringMitDB(desc3Static, "");
            this.desc4Attr = new DBAttrStringMitDB(desc4Static, "");

            // The status must be set to "loaded from DB" before the values are copied in, so that
            // the setValue calls below count as the stored state.
            statusInitAusDB();

            ArrayList attrVector = getAttrVector();

            // Each attribute is looked up by its column name, so every name in getAttrVector must
            // exist as a column in suchErgebnis, or the indexer throws.
            for (int i = 0; i < attrVector.Count; i++)
            {
                DBAttrBasis attr = (DBAttrBasis)attrVector[i];
                // Only the first row is ever read; when a caller passes a table with several rows,
                // the extra rows are ignored.
                DataRow dr = suchErgebnis.Rows[0];
                DataColumn dc = suchErgebnis.Columns[attr.getName()];
                // Values arrive as strings via ToString(); a DBNull cell becomes an empty string,
                // and the attribute's setValue has to parse it.
                string v = suchErgebnis.Rows[0][attr.getName()].ToString();
                attr.setValue(v);
            }
            // Called last, after all values are set, so the object is registered with dbCon as
            // already stored.
            syncMitDBEinfuegenOK(dbCon);
        }

        /// <summary>
        /// Konstruktor Gehorsam neu
        /// </summary>
        /// <param name="vkId"> Variable für den Parameter vk-Id</param>
        private Gehorsam(int vkId)
        {
            this.gehorsamIdAttr = new DBAttrInt(gehorsamIdStatic, 1);
            this.vkIdAttr = new DBAttrInt(vkIdStatic, 0);
            this.punkte1Attr = new DBAttrIntMitDB(punkte1Static, 0);
            this.punkte2Attr = new DBAttrIntMitDB(punkte2Static, 0);
            this.punkte3Attr = new DBAttrIntMitDB(punkte3Static, 0);
            this.punkte4Attr = new DBAttrIntMitDB(punkte4Static, 0);
            this.desc1Attr = new DBAttrStringMitDB(desc1Static, "");
            this.desc2Attr = new DBAttrStringMitDB(desc2Static, "");
            this.desc3Attr = new DBAttrStringMitDB(desc3Static, "");
            this.desc4Attr = new DBAttrStringMitDB(desc4Static, "");

            // Marks the object as new before vkId is set, so the value is part of the record that
            // gets inserted.
            statusInitNeu();

            this.vkIdAttr.setValue(vkId);
        }

        /// <summary>
        /// Konstruktor Gehorsam neu
        /// </summary>
        public Gehorsam()
        {
            this.gehorsamIdAttr = new DBAttrInt(gehorsamIdStatic, 1);
            this.vkIdAttr = new DBAttrInt(vkIdStatic, 0);
            this.punkte1Attr = new DBAttrIntMitDB(punkte1Static, 0);
            this.punkte2Attr = new DBAttrIntMitDB(punkte2Static, 0);
            this.punkte3Attr = new DBAttrIntMitDB(punkte3Static, 0);
            this.punkte4Attr = new DBAttrIntMitDB(punkte4Static, 0);
            this.desc1Attr = new DBAttrStringMitDB(desc1Static, "");
            this.desc2Attr = new DBAttrStringMitDB(desc2Static, "");
            this.desc3Attr = new DBAttrStringMitDB(desc3Static, "");
            this.desc4Attr = new DBAttrStringMitDB(desc4Static, "");

            statusInitNeu();
        }

        //******************************************************************
        // Methoden
        //******************************************************************

        /// <summary>
        /// Gehorsam name
        /// </summary>
        /// <returns>gehorsam</returns>
        protected override string getTableName()
        {
            return "gehorsam";
        }

        /// <summary>
        /// Gibt einen Vektor mit den Typen AttrObjekt zurück.
        /// </summary>
        /// <returns>ArrayList mit Elementen vom Typ DBAttr</returns>
        protected override ArrayList getAttrVector()
        {
            // The order here is the order the constructor copies columns in; every entry must have
            // a matching column in the gehorsam table.
            ArrayList attrVector = new ArrayList();

            attrVector.Add(gehorsamIdAttr);
            attrVector.Add(vkIdAttr);
            attrVector.Add(punkte1Attr);
            attrVector.Add(punkte2Attr);
            attrVector.Add(punkte3Attr);
            attrVector.Add(punkte4Attr);
            attrVector.Add(desc1Attr);
            attrVector.Add(desc2Attr);
            attrVector.Add(desc3Attr);
            attrVector.Add(desc4Attr);

            return attrVector;
        }

        /// <summary>
        /// Static twin of getTableName for the static finders, which have no instance; keep both
        /// returning the same name.
        /// </summary>
        private static string getThisTableName()
        {
            return "gehorsam";
        }


        //******************************************************************
        // get - Methoden für die Attribute
        //******************************************************************

        /// <summary>
        /// Methode für gehorsamIdAttr
        /// </summary>
        /// <returns> Gehorsam ObjektAttribut</returns>
        public DBAttrInt getGehorsamIdAttr()
        {
            return gehorsamIdAttr;
        }

        /// <summary>
        /// Methode für vkIdAttr
        /// </summary>
        /// <returns>Gehorsam ObjektAttribut</returns>
        public DBAttrInt getVkIdAttr()
        {
            return vkIdAttr;
        }

        /// <summary>
        /// Methode für punkte1Attr
        /// </summary>
        /// <returns> ObjektAttribut</returns>
        public DBAttrInt getPunkte1Attr()
        {
            return punkte1Attr;
        }

        /// <summary>
        /// Methode für punkte2Attr
        /// </summary>
        /// <returns> ObjektAttribut</returns>
        public DBAttrInt getPunkte2Attr()
        {
            return punkte2Attr;
        }

        /// <summary>
        /// Methode für punkte3Attr
        /// </summary>
        /// <returns> ObjektAttribut</returns>
        public DBAttrInt getPunkte3Attr()
        {
            return punkte3Attr;
        }

        /// <summary>
        /// Methode für punkte4Attr
        /// </summary>
        /// <returns> ObjektAttribut</returns>
        public DBAttrInt getPunkte4Attr()
        {
            return punkte4Attr;
        }

        /// <summary>
        /// Methode für desc1Attr
        /// </summary>
        /// <returns> ObjektAttribut</returns>
        public DBAttrStringMitDB getDesc1Attr()
        {
            return desc1Attr;
        }

        /// <summary>
        /// Methode für desc2Attr
        /// </summary>
        /// <returns> ObjektAttribut</returns>
        public DBAttrStringMitDB getDesc2Attr()
        {
            return desc2Attr;
        }

        /// <summary>
        /// Methode für desc3Attr
        /// </summary>
        /// <returns> ObjektAttribut</returns>
        public DBAttrStringMitDB getDesc3Attr()
        {
            return desc3Attr;
        }
        /// <summary>
        /// Methode für desc4Attr
        /// </summary>
        /// <returns> ObjektAttribut</returns>
        public DBAttrStringMitDB getDesc4Attr()
        {
            return desc4Attr;
        }

        /// <summary>
        /// Objekt soll gelöscht werden.
        /// </summary>
        public void loeschen()
        {
            statusLoeschen();
        }

        /// <summary>
        /// sucheInDB
        /// </summary>
        /// <param name="dbCon">DBConnect Objekt</param>
        /// <param name="suchparameter">
        /// Vector, dessen Elemente Objekte vom
        /// Typ DBAttr sind.
        /// </param>
        /// <returns> ArrayList mit Elementen vom Typ Command </returns>
        public override ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter)
        {
            // Builds one Gehorsam per row whose gehorsamid is positive; rows with an id of 0 or
            // less are skipped.
            ArrayList commands = new ArrayList();
            
            DataTable gehorsamTabelle
                = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getTableName());

            foreach (DataRow row in gehorsamTabelle.Rows)
            {
                // Convert.ToInt32 throws on DBNull.
                if (Convert.ToInt32(row[gehorsamIdStatic.getName()]) > 0)
                {
                    // Clone copies only the schema, so each object gets a one-row table that
                    // matches the constructor's Rows[0] access.
                    DataTable einzelZeile = gehorsamTabelle.Clone();
                    einzelZeile.ImportRow(row);
                    commands.Add(new Gehorsam(dbCon, einzelZeile));
                }
            }

            rsClose(gehorsamTabelle);

            return commands;
        }

        /// <summary>
        /// getGehorsamById
        /// </summary>
        /// <param name="dbCon">DBConnect-Objekt</param>
        /// <param name="gehorsamId">Integer für die Parameter Gehorsamsid</param>
        /// <returns> Gehorsam-Objekt</returns>
        public static Gehorsam getGehorsamById(DBConnect dbCon, int gehorsamId)
        {
            // Negative ids return null without a query; 0 is still searched.
            if (gehorsamId < 0)
            {
                return null;
            }

            Gehorsam gehorsam = null;

            ArrayList suchparameter = new ArrayList();
            suchparameter.Add(
                 new DBAttrInt(gehorsamIdStatic, gehorsamId));
            DataTable searchResult
                 = SQLObjekt.sucheInDB(dbCon,
                                      suchparameter,
                                      "",
                                      getThisTableName());

            // A match builds the object from the whole result table, so only its first row is
            // used; with several matches the loop builds the same object more than once.
            foreach (DataRow zeile in searchResult.Rows)
            {
                gehorsam = new Gehorsam(dbCon, searchResult);
                rsClose(searchResult);
            }
            // Closing runs both inside the loop and here, so an empty result gets closed as well.
            rsClose(searchResult);
            return gehorsam;
        }
        /// <summary>
        /// getGehorsamForVkId
        /// </summary>
        /// <param name="dbCon">DBConnect-Objekt</param>
        /// <param name="vkId">Integer für die Parameter vkId</param>
        /// <returns> Gehorsam-Objekt</returns>
        public static Gehorsam getGehorsamForVkId(DBConnect dbCon, int vkId)
        {
            // Returns the record for vkId, or null when vkId is negative or no row matches.
            if (vkId < 0)
            {
                return null;
            }
            Gehorsam gehorsam = null;

            ArrayList suchparameter = new ArrayList();
            suchparameter.Add(
                 new DBAttrInt(vkIdStatic, vkId));
            DataTable searchResult
                 = SQLObjekt.sucheInDB(dbCon,
                                      suchparameter,
                                      "",
                                      getThisTableName());

            foreach (DataRow zeile in searchResult.Rows)
            {
                gehorsam = new Gehorsam(dbCon, searchResult);
                rsClose(searchResult);
            }

            rsClose(searchResult);
            return gehorsam;
        }
        
        /// <summary>
        /// getNeuenGehorsam
        /// </summary>
        /// <param name="dbCon">DBConnect-Objekte</param>
        /// <param name="vkId">Integer für den Parameter vkId</param>
        /// <returns>Gehorsam-Objekt</returns>
        public static Gehorsam getNeuenGehorsam(DBConnect dbCon, int vkId)
        {
            if (vkId < 0)
            {
                return null;
            }

            ArrayList searchParameter = new ArrayList();
            
            searchParameter.Add(new DBAttrInt(vkIdStatic, vkId));
            
            DataTable searchResult = SQLObjekt.sucheInDB(dbCon, searchParameter, "", getThisTableName());
            
            if (searchResult.Rows.Count > 0)
            {
                rsClose(searchResult);
                return null;
            }

            rsClose(searchResult);
            // The new object is not stored until the framework syncs it.
            return new Gehorsam(vkId);
        }

        /// <summary>
        /// getLeerenGehorsamsEintrag für die Erstellung.
        /// </summary>
        /// <returns>Gehorsam-Objekt</returns>
        public static Gehorsam getLeerenGehorsamsEintrag()
        {
            return new Gehorsam(0);
        }
    }
}
