using System;
using System.Collections;
using System.Data.Common;
using System.Data;

using DBFramework;

namespace LanviTix
{
	/// <summary>
	/// Persistent examiner row of table "pruefer"; instances come from the framework's lookup
	/// methods or the static factories, and deletion is only marked via loeschen.
	/// </summary>
	public class Pruefer : SQLObjekt
	{
//					Tabelle	Alias		Beschreibung									Länge		typ		key	nullable	Ref.Tab,Ref.Feld
		private DBAttrInt			prueferIdAttr;		
		private DBAttrStringMitDB		vornameAttr;		//Vorname des Leistungsrichters										30	varchar			√
		private DBAttrStringMitDB		nachnameAttr;		//Nachname des Leistungsrichters									30	varchar			√
		private DBAttrStringMitDB		plzAttr;			//Postleitzahl des Leistungsrichters								5	varchar			√
		private DBAttrStringMitDB		ortAttr;			//Ort des Leistungsrichters											40	varchar			√
		private DBAttrStringMitDB		strasseAttr;		//Straße des Leistungsrichters										40	varchar			√
		private DBAttrStringMitDB		hausnrAttr;			//Hausnummer des Leistungsrichters									4	varchar			√
		private DBAttrStringMitDB		kennungAttr;		//Kennnummer des Leistungsrichters									15	varchar			√
		private DBAttrStringMitDB		telefonAttr;		//Telefon Nummer des Leistungsrichters (als Text)					15	varchar			√
		private DBAttrStringMitDB		emailAttr;			//Email Adresse des Leistungsrichters								40	varchar			√

		
		/// <summary>
		/// The first DBAttrStatic argument is true only for the ID here; the column names in these
		/// descriptors are what the DataRow indexer and the searches use, so they must match the
		/// table exactly.
		/// </summary>
		private static DBAttrStatic prueferIdStatic		= new DBAttrStatic(true,"prueferid","ID",5);
		private static DBAttrStatic vornameStatic		= new DBAttrStatic(false,"vorname","Vorname",30);
		private static DBAttrStatic nachnameStatic		= new DBAttrStatic(false,"nachname","Nachname",30);
		private static DBAttrStatic plzStatic			= new DBAttrStatic(false,"plz","PLZ",5);
		private static DBAttrStatic ortStatic			= new DBAttrStatic(false,"ort","Ort",40);
		private static DBAttrStatic strasseStatic		= new DBAttrStatic(false,"strasse","Straße",40);
		private static DBAttrStatic hausnrStatic		= new DBAttrStatic(false,"hausnr","Hausnummer",4);
		/// <summary>
		/// The Kennung attribute is stored in the column "nummer", not "kennung"; renaming either
		/// side breaks loading from a DataRow.
		/// </summary>
		private static DBAttrStatic kennungStatic		= new DBAttrStatic(false,"nummer","Kennnummer",15);
		private static DBAttrStatic telefonStatic		= new DBAttrStatic(false,"telefon","Telefon",15);
		private static DBAttrStatic emailStatic			= new DBAttrStatic(false,"email","Email",40);
		
		/// <summary>
		/// Private Konstruktor zum Erzeugen eines existierenden
		/// Prüfers. Der Benutzer muß die übergebene
		/// Datenbankverbindung selber zurückbauen, auch im Fehlerfall,
		/// also auch wenn diesem Konstruktor der Wert null übergeben wird.
		/// </summary>
		/// <param name="dbCon">Verweis auf das konkrete Datenbankobjekt</param>
		/// <param name="datensatz">Zur Verfügung stehender Datensatz zum Erzeugen eines Prüfer-Objekts</param>
		private Pruefer (DBConnect dbCon, DataRow datensatz)
		{
			// The ID starts at -1 so an unsaved examiner is told apart from stored rows, which
			// sucheInDB only accepts with an ID above 0.
			prueferIdAttr = new DBAttrInt(prueferIdStatic,-1);
			vornameAttr = new DBAttrStringMitDB (vornameStatic, "");
			nachnameAttr = new DBAttrStringMitDB (nachnameStatic, "");
			plzAttr = new DBAttrStringMitDB (plzStatic, "");
			ortAttr = new DBAttrStringMitDB (ortStatic, "");
			strasseAttr = new DBAttrStringMitDB (strasseStatic, "");
			hausnrAttr = new DBAttrStringMitDB (hausnrStatic, "");
			kennungAttr = new DBAttrStringMitDB (kennungStatic, "");
			telefonAttr = new DBAttrStringMitDB (telefonStatic, "");			
			emailAttr = new DBAttrStringMitDB (emailStatic, "");

			// The status is set to "loaded from DB" before the values are copied, so the setValue
			// calls below are made in that state rather than as edits of a new object.
			statusInitAusDB ();
		
			// Every attribute in getAttrVector must have a same-named column in datensatz,
			// otherwise the indexer throws; DBNull becomes an empty string via ToString.
			for (int i = 0; i < getAttrVector ().Count; i++) {			
				DBAttrBasis attr = (DBAttrBasis)getAttrVector ()[i];

				attr.setValue(datensatz[attr.getName ()].ToString());
			} // for i
			// Called only after all values are copied, so the object is marked in sync with the
			// row it was read from.
			syncMitDBEinfuegenOK (dbCon);
		} // Pruefer
		
