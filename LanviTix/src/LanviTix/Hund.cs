using System;
using System.Collections;
using System.Data;
using DBFramework;

namespace LanviTix
{
    /// Stellt einen Hund dar bzw. dessen Stammdaten.
    /// 
    public class Hund : SQLObjekt
    {
        private static DBAttrStatic hundeIdStatic = new DBAttrStatic(true, "hundeid", "ID", 5);
        private static DBAttrStatic nameStatic = new DBAttrStatic(false, "name", "Name", 40);
        private static DBAttrStatic zusatzStatic = new DBAttrStatic(false, "zusatz", "Namenszusatz", 40);
        private static DBAttrStatic rasseStatic = new DBAttrStatic(false, "rasse", "Rasse", 40);
        private static DBAttrStatic wurftagStatic = new DBAttrStatic(false, "wurftag", "Wurftag", 10);
        private static DBAttrStatic chipNrStatic = new DBAttrStatic(false, "chipnr", "Chip-Nr", 20);
        private static DBAttrStatic taetoNrStatic = new DBAttrStatic(false, "taetonr", "Täto-Nr", 20);
        private static DBAttrStatic lbNrStatic = new DBAttrStatic(false, "lbnr", "LB-Nr", 20);
        private static DBAttrStatic zbNrStatic = new DBAttrStatic(false, "zbnr", "ZB-Nr", 20);
        private static DBAttrStatic regNrStatic = new DBAttrStatic(false, "regnr", "Reg-Nr", 20);
        private static DBAttrStatic katalogNrStatic = new DBAttrStatic(false, "katalognr", "Katalog-Nr", 20);
        private static DBAttrStatic farbeStatic = new DBAttrStatic(false, "farbe", "Farbe", 30);
        private static DBAttrStatic biPrfgStatic = new DBAttrStatic(false, "biprfg", "Prüfungen", 20);
        private static DBAttrStatic minmaxStatic = new DBAttrStatic(false, "minmax", "Min/Max", 1);
        private static DBAttrStatic geschlechtStatic = new DBAttrStatic(false, "geschlecht", "Geschlecht", 1);
        private static DBAttrStatic impfdatumStatic = new DBAttrStatic(false, "impfdatum", "Impfdatum", 10);
        private static DBAttrStatic tierarztStatic = new DBAttrStatic(false, "tierarzt", "Tierarzt", 40);
        private static DBAttrStatic besitzerStatic = new DBAttrStatic(false, "besitzer", "Besitzer", 20);
        private static DBAttrStatic besitzerIdStatic = new DBAttrStatic(false, "besitzerid", "Besitzer-ID", 5);
        private DBAttrInt hundeIdAttr;
        private DBAttrStringMitDB nameAttr;
        private DBAttrStringMitDB zusatzAttr;
        private DBAttrStringMitDB rasseAttr;
        private DBAttrStringMitDB wurftagAttr;
        private DBAttrStringMitDB chipNrAttr;
        private DBAttrStringMitDB taetoNrAttr;
        private DBAttrStringMitDB lbNrAttr;
        private DBAttrStringMitDB zbNrAttr;
        private DBAttrStringMitDB regNrAttr;
        private DBAttrStringMitDB katalogNrAttr;
        private DBAttrStringMitDB farbeAttr;
        private DBAttrStringMitDB biPrfgAttr;
        private DBAttrStringMitDB geschlechtAttr;
        private DBAttrStringMitDB impfdatumAttr;
        private DBAttrStringMitDB tierarztAttr;
        private DBAttrStringMitDB besitzerAttr;
        private DBAttrIntMitDB besitzerIdAttr;
        private DBAttrIntMitDB minmaxAttr;

        /// Erstellt ein Hunde-Objekt aus der ersten Zeile der Daten der Datenbank.
        /// 
        /// @param dbCon Datenbankverbindung
        /// 
        /// @param suchErgebnis ResultSet mit den Daten aus der Datenbank
        /// 
        private Hund(DBConnect dbCon, DataTable suchErgebnis)
            : this(dbCon, suchErgebnis, 0)
        {
        }

