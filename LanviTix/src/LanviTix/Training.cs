using System;
using DBFramework;
using System.Collections;
using System.Data;

namespace LanviTix
{
    /// <summary>
    /// Training stellt einen Datensatz des Trainings dar.
    /// </summary>
    public class Training : SQLObjekt
    {
        //******************************************************************
        // Statische Attribute
        //******************************************************************
        private static DBAttrStatic trainingIdStatic = new DBAttrStatic(true, "trainingId", "ID", 5);
        /// <summary>
        /// Unlike Gehorsam, these columns carry the flag false; only the id is true.
        /// </summary>
        private static DBAttrStatic modusIdStatic = new DBAttrStatic(false, "modusid", "Modus", 1);
        private static DBAttrStatic teamNrStatic = new DBAttrStatic(false, "teamnr", "Team-Nr", 2);
        private static DBAttrStatic teamIdStatic = new DBAttrStatic(false, "teamId", "Team-Id", 5);
        private static DBAttrStatic hfNameStatic = new DBAttrStatic(false, "hfname", "HF-Name", 40);
        private static DBAttrStatic hundeNameStatic = new DBAttrStatic(false, "hundename", "Hundename", 40);
        private static DBAttrStatic datumStatic = new DBAttrStatic(false, "datum", "Datum", 8);
        private static DBAttrStatic laufzeitStatic = new DBAttrStatic(false, "laufzeit", "Laufzeit", 8);
        private static DBAttrStatic abbruchStatic = new DBAttrStatic(false, "abbruch", "Abbruch", 1);

        //******************************************************************
        // Nicht Statische Attribute
        //******************************************************************
        /// <summary>
        /// Objektvariable für die TrainingId.
        /// </summary>
        private DBAttrInt trainingIdAttr;
        /// <summary>
        /// Objektvariable für die Modusid.
        /// </summary>
        private DBAttrInt modusIdAttr;
        /// <summary>
        /// Objektvariable für die TeamNr.
        /// </summary>
        private DBAttrInt teamNrAttr;
        /// <summary>
        /// Objektvariable für die TeamId.
        /// </summary>
        private DBAttrInt teamIdAttr;
        /// <summary>
        /// Objektvariable für den Abbruch.
        /// </summary>
        private DBAttrInt abbruchAttr;
        /// <summary>
        /// Objektvariable für das Datum.
        /// </summary>
        private DBAttrStringMitDB datumAttr;
        /// <summary>
        /// Objektvariable für den Hf-Namen.
        /// </summary>
        private DBAttrStringMitDB hfNameAttr;
        /// <summary>
        /// Objektvariable für den Hundenamen.
        /// </summary>
        private DBAttrStringMitDB hundeNameAttr;
        /// <summary>
        /// Objektvariable für die Laufzeit.
        /// </summary>
        private DBAttrRealMitDB laufzeitAttr;

        //******************************************************************
        // Konstruktoren
        //******************************************************************

        /// <summary>
        /// Konstruktor Training training
        /// </summary>
        /// <param name="dbCon"> DBConnect object.</param>
        /// <param name="suchErgebnis"> DataTable mit dem Suchergebnis der Anfrage an die Datenbank</param>
        private Training(DBConnect dbCon, System.Data.DataTable suchErgebnis)
        {
            // -1 is the placeholder id until a value is read in or assigned; the finders never
            // look up negative ids.
            this.trainingIdAttr = new DBAttrInt(trainingIdStatic, -1);
            // A loaded record starts at modus 1 before the DB value replaces it, while the private
            // "new" constructor uses 0 and then overwrites it with the argument.
            this.modusIdAttr = new DBAttrIntMitDB(modusIdStatic, 1);
            this.teamNrAttr = new DBAttrIntMitDB(teamNrStatic, 0);
            this.teamIdAttr = new DBAttrIntMitDB(teamIdStatic, 0);
            this.hfNameAttr = new DBAttrStringMitDB(hfNameStatic, "");
            this.hundeNameAttr = new DBAttrStringMitDB(hundeNameStatic, "");
            // Dates are kept as strings such as "01.01.1970", and searches compare them as
            // strings, so callers must pass exactly the stored format.
            this.datumAttr = new DBAttrStringMitDB(datumStatic, "01.01.1970");
            // laufzeit is the only real-valued column; setValue gets its text through DataRow
            // ToString, which follows the current culture.
            this.laufzeitAttr = new DBAttrRealMitDB(laufzeitStatic, 0f);
            this.abbruchAttr = new DBAttrIntMitDB(abbruchStatic, 0);
            
            statusInitAusDB();

            ArrayList attrVector = getAttrVector();

            // Copies every attribute by column name from row 0; the column names in the training
            // table must match the names in the statics.
            for (int i = 0; i < attrVector.Count; i++)
            {
                DBAttrBasis attr = (DBAttrBasis)attrVector[i];
                DataRow dr = suchErgebnis.Rows[0];
                DataColumn dc = suchErgebnis.Columns[attr.getName()];
                string v = suchErgebnis.Rows[0][attr.getName()].ToString();
                attr.setValue(v);
            }
            syncMitDBEinfuegenOK(dbCon);
        }