		/// <summary>
		/// neuer Prüfer mit Vorname und Nachname
		/// </summary>
		private Pruefer(string vorname, string nachname)
		{	
			prueferIdAttr = new DBAttrInt(prueferIdStatic,-1);
			vornameAttr = new DBAttrStringMitDB (vornameStatic, "");
			nachnameAttr = new DBAttrStringMitDB (nachnameStatic, "");
			plzAttr = new DBAttrStringMitDB (plzStatic, "");
			ortAttr = new DBAttrStringMitDB (ortStatic, "");
			strasseAttr = new DBAttrStringMitDB (strasseStatic, "");
			hausnrAttr = new DBAttrStringMitDB (hausnrStatic, "");
			kennungAttr = new DBAttrStringMitDB (kennungStatic, "");
			telefonAttr = new DBAttrStringMitDB (telefonStatic, "");			
			emailAttr = new DBAttrStringMitDB (emailStatic, "");

			// New objects are marked as new before the initial values are set; all fields except
			// the names start empty.
			statusInitNeu ();
			
			// Initialwerte setzen
			((DBAttrString)vornameAttr).setValue (vorname);
			((DBAttrString)nachnameAttr).setValue (nachname);
			((DBAttrString)plzAttr).setValue ("");
			((DBAttrString)ortAttr).setValue ("");
			((DBAttrString)strasseAttr).setValue ("");
			((DBAttrString)hausnrAttr).setValue ("");
			((DBAttrString)kennungAttr).setValue ("");
			((DBAttrString)telefonAttr).setValue ("");
			((DBAttrString)emailAttr).setValue ("");

		} // Pruefer		
		
		/// <summary>
		/// Konstruktor einer neuen Leistungsrichter-Instanz
		/// </summary>
		public Pruefer ()
		{
			prueferIdAttr = new DBAttrInt(prueferIdStatic,-1);
			vornameAttr = new DBAttrStringMitDB (vornameStatic, "");
			nachnameAttr = new DBAttrStringMitDB (nachnameStatic, "");
			plzAttr = new DBAttrStringMitDB (plzStatic, "");
			ortAttr = new DBAttrStringMitDB (ortStatic, "");
			strasseAttr = new DBAttrStringMitDB (strasseStatic, "");
			hausnrAttr = new DBAttrStringMitDB (hausnrStatic, "");
			kennungAttr = new DBAttrStringMitDB (kennungStatic, "");
			telefonAttr = new DBAttrStringMitDB (telefonStatic, "");			
			emailAttr = new DBAttrStringMitDB (emailStatic, "");

			statusInitNeu ();


		} // Pruefer		

		
		protected override string getTableName ()
		{
			return "pruefer";
		} // getTableName


		/// <summary>
		/// A new list is built on every call over the current fields; the order here is the order
		/// used when loading from a DataRow.
		/// </summary>
		protected override ArrayList getAttrVector ()
		{
			ArrayList v = new ArrayList ();
			
			v.Add (prueferIdAttr);
			v.Add (vornameAttr);
			v.Add (nachnameAttr);
			v.Add (plzAttr);
			v.Add (ortAttr);
			v.Add (strasseAttr);
			v.Add (hausnrAttr);
			v.Add (kennungAttr);
			v.Add (telefonAttr);
			v.Add (emailAttr);
			
			return v;
		} // getAttrVector


		/// <summary>
		/// Static twin of getTableName for the static lookups; both must return the same table
		/// name.
		/// </summary>
		private static string getThisTableName()
		{
			return "pruefer";
		} // getThisTableName


		/// <returns>gibt das DBAttr Prüfer-id Attribut einer Pruefer Instanz</returns>	
		public DBAttrInt getPrueferIdAttr ()
		{
			return prueferIdAttr;
		} // getPrueferIdAttr
		
		/// <returns>gibt das DBAttr Nachname Attribut einer Pruefer Instanz</returns>
		public DBAttrStringMitDB getNachnameAttr()
		{
			return nachnameAttr;
		} // getNachnameAttr


