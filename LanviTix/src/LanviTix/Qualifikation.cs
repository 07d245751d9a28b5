using System;
using System.Collections;
using System.Data.Common;
using System.Data;

using DBFramework;

namespace LanviTix
{
	/// <summary>
	/// Persistent qualification row of table "qualifikationen", found by handler, competition and
	/// date.
	/// </summary>
	public class Qualifikation : SQLObjekt
	{
//					Tabelle	Alias		Beschreibung											Länge		typ		key	nullable	Ref.Tab,Ref.Feld
		private DBAttrInt		qualiIdAttr;					//Id des Qualifikationsdatensatzes
		private DBAttrInt		hfIdAttr;						//Id des Hundeführers
		private DBAttrInt		wkIdAttr;						//Id des Wettkampfs
		private DBAttrString	datumAttr;						//Veranstaltungsdatum
		private DBAttrStringMitDB	veranstalterAttr;					//Veranstalter als Text											40	varchar			√		
		/// <summary>
		/// Per the field comment, 0 means no standard met and 1 to 4 the standard reached; nothing
		/// in this class checks that range.
		/// </summary>
		private DBAttrIntMitDB		standardAttr;					//0=nicht, 1-4 erfüllter Standard								1	int				√		
		private DBAttrRealMitDB		zeitAttr;						//Gesamtzeit in Sekunden des Profils
		private DBAttrIntMitDB		pktVkGehorsamAttr;				//Gehorsamspunkte bei Erfüllung des Standards 3 oder 4			3	int				√		
		private DBAttrIntMitDB		pktVkPart2Attr;					//Part 2 Punkte bei Erfüllung des Standards 3 oder 4			3	int				√		
		private DBAttrIntMitDB		punkteAttr;						//Max. 3 Punkte bei Erfüllung von Standard 3 oder 4				3	int				√		
		private DBAttrStringMitDB	lrNameAttr;						//(Nachname)	Leistungsrichter								40	varchar			√

		
		/// <summary>
		/// Besides the ID, handler, competition and date are also flagged true, and these three are
		/// the fields getNeueQuali treats as unique together.
		/// </summary>
		private static DBAttrStatic qualiIdStatic		= new DBAttrStatic(true,"qualiid","ID",5);
		private static DBAttrStatic hfIdStatic			= new DBAttrStatic(true,"hfId","Hundeführer-Id",5);
		private static DBAttrStatic wkIdStatic			= new DBAttrStatic(true,"wkid","Wettkampf-ID",5);
		private static DBAttrStatic datumStatic			= new DBAttrStatic(true,"datum","Veranstaltungsdatum",10);
		private static DBAttrStatic veranstalterStatic	= new DBAttrStatic(false,"veranstalter","Veranstalter",40);
		private static DBAttrStatic standardStatic		= new DBAttrStatic(false,"standard","Standard",1);
		private static DBAttrStatic zeitStatic			= new DBAttrStatic(false,"zeit","Gesamtzeit",8);
		private static DBAttrStatic pktVkGehorsamStatic	= new DBAttrStatic(false,"pktvkgehorsam","Gehorsam Pkt.",3);
		private static DBAttrStatic pktVkPart2Static	= new DBAttrStatic(false,"pktvkpart2","Teil 2 Pkt.",3);
		private static DBAttrStatic punkteStatic			= new DBAttrStatic(false,"punkte","Gesamtpunkte",3);
		private static DBAttrStatic lrNameStatic			= new DBAttrStatic(false,"lrname","LR-Name",40);
		
