/*
 * Maps rows of the "dk" table to DK objects, each holding one team's results in one tournament,
 * and offers static lookups that turn query rows into such objects or return the raw DataTable.
 * Every column is represented by an attribute object built from a shared static descriptor that
 * carries the column name. The instance-level getAttrVector lists all attributes, and both the
 * row-loading constructor and the DBFramework base class work through that list. Lookups build
 * lists of filter attributes, run them through sucheInDB, and wrap rows into DK objects via the
 * row constructor. New records come from getNeuesDkResult, which first checks that no matching row
 * exists.
 */
using System;
using System.Collections;
using System.Data;

using DBFramework;


namespace LanviTix
{
	/// <summary>
	/// One DK object corresponds to one row of table "dk", identified by tournament, team, start
	/// number and group, plus its scores, times, bonuses and disqualification data.
	/// </summary>
	public class DK : SQLObjekt
	{
		/************* Anfang Klassenvariablen *************************/
		DBAttrInt turnierIdAttr;
		/// <summary>
		/// The four columns the lookups filter on (tournament, team, start number, group) use
		/// DBAttrInt, while all result columns use the MitDB attribute variants.
		/// </summary>
		DBAttrInt teamIdAttr;

		DBAttrInt startNrAttr;
		DBAttrInt dkGruppeAttr;

		DBAttrIntMitDB altersklasseAttr;
		DBAttrIntMitDB platzAttr;
		DBAttrIntMitDB punkteAttr;
		DBAttrRealMitDB gesamtzeitAttr;

		DBAttrIntMitDB pktHuerde1Attr;
		DBAttrIntMitDB pktHuerde2Attr;

		DBAttrIntMitDB pktSlalom1Attr;
		DBAttrIntMitDB pktSlalom2Attr;

		DBAttrIntMitDB pktHindernis1Attr;
		DBAttrIntMitDB pktHindernis2Attr;


		DBAttrStringMitDB genderAttr;

		DBAttrRealMitDB zeitHuerde1Attr;
		
		DBAttrRealMitDB zeitSlalom1Attr;
		DBAttrRealMitDB zeitSlalom2Attr;

		DBAttrRealMitDB zeitHindernis1Attr;
		DBAttrRealMitDB zeitHindernis2Attr;

		DBAttrIntMitDB bonusHuerdeAttr;

		DBAttrIntMitDB bonusSlalom1Attr;
		DBAttrIntMitDB bonusSlalom2Attr;

		DBAttrIntMitDB disqualAttr;
		DBAttrStringMitDB disGrundAttr;

		/************* Anfang Klassenconstanten ************************/
		static DBAttrStatic turnierIdStatic = new DBAttrStatic(
			true, "turnierid", "Turnier-ID", 5);
		/// <summary>
		/// Descriptors are static and shared by every instance. The first argument is true only for
		/// the four columns the lookups filter on. The second argument is the column name that
		/// getName() returns and that row loading and query filters match against. The third is a
		/// readable label.
		/// </summary>
		static DBAttrStatic teamIdStatic = new DBAttrStatic(
			true, "teamId", "Kurzname", 40);

		static DBAttrStatic startNrStatic = new DBAttrStatic(
			true, "startnr", "Start-Nr.", 3);
		static DBAttrStatic dkGruppeStatic = new DBAttrStatic(
			true, "gruppe", "DK Gruppe", 1);

		static DBAttrStatic genderStatic = new DBAttrStatic(
			false, "gender", "Geschlecht", 1);
		static DBAttrStatic altersklasseStatic = new DBAttrStatic(
			false, "ak", "Altersklasse", 1);
		static DBAttrStatic platzStatic = new DBAttrStatic(
			false, "platz", "Platz", 3);
		static DBAttrStatic punkteStatic = new DBAttrStatic(
			false, "punkte", "Punkte", 3);
		static DBAttrStatic gesamtzeitStatic = new DBAttrStatic(
			false, "gesamt", "Gesamtzeit", 8);

