/*
 * Maps rows of the table "team" onto Team objects, whose fields are attribute wrappers with one
 * per column, and offers static queries that list or fetch the teams of a tournament. Each field
 * pairs a shared DBAttrStatic, which carries the column name and label, with a value held by that
 * instance. getAttrVector hands the full set to the SQLObjekt base class, and the constructor that
 * reads a DataTable walks the same list to copy row 0 column by column. Lookups either build lists
 * of DBAttrInt or DBAttrString search conditions for SQLObjekt.sucheInDB, or write SQL text for
 * executeQuery where they need OR lists, "> 0" tests or a join. Single-team lookups wrap the first
 * result row in a Team loaded from the database, while list lookups return the DataTable itself
 * after passing it to rsClose. New teams come from getNeuesTeam or getLeeresTeam with status
 * "new", and storing them is left to the caller.
 */
using System;
using System.Data;
using System.Collections;
using System.Text.RegularExpressions;
using DBFramework;

namespace LanviTix
{
    /// <summary>
    /// One row of the table "team": a handler with a dog in one tournament. Most discipline columns
    /// hold 0 for not entered and 1 for entered. CaniCross, BikeJöring and DogScooter use 1, 2 or 3
    /// for sprint, kurz and lang.
    /// </summary>
    public class Team : SQLObjekt
	{
        // Atribute
        private DBAttrInt teamIdAttr;
        /// <summary>
        /// Each column of the row has its own attribute field, and each constructor creates fresh
        /// attribute objects, so every Team gets its own set while the DBAttrStatic objects below
        /// are shared by all of them. Every field except teamIdAttr is declared as a MitDB variant.
        /// teamIdAttr is declared as the plain DBAttrInt, and which concrete class it holds depends
        /// on the constructor that built the team.
        /// </summary>
        private DBAttrIntMitDB turnierIdAttr;
        private DBAttrIntMitDB hfIdAttr;
        private DBAttrIntMitDB hundeIdAttr;
        /// <summary>
        /// Start number within a tournament. getTeamByStartnummerAndTurnierId looks a team up by
        /// it, and most discipline lists sort by it. Every constructor except the one reading from
        /// the database starts it at 0.
        /// </summary>
        private DBAttrIntMitDB startnrAttr;
        private DBAttrIntMitDB startPosAttr;
        /// <summary>
        /// AK hurdle column. getTeamsForVk3ToAk and getTeamsForDk3ToAk sort by it before the start
        /// number, so teams with the same hurdle value come out as one block.
        /// </summary>
        private DBAttrIntMitDB akHuerdeAttr;
        private DBAttrIntMitDB gl1Attr;
        private DBAttrIntMitDB gl2Attr;
        private DBAttrIntMitDB gl5Attr;
        private DBAttrIntMitDB vk1Attr;
        private DBAttrIntMitDB vk2Attr;
        private DBAttrIntMitDB vk3Attr;
        private DBAttrIntMitDB svkAttr;
        private DBAttrIntMitDB pvk1Attr;
        private DBAttrIntMitDB pvk2Attr;
        private DBAttrIntMitDB pvk3Attr;
        /// <summary>
        /// CaniCross holds a distance code rather than a plain flag. getTeamsForCaniCross selects
        /// every value above 0, while the Sprint, Kurz and Lang lists match 1, 2 and 3 exactly.
        /// bjAttr and dsAttr below are queried the same way.
        /// </summary>
        private DBAttrIntMitDB ccAttr;
        private DBAttrIntMitDB bjAttr;
        private DBAttrIntMitDB dsAttr;
        private DBAttrIntMitDB voaAttr;
        private DBAttrIntMitDB vobAttr;
        private DBAttrIntMitDB dk1Attr;
        private DBAttrIntMitDB dk2Attr;
        private DBAttrIntMitDB dk3Attr;
        private DBAttrIntMitDB pdk1Attr;
        private DBAttrIntMitDB pdk2Attr;
        private DBAttrIntMitDB pdk3Attr;
        private DBAttrIntMitDB cscAttr;
        private DBAttrIntMitDB qscAttr;
        private DBAttrIntMitDB shyAttr;
        private DBAttrIntMitDB hlAttr;
        /// <summary>
        /// Section of this team within its CSC crew. getTeamsForCsc and
        /// getTeamsForCscByMannschaftStartnr order crew members by it, and getTeamOfCscSection
        /// accepts only sections of 1 or more, so 0 here never matches that lookup.
        /// </summary>
        private DBAttrIntMitDB cscSectionAttr;
        private DBAttrIntMitDB shySectionAttr;
        /// <summary>
        /// Crew start number, one int column used for both CSC and SHY crews. The
        /// ByMannschaftStartnr lookups combine it with csc=1 or shy=1 to tell the two kinds of crew
        /// apart.
        /// </summary>
        private DBAttrIntMitDB startNrMannschaftAttr;
        /// <summary>
        /// Crew names are free text and default to "". getTeamsOfCscMannschaft and
        /// getTeamOfCscSection match them exactly, while getTeamMannschaften matches them with a
        /// LIKE pattern and groups by them.
        /// </summary>
        private DBAttrStringMitDB cscMannschaftAttr;
        private DBAttrStringMitDB shyMannschaftAttr;
        private DBAttrIntMitDB agilityAttr;
        private DBAttrIntMitDB aLaufAttr;
        private DBAttrIntMitDB jumpingAttr;
        private DBAttrIntMitDB openAttr;
        /// <summary>
        /// Size group. getAgilityOpenTeamsByGroesse filters on it. There, a requested size of 0
        /// does not mean an exact match on 0 but changes the comparison operator.
        /// </summary>
        private DBAttrIntMitDB gruppeAttr;
        private DBAttrStringMitDB bemerkungAttr;
        /// <summary>
        /// Read and written like every other column. Its label is empty, as are the labels of
        /// gebuehr, ermaessigt and bezahlt.
        /// </summary>
        private DBAttrIntMitDB countAttr;
        /// <summary>
        /// The only real-valued attribute. Every constructor starts it at 0.0f. The three int
        /// attributes after it map the columns geberw1 to geberw3.
        /// </summary>
        private DBAttrRealMitDB gebuehrAttr;
        private DBAttrIntMitDB gebuehr1Attr;
        private DBAttrIntMitDB gebuehr2Attr;
        private DBAttrIntMitDB gebuehr3Attr;
        /// <summary>
        /// Stored as an int and started at 0 by every constructor. No lookup in this class filters
        /// on it.
        /// </summary>
        private DBAttrIntMitDB ermaessigtAttr;
        private DBAttrIntMitDB bezahltAttr;
        // Statics

