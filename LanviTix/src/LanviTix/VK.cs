using System;
using System.Collections;
using System.Data;
using System.Text.RegularExpressions;
using DBFramework;

namespace LanviTix
{
    /// <summary>
    /// Klasse für VK-Ergebnisse in der Datenbank.
    /// </summary>
    public class VK : SQLObjekt
    {
        #region Statische Datenbank-Attribute:
        private DBAttrInt turnierIdAttr;
        private DBAttrInt teamIdAttr;
        private DBAttrInt startNrAttr;
        private DBAttrInt vkGruppeAttr;
        private DBAttrIntMitDB altersklasseAttr;
        private DBAttrIntMitDB platzAttr;
        private DBAttrIntMitDB platzSVkAttr;
        private DBAttrIntMitDB punkteAttr;
        private DBAttrIntMitDB punkteSVkAttr;
        private DBAttrIntMitDB pktGehorsamAttr;
        private DBAttrRealMitDB pktLeinenfueAttr;
        private DBAttrRealMitDB pktFreifolgeAttr;
        private DBAttrRealMitDB pktSitzAttr;
        private DBAttrRealMitDB pktPlatzAttr;
        private DBAttrRealMitDB pktStehAttr;
        private DBAttrIntMitDB pktHuerde1Attr;
        private DBAttrIntMitDB pktHuerde2Attr;
        private DBAttrRealMitDB zeitHuerde1Attr;
        private DBAttrRealMitDB zeitHuerde2Attr;
        private DBAttrIntMitDB pktSlalom1Attr;
        private DBAttrIntMitDB pktSlalom2Attr;
        private DBAttrRealMitDB zeitSlalom1Attr;
        private DBAttrRealMitDB zeitSlalom2Attr;
        private DBAttrIntMitDB pktHindernis1Attr;
        private DBAttrIntMitDB pktHindernis2Attr;
        private DBAttrRealMitDB zeitHindernis1Attr;
        private DBAttrRealMitDB zeitHindernis2Attr;
        private DBAttrStringMitDB genderAttr;
        private DBAttrRealMitDB zeitSprintVkAttr;
        private DBAttrIntMitDB bonusHuerdeAttr;
        private DBAttrIntMitDB bonusSlalom1Attr;
        private DBAttrIntMitDB bonusSlalom2Attr;
        private DBAttrIntMitDB disqualAttr;
        private DBAttrStringMitDB disGrundAttr;
        private DBAttrStringMitDB poAttr;
        #endregion
        #region Statische Datenbank-Attribute-Infos:
        /// <summary>
        /// Only the first four definitions (tournament, team, start number and group) pass true as
        /// the first argument; all others pass false.
        /// </summary>
        private static readonly DBAttrStatic turnierIdStatic = new DBAttrStatic( true, "turnierid", "Turnier-ID", 5 );
        private static readonly DBAttrStatic teamIdStatic = new DBAttrStatic( true, "teamId", "Kurzname", 40 );
        private static readonly DBAttrStatic startNrStatic = new DBAttrStatic( true, "startnr", "Start-Nr.", 3 );
        private static readonly DBAttrStatic vkGruppeStatic = new DBAttrStatic( true, "gruppe", "VK Gruppe", 1 );
        private static readonly DBAttrStatic genderStatic = new DBAttrStatic( false, "gender", "Geschlecht", 1 );
        private static readonly DBAttrStatic altersklasseStatic = new DBAttrStatic( false, "ak", "Altersklasse", 1 );
        private static readonly DBAttrStatic platzStatic = new DBAttrStatic( false, "platz", "Platz", 3 );
        private static readonly DBAttrStatic platzSVkStatic = new DBAttrStatic( false, "platzsvk", "Platz SVK", 3 );
        private static readonly DBAttrStatic punkteStatic = new DBAttrStatic( false, "punkte", "Punkte", 3 );
        private static readonly DBAttrStatic punkteSVkStatic = new DBAttrStatic( false, "punktesvk", "Punkte SVk", 3 );
        private static readonly DBAttrStatic pktGehorsamStatic = new DBAttrStatic( false, "pkt_gehorsam", "Pkt. Leinenführung", 2);
        private static readonly DBAttrStatic pktLeinenfueStatic = new DBAttrStatic( false, "pkt_lf", "Pkt. Leinenführigkeit", 2 );
        private static readonly DBAttrStatic pktFreifolgeStatic = new DBAttrStatic( false, "pkt_ff", "Pkt. Freifolge", 2 );
        private static readonly DBAttrStatic pktSitzStatic = new DBAttrStatic( false, "pkt_sitz", "Pkt. Sitzübung", 2 );
        private static readonly DBAttrStatic pktPlatzStatic = new DBAttrStatic( false, "pkt_platz", "Pkt. Platzübung", 2 );
        private static readonly DBAttrStatic pktStehStatic = new DBAttrStatic( false, "pkt_steh", "Pkt. Stehübung", 2 );
        private static readonly DBAttrStatic pktHuerde1Static = new DBAttrStatic( false, "pkt_huerde1", "Fehlerpunkte Hürdenlauf", 2 );
        private static readonly DBAttrStatic pktHuerde2Static = new DBAttrStatic( false, "pkt_huerde2", "Fehlerpunkte Hürdenlauf 2. Durchgang", 2 );
        private static readonly DBAttrStatic zeitHuerde1Static = new DBAttrStatic( false, "zeit_huerde1", "Zeit Hürdenlauf 1. Durchgang", 8 );
        private static readonly DBAttrStatic zeitHuerde2Static = new DBAttrStatic( false, "zeit_huerde2", "Zeit Hürdenlauf 2. Durchgang", 8 );
        private static readonly DBAttrStatic bonusHuerdeStatic = new DBAttrStatic( false, "bonus_huerden", "Bounus Hürdenlauf", 1 );
        private static readonly DBAttrStatic pktSlalom1Static = new DBAttrStatic( false, "pkt_slalom1", "Fehlerpunkte Slalom 1. Durchgang", 2 );
        private static readonly DBAttrStatic pktSlalom2Static = new DBAttrStatic( false, "pkt_slalom2", "Fehlerpunkte Slalom 2. Durchgang", 2 );
        private static readonly DBAttrStatic zeitSlalom1Static = new DBAttrStatic( false, "zeit_slalom1", "Zeit Slalom 1. Durchgang", 8 );
        private static readonly DBAttrStatic zeitSlalom2Static = new DBAttrStatic( false, "zeit_slalom2", "Zeit Slalom 2. Durchgang", 8 );
        private static readonly DBAttrStatic bonusSlalom1Static = new DBAttrStatic( false, "bonus_slalom1", "Bonus Slalom 1. Durchgang", 1 );
        private static readonly DBAttrStatic bonusSlalom2Static = new DBAttrStatic( false, "bonus_slalom2", "Bonus Slalom 2. Durchgang", 1 );
        private static readonly DBAttrStatic pktHindernis1Static = new DBAttrStatic( false, "pkt_hindernis1", "Fehlerpunkte Hindernislauf 1. Durchgang", 2 );
        private static readonly DBAttrStatic pktHindernis2Static = new DBAttrStatic( false, "pkt_hindernis2", "Fehlerpunkte Hindernislauf 2. Durchgang", 2 );
        private static readonly DBAttrStatic zeitHindernis1Static = new DBAttrStatic( false, "zeit_hindernis1", "Zeit Hindernislauf 1. Durchgang", 8 );
        private static readonly DBAttrStatic zeitHindernis2Static = new DBAttrStatic( false, "zeit_hindernis2", "Zeit Hindernislauf 2. Durchgang", 8 );
        private static readonly DBAttrStatic zeitSprintVkStatic = new DBAttrStatic( false, "zeit_sprintvk", "Zeit Sprint VK", 8 );
        private static readonly DBAttrStatic disqualStatic = new DBAttrStatic( false, "disqualifiziert", "Disqualifiziert", 1 );
        private static readonly DBAttrStatic disGrundStatic = new DBAttrStatic( false, "disgrund", "Disqulifizierungsgrund", 40 );
        private static readonly DBAttrStatic poStatic = new DBAttrStatic(false, "po", "Prüfungsordnung vom", 1);
        #endregion

