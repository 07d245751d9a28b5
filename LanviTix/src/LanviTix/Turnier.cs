/*
 * Maps one row of the turnier table to an object made of attribute holders, each built from a
 * static column descriptor, and offers static lookups that return such objects. All three
 * constructors create the same attributes with defaults of -1 for the id and 0 or "" for the rest,
 * then set a status through inherited statusInit methods. getAttrVector lists the attributes in a
 * fixed order, and the loading constructor walks that list to copy a DataTable row in by column
 * name. The finders build search parameters from the descriptors, run the inherited sucheInDB and
 * close the table with rsClose, except the list lookup, which returns the raw table.
 */
namespace LanviTix {

    using DBFramework;
    using System;
    using System.Collections;
    using System.Data;


    /// <summary>
    /// Maps one row of the "turnier" table to an object. Each attribute is paired with a column by
    /// the name in its static descriptor, so a renamed column needs the matching descriptor changed
    /// as well.
    /// </summary>
    public class Turnier : SQLObjekt {
        /// <summary>
        /// The id is the only descriptor created with true; all other columns use false.
        /// </summary>
        private static DBAttrStatic turnierIdStatic =    new DBAttrStatic(true,  "turnierid",        "ID",                   5);
        /// <summary>
        /// Organiser id column. The static finders add it as a search filter only when the id is
        /// above 0, except getNeuesTurnier, which always filters on it, even for 0 or a negative
        /// value.
        /// </summary>
        private static DBAttrStatic veranstalterIdStatic =      new DBAttrStatic(false, "veranstalterid",   "Veranstalter-ID",      40);
        /// <summary>
        /// Tournament type column. The finders add a filter on it only for ids above 0, while
        /// getNeuesTurnier refuses any type id below 1 before it searches at all.
        /// </summary>
        private static DBAttrStatic turnierArtIdStatic =        new DBAttrStatic(false, "turnierartid",   "Turnierart-ID",      40);
        /// <summary>
        /// No finder in this class searches on this column; it only gets a default of 0 and is
        /// listed in getAttrVector, so a load fills it from the row.
        /// </summary>
        private static DBAttrStatic prueferIdStatic =           new DBAttrStatic(false, "prueferid",   "Pruefer-ID",      40);
        /// <summary>
        /// Name column, searched in getTurnierByNameVeranstalterIdAndturnierArtId and in the
        /// duplicate check of getNeuesTurnier, where it is always one of the filters.
        /// </summary>
        private static DBAttrStatic bezeichnungStatic =         new DBAttrStatic(false, "bezeichnung",      "Bezeichnung",          30);
        /// <summary>
        /// The date is held as a string attribute, not a date type. The ORDER BY clause in
        /// getAllTurniereByVeranstalterIdAndTurnierArtId names the column datum as a literal, so
        /// renaming the column means editing that clause as well as this descriptor.
        /// </summary>
        private static DBAttrStatic datumStatic =         new DBAttrStatic(false, "datum",      "Datum",          30);
        /// <summary>
        /// String column that getTurnierByTermienschutzNr searches on its own; that finder refuses
        /// an empty value before any query runs.
        /// </summary>
        private static DBAttrStatic schutznrStatic =         new DBAttrStatic(false, "terminschutznr",      "Terminschutznr",          5);
        /// <summary>
        /// Held as an int attribute with default 0, although its neighbours schutznr and zusatztext
        /// are strings; on a load its setValue still receives the cell as text.
        /// </summary>
        private static DBAttrStatic secDaySchutzStatic =           new DBAttrStatic(false, "secdays",     "2 Tages Schutz",      40);
        private static DBAttrStatic zusatztextStatic =          new DBAttrStatic(false, "zusatztext",       "Beschreibung",         40);
        /// <summary>
        /// lr1 and lr2 are held as strings with default "", while cscko and shyko below are int
        /// attributes with default 0.
        /// </summary>
        private static DBAttrStatic lr1Static =                 new DBAttrStatic(false, "lr1",              "LR-1",                 4);
        private static DBAttrStatic lr2Static =                 new DBAttrStatic(false, "lr2",              "LR-2",                 15);
        private static DBAttrStatic csckoStatic=                new DBAttrStatic(false, "cscko",            "CSC KO",               15);
        private static DBAttrStatic shykoStatic=                new DBAttrStatic(false, "shyko",            "Shorty KO",            40);
        /// <summary>
        /// The column is austragungsort, but the field is ortAttr and the getter is
        /// getVeranstaltungsortAttr, so anyone searching for one of the three names must know they
        /// belong together.
        /// </summary>
        private static DBAttrStatic ortStatic =                 new DBAttrStatic(false, "austragungsort",    "Veranstaltungsort",    40);

        /// <summary>
        /// Flags for the disciplines a tournament offers; every one starts at 0, which is the state
        /// of a tournament that offers none.
        /// </summary>
        private static DBAttrStatic gl1Static =                 new DBAttrStatic(false, "gl1",              "Geländelauf 1km",      1);
        private static DBAttrStatic gl2Static =                 new DBAttrStatic(false, "gl2",              "Geländelauf 2km",      1);
        private static DBAttrStatic gl5Static =                 new DBAttrStatic(false, "gl5",              "Geländelauf 5km",      1);
        private static DBAttrStatic vk1Static =                 new DBAttrStatic(false, "vk1",              "Vierkampf 1",          1);
        private static DBAttrStatic vk2Static =                 new DBAttrStatic(false, "vk2",              "Vierkampf 2",          1);
        private static DBAttrStatic vk3Static =                 new DBAttrStatic(false, "vk3",              "Vierkampf 3",          1);
        private static DBAttrStatic svkStatic =                 new DBAttrStatic(false, "svk",              "Sprint VK",            1);
        private static DBAttrStatic pvk1Static =                 new DBAttrStatic(false, "pvk1",              "Para Vierkampf 1",          1);
        private static DBAttrStatic pvk2Static =                 new DBAttrStatic(false, "pvk2",              "Para Vierkampf 2",          1);
        private static DBAttrStatic pvk3Static =                 new DBAttrStatic(false, "pvk3",              "Para Vierkampf 3",          1);

        /// <summary>
        /// The dk and pdk flags are declared after the pvk flags, but the constructors and
        /// getAttrVector place them after voa and vob. Only the order inside getAttrVector decides
        /// the order in which a load walks the columns; declaration order has no effect.
        /// </summary>
        private static DBAttrStatic dk1Static=                   new DBAttrStatic(false, "dk1",              "Dreikampf 1",          1);
        private static DBAttrStatic dk2Static =                  new DBAttrStatic(false, "dk2",              "Dreikampf 2",          1);
        private static DBAttrStatic dk3Static =                   new DBAttrStatic(false, "dk3",              "Dreikampf 3",          1);
        private static DBAttrStatic pdk1Static =                 new DBAttrStatic(false, "pdk1",              "Para Dreikampf 1",          1);
        private static DBAttrStatic pdk2Static =                 new DBAttrStatic(false, "pdk2",              "Para Dreikampf 2",          1);
        private static DBAttrStatic pdk3Static =                 new DBAttrStatic(false, "pdk3",              "Para Dreikampf 3",          1);
        private static DBAttrStatic ccStatic =                  new DBAttrStatic(false, "canicross",        "CaniCross",            1);
        /// <summary>
        /// The column name contains ö. The load looks columns up by this exact string, so the
        /// database column must carry the same spelling with the same character or the lookup
        /// fails.
        /// </summary>
        private static DBAttrStatic bjStatic =                  new DBAttrStatic(false, "bikejöring",       "BikeJöring",           1);
        private static DBAttrStatic dsStatic =                  new DBAttrStatic(false, "dogscooter",       "DogScooter",           1);
        private static DBAttrStatic cscStatic =                 new DBAttrStatic(false, "csc",              "CSC",                  1);
        private static DBAttrStatic qscStatic =                 new DBAttrStatic(false, "qsc",              "QSC",                  1);
        private static DBAttrStatic shyStatic =                 new DBAttrStatic(false, "shy",              "Shorty",               1);
        private static DBAttrStatic hlStatic =                  new DBAttrStatic(false, "hl",               "Hindernislauf",        1);
        /// <summary>
        /// voa and vob are flags like the others above, each with its own counter declared further
        /// down as voacnt and vobcnt.
        /// </summary>
        private static DBAttrStatic voaStatic =                 new DBAttrStatic(false, "voa",              "VO A",        1);
        private static DBAttrStatic vobStatic =                 new DBAttrStatic(false, "vob",              "VO B",        1);