		static DBAttrStatic pktHuerde1Static = new DBAttrStatic(
			false, "pkt_huerde1", "Fehlerpunkte Hürdenlauf", 2);
		static DBAttrStatic zeitHuerde1Static = new DBAttrStatic(
			false, "zeit_huerde1", "Zeit Hürdenlauf 1. Durchgang", 8);
		static DBAttrStatic bonusHuerdeStatic = new DBAttrStatic(
			false, "bonus_huerden", "Bounus Hürdenlauf", 1);

		static DBAttrStatic pktSlalom1Static = new DBAttrStatic(
			false, "pkt_slalom1", "Fehlerpunkte Slalom 1. Durchgang", 2);
		static DBAttrStatic pktSlalom2Static = new DBAttrStatic(
			false, "pkt_slalom2", "Fehlerpunkte Slalom 2. Durchgang", 2);
		static DBAttrStatic zeitSlalom1Static = new DBAttrStatic(
			false, "zeit_slalom1", "Zeit Slalom 1. Durchgang", 8);
		static DBAttrStatic zeitSlalom2Static = new DBAttrStatic(
			false, "zeit_slalom2", "Zeit Slalom 2. Durchgang", 8);
		static DBAttrStatic bonusSlalom1Static = new DBAttrStatic(
			false, "bonus_slalom1", "Bonus Slalom 1. Durchgang", 1);
		static DBAttrStatic bonusSlalom2Static = new DBAttrStatic(
			false, "bonus_slalom2", "Bonus Slalom 2. Durchgang", 1);

		static DBAttrStatic pktHindernis1Static = new DBAttrStatic(
			false, "pkt_hindernis1", "Fehlerpunkte Hindernislauf 1. Durchgang", 2);
		static DBAttrStatic pktHindernis2Static = new DBAttrStatic(
			false, "pkt_hindernis2", "Fehlerpunkte Hindernislauf 2. Durchgang", 2);

		static DBAttrStatic zeitHindernis1Static = new DBAttrStatic(
			false, "zeit_hindernis1", "Zeit Hindernislauf 1. Durchgang", 8);
		static DBAttrStatic zeitHindernis2Static = new DBAttrStatic(
			false, "zeit_hindernis2", "Zeit Hindernislauf 2. Durchgang", 8);

		static DBAttrStatic disqualStatic = new DBAttrStatic(
			false, "disqualifiziert", "Disqualifiziert", 1);
		static DBAttrStatic disGrundStatic = new DBAttrStatic(
			false, "disgrund", "Disqulifizierungsgrund", 40);

