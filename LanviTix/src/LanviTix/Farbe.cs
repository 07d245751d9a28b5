/*
 * Maps rows of the farbe table to Farbe objects built on SQLObjekt, each holding an id attribute
 * and a name attribute. Static lookups build a list of DBAttr search parameters from the shared
 * DBAttrStatic descriptions and pass it, with the table name, to the inherited sucheInDB. The
 * private row constructor then turns result rows into objects by copying each column into the
 * attributes returned by getAttrVector, so the column set and that list must match. New colours
 * that are not yet stored come from getNeueFarbe, which first checks that the name is unused.
 */
using System;
using System.Collections;
using System.Data;
using DBFramework;

namespace LanviTix
{
    /// <summary>
    /// Data-access object for one row of the "farbe" table, holding an id and a colour name as
    /// framework attribute objects.
    /// </summary>
    public class Farbe : SQLObjekt
    {
        
        /// <summary>
        /// Shared column descriptions; the same DBAttrStatic instances serve as search parameters
        /// in the static lookups below.
        /// </summary>
        private static DBAttrStatic
            farbIdStatic = new DBAttrStatic(true, "farbid", "Farbe-ID", 5),
            farbeStatic = new DBAttrStatic(true, "farbe", "Farbe", 40);
        
        /// <summary>
        /// Instance attributes are created in every constructor; getAttrVector hands out these same
        /// objects, so values set through that list land in these fields.
        /// </summary>
        private DBAttrInt
            farbIdAttr;
        private DBAttrStringMitDB
            farbeAttr;
       