        //Counter Turnier
        private static DBAttrStatic gl1cntStatic =                 new DBAttrStatic(false, "gl1cnt",              "GL1-Cnt",      2);
        /// <summary>
        /// One int counter per single discipline, default 0. CaniCross, BikeJöring and DogScooter
        /// instead have three counters each, marked S, K and L, which line up with the three length
        /// descriptors further down.
        /// </summary>
        private static DBAttrStatic gl2cntStatic =                 new DBAttrStatic(false, "gl2cnt",              "GL2-Cnt",      2);
        private static DBAttrStatic gl5cntStatic =                 new DBAttrStatic(false, "gl5cnt",              "GL5-Cnt",      2);
        private static DBAttrStatic vk1cntStatic =                 new DBAttrStatic(false, "vk1cnt",              "VK1-Cnt",      2);
        private static DBAttrStatic vk2cntStatic =                 new DBAttrStatic(false, "vk2cnt",              "VK2-Cnt",      2);
        private static DBAttrStatic vk3cntStatic =                 new DBAttrStatic(false, "vk3cnt",              "VK3-Cnt",      2);
        private static DBAttrStatic svkcntStatic =                 new DBAttrStatic(false, "svkcnt",              "SVK-Cnt",      2);
        private static DBAttrStatic dk1cntStatic =                 new DBAttrStatic(false, "dk1cnt",              "DK1-Cnt",      2);
        private static DBAttrStatic dk2cntStatic =                 new DBAttrStatic(false, "dk2cnt",              "DK2-Cnt",      2);
        private static DBAttrStatic dk3cntStatic =                 new DBAttrStatic(false, "dk3cnt",              "DK3-Cnt",      2);
        private static DBAttrStatic pdk1cntStatic =                 new DBAttrStatic(false, "pdk1cnt",              "P-DK1-Cnt",      2);
        private static DBAttrStatic pdk2cntStatic =                 new DBAttrStatic(false, "pdk2cnt",              "P-DK2-Cnt",      2);
        private static DBAttrStatic pdk3cntStatic =                 new DBAttrStatic(false, "pdk3cnt",              "P-DK3-Cnt",      2);
        private static DBAttrStatic pvk1cntStatic =                 new DBAttrStatic(false, "pvk1cnt",              "P-VK1-Cnt",      2);
        private static DBAttrStatic pvk2cntStatic =                 new DBAttrStatic(false, "pvk2cnt",              "P-VK2-Cnt",      2);
        private static DBAttrStatic pvk3cntStatic =                 new DBAttrStatic(false, "pvk3cnt",              "P-VK3-Cnt",      2);
        private static DBAttrStatic ccscntStatic =                 new DBAttrStatic(false, "ccscnt",              "CC-S-Cnt",      2);
        private static DBAttrStatic cckcntStatic =                 new DBAttrStatic(false, "cckcnt",              "CC-K-Cnt",      2);
        private static DBAttrStatic cclcntStatic =                 new DBAttrStatic(false, "cclcnt",              "CC-L-Cnt",      2);
        private static DBAttrStatic bjscntStatic =                 new DBAttrStatic(false, "bjscnt",              "BJ-S-Cnt",      2);
        private static DBAttrStatic bjkcntStatic =                 new DBAttrStatic(false, "bjkcnt",              "BJ-K-Cnt",      2);
        private static DBAttrStatic bjlcntStatic =                 new DBAttrStatic(false, "bjlcnt",              "BJ-L-Cnt",      2);
        private static DBAttrStatic dsscntStatic =                 new DBAttrStatic(false, "dsscnt",              "DS-S-Cnt",      2);
        private static DBAttrStatic dskcntStatic =                 new DBAttrStatic(false, "dskcnt",              "DS-K-Cnt",      2);
        private static DBAttrStatic dslcntStatic =                 new DBAttrStatic(false, "dslcnt",              "DS-L-Cnt",      2);

        /// <summary>
        /// Course lengths for the CC, BJ and DS classes; every one starts at 0.
        /// </summary>
        private static DBAttrStatic ccsLengthStatic =                 new DBAttrStatic(false, "ccslength",              "CC-S-Länge",      5);
        private static DBAttrStatic cckLengthStatic =                 new DBAttrStatic(false, "ccklength",              "CC-K-Länge",      5);
        private static DBAttrStatic cclLengthStatic =                 new DBAttrStatic(false, "ccllength",              "CC-L-Länge",      5);
        private static DBAttrStatic bjsLengthStatic =                 new DBAttrStatic(false, "bjslength",              "BJ-S-Länge",      5);
        private static DBAttrStatic bjkLengthStatic =                 new DBAttrStatic(false, "bjklength",              "BJ-K-Länge",      5);
        private static DBAttrStatic bjlLengthStatic =                 new DBAttrStatic(false, "bjllength",              "BJ-L-Länge",      5);
        private static DBAttrStatic dssLengthStatic =                 new DBAttrStatic(false, "dsslength",              "DS-S-Länge",      5);
        private static DBAttrStatic dskLengthStatic =                 new DBAttrStatic(false, "dsklength",              "DS-K-Länge",      5);
        private static DBAttrStatic dslLengthStatic =                 new DBAttrStatic(false, "dsllength",              "DS-L-Länge",      5);


        /// <summary>
        /// These counters are declared apart from the first counter block but follow the same
        /// pattern: int attribute, default 0, one per flag from voa to hl.
        /// </summary>
        private static DBAttrStatic voacntStatic =                 new DBAttrStatic(false, "voacnt",              "VO A-Cnt",      2);
        private static DBAttrStatic vobcntStatic =                 new DBAttrStatic(false, "vobcnt",              "VO B-Cnt",      2);
        private static DBAttrStatic csccntStatic =                 new DBAttrStatic(false, "csccnt",              "CSC-Cnt",      2);
        private static DBAttrStatic qsccntStatic =                 new DBAttrStatic(false, "qsccnt",              "QSC-Cnt",      2);
        private static DBAttrStatic shycntStatic =                 new DBAttrStatic(false, "shycnt",              "Shy-Cnt",      2);
        private static DBAttrStatic hlcntStatic =                 new DBAttrStatic(false, "hlcnt",              "HL-Cnt",      2);
        /// <summary>
        /// The "gedruckt" column is kept as an int and starts at 0.
        /// </summary>
        private static DBAttrStatic printedStatic =                 new DBAttrStatic(false, "printed",              "gedruckt",      2);


        /// <summary>
        /// The id is the only instance attribute held as a plain DBAttrInt; every other column uses
        /// a DBAttrIntMitDB or DBAttrStringMitDB. The static finders also use plain DBAttrInt and
        /// DBAttrString objects, built from the same descriptors, as search parameters.
        /// </summary>
        private DBAttrInt turnierIdAttr;
        /// <summary>
        /// Each field below is created from its static descriptor in all three constructors. A
        /// field that a constructor skips stays null, and if getAttrVector lists it, the loading
        /// constructor fails when it calls setValue on it.
        /// </summary>
        private DBAttrIntMitDB veranstalterIdAttr;
        private DBAttrIntMitDB turnierArtIdAttr;
        private DBAttrIntMitDB prueferIdAttr;
        private DBAttrStringMitDB bezeichnungAttr;
        private DBAttrStringMitDB datumAttr;
        private DBAttrStringMitDB schutznrAttr;
        private DBAttrIntMitDB secDaySchutzAttr;
        private DBAttrStringMitDB zusatztextAttr;
        private DBAttrStringMitDB lr1Attr;
        private DBAttrStringMitDB lr2Attr;
        private DBAttrIntMitDB csckoAttr;
        private DBAttrIntMitDB shykoAttr;
        private DBAttrStringMitDB ortAttr;

