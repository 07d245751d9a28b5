using System;
using System.Collections;
using System.Text.RegularExpressions;
using DBFramework;
using System.Data;

namespace LanviTix
{
    /// <summary>
    /// Verwalten der Daten für den Gardelauf. Auch Sommerlauf.
    /// </summary>
    public class GL : SQLObjekt
    {
        // statische Daten der einzelnen Attribute
        private static DBAttrStatic turnierIdStatic = new DBAttrStatic(true, "turnierid", "Turnier-ID", 5);
        /// <summary>
        /// The first three descriptors are created with true and all others with false. The name
        /// strings are the column names, so renaming one changes which column is read and written.
        /// </summary>
        private static DBAttrStatic teamIdStatic = new DBAttrStatic(true, "teamId", "Team-ID", 40);
        private static DBAttrStatic startNrStatic = new DBAttrStatic(true, "startnr", "Start-Nr", 3);
        private static DBAttrStatic altersklasseStatic = new DBAttrStatic(false, "ak", "Altersklasse",1);
        private static DBAttrStatic genderStatic = new DBAttrStatic(false, "gender", "Geschlecht", 1);
        private static DBAttrStatic punkteStatic = new DBAttrStatic(false, "punkte", "Punkte", 3);
        private static DBAttrStatic platzStatic = new DBAttrStatic(false, "platz", "Platz", 3);
        private static DBAttrStatic platzCcStatic = new DBAttrStatic(false, "platzcc", "Platz CC", 3);
        private static DBAttrStatic platzBjStatic = new DBAttrStatic(false, "platzbj", "Platz BJ", 3);
        private static DBAttrStatic platzDsStatic = new DBAttrStatic(false, "platzds", "Platz DS", 3);
        /// <summary>
        /// Every time descriptor has width 8, and every constructor starts the time at 0.0F.
        /// </summary>
        private static DBAttrStatic zeit1KmStatic = new DBAttrStatic(false, "zeit_gl1", "Zeit 1km", 8);
        private static DBAttrStatic zeit2KmStatic = new DBAttrStatic(false, "zeit_gl2", "Zeit 2km", 8);
        private static DBAttrStatic zeit5KmStatic = new DBAttrStatic(false, "zeit_gl5", "Zeit 5km", 8);
        private static DBAttrStatic zeitCcsStatic = new DBAttrStatic(false, "zeit_ccs", "Zeit CC Sprint", 8);
        private static DBAttrStatic zeitCckStatic = new DBAttrStatic(false, "zeit_cck", "Zeit CC Kurz", 8);
        private static DBAttrStatic zeitCclStatic = new DBAttrStatic(false, "zeit_ccl", "Zeit CC Lang", 8);
        private static DBAttrStatic zeitBjsStatic = new DBAttrStatic(false, "zeit_bjs", "Zeit BJ Sprint", 8);
        private static DBAttrStatic zeitBjkStatic = new DBAttrStatic(false, "zeit_bjk", "Zeit BJ Kurz", 8);
        private static DBAttrStatic zeitBjlStatic = new DBAttrStatic(false, "zeit_bjl", "Zeit BJ Lang", 8);
        private static DBAttrStatic zeitDssStatic = new DBAttrStatic(false, "zeit_dss", "Zeit DS Sprint", 8);
        private static DBAttrStatic zeitDskStatic = new DBAttrStatic(false, "zeit_dsk", "Zeit DS Kurz", 8);
        private static DBAttrStatic zeitDslStatic = new DBAttrStatic(false, "zeit_dsl", "Zeit DS Lang", 8);
        private static DBAttrStatic handbikeStatic = new DBAttrStatic(false, "handbike", "HandBike", 1);
        private static DBAttrStatic disqualStatic = new DBAttrStatic(false, "disqualifiziert", "disqualifiziert",  1);
        private static DBAttrStatic disGrundStatic = new DBAttrStatic(false, "disgrund", "Grund", 40);