        /// Erstellt ein Hunde-Objekt aus den Daten der Datenbank.
        /// 
        /// @param dbCon Datenbankverbindung
        /// 
        /// @param suchErgebnis ResultSet mit den Daten aus der Datenbank
        /// 
        /// @param zeile Index der Zeile im ResultSet
        /// 
        private Hund(DBConnect dbCon, DataTable suchErgebnis, int zeile)
        {
            // The ID starts at -1 so an unsaved dog never collides with a real database ID;
            // getHundById also rejects negative IDs.
            hundeIdAttr = new DBAttrInt(hundeIdStatic, -1);
            nameAttr = new DBAttrStringMitDB(nameStatic, "");
            zusatzAttr = new DBAttrStringMitDB(zusatzStatic, "");
            rasseAttr = new DBAttrStringMitDB(rasseStatic, "");
            wurftagAttr = new DBAttrStringMitDB(wurftagStatic, "");
            chipNrAttr = new DBAttrStringMitDB(chipNrStatic, "");
            taetoNrAttr = new DBAttrStringMitDB(taetoNrStatic, "");
            lbNrAttr = new DBAttrStringMitDB(lbNrStatic, "");
            zbNrAttr = new DBAttrStringMitDB(zbNrStatic, "");
            regNrAttr = new DBAttrStringMitDB(regNrStatic, "");
            katalogNrAttr = new DBAttrStringMitDB(katalogNrStatic, "");
            farbeAttr = new DBAttrStringMitDB(farbeStatic, "");
            geschlechtAttr = new DBAttrStringMitDB(geschlechtStatic, "");
            biPrfgAttr = new DBAttrStringMitDB(biPrfgStatic, "");
            impfdatumAttr = new DBAttrStringMitDB(impfdatumStatic, "");
            tierarztAttr = new DBAttrStringMitDB(tierarztStatic, "");
            besitzerAttr = new DBAttrStringMitDB(besitzerStatic, "");
            besitzerIdAttr = new DBAttrIntMitDB(besitzerIdStatic, -1);
            // Each constructor creates a fresh set of attribute objects, so two Hund instances
            // never share an attribute.
            minmaxAttr = new DBAttrIntMitDB(minmaxStatic, 0);
            // The status is set to "loaded from database" before the values are filled, so the
            // following setValue calls are not treated as user changes.
            statusInitAusDB();

            // Every column is read as text and handed to setValue, so integer attributes rely on
            // parsing that text; the column names come from the attribute names.
            DBAttrBasis attr;
            ArrayList attrVector = getAttrVector();
            for (int i = 0; i < attrVector.Count; i++)
            {
                attr = (DBAttrBasis)attrVector[i];
                string div = suchErgebnis.Rows[zeile][attr.getName()].ToString();
                attr.setValue(div);
            }
            // After loading, the object is marked as in sync with the database, which clears any
            // change markers set while copying the row values.
            syncMitDBEinfuegenOK(dbCon);
        }

