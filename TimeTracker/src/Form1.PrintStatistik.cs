/*
 * Builds a participation statistic for the current tournament and shows it in a print preview. The
 * handler looks up the tournament, the host club and the association, then picks the blv or dvg
 * report template by the association's name and loads it into bufReport as a single line. It
 * splits the template into a head, a footer, an optional leading <format> tag and a <repeat>
 * block, fills the head placeholders, and applies margins and orientation to prtDoc. Once the
 * print dialog is confirmed, it counts qualified starters per discipline, gender and age class
 * into a DataTable and a running-total Hashtable. It then renders one positioned copy of the
 * repeat block per age class, fills the footer totals and opens the preview.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LanviTix;
namespace TimeTracker
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// Click handler for the statistic print. It does nothing if the chosen template file is
		/// missing or the print dialog is not confirmed with OK. Otherwise it leaves the assembled
		/// report in bufReport, report and printBuf, and shows printPreviewDlg.
		/// </summary>
		private void btnPrtWkStatistik_Click(Object sender, EventArgs e)
		{
			// Holds the running totals over all age classes, keyed by the same names as the
			// per-row DataTable columns (vk1m, gl2w, cscm, …). The footer reads these totals after
			// the row loop.
			Hashtable hashtable = new Hashtable();
			string footer = "";
			// posX and posY are layout offsets handed to setPositionsInReport. They grow by
			// columnWidth and rowHeight after each rendered age-class row, and the footer is
			// placed at their final values.
			float posY = 0f;
			float posX = 0f;
			float rowHeight = 0f;
			float columnWidth = 0f;
			float marginLeft = 0f;
			float marginTop = 0f;
			// Counts the rendered rows, starting at 0. The layout adds special vertical spacing
			// only at the rows with index 11, 12 and 15.
			int rowIndex = 0;
			// Every value read from the tournament below is guarded by this null check and falls
			// back to an empty string or 0, so a missing tournament still yields a template with
			// blank fields.
			Turnier turnierById = Turnier.getTurnierById( dbCon, this.turnierId );
			string lr1Name;
			if( turnierById != null )
			{
				lr1Name = turnierById.getLr1Attr().toString();
			}
			else
			{
				lr1Name = "";
			}
			// When the pattern matches, vorname takes the text after the first comma and the
			// following run, and nachname takes the text before the comma. When it doesn't match,
			// Regex.Replace returns the input unchanged, so both keep the whole lr1Name.
			string vorname = Regex.Replace( lr1Name, "^([^,]+),s+(.*$)", "$2" );
			string nachname = Regex.Replace( lr1Name, "^([^,]+),s+(.*$)", "$1" );
			Pruefer.getPrueferByName( dbCon, vorname, nachname );
			int veranstalterId;
			if( turnierById != null )
			{
				// The host club id comes from the tournament. With no tournament, 0 is passed to
				// the club lookup.
				veranstalterId = turnierById.getVeranstalterIdAttr().intValue();
			}
			else
			{
				veranstalterId = 0;
			}
			Verein vereinById = Verein.getVereinById( dbCon, veranstalterId );
			string verband;
			if( vereinById != null )
			{
				verband = vereinById.getVerbandAttr().toString();
			}
			else
			{
				verband = "";
			}
			// The association is looked up by the name string taken from the host club. That
			// string is empty when there is no club.
			Verband verbandByName = Verband.getVerbandByName( dbCon, verband );
			string reportFile;
			// The template is chosen by a case-insensitive search for "blv" in the association
			// name, and every other name uses the dvg template. The chosen file name is checked
			// again later to pick blv-specific spacing and the document name.
			if( Regex.IsMatch( verbandByName.getVerbandAttr().toString(), "blv", RegexOptions.IgnoreCase ) )
			{
				reportFile = "blv_statistik.rpc";
			}
			else
			{
				reportFile = "dvg_statistik.rpc";
			}
			string reportFilePath = ReportPath + reportFile;
			// If the template file doesn't exist, the method ends here without a dialog or any
			// output.
			if( File.Exists( reportFilePath ) )
			{
				// FileShare.ReadWrite lets the template be opened even while another process holds
				// it open for writing.
				StreamReader streamReader = new StreamReader( new FileStream( reportFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) );
				// bufReport is a field that is built up with +=, so it is cleared first to drop
				// text left over from an earlier report.
				this.bufReport = "";
				if( streamReader.Peek() != -1 )
				{
					do
					{
						// ReadLine strips line breaks and the lines are joined with no separator,
						// so the buffer holds no newlines. This is why the later patterns that use
						// . without (?s) can still match across the whole template. An empty file
						// leaves the buffer empty.
						this.bufReport += streamReader.ReadLine();
					}
					while( streamReader.Peek() != -1 );
				}
				streamReader.Close();
				string vaDatum;
				if( turnierById != null )
				{
					// Turns an eight-digit yyyymmdd date into dd.mm.yyyy by reordering the three
					// captured groups. A value that doesn't contain eight consecutive digits
					// passes through unchanged.
					vaDatum = Regex.Replace( turnierById.getDatumAttr().toString(), "(\\d{4})(\\d{2})(\\d{2})", "$3.$2.$1" );
				}
				else
				{
					vaDatum = "";
				}
				string[] lr1Parts;
				if( turnierById != null )
				{
					char[] separator = {
										  ';'
									  };
					// Splits the first judge field on semicolons. An empty field gives a
					// one-element array holding an empty string.
					lr1Parts = turnierById.getLr1Attr().toString().Split( separator );
				}
				else
				{
					lr1Parts = new string[ 0 ];
				}
				Pruefer pruefer = Pruefer.getPrueferById( dbCon, turnierById.getPrueferIdAttr().intValue() );
				string prueferAdresse;
				if( pruefer != null )
				{
					string plzSeparator;
					// With an empty postal code the address reads street + ", " + "" + " " + town.
					// With a code it reads street + " " + code + " " + town. For example, street
					// S, code P and town O give "S P O", while an empty code gives "S,  O".
					if( pruefer.getPlzAttr().toString().Equals( "" ) )
					{
						plzSeparator = ", ";
					}
					else
					{
						plzSeparator = " ";
					}
					prueferAdresse = pruefer.getStrasseAttr().toString() + plzSeparator + pruefer.getPlzAttr().toString() + " " + pruefer.getOrtAttr().toString();
				}
				else
				{
					prueferAdresse = "";
				}
				// This default survives only when the template has no <format> tag. A format tag
				// replaces it with its o= value.
				string orientation = "portrait";
				// Everything outside the first <head>…</head> pair is dropped. If the template has
				// no head block, the pattern doesn't match and head holds the whole buffer.
				string head = Regex.Replace( this.bufReport, ".*?<head>(.*?)</head>.*$", "$1" );
				// Unlike head, the footer falls back to an empty string when the template has no
				// <footer> block, because Match is checked before Replace is run.
				footer = Regex.Match( this.bufReport, ".*?<footer>(.*?)</footer>.*$" ).Success ? Regex.Replace( this.bufReport, ".*?<footer>(.*?)</footer>.*$", "$1" ) : "";
				// The head and footer blocks are cut out of the body here. They are appended again
				// later, the head before the rows and the footer after them, so only the body,
				// format tag and repeat block remain in bufReport.
				this.bufReport = Regex.Replace( this.bufReport, "<head>(.*?)</head>", "" );
				this.bufReport = Regex.Replace( this.bufReport, "<footer>.*?</footer>", "" );
				// The number placeholders ($lvnr, $kgnr, $vereinnr, $prfltgmtglnr, $lr1mtglnr,
				// $lr2mtglnr) are always replaced with empty text. Only the name, address, date
				// and protection-number placeholders receive data.
				head = Regex.Replace( head, "\\$lvnr", "" );
				string lvName;
				if( verbandByName != null )
				{
					lvName = verbandByName.getVerbandAttr().toString();
				}
				else
				{
					lvName = "";
				}
				head = Regex.Replace( head, "\\$lvname", lvName );
				head = Regex.Replace( head, "\\$kgnr", "" );
				string kgName;
				if( vereinById != null )
				{
					kgName = vereinById.getKgAttr().toString();
				}
				else
				{
					kgName = "";
				}
				head = Regex.Replace( head, "\\$kgname", kgName );
				head = Regex.Replace( head, "\\$vereinnr", "" );
				string vereinName;
				if( vereinById != null )
				{
					vereinName = vereinById.getVereinAttr().toString();
				}
				else
				{
					vereinName = "";
				}
				head = Regex.Replace( head, "\\$vereinname", vereinName );
				head = Regex.Replace( head, "\\$vadatum", vaDatum );
				string schutzNr;
				if( turnierById != null )
				{
					schutzNr = turnierById.getSchutzNrAttr().toString();
				}
				else
				{
					schutzNr = "";
				}
				head = Regex.Replace( head, "\\$tsnr", schutzNr );
				head = Regex.Replace( head, "\\$prfltgmtglnr", "" );
				string prueferName;
				if( pruefer != null )
				{
					prueferName = pruefer.getVornameAttr().toString() + " " + pruefer.getNachnameAttr().toString();
				}
				else
				{
					prueferName = "";
				}
				head = Regex.Replace( head, "\\$prfltgname", prueferName );
				head = Regex.Replace( head, "\\$prfltgadr", prueferAdresse );
				head = Regex.Replace( head, "\\$lr1mtglnr", "" );
				string lr1;
				if( turnierById != null )
				{
					lr1 = turnierById.getLr1Attr().toString();
				}
				else
				{
					lr1 = "";
				}
				head = Regex.Replace( head, "\\$lr1name", lr1 );
				head = Regex.Replace( head, "\\$lr2mtglnr", "" );
				string lr2;
				if( turnierById != null )
				{
					lr2 = turnierById.getLr2Attr().toString();
				}
				else
				{
					lr2 = "";
				}
				head = Regex.Replace( head, "\\$lr2name", lr2 );
				// Takes the <format …> tag only if the buffer begins with it, because of the ^
				// anchor. When "<format" doesn't occur at all, formatTag stays empty and the page
				// keeps portrait orientation and zero margins and offsets.
				string formatTag = ( this.bufReport.IndexOf( "<format" ) <= -1 ) ? "" : Regex.Replace( this.bufReport, "(?s)^(<format[^>]+>).*$", "$1" );
				if( !formatTag.Equals( "" ) )
				{
					Convert.ToSingle( Regex.Replace( formatTag, ".*?<format.*?hy=([0-9,]+)\\s.*?>.*$", "$1" ) );
					// Width, height and margin values match digits and commas, then
					// Convert.ToSingle parses them with the current culture. A value such as
					// w=12,5 is therefore meant to be read with a comma decimal separator, and
					// each value must be followed by whitespace inside the tag for the pattern to
					// match.
					float formatWidth = Convert.ToSingle( Regex.Replace( formatTag, ".*?<format.*?w=([0-9,]+)\\s.*?>.*$", "$1" ) );
					float formatHeight = Convert.ToSingle( Regex.Replace( formatTag, ".*?<format.*?h=([0-9,]+)\\s.*?>.*$", "$1" ) );
					Convert.ToInt32( Regex.Replace( this.bufReport, "(?s).*?<format.*?z=(\\d+)\\s.*?>.*$", "$1" ) );
					// s= is read as the number of columns and z= as the number of rows. They are
					// taken from the whole buffer rather than from formatTag, but the (?s)
					// patterns still read the first <format tag.
					int columns = Convert.ToInt32( Regex.Replace( this.bufReport, "(?s).*?<format.*?s=(\\d+)\\s.*?>.*$", "$1" ) );
					int rows = Convert.ToInt32( Regex.Replace( this.bufReport, "(?s).*?<format.*?z=(\\d+)\\s.*?>.*$", "$1" ) );
					marginLeft = Convert.ToSingle( Regex.Replace( formatTag, ".*?<format.*?l=([0-9,]+)\\s.*?>.*$", "$1" ) );
					marginTop = Convert.ToSingle( Regex.Replace( formatTag, ".*?<format.*?t=([0-9,]+)\\s.*?>.*$", "$1" ) );
					float width;
					// The horizontal step is the format width only for multi-column layouts and 0
					// otherwise. With s=1, for example, posX never moves and all rows stack in one
					// column.
					if( columns > 1 )
					{
						width = formatWidth;
					}
					else
					{
						width = 0f;
					}
					columnWidth = width;
					float height;
					// In the same way, the vertical step is the format height only when z is
					// greater than 1. The <repeat> attributes below override both steps whenever a
					// repeat block is present.
					if( rows > 1 )
					{
						height = formatHeight;
					}
					else
					{
						height = 0f;
					}
					rowHeight = height;
					// If the tag has no o= attribute, the pattern fails and orientation holds the
					// whole tag text. That value is neither empty nor "portrait", so the Landscape
					// rule below turns landscape on.
					orientation = Regex.Replace( formatTag, ".*?<format.*?o=([a-zA-Z]+).*$", "$1" );
					// Removes the leading format tag so that it isn't printed as part of the body.
					this.bufReport = Regex.Replace( this.bufReport, "(?s)^<format[^>]+>(.*$)", "$1" );
				}
				// Extracts the text between the first <repeat …> and </repeat>. This block is the
				// per-age-class template that gets copied once for each statistic row.
				string repeatBlock = Regex.Replace( this.bufReport, ".*?<repeat.*?>(.*?)</repeat>.*$", "$1" );
				if( !repeatBlock.Equals( "" ) )
				{
					// x= sets the horizontal step and y= sets the vertical step applied after each
					// rendered row. Both replace any values taken from the format tag.
					columnWidth = Convert.ToSingle( Regex.Replace( this.bufReport, ".*?<repeat x=([0-9,]+)\\s.*?>.*$", "$1" ) );
					rowHeight = Convert.ToSingle( Regex.Replace( this.bufReport, ".*?<repeat.*?y=([0-9,]+)\\s.*?>.*$", "$1" ) );
					Convert.ToInt32( Regex.Replace( this.bufReport, ".*?<repeat.*?r=(.*?)>.*$", "$1" ) );
					// Cuts everything from the first "<repeat" to the end of the buffer. Any
					// template text after the repeat block is dropped along with the block itself.
					this.bufReport = Regex.Replace( this.bufReport, "<repeat.*$", "" );
				}
				// PageSettings margins are in hundredths of an inch, and 0.254 mm is one hundredth
				// of an inch, so this turns millimetres into margin units. For example, l=25,4
				// gives 25.4 / 0.254 = 100, one inch. A value of 12,7 gives 50.
				int leftMargin = ( int )Math.Round( ( double )marginLeft / 0.254 );
				int topMargin = ( int )Math.Round( ( double )marginTop / 0.254 );
				// The margins are reset before Left and Top are set, so Right and Bottom stay at
				// 0. Negative results are clamped to 0.
				this.prtDoc.DefaultPageSettings.Margins = new Margins( 10, 0, 10, 0 );
				this.prtDoc.DefaultPageSettings.Margins.Left = ( ( leftMargin >= 0 ) ? leftMargin : 0 );
				this.prtDoc.DefaultPageSettings.Margins.Top = ( ( topMargin >= 0 ) ? topMargin : 0 );
				// Landscape is on whenever orientation is anything other than exactly "portrait",
				// including an empty value.
				this.prtDoc.DefaultPageSettings.Landscape = ( ( orientation.Equals( "" ) || !orientation.Equals( "portrait" ) ) ? true : false );
				this.prtDoc.PrinterSettings.PrintRange = PrintRange.SomePages;
				this.prtDoc.PrinterSettings.MinimumPage = 1;
				this.prtDlgOrg.Document = this.prtDoc;
				// All statistic counting and the preview happen only after the user confirms the
				// print dialog. Cancelling leaves bufReport holding the body without head, rows or
				// footer.
				if( this.prtDlgOrg.ShowDialog() == DialogResult.OK )
				{
					// The filled head follows the remaining template body. The rendered rows and
					// then the footer are appended after it.
					this.bufReport += head;
					// These four counters are never changed in this method, so the $starter_ges
					// and $betr… placeholders at the end are filled from their starting value of
					// 0.
					int starterCount = 0;
					int countJ = 0;
					int countA = 0;
					int countP = 0;
					DataTable dataTable;
					// Each row of this table holds one age class's counts. Every column is Int16,
					// and the m/w suffixes split each discipline by the gender values 'm' and 'w'.
					// The ges column is never assigned, so it stays DBNull in every row.
					dataTable = new DataTable( "results" );
					dataTable.Columns.Add( "vk1m", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "vk1w", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "vk2m", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "vk2w", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "vk3m", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "vk3w", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "dk1m", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "dk1w", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "dk2m", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "dk2w", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "dk3m", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "dk3w", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "gl1m", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "gl1w", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "gl2m", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "gl2w", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "gl5m", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "gl5w", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "hlm", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "hlw", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "cscm", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "cscw", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "shym", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "shyw", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "qscm", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "qscw", Type.GetType( "System.Int16" ) );
					dataTable.Columns.Add( "ges", Type.GetType( "System.Int16" ) );
					// Sorting by altersklasse fixes the row order of the table. Because resultView
					// below is unsorted and keeps insertion order, the printed rows and their
					// rowIndex-based spacing follow ascending age class.
					DataView dataView = new DataView( Altersklasse.getAltersklassenByTurnierId( dbCon, 1 ) );
					DataView teamView = new DataView( LanviTix.Team.getTeamsByTurnierId( dbCon, "vk1 desc,vk2 desc,vk3 desc,gl1 desc,gl2 desc,gl5 desc,hl desc,dk1 desc,dk2 desc,dk3 desc,csc desc,shy desc,qsc desc", this.turnierId ) );
					hashtable = new Hashtable();
					dataView.Sort = "altersklasse";
					IEnumerator enumerator = dataView.GetEnumerator();
					try
					{
						// One pass per age class. Each discipline's results are fetched again for
						// the whole tournament, then filtered down to this class with a DataView
						// RowFilter.
						while( enumerator.MoveNext() )
						{
							DataRowView dataRowView = ( DataRowView )enumerator.Current;
							DataRow dataRow = dataTable.NewRow();
							// The age class is parsed as Int16 and concatenated into the RowFilter
							// expressions as a plain number, for example "ak=3".
							int altersklasse = Convert.ToInt16( dataRowView[ "altersklasse" ].ToString() );
							DataView vkView = new DataView( VK.getVkResultsByTurnierId( dbCon, "ak", this.turnierId, 0 ) );
							// A VK starter is counted only with a placing above 0, not
							// disqualified, of the given gender and in the given group. Groups 1
							// to 3 fill the vk1 to vk3 columns.
							vkView.RowFilter = "platz > 0 and ak=" + altersklasse + " and disqualifiziert=0 and gender='m' and gruppe=1";
							dataRow[ "vk1m" ] = vkView.Count;
							// The first age class creates each total key and later classes add to
							// it. For example, vk1m counts of 2, 0 and 4 leave the total at 6.
							if( !hashtable.ContainsKey( "vk1m" ) )
							{
								hashtable.Add( "vk1m", vkView.Count );
							}
							else
							{
								hashtable[ "vk1m" ] = Convert.ToInt32( hashtable[ "vk1m" ].ToString() ) + vkView.Count;
							}
							vkView.RowFilter = "platz > 0 and ak=" + altersklasse + " and disqualifiziert=0 and gender='w' and gruppe=1";
							dataRow[ "vk1w" ] = vkView.Count;
							if( !hashtable.ContainsKey( "vk1w" ) )
							{
								hashtable.Add( "vk1w", vkView.Count );
							}
							else
							{
								hashtable[ "vk1w" ] = Convert.ToInt32( hashtable[ "vk1w" ].ToString() ) + vkView.Count;
							}
							vkView.RowFilter = "platz > 0 and ak=" + altersklasse + " and disqualifiziert=0 and gender='m' and gruppe=2";
							dataRow[ "vk2m" ] = vkView.Count;
							if( !hashtable.ContainsKey( "vk2m" ) )
							{
								hashtable.Add( "vk2m", vkView.Count );
							}
							else
							{
								hashtable[ "vk2m" ] = Convert.ToInt32( hashtable[ "vk2m" ].ToString() ) + vkView.Count;
							}
							vkView.RowFilter = "platz > 0 and ak=" + altersklasse + " and disqualifiziert=0 and gender='w' and gruppe=2";
							dataRow[ "vk2w" ] = vkView.Count;
							if( !hashtable.ContainsKey( "vk2w" ) )
							{
								hashtable.Add( "vk2w", vkView.Count );
							}
							else
							{
								hashtable[ "vk2w" ] = Convert.ToInt32( hashtable[ "vk2w" ].ToString() ) + vkView.Count;
							}
							vkView.RowFilter = "platz > 0 and ak=" + altersklasse + " and disqualifiziert=0 and gender='m' and gruppe=3";
							dataRow[ "vk3m" ] = vkView.Count;
							if( !hashtable.ContainsKey( "vk3m" ) )
							{
								hashtable.Add( "vk3m", vkView.Count );
							}
							else
							{
								hashtable[ "vk3m" ] = Convert.ToInt32( hashtable[ "vk3m" ].ToString() ) + vkView.Count;
							}
							vkView.RowFilter = "platz > 0 and ak=" + altersklasse + " and disqualifiziert=0 and gender='w' and gruppe=3";
							dataRow[ "vk3w" ] = vkView.Count;
							if( !hashtable.ContainsKey( "vk3w" ) )
							{
								hashtable.Add( "vk3w", vkView.Count );
							}
							else
							{
								hashtable[ "vk3w" ] = Convert.ToInt32( hashtable[ "vk3w" ].ToString() ) + vkView.Count;
							}
							// DK has no group split, and only the dk1 columns are filled. dk2m to
							// dk3w stay DBNull and count as 0 in the row sum.
							DataView dkView = new DataView( DK.getDkResultsByTurnierId( dbCon, "ak", this.turnierId, 0 ) );
							dkView.RowFilter = "platz > 0 and ak=" + altersklasse + " and disqualifiziert=0 and gender='m'";
							dataRow[ "dk1m" ] = dkView.Count;
							if( !hashtable.ContainsKey( "dk1m" ) )
							{
								hashtable.Add( "dk1m", dkView.Count );
							}
							else
							{
								hashtable[ "dk1m" ] = Convert.ToInt32( hashtable[ "dk1m" ].ToString() ) + dkView.Count;
							}
							dkView.RowFilter = "platz > 0 and ak=" + altersklasse + " and disqualifiziert=0 and gender='w'";
							dataRow[ "dk1w" ] = dkView.Count;
							if( !hashtable.ContainsKey( "dk1w" ) )
							{
								hashtable.Add( "dk1w", dkView.Count );
							}
							else
							{
								hashtable[ "dk1w" ] = Convert.ToInt32( hashtable[ "dk1w" ].ToString() ) + dkView.Count;
							}
							DataView glView = new DataView( GL.getResultsByTurnierId( dbCon, "ak", this.turnierId ) );
							// GL counts a starter once for each of the gl1, gl2 and gl5 columns in
							// which the starter has a time above 0. One starter can therefore
							// appear in up to three GL columns.
							glView.RowFilter = "ak=" + altersklasse + " and disqualifiziert=0 and gender='m' and zeit_gl1 > 0";
							dataRow[ "gl1m" ] = glView.Count;
							if( !hashtable.ContainsKey( "gl1m" ) )
							{
								hashtable.Add( "gl1m", glView.Count );
							}
							else
							{
								hashtable[ "gl1m" ] = Convert.ToInt32( hashtable[ "gl1m" ].ToString() ) + glView.Count;
							}
							glView.RowFilter = "ak=" + altersklasse + " and disqualifiziert=0 and gender='w' and zeit_gl1 > 0";
							dataRow[ "gl1w" ] = glView.Count;
							if( !hashtable.ContainsKey( "gl1w" ) )
							{
								hashtable.Add( "gl1w", glView.Count );
							}
							else
							{
								hashtable[ "gl1w" ] = Convert.ToInt32( hashtable[ "gl1w" ].ToString() ) + glView.Count;
							}
							glView.RowFilter = "ak=" + altersklasse + " and disqualifiziert=0 and gender='m' and zeit_gl2 > 0";
							dataRow[ "gl2m" ] = glView.Count;
							if( !hashtable.ContainsKey( "gl2m" ) )
							{
								hashtable.Add( "gl2m", glView.Count );
							}
							else
							{
								hashtable[ "gl2m" ] = Convert.ToInt32( hashtable[ "gl2m" ].ToString() ) + glView.Count;
							}
							glView.RowFilter = "ak=" + altersklasse + " and disqualifiziert=0 and gender='w' and zeit_gl2 > 0";
							dataRow[ "gl2w" ] = glView.Count;
							if( !hashtable.ContainsKey( "gl2w" ) )
							{
								hashtable.Add( "gl2w", glView.Count );
							}
							else
							{
								hashtable[ "gl2w" ] = Convert.ToInt32( hashtable[ "gl2w" ].ToString() ) + glView.Count;
							}
							glView.RowFilter = "ak=" + altersklasse + " and disqualifiziert=0 and gender='m' and zeit_gl5 > 0";
							dataRow[ "gl5m" ] = glView.Count;
							if( !hashtable.ContainsKey( "gl5m" ) )
							{
								hashtable.Add( "gl5m", glView.Count );
							}
							else
							{
								hashtable[ "gl5m" ] = Convert.ToInt32( hashtable[ "gl5m" ].ToString() ) + glView.Count;
							}
							glView.RowFilter = "ak=" + altersklasse + " and disqualifiziert=0 and gender='w' and zeit_gl5 > 0";
							dataRow[ "gl5w" ] = glView.Count;
							if( !hashtable.ContainsKey( "gl5w" ) )
							{
								hashtable.Add( "gl5w", glView.Count );
							}
							else
							{
								hashtable[ "gl5w" ] = Convert.ToInt32( hashtable[ "gl5w" ].ToString() ) + glView.Count;
							}
							DataView hlView = new DataView( HL.getResultsByTurnierId( dbCon, "ak", this.turnierId ) );
							// HL counts starters with a total above 0. No placing is required.
							hlView.RowFilter = "ak=" + altersklasse + " and disqualifiziert=0 and gender='m' and gesamt > 0";
							dataRow[ "hlm" ] = hlView.Count;
							if( !hashtable.ContainsKey( "hlm" ) )
							{
								hashtable.Add( "hlm", hlView.Count );
							}
							else
							{
								hashtable[ "hlm" ] = Convert.ToInt32( hashtable[ "hlm" ].ToString() ) + hlView.Count;
							}
							hlView.RowFilter = "ak=" + altersklasse + " and disqualifiziert=0 and gender='w' and gesamt > 0";
							dataRow[ "hlw" ] = hlView.Count;
							if( !hashtable.ContainsKey( "hlw" ) )
							{
								hashtable.Add( "hlw", hlView.Count );
							}
							else
							{
								hashtable[ "hlw" ] = Convert.ToInt32( hashtable[ "hlw" ].ToString() ) + hlView.Count;
							}
							DataView cscView = new DataView( CSC.getResultsByTurnierId( dbCon, "ak", this.turnierId ) );
							int cscMale = 0;
							int cscFemale = 0;
							// A CSC result row holds three team ids. Each team's handler is
							// counted on their own when their age class, as returned by
							// getAltersklasse, equals the current class and their gender is 'm' or
							// 'w', so one result row can add up to three.
							IEnumerator cscEnumerator = cscView.GetEnumerator();
							try
							{
								while( cscEnumerator.MoveNext() )
								{
									DataRowView cscRow = ( DataRowView )cscEnumerator.Current;
									int teamId1 = Convert.ToInt32( cscRow[ "teamid1" ].ToString() );
									int teamId2 = Convert.ToInt32( cscRow[ "teamid2" ].ToString() );
									int teamId3 = Convert.ToInt32( cscRow[ "teamid3" ].ToString() );
									LanviTix.Team team1 = LanviTix.Team.getTeamById( dbCon, teamId1 );
									LanviTix.Team team2 = LanviTix.Team.getTeamById( dbCon, teamId2 );
									LanviTix.Team team3 = LanviTix.Team.getTeamById( dbCon, teamId3 );
									int hundefuehrerId1;
									if( team1 != null )
									{
										// A missing team makes the handler lookup use id 0, and a
										// null handler is then skipped by the checks below.
										hundefuehrerId1 = team1.getHundefuehrerIdAttr().intValue();
									}
									else
									{
										hundefuehrerId1 = 0;
									}
									Hundefuehrer hundefuehrer1 = Hundefuehrer.getHundefuehrerById( dbCon, hundefuehrerId1 );
									int hundefuehrerId2;
									if( team2 != null )
									{
										hundefuehrerId2 = team2.getHundefuehrerIdAttr().intValue();
									}
									else
									{
										hundefuehrerId2 = 0;
									}
									Hundefuehrer hundefuehrer2 = Hundefuehrer.getHundefuehrerById( dbCon, hundefuehrerId2 );
									int hundefuehrerId3;
									if( team3 != null )
									{
										hundefuehrerId3 = team3.getHundefuehrerIdAttr().intValue();
									}
									else
									{
										hundefuehrerId3 = 0;
									}
									Hundefuehrer hundefuehrer3 = Hundefuehrer.getHundefuehrerById( dbCon, hundefuehrerId3 );
									// The null check comes first in each condition, so
									// getAltersklasse and getGeschlechtAttr are only called on a
									// handler that was found.
									if( hundefuehrer1 != null && getAltersklasse( hundefuehrer1.getHundefuehrerIdAttr().intValue() ) == altersklasse && hundefuehrer1.getGeschlechtAttr().toString().Equals( "m" ) )
									{
										cscMale = 1 + cscMale;
									}
									else
									{
										cscMale = 0 + cscMale;
									}
									if( hundefuehrer2 != null && getAltersklasse( hundefuehrer2.getHundefuehrerIdAttr().intValue() ) == altersklasse && hundefuehrer2.getGeschlechtAttr().toString().Equals( "m" ) )
									{
										cscMale = 1 + cscMale;
									}
									else
									{
										cscMale = 0 + cscMale;
									}
									if( hundefuehrer3 != null && getAltersklasse( hundefuehrer3.getHundefuehrerIdAttr().intValue() ) == altersklasse && hundefuehrer3.getGeschlechtAttr().toString().Equals( "m" ) )
									{
										cscMale = 1 + cscMale;
									}
									else
									{
										cscMale = 0 + cscMale;
									}
									if( hundefuehrer1 != null && getAltersklasse( hundefuehrer1.getHundefuehrerIdAttr().intValue() ) == altersklasse && hundefuehrer1.getGeschlechtAttr().toString().Equals( "w" ) )
									{
										cscFemale = 1 + cscFemale;
									}
									else
									{
										cscFemale = 0 + cscFemale;
									}
									if( hundefuehrer2 != null && getAltersklasse( hundefuehrer2.getHundefuehrerIdAttr().intValue() ) == altersklasse && hundefuehrer2.getGeschlechtAttr().toString().Equals( "w" ) )
									{
										cscFemale = 1 + cscFemale;
									}
									else
									{
										cscFemale = 0 + cscFemale;
									}
									if( hundefuehrer3 != null && getAltersklasse( hundefuehrer3.getHundefuehrerIdAttr().intValue() ) == altersklasse && hundefuehrer3.getGeschlechtAttr().toString().Equals( "w" ) )
									{
										cscFemale = 1 + cscFemale;
									}
									else
									{
										cscFemale = 0 + cscFemale;
									}
								}
							}
							finally
							{
								// The enumerator is disposed in finally, the same pattern that a
								// foreach loop uses, so a lookup that throws midway still releases
								// it.
								IDisposable cscDisposable = cscEnumerator as IDisposable;
								if( cscDisposable != null )
								{
									cscDisposable.Dispose();
								}
							}
							// Unlike the filtered disciplines, the CSC and SHY counts come from
							// the handlers' own age class and gender rather than from a filter on
							// the result rows.
							dataRow[ "cscm" ] = cscMale;
							dataRow[ "cscw" ] = cscFemale;
							if( !hashtable.ContainsKey( "cscm" ) )
							{
								hashtable.Add( "cscm", cscMale );
							}
							else
							{
								hashtable[ "cscm" ] = Convert.ToInt32( hashtable[ "cscm" ].ToString() ) + cscMale;
							}
							if( !hashtable.ContainsKey( "cscw" ) )
							{
								hashtable.Add( "cscw", cscFemale );
							}
							else
							{
								hashtable[ "cscw" ] = Convert.ToInt32( hashtable[ "cscw" ].ToString() ) + cscFemale;
							}
							DataView shyView = new DataView( SHY.getResultsByTurnierId( dbCon, "ak", this.turnierId ) );
							int shyMale = 0;
							int shyFemale = 0;
							IEnumerator shyEnumerator = shyView.GetEnumerator();
							try
							{
								while( shyEnumerator.MoveNext() )
								{
									// An SHY result row holds two team ids. Each handler is
									// counted with the same age-class and gender test as for CSC,
									// so one row can add up to two.
									DataRowView shyRow = ( DataRowView )shyEnumerator.Current;
									int shyTeamId1 = Convert.ToInt32( shyRow[ "teamid1" ].ToString() );
									int shyTeamId2 = Convert.ToInt32( shyRow[ "teamid2" ].ToString() );
									LanviTix.Team shyTeam1 = LanviTix.Team.getTeamById( dbCon, shyTeamId1 );
									LanviTix.Team shyTeam2 = LanviTix.Team.getTeamById( dbCon, shyTeamId2 );
									int shyHundefuehrerId1;
									if( shyTeam1 != null )
									{
										shyHundefuehrerId1 = shyTeam1.getHundefuehrerIdAttr().intValue();
									}
									else
									{
										shyHundefuehrerId1 = 0;
									}
									Hundefuehrer shyHundefuehrer1 = Hundefuehrer.getHundefuehrerById( dbCon, shyHundefuehrerId1 );
									int shyHundefuehrerId2;
									if( shyTeam2 != null )
									{
										shyHundefuehrerId2 = shyTeam2.getHundefuehrerIdAttr().intValue();
									}
									else
									{
										shyHundefuehrerId2 = 0;
									}
									Hundefuehrer shyHundefuehrer2 = Hundefuehrer.getHundefuehrerById( dbCon, shyHundefuehrerId2 );
									if( shyHundefuehrer1 != null && getAltersklasse( shyHundefuehrer1.getHundefuehrerIdAttr().intValue() ) == altersklasse && shyHundefuehrer1.getGeschlechtAttr().toString().Equals( "m" ) )
									{
										shyMale = 1 + shyMale;
									}
									else
									{
										shyMale = 0 + shyMale;
									}
									if( shyHundefuehrer2 != null && getAltersklasse( shyHundefuehrer2.getHundefuehrerIdAttr().intValue() ) == altersklasse && shyHundefuehrer2.getGeschlechtAttr().toString().Equals( "m" ) )
									{
										shyMale = 1 + shyMale;
									}
									else
									{
										shyMale = 0 + shyMale;
									}
									if( shyHundefuehrer1 != null && getAltersklasse( shyHundefuehrer1.getHundefuehrerIdAttr().intValue() ) == altersklasse && shyHundefuehrer1.getGeschlechtAttr().toString().Equals( "w" ) )
									{
										shyFemale = 1 + shyFemale;
									}
									else
									{
										shyFemale = 0 + shyFemale;
									}
									if( shyHundefuehrer2 != null && getAltersklasse( shyHundefuehrer2.getHundefuehrerIdAttr().intValue() ) == altersklasse && shyHundefuehrer2.getGeschlechtAttr().toString().Equals( "w" ) )
									{
										shyFemale = 1 + shyFemale;
									}
									else
									{
										shyFemale = 0 + shyFemale;
									}
								}
							}
							finally
							{
								IDisposable shyDisposable = shyEnumerator as IDisposable;
								if( shyDisposable != null )
								{
									shyDisposable.Dispose();
								}
							}
							dataRow[ "shym" ] = shyMale;
							dataRow[ "shyw" ] = shyFemale;
							if( !hashtable.ContainsKey( "shym" ) )
							{
								hashtable.Add( "shym", shyMale );
							}
							else
							{
								hashtable[ "shym" ] = Convert.ToInt32( hashtable[ "shym" ].ToString() ) + shyMale;
							}
							if( !hashtable.ContainsKey( "shyw" ) )
							{
								hashtable.Add( "shyw", shyFemale );
							}
							else
							{
								hashtable[ "shyw" ] = Convert.ToInt32( hashtable[ "shyw" ].ToString() ) + shyFemale;
							}
							DataView qscView = new DataView( QSC.getResultsByTurnierId( dbCon, "ak", this.turnierId ) );
							// QSC counts starters with points above 0 who are not disqualified.
							// These counts are printed through the $kom, $kow, $gkom and $gkow
							// placeholders.
							qscView.RowFilter = "punkte > 0 and ak=" + altersklasse + " and disqualifiziert=0 and gender='m' and punkte > 0";
							dataRow[ "qscm" ] = qscView.Count;
							if( !hashtable.ContainsKey( "qscm" ) )
							{
								hashtable.Add( "qscm", qscView.Count );
							}
							else
							{
								hashtable[ "qscm" ] = Convert.ToInt32( hashtable[ "qscm" ].ToString() ) + qscView.Count;
							}
							qscView.RowFilter = "punkte > 0 and ak=" + altersklasse + " and disqualifiziert=0 and gender='w' and punkte > 0";
							dataRow[ "qscw" ] = qscView.Count;
							if( !hashtable.ContainsKey( "qscw" ) )
							{
								hashtable.Add( "qscw", qscView.Count );
							}
							else
							{
								hashtable[ "qscw" ] = Convert.ToInt32( hashtable[ "qscw" ].ToString() ) + qscView.Count;
							}
							// Rows are added in age-class order, one row for every age class, even
							// when all of its counts are 0.
							dataTable.Rows.Add( dataRow );
						}
					}
					finally
					{
						IDisposable disposable = enumerator as IDisposable;
						if( disposable != null )
						{
							disposable.Dispose();
						}
					}
					DataView resultView = new DataView( dataTable );
					int totalCount = 0;
					IEnumerator resultEnumerator = resultView.GetEnumerator();
					try
					{
						while( resultEnumerator.MoveNext() )
						{
							DataRowView resultRow = ( DataRowView )resultEnumerator.Current;
							string template = repeatBlock;
							// Each age class gets a fresh copy of the repeat block, positioned at
							// the current posX and posY before its placeholders are filled.
							string positioned = this.setPositionsInReport( repeatBlock, posX, posY );
							// Zero counts are printed as empty text, so cells without starters
							// stay blank. For example, vk1m = 0 replaces $vk1m with "", and vk1m =
							// 3 replaces it with "3".
							string vk1m = resultRow[ "vk1m" ].ToString().Equals( "0" ) ? "" : resultRow[ "vk1m" ].ToString();
							string line = Regex.Replace( positioned, "\\$vk1m", vk1m );
							string vk1w = resultRow[ "vk1w" ].ToString().Equals( "0" ) ? "" : resultRow[ "vk1w" ].ToString();
							line = Regex.Replace( line, "\\$vk1w", vk1w );
							string vk2m = resultRow[ "vk2m" ].ToString().Equals( "0" ) ? "" : resultRow[ "vk2m" ].ToString();
							line = Regex.Replace( line, "\\$vk2m", vk2m );
							string vk2w = resultRow[ "vk2w" ].ToString().Equals( "0" ) ? "" : resultRow[ "vk2w" ].ToString();
							line = Regex.Replace( line, "\\$vk2w", vk2w );
							string vk3m = resultRow[ "vk3m" ].ToString().Equals( "0" ) ? "" : resultRow[ "vk3m" ].ToString();
							line = Regex.Replace( line, "\\$vk3m", vk3m );
							string vk3w = resultRow[ "vk3w" ].ToString().Equals( "0" ) ? "" : resultRow[ "vk3w" ].ToString();
							line = Regex.Replace( line, "\\$vk3w", vk3w );
							string gl1m = resultRow[ "gl1m" ].ToString().Equals( "0" ) ? "" : resultRow[ "gl1m" ].ToString();
							line = Regex.Replace( line, "\\$gl1m", gl1m );
							string gl1w = resultRow[ "gl1w" ].ToString().Equals( "0" ) ? "" : resultRow[ "gl1w" ].ToString();
							line = Regex.Replace( line, "\\$gl1w", gl1w );
							string gl2m = resultRow[ "gl2m" ].ToString().Equals( "0" ) ? "" : resultRow[ "gl2m" ].ToString();
							line = Regex.Replace( line, "\\$gl2m", gl2m );
							string gl2w = resultRow[ "gl2w" ].ToString().Equals( "0" ) ? "" : resultRow[ "gl2w" ].ToString();
							line = Regex.Replace( line, "\\$gl2w", gl2w );
							string gl5m = resultRow[ "gl5m" ].ToString().Equals( "0" ) ? "" : resultRow[ "gl5m" ].ToString();
							line = Regex.Replace( line, "\\$gl5m", gl5m );
							string gl5w = resultRow[ "gl5w" ].ToString().Equals( "0" ) ? "" : resultRow[ "gl5w" ].ToString();
							line = Regex.Replace( line, "\\$gl5w", gl5w );
							string hlm = resultRow[ "hlm" ].ToString().Equals( "0" ) ? "" : resultRow[ "hlm" ].ToString();
							line = Regex.Replace( line, "\\$hlm", hlm );
							string hlw = resultRow[ "hlw" ].ToString().Equals( "0" ) ? "" : resultRow[ "hlw" ].ToString();
							line = Regex.Replace( line, "\\$hlw", hlw );
							// The DK placeholders carry no group number and are filled from the
							// dk1 columns.
							string dkm = resultRow[ "dk1m" ].ToString().Equals( "0" ) ? "" : resultRow[ "dk1m" ].ToString();
							line = Regex.Replace( line, "\\$dkm", dkm );
							string dkw = resultRow[ "dk1w" ].ToString().Equals( "0" ) ? "" : resultRow[ "dk1w" ].ToString();
							line = Regex.Replace( line, "\\$dkw", dkw );
							string hlmAgain = resultRow[ "hlm" ].ToString().Equals( "0" ) ? "" : resultRow[ "hlm" ].ToString();
							line = Regex.Replace( line, "\\$hlm", hlmAgain );
							string hlwAgain = resultRow[ "hlw" ].ToString().Equals( "0" ) ? "" : resultRow[ "hlw" ].ToString();
							line = Regex.Replace( line, "\\$hlw", hlwAgain );
							string cscm = resultRow[ "cscm" ].ToString().Equals( "0" ) ? "" : resultRow[ "cscm" ].ToString();
							line = Regex.Replace( line, "\\$cscm", cscm );
							string cscw = resultRow[ "cscw" ].ToString().Equals( "0" ) ? "" : resultRow[ "cscw" ].ToString();
							line = Regex.Replace( line, "\\$cscw", cscw );
							string shym = resultRow[ "shym" ].ToString().Equals( "0" ) ? "" : resultRow[ "shym" ].ToString();
							line = Regex.Replace( line, "\\$shym", shym );
							string shyw = resultRow[ "shyw" ].ToString().Equals( "0" ) ? "" : resultRow[ "shyw" ].ToString();
							line = Regex.Replace( line, "\\$shyw", shyw );
							string kom = resultRow[ "qscm" ].ToString().Equals( "0" ) ? "" : resultRow[ "qscm" ].ToString();
							line = Regex.Replace( line, "\\$kom", kom );
							string kow = resultRow[ "qscw" ].ToString().Equals( "0" ) ? "" : resultRow[ "qscw" ].ToString();
							line = Regex.Replace( line, "\\$kow", kow );
							int rowSum = 0;
							int columnIndex = 0;
							// The row sum adds every column of the row. DBNull cells such as ges
							// or dk2m turn into "" and fail the digit test, so they count as 0.
							// For example, vk1m = 2 and gl1w = 3 with all other columns empty give
							// rowSum = 5.
							while( columnIndex < dataTable.Columns.Count )
							{
								int cellValue;
								if( Regex.IsMatch( resultRow[ columnIndex ].ToString(), "[0-9]+" ) )
								{
									cellValue = Convert.ToInt16( resultRow[ columnIndex ].ToString() );
								}
								else
								{
									cellValue = 0;
								}
								rowSum = cellValue + rowSum;
								columnIndex = columnIndex + 1;
							}
							// totalCount collects all row sums and is printed in the footer as
							// $gges.
							totalCount = rowSum + totalCount;
							string rowSumText;
							// A row with no starters at all prints an empty $gesak instead of 0.
							if( rowSum > 0 )
							{
								rowSumText = rowSum.ToString();
							}
							else
							{
								rowSumText = "";
							}
							line = Regex.Replace( line, "\\$gesak", rowSumText );
							// posX advances by the column step, which stays 0 for single-column
							// layouts without a repeat x= value.
							posX += columnWidth;
							double extraSpace;
							// Only in the dvg layout, the rows with index 11 and 15 get 3.5 extra
							// units above the normal step.
							if( ( rowIndex == 11 || rowIndex == 15 ) && reportFilePath.IndexOf( "blv" ) == -1 )
							{
								extraSpace = 3.5;
							}
							else
							{
								extraSpace = 0d;
							}
							posY = ( float )( posY + extraSpace );
							double step;
							// Row 12 advances by a fixed 19.2 units in the blv layout or 23.5 in
							// the dvg layout instead of rowHeight. For example, with rowHeight 5
							// in dvg, posY grows by 5 per row up to row 10, by 8.5 at row 11, by
							// 23.5 at row 12 and by 8.5 again at row 15.
							if( rowIndex != 12 )
							{
								step = rowHeight;
							}
							else
							{
								double blockSpace;
								if( reportFilePath.IndexOf( "blv" ) > -1 )
								{
									blockSpace = 19.2;
								}
								else
								{
									blockSpace = 23.5;
								}
								step = blockSpace;
							}
							posY = ( float )( posY + step );
							// In the blv layout, every row after index 12 uses a step 0.15 units
							// smaller. With y=5, for example, rows from index 13 on advance by
							// 4.85.
							if( rowIndex == 12 && reportFilePath.IndexOf( "blv" ) > -1 )
							{
								rowHeight = ( float )( rowHeight - 0.15 );
							}
							rowIndex = rowIndex + 1;
							this.bufReport += line;
						}
					}
					finally
					{
						IDisposable resultDisposable = resultEnumerator as IDisposable;
						if( resultDisposable != null )
						{
							resultDisposable.Dispose();
						}
					}
					// The footer is placed 0.5 units above the position that follows the last row.
					posY -= 0.5f;
					footer = this.setPositionsInReport( footer, posX, posY );
					string gvk1m;
					// A footer total is printed only when its key exists and parses as a positive
					// Int16, so a total of 0, or an empty statistic with no keys at all, leaves
					// the placeholder blank.
					if( hashtable.ContainsKey( "vk1m" ) && Convert.ToInt16( hashtable[ "vk1m" ].ToString() ) > 0 )
					{
						gvk1m = hashtable[ "vk1m" ].ToString();
					}
					else
					{
						gvk1m = "";
					}
					footer = Regex.Replace( footer, "\\$gvk1m", gvk1m );
					string gvk1w;
					if( hashtable.ContainsKey( "vk1w" ) && Convert.ToInt16( hashtable[ "vk1w" ].ToString() ) > 0 )
					{
						gvk1w = hashtable[ "vk1w" ].ToString();
					}
					else
					{
						gvk1w = "";
					}
					footer = Regex.Replace( footer, "\\$gvk1w", gvk1w );
					string gvk2m;
					if( hashtable.ContainsKey( "vk2m" ) && Convert.ToInt16( hashtable[ "vk2m" ].ToString() ) > 0 )
					{
						gvk2m = hashtable[ "vk2m" ].ToString();
					}
					else
					{
						gvk2m = "";
					}
					footer = Regex.Replace( footer, "\\$gvk2m", gvk2m );
					string gvk2w;
					if( hashtable.ContainsKey( "vk2w" ) && Convert.ToInt16( hashtable[ "vk2w" ].ToString() ) > 0 )
					{
						gvk2w = hashtable[ "vk2w" ].ToString();
					}
					else
					{
						gvk2w = "";
					}
					footer = Regex.Replace( footer, "\\$gvk2w", gvk2w );
					string gvk3m;
					if( hashtable.ContainsKey( "vk3m" ) && Convert.ToInt16( hashtable[ "vk3m" ].ToString() ) > 0 )
					{
						gvk3m = hashtable[ "vk3m" ].ToString();
					}
					else
					{
						gvk3m = "";
					}
					footer = Regex.Replace( footer, "\\$gvk3m", gvk3m );
					string gvk3w;
					if( hashtable.ContainsKey( "vk3w" ) && Convert.ToInt16( hashtable[ "vk3w" ].ToString() ) > 0 )
					{
						gvk3w = hashtable[ "vk3w" ].ToString();
					}
					else
					{
						gvk3w = "";
					}
					footer = Regex.Replace( footer, "\\$gvk3w", gvk3w );
					string ggl1m;
					if( hashtable.ContainsKey( "gl1m" ) && Convert.ToInt16( hashtable[ "gl1m" ].ToString() ) > 0 )
					{
						ggl1m = hashtable[ "gl1m" ].ToString();
					}
					else
					{
						ggl1m = "";
					}
					footer = Regex.Replace( footer, "\\$ggl1m", ggl1m );
					string ggl1w;
					if( hashtable.ContainsKey( "gl1w" ) && Convert.ToInt16( hashtable[ "gl1w" ].ToString() ) > 0 )
					{
						ggl1w = hashtable[ "gl1w" ].ToString();
					}
					else
					{
						ggl1w = "";
					}
					footer = Regex.Replace( footer, "\\$ggl1w", ggl1w );
					string ggl2m;
					if( hashtable.ContainsKey( "gl2m" ) && Convert.ToInt16( hashtable[ "gl2m" ].ToString() ) > 0 )
					{
						ggl2m = hashtable[ "gl2m" ].ToString();
					}
					else
					{
						ggl2m = "";
					}
					footer = Regex.Replace( footer, "\\$ggl2m", ggl2m );
					string ggl2w;
					if( hashtable.ContainsKey( "gl2w" ) && Convert.ToInt16( hashtable[ "gl2w" ].ToString() ) > 0 )
					{
						ggl2w = hashtable[ "gl2w" ].ToString();
					}
					else
					{
						ggl2w = "";
					}
					footer = Regex.Replace( footer, "\\$ggl2w", ggl2w );
					string ggl5m;
					if( hashtable.ContainsKey( "gl5m" ) && Convert.ToInt16( hashtable[ "gl5m" ].ToString() ) > 0 )
					{
						ggl5m = hashtable[ "gl5m" ].ToString();
					}
					else
					{
						ggl5m = "";
					}
					footer = Regex.Replace( footer, "\\$ggl5m", ggl5m );
					string ggl5w;
					if( hashtable.ContainsKey( "gl5w" ) && Convert.ToInt16( hashtable[ "gl5w" ].ToString() ) > 0 )
					{
						ggl5w = hashtable[ "gl5w" ].ToString();
					}
					else
					{
						ggl5w = "";
					}
					footer = Regex.Replace( footer, "\\$ggl5w", ggl5w );
					string ghlm;
					if( hashtable.ContainsKey( "hlm" ) && Convert.ToInt16( hashtable[ "hlm" ].ToString() ) > 0 )
					{
						ghlm = hashtable[ "hlm" ].ToString();
					}
					else
					{
						ghlm = "";
					}
					footer = Regex.Replace( footer, "\\$ghlm", ghlm );
					string ghlw;
					if( hashtable.ContainsKey( "hlw" ) && Convert.ToInt16( hashtable[ "hlw" ].ToString() ) > 0 )
					{
						ghlw = hashtable[ "hlw" ].ToString();
					}
					else
					{
						ghlw = "";
					}
					footer = Regex.Replace( footer, "\\$ghlw", ghlw );
					string gdkm;
					if( hashtable.ContainsKey( "dk1m" ) && Convert.ToInt16( hashtable[ "dk1m" ].ToString() ) > 0 )
					{
						gdkm = hashtable[ "dk1m" ].ToString();
					}
					else
					{
						gdkm = "";
					}
					footer = Regex.Replace( footer, "\\$gdkm", gdkm );
					string gdkw;
					if( hashtable.ContainsKey( "dk1w" ) && Convert.ToInt16( hashtable[ "dk1w" ].ToString() ) > 0 )
					{
						gdkw = hashtable[ "dk1w" ].ToString();
					}
					else
					{
						gdkw = "";
					}
					footer = Regex.Replace( footer, "\\$gdkw", gdkw );
					string gcscm;
					if( hashtable.ContainsKey( "cscm" ) && Convert.ToInt16( hashtable[ "cscm" ].ToString() ) > 0 )
					{
						gcscm = hashtable[ "cscm" ].ToString();
					}
					else
					{
						gcscm = "";
					}
					footer = Regex.Replace( footer, "\\$gcscm", gcscm );
					string gcscw;
					if( hashtable.ContainsKey( "cscw" ) && Convert.ToInt16( hashtable[ "cscw" ].ToString() ) > 0 )
					{
						gcscw = hashtable[ "cscw" ].ToString();
					}
					else
					{
						gcscw = "";
					}
					footer = Regex.Replace( footer, "\\$gcscw", gcscw );
					string gshym;
					if( hashtable.ContainsKey( "shym" ) && Convert.ToInt16( hashtable[ "shym" ].ToString() ) > 0 )
					{
						gshym = hashtable[ "shym" ].ToString();
					}
					else
					{
						gshym = "";
					}
					footer = Regex.Replace( footer, "\\$gshym", gshym );
					string gshyw;
					if( hashtable.ContainsKey( "shyw" ) && Convert.ToInt16( hashtable[ "shyw" ].ToString() ) > 0 )
					{
						gshyw = hashtable[ "shyw" ].ToString();
					}
					else
					{
						gshyw = "";
					}
					footer = Regex.Replace( footer, "\\$gshyw", gshyw );
					string gkom;
					if( hashtable.ContainsKey( "qscm" ) && Convert.ToInt16( hashtable[ "qscm" ].ToString() ) > 0 )
					{
						gkom = hashtable[ "qscm" ].ToString();
					}
					else
					{
						gkom = "";
					}
					footer = Regex.Replace( footer, "\\$gkom", gkom );
					string gkow;
					if( hashtable.ContainsKey( "qscw" ) && Convert.ToInt16( hashtable[ "qscw" ].ToString() ) > 0 )
					{
						gkow = hashtable[ "qscw" ].ToString();
					}
					else
					{
						gkow = "";
					}
					footer = Regex.Replace( footer, "\\$gkow", gkow );
					string gges;
					if( totalCount > 0 )
					{
						gges = totalCount.ToString();
					}
					else
					{
						gges = "";
					}
					footer = Regex.Replace( footer, "\\$gges", gges );
					this.bufReport += footer;
					// These replacements run over the whole assembled buffer, so the placeholders
					// may sit in the body, the head or the footer. Each amount is its count times
					// 1.5, printed with two decimals, so 4 would give "6.00". With the counters at
					// 0, the amounts print as "0.00".
					this.bufReport = Regex.Replace( this.bufReport, "\\$starter_ges", starterCount.ToString() );
					this.bufReport = Regex.Replace( this.bufReport, "\\$betra", string.Format( "{0:f2}", ( double )countA * 1.5 ) );
					this.bufReport = Regex.Replace( this.bufReport, "\\$betrj", string.Format( "{0:f2}", ( double )countJ * 1.5 ) );
					this.bufReport = Regex.Replace( this.bufReport, "\\$betrp", string.Format( "{0:f2}", ( double )countP * 1.5 ) );
					this.bufReport = Regex.Replace( this.bufReport, "\\$betrges", string.Format( "{0:f2}", ( double )( countJ + countA + countP ) * 1.5 ) );
					this.report = this.bufReport;
					// The finished text ends with a <lastpage> marker and is stored in both report
					// and printBuf.
					this.report += "<lastpage>";
					this.printBuf = this.report;
					string verbandKuerzel;
					// The document name suffix follows the template file chosen above.
					if( reportFilePath.IndexOf( "blv" ) > -1 )
					{
						verbandKuerzel = "blv";
					}
					else
					{
						verbandKuerzel = "dvg";
					}
					this.prtDoc.DocumentName = "Verbandsstatistik_" + verbandKuerzel;
					int left;
					if( leftMargin >= 0 )
					{
						left = leftMargin;
					}
					else
					{
						left = 0;
					}
					// The margins are set again just before the preview. The clamped values are
					// the same as those set before the print dialog.
					this.prtDoc.DefaultPageSettings.Margins.Left = left;
					int top;
					if( topMargin >= 0 )
					{
						top = topMargin;
					}
					else
					{
						top = 0;
					}
					this.prtDoc.DefaultPageSettings.Margins.Top = top;
					this.printPreviewDlg.Document = this.prtDoc;
					int width;
					// The preview window is sized by orientation. Only the exact value "landscape"
					// gives the 780 × 680 window, and every other value, including a whole-tag
					// fallback that made the page landscape, gives 680 × 780.
					if( !orientation.Equals( "landscape" ) )
					{
						width = 680;
					}
					else
					{
						width = 780;
					}
					int height;
					if( !orientation.Equals( "landscape" ) )
					{
						height = 780;
					}
					else
					{
						height = 680;
					}
					this.printPreviewDlg.Width = width;
					this.printPreviewDlg.Height = height;
					this.printPreviewDlg.ShowDialog();
				}
			}
		}
	}
}