        // die einzelnen Attribute des Objektes
        private DBAttrInt turnierIdAttr;    // Schluessel zur Tabelle Turnier
        /// <summary>
        /// sucheInDB keeps only rows whose teamId is greater than 0, so a record with teamId 0 is
        /// never returned by that search.
        /// </summary>
        private DBAttrInt teamIdAttr;      // Schlüssel zur Tabelle Team
        private DBAttrInt startNrAttr;
        private DBAttrIntMitDB altersklasseAttr;
        private DBAttrIntMitDB punkteAttr;
        private DBAttrIntMitDB platzAttr;
        private DBAttrIntMitDB platzCcAttr;
        private DBAttrIntMitDB platzBjAttr;
        private DBAttrIntMitDB platzDsAttr;
        private DBAttrStringMitDB genderAttr;
        private DBAttrRealMitDB zeit1KmAttr;
        private DBAttrRealMitDB zeit2KmAttr;
        private DBAttrRealMitDB zeit5KmAttr;
        private DBAttrRealMitDB zeitCcsAttr;
        private DBAttrRealMitDB zeitCckAttr;
        private DBAttrRealMitDB zeitCclAttr;
        private DBAttrRealMitDB zeitBjsAttr;
        private DBAttrRealMitDB zeitBjkAttr;
        private DBAttrRealMitDB zeitBjlAttr;
        private DBAttrRealMitDB zeitDssAttr;
        private DBAttrRealMitDB zeitDskAttr;
        private DBAttrRealMitDB zeitDslAttr;
        private DBAttrIntMitDB handbikeAttr;
        private DBAttrIntMitDB disqualAttr;
        private DBAttrStringMitDB disGrundAttr;




        /// <summary>
        /// erstellt ein Objekt aus der Datenbank
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung</param>
        /// <param name="suchErgebnis">1 Datensatz aus der Datenbank</param>
        private GL(DBConnect dbCon, DataTable suchErgebnis)
        {
            // All attributes must exist before getAttrVector runs below, because the list holds
            // these fields and the loop casts each entry and asks it for its name.
            turnierIdAttr = new DBAttrInt(turnierIdStatic, 0);
            genderAttr = new DBAttrStringMitDB(genderStatic, "w");
            teamIdAttr = new DBAttrInt(teamIdStatic, 0);
            startNrAttr = new DBAttrInt(startNrStatic, 0);
            altersklasseAttr = new DBAttrIntMitDB(altersklasseStatic, 0);
            punkteAttr = new DBAttrIntMitDB(punkteStatic, 0);
            platzAttr = new DBAttrIntMitDB(platzStatic, 0);
            platzCcAttr = new DBAttrIntMitDB(platzCcStatic, 0);
            platzBjAttr = new DBAttrIntMitDB(platzBjStatic, 0);
            platzDsAttr = new DBAttrIntMitDB(platzDsStatic, 0);
            zeit1KmAttr = new DBAttrRealMitDB(zeit1KmStatic, 0.0F);
            zeit2KmAttr = new DBAttrRealMitDB(zeit2KmStatic, 0.0F);
            zeit5KmAttr = new DBAttrRealMitDB(zeit5KmStatic, 0.0F);
            zeitCcsAttr = new DBAttrRealMitDB(zeitCcsStatic, 0.0F);
            zeitCckAttr = new DBAttrRealMitDB(zeitCckStatic, 0.0F);
            zeitCclAttr = new DBAttrRealMitDB(zeitCclStatic, 0.0F);
            zeitBjsAttr = new DBAttrRealMitDB(zeitBjsStatic, 0.0F);
            zeitBjkAttr = new DBAttrRealMitDB(zeitBjkStatic, 0.0F);
            zeitBjlAttr = new DBAttrRealMitDB(zeitBjlStatic, 0.0F);
            zeitDssAttr = new DBAttrRealMitDB(zeitDssStatic, 0.0F);
            zeitDskAttr = new DBAttrRealMitDB(zeitDskStatic, 0.0F);
            zeitDslAttr = new DBAttrRealMitDB(zeitDslStatic, 0.0F);
            handbikeAttr = new DBAttrIntMitDB(handbikeStatic, 0);
            disGrundAttr = new DBAttrStringMitDB(disGrundStatic, "");
            disqualAttr = new DBAttrIntMitDB(disqualStatic, 0);

            // The object is marked as loaded from the database before its values are filled from
            // the row.
            statusInitAusDB();
            int i;
            DBAttrBasis attr;
            ArrayList attrVector = getAttrVector();

            // Each attribute is filled from the column of the same name. If a column of that name
            // is not in the result, the DataRow indexer throws.
            for (i = 0; i < attrVector.Count; i++)
            {
                attr = (DBAttrBasis)attrVector[i];
                object o = suchErgebnis.Rows[0];
                o = suchErgebnis.Columns[attr.getName()];

                // Only the first row of the table is read, so the wanted record must be in row 0.
                // A NULL column gives DBNull, whose ToString is an empty string, so setValue
                // receives "".
                string inhaltVonSpalte = suchErgebnis.Rows[0][attr.getName()].ToString();
                attr.setValue(inhaltVonSpalte);
            }

            // After all values are set, the object is marked as matching the stored record.
            syncMitDBEinfuegenOK(dbCon);
        }