        private static DBAttrStatic teamIdStatic = new DBAttrStatic(true, "teamid", "ID", 5);
        /// <summary>
        /// Each static pairs a column name, the second argument, with a display label, the third.
        /// The name is what getName returns: sucheInDB indexes result rows with
        /// teamIdStatic.getName(), and the reading constructor indexes columns by attr.getName().
        /// Only teamIdStatic passes true as its first argument.
        /// </summary>
        private static DBAttrStatic turnierIdStatic = new DBAttrStatic(false, "turnierid", "Turnier-ID", 5);
        private static DBAttrStatic hfIdStatic = new DBAttrStatic(false, "hundefuehrerid", "Hundeführer-ID", 5);
        private static DBAttrStatic hundeIdStatic = new DBAttrStatic(false, "hundeid", "Hunde-ID", 5);
        private static DBAttrStatic startnrStatic = new DBAttrStatic(false, "startnummer", "Startnummer", 5);
        private static DBAttrStatic startPosStatic = new DBAttrStatic(false, "startposition", "Startposition", 5);
        private static DBAttrStatic akHuerdeStatic = new DBAttrStatic(false, "akhuerde", "AK Hürde", 1);
        private static DBAttrStatic gl1Static = new DBAttrStatic(false, "gl1", "Geländelauf 1km", 1);
        private static DBAttrStatic gl2Static = new DBAttrStatic(false, "gl2", "Geländelauf 2km", 1);
        private static DBAttrStatic gl5Static = new DBAttrStatic(false, "gl5", "Geländelauf 5km", 1);
        private static DBAttrStatic vk1Static = new DBAttrStatic(false, "vk1", "Vierkampf 1", 1);
        private static DBAttrStatic vk2Static = new DBAttrStatic(false, "vk2", "Vierkampf 2", 1);
        private static DBAttrStatic vk3Static = new DBAttrStatic(false, "vk3", "Vierkampf 3", 1);
        private static DBAttrStatic svkStatic = new DBAttrStatic(false, "svk", "Sprint Vierkampf", 1);
        private static DBAttrStatic pvk1Static = new DBAttrStatic(false, "pvk1", "Para Vk 1", 1);
        private static DBAttrStatic pvk2Static = new DBAttrStatic(false, "pvk2", "Para Vk 2", 1);
        private static DBAttrStatic pvk3Static = new DBAttrStatic(false, "pvk3", "Para Vk 3", 1);
        private static DBAttrStatic ccStatic = new DBAttrStatic(false, "canicross", "CaniCross", 1);
        /// <summary>
        /// The column name carries an umlaut. getTeamlistView and getTeamsForBikeJoering write
        /// "bikejöring" literally into their SQL, so those strings and this name must keep the same
        /// spelling as the table.
        /// </summary>
        private static DBAttrStatic bjStatic = new DBAttrStatic(false, "bikejöring", "BikeJöring", 1);
        private static DBAttrStatic dsStatic = new DBAttrStatic(false, "dogscooter", "DogScooter", 1);
        private static DBAttrStatic voaStatic = new DBAttrStatic(false, "voa", "VO A", 1);
        private static DBAttrStatic vobStatic = new DBAttrStatic(false, "vob", "VO B", 1);
        private static DBAttrStatic dk1Static = new DBAttrStatic(false, "dk1", "Dreikampf 1", 1);
        private static DBAttrStatic dk2Static = new DBAttrStatic(false, "dk2", "Dreikampf 2", 1);
        private static DBAttrStatic dk3Static = new DBAttrStatic(false, "dk3", "Dreikampf 3", 1);
        private static DBAttrStatic pdk1Static = new DBAttrStatic(false, "pdk1", "Dreikampf 1", 1);
        private static DBAttrStatic pdk2Static = new DBAttrStatic(false, "pdk2", "Dreikampf 2", 1);
        private static DBAttrStatic pdk3Static = new DBAttrStatic(false, "pdk3", "Dreikampf 3", 1);
        private static DBAttrStatic cscStatic = new DBAttrStatic(false, "csc", "CSC", 1);
        private static DBAttrStatic qscStatic = new DBAttrStatic(false, "qsc", "QSC", 1);
        private static DBAttrStatic shyStatic = new DBAttrStatic(false, "shy", "Shorty", 1);
        private static DBAttrStatic hlStatic = new DBAttrStatic(false, "hl", "Hindernislauf", 1);
        /// <summary>
        /// Column "startnr_mannschaft". It is held in an int attribute, although its static gives
        /// the same trailing number as the two crew-name strings below.
        /// </summary>
        private static DBAttrStatic startNrMannschaftStatic = new DBAttrStatic(false, "startnr_mannschaft", "Mannschafts Startnr.", 40);
        private static DBAttrStatic cscMannschaftStatic = new DBAttrStatic(false, "cscmannschaft", "CSC-Mannschaft", 40);
        private static DBAttrStatic shyMannschaftStatic = new DBAttrStatic(false, "shymannschaft", "SHY-Mannschaft", 40);
        private static DBAttrStatic cscSectionStatic = new DBAttrStatic(false, "cscsection", "CSC-Section", 1);
        private static DBAttrStatic shySectionStatic = new DBAttrStatic(false, "shysection", "SHY-Section", 1);
        private static DBAttrStatic agilityStatic = new DBAttrStatic(false, "agility", "Agility", 1);
        private static DBAttrStatic aLaufStatic = new DBAttrStatic(false, "alauf", "A-Läufe", 1);
        private static DBAttrStatic jumpingStatic = new DBAttrStatic(false, "jumping", "Jumping", 1);
        private static DBAttrStatic openStatic = new DBAttrStatic(false, "open", "Open", 1);
        private static DBAttrStatic gruppeStatic = new DBAttrStatic(false, "gruppe", "Größe", 1);
        /// <summary>
        /// Free-text remark column, held in a string attribute that starts at "".
        /// </summary>
        private static DBAttrStatic bemerkungStatic = new DBAttrStatic(false, "bemerkung", "Bemerkung", 1);
        private static DBAttrStatic countStatic = new DBAttrStatic(false, "count", "", 5);
        private static DBAttrStatic gebuehrStatic = new DBAttrStatic(false, "gebuehr", "", 5);
        private static DBAttrStatic gebuehr1Static = new DBAttrStatic(false, "geberw1", "Gebühr Mobil", 1);
        private static DBAttrStatic gebuehr2Static = new DBAttrStatic(false, "geberw2", "Gebühr Zelt", 1);
        private static DBAttrStatic gebuehr3Static = new DBAttrStatic(false, "geberw3", "Gebühr Sonst.", 1);
        private static DBAttrStatic ermaessigtStatic = new DBAttrStatic(false, "ermaessigt", "", 1);
        private static DBAttrStatic bezahltStatic = new DBAttrStatic(false, "bezahlt", "", 1);

	/**
	* Konstruktor um ein Team anhand eines DataTable-Objektes zu erstellen.
	* Es wird versucht das Team aus der Datenbank zu instanziieren.
	* @param dbCon Verbindung zur Datenbank
	* @param suchErgebnis Ergebnis einer Suche nach dem Team
	*/
        private Team(DBConnect dbCon, DataTable suchErgebnis)
            : base()
        {
            //Variablen anlegen, alle Felder der Datenbank werden als Attribute angelegt
            //hole die Steuerdaten zum Objekt
            teamIdAttr = new DBAttrInt(teamIdStatic, -1);//ID -1 kommt nie vor
            // These defaults only fill the object until the copy loop below replaces every value
            // listed in getAttrVector. The order of the assignments differs from the other
            // constructors, with ermaessigt and bezahlt placed early, which does not matter
            // because each value is later fetched by column name.
            turnierIdAttr = new DBAttrIntMitDB(turnierIdStatic, 0);
            hfIdAttr = new DBAttrIntMitDB(hfIdStatic, 0);
            hundeIdAttr = new DBAttrIntMitDB(hundeIdStatic, 0);
            startnrAttr = new DBAttrIntMitDB(startnrStatic, 0);
            startPosAttr = new DBAttrIntMitDB(startPosStatic, 0);
            akHuerdeAttr = new DBAttrIntMitDB(akHuerdeStatic, 0);
            gl1Attr = new DBAttrIntMitDB(gl1Static, 0);
            gl2Attr = new DBAttrIntMitDB(gl2Static, 0);
            gl5Attr = new DBAttrIntMitDB(gl5Static, 0);
            vk1Attr = new DBAttrIntMitDB(vk1Static, 0);
            vk2Attr = new DBAttrIntMitDB(vk2Static, 0);
            vk3Attr = new DBAttrIntMitDB(vk3Static, 0);
            svkAttr = new DBAttrIntMitDB(svkStatic, 0);
            pvk1Attr = new DBAttrIntMitDB(pvk1Static, 0);
            pvk2Attr = new DBAttrIntMitDB(pvk2Static, 0);
            pvk3Attr = new DBAttrIntMitDB(pvk3Static, 0);
            ermaessigtAttr = new DBAttrIntMitDB(ermaessigtStatic, 0);
            bezahltAttr = new DBAttrIntMitDB(bezahltStatic, 0);
            ccAttr = new DBAttrIntMitDB(ccStatic, 0);
            bjAttr = new DBAttrIntMitDB(bjStatic, 0);
            dsAttr = new DBAttrIntMitDB(dsStatic, 0);
            voaAttr = new DBAttrIntMitDB(voaStatic, 0);
            vobAttr = new DBAttrIntMitDB(vobStatic, 0);
            dk1Attr = new DBAttrIntMitDB(dk1Static, 0);
            dk2Attr = new DBAttrIntMitDB(dk2Static, 0);
            dk3Attr = new DBAttrIntMitDB(dk3Static, 0);
            pdk1Attr = new DBAttrIntMitDB(pdk1Static, 0);
            pdk2Attr = new DBAttrIntMitDB(pdk2Static, 0);
            pdk3Attr = new DBAttrIntMitDB(pdk3Static, 0);
            cscAttr = new DBAttrIntMitDB(cscStatic, 0);
            qscAttr = new DBAttrIntMitDB(qscStatic, 0);
            shyAttr = new DBAttrIntMitDB(shyStatic, 0);
            hlAttr = new DBAttrIntMitDB(hlStatic, 0);
            cscSectionAttr = new DBAttrIntMitDB(cscSectionStatic, 0);
            shySectionAttr = new DBAttrIntMitDB(shySectionStatic, 0);
            startNrMannschaftAttr = new DBAttrIntMitDB(startNrMannschaftStatic, 0);
            cscMannschaftAttr = new DBAttrStringMitDB(cscMannschaftStatic, "");
            shyMannschaftAttr = new DBAttrStringMitDB(shyMannschaftStatic, "");
            agilityAttr = new DBAttrIntMitDB(agilityStatic, 0);
            // A-Lauf, Jumping and Open start at -1 rather than 0. Only here does -1 stand apart
            // from an explicit 0 entry.
            aLaufAttr = new DBAttrIntMitDB(aLaufStatic, -1);
            jumpingAttr = new DBAttrIntMitDB(jumpingStatic, -1);
            openAttr = new DBAttrIntMitDB(openStatic, -1);
            // The DB constructor starts gruppe at 0 while the other constructors use 1. The value
            // read from the row replaces it in any case.
            gruppeAttr = new DBAttrIntMitDB(gruppeStatic, 0);
            bemerkungAttr = new DBAttrStringMitDB(bemerkungStatic, "");
            countAttr = new DBAttrIntMitDB(countStatic, 0);
            gebuehrAttr = new DBAttrRealMitDB(gebuehrStatic, 0.0f);
            gebuehr1Attr = new DBAttrIntMitDB(gebuehr1Static, 0);
            gebuehr2Attr = new DBAttrIntMitDB(gebuehr2Static, 0);
            gebuehr3Attr = new DBAttrIntMitDB(gebuehr3Static, 0);
            // The status is set to "loaded from DB" before the columns are copied in. The copy
            // loop then overwrites every default assigned above.
            base.statusInitAusDB();

            //aktuelle Werte aus der Datenbank in Attribute spiegeln
            ArrayList attrVector = getAttrVector();//hole die Liste der Attribute
            // Walks the list that getAttrVector returns, so a field left out of that list keeps
            // its default here. For example, a row whose teamid column holds 42 reaches
            // teamIdAttr.setValue("42"), which replaces the -1 set above.
            for (int i = 0; i < attrVector.Count; i++)
            {//hole die Werte der einzelnen Attribute aus dem Suchergebnis
                // The list is an untyped ArrayList, so each entry is cast to the common base class
                // DBAttrBasis. An entry of another type would make this cast throw
                // InvalidCastException.
                DBAttrBasis attr = (DBAttrBasis)attrVector[i];
                // Only the first row is read, whatever the table holds. Each attribute takes the
                // column that carries its own name, so the order in getAttrVector does not matter
                // here. A table without one of these columns makes the indexer throw
                // ArgumentException.
                DataRow row = suchErgebnis.Rows[0];//wir erwarten nur eine Ergebniszeile
                DataColumn col = suchErgebnis.Columns[attr.getName()];
                // The cell is turned into text before it is stored. A database NULL arrives as
                // DBNull, whose ToString gives "", so setValue receives an empty string. What it
                // makes of that is up to the attribute class.
                string attrValue = suchErgebnis.Rows[0][attr.getName()].ToString();
                attr.setValue(attrValue);//speichere die korrespondierende Spalte in das zugeh. Attribut
            }

            //instanzierung OK.. nicht mehr im Neuen zustand
            base.syncMitDBEinfuegenOK(dbCon);
        }

