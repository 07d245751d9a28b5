using DBFramework;
using System;
using System.Collections;
using System.Data;
namespace LanviTix
{

    /// <summary>
    /// One row of the table etiketten: a label sheet layout with margins, label size, spacing,
    /// correction values, columns, rows and orientation. Instances are built by the loading
    /// constructor from a query result or created new through getNeuesEtikett or getLeeresEtikett.
    /// </summary>
    public class Etiketten : SQLObjekt
    {

        private static DBAttrStatic etikettenIdStatic = new DBAttrStatic(true, "etikettenid", "ID", 5);
        private static DBAttrStatic sortStatic = new DBAttrStatic(false, "sort", "Sort", 2);
        private static DBAttrStatic wkStatic = new DBAttrStatic(false, "wk", "Wettkampf", 40);
        private static DBAttrStatic nameStatic = new DBAttrStatic(false, "name", "Name", 40);
        private static DBAttrStatic fileNameStatic = new DBAttrStatic(false, "filename", "Filename", 40);
        private static DBAttrStatic topStatic = new DBAttrStatic(false, "top", "Top", 6);
        private static DBAttrStatic leftStatic = new DBAttrStatic(false, "left", "Left", 6);
        private static DBAttrStatic widthStatic = new DBAttrStatic(false, "width", "Width", 6);
        private static DBAttrStatic heightStatic = new DBAttrStatic(false, "height", "Height", 6);
        private static DBAttrStatic hBetweenStatic = new DBAttrStatic(false, "hbetween", "H-Between", 6);
        private static DBAttrStatic vBetweenStatic = new DBAttrStatic(false, "vbetween", "Vbetween", 6);
        private static DBAttrStatic korTopStatic = new DBAttrStatic(false, "kortop", "Top", 6);
        private static DBAttrStatic korLeftStatic = new DBAttrStatic(false, "korleft", "Left", 6);
        private static DBAttrStatic korWidthStatic = new DBAttrStatic(false, "korwidth", "Width", 6);
        private static DBAttrStatic korHeightStatic = new DBAttrStatic(false, "korheight", "Height", 6);
        private static DBAttrStatic korHBetweenStatic = new DBAttrStatic(false, "korhbetween", "H-Between", 6);
        private static DBAttrStatic korVBetweenStatic = new DBAttrStatic(false, "korvbetween", "Vbetween", 6);
        private static DBAttrStatic colsStatic = new DBAttrStatic(false, "cols", "Columns", 6);
        private static DBAttrStatic rowsStatic = new DBAttrStatic(false, "rows", "Rows", 6);
        private static DBAttrStatic orientationStatic = new DBAttrStatic(false, "orientation", "Orientation", 20);

        private DBAttrInt etikettenIdAttr;
        private DBAttrIntMitDB sortAttr;
        private DBAttrStringMitDB wkAttr;
        private DBAttrStringMitDB nameAttr;
        private DBAttrStringMitDB fileNameAttr;
        private DBAttrRealMitDB topAttr;
        private DBAttrRealMitDB leftAttr;
        private DBAttrRealMitDB widthAttr;
        private DBAttrRealMitDB heightAttr;
        private DBAttrRealMitDB hBetweenAttr;
        private DBAttrRealMitDB vBetweenAttr;
        private DBAttrRealMitDB korTopAttr;
        private DBAttrRealMitDB korLeftAttr;
        private DBAttrRealMitDB korWidthAttr;
        private DBAttrRealMitDB korHeightAttr;
        private DBAttrRealMitDB korHBetweenAttr;
        private DBAttrRealMitDB korVBetweenAttr;
        private DBAttrIntMitDB colsAttr;
        private DBAttrIntMitDB rowsAttr;
        private DBAttrStringMitDB orientationAttr;