        #region Konstruktoren
        /// <summary>
        /// Liest einen vorhandenen VK-Datensatz aus der Datenbank aus.
        /// </summary>
        /// <param name="dbCon">DBConnect-Objekt (Datenbankverbindung, 
        /// muss vom Aufrufenden geöffnet sein und muss anschließend auch 
        /// vom Aufrufenden geschlossen oder im Falle eines Fehlers mit 
        /// einer entsprechenden Exception-Behandlung behandelt werden).</param>
        /// <param name="suchErgebnis">DataTable mit einem gefundenen Datensatz, 
        /// der VK-Datensatz wird aus diesen DataTable initialisiert.</param>
        /// <param name="zeile">Index der Zeile im DataTable, aus der gelesen wird.</param>
        private VK( DBConnect dbCon, DataTable suchErgebnis, int zeile = 0 )
            : base()
        {
            // These start values are overwritten by the loop below for every attribute that
            // getAttrVector lists. They only need to give each field an object of the right type.
            this.turnierIdAttr = new DBAttrInt(turnierIdStatic, 0);
            this.teamIdAttr = new DBAttrInt(teamIdStatic, 0);
            this.vkGruppeAttr = new DBAttrInt(vkGruppeStatic, 0);
            this.genderAttr = new DBAttrStringMitDB(genderStatic, "");
            this.startNrAttr = new DBAttrInt(startNrStatic, 0);
            this.altersklasseAttr = new DBAttrIntMitDB(altersklasseStatic, 0);
            this.platzAttr = new DBAttrIntMitDB(platzStatic, 0);
            this.platzSVkAttr = new DBAttrIntMitDB(platzSVkStatic, 0);
            this.punkteAttr = new DBAttrIntMitDB(punkteStatic, 0);
            this.punkteSVkAttr = new DBAttrIntMitDB(punkteSVkStatic, 0);
            this.pktGehorsamAttr = new DBAttrIntMitDB(pktGehorsamStatic, 0);
            this.pktLeinenfueAttr = new DBAttrRealMitDB(pktLeinenfueStatic, 0);
            this.pktFreifolgeAttr = new DBAttrRealMitDB(pktFreifolgeStatic, 0);
            this.pktSitzAttr = new DBAttrRealMitDB(pktSitzStatic, 0);
            this.pktPlatzAttr = new DBAttrRealMitDB(pktPlatzStatic, 0);
            this.pktStehAttr = new DBAttrRealMitDB(pktStehStatic, 0);
            this.pktHuerde1Attr = new DBAttrIntMitDB(pktHuerde1Static, 0);
            this.pktHuerde2Attr = new DBAttrIntMitDB(pktHuerde2Static, 0);
            this.zeitHuerde1Attr = new DBAttrRealMitDB(zeitHuerde1Static, 0);
            this.zeitHuerde2Attr = new DBAttrRealMitDB(zeitHuerde2Static, 0);
            this.pktSlalom1Attr = new DBAttrIntMitDB(pktSlalom1Static, 0);
            this.pktSlalom2Attr = new DBAttrIntMitDB(pktSlalom2Static, 0);
            this.zeitSlalom1Attr = new DBAttrRealMitDB(zeitSlalom1Static, 0);
            this.zeitSlalom2Attr = new DBAttrRealMitDB(zeitSlalom2Static, 0);
            this.pktHindernis1Attr = new DBAttrIntMitDB(pktHindernis1Static, 0);
            this.pktHindernis2Attr = new DBAttrIntMitDB(pktHindernis2Static, 0);
            this.zeitHindernis1Attr = new DBAttrRealMitDB(zeitHindernis1Static, 0);
            this.zeitHindernis2Attr = new DBAttrRealMitDB(zeitHindernis2Static, 0);
            this.zeitSprintVkAttr = new DBAttrRealMitDB(zeitSprintVkStatic, 0);
            this.disqualAttr = new DBAttrIntMitDB(disqualStatic, 0);
            this.bonusHuerdeAttr = new DBAttrIntMitDB(bonusHuerdeStatic, 0);
            this.bonusSlalom1Attr = new DBAttrIntMitDB(bonusSlalom1Static, 0);
            this.bonusSlalom2Attr = new DBAttrIntMitDB(bonusSlalom2Static, 0);
            this.disGrundAttr = new DBAttrStringMitDB(disGrundStatic, "");
            this.poAttr = new DBAttrStringMitDB(poStatic, "01.04.2013");
            // The status is set to "loaded from the database" before the values are filled in, and
            // the synchronisation step comes only after every attribute holds its column value.
            this.statusInitAusDB();
            int i;
            DBAttrBasis dbAttr;
            // Each attribute is looked up in the result table by its column name. A column that is
            // missing from suchErgebnis makes the row indexer throw an ArgumentException, so the
            // query behind suchErgebnis must return every column listed in getAttrVector.
            ArrayList attrVector = this.getAttrVector();
            for (i = 0; i < attrVector.Count; i++)
            {
                dbAttr = (DBAttrBasis)attrVector[i];
                // zeile must be a valid row index of suchErgebnis. An out-of-range index throws an
                // IndexOutOfRangeException before any value is set.
                DataRow dataRow = suchErgebnis.Rows[zeile];
                DataColumn datacolumn = suchErgebnis.Columns[dbAttr.getName()];
                // A database NULL comes back as DBNull, whose ToString gives an empty string. That
                // empty string is what setValue receives for such columns.
                string s = suchErgebnis.Rows[zeile][dbAttr.getName()].ToString();
                dbAttr.setValue( s );
            }
            // This runs after all values are set, so it sees the loaded values.
            this.syncMitDBEinfuegenOK( dbCon );
        }
        /// <summary>
        /// Legt einen neuen VK an (wird in die DB eingetragen, sobald 
        /// setToDB() aufgerufen wird.
        /// </summary>
        /// <param name="turnierId">ID des betreffenden Turniers.</param>
        /// <param name="teamId">ID des betreffenden Hundeführers.</param>
        /// <param name="vkGruppe">Gruppe innerhalb der VK, in der der Hund angetreten ist.</param>
        private VK(int turnierId, int teamId, int vkGruppe)
            : base()
        {
            // Only the three key values come from the caller. Every result field starts at 0 or
            // empty until it is entered, and the start number also starts at 0.
            this.turnierIdAttr = new DBAttrInt(turnierIdStatic, turnierId);
            this.teamIdAttr = new DBAttrInt(teamIdStatic, teamId);
            this.vkGruppeAttr = new DBAttrInt(vkGruppeStatic, vkGruppe);
            this.genderAttr = new DBAttrStringMitDB(genderStatic, "");
            this.startNrAttr = new DBAttrInt(startNrStatic, 0 );
            this.altersklasseAttr = new DBAttrIntMitDB(altersklasseStatic, 0);
            this.platzAttr = new DBAttrIntMitDB(platzStatic, 0);
            this.platzSVkAttr = new DBAttrIntMitDB(platzSVkStatic, 0);
            this.punkteAttr = new DBAttrIntMitDB(punkteStatic, 0);
            this.punkteSVkAttr = new DBAttrIntMitDB(punkteSVkStatic, 0);
            this.pktGehorsamAttr = new DBAttrIntMitDB(pktGehorsamStatic, 0);
            this.pktLeinenfueAttr = new DBAttrRealMitDB(pktLeinenfueStatic, 0);
            this.pktFreifolgeAttr = new DBAttrRealMitDB(pktFreifolgeStatic, 0);
            this.pktSitzAttr = new DBAttrRealMitDB(pktSitzStatic, 0);
            this.pktPlatzAttr = new DBAttrRealMitDB(pktPlatzStatic, 0);
            this.pktStehAttr = new DBAttrRealMitDB(pktStehStatic, 0);
            this.pktHuerde1Attr = new DBAttrIntMitDB(pktHuerde1Static, 0);
            this.pktHuerde2Attr = new DBAttrIntMitDB(pktHuerde2Static, 0);
            this.zeitHuerde1Attr = new DBAttrRealMitDB(zeitHuerde1Static, 0);
            this.zeitHuerde2Attr = new DBAttrRealMitDB(zeitHuerde2Static, 0);
            this.pktSlalom1Attr = new DBAttrIntMitDB(pktSlalom1Static, 0);
            this.pktSlalom2Attr = new DBAttrIntMitDB(pktSlalom2Static, 0);
            this.zeitSlalom1Attr = new DBAttrRealMitDB(zeitSlalom1Static, 0);
            this.zeitSlalom2Attr = new DBAttrRealMitDB(zeitSlalom2Static, 0);
            this.pktHindernis1Attr = new DBAttrIntMitDB(pktHindernis1Static, 0);
            this.pktHindernis2Attr = new DBAttrIntMitDB(pktHindernis2Static, 0);
            this.zeitHindernis1Attr = new DBAttrRealMitDB(zeitHindernis1Static, 0);
            this.zeitHindernis2Attr = new DBAttrRealMitDB(zeitHindernis2Static, 0);
            this.zeitSprintVkAttr = new DBAttrRealMitDB(zeitSprintVkStatic, 0);
            this.disqualAttr = new DBAttrIntMitDB(disqualStatic, 0);
            this.bonusHuerdeAttr = new DBAttrIntMitDB(bonusHuerdeStatic, 0);
            this.bonusSlalom1Attr = new DBAttrIntMitDB(bonusSlalom1Static, 0);
            this.bonusSlalom2Attr = new DBAttrIntMitDB(bonusSlalom2Static, 0);
            this.disGrundAttr = new DBAttrStringMitDB(disGrundStatic, "");
            this.poAttr = new DBAttrStringMitDB(poStatic, "01.04.2013");
            // The record is marked as new, so it is only written to the database by a later save.
            this.statusInitNeu();
        }
        /// <summary>
        /// Konstruktor für einen leeren VK-Datensatz (für SQLObjekt.find(OK) 
        /// Pseudo-Konstruktor-Verwendung) - NICHT ZUM ANLEGEN!
        /// </summary>
        public VK()
            : base()
        {
            // This parameterless form exists so that the framework can create an instance and call
            // sucheInDB on it. It holds no real record.
            this.turnierIdAttr = new DBAttrInt(turnierIdStatic, 0);
            this.teamIdAttr = new DBAttrInt(teamIdStatic, 0);
            this.startNrAttr = new DBAttrInt(startNrStatic, 0);
            this.vkGruppeAttr = new DBAttrInt(vkGruppeStatic, 0);
            this.genderAttr = new DBAttrStringMitDB(genderStatic, "");
            this.altersklasseAttr = new DBAttrIntMitDB(altersklasseStatic, 0);
            this.platzAttr = new DBAttrIntMitDB(platzStatic, 0);
            this.platzSVkAttr = new DBAttrIntMitDB(platzSVkStatic, 0);
            this.punkteAttr = new DBAttrIntMitDB(punkteStatic, 0);
            this.punkteSVkAttr = new DBAttrIntMitDB(punkteSVkStatic, 0);
            this.pktGehorsamAttr = new DBAttrIntMitDB(pktGehorsamStatic, 0);
            this.pktLeinenfueAttr = new DBAttrRealMitDB(pktLeinenfueStatic, 0);
            this.pktFreifolgeAttr = new DBAttrRealMitDB(pktFreifolgeStatic, 0);
            this.pktSitzAttr = new DBAttrRealMitDB(pktSitzStatic, 0);
            this.pktPlatzAttr = new DBAttrRealMitDB(pktPlatzStatic, 0);
            this.pktStehAttr = new DBAttrRealMitDB(pktStehStatic, 0);
            this.pktHuerde1Attr = new DBAttrIntMitDB(pktHuerde1Static, 0);
            this.pktHuerde2Attr = new DBAttrIntMitDB(pktHuerde2Static, 0);
            this.zeitHuerde1Attr = new DBAttrRealMitDB(zeitHuerde1Static, 0);
            this.zeitHuerde2Attr = new DBAttrRealMitDB(zeitHuerde2Static, 0);
            this.pktSlalom1Attr = new DBAttrIntMitDB(pktSlalom1Static, 0);
            this.pktSlalom2Attr = new DBAttrIntMitDB(pktSlalom2Static, 0);
            this.zeitSlalom1Attr = new DBAttrRealMitDB(zeitSlalom1Static, 0);
            this.zeitSlalom2Attr = new DBAttrRealMitDB(zeitSlalom2Static, 0);
            this.pktHindernis1Attr = new DBAttrIntMitDB(pktHindernis1Static, 0);
            this.pktHindernis2Attr = new DBAttrIntMitDB(pktHindernis2Static, 0);
            this.zeitHindernis1Attr = new DBAttrRealMitDB(zeitHindernis1Static, 0);
            this.zeitHindernis2Attr = new DBAttrRealMitDB(zeitHindernis2Static, 0);
            this.zeitSprintVkAttr = new DBAttrRealMitDB(zeitSprintVkStatic, 0);
            this.disqualAttr = new DBAttrIntMitDB(disqualStatic, 0);
            this.bonusHuerdeAttr = new DBAttrIntMitDB(bonusHuerdeStatic, 0);
            this.bonusSlalom1Attr = new DBAttrIntMitDB(bonusSlalom1Static, 0);
            this.bonusSlalom2Attr = new DBAttrIntMitDB(bonusSlalom2Static, 0);
            this.disGrundAttr = new DBAttrStringMitDB(disGrundStatic, "");
            this.poAttr = new DBAttrStringMitDB(poStatic, "01.04.2013");
            this.statusInitNeu();
        }
        #endregion