        /// <summary>
        /// Builds a team for the given tournament, handler and dog. It is not yet in the database.
        /// </summary>
        private Team(int turnierId, int hfId, int hundeId) : base()
        {
            //Variablen anlegen, alle Felder der Datenbank werden als Attribute angelegt
            //hole die Steuerdaten zum Objekt
            teamIdAttr = new DBAttrInt(teamIdStatic, -1);//ID -1 kommt nie vor
            // The ids are taken from the arguments without checks. getNeuesTeam checks them for
            // negatives and for an existing row first, while getLeeresTeam passes 0 for all three.
            turnierIdAttr = new DBAttrIntMitDB(turnierIdStatic, turnierId);
            hfIdAttr = new DBAttrIntMitDB(hfIdStatic, hfId);
            hundeIdAttr = new DBAttrIntMitDB(hundeIdStatic, hundeId);
            // Apart from the three ids and gruppe, every value here matches the defaults of the
            // other constructors, including -1 for A-Lauf, Jumping and Open.
            startnrAttr = new DBAttrIntMitDB(startnrStatic, 0);
            startPosAttr = new DBAttrIntMitDB(startPosStatic, 0);
            akHuerdeAttr = new DBAttrIntMitDB(akHuerdeStatic, 0);
            gl1Attr = new DBAttrIntMitDB(gl1Static, 0);
            gl2Attr = new DBAttrIntMitDB(gl2Static, 0);
            gl5Attr = new DBAttrIntMitDB(gl5Static, 0);
            vk1Attr = new DBAttrIntMitDB(vk1Static, 0);
            vk2Attr = new DBAttrIntMitDB(vk2Static, 0);
            vk3Attr = new DBAttrIntMitDB(vk3Static, 0);
            svkAttr = new DBAttrIntMitDB(svkStatic, 0);
            pvk1Attr = new DBAttrIntMitDB(pvk1Static, 0);
            pvk2Attr = new DBAttrIntMitDB(pvk2Static, 0);
            pvk3Attr = new DBAttrIntMitDB(pvk3Static, 0);
            ermaessigtAttr = new DBAttrIntMitDB(ermaessigtStatic, 0);
            bezahltAttr = new DBAttrIntMitDB(bezahltStatic, 0);
            ccAttr = new DBAttrIntMitDB(ccStatic, 0);
            bjAttr = new DBAttrIntMitDB(bjStatic, 0);
            dsAttr = new DBAttrIntMitDB(dsStatic, 0);
            voaAttr = new DBAttrIntMitDB(voaStatic, 0);
            vobAttr = new DBAttrIntMitDB(vobStatic, 0);
            dk1Attr = new DBAttrIntMitDB(dk1Static, 0);
            dk2Attr = new DBAttrIntMitDB(dk2Static, 0);
            dk3Attr = new DBAttrIntMitDB(dk3Static, 0);
            pdk1Attr = new DBAttrIntMitDB(pdk1Static, 0);
            pdk2Attr = new DBAttrIntMitDB(pdk2Static, 0);
            pdk3Attr = new DBAttrIntMitDB(pdk3Static, 0);
            cscAttr = new DBAttrIntMitDB(cscStatic, 0);
            qscAttr = new DBAttrIntMitDB(qscStatic, 0);
            shyAttr = new DBAttrIntMitDB(shyStatic, 0);
            hlAttr = new DBAttrIntMitDB(hlStatic, 0);
            cscSectionAttr = new DBAttrIntMitDB(cscSectionStatic, 0);
            shySectionAttr = new DBAttrIntMitDB(shySectionStatic, 0);
            startNrMannschaftAttr = new DBAttrIntMitDB(startNrMannschaftStatic, 0);
            cscMannschaftAttr = new DBAttrStringMitDB(cscMannschaftStatic, "");
            shyMannschaftAttr = new DBAttrStringMitDB(shyMannschaftStatic, "");
            agilityAttr = new DBAttrIntMitDB(agilityStatic, 0);
            aLaufAttr = new DBAttrIntMitDB(aLaufStatic, -1);
            jumpingAttr = new DBAttrIntMitDB(jumpingStatic, -1);
            openAttr = new DBAttrIntMitDB(openStatic, -1);
            // New teams start in gruppe 1, not 0.
            gruppeAttr = new DBAttrIntMitDB(gruppeStatic, 1);
            bemerkungAttr = new DBAttrStringMitDB(bemerkungStatic, "");
            countAttr = new DBAttrIntMitDB(countStatic, 0);
            gebuehrAttr = new DBAttrRealMitDB(gebuehrStatic, 0.0f);
            gebuehr1Attr = new DBAttrIntMitDB(gebuehr1Static, 0);
            gebuehr2Attr = new DBAttrIntMitDB(gebuehr2Static, 0);
            gebuehr3Attr = new DBAttrIntMitDB(gebuehr3Static, 0);
            // Status "new": the team has no row yet, and teamid stays -1 until it is stored.
            base.statusInitNeu();
        }