        /// <summary>
        /// Konstruktor fuer die Suche in der DB,
        /// </summary>
        /// <param name="dbCon">Verbindung zur DB</param>
        /// <param name="suchErgebnis">Schon vorhandenes Suchergebnis</param>
        ///
        Etiketten(DBConnect dbCon, DataTable suchErgebnis)
        {
            // -1 marks an object without a database ID; the lookups treat only IDs above zero as
            // real rows.
            etikettenIdAttr = new DBAttrInt(etikettenIdStatic, -1);
            sortAttr = new DBAttrIntMitDB(sortStatic, 0);
            wkAttr = new DBAttrStringMitDB(wkStatic, "");
            nameAttr = new DBAttrStringMitDB(nameStatic, "");
            fileNameAttr = new DBAttrStringMitDB(fileNameStatic, "");
            topAttr = new DBAttrRealMitDB(topStatic, 0);
            leftAttr = new DBAttrRealMitDB(leftStatic, 0);
            widthAttr = new DBAttrRealMitDB(widthStatic, 0);
            heightAttr = new DBAttrRealMitDB(heightStatic, 0);
            hBetweenAttr = new DBAttrRealMitDB(hBetweenStatic, 0);
            vBetweenAttr = new DBAttrRealMitDB(vBetweenStatic, 0);
            korTopAttr = new DBAttrRealMitDB(korTopStatic, 0);
            korLeftAttr = new DBAttrRealMitDB(korLeftStatic, 0);
            korWidthAttr = new DBAttrRealMitDB(korWidthStatic, 0);
            korHeightAttr = new DBAttrRealMitDB(korHeightStatic, 0);
            korHBetweenAttr = new DBAttrRealMitDB(korHBetweenStatic, 0);
            korVBetweenAttr = new DBAttrRealMitDB(korVBetweenStatic, 0);
            colsAttr = new DBAttrIntMitDB(colsStatic, 0);
            rowsAttr = new DBAttrIntMitDB(rowsStatic, 0);
            orientationAttr = new DBAttrStringMitDB(orientationStatic, "");
            // The status is set to loaded-from-DB before the values are filled in, and the sync at
            // the end marks the object as matching its stored row, so the loaded values are not
            // treated as pending changes.
            statusInitAusDB();
            foreach (DBAttrBasis a in getAttrVector())
            {
                // Only the first row of suchErgebnis is read, whatever the loop variable is;
                // callers must pass a table whose first row is the wanted record. A column missing
                // from the table for any attribute name fails here, so the SELECT must return
                // every attribute listed in getAttrVector.
                DataRow zeile = suchErgebnis.Rows[0];
                DataColumn column = suchErgebnis.Columns[a.getName()];
                // Every value is passed to setValue as text via ToString, so a database NULL
                // arrives as an empty string and numeric attributes must parse their own text.
                String wert = suchErgebnis.Rows[0][a.getName()].ToString();
                a.setValue(wert);
            }
            // Called only after all attributes carry the database values; moving it above the loop
            // would sync the defaults instead.
            syncMitDBEinfuegenOK(dbCon);
            return;
        }


