/*
 * Represents one row of the hfb table as a set of DBFramework attribute objects, one per column,
 * and provides static finders that query that table through SQLObjekt.sucheInDB. Each column is
 * described once by a shared DBAttrStatic, and every instance wraps it in its own attribute that
 * holds the value. getAttrVector lists those attributes in a fixed order for the base class and
 * for the constructor that loads a row. Single-object finders build their result from the first
 * row of a query result, while list finders return the DataTable itself. Six of the static finders
 * also require the fuehrer or besitzer column to equal 1, chosen by isBesitzer.
 */
using System;
using System.Collections;
using System.Data;
using DBFramework;

namespace LanviTix
{
    public class Hundefuehrer : DBFramework.SQLObjekt
    {
        /// <summary>
        /// Column descriptors shared by all instances. Each one gives the column name used in
        /// queries and in DataRow lookups, plus a display label and a number. The leading flag is
        /// true only here, for hfid, the column the field below marks as the primary key.
        /// </summary>
        private static DBFramework.DBAttrStatic hfIdStatic =
                new DBFramework.DBAttrStatic(true, "hfid", "ID", 5);

        private static DBFramework.DBAttrStatic geburtstagStatic =
                new DBFramework.DBAttrStatic(false, "geburtstag", "Geburtstag", 10);

        /// <summary>
        /// Geburtsjahr is stored as an int (see geburtsjahrAttr) and is the column that
        /// getHundefuehrerListeByJahrgang filters on, while geburtstag is kept separately as a
        /// string.
        /// </summary>
        private static DBFramework.DBAttrStatic geburtsjahrStatic =
                new DBFramework.DBAttrStatic(false, "geburtsjahr", "Geburtsjahr", 4);

        private static DBFramework.DBAttrStatic vornameStatic =
                new DBFramework.DBAttrStatic(false, "vorname", "Vorname", 40);

        private static DBFramework.DBAttrStatic nachnameStatic =
                new DBFramework.DBAttrStatic(false, "nachname", "Nachname", 40);

        private static DBFramework.DBAttrStatic mitgliedsnrStatic =
                new DBFramework.DBAttrStatic(false, "mitglnr", "Mtgl-Nr", 20);

        private static DBFramework.DBAttrStatic geschlechtStatic =
                new DBFramework.DBAttrStatic(false, "gender", "Geschlecht", 1);

        private static DBFramework.DBAttrStatic vereinStatic =
                new DBFramework.DBAttrStatic(false, "verein", "Verein", 40);

        private static DBFramework.DBAttrStatic strasseStatic =
                new DBFramework.DBAttrStatic(false, "strasse", "Straße", 40);

        private static DBFramework.DBAttrStatic plzStatic =
                new DBFramework.DBAttrStatic(false, "plz", "Plz", 8);

        private static DBFramework.DBAttrStatic ortStatic =
                new DBFramework.DBAttrStatic(false, "ort", "Ort", 40);

        private static DBFramework.DBAttrStatic telefonStatic =
                new DBFramework.DBAttrStatic(false, "telefon", "Telefon", 20);

        private static DBFramework.DBAttrStatic emailStatic =
                new DBFramework.DBAttrStatic(false, "email", "E-Mail", 40);

        private static DBFramework.DBAttrStatic verbandStatic =
                new DBFramework.DBAttrStatic(false, "verband", "Verband", 20);

        /// <summary>
        /// The fuehrer and besitzer columns are int flags. Every finder with an isBesitzer
        /// parameter adds an equality test against 1 on exactly one of them, so a row counts as
        /// owner or handler only when that column holds 1.
        /// </summary>
        private static DBFramework.DBAttrStatic isFuehrerStatic =
                new DBFramework.DBAttrStatic(false, "fuehrer", "Hundeführer", 1);

        private static DBFramework.DBAttrStatic isBesitzerStatic =
                new DBFramework.DBAttrStatic(false, "besitzer", "Hundebesitzer", 1);