		/// <returns>gibt das DBAttr Vorname Attribut einer Pruefer Instanz</returns>
		public DBAttrStringMitDB getVornameAttr()
		{
			return vornameAttr;
		} // getVornameAttr


		/// <returns>gibt das DBAttr PLZ Attribut einer Pruefer Instanz</returns>
		public DBAttrStringMitDB getPlzAttr()
		{
			return plzAttr;
		} // getPlzAttr


		/// <returns>gibt das DBAttr Ort Attribut einer Pruefer Instanz</returns>
		public DBAttrStringMitDB getOrtAttr()
		{
			return ortAttr;
		} // getOrtAttr


		/// <returns>gibt das DBAttr Strasse Attribut einer Pruefer Instanz</returns>
		public DBAttrStringMitDB getStrasseAttr()
		{
			return strasseAttr;
		} // getStrasseAttr

		/// <returns>gibt das DBAttr Hausnr Attribut einer Pruefer Instanz</returns>
		public DBAttrStringMitDB getHausnrAttr()
		{
			return hausnrAttr;
		} // getHausnrAttr


		/// <returns>gibt das DBAttr Kennung Attribut einer Pruefer Instanz</returns>
		public DBAttrStringMitDB getKennungAttr()
		{
			return kennungAttr;
		} // getKennungAttr


		/// <returns>gibt das DBAttr Telefon Attribut einer Pruefer Instanz</returns>
		public DBAttrStringMitDB getTelefonAttr()
		{
			return telefonAttr;
		} // getTelefonAttr


		/// <returns>gibt das DBAttr Email Attribut einer Pruefer Instanz</returns>
		public DBAttrStringMitDB getEmailAttr()
		{
			return emailAttr;
		} // getEmailAttr

		/// <summary>
		///	markiert die Tabelleninstanz als gelöscht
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
		/// <returns>gibt eine ArrayList mit gefundenen Pruefer zurück</returns>	
		public override ArrayList sucheInDB (DBConnect dbCon, ArrayList suchparameter)
		{
			ArrayList retVal = new ArrayList ();
			
			DataTable suchErgebnis = sucheInDB (dbCon, suchparameter, "", getTableName ());
			
			
			foreach (DataRow dr in suchErgebnis.Rows) {
				// Rows with an ID of 0 or below are skipped. The ID is read as a 32-bit
				// integer.
				if (System.Convert.ToInt32 (dr [prueferIdStatic.getName ()]) > 0) {
					retVal.Add (new Pruefer (dbCon, dr));
				}
			} // foreach
			
			rsClose (suchErgebnis);
			
			return retVal;
		} // sucheInDB

		/// <summary>
		/// gibt alle Prüfer, deren Vor- und Nachname dem Übergabeparameter entsprechen zurück
		/// <para>der Vorname- und Nachnameparameter können Joker enthalten</para>
		/// </summary>
		/// <param name="dbCon">Verweis auf das konkrete Datenbankobjekt</param>
		/// <param name="vorname">Vorname des gesuchten Leistungsrichters</param>
		/// <param name="nachname">Nachname des gesuchten Leistungsrichters</param>
		/// <returns>gibt eine Tabelle mit den gefundenen Leistungsrichtern zurück</returns>
		public static DataTable getAllPrueferByName(DBConnect dbCon, string vorname, string nachname)
		{
			
			ArrayList attr = new ArrayList ();
			
			// A "%" is appended, so this is a prefix match: "Mül" also finds "Müller". An empty
			// argument matches every value.
			DBAttrString vornameAttr = new DBAttrString(vornameStatic, vorname + "%");
			vornameAttr.setVergleichsOperator (DBAttrBasis.LIKE);
			attr.Add (vornameAttr);
			DBAttrString nachnameAttr = new DBAttrString(nachnameStatic, nachname + "%");
			nachnameAttr.setVergleichsOperator (DBAttrBasis.LIKE);
			attr.Add (nachnameAttr);
			
			DataTable pruefer = sucheInDB (dbCon, attr, "", Pruefer.getThisTableName ());

			// The result is closed before being returned; callers get the DataTable as rsClose
			// leaves it.
			rsClose (pruefer);
			return pruefer;
			
		}
		/// <summary>
		///	gibt einen Leistungsrichter bei vorhandener ID zurück bzw.
		/// <para> wenn keine Pruefer zur ID vorhanden ist <c>NULL</c></para>
		/// </summary>
		/// <param name="dbCon">Referenz auf die DB-Konsole</param>
		/// <param name="prueferId">ID des Leistungsrichters, der ermittelt werden soll</param>
		/// <returns>gibt den Pruefer bzw bei vorhandener Pruefer
		///		<see cref="LanviTix.Pruefer">Pruefer</see> </returns>	