        /// <summary>
        /// Konstruktor fuer ein neues Etikett, vorausgesetzt es existiert noch nicht in der DB!
        /// Die ID wird bei der Sychronisation mit der DB vergeben.
        /// </summary>
        /// <param name="fileName">Name des Etiketts</param>
        private Etiketten(String fileName)
        {
            etikettenIdAttr = new DBAttrInt(etikettenIdStatic, -1);
            sortAttr = new DBAttrIntMitDB(sortStatic, 0);
            wkAttr = new DBAttrStringMitDB(wkStatic, "");
            fileNameAttr = new DBAttrStringMitDB(fileNameStatic, "");
            topAttr = new DBAttrRealMitDB(topStatic, 0);
            leftAttr = new DBAttrRealMitDB(leftStatic, 0);
            widthAttr = new DBAttrRealMitDB(widthStatic, 0);
            heightAttr = new DBAttrRealMitDB(heightStatic, 0);
            hBetweenAttr = new DBAttrRealMitDB(hBetweenStatic, 0);
            vBetweenAttr = new DBAttrRealMitDB(vBetweenStatic, 0);
            korTopAttr = new DBAttrRealMitDB(korTopStatic, 0);
            korLeftAttr = new DBAttrRealMitDB(korLeftStatic, 0);
            korWidthAttr = new DBAttrRealMitDB(korWidthStatic, 0);
            korHeightAttr = new DBAttrRealMitDB(korHeightStatic, 0);
            korHBetweenAttr = new DBAttrRealMitDB(korHBetweenStatic, 0);
            korVBetweenAttr = new DBAttrRealMitDB(korVBetweenStatic, 0);
            colsAttr = new DBAttrIntMitDB(colsStatic, 0);
            rowsAttr = new DBAttrIntMitDB(rowsStatic, 0);
            orientationAttr = new DBAttrStringMitDB(orientationStatic, "");
            // Marks the object as new, so the ID stays -1 until synchronisation with the DB
            // assigns one.
            statusInitNeu();
            // nameAttr is created after statusInitNeu, unlike in the other constructors, and is
            // the only attribute given a non-default value here.
            nameAttr = new DBAttrStringMitDB(nameStatic, fileName);
            return;
        }


        /// <summary>
        /// Konstruktor fuer ein neues, leeres Etikett.
        /// Die ID wird bei der Sychronisation mit der DB vergeben.
        /// </summary>
        public Etiketten()
        {
            etikettenIdAttr = new DBAttrInt(etikettenIdStatic, -1);
            sortAttr = new DBAttrIntMitDB(sortStatic, 0);
            wkAttr = new DBAttrStringMitDB(wkStatic, "");
            nameAttr = new DBAttrStringMitDB(nameStatic, "");
            fileNameAttr = new DBAttrStringMitDB(fileNameStatic, "");
            topAttr = new DBAttrRealMitDB(topStatic, 0);
            leftAttr = new DBAttrRealMitDB(leftStatic, 0);
            widthAttr = new DBAttrRealMitDB(widthStatic, 0);
            heightAttr = new DBAttrRealMitDB(heightStatic, 0);
            hBetweenAttr = new DBAttrRealMitDB(hBetweenStatic, 0);
            vBetweenAttr = new DBAttrRealMitDB(vBetweenStatic, 0);
            korTopAttr = new DBAttrRealMitDB(korTopStatic, 0);
            korLeftAttr = new DBAttrRealMitDB(korLeftStatic, 0);
            korWidthAttr = new DBAttrRealMitDB(korWidthStatic, 0);
            korHeightAttr = new DBAttrRealMitDB(korHeightStatic, 0);
            korHBetweenAttr = new DBAttrRealMitDB(korHBetweenStatic, 0);
            korVBetweenAttr = new DBAttrRealMitDB(korVBetweenStatic, 0);
            colsAttr = new DBAttrIntMitDB(colsStatic, 0);
            rowsAttr = new DBAttrIntMitDB(rowsStatic, 0);
            orientationAttr = new DBAttrStringMitDB(orientationStatic, "");
            statusInitNeu();
            return;
        }


        /// <summary>
        /// Name der Datenbanktabelle
        /// </summary>
        protected override String getTableName()
        {
            return "etiketten";
        }


        /// <summary>
        /// Vector aller DB Attribute. Das DBAttributt ist ein Attribut
        /// aus gesicht der Datenbank Tabelle
        /// </summary>
        protected override ArrayList getAttrVector()
        {
            // The order of this list is the order the loading constructor fills attributes in and,
            // by its name, the attribute vector the base class works through; a new column needs a
            // field, an entry here and an initialisation in all three constructors.
            ArrayList vct = new ArrayList();
            vct.Add(etikettenIdAttr);
            vct.Add(sortAttr);
            vct.Add(wkAttr);
            vct.Add(nameAttr);
            vct.Add(fileNameAttr);
            vct.Add(topAttr);
            vct.Add(leftAttr);
            vct.Add(widthAttr);
            vct.Add(heightAttr);
            vct.Add(hBetweenAttr);
            vct.Add(vBetweenAttr);
            vct.Add(korTopAttr);
            vct.Add(korLeftAttr);
            vct.Add(korWidthAttr);
            vct.Add(korHeightAttr);
            vct.Add(korHBetweenAttr);
            vct.Add(korVBetweenAttr);
            vct.Add(colsAttr);
            vct.Add(rowsAttr);
            vct.Add(orientationAttr);
            return vct;
        }