        /// <summary>
        /// erstellt ein neues Ergebnisobjekt
        /// </summary>
        /// <param name="turnierId">Id der Turnieranmeldung</param>
        /// <param name="teamId">Id des Teilnehmers</param>
        private GL(int turnierId, int teamId)
        {
            // und jetzt das Ergebenis
            turnierIdAttr = new DBAttrInt(turnierIdStatic, 0);
            // These defaults match the other two constructors: gender "w", numbers 0, times 0.0F,
            // empty reason.
            teamIdAttr = new DBAttrInt(teamIdStatic, 0);
            startNrAttr = new DBAttrInt(startNrStatic, 0);
            genderAttr = new DBAttrStringMitDB(genderStatic, "w");
            altersklasseAttr = new DBAttrIntMitDB(altersklasseStatic, 0);
            punkteAttr = new DBAttrIntMitDB(punkteStatic, 0);
            platzAttr = new DBAttrIntMitDB(platzStatic, 0);
            platzCcAttr = new DBAttrIntMitDB(platzCcStatic, 0);
            platzBjAttr = new DBAttrIntMitDB(platzBjStatic, 0);
            platzDsAttr = new DBAttrIntMitDB(platzDsStatic, 0);
            zeit1KmAttr = new DBAttrRealMitDB(zeit1KmStatic, 0.0F);
            zeit2KmAttr = new DBAttrRealMitDB(zeit2KmStatic, 0.0F);
            zeit5KmAttr = new DBAttrRealMitDB(zeit5KmStatic, 0.0F);
            zeitCcsAttr = new DBAttrRealMitDB(zeitCcsStatic, 0.0F);
            zeitCckAttr = new DBAttrRealMitDB(zeitCckStatic, 0.0F);
            zeitCclAttr = new DBAttrRealMitDB(zeitCclStatic, 0.0F);
            zeitBjsAttr = new DBAttrRealMitDB(zeitBjsStatic, 0.0F);
            zeitBjkAttr = new DBAttrRealMitDB(zeitBjkStatic, 0.0F);
            zeitBjlAttr = new DBAttrRealMitDB(zeitBjlStatic, 0.0F);
            zeitDssAttr = new DBAttrRealMitDB(zeitDssStatic, 0.0F);
            zeitDskAttr = new DBAttrRealMitDB(zeitDskStatic, 0.0F);
            zeitDslAttr = new DBAttrRealMitDB(zeitDslStatic, 0.0F);
            handbikeAttr = new DBAttrIntMitDB(handbikeStatic, 0);
            disGrundAttr = new DBAttrStringMitDB(disGrundStatic, "");
            disqualAttr = new DBAttrIntMitDB(disqualStatic, 0);


            // The object is marked as new first, and only then do the two key values replace the 0
            // defaults.
            statusInitNeu();
            turnierIdAttr.setValue(turnierId);
            teamIdAttr.setValue(teamId);
        }