        /// <summary>
        /// The getters return these fields directly, so setValue on a returned flag changes this
        /// object and is what a later read of the same getter sees.
        /// </summary>
        private DBAttrIntMitDB gl1Attr;
        private DBAttrIntMitDB gl2Attr;
        private DBAttrIntMitDB gl5Attr;
        private DBAttrIntMitDB vk1Attr;
        private DBAttrIntMitDB vk2Attr;
        private DBAttrIntMitDB vk3Attr;
        private DBAttrIntMitDB svkAttr;
        private DBAttrIntMitDB dk1Attr;
        private DBAttrIntMitDB dk2Attr;
        private DBAttrIntMitDB dk3Attr;
        private DBAttrIntMitDB pdk1Attr;
        private DBAttrIntMitDB pdk2Attr;
        private DBAttrIntMitDB pdk3Attr;
        private DBAttrIntMitDB pvk1Attr;
        private DBAttrIntMitDB pvk2Attr;
        private DBAttrIntMitDB pvk3Attr;
        private DBAttrIntMitDB ccAttr;
        private DBAttrIntMitDB bjAttr;
        private DBAttrIntMitDB dsAttr;
        private DBAttrIntMitDB voaAttr;
        private DBAttrIntMitDB vobAttr;
        private DBAttrIntMitDB cscAttr;
        private DBAttrIntMitDB qscAttr;
        private DBAttrIntMitDB shyAttr;
        private DBAttrIntMitDB hlAttr;

        /// <summary>
        /// The counter fields are declared in a different order from their descriptors; only
        /// getAttrVector fixes the order that matters for a load.
        /// </summary>
        private DBAttrIntMitDB gl1cntAttr;
        private DBAttrIntMitDB gl2cntAttr;
        private DBAttrIntMitDB gl5cntAttr;
        private DBAttrIntMitDB vk1cntAttr;
        private DBAttrIntMitDB vk2cntAttr;
        private DBAttrIntMitDB vk3cntAttr;
        private DBAttrIntMitDB svkcntAttr;
        private DBAttrIntMitDB pvk1cntAttr;
        private DBAttrIntMitDB pvk2cntAttr;
        private DBAttrIntMitDB pvk3cntAttr;
        private DBAttrIntMitDB ccscntAttr;
        private DBAttrIntMitDB cckcntAttr;
        private DBAttrIntMitDB cclcntAttr;
        private DBAttrIntMitDB bjscntAttr;
        private DBAttrIntMitDB bjkcntAttr;
        private DBAttrIntMitDB bjlcntAttr;
        private DBAttrIntMitDB dsscntAttr;
        private DBAttrIntMitDB dskcntAttr;
        private DBAttrIntMitDB dslcntAttr;

        /// <summary>
        /// Course length attributes, one for each of the nine S, K and L combinations of cc, bj and
        /// ds, all int with default 0.
        /// </summary>
        private DBAttrIntMitDB ccsLengthAttr;
        private DBAttrIntMitDB cckLengthAttr;
        private DBAttrIntMitDB cclLengthAttr;
        private DBAttrIntMitDB bjsLengthAttr;
        private DBAttrIntMitDB bjkLengthAttr;
        private DBAttrIntMitDB bjlLengthAttr;
        private DBAttrIntMitDB dssLengthAttr;
        private DBAttrIntMitDB dskLengthAttr;
        private DBAttrIntMitDB dslLengthAttr;

        private DBAttrIntMitDB voacntAttr;
        private DBAttrIntMitDB vobcntAttr;
        private DBAttrIntMitDB dk1cntAttr;
        private DBAttrIntMitDB dk2cntAttr;
        private DBAttrIntMitDB dk3cntAttr;
        private DBAttrIntMitDB pdk1cntAttr;
        private DBAttrIntMitDB pdk2cntAttr;
        private DBAttrIntMitDB pdk3cntAttr;
        private DBAttrIntMitDB csccntAttr;
        private DBAttrIntMitDB qsccntAttr;
        private DBAttrIntMitDB shycntAttr;
        private DBAttrIntMitDB hlcntAttr;

        private DBAttrStringMitDB aLaufAttr;
        private DBAttrStringMitDB jumpingAttr;
        private DBAttrStringMitDB openAttr;
        private DBAttrStringMitDB gruppeAttr;
        /// <summary>
        /// printedAttr is created last in each constructor and is the last entry of getAttrVector.
        /// </summary>
        private DBAttrIntMitDB printedAttr;