        /// <summary>
        /// Zugriffsmethode auf den zugehoerigen Datenbanktabellen namen
        /// als statische Methode, damit anstelle aus Instanzbezug auch
        /// direkt(Klassenbezogen) ausgelese werden. Muss immer synchron gehalten
        /// werden mit getTableName!
        /// </summary>
        static String getThisTableName()
        {
            // Must return the same text as getTableName, since the static lookups use this one and
            // instance code uses the other.
            return "etiketten";
        }


        /// <summary>
        /// Beim Loeschen, wird der Status direkt auf geloescht gesetzt. Das ist fünktional wichtig, da in der Destroy-Queue
        /// noch Referenzen auf das Objekt stehen, diese werden in der DB freigegeben und koennen von der Queue geloescht werden.  
        /// Es ist aber zu beachten, das in der Applikation keine Referenzen mehr im Verbund oder sonstigem
        /// gehalten werden. 
        /// </summary>
        void loeschen()
        {
            // Only the status changes here. The row is removed only when the base class processes
            // the deleted status.
            statusLoeschen();
            return;
        }


        /// <summary>
        /// Get-Methode fuer id-Attribut
        /// </summary>
        /// <returns></returns>
        public DBAttrInt getEtikettenIdAttr()
        {
            return etikettenIdAttr;
        }


        /// <summary>
        /// Get-Methode fuer sort-Attribut
        /// </summary>
        /// <returns></returns>
        public DBAttrIntMitDB getSortAttr()
        {
            return sortAttr;
        }


        /// <summary>
        /// Get-Methode fuer wk-Attribut
        /// </summary>
        /// <returns></returns>
        public DBAttrStringMitDB getWkAttr()
        {
            return wkAttr;
        }



        /// <summary>
        /// Get-Methode fuer name-Attribut
        /// </summary>
        /// <returns></returns>
        public DBAttrStringMitDB getNameAttr()
        {
            return nameAttr;
        }


        /// <summary>
        /// Get-Methode fuer filename-Attribut
        /// </summary>
        /// <returns></returns>
        public DBAttrStringMitDB getFileNameAttr()
        {
            return fileNameAttr;
        }


        /// <summary>
        /// Get-Methode fuer top-Attribut
        /// </summary>
        /// <returns></returns>
        public DBAttrRealMitDB getTopAttr()
        {
            return topAttr;
        }


        /// <summary>
        /// Get-Methode fuer left-Attribut
        /// </summary>
        /// <returns></returns>
        public DBAttrRealMitDB getLeftAttr()
        {
            return leftAttr;
        }


        /// <summary>
        /// Get-Methode fuer width-Attribut
        /// </summary>
        /// <returns></returns>
        public DBAttrRealMitDB getWidthAttr()
        {
            return widthAttr;
        }


        /// <summary>
        /// Get-Methode fuer height-Attribut
        /// </summary>
        /// <returns></returns>
        public DBAttrRealMitDB getHeightAttr()
        {
            return heightAttr;
        }


        /// <summary>
        /// Get-Methode fuer hbetween-Wert
        /// </summary>
        /// <returns></returns>
        public DBAttrRealMitDB getHBetweenAttr()
        {
            return hBetweenAttr;
        }


        /// <summary>
        /// Get-Methode fuer vbetween-Wert
        /// </summary>
        /// <returns></returns>
        public DBAttrRealMitDB getVBetweenAttr()
        {
            return vBetweenAttr;
        }


