using System;
using System.Collections;
using System.Data;
using DBFramework;

namespace LanviTix
{

	/// <summary>
	///   Die Datenbank-recordbasierte Klasse für Beschreibungen (Tabelle wk_desc).
	/// </summary>
	public class WkDesc : SQLObjekt
	{
		private static DBAttrStatic wkDescIdStatic    = new DBAttrStatic(true,  "id",        "ID", 5);
		private static DBAttrStatic shortNameStatic   = new DBAttrStatic(false, "shortname", "Kurzname", 40 );
		private static DBAttrStatic longNameStatic    = new DBAttrStatic(false, "longname",  "Bezeichnung", 40 );
		private static DBAttrStatic partOfStatic      = new DBAttrStatic(false, "partof",    "gehört zu..", 5 );

		private DBAttrInt           wkDescIdAttr     = new DBAttrInt           ( wkDescIdStatic,     -1 );
		private DBAttrStringMitDB   shortNameAttr    = new DBAttrStringMitDB   ( shortNameStatic,   "" );
		private DBAttrStringMitDB   longNameAttr     = new DBAttrStringMitDB   ( longNameStatic,     "" );
		private DBAttrIntMitDB      partOfAttr       = new DBAttrIntMitDB      ( partOfStatic,       0 );

		/// <summary>
		///    Das Datenbankobjekt wird aus einem Suchergebnis generiert
		/// </summary>
		private WkDesc(DBConnect dbCon, DataTable suchErgebnis) : this(dbCon, suchErgebnis.Rows[0])
		{
		}

		/// <summary>
		///    Das Datenbankobjekt wird aus einer Zeile eines Suchergebnisses generiert
		/// </summary>
		private WkDesc(DBConnect dbCon, DataRow row)
		{
			// The status is set to loaded from the database before the fields are filled, so the
			// setValue calls below are not treated as edits of a new record.
			statusInitAusDB();
			int index;
			DBAttrBasis currentAttrBasis;
			ArrayList attrVect = getAttrVector();
			for (index = 0; index < attrVect.Count; index++)
			{
				currentAttrBasis = ((DBAttrBasis)attrVect[index]);
				// Each attribute is looked up by its column name, so the result must contain every
				// column in getAttrVector; a missing column throws. A database null becomes an
				// empty string here.
				String wert = row[currentAttrBasis.getName()].ToString();
				currentAttrBasis.setValue(wert);
			}
			// This marks the object as matching its stored row, which the initial status set above
			// alone does not do.
			syncMitDBEinfuegenOK(dbCon);
		}

		/// <summary>
		///   Initialisierung von Felddaten, die noch nicht in der Datenbank gespeichert sind.
		///   Wird nur von getNeueDescription aufgerufen, wenn der Datensatz noch nicht vorhanden
		///   in der DB ist!
		///   @param shortName Kurzname
		///   @param longName  Bezeichnung
		/// </summary>
		private WkDesc(string shortName, string longName)
		{
			// A new object keeps id -1 from the field initialiser, so only the name fields and
			// partof are set here.
			statusInitNeu();
			((DBAttrString)shortNameAttr).setValue(shortName);
			((DBAttrString)longNameAttr).setValue(longName);
			((DBAttrInt   )partOfAttr   ).setValue(0);
		}

		/// <summary>
		///   Konstruktor für leeres Objekt.
		/// </summary>
		public WkDesc()
		{
			statusInitNeu();
		}

		/// <summary>
		///    Liefert den Namen der zugehörigen Datenbanktabelle.
		///    @returns Name der Tabelle
		/// </summary>
		protected override string getTableName()
		{
			return "wk_desc";
		}

		/// <summary>
		/// A fresh list is built on each call; the order and members decide which columns the row
		/// constructor reads.
		/// </summary>
		protected override ArrayList getAttrVector()
		{
			ArrayList result = new ArrayList();
			result.Add(wkDescIdAttr);
			result.Add(shortNameAttr);
			result.Add(longNameAttr);
			result.Add(partOfAttr);
			return result;
		}

		/// <summary>
		///    Liefert den Namen der zugehörigen Datenbanktabelle.
		///    @returns Name der Tabelle
		/// </summary>
		private static string getThisTableName()
		{
			return "wk_desc";
		}

		//------ Getter  --------------------------------------
		public DBAttrInt getWkDescIdAttr()
		{
			return wkDescIdAttr;
		}

		public DBAttrStringMitDB getShortNameAttr()
		{
			return shortNameAttr;
		}

		public DBAttrStringMitDB getLongNameAttr()
		{
			return longNameAttr;
		}

		public DBAttrIntMitDB getPartOfAttr()
		{
			return partOfAttr;
		}


		//------ Hauptmethoden  --------------------------------------

		/// <summary>
		///   Methode zum Löschen eines Datenbankobjektes.
		/// </summary>
		public void   loeschen()
		{
			statusLoeschen();
		}

		//------ Statische Methoden  --------------------------------------

		/// <summary>
		///    Generische Suchfunktion für WkDesc-Objekte
		///    @param dbCon Die Datenbankverbindung
		///    @param suchparameter ArrayList mit Such-Parametern als Element
		///           @see DBAttrBasis
		///    @return ArrayList von Objekten der Klasse WkDesc als Suchergebnis
		/// </summary>
		public override ArrayList  sucheInDB(DBConnect dbCon, ArrayList suchparameter )
		{
			ArrayList resultList = new ArrayList();
			DataTable suchErgebnis = sucheInDB(dbCon, suchparameter, "", getTableName());
			foreach (DataRow row in suchErgebnis.Rows)
			{
				// Rows with an id of 0 or below are skipped and never become objects.
				// Convert.ToInt32 covers every value of the five-digit id column.
				if (Convert.ToInt32(row[wkDescIdStatic.getName()]) > 0)
				{
					resultList.Add (new WkDesc(dbCon, row));
				}
			}
			rsClose(suchErgebnis);
			return resultList;
		}