        /// <summary>
        /// Builds an object from a search result. Every attribute in getAttrVector is filled from
        /// the first row of the table, looked up by column name. A name without a matching column
        /// makes the lookup fail.
        /// </summary>
        private Turnier(DBConnect dbCon, DataTable suchErgebnis) {
            // An id of -1 marks an object that has no row yet. The lookups treat only ids above 0
            // as real rows.
            turnierIdAttr = new DBAttrInt(turnierIdStatic, -1);
            // These defaults match the other two constructors. The loop below then overwrites
            // every attribute that getAttrVector lists, so a default here survives a load only for
            // an attribute left out of that list.
            veranstalterIdAttr = new DBAttrIntMitDB(veranstalterIdStatic, 0);
            turnierArtIdAttr = new DBAttrIntMitDB(turnierArtIdStatic, 0);
            prueferIdAttr = new DBAttrIntMitDB(prueferIdStatic, 0);
            bezeichnungAttr = new DBAttrStringMitDB(bezeichnungStatic, "");
            datumAttr = new DBAttrStringMitDB(datumStatic, "");
            schutznrAttr = new DBAttrStringMitDB(schutznrStatic, "");
            secDaySchutzAttr = new DBAttrIntMitDB(secDaySchutzStatic, 0);
            zusatztextAttr = new DBAttrStringMitDB(zusatztextStatic, "");
            lr1Attr = new DBAttrStringMitDB(lr1Static, "");
            lr2Attr = new DBAttrStringMitDB(lr2Static, "");
            csckoAttr = new DBAttrIntMitDB(csckoStatic, 0);
            shykoAttr = new DBAttrIntMitDB(shykoStatic, 0);
            ortAttr = new DBAttrStringMitDB(ortStatic, "");

            gl1Attr     = new DBAttrIntMitDB(gl1Static, 0);
            gl2Attr     = new DBAttrIntMitDB(gl2Static, 0);
            gl5Attr     = new DBAttrIntMitDB(gl5Static, 0);
            vk1Attr     = new DBAttrIntMitDB(vk1Static, 0);
            vk2Attr     = new DBAttrIntMitDB(vk2Static, 0);
            vk3Attr     = new DBAttrIntMitDB(vk3Static, 0);
            svkAttr     = new DBAttrIntMitDB(svkStatic, 0);
            pvk1Attr     = new DBAttrIntMitDB(pvk1Static, 0);
            pvk2Attr     = new DBAttrIntMitDB(pvk2Static, 0);
            pvk3Attr     = new DBAttrIntMitDB(pvk3Static, 0);
            ccAttr      = new DBAttrIntMitDB(ccStatic, 0);
            bjAttr      = new DBAttrIntMitDB(bjStatic, 0);
            dsAttr      = new DBAttrIntMitDB(dsStatic, 0);

            voaAttr      = new DBAttrIntMitDB(voaStatic, 0);
            vobAttr      = new DBAttrIntMitDB(vobStatic, 0);
            dk1Attr     = new DBAttrIntMitDB(dk1Static, 0);
            dk2Attr     = new DBAttrIntMitDB(dk2Static, 0);
            dk3Attr     = new DBAttrIntMitDB(dk3Static, 0);
            pdk1Attr     = new DBAttrIntMitDB(pdk1Static, 0);
            pdk2Attr     = new DBAttrIntMitDB(pdk2Static, 0);
            pdk3Attr     = new DBAttrIntMitDB(pdk3Static, 0);
            cscAttr     = new DBAttrIntMitDB(cscStatic, 0);
            qscAttr     = new DBAttrIntMitDB(qscStatic, 0);
            shyAttr     = new DBAttrIntMitDB(shyStatic, 0);
            hlAttr      = new DBAttrIntMitDB(hlStatic, 0);

            gl1cntAttr      = new DBAttrIntMitDB(gl1cntStatic, 0);
            gl2cntAttr      = new DBAttrIntMitDB(gl2cntStatic, 0);
            gl5cntAttr      = new DBAttrIntMitDB(gl5cntStatic, 0);
            vk1cntAttr      = new DBAttrIntMitDB(vk1cntStatic, 0);
            vk2cntAttr      = new DBAttrIntMitDB(vk2cntStatic, 0);
            vk3cntAttr      = new DBAttrIntMitDB(vk3cntStatic, 0);
            svkcntAttr      = new DBAttrIntMitDB(svkcntStatic, 0);
            pvk1cntAttr     = new DBAttrIntMitDB(pvk1cntStatic, 0);
            pvk2cntAttr     = new DBAttrIntMitDB(pvk2cntStatic, 0);
            pvk3cntAttr     = new DBAttrIntMitDB(pvk3cntStatic, 0);
            ccscntAttr      = new DBAttrIntMitDB(ccscntStatic, 0);
            cckcntAttr      = new DBAttrIntMitDB(cckcntStatic, 0);
            cclcntAttr      = new DBAttrIntMitDB(cclcntStatic, 0);
            bjscntAttr      = new DBAttrIntMitDB(bjscntStatic, 0);
            bjkcntAttr      = new DBAttrIntMitDB(bjkcntStatic, 0);
            bjlcntAttr      = new DBAttrIntMitDB(bjlcntStatic, 0);
            dsscntAttr      = new DBAttrIntMitDB(dsscntStatic, 0);
            dskcntAttr      = new DBAttrIntMitDB(dskcntStatic, 0);
            dslcntAttr      = new DBAttrIntMitDB(dslcntStatic, 0);

            ccsLengthAttr      = new DBAttrIntMitDB(ccsLengthStatic, 0);
            cckLengthAttr      = new DBAttrIntMitDB(cckLengthStatic, 0);
            cclLengthAttr      = new DBAttrIntMitDB(cclLengthStatic, 0);
            bjsLengthAttr      = new DBAttrIntMitDB(bjsLengthStatic, 0);
            bjkLengthAttr      = new DBAttrIntMitDB(bjkLengthStatic, 0);
            bjlLengthAttr      = new DBAttrIntMitDB(bjlLengthStatic, 0);
            dssLengthAttr      = new DBAttrIntMitDB(dssLengthStatic, 0);
            dskLengthAttr      = new DBAttrIntMitDB(dskLengthStatic, 0);
            dslLengthAttr      = new DBAttrIntMitDB(dslLengthStatic, 0);

            voacntAttr     = new DBAttrIntMitDB(voacntStatic, 0);
            vobcntAttr     = new DBAttrIntMitDB(vobcntStatic, 0);
            dk1cntAttr     = new DBAttrIntMitDB(dk1cntStatic, 0);
            dk2cntAttr     = new DBAttrIntMitDB(dk2cntStatic, 0);
            dk3cntAttr     = new DBAttrIntMitDB(dk3cntStatic, 0);
            pdk1cntAttr     = new DBAttrIntMitDB(pdk1cntStatic, 0);
            pdk2cntAttr     = new DBAttrIntMitDB(pdk2cntStatic, 0);
            pdk3cntAttr     = new DBAttrIntMitDB(pdk3cntStatic, 0);
            csccntAttr     = new DBAttrIntMitDB(csccntStatic, 0);
            qsccntAttr     = new DBAttrIntMitDB(qsccntStatic, 0);
            shycntAttr     = new DBAttrIntMitDB(shycntStatic, 0);
            hlcntAttr     = new DBAttrIntMitDB(hlcntStatic, 0);
            printedAttr     = new DBAttrIntMitDB(printedStatic, 0);

            // The status is set to "loaded from database" before the values are copied in. After
            // the loop, the object is declared in step with the database.
            statusInitAusDB();

            // getAttrVector returns the very attribute objects just created, not copies, so each
            // setValue in the loop writes into this Turnier's own fields.
            ArrayList attrVector = getAttrVector();
            // The loop visits the entries in getAttrVector order, starting with the id and ending
            // with printed.
            for(int i = 0; i < attrVector.Count; i++) {
                DBAttrBasis attr = (DBAttrBasis) attrVector[i];

                // sucheInDB hands in a single-row copy, so index 0 is the row being built. With an
                // empty table this index throws before any value is set, which is why every caller
                // builds objects only inside a loop over existing rows.
                DataRow   rs = suchErgebnis.Rows[0];
                DataColumn cl = suchErgebnis.Columns[attr.getName()];

                // Every value goes through its string form, so numeric columns are parsed back by
                // each attribute's setValue. A database NULL arrives as an empty string.
                String inString = suchErgebnis.Rows[0][attr.getName()].ToString();
                attr.setValue(inString);
            }

            // This runs only after all values are set, so the copied values count as the stored
            // state.
            this.syncMitDBEinfuegenOK(dbCon);
        }

