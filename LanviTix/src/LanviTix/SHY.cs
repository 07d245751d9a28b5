/*
 * Maps one row of the table shy to an object of attribute wrappers, with static finders that
 * search on tournament id and start number through SQLObjekt.sucheInDB. Static descriptors name
 * each column and per-instance attributes hold the values. getAttrVector fixes the order in which
 * the row-reading constructor fills them, and the finders hand that constructor a DataTable whose
 * first row is the match. Each record carries two team ids, and the total appears twice: as a real
 * gesamt column and as an integer gesamtms column. New records start from getNewResult or
 * getEmptyResult with only tournament id and start number set.
 */
using System;
using System.Collections;
using System.Data;
using System.Text.RegularExpressions;
using DBFramework;

namespace LanviTix
{
	/// <summary>
	/// This class represents one result record of the table shy. It derives from SQLObjekt, more details are to read in the documentation of that class.
	/// </summary> 
	public class SHY: SQLObjekt
	{
		
	// Description of all attributes of this object:
	private static DBAttrStatic turnierIdStatic = new DBAttrStatic(true,    "turnierid","Turnier-ID",5);
	private static DBAttrStatic startNrStatic = new DBAttrStatic(true,        "startnr","Startnr.",5);
	private static DBAttrStatic altersklasseStatic = new DBAttrStatic(true,     "ak","Altersklasse",1);
	/// <summary>
	/// teamid1 and teamid2 are separate columns, so one shy row refers to two teams, whereas the
	/// finders search only on turnierid and startnr.
	/// </summary>
	private static DBAttrStatic teamId1Static = new DBAttrStatic(true,          "teamid1","Team-ID 1",5);
	private static DBAttrStatic teamId2Static = new DBAttrStatic(true,          "teamid2","Team-ID 2",5);

	private static DBAttrStatic fruehstartStatic = new DBAttrStatic(false,        "fruehstart","fruehstart",1);
	private static DBAttrStatic pktRun1Static = new DBAttrStatic(false,           "pkt_r1","Fehlerpunkte 1. Durchgang",3);
	private static DBAttrStatic pktRun2Static = new DBAttrStatic(false,           "pkt_r2","Fehlerpunkte 2. Durchgang",3);
	private static DBAttrStatic zeitRun1Static = new DBAttrStatic(false,          "zeit_r1","Zeit 1. Durchgang",8);
	private static DBAttrStatic zeitRun2Static = new DBAttrStatic(false,          "zeit_r2","Zeit 2. Durchgang",8);
	private static DBAttrStatic gesamtStatic = new DBAttrStatic(false,            "gesamt","Gesamtzeit",8);
	/// <summary>
	/// gesamtms is an integer column beside the real-valued gesamt. Nothing in this class derives
	/// one from the other, so each is set on its own.
	/// </summary>
	private static DBAttrStatic gesamtMsStatic = new DBAttrStatic(false,          "gesamtms","Gesamtzeit ms",8);
	private static DBAttrStatic platzStatic = new DBAttrStatic(false,             "platz","Platz",1);
	private static DBAttrStatic disqualStatic = new DBAttrStatic(false,           "disqualifiziert","disqualifiziert",1);
	private static DBAttrStatic disGrundStatic = new DBAttrStatic(false,        "disgrund","Dis Grund",40);
		
	// Description of all attributes by using the global definitions of above
	private DBAttrInt turnierIdAttr          = new DBAttrInt(turnierIdStatic,0);
	/// <summary>
	/// Initializers run before any constructor body, so every attribute holds its default (0, empty
	/// string or 0.0f) when a constructor starts; constructor 2 then sets only turnierId and
	/// startNr.
	/// </summary>
	private DBAttrInt startNrAttr            = new DBAttrInt(startNrStatic,0);
	private DBAttrIntMitDB altersklasseAttr  = new DBAttrIntMitDB(altersklasseStatic,0);
	private DBAttrIntMitDB teamId1Attr       = new DBAttrIntMitDB(teamId1Static,0);
	private DBAttrIntMitDB teamId2Attr       = new DBAttrIntMitDB(teamId2Static,0);

	private DBAttrIntMitDB fruehstartAttr    = new DBAttrIntMitDB(fruehstartStatic, 0);
	private DBAttrIntMitDB pktRun1Attr       = new DBAttrIntMitDB(pktRun1Static,0);
	private DBAttrIntMitDB pktRun2Attr       = new DBAttrIntMitDB(pktRun2Static,0);
	private DBAttrRealMitDB zeitRun1Attr     = new DBAttrRealMitDB(zeitRun1Static,0.0f);
	private DBAttrRealMitDB zeitRun2Attr     = new DBAttrRealMitDB(zeitRun2Static,0.0f);
	private DBAttrRealMitDB gesamtAttr       = new DBAttrRealMitDB(gesamtStatic,0.0f);
	private DBAttrIntMitDB gesamtMsAttr      = new DBAttrIntMitDB(gesamtMsStatic,0);
	private DBAttrIntMitDB platzAttr         = new DBAttrIntMitDB(platzStatic,0);
	private DBAttrIntMitDB disqualAttr       = new DBAttrIntMitDB(disqualStatic,0);
	private DBAttrStringMitDB disGrundAttr   = new DBAttrStringMitDB(disGrundStatic,"");
		