        /// Erstellt ein neues Hunde-Objekt
        /// 
        /// @param name Name des Hundes
        /// 
        /// @param chipNr Chip/Microchip-Nummer des Hundes
        /// 
        /// @param taetoNr Täto-Nummer des Hundes
        /// 
        /// @param lbNr LB-Nummer des Hundes
        /// 
        /// @param zbNr ZB-Nummer des Hundes
        /// 
        private Hund(string name, string chipNr, string taetoNr, string lbNr, string zbNr)
        {
            hundeIdAttr = new DBAttrInt(hundeIdStatic, -1);
            nameAttr = new DBAttrStringMitDB(nameStatic, "");
            zusatzAttr = new DBAttrStringMitDB(zusatzStatic, "");
            rasseAttr = new DBAttrStringMitDB(rasseStatic, "");
            wurftagAttr = new DBAttrStringMitDB(wurftagStatic, "");
            chipNrAttr = new DBAttrStringMitDB(chipNrStatic, "");
            taetoNrAttr = new DBAttrStringMitDB(taetoNrStatic, "");
            lbNrAttr = new DBAttrStringMitDB(lbNrStatic, "");
            zbNrAttr = new DBAttrStringMitDB(zbNrStatic, "");
            regNrAttr = new DBAttrStringMitDB(regNrStatic, "");
            katalogNrAttr = new DBAttrStringMitDB(katalogNrStatic, "");
            farbeAttr = new DBAttrStringMitDB(farbeStatic, "");
            geschlechtAttr = new DBAttrStringMitDB(geschlechtStatic, "");
            biPrfgAttr = new DBAttrStringMitDB(biPrfgStatic, "");
            impfdatumAttr = new DBAttrStringMitDB(impfdatumStatic, "");
            tierarztAttr = new DBAttrStringMitDB(tierarztStatic, "");
            besitzerAttr = new DBAttrStringMitDB(besitzerStatic, "");
            besitzerIdAttr = new DBAttrIntMitDB(besitzerIdStatic, -1);
            minmaxAttr = new DBAttrIntMitDB(minmaxStatic, 0);
            // The status is set to "new" first so that the values set afterwards belong to a
            // record that is still to be inserted.
            statusInitNeu();

            // Only the five identifying fields take caller values; every other field is reset to
            // empty, and the two integer fields to their defaults.
            nameAttr.setValue(name);
            chipNrAttr.setValue(chipNr);
            taetoNrAttr.setValue(taetoNr);
            lbNrAttr.setValue(lbNr);
            zbNrAttr.setValue(zbNr);

            zusatzAttr.setValue("");
            rasseAttr.setValue("");
            wurftagAttr.setValue("");
            regNrAttr.setValue("");
            katalogNrAttr.setValue("");
            farbeAttr.setValue("");
            geschlechtAttr.setValue("");
            biPrfgAttr.setValue("");
            impfdatumAttr.setValue("");
            tierarztAttr.setValue("");
            besitzerAttr.setValue("");
            // An owner ID of -1 stands for "no owner assigned", matching the initial value used in
            // all constructors.
            besitzerIdAttr.setValue(-1);
            // A min/max value of 0 is the default for dogs without a min/max entry;
            // getHundeListeByMinMax lists only dogs whose value matches exactly.
            minmaxAttr.setValue(0);
        }

        /// Erstellt ein Hunde-Objekt mit allen Attributen.
        /// 
        public Hund()
        {
            hundeIdAttr = new DBAttrInt(hundeIdStatic, -1);
            nameAttr = new DBAttrStringMitDB(nameStatic, "");
            zusatzAttr = new DBAttrStringMitDB(zusatzStatic, "");
            rasseAttr = new DBAttrStringMitDB(rasseStatic, "");
            wurftagAttr = new DBAttrStringMitDB(wurftagStatic, "");
            chipNrAttr = new DBAttrStringMitDB(chipNrStatic, "");
            taetoNrAttr = new DBAttrStringMitDB(taetoNrStatic, "");
            lbNrAttr = new DBAttrStringMitDB(lbNrStatic, "");
            zbNrAttr = new DBAttrStringMitDB(zbNrStatic, "");
            regNrAttr = new DBAttrStringMitDB(regNrStatic, "");
            katalogNrAttr = new DBAttrStringMitDB(katalogNrStatic, "");
            farbeAttr = new DBAttrStringMitDB(farbeStatic, "");
            geschlechtAttr = new DBAttrStringMitDB(geschlechtStatic, "");
            biPrfgAttr = new DBAttrStringMitDB(biPrfgStatic, "");
            impfdatumAttr = new DBAttrStringMitDB(impfdatumStatic, "");
            tierarztAttr = new DBAttrStringMitDB(tierarztStatic, "");
            besitzerAttr = new DBAttrStringMitDB(besitzerStatic, "");
            besitzerIdAttr = new DBAttrIntMitDB(besitzerIdStatic, -1);
            minmaxAttr = new DBAttrIntMitDB(minmaxStatic, 0);
            statusInitNeu();
        }

        /// Liefert den Namen der Datenbanktabelle.
        /// 
        /// @return Datenbanktabllenname
        /// 
        protected override string getTableName()
        {
            // This must match getThisTableName, which static methods use because they have no
            // instance to call this override on.
            return "hund";
        }//end getTableName()

