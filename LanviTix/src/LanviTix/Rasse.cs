using System;
using System.Collections;
using DBFramework;
using System.Data;

namespace LanviTix
{
    /// <summary>
    /// Verwalten der Rasse in der Datenbank.
    /// </summary>
    public class Rasse : SQLObjekt
    {

        /// <summary>
        /// Eindeutige Rasse-Id - Key
        /// </summary>
        private static DBAttrStatic rasseIdStatic = new DBAttrStatic(true, "rasseid", "Rasse-ID", 5);

        /// <summary>
        /// Bezeichnung der Rasse, Attribut mit DB-Prüfung und dem Standardwert ""
        /// </summary>
        private static DBAttrStatic rasseStatic = new DBAttrStatic(true, "rasse", "Rasse", 40);
        /// <summary>
        /// Like the other two descriptors, it is created with true. Its column name is art.
        /// </summary>
        private static DBAttrStatic rasseArtStatic = new DBAttrStatic(true, "art", "Rassenart", 40);

        /// <summary>
        /// DB-Variable für die Rasse-Id
        /// </summary>
        DBAttrInt rasseIdAttr;

        /// <summary>
        /// DB-Variable für den Namen des Rasse
        /// </summary>
        DBAttrStringMitDB rasseAttr;
        private DBAttrStringMitDB rasseArtAttr;

        /// <summary>
        /// erstellt ein Objekt aus der Datenbank
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung</param>
        /// <param name="suchErgebnis">1 Datensatz aus der Datebank</param>
        private Rasse(DBConnect dbCon, DataTable suchErgebnis)
        {
            // -1 is the id default in every constructor, so an object not loaded from the database
            // carries id -1.
            this.rasseIdAttr = new DBAttrInt(rasseIdStatic, -1);
            this.rasseAttr = new DBAttrStringMitDB(rasseStatic, "");
            this.rasseArtAttr = new DBAttrStringMitDB(rasseArtStatic, "");

            // The object is marked as loaded before its values are copied from the row.
            base.statusInitAusDB();
            int i;
            DBAttrBasis attr;
            ArrayList attrVector = getAttrVector();
            // Each attribute reads the column with its own name from row 0 only. NULL columns
            // arrive as an empty string.
            for (i = 0; i < attrVector.Count; i++)
            {
                attr = (DBAttrBasis)attrVector[i];
                object o = suchErgebnis.Rows[0];
                o = suchErgebnis.Columns[attr.getName()];

                string inhaltVonSpalte = suchErgebnis.Rows[0][attr.getName()].ToString();
                attr.setValue(inhaltVonSpalte);
            }
            // After loading, the object is marked as matching the stored record.
            syncMitDBEinfuegenOK(dbCon);
        }

        /// <summary>
        /// erstellt ein neues Objekt
        /// </summary>
        /// <param name="rasse">Bezeichnung der Rasse</param>
        private Rasse(string rasse)
            : base()
        {
            this.rasseIdAttr = new DBAttrInt(rasseIdStatic, -1);

            // The status is set before the name and kind attributes are created. Both attributes
            // start with the same given text.
            this.statusInitNeu();
            this.rasseAttr = new DBAttrStringMitDB(rasseStatic, rasse);
            this.rasseArtAttr = new DBAttrStringMitDB(rasseArtStatic, rasse);
        }

        /// <summary>
        /// erstellt ein normales (leeres) Objekt
        /// </summary>
        public Rasse() :
            base()
        {
            // Name and kind start empty, and the object is marked as new.
            this.rasseIdAttr = new DBAttrInt(rasseIdStatic, -1);
            this.rasseAttr = new DBAttrStringMitDB(rasseStatic, "");
            this.rasseArtAttr = new DBAttrStringMitDB(rasseArtStatic, "");
            
            this.statusInitNeu();
        }

        /// <summary>
        /// Standard-Klassenmethode. Liefert den Tabellennamen.
        /// </summary>
        /// <returns>Tabellenname</returns>
        protected override string getTableName()
        {
            // This must stay equal to getThisTableName, because instance and static searches use
            // the same table.
            return ("rasse");
        }

        /// <summary>
        /// Standard-Klassenmethode. Liefert den Vector mit allen Attributen.
        /// </summary>
        /// <returns>Vector mit Attribute</returns>
        protected override ArrayList getAttrVector()
        {
            ArrayList attrVector = new ArrayList();
            // Only attributes in this list are loaded from a row, so a new attribute must be added
            // here as well.
            attrVector.Add(this.rasseIdAttr);
            attrVector.Add(this.rasseAttr);
            attrVector.Add(this.rasseArtAttr);
            return (attrVector);
        }

        /// <summary>
        /// für rein statische Anwendungen ausgelegte Methode
        /// </summary>
        /// <returns>der Tabellenname</returns>
        private static string getThisTableName()
        {
            // achtung ! muss immer neu implementiert werden
            return ("rasse");
        }

        /// <summary>
        /// gibt das Attribut RasseId zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrInt getRasseIdAttr()
        {
            return (this.rasseIdAttr);
        }

        /// <summary>
        /// gibt das Attribut Rasse zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrStringMitDB getRasseAttr()
        {
            return (this.rasseAttr);
        }

        /// <summary>
        /// This returns the kind attribute, stored in column art.
        /// </summary>
        public DBAttrStringMitDB getRassenArtAttr()
        {
            return (this.rasseArtAttr);
        }

        /// <summary>
        /// Standard-Klassenmethode. Löscht das aktuelle Objekt in der Datenbank.
        /// </summary>
        public void loeschen()
        {
            this.statusLoeschen();
        }

