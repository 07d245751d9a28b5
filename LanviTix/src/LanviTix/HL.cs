/*
 * Maps one row of the table hl to an object whose fields are attribute wrappers, and offers static
 * lookups that turn query results into such objects. Each column is declared twice: a shared
 * static descriptor with its column name and label, and a per-instance attribute seeded from that
 * descriptor. getAttrVector lists the instance attributes in the order the row-reading constructor
 * fills them. Finders build a list of DBAttrInt search parameters, run SQLObjekt.sucheInDB on the
 * table named by getThisTableName, and pass the constructor a DataTable whose first row holds the
 * match. New records come from getNewResult or getEmptyResult, which set only the tournament and
 * team ids.
 */
using System;
using System.Collections;
using System.Data;
using System.Text.RegularExpressions;
using DBFramework;

namespace LanviTix
{
	/// <summary>
	/// This class represents one result record of a team in the table hl. <br></br>
	/// It derives from SQLObjekt, more details are to read in the documentation of that class.
	/// </summary> 
	public class HL : SQLObjekt
	{
		
	// Description of all attributes of this object:
	private static DBAttrStatic turnierIdStatic   = new DBAttrStatic(true,   "turnierid","Turnier-ID",5);
	private static DBAttrStatic teamIdStatic      = new DBAttrStatic(true,     "teamId","Team-ID",40);
	private static DBAttrStatic startNrStatic     = new DBAttrStatic(true,   "startnr","Start-Nr",3);
	private static DBAttrStatic genderStatic      = new DBAttrStatic(false,    "gender","Geschlecht",1);
	private static DBAttrStatic altersklasseStatic= new DBAttrStatic(false,"ak","Altersklasse",1);
	private static DBAttrStatic platzStatic       = new DBAttrStatic(false, "platz","Platz",3);
	private static DBAttrStatic punkteStatic      = new DBAttrStatic(false, "punkte","Punkte",3);
	private static DBAttrStatic pktRun1Static     = new DBAttrStatic(false,   "pkt_r1","Fehlerpunkte 1. Durchgang",3);
	private static DBAttrStatic pktRun2Static     = new DBAttrStatic(false,   "pkt_r2","Fehlerpunkte 2. Durchgang",3);
	private static DBAttrStatic zeitRun1Static    = new DBAttrStatic(false,  "zeit_r1","Zeit 1. Durchgang",8);
	private static DBAttrStatic zeitRun2Static    = new DBAttrStatic(false,  "zeit_r2","Zeit 2. Durchgang",8);
	private static DBAttrStatic gesamtStatic      = new DBAttrStatic(false,    "gesamt","Gesamt",8);
	private static DBAttrStatic disqualStatic     = new DBAttrStatic(false,    "disqualifiziert","disqualifiziert",1);
	private static DBAttrStatic disGrundStatic    = new DBAttrStatic(false,    "disgrund","Grund",40);
		
	// Description of all attributes by using the global definitions of above
	private DBAttrInt turnierIdAttr           = new DBAttrInt(turnierIdStatic,0);
	/// <summary>
	/// Instance field initializers run before any constructor body, so every attribute already
	/// holds its default (0, empty string or 0.0f) when a constructor starts. Constructor 1 then
	/// overwrites all of them from the row, while constructor 2 overwrites only the two ids.
	/// </summary>
	private DBAttrInt teamIdAttr              = new DBAttrInt(teamIdStatic,0);
	private DBAttrInt startNrAttr             = new DBAttrInt(startNrStatic,0);
	private DBAttrStringMitDB genderAttr      = new DBAttrStringMitDB(genderStatic,"");
	private DBAttrIntMitDB altersklasseAttr   = new DBAttrIntMitDB(altersklasseStatic,0);
	private DBAttrIntMitDB platzAttr          = new DBAttrIntMitDB(platzStatic,0);
	private DBAttrIntMitDB punkteAttr         = new DBAttrIntMitDB(punkteStatic,0);
	private DBAttrIntMitDB pktRun1Attr        = new DBAttrIntMitDB(pktRun1Static,0);
	private DBAttrIntMitDB pktRun2Attr        = new DBAttrIntMitDB(pktRun2Static,0);
	private DBAttrRealMitDB zeitRun1Attr      = new DBAttrRealMitDB(zeitRun1Static,0.0f);
	private DBAttrRealMitDB zeitRun2Attr      = new DBAttrRealMitDB(zeitRun2Static,0.0f);
	private DBAttrRealMitDB gesamtAttr        = new DBAttrRealMitDB(gesamtStatic,0.0f);
	private DBAttrIntMitDB disqualAttr        = new DBAttrIntMitDB(disqualStatic,0);
	private DBAttrStringMitDB disGrundAttr    = new DBAttrStringMitDB(disGrundStatic,"");
		