        /// <summary>
        /// Creates an empty team with all ids 0, for callers that fill it themselves or use it for
        /// sucheInDB.
        /// </summary>
        public Team()
            : base()
        {
            //Variablen anlegen, alle Felder der Datenbank werden als Attribute angelegt
            //hole die Steuerdaten zum Objekt
            teamIdAttr = new DBAttrInt(teamIdStatic, -1);//ID -1 kommt nie vor
            // Everything starts zeroed or empty, and the caller sets the ids through the getters.
            // The object can also serve as the receiver of the instance sucheInDB, which needs
            // only getTableName from it.
            turnierIdAttr = new DBAttrIntMitDB(turnierIdStatic, 0);
            hfIdAttr = new DBAttrIntMitDB(hfIdStatic, 0);
            hundeIdAttr = new DBAttrIntMitDB(hundeIdStatic, 0);
            // This replaces the DBAttrInt created just above with a DBAttrIntMitDB holding 0. A
            // team built this way therefore starts with id 0, not -1.
            teamIdAttr = new DBAttrIntMitDB(teamIdStatic, 0);
            startnrAttr = new DBAttrIntMitDB(startnrStatic, 0);
            startPosAttr = new DBAttrIntMitDB(startPosStatic, 0);
            akHuerdeAttr = new DBAttrIntMitDB(akHuerdeStatic, 0);
            gl1Attr = new DBAttrIntMitDB(gl1Static, 0);
            gl2Attr = new DBAttrIntMitDB(gl2Static, 0);
            gl5Attr = new DBAttrIntMitDB(gl5Static, 0);
            vk1Attr = new DBAttrIntMitDB(vk1Static, 0);
            vk2Attr = new DBAttrIntMitDB(vk2Static, 0);
            vk3Attr = new DBAttrIntMitDB(vk3Static, 0);
            svkAttr = new DBAttrIntMitDB(svkStatic, 0);
            pvk1Attr = new DBAttrIntMitDB(pvk1Static, 0);
            pvk2Attr = new DBAttrIntMitDB(pvk2Static, 0);
            pvk3Attr = new DBAttrIntMitDB(pvk3Static, 0);
            ermaessigtAttr = new DBAttrIntMitDB(ermaessigtStatic, 0);
            bezahltAttr = new DBAttrIntMitDB(bezahltStatic, 0);
            ccAttr = new DBAttrIntMitDB(ccStatic, 0);
            bjAttr = new DBAttrIntMitDB(bjStatic, 0);
            dsAttr = new DBAttrIntMitDB(dsStatic, 0);
            voaAttr = new DBAttrIntMitDB(voaStatic, 0);
            vobAttr = new DBAttrIntMitDB(vobStatic, 0);
            dk1Attr = new DBAttrIntMitDB(dk1Static, 0);
            dk2Attr = new DBAttrIntMitDB(dk2Static, 0);
            dk3Attr = new DBAttrIntMitDB(dk3Static, 0);
            pdk1Attr = new DBAttrIntMitDB(pdk1Static, 0);
            pdk2Attr = new DBAttrIntMitDB(pdk2Static, 0);
            pdk3Attr = new DBAttrIntMitDB(pdk3Static, 0);
            cscAttr = new DBAttrIntMitDB(cscStatic, 0);
            qscAttr = new DBAttrIntMitDB(qscStatic, 0);
            shyAttr = new DBAttrIntMitDB(shyStatic, 0);
            hlAttr = new DBAttrIntMitDB(hlStatic, 0);
            // The crew attributes are assigned in a different order than in the other
            // constructors. That has no effect, because the order that counts for the framework is
            // the one in getAttrVector.
            startNrMannschaftAttr = new DBAttrIntMitDB(startNrMannschaftStatic, 0);
            cscMannschaftAttr = new DBAttrStringMitDB(cscMannschaftStatic, "");
            cscSectionAttr = new DBAttrIntMitDB(cscSectionStatic, 0);
            shyMannschaftAttr = new DBAttrStringMitDB(shyMannschaftStatic, "");
            shySectionAttr = new DBAttrIntMitDB(shySectionStatic, 0);
            agilityAttr = new DBAttrIntMitDB(agilityStatic, 0);
            aLaufAttr = new DBAttrIntMitDB(aLaufStatic, -1);
            jumpingAttr = new DBAttrIntMitDB(jumpingStatic, -1);
            openAttr = new DBAttrIntMitDB(openStatic, -1);
            gruppeAttr = new DBAttrIntMitDB(gruppeStatic, 1);
            bemerkungAttr = new DBAttrStringMitDB(bemerkungStatic, "");
            countAttr = new DBAttrIntMitDB(countStatic, 0);
            gebuehrAttr = new DBAttrRealMitDB(gebuehrStatic, 0.0f);
            gebuehr1Attr = new DBAttrIntMitDB(gebuehr1Static, 0);
            gebuehr2Attr = new DBAttrIntMitDB(gebuehr2Static, 0);
            gebuehr3Attr = new DBAttrIntMitDB(gebuehr3Static, 0);

            // Status "new" as in the private constructor. All ids here are 0 until the caller sets
            // them.
            base.statusInitNeu();
        }

        /// <summary>
        /// Table name used by the instance sucheInDB. getThisTableName returns the same text for
        /// the static lookups, and the two must be kept equal.
        /// </summary>
        protected override string getTableName()
        {
            return "team";
        }

        /// <summary>
        /// Every attribute stored with the team must be listed here. An attribute left out is
        /// neither read from a result nor written back.
        /// </summary>
        protected override ArrayList getAttrVector()
        {
            // A new list is built on each call. It holds references to the live field objects, so
            // whoever walks it reads and writes this team's own values. Adding a column means a
            // new field, a new static, an assignment in all three constructors and an entry here.
            // After that, the reading constructor also needs that column in every DataTable it is
            // given.
            ArrayList attrVector = new ArrayList();
            // teamIdAttr is listed like the others, so it takes part in both reading and writing.
            // The reading constructor also sets the id through this list.
            attrVector.Add(teamIdAttr);
            attrVector.Add(turnierIdAttr);
            attrVector.Add(hfIdAttr);
            attrVector.Add(hundeIdAttr);
            attrVector.Add(startnrAttr);
            attrVector.Add(startPosAttr);
            attrVector.Add(akHuerdeAttr);
            attrVector.Add(gl1Attr);
            attrVector.Add(gl2Attr);
            attrVector.Add(gl5Attr);
            attrVector.Add(vk1Attr);
            attrVector.Add(vk2Attr);
            attrVector.Add(vk3Attr);
            attrVector.Add(svkAttr);
            attrVector.Add(pvk1Attr);
            attrVector.Add(pvk2Attr);
            attrVector.Add(pvk3Attr);
            attrVector.Add(ccAttr);
            attrVector.Add(bjAttr);
            attrVector.Add(dsAttr);
            attrVector.Add(voaAttr);
            attrVector.Add(vobAttr);
            attrVector.Add(dk1Attr);
            attrVector.Add(dk2Attr);
            attrVector.Add(dk3Attr);
            attrVector.Add(pdk1Attr);
            attrVector.Add(pdk2Attr);
            attrVector.Add(pdk3Attr);
            attrVector.Add(cscAttr);
            attrVector.Add(qscAttr);
            attrVector.Add(shyAttr);
            attrVector.Add(hlAttr);
            attrVector.Add(cscSectionAttr);
            attrVector.Add(shySectionAttr);
            attrVector.Add(startNrMannschaftAttr);
            attrVector.Add(cscMannschaftAttr);
            attrVector.Add(shyMannschaftAttr);
            attrVector.Add(agilityAttr);
            attrVector.Add(aLaufAttr);
            attrVector.Add(jumpingAttr);
            attrVector.Add(openAttr);
            attrVector.Add(gruppeAttr);
            attrVector.Add(bemerkungAttr);
            attrVector.Add(countAttr);
            attrVector.Add(gebuehrAttr);
            attrVector.Add(gebuehr1Attr);
            attrVector.Add(gebuehr2Attr);
            attrVector.Add(gebuehr3Attr);
            attrVector.Add(ermaessigtAttr);
            attrVector.Add(bezahltAttr);

            return attrVector;
        }

        /// <summary>
        /// Static counterpart of getTableName. Static lookups have no instance on which to call the
        /// overridden method, so they use this one.
        /// </summary>
        private static string getThisTableName()
        {
            return "team";
        }

        /// <summary>
        /// In .NET, \w also matches Unicode letters and underscores. A column name such as
        /// "bikejöring" or "startnr_mannschaft" therefore passes the check.
        /// </summary>
        private static bool istSichererSqlTeil(string sqlTeil)
        {
            // A null part is accepted, and so is an empty one. Otherwise only word characters,
            // whitespace, commas and dots may appear. "startnummer desc, hfb.nachname" passes,
            // while quotes, parentheses, '=' or ';' make the caller return null.
            return sqlTeil == null || Regex.IsMatch(sqlTeil, @"^[\w\s,.]*$");
        }

        /// <summary>
        /// Each getter returns the team's own attribute object, not a copy. A value set through it
        /// changes this Team and is what the framework sees at its next sync.
        /// </summary>
        public DBAttrInt getTeamIdAttr()
        {
            return teamIdAttr;
        }

        public DBAttrIntMitDB getTurnierIdAttr()
        {
            return turnierIdAttr;
        }

        public DBAttrIntMitDB getHundefuehrerIdAttr()
        {
            return hfIdAttr;
        }

        public DBAttrIntMitDB getHundeIdAttr()
        {
            return hundeIdAttr;
        }

        public DBAttrIntMitDB getStartnrAttr()
        {
            return startnrAttr;
        }

        public DBAttrIntMitDB getStartPosAttr()
        {
            return startPosAttr;
        }

        public DBAttrIntMitDB getAkHuerdeAttr()
        {
            return akHuerdeAttr;
        }

        public DBAttrIntMitDB getGl1Attr()
        {
            return gl1Attr;
        }

        public DBAttrIntMitDB getGl2Attr()
        {
            return gl2Attr;
        }

        public DBAttrIntMitDB getGl5Attr()
        {
            return gl5Attr;
        }

        public DBAttrIntMitDB getVk1Attr()
        {
            return vk1Attr;
        }

        public DBAttrIntMitDB getVk2Attr()
        {
            return vk2Attr;
        }

        public DBAttrIntMitDB getVk3Attr()
        {
            return vk3Attr;
        }