        /// <summary>
        /// Konstruktor Training neu
        /// </summary>
        /// <param name="modusId"> Variable für den Parameter modusId.</param>
        /// <param name="teamNr"> Variabel für den Parameter teamNr.</param>
        /// <param name="datum"> Variabele für den Parameter datum.</param>
        /// <param name="hfName"> Variabel für den Parameter hfName.</param>
        /// <param name="hundeName"> Variabel für den Parameter hundeName.</param>
        private Training(int modusId, int teamNr, string datum, string hfName, string hundeName)
        {
            this.trainingIdAttr = new DBAttrInt(trainingIdStatic, -1);
            this.modusIdAttr = new DBAttrIntMitDB(modusIdStatic, 0);
            this.teamNrAttr = new DBAttrIntMitDB(teamNrStatic, 0);
            this.teamIdAttr = new DBAttrIntMitDB(teamIdStatic, 0);
            this.hfNameAttr = new DBAttrStringMitDB(hfNameStatic, "");
            this.hundeNameAttr = new DBAttrStringMitDB(hundeNameStatic, "");
            this.datumAttr = new DBAttrStringMitDB(datumStatic, "01.01.1970");
            this.laufzeitAttr = new DBAttrRealMitDB(laufzeitStatic, 0f);
            this.abbruchAttr = new DBAttrIntMitDB(abbruchStatic, 0);

            // Status is set to new first, so the values passed in belong to the record to be
            // inserted.
            statusInitNeu();

            // Passing an empty datum overwrites the "01.01.1970" default with an empty string;
            // getLeeresTraining does exactly that.
            this.modusIdAttr.setValue(modusId);
            this.teamNrAttr.setValue(teamNr);
            this.datumAttr.setValue(datum);
            this.hfNameAttr.setValue(hfName);
            this.hundeNameAttr.setValue(hundeName);
        }

        /// <summary>
        /// Konstruktor Training neu
        /// </summary>
        public Training()
        {
            this.trainingIdAttr = new DBAttrInt(trainingIdStatic, -1);
            this.modusIdAttr = new DBAttrIntMitDB(modusIdStatic, 1);
            this.teamNrAttr = new DBAttrIntMitDB(teamNrStatic, 0);
            this.teamIdAttr = new DBAttrIntMitDB(teamIdStatic, 0);
            this.hfNameAttr = new DBAttrStringMitDB(hfNameStatic, "");
            this.hundeNameAttr = new DBAttrStringMitDB(hundeNameStatic, "");
            this.datumAttr = new DBAttrStringMitDB(datumStatic, "01.01.1970");
            this.laufzeitAttr = new DBAttrRealMitDB(laufzeitStatic, 0f);
            this.abbruchAttr = new DBAttrIntMitDB(abbruchStatic, 0);

            statusInitNeu();
        }

        //******************************************************************
        // Methoden
        //******************************************************************

        /// <summary>
        /// Training name
        /// </summary>
        /// <returns>training</returns>
        protected override string getTableName()
        {
            return "training";
        }

