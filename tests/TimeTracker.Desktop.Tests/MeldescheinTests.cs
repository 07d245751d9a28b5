/*
 * Builds a temp copy of the starter database with one club, tournament 3 and three teams. It then
 * calls the Meldeschein print handler on a Form1 created without its constructor, with the fields
 * the handler touches set by reflection. The output is read from printBuf: the card-number and
 * page markers, the filled names and club line, and the absence of any leftover $ placeholder. The
 * test also checks the tournament's printed value afterwards. Where no printer is installed, the
 * test returns early.
 */
using System;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DBFramework;
using LanviTix;
using Xunit;

namespace TimeTracker.Desktop.Tests
{
    /// <summary>
    /// The print button of the options panel (btnPrtOptPrint_Click) for Meldescheine, on a Form1 whose
    /// fields are set directly, with the shipped meldeschein.rpc.
    /// </summary>
    public class MeldescheinTests : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        readonly string dbFile = Path.Combine(Path.GetTempPath(), "tt-melde-" + Guid.NewGuid().ToString("N") + ".sqlite");

        public void Dispose()
        {
            // Pooled connections keep the database file open, so the pools are cleared before the
            // file is deleted.
            SQLiteConnection.ClearAllPools();
            File.Delete(dbFile);
        }

        [Fact]
        public void PrintButton_ThreeTeams_TwoFilledCardsPerPage()
        {
            // the page settings and the preview need a printer under Mono (cups-pdf)
            if (PrinterSettings.InstalledPrinters.Count == 0)
                return;
            File.Copy(Path.Combine(PrintingTests.RepoRoot(), "LanviTix", "datenbank", "TimeTracker.sqlite"), dbFile);
            using (var con = new SQLiteConnection("Data Source=" + dbFile))
            {
                con.Open();
                Sql(con, "INSERT INTO verein (vereinid, verein) VALUES (1, 'SV Musterstadt')");
                // printed starts at 0, so the final assertion sees only what the handler stored.
                Sql(con, "INSERT INTO turnier (turnierid, veranstalterid, datum, printed) VALUES (3, 1, '20261212', 0)");
                string[] names = { "Müller", "Schmidt", "Weber" };
                for (int i = 1; i <= 3; i++)
                {
                    Sql(con, "INSERT INTO hfb (hfid, geburtstag, geburtsjahr, vorname, nachname, gender, verein) VALUES (@p0, '19900315', 1990, 'Hans', @p1, 'm', 'HSV Nord')", i, names[i - 1]);
                    Sql(con, "INSERT INTO hund (hundeid, name, wurftag, geschlecht, besitzerid) VALUES (@p0, @p1, '20200102', 'h', @p0)", i, "Hund" + i);
                    // Each team i has handler i, dog i and start number i, and vk1 is 1 for all
                    // three.
                    Sql(con, "INSERT INTO team (teamid, turnierid, hundefuehrerid, hundeid, startnummer, vk1, csc, shy) VALUES (@p0, 3, @p0, @p0, @p0, 1, 0, 0)", i);
                }
            }
            // GetUninitializedObject skips Form1's constructor, so no window, registry or database
            // setup runs. The finalizer is suppressed because the object was never fully built.
            var form = (Form1)FormatterServices.GetUninitializedObject(typeof(Form1));
            GC.SuppressFinalize(form);
            var preview = new PrintPreviewDialog();
            // The preview closes as soon as it is shown, so its modal dialog does not block the
            // test.
            preview.Shown += (s, e) => preview.Close();
            var images = new ImageList();
            // Blank 1x1 bitmaps fill the image list that is set on the form below.
            for (int i = 0; i < 11; i++)
                images.Images.Add(new Bitmap(1, 1));
            // Pairs of field name and value, set in order by the loop below. The empty report and
            // buffer strings give the handler a clean start, and ReportPath points at the shipped
            // report folder with a trailing separator.
            object[] fields = { "dbCon", new DBConnect(dbFile), "turnierId", 3, "cbPrtOptDsz", new ComboBox { Text = "Alle" },
                "cbPrtOptStartNr", new ComboBox(), "cbPrtOptMs", new ComboBox(), "gbPrtOptions", new GroupBox { Text = "Druckoptionen Meldescheine" },
                "pPrtOptions", new Panel(), "prtDoc", new PrintDocument(), "printPreviewDlg", preview, "btnPrtMeldekarten", new Button(),
                "imageList1", images, "report", "", "printBuf", "", "morePagesBuf", "",
                "ReportPath", Path.Combine(PrintingTests.RepoRoot(), "TimeTracker", "Desktop", "Reports") + Path.DirectorySeparatorChar };
            for (int i = 0; i < fields.Length; i += 2)
                typeof(Form1).GetField((string)fields[i], Any).SetValue(form, fields[i + 1]);

            // The handler is called with a null sender, and an exception inside it is rethrown
            // unwrapped.
            try { typeof(Form1).GetMethod("btnPrtOptPrint_Click", Any).Invoke(form, new object[] { null, EventArgs.Empty }); }
            catch (TargetInvocationException e) { throw e.InnerException; }

            string printed = (string)typeof(Form1).GetField("printBuf", Any).GetValue(form);
            // Picks out each card number, <morepages> and <lastpage> in order. With three teams at
            // two cards per page this reads 1 2, a page break, then 1 on the last page.
            Assert.Equal("1 2 <morepages> 1 <lastpage>", string.Join(" ",
                Regex.Matches(printed, @"<cardinpage>(\d)</cardinpage>|<morepages>|<lastpage>").Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value)));
            Assert.Contains("<content>Müller Hans</content>", printed);
            Assert.Contains("<content>Hund3</content>", printed);
            // The date 20261212 from the turnier row appears as 12.12.2026 after the club name.
            Assert.Contains("SV Musterstadt, 12.12.2026", printed);
            Assert.DoesNotContain("$", printed);
            // Reads printed back through Turnier on a new connection: the handler must have stored
            // 32 where 0 was inserted above.
            Assert.Equal(32, Turnier.getTurnierById(new DBConnect(dbFile), 3).getPrintedAttr().intValue());
        }

        static void Sql(SQLiteConnection con, string sql, params object[] values)
        {
            using (var cmd = new SQLiteCommand(sql, con))
            {
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