        /// <summary>
        /// erstellt ein normales (leeres) Objekt
        /// </summary>
        public GL() :
            base()
        {
            // This is the same attribute set as the other constructors. Any attribute added here
            // must be added in all three constructors and in getAttrVector.
            turnierIdAttr = new DBAttrInt(turnierIdStatic, 0);
            teamIdAttr = new DBAttrInt(teamIdStatic, 0);
            startNrAttr = new DBAttrInt(startNrStatic, 0);
            genderAttr = new DBAttrStringMitDB(genderStatic, "w");
            altersklasseAttr = new DBAttrIntMitDB(altersklasseStatic, 0);
            punkteAttr = new DBAttrIntMitDB(punkteStatic, 0);
            platzAttr = new DBAttrIntMitDB(platzStatic, 0);
            platzCcAttr = new DBAttrIntMitDB(platzCcStatic, 0);
            platzBjAttr = new DBAttrIntMitDB(platzBjStatic, 0);
            platzDsAttr = new DBAttrIntMitDB(platzDsStatic, 0);
            zeit1KmAttr = new DBAttrRealMitDB(zeit1KmStatic, 0.0F);
            zeit2KmAttr = new DBAttrRealMitDB(zeit2KmStatic, 0.0F);
            zeit5KmAttr = new DBAttrRealMitDB(zeit5KmStatic, 0.0F);
            zeitCcsAttr = new DBAttrRealMitDB(zeitCcsStatic, 0.0F);
            zeitCckAttr = new DBAttrRealMitDB(zeitCckStatic, 0.0F);
            zeitCclAttr = new DBAttrRealMitDB(zeitCclStatic, 0.0F);
            zeitBjsAttr = new DBAttrRealMitDB(zeitBjsStatic, 0.0F);
            zeitBjkAttr = new DBAttrRealMitDB(zeitBjkStatic, 0.0F);
            zeitBjlAttr = new DBAttrRealMitDB(zeitBjlStatic, 0.0F);
            zeitDssAttr = new DBAttrRealMitDB(zeitDssStatic, 0.0F);
            zeitDskAttr = new DBAttrRealMitDB(zeitDskStatic, 0.0F);
            zeitDslAttr = new DBAttrRealMitDB(zeitDslStatic, 0.0F);
            handbikeAttr = new DBAttrIntMitDB(handbikeStatic, 0);
            disGrundAttr = new DBAttrStringMitDB(disGrundStatic, "");
            disqualAttr = new DBAttrIntMitDB(disqualStatic, 0);
            

            // It stays new with all defaults, including turnierid and teamId 0.
            statusInitNeu();
        }

        /// <summary>
        /// Standard-Klassenmethode. Liefert den Tabellenname.
        /// </summary>
        /// <returns>Tabellenname</returns>
        protected override string getTableName()
        {
            // This must return the same table name as getThisTableName, because instance and
            // static searches query the same table.
            return ("gl");
        }