        /// Liefert eine ArrayList mit den verwendeten Attributen dieser Klasse.
        /// 
        /// @return Attribut-Liste
        /// 
        protected override ArrayList getAttrVector()
        {
            // The order of this list sets the order in which the constructor reads columns and in
            // which the base class builds SQL; every attribute must be listed here or it is never
            // loaded or stored.
            ArrayList v = new ArrayList();
            v.Add(hundeIdAttr);
            v.Add(nameAttr);
            v.Add(zusatzAttr);
            v.Add(rasseAttr);
            v.Add(wurftagAttr);
            v.Add(chipNrAttr);
            v.Add(taetoNrAttr);
            v.Add(lbNrAttr);
            v.Add(zbNrAttr);
            v.Add(regNrAttr);
            v.Add(katalogNrAttr);
            v.Add(farbeAttr);
            v.Add(geschlechtAttr);
            v.Add(biPrfgAttr);
            v.Add(impfdatumAttr);
            v.Add(tierarztAttr);
            v.Add(besitzerAttr);
            v.Add(besitzerIdAttr);
            v.Add(minmaxAttr);
            return v;
        }

        /// Liefert den Namen der Datenbanktabelle.
        /// 
        /// @return Datenbanktabllenname
        /// 
        private static string getThisTableName()
        {
            // Kept separate because static search methods cannot call the instance override
            // getTableName.
            return "hund";
        }//end getThisTableName()	

        /// Liefert den DBAttributInt des Hunde-Attributs.
        /// 
        /// @return DBAttributInt des Hunde-Attributs
        /// 
        public DBAttrInt getHundeIdAttr()
        {
            return hundeIdAttr;
        }

        /// Liefert den DBAttributString des Name-Attributs.
        /// 
        /// @return DBAttributString des Name-Attributs
        /// 
        public DBAttrStringMitDB getNameAttr()
        {
            return nameAttr;
        }

        /// Liefert den DBAttributString des Namenszusatz-Attributs.
        /// 
        /// @return DBAttributString des Namenszusatz-Attributs
        /// 
        public DBAttrStringMitDB getZusatzAttr()
        {
            return zusatzAttr;
        }

        /// Liefert den DBAttributString des Rasse-Attributs.
        /// 
        /// @return DBAttributString des Rasse-Attributs
        /// 
        public DBAttrStringMitDB getRasseAttr()
        {
            return rasseAttr;
        }

        /// Liefert den DBAttributString des Wurftag-Attributs.
        /// 
        /// @return DBAttributString des Wurftag-Attributs
        /// 
        public DBAttrStringMitDB getWurftagAttr()
        {
            return wurftagAttr;
        }

        /// Liefert den DBAttributString des ChipNr-Attributs.
        /// 
        /// @return DBAttributString des ChipNr-Attributs
        /// 
        public DBAttrStringMitDB getChipNrAttr()
        {
            return chipNrAttr;
        }

        /// Liefert den DBAttributString des TaetoNr-Attributs.
        /// 
        /// @return DBAttributString des TaetoNr-Attributs
        /// 
        public DBAttrStringMitDB getTaetoNrAttr()
        {
            return taetoNrAttr;
        }

        /// Liefert den DBAttributString des LBNr-Attributs.
        /// 
        /// @return DBAttributString des LBNr-Attributs
        /// 
        public DBAttrStringMitDB getLbNrAttr()
        {
            return lbNrAttr;
        }

        /// Liefert den DBAttributString des ZBNr-Attributs.
        /// 
        /// @return DBAttributString des ZBNr-Attributs
        /// 
        public DBAttrStringMitDB getZbNrAttr()
        {
            return zbNrAttr;
        }

        /// Liefert den DBAttributString des RegNr-Attributs.
        /// 
        /// @return DBAttributString des RegNr-Attributs
        /// 
        public DBAttrStringMitDB getRegNrAttr()
        {
            return regNrAttr;
        }

        /// Liefert den DBAttributString des KatalogNr-Attributs.
        /// 
        /// @return DBAttributString des KatalogNr-Attributs
        /// 
        public DBAttrStringMitDB getKatalogNrAttr()
        {
            return katalogNrAttr;
        }

        /// Liefert den DBAttributString des Farbe-Attributs.
        /// 
        /// @return DBAttributString des Farbe-Attributs
        /// 
        public DBAttrStringMitDB getFarbeAttr()
        {
            return farbeAttr;
        }

        /// Liefert den DBAttributString des Geschlecht-Attributs.
        /// 
        /// @return DBAttributString des Geschlecht-Attributs
        /// 
        public DBAttrStringMitDB getGeschlechtAttr()
        {
            return geschlechtAttr;
        }

        /// Liefert den DBAttributString des BiPrfg-Attributs.
        /// 
        /// @return DBAttributString des BiPrfg-Attributs
        /// 
        public DBAttrStringMitDB getBiPrfgAttr()
        {
            return biPrfgAttr;
        }