        /// <summary>
        /// Liefert den Namen der Tabelle, die diese Daten enthält.
        /// </summary>
        /// <returns></returns>
        protected override String getTableName()
        {
            // This name must stay equal to getThisTableName, because the instance searches and the
            // static searches use different methods to reach the same table.
            return "vk";
        }
        /// <summary>
        /// Stellt Attribute als Liste zur Verfügung, um z. B. einheitliche Behandlung aller Attribute zu ermöglichen.
        /// </summary>
        /// <returns>ArrayList mit den Attributen dieses Datenbankobjektes.</returns>
        protected override ArrayList getAttrVector()
        {
            // A new list is built on every call. The order here decides the order in which the
            // loading constructor fills the attributes.
            ArrayList attrVector = new ArrayList();
            attrVector.Add( this.turnierIdAttr );
            attrVector.Add( this.teamIdAttr );
            attrVector.Add( this.startNrAttr );
            attrVector.Add( this.vkGruppeAttr );
            attrVector.Add( this.genderAttr );
            attrVector.Add( this.altersklasseAttr );
            attrVector.Add( this.platzAttr );
            attrVector.Add( this.platzSVkAttr );
            attrVector.Add( this.punkteAttr );
            attrVector.Add( this.punkteSVkAttr );
            attrVector.Add(this.pktGehorsamAttr);
            attrVector.Add(this.pktLeinenfueAttr);
            attrVector.Add(this.pktFreifolgeAttr);
            attrVector.Add(this.pktSitzAttr);
            attrVector.Add(this.pktPlatzAttr);
            attrVector.Add(this.pktStehAttr);
            attrVector.Add(this.pktHuerde1Attr);
            attrVector.Add(this.pktHuerde2Attr);
            attrVector.Add(this.zeitHuerde1Attr);
            attrVector.Add(this.zeitHuerde2Attr);
            attrVector.Add(this.pktSlalom1Attr);
            attrVector.Add(this.pktSlalom2Attr);
            attrVector.Add(this.zeitSlalom1Attr);
            attrVector.Add(this.zeitSlalom2Attr);
            attrVector.Add(this.pktHindernis1Attr);
            attrVector.Add(this.pktHindernis2Attr);
            attrVector.Add(this.zeitHindernis1Attr);
            attrVector.Add(this.zeitHindernis2Attr);
            attrVector.Add(this.zeitSprintVkAttr);
            attrVector.Add(this.bonusHuerdeAttr);
            attrVector.Add(this.bonusSlalom1Attr);
            attrVector.Add(this.bonusSlalom2Attr);
            // disqualAttr is an integer attribute, although its getter describes it as true or
            // false.
            attrVector.Add(this.disqualAttr);
            attrVector.Add(this.disGrundAttr);
            attrVector.Add(this.poAttr);
            return attrVector;
        }