        public DBAttrIntMitDB getSVkAttr()
        {
            return svkAttr;
        }

        public DBAttrIntMitDB getPVk1Attr()
        {
            return pvk1Attr;
        }

        public DBAttrIntMitDB getPVk2Attr()
        {
            return pvk2Attr;
        }

        public DBAttrIntMitDB getPVk3Attr()
        {
            return pvk3Attr;
        }

        public DBAttrIntMitDB getCcAttr()
        {
            return ccAttr;
        }

        public DBAttrIntMitDB getBjAttr()
        {
            return bjAttr;
        }

        public DBAttrIntMitDB getDsAttr()
        {
            return dsAttr;
        }

        public DBAttrIntMitDB getVoAAttr()
        {
            return voaAttr;
        }

        public DBAttrIntMitDB getVoBAttr()
        {
            return vobAttr;
        }

        public DBAttrIntMitDB getDk1Attr()
        {
            return dk1Attr;
        }

        public DBAttrIntMitDB getDk2Attr()
        {
            return dk2Attr;
        }

        public DBAttrIntMitDB getDk3Attr()
        {
            return dk3Attr;
        }

        public DBAttrIntMitDB getPDk1Attr()
        {
            return pdk1Attr;
        }

        public DBAttrIntMitDB getPDk2Attr()
        {
            return pdk2Attr;
        }

        public DBAttrIntMitDB getPDk3Attr()
        {
            return pdk3Attr;
        }

        public DBAttrIntMitDB getCscAttr()
        {
            return cscAttr;
        }

        public DBAttrIntMitDB getQscAttr()
        {
            return qscAttr;
        }

        public DBAttrIntMitDB getShyAttr()
        {
            return shyAttr;
        }

        public DBAttrIntMitDB getHlAttr()
        {
            return hlAttr;
        }

        public DBAttrIntMitDB getCscSectionAttr()
        {
            return cscSectionAttr;
        }

        public DBAttrIntMitDB getShySectionAttr()
        {
            return shySectionAttr;
        }

        public DBAttrIntMitDB getStartNrMannschaftAttr()
        {
            return startNrMannschaftAttr;
        }

        public DBAttrStringMitDB getCscMannschaftAttr()
        {
            return cscMannschaftAttr;
        }

        public DBAttrStringMitDB getShyMannschaftAttr()
        {
            return shyMannschaftAttr;
        }

        public DBAttrIntMitDB getAgilityAttr()
        {
            return agilityAttr;
        }

        public DBAttrIntMitDB getALaufAttr()
        {
            return aLaufAttr;
        }

        public DBAttrIntMitDB getJumpingAttr()
        {
            return jumpingAttr;
        }

        public DBAttrIntMitDB getOpenAttr()
        {
            return openAttr;
        }

        public DBAttrIntMitDB getGruppeAttr()
        {
            return gruppeAttr;
        }

        public DBAttrStringMitDB getBemerkungAttr()
        {
            return bemerkungAttr;
        }

        /// <summary>
        /// Returns the attribute of the column "count". The getter name differs from the field name
        /// countAttr.
        /// </summary>
        public DBAttrIntMitDB getTeamsCountAttr()
        {
            return countAttr;
        }

        /// <summary>
        /// Returns the real-valued fee attribute. The three getters after it return the int
        /// attributes of the columns geberw1 to geberw3.
        /// </summary>
        public DBAttrRealMitDB getGebuehrAttr()
        {
            return gebuehrAttr;
        }

        public DBAttrIntMitDB getGebuehr1Attr()
        {
            return gebuehr1Attr;
        }

        public DBAttrIntMitDB getGebuehr2Attr()
        {
            return gebuehr2Attr;
        }

        public DBAttrIntMitDB getGebuehr3Attr()
        {
            return gebuehr3Attr;
        }

        public DBAttrIntMitDB getErmaessigtAttr()
        {
            return ermaessigtAttr;
        }

        public DBAttrIntMitDB getBezahltAttr()
        {
            return bezahltAttr;
        }

        //Methoden

        public void loeschen()
        {
            // The team is only marked for deletion here. The row goes away when the framework next
            // syncs the object.
            base.statusLoeschen();
        }

        /// <summary>
        /// Runs the search against getTableName and wraps each matching row in a Team loaded from
        /// the database. An empty search result gives an empty list, not null.
        /// </summary>
        public override ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter)
        {
            ArrayList result = new ArrayList();
            // The attributes in suchparameter are passed through unchanged as the search
            // conditions.
            DataTable table = SQLObjekt.sucheInDB(dbCon, suchparameter, "", this.getTableName());
            // Each Team built here gets its own one-row table, so results with several rows yield
            // one distinct Team per row. The static single lookups below, by contrast, pass the
            // whole table to the constructor.
            foreach (DataRow row in table.Rows)
            {
                // Rows whose teamid is 0 or below are skipped. Each kept row goes into its own
                // one-row table: Clone copies only the schema and ImportRow adds that row, which
                // matches the constructor reading row 0.
                if (Convert.ToInt32(row[teamIdStatic.getName()]) > 0)
                {
                    DataTable einzelZeile = table.Clone();
                    einzelZeile.ImportRow(row);
                    result.Add(new Team(dbCon, einzelZeile));
                }
            }
            // The list of Team objects is built before rsClose is called, so each team already
            // holds copies of its values as strings passed to setValue.
            rsClose(table);
            return result;
        }

        /// <summary>
        /// Fetches one team by its id. Id 0 passes the guard and is searched like any other value.
        /// </summary>
        public static Team getTeamById(DBConnect dbCon, int teamId)
        {
            // A negative id returns null without touching the database. An id with no row also
            // returns null.
            if (teamId < 0)
            {
                return null;
            }
            Team tea = null;
            ArrayList attrList = new ArrayList();
            // The search condition is a plain DBAttrInt built on the shared teamIdStatic, so it
            // names the column teamid and carries the wanted value, for example teamid 42.
            attrList.Add(new DBAttrInt(teamIdStatic, teamId));
            // The empty third argument adds no extra clause such as an ORDER BY.
            DataTable table = SQLObjekt.sucheInDB(dbCon, attrList, "", getThisTableName());
            foreach (DataRow row in table.Rows)
            {
                // The constructor always reads row 0 of the whole table, not the current row. With
                // several matches each pass rebuilds the same team, so the first row wins.
                tea = new Team(dbCon, table);
                rsClose(table);
            }
            rsClose(table);
            // When the table has no rows, the loop never runs and tea stays null, so the caller
            // gets null for an unknown id.
            return tea;
        }

        /// <summary>
        /// Finds the team of one handler in one tournament. The two conditions are both added to
        /// the search list, so only rows matching both ids are returned.
        /// </summary>
        public static Team getTeamByHfAndTurnierId(DBConnect dbCon, int hfId, int turnierId)
        {
            // A negative handler or tournament id returns null. If several rows match, the first
            // one is used.
            if (hfId >= 0 && turnierId >= 0)
            {
                Team tea = null;
                ArrayList attrList = new ArrayList();
                attrList.Add(new DBAttrInt(hfIdStatic, hfId));
                attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
                DataTable table = SQLObjekt.sucheInDB(dbCon, attrList, "", getThisTableName());
                foreach (DataRow row in table.Rows)
                {
                    tea = new Team(dbCon, table);
                    rsClose(table);
                }
                rsClose(table);
                return tea;
            }
            return null;
        }

        /// <summary>
        /// Same pattern as getTeamByHfAndTurnierId, keyed on the dog instead of the handler. When
        /// the search finds nothing, the result is null.
        /// </summary>
        public static Team getTeamByHundeAndTurnierId(DBConnect dbCon, int hundeId, int turnierId)
        {
            // A negative dog or tournament id returns null. If several rows match, the first one
            // is used.
            if (hundeId >= 0 && turnierId >= 0)
            {
                Team tea = null;
                ArrayList attrList = new ArrayList();
                attrList.Add(new DBAttrInt(hundeIdStatic, hundeId));
                attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
                DataTable table = SQLObjekt.sucheInDB(dbCon, attrList, "", getThisTableName());
                foreach (DataRow row in table.Rows)
                {
                    tea = new Team(dbCon, table);
                    rsClose(table);
                }
                rsClose(table);
                return tea;
            }
            return null;
        }

        /// <summary>
        /// Finds a team by its start number within one tournament. When the search finds nothing,
        /// the result is null.
        /// </summary>
        public static Team getTeamByStartnummerAndTurnierId(DBConnect dbCon, int startNr, int turnierId)
        {
            // A negative start number or tournament id returns null. Start number 0, which new
            // teams carry, is still searched.
            if (startNr >= 0 && turnierId >= 0)
            {
                Team tea = null;
                ArrayList attrList = new ArrayList();
                attrList.Add(new DBAttrInt(startnrStatic, startNr));
                attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
                DataTable table = SQLObjekt.sucheInDB(dbCon, attrList, "", getThisTableName());
                foreach (DataRow row in table.Rows)
                {
                    tea = new Team(dbCon, table);
                    rsClose(table);
                }
                rsClose(table);
                return tea;
            }
            return null;
        }