        /// Liefert den DBAttributString des Impfdatum-Attributs.
        /// 
        /// @return DBAttributString des Impfdatum-Attributs
        /// 
        public DBAttrStringMitDB getImpfdatumAttr()
        {
            return impfdatumAttr;
        }

        /// Liefert den DBAttributString des Tierarzt-Attributs.
        /// 
        /// @return DBAttributString des Tierarzt-Attributs
        /// 
        public DBAttrStringMitDB getTierarztAttr()
        {
            return tierarztAttr;
        }

        /// Liefert den DBAttributString des Besitzer-Attributs.
        /// 
        /// @return DBAttributString des Besitzer-Attributs
        /// 
        public DBAttrStringMitDB getBesitzerAttr()
        {
            return besitzerAttr;
        }

        /// Liefert den DBAttributInt des Besitzer-ID-Attributs.
        /// 
        /// @return dBAttributInt des Besitzer-ID-Attributs
        /// 
        public DBAttrIntMitDB getBesitzerIdAttr()
        {
            return besitzerIdAttr;
        }

        /// Liefert den DBAttributInt des MinMax-Attributs.
        /// 
        /// @return DBAttributInt des MinMax-Attributs
        /// 
        public DBAttrIntMitDB getMinMaxAttr()
        {
            return minmaxAttr;
        }

        /// Loescht den aktuellen Hund aus der Datenbank und danach auch das entsprechende Objekt.
        /// 
        public void loeschen()
        {
            // Only the status is changed to "delete"; the row is removed when the base class next
            // synchronises with the database.
            statusLoeschen();
        }

        /// Sucht nach Stammdaten in der DB mit folgenden Suchkritierien.
        /// 
        /// @param dbCon DB-Vebindung
        /// 
        /// @param suchparameter Suchkriterien als ArrayList von DBAttributen
        /// 
        /// @return Liste mit Hunde-Objekt(en)
        /// 
        public override ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter)
        {
            DataTable rs;
            ArrayList suchErgebnis = new ArrayList();

            // The empty third argument means no ORDER BY clause, so the list follows whatever
            // order the database returns.
            rs = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getTableName());

            foreach (DataRow row in rs.Rows)
            {
                // Only rows with an ID above zero become objects; rows with ID zero or below are
                // skipped and never appear in the result list.
                if (Convert.ToInt32(row[hundeIdStatic.getName()]) > 0)
                {
                    // The row index is looked up again because the constructor reads by position
                    // in the table rather than from the DataRow itself.
                    suchErgebnis.Add(new Hund(dbCon, rs, rs.Rows.IndexOf(row)));
                }//end if
            }//end while

