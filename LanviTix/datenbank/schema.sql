-- Schema der Datenbank TimeTracker.sqlite: eine Tabelle je LanviTix-Klasse,
-- mit den Spalten ihrer DBAttrStatic-Deklarationen.

CREATE TABLE ak (
    "akid" INTEGER PRIMARY KEY,
    "turnierId" INTEGER,
    "jahre" INTEGER,
    "altersklasse" INTEGER,
    "beschreibung" TEXT
);

CREATE TABLE csc (
    "turnierid" INTEGER,
    "startnr" INTEGER,
    "ak" INTEGER,
    "teamid1" INTEGER,
    "teamid2" INTEGER,
    "teamid3" INTEGER,
    "fruehstart" INTEGER,
    "pkt_r1" INTEGER,
    "pkt_r2" INTEGER,
    "zeit_r1" REAL,
    "zeit_r2" REAL,
    "gesamt" REAL,
    "gesamtms" INTEGER,
    "platz" INTEGER,
    "disqualifiziert" INTEGER,
    "disgrund" TEXT
);

CREATE TABLE dk (
    "turnierid" INTEGER,
    "teamId" INTEGER,
    "startnr" INTEGER,
    "gruppe" INTEGER,
    "gender" TEXT,
    "ak" INTEGER,
    "platz" INTEGER,
    "punkte" INTEGER,
    "gesamt" REAL,
    "pkt_huerde1" INTEGER,
    "zeit_huerde1" REAL,
    "bonus_huerden" INTEGER,
    "pkt_slalom1" INTEGER,
    "pkt_slalom2" INTEGER,
    "zeit_slalom1" REAL,
    "zeit_slalom2" REAL,
    "bonus_slalom1" INTEGER,
    "bonus_slalom2" INTEGER,
    "pkt_hindernis1" INTEGER,
    "pkt_hindernis2" INTEGER,
    "zeit_hindernis1" REAL,
    "zeit_hindernis2" REAL,
    "disqualifiziert" INTEGER,
    "disgrund" TEXT
);

CREATE TABLE etiketten (
    "etikettenid" INTEGER PRIMARY KEY,
    "sort" INTEGER,
    "wk" TEXT,
    "name" TEXT,
    "filename" TEXT,
    "top" REAL,
    "left" REAL,
    "width" REAL,
    "height" REAL,
    "hbetween" REAL,
    "vbetween" REAL,
    "kortop" REAL,
    "korleft" REAL,
    "korwidth" REAL,
    "korheight" REAL,
    "korhbetween" REAL,
    "korvbetween" REAL,
    "cols" INTEGER,
    "rows" INTEGER,
    "orientation" TEXT
);

CREATE TABLE farbe (
    "farbid" INTEGER PRIMARY KEY,
    "farbe" TEXT
);

CREATE TABLE gl (
    "turnierid" INTEGER,
    "teamId" INTEGER,
    "startnr" INTEGER,
    "ak" INTEGER,
    "gender" TEXT,
    "punkte" INTEGER,
    "platz" INTEGER,
    "platzcc" INTEGER,
    "platzbj" INTEGER,
    "platzds" INTEGER,
    "zeit_gl1" REAL,
    "zeit_gl2" REAL,
    "zeit_gl5" REAL,
    "zeit_ccs" REAL,
    "zeit_cck" REAL,
    "zeit_ccl" REAL,
    "zeit_bjs" REAL,
    "zeit_bjk" REAL,
    "zeit_bjl" REAL,
    "zeit_dss" REAL,
    "zeit_dsk" REAL,
    "zeit_dsl" REAL,
    "handbike" INTEGER,
    "disqualifiziert" INTEGER,
    "disgrund" TEXT
);

CREATE TABLE gebuehr (
    "gebuehrid" INTEGER PRIMARY KEY,
    "turnierid" INTEGER,
    "standard" REAL,
    "ermaessigt" REAL,
    "disziplin" TEXT
);