        /// <summary>
        /// Standard-Klassenmethode. Liefert den Vector mit allen Attributen.
        /// </summary>
        /// <returns>Vector mit Attribute</returns>
        protected override ArrayList getAttrVector()
        {
            // This list decides which attributes are loaded from a row. An attribute left out here
            // stays at its default when read from the database.
            ArrayList attrVector = new ArrayList();
            attrVector.Add(turnierIdAttr);
            attrVector.Add(teamIdAttr);
            attrVector.Add(startNrAttr);
            attrVector.Add(genderAttr);
            attrVector.Add(altersklasseAttr);
            attrVector.Add(punkteAttr);
            attrVector.Add(platzAttr);
            attrVector.Add(platzCcAttr);
            attrVector.Add(platzBjAttr);
            attrVector.Add(platzDsAttr);
            attrVector.Add(zeit1KmAttr);
            attrVector.Add(zeit2KmAttr);
            attrVector.Add(zeit5KmAttr);
            attrVector.Add(zeitCcsAttr);
            attrVector.Add(zeitCckAttr);
            attrVector.Add(zeitCclAttr);
            attrVector.Add(zeitBjsAttr);
            attrVector.Add(zeitBjkAttr);
            attrVector.Add(zeitBjlAttr);
            attrVector.Add(zeitDssAttr);
            attrVector.Add(zeitDskAttr);
            attrVector.Add(zeitDslAttr);
            attrVector.Add(handbikeAttr);
            attrVector.Add(disqualAttr);
            attrVector.Add(disGrundAttr);

            return (attrVector);
        }

        /// <summary>
        /// für rein statische Anwendungen ausgelegte Methode
        /// </summary>
        /// <returns>der Tabellenname</returns>
        private static string getThisTableName()
        {
            // achtung ! muss immer neu implementiert werden
            return ("gl");
        }

        /// <summary>
        /// gibt das Attribut TurnierId zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrInt getTurnierIdAttr()
        {
            return (turnierIdAttr);
        }

        /// <summary>
        /// gibt das Attribut TeamId zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrInt getTeamIdAttr()
        {
            return (teamIdAttr);
        }

        /// <summary>
        /// gibt das attribut Startnummer zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrInt getStartNrAttr()
        {
            return (startNrAttr);
        }
        
        /// <summary>
        /// gibt das Attribut Altersklasse zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrIntMitDB getAltersklasseAttr()
        {
            return (altersklasseAttr);
        }

        /// <summary>
        /// gibt das Attribut Punkte zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrIntMitDB getPunkteAttr()
        {
            return (punkteAttr);
        }
        
        /// <summary>
        /// gibt das Attribut Platzierung zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrIntMitDB getPlatzAttr()
        {
            return (platzAttr);
        }

        /// <summary>
        /// gibt das Attribut Platzierung Collegerlauf zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrIntMitDB getPlatzCcAttr()
        {
            return (platzCcAttr);
        }

        /// <summary>
        /// gibt das Attribut Platzierung Bambinilauf zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrIntMitDB getPlatzBjAttr()
        {
            return (platzBjAttr);
        }

        /// <summary>
        /// gibt das Attribut Platzierung Ababsaud zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrIntMitDB getPlatzDsAttr()
        {
            return (platzDsAttr);
        }

        /// <summary>
        /// gibt das Attribut Gender zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrStringMitDB getGenderAttr()
        {
            return (genderAttr);
        }

        /// <summary>
        /// gibt das Attribut Zeit Kranichlauf 1km zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrRealMitDB getZeit1KmAttr()
        {
            return (zeit1KmAttr);
        }

        /// <summary>
        /// gibt das Attribut Zeit Kranichlauf 2km zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrRealMitDB getZeit2KmAttr()
        {
            return (zeit2KmAttr);
        }
        
        /// <summary>
        /// gibt das Attribut Zeit Kranichlauf 5km zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrRealMitDB getZeit5KmAttr()
        {
            return (zeit5KmAttr);
        }
        
        /// <summary>
        /// gibt das Attribut Zeit Collegerlauf Sprint zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrRealMitDB getZeitCcsAttr()
        {
            return (zeitCcsAttr);
        }

        /// <summary>
        /// gibt das Attribut Zeit Collegerlauf Kurz zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrRealMitDB getZeitCckAttr()
        {
            return (zeitCckAttr);
        }
        
        /// <summary>
        /// gibt das Attribut Zeit Collegerlauf Lang zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrRealMitDB getZeitCclAttr()
        {
            return (zeitCclAttr);
        }

        /// <summary>
        /// gibt das Attribut Zeit Bambinilauf Sprint zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrRealMitDB getZeitBjsAttr()
        {
            return (zeitBjsAttr);
        }