        /// <summary>
        /// Liefert den Namen der Tabelle, die diese Daten enthält. Statische Version.
        /// </summary>
        /// <returns></returns>
        private static String getThisTableName()
        {
            // This is the static copy of getTableName for the static search methods, which have no
            // instance to call the override on.
            return "vk";
        }
        /// <summary>
        /// Liefert das Attribut Turnier-ID
        /// </summary>
        /// <returns>Attribut Turnier-ID</returns>
        public DBAttrInt getTurnierIdAttr()
        {
            return turnierIdAttr;
        }
        /// <summary>
        /// Liefert das Attribut TeamID
        /// </summary>
        /// <returns>Attribut TeamID</returns>
        public DBAttrInt getTeamIdAttr()
        {
            return teamIdAttr;
        }
        /// <summary>
        /// Liefert das Attribut Startnummer
        /// </summary>
        /// <returns>Attribut Startnummer</returns>
        public DBAttrInt getStartNrAttr()
        {
            return startNrAttr;
        }
        /// <summary>
        /// Liefert das Attribut VK-Gruppe
        /// </summary>
        /// <returns>Attribut VK-Gruppe</returns>
        public DBAttrInt getVkGruppenAttr()
        {
            return vkGruppeAttr;
        }
        /// <summary>
        /// Liefert das Attribut Geschlecht (m/w)
        /// </summary>
        /// <returns>Attribut Geschlecht (m/w)</returns>
        public DBAttrStringMitDB getGenderAttr()
        {
            return genderAttr;
        }
        /// <summary>
        /// Liefert das Attribut Altersklasse
        /// </summary>
        /// <returns>Attribut Altersklasse</returns>
        public DBAttrIntMitDB getAltersklasseAttr()
        {
            return altersklasseAttr;
        }
        /// <summary>
        /// Liefert das Attribut Platz
        /// </summary>
        /// <returns>Attribut Platz</returns>
        public DBAttrIntMitDB getPlatzAttr()
        {
            return this.platzAttr;
        }
        /// <summary>
        /// Liefert das Attribut Platz SVK
        /// </summary>
        /// <returns>Attribut Platz SVK</returns>
        public DBAttrIntMitDB getPlatzSVkAttr()
        {
            return this.platzSVkAttr;
        }
        /// <summary>
        /// Liefert das Attribut Punkte
        /// </summary>
        /// <returns>Attribut Punkte</returns>
        public DBAttrIntMitDB getPunkteAttr()
        {
            return punkteAttr;
        }
        /// <summary>
        /// Liefert das Attribut Punkte SVK
        /// </summary>
        /// <returns>Attribut Punkte SVk</returns>
        public DBAttrIntMitDB getPunkteSVkAttr()
        {
            return punkteSVkAttr;
        }
        /// <summary>
        /// Returns the pktGehorsam attribute
        /// </summary>
        /// <returns>Attribute pktGehorsam</returns>
        public DBAttrIntMitDB getPktGehorsamAttr()
        {
            return pktGehorsamAttr;
        }
        /// <summary>
        /// Returns the pktLeinenfue attribute
        /// </summary>
        /// <returns>Attribute PktLeinenfue</returns>
        public DBAttrRealMitDB getPktLeinenfueAttr()
        {
            return pktLeinenfueAttr;
        }
        /// <summary>
        /// Returns the pktFreifolge attribute
        /// </summary>
        /// <returns>Attribute PktFreifolge</returns>
        public DBAttrRealMitDB getPktFreifolgeAttr()
        {
            return pktFreifolgeAttr;
        }
        /// <summary>
        /// Returns the pktSitz attribute
        /// </summary>
        /// <returns>Attribute pktSitz</returns>
        public DBAttrRealMitDB getPktSitzAttr()
        {
            return pktSitzAttr;
        }
        /// <summary>
        /// Returns the pktPlatz attribute
        /// </summary>
        /// <returns>Attribute pktPlatz</returns>
        public DBAttrRealMitDB getPktPlatzAttr()
        {
            return pktPlatzAttr;
        }
        /// <summary>
        /// Returns the pktSteh attribute
        /// </summary>
        /// <returns>Attribute pktSteh</returns>
        public DBAttrRealMitDB getPktStehAttr()
        {
            return pktStehAttr;
        }