        private DBFramework.DBAttrInt hfIdAttr; /* primary key */
        /// <summary>
        /// Only the id is a plain DBAttrInt; every other column uses a MitDB attribute type.
        /// </summary>
        private DBFramework.DBAttrIntMitDB geburtsjahrAttr;
        private DBFramework.DBAttrStringMitDB geburtstagAttr;
        private DBFramework.DBAttrStringMitDB vornameAttr;
        private DBFramework.DBAttrStringMitDB nachnameAttr;
        private DBFramework.DBAttrStringMitDB mitgliedsnrAttr;
        private DBFramework.DBAttrStringMitDB geschlechtAttr;
        private DBFramework.DBAttrStringMitDB vereinAttr;
        private DBFramework.DBAttrStringMitDB strasseAttr;
        private DBFramework.DBAttrStringMitDB plzAttr;
        private DBFramework.DBAttrStringMitDB ortAttr;
        private DBFramework.DBAttrStringMitDB telefonAttr;
        private DBFramework.DBAttrStringMitDB emailAttr;
        private DBFramework.DBAttrStringMitDB verbandAttr;
        private DBFramework.DBAttrIntMitDB isFuehrerAttr;
        private DBFramework.DBAttrIntMitDB isBesitzerAttr;

        /// <summary>
        /// Builds an object from an existing record. Only row 0 of suchErgebnis is read, so callers
        /// must put the wanted record first. sucheInDB passes a one-row table, while the static
        /// finders pass the whole result.
        /// </summary>
        private Hundefuehrer(DBConnect dbCon, DataTable suchErgebnis) : base()
        {
            // The -1 default marks an object without a stored id. getHundefuehrerById returns null
            // for any negative id, and sucheInDB skips ids of 0 or below.
            hfIdAttr = new DBFramework.DBAttrInt(hfIdStatic, -1);
            geburtsjahrAttr = new DBFramework.DBAttrIntMitDB(
                    geburtsjahrStatic, 0);
            geburtstagAttr = new DBFramework.DBAttrStringMitDB(
                    geburtstagStatic, "");
            vornameAttr = new DBFramework.DBAttrStringMitDB(vornameStatic, "");
            nachnameAttr = new DBFramework.DBAttrStringMitDB(nachnameStatic, "");
            mitgliedsnrAttr = new DBFramework.DBAttrStringMitDB(
                    mitgliedsnrStatic, "");
            geschlechtAttr = new DBFramework.DBAttrStringMitDB(
                    geschlechtStatic, "");
            vereinAttr = new DBFramework.DBAttrStringMitDB(vereinStatic, "");
            strasseAttr = new DBFramework.DBAttrStringMitDB(strasseStatic, "");
            plzAttr = new DBFramework.DBAttrStringMitDB(plzStatic, "");
            ortAttr = new DBFramework.DBAttrStringMitDB(ortStatic, "");
            telefonAttr = new DBFramework.DBAttrStringMitDB(telefonStatic, "");
            emailAttr = new DBFramework.DBAttrStringMitDB(emailStatic, "");
            verbandAttr = new DBFramework.DBAttrStringMitDB(verbandStatic, "");
            isFuehrerAttr = new DBFramework.DBAttrIntMitDB(isFuehrerStatic, 0);
            isBesitzerAttr = new DBFramework.DBAttrIntMitDB(isBesitzerStatic, 0);

            // The status is initialised as coming from the database before the attribute values
            // are overwritten with the row's contents.
            statusInitAusDB();

            // Walks the attributes in getAttrVector order and looks each one up by its column
            // name. Every attribute listed there therefore needs a matching column in
            // suchErgebnis, or the DataRow indexer throws an ArgumentException.
            for (int i = 0; i < getAttrVector().Count; i++)
            {
                DBFramework.DBAttrBasis attr = (DBFramework.DBAttrBasis)
                    getAttrVector()[i];
                // Every value, including the int columns, is passed to setValue as the string form
                // of the cell. A DBNull cell becomes an empty string through ToString.
                string strCon = (suchErgebnis.Rows[0])[attr.getName()].ToString();
                attr.setValue(strCon);
            }

            // This runs only after all attributes hold the row's values, so the synchronisation
            // with dbCon sees the loaded record.
            syncMitDBEinfuegenOK(dbCon);

        }