	//+-----------------------------------------------------------------------------
	//| Constructor 1
	//+-----------------------------------------------------------------------------
	private HL(DBConnect dbCon, DataTable suchErgebnis)
	{
		// Construct empty
		this.statusInitAusDB();
			
		// Iterates in getAttrVector order and looks up each value by the descriptor's column name,
		// so every attribute listed there needs a column of that name in suchErgebnis; a missing
		// column makes the DataRow indexer throw ArgumentException.
		foreach(DBAttrBasis dbAttr in this.getAttrVector())
		{
			// Only the first row is ever read. Callers pass either a one-row copy (sucheInDB) or a
			// result whose first row is the wanted match.
			DataRow theRow = suchErgebnis.Rows[0];
			DataColumn theCol = suchErgebnis.Columns[dbAttr.getName()];
			// A NULL column arrives as DBNull, whose ToString gives an empty string, so setValue
			// receives text for every attribute, including the numeric ones.
			string val = theRow[dbAttr.getName()].ToString();

			dbAttr.setValue(val);
		}
			
		// Runs only after every attribute holds its row value, and statusInitAusDB is called
		// before any value is written.
		base.syncMitDBEinfuegenOK(dbCon);
	}

	//+-----------------------------------------------------------------------------
	//| Constructor 2
	//+-----------------------------------------------------------------------------
	private HL(int turnierId, int teamId)
	{
		// Uses statusInitNeu instead of the load path of constructor 1. Only the two ids are set,
		// so startnr and all result columns keep their defaults until a caller sets them.
		base.statusInitNeu();
			
		turnierIdAttr.setValue(turnierId);
		teamIdAttr.setValue(teamId);
	}

	//+-----------------------------------------------------------------------------
	//| Constructor 3
	//+-----------------------------------------------------------------------------
	public HL()
	{
		// Leaves every attribute at its initializer default and gives an instance on which the
		// override sucheInDB can be called.
		base.statusInitNeu();
	}

	//+-----------------------------------------------------------------------------
	//| getTableName
	//|
	//| Return the name of the table
	//+-----------------------------------------------------------------------------
	protected override string getTableName()
	{
		// Must return the same name as getThisTableName, since instance operations use this one
		// and the static finders use the other.
		return "hl";
	}

	//+-----------------------------------------------------------------------------
	//| getAttrVector
	//|
	//| Should return all attributes of this class in a vector.
	//+-----------------------------------------------------------------------------
	protected override ArrayList getAttrVector()
	{
		// A new list is built on every call, so editing the returned list does not change the
		// record. The order here is the order in which constructor 1 fills attributes from a row.
		ArrayList vec = new ArrayList();
			
		vec.Add(turnierIdAttr);
		vec.Add(teamIdAttr);
		vec.Add(startNrAttr);
		vec.Add(genderAttr);
		vec.Add(altersklasseAttr);
		vec.Add(platzAttr);
		vec.Add(punkteAttr);
		vec.Add(pktRun1Attr);
		vec.Add(pktRun2Attr);
		vec.Add(zeitRun1Attr);
		vec.Add(zeitRun2Attr);
		vec.Add(gesamtAttr);
		vec.Add(disqualAttr);
		vec.Add(disGrundAttr);
	
		return vec;
	}

	//+-----------------------------------------------------------------------------
	//| getThisTableName
	//|
	//| Should return the tablename used for THIS-db
	//+-----------------------------------------------------------------------------
	private static String getThisTableName()
	{
		// Static twin of getTableName, needed because the static finders have no instance on which
		// to call the override.
		return "hl";
	}
		