            SQLObjekt.rsClose(rs);
            return suchErgebnis;
        }//end sucheInDB()

        /// Parameterlose Suche eines Hundes anhand der Datenbank-ID in der DB.
        /// @param dbCon DB-Vebindung
        /// 
        /// @param hundeId Datenbank-ID des gesuchten Hundes
        /// 
        /// @return Hunde-Objekt
        /// 
        public static Hund getHundById(DBConnect dbCon, int hundeId)
        {
            // Negative IDs return null without a query, since valid IDs are never negative.
            if (hundeId < 0)
            {
                return null;
            }
            DataTable rs;
            Hund hund = null;
            ArrayList suchparameter = new ArrayList();
            // The search uses exact equality on the ID column.
            suchparameter.Add(new DBAttrInt(hundeIdStatic, hundeId));

            rs = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

            foreach (DataRow row in rs.Rows)
            {
                // The object is always built from the first row of the result, so at most one dog
                // is returned even if several rows match.
                hund = new Hund(dbCon, rs);
                SQLObjekt.rsClose(rs);
            }

            SQLObjekt.rsClose(rs);
            return hund;
        }

        /// Liefert anhand der Suchkriterien (Name, ChipNr bzw. TaetoNr) den entsprechenden Hund.
        ///
        ///		@param dbCon DBVerbindung
        ///		@param name
        ///		@param chipNr Chip-/Microchip-Nummer
        ///		@param taetoNr Taetonummer
        ///
        /// @return Hunde-Objekt (Exakt einer oder Null)
        /// 
        public static Hund getHund(DBConnect dbCon, string name, string chipNr, string taetoNr)
        {
            // If all three criteria are empty, the result is null and no query runs, so an
            // unfiltered search is never used to pick a dog.
            if (name.Equals("") && chipNr.Equals("") && taetoNr.Equals(""))
                return null;
            else
            {
                DataTable rs;
                Hund hund = null;
                ArrayList suchparameter = new ArrayList();
                // Only filled criteria are added, and they are combined by the base class search;
                // empty strings mean "ignore this field".
                if (!name.Equals(""))
                {
                    suchparameter.Add(new DBAttrString(nameStatic, name));
                }
                if (!chipNr.Equals(""))
                {
                    suchparameter.Add(new DBAttrString(chipNrStatic, chipNr));
                }
                if (!taetoNr.Equals(""))
                {
                    suchparameter.Add(new DBAttrString(taetoNrStatic, taetoNr));
                }

                rs = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

                foreach (DataRow row in rs.Rows)
                {
                    hund = new Hund(dbCon, rs);
                    SQLObjekt.rsClose(rs);
                }//end while

                SQLObjekt.rsClose(rs);
                return hund;

            }//else

        }//end getHund()

        /// Liefert einen Hund mit der uebereinstimmenden IdentNr.
        ///
        ///		@param dbCon DBVerbindung
        ///		@param identNr chip-, taeto-, zb- oder lb-nummer
        ///
        /// @return Hunde-Objekt (Exakt einer oder Null)
        /// 
        public static Hund getHundByIdentNr(DBConnect dbCon, string identNr)
        {
            // An empty identification number returns null at once, because otherwise it would
            // match every dog whose numbers are empty.
            if (identNr.Equals(""))
                return null;
            else
            {
                DataTable rs;
                Hund hund = null;
                // Single quotes are doubled so that an identification number containing an
                // apostrophe stays inside the SQL string literal; for example, O'K becomes O''K.
                string identNrSql = identNr.Replace("'", "''");
                // One value is compared against four columns at once, so a chip number that equals
                // another dog's tattoo, ZB or LB number also matches that other dog.
                String stmt = "select * from hund where chipnr='"
                        + identNrSql + "' OR taetonr='" + identNrSql
                        + "' OR zbnr='" + identNrSql + "' OR lbnr='" +
                        identNrSql + "' ";
                // The third argument limits the read to one row, so with several matches only the
                // first row the database returns becomes the dog.
                rs = SQLObjekt.executeQuery(dbCon, stmt, 1);
                // A null result and an empty result both lead to a null return instead of an
                // exception.
                if (rs != null && rs.Rows.Count > 0)
                {
                    hund = new Hund(dbCon, rs);
                }
                SQLObjekt.rsClose(rs);
                return hund;
            }
        }

        /// Liefert anhand der Suchkritierium ChipNr den entsprechenden Hund.
        /// 
        ///	@param dbCon DB-Verbindung
        ///	@param chipNr Chip/Microchip-Nummer
        /// 
        /// @return Hunde-Objekt (Exakt einer oder Null)
        /// 
        public static Hund getHundByChipNr(DBConnect dbCon, string chipNr)
        {
            // An empty chip number returns null without a query, for the same reason as above.
            if (chipNr.Equals(""))
                return null;
            else
            {
                DataTable rs;
                Hund hund = null;
                ArrayList suchparameter = new ArrayList();
                suchparameter.Add(new DBAttrString(chipNrStatic, chipNr));

                rs = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

                foreach (DataRow row in rs.Rows)
                {
                    hund = new Hund(dbCon, rs);
                    SQLObjekt.rsClose(rs);
                }//end while

                SQLObjekt.rsClose(rs);
                return hund;
            }//else
        }//end getHundByChipNr()

        /// Liefert anhand der Suchkritierium TaetoNr den entsprechenden Hund.
        /// 
        ///		@param dbCon DB-Verbindung
        ///		@param taetoNr Taetonummer
        ///
        /// @return Hunde-Objekt (Exakt einer oder Null)
        /// 
        public static Hund getHundByTaetoNr(DBConnect dbCon, string taetoNr)
        {
            // An empty tattoo number returns null without a query.
            if (taetoNr.Equals(""))
                return null;
            else
            {
                DataTable rs;
                Hund hund = null;
                ArrayList suchparameter = new ArrayList();
                suchparameter.Add(new DBAttrString(taetoNrStatic, taetoNr));

                rs = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

                foreach (DataRow row in rs.Rows)
                {
                    hund = new Hund(dbCon, rs);
                    SQLObjekt.rsClose(rs);
                }//end while

                SQLObjekt.rsClose(rs);
                return hund;
            }//else
        }//end getHundByTaetoNr()

        /// Liefert anhand der Suchkritierium LBNr den entsprechenden Hund.
        /// 
        ///	@param DB-Verbindung dbCon
        ///	@param lbNr LBNummer
        /// 
        /// @return Hunde-Objekt (Exakt einer oder Null)
        /// 
        public static Hund getHundByLbNr(DBConnect dbCon, string lbNr)
        {
            // An empty LB number returns null without a query.
            if (lbNr.Equals(""))
                return null;
            else
            {
                DataTable rs;
                Hund hund = null;
                ArrayList suchparameter = new ArrayList();
                suchparameter.Add(new DBAttrString(lbNrStatic, lbNr));

                rs = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

                foreach (DataRow row in rs.Rows)
                {
                    hund = new Hund(dbCon, rs);
                    SQLObjekt.rsClose(rs);
                }//end while

                SQLObjekt.rsClose(rs);
                return hund;
            }//else
        }//end getHundByLbNr()

        /// Liefert anhand der Suchkriterium ZBNr den entsprechenden Hund.
        /// 
        ///	@param dbCon DB-Verbindung
        ///	@param zbNr ZB-Nummer
        ///
        /// @return Hunde-Objekt (Exakt einer oder Null)
        /// 
        public static Hund getHundByZbNr(DBConnect dbCon, string zbNr)
        {
            // An empty ZB number returns null without a query.
            if (zbNr.Equals(""))
                return null;
            else
            {
                DataTable rs;
                Hund hund = null;
                ArrayList suchparameter = new ArrayList();
                suchparameter.Add(new DBAttrString(zbNrStatic, zbNr));

                rs = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

                foreach (DataRow row in rs.Rows)
                {
                    hund = new Hund(dbCon, rs);
                    SQLObjekt.rsClose(rs);
                }//end while

                SQLObjekt.rsClose(rs);
                return hund;
            }//else
        }//end getHundByZbNr()

        /// Sucht nach Hunden (Stammdaten) in der DB mit folgenden Suchkriterien und liefert eine DataTable
        /// @param dbCon DB-Verbindung
        /// 
        /// @param name Hundname
        /// 
        /// @param chipNr Chip/Microchip-Nummer
        /// 
        /// @param taetoNr Taetonummer
        /// 
        /// @param zbNr ZB-Nummer
        /// 
        /// @param lbNr LB-Nummer
        /// 
        /// @return DataTable mit allen verfügbaren Informationen aus DB
        /// 
        public static DataTable getHundeListe(DBConnect dbCon, String name, String chipNr, String taetoNr, String zbNr, String lbNr)
        {
            String orderByString = "";
            ArrayList suchparameter = new ArrayList();
            DataTable rs;

            // The sort order follows the filled criteria in the fixed order name, chip, tattoo,
            // ZB, LB; for example, a chip and a ZB number give "chipnr asc, zbnr asc".
            if (!name.Equals(""))
            {
                orderByString = orderByString + "name asc";
            }
            if (!chipNr.Equals(""))
            {
                if (orderByString.Equals(""))
                {
                    orderByString = orderByString + "chipnr asc";
                }
                else
                {
                    orderByString = orderByString + ", chipnr asc";
                }
            }
            if (!taetoNr.Equals(""))
            {
                if (orderByString.Equals(""))
                {
                    orderByString = orderByString + "taetonr asc";
                }
                else
                {
                    orderByString = orderByString + ", taetonr asc";
                }
            }
            if (!zbNr.Equals(""))
            {
                if (orderByString.Equals(""))
                {
                    orderByString = orderByString + "zbnr asc";
                }
                else
                {
                    orderByString = orderByString + ", zbnr asc";
                }
            }
            if (!lbNr.Equals(""))
            {
                if (orderByString.Equals(""))
                {
                    orderByString = orderByString + "lbnr asc";
                }
                else
                {
                    orderByString = orderByString + ", lbnr asc";
                }
            }
            // With no criteria filled, the list is still sorted by name so the ORDER BY clause is
            // never empty.
            if (orderByString.Equals(""))
            {
                orderByString = orderByString + "name asc";
            }
            else
            {
                orderByString = orderByString + "";
            }

            // Each criterion becomes a prefix match with LIKE; an empty argument turns into "%"
            // and so matches every value in that column.
            DBAttrString nameAttr = new DBAttrString(nameStatic, name + "%");
            nameAttr.setVergleichsOperator(DBAttrBasis.LIKE);
            suchparameter.Add(nameAttr);
            DBAttrString chipNrAttr = new DBAttrString(chipNrStatic, chipNr + "%");
            chipNrAttr.setVergleichsOperator(DBAttrBasis.LIKE);
            suchparameter.Add(chipNrAttr);
            DBAttrString taetoNrAttr = new DBAttrString(taetoNrStatic, taetoNr + "%");
            taetoNrAttr.setVergleichsOperator(DBAttrBasis.LIKE);
            suchparameter.Add(taetoNrAttr);
            DBAttrString zbNrAttr = new DBAttrString(zbNrStatic, zbNr + "%");
            zbNrAttr.setVergleichsOperator(DBAttrBasis.LIKE);
            suchparameter.Add(zbNrAttr);
            DBAttrString lbNrAttr = new DBAttrString(lbNrStatic, lbNr + "%");
            lbNrAttr.setVergleichsOperator(DBAttrBasis.LIKE);
            suchparameter.Add(lbNrAttr);
            // The leading space is required because the clause is appended directly after the
            // generated WHERE part.
            rs = SQLObjekt.sucheInDB(dbCon, suchparameter, " ORDER BY " + orderByString,
                    getThisTableName());

            SQLObjekt.rsClose(rs);
            return rs;
        }//end getHundeListe()

        /**
         * Liefert eine DataTable mit den Hunden (Stammdaten) mit dem angegebenen Min/Max-Wert zurueck
         * 
         * @param minmax	- gibt an ob nach min oder max gesucht werden soll.
         * 					  Hunde ohne min/max werden nicht gelistet.
         *  
         * @return DataTable
         */
        public static DataTable getHundeListeByMinMax(DBConnect dbCon, int minmax)
        {
            ArrayList suchparameter = new ArrayList();
            // Exact comparison on min/max, so calling this with 0 returns the dogs that have no
            // min/max entry.
            suchparameter.Add(new DBAttrInt(minmaxStatic, minmax));
            DataTable rs = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

            SQLObjekt.rsClose(rs);
            return rs;
        }

        /// Erstellt einen neuen Hund mit folgenden Attributen
        public static Hund getNeuenHund(DBConnect dbCon, String name, String chipNr, String taetoNr, String lbNr, String zbNr)
        {
            // A new dog needs a name and at least one identification number; otherwise the result
            // is null and nothing is searched.
            if (!name.Equals("") && ((!chipNr.Equals("") || !lbNr.Equals("") || !taetoNr.Equals("") || !zbNr.Equals(""))))
            {
                // The duplicate check compares name, chip number and LB number together; a tattoo
                // or ZB number alone never counts as a duplicate here.
                ArrayList suchparameter = new ArrayList();
                suchparameter.Add(new DBAttrString(nameStatic, name));
                suchparameter.Add(new DBAttrString(chipNrStatic, chipNr));
                suchparameter.Add(new DBAttrString(lbNrStatic, lbNr));

                DataTable rs = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());
                // Any existing row with that combination makes the result null, so callers must
                // treat null both as "invalid input" and as "already exists".
                if (rs.Rows.Count > 0)
                {
                    SQLObjekt.rsClose(rs);
                    return null;
                }
                SQLObjekt.rsClose(rs);
                // The object is only created in memory with status new; storing it is left to the
                // base class.
                return new Hund(name, chipNr, taetoNr, lbNr, zbNr);
            }
            return null;
        }

        /// Erstellt einen neuen, leeren Hund
        /// 
        public static Hund getLeerenHund()
        {
            String leerString = "";
            // All five identifying fields are empty strings, so this bypasses the validation in
            // getNeuenHund and never checks for duplicates.
            return new Hund(leerString, leerString, leerString, leerString, leerString);
        }
    }
}