        /// <summary>
        /// Returns the pktHuerde1 attribute
        /// </summary>
        /// <returns>Attribute pktHuerde1</returns>
        public DBAttrIntMitDB getPktHuerde1Attr()
        {
            return pktHuerde1Attr;
        }

        /// <summary>
        /// Returns the pktHuerde2 attribute.
        /// </summary>
        /// <returns>Attribut pktHuerde2</returns>
        public DBAttrIntMitDB getPktHuerde2Attr()
        {
            return pktHuerde2Attr;
        }

        /// <summary>
        /// Returns the pktSlalom1 attribute
        /// </summary>
        /// <returns>Attribute pktSlalom1</returns>
        public DBAttrIntMitDB getPktSlalom1Attr()
        {
            return pktSlalom1Attr;
        }

        /// <summary>
        /// Returns the pktSlalom2 attribute
        /// </summary>
        /// <returns>Attribute pktSlalom2</returns>
        public DBAttrIntMitDB getPktSlalom2Attr()
        {
            return pktSlalom2Attr;
        }

        /// <summary>
        /// Returns the pktHindernis1 attribute
        /// </summary>
        /// <returns>Attribute pktHindernis1</returns>
        public DBAttrIntMitDB getPktHindernis1Attr()
        {
            return pktHindernis1Attr;
        }
        /// <summary>
        /// Returns the pktHindernis2 attribute.
        /// </summary>
        /// <returns>Attribut pktHindernis2</returns>
        public DBAttrIntMitDB getPktHindernis2Attr()
        {
            return pktHindernis2Attr;
        }
        /// <summary>
        /// Returns the zeitHuerde1 attribute
        /// </summary>
        /// <returns>Attribute zeitHuerde1</returns>
        public DBAttrRealMitDB getZeitHuerde1Attr()
        {
            return zeitHuerde1Attr;
        }
        /// <summary>
        /// Returns the zeitHuerde2 attribute.
        /// </summary>
        /// <returns>Attribut ZeitHuerde2</returns>
        public DBAttrRealMitDB getZeitHuerde2Attr()
        {
            return zeitHuerde2Attr;
        }
        /// <summary>
        /// Returns the zeitSlalom1 attribute
        /// </summary>
        /// <returns>Attribute zeitSlalom1</returns>
        public DBAttrRealMitDB getZeitSlalom1Attr()
        {
            return zeitSlalom1Attr;
        }