		/************* Anfang Klassenkonstruktoren  ********************/
		DK (
				DBConnect dbCon,
				DataTable suchErgebnis)
			:base()
		{			
			// Werte der Attribute anhand der Datenbankabfrage belegen:
			turnierIdAttr = new DBAttrInt(turnierIdStatic, 0);
			// Every field gets a default first so that getAttrVector returns no null entries; the
			// loop below dereferences each entry and would fail on one that was never created.
			teamIdAttr = new DBAttrInt(teamIdStatic, 0);

			startNrAttr = new DBAttrInt(startNrStatic, 0);
			dkGruppeAttr = new DBAttrInt(dkGruppeStatic, 0);

			genderAttr = new DBAttrStringMitDB(genderStatic, "");
			altersklasseAttr = new DBAttrIntMitDB(altersklasseStatic, 0);
			platzAttr = new DBAttrIntMitDB(platzStatic, 0);
			punkteAttr = new DBAttrIntMitDB(punkteStatic, 0);
			gesamtzeitAttr = new DBAttrRealMitDB(gesamtzeitStatic, 0);

			pktHuerde1Attr = new DBAttrIntMitDB(pktHuerde1Static, 0);
			zeitHuerde1Attr = new DBAttrRealMitDB(zeitHuerde1Static, 0);

			pktSlalom1Attr = new DBAttrIntMitDB(pktSlalom1Static, 0);
			pktSlalom2Attr = new DBAttrIntMitDB(pktSlalom2Static, 0);

			zeitSlalom1Attr = new DBAttrRealMitDB(zeitSlalom1Static, 0);
			zeitSlalom2Attr = new DBAttrRealMitDB(zeitSlalom2Static, 0);

			pktHindernis1Attr = new DBAttrIntMitDB(pktHindernis1Static, 0);
			pktHindernis2Attr = new DBAttrIntMitDB(pktHindernis2Static, 0);

			zeitHindernis1Attr = new DBAttrRealMitDB(zeitHindernis1Static, 0);
			zeitHindernis2Attr = new DBAttrRealMitDB(zeitHindernis2Static, 0);

			disqualAttr = new DBAttrIntMitDB(disqualStatic, 0);
			bonusHuerdeAttr = new DBAttrIntMitDB(bonusHuerdeStatic, 0);
			bonusSlalom1Attr = new DBAttrIntMitDB(bonusSlalom1Static, 0);
			bonusSlalom2Attr = new DBAttrIntMitDB(bonusSlalom2Static, 0);
			disGrundAttr = new DBAttrStringMitDB(disGrundStatic, "");

			// Status ist "unverändert"
			statusInitAusDB();

			// Attribute mit dem Wert aus dem Suchergebnis besetzen:
			int i;
			DBAttrBasis dbAttr;
			// Each attribute reads the column named by its getName() from row 0 and passes the
			// cell's text to setValue. The table therefore needs a column for every attribute, or
			// the DataRow indexer throws. Callers pass a table whose first row is the wanted
			// record. A DBNull cell arrives as an empty string, because DBNull.ToString() returns
			// "".
			ArrayList dbAttrVector = getAttrVector();

			for (i = 0; i < dbAttrVector.Count; i++)
			{
				dbAttr = (DBAttrBasis)dbAttrVector[i];

				// Zeile 0, da es ja nur ein Ergebnis geben kann:
				DataRow drow = suchErgebnis.Rows[0];
				DataColumn column = suchErgebnis.Columns[dbAttr.getName()];
				String strWert = suchErgebnis.Rows[0][dbAttr.getName()].ToString();

				dbAttr.setValue(strWert);

			} //for (i = 0; i < dbAttrVector.Count; i++) 

			// This runs only after every attribute has been overwritten with the row's value, so
			// the base class sees the loaded state rather than the defaults.
			syncMitDBEinfuegenOK(dbCon);

		} // DK (DBConnect, DataTable)
		