        /// <summary>
        /// Used only by getNeuesTurnier and getLeeresTurnier. It starts from the same defaults as
        /// the other constructors and then sets the four identifying values.
        /// </summary>
        private Turnier(String bezeichnung, String datum, int veranstalterId, int turnierArtId)  {
            // The default block is repeated in all three constructors. A new column needs its
            // descriptor, its field, a line in each of the three blocks and an entry in
            // getAttrVector.
            turnierIdAttr = new DBAttrInt(turnierIdStatic, -1);
            veranstalterIdAttr = new DBAttrIntMitDB(veranstalterIdStatic, 0);
            turnierArtIdAttr = new DBAttrIntMitDB(turnierArtIdStatic, 0);
            prueferIdAttr = new DBAttrIntMitDB(prueferIdStatic, 0);
            bezeichnungAttr = new DBAttrStringMitDB(bezeichnungStatic, "");
            datumAttr = new DBAttrStringMitDB(datumStatic, "");
            schutznrAttr = new DBAttrStringMitDB(schutznrStatic, "");
            secDaySchutzAttr = new DBAttrIntMitDB(secDaySchutzStatic, 0);
            zusatztextAttr = new DBAttrStringMitDB(zusatztextStatic, "");
            lr1Attr = new DBAttrStringMitDB(lr1Static, "");
            lr2Attr = new DBAttrStringMitDB(lr2Static, "");
            csckoAttr = new DBAttrIntMitDB(csckoStatic, 0);
            shykoAttr = new DBAttrIntMitDB(shykoStatic, 0);
            ortAttr = new DBAttrStringMitDB(ortStatic, "");

            gl1Attr     = new DBAttrIntMitDB(gl1Static, 0);
            gl2Attr     = new DBAttrIntMitDB(gl2Static, 0);
            gl5Attr     = new DBAttrIntMitDB(gl5Static, 0);
            vk1Attr     = new DBAttrIntMitDB(vk1Static, 0);
            vk2Attr     = new DBAttrIntMitDB(vk2Static, 0);
            vk3Attr     = new DBAttrIntMitDB(vk3Static, 0);
            svkAttr     = new DBAttrIntMitDB(svkStatic, 0);
            pvk1Attr     = new DBAttrIntMitDB(pvk1Static, 0);
            pvk2Attr     = new DBAttrIntMitDB(pvk2Static, 0);
            pvk3Attr     = new DBAttrIntMitDB(pvk3Static, 0);
            ccAttr      = new DBAttrIntMitDB(ccStatic, 0);
            bjAttr      = new DBAttrIntMitDB(bjStatic, 0);
            dsAttr      = new DBAttrIntMitDB(dsStatic, 0);

            voaAttr      = new DBAttrIntMitDB(voaStatic, 0);
            vobAttr      = new DBAttrIntMitDB(vobStatic, 0);
            dk1Attr     = new DBAttrIntMitDB(dk1Static, 0);
            dk2Attr     = new DBAttrIntMitDB(dk2Static, 0);
            dk3Attr     = new DBAttrIntMitDB(dk3Static, 0);
            pdk1Attr     = new DBAttrIntMitDB(pdk1Static, 0);
            pdk2Attr     = new DBAttrIntMitDB(pdk2Static, 0);
            pdk3Attr     = new DBAttrIntMitDB(pdk3Static, 0);
            cscAttr     = new DBAttrIntMitDB(cscStatic, 0);
            qscAttr     = new DBAttrIntMitDB(qscStatic, 0);
            shyAttr     = new DBAttrIntMitDB(shyStatic, 0);
            hlAttr      = new DBAttrIntMitDB(hlStatic, 0);

            gl1cntAttr      = new DBAttrIntMitDB(gl1cntStatic, 0);
            gl2cntAttr      = new DBAttrIntMitDB(gl2cntStatic, 0);
            gl5cntAttr      = new DBAttrIntMitDB(gl5cntStatic, 0);
            vk1cntAttr      = new DBAttrIntMitDB(vk1cntStatic, 0);
            vk2cntAttr      = new DBAttrIntMitDB(vk2cntStatic, 0);
            vk3cntAttr      = new DBAttrIntMitDB(vk3cntStatic, 0);
            svkcntAttr      = new DBAttrIntMitDB(svkcntStatic, 0);
            pvk1cntAttr     = new DBAttrIntMitDB(pvk1cntStatic, 0);
            pvk2cntAttr     = new DBAttrIntMitDB(pvk2cntStatic, 0);
            pvk3cntAttr     = new DBAttrIntMitDB(pvk3cntStatic, 0);
            ccscntAttr      = new DBAttrIntMitDB(ccscntStatic, 0);
            cckcntAttr      = new DBAttrIntMitDB(cckcntStatic, 0);
            cclcntAttr      = new DBAttrIntMitDB(cclcntStatic, 0);
            bjscntAttr      = new DBAttrIntMitDB(bjscntStatic, 0);
            bjkcntAttr      = new DBAttrIntMitDB(bjkcntStatic, 0);
            bjlcntAttr      = new DBAttrIntMitDB(bjlcntStatic, 0);
            dsscntAttr      = new DBAttrIntMitDB(dsscntStatic, 0);
            dskcntAttr      = new DBAttrIntMitDB(dskcntStatic, 0);
            dslcntAttr      = new DBAttrIntMitDB(dslcntStatic, 0);

            ccsLengthAttr      = new DBAttrIntMitDB(ccsLengthStatic, 0);
            cckLengthAttr      = new DBAttrIntMitDB(cckLengthStatic, 0);
            cclLengthAttr      = new DBAttrIntMitDB(cclLengthStatic, 0);
            bjsLengthAttr      = new DBAttrIntMitDB(bjsLengthStatic, 0);
            bjkLengthAttr      = new DBAttrIntMitDB(bjkLengthStatic, 0);
            bjlLengthAttr      = new DBAttrIntMitDB(bjlLengthStatic, 0);
            dssLengthAttr      = new DBAttrIntMitDB(dssLengthStatic, 0);
            dskLengthAttr      = new DBAttrIntMitDB(dskLengthStatic, 0);
            dslLengthAttr      = new DBAttrIntMitDB(dslLengthStatic, 0);

            voacntAttr     = new DBAttrIntMitDB(voacntStatic, 0);
            vobcntAttr     = new DBAttrIntMitDB(vobcntStatic, 0);
            dk1cntAttr     = new DBAttrIntMitDB(dk1cntStatic, 0);
            dk2cntAttr     = new DBAttrIntMitDB(dk2cntStatic, 0);
            dk3cntAttr     = new DBAttrIntMitDB(dk3cntStatic, 0);
            pdk1cntAttr     = new DBAttrIntMitDB(pdk1cntStatic, 0);
            pdk2cntAttr     = new DBAttrIntMitDB(pdk2cntStatic, 0);
            pdk3cntAttr     = new DBAttrIntMitDB(pdk3cntStatic, 0);
            csccntAttr     = new DBAttrIntMitDB(csccntStatic, 0);
            qsccntAttr     = new DBAttrIntMitDB(qsccntStatic, 0);
            shycntAttr     = new DBAttrIntMitDB(shycntStatic, 0);
            hlcntAttr     = new DBAttrIntMitDB(hlcntStatic, 0);
            printedAttr     = new DBAttrIntMitDB(printedStatic, 0);

            // statusInitNeu must come before the setValue calls, so the four values belong to an
            // object that is still marked as new.
            statusInitNeu();

            // Only these four values differ from the defaults; prueferId, the flags, counters and
            // lengths stay 0 and the text fields stay "". Example: getLeeresTurnier passes ("",
            // "", 0, 0), so every value ends up equal to its default even though setValue is still
            // called.
            veranstalterIdAttr.setValue(veranstalterId);
            turnierArtIdAttr.setValue(turnierArtId);
            // The name and date go through the string overload of setValue and the two ids through
            // the int overload, while the loading constructor passes every value as text.
            bezeichnungAttr.setValue(bezeichnung);
            datumAttr.setValue(datum);
        }


        /// <summary>
        /// A blank object marked as new. The id stays -1 and every other value keeps its default of
        /// 0 or "".
        /// </summary>
        public Turnier() {
            // Takes no connection and runs no query; the object exists only in memory with id -1.
            turnierIdAttr = new DBAttrInt(turnierIdStatic, -1);
            veranstalterIdAttr = new DBAttrIntMitDB(veranstalterIdStatic, 0);
            turnierArtIdAttr = new DBAttrIntMitDB(turnierArtIdStatic, 0);
            prueferIdAttr = new DBAttrIntMitDB(prueferIdStatic, 0);
            bezeichnungAttr = new DBAttrStringMitDB(bezeichnungStatic, "");
            datumAttr = new DBAttrStringMitDB(datumStatic, "");
            schutznrAttr = new DBAttrStringMitDB(schutznrStatic, "");
            secDaySchutzAttr = new DBAttrIntMitDB(secDaySchutzStatic, 0);
            zusatztextAttr = new DBAttrStringMitDB(zusatztextStatic, "");
            lr1Attr = new DBAttrStringMitDB(lr1Static, "");
            lr2Attr = new DBAttrStringMitDB(lr2Static, "");
            csckoAttr = new DBAttrIntMitDB(csckoStatic, 0);
            shykoAttr = new DBAttrIntMitDB(shykoStatic, 0);
            ortAttr = new DBAttrStringMitDB(ortStatic, "");

            gl1Attr     = new DBAttrIntMitDB(gl1Static, 0);
            gl2Attr     = new DBAttrIntMitDB(gl2Static, 0);
            gl5Attr     = new DBAttrIntMitDB(gl5Static, 0);
            vk1Attr     = new DBAttrIntMitDB(vk1Static, 0);
            vk2Attr     = new DBAttrIntMitDB(vk2Static, 0);
            vk3Attr     = new DBAttrIntMitDB(vk3Static, 0);
            svkAttr     = new DBAttrIntMitDB(svkStatic, 0);
            pvk1Attr    = new DBAttrIntMitDB(pvk1Static, 0);
            pvk2Attr    = new DBAttrIntMitDB(pvk2Static, 0);
            pvk3Attr    = new DBAttrIntMitDB(pvk3Static, 0);
            ccAttr      = new DBAttrIntMitDB(ccStatic, 0);
            bjAttr      = new DBAttrIntMitDB(bjStatic, 0);
            dsAttr      = new DBAttrIntMitDB(dsStatic, 0);

            voaAttr     = new DBAttrIntMitDB(voaStatic, 0);
            vobAttr     = new DBAttrIntMitDB(vobStatic, 0);
            dk1Attr     = new DBAttrIntMitDB(dk1Static, 0);
            dk2Attr     = new DBAttrIntMitDB(dk2Static, 0);
            dk3Attr     = new DBAttrIntMitDB(dk3Static, 0);
            pdk1Attr    = new DBAttrIntMitDB(pdk1Static, 0);
            pdk2Attr    = new DBAttrIntMitDB(pdk2Static, 0);
            pdk3Attr    = new DBAttrIntMitDB(pdk3Static, 0);
            cscAttr     = new DBAttrIntMitDB(cscStatic, 0);
            qscAttr     = new DBAttrIntMitDB(qscStatic, 0);
            shyAttr     = new DBAttrIntMitDB(shyStatic, 0);
            hlAttr      = new DBAttrIntMitDB(hlStatic, 0);

            gl1cntAttr      = new DBAttrIntMitDB(gl1cntStatic, 0);
            gl2cntAttr      = new DBAttrIntMitDB(gl2cntStatic, 0);
            gl5cntAttr      = new DBAttrIntMitDB(gl5cntStatic, 0);
            vk1cntAttr      = new DBAttrIntMitDB(vk1cntStatic, 0);
            vk2cntAttr      = new DBAttrIntMitDB(vk2cntStatic, 0);
            vk3cntAttr      = new DBAttrIntMitDB(vk3cntStatic, 0);
            svkcntAttr      = new DBAttrIntMitDB(svkcntStatic, 0);
            pvk1cntAttr     = new DBAttrIntMitDB(pvk1cntStatic, 0);
            pvk2cntAttr     = new DBAttrIntMitDB(pvk2cntStatic, 0);
            pvk3cntAttr     = new DBAttrIntMitDB(pvk3cntStatic, 0);
            ccscntAttr      = new DBAttrIntMitDB(ccscntStatic, 0);
            cckcntAttr      = new DBAttrIntMitDB(cckcntStatic, 0);
            cclcntAttr      = new DBAttrIntMitDB(cclcntStatic, 0);
            bjscntAttr      = new DBAttrIntMitDB(bjscntStatic, 0);
            bjkcntAttr      = new DBAttrIntMitDB(bjkcntStatic, 0);
            bjlcntAttr      = new DBAttrIntMitDB(bjlcntStatic, 0);
            dsscntAttr      = new DBAttrIntMitDB(dsscntStatic, 0);
            dskcntAttr      = new DBAttrIntMitDB(dskcntStatic, 0);
            dslcntAttr      = new DBAttrIntMitDB(dslcntStatic, 0);

            ccsLengthAttr   = new DBAttrIntMitDB(ccsLengthStatic, 0);
            cckLengthAttr   = new DBAttrIntMitDB(cckLengthStatic, 0);
            cclLengthAttr   = new DBAttrIntMitDB(cclLengthStatic, 0);
            bjsLengthAttr   = new DBAttrIntMitDB(bjsLengthStatic, 0);
            bjkLengthAttr   = new DBAttrIntMitDB(bjkLengthStatic, 0);
            bjlLengthAttr   = new DBAttrIntMitDB(bjlLengthStatic, 0);
            dssLengthAttr   = new DBAttrIntMitDB(dssLengthStatic, 0);
            dskLengthAttr   = new DBAttrIntMitDB(dskLengthStatic, 0);
            dslLengthAttr   = new DBAttrIntMitDB(dslLengthStatic, 0);


            voacntAttr     = new DBAttrIntMitDB(voacntStatic, 0);
            vobcntAttr     = new DBAttrIntMitDB(vobcntStatic, 0);
            dk1cntAttr     = new DBAttrIntMitDB(dk1cntStatic, 0);
            dk2cntAttr     = new DBAttrIntMitDB(dk2cntStatic, 0);
            dk3cntAttr     = new DBAttrIntMitDB(dk3cntStatic, 0);
            pdk1cntAttr     = new DBAttrIntMitDB(pdk1cntStatic, 0);
            pdk2cntAttr     = new DBAttrIntMitDB(pdk2cntStatic, 0);
            pdk3cntAttr     = new DBAttrIntMitDB(pdk3cntStatic, 0);
            csccntAttr     = new DBAttrIntMitDB(csccntStatic, 0);
            qsccntAttr     = new DBAttrIntMitDB(qsccntStatic, 0);
            shycntAttr     = new DBAttrIntMitDB(shycntStatic, 0);
            hlcntAttr     = new DBAttrIntMitDB(hlcntStatic, 0);
            printedAttr     = new DBAttrIntMitDB(printedStatic, 0);


            // Here the status is set after all attributes exist and no value changes afterwards,
            // unlike the four-argument constructor, which calls setValue after statusInitNeu.
            statusInitNeu();
        }