	//+-----------------------------------------------------------------------------
	//| Getter-Functions
	//| Return the asked attribute
	//+-----------------------------------------------------------------------------
	public DBAttrInt getTurnierIdAttr(){return turnierIdAttr;}
	/// <summary>
	/// These getters return the live attribute objects, not copies of their values, so setting a
	/// value through one changes this record.
	/// </summary>
	public DBAttrInt getTeamIdAttr(){return teamIdAttr;}
	public DBAttrInt getStartNrAttr(){return startNrAttr;}
	public DBAttrStringMitDB getGeschlechtAttr(){return genderAttr;}
	public DBAttrIntMitDB getAltersklasseAttr(){return altersklasseAttr;}
	public DBAttrIntMitDB getPlatzAttr(){return platzAttr;}
	public DBAttrIntMitDB getPunkteAttr(){return punkteAttr;}
	public DBAttrIntMitDB getPktRun1Attr(){return pktRun1Attr;}
	public DBAttrIntMitDB getPktRun2Attr(){return pktRun2Attr;}
	public DBAttrRealMitDB getZeitRun1Attr(){return zeitRun1Attr;}
	public DBAttrRealMitDB getZeitRun2Attr(){return zeitRun2Attr;}
	public DBAttrRealMitDB getGesamtAttr(){return gesamtAttr;}
	public DBAttrIntMitDB getDisqualAttr(){return disqualAttr;}
	public DBAttrStringMitDB getDisGrundAttr(){return disGrundAttr;}
		
	//+-----------------------------------------------------------------------------
	//| loeschen
	//|
	//| loeschen() von der Datenbank
	//+-----------------------------------------------------------------------------
	public void loeschen()
	{
		// Only changes the object's status through the base class; nothing in this method queries
		// the database itself.
		statusLoeschen();
	}
	
	//+-----------------------------------------------------------------------------
	//| sucheInDB
	//|
	//| Searches inside the DB. Returns a list of HL objects.
	//+-----------------------------------------------------------------------------
	public override ArrayList sucheInDB(DBConnect dbCon,ArrayList suchparameter)
	{
		ArrayList vec = new ArrayList();
		// The third argument is left empty here, whereas getResultsByTurnierId passes an ORDER BY
		// suffix in the same position.
		DataTable suchErgebnis = SQLObjekt.sucheInDB(dbCon,suchparameter,"",this.getTableName());
		
		foreach(DataRow row in suchErgebnis.Rows)
		{
			// Rows whose team id is 0 or negative are skipped, so a record saved from
			// getEmptyResult with teamId 0 never comes back from this search. Example: rows with
			// team ids 7, 0 and 12 yield two HL objects.
			if( Convert.ToInt32(row[teamIdStatic.getName()]) > 0 )
			{
				// Clone copies only the columns and ImportRow adds this one row, giving the
				// constructor a one-row table so that its Rows[0] read picks exactly this row.
				DataTable einzelZeile = suchErgebnis.Clone();
				einzelZeile.ImportRow(row);
				vec.Add(new HL(dbCon, einzelZeile));
			}
		}

		SQLObjekt.rsClose(suchErgebnis);

		return vec;   
	}
	
	//+-----------------------------------------------------------------------------
	//| getResultByTurnierAndTeamId
	//|
	//| Searches the result with turnierId and teamId inside the DB, returns the found
	//| HL object otherwise null.
	//+-----------------------------------------------------------------------------
	public static HL getResultByTurnierAndTeamId(DBConnect dbCon, int turnierId, int teamId)
	{
		HL erg=null;
		DataTable suchErgebnis;
		ArrayList suchParamVec = new ArrayList();

		// Negative ids return null without a query, while 0 is still searched.
		if( (turnierId<0) || (teamId<0) )
			return null;
	
		suchParamVec.Add( new DBAttrInt(turnierIdStatic,turnierId) );	
		suchParamVec.Add( new DBAttrInt(teamIdStatic,teamId) );	

		suchErgebnis = SQLObjekt.sucheInDB(dbCon,suchParamVec,"",getThisTableName());

		foreach(DataRow row in suchErgebnis.Rows)
		{
			// The constructor reads Rows[0], so with several matches each pass rebuilds the object
			// from the first row, and erg ends up holding that row.
			erg = new HL(dbCon, suchErgebnis);
			SQLObjekt.rsClose(suchErgebnis);
		}

		SQLObjekt.rsClose(suchErgebnis);

		return erg;
	}