        /// <summary>
        /// Returns the zeitSlalom2 attribute.
        /// </summary>
        /// <returns>Attribut ZeitSlalom2</returns>
        public DBAttrRealMitDB getZeitSlalom2Attr()
        {
            return zeitSlalom2Attr;
        }
        /// <summary>
        /// Returns the zeitHindernis1 attribute
        /// </summary>
        /// <returns>Attribute zeitHindernis1</returns>
        public DBAttrRealMitDB getZeitHindernis1Attr()
        {
            return zeitHindernis1Attr;
        }
        /// <summary>
        /// Returns the zeitHindernis2 attribute.
        /// </summary>
        /// <returns>Attribut ZeitHindernis2</returns>
        public DBAttrRealMitDB getZeitHindernis2Attr()
        {
            return zeitHindernis2Attr;
        }
        /// <summary>
        /// Returns the zeitSprintVk attribute.
        /// </summary>
        /// <returns>Attribut ZeitSprintVk</returns>
        public DBAttrRealMitDB getZeitSprintVkAttr()
        {
            return zeitSprintVkAttr;
        }
        /// <summary>
        /// Returns the bonusHuerde attribute.
        /// </summary>
        /// <returns>Attribut bonusHuerde</returns>
        public DBAttrIntMitDB getBonusHuerdeAttr()
        {
            return bonusHuerdeAttr;
        }
        /// <summary>
        /// Returns the bonusSlalom1 attribute.
        /// </summary>
        /// <returns>Attribut bonusSlalom1</returns>
        public DBAttrIntMitDB getBonusSlalom1Attr()
        {
            return bonusSlalom1Attr;
        }
        /// <summary>
        /// Returns the bonusSlalom2 attribute.
        /// </summary>
        /// <returns>Attribut bonusSlalom2</returns>
        public DBAttrIntMitDB getBonusSlalom2Attr()
        {
            return bonusSlalom2Attr;
        }
        /// <summary>
        /// Returns the Disqual attribute - True, wenn disqualifiziert.
        /// </summary>
        /// <returns>Attribut disqual</returns>
        public DBAttrIntMitDB getDisqualAttr()
        {
            return disqualAttr;
        }
        /// <summary>
        /// Returns the disGrund attribute - Grund der Disqualifikation.
        /// </summary>
        /// <returns>Attribut disGrund</returns>
        public DBAttrStringMitDB getDisGrundAttr()
        {
            return disGrundAttr;
        }
        /// <summary>
        /// Returns the po attribute
        /// </summary>
        /// <returns>Attribute po</returns>
        public DBAttrStringMitDB getPOAttr()
        {
            return poAttr;
        }

        /// <summary>
        /// Löscht diesen VK in der Datenbank. Voraussetzungen: 
        /// Vorher wurde ein vorhandener VK gesucht oder ein neuer vorher 
        /// eingefügt.
        /// </summary>
        public void loeschen()
        {
            // This only changes the object's status through statusLoeschen. No statement is sent
            // to the database here, so the record must have been loaded or inserted first for the
            // deletion to have something to act on.
            this.statusLoeschen();
        }