        /// <summary>
        /// Must match getThisTableName, because instance and static searches both use this table.
        /// </summary>
        override protected string getTableName() {
            // The literal must stay equal to the one in getThisTableName: the instance sucheInDB
            // uses this one, the static finders use the other.
            return "turnier";
        }

        /// <summary>
        /// A fresh list is built on every call. Its contents decide which columns the loading
        /// constructor reads, so an attribute left out of this list keeps its default when loaded.
        /// </summary>
        override protected ArrayList getAttrVector() {
            // The list order is the order in which the loading constructor reads columns, id first
            // and printed last.
            ArrayList attrVector = new ArrayList();

            attrVector.Add(turnierIdAttr);
            attrVector.Add(veranstalterIdAttr);
            attrVector.Add(turnierArtIdAttr);
            attrVector.Add(prueferIdAttr);
            attrVector.Add(bezeichnungAttr);
            attrVector.Add(datumAttr);
            attrVector.Add(schutznrAttr);
            attrVector.Add(secDaySchutzAttr);
            attrVector.Add(zusatztextAttr);
            attrVector.Add(lr1Attr);
            attrVector.Add(lr2Attr);
            attrVector.Add(csckoAttr);
            attrVector.Add(shykoAttr);
            attrVector.Add(ortAttr);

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

            attrVector.Add(gl1cntAttr);
            attrVector.Add(gl2cntAttr);
            attrVector.Add(gl5cntAttr);
            attrVector.Add(vk1cntAttr);
            attrVector.Add(vk2cntAttr);
            attrVector.Add(vk3cntAttr);
            attrVector.Add(vk3cntAttr);
            attrVector.Add(svkcntAttr);
            attrVector.Add(pvk1cntAttr);
            attrVector.Add(pvk2cntAttr);
            attrVector.Add(pvk3cntAttr);
            attrVector.Add(ccscntAttr);
            attrVector.Add(cckcntAttr);
            attrVector.Add(cclcntAttr);
            attrVector.Add(bjscntAttr);
            attrVector.Add(bjkcntAttr);
            attrVector.Add(bjlcntAttr);
            attrVector.Add(dsscntAttr);
            attrVector.Add(dskcntAttr);
            attrVector.Add(dslcntAttr);

            attrVector.Add(ccsLengthAttr);
            attrVector.Add(cckLengthAttr);
            attrVector.Add(cclLengthAttr);
            attrVector.Add(bjsLengthAttr);
            attrVector.Add(bjkLengthAttr);
            attrVector.Add(bjlLengthAttr);
            attrVector.Add(dssLengthAttr);
            attrVector.Add(dskLengthAttr);
            attrVector.Add(dslLengthAttr);

            attrVector.Add(voacntAttr);
            attrVector.Add(vobcntAttr);
            attrVector.Add(dk1cntAttr);
            attrVector.Add(dk2cntAttr);
            attrVector.Add(dk3cntAttr);
            attrVector.Add(pdk1cntAttr);
            attrVector.Add(pdk2cntAttr);
            attrVector.Add(pdk3cntAttr);
            attrVector.Add(csccntAttr);
            attrVector.Add(qsccntAttr);
            attrVector.Add(shycntAttr);
            attrVector.Add(hlcntAttr);
            attrVector.Add(printedAttr);

            // The caller may add to or remove from the returned list without touching this
            // object's fields, but the entries themselves are the live attributes.
            return attrVector;
        }

        /// <summary>
        /// A static copy of the table name for the static lookups, which cannot call the instance
        /// override getTableName. Both must return the same name.
        /// </summary>
        private static String getThisTableName() {
            return "turnier";
        }

        public DBAttrInt getTurnierIdAttr() {
            // Each getter returns the field itself, not a copy, so setValue on the returned
            // attribute changes this object. The id getter is typed as DBAttrInt, every other
            // getter as a MitDB attribute.
            return turnierIdAttr;
        }

        public DBAttrIntMitDB getVeranstalterIdAttr() {
            return veranstalterIdAttr;
        }

        public DBAttrIntMitDB getTurnierArtIdAttr() {
            return turnierArtIdAttr;
        }

        public DBAttrIntMitDB getPrueferIdAttr() {
            return prueferIdAttr;
        }

        public DBAttrStringMitDB getBezeichnungAttr() {
            return bezeichnungAttr;
        }

        public DBAttrStringMitDB getDatumAttr() {
            return datumAttr;
        }

        public DBAttrStringMitDB getSchutzNrAttr() {
            // The getter spells SchutzNr with a capital N, the field is schutznrAttr and the
            // column is terminschutznr; all three refer to the same value.
            return schutznrAttr;
        }

        public DBAttrIntMitDB getSecDaySchutzAttr() {
            return secDaySchutzAttr;
        }

        public DBAttrStringMitDB getZusatztextAttr() {
            return zusatztextAttr;
        }

        public DBAttrStringMitDB getLr1Attr() {
            return lr1Attr;
        }

        public DBAttrStringMitDB getLr2Attr() {
            return lr2Attr;
        }

        public DBAttrIntMitDB getCscKoAttr() {
            return csckoAttr;
        }

        public DBAttrIntMitDB getShyKoAttr() {
            return shykoAttr;
        }