        /// <summary>
        /// Gibt einen Vektor mit den Typen AttrObjekt zurück.
        /// </summary>
        /// <returns>ArrayList mit Elementen vom Typ DBAttr</returns>
        protected override ArrayList getAttrVector()
        {
            // This order drives the column copy in the loading constructor; add any new attribute
            // here and in all three constructors.
            ArrayList attrVector = new ArrayList();

            attrVector.Add(trainingIdAttr);
            attrVector.Add(modusIdAttr);
            attrVector.Add(teamNrAttr);
            attrVector.Add(teamIdAttr);
            attrVector.Add(hfNameAttr);
            attrVector.Add(hundeNameAttr);
            attrVector.Add(datumAttr);
            attrVector.Add(laufzeitAttr);
            attrVector.Add(abbruchAttr);

            return attrVector;
        }

        /// <summary>
        /// Must stay equal to getTableName, since the static finders use this one.
        /// </summary>
        private static string getThisTableName()
        {
            return "training";
        }


        //******************************************************************
        // get - Methoden für die Attribute
        //******************************************************************

        /// <summary>
        /// Methode für trainingIdAttr
        /// </summary>
        /// <returns>ObjektAttribut</returns>
        public DBAttrInt getTrainingIdAttr()
        {
            return trainingIdAttr;
        }

        /// <summary>
        /// Methode für modusIdAttr
        /// </summary>
        /// <returns>ObjektAttribut</returns>
        public DBAttrInt getModusIdAttr()
        {
            return modusIdAttr;
        }

        /// <summary>
        /// Methode für teamNrAttr
        /// </summary>
        /// <returns>ObjektAttribut</returns>
        public DBAttrInt getTeamNrAttr()
        {
            return teamNrAttr;
        }

        /// <summary>
        /// Methode für teamIdAttr
        /// </summary>
        /// <returns>ObjektAttribut</returns>
        public DBAttrInt getTeamIdAttr()
        {
            return teamIdAttr;
        }

        /// <summary>
        /// Methode für abbruchAttr
        /// </summary>
        /// <returns>ObjektAttribut</returns>
        public DBAttrInt getAbbruchAttr()
        {
            return abbruchAttr;
        }

        /// <summary>
        /// Methode für datumAttr
        /// </summary>
        /// <returns>ObjektAttribut</returns>
        public DBAttrStringMitDB getDatumAttr()
        {
            return datumAttr;
        }

        /// <summary>
        /// Methode für hfNameAttr
        /// </summary>
        /// <returns>ObjektAttribut</returns>
        public DBAttrStringMitDB getHfNameAttr()
        {
            return hfNameAttr;
        }

        /// <summary>
        /// Methode für hundeNameAttr
        /// </summary>
        /// <returns>ObjektAttribut</returns>
        public DBAttrStringMitDB getHundeNameAttr()
        {
            return hundeNameAttr;
        }

        /// <summary>
        /// Methode für laufzeitAttr
        /// </summary>
        /// <returns>ObjektAttribut</returns>
        public DBAttrRealMitDB getLaufzeitAttr()
        {
            return laufzeitAttr;
        }

        /// <summary>
        /// Objekt soll gelöscht werden.
        /// </summary>
        public void loeschen()
        {
            statusLoeschen();
        }

        /// <summary>
        /// sucheInDB
        /// </summary>
        /// <param name="dbCon">DBConnect Objekt</param>
        /// <param name="suchparameter">
        /// Vector, dessen Elemente Objekte vom
        /// Typ DBAttr sind.
        /// </param>
        /// <returns> ArrayList mit Elementen vom Typ Command </returns>
        public override ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter)
        {
            ArrayList result = new ArrayList();

            DataTable resultTraining = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getTableName());
            
            // Only rows with a positive trainingId become objects.
            foreach (DataRow dr in resultTraining.Rows)
            {
                if (Convert.ToInt32(dr[trainingIdStatic.getName()]) > 0)
                {
                    // Each object gets its own one-row copy of the schema and data, because the
                    // constructor reads Rows[0].
                    DataTable einzelZeile = resultTraining.Clone();
                    einzelZeile.ImportRow(dr);
                    result.Add(new Training(dbCon, einzelZeile));
                }
            }
            