		/// <summary>
		/// Builds a record that does not exist in the database yet. Only tournament, team and group
		/// come from the arguments; the start number and all results stay 0 or "" until set through
		/// the getters' attribute objects.
		/// </summary>
		DK (
				int turnierId,
				int teamId,
				int dkGruppe)
			:base()
		{	
			turnierIdAttr = new DBAttrInt(turnierIdStatic, turnierId);
			teamIdAttr = new DBAttrInt(teamIdStatic, teamId);

			startNrAttr = new DBAttrInt(startNrStatic, 0);
			dkGruppeAttr = new DBAttrInt(dkGruppeStatic, (int)dkGruppe);

			genderAttr = new DBAttrStringMitDB(genderStatic, "");
			altersklasseAttr = new DBAttrIntMitDB(altersklasseStatic, 0);
			platzAttr = new DBAttrIntMitDB(platzStatic, 0);
			punkteAttr = new DBAttrIntMitDB(punkteStatic, 0);
			gesamtzeitAttr = new DBAttrRealMitDB(gesamtzeitStatic, 0);

			pktHuerde1Attr = new DBAttrIntMitDB(pktHuerde1Static, 0);
			zeitHuerde1Attr = new DBAttrRealMitDB(zeitHuerde1Static, 0);

			pktSlalom1Attr = new DBAttrIntMitDB(pktSlalom1Static, 0);
			pktSlalom2Attr = new DBAttrIntMitDB(pktSlalom2Static, 0);

			zeitSlalom1Attr = new DBAttrRealMitDB(zeitSlalom1Static, 0);
			zeitSlalom2Attr = new DBAttrRealMitDB(zeitSlalom2Static, 0);

			pktHindernis1Attr = new DBAttrIntMitDB(pktHindernis1Static, 0);
			pktHindernis2Attr = new DBAttrIntMitDB(pktHindernis2Static, 0);

			zeitHindernis1Attr = new DBAttrRealMitDB(zeitHindernis1Static, 0);
			zeitHindernis2Attr = new DBAttrRealMitDB(zeitHindernis2Static, 0);

			disqualAttr = new DBAttrIntMitDB(disqualStatic, 0);
			bonusHuerdeAttr = new DBAttrIntMitDB(bonusHuerdeStatic, 0);
			bonusSlalom1Attr = new DBAttrIntMitDB(bonusSlalom1Static, 0);
			bonusSlalom2Attr = new DBAttrIntMitDB(bonusSlalom2Static, 0);
			disGrundAttr = new DBAttrStringMitDB(disGrundStatic, "");

			// Status ist neu
			statusInitNeu();
			
		} // DK (int, int, int)

		/// <summary>
		/// Public all-default instance with status "new". The private constructors need a DBConnect
		/// or key values, so this one is presumably used to reach instance members such as
		/// sucheInDB.
		/// </summary>
		public DK()
		{			
			turnierIdAttr = new DBAttrInt(turnierIdStatic, 0);
			teamIdAttr = new DBAttrInt(teamIdStatic, 0);

			startNrAttr = new DBAttrInt(startNrStatic, 0);
			dkGruppeAttr = new DBAttrInt(dkGruppeStatic, (int)0);

			genderAttr = new DBAttrStringMitDB(genderStatic, "");
			altersklasseAttr = new DBAttrIntMitDB(altersklasseStatic, 0);
			platzAttr = new DBAttrIntMitDB(platzStatic, 0);
			punkteAttr = new DBAttrIntMitDB(punkteStatic, 0);
			gesamtzeitAttr = new DBAttrRealMitDB(gesamtzeitStatic, 0);

			pktHuerde1Attr = new DBAttrIntMitDB(pktHuerde1Static, 0);
			zeitHuerde1Attr = new DBAttrRealMitDB(zeitHuerde1Static, 0);

			pktSlalom1Attr = new DBAttrIntMitDB(pktSlalom1Static, 0);
			pktSlalom2Attr = new DBAttrIntMitDB(pktSlalom2Static, 0);

			zeitSlalom1Attr = new DBAttrRealMitDB(zeitSlalom1Static, 0);
			zeitSlalom2Attr = new DBAttrRealMitDB(zeitSlalom2Static, 0);

			pktHindernis1Attr = new DBAttrIntMitDB(pktHindernis1Static, 0);
			pktHindernis2Attr = new DBAttrIntMitDB(pktHindernis2Static, 0);

			zeitHindernis1Attr = new DBAttrRealMitDB(zeitHindernis1Static, 0);
			zeitHindernis2Attr = new DBAttrRealMitDB(zeitHindernis2Static, 0);

			disqualAttr = new DBAttrIntMitDB(disqualStatic, 0);
			bonusHuerdeAttr = new DBAttrIntMitDB(bonusHuerdeStatic, 0);
			bonusSlalom1Attr = new DBAttrIntMitDB(bonusSlalom1Static, 0);
			bonusSlalom2Attr = new DBAttrIntMitDB(bonusSlalom2Static, 0);
			disGrundAttr = new DBAttrStringMitDB(disGrundStatic, "");

			// Status ist neu
			statusInitNeu();
			
		} // DK ()

