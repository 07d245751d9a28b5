using System;
using System.Collections;
using System.Data;
using DBFramework;

namespace LanviTix
{

	/// <summary>
	///   Die Datenbank-recordbasierte Klasse für Altersklassen.
	/// </summary>
	public class Altersklasse : SQLObjekt
	{
		private static DBAttrStatic akIdStatic          = new DBAttrStatic(true,  "akid",          "ID",   5 );
		private static DBAttrStatic turnierIdStatic     = new DBAttrStatic(false, "turnierId",     "Turnier-Id",   5 );
		private static DBAttrStatic alterStatic         = new DBAttrStatic(false, "jahre",         "Alter",   2 );
		private static DBAttrStatic altersklasseStatic  = new DBAttrStatic(false, "altersklasse",  "Altersklasse",   1 );
		private static DBAttrStatic beschreibungStatic  = new DBAttrStatic(false, "beschreibung",  "Beschreibung",   40 );

		/// <summary>
		/// -1 marks an object that has no stored id yet; getAltersklasseById returns null for
		/// negative ids.
		/// </summary>
		private DBAttrInt akIdAttr             = new DBAttrInt           ( akIdStatic,            -1 );
		private DBAttrIntMitDB turnierIdAttr   = new DBAttrIntMitDB      ( turnierIdStatic,       0 );
		private DBAttrIntMitDB alterAttr       = new DBAttrIntMitDB      ( alterStatic,           0 );
		private DBAttrIntMitDB altersklasseAttr= new DBAttrIntMitDB      ( altersklasseStatic,    0 );
		private DBAttrStringMitDB beschreibungAttr = new DBAttrStringMitDB   ( beschreibungStatic, "" );

		/// <summary>
		///    Das Datenbankobjekt wird aus einem Suchergebnis generiert
		/// </summary>
		private Altersklasse(DBConnect dbCon, DataTable suchErgebnis) : this(dbCon, suchErgebnis.Rows[0])
		{
		}

		/// <summary>
		///    Das Datenbankobjekt wird aus einer Zeile eines Suchergebnisses generiert
		/// </summary>
		private Altersklasse(DBConnect dbCon, DataRow row)
		{
			// The loaded status is set before the fields are filled, so the loaded values are not
			// treated as new input.
			statusInitAusDB();
			int index;
			DBAttrBasis currentAttrBasis;
			ArrayList attrVect = getAttrVector();
			for (index = 0; index < attrVect.Count; index++)
			{
				currentAttrBasis = ((DBAttrBasis)attrVect[index]);
				// Every column listed in getAttrVector must be in the result, or the lookup
				// throws. A database null is read as an empty string.
				String wert = row[currentAttrBasis.getName()].ToString();
				currentAttrBasis.setValue(wert);
			}
			// This marks the object as in step with its stored row.
			syncMitDBEinfuegenOK(dbCon);
		}

		/// <summary>
		///   Initialisierung von Felddaten, die noch nicht in der Datenbank gespeichert sind.
		///   Wird nur von getNeueAltersklasse aufgerufen, wenn der Datensatz noch nicht vorhanden
		///   in der DB ist!
		///   @param alter        Das Alter
		///   @param altersklasse Die Altersklasse
		///   @param turnierId    Die ID des zugehörigen Turniers
		/// </summary>
		private Altersklasse(int alter, int altersklasse, int turnierId)
		{
			// beschreibung is not set here and stays empty, and akid stays -1 until the record is
			// stored.
			statusInitNeu();
			((DBAttrInt   )turnierIdAttr  ).setValue(turnierId);
			((DBAttrInt   )alterAttr      ).setValue(alter);
			((DBAttrInt   )altersklasseAttr).setValue(altersklasse);
		}

		/// <summary>
		///   Konstruktor für leeres Objekt.
		/// </summary>
		public Altersklasse()
		{
			statusInitNeu();
		}

		/// <summary>
		///    Liefert den Namen der zugehörigen Datenbanktabelle.
		///    @returns Name der Tabelle
		/// </summary>
		protected override string getTableName()
		{
			return "ak";
		}

		/// <summary>
		///    Liefert den Namen der zugehörigen Datenbanktabelle.
		///    @returns Name der Tabelle
		/// </summary>
		private static string getThisTableName()
		{
			return "ak";
		}