        /// <summary>
        /// gibt das Attribut Zeit Bambinilauf kurz zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrRealMitDB getZeitBjkAttr()
        {
            return (zeitBjkAttr);
        }

        /// <summary>
        /// gibt das Attribut Zeit Bambinilauf Lang zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrRealMitDB getZeitBjlAttr()
        {
            return (zeitBjlAttr);
        }

        /// <summary>
        /// gibt das Attribut Zeit Ababsaudslauf Sprint zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrRealMitDB getZeitDssAttr()
        {
            return (zeitDssAttr);
        }
        
        /// <summary>
        /// gibt das Attribut Zeit Ababsaudslauf kurz zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrRealMitDB getZeitDskAttr()
        {
            return (zeitDskAttr);
        }
        
        /// <summary>
        /// gibt das Attribut Zeit Ababsaudslauf Lang zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrRealMitDB getZeitDslAttr()
        {
            return (zeitDslAttr);
        }
        
        /// <summary>
        /// gibt das Attribut Rollifahrer zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrIntMitDB getHandBikeAttr()
        {
            return (handbikeAttr);
        }

        /// <summary>
        /// gibt das Attribut disqualifiziert zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrIntMitDB getDisqualAttr()
        {
            return (disqualAttr);
        }
        
        /// <summary>
        /// gibt das Attribut disqualifiziert - Grund zurück
        /// </summary>
        /// <returns>Attr.</returns>
        public DBAttrStringMitDB getDisGrundAttr()
        {
            return (disGrundAttr);
        }




        /// <summary>
        /// Standard-Klassenmethode. Löscht das aktuelle Objekt in der Datenbank.
        /// </summary>
        public void loeschen()
        {
            statusLoeschen();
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

            DataTable suchErgebnis;
            // An empty sort string is passed, so the rows come in whatever order the database
            // returns.
            suchErgebnis = DBFramework.SQLObjekt.sucheInDB(dbCon, suchparameter, "", getTableName());

            foreach (DataRow row in suchErgebnis.Rows)
            {
                // Convert.ToInt32 throws for a NULL teamId. Rows with
                // teamId 0 or below are skipped.
                if (Convert.ToInt32(row[LanviTix.GL.teamIdStatic.getName()]) > 0)
                {
                    DataTable einzelZeile = suchErgebnis.Clone();
                    einzelZeile.ImportRow(row);
                    resList.Add(new GL(dbCon, einzelZeile));
                }
            }

            rsClose(suchErgebnis);
            return (resList);
        }

        /// <summary>
        /// erstellt ein GL Objekt mit der zugehörigen Turnier- und Team-Id
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung</param>
        /// <param name="turnierId">Turnier-Id</param>
        /// <param name="teamId">Team-Id</param>
        /// <returns></returns>
        public static GL getResultByTurnierAndTeamId(DBConnect dbCon, int turnierId, int teamId)
        {
            // Negative ids return null without a query. Zero is accepted and searched for.
            if (turnierId < 0 || teamId < 0)
            {
                return (null);
            }

            System.Data.DataTable suchErgebnis;
            GL resList = null;

            ArrayList suchparameter = new ArrayList();
            // Both key columns are used as search conditions, so a record is found only when
            // tournament and team match together.
            suchparameter.Add(new DBAttrInt(turnierIdStatic, turnierId));
            suchparameter.Add(new DBAttrInt(teamIdStatic, teamId));

            suchErgebnis = DBFramework.SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

            foreach (DataRow row in suchErgebnis.Rows)
            {
                resList = new GL(dbCon, suchErgebnis);
                rsClose(suchErgebnis);
            }

            // When no row matches, resList is still null, so the caller gets null.
            rsClose(suchErgebnis);
            return (resList);
        }