		/**
		 * Liefert den Namen der Datenbank-Tabelle zurück
		 */
		protected override String getTableName()
		{
			// Must match getThisTableName. The instance-side search uses this name, while the
			// static lookups use the other one, so changing only one splits the two paths across
			// tables.
			return "dk";		
			
		} // getTableName()

		/**
		 * Liefert einen Vector mit den Attributen der Klasse zurück
		 */
		protected override System.Collections.ArrayList getAttrVector()
		{
			// Builds a fresh list on every call, holding references to the live fields. The order
			// here is the order in which the row constructor fills attributes. An attribute left
			// out of this list is never loaded from a row by the constructor, and the base class
			// cannot handle it through this list either.
			System.Collections.ArrayList dbAttrVector = new System.Collections.ArrayList();
			
			dbAttrVector.Add(turnierIdAttr);
			dbAttrVector.Add(teamIdAttr);

			dbAttrVector.Add(startNrAttr);
			dbAttrVector.Add(dkGruppeAttr);

			dbAttrVector.Add(genderAttr);
			dbAttrVector.Add(altersklasseAttr);
			dbAttrVector.Add(platzAttr);
			dbAttrVector.Add(punkteAttr);
			dbAttrVector.Add(gesamtzeitAttr);

			dbAttrVector.Add(pktHuerde1Attr);
			dbAttrVector.Add(zeitHuerde1Attr);

			dbAttrVector.Add(pktSlalom1Attr);
			dbAttrVector.Add(pktSlalom2Attr);

			dbAttrVector.Add(zeitSlalom1Attr);
			dbAttrVector.Add(zeitSlalom2Attr);

			dbAttrVector.Add(pktHindernis1Attr);
			dbAttrVector.Add(pktHindernis2Attr);

			dbAttrVector.Add(zeitHindernis1Attr);
			dbAttrVector.Add(zeitHindernis2Attr);

			dbAttrVector.Add(bonusHuerdeAttr);
			dbAttrVector.Add(bonusSlalom1Attr);
			dbAttrVector.Add(bonusSlalom2Attr);

			dbAttrVector.Add(disqualAttr);
			dbAttrVector.Add(disGrundAttr);

			return dbAttrVector;

		} // getAttrVector()

		static String getThisTableName()
		{
			// Static twin of getTableName for the static lookups, which have no instance to call
			// the override on.
			return "dk";		
			
		} // getThisTableName
		/************* Anfang get... und set... ***********************/
		public DBAttrInt getTurnierIdAttr ()
		{
			// Each getter returns the field's attribute object itself, so a caller changing its
			// value changes this DK directly.
			return turnierIdAttr;

		} // getTurnierIdAttr()

		public DBAttrInt getTeamIdAttr ()
		{
			return teamIdAttr;

		} // getTeamIdAttr()


		public DBAttrInt getStartNrAttr ()
		{
			return startNrAttr;

		} // getStartNrAttr()

		public DBAttrInt getDkGruppeAttr ()
		{
			return dkGruppeAttr;

		} // getDkGruppeAttr()


		public DBAttrStringMitDB getGenderAttr ()
		{
			return genderAttr;

		} // getGenderAttr()

		public DBAttrIntMitDB getAltersklasseAttr ()
		{
			return altersklasseAttr;

		} // getAltersklasseAttr()

		public DBAttrIntMitDB getPlatzAttr ()
		{
			return platzAttr;

		} // getPlatzAttr()

		public DBAttrIntMitDB getPunkteAttr ()
		{
			return punkteAttr;

		} // getPunkteAttr()

		public DBAttrRealMitDB getGesamtzeitAttr()
		{
			return gesamtzeitAttr;

		} // getGesamtzeitAttr()


		public DBAttrIntMitDB getPktHuerde1Attr ()
		{
			return pktHuerde1Attr;

		} // getPktHuerde1()