        /// <summary>
        /// Sucht  (z. B. Datenbank-Abfrage) nach Instanzen der jeweiligen Klasse und legt die auf sie 
        /// passenden Datensätze in einer ArrayList ab, die zurückgegeben wird.
        /// </summary>
        /// <param name="dbCon">DBConnect-Objekt (Datenbankverbindung, 
        /// muss vom Aufrufenden geöffnet sein und muss anschließend auch 
        /// vom Aufrufenden geschlossen oder im Falle eines Fehlers mit 
        /// einer entsprechenden Exception-Behandlung behandelt werden).</param>
        /// <param name="suchparameter">DBAttr-Objekte, deren Werte verwendet werden 
        /// sollen, um potentielle Treffer aus der Datenbank rauszusuchen.</param>
        /// <returns>ArrayList mit den Ergebnissen des Datenbankabrufs, nicht null, aber leer falls keine Treffer kommen.</returns>
        public override ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter)
        {
            // The empty string is passed where other queries pass an ORDER BY clause, so the rows
            // come back in whatever order the database returns them.
            DataTable dataTable = SQLObjekt.sucheInDB(dbCon, suchparameter, "", this.getTableName());
            ArrayList list = new ArrayList();
            foreach (DataRow dataRow in dataTable.Rows)
            {
                // Only rows with a team ID above zero become VK objects, so placeholder rows
                // stored with team ID 0 never appear in the list.
                if (Convert.ToInt32(dataRow[teamIdStatic.getName()]) > 0)
                {
                    // IndexOf gives the position of the current row, so each VK is filled from its
                    // own row rather than from the constructor's default row 0.
                    list.Add(new VK(dbCon, dataTable, dataTable.Rows.IndexOf(dataRow)));
                }
            }
            // The list is built completely before the table is closed, because every VK
            // constructor reads from dataTable.
            DBFramework.SQLObjekt.rsClose(dataTable);
            return list;
        }

        /// <summary>
        /// Gibt das VK-Ergebnis eines Teams in einem Turnier zurück.
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung - muss bereits offen sein!</param>
        /// <param name="turnierId">ID des Turniers.</param>
        /// <param name="teamId">ID des Teams.</param>
        /// <param name="vkGruppe">VK-Gruppe (A,B,C).</param>
        /// <returns>VK mit dem Ergebnis oder null.</returns>
        public static VK getVkResultsByTurnierAndTeamId(DBConnect dbCon, int turnierId, int teamId, int vkGruppe)
        {
            // A negative ID or group returns null without any query, the same result as "not
            // found".
            if (turnierId >= 0 && teamId >= 0 && vkGruppe >= 0)
            {
                ArrayList suchParameter = new ArrayList();
                // A group of 0 means "any group". The group column is matched with LIKE '%'
                // instead of an equality test, so one record of the team in any group can be
                // found. For example, vkGruppe 0 finds a record stored with group 2, while
                // vkGruppe 2 finds only that group.
                if (vkGruppe == 0)
                { 
                    DBAttrString vkGroup = new DBAttrString(vkGruppeStatic, "%");
                    vkGroup.setVergleichsOperator( DBAttrString.LIKE );
                    suchParameter.Add(vkGroup);
                }
                else
                {
                    suchParameter.Add(new DBAttrInt(vkGruppeStatic, vkGruppe));
                }
                suchParameter.Add(new DBAttrInt(turnierIdStatic, turnierId));
                suchParameter.Add(new DBAttrInt(teamIdStatic, teamId));
                DataTable result = SQLObjekt.sucheInDB(dbCon, suchParameter, "", getThisTableName());
                VK vkSuchErgebnis = null;
                foreach (DataRow row in result.Rows)
                {

                    // The constructor is called without a row index, so it always reads row 0. If
                    // several groups match, the result holds the values of the first returned row,
                    // not of the last row the loop visits.
                    vkSuchErgebnis = new VK(dbCon, result);
                    // The table is closed here, inside the loop, and again after the loop.
                    rsClose(result);
                }
                rsClose(result);
                return vkSuchErgebnis;
            }
            else
                return null;
        }
        /// <summary>
        /// Gibt die VK-Ergebnisse für ein Turnier als DataTable zurück.
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung - muss bereits offen sein!</param>
        /// <param name="orderBy">Attribut für Sortierung.</param>
        /// <param name="turnierId">ID des Turniers.</param>
        /// <param name="vkGruppe">VK-Gruppe (A,B,C).</param>
        /// <returns>DataTable mit dem Ergebnis.</returns>
        public static DataTable getVkResultsByTurnierId( DBConnect dbCon, String orderBy, int turnierId, int vkGruppe )
        {
            // A negative ID or group returns null, not an empty table, so callers must test for
            // null.
            if ( turnierId >= 0 && vkGruppe >= 0 )
            {
                ArrayList suchParameter = new ArrayList();
                suchParameter.Add(new DBAttrInt(turnierIdStatic, turnierId ));
                // A group of 0 leaves out the group filter, so results of all groups of the
                // tournament are returned. Unlike the team lookup, this uses no LIKE parameter.
                if ( vkGruppe > 0 ) suchParameter.Add( new DBAttrInt( vkGruppeStatic, vkGruppe ) );
                // The order clause is built only when orderBy contains nothing but letters,
                // digits, underscores, dots, commas and spaces. For example, "platz, punkte" gives
                // " ORDER BY platz, punkte ", while a value containing a quote, a semicolon or a
                // parenthesis, or a null value, gives no ordering at all. The method does not
                // throw in that case.
                String orderClause = ( orderBy != null && Regex.IsMatch( orderBy, @"^[A-Za-z0-9_., ]+$" ) ) ? " ORDER BY " + orderBy + " " : "";
                DataTable vkSuchErgebnis = SQLObjekt.sucheInDB( dbCon, suchParameter, orderClause, getThisTableName() );
                rsClose( vkSuchErgebnis );
                return vkSuchErgebnis;
            }
            else
                return null;
        }