        /// <summary>
        /// Get-Methode fuer kortop-Attribut
        /// </summary>
        /// <returns></returns>
        public DBAttrRealMitDB getKorTopAttr()
        {
            return korTopAttr;
        }


        /// <summary>
        /// Get-Methode fuer korleft-Attribut
        /// </summary>
        /// <returns></returns>
        public DBAttrRealMitDB getKorLeftAttr()
        {
            return korLeftAttr;
        }


        /// <summary>
        /// Get-Methode fuer korwidth-Attribut
        /// </summary>
        /// <returns></returns>
        public DBAttrRealMitDB getKorWidthAttr()
        {
            return korWidthAttr;
        }


        /// <summary>
        /// Get-Methode fuer korheight-Attribut
        /// </summary>
        /// <returns></returns>
        public DBAttrRealMitDB getKorHeightAttr()
        {
            return korHeightAttr;
        }


        /// <summary>
        /// Get-Methode fuer korhbetween-Wert
        /// </summary>
        /// <returns></returns>
        public DBAttrRealMitDB getKorHBetweenAttr()
        {
            return korHBetweenAttr;
        }


        /// <summary>
        /// Get-Methode fuer korvbetween-Wert
        /// </summary>
        /// <returns></returns>
        public DBAttrRealMitDB getKorVBetweenAttr()
        {
            return korVBetweenAttr;
        }


        /// <summary>
        /// Get-Methode fuer cols-Attribut
        /// </summary>
        /// <returns></returns>
        public DBAttrIntMitDB getColsAttr()
        {
            return colsAttr;
        }


        /// <summary>
        /// Get-Methode fuer rows-Attribut
        /// </summary>
        /// <returns></returns>
        public DBAttrIntMitDB getRowsAttr()
        {
            return rowsAttr;
        }


        /// <summary>
        /// Get-Methode fuer orientation-Attribut
        /// </summary>
        /// <returns></returns>
        public DBAttrStringMitDB getOrientationAttr()
        {
            return orientationAttr;
        }


        /// <summary>
        ///  Such Methode in einer Datenbank
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung</param>
        /// <param name="suchparameter">Vektor mit Element Vom Typ DBAttrBasis, 
        /// als Suchkriterien und deren Werte.</param>
        public override ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter)
        {
            DataTable ergebnisTabelle;
            ergebnisTabelle = sucheInDB(dbCon, suchparameter, "", getTableName());
            ArrayList ausgabeDBSuche = new ArrayList();
            foreach (DataRow zeile in ergebnisTabelle.Rows)
            {
                // Rows with an ID of zero or below are skipped and never become objects.
                if (Convert.ToInt32(zeile[etikettenIdStatic.getName()]) > 0)
                {
                    // Each matching row is copied into its own one-row table because the loading
                    // constructor always reads row 0.
                    DataTable einzelZeile = ergebnisTabelle.Clone();
                    einzelZeile.ImportRow(zeile);
                    ausgabeDBSuche.Add(new Etiketten(dbCon, einzelZeile));
                }
            }
            rsClose(ergebnisTabelle);
            return ausgabeDBSuche;
        }


        /// <summary>
        /// Bezieht das Etikett mit der angegebenen ID. 
        /// </summary>
        /// <param name="dbCon">Verbindung zur DB</param>
        /// <param name="etikettenId">ID des Etiketts</param>
        /// <returns></returns>
        static public Etiketten
        getEtikettenById(DBConnect dbCon, int etikettenId)
        {
            // Negative IDs return null without a query; an ID of zero still queries.
            if (etikettenId < 0)
            {
                return null;
            }
            DataTable rs;
            Etiketten etik = null;
            ArrayList suchArguemente = new ArrayList();
            suchArguemente.Add(new DBAttrInt(etikettenIdStatic, etikettenId));
            rs = sucheInDB(dbCon, suchArguemente, "", getThisTableName());
            // The first pass builds the object from the whole result table, which means its first
            // row, and closes it; with several rows later passes would rebuild from row 0 again.
            // An empty result leaves etik null.
            foreach (DataRow zeile in rs.Rows)
            {
                etik = new Etiketten(dbCon, rs);
                rsClose(rs);
            }
            // Closed again after the loop so the table is released even when no row matched.
            rsClose(rs);
            return etik;
        }