		public DBAttrIntMitDB getPktSlalom1Attr ()
		{
			return pktSlalom1Attr;

		} // getPktSlalom1()

		public DBAttrIntMitDB getPktSlalom2Attr ()
		{
			return pktSlalom2Attr;

		} // getPktSlalom2()

		public DBAttrIntMitDB getPktHindernis1Attr ()
		{
			return pktHindernis1Attr;

		} // getPktHindernis1()

		public DBAttrIntMitDB getPktHindernis2Attr ()
		{
			return pktHindernis2Attr;

		} // getPktHindernis2Attr()


		public DBAttrRealMitDB getZeitHuerde1Attr()
		{
			return zeitHuerde1Attr;

		} // getZeitHuerde1Attr()



		public DBAttrRealMitDB getZeitSlalom1Attr()
		{
			return zeitSlalom1Attr;

		} // getZeitSlalom1Attr()

		public DBAttrRealMitDB getZeitSlalom2Attr()
		{
			return zeitSlalom2Attr;

		} // getZeitSlalom2Attr()


		public DBAttrRealMitDB getZeitHindernis1Attr()
		{
			return zeitHindernis1Attr;

		} // getZeitHindernis1Attr()

		public DBAttrRealMitDB getZeitHindernis2Attr()
		{
			return zeitHindernis2Attr;

		} // getZeitHindernis2Attr()

		public DBAttrIntMitDB getBonusHuerdeAttr()
		{
			return bonusHuerdeAttr;

		} // getBonusHuerdeAttr()

		public DBAttrIntMitDB getBonusSlalom1Attr()
		{
			return bonusSlalom1Attr;

		} // getBonusSlalom1Attr()

		public DBAttrIntMitDB getBonusSlalom2Attr()
		{
			return bonusSlalom2Attr;

		} // getBonusSlalom2Attr()

		public DBAttrIntMitDB getDisqualAttr()
		{
			return disqualAttr;

		} // getDisqualAttr()

		public DBAttrStringMitDB getDisGrundAttr()
		{
			return disGrundAttr;

		} // getDisGrundAttr()

		/************* Anfang sonstige Methoden ***********************/
		public void loeschen()
		{
			// Only switches the status through the base class; no database call happens here.
			statusLoeschen();

		} // loeschen()