        /// <summary>
        /// hundeId is not range-checked. A negative dog id still runs the query and yields null
        /// only if no row carries that id.
        /// </summary>
        public static Team getTeamByHundefuehrerHundeAndTurnierId(DBConnect dbCon, int hfId, int hundeId, int turnierId)
        {
            // Only the handler and tournament ids are range-checked. All three ids must match.
            if (hfId >= 0 && turnierId >= 0)
            {
                Team tea = null;
                ArrayList attrList = new ArrayList();
                attrList.Add(new DBAttrInt(hfIdStatic, hfId));
                attrList.Add(new DBAttrInt(hundeIdStatic, hundeId));
                attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
                DataTable table = SQLObjekt.sucheInDB(dbCon, attrList, "", getThisTableName());
                foreach (DataRow row in table.Rows)
                {
                    tea = new Team(dbCon, table);
                    rsClose(table);
                }
                rsClose(table);
                return tea;
            }
            return null;
        }

        /// <summary>
        /// Returns a display list that joins team with hfb and hund, giving the start number,
        /// handler surname and first name, dog name, the discipline flags and the crew start
        /// number. Teams without a matching handler or dog row drop out of the join.
        /// </summary>
        public static DataTable getTeamlistView(DBConnect dbCon, string wkPart, string orderStr, int turnierId)
        {
            // wkPart is inserted as a column name and orderStr as the ORDER BY list. Both go
            // straight into the query text, so they must pass istSichererSqlTeil first.
            if (turnierId < 0 || !istSichererSqlTeil(wkPart) || !istSichererSqlTeil(orderStr))
            {
                return null;
            }		
            string where;
            // An empty wkPart adds no discipline filter, which lists every team of the tournament.
            // Otherwise only teams whose named column equals 1 are listed.
            if (!wkPart.Equals(""))
            {
                where = " and (team." + wkPart + "=1)";
            }
            else
            {
                where = "";
            }
            // For example, turnierId 7, wkPart "gl1" and orderStr "startnummer" give "... where
            // ((team.turnierid = 7) and (team.gl1=1) and (team.hundefuehrerid = hfb.hfid) and
            // (team.hundeid = hund.hundeid)) ORDER BY startnummer". Columns such as gruppe,
            // gebuehr or bezahlt are not part of this view.
            string query =
                "select team.startnummer,hfb.nachname,hfb.vorname,hund.name,"
                + "team.gl1,team.gl2,team.gl5,team.vk1,team.vk2,team.vk3,team.dk1,team.dk2,team.dk3,"
                + "team.csc,team.qsc,team.shy,team.hl,team.pvk1,team.pvk2,team.pvk3,team.canicross,team.bikejöring,team.dogscooter,team.voa,team.vob,"
                + "team.startnr_mannschaft from team,hfb,hund where ((team.turnierid = " + turnierId + ")" +
                where + " and (team.hundefuehrerid = hfb.hfid) and "
                + "(team.hundeid = hund.hundeid)) ORDER BY " + orderStr;
            // The SQL text is passed as built, and turnierId is an int, so only wkPart and
            // orderStr needed the text check above.
            DataTable table = SQLObjekt.executeQuery(dbCon, query, 100);
            rsClose(table);
            return table;
        }

        /// <summary>
        /// Returns every team row of the handler, with no ordering clause. The DataTable is
        /// returned after rsClose rather than wrapped in Team objects.
        /// </summary>
        public static DataTable getTeamsByHundefuehrerId(DBConnect dbCon, int hfId)
        {
            // Teams of every tournament are returned, not just one.
            if (hfId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(hfIdStatic, hfId));
            DataTable table = SQLObjekt.sucheInDB(dbCon, attrList, "", getThisTableName());
            rsClose(table);
            return table;
        }

        /// <summary>
        /// Lists all teams of one tournament in the order orderStr gives. For example, "startnummer
        /// desc" produces " ORDER BY startnummer desc " as the extra clause. A null orderStr passes
        /// the check but is then concatenated as empty text.
        /// </summary>
        public static DataTable getTeamsByTurnierId(DBConnect dbCon, string orderStr, int turnierId)
        {
            if (turnierId < 0 || !istSichererSqlTeil(orderStr))
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            // orderStr is appended as raw text, which is why it is checked by istSichererSqlTeil
            // first.
            DataTable table = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY " + orderStr + " ", getThisTableName());
            rsClose(table);
            return table;
        }

        /// <summary>
        /// Lists every team of the tournament entered in at least one Geländelauf distance. Each
        /// team appears once, even when it is entered in several distances.
        /// </summary>
        public static DataTable getTeamsForGl(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            // The descending flags sort gl1 entrants first, then gl2 entrants without gl1, then
            // gl5-only entrants, each block by start number. A team in both gl1 and gl5 therefore
            // appears only in the gl1 block.
            string sm =
                    "select * from team where turnierid="
                    + turnierId
                    + " and (gl1=1 or gl2=1 or gl5=1) "
                    + "ORDER BY gl1 desc,gl2 desc,gl5 desc,startnummer asc";
            DataTable table = SQLObjekt.executeQuery(dbCon, sm, 100);
            rsClose(table);
            return table;
        }

        /// <summary>
        /// Single-distance list for 1 km: both conditions, gl1 equal to 1 and the tournament id,
        /// must hold, and rows are sorted by start number. getTeamsForGl2 and getTeamsForGl5 follow
        /// the same pattern.
        /// </summary>
        public static DataTable getTeamsForGl1(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(gl1Static, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);

            return firstresult;
        }

        public static DataTable getTeamsForGl2(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }		
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(gl2Static, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);

