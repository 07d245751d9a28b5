/*
 * Maps rows of the verein table to Verein objects. Each holds a club name, a number, an integer
 * mandant field, and string fields for kg, association, contact person, phone, website and e-mail.
 * Static lookups fetch a club by id or by exact name, list clubs whose name starts with given
 * text, or create a new unsaved club once the name is confirmed unused. Result rows become objects
 * through the private row constructor, which copies every column named by the attributes in
 * getAttrVector. Adding a field therefore means adding it to every constructor and to that list.
 */
using System;
using System.Collections;
using System.Data;
using DBFramework;

namespace LanviTix
{
    /// <summary>
    /// Data-access object for one club in the "verein" table, holding name, number, association and
    /// contact fields.
    /// </summary>
    public class Verein : SQLObjekt
    {
        /// <summary>
        /// Only the id column is flagged true. mandant is the only integer field besides the id.
        /// </summary>
        private static DBAttrStatic
            vereinIdStatic = new DBAttrStatic(true, "vereinid", "Verein-ID", 5),
            vereinStatic = new DBAttrStatic(false, "verein", "Verein", 40),
            vereinNrStatic = new DBAttrStatic(false, "vereinnr", "Verein-Nr", 40),
            mandantStatic = new DBAttrStatic(false, "mandant", "Mandant", 1),
            kgStatic = new DBAttrStatic(false, "kg", "Kreisgruppenr.", 2),
            verbandStatic = new DBAttrStatic(false, "verband", "Verband", 40),
            ansprechStatic = new DBAttrStatic(false, "asp", "Ansprechpartner", 40),
            telefonStatic = new DBAttrStatic(false, "telefon", "Telefon", 40),
            websiteStatic = new DBAttrStatic(false, "web", "Webseite", 40),
            emailStatic = new DBAttrStatic(false, "email", "E-Mail", 40);
        
        /// <summary>
        /// There are ten attribute fields, and each must be created in every constructor, because
        /// getAttrVector adds all of them and the row constructor calls methods on each entry.
        /// </summary>
        private DBAttrInt
            vereinIdAttr;
        private DBAttrStringMitDB
            vereinAttr,
            vereinNrAttr;
        private DBAttrIntMitDB
            mandantAttr;
        private DBAttrStringMitDB
            kgAttr,
            verbandAttr,
            ansprechAttr,
            telefonAttr,
            webAttr,
            emailAttr;
       
        //------------------------------------------------------------------------------------------------------------------
        // Konstruktoren
        private Verein(DBConnect dbCon, DataTable suchErgebnis, int zeile = 0) {
            
            // The loop below overwrites these defaults; mandant defaults to 0, the id to -1, and
            // every text field to an empty string.
            vereinIdAttr      = new DBAttrInt(vereinIdStatic, -1);
            vereinAttr        = new DBAttrStringMitDB(vereinStatic, "");
            vereinNrAttr      = new DBAttrStringMitDB(vereinNrStatic, "");
            mandantAttr       = new DBAttrIntMitDB(mandantStatic, 0);
            kgAttr            = new DBAttrStringMitDB(kgStatic, "");
            verbandAttr       = new DBAttrStringMitDB(verbandStatic, "");
            ansprechAttr      = new DBAttrStringMitDB(ansprechStatic, "");
            telefonAttr       = new DBAttrStringMitDB(telefonStatic, "");
            webAttr           = new DBAttrStringMitDB(websiteStatic, "");
            emailAttr         = new DBAttrStringMitDB(emailStatic, "");
            statusInitAusDB();
            
            //Ausgewaehlten Datensatz aus Resultset in Vector mit AttrBasis-Objekt uebergeben
            DBAttrBasis aktAttr;
            // Each of the ten attributes reads its value from the column of the same name, and a
            // row missing one of these columns makes the DataRow indexer throw. DBNull values
            // arrive as empty strings.
            ArrayList vAttr = getAttrVector();
            for(int i=0; i < vAttr.Count; i++) {
                aktAttr = (DBAttrBasis) vAttr[i];
                // The result of this lookup is discarded; the value is read again on the next
                // line.
                suchErgebnis.Rows[zeile][aktAttr.getName()].ToString();
                String s = suchErgebnis.Rows[zeile][aktAttr.getName()].ToString();
                aktAttr.setValue(s);
            }
            // Called only after all ten values are set, so it works with the loaded row.
            syncMitDBEinfuegenOK(dbCon);
        }

