/*
 * Maps rows of the gebuehr table to Gebuehr objects, each holding an id, a tournament id, a
 * standard amount, a reduced amount and a discipline name. The static lookups search by id, by
 * tournament, or by discipline together with tournament. Each one passes DBAttr parameters built
 * from the shared DBAttrStatic descriptions to the inherited sucheInDB. Result rows become objects
 * through the private row constructor, which copies every column listed by getAttrVector and then
 * calls syncMitDBEinfuegenOK. getNeueGebuehr creates an unsaved fee only when no row exists yet
 * for that discipline and tournament.
 */
using System;
using System.Collections;
using System.Data;
using DBFramework;

namespace LanviTix
{
    /// <summary>
    /// Data-access object for the "gebuehr" table, holding an entry fee per discipline and
    /// tournament with a standard and a reduced amount.
    /// </summary>
    public class Gebuehr : SQLObjekt
    {
        /// <summary>
        /// The first flag is true only for the id and the tournament id columns.
        /// </summary>
        private static DBAttrStatic 
            gebuehrIdStatic = new DBAttrStatic(true, "gebuehrid", "Gebuehr-ID", 5),
            turnierIdStatic = new DBAttrStatic(true, "turnierid", "Turnier-ID", 5),
            standardStatic = new DBAttrStatic(false, "standard", "Standard", 5),
            ermaessigtStatic = new DBAttrStatic(false, "ermaessigt", "Ermäßigt", 5),
            disziplinStatic = new DBAttrStatic(false, "disziplin", "Disziplin", 40);
        
        /// <summary>
        /// These are typed attribute fields: the two amounts are real-valued and the tournament id
        /// is an integer. Only the id uses the plain DBAttrInt type rather than a MitDB variant.
        /// </summary>
        private DBAttrInt 
            gebuehrIdAttr;
        private DBAttrIntMitDB
            turnierIdAttr;
        private DBAttrRealMitDB
            standardAttr,
            ermaessigtAttr;
        private DBAttrStringMitDB
            disziplinAttr;
       
        //------------------------------------------------------------------------------------------------------------------
        // Konstruktoren
        private Gebuehr(DBConnect dbCon, DataTable suchErgebnis, int zeile = 0) {
            // The copy loop replaces these defaults; the tournament id and both amounts default to
            // 0, and the id defaults to -1.
            gebuehrIdAttr     = new DBAttrInt(gebuehrIdStatic, -1);
            turnierIdAttr     = new DBAttrIntMitDB(turnierIdStatic, 0);
            standardAttr      = new DBAttrRealMitDB(standardStatic, 0);
            ermaessigtAttr    = new DBAttrRealMitDB(ermaessigtStatic, 0);
            disziplinAttr     = new DBAttrStringMitDB(disziplinStatic, "");
            statusInitAusDB();

            //Ausgewaehlten Datensatz aus Resultset in Vector mit AttrBasis-Objekt uebergeben
            DBAttrBasis aktAttr;
            // Five attributes need five columns, and each must exist in the row under the name
            // getName() returns. Amounts arrive as text from ToString and setValue turns them back
            // into values; a DBNull amount arrives as an empty string.
            ArrayList vAttr = getAttrVector();
            for(int i=0; i < vAttr.Count; i++) {
                aktAttr = (DBAttrBasis) vAttr[i];
                // The result of this lookup is discarded; the value is read again on the next
                // line.
                suchErgebnis.Rows[zeile][aktAttr.getName()].ToString();
                String s = suchErgebnis.Rows[zeile][aktAttr.getName()].ToString();
                aktAttr.setValue(s);
            }
            // Runs only after the loop, so the stored state reflects the loaded row.
            syncMitDBEinfuegenOK(dbCon);
        }