        //------------------------------------------------------------------------------------------------------------------
        // Konstruktoren
        private Farbe(DBConnect dbCon, DataTable suchErgebnis, int zeile = 0)
        {
            // The defaults -1 and "" are overwritten by the copy loop below; a row that lacks one
            // of these columns makes the DataRow indexer throw rather than keep the default.
            farbIdAttr     = new DBAttrInt(farbIdStatic, -1);
            farbeAttr      = new DBAttrStringMitDB(farbeStatic,"");
            // The object is marked as loaded from the database before the values are set and
            // before syncMitDBEinfuegenOK runs.
            statusInitAusDB();
            //Ausgewaehlten Datensatz aus Resultset in Vector mit AttrBasis-Objekt uebergeben
            DBAttrBasis aktAttr;
            // The list order (id, then name) only decides the copy order; each value is looked up
            // by column name, not by position.
            ArrayList vAttr = getAttrVector();
            for(int i=0; i < vAttr.Count; i++) {
                aktAttr = (DBAttrBasis) vAttr[i];
                // The result of this lookup is discarded; the value is read again on the next
                // line.
                suchErgebnis.Rows[zeile][aktAttr.getName()].ToString();
                // A DBNull column becomes an empty string here, so setValue receives "" instead of
                // null.
                String s = suchErgebnis.Rows[zeile][aktAttr.getName()].ToString();
                aktAttr.setValue(s);
            }
            // Runs after all values are copied, so it sees the loaded row rather than the
            // defaults.
            syncMitDBEinfuegenOK(dbCon);
        }
        //------------------------------------------------------------------------------------------------------------------
        //Constructor for Farbe_neu_eingeben_Dlg
        private Farbe(string farbName) {
            // Used by getNeueFarbe and getLeereFarbe; the id stays -1 and the name comes from the
            // argument, so the object starts in the new state instead of the loaded one.
            farbIdAttr = new DBAttrInt(farbIdStatic, -1);
            statusInitNeu();
            farbeAttr = new DBAttrStringMitDB(farbeStatic, farbName);
        }
        //------------------------------------------------------------------------------------------------------------------
        public Farbe() {
            farbIdAttr = new DBAttrInt(farbIdStatic, -1);
            farbeAttr = new DBAttrStringMitDB(farbeStatic,"");
            statusInitNeu();
        }
        //******************************************************************************************************************
        // Implementierungen von abstrakten Methoden aus SQLObjekt
        protected override String getTableName() {
            // Must return the same name as getThisTableName, which the static methods use because
            // they cannot call this instance override.
            return "farbe";
        }
        //------------------------------------------------------------------------------------------------------------------
        protected override ArrayList getAttrVector() {
            // A fresh list is built on each call, but it holds the live field objects, not copies
            // of their values.
            ArrayList v = new ArrayList();

            v.Add(farbIdAttr);
            v.Add(farbeAttr);
            return v;
        }
        //******************************************************************************************************************
        // statische Methoden
        private static String getThisTableName() {
            return "farbe";
        }
        //******************************************************************************************************************
        // Getter und Setter
        public DBAttrInt getFarbIdAttr() {
            return farbIdAttr;
        }
        //..................................................................................................................
        public DBAttrStringMitDB getFarbeAttr() {
            return farbeAttr;
        } 
        //******************************************************************************************************************
        // sonstige Methoden
        public void loeschen() {
            // Only changes the object's status through statusLoeschen; this method issues no
            // query.
            statusLoeschen();
        }
        //------------------------------------------------------------------------------------------------------------------
        // returns a Vector with Farbe-Objects
        public override ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter) {
            DataTable rs;
            ArrayList v = new ArrayList();
            rs = sucheInDB(dbCon,suchparameter,"",getTableName());
            // Rows whose farbid is 0 or less are skipped, and IndexOf gives the row number the
            // private constructor reads. Example: ids 3, 0, 7 give two objects, built from rows 0
            // and 2.
            foreach (DataRow row in rs.Rows) {
                if (Convert.ToInt32(row[farbIdStatic.getName()]) > 0)
                    v.Add(new Farbe(dbCon,rs,rs.Rows.IndexOf(row)));
            }
            rsClose(rs);
            return v;
        }
        //------------------------------------------------------------------------------------------------------------------
        public static Farbe getFarbeById(DBConnect dbCon,int farbId) {
            // A negative id returns null without a query; an id of 0 still goes to the database.
            if(farbId < 0)
                return null;

            DataTable rs;
            Farbe m=null;

            ArrayList v = new ArrayList();
            v.Add(new DBAttrInt(farbIdStatic, farbId));
            rs = sucheInDB(dbCon,v,"",getThisTableName());
            // Each pass calls the constructor without a row number, so it reads row 0; with
            // several matches m is built from the first row, and with none m stays null.
            foreach (DataRow row in rs.Rows) {
                m = new Farbe(dbCon,rs);
                rsClose(rs);
            }
            rsClose(rs);
            return m;
        }
        //------------------------------------------------------------------------------------------------------------------
        public static Farbe getFarbeByName(DBConnect dbCon, string farbName) {
            // Looks up an exact name match; null or empty input returns null without a query.
            if(farbName == null || farbName.Equals(""))
                return null;
            DataTable rs;
            Farbe m=null;

            ArrayList v = new ArrayList();
            // Exact match on the name column, using the default comparison operator of
            // DBAttrString.
            v.Add(new DBAttrString(farbeStatic,farbName));
            rs = sucheInDB(dbCon,v,"",getThisTableName());
            foreach (DataRow row in rs.Rows) {
                m = new Farbe(dbCon, rs);
                rsClose(rs);
            }
            rsClose(rs);
            return m;
        }
        //------------------------------------------------------------------------------------------------------------------
        public static DataTable getAllFarben(DBConnect dbCon, string farbName) {
            DataTable rs;
            
            ArrayList v = new ArrayList();
            // The LIKE pattern appends % to the input, so "Bl" matches names starting with Bl. A
            // null name becomes just "%" through string concatenation and matches every name.
            DBAttrString newFarbe = new DBAttrString(farbeStatic, farbName+"%");
            newFarbe.setVergleichsOperator(DBAttrBasis.LIKE);
            v.Add(newFarbe);
            // The extra clause sorts by colour name; unlike sucheInDB, this returns the raw table
            // and keeps rows with an id of 0 or less.
            rs = sucheInDB(dbCon,v," ORDER BY farbe ",getThisTableName());
            rsClose(rs);
            return rs;
        }
        //------------------------------------------------------------------------------------------------------------------
        public static Farbe getNeueFarbe(DBConnect dbCon, string farbName) {
            // Unlike getFarbeByName, there is no null check here, so farbName must not be null; an
            // empty name returns null.
            if(farbName.Equals(""))
                return null;
            DataTable rs;
            
            ArrayList v = new ArrayList();
            v.Add(new DBAttrString(farbeStatic,farbName));
            rs = sucheInDB(dbCon,v,"",getThisTableName());
            // Any row with the exact name means the colour exists, and null is returned; only an
            // unused name yields a new, unsaved object.
            if (rs.Rows.Count > 0) {
                rsClose(rs);
                return null;
            }
            else {
                rsClose(rs);
                return new Farbe(farbName);
            }
        }
        //------------------------------------------------------------------------------------------------------------------
        //static Constructor for Empty Objects
        public static Farbe getLeereFarbe() {
            // Builds the object through the named constructor with an empty name, so it gets the
            // new state and id -1 without a query.
            return new Farbe("");
        }
    }
}