        //Constructor for Verein_neu_eingeben_Dlg
        private Verein(string verein) 
        {
            // vereinAttr is the only field taken from the argument, and it is assigned after
            // statusInitNeu; every other field keeps its empty or zero default.
            vereinIdAttr = new DBAttrInt(vereinIdStatic, -1);
            vereinNrAttr = new DBAttrStringMitDB(vereinNrStatic, "");
            mandantAttr = new DBAttrIntMitDB(mandantStatic, 0);
            kgAttr = new DBAttrStringMitDB(kgStatic, "");
            verbandAttr = new DBAttrStringMitDB(verbandStatic, "");
            ansprechAttr = new DBAttrStringMitDB(ansprechStatic, "");
            telefonAttr = new DBAttrStringMitDB(telefonStatic, "");
            webAttr = new DBAttrStringMitDB(websiteStatic, "");
            emailAttr = new DBAttrStringMitDB(emailStatic, "");
            statusInitNeu();
            vereinAttr = new DBAttrStringMitDB(vereinStatic, verein); 
        }
        //------------------------------------------------------------------------------------------------------------------
        //constructor for empty object
        public Verein() {
            // Creates all ten fields with defaults and then marks the object as new; no query
            // runs.
            vereinIdAttr = new DBAttrInt(vereinIdStatic, -1);
            vereinAttr = new DBAttrStringMitDB(vereinStatic, "");
            vereinNrAttr = new DBAttrStringMitDB(vereinNrStatic, "");
            mandantAttr = new DBAttrIntMitDB(mandantStatic, 0);
            kgAttr = new DBAttrStringMitDB(kgStatic, "");
            verbandAttr = new DBAttrStringMitDB(verbandStatic, "");
            ansprechAttr = new DBAttrStringMitDB(ansprechStatic, "");
            telefonAttr = new DBAttrStringMitDB(telefonStatic, "");
            webAttr = new DBAttrStringMitDB(websiteStatic, "");
            emailAttr = new DBAttrStringMitDB(emailStatic, "");
            statusInitNeu();
        }
        //******************************************************************************************************************
        // Implementierungen von abstrakten Methoden aus SQLObjekt
        protected override String getTableName() {
            // Returns the same literal as getThisTableName; static lookups use that one because
            // they have no instance.
            return "verein";
        }
        //------------------------------------------------------------------------------------------------------------------
        protected override ArrayList getAttrVector() {
            // A fresh list is built on each call, holding the live field objects. Its order sets
            // only the copy order, since values are matched by column name.
            ArrayList v = new ArrayList();
            
            v.Add(vereinIdAttr);
            v.Add(vereinAttr);
            v.Add(vereinNrAttr);
            v.Add(mandantAttr);
            v.Add(kgAttr);
            v.Add(verbandAttr);
            v.Add(ansprechAttr);
            v.Add(telefonAttr);
            v.Add(webAttr);
            v.Add(emailAttr);
            return v;
        }
        //******************************************************************************************************************
        // statische Methoden
        private static string getThisTableName() {
            return "verein";
        }
        //******************************************************************************************************************
        // Getter und Setter
        public DBAttrInt getVereinIdAttr() {
            return vereinIdAttr;
        }
        //..................................................................................................................
        public DBAttrStringMitDB getVereinAttr() {
            return vereinAttr;
        }
        //..................................................................................................................
        public DBAttrStringMitDB getVereinNrAttr() {
            return vereinNrAttr;
        }
        //..................................................................................................................
        public DBAttrIntMitDB getMandantAttr() {
            return mandantAttr;
        }
        //..................................................................................................................
        public DBAttrStringMitDB getKgAttr() {
            return kgAttr;
        }
        //..................................................................................................................
        public DBAttrStringMitDB getVerbandAttr() {
            return verbandAttr;
        }
        //..................................................................................................................
        public DBAttrStringMitDB getAnsprechpartnerAttr() {
            return ansprechAttr;
        }
        //..................................................................................................................
        public DBAttrStringMitDB getTelefonAttr() {
            return telefonAttr;
        }
        //..................................................................................................................
        public DBAttrStringMitDB getWebAttr() {
            return webAttr;
        }
        //..................................................................................................................
        public DBAttrStringMitDB getEmailAttr() {
            return emailAttr;
        }
        //******************************************************************************************************************
        // sonstige Methoden
        public void loeschen() {
            // Only sets the status through statusLoeschen; no database call happens here.
            statusLoeschen();
        }
        //------------------------------------------------------------------------------------------------------------------
        // returns a Vector with Verein-Objects
        public override ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter) {
            DataTable rs;
            ArrayList v = new ArrayList();
            rs = sucheInDB(dbCon,suchparameter,"",getTableName());
            // Rows with a vereinid of 0 or less are dropped, and each kept row's index is passed
            // so the constructor reads that row. Example: ids 2, 0, 9 yield two clubs, built from
            // rows 0 and 2.
            foreach (DataRow row in rs.Rows) {
                if (Convert.ToInt32(row[vereinIdStatic.getName()]) > 0)
                    v.Add(new Verein(dbCon,rs,rs.Rows.IndexOf(row)));
            }
            rsClose(rs);
            return v;
        }
        