        public DBAttrStringMitDB getVeranstaltungsortAttr() {
            // Returns the attribute loaded from the austragungsort column.
            return ortAttr;
        }

        //Disziplinen
        public DBAttrIntMitDB getGl1Attr() {
            // The discipline getters return the flag attributes; each holds 0 on an object from
            // either the public or the four-argument constructor.
            return gl1Attr;
        }

        public DBAttrIntMitDB getGl2Attr() {
            return gl2Attr;
        }

        public DBAttrIntMitDB getGl5Attr() {
            return gl5Attr;
        }

        public DBAttrIntMitDB getVk1Attr() {
            return vk1Attr;
        }

        public DBAttrIntMitDB getVk2Attr() {
            return vk2Attr;
        }

        public DBAttrIntMitDB getVk3Attr() {
            return vk3Attr;
        }

        public DBAttrIntMitDB getSVkAttr() {
            // The getter is getSVkAttr with a capital S and V, while the field and column are svk.
            return svkAttr;
        }

        public DBAttrIntMitDB getPVk1Attr() {
            return pvk1Attr;
        }

        public DBAttrIntMitDB getPVk2Attr() {
            return pvk2Attr;
        }

        public DBAttrIntMitDB getPVk3Attr() {
            return pvk3Attr;
        }

        public DBAttrIntMitDB getCcAttr() {
            return ccAttr;
        }

        public DBAttrIntMitDB getBjAttr() {
            return bjAttr;
        }

        public DBAttrIntMitDB getDsAttr() {
            return dsAttr;
        }

        public DBAttrIntMitDB getVoAAttr() {
            return voaAttr;
        }

        public DBAttrIntMitDB getVoBAttr() {
            return vobAttr;
        }

        public DBAttrIntMitDB getDk1Attr() {
            return dk1Attr;
        }

        public DBAttrIntMitDB getDk2Attr() {
            return dk2Attr;
        }

        public DBAttrIntMitDB getDk3Attr() {
            return dk3Attr;
        }

        public DBAttrIntMitDB getPDk1Attr() {
            return pdk1Attr;
        }

        public DBAttrIntMitDB getPDk2Attr() {
            return pdk2Attr;
        }

        public DBAttrIntMitDB getPDk3Attr() {
            return pdk3Attr;
        }

        public DBAttrIntMitDB getCscAttr() {
            return cscAttr;
        }

        public DBAttrIntMitDB getQscAttr() {
            return qscAttr;
        }

        public DBAttrIntMitDB getShyAttr() {
            return shyAttr;
        }

        public DBAttrIntMitDB getHlAttr() {
            return hlAttr;
        }


        //Counter
        public DBAttrIntMitDB getGl1CntAttr() {
            // Counter getters, returning the same attribute objects that getAttrVector lists, so a
            // value set through one is the value a load or a later read sees on this object.
            return gl1cntAttr;
        }

        public DBAttrIntMitDB getGl2CntAttr() {
            return gl2cntAttr;
        }

        public DBAttrIntMitDB getGl5CntAttr() {
            return gl5cntAttr;
        }

        public DBAttrIntMitDB getVk1CntAttr() {
            return vk1cntAttr;
        }

        public DBAttrIntMitDB getVk2CntAttr() {
            return vk2cntAttr;
        }

        public DBAttrIntMitDB getVk3CntAttr() {
            return vk3cntAttr;
        }

        public DBAttrIntMitDB getSVkCntAttr() {
            return svkcntAttr;
        }

        public DBAttrIntMitDB getPVk1CntAttr() {
            return pvk1cntAttr;
        }

        public DBAttrIntMitDB getPVk2CntAttr() {
            return pvk2cntAttr;
        }

        public DBAttrIntMitDB getPVk3CntAttr() {
            return pvk3cntAttr;
        }

        public DBAttrIntMitDB getCcSCntAttr() {
            // The cc, bj and ds counters come in S, K and L variants with one getter each; there
            // is no single counter for cc, bj or ds.
            return ccscntAttr;
        }

        public DBAttrIntMitDB getCcKCntAttr() {
            return cckcntAttr;
        }

        public DBAttrIntMitDB getCcLCntAttr() {
            return cclcntAttr;
        }

        public DBAttrIntMitDB getBjSCntAttr() {
            return bjscntAttr;
        }

        public DBAttrIntMitDB getBjKCntAttr() {
            return bjkcntAttr;
        }

        public DBAttrIntMitDB getBjLCntAttr() {
            return bjlcntAttr;
        }

        public DBAttrIntMitDB getDsSCntAttr() {
            return dsscntAttr;
        }

        public DBAttrIntMitDB getDsKCntAttr() {
            return dskcntAttr;
        }

        public DBAttrIntMitDB getDsLCntAttr() {
            return dslcntAttr;
        }

        public DBAttrIntMitDB getCcSLengthAttr() {
            // Length getters for the nine cc, bj and ds course lengths; each attribute holds 0
            // until a load or a setValue changes it.
            return ccsLengthAttr;
        }
        public DBAttrIntMitDB getCcKLengthAttr() {
            return cckLengthAttr;
        }
        public DBAttrIntMitDB getCcLLengthAttr() {
            return cclLengthAttr;
        }
        //BJ getter
        public DBAttrIntMitDB getBjSLengthAttr() {
            return bjsLengthAttr;
        }

        public DBAttrIntMitDB getBjKLengthAttr() {
            return bjkLengthAttr;
        }
        public DBAttrIntMitDB getBjLLengthAttr() {
            return bjlLengthAttr;
        }
        //DS getter
        public DBAttrIntMitDB getDsSLengthAttr() {
            return dssLengthAttr;
        }
        public DBAttrIntMitDB getDsKLengthAttr() {
            return dskLengthAttr;
        }
        public DBAttrIntMitDB getDsLLengthAttr() {
            return dslLengthAttr;
        }

        public DBAttrIntMitDB getVoACntAttr() {
            // Counters for voa and vob, declared in the second counter block together with the dk,
            // pdk, csc, qsc, shy and hl counters.
            return voacntAttr;
        }

        public DBAttrIntMitDB getVoBCntAttr() {
            return vobcntAttr;
        }

        public DBAttrIntMitDB getDk1CntAttr() {
            return dk1cntAttr;
        }

        public DBAttrIntMitDB getDk2CntAttr() {
            return dk2cntAttr;
        }

        public DBAttrIntMitDB getDk3CntAttr() {
            return dk3cntAttr;
        }

        public DBAttrIntMitDB getPDk1CntAttr() {
            return pdk1cntAttr;
        }

        public DBAttrIntMitDB getPDk2CntAttr() {
            return pdk2cntAttr;
        }

        public DBAttrIntMitDB getPDk3CntAttr() {
            return pdk3cntAttr;
        }

        public DBAttrIntMitDB getCscCntAttr() {
            return csccntAttr;
        }

        public DBAttrIntMitDB getQscCntAttr() {
            return qsccntAttr;
        }

        public DBAttrIntMitDB getShyCntAttr() {
            return shycntAttr;
        }

        public DBAttrIntMitDB getHlCntAttr() {
            return hlcntAttr;
        }

        public DBAttrStringMitDB getALaufAttr() {
            return aLaufAttr;
        }
        public DBAttrStringMitDB getJumpingAttr() {
            return jumpingAttr;
        }

        public DBAttrStringMitDB getOpenAttr() {
            return openAttr;
        }

        public DBAttrStringMitDB getGruppeAttr() {
            return gruppeAttr;
        }

        public DBAttrIntMitDB getPrintedAttr() {
            return printedAttr;
        }


        /// <summary>
        /// Only changes the status to "delete". This method writes nothing to the database itself.
        /// </summary>
        public void loeschen() {
            // No check on the id is made, so this runs the same on a new object with id -1 as on a
            // loaded one.
            statusLoeschen();
        }