		public static DataTable getFullWkList(DBConnect dbCon)
		{
			DataTable              resultTable = null;
			ArrayList              suchParam   = new ArrayList();
			// Only entries with partof greater than 0 are listed; top-level entries with partof 0
			// are left out.
			DBAttrInt partOAttr    = new DBAttrInt( partOfStatic, 0 );
			partOAttr.setVergleichsOperator(DBAttrBasis.GROESSER);
			suchParam.Add(partOAttr);
			resultTable = sucheInDB (dbCon, suchParam, " ORDER BY id ",getThisTableName());
			// The table is returned after rsClose, so callers depend on the rows staying readable
			// after that call.
			rsClose(resultTable);
			return resultTable;
		}

		/// <summary>
		///    Methode zum Suchen einer WkDesc mit gegebener ID
		///    @param dbCon Die Datenbankverbindung
		///    @param wkDescId Die gesuchte wkDescId
		///    @return Datenbankobjekt oder null
		/// </summary>
		public static WkDesc getDescriptionById(DBConnect dbCon, int wkDescId)
		{
			// Negative ids return null without a query; 0 is still searched.
			if (wkDescId < 0)
			{
				return null;
			}
			DataTable  suchErgebnis = null;
			WkDesc suchObjekt   = null;
			ArrayList  suchParam    = new ArrayList();
			suchParam.Add(new DBAttrInt(wkDescIdStatic, wkDescId));

			suchErgebnis = sucheInDB (dbCon, suchParam, "", getThisTableName());
			foreach (DataRow row in suchErgebnis.Rows)
			{
				// Every pass builds from Rows[0], so with several matches the result is always the
				// first row.
				suchObjekt = new WkDesc(dbCon, suchErgebnis);
				rsClose(suchErgebnis);
			}
			rsClose(suchErgebnis);

			return suchObjekt;
		}

		/// <summary>
		///    Methode zum Suchen der zu einem Kurznamen gehörenden Datensätze
		///    @param dbCon Die Datenbankverbindung
		///    @param shortName der gesuchte Name
		///    @return      Datentabelle mit den Datensätzen zum Kurznamen
		/// </summary>
		public static DataTable   getWkListByShortName(DBConnect dbCon, string shortName)
		{
			DataTable resultTable = null;
			ArrayList suchParam   = new ArrayList();
			suchParam.Add(new DBAttrString(shortNameStatic, shortName));
			resultTable = sucheInDB(dbCon, suchParam, "", getThisTableName());
			rsClose(resultTable);
			return resultTable;
		}

		/// <summary>
		///    Methode zum Suchen einer WkDesc mit gegebenem Namen
		///    @param dbCon Die Datenbankverbindung
		///    @param longName Der gesuchte Langname
		///    @return      Datenbankobjekt der Eigenschaft longName oder null
		/// </summary>
		public static WkDesc   getWkDescByLongName(DBConnect dbCon, string longName)
		{
			DataTable  suchErgebnis = null;
			WkDesc suchObjekt   = null;
			ArrayList  suchParam    = new ArrayList();
			suchParam.Add(new DBAttrString(longNameStatic, longName));

			suchErgebnis = sucheInDB (dbCon, suchParam, "", getThisTableName());
			foreach (DataRow row in suchErgebnis.Rows)
			{
				suchObjekt = new WkDesc(dbCon, suchErgebnis);
				rsClose(suchErgebnis);
			}
			rsClose(suchErgebnis);

			return suchObjekt;
		}


		/// <summary>
		///    Konstruktor-Simulation für WkDesc-Neuobjekt.
		///    Prüft, ob Datensatz mit Namen schon in der DB existiert
		///    Wenn nicht wird ein gültiges Objekt mit neuen Werten erzeugt
		///    @param dbCon	  Die Datenbankverbindung
		///    @param shortName	  Kurzname
		///    @param longName	  Bezeichnung
		///    @return           Datenbank-Neuobjekt WkDesc oder null
		/// </summary>
		public static WkDesc getNeueDescription(DBConnect dbCon, string shortName, string longName)
		{
			// Both names must be non-empty; a null name throws at Equals rather than returning
			// null.
			if (!shortName.Equals("") && !longName.Equals(""))
			{
				ArrayList suchParam = new ArrayList();
				suchParam.Add (new DBAttrString (shortNameStatic, shortName ));
				suchParam.Add (new DBAttrString (longNameStatic, longName ));
				DataTable suchErgebnis = sucheInDB(dbCon, suchParam, "", getThisTableName());
				// Only an exact match on both names counts as a duplicate; a record with the same
				// short name and another long name still lets a new object through.
				if (suchErgebnis.Rows.Count > 0)
				{
					rsClose(suchErgebnis);
					return null;
				}
				rsClose(suchErgebnis);
				// The returned object is only built in memory; it gets no id and is not written
				// here.
				return new WkDesc(shortName, longName);
			}
			return null;
		}

		/// <summary>
		///    Konstruktor-Simulation für Neuobjekt WkDesc.
		/// </summary>
		public static WkDesc   getLeereDescription()
		{
			// This skips the duplicate check in getNeueDescription.
			return new WkDesc("", "");
		}

	}

}