        /// <summary>
        /// Standard-Klassenmethode. Liefert ein Vector-Objekt, das die gesuchten Objekte enthält.
        /// Die Funktion ist eine generelle Suchfunktion, bei der auch Vergleichsoperatoren verwendet werden können.
        /// </summary>
        /// <param name="dbCon">Datenbankobjekt</param>
        /// <param name="suchparameter">Vector mit den Such-Attrtibuten und den Vergleichsoperatoren</param>
        /// <returns></returns>
        public override ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter)
        {
            ArrayList resList = new ArrayList();

            System.Data.DataTable suchErgebnis;
            suchErgebnis = DBFramework.SQLObjekt.sucheInDB(dbCon, suchparameter, "", this.getTableName());

            foreach (DataRow row in suchErgebnis.Rows)
            {
                // Rows with rasseid 0 or below are skipped. Convert.ToInt32 throws for NULL.
                if (Convert.ToInt32(row[LanviTix.Rasse.rasseIdStatic.getName()]) > 0)
                {
                    DataTable einzelZeile = suchErgebnis.Clone();
                    einzelZeile.ImportRow(row);
                    resList.Add(new Rasse(dbCon, einzelZeile));
                }
            }

            rsClose(suchErgebnis);
            return (resList);
        }

        /// <summary>
        /// erstellt ein Rasse Objekt aus der Datenbank
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung</param>
        /// <param name="rasseId">Eindeutige Kennung (RasseId)</param>
        /// <returns></returns>
        public static Rasse getRasseById(DBConnect dbCon, int rasseId)
        {
            // A negative id returns null without a query, and 0 is searched normally.
            if (rasseId < 0)
            {
                return (null);
            }

            System.Data.DataTable suchErgebnis;
            Rasse resList = null;

            ArrayList suchparameter = new ArrayList();
            suchparameter.Add(new DBAttrInt(rasseIdStatic, rasseId));

            suchErgebnis = DBFramework.SQLObjekt.sucheInDB(dbCon, suchparameter, "", Rasse.getThisTableName());

            foreach (DataRow row in suchErgebnis.Rows)
            {
                // When no row matches, resList stays null and null is returned.
                resList = new Rasse(dbCon, suchErgebnis);
                rsClose(suchErgebnis);
            }

            rsClose(suchErgebnis);
            return (resList);
        }

        /// <summary>
        /// erstellt ein Rasse Objekt aus der Datenbank
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung</param>
        /// <param name="rasseName">Bezeichnung der Rasse</param>
        /// <returns></returns>
        public static Rasse getRasseByName(DBConnect dbCon, string rasseName)
        {
            // A null or empty name returns null without a query.
            if (rasseName == null || rasseName.Equals(""))
            {
                return (null);
            }

            System.Data.DataTable suchErgebnis;
            Rasse resList = null;

            ArrayList suchparameter = new ArrayList();
            // The name is matched with the default comparison of the search attribute, not with
            // LIKE.
            suchparameter.Add(new DBAttrString(rasseStatic, rasseName));

            suchErgebnis = DBFramework.SQLObjekt.sucheInDB(dbCon, suchparameter, "", Rasse.getThisTableName());

            foreach (DataRow row in suchErgebnis.Rows)
            {
                resList = new Rasse(dbCon, suchErgebnis);
                rsClose(suchErgebnis);
            }

            rsClose(suchErgebnis);
            return (resList);
        }

        /// <summary>
        /// erstellt eine DataTable mit allen Rassen aus der Datenbank
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung</param>
        /// <returns>alle Rassen</returns>
        public static DataTable getAllRassen(DBConnect dbCon, string rasseName)
        {
            DataTable suchErgebnis;
            ArrayList suchParameter = new ArrayList();
            // A % is appended and LIKE is used, so this is a prefix search. For example "Lab"
            // matches every name starting with Lab, and an empty or null rasseName gives "%" and
            // matches every row.
            DBAttrString attr = new DBAttrString(rasseStatic, rasseName + "%");
            attr.setVergleichsOperator(DBAttrBasis.LIKE);
            suchParameter.Add(attr);

            // The result is always sorted by the rasse column.
            suchErgebnis = DBFramework.SQLObjekt.sucheInDB(dbCon, suchParameter, " ORDER BY rasse ", Rasse.getThisTableName());

            rsClose(suchErgebnis);
            return (suchErgebnis);
        }

        /// <summary>
        /// erstellt ein neues Objekt
        /// </summary>
        /// <param name="bezeichnung"></param>
        /// <returns></returns>
        public static Rasse getNeueRasse(DBConnect dbCon, string bezeichnung)
        {
            // An empty name returns null without a query.
            if (bezeichnung.Equals(""))
            {
                return (null);
            }

            System.Data.DataTable suchErgebnis;

            ArrayList suchparameter = new ArrayList();
            suchparameter.Add(new DBAttrString(rasseStatic, bezeichnung));

            suchErgebnis = DBFramework.SQLObjekt.sucheInDB(dbCon, suchparameter, "", Rasse.getThisTableName());


            // If a breed with this exact name already exists, null is returned, so names created
            // here stay unique.
            if (suchErgebnis.Rows.Count > 0)
            {
                rsClose(suchErgebnis);
                return (null);
            }

            rsClose(suchErgebnis);
            // The new object has id -1, and its name and kind are both set to bezeichnung.
            return (new Rasse(bezeichnung));
        }

        /// <summary>
        /// liefert ein leeres Rasse-Objekt mit der Bezeichnung "" als Rasse
        /// </summary>
        /// <returns></returns>
        public static Rasse getLeereRasse()
        {
            // The empty name and kind with id -1 give a placeholder that getNeueRasse itself would
            // refuse to create.
            return (new Rasse(""));
        }
    }
}
