using System;
using DBFramework;
using System.Collections;
using System.Data;

namespace LanviTix
{
    /// <summary>
    /// Exemplarklasse für die Datenbanktabelle lv
    /// In dieser Tabelle werden alle Landesverbände geführt.
    /// </summary>

    public class LV : SQLObjekt
    {
        /// <summary>
        /// The first constructor argument marks the key column; lvid is the only column flagged
        /// true here.
        /// </summary>
        private static DBAttrStatic lvIdStatic = new DBAttrStatic(true, "lvid", "Lv-ID", 5);
        private static DBAttrStatic lvNrStatic = new DBAttrStatic(false, "lvnr", "Nr.", 2);
        private static DBAttrStatic lvStatic = new DBAttrStatic(false, "lv", "Landesverband", 40);
        private static DBAttrStatic verbandidStatic = new DBAttrStatic(false, "verbandid", "Verband-ID", 5);

        private DBAttrInt lvIdAttr;
        private DBAttrIntMitDB lvNrAttr;
        private DBAttrStringMitDB lvAttr;
        private DBAttrIntMitDB verbandIdAttr;

        /// <summary>
        /// kreiert ein LV-Objekt aus der ersten Zeile eines übergebenen Suchergebnisses.
        /// Das Suchergebnis muss die Spalten lvid, lvnr, lv und verbandid beinhalten.
        /// Das Objekt befindet sich anschließend im Status Ist-Wert
        /// </summary>
        /// <param name="dbCon"></param>
        /// <param name="suchErgebnis"></param>
        private LV(DBConnect dbCon, DataTable suchErgebnis)
        {
            // Defaults are placeholders only: every attribute is overwritten from row 0 below, so
            // the table must hold at least one row and all four columns.
            lvIdAttr = new DBAttrInt(lvIdStatic, -1);
            lvNrAttr = new DBAttrIntMitDB(lvNrStatic, 0);
            lvAttr = new DBAttrStringMitDB(lvStatic, "");
            verbandIdAttr = new DBAttrIntMitDB(verbandidStatic, 0);

            // The status is set to loaded-from-database before the values are assigned, so the
            // assignments below are not recorded as user changes.
            statusInitAusDB();

            //Es wird durch die Attribute iteriert, der Name wird ermittelt und dann der Wert aus dem Suchergebnis gelesen und gesetzt.
            ArrayList attrVector = getAttrVector();
            for (int i = 0; i < attrVector.Count; i++)
            {
                DBAttrBasis attr = (DBAttrBasis)attrVector[i];

                // The column is looked up by the attribute's name, so a missing column throws; a
                // DBNull value turns into an empty string here.
                String value = suchErgebnis.Rows[0][attr.getName()].ToString();
                attr.setValue(value);
            }

            // Marks the freshly read values as already stored, so a later sync does not insert
            // this record again.
            syncMitDBEinfuegenOK(dbCon);
        }

        /// <summary>
        /// kreiert ein LV-Objekt mit Hilfe der passenden übergebenen Parameter.
        /// Das Objekt befindet sich anschließend im Status Neuwert
        /// </summary>
        /// <param name="lvNr"></param>
        /// <param name="lvName"></param>
        private LV(int lvNr, String lvName)
        {
            // lvNr and lvName are assigned only after statusInitNeu, so they count as new values
            // to be written on insert.
            lvIdAttr = new DBAttrInt(lvIdStatic, -1);
            verbandIdAttr = new DBAttrIntMitDB(verbandidStatic, 0);

            statusInitNeu();

            lvNrAttr = new DBAttrIntMitDB(lvNrStatic, lvNr);
            lvAttr = new DBAttrStringMitDB(lvStatic, lvName);
        }

        /// <summary>
        /// The lvNr argument is ignored; lvnr always starts at 0.
        /// </summary>
        private LV(int lvNr)
        {
            lvIdAttr = new DBAttrInt(lvIdStatic, -1);
            lvAttr = new DBAttrStringMitDB(lvStatic, "");
            verbandIdAttr = new DBAttrIntMitDB(verbandidStatic, 0);

            statusInitNeu();

            lvNrAttr = new DBAttrIntMitDB(lvNrStatic, 0);
        }

        /// <summary>
        /// kreiert ein LV-Objekt wobei alle Attribute leer sind.
        /// Das Objekt befindet sich anschließend im Status Neuwert
        /// </summary>
        public LV()
        {
            lvIdAttr = new DBAttrInt(lvIdStatic, -1);
            lvNrAttr = new DBAttrIntMitDB(lvNrStatic, 0);
            lvAttr = new DBAttrStringMitDB(lvStatic, "");
            verbandIdAttr = new DBAttrIntMitDB(verbandidStatic, 0);

            statusInitNeu();
        }

        protected override string getTableName()
        {
            return "lv";
        }

        /// <summary>
        /// The order here is the order in which the reading constructor fills the attributes; every
        /// column named must exist in any result passed to it.
        /// </summary>
        protected override ArrayList getAttrVector()
        {
            ArrayList attrVector = new ArrayList();
            attrVector.Add(lvIdAttr);
            attrVector.Add(lvNrAttr);
            attrVector.Add(lvAttr);
            attrVector.Add(verbandIdAttr);
            return attrVector;
        }

        private static String getThisTableName()
        {
            return "lv";
        }

        public DBAttrInt getLvIdAttr()
        {
            return lvIdAttr;
        }

        public DBAttrIntMitDB getLvNrAttr()
        {
            return lvNrAttr;
        }