        /// <summary>
        /// Gibt das VK-Ergebnis für eine Startnummer in einem Turnier zurück.
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung - muss bereits offen sein!</param>
        /// <param name="turnierId">ID des Turniers.</param>
        /// <param name="startNr">Startnummer</param>
        /// <returns>VK mit dem Ergebnis oder null.</returns>
        public static VK getVkResultsByTurnierAndStartNr(DBConnect dbCon, int turnierId, int startNr)
        {
            // A negative ID or start number returns null without any query. The group is not part
            // of this search, so a start number that is used in several groups gives the record
            // from the first returned row.
            if (turnierId >= 0 && startNr >= 0)
            {
                ArrayList suchParameter = new ArrayList();
                suchParameter.Add(new DBAttrInt(turnierIdStatic, turnierId));
                suchParameter.Add(new DBAttrInt(startNrStatic, startNr));
                DataTable result = SQLObjekt.sucheInDB(dbCon, suchParameter, "", getThisTableName());
                VK vkSuchErgebnis = null;
                foreach (DataRow row in result.Rows)
                {

                    // As in the other lookups, the record is read from row 0 of the result,
                    // whatever row the loop is on.
                    vkSuchErgebnis = new VK(dbCon, result);
                    rsClose(result);
                }
                rsClose(result);
                return vkSuchErgebnis;
            }
            else
                return null;
        }

        /// <summary>
        /// Gibt das VK-Ergebnis für die Startnummer in einem Turnier inkl. VK-Gruppe 
        /// zurück.
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung - muss bereits offen sein!</param>
        /// <param name="turnierId">ID des Turniers.</param>
        /// <param name="startNr">Startnummer</param>
        /// <param name="vkGroup">Gruppe innerhalb der VK, (A,B,C).</param>
        /// <returns>VK mit dem Ergebnis oder null.</returns>
        public static VK getVkResultsByTurnierStartNrAndGroup(DBConnect dbCon, int turnierId, int startNr, int vkGroup)
        {
            // Unlike the team lookup, the group is not checked here, and 0 is not a wildcard.
            // Every group value, 0 included, is compared with equality.
            if (turnierId >= 0 && startNr >= 0)
            {
                ArrayList suchParameter = new ArrayList();
                suchParameter.Add(new DBAttrInt(turnierIdStatic, turnierId));
                suchParameter.Add(new DBAttrInt(startNrStatic, startNr));
                // vkGroup is always added with equality, so 0 matches only rows that are stored
                // with group 0.
                suchParameter.Add(new DBAttrInt(vkGruppeStatic, vkGroup));
                DataTable result = SQLObjekt.sucheInDB(dbCon, suchParameter, "", getThisTableName());
                VK vkSuchErgebnis = null;
                foreach (DataRow row in result.Rows)
                {

                    vkSuchErgebnis = new VK(dbCon, result);
                    rsClose(result);
                }
                rsClose(result);
                return vkSuchErgebnis;
            }
            else
                return null;
        }

        /// <summary>
        /// Get a new VK result instance.
        /// Vorrangige Verwendung: Zum Eingeben und Einfügen von neuen VK-Ergebnissen in die DB.
        /// </summary>
        /// <param name="dbCon">Datenbankverbindung - muss bereits offen sein!</param>
        /// <param name="turnierId">ID des Turniers.</param>
        /// <param name="teamId">ID des Teams.</param>
        /// <param name="vkGruppe">Gruppe innerhalb der VK, (A,B,C).</param>
        /// <returns>Neuer VkResult-Datenbankauszug-Handler (noch kein Datensatz in DB vorhanden).</returns>
        public static VK getNeuesVkResult(DBConnect dbCon, int turnierId, int teamId, int vkGruppe)
        {
            // Only the two IDs are checked for being non-negative. vkGruppe goes into the search
            // and the new record as it is given.
            if (turnierId >= 0 && teamId >= 0)
            {
                ArrayList suchParameter = new ArrayList();
                suchParameter.Add(new DBAttrInt(turnierIdStatic, turnierId));
                suchParameter.Add(new DBAttrInt(teamIdStatic, teamId));
                // The duplicate check uses equality on the group, so vkGruppe 0 checks only for
                // rows stored with group 0 and does not check all groups.
                suchParameter.Add(new DBAttrInt(vkGruppeStatic, vkGruppe));
                DataTable result = SQLObjekt.sucheInDB(dbCon, suchParameter, "", getThisTableName());
                // Any existing row for this tournament, team and group makes the method return
                // null instead of a second record, so callers must treat null as "already exists"
                // as well as "invalid IDs".
                if (result.Rows.Count > 0)
                {
                    rsClose(result);
                    return null;
                }
                rsClose(result);
                // The new object is not yet in the database. A second call before it is saved
                // finds no row and returns another new instance for the same keys.
                return new VK( turnierId, teamId, vkGruppe );
            }
            else
                return null;
        }
        /// <summary>
        /// Returns new, empty VK instance (use setX at the instance, insert it to the
        /// database and then set another instance).
        /// E. g. enter results on site.
        /// </summary>
        /// <returns>New, empty VK data instance.</returns>
        public static VK getLeeresVkResult()
        {
            // All three keys are 0, so the caller has to set the tournament, team and group
            // through the attribute getters before saving. Rows that are stored with team ID 0 are
            // skipped by sucheInDB.
            return new VK(0, 0, 0);
        }
    }
}