	//+-----------------------------------------------------------------------------
	//| getResultByTurnierAndStartNr
	//|
	//| Searches Result inside the DB, where Result=startNr and turnierId is inside the DB, <br></br>
	//| returns the found object otherwise null.
	//+-----------------------------------------------------------------------------
	public static HL getResultByTurnierAndStartNr(DBConnect dbCon, int turnierId, int startNr)
	{
		HL erg=null;
		DataTable suchErgebnis;
		ArrayList suchParamVec = new ArrayList();

		if( (turnierId<0) || (startNr<0) )
			return null;
	
		suchParamVec.Add( new DBAttrInt(turnierIdStatic,turnierId) );	
		// Same lookup as getResultByTurnierAndTeamId but keyed on startnr. If a tournament has two
		// rows with the same start number, the first returned row wins.
		suchParamVec.Add( new DBAttrInt(startNrStatic,startNr) );	

		suchErgebnis = SQLObjekt.sucheInDB(dbCon,suchParamVec,"",getThisTableName());

		foreach(DataRow row in suchErgebnis.Rows)
		{
			erg = new HL(dbCon, suchErgebnis);
			SQLObjekt.rsClose(suchErgebnis);
		}

		SQLObjekt.rsClose(suchErgebnis);

		return erg;
	}

	//+-----------------------------------------------------------------------------
	//| getResultsByTurnierId
	//|
	//| Searches results inside the DB where turnierId = turnierId, returns the result as
	//| dataTable.
	//+-----------------------------------------------------------------------------
	public static DataTable getResultsByTurnierId(DBConnect dbCon, string sortOrder, int turnierId)
	{
		DataTable suchErgebnis;
		ArrayList suchParamVec = new ArrayList();

		if(turnierId<0)
			return null;
	
		suchParamVec.Add( new DBAttrInt(turnierIdStatic,turnierId) );
		// The clause is built first and dropped below if sortOrder contains anything other than
		// letters, digits, underscore, dot, comma or whitespace. Example: "platz, gesamt" keeps "
		// ORDER BY platz, gesamt ", while "platz;x" fails on the semicolon and the query runs
		// without ORDER BY.
		String szSuchstring = " ORDER BY " + sortOrder +" ";
		if( (sortOrder != null) && !Regex.IsMatch(sortOrder, @"^[A-Za-z0-9_.,\s]*$") )
			szSuchstring = "";
		
		suchErgebnis = SQLObjekt.sucheInDB(dbCon,suchParamVec,szSuchstring,getThisTableName());
		
		SQLObjekt.rsClose(suchErgebnis);
		return suchErgebnis;
	
	}

	//+-----------------------------------------------------------------------------
	//| getNewResult
	//|
	//| Gets a new HL object with the given turnierId and teamId. The object is not
	//| synchron with the DB because the object is not yet stored in the db.
	//| If the result was found in the DB, null will be returned.
	//+-----------------------------------------------------------------------------
	public static HL getNewResult(DBConnect dbCon, int turnierId, int teamId)
	{
		DataTable suchErgebnis;
		ArrayList suchParamVec = new ArrayList();

		if( (turnierId<0) || (teamId<0) )
			return null;
			
		suchParamVec.Add( new DBAttrInt(turnierIdStatic,turnierId) );
		suchParamVec.Add( new DBAttrInt(teamIdStatic,teamId) );
				
		suchErgebnis = SQLObjekt.sucheInDB(dbCon,suchParamVec,"",getThisTableName());
		
		// Any existing row for this tournament and team makes the method return null. Callers
		// therefore get null both for negative ids and for duplicates and cannot tell the two
		// apart by the result alone.
		if(suchErgebnis.Rows.Count > 0)
		{
			SQLObjekt.rsClose(suchErgebnis);
			return null;		
		}

		SQLObjekt.rsClose(suchErgebnis);
		// The returned object comes from constructor 2, which marks it new and sets only the two
		// ids.
		return new HL(turnierId, teamId);
	}

	//+-----------------------------------------------------------------------------
	//| getEmptyResult
	//|
	//| Gets an empty HL result.
	//+-----------------------------------------------------------------------------
	public static HL getEmptyResult()
	{
		// Skips the database check that getNewResult performs. Both ids are 0, which pass the
		// non-negative checks of the finders, but a stored row with teamId 0 is skipped by
		// sucheInDB.
		return new HL(0,0);
	}		
	}
}