        /// <summary>
        /// erstellt ein GL Objekt mit der zugehörigen Turnier- und Startnummer
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung</param>
        /// <param name="turnierId">Turnier-Id</param>
        /// <param name="startNr">Startnummer</param>
        /// <returns></returns>
        public static GL getResultByTurnierAndStartNr(DBConnect dbCon, int turnierId, int startNr)
        {
            // Negative ids return null without a query, and 0 is searched like any other start
            // number.
            if (turnierId < 0 || startNr < 0)
            {
                return (null);
            }

            System.Data.DataTable suchErgebnis;
            GL resList = null;

            ArrayList suchparameter = new ArrayList();
            suchparameter.Add(new DBAttrInt(turnierIdStatic, turnierId));
            // The record is looked up by tournament and start number instead of team.
            suchparameter.Add(new DBAttrInt(startNrStatic, startNr));

            suchErgebnis = DBFramework.SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

            foreach (DataRow row in suchErgebnis.Rows)
            {
                resList = new GL(dbCon, suchErgebnis);
                rsClose(suchErgebnis);
            }

            // With no matching row, null is returned.
            rsClose(suchErgebnis);
            return (resList);
        }

        /// <summary>
        /// liefert alle Ergebnisse eines Turniers als DataTable
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung</param>
        /// <param name="sort">zu sortierende Spalte</param>
        /// <param name="turnierId">Turnier-Id</param>
        /// <returns></returns>
        public static DataTable getResultsByTurnierId(DBConnect dbCon, string sort, int turnierId)
        {
            // A negative tournament id returns null instead of an empty table.
            if (turnierId < 0)
            {
                return (null);
            }

            System.Data.DataTable suchErgebnis;

            ArrayList suchparameter = new ArrayList();
            suchparameter.Add(new DBAttrInt(turnierIdStatic, turnierId));

            // nur Spaltennamen, Kommas und Leerzeichen als Sortierung zulassen
            string orderBy = "";
            // sort is only used when it is non-null and holds just letters, digits, underscore,
            // space and comma. For example "platz, punkte" and "punkte DESC" are used, while
            // "platz;x" or an empty string leave the result unsorted.
            if (sort != null && Regex.IsMatch(sort, @"^[A-Za-z0-9_ ,]+$"))
            {
                orderBy = " ORDER BY " + sort;
            }

            // The ORDER BY text is passed as the clause after the search conditions.
            suchErgebnis = DBFramework.SQLObjekt.sucheInDB(dbCon, suchparameter, orderBy, getThisTableName());

            rsClose(suchErgebnis);
            return (suchErgebnis);
        }

        /// <summary>
        /// erstellt ein neues GL Objekt mit der zugehörigen Turnier- und Team-Id
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung</param>
        /// <param name="turnierId">Turnier-Id</param>
        /// <param name="teamId">Team-Id</param>
        /// <returns></returns>
        public static GL getNewResult(DBConnect dbCon, int turnierId, int teamId)
        {
            // Negative ids return null, so callers must check for null before using the result.
            if (turnierId < 0 || teamId < 0)
            {
                return (null);
            }

            System.Data.DataTable suchErgebnis;

            ArrayList suchparameter = new ArrayList();
            suchparameter.Add(new DBAttrInt(turnierIdStatic, turnierId));
            suchparameter.Add(new DBAttrInt(teamIdStatic, teamId));

            suchErgebnis = DBFramework.SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());

            // If a record for this tournament and team already exists, null is returned. This
            // keeps at most one result per pair being created here.
            if (suchErgebnis.Rows.Count > 0)
            {
                rsClose(suchErgebnis);
                return (null);
            }

            rsClose(suchErgebnis);

            // The new object is only marked as new and holds the two ids. Every other value is at
            // its default.
            return (new GL(turnierId, teamId));
        }

        /// <summary>
        /// liefert ein leeres GL-Objekt
        /// </summary>
        /// <returns>leeres Gl-Objekt</returns>
        public static GL getEmptyResult()
        {
            // Both ids are 0, so a record stored from this object would be skipped by the teamId
            // filter in sucheInDB.
            return (new GL(0, 0));
        }
    }
}