		protected override ArrayList getAttrVector()
		{
			ArrayList result = new ArrayList();
			result.Add(akIdAttr);
			result.Add(turnierIdAttr);
			result.Add(alterAttr);
			result.Add(altersklasseAttr);
			result.Add(beschreibungAttr);
			return result;
		}

		//------ Getter  --------------------------------------
		public DBAttrInt getAkIdAttr()
		{
			return akIdAttr;
		}

		public DBAttrIntMitDB getTurnierIdAttr()
		{
			return turnierIdAttr;
		}

		public DBAttrIntMitDB getAlterAttr()
		{
			return alterAttr;
		}

		public DBAttrIntMitDB getAltersklasseAttr()
		{
			return altersklasseAttr;
		}

		public DBAttrStringMitDB getBeschreibungAttr()
		{
			return beschreibungAttr;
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
		///    Generische Suchfunktion für Altersklasse-Objekte
		///    @param dbCon Die Datenbankverbindung
		///    @param suchparameter ArrayList mit Such-Parametern als Element
		///           @see DBAttrBasis
		///    @return ArrayList von Objekten der Klasse Altersklasse als Suchergebnis
		/// </summary>
		public override ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter )
		{

			ArrayList resultList = new ArrayList();
			DataTable suchErgebnis = sucheInDB(dbCon, suchparameter, "", getTableName());
			foreach (DataRow row in suchErgebnis.Rows)
			{
				// Rows with akid 0 or below are dropped.
				if (Convert.ToInt32(row[akIdStatic.getName()]) > 0)
				{
					resultList.Add (new Altersklasse(dbCon, row));
				}
			}
			rsClose(suchErgebnis);
			return resultList;
		}

		/// <summary>
		///    Methode zum Suchen einer Altersklasse mit gegebener ID
		///    @param dbCon Die Datenbankverbindung
		///    @param akId Die gesuchte akId
		///    @return Datenbankobjekt oder null
		/// </summary>
		public static Altersklasse getAltersklasseById(DBConnect dbCon, int akId)
		{
			// Negative ids give null without a query, while 0 is still searched.
			if (akId < 0)
			{
				return null;
			}
			DataTable  suchErgebnis = null;
			Altersklasse suchObjekt   = null;
			ArrayList  suchParam    = new ArrayList();
			suchParam.Add(new DBAttrInt(akIdStatic, akId));

			suchErgebnis = sucheInDB (dbCon, suchParam, "", getThisTableName());
			foreach (DataRow row in suchErgebnis.Rows)
			{
				// Each pass reads Rows[0], so with several matches only the first row is returned.
				suchObjekt = new Altersklasse(dbCon, suchErgebnis);
				rsClose(suchErgebnis);
			}
			rsClose(suchErgebnis);

			return suchObjekt;
		}

		/// <summary>
		///    Methode zum Suchen einer Altersklasse mit gegebenem Alter und Turnierid
		///    @param dbCon Die Datenbankverbindung
		///    @param alter Das Alter des Spielers
		///    @param turnierId Die ID des zugehörigen Turniers
		///    @return Datenbankobjekt Altersklasse mit gegebenem Alter oder null
		/// </summary>
		public static Altersklasse   getAltersklasseByTurnierIdAndAlter(DBConnect dbCon, int alter, int turnierId)
		{
			// turnierId 0 is allowed, but alter must be at least 1; other values give null without
			// a query.
			if (turnierId >= 0 && alter >= 1)
			{
				DataTable  suchErgebnis = null;
				Altersklasse suchObjekt   = null;
				ArrayList  suchParam    = new ArrayList();
				suchParam.Add(new DBAttrInt(turnierIdStatic, turnierId));
				suchParam.Add(new DBAttrInt(alterStatic, alter));

				suchErgebnis = sucheInDB (dbCon, suchParam, "", getThisTableName());
				foreach (DataRow row in suchErgebnis.Rows)
				{
					// If several classes share this age in one tournament, only the first row is
					// used.
					suchObjekt = new Altersklasse(dbCon, suchErgebnis);
					rsClose(suchErgebnis);
				}
				rsClose(suchErgebnis);

				return suchObjekt;
			}
			return null;
		}