        /// <summary>
        /// Creates an object with a new status that is not yet stored. It is used by
        /// getNeuenHundefuehrer after its duplicate check, and by getLeerenHundefuehrer with empty
        /// strings. The id keeps its -1 default because no setValue call touches it.
        /// </summary>
        private Hundefuehrer(string sVorname, string sNachname, string sMitgliedsnr)
                : base()
        {
            hfIdAttr = new DBFramework.DBAttrInt(hfIdStatic, -1);
            geburtsjahrAttr = new DBFramework.DBAttrIntMitDB(
                        geburtsjahrStatic, 0);
            geburtstagAttr = new DBFramework.DBAttrStringMitDB(
                        geburtstagStatic, "");
            vornameAttr = new DBFramework.DBAttrStringMitDB(vornameStatic, "");
            nachnameAttr = new DBFramework.DBAttrStringMitDB(
                        nachnameStatic, "");
            mitgliedsnrAttr = new DBFramework.DBAttrStringMitDB(
                        mitgliedsnrStatic, "");
            geschlechtAttr = new DBFramework.DBAttrStringMitDB(
                        geschlechtStatic, "");
            vereinAttr = new DBFramework.DBAttrStringMitDB(vereinStatic, "");
            strasseAttr = new DBFramework.DBAttrStringMitDB(
                        strasseStatic, "");
            plzAttr = new DBFramework.DBAttrStringMitDB(plzStatic, "");
            ortAttr = new DBFramework.DBAttrStringMitDB(ortStatic, "");
            telefonAttr = new DBFramework.DBAttrStringMitDB(telefonStatic, "");
            emailAttr = new DBFramework.DBAttrStringMitDB(emailStatic, "");
            verbandAttr = new DBFramework.DBAttrStringMitDB(verbandStatic, "");
            isFuehrerAttr = new DBFramework.DBAttrIntMitDB(isFuehrerStatic, 0);
            isBesitzerAttr = new DBFramework.DBAttrIntMitDB(isBesitzerStatic, 0);

            // statusInitNeu runs before the setValue calls, so the values below are assigned on an
            // object already marked as new.
            statusInitNeu();

            // Unlike the public parameterless constructor, this one assigns every non-id attribute
            // explicitly through setValue. That includes the defaults 0 and "" the attributes were
            // created with.
            vornameAttr.setValue(sVorname);
            nachnameAttr.setValue(sNachname);
            mitgliedsnrAttr.setValue(sMitgliedsnr);
            geschlechtAttr.setValue("");
            vereinAttr.setValue("");
            geburtsjahrAttr.setValue(0);
            geburtstagAttr.setValue("");
            strasseAttr.setValue("");
            plzAttr.setValue("");
            ortAttr.setValue("");
            telefonAttr.setValue("");
            emailAttr.setValue("");
            verbandAttr.setValue("");
            isFuehrerAttr.setValue(0);
            isBesitzerAttr.setValue(0);
        }

        /// <summary>
        /// Public entry point that yields an empty object with a new status. It also lets callers
        /// reach the instance method sucheInDB without a loaded record.
        /// </summary>
        public Hundefuehrer()
                : base()
        {
            hfIdAttr = new DBFramework.DBAttrInt(hfIdStatic, -1);
            geburtsjahrAttr = new DBFramework.DBAttrIntMitDB(geburtsjahrStatic, 0);
            geburtstagAttr = new DBFramework.DBAttrStringMitDB(
                geburtstagStatic, "");
            vornameAttr = new DBFramework.DBAttrStringMitDB(vornameStatic, "");
            nachnameAttr = new DBFramework.DBAttrStringMitDB(nachnameStatic, "");
            mitgliedsnrAttr = new DBFramework.DBAttrStringMitDB(mitgliedsnrStatic, "");
            geschlechtAttr = new DBFramework.DBAttrStringMitDB(geschlechtStatic, "");
            vereinAttr = new DBFramework.DBAttrStringMitDB(vereinStatic, "");
            strasseAttr = new DBFramework.DBAttrStringMitDB(strasseStatic, "");
            plzAttr = new DBFramework.DBAttrStringMitDB(plzStatic, "");
            ortAttr = new DBFramework.DBAttrStringMitDB(ortStatic, "");
            telefonAttr = new DBFramework.DBAttrStringMitDB(telefonStatic, "");
            emailAttr = new DBFramework.DBAttrStringMitDB(emailStatic, "");
            verbandAttr = new DBFramework.DBAttrStringMitDB(verbandStatic, "");
            isFuehrerAttr = new DBFramework.DBAttrIntMitDB(isFuehrerStatic, 0);
            isBesitzerAttr = new DBFramework.DBAttrIntMitDB(isBesitzerStatic, 0);

            statusInitNeu();
        }