		public static Pruefer getPrueferById (DBConnect dbCon, int prueferId)
		{

			// Negative IDs give null without a query; 0 and -1 differ, since -1 returns at once
			// and 0 is searched.
			if (prueferId < 0) {
				return null;
			}

			DataTable suche;
			ArrayList attr = new ArrayList ();

			Pruefer retVal = null;
			attr.Add (new DBAttrInt (prueferIdStatic, prueferId));
            suche = sucheInDB(dbCon, attr, "", getThisTableName());
            // With several matching rows the last one wins; rsClose is called again after the loop
            // whatever the row count.
            foreach (DataRow dr in suche.Rows) {
                retVal = new Pruefer(dbCon, dr);
                rsClose(suche);
            }

            rsClose(suche);
            return retVal;
		} // getPrueferById


		/// <summary>
		/// Gibt einen Pruefer zu Vor- und Nachname
		/// </summary>
		/// <param name="dbCon">Verweis auf das konkrete Datenbankobjekt</param>
		/// <param name="vorname">Vorname des Leistungsrichters</param>
		/// <param name="nachname">Nachname des Leistungsrichters</param>
		/// <returns><see cref="LanviTix.Pruefer">Pruefer</see></returns>
		public static Pruefer getPrueferByName (DBConnect dbCon, string vorname, string nachname)
		{
			// Empty names give null without a query; a null argument throws a
			// NullReferenceException here. The search is an exact match, not a LIKE.
			if (vorname.Equals ("") || nachname.Equals ("")) {
    			return null;
			}
			DataTable suche;
			ArrayList attr = new ArrayList ();
			Pruefer retVal = null;
			attr.Add (new DBAttrString(vornameStatic, vorname));
			attr.Add (new DBAttrString(nachnameStatic, nachname));
            suche = sucheInDB(dbCon, attr, "", getThisTableName());
            foreach (DataRow dr in suche.Rows) {
                retVal = new Pruefer(dbCon, dr);
                rsClose(suche);
            }

            rsClose(suche);
            return retVal;
		} // getPrueferByName
		
		/// <summary>
		///	gibt bei vorhandener Email Adresse den Prüfer zurück
		/// </summary>	
		/// <param name="dbCon">Referenz auf die DB-Konsole</param>
		/// <param name="email">Email Adresse des Leistungsrichters, der ermittelt werden soll</param>
		/// <returns>gibt den Pruefer bzw bei vorhandener Pruefer
		///		<see cref="LanviTix.Pruefer">Pruefer</see> </returns>	

		public static Pruefer getPrueferByEmail (DBConnect dbCon, string email)
		{
			// An empty e-mail gives null; if several examiners share an address, the last row read
			// is returned.
			if (email.Equals ("")) {
				return null;
			}

			DataTable suche;
			ArrayList attr = new ArrayList ();

			Pruefer retVal = null;
			attr.Add (new DBAttrString(emailStatic, email));
            suche = sucheInDB(dbCon, attr, "", getThisTableName());
            foreach (DataRow dr in suche.Rows) {
                retVal = new Pruefer(dbCon, dr);
                rsClose(suche);
            }
            rsClose(suche);
            return retVal;
		} // getPrueferByEmail

		/// <summary>
		/// Returns an unsaved examiner only when no row with this exact first and last name exists
		/// yet, otherwise null, so a duplicate is never handed out by this method.
		/// </summary>
		public static Pruefer getNeuenPruefer (DBConnect dbCon, string vorname, string nachname)
		{
			if (vorname.Equals ("") || nachname.Equals ("")) {
    			return null;
			}
			DataTable suche;
			ArrayList attr = new ArrayList ();
			attr.Add (new DBAttrString(vornameStatic, vorname));
			attr.Add (new DBAttrString(nachnameStatic, nachname));
			suche = sucheInDB(dbCon, attr, "", getThisTableName());
			if (suche.Rows.Count > 0) {
				rsClose(suche);
				return null;
			}
			rsClose(suche);
			return new Pruefer(vorname, nachname);
		} // getNeuenPruefer


		/// <summary>
		/// gibt einen leeren Prüfer der Leistungsrichter-Art zurück 
		/// </summary>
		/// <returns><see cref="LanviTix.Pruefer"/>Prüfer</returns>
		public static Pruefer getLeerenPruefer()
		{
			// Bypasses the duplicate check of getNeuenPruefer and sets both names to empty.
			return new Pruefer("", "");
		} // getLeerenPruefer

	} // Pruefer
} // LanviTix