		/// <summary>
		///    Methode zum Suchen einer Altersklasse mit gegebenem Altersklasse und Turnierid
		///    @param dbCon Die Datenbankverbindung
		///    @param altersklasse Die Altersklasse
		///    @param turnierId Die ID des zugehörigen Turniers
		///    @return Datenbankobjekt Altersklasse mit gegebener Altersklasse  oder null
		/// </summary>
		public static Altersklasse   getAltersklasseByTurnierIdAndAltersklasse(DBConnect dbCon, int altersklasse, int turnierId)
		{
			// altersklasse 0 gives null here, although getNeueAltersklasse allows creating a
			// record with 0.
			if (turnierId >= 0 && altersklasse >= 1)
			{
				DataTable  suchErgebnis = null;
				Altersklasse suchObjekt   = null;
				ArrayList  suchParam    = new ArrayList();
				suchParam.Add(new DBAttrInt(turnierIdStatic, turnierId));
				suchParam.Add(new DBAttrInt(altersklasseStatic, altersklasse));

				suchErgebnis = sucheInDB (dbCon, suchParam, "", getThisTableName());
				foreach (DataRow row in suchErgebnis.Rows)
				{
					suchObjekt = new Altersklasse(dbCon, suchErgebnis);
					rsClose(suchErgebnis);
				}
				rsClose(suchErgebnis);

				return suchObjekt;
			}
			return null;
		}

		/// <summary>
		///    Methode zum Suchen aller Altersklassen für ein Turnier
		///    @param dbCon Die Datenbankverbindung
		///    @param turnierId Die ID des zugehörigen Turniers
		///    @return Datenbanktabelle mit den zugehörigen Altersklassenobjekten
		/// </summary>
		public static DataTable getAltersklassenByTurnierId(DBConnect dbCon, int turnierId)
		{
			if (turnierId < 0)
			{
				return null;
			}
			DataTable  resultTable = null;
			ArrayList  suchParam    = new ArrayList();
			suchParam.Add(new DBAttrInt(turnierIdStatic, turnierId));

			// Sorted by altersklasse in descending order, for example 3, 2, 1.
			resultTable = sucheInDB (dbCon, suchParam, " ORDER BY altersklasse desc ", getThisTableName());
			// The table is returned after rsClose, so callers rely on it staying readable after
			// that call.
			rsClose(resultTable);

			return resultTable;
		}

		/// <summary>
		///    Konstruktor-Simulation für Altersklasse-Neuobjekt.
		///    Prüft, ob Datensatz mit Turnier, Alter und Altersklasse schon in der DB existiert
		///    Wenn nicht wird ein gültiges Objekt mit neuen Werten erzeugt
		///    @param dbCon	  Die Datenbankverbindung
		///    @param alter	  Das Alter
		///    @param altersklasse	  Die Altersklasse
		///    @param turnierId	  Die ID des zugehörigen Turniers
		///    @return           Datenbank-Neuobjekt Altersklasse oder null
		/// </summary>
		public static Altersklasse getNeueAltersklasse(DBConnect dbCon, int alter, int altersklasse, int turnierId)
		{
			// Zero is allowed for all three values, so a lookup by age or class can never find a
			// record created with 0.
			if (alter >= 0 && altersklasse >= 0 && turnierId >=0)
			{
				ArrayList suchParam = new ArrayList();
				suchParam.Add (new DBAttrInt (turnierIdStatic, turnierId ));
				suchParam.Add (new DBAttrInt (alterStatic, alter ));
				// All three values must match to count as a duplicate; the same age in a
				// tournament with another class still gives a new object.
				suchParam.Add (new DBAttrInt (altersklasseStatic, altersklasse ));
				DataTable suchErgebnis = sucheInDB(dbCon, suchParam, "", getThisTableName());
				if (suchErgebnis.Rows.Count > 0)
				{
					rsClose(suchErgebnis);
					return null;
				}
				rsClose(suchErgebnis);
				// The object exists only in memory; it has no id and is not stored here.
				return new Altersklasse(alter, altersklasse, turnierId);
			}
			return null;
		}

		/// <summary>
		///    Konstruktor-Simulation für Neuobjekt Altersklasse.
		/// </summary>
		public static Altersklasse   getLeereAltersklasse()
		{
			// This builds the object directly and skips the duplicate check.
			return new Altersklasse(0,0,0);
		}

	}

}