        public DBAttrStringMitDB getLvAttr()
        {
            return lvAttr;
        }

        public DBAttrIntMitDB getVerbandIdAttr()
        {
            return verbandIdAttr;
        }

        public void loeschen()
        {
            statusLoeschen();
        }

        /// <summary>
        /// Rows whose lvid is not positive are skipped, so placeholder records with id -1 never
        /// come back as objects.
        /// </summary>
        public override ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter)
        {
            //Um auch Sonderfälle zu behandeln, wird die Suche in der SQLObjekt aufgerufen.
            DataTable result = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getTableName());

            ArrayList retVal = new ArrayList();

            foreach (DataRow dataRow in result.Rows)
            {
                //ID von -1 wird nicht als relevanter Datensatz angesehen.
                if (Convert.ToInt32(dataRow[lvIdStatic.getName()]) > 0)
                {
                    //An dieser Stelle wird der LV-Konstruktor aufgerufen, der einen neuen Datensatz aus der DB liest.
                    DataTable einzelErgebnis = result.Clone();
                    einzelErgebnis.ImportRow(dataRow);
                    retVal.Add(new LV(dbCon, einzelErgebnis));
                }
            }
            rsClose(result);
            return retVal;
        }

        //
        // Ende der nicht statischen Methoden
        //

        //
        // statische DB-Methoden
        //

        //LV per ID lesen.
        public static LV getLandesverbandById(DBConnect dbCon, int lvId)
        {
            if (lvId < 0)
            {
                return null;
            }

            DataTable suchErgebnis = null;
            LV retVal = null;

            ArrayList suchparameter = new ArrayList();
            suchparameter.Add(new DBAttrInt(lvIdStatic, lvId));

            suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

            // With several matches each pass rebuilds from row 0, so the result is always the
            // first row; an empty result returns null.
            foreach (DataRow dataRow in suchErgebnis.Rows)
            {
                retVal = new LV(dbCon, suchErgebnis);
                SQLObjekt.rsClose(suchErgebnis);
            }
            SQLObjekt.rsClose(suchErgebnis);
            return retVal;
        }

        //LV per LV-Nr. lesen.
        public static LV getLandesverbandByLvNr(DBConnect dbCon, int lvNr)
        {
            // Zero is still searched; only negative numbers are rejected.
            if (lvNr < 0)
            {
                return null;
            }

            DataTable suchErgebnis = null;

            ArrayList suchparameter = new ArrayList();
            suchparameter.Add(new DBAttrInt(lvNrStatic, lvNr));

            suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

            LV retVal = null;
            foreach (DataRow dataRow in suchErgebnis.Rows)
            {
                retVal = new LV(dbCon, suchErgebnis);
                SQLObjekt.rsClose(suchErgebnis);
            }
            SQLObjekt.rsClose(suchErgebnis);
            return retVal;
        }

        //LV per LV-Name lesen.
        public static LV getLandesverbandByName(DBConnect dbCon, String lvName)
        {
            // Null or empty names return null without a query.
            if (lvName != null && !lvName.Equals(""))
            {
                DataTable suchErgebnis = null;

                ArrayList suchparameter = new ArrayList();
                suchparameter.Add(new DBAttrString(lvStatic, lvName));

                suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

                LV retVal = null;
                foreach (DataRow dataRow in suchErgebnis.Rows)
                {
                    retVal = new LV(dbCon, suchErgebnis);
                    SQLObjekt.rsClose(suchErgebnis);
                }
                SQLObjekt.rsClose(suchErgebnis);
                return retVal;
            }

            return null;

        }



        //Eine Tabelle zurückgeben um eine TableView zu erstellen.
        public static DataTable getLandesverbandliste(DBConnect dbCon, String lvName)
        {
            //TableView
            DataTable suchErgebnis = null;

            ArrayList suchparameter = new ArrayList();

            // Prefix match: "Nord" becomes the pattern "Nord%". A null name gives "%", which lists
            // every row.
            DBAttrString Where = new DBAttrString(lvStatic, lvName + "%");
            Where.setVergleichsOperator(DBAttrBasis.LIKE);

            suchparameter.Add(Where);
            suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, " ORDER BY lvnr ", getThisTableName());

            // The closed table is still returned and used as the list data for the caller.
            SQLObjekt.rsClose(suchErgebnis);
            return suchErgebnis;
        }

        //LV erzeugen.
        public static LV getNeuenLandesverband(DBConnect dbCon, int lvNr, String lvName)
        {
            // A null lvName throws here instead of returning null.
            if (!lvName.Equals("") && lvNr >= 0)
            {
                DataTable suchErgebnis = null;

                ArrayList suchparameter = new ArrayList();
                // Both number and name are search conditions, so a match is found only if one row
                // has both; a new entry with a used number but a different name is accepted.
                suchparameter.Add(new DBAttrInt(lvNrStatic, lvNr));
                suchparameter.Add(new DBAttrString(lvStatic, lvName));

                suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

                if (suchErgebnis.Rows.Count > 0) //-> Landesverband existiert bereits
                {
                    SQLObjekt.rsClose(suchErgebnis);
                    return null;
                }
                else
                {
                    SQLObjekt.rsClose(suchErgebnis);
                    // The new object is not stored yet; it holds lvid -1 until it is synced.
                    return new LV(lvNr, lvName);
                }
            }
            return null;
        }

        public static LV getLeerenLandesverband()
        {
            // Yields lvnr 0 and an empty name, in new status, without any duplicate check.
            return new LV(0, "");
        }

    }
}