CREATE TABLE gehorsam (
    "gehorsamid" INTEGER,
    "vkId" INTEGER,
    "desc1" TEXT,
    "desc2" TEXT,
    "desc3" TEXT,
    "desc4" TEXT,
    "punkte1" INTEGER,
    "punkte2" INTEGER,
    "punkte3" INTEGER,
    "punkte4" INTEGER
);

CREATE TABLE hl (
    "turnierid" INTEGER,
    "teamId" INTEGER,
    "startnr" INTEGER,
    "gender" TEXT,
    "ak" INTEGER,
    "platz" INTEGER,
    "punkte" INTEGER,
    "pkt_r1" INTEGER,
    "pkt_r2" INTEGER,
    "zeit_r1" REAL,
    "zeit_r2" REAL,
    "gesamt" REAL,
    "disqualifiziert" INTEGER,
    "disgrund" TEXT
);

CREATE TABLE hund (
    "hundeid" INTEGER PRIMARY KEY,
    "name" TEXT,
    "zusatz" TEXT,
    "rasse" TEXT,
    "wurftag" TEXT,
    "chipnr" TEXT,
    "taetonr" TEXT,
    "lbnr" TEXT,
    "zbnr" TEXT,
    "regnr" TEXT,
    "katalognr" TEXT,
    "farbe" TEXT,
    "biprfg" TEXT,
    "minmax" INTEGER,
    "geschlecht" TEXT,
    "impfdatum" TEXT,
    "tierarzt" TEXT,
    "besitzer" TEXT,
    "besitzerid" INTEGER
);

CREATE TABLE hfb (
    "hfid" INTEGER PRIMARY KEY,
    "geburtstag" TEXT,
    "geburtsjahr" INTEGER,
    "vorname" TEXT,
    "nachname" TEXT,
    "mitglnr" TEXT,
    "gender" TEXT,
    "verein" TEXT,
    "strasse" TEXT,
    "plz" TEXT,
    "ort" TEXT,
    "telefon" TEXT,
    "email" TEXT,
    "verband" TEXT,
    "fuehrer" INTEGER,
    "besitzer" INTEGER
);

CREATE TABLE kg (
    "kgid" INTEGER PRIMARY KEY,
    "kgnr" INTEGER,
    "kg" TEXT,
    "verbandid" INTEGER
);

CREATE TABLE lv (
    "lvid" INTEGER PRIMARY KEY,
    "lvnr" INTEGER,
    "lv" TEXT,
    "verbandid" INTEGER
);

CREATE TABLE pruefer (
    "prueferid" INTEGER PRIMARY KEY,
    "vorname" TEXT,
    "nachname" TEXT,
    "plz" TEXT,
    "ort" TEXT,
    "strasse" TEXT,
    "hausnr" TEXT,
    "nummer" TEXT,
    "telefon" TEXT,
    "email" TEXT
);

CREATE TABLE qsc (
    "turnierid" INTEGER,
    "teamId" INTEGER,
    "ak" INTEGER,
    "punkte" INTEGER,
    "gender" TEXT,
    "pkt_r1" INTEGER,
    "pkt_r2" INTEGER,
    "zeit_r1" REAL,
    "zeit_r2" REAL,
    "disqualifiziert" INTEGER
);

CREATE TABLE qualifikationen (
    "qualiid" INTEGER PRIMARY KEY,
    "hfId" INTEGER,
    "wkid" INTEGER,
    "datum" TEXT,
    "veranstalter" TEXT,
    "standard" INTEGER,
    "zeit" REAL,
    "pktvkgehorsam" INTEGER,
    "pktvkpart2" INTEGER,
    "punkte" INTEGER,
    "lrname" TEXT
);

CREATE TABLE rasse (
    "rasseid" INTEGER PRIMARY KEY,
    "rasse" TEXT,
    "art" TEXT
);