		public
		override ArrayList sucheInDB(
			DBConnect dbCon,
			ArrayList suchparameter)
		{
			// Unlike the static lookups, this returns a DK object per row, skipping rows whose
			// teamId is not above 0. Example: rows with teamId 0, 7 and 12 yield two objects, for
			// teams 7 and 12.
			ArrayList ergVec = new ArrayList();
			DataTable suchErgebnis =
				sucheInDB(dbCon, suchparameter, "", getTableName());

			// fuer jedes ermittelte Ergebnis-Tupel wird ein Objekt der
			// Klasse erzeugt ...
			foreach(DataRow drow in suchErgebnis.Rows) 
			{
				// Team-ID der Ergebnis-Datensätze muss größer 0 sein,
				// sonst handelt es sich um einen nicht existierenden 
				// Team-Ergebnis-Dataset.
				if(Convert.ToInt32(drow[teamIdStatic.getName()]) > 0)
				{
					// Clone copies only the column layout, and ImportRow adds this one row. The
					// constructor always reads Rows[0], so every object gets its own row instead
					// of the first row of the full result.
					DataTable einzelZeile = suchErgebnis.Clone();
					einzelZeile.ImportRow(drow);
					ergVec.Add(new DK(dbCon, einzelZeile));
				}
			}
			
			// Der noch nicht verwendete Ergebnis-Vector wird zur Sicherheit
			// aus dem Arbeitsspeicher entfernt.
			rsClose(suchErgebnis);

			return ergVec;			
		}
		public static DK getDkResultsByTurnierAndTeamId(
			DBConnect dbCon,
			int turnierId,
			int teamId,
			int dkGruppe)
		{
			// Any negative key returns null without a query. A group of 0 is allowed and means
			// "any group".
			if (	(turnierId >= 0) &&
				(teamId >= 0) &&
				(dkGruppe >= 0))
			{
				ArrayList arry_dkAttr = new ArrayList();

				if (dkGruppe == 0)
				{
					// For group 0 the filter becomes gruppe LIKE "%", which matches every group.
					// Example: tournament 3, team 7, group 0 finds the team's row whether it sits
					// in group 1 or group 2. Any other group is compared exactly.
					DBAttrString dkGruppeAttr = new DBAttrString(dkGruppeStatic, "%");
					dkGruppeAttr.setVergleichsOperator(DBAttrBasis.LIKE);
					arry_dkAttr.Add(dkGruppeAttr);
				}
				else
				{
					arry_dkAttr.Add(new DBAttrInt(dkGruppeStatic, dkGruppe));
				} // if (dkGruppe == 0) else

				arry_dkAttr.Add(new DBAttrInt(turnierIdStatic, turnierId));
				arry_dkAttr.Add(new DBAttrInt(teamIdStatic, teamId));

				DK dkErgebnisObjekt = null;

				DataTable suchErgebnis = sucheInDB(dbCon, arry_dkAttr, "", 
					getThisTableName());

				foreach(DataRow drow in suchErgebnis.Rows) 
				{
					// The constructor reads row 0 of the whole table. With several matches, the
					// returned object holds the values of the first row, whatever the iteration
					// count.
					dkErgebnisObjekt = new DK(dbCon, suchErgebnis);
					// Der noch nicht verwendete Ergebnis-Dataset wird zur Sicherheit
					// aus dem Arbeitsspeicher entfernt.
					rsClose(suchErgebnis);
				}

				rsClose(suchErgebnis);

				// Stays null when no row matched, so callers must handle null both for invalid
				// arguments and for "not found".
				return dkErgebnisObjekt;
			}
			else
			{
				return null;
			} // if ((turnierId >= 0) && ...) else...

		} // getDkResultsByTurnierAndTeamId(...)

		public static DataTable getDkResultsByTurnierId(
			DBConnect dbCon,
			String orderBy,
			int turnierId,
			int dkGruppe)
		{
			// orderBy is checked before anything else, because it is concatenated straight into
			// the query text below. A rejected sort string gives null, just like a negative id.
			if (	(turnierId >= 0) &&
				(dkGruppe >= 0) &&
				istGueltigeSortierung(orderBy))
			{
				ArrayList arry_dkAttr = new ArrayList();
				
				arry_dkAttr.Add(new DBAttrInt(turnierIdStatic, turnierId));

				// Group 0 adds no group filter, so all groups of the tournament are returned. Any
				// positive group restricts the result to that group.
				if (dkGruppe > 0)
					arry_dkAttr.Add(new DBAttrInt(dkGruppeStatic, dkGruppe));

				// Unlike the other lookups, this one hands back the DataTable itself instead of DK
				// objects. For example, orderBy "gruppe, platz" sorts by group and then by
				// placing.
				DataTable erg = sucheInDB(
					dbCon, arry_dkAttr, " ORDER BY " + orderBy + " ", 
					getThisTableName());
			
				rsClose(erg);
				return erg;
			}
			else
			{
				return null;
			} // if (	(turnierId >= 0) && ...) else

		} // getDkResultsByTurnierId()