            return firstresult;
        }

        /// <summary>
        /// The 5 km list. Only rows whose gl5 column equals 1 are returned. Any other non-zero
        /// value would not match.
        /// </summary>
        public static DataTable getTeamsForGl5(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(gl5Static, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        /// <summary>
        /// Lists CaniCross entrants of every distance, using "&gt; 0" so that codes 1, 2 and 3 all
        /// match. The SQL has no ORDER BY, so the row order is whatever the database returns.
        /// </summary>
        public static DataTable getTeamsForCaniCross(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            string sm =
                    "select * from team where turnierid=" + turnierId + " and canicross > 0";
            DataTable table = SQLObjekt.executeQuery(dbCon, sm, 100);
            rsClose(table);
            return table;
        }

        /// <summary>
        /// Sprint list, with CaniCross equal to 1 and rows sorted by start number.
        /// </summary>
        public static DataTable getTeamsForCaniCrossSprint(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(ccStatic, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        public static DataTable getTeamsForCaniCrossKurz(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            // A CaniCross value of 2 is the Kurz entry, as opposed to 1 for Sprint and 3 for Lang.
            attrList.Add(new DBAttrInt(ccStatic, 2));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        public static DataTable getTeamsForCaniCrossLang(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            // A CaniCross value of 3 is the Lang entry.
            attrList.Add(new DBAttrInt(ccStatic, 3));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        /// <summary>
        /// All BikeJöring distances together. Like the CaniCross list, it has no ORDER BY.
        /// </summary>
        public static DataTable getTeamsForBikeJoering(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            string sm =
                "select * from team where turnierid=" + turnierId + " and bikejöring > 0";
            DataTable table = SQLObjekt.executeQuery(dbCon, sm, 100);
            rsClose(table);
            return table;
        }

        /// <summary>
        /// BikeJöring Sprint list, code 1, sorted by start number.
        /// </summary>
        public static DataTable getTeamsForBikeJoeringSprint(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(bjStatic, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        public static DataTable getTeamsForBikeJoeringKurz(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            // A BikeJöring value of 2 is the Kurz entry.
            attrList.Add(new DBAttrInt(bjStatic, 2));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        public static DataTable getTeamsForBikeJoeringLang(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            // A BikeJöring value of 3 is the Lang entry.
            attrList.Add(new DBAttrInt(bjStatic, 3));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        /// <summary>
        /// All DogScooter distances together, selected with "&gt; 0" and returned in database
        /// order.
        /// </summary>
        public static DataTable getTeamsForDogScooter(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            string sm =
                    "select * from team where turnierid=" + turnierId + " and dogscooter > 0";
            DataTable table = SQLObjekt.executeQuery(dbCon, sm, 100);
            rsClose(table);
            return table;
        }

        /// <summary>
        /// DogScooter Sprint list, code 1, sorted by start number.
        /// </summary>
        public static DataTable getTeamsForDogScooterSprint(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(dsStatic, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        public static DataTable getTeamsForDogScooterKurz(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            // A DogScooter value of 2 is the Kurz entry.
            attrList.Add(new DBAttrInt(dsStatic, 2));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);

            return firstresult;
        }

        public static DataTable getTeamsForDogScooterLang(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            // A DogScooter value of 3 is the Lang entry.
            attrList.Add(new DBAttrInt(dsStatic, 3));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        /// <summary>
        /// Lists the tournament's Vierkampf entrants, including the sprint variant svk. Each team
        /// appears once, in the block of the first flag set among vk1, vk2, vk3 and svk.
        /// </summary>
        public static DataTable getTeamsForVk(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            // For example, a team with vk2=1 and svk=1 sorts in the vk2 block, after all vk1
            // entrants and before teams entered only in vk3 or svk.
            string sm =
                    "select * from team where turnierid="
                    + turnierId
                    + " and (vk1=1 or vk2=1 or vk3=1 or svk=1) "
                    + "ORDER BY vk1 desc,vk2 desc,vk3 desc,svk desc,startnummer asc";
            DataTable table = SQLObjekt.executeQuery(dbCon, sm, 100);
            rsClose(table);
            return table;
        }

        /// <summary>
        /// The Para Vierkampf counterpart of getTeamsForVk, with the blocks pvk1, pvk2 and pvk3 and
        /// start-number order inside each block.
        /// </summary>
        public static DataTable getTeamsForPVk(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            string sm =
                    "select * from team where turnierid="
                    + turnierId
                    + " and (pvk1=1 or pvk2=1 or pvk3=1) "
                    + "ORDER BY pvk1 desc,pvk2 desc,pvk3 desc,startnummer asc";
            DataTable table = SQLObjekt.executeQuery(dbCon, sm, 100);
            rsClose(table);
            return table;
        }

        /// <summary>
        /// Teams entered in Vierkampf 1, sorted by start number. getTeamsForVk2 and getTeamsForVk3
        /// differ only in the flag they test.
        /// </summary>
        public static DataTable getTeamsForVk1(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(vk1Static, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        public static DataTable getTeamsForVk2(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(vk2Static, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        /// <summary>
        /// Same filter as getTeamsForVk3ToAk, but sorted by start number alone, without the
        /// grouping by hurdle.
        /// </summary>
        public static DataTable getTeamsForVk3(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(vk3Static, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        public static DataTable getTeamsForVk3ToAk(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(vk3Static, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            // Teams are grouped by their AK hurdle value before start number, so each hurdle
            // setting forms one block.
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY akhuerde, startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        /// <summary>
        /// Sprint Vierkampf list, with svk equal to 1 and rows sorted by start number.
        /// </summary>
        public static DataTable getTeamsForSVk(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(svkStatic, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        /// <summary>
        /// Para Vierkampf 1 list. The PVk2 and PVk3 methods below use the same pattern with their
        /// own flag.
        /// </summary>
        public static DataTable getTeamsForPVk1(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(pvk1Static, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        public static DataTable getTeamsForPVk2(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(pvk2Static, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        public static DataTable getTeamsForPVk3(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(pvk3Static, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        /// <summary>
        /// Dreikampf counterpart of getTeamsForVk. Teams are grouped by the first of dk1, dk2 or
        /// dk3 they are entered in, then sorted by start number.
        /// </summary>
        public static DataTable getTeamsForDk(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            string sm =
                    "select * from team where turnierid="
                    + turnierId
                    + " and (dk1=1 or dk2=1 or dk3=1) "
                    + "ORDER BY dk1 desc,dk2 desc,dk3 desc,startnummer asc";
            DataTable table = SQLObjekt.executeQuery(dbCon, sm, 100);
            rsClose(table);
            return table;
        }

        /// <summary>
        /// Dreikampf 1 list, sorted by start number. The Dk2 and Dk3 variants differ only in the
        /// flag.
        /// </summary>
        public static DataTable getTeamsForDk1(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(dk1Static, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);

            return firstresult;
        }

        public static DataTable getTeamsForDk2(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(dk2Static, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        public static DataTable getTeamsForDk3(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(dk3Static, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        public static DataTable getTeamsForDk3ToAk(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(dk3Static, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            // Same ordering as getTeamsForVk3ToAk: by AK hurdle, then by start number.
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY akhuerde, startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        /// <summary>
        /// Para Dreikampf list, grouped by the first of pdk1, pdk2 or pdk3 set, then sorted by
        /// start number.
        /// </summary>
        public static DataTable getTeamsForPDk(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            string sm =
                    "select * from team where turnierid="
                    + turnierId
                    + " and (pdk1=1 or pdk2=1 or pdk3=1) "
                    + "ORDER BY pdk1 desc,pdk2 desc,pdk3 desc,startnummer asc";
            DataTable table = SQLObjekt.executeQuery(dbCon, sm, 100);
            rsClose(table);
            return table;
        }

        /// <summary>
        /// Para Dreikampf 1 list. PDk2 and PDk3 follow the same pattern.
        /// </summary>
        public static DataTable getTeamsForPDk1(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(pdk1Static, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);

            return firstresult;
        }

        public static DataTable getTeamsForPDk2(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(pdk2Static, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        public static DataTable getTeamsForPDk3(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(pdk3Static, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        /// <summary>
        /// Lists all CSC entrants of one tournament. Unlike most discipline lists, it is ordered by
        /// crew rather than by start number.
        /// </summary>
        public static DataTable getTeamsForCsc(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(cscStatic, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            // Members of one relay crew stay together, ordered by their section within the crew.
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY cscmannschaft, cscsection asc ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        /// <summary>
        /// QSC list, with qsc equal to 1 and rows sorted by start number. Unlike CSC and SHY, it
        /// has no crew ordering.
        /// </summary>
        public static DataTable getTeamsForQsc(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(qscStatic, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);

            return firstresult;
        }

        /// <summary>
        /// Lists all SHY entrants. A team with shy=1 but no crew name sorts by the empty or null
        /// name, wherever the database places it.
        /// </summary>
        public static DataTable getTeamsForShy(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(shyStatic, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            // Members of one SHY crew stay together, ordered by section.
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY shymannschaft, shysection asc ", getThisTableName());
            rsClose(firstresult);

            return firstresult;
        }

        /// <summary>
        /// Hindernislauf list, with hl equal to 1 and rows sorted by start number.
        /// </summary>
        public static DataTable getTeamsForHl(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(hlStatic, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);

            return firstresult;
        }

        /// <summary>
        /// Lists the Agility teams of a tournament, narrowed by the open and size values. For
        /// example, open 1 and groesse 2 require open equal to 1 and gruppe equal to 2. open 0 and
        /// groesse 0 instead compare both columns with the GROESSER operator against 0.
        /// </summary>
        public static DataTable getAgilityOpenTeamsByGroesse(DBConnect dbCon, int open, int groesse, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            // This local openAttr is a new search condition built on openStatic. It is not the
            // instance field of the same name, which a static method cannot reach.
            DBAttrInt openAttr = new DBAttrInt(openStatic, open);
            int vergleich;
            // An open value of 0 does not look for 0. It switches the filter to the GROESSER
            // operator, while any other value is matched exactly. Groesse below follows the same
            // rule.
            if (open == 0)
            {
                vergleich = DBAttrBasis.GROESSER;
            }
            else
            {
                vergleich = DBAttrBasis.GLEICH;
            }
            openAttr.setVergleichsOperator(vergleich);
            DBAttrInt groesseAttr = new DBAttrInt(gruppeStatic, groesse);
            // A groesse of 0 switches the gruppe filter to GROESSER in the same way, so 0 here is
            // not an exact match on size 0.
            if (groesse == 0)
            {
                vergleich = DBAttrBasis.GROESSER;
            }
            else
            {
                vergleich = DBAttrBasis.GLEICH;
            }
            groesseAttr.setVergleichsOperator(vergleich);
            attrList.Add(openAttr);
            attrList.Add(groesseAttr);
            // The agility flag and the tournament id are always compared for equality, since they
            // keep the default operator.
            attrList.Add(new DBAttrInt(agilityStatic, 1));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            // Agility must be 1 in every case. Open and gruppe are filtered as set above.
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);

            return firstresult;
        }

        /// <summary>
        /// Fetches every member of one CSC crew by exact name, with no ORDER BY.
        /// </summary>
        public static DataTable getTeamsOfCscMannschaft(DBConnect dbCon, string mannschaft, int turnierId)
        {
            // Here the tournament id must be at least 1, while most other lookups accept 0. A null
            // or empty team name returns null without a query.
            if (mannschaft != null && !mannschaft.Equals("") && turnierId >= 1)
            {
                ArrayList attrList = new ArrayList();
                attrList.Add(new DBAttrString(cscMannschaftStatic, mannschaft));
                attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
                DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, "", getThisTableName());
                rsClose(firstresult);
                return firstresult;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// startNr is not range-checked, so 0, which is the default of teams without a crew, is
        /// searched like any other number.
        /// </summary>
        public static DataTable getTeamsForCscByMannschaftStartnr(DBConnect dbCon, int startNr, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(cscStatic, 1));
            attrList.Add(new DBAttrInt(startNrMannschaftStatic, startNr));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            // The crew is chosen by its start number, not by its name. Members are ordered by
            // section.
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY cscsection asc ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        public static DataTable getTeamsOfShyMannschaft(DBConnect dbCon, string mannschaft, int turnierId)
        {
            // As for CSC: the tournament id must be 1 or more and the team name non-empty,
            // otherwise null is returned.
            if (mannschaft != null && !mannschaft.Equals("") && turnierId >= 1)
            {
                ArrayList attrList = new ArrayList();
                attrList.Add(new DBAttrString(shyMannschaftStatic, mannschaft));
                attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
                DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, "", getThisTableName());
                rsClose(firstresult);
                return firstresult;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// SHY counterpart of getTeamsForCscByMannschaftStartnr. It requires shy=1 together with
        /// the crew start number, and its result is ordered by shysection.
        /// </summary>
        public static DataTable getTeamsForShyByMannschaftStartnr(DBConnect dbCon, int startNr, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            attrList.Add(new DBAttrInt(shyStatic, 1));
            attrList.Add(new DBAttrInt(startNrMannschaftStatic, startNr));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            // The crew is chosen by its crew start number, and members are ordered by section.
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY shysection asc ", getThisTableName());
            rsClose(firstresult);
            return firstresult;
        }

        /// <summary>
        /// Fetches the one team that holds a given section in a named CSC crew. It returns null
        /// when the arguments fail the checks or when no row matches.
        /// </summary>
        public static Team getTeamOfCscSection(DBConnect dbCon, string mannschaft, int section, int turnierId)
        {
            // Section and tournament must both be 1 or more, and the name non-empty. If several
            // rows match, row 0 is used, as in the other single lookups.
            if (mannschaft != null && !mannschaft.Equals("") && section >= 1 && turnierId >= 1)
            {
                Team tea = null;
                ArrayList attrList = new ArrayList();
                attrList.Add(new DBAttrString(cscMannschaftStatic, mannschaft));
                attrList.Add(new DBAttrInt(cscSectionStatic, section));
                attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
                DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, "", getThisTableName());
                // The loop only checks that at least one row exists. The constructor always takes
                // row 0.
                foreach (DataRow row in firstresult.Rows)
                {
                    tea = new Team(dbCon, firstresult);
                    rsClose(firstresult);
                }
                rsClose(firstresult);
                return tea;
            }
            return null;
        }

        public static Team getTeamOfShySection(DBConnect dbCon, string mannschaft, int section, int turnierId)
        {
            // Same rules as getTeamOfCscSection, applied to the SHY columns.
            if (mannschaft != null && !mannschaft.Equals("") && section >= 1 && turnierId >= 1)
            {
                Team tea = null;
                ArrayList attrList = new ArrayList();
                attrList.Add(new DBAttrString(shyMannschaftStatic, mannschaft));
                attrList.Add(new DBAttrInt(shySectionStatic, section));
                attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
                DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, "", getThisTableName());
                foreach (DataRow row in firstresult.Rows)
                {
                    tea = new Team(dbCon, firstresult);
                    rsClose(firstresult);
                }
                rsClose(firstresult);
                return tea;
            }
            return null;
        }

        /// <summary>
        /// Returns one string per crew name of the tournament. Each entry pairs the member count
        /// with the name, using either the CSC or the SHY columns. turnierId 0 is accepted here,
        /// while the crew-member lookups need 1 or more. Empty or null arguments return null.
        /// </summary>
        public static ArrayList getTeamMannschaften(DBConnect dbCon, string typ, string value, int turnierId)
        {
            if (typ != null && !typ.Equals("") && value != null && !value.Equals("") && turnierId >= 0)
            {
                ArrayList result = new ArrayList();
                string mannschaftStr;
                // The value "%" means any team whose name is not null. Any other value becomes a
                // LIKE pattern with single quotes doubled, so % and _ inside it still act as
                // wildcards. For example, "Blau%" matches "Blau 1" and "Blaue".
                if (value.Equals("%"))
                {
                    mannschaftStr = " is not null ";
                }
                else
                {
                    // For example, the value "Team's%" becomes " like 'Team''s%' ", so the quote
                    // stays part of the pattern.
                    mannschaftStr = " like '" + value.Replace("'", "''") + "' ";
                }
                ArrayList attrList = new ArrayList();
                attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));

                string wkPart;
                // Only "csc" picks the CSC columns. Any other non-empty typ falls through to the
                // SHY columns.
                if (typ.Equals("csc"))
                {
                    wkPart =
                        " AND cscmannschaft" + mannschaftStr + "GROUP BY cscmannschaft ORDER BY cscmannschaft";
                }
                else
                {
                    wkPart =
                        " AND shymannschaft" + mannschaftStr + "GROUP BY shymannschaft ORDER BY shymannschaft";
                }
                // The extra select part COUNT(*) and the GROUP BY in wkPart give one row per team
                // name, holding the number of members.
                DataTable table =
                       SQLObjekt.sucheInDB(dbCon, attrList, "COUNT(*)", wkPart, getThisTableName());
                // One string is added per grouped row, in crew-name order. With no crews, the
                // result is an empty list, not null.
                foreach (DataRow dr in table.Rows)
                {
                    string row;
                    if (typ.Equals("csc"))
                    {
                        // The select asks for "COUNT(*)" but the row is read as "Count(*)".
                        // DataTable column lookup falls back to case-insensitive matching, so both
                        // name the same column. Each entry is the count, a tab, then the team
                        // name, e.g. "3\tBlau".
                        row = dr["Count(*)"] + "\t" + dr["cscmannschaft"];
                    }
                    else
                    {
                        row = dr["Count(*)"] + "\t" + dr["shymannschaft"];
                    }
                    result.Add(row);
                }
                rsClose(table);
                return result;
            }
            return null;
        }

        /// <summary>
        /// Lists teams of the tournament that carry 0 in all ten checked discipline columns, sorted
        /// by start number. A team holding any other value, such as 2, in one of them is left out.
        /// </summary>
        public static DataTable getTeamsNotRunning(DBConnect dbCon, int turnierId)
        {
            if (turnierId < 0)
            {
                return null;
            }
            ArrayList attrList = new ArrayList();
            // Only these disciplines are required to be 0. Teams entered only in pvk, svk, dk,
            // pdk, CaniCross, BikeJöring, DogScooter, VO or Agility still appear here.
            attrList.Add(new DBAttrInt(gl1Static, 0));
            attrList.Add(new DBAttrInt(gl2Static, 0));
            attrList.Add(new DBAttrInt(gl5Static, 0));
            attrList.Add(new DBAttrInt(vk1Static, 0));
            attrList.Add(new DBAttrInt(vk2Static, 0));
            attrList.Add(new DBAttrInt(vk3Static, 0));
            attrList.Add(new DBAttrInt(cscStatic, 0));
            attrList.Add(new DBAttrInt(qscStatic, 0));
            attrList.Add(new DBAttrInt(shyStatic, 0));
            attrList.Add(new DBAttrInt(hlStatic, 0));
            attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, " ORDER BY startnummer ", getThisTableName());
            rsClose(firstresult);

            return firstresult;
        }

        /// <summary>
        /// Creates a team only if all three ids are 0 or more and no row already joins the
        /// tournament, handler and dog. Otherwise it returns null, so a null result can mean either
        /// bad ids or a duplicate.
        /// </summary>
        public static Team getNeuesTeam(DBConnect dbCon, int turnierId, int hfId, int hundeId)
        {
            if (turnierId >= 0 && hfId >= 0 && hundeId >= 0)
            {
                // All three conditions go into one search, so the same handler with another dog,
                // or the same dog in another tournament, does not count as a duplicate.
                ArrayList attrList = new ArrayList();
                attrList.Add(new DBAttrInt(turnierIdStatic, turnierId));
                attrList.Add(new DBAttrInt(hfIdStatic, hfId));
                attrList.Add(new DBAttrInt(hundeIdStatic, hundeId));
                DataTable firstresult = SQLObjekt.sucheInDB(dbCon, attrList, "", getThisTableName());
                // A team with the same tournament, handler and dog already existing makes this
                // return null. No second entry is created for that pair.
                if (firstresult.Rows.Count > 0)
                {
                    rsClose(firstresult);
                    return null;
                }
                rsClose(firstresult);
                // The new team exists only in memory with status "new". Writing it to the database
                // is left to the caller.
                return new Team(turnierId, hfId, hundeId);
            }
            // Reached only when one of the ids is negative.
            return null;
        }

        /// <summary>
        /// Goes through the private constructor, so the result differs from public Team():
        /// teamIdAttr holds a plain DBAttrInt with -1 instead of a DBAttrIntMitDB with 0.
        /// </summary>
        public static Team getLeeresTeam()
        {
            // All three ids are 0 and no duplicate check runs. The ids still pass the range checks
            // elsewhere, since those only reject values below 0.
            return new Team(0, 0, 0);
        }
     }
}