        //Constructor for Gebuehren_neu_eingeben_Dlg
        private Gebuehr(string disziplin, int turnierId) {
            // Amounts start at 0 and the id at -1, so a new fee carries only the discipline and
            // tournament passed in by getNeueGebuehr or getLeereGebuehr.
            gebuehrIdAttr = new DBAttrInt(gebuehrIdStatic, -1);
            standardAttr = new DBAttrRealMitDB(standardStatic, 0);
            ermaessigtAttr = new DBAttrRealMitDB(ermaessigtStatic, 0);
            statusInitNeu();
            turnierIdAttr = new DBAttrIntMitDB(turnierIdStatic, turnierId);
            disziplinAttr = new DBAttrStringMitDB(disziplinStatic, disziplin);
        }
        //------------------------------------------------------------------------------------------------------------------
        //constructor for empty object
        public Gebuehr() {
            // Uses the same defaults as the row constructor, but the object is in the new state;
            // the tournament id is 0 here, where the named constructor takes it as an argument.
            gebuehrIdAttr = new DBAttrInt(gebuehrIdStatic, -1);
            turnierIdAttr = new DBAttrIntMitDB(turnierIdStatic, 0);
            standardAttr = new DBAttrRealMitDB(standardStatic, 0);
            ermaessigtAttr = new DBAttrRealMitDB(ermaessigtStatic, 0);
            disziplinAttr = new DBAttrStringMitDB(disziplinStatic, "");
            statusInitNeu();
        }
        //******************************************************************************************************************
        // Implementierungen von abstrakten Methoden aus SQLObjekt
        protected override String getTableName() {
            // Must return the same name as getThisTableName, the static twin used where no
            // instance exists.
            return "gebuehr";
        }
        //------------------------------------------------------------------------------------------------------------------
        protected override ArrayList getAttrVector() {
            // The order here only fixes the copy order in the row constructor; values are matched
            // by column name.
            ArrayList v = new ArrayList();
            
            v.Add(gebuehrIdAttr);
            v.Add(turnierIdAttr);
            v.Add(standardAttr);
            v.Add(ermaessigtAttr);
            v.Add(disziplinAttr);
            return v;
        }
        //******************************************************************************************************************
        // statische Methoden
        private static string getThisTableName() {
            return "gebuehr";
        }
        //******************************************************************************************************************
        // Getter und Setter
        public DBAttrInt getGebuehrIdAttr() {
            return gebuehrIdAttr;
        }
        //..................................................................................................................
        public DBAttrIntMitDB getTurnierIdAttr() {
            return turnierIdAttr;
        }
        //..................................................................................................................
        public DBAttrRealMitDB getStandardAttr() {
            return standardAttr;
        }
        //..................................................................................................................
        public DBAttrRealMitDB getErmaessigtAttr() {
            return ermaessigtAttr;
        }
        //..................................................................................................................
        public DBAttrStringMitDB getDisziplinAttr() {
            return disziplinAttr;
        }
        //******************************************************************************************************************
        // sonstige Methoden
        public void loeschen() {
            // Changes only the object's status; this method issues no query.
            statusLoeschen();
        }
        //------------------------------------------------------------------------------------------------------------------
        // returns a Vector with Gebuehr-Objects
        public override ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter) {
            DataTable rs;
            ArrayList v = new ArrayList();
            rs = sucheInDB(dbCon,suchparameter,"",getTableName());
            // Rows with a gebuehrid of 0 or less are skipped. IndexOf passes each kept row's
            // position, so the constructor reads that row and not row 0.
            foreach (DataRow row in rs.Rows) {
                if (Convert.ToInt32(row[gebuehrIdStatic.getName()]) > 0)
                    v.Add(new Gebuehr(dbCon,rs,rs.Rows.IndexOf(row)));
            }
            rsClose(rs);
            return v;
        }
        
        //------------------------------------------------------------------------------------------------------------------
       public static Gebuehr getGebuehrById(DBConnect dbCon, int gebuehrId) {
            // A negative id returns null without touching the database.
            if(gebuehrId < 0)
                return null;

            DataTable rs;
            Gebuehr m=null;

            ArrayList v = new ArrayList();
            v.Add(new DBAttrInt(gebuehrIdStatic, gebuehrId));
            rs = sucheInDB(dbCon,v,"",getThisTableName());
            // The constructor is called without a row number and reads row 0, so with several
            // matches the result comes from the first row; no match leaves null.
            foreach (DataRow row in rs.Rows) {
                m = new Gebuehr(dbCon, rs);
                rsClose(rs);
            }
            rsClose(rs);
            return m;
        }
        //------------------------------------------------------------------------------------------------------------------
        public static DataTable getGebuehrenTabelle(DBConnect dbCon, int turnierId) {
            DataTable rs;
            ArrayList v = new ArrayList();
            // Returns all fees for one tournament as a raw, unsorted table. No id filter is
            // applied and no objects are built. A negative turnierId is not rejected here.
            v.Add(new DBAttrInt(turnierIdStatic, turnierId));
            rs = sucheInDB(dbCon, v, "", getThisTableName());
            rsClose(rs);
            return rs;
        }
        //------------------------------------------------------------------------------------------------------------------
        public static Gebuehr getGebuehr(DBConnect dbCon, string disziplin, int turnierId) {
            // A null or empty discipline returns null; both parameters must match for a row to be
            // found.
            if (disziplin == null || disziplin.Equals(""))
                return null;
            DataTable rs;
            Gebuehr m = null;

            ArrayList v = new ArrayList();
            v.Add(new DBAttrString(disziplinStatic, disziplin));
            v.Add(new DBAttrInt(turnierIdStatic, turnierId));
            rs = sucheInDB(dbCon, v, "", getThisTableName());
            foreach (DataRow row in rs.Rows) {
                m = new Gebuehr(dbCon, rs);
                rsClose(rs);
            }
            rsClose(rs);
            return m;
        }
        //------------------------------------------------------------------------------------------------------------------
        public static Gebuehr getNeueGebuehr(DBConnect dbCon, string disziplin, int turnierId) {
            // Equals is called on disziplin, so it must not be null. An empty discipline or a
            // negative tournament id returns null.
            if (disziplin.Equals("") || turnierId < 0)
                return null;
            DataTable rs;

            ArrayList v = new ArrayList();
            v.Add(new DBAttrInt(turnierIdStatic, turnierId));
            v.Add(new DBAttrString(disziplinStatic, disziplin));
            rs = sucheInDB(dbCon, v, "", getThisTableName());
            // An existing row for the same tournament and discipline blocks creation and returns
            // null. Example: if a fee exists for discipline X in tournament 4, asking again for X
            // in 4 gives null, while X in 5 gives a new unsaved object.
            if (rs.Rows.Count > 0) {
                rsClose(rs);
                return null;
            }
            else {
                rsClose(rs);
                return new Gebuehr(disziplin, turnierId);
            }
        }
        //------------------------------------------------------------------------------------------------------------------
        //static Constructor for Empty Objects
        public static Gebuehr getLeereGebuehr() {
            // Uses an empty discipline and tournament id 0, built through the named constructor,
            // so no query runs.
            return new Gebuehr("", 0);
        }
    }
}
