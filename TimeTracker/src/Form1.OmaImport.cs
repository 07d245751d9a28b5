/*
 * Imports tournament registrations from an OMA CSV export or an Excel sheet into the database. The
 * user is asked for a file until one opens through the Jet OLE DB provider, and its rows are then
 * read into a DataTable. For each row the code looks up or creates an owner and a handler (both
 * Hundefuehrer), a dog (Hund), a breed (Rasse) and a team for turnierId. The team's discipline
 * flags come from the row's discipline text, its fee is summed from the tournament fee table, and
 * start numbers may be given out after the highest existing one. The code uses the form's dbCon,
 * DBPath, turnierId, cbNtNewStartNr and pBarLoadTurnier, and refreshes the team grid at the end.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.DirectoryServices;
using System.Web.Services.Protocols;
using Microsoft.Win32;
using DBFramework;
using LanviTix;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.IO.Ports;

namespace TimeTracker
{
    public partial class Form1 : Form
    {
		 
			 /// <summary>
			 /// Runs the whole import. It returns early only when the dialog is cancelled. An error
			 /// while opening a file shows a message and opens the dialog again. An error in one
			 /// data row shows a message, and the loop goes on with the next row.
			 /// </summary>
			 private void importOMA()
        {
            /* Import from EXCEL or OMA CSV
             * 
             */
            string importFile = "";           
            // Becomes true only after a file has opened and a query adapter exists for it, which
            // ends the dialog loop.
            bool ok = false;

            // Receives every row of the chosen file or sheet and drives the row loop further down.
            DataTable results = new DataTable();
            DataGridView dgView = new DataGridView();

            // con and adapter are set inside the dialog loop and used after it for the real Fill
            // into results.
            OleDbConnection con = null;
            OleDbDataAdapter adapter = null;
            BindingSource source = new BindingSource();
            OpenFileDialog oFDialog = new OpenFileDialog();

            oFDialog.Filter = "CSV|*.csv|Excel|*.xls|allfiles|*.*";

            string tableName = "";

            // Each failed attempt leaves ok false, so the dialog opens again.
            while (!ok)
            {           
                if (oFDialog.ShowDialog() != DialogResult.Cancel)
                {
                    string path = "";

                    // IndexOf matches ".xls" anywhere in the name, so a ".xlsx" file also takes
                    // the Excel branch.
                    if (oFDialog.SafeFileName.IndexOf(".xls") > -1)
                    {
                        importFile = oFDialog.FileName;
                    }
                    else
                    {
                        // For CSV only the bare file name is kept, because the text driver's data
                        // source is the folder and the file name serves as the table name.
                        importFile = oFDialog.SafeFileName;
                    }

                    // Strips the file name and its backslash from the full path. For
                    // "C:\data\a-b.csv" (15 chars) with safe name "a-b.csv" (7 chars), pos is -8
                    // and path is the first 7 chars, "C:\data".
                    int pos = oFDialog.SafeFileName.Length * -1 - 1;

                    path = oFDialog.FileName.Substring(0, oFDialog.FileName.Length + pos);
                    

                    // The Jet text driver reads Schema.ini from the folder of the CSV file. A copy
                    // is placed there only when none exists, so an existing file is left as it is.
                    if (!File.Exists(path + "\\Schema.ini"))
                    {
                        File.Copy(DBPath + @"..\OMA\Schema.ini", path + "\\Schema.ini");
                    }

                    // A CSV name containing "-" is renamed to OMA.csv in the same folder, and an
                    // existing OMA.csv there is deleted first because File.Move fails when the
                    // target exists. From here on FileName and SafeFileName refer to the renamed
                    // file.
                    if (oFDialog.SafeFileName.IndexOf("-") > -1 && oFDialog.SafeFileName.IndexOf(".xls") <= -1)
                    {
                        var filename = oFDialog.FileName;

                        // The old file name is escaped and anchored at the end, so it is matched
                        // as literal text.
                        oFDialog.FileName = Regex.Replace(oFDialog.FileName,
                            Regex.Escape(oFDialog.SafeFileName) + "$", "OMA.csv");
                        if (File.Exists(oFDialog.FileName))
                        {
                            File.Delete(oFDialog.FileName);
                        }
                        File.Move(filename, oFDialog.FileName);
                    }


                    // Tested after the rename, so a renamed CSV is still seen as CSV here.
                    if (oFDialog.SafeFileName.IndexOf(".xls") > -1)
                    {
                        // EXCEL-File
                        con = new OleDbConnection(
                            @"provider=Microsoft.Jet.OLEDB.4.0; " +
                            @"data source='" + importFile + " '; " +
                            @"Extended Properties=Excel 8.0;");
                        

                        try
                        {
                            con.Open();
                            // The fourth restriction is the table type, so only rows of type TABLE
                            // come back from the schema query.
                            var collections = new object[] { null, null, null, "TABLE" };
                            DataTable defTable = con.GetOleDbSchemaTable(
                                System.Data.OleDb.OleDbSchemaGuid.Tables, collections);

    
                            // Column index 2 of the schema rows is the table name, and the loop
                            // keeps overwriting it. With several sheets, only the last one listed
                            // is imported.
                            foreach (DataRow row in defTable.Rows)
                            {
                                tableName = row.ItemArray[2].ToString();
                            }


                            adapter = new OleDbDataAdapter(
                                "select * from [" + tableName + "]",
                                con);

                            // No data has been read yet. A missing or unreadable table only shows
                            // up at the Fill after the loop.
                            ok = true;
                        }
                        catch (Exception Exp)
                        {
                            // Closes and reports, and the while loop then shows the dialog again.
                            con.Close();
                            MessageBox.Show(Exp.Message);
                        }
                    }
                    else
                    {
                        // OMA-CSV-File

                        /* the Jet text driver takes the delimiter from the registry
                         * default is Format=Delimited(,)
                         * change it to the needed separator character
                         */
                        
                        RegistryKey repository = null;

                        // Holds the registry value found before the change, so it can be written
                        // back. It stays empty when the value was missing or already Delimited(;).
                        string format = "";

                        try
                        {
                            // Opens the Jet text engine key for writing under HKLM. If that
                            // throws, control goes to the outer catch below.
                            repository = Registry.LocalMachine.OpenSubKey(
                            "SOFTWARE\\Microsoft\\Jet\\4.0\\Engines\\Text", true);

                            if (repository != null)
                            {
                                // The value is only rewritten when it is present and differs from
                                // the semicolon format.
                                if (repository.GetValue("Format") != null &&
                                    !repository.GetValue("Format").ToString().Equals("Delimited(;)"))
                                {
                                    format = repository.GetValue("Format").ToString();
                                    repository.SetValue("Format", "Delimited(;)");

                                    var formatser = repository.GetValue("Format").ToString();
                                }

                                repository.Close();
                            }
                            
                            try
                            {
                                // The data source is the folder. HDR=Yes makes the first CSV line
                                // the column names, and the row loop reads columns by those names,
                                // such as "Starter Vorname".
                                con = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + path + "\\; " +
                                        "Extended Properties='text;" +
                                        "HDR=Yes;" +
                                        "FMT=Delimited';");
                                con.Open();

                                // Selects from the file name, which is OMA.csv when the file was
                                // renamed above.
                                adapter = new OleDbDataAdapter(
                                        "Select * From [" + oFDialog.SafeFileName + "]",
                                        con);

                                System.Data.DataSet oLastday = new System.Data.DataSet("CSV File");

                                // A trial read into a throwaway DataSet, so a bad file fails
                                // inside this try and the dialog reappears. The rows actually used
                                // come from the later Fill into results.
                                adapter.Fill(oLastday);

                                ok = true;
                            }
                            catch (Exception exp)
                            {
                                // Reports the error and leaves ok false, so the dialog opens
                                // again. The registry value is not written back on this path.
                                con.Close();
                                MessageBox.Show(exp.Message);
                            }
                        }
                        catch (Exception exp)
                        {
                            // Reached when the registry step, or anything outside the inner try,
                            // throws. con is still null if the failure came before the connection
                            // was created.
                            if (con != null)
                            {
                                con.Close();
                            }
                            RegistryKey repository2 = null;

                            // restore the previous format
                            try
                            {
                                repository2 = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Jet\\4.0\\Engines\\Text", true);

                                if (repository2 != null)
                                {
                                    var reservedFormat = repository2.GetValue("Format").ToString();
                                    // Writes the saved format back. This is empty when nothing was
                                    // saved before the failure.
                                    repository2.SetValue("Format", format);
                                }
                            }
                            catch (Exception exp2)
                            {
                                if (con != null)
                                {
                                    con.Close();
                                }
                                // A failure while restoring is reported on its own, before the
                                // original error message below.
                                MessageBox.Show(exp2.Message);
                            }

                            if (repository != null)
                            {
                                repository.Close();
                            }

                            // Shows the original error. ok is still false, so the dialog comes up
                            // again.
                            MessageBox.Show(exp.Message);  
                        }
                    }
                }
                else{
                    // Cancelling the dialog leaves the method without importing anything.
                    return;
                }
            }

            // Results from SELECT into Table
            try
            {
                // If Fill throws, results stays empty and no rows are imported.
                adapter.Fill(results);
            }
            catch(Exception exp)
            {
                // Only a message is shown. The method then goes on with whatever rows results
                // holds, possibly none.
                con.Close();
                MessageBox.Show(exp.Message);
            }

            // Connection is no-longer required
            con.Close();

            // file-content als Tabelle im DGView-Anzeigen
            string sResults = (results.Rows.Count > 0) ? results.Rows[0].ToString() : "";

            dgView.DataSource = results;

            // ProgressBar
            pBarLoadTurnier.Value = 0;
            // Made visible while the rows are imported and hidden again after the loop.
            pBarLoadTurnier.Visible = true;

            // Finds the highest start number among this tournament's teams, unless the checkbox
            // asks for new numbering, in which case it stays 1. count then becomes 1 when
            // startnummer is at most 1, else startnummer + 1; a highest existing number of 12
            // gives 13 for the first team that gets a number.
            var startnummer = 1;
            foreach (DataRow rr in
                Team.getTeamsByTurnierId(dbCon, "startnummer asc", turnierId).Rows)
            {
                if (Convert.ToInt16(rr["startnummer"].ToString()) > startnummer
                    && !cbNtNewStartNr.Checked)
                {
                    startnummer = Convert.ToInt16(rr["startnummer"].ToString());
                }
            }

            // Fee rows for this tournament. They are used to sum each team's fee, and tournament
            // 0's table is used when this one is empty.
            DataTable gebTable = Gebuehr.getGebuehrenTabelle(dbCon, turnierId);

            // count = startnr
            int count = (startnummer <= 1) ? 1 : startnummer + 1;
           
            // Each row is handled in its own try, so one failing row does not stop the rest.
            foreach (DataRow r in results.Rows)
            {
                // These ids stay 0 when the handler or dog cannot be found or created, and the
                // team is then created with 0 for that part.
                int hundefuehrerId = 0, hundeId = 0;
                Hundefuehrer f = null, b = null;

                try
                {
                    // Rows whose first column is empty are skipped completely.
                    if (!r[0].ToString().Equals(""))
                    {
                        sResults = r[0].ToString();


                        // nnFuehrer holds the first-name column and vnFuehrer the last-name
                        // column, so both creation calls below pass the first name first. Gender
                        // comes only from CSV files and is "" for Excel. Member numbers lose all
                        // whitespace, and the birth date loses everything from its first
                        // whitespace on, so "17.10.1933 00:00:00" becomes "17.10.1933".
                        string nnFuehrer = r["Starter Vorname"].ToString(),
                           vnFuehrer = r["Starter Nachname"].ToString(),
                           sexFuehrer = (oFDialog.SafeFileName.IndexOf(".csv") > -1) ?
                           r["Starter Geschlecht"].ToString().ToLower() : "", //true == m
                           mitgliedsnrFuehrer = Regex.Replace(r["Starter Mitgliedsnummer"].ToString(), @"\s", ""),
                           vnBesitzer = r["Hund Besitzer Vorname"].ToString(),
                           nnBesitzer = r["Hund Besitzer Nachname"].ToString(),
                           sexBesitzer = (oFDialog.SafeFileName.IndexOf(".csv") > -1) ?
                           r["Hund Besitzer Geschlecht"].ToString().ToLower() : "", //true == m
                           mitgliedsnrBesitzer = Regex.Replace(r["Hund Besitzer Mitgliedsnummer"].ToString(), @"\s", ""),
                           geburtstag = Regex.Replace(r["Starter Geburtsdatum"].ToString(), @"(.*?)\s+.*$", "$1"); //1933.10.17
                           // Expands a two-digit year, while four-digit years do not match.
                           // "17.10.33" becomes "17.10.1933" because 33 > 30, and "17.10.05"
                           // becomes "17.10.2005" because 5 is not above 30.
                           if (Regex.IsMatch(geburtstag, @"\d\d.*\d\d.\d\d$"))
                           {
                               // bei '.' bug ReplaceFunktion
                               geburtstag = Regex.Replace(geburtstag,
                                   @"(\d\d).(\d\d).(\d\d)$",
                                   (Convert.ToInt16(Regex.Replace(geburtstag, @"\d\d.*\d\d.*(\d\d)$",
                                   "$1")) > 30) ? "$1.$2.19$3" : "$1.$2.20$3"
                                   );
                           }

                        // Call name of the dog, used when a new dog record has to be created.
                        string rufname = r["Hund Rufname"].ToString();

                        // Hund - Besitzer
                        if (!mitgliedsnrBesitzer.Equals("") 
                            && !vnBesitzer.Equals("") 
                            && !nnBesitzer.Equals(""))
                        {
                            // The owner is handled only when member number, first name and last
                            // name are all present. The owner is found by member number first.
                            b = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon,
                                mitgliedsnrBesitzer);

                            if (b == null)
                            {
                                // Creates the owner when none is found. If creation also fails,
                                // the code jumps to the handler part and b stays null.
                                b = Hundefuehrer.getNeuenHundefuehrer(dbCon, vnBesitzer,
                                    nnBesitzer, mitgliedsnrBesitzer);
                                if (b == null)
                                {
                                    goto lbl_hundefuehrer;
                                }
                            }

                            // A column value of "true" maps to "m", "false" maps to "w", and
                            // anything else, including Excel's empty text, maps to "".
                            b.getGeschlechtAttr().setValue(
                                (sexBesitzer.Equals("true")) ?
                                 "m" : (sexBesitzer.Equals("false")) ? "w" : "");

                            // Texts of two characters or fewer are stored as empty. So "12" is
                            // cleared, while a five-digit postcode is kept.
                            b.getStrasseAttr().setValue((r["Hund Besitzer Strasse"].ToString().Length > 2) ?
                                r["Hund Besitzer Strasse"].ToString() : "");

                            b.getPlzAttr().setValue((r["Hund Besitzer PLZ"].ToString().Length > 2) ?
                                r["Hund Besitzer PLZ"].ToString() : "");

                            b.getOrtAttr().setValue((r["Hund Besitzer Ort"].ToString().Length > 2) ?
                                r["Hund Besitzer Ort"].ToString() : "");

                            b.getEmailAttr().setValue((r["Hund Besitzer E-Mail"].ToString().Length > 2) ?
                                r["Hund Besitzer E-Mail"].ToString() : "");

                            b.getTelefonAttr().setValue((r["Hund Besitzer Telefon"].ToString().Length > 2) ?
                                r["Hund Besitzer Telefon"].ToString() : "");

                            b.getVerbandAttr().setValue((r["Hund Besitzer Verband"].ToString().Length > 2) ?
                                r["Hund Besitzer Verband"].ToString() : "");

                            b.getVereinAttr().setValue((r["Hund Besitzer Verein"].ToString().Length > 2) ?
                                r["Hund Besitzer Verein"].ToString() : "");

                            // Marks this person as an owner before saving.
                            b.getIsBesitzerAttr().setValue(1);

                            b.syncMitDB(dbCon);
                            // Read again by member number after saving, so b holds the stored
                            // record, whose id goes into the dog further down.
                            b = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon,
                                mitgliedsnrBesitzer);
                        }

                    // Target of the owner jump. The handler part always runs for a non-empty row.
                    lbl_hundefuehrer:
                        // Hundefuehrer get or create
                        f = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon,
                            mitgliedsnrFuehrer);

                        if (f == null)
                        {
                            // Creates the handler when none is found. If creation also fails, the
                            // code jumps to the dog part with f null and hundefuehrerId 0.
                            f = Hundefuehrer.getNeuenHundefuehrer(dbCon, nnFuehrer,
                                vnFuehrer, mitgliedsnrFuehrer);
                            if (f == null)
                            {
                                goto lbl_hund;
                            }
                        }

                        // Marks the person as a handler. The owner flag is set further down only
                        // in the listed cases.
                        f.getIsFuehrerAttr().setValue(1);

                        f.getGeschlechtAttr().setValue(
                            (sexFuehrer.Equals("true")) ?
                             "m" : (sexFuehrer.Equals("false")) ? "w" : "");

                        // This sets the same value again from the lowercased column text.
                        f.getGeschlechtAttr().setValue(
                            (sexFuehrer.Equals("true")) ?
                             "m" : (sexFuehrer.Equals("false")) ? "w" : "");
                        
                        // The same rule as for the owner: texts of two characters or fewer become
                        // empty.
                        f.getStrasseAttr().setValue((r["Starter Strasse"].ToString().Length > 2) ?
                            r["Starter Strasse"].ToString() : "");

                        f.getPlzAttr().setValue((r["Starter PLZ"].ToString().Length > 2) ?
                            r["Starter PLZ"].ToString() : "");

                        f.getOrtAttr().setValue((r["Starter Ort"].ToString().Length > 2) ?
                            r["Starter Ort"].ToString() : "");

                        f.getEmailAttr().setValue((r["Starter E-Mail"].ToString().Length > 2) ?
                            r["Starter E-Mail"].ToString() : "");

                        f.getTelefonAttr().setValue((r["Starter Telefon"].ToString().Length > 2) ?
                            r["Starter Telefon"].ToString() : "");

                        f.getVerbandAttr().setValue((r["Starter Verband"].ToString().Length > 2) ?
                            r["Starter Verband"].ToString() : "");

                        f.getVereinAttr().setValue((r["Starter Verein"].ToString().Length > 2) ?
                            r["Starter Verein"].ToString() : "");


                        // Stores the birth date as year, month, day. "17.10.1933" matches the
                        // first pattern and becomes "19331017". "1933.10.17" takes the else branch
                        // and also becomes "19331017". Text without three dot-separated numbers is
                        // stored unchanged.
                        if (Regex.IsMatch(geburtstag, @"\d\d\.\d\d\.\d\d\d\d$"))
                        {
                            f.getGeburtstagAttr().setValue(Regex.Replace(geburtstag, @"(\d+)\.(\d+)\.(\d+).*$", "$3$2$1"));
                        }
                        else
                        {
                            f.getGeburtstagAttr().setValue(Regex.Replace(geburtstag, @"(\d+)\.(\d+)\.(\d+).*$", "$1$2$3"));
                        }

                        // The handler also counts as owner when both member numbers are equal,
                        // which includes both being empty, or when the row names no owner.
                        if (mitgliedsnrFuehrer.Equals(mitgliedsnrBesitzer) || 
                            vnBesitzer.Equals("") && nnBesitzer.Equals(""))
                        {
                            f.getIsBesitzerAttr().setValue(1);
                        }

                        // Keeps the third number group, so "17.10.1933" gives "1933".
                        f.getGeburtsjahrAttr().setValue(
                            Regex.Replace(geburtstag, @"\d+\.\d+\.(\d+).*$", "$1"));

                        f.syncMitDB(dbCon);

                        // Read again after saving to get the stored id, which the team record
                        // needs.
                        f = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon,
                            mitgliedsnrFuehrer);
                        hundefuehrerId = f.getHundefuehrerIdAttr().intValue();

                        
                    // Target of the handler jump. The dog part always runs for a non-empty row.
                    lbl_hund:
                        var zbnr = "";
                        var lbnr = "";
                        var chipnr = "";
                        var tatonr = "";
                        var farbe = "";
                        var tierarzt = "";
                        var geschlecht = "";

                        // A date-like value is cut at its first whitespace, so "15.8.2000 18:23"
                        // gives "15.8.2000". Anything else falls back to "01.01.1980". The
                        // vaccination date below follows the same rule.
                        var wurftag = (Regex.IsMatch(r["Hund Wurftag"].ToString(), @"\d+.\d+\d+.*$"))
                            ? Regex.Replace(r["Hund Wurftag"].ToString(),
                                @"(.*?)\s+.*$", "$1")
                            : "01.01.1980"; // 15.8.2000 18:23

                        var impfung = (Regex.IsMatch(r["Hund Impfdatum"].ToString(), @"\d+.\d+\d+.*$")) ?
                            Regex.Replace(r["Hund Impfdatum"].ToString(),
                                @"(.*?)\s+.*$", "$1")
                            : "01.01.1980"; // 15.8.2000 18:23

                        //Bug-Hunde-Test
                        if (b == null && f != null )
                        {
                            // With no owner from the row, the handler's own record is used as
                            // owner. If both are null, the owner id call further down throws, so
                            // the row ends in the catch and gets no team.
                            b = Hundefuehrer.getHundefuehrerById(dbCon,
                                f.getHundefuehrerIdAttr().intValue());
                        }

                        // The same two-digit year expansion as for the birth date, here for the
                        // litter date and then for the vaccination date.
                        if (Regex.IsMatch(wurftag, @"\d\d.*\d\d.\d\d$"))
                        {
                            // bei '.' bug ReplaceFunktion
                            wurftag = Regex.Replace(wurftag,
                                @"(\d\d).(\d\d).(\d\d)$",
                                (Convert.ToInt16(Regex.Replace(wurftag, @"\d\d.*\d\d.*(\d\d)$",
                                "$1")) > 30) ? "$1.$2.19$3" : "$1.$2.20$3"
                                );
                        }

                        if (Regex.IsMatch(impfung, @"\d\d.*\d\d.\d\d$"))
                        {
                            // bei '.' bug ReplaceFunktion
                            impfung = Regex.Replace(impfung,
                                @"(\d\d).(\d\d).(\d\d)$",
                                (Convert.ToInt16(Regex.Replace(impfung, @"\d\d.*\d\d.*(\d\d)$",
                                "$1")) > 30) ? "$1.$2.19$3" : "$1.$2.20$3"
                                );
                        }

                        // CSV and Excel exports name some columns differently. Only CSV provides
                        // colour and vet.
                        if (oFDialog.SafeFileName.IndexOf(".csv") > -1)
                        {
                            // CSV
                            zbnr = (r["Hund Zuchtbuchnummer"].ToString().Length > 2) 
                                ? Regex.Replace(r["Hund Zuchtbuchnummer"].ToString(), @"\s", "") : "";

                            farbe = (r["Hund Farbe"].ToString().Length > 2) 
                                ? r["Hund Farbe"].ToString() : "";
                            tierarzt = (r["Hund Tierarzt"].ToString().Length > 2) 
                                ? r["Hund Tierarzt"].ToString() : "";

                            // A CSV value of "true" gives "r" and anything else gives "h".
                            geschlecht = (r["Hund Geschlecht"].ToString().ToLower().Equals("true")) 
                                ? "r" : "h";
                        }
                        else
                        {
                            // Excel
                            zbnr = (r["Hund ZB/Reg#-Nr"].ToString().Length > 2) 
                                ? Regex.Replace(r["Hund ZB/Reg#-Nr"].ToString(), @"\s", "") : "";

                            // In Excel a value starting with "H" gives "h" and anything else gives
                            // "r", which is the reverse default of CSV.
                            geschlecht = (r["Hund Geschlecht"].ToString().StartsWith("H")) 
                                ? "h" : "r";

                            farbe = "";
                            tierarzt = "";
                        }

                        // Identification numbers lose all whitespace, and those of two characters
                        // or fewer become empty.
                        chipnr = (r["Hund Chipnummer"].ToString().Length > 2) 
                            ? Regex.Replace(r["Hund Chipnummer"].ToString(), @"\s", "") : "";
                        
                        tatonr = (r["Hund Tatonummer"].ToString().Length > 2) 
                            ? Regex.Replace(r["Hund Tatonummer"].ToString(), @"\s", "") : "";

                        lbnr = (r["Hund Leistungsbuchnummer"].ToString().Length > 2) 
                            ? Regex.Replace(r["Hund Leistungsbuchnummer"].ToString(), @"\s", "") : "";
                        
                        // identifier-number
                        var ident = "";

                        // Picks the first non-empty number in this order: chip, tattoo,
                        // Leistungsbuch, Zuchtbuch. With no chip and tattoo "AB 12", the ident is
                        // "AB12".
                        ident = (!chipnr.Equals("")) ? chipnr :
                            (!tatonr.Equals("")) ? tatonr :
                            (!lbnr.Equals("")) ? lbnr :
                            (!zbnr.Equals("")) ? zbnr : "";

                        // Single quotes are removed before the lookup, and the same is done to
                        // each number stored below.
                        string findidenty = ident;

                        // hund identifizieren 
                        // wenn noetig neu anlegen
                        findidenty = Regex.Replace(ident, @"'", "");

                        // The dog is found by its identification number first.
                        Hund h = Hund.getHundByIdentNr(dbCon, findidenty);
                        if (h == null)
                        {
                            // Creates the dog from call name and the quote-free numbers when the
                            // lookup finds none.
                            h = Hund.getNeuenHund(dbCon, rufname,
                                Regex.Replace(chipnr, @"'", ""),
                                Regex.Replace(tatonr, @"'", ""),
                                Regex.Replace(lbnr, @"'", ""),
                                Regex.Replace(zbnr, @"'", ""));

                            if (h == null)
                            {
                                // When no dog can be created, the team is still created, with
                                // hundeId 0.
                                goto lbl_hundfuehrertest_check;
                            }
                        }

                        // The Zusatz attribute receives the kennel name.
                        h.getZusatzAttr().setValue((r["Hund Zwingername"].ToString().Length > 2) ?
                            r["Hund Zwingername"].ToString() : ""); // $zwingername
                        h.getRasseAttr().setValue((r["Hund Rasse"].ToString().Length > 2) ?
                            r["Hund Rasse"].ToString() : "");                            
                        // A date such as "15.08.2000" is stored as 20000815.
                        h.getWurftagAttr().setValue(Regex.Replace(wurftag,
                            @"(\d+)\.(\d+)\.(\d+).*$", "$3$2$1")); // 19331017
                        // Stored in the same year, month, day form as the litter date.
                        h.getImpfdatumAttr().setValue(Regex.Replace(impfung,
                            @"(\d+)\.(\d+)\.(\d+).*$", "$3$2$1")); // 19331017

                        // "r" or "h" as derived above for CSV or Excel.
                        h.getGeschlechtAttr().setValue(geschlecht);
                    
                        h.getFarbeAttr().setValue(farbe);
                        h.getTierarztAttr().setValue(tierarzt);
                    
                        h.getZbNrAttr().setValue(Regex.Replace(zbnr, @"'", ""));
                        h.getLbNrAttr().setValue(Regex.Replace(lbnr, @"'", ""));
                        h.getTaetoNrAttr().setValue(Regex.Replace(tatonr, @"'", ""));
                        h.getChipNrAttr().setValue(Regex.Replace(chipnr, @"'", ""));
                        // Links the dog to the owner's stored id and member number.
                        h.getBesitzerIdAttr().setValue(b.getHundefuehrerIdAttr().toString());
                        h.getBesitzerAttr().setValue(Regex.Replace(
                            mitgliedsnrBesitzer, @"'", ""));

                        h.syncMitDB(dbCon);

                        // Read again by the same ident after saving, to obtain the dog's stored
                        // id.
                        h = Hund.getHundByIdentNr(dbCon, findidenty);
                        hundeId = h.getHundeIdAttr().intValue();


                        // Creates a breed record from the breed text, or from "" when that text
                        // has two characters or fewer, and saves it only when one is returned.
                        Rasse rasse = (r["Hund Rasse"].ToString().Length > 2) ? Rasse.getNeueRasse(dbCon,
                            r["Hund Rasse"].ToString()) : Rasse.getNeueRasse(dbCon, "");

                        if (rasse != null)
                        {
                            rasse.syncMitDB(dbCon);
                        }

                    // Target of the dog jump. The team part always runs for a non-empty row.
                    lbl_hundfuehrertest_check:
                        // Team-anlegen
                        var klasse = 9;
                        // The defaults apply when there is no handler. With class 9 and an empty
                        // club, the standard fee is charged.
                        var verein = "";

                        if (f != null)
                        {
                            // Age class and club of the handler decide between the standard and
                            // the reduced fee further down.
                            klasse = getAltersklasse(f.getHundefuehrerIdAttr().intValue());
                            verein = f.getVereinAttr().toString();
                        }

                        // Falls back to the fee table of tournament 0 when this tournament has no
                        // fee rows.
                        if (gebTable.Rows.Count == 0)
                        {
                            gebTable = Gebuehr.getGebuehrenTabelle(dbCon, 0);
                        }

                        // When no new team is returned, the existing team of this handler, dog and
                        // tournament is used instead.
                        Team t = Team.getNeuesTeam(dbCon, turnierId,
                            hundefuehrerId, hundeId);

                        if (t == null)
                        {
                            t = Team.getTeamByHundefuehrerHundeAndTurnierId(dbCon, hundefuehrerId,
                                hundeId, turnierId);
                        }

                        int status = t.getStatus();
                        
                        if (t != null)
                        {
                            var hk = "";
                            var dis = "";

                            // Discipline text of two characters or fewer is treated as empty.
                            hk = (r["Disziplinen"].ToString().Length > 2) ?
                                r["Disziplinen"].ToString() : "";

                            dis = hk;

                            // Decodes an eight-digit code, one discipline per position. "21010010"
                            // gives "VK1, GL_1000, GL_5000, Team Test": the first digit picks
                            // DK/VK1/VK2/VK3, and digits 2 to 7 add a discipline when they are 1.
                            // A code starting with 0 gives text that begins with ", ".
                            if (Regex.IsMatch(hk, @"\d{8}"))
                            {
                                string erg = "";

                                for (int i = 0; i < 8; i++)
                                {
                                    string z = dis.Substring(i, 1);

                                    if (i == 0)
                                    {
                                        erg = (z.Equals("1")) ? "DK" : (z.Equals("2")) ? "VK1"
                                            : (z.Equals("3")) ? "VK2" : (z.Equals("4")) ? "VK3"
                                            : "";
                                    }
                                    else if (i == 1)
                                    {
                                        erg += (z.Equals("1")) ? ", GL_1000" : "";
                                    }
                                    else if (i == 2)
                                    {
                                        erg += (z.Equals("1")) ? ", GL_2000" : "";
                                    }
                                    else if (i == 3)
                                    {
                                        erg += (z.Equals("1")) ? ", GL_5000" : "";
                                    }
                                    else if (i == 4)
                                    {
                                        erg += (z.Equals("1")) ? ", Hindernislauf" : "";
                                    }
                                    else if (i == 5)
                                    {
                                        erg += (z.Equals("1")) ? ", KO Cup" : "";
                                    }
                                    else if (i == 6)
                                    {
                                        erg += (z.Equals("1")) ? ", Team Test" : "";
                                    }
                                    else if (i == 7)
                                    {
                                        // The last digit chooses between the two BH-VT variants
                                        // and SK.
                                        erg += (z.Equals("1")) ? ", BH-VT m SK" : (z.Equals("2")) ? ", BH-VT o SK"  
                                            : (z.Equals("3")) ? ", SK" : "";
                                    }
                                }

                                // A code beginning with "1" yields "DK", and the check further
                                // down turns that into DK1.
                                hk = erg;
                            }


                            // CSC and Shorty are added only when both their team and their section
                            // columns are filled.
                            string cscmanage = r["CSC Mannschaft"].ToString();
                            string cscsec = r["CSC Sektion"].ToString();
                            string cscsh = r["Shorty Mannschaft"].ToString();
                            string cscshsec = r["Shorty Sektion"].ToString();

                            hk += (!cscmanage.Equals("") && !cscsec.Equals(""))
                                ? ", CSC" : "";
                            hk += (!cscsh.Equals("") && !cscshsec.Equals(""))
                                ? ", Shorty" : "";

                            // Each flag is set from a plain substring test on the combined text,
                            // so free text from the column works as well as decoded codes.
                            t.getGl1Attr().setValue((
                                    (hk.IndexOf("GL_1000") > -1) ? 1 : 0));
                            t.getGl2Attr().setValue((
                                    (hk.IndexOf("GL_2000") > -1) ? 1 : 0));
                            t.getGl5Attr().setValue((
                                    (hk.IndexOf("GL_5000") > -1) ? 1 : 0));

                            t.getVk1Attr().setValue((
                                    (hk.IndexOf("VK1") > -1) ? 1 : 0));
                            t.getVk2Attr().setValue((
                                    (hk.IndexOf("VK2") > -1) ? 1 : 0));
                            t.getVk3Attr().setValue((
                                    (hk.IndexOf("VK3") > -1) ? 1 : 0));
                            t.getDk1Attr().setValue((
                                    (hk.IndexOf("DK1") > -1) ? 1 : 0));
                            t.getDk2Attr().setValue((
                                    (hk.IndexOf("DK2") > -1) ? 1 : 0));
                            t.getDk3Attr().setValue((
                                    (hk.IndexOf("DK3") > -1) ? 1 : 0));

                            // Plain "DK", alone or first in a list, also counts as DK1.
                            if (hk.Equals("DK") || hk.StartsWith("DK,"))
                            {
                                t.getDk1Attr().setValue(1);
                            }

                            // Obstacle running is set when the text contains "Hindernislauf",
                            // including the ", Hindernislauf" added by the digit code.
                            t.getHlAttr().setValue((
                                        (hk.IndexOf("Hindernislauf") > -1) ? 1 : 0));

                            // Team and section names are stored as read, even when the matching
                            // flag stays 0.
                            t.getShyAttr().setValue((
                                    (hk.IndexOf("Shorty") > -1) ? 1 : 0));
                            t.getCscAttr().setValue((
                                    (hk.IndexOf("CSC") > -1) ? 1 : 0));
                            t.getCscMannschaftAttr().setValue(cscmanage);
                            t.getCscSectionAttr().setValue(cscsec);
                            t.getShyMannschaftAttr().setValue(cscsh);
                            t.getShySectionAttr().setValue(cscshsec);

                            // Gebuehr
                            var erm = "";
                            var std = "";
                            string dgvKosten;
                            float iKosten = 0;
                            string disziplin = "";

                            // Every fee row whose discipline text matches a chosen flag is added
                            // up. The fee text uses "1 km", "Hindernis" and "KO", not the flag names.
                            foreach (DataRow dgv in gebTable.Rows)
                            {
                                // standard and ermaessigt are the full and reduced prices, and
                                // disziplin is the text matched against the team flags.
                                std = dgv["standard"].ToString();
                                erm = dgv["ermaessigt"].ToString();
                                disziplin = dgv["disziplin"].ToString();

                                if ((t.getVk1Attr().intValue() == 1 && disziplin.IndexOf("VK1") > -1)
                                    || (t.getVk2Attr().intValue() == 1 && disziplin.IndexOf("VK2") > -1)
                                    || (t.getVk3Attr().intValue() == 1 && disziplin.IndexOf("VK3") > -1)
                                    || (t.getGl1Attr().intValue() == 1 && disziplin.IndexOf("1 km") > -1)
                                    || (t.getGl2Attr().intValue() == 1 && disziplin.IndexOf("2 km") > -1)
                                    || (t.getGl5Attr().intValue() == 1 && disziplin.IndexOf("5 km") > -1)
                                    || (t.getHlAttr().intValue() == 1 && disziplin.IndexOf("Hindernis") > -1)
                                    || (t.getQscAttr().intValue() == 1 && disziplin.IndexOf("KO") > -1)
                                    )
                                {
                                    // Handlers from class 3 up pay the standard price unless their
                                    // club text contains "Starnberg". Class 0 to 2 and that club
                                    // pay the reduced price. Two matching rows at 15 and 10
                                    // standard give 25 in iKosten.
                                    if (klasse >= 3 && verein.IndexOf("Starnberg") <= -1)
                                    {
                                        iKosten += Convert.ToSingle(std);
                                    }
                                    else
                                    {
                                        iKosten += Convert.ToSingle(erm);
                                    }
                                }
                            }

                            // Teams in classes below 3 are marked as reduced, while a club-based
                            // reduction does not set this flag.
                            if (klasse < 3)
                            {
                                t.getErmaessigtAttr().setValue(1);
                            }

                            // Only the exact text "True" counts as paid.
                            bool bezahlt = (r["Startgeb bezahlt"].ToString().Equals("True")) 
                                ? true : false;

                            // Formats with two decimals in the current culture, so a German
                            // culture writes 25 as "25,00".
                            dgvKosten = String.Format("{0:f2}", iKosten);
                            string ldgvKosten = (dgvKosten.Equals(""))
                                ? (r["Startgeb Betrag"].ToString().Length > 2) 
                                    ? r["Startgeb Betrag"].ToString() : ""
                                : dgvKosten;
                            t.getGebuehrAttr().setValue(ldgvKosten);
         
                            int tstatus = (bezahlt) ? 1 : 0;
                            t.getBezahltAttr().setValue(tstatus);

                            // Only teams with status 5, or all teams when new numbering is chosen,
                            // receive the next number as both start number and start position, and
                            // count then moves on by one.
                            if (status == 5 || cbNtNewStartNr.Checked)
                            {
                                t.getStartnrAttr().setValue(count);
                                t.getStartPosAttr().setValue(count);
                                count++;
                            }

                            // Saves the team with flags, fee, paid state and any new start number.
                            t.syncMitDB(dbCon);
                        }
                    }
                }
                catch (Exception exp)
                {
                    // Reports the row's error. Records saved before the failure stay in the
                    // database.
                    MessageBox.Show(exp.Message);
                }
            }

            // Hides the progress bar, and the call after it reloads the team grid so the imported
            // teams appear.
            pBarLoadTurnier.Visible = false;

            // FillDGTeams
            fillDgViewTeams(null);
        }
    }
}
