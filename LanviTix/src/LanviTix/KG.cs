using System;
using DBFramework;
using System.Collections;
using System.Data;

namespace LanviTix
{
    /// <summary>
    /// Exemplarklasse für die Datenbanktabelle kg
    /// In dieser Tabelle werden alle Kreisgruppen geführt.
    /// </summary>

    public class KG : SQLObjekt
    {
        /// <summary>
        /// The first constructor argument marks the key column; kgid is the only column flagged
        /// true here.
        /// </summary>
        private static DBAttrStatic kgIdStatic = new DBAttrStatic(true, "kgid", "Kg-ID", 5);
        private static DBAttrStatic kgNrStatic = new DBAttrStatic(false, "kgnr", "Nr.", 2);
        private static DBAttrStatic kgStatic = new DBAttrStatic(false, "kg", "Kreisgruppe", 40);
        private static DBAttrStatic verbandidStatic = new DBAttrStatic(false, "verbandid", "Verband-ID", 5);

        private DBAttrInt kgIdAttr;
        private DBAttrIntMitDB kgNrAttr;
        private DBAttrStringMitDB kgAttr;
        private DBAttrIntMitDB verbandIdAttr;

        /// <summary>
        /// kreiert ein KG-Objekt aus der ersten Zeile eines übergebenen Suchergebnisses.
        /// Das Suchergebnis muss die Spalten kgid, kgnr, kg und verbandid beinhalten.
        /// Das Objekt befindet sich anschließend im Status Ist-Wert
        /// </summary>
        /// <param name="dbCon"></param>
        /// <param name="suchErgebnis"></param>
        private KG(DBConnect dbCon, DataTable suchErgebnis)
        {
            // Defaults are placeholders only: every attribute is overwritten from row 0 below, so
            // the table must hold at least one row and all four columns.
            kgIdAttr = new DBAttrInt(kgIdStatic, -1);
            kgNrAttr = new DBAttrIntMitDB(kgNrStatic, 0);
            kgAttr = new DBAttrStringMitDB(kgStatic, "");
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
        /// kreiert ein KG-Objekt mit Hilfe der passenden übergebenen Parameter.
        /// Das Objekt befindet sich anschließend im Status Neuwert
        /// </summary>
        /// <param name="kgNr"></param>
        /// <param name="kgName"></param>
        private KG(int kgNr, String kgName)
        {
            // kgNr and kgName are assigned only after statusInitNeu, so they count as new values
            // to be written on insert.
            kgIdAttr = new DBAttrInt(kgIdStatic, -1);
            verbandIdAttr = new DBAttrIntMitDB(verbandidStatic, 0);

            statusInitNeu();

            kgNrAttr = new DBAttrIntMitDB(kgNrStatic, kgNr);
            kgAttr = new DBAttrStringMitDB(kgStatic, kgName);
        }

        /// <summary>
        /// The kgNr argument is ignored; kgnr always starts at 0.
        /// </summary>
        private KG(int kgNr)
        {
            kgIdAttr = new DBAttrInt(kgIdStatic, -1);
            kgAttr = new DBAttrStringMitDB(kgStatic, "");
            verbandIdAttr = new DBAttrIntMitDB(verbandidStatic, 0);

            statusInitNeu();

            kgNrAttr = new DBAttrIntMitDB(kgNrStatic, 0);
        }

        /// <summary>
        /// kreiert ein KG-Objekt wobei alle Attribute leer sind.
        /// Das Objekt befindet sich anschließend im Status Neuwert
        /// </summary>
        public KG()
        {
            kgIdAttr = new DBAttrInt(kgIdStatic, -1);
            kgNrAttr = new DBAttrIntMitDB(kgNrStatic, 0);
            kgAttr = new DBAttrStringMitDB(kgStatic, "");
            verbandIdAttr = new DBAttrIntMitDB(verbandidStatic, 0);

            statusInitNeu();
        }

        protected override string getTableName()
        {
            return "kg";
        }

        /// <summary>
        /// The order here is the order in which the reading constructor fills the attributes; every
        /// column named must exist in any result passed to it.
        /// </summary>
        protected override ArrayList getAttrVector()
        {
            ArrayList attrVector = new ArrayList();
            attrVector.Add(kgIdAttr);
            attrVector.Add(kgNrAttr);
            attrVector.Add(kgAttr);
            attrVector.Add(verbandIdAttr);
            return attrVector;
        }

        private static String getThisTableName()
        {
            return "kg";
        }

        public DBAttrInt getKgIdAttr()
        {
            return kgIdAttr;
        }

        public DBAttrIntMitDB getKgNrAttr()
        {
            return kgNrAttr;
        }

        public DBAttrStringMitDB getKgAttr()
        {
            return kgAttr;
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
        /// Rows whose kgid is not positive are skipped, so placeholder records with id -1 never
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
                if (Convert.ToInt32(dataRow[kgIdStatic.getName()]) > 0)
                {
                    //An dieser Stelle wird der KG-Konstruktor aufgerufen, der einen neuen Datensatz aus der DB liest.
                    DataTable einzelErgebnis = result.Clone();
                    einzelErgebnis.ImportRow(dataRow);
                    retVal.Add(new KG(dbCon, einzelErgebnis));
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

        //KG per ID lesen.
        public static KG getKreisgruppeById(DBConnect dbCon, int kgId)
        {
            if (kgId < 0)
            {
                return null;
            }

            DataTable suchErgebnis = null;
            KG retVal = null;

            ArrayList suchparameter = new ArrayList();
            suchparameter.Add(new DBAttrInt(kgIdStatic, kgId));

            suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

            // With several matches each pass rebuilds from row 0, so the result is always the
            // first row; an empty result returns null.
            foreach (DataRow dataRow in suchErgebnis.Rows)
	        {
                retVal = new KG(dbCon, suchErgebnis);
                SQLObjekt.rsClose(suchErgebnis);
	        }
            SQLObjekt.rsClose(suchErgebnis);
            return retVal;
        }

        //KG per KG-Nr. lesen.
        public static KG getKreisgruppeByKgNr(DBConnect dbCon, int kgNr)
        {
            // Zero is still searched; only negative numbers are rejected.
            if (kgNr < 0)
            {
                return null;
            }

            DataTable suchErgebnis = null;


            ArrayList suchparameter = new ArrayList();
            suchparameter.Add(new DBAttrInt(kgNrStatic, kgNr));

            suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

            KG retVal = null;
            foreach (DataRow dataRow in suchErgebnis.Rows)
            {
                retVal = new KG(dbCon, suchErgebnis);
                SQLObjekt.rsClose(suchErgebnis);
            }
            SQLObjekt.rsClose(suchErgebnis);
            return retVal;

        }

        //KG per KG-Name lesen.
        public static KG getKreisgruppeByName(DBConnect dbCon, String kgName)
        {
            // Null or empty names return null without a query.
            if (kgName != null && !kgName.Equals(""))
            {
                DataTable suchErgebnis = null;


                ArrayList suchparameter = new ArrayList();
                suchparameter.Add(new DBAttrString(kgStatic, kgName));

                suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

                KG retVal = null;
                foreach (DataRow dataRow in suchErgebnis.Rows)
                {
                    retVal = new KG(dbCon, suchErgebnis);
                    SQLObjekt.rsClose(suchErgebnis);
                }
                SQLObjekt.rsClose(suchErgebnis);
                return retVal;

            }

            return null;

        }



        //Eine Tabelle zurückgeben um eine TableView zu erstellen.
        public static DataTable getKreisgruppenliste(DBConnect dbCon, String kgName)
        {
            //TableView
            DataTable suchErgebnis = null;

            ArrayList suchparameter = new ArrayList();

            // Prefix match: "Nord" becomes the pattern "Nord%". A null name gives "%", which lists
            // every row.
            DBAttrString Where = new DBAttrString(kgStatic, kgName + "%");
            Where.setVergleichsOperator(DBAttrBasis.LIKE);

            suchparameter.Add(Where);
            suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, " ORDER BY kgnr ", getThisTableName());

            // The closed table is still returned and used as the list data for the caller.
            SQLObjekt.rsClose(suchErgebnis);
            return suchErgebnis;
        }

        //KG erzeugen.
        public static KG getNeueKreisgruppe(DBConnect dbCon, int kgNr, String kgName)
        {
            // A null kgName throws here instead of returning null.
            if (!kgName.Equals("") && kgNr >= 0)
            {
                DataTable suchErgebnis = null;

                ArrayList suchparameter = new ArrayList();
                // Both number and name are search conditions, so a match is found only if one row
                // has both; a new entry with a used number but a different name is accepted.
                suchparameter.Add(new DBAttrInt(kgNrStatic, kgNr));
                suchparameter.Add(new DBAttrString(kgStatic, kgName));

                suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

                if (suchErgebnis.Rows.Count > 0) //-> Kreisgruppe existiert bereits
                {
                    SQLObjekt.rsClose(suchErgebnis);
                    return null;
                }
                else
                {
                    SQLObjekt.rsClose(suchErgebnis);
                    // The new object is not stored yet; it holds kgid -1 until it is synced.
                    return new KG(kgNr, kgName);
                }
            }
            return null;
        }

        public static KG getLeereKreisgruppe()
        {
            // Yields kgnr 0 and an empty name, in new status, without any duplicate check.
            return new KG(0, "");
        }

    }
}