		/// <summary>
		/// Private Konstruktor zum Erzeugen einer existierenden
		/// Qualifikation. Der Benutzer muß die übergebene
		/// Datenbankverbindung selber zurückbauen, auch im Fehlerfall,
		/// also auch wenn diesem Konstruktor der Wert null übergeben wird.
		/// </summary>
		/// <param name="dbCon">Verweis auf das konkrete Datenbankobjekt</param>
		/// <param name="datensatz">Zur Verfügung stehender Datensatz zum Erzeugen eines Qualifikation-Objekts</param>
		private Qualifikation (DBConnect dbCon, DataRow datensatz)
		{
			// Unlike Pruefer the ID starts at 0; sucheInDB still only accepts rows with an ID
			// above 0.
			qualiIdAttr = new DBAttrInt(qualiIdStatic,0);
			hfIdAttr = new DBAttrInt(hfIdStatic,0);
			wkIdAttr = new DBAttrInt(wkIdStatic, 0);
			datumAttr = new DBAttrString (datumStatic, "");
			veranstalterAttr = new DBAttrStringMitDB (veranstalterStatic, "");
			standardAttr = new DBAttrIntMitDB (standardStatic, 0);
			zeitAttr  = new DBAttrRealMitDB (zeitStatic, 0);
			pktVkGehorsamAttr =  new DBAttrIntMitDB (pktVkGehorsamStatic, 0);
			pktVkPart2Attr =  new DBAttrIntMitDB (pktVkPart2Static, 0);
			punkteAttr =  new DBAttrIntMitDB (punkteStatic, 0);
			lrNameAttr  = new DBAttrStringMitDB (lrNameStatic, "");

			statusInitAusDB ();
		
			for (int i = 0; i < getAttrVector ().Count; i++) {			
				DBAttrBasis attr = (DBAttrBasis)getAttrVector ()[i];

				// The date is read as plain text, so searches match only the exact stored string.
				attr.setValue(datensatz[attr.getName ()].ToString());
			} // for i
			syncMitDBEinfuegenOK (dbCon);
		} // Qualifikation
		
		/// <summary>
		/// neue Qualifikation zu Hundeführer, Wettkampf und Datum
		/// </summary>
		private Qualifikation(int hfId, int wkid, string datum)
		{	
			qualiIdAttr = new DBAttrInt(qualiIdStatic,0);
			hfIdAttr = new DBAttrInt(hfIdStatic,0);
			wkIdAttr = new DBAttrInt(wkIdStatic, 0);
			datumAttr = new DBAttrString (datumStatic, "");
			veranstalterAttr = new DBAttrStringMitDB (veranstalterStatic, "");
			standardAttr = new DBAttrIntMitDB (standardStatic, 0);
			zeitAttr  = new DBAttrRealMitDB (zeitStatic, 0);
			pktVkGehorsamAttr =  new DBAttrIntMitDB (pktVkGehorsamStatic, 0);
			pktVkPart2Attr =  new DBAttrIntMitDB (pktVkPart2Static, 0);
			punkteAttr =  new DBAttrIntMitDB (punkteStatic, 0);
			lrNameAttr  = new DBAttrStringMitDB (lrNameStatic, "");

			// The three key fields are replaced after statusInitNeu by new attribute objects
			// rather than set through setValue; getAttrVector reads the fields on each call and
			// therefore sees the new objects.
			statusInitNeu ();
			
			// Initialwerte setzen
			hfIdAttr = new DBAttrInt (hfIdStatic, hfId);
			wkIdAttr = new DBAttrInt (wkIdStatic, wkid);
			datumAttr = new DBAttrString (datumStatic, datum);
		} // Qualifikation		
		
		/// <summary>
		/// Konstruktor einer neuen Qualifikation-Instanz
		/// </summary>
		public Qualifikation ()
		{
			qualiIdAttr = new DBAttrInt(qualiIdStatic,0);
			hfIdAttr = new DBAttrInt(hfIdStatic,0);
			wkIdAttr = new DBAttrInt(wkIdStatic, 0);
			datumAttr = new DBAttrString (datumStatic, "");
			veranstalterAttr = new DBAttrStringMitDB (veranstalterStatic, "");
			standardAttr = new DBAttrIntMitDB (standardStatic, 0);
			zeitAttr  = new DBAttrRealMitDB (zeitStatic, 0);
			pktVkGehorsamAttr =  new DBAttrIntMitDB (pktVkGehorsamStatic, 0);
			pktVkPart2Attr =  new DBAttrIntMitDB (pktVkPart2Static, 0);
			punkteAttr =  new DBAttrIntMitDB (punkteStatic, 0);
			lrNameAttr  = new DBAttrStringMitDB (lrNameStatic, "");

			statusInitNeu ();


		} // Qualifikation		

		
		protected override string getTableName ()
		{
			return "qualifikationen";
		} // getTableName