        /// <summary>
        /// Must return the same table name as getThisTableName. The instance search uses this one,
        /// and the static finders, having no instance, use the other.
        /// </summary>
        protected override string getTableName()
        {
            return "hfb";
        }

        /// <summary>
        /// Builds a new list on each call, in a fixed column order with the id first. Any new
        /// column must be added here, or the row-loading constructor will not fill it and the base
        /// class will not receive it.
        /// </summary>
        protected override ArrayList getAttrVector()
        {
            ArrayList vector = new ArrayList();

            vector.Add(hfIdAttr);
            vector.Add(geburtsjahrAttr);
            vector.Add(geburtstagAttr);
            vector.Add(vornameAttr);
            vector.Add(nachnameAttr);
            vector.Add(mitgliedsnrAttr);
            vector.Add(geschlechtAttr);
            vector.Add(vereinAttr);
            vector.Add(strasseAttr);
            vector.Add(plzAttr);
            vector.Add(ortAttr);
            vector.Add(telefonAttr);
            vector.Add(emailAttr);
            vector.Add(verbandAttr);
            vector.Add(isFuehrerAttr);
            vector.Add(isBesitzerAttr);

            return vector;
        }

        /// <summary>
        /// Static twin of getTableName for the static finders; keep both literals identical.
        /// </summary>
        private static string getThisTableName()
        {
            return "hfb";
        }

        /// <summary>
        /// The getters return the attribute objects held by this instance, not copies, so callers
        /// read and change column values through them.
        /// </summary>
        public DBAttrInt getHundefuehrerIdAttr()
        {
            return hfIdAttr;
        }

        public DBAttrIntMitDB getGeburtsjahrAttr()
        {
            return geburtsjahrAttr;
        }

        public DBAttrStringMitDB getGeburtstagAttr()
        {
            return geburtstagAttr;
        }

        public DBAttrStringMitDB getVornameAttr()
        {
            return vornameAttr;
        }

        public DBAttrStringMitDB getNachnameAttr()
        {
            return nachnameAttr;
        }

        public DBAttrStringMitDB getMitgliedsnrAttr()
        {
            return mitgliedsnrAttr;
        }

        public DBAttrStringMitDB getGeschlechtAttr()
        {
            return geschlechtAttr;
        }

        public DBAttrStringMitDB getVereinAttr()
        {
            return vereinAttr;
        }

        public DBAttrStringMitDB getStrasseAttr()
        {
            return strasseAttr;
        }

        public DBAttrStringMitDB getPlzAttr()
        {
            return plzAttr;
        }

        public DBAttrStringMitDB getOrtAttr()
        {
            return ortAttr;
        }

        public DBAttrStringMitDB getTelefonAttr()
        {
            return telefonAttr;
        }

        public DBAttrStringMitDB getEmailAttr()
        {
            return emailAttr;
        }

        public DBAttrStringMitDB getVerbandAttr()
        {
            return verbandAttr;
        }

        public DBAttrIntMitDB getIsFuehrerAttr()
        {
            return isFuehrerAttr;
        }

        public DBAttrIntMitDB getIsBesitzerAttr()
        {
            return isBesitzerAttr;
        }

        /// <summary>
        /// Only changes the object's status through statusLoeschen. No connection is passed here,
        /// so any database effect depends on the base class.
        /// </summary>
        public void loeschen()
        {
            statusLoeschen();
        }

        /// <summary>
        /// Only rows with an id greater than 0 produce an object. Each object is built from a
        /// copy of res that holds only its own row.
        /// </summary>
        public override ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter)
        {
            // The empty string passes no ORDER BY clause, so rows arrive in the order the database
            // returns them.
            DataTable res = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getTableName());

            ArrayList list = new ArrayList();

            foreach (DataRow currRow in res.Rows)
            {
                // Convert.ToInt32 on a DBNull id cell throws InvalidCastException rather than
                // skipping the row.
                if (Convert.ToInt32(currRow[hfIdStatic.getName()]) > 0)
                {
                    // Clone copies the schema of res without its rows. The single imported row
                    // therefore keeps every column the constructor looks up by name.
                    DataTable einzelRs = res.Clone();
                    einzelRs.ImportRow(currRow);
                    list.Add(new Hundefuehrer(dbCon, einzelRs));
                }
            }