CREATE TABLE shy (
    "turnierid" INTEGER,
    "startnr" INTEGER,
    "ak" INTEGER,
    "teamid1" INTEGER,
    "teamid2" INTEGER,
    "fruehstart" INTEGER,
    "pkt_r1" INTEGER,
    "pkt_r2" INTEGER,
    "zeit_r1" REAL,
    "zeit_r2" REAL,
    "gesamt" REAL,
    "gesamtms" INTEGER,
    "platz" INTEGER,
    "disqualifiziert" INTEGER,
    "disgrund" TEXT
);

CREATE TABLE settings (
    "turnierid" INTEGER,
    "autoload" INTEGER,
    "disziplin" TEXT,
    "startno" INTEGER,
    "durchgang" INTEGER,
    "etikettenid" INTEGER,
    "stnolaeufig" INTEGER,
    "stnofirst" INTEGER,
    "stnoabstand" INTEGER,
    "stnomodus" TEXT,
    "stnogrouping" TEXT,
    "stnosorting" TEXT,
    "stnoquery" TEXT
);

CREATE TABLE team (
    "teamid" INTEGER PRIMARY KEY,
    "turnierid" INTEGER,
    "hundefuehrerid" INTEGER,
    "hundeid" INTEGER,
    "startnummer" INTEGER,
    "startposition" INTEGER,
    "akhuerde" INTEGER,
    "gl1" INTEGER,
    "gl2" INTEGER,
    "gl5" INTEGER,
    "vk1" INTEGER,
    "vk2" INTEGER,
    "vk3" INTEGER,
    "svk" INTEGER,
    "pvk1" INTEGER,
    "pvk2" INTEGER,
    "pvk3" INTEGER,
    "canicross" INTEGER,
    "bikejöring" INTEGER,
    "dogscooter" INTEGER,
    "voa" INTEGER,
    "vob" INTEGER,
    "dk1" INTEGER,
    "dk2" INTEGER,
    "dk3" INTEGER,
    "pdk1" INTEGER,
    "pdk2" INTEGER,
    "pdk3" INTEGER,
    "csc" INTEGER,
    "qsc" INTEGER,
    "shy" INTEGER,
    "hl" INTEGER,
    "startnr_mannschaft" INTEGER,
    "cscmannschaft" TEXT,
    "shymannschaft" TEXT,
    "cscsection" INTEGER,
    "shysection" INTEGER,
    "agility" INTEGER,
    "alauf" INTEGER,
    "jumping" INTEGER,
    "open" INTEGER,
    "gruppe" INTEGER,
    "bemerkung" TEXT,
    "count" INTEGER,
    "gebuehr" REAL,
    "geberw1" INTEGER,
    "geberw2" INTEGER,
    "geberw3" INTEGER,
    "ermaessigt" INTEGER,
    "bezahlt" INTEGER
);

CREATE TABLE training (
    "trainingId" INTEGER PRIMARY KEY,
    "modusid" INTEGER,
    "teamnr" INTEGER,
    "teamId" INTEGER,
    "hfname" TEXT,
    "hundename" TEXT,
    "datum" TEXT,
    "laufzeit" REAL,
    "abbruch" INTEGER
);

