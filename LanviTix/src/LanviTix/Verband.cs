using System;
using DBFramework;
using System.Collections;
using System.Data;

namespace LanviTix
{
    /// <summary>
    /// Exemplarklasse für die Datenbanktabelle verband
    /// In dieser Tabelle werden alle Verbände geführt.
    /// </summary>

    public class Verband : SQLObjekt
    {
        /// <summary>
        /// Both columns of this table are constructed with the first argument true.
        /// </summary>
        private static DBAttrStatic verbandIdStatic = new DBAttrStatic(true, "verbandid", "Verband-ID", 5);
        private static DBAttrStatic verbandStatic = new DBAttrStatic(true, "verband", "Verband", 40);

        private DBAttrInt verbandIdAttr;
        private DBAttrStringMitDB verbandAttr;

        /// <summary>
        /// kreiert ein Verband-Objekt aus der ersten Zeile eines übergebenen Suchergebnisses.
        /// Das Suchergebnis muss die Spalten verbandid und verband beinhalten.
        /// Das Objekt befindet sich anschließend im Status Ist-Wert
        /// </summary>
        /// <param name="dbCon"></param>
        /// <param name="suchErgebnis"></param>
        private Verband(DBConnect dbCon, DataTable suchErgebnis)
        {
            // Defaults are placeholders only: both attributes are overwritten from row 0 below, so
            // the table must hold at least one row and both columns.
            verbandIdAttr = new DBAttrInt(verbandIdStatic, -1);
            verbandAttr = new DBAttrStringMitDB(verbandStatic, "");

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
        /// kreiert ein Verband-Objekt mit Hilfe der übergebenen Bezeichnung.
        /// Das Objekt befindet sich anschließend im Status Neuwert
        /// </summary>
        /// <param name="verband"></param>
        private Verband(string verband)
        {
            verbandIdAttr = new DBAttrInt(verbandIdStatic, -1);

            statusInitNeu();

            // The name is assigned after statusInitNeu, so it counts as a new value to be written
            // on insert.
            verbandAttr = new DBAttrStringMitDB(verbandStatic, verband);
        }

        /// <summary>
        /// kreiert ein Verband-Objekt wobei alle Attribute leer sind.
        /// Das Objekt befindet sich anschließend im Status Neuwert
        /// </summary>
        public Verband()
        {
            verbandIdAttr = new DBAttrInt(verbandIdStatic, -1);
            verbandAttr = new DBAttrStringMitDB(verbandStatic, "");

            statusInitNeu();
        }

        protected override string getTableName()
        {
            return "verband";
        }

        /// <summary>
        /// The order here is the order in which the reading constructor fills the attributes.
        /// </summary>
        protected override ArrayList getAttrVector()
        {
            ArrayList attrVector = new ArrayList();
            attrVector.Add(verbandIdAttr);
            attrVector.Add(verbandAttr);
            return attrVector;
        }

        private static String getThisTableName()
        {
            return "verband";
        }

        public DBAttrInt getVerbandIdAttr()
        {
            return verbandIdAttr;
        }

        public DBAttrStringMitDB getVerbandAttr()
        {
            return verbandAttr;
        }

        public void loeschen()
        {
            statusLoeschen();
        }

        /// <summary>
        /// Rows whose verbandid is not positive are skipped, so placeholder records with id -1
        /// never come back as objects.
        /// </summary>
        public override ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter)
        {
            //Um auch Sonderfälle zu behandeln, wird die Suche in der SQLObjekt aufgerufen.
            DataTable result = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getTableName());

            ArrayList retVal = new ArrayList();

            foreach (DataRow dataRow in result.Rows)
            {
                //ID von -1 wird nicht als relevanter Datensatz angesehen.
                if (Convert.ToInt32(dataRow[verbandIdStatic.getName()]) > 0)
                {
                    //An dieser Stelle wird der Verband-Konstruktor aufgerufen, der einen neuen Datensatz aus der DB liest.
                    DataTable einzelErgebnis = result.Clone();
                    einzelErgebnis.ImportRow(dataRow);
                    retVal.Add(new Verband(dbCon, einzelErgebnis));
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

        //Verband per ID lesen.
        public static Verband getVerbandById(DBConnect dbCon, int verbandId)
        {
            if (verbandId < 0)
            {
                return null;
            }

            DataTable suchErgebnis = null;
            Verband retVal = null;

            ArrayList suchparameter = new ArrayList();
            suchparameter.Add(new DBAttrInt(verbandIdStatic, verbandId));

            suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

            // With several matches each pass rebuilds from row 0, so the result is always the
            // first row; an empty result returns null.
            foreach (DataRow dataRow in suchErgebnis.Rows)
            {
                retVal = new Verband(dbCon, suchErgebnis);
                SQLObjekt.rsClose(suchErgebnis);
            }
            SQLObjekt.rsClose(suchErgebnis);
            return retVal;
        }

        //Verband per Name lesen.
        public static Verband getVerbandByName(DBConnect dbCon, String verbandName)
        {
            // Null or empty names return null without a query.
            if (verbandName != null && !verbandName.Equals(""))
            {
                DataTable suchErgebnis = null;

                ArrayList suchparameter = new ArrayList();
                suchparameter.Add(new DBAttrString(verbandStatic, verbandName));

                suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

                Verband retVal = null;
                foreach (DataRow dataRow in suchErgebnis.Rows)
                {
                    retVal = new Verband(dbCon, suchErgebnis);
                    SQLObjekt.rsClose(suchErgebnis);
                }
                SQLObjekt.rsClose(suchErgebnis);
                return retVal;
            }

            return null;

        }



        //Eine Tabelle zurückgeben um eine TableView zu erstellen.
        public static DataTable getVerbandsliste(DBConnect dbCon, String verbandName)
        {
            //TableView
            DataTable suchErgebnis = null;

            ArrayList suchparameter = new ArrayList();

            // Prefix match: "Nord" becomes the pattern "Nord%". A null name gives "%", which lists
            // every row. Sorted by name, not by id.
            DBAttrString Where = new DBAttrString(verbandStatic, verbandName + "%");
            Where.setVergleichsOperator(DBAttrBasis.LIKE);

            suchparameter.Add(Where);
            suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, " ORDER BY verband ", getThisTableName());

            // The closed table is still returned and used as the list data for the caller.
            SQLObjekt.rsClose(suchErgebnis);
            return suchErgebnis;
        }

        //Verband erzeugen.
        public static Verband getNeuenVerband(DBConnect dbCon, string bezeichnung)
        {
            // A null bezeichnung throws here instead of returning null.
            if (bezeichnung.Equals(""))
            {
                return null;
            }
            DataTable suchErgebnis = null;

            ArrayList suchparameter = new ArrayList();
            suchparameter.Add(new DBAttrString(verbandStatic, bezeichnung));

            // The name alone decides duplicates: any row with the same name makes the method
            // return null.
            suchErgebnis = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

            if (suchErgebnis.Rows.Count > 0) //-> Verband existiert bereits
            {
                SQLObjekt.rsClose(suchErgebnis);
                return null;
            }
            else
            {
                SQLObjekt.rsClose(suchErgebnis);
                // The new object is not stored yet; it holds verbandid -1 until it is synced.
                return new Verband(bezeichnung);
            }
        }

        public static Verband getLeerenVerband()
        {
            // Yields an empty name in new status, without any duplicate check.
            return new Verband("");
        }
    }
}