            SQLObjekt.rsClose(res);

            return list;
        }

        /// <summary>
        /// Looks up a record by its id alone, with no fuehrer or besitzer filter. Negative ids
        /// return null without a query, but 0 is still queried.
        /// </summary>
        public static Hundefuehrer getHundefuehrerById(DBConnect dbCon, int hfId)
        {
            if (hfId < 0)
                return null;

            DataTable tempRs;
            Hundefuehrer hundefuehrer = null;

            ArrayList searchParams = new ArrayList();
            searchParams.Add(new DBAttrInt(hfIdStatic, hfId));

            tempRs = SQLObjekt.sucheInDB(dbCon, searchParams, "", getThisTableName());
            // Each pass builds the object from row 0 of tempRs, so with several matches the result
            // reflects the first row. With no rows the loop body never runs, and null is returned.
            foreach (DataRow currRow in tempRs.Rows)
            {
                hundefuehrer = new Hundefuehrer(dbCon, tempRs);
                SQLObjekt.rsClose(tempRs);
            }

            SQLObjekt.rsClose(tempRs);

            return hundefuehrer;
        }

        /// <summary>
        /// Needs both names non-empty and matches them exactly, not by prefix. Null arguments throw
        /// a NullReferenceException at the Equals calls. With several matches, the first row of the
        /// result is used.
        /// </summary>
        public static Hundefuehrer getHundefuehrerByName(DBConnect dbCon,
                                                         string vorname,
                                                         string nachname,
                                                         bool isBesitzer)
        {
            if (!vorname.Equals("") && !nachname.Equals("")) {
                DataTable tempRs;
                Hundefuehrer hundefuehrer = null;

                ArrayList searchParams = new ArrayList();
                searchParams.Add(new DBAttrString(vornameStatic, vorname));
                searchParams.Add(new DBAttrString(nachnameStatic, nachname));
                // isBesitzer selects which flag column must equal 1. For example, isBesitzer false
                // searches rows where fuehrer is 1, regardless of besitzer.
                DBAttrStatic attr;
                if (isBesitzer)
                    attr = isBesitzerStatic;
                else
                    attr = isFuehrerStatic;
                searchParams.Add(new DBAttrInt(attr, 1));

                tempRs = SQLObjekt.sucheInDB(dbCon, searchParams, "", getThisTableName());
                foreach (DataRow currRow in tempRs.Rows)
                {
                    hundefuehrer = new Hundefuehrer(dbCon, tempRs);
                    SQLObjekt.rsClose(tempRs);
                }

                SQLObjekt.rsClose(tempRs);
                return hundefuehrer;
            }

            return null;
        }

        /// <summary>
        /// Exact match on mitglnr alone, with no flag filter. An empty number returns null without
        /// a query. As in the other single-object finders, the first row of the result decides.
        /// </summary>
        public static Hundefuehrer getHundefuehrerByMitgliedsnr(DBConnect dbCon,
                                                                string mitgliedsnr)
        {
            if (mitgliedsnr.Equals(""))
                return null;

            DataTable tempRs;
            Hundefuehrer hundefuehrer = null;

            ArrayList searchParams = new ArrayList();
            searchParams.Add(new DBAttrString(mitgliedsnrStatic, mitgliedsnr));

            tempRs = SQLObjekt.sucheInDB(dbCon, searchParams, "", getThisTableName());
            foreach (DataRow currRow in tempRs.Rows)
            {
                hundefuehrer = new Hundefuehrer(dbCon, tempRs);
                SQLObjekt.rsClose(tempRs);
            }

            SQLObjekt.rsClose(tempRs);
            return hundefuehrer;
        }

        /// <summary>
        /// Same lookup as the two-argument overload, but it also requires the flag column chosen by
        /// isBesitzer to equal 1. A member number stored on a row whose flag is not 1 therefore
        /// yields null here.
        /// </summary>
        public static Hundefuehrer getHundefuehrerByMitgliedsnr(DBConnect dbCon,
                                                                string mitgliedsnr,
                                                                bool isBesitzer)
        {
            if (mitgliedsnr.Equals(""))
                return null;

            DataTable tempRs;
            Hundefuehrer hundefuehrer = null;

            ArrayList searchParams = new ArrayList();
            searchParams.Add(new DBAttrString(mitgliedsnrStatic, mitgliedsnr));
            DBAttrStatic attr;
            if (isBesitzer)
                attr = isBesitzerStatic;
            else
                attr = isFuehrerStatic;
            searchParams.Add(new DBAttrInt(attr, 1));

            tempRs = SQLObjekt.sucheInDB(dbCon, searchParams, "", getThisTableName());
            foreach (DataRow currRow in tempRs.Rows)
            {
                hundefuehrer = new Hundefuehrer(dbCon, tempRs);
                SQLObjekt.rsClose(tempRs);
            }

            SQLObjekt.rsClose(tempRs);
            return hundefuehrer;
        }

        /// <summary>
        /// Returns every row whose selected flag is 1, sorted by surname and then first name. The
        /// result is the DataTable itself, not Hundefuehrer objects.
        /// </summary>
        public static DataTable getHundefuehrerFullListe(DBConnect dbCon,
                                                         bool isBesitzer)
        {
            DataTable tempRs;
            ArrayList searchParams = new ArrayList();
            DBAttrStatic attr;
            if (isBesitzer)
                attr = isBesitzerStatic;
            else
                attr = isFuehrerStatic;
            searchParams.Add(new DBAttrInt(attr, 1));

            tempRs = SQLObjekt.sucheInDB(dbCon, searchParams,
                                         " ORDER BY nachname asc, vorname asc ", getThisTableName());
            SQLObjekt.rsClose(tempRs);

            return tempRs;
        }


        /// <summary>
        /// Prefix search over member number, first name and surname, filtered by the flag chosen by
        /// isBesitzer. Returns null when all three inputs are empty. Each input gets "%" appended
        /// and is compared with LIKE, so an empty input becomes the pattern "%".
        /// </summary>
        public static DataTable getHundefuehrerListe(DBConnect dbCon,
                                                     string vorname,
                                                     string nachname,
                                                     string mtglNr,
                                                     bool isBesitzer)
        {
            if (vorname.Equals("") && nachname.Equals("") && mtglNr.Equals(""))
                return null;

            DataTable tempRs;
            ArrayList searchParams = new ArrayList();
            string orderby;

            // A member number takes priority for ordering. For example, mtglNr "12" with nachname
            // "Mei" sorts by mitglnr, while mtglNr "" with nachname "Mei" sorts by surname and
            // then first name.
            if (!mtglNr.Equals(""))
                orderby = "mitglnr asc ";
            else
                orderby = "nachname asc, vorname asc ";

            // The pattern is the input followed by "%", so "Mei" becomes "Mei%" and looks for
            // values that begin with Mei.
            DBAttrString mitglNrAttr =
               new DBAttrString(mitgliedsnrStatic, mtglNr + "%");
            mitglNrAttr.setVergleichsOperator(DBAttrString.LIKE);
            searchParams.Add(mitglNrAttr);

            DBAttrString vornameAttr = new DBAttrString(vornameStatic, vorname + "%");
            vornameAttr.setVergleichsOperator(DBAttrBasis.LIKE);
            searchParams.Add(vornameAttr);

            DBAttrString nachnameAttr = new DBAttrString(nachnameStatic, nachname + "%");
            nachnameAttr.setVergleichsOperator(DBAttrBasis.LIKE);
            searchParams.Add(nachnameAttr);

            DBAttrStatic attr;
            if (isBesitzer)
                attr = isBesitzerStatic;
            else
                attr = isFuehrerStatic;
            searchParams.Add(new DBAttrInt(attr, 1));

            tempRs = SQLObjekt.sucheInDB(dbCon, searchParams, " ORDER BY " +
                                         orderby, getThisTableName());
            SQLObjekt.rsClose(tempRs);

            return tempRs;
        }

        /// <summary>
        /// Selects rows whose geburtsjahr lies between the two bounds, both included, and whose
        /// chosen flag is 1, sorted by name. Returns null unless both bounds are positive, so a
        /// one-sided range such as 0 to 1990 cannot be asked for.
        /// </summary>
        public static DataTable getHundefuehrerListeByJahrgang(DBConnect dbCon,
                                                               int vonJahrgang,
                                                               int bisJahrgang,
                                                               bool isBesitzer)
        {
            if (vonJahrgang > 0 && bisJahrgang > 0)
            {
                DataTable tempRs;
                ArrayList searchParams = new ArrayList();

                // Both conditions apply to the same geburtsjahr column. The bounds are passed as
                // given; for example, 1990 and 1995 use 1990 with GROESSERGLEICH and 1995 with
                // KLEINERGLEICH, and no step swaps bounds given in reverse order.
                DBAttrInt vonJAHR = new DBAttrInt(geburtsjahrStatic, vonJahrgang);
                vonJAHR.setVergleichsOperator(DBAttrBasis.GROESSERGLEICH);
                searchParams.Add(vonJAHR);

                DBAttrInt bisJAHR = new DBAttrInt(geburtsjahrStatic, bisJahrgang);
                bisJAHR.setVergleichsOperator(DBAttrBasis.KLEINERGLEICH);
                searchParams.Add(bisJAHR);

                DBAttrStatic attr;
                if (isBesitzer)
                    attr = isBesitzerStatic;
                else
                    attr = isFuehrerStatic;
                searchParams.Add(new DBAttrInt(attr, 1));

                tempRs = SQLObjekt.sucheInDB(
                          dbCon, searchParams, " ORDER BY nachname asc, vorname asc "
                          , getThisTableName());
                SQLObjekt.rsClose(tempRs);

                return tempRs;
            }

            return null;
        }

        /// <summary>
        /// Exact match on the gender column together with the chosen flag. The input is not trimmed
        /// or changed in case, and an empty value returns null without a query. No ORDER BY is
        /// passed, so row order is left to the database.
        /// </summary>
        public static DataTable getHundefuehrerListeByGeschlecht(DBConnect dbCon,
                                                                 string gender,
                                                                 bool isBesitzer)
        {
            if (gender.Equals(""))
                return null;

            DataTable tempRs;
            ArrayList searchParams = new ArrayList();
            searchParams.Add(new DBAttrString(geschlechtStatic, gender));
            DBAttrStatic attr;
            if (isBesitzer)
                attr = isBesitzerStatic;
            else
                attr = isFuehrerStatic;
            searchParams.Add(new DBAttrInt(attr, 1));

            tempRs = SQLObjekt.sucheInDB(dbCon, searchParams, "", getThisTableName());
            SQLObjekt.rsClose(tempRs);

            return tempRs;
        }

        /// <summary>
        /// Returns an unsaved new object only when all three inputs are non-empty and no stored row
        /// matches all three exactly. Otherwise it returns null.
        /// </summary>
        public static Hundefuehrer getNeuenHundefuehrer(DBConnect dbCon,
                                                        string vorname,
                                                        string nachname,
                                                        string mitgliedsnr)
        {
            if (!vorname.Equals("") && !nachname.Equals("") && !mitgliedsnr.Equals(""))
            {
                DataTable tempRs;
                ArrayList searchParams = new ArrayList();
                // The duplicate check requires all three values to match at once. For example, an
                // existing row with the same names but a different member number does not block
                // creation.
                searchParams.Add(new DBAttrString(vornameStatic, vorname));
                searchParams.Add(new DBAttrString(nachnameStatic, nachname));
                searchParams.Add(new DBAttrString(mitgliedsnrStatic, mitgliedsnr));

                tempRs = SQLObjekt.sucheInDB(dbCon, searchParams, "",
                                             getThisTableName());
                // Any match at all, even a row whose fuehrer and besitzer flags are 0, makes the
                // method return null.
                if (tempRs.Rows.Count > 0)
                {
                    SQLObjekt.rsClose(tempRs);
                    return null;
                }

                SQLObjekt.rsClose(tempRs);
                // The new object gets its values through the private constructor and keeps id -1
                // until it is stored.
                return new Hundefuehrer(vorname, nachname, mitgliedsnr);
            }

            return null;
        }

        /// <summary>
        /// Skips the input checks and the duplicate search of getNeuenHundefuehrer. It passes empty
        /// strings to the same private constructor, so the result has a new status with all text
        /// fields empty.
        /// </summary>
        public static Hundefuehrer getLeerenHundefuehrer()
        {
            string strCon = "";
            return new Hundefuehrer(strCon, strCon, strCon);
        }
    }
}