        /// <summary>
        /// Only rows whose id is above 0 produce a result object. One object is added for each such
        /// row.
        /// </summary>
        public override ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter) {
            // Stays empty when the search returns no rows or only rows whose id is 0 or below.
            ArrayList resultList = new ArrayList();
            // Calls the inherited four-argument search with an empty order clause, using the
            // instance table name.
            DataTable rs    =  sucheInDB(dbCon, suchparameter, "", getTableName());
            foreach(DataRow dr in rs.Rows) {
                // Convert.ToInt32 turns the id cell into an int; a DBNull id would throw
                // InvalidCastException here. Example: rows with ids 0, 4 and 9 give two objects,
                // for 4 and 9, in row order.
                if(Convert.ToInt32(dr[turnierIdStatic.getName()]) > 0) {
                    // Clone copies the columns but no rows, and ImportRow adds just this row, so
                    // the constructor's Rows[0] is exactly dr.
                    DataTable einzelZeile = rs.Clone();
                    einzelZeile.ImportRow(dr);
                    // Every object shares the same connection, and the constructor marks each one
                    // as in step with the database.
                    resultList.Add(new Turnier(dbCon, einzelZeile));
                }
            }
            // The table is closed only after every object has been built from it.
            rsClose(rs);
            return resultList;
        }

        /// <summary>
        /// Returns null for a negative organiser id. An id of 0 adds no organiser filter, and a
        /// type id of 0 or less adds no type filter, so (0, 0) lists every tournament. Rows come
        /// newest date first.
        /// </summary>
        public static DataTable getAllTurniereByVeranstalterIdAndTurnierArtId(DBConnect dbCon, int veranstallterId, int turnierArtId) {
            // A negative organiser id gives null, not an empty table, so a caller must test for
            // null before reading Rows.
            if(veranstallterId < 0) {
                return null;
            }
            // When both ids are 0 or less the list stays empty, which is how (0, 0) reaches every
            // row.
            ArrayList searchParameters = new ArrayList();
            if(veranstallterId > 0) {
                // Search parameters are plain DBAttrInt objects built on the shared descriptor;
                // they belong to no Turnier object.
                searchParameters.Add(new DBAttrInt(veranstalterIdStatic, veranstallterId));
            }
            // Example: (5, 0) searches organiser 5 of every type, (0, 2) every organiser with type
            // 2, and a negative type id behaves like 0, since only values above 0 add a filter.
            if(turnierArtId > 0) {
                searchParameters.Add(new DBAttrInt(turnierArtIdStatic, turnierArtId));
            }
            // The returned DataTable goes to the caller without rsClose, so closing it is the
            // caller's job.
            return sucheInDB(dbCon, searchParameters, " ORDER BY datum desc ", getThisTableName());
        }

        /// <summary>
        /// Returns null for a negative id or when no row matches. An id of 0 is still searched.
        /// </summary>
        public static Turnier getTurnierById(DBConnect dbCon, int turnierId) {
            // Unlike the organiser checks elsewhere, this accepts 0 and sends it as a real filter.
            // The instance sucheInDB skips ids of 0 or below, so such a row can be found here but
            // not there. The id -1 of a new object returns null at this check.
            if(turnierId < 0) {
                return null;
            }
            // Stays null when the result has no rows, since the loop below then never runs.
            Turnier result = null;
            ArrayList suchParameter = new ArrayList();
            suchParameter.Add(new DBAttrInt(turnierIdStatic, turnierId));
            DataTable rs    =  sucheInDB(dbCon, suchParameter, "", getThisTableName());
            // If several rows come back, the object built in the last pass is the one returned.
            foreach(DataRow dr in rs.Rows) {
                // The whole result table is passed, not a single-row copy as in the instance
                // sucheInDB.
                result = new Turnier(dbCon, rs);
            }
            // The table is closed after the loop, once the object has been built from it.
            rsClose(rs);
            return result;
        }

        /// <summary>
        /// Returns null for an empty name or a negative organiser id. A null name throws at Equals.
        /// Organiser 0 or type 0 drops that filter, so ("Cup", 0, 0) finds a tournament of that
        /// name with any organiser and any type.
        /// </summary>
        public static Turnier getTurnierByNameVeranstalterIdAndturnierArtId(DBConnect dbCon, String bezeichnung, int veranstalterId, int turnierArtId) {

          // The type id has no lower bound here: -3 behaves like 0 and only drops the type filter,
          // while a negative organiser id sends control to the final return null.
          if(!bezeichnung.Equals("") && veranstalterId >= 0) {
            Turnier result = null;
            ArrayList suchParameter = new ArrayList();
            // The name is always part of the search, whatever the two ids are.
            suchParameter.Add(new DBAttrString(bezeichnungStatic, bezeichnung));
            if(veranstalterId > 0) {
                suchParameter.Add(new DBAttrInt(veranstalterIdStatic, veranstalterId));
            }
            if(turnierArtId > 0) {
                suchParameter.Add(new DBAttrInt(turnierArtIdStatic, turnierArtId));
            }
            DataTable rs = sucheInDB(dbCon, suchParameter, "", getThisTableName());
            // With more than one matching row, the object from the last pass is returned.
            foreach(DataRow dr in rs.Rows) {
                // As in getTurnierById, the constructor receives the whole result table rather
                // than a single-row copy.
                result = new Turnier(dbCon, rs);
            }
            // Closed on every path that ran a query; the path that runs none skips straight to
            // return null.
            rsClose(rs);
            return result;
          }
          // Reached for an empty name or a negative organiser id, without any query.
          return null;
        }

        /// <summary>
        /// Returns null for an empty number or when no row matches. A null number throws at Equals.
        /// </summary>
        public static Turnier getTurnierByTermienschutzNr(DBConnect dbCon, String schutznr) {
            // An empty number stops here before any query; any other string, including one of only
            // spaces, is searched.
            if(schutznr.Equals("")) {
                return null;
            }
            Turnier result = null;
            ArrayList suchParameter = new ArrayList();
            // The number is searched as a string, matching the string type of its attribute.
            suchParameter.Add(new DBAttrString(schutznrStatic, schutznr));
            DataTable rs = sucheInDB(dbCon, suchParameter, "", getThisTableName());
            foreach(DataRow dr in rs.Rows) {
                // With no matching row this loop never runs and result stays null.
                result = new Turnier(dbCon, rs);
            }
            rsClose(rs);
            return result;
        }

        /// <summary>
        /// Refuses a new tournament with an empty name or a type id below 1. It also returns null
        /// when a row with the same name, date, organiser and type already exists. Here all four
        /// values are always filtered, even an organiser of 0.
        /// </summary>
        public static Turnier getNeuesTurnier(DBConnect dbCon, String bezeichnung, String datum, int veranstalterId, int turnierArtId) {
            // The organiser id is not range-checked here: -1 or 0 is searched as that exact value.
            // The date is not checked either, so an empty date is searched as an empty string. A
            // type id of 0, accepted by the other finders as no filter, is refused here.
            if(!bezeichnung.Equals("") && turnierArtId >= 1) {

                ArrayList suchParameter = new ArrayList();
                // All four filters are always added, so two tournaments with the same name,
                // organiser and type but different dates are not duplicates. Example: a stored
                // ("Cup", date A, 3, 2) does not block a new ("Cup", date B, 3, 2).
                suchParameter.Add(new DBAttrString(bezeichnungStatic, bezeichnung));
                suchParameter.Add(new DBAttrString(datumStatic, datum));
                suchParameter.Add(new DBAttrInt(veranstalterIdStatic, veranstalterId));
                suchParameter.Add(new DBAttrInt(turnierArtIdStatic, turnierArtId));

                // Only rs.Rows.Count is used from this result; no object is built from it.
                DataTable rs = sucheInDB(dbCon, suchParameter, "", getThisTableName());
                // A duplicate gives null rather than the existing row. Callers must check for null
                // before using the result.
                if(rs.Rows.Count > 0) {
                    // The table is closed on this path too before the early return.
                    rsClose(rs);
                    return null;
                }
                // Closed before the object is built, since the new object takes nothing from the
                // result.
                rsClose(rs);
                // The object is only marked as new. This method writes no row.
                return new Turnier(bezeichnung, datum, veranstalterId, turnierArtId);
            }
            // Invalid input and a duplicate both end in null, so a caller cannot tell the two
            // apart from the return value.
            return null;
        }

        /// <summary>
        /// Skips the name and type checks of getNeuesTurnier and the duplicate search. The result
        /// has an empty name, an empty date and both ids at 0.
        /// </summary>
        public static Turnier getLeeresTurnier() {
            // No connection is needed and no query runs. The type id of 0 passed here is one that
            // getNeuesTurnier would refuse, since it needs at least 1.
            return new Turnier("", "", 0, 0);
        }
    }
}