	//+-----------------------------------------------------------------------------
	//| Constructor 1
	//+-----------------------------------------------------------------------------
	private SHY(DBConnect dbCon, DataTable suchErgebnis)
	{
		// Construct empty
		this.statusInitAusDB();
			
		// Walks the attributes in getAttrVector order and reads each by its column name, so every
		// listed attribute needs a column of that name in suchErgebnis or the DataRow indexer
		// throws ArgumentException.
		foreach(DBAttrBasis dbAttr in this.getAttrVector())
		{
			DataRow theRow = suchErgebnis.Rows[0];
			DataColumn theCol = suchErgebnis.Columns[dbAttr.getName()];
			// Only Rows[0] is read. A NULL column yields DBNull, whose ToString is an empty
			// string, and that string is what setValue receives.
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
	private SHY(int turnierId, int startNr)
	{
		// Uses statusInitNeu instead of the load path. Both team ids and all result columns stay
		// at 0 or empty until a caller sets them.
		base.statusInitNeu();
			
		turnierIdAttr.setValue(turnierId);
		startNrAttr.setValue(startNr);
	}

	//+-----------------------------------------------------------------------------
	//| Constructor 3
	//+-----------------------------------------------------------------------------
	public SHY()
	{
		// Leaves all attributes at their defaults and gives an instance on which the override
		// sucheInDB can be called.
		base.statusInitNeu();
	}

	//+-----------------------------------------------------------------------------
	//| getTableName
	//|
	//| Return the name of the table
	//+-----------------------------------------------------------------------------
	protected override string getTableName()
	{
		// Must match getThisTableName, since instance operations use this name and the static
		// finders use the other.
		return "shy";
	}

	//+-----------------------------------------------------------------------------
	//| getAttrVector
	//|
	//| Should return all attributes of this class in a vector.
	//+-----------------------------------------------------------------------------
	protected override ArrayList getAttrVector()
	{
		// A fresh list on every call. Its order is the order in which constructor 1 assigns column
		// values.
		ArrayList vec = new ArrayList();
			
		vec.Add(turnierIdAttr);
		vec.Add(startNrAttr);
		vec.Add(altersklasseAttr);
		vec.Add(teamId1Attr);
		vec.Add(teamId2Attr);

		vec.Add(fruehstartAttr);
		vec.Add(pktRun1Attr);
		vec.Add(pktRun2Attr);
		vec.Add(zeitRun1Attr);
		vec.Add(zeitRun2Attr);
		vec.Add(gesamtAttr);
		vec.Add(gesamtMsAttr);
		vec.Add(platzAttr);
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
		// Static twin of getTableName for the static finders, which have no instance to call the
		// override on.
		return "shy";
	}
		
	//+-----------------------------------------------------------------------------
	//| Getter-Functions
	//| Return the asked attribute
	//+-----------------------------------------------------------------------------
	public DBAttrInt getTurnierIdAttr(){return turnierIdAttr;}
	/// <summary>
	/// These getters hand out the live attribute objects, so a value set through them changes this
	/// record.
	/// </summary>
	public DBAttrInt getStartNrAttr(){return startNrAttr;}
	public DBAttrIntMitDB getAltersklasseAttr(){return altersklasseAttr;}
	public DBAttrIntMitDB getTeamId1Attr(){return teamId1Attr;}
	public DBAttrIntMitDB getTeamId2Attr(){return teamId2Attr;}

	public DBAttrIntMitDB getFruehstartAttr(){return fruehstartAttr;}
	public DBAttrIntMitDB getPktRun1Attr(){return pktRun1Attr;}
	public DBAttrIntMitDB getPktRun2Attr(){return pktRun2Attr;}
	public DBAttrRealMitDB getZeitRun1Attr(){return zeitRun1Attr;}
	public DBAttrRealMitDB getZeitRun2Attr(){return zeitRun2Attr;}
	public DBAttrRealMitDB getGesamtzeitAttr(){return gesamtAttr;}
	public DBAttrIntMitDB getGesamtzeitMsAttr(){return gesamtMsAttr;}
	public DBAttrIntMitDB getPlatzAttr(){return platzAttr;}
	public DBAttrIntMitDB getDisqualAttr(){return disqualAttr;}
	public DBAttrStringMitDB getDisGrundAttr(){return disGrundAttr;}
	

	//+-----------------------------------------------------------------------------
	//| loeschen
	//|
	//| loeschen() von der Datenbank
	//+-----------------------------------------------------------------------------
	public void loeschen()
	{
		// Only changes the object's status through the base class; no query is issued here.
		statusLoeschen();
	}
	
	//+-----------------------------------------------------------------------------
	//| sucheInDB
	//|
	//| Searches inside the DB. Returns a list of SHY objects.
	//+-----------------------------------------------------------------------------
	public override ArrayList sucheInDB(DBConnect dbCon,ArrayList suchparameter)
	{
		ArrayList vec = new ArrayList();
		DataTable suchErgebnis = SQLObjekt.sucheInDB(dbCon,suchparameter,"",this.getTableName());
		
		foreach(DataRow row in suchErgebnis.Rows)
		{
			// Only rows with a start number above 0 become objects. Example: start numbers 3, 0
			// and 15 yield two SHY objects. Because Convert.ToInt16 is used, a stored start number
			// outside the Int16 range throws OverflowException instead of being skipped.
			if( Convert.ToInt16(row[startNrStatic.getName()]) > 0 )
			{
				// Clone copies the columns only and ImportRow adds this row, so the constructor's
				// Rows[0] read sees exactly this row.
				DataTable einzelZeile = suchErgebnis.Clone();
				einzelZeile.ImportRow(row);
				vec.Add(new SHY(dbCon, einzelZeile));
			}
		}

		SQLObjekt.rsClose(suchErgebnis);

		return vec;   
	}
	
	//+-----------------------------------------------------------------------------
	//| getResultByTurnierAndStartNr
	//|
	//| Searches the result with turnierId and startNr inside the DB, returns the found
	//| SHY object otherwise null.
	//+-----------------------------------------------------------------------------
	public static SHY getResultByTurnierAndStartNr(DBConnect dbCon, int turnierId, int startNr)
	{
		SHY erg=null;
		DataTable suchErgebnis;
		ArrayList suchParamVec = new ArrayList();

		// Negative ids return null without a query, while 0 is still searched.
		if( (turnierId<0) || (startNr<0) )
			return null;
	
		suchParamVec.Add( new DBAttrInt(turnierIdStatic,turnierId) );	
		suchParamVec.Add( new DBAttrInt(startNrStatic,startNr) );	

		suchErgebnis = SQLObjekt.sucheInDB(dbCon,suchParamVec,"",getThisTableName());

		foreach(DataRow row in suchErgebnis.Rows)
		{
			// The constructor reads Rows[0], so with several matches every pass builds from the
			// first row, and erg holds that row.
			erg = new SHY(dbCon, suchErgebnis);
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
	public static DataTable getResultsByTurnierId(DBConnect dbCon, String orderStr, int turnierId)
	{
		DataTable suchErgebnis;
		ArrayList suchParamVec = new ArrayList();

		if(turnierId<0)
			return null;
	
		suchParamVec.Add( new DBAttrInt(turnierIdStatic,turnierId) );
		// The clause is dropped below if orderStr has any character other than letters, digits,
		// underscore, dot, comma or whitespace. Example: "platz" keeps " ORDER BY platz ", while
		// "platz--" fails on the dashes and the query runs without ORDER BY.
		String szSuchstring = " ORDER BY " + orderStr +" ";
		if( (orderStr != null) && !Regex.IsMatch(orderStr, @"^[A-Za-z0-9_.,\s]*$") )
			szSuchstring = "";
		
		suchErgebnis = SQLObjekt.sucheInDB(dbCon,suchParamVec,szSuchstring,getThisTableName());
		
		SQLObjekt.rsClose(suchErgebnis);
		return suchErgebnis;
	
	}

	//+-----------------------------------------------------------------------------
	//| getNewResult
	//|
	//| Gets a new SHY object with the given turnierId and startNr. The object is not
	//| synchron with the DB because the object is not yet stored in the db.
	//| If the result was found in the DB, null will be returned.
	//+-----------------------------------------------------------------------------
	public static SHY getNewResult(DBConnect dbCon, int turnierId, int startNr)
	{
		DataTable suchErgebnis;
		ArrayList suchParamVec = new ArrayList();

		if( (turnierId<0) || (startNr<0) )
			return null;
			
		suchParamVec.Add( new DBAttrInt(turnierIdStatic,turnierId) );
		suchParamVec.Add( new DBAttrInt(startNrStatic,startNr) );
				
		suchErgebnis = SQLObjekt.sucheInDB(dbCon,suchParamVec,"",getThisTableName());
		
		// An existing row with this tournament id and start number makes the method return null,
		// the same result as for negative ids.
		if(suchErgebnis.Rows.Count > 0)
		{
			SQLObjekt.rsClose(suchErgebnis);
			return null;		
		}

		SQLObjekt.rsClose(suchErgebnis);
		// The returned object comes from constructor 2, marked new, with only turnierId and
		// startNr set.
		return new SHY(turnierId, startNr);
	}

	//+-----------------------------------------------------------------------------
	//| getEmptyResult
	//|
	//| Gets an empty SHY result.
	//+-----------------------------------------------------------------------------
	public static SHY getEmptyResult()
	{
		// Skips the duplicate check of getNewResult. Start number 0 passes the finders'
		// non-negative checks, but a stored row with startnr 0 is skipped by sucheInDB.
		return new SHY(0,0);
	}		
	}
}