        /// <summary>
        /// Bezieht das Etikett mit exakter Uebereinstimmung des Namens. 
        /// </summary>
        /// <param name="dbCon">Verbindung zur DB</param>
        /// <param name="fileName">Name des gesuchten Etiketts</param>
        /// <returns></returns>
        static public Etiketten
        getEtikettenByName(DBConnect dbCon, String fileName)
        {
            // An empty name returns null without a query. A null name throws here instead.
            if (fileName.Equals(""))
            {
                return null;
            }
            DataTable rs;
            Etiketten etik = null;
            ArrayList suchArguemente = new ArrayList();
            DBAttrInt anlagenIdAttr = new DBAttrInt(etikettenIdStatic, 0);
            // The id > 0 condition excludes placeholder rows with ID zero or below from the name
            // lookup.
            anlagenIdAttr.setVergleichsOperator(DBAttrBasis.GROESSER);
            suchArguemente.Add(anlagenIdAttr);
            suchArguemente.Add(new DBAttrString(nameStatic, fileName));
            rs = sucheInDB(dbCon, suchArguemente, "", getThisTableName());
            // When several rows share the name, the result is built from the first row returned,
            // since the constructor reads row 0.
            foreach (DataRow zeile in rs.Rows)
            {
                etik = new Etiketten(dbCon, rs);
                rsClose(rs);
            }
            rsClose(rs);
            return etik;
        }


        /// <summary>
        /// Bezieht das Etikett mit exakter Uebereinstimmung des Namens und der Wettkampfart. 
        /// </summary>
        /// <param name="dbCon">Verbindung zur DB</param>
        /// <param name="fileName">Name des gesuchten Etiketts</param>
        /// <param name="wkArt">Wettkampf-Art</param>
        /// <returns></returns>
        static public Etiketten
        getEtikettenByNameAndWkArt(DBConnect dbCon, String fileName, String wkArt)
        {
            // Both name and competition type must be non-empty; either null throws. Unlike the
            // name lookup, this search has no id > 0 condition.
            if (fileName.Equals("") || wkArt.Equals(""))
            {
                return null;
            }
            DataTable rs;
            Etiketten etik = null;
            ArrayList suchArguemente = new ArrayList();
            suchArguemente.Add(new DBAttrString(nameStatic, fileName));
            suchArguemente.Add(new DBAttrString(wkStatic, wkArt));
            rs = sucheInDB(dbCon, suchArguemente, "", getThisTableName());
            foreach (DataRow zeile in rs.Rows)
            {
                etik = new Etiketten(dbCon, rs);
                rsClose(rs);
            }
            rsClose(rs);
            return etik;
        }


        /// <summary>
        /// Gibt die Etiketten-Namen der gesuchten Weettkampfart
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung.</param>
        /// <param name="wkArt">Wettkampf-Art, fuer den die Etiketten gesucht werden</param>
        /// <returns>Tabellle mit entsprechend sortierten Etiketten</returns>
  
            public static DataTable getEtikettenByWkArt(DBConnect dbCon, String wkArt)
            {
            ArrayList suchArguemente = new ArrayList();
            DBAttrInt etikettenIdAttr = new DBAttrInt(etikettenIdStatic, 0);
            etikettenIdAttr.setVergleichsOperator(DBAttrBasis.GROESSER);
            suchArguemente.Add(etikettenIdAttr);
            suchArguemente.Add(new DBAttrString(wkStatic, wkArt));
            // The table is closed before it is returned; callers receive the same DataTable object
            // and read its rows afterwards.
            DataTable rs = sucheInDB(dbCon, suchArguemente, " ORDER BY sort ", getThisTableName());
            rsClose(rs);
            return rs;
        }