            rsClose(resultTraining);
            return result;
        }

        /// <summary>
        /// getTrainingById
        /// </summary>
        /// <param name="dbCon">DBConnect-Objekt</param>
        /// <param name="trainingId">Integer für die Parameter trainingId</param>
        /// <returns>Training-Objekt</returns>
        public static Training getTrainingById(DBConnect dbCon, int trainingId)
        {
            if (trainingId < 0)
            {
                return null;
            }

            Training training = null;

            ArrayList suchparameter = new ArrayList();
            suchparameter.Add(new DBAttrInt(trainingIdStatic, trainingId));
            DataTable searchResult = SQLObjekt.sucheInDB(
                                dbCon,
                                suchparameter,
                                "",
                                getThisTableName());

            // The whole result table is handed over, so only its first row is used.
            foreach (DataRow zeile in searchResult.Rows)
            {
                training = new Training(dbCon, searchResult);
                rsClose(searchResult);
            }

            rsClose(searchResult);
            return training;
        }

        /// <summary>
        /// getResultsByTeamId.
        /// </summary>
        /// <param name="dbCon">DBConnect Objekt.</param>
        /// <param name="teamId">Integer für den Parameter TeamId</param>
        /// <param name="modusId">Integer für den Parameter ModusId</param>
        /// <returns>Liste aller Ergebnisse zu einem Team</returns>
        public static DataTable getResultsByTeamId(DBConnect dbCon, int teamId, int modusId)
        {
            // Only a negative teamId is rejected; modusId is passed through without a check.
            if (teamId < 0)
            {
                return null;
            }
            ArrayList suchparameter = new ArrayList();

            // Verkettung der Suchparameter zur Bildung der Where - Klausel in der DB
            suchparameter.Add(new DBAttrInt(teamIdStatic, teamId));
            suchparameter.Add(new DBAttrInt(modusIdStatic, modusId));

            DataTable result = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());
            // The table is returned after rsClose, so callers read the rows that are already
            // loaded into the DataTable.
            rsClose(result);
            return result;
        }
        
        /// <summary>
        /// getResultsByTeamIdDateAndModusId.
        /// </summary>
        /// <param name="dbCon">DBConnect Objekt.</param>
        /// <param name="teamId">Integer für den Parameter TeamId</param>
        /// <param name="modusId">Integer für den Parameter ModusId</param>
        /// <param name="date">String für den Parameter Date</param>
        /// <returns>Liste aller Ergebnisse zu einem Teams</returns>
        public static DataTable getResultsByTeamIdDateAndModusId(DBConnect dbCon, int teamId, int modusId, string date)
        {
            // Here modusId must be at least 1, unlike the other finders; a null date throws
            // NullReferenceException rather than returning null.
            if (teamId < 0 ||
                modusId < 1 ||
                date.Equals(""))
            {
                return null;
            }
            ArrayList suchparameter = new ArrayList();

            // Verkettung der Suchparameter zur Bildung der Where - Klausel in der DB
            suchparameter.Add(new DBAttrInt(teamIdStatic, teamId));
            suchparameter.Add(new DBAttrInt(modusIdStatic, modusId));
            suchparameter.Add(new DBAttrString(datumStatic, date));

            DataTable result = SQLObjekt.sucheInDB(dbCon, suchparameter, "", getThisTableName());
            rsClose(result);
            return result;
        }

        /// <summary>
        /// getAllResultsByDateAndModusId.
        /// </summary>
        /// <param name="dbCon">DBConnect Objekt.</param>
        /// <param name="date">String für den Parameter Date.</param>
        /// <param name="modusId">Integer für den Parameter ModusId.</param>
        /// <returns>DataTable aller Ergebnisse zumn Datum.</returns>
        public static DataTable getAllResultsByDateAndModusId(DBConnect dbCon, string date, int modusId)
        {
            // Only an empty date is rejected; a null date throws on Equals.
            if (date.Equals(""))
            {
                return null;
            }

            ArrayList suchparameter = new ArrayList();

            // Verkettung der Suchparameter zur Bildung der Where - Klausel in der DB
            suchparameter.Add(new DBAttrString(datumStatic, date));
            suchparameter.Add(new DBAttrInt(modusIdStatic, modusId));

            // The extra text is appended after the WHERE clause, so results come back in insert
            // order of trainingId.
            DataTable result = SQLObjekt.sucheInDB(dbCon, suchparameter, " ORDER BY trainingId ", getThisTableName());
            rsClose(result);
            return result;
        }

        /// <summary>
        /// getAllResultsByDateTeamNrAndModusId
        /// </summary>
        /// <param name="dbCon">DBConnect Objekt.</param>
        /// <param name="date">String für den Parameter Date.</param>
        /// <param name="teamNr">integer für die Parameter TeamNr</param>
        /// <param name="modusId">Integer für den Parameter ModusId.</param>
        /// <returns>DataTable aller Ergebnisse zu dem Team an einem Datum im entspr. Modus.</returns>
        public static DataTable getAllResultsByDateTeamNrAndModusId(DBConnect dbCon, string date, int teamNr, int modusId)
        {
            if (date.Equals(""))
            {
                return null;
            }

            ArrayList suchparameter = new ArrayList();

            // Verkettung der Suchparameter zur Bildung der Where - Klausel in der DB
            suchparameter.Add(new DBAttrString(datumStatic, date));
            suchparameter.Add(new DBAttrInt(teamNrStatic, teamNr));
            suchparameter.Add(new DBAttrInt(modusIdStatic, modusId));

            // The ordering is by trainingId, the same as the date-and-modus search.
            DataTable result = SQLObjekt.sucheInDB(dbCon, suchparameter, " ORDER BY trainingId ", getThisTableName());
            rsClose(result);
            return result;
        }

        /// <summary>
        /// getNeuesTeam
        /// </summary>
        /// <param name="dbCon">DBConnect Objet</param>
        /// <param name="modusId">Integer mit der Modus ID.</param>
        /// <param name="teamNr">Integer für die TeamNr</param>
        /// <param name="datum">String für den Datum.</param>
        /// <param name="hfName">String für den HF - Namen</param>
        /// <param name="hundeName">String für den Hundenamen</param>
        /// <returns>Eine Team mit den Parameter.</returns>
        public static Training getNeuesTeam(
            DBConnect dbCon,
            int modusId,
            int teamNr,
            string datum,
            string hfName,
            string hundeName)
        {
            // Returns null for negative arguments or when a matching run already exists; that
            // makes this a duplicate guard rather than a lookup.
            if (modusId < 0 ||
                teamNr < 0)
            {
                return null;
            }

            ArrayList suchparameter = new ArrayList();
            suchparameter.Add(new DBAttrInt(modusIdStatic, modusId));
            suchparameter.Add(new DBAttrInt(teamNrStatic, teamNr));
            // datum is always part of the match, even when it is empty.
            suchparameter.Add(new DBAttrString(datumStatic, datum));
            // Empty names are left out of the filter, so they match any name; for example, ("",
            // "Rex") finds any run with that modus, team, date and dog. A null hfName or hundeName
            // throws.
            if (!hfName.Equals(""))
            {
                suchparameter.Add(new DBAttrString(hfNameStatic, hfName));
            }
            if (!hundeName.Equals(""))
            {
                suchparameter.Add(new DBAttrString(hundeNameStatic, hundeName));
            }

            DataTable result = SQLObjekt.sucheInDB(dbCon, suchparameter, " ORDER BY trainingId ", getThisTableName());
            // Any matching row blocks the creation, so a second run with the same key data cannot
            // be made here.
            if (result.Rows.Count > 0)
            {
                rsClose(result);
                return null;
            }

            rsClose(result);
            return new Training(modusId, teamNr, datum, hfName, hundeName);
        }

        /// <summary>
        /// getLeeresTraining für die Erstellung eines leeren Trainigseintrages.
        /// </summary>
        /// <returns>Training-Objekt</returns>
        public static Training getLeeresTraining()
        {
            // Builds an unsaved training with modus 0, team 0 and an empty date, replacing the
            // "01.01.1970" default.
            string str = "";
            return new Training(0, 0, str, str, str);
        }
    }
}