CREATE TABLE turnier (
    "turnierid" INTEGER PRIMARY KEY,
    "veranstalterid" INTEGER,
    "turnierartid" INTEGER,
    "prueferid" INTEGER,
    "bezeichnung" TEXT,
    "datum" TEXT,
    "terminschutznr" TEXT,
    "secdays" INTEGER,
    "zusatztext" TEXT,
    "lr1" TEXT,
    "lr2" TEXT,
    "cscko" INTEGER,
    "shyko" INTEGER,
    "austragungsort" TEXT,
    "gl1" INTEGER,
    "gl2" INTEGER,
    "gl5" INTEGER,
    "vk1" INTEGER,
    "vk2" INTEGER,
    "vk3" INTEGER,
    "svk" INTEGER,
    "pvk1" INTEGER,
    "pvk2" INTEGER,
    "pvk3" INTEGER,
    "dk1" INTEGER,
    "dk2" INTEGER,
    "dk3" INTEGER,
    "pdk1" INTEGER,
    "pdk2" INTEGER,
    "pdk3" INTEGER,
    "canicross" INTEGER,
    "bikejöring" INTEGER,
    "dogscooter" INTEGER,
    "csc" INTEGER,
    "qsc" INTEGER,
    "shy" INTEGER,
    "hl" INTEGER,
    "voa" INTEGER,
    "vob" INTEGER,
    "gl1cnt" INTEGER,
    "gl2cnt" INTEGER,
    "gl5cnt" INTEGER,
    "vk1cnt" INTEGER,
    "vk2cnt" INTEGER,
    "vk3cnt" INTEGER,
    "svkcnt" INTEGER,
    "dk1cnt" INTEGER,
    "dk2cnt" INTEGER,
    "dk3cnt" INTEGER,
    "pdk1cnt" INTEGER,
    "pdk2cnt" INTEGER,
    "pdk3cnt" INTEGER,
    "pvk1cnt" INTEGER,
    "pvk2cnt" INTEGER,
    "pvk3cnt" INTEGER,
    "ccscnt" INTEGER,
    "cckcnt" INTEGER,
    "cclcnt" INTEGER,
    "bjscnt" INTEGER,
    "bjkcnt" INTEGER,
    "bjlcnt" INTEGER,
    "dsscnt" INTEGER,
    "dskcnt" INTEGER,
    "dslcnt" INTEGER,
    "ccslength" INTEGER,
    "ccklength" INTEGER,
    "ccllength" INTEGER,
    "bjslength" INTEGER,
    "bjklength" INTEGER,
    "bjllength" INTEGER,
    "dsslength" INTEGER,
    "dsklength" INTEGER,
    "dsllength" INTEGER,
    "voacnt" INTEGER,
    "vobcnt" INTEGER,
    "csccnt" INTEGER,
    "qsccnt" INTEGER,
    "shycnt" INTEGER,
    "hlcnt" INTEGER,
    "printed" INTEGER
);

CREATE TABLE vk (
    "turnierid" INTEGER,
    "teamId" INTEGER,
    "startnr" INTEGER,
    "gruppe" INTEGER,
    "gender" TEXT,
    "ak" INTEGER,
    "platz" INTEGER,
    "platzsvk" INTEGER,
    "punkte" INTEGER,
    "punktesvk" INTEGER,
    "pkt_gehorsam" INTEGER,
    "pkt_lf" REAL,
    "pkt_ff" REAL,
    "pkt_sitz" REAL,
    "pkt_platz" REAL,
    "pkt_steh" REAL,
    "pkt_huerde1" INTEGER,
    "pkt_huerde2" INTEGER,
    "zeit_huerde1" REAL,
    "zeit_huerde2" REAL,
    "bonus_huerden" INTEGER,
    "pkt_slalom1" INTEGER,
    "pkt_slalom2" INTEGER,
    "zeit_slalom1" REAL,
    "zeit_slalom2" REAL,
    "bonus_slalom1" INTEGER,
    "bonus_slalom2" INTEGER,
    "pkt_hindernis1" INTEGER,
    "pkt_hindernis2" INTEGER,
    "zeit_hindernis1" REAL,
    "zeit_hindernis2" REAL,
    "zeit_sprintvk" REAL,
    "disqualifiziert" INTEGER,
    "disgrund" TEXT,
    "po" TEXT
);

CREATE TABLE verband (
    "verbandid" INTEGER PRIMARY KEY,
    "verband" TEXT
);

CREATE TABLE verein (
    "vereinid" INTEGER PRIMARY KEY,
    "verein" TEXT,
    "vereinnr" TEXT,
    "mandant" INTEGER,
    "kg" TEXT,
    "verband" TEXT,
    "asp" TEXT,
    "telefon" TEXT,
    "web" TEXT,
    "email" TEXT
);

CREATE TABLE wk_desc (
    "id" INTEGER PRIMARY KEY,
    "shortname" TEXT,
    "longname" TEXT,
    "partof" INTEGER
);