		/**
		 * Prüft, ob die Sortierangabe nur Spaltennamen, Kommas,
		 * Punkte und Leerzeichen enthält.
		 */
		static bool istGueltigeSortierung(String orderBy)
		{
			// null passes the check, and so does an empty string, because the loop then has
			// nothing to reject.
			if (orderBy == null)
				return true;

			foreach (char zeichen in orderBy)
			{
				// Only letters, digits, underscore, comma, dot and space are allowed. "platz DESC,
				// punkte" passes, but "platz;" fails on the semicolon and "punkte-1" fails on the
				// minus sign. Char.IsLetterOrDigit also accepts non-ASCII letters such as umlauts.
				if (!(Char.IsLetterOrDigit(zeichen) || zeichen == '_' ||
					zeichen == ',' || zeichen == '.' || zeichen == ' '))
					return false;
			}

			return true;

		} // istGueltigeSortierung(String)

		public static DK getDkResultsByTurnierAndStartNr(
			DBConnect dbCon,
			int turnierId,
			int startNr)
		{
			// Looks a record up by start number instead of team. A negative id or start number
			// gives null.
			if (	(turnierId >= 0) &&
				(startNr >= 0))
			{
				ArrayList arry_dkAttr = new ArrayList();
				
				arry_dkAttr.Add(new DBAttrInt(turnierIdStatic, turnierId));
				arry_dkAttr.Add(new DBAttrInt(startNrStatic, startNr));

				DK dkErgebnisObjekt = null;

				DataTable suchErgebnis = sucheInDB(dbCon, arry_dkAttr, "", 
					getThisTableName());

				foreach(DataRow drow in suchErgebnis.Rows) 
				{
					// As with the team lookup, the object is built from row 0, so several rows
					// with the same start number yield the first one.
					dkErgebnisObjekt = new DK(dbCon, suchErgebnis);
					// Der noch nicht verwendete Ergebnis-Dataset wird zur Sicherheit
					// aus dem Arbeitsspeicher entfernt.
					rsClose(suchErgebnis);
				}

				rsClose(suchErgebnis);

				return dkErgebnisObjekt;
			}
			else
			{
				return null;
			} // if (	(turnierId >= 0) && ...) else

		} // getDkResultsByTurnierAndStartNr(...)

		
		public static DK getNeuesDkResult(
			DBConnect dbCon, 
			int turnierId,
			int teamId,
			int dkGruppe)
		{
			// Wenn die turnierId oder die teamId kleiner 0 sind, kann kein 
			// neuer Teilnehmer hinzugefügt werden, deshalb  muss in diesem Fall 
			// null zurück gegeben werden.
			if (	(turnierId >= 0) &&
				(teamId >= 0) )
			{
				// dkGruppe is not range-checked here, only tournament and team.
				ArrayList arry_dkAttr = new ArrayList();
				
				arry_dkAttr.Add(new DBAttrInt(turnierIdStatic, turnierId));
				arry_dkAttr.Add(new DBAttrInt(teamIdStatic, teamId));
				// The group is matched exactly here, so group 0 only finds rows stored with group
				// 0. This differs from getDkResultsByTurnierAndTeamId, where 0 matches any group.
				arry_dkAttr.Add(new DBAttrInt(dkGruppeStatic, dkGruppe));

				// Überprüfung, dass der Team-Datensatz noch nicht in der DB besteht.

				DataTable checkTable = sucheInDB(dbCon, arry_dkAttr, "", 
					getThisTableName());

				// An existing row with the same tournament, team and group means the record
				// already exists, so null is returned instead of creating a duplicate.
				if (checkTable.Rows.Count > 0)
				{
					rsClose(checkTable);
					return null;
				}
				rsClose(checkTable);


				// The returned object is only marked as new and is not stored here. Its start
				// number is 0 until set.
				return new DK(
						(int)turnierId,
						(int)teamId,
						(int)dkGruppe);
			}
			else
			{
				return null;
			} // if ((turnierId >= 0) && ...) else...

		} // getNeuesDkResult(...)
		public static DK getLeeresDkResult()
		{
				// Gives a new-status record with all keys 0, without checking the database first,
				// unlike getNeuesDkResult.
				return new DK(0,0,0);

		} // getLeeresDkResult()

	} // public class DK ...

} // namespace LanviTix