		protected override ArrayList getAttrVector ()
		{
			ArrayList v = new ArrayList ();
			
			v.Add (qualiIdAttr);
			v.Add (hfIdAttr);
			v.Add (wkIdAttr);
			v.Add (datumAttr);
			v.Add (veranstalterAttr);
			v.Add (standardAttr);
			v.Add (zeitAttr);
			v.Add (pktVkGehorsamAttr);
			v.Add (pktVkPart2Attr);
			v.Add (punkteAttr);
			v.Add (lrNameAttr);
			
			return v;
		} // getAttrVector


		private static string getThisTableName()
		{
			return "qualifikationen";
		} // getThisTableName


		/// <returns>gibt das DBAttr qualiId Attribut einer Qualifikationen Instanz</returns>	
		public DBAttrInt getQualiIdAttr ()
		{
			return qualiIdAttr;
		} // getQualiIdAttr
		
        public DBAttrInt getHfIdAttr()
		{
			return hfIdAttr;
		}
		public DBAttrInt getWettkampfIdAttr()
		{
			return wkIdAttr;
		} // getWettkampfIdAttr
		
		public DBAttrString getDatumAttr()
		{
			return datumAttr;
		} // getDatumAttr


		public DBAttrIntMitDB getStandardAttr()
		{
			return standardAttr;
		} // getStandardAttr

        /// <returns>gibt das DBAttr Gehorsamspunkte Attribut einer Qualifikationen Instanz</returns>
        public DBAttrIntMitDB getPktVkGehorsamAttr()
		{
			return pktVkGehorsamAttr;
		} // getPktVkGehorsamAttr


		/// <returns>gibt das DBAttr Teil-2-Punkte Attribut einer Qualifikationen Instanz</returns>
		public DBAttrIntMitDB getPktVkPart2Attr()
		{
			return pktVkPart2Attr;
		} // getPktVkPart2Attr


		/// <returns>gibt das DBAttr Punkte Attribut einer Qualifikationen Instanz</returns>
		public DBAttrIntMitDB getPunkteAttr()
		{
			return punkteAttr;
		} // getPunkteAttr


		/// <returns>gibt das DBAttr Veranstalter Attribut einer Qualifikationen Instanz</returns>
		public DBAttrStringMitDB getVeranstalterAttr()
		{
			return veranstalterAttr;
		} // getVeranstalterAttr

		/// <returns>gibt das DBAttr Zeit Attribut einer Qualifikationen Instanz</returns>
		public DBAttrRealMitDB getZeitAttr()
		{
			return zeitAttr;
		} // getZeitAttr


		/// <returns>gibt das DBAttr LR-Name Attribut einer Qualifikationen Instanz</returns>
		public DBAttrStringMitDB getLrNameAttr()
		{
			return lrNameAttr;
		} // getLrNameAttr


		/// <summary>
		///markiert die Tabelleninstanz als gelöscht
		/// </summary>	
		public void loeschen()
		{
			statusLoeschen();
		} // loeschen

		/// <summary>
		///	sucht nach gesetzten Attributen und sucht in der DB
		/// </summary>	
		/// <param name="dbCon">Referenz auf die DB-Konsole</param>
		/// <param name="suchparameter">Referenz auf ein Suchparameter-ArrayList</param>
		/// <returns>gibt eine ArrayList mit gefundenen Qualifikationen zurück</returns>	
		public override ArrayList sucheInDB (DBConnect dbCon, ArrayList suchparameter)
		{
			ArrayList retVal = new ArrayList ();
			
			DataTable suchErgebnis = sucheInDB (dbCon, suchparameter, "", getTableName ());
			
			
			foreach (DataRow dr in suchErgebnis.Rows) {
				// Same filter as in Pruefer: IDs of 0 or below are dropped.
				if (System.Convert.ToInt32 (dr [qualiIdStatic.getName ()]) > 0) {
					retVal.Add (new Qualifikation (dbCon, dr));
				}
			} // foreach
			
			rsClose (suchErgebnis);
			
			return retVal;
		} // sucheInDB