        /// <summary>
        /// Bezieht alle Etiketten, deren Name mit dem angegebenen Text beginnt. 
        /// </summary>
        /// <param name="dbCon">Verbindung zur DB</param>
        /// <param name="name">Anfang des Namens der gesuchten Etiketten</param>
        /// <returns>Tabelle mit nach sort sortierten Etiketten</returns>
        static public DataTable getEtikettenliste(DBConnect dbCon, String name)
        {
            DataTable rs;
            ArrayList suchArguemente = new ArrayList();
            DBAttrInt etikettenIdAttr = new DBAttrInt(etikettenIdStatic, 0);
            etikettenIdAttr.setVergleichsOperator(DBAttrBasis.GROESSER);
            suchArguemente.Add(etikettenIdAttr);
            // The prefix is matched with LIKE by appending %. Any % or _ inside name also acts as
            // a wildcard, and an empty name matches every name. For example, "Sen" matches
            // "Senioren" and "Sen_2".
            DBAttrString anlagenNameAttr = new DBAttrString(nameStatic, (name + "%"));
            anlagenNameAttr.setVergleichsOperator(DBAttrBasis.LIKE);
            suchArguemente.Add(anlagenNameAttr);
            rs = sucheInDB(dbCon, suchArguemente, " ORDER BY sort ", getThisTableName());
            rsClose(rs);
            return rs;
        }


        /// <summary>
        /// Bezieht alle Etiketten, sortiert nach sort. 
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung.</param>
        /// <returns>vollstaendiger DataTable.</returns>
        static public DataTable getAllEtiketten(DBConnect dbCon)
        {
            DataTable rs;
            ArrayList suchArguemente = new ArrayList();
            // The only condition is id > 0, which lists every row except those with an ID of zero
            // or below.
            DBAttrInt eintragsIdAttr = new DBAttrInt(etikettenIdStatic, 0);
            eintragsIdAttr.setVergleichsOperator(DBAttrBasis.GROESSER);
            suchArguemente.Add(eintragsIdAttr);
            rs = sucheInDB(dbCon, suchArguemente, " ORDER BY sort ", getThisTableName());
            rsClose(rs);
            return rs;
        }


        /// <summary>
        /// Erstellt ein neues Etikett. Dabei wird geprüft, ob der Name bereits besteht.
        /// Ist dies der Fall wird eine null retourniert. Ansonsten ein neues Etikett.
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung.</param>
        /// <param name="name">Name des neuen Etiketts</param>
        /// <returns></returns>
        static public Etiketten getNeuesEtikett(DBConnect dbCon, String name)
        {
            if (name.Equals(""))
            {
                return null; // Name nicht gesetzt, kein Drin.
            }
            DataTable rs;
            ArrayList suchArguemente = new ArrayList();
            // The uniqueness check uses only the name: no id condition and no competition type. So
            // a name already used by any row, including one with ID zero or below, blocks
            // creation.
            suchArguemente.Add(new DBAttrString(nameStatic, name));
            rs = sucheInDB(dbCon, suchArguemente, "", getThisTableName());
            // An existing name returns null rather than the stored layout; callers must treat null
            // as name taken.
            if (rs.Rows.Count > 0)
            {
                rsClose(rs);
                return null;
            }
            rsClose(rs);
            // The returned object exists only in memory; it gets its ID and is stored only when it
            // is synchronised with the DB. Between this check and that synchronisation, another
            // caller can create the same name.
            return (new Etiketten(name));
        }


        /// <summary>
        /// Erstellt ein neues Etikett mit leerem Namen.
        /// </summary>
        /// <returns></returns>
        public static Etiketten getLeeresEtikett()
        {
            // The name check in getNeuesEtikett is bypassed here, so several empty-named layouts
            // can be created this way.
            return new Etiketten("");
        }
    }
}