        //------------------------------------------------------------------------------------------------------------------
        public static Verein getVereinById(DBConnect dbCon,int vereinId) {
            // A negative id returns null without a query; an id of 0 is still searched.
            if(vereinId < 0)
                return null;

            DataTable rs;
            Verein m=null;

            ArrayList v = new ArrayList();
            v.Add(new DBAttrInt(vereinIdStatic, vereinId));
            rs = sucheInDB(dbCon,v,"",getThisTableName());
            // The constructor reads row 0 by default, so several matches still give the first
            // row's club; no match leaves null.
            foreach (DataRow row in rs.Rows) {
                m = new Verein(dbCon,rs);
                rsClose(rs);
            }
            rsClose(rs);
            return m;
        }
        //------------------------------------------------------------------------------------------------------------------
        public static Verein getVereinByName(DBConnect dbCon, string vereinName) {
            // A null or empty name returns null; otherwise the name must match exactly.
            if(vereinName == null || vereinName.Equals(""))
                return null;
            DataTable rs;
            Verein m=null;

            ArrayList v = new ArrayList();
            v.Add(new DBAttrString(vereinStatic,vereinName));
            rs = sucheInDB(dbCon,v,"",getThisTableName());
            foreach (DataRow row in rs.Rows) {
                m = new Verein(dbCon, rs);
                rsClose(rs);
            }
            rsClose(rs);
            return m;
        }
        //------------------------------------------------------------------------------------------------------------------
        public static DataTable getVereinsliste(DBConnect dbCon, string vereinName) {
            DataTable rs;
            
            ArrayList v = new ArrayList();
            // This is a prefix search: "Sport" becomes "Sport%" with LIKE and matches every club
            // name starting with Sport. A null name yields "%" and lists all clubs.
            DBAttrString newVerein = new DBAttrString(vereinStatic, vereinName+"%");
            newVerein.setVergleichsOperator(DBAttrBasis.LIKE);
            v.Add(newVerein);
            // Results are sorted by club name. The raw table is returned, so rows with an id of 0
            // or less are not filtered out as they are in sucheInDB.
            rs = sucheInDB(dbCon,v," ORDER BY verein ",getThisTableName());
            rsClose(rs);
            return rs;
        }
        //------------------------------------------------------------------------------------------------------------------
        public static Verein getNeuenVerein(DBConnect dbCon, string vereinName) {
            // There is no null check here, so vereinName must not be null; an empty name returns
            // null.
            if(vereinName.Equals(""))
                return null;
            DataTable rs;
            
            ArrayList v = new ArrayList();
            v.Add(new DBAttrString(vereinStatic,vereinName));
            rs = sucheInDB(dbCon,v,"",getThisTableName());
            // An exact name match already in the table returns null, so only an unused name
            // produces a new, unsaved club.
            if (rs.Rows.Count > 0) {
                rsClose(rs);
                return null;
            }
            else {
                rsClose(rs);
                return new Verein(vereinName);
            }
        }
        //------------------------------------------------------------------------------------------------------------------
        //static Constructor for Empty Objects
        public static Verein getLeerenVerein() {
            // Builds a club with an empty name through the named constructor: it is in the new
            // state with id -1, and no query runs.
            return new Verein("");
        }
    }
}