		/// <summary>
		/// gibt alle Qualifikationen zu einer HF-Id zurück
		/// </summary>
		/// <param name="dbCon">Verweis auf das konkrete Datenbankobjekt</param>
		/// <param name="hfId">Id des Hundeführers</param>
		/// <returns>gibt eine Tabelle mit den vorhandenen Qualifikationen zurück bzw.
		///			<c>NULL</c> bei negativer HF-Id</returns>
		public static DataTable getQualisByHfId(DBConnect dbCon, int hfId)
		{
			// Only negative IDs give null; an ID of 0 is still searched.
			if (hfId < 0) {
				return null;
			}

			DataTable qualis;
			ArrayList attr = new ArrayList ();
			attr.Add (new DBAttrInt (hfIdStatic, hfId));
			qualis = sucheInDB (dbCon, attr, "", Qualifikation.getThisTableName ());

			rsClose (qualis);
			return qualis;
		} // getQualisByHfId

		/// <summary>
		/// gibt alle Qualifikationen zu einer HF-Id und einem Wettkampf zurück
		/// </summary>
		/// <param name="dbCon">Verweis auf das konkrete Datenbankobjekt</param>
		/// <param name="hfId">Id des Hundeführers</param>
		/// <param name="wkId">Id des Wettkampfs</param>
		/// <returns>gibt eine Tabelle mit den vorhandenen Qualifikationen zurück bzw.
		///			<c>NULL</c> bei negativer HF-Id oder Wettkampf-Id</returns>
		public static DataTable getQualisByHfAndWkId(DBConnect dbCon, int hfId, int wkId)
		{
        	// A negative value for either ID gives null instead of an empty table, so callers must
        	// check for null.
        	if (hfId < 0 || wkId < 0) {
				return null;
			}

			DataTable qualis;
			ArrayList attr = new ArrayList ();			
			attr.Add (new DBAttrInt (hfIdStatic, hfId));
			attr.Add (new DBAttrInt (wkIdStatic, wkId));
			qualis = sucheInDB (dbCon, attr, "", Qualifikation.getThisTableName ());

			rsClose (qualis);
			return qualis;
		} // getQualisByHfAndWkId


        public static Qualifikation getQualiByHfIdWkIdAndDatum(DBConnect dbCon, int hfId, int wkId, string datum)
		{
			// A null date throws here, while an empty date gives null; with several matching rows
			// the last one is returned.
			if (hfId < 0 || wkId < 0 || datum.Equals ("")) {
				return null;
			}

			DataTable suche;
			ArrayList attr = new ArrayList ();

			Qualifikation retVal = null;
			attr.Add (new DBAttrInt (hfIdStatic, hfId));
			attr.Add (new DBAttrInt (wkIdStatic, wkId));
			attr.Add (new DBAttrString (datumStatic, datum));
            suche = sucheInDB(dbCon, attr, "", getThisTableName());
            foreach (DataRow dr in suche.Rows) {
                retVal = new Qualifikation(dbCon, dr);
                rsClose(suche);
            }

            rsClose(suche);
            return retVal;
		} // getQualiByHfIdWkIdAndDatum


		/// <summary>
		/// Returns null if a row with the same handler, competition and date exists, so one
		/// qualification per combination can be created through this method.
		/// </summary>
		public static Qualifikation getNeueQuali(DBConnect dbCon,  int hfId, int wkId, string datum)
		{
			if (hfId < 0 || wkId < 0 || datum.Equals ("")) {
				return null;
			}

			DataTable suche;
			ArrayList attr = new ArrayList ();
			attr.Add (new DBAttrInt (hfIdStatic, hfId));
			attr.Add (new DBAttrInt (wkIdStatic, wkId));
			attr.Add (new DBAttrString (datumStatic, datum));
			suche = sucheInDB(dbCon, attr, "", getThisTableName());
			if (suche.Rows.Count > 0) {
				rsClose (suche);
				return null;
			}
			rsClose (suche);
			return new Qualifikation(hfId, wkId, datum);
		} // getNeueQuali


		/// <summary>
		/// gibt eine leere Qualifikation zurück 
		/// </summary>
		/// <returns><see cref="LanviTix.Qualifikation"/>Qualifikation</returns>
		public static Qualifikation getLeereQualifikation()
		{
			// 0/0/"" skips the checks of getNeueQuali, which would reject the empty date.
			return new Qualifikation (0,0,"");
		} // getLeereQualifikation

	} // Qualifikation
} // LanviTix
