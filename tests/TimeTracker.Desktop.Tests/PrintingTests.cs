/*
 * Tests Form1's report printing piece by piece against a temp copy of the starter database. The
 * copy holds tournament 3, two handlers whose dogs form two teams under one team name, and a third
 * person who only owns dog 2. Each test uses a Form1 built without its constructor, with only the
 * fields that the method under test reads set on it. It calls replaceReportVars,
 * setPositionsInReport or prtDoc_PrintPage through reflection. RepoRoot, also used by the other
 * test classes, finds the repository by walking up to the licence server script.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DBFramework;
using LanviTix;
using Xunit;

namespace TimeTracker.Desktop.Tests
{
    /// <summary>
    /// Report templates (TimeTracker/Desktop/Reports/*.rpc) as the print code fills and draws them:
    /// replaceReportVars, setPositionsInReport and prtDoc_PrintPage on a Form1 whose fields are set
    /// directly (no window, no printer).
    /// </summary>
    public class PrintingTests : IDisposable
    {
        /// <summary>
        /// Static is included because morePagesBuf is a static field of Form1.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        readonly string dbFile = Path.Combine(Path.GetTempPath(), "tt-print-" + Guid.NewGuid().ToString("N") + ".sqlite");
        readonly Form1 form;

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own database copy and
        /// form.
        /// </summary>
        public PrintingTests()
        {
            File.Copy(Path.Combine(RepoRoot(), "LanviTix", "datenbank", "TimeTracker.sqlite"), dbFile);
            using (var con = new SQLiteConnection("Data Source=" + dbFile))
            {
                con.Open();
                Sql(con, "INSERT INTO verein (vereinid, verein) VALUES (@p0, @p1)", 1, "SV Musterstadt");
                // The organiser is club 1, and the date 20260612 prints as 12.06.2026.
                Sql(con, "INSERT INTO turnier (turnierid, veranstalterid, datum, lr1, lr2) VALUES (@p0, @p1, @p2, @p3, @p4)", 3, 1, "20260612", "Meier, Eva", "");
                // The age-class row holds 36 years in class 2. $akdesc yields only Senioren from
                // this description, as the first test expects.
                Sql(con, "INSERT INTO ak (akid, turnierId, jahre, altersklasse, beschreibung) VALUES (@p0, @p1, @p2, @p3, @p4)", 1, 1, 36, 2, "Senioren  (30-39)");
                // handler 1 owns dog 1; dog 2 belongs to owner 3
                Sql(con, "INSERT INTO hfb (hfid, geburtstag, geburtsjahr, vorname, nachname, gender, verein, plz, ort, strasse, telefon) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                    1, "19900315", 1990, "Hans", "Müller", "m", "SV Musterstadt", "12345", "Musterstadt", "", "");
                Sql(con, "INSERT INTO hfb (hfid, geburtstag, geburtsjahr, vorname, nachname, gender, verein) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                    2, "19900701", 1990, "Anna", "Schmidt", "w", "HSV Nord");
                // Person 3 has no team; its only role is owning dog 2, so $hbname for team 2 reads
                // Besitzer Otto.
                Sql(con, "INSERT INTO hfb (hfid, vorname, nachname, gender, verein) VALUES (@p0, @p1, @p2, @p3, @p4)", 3, "Otto", "Besitzer", "m", "HSV Nord");
                Sql(con, "INSERT INTO hund (hundeid, name, rasse, wurftag, chipnr, taetonr, geschlecht, besitzerid) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                    1, "Bello", "Mischling", "20200102", "", "T-77", "r", 1);
                // Dog 2 has an empty birth date and a chip number but no tattoo number, so
                // $hdidentnr gives 276000 here, where dog 1 gives T-77.
                Sql(con, "INSERT INTO hund (hundeid, name, rasse, wurftag, chipnr, geschlecht, besitzerid) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                    2, "Luna", "Border Collie", "", "276000", "h", 3);
                // Both teams belong to Die Flitzer with team start number 101, in sections 1 and
                // 2; their own start numbers are 7 and 8.
                Sql(con, "INSERT INTO team (teamid, turnierid, hundefuehrerid, hundeid, startnummer, gl1, gl2, gl5, csc, cscmannschaft, cscsection, startnr_mannschaft) VALUES (@p0, @p1, @p2, @p3, @p4, 0, 0, 0, 1, @p5, @p6, @p7)",
                    1, 3, 1, 1, 7, "Die Flitzer", 1, 101);
                Sql(con, "INSERT INTO team (teamid, turnierid, hundefuehrerid, hundeid, startnummer, gl1, gl2, gl5, csc, cscmannschaft, cscsection, startnr_mannschaft) VALUES (@p0, @p1, @p2, @p3, @p4, 0, 0, 0, 1, @p5, @p6, @p7)",
                    2, 3, 2, 2, 8, "Die Flitzer", 2, 101);
            }
            // Only dbCon, turnierId and the cbPrtOptDsz combo box are set here; each test sets
            // whatever else it needs.
            form = (Form1)FormatterServices.GetUninitializedObject(typeof(Form1));
            GC.SuppressFinalize(form);
            Set("dbCon", new DBConnect(dbFile));
            Set("turnierId", 3);
            Set("cbPrtOptDsz", new ComboBox());
        }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            File.Delete(dbFile);
        }

        [Fact]
        public void ReplaceReportVars_SingleStart_FillsEachPlaceholderKind()
        {
            // The placeholders are separated by | so that each result can be compared position by
            // position.
            string filled = Fill(Row(1), "$startnr|$hfname|$hfgeburtstag|$männlich|$weiblich|$ak1|$ak2|$akdesc|$hdname|$hdwurftag|$rüde|$hündin"
                                         + "|$hdidentnr|$hbname|$veranstalter|$veranstaltungsdatum|<x>$vk1q2 Klasse<y>", false);
            // $männlich gives X for gender m and $rüde X for dog sex r. Born in 1990 at a 2026
            // tournament, the handler is 36, which the age-class row puts in class 2, so $ak2 is
            // marked. The unused $vk1q2 takes the text up to the next tag with it, leaving <x><y>.
            Assert.Equal("7|Müller Hans|15.03.1990|X|||X|Senioren|Bello|02.01.2020|X||T-77||SV Musterstadt|12.06.2026|<x><y>", filled);
        }

        [Fact]
        public void ReplaceReportVars_MissingValues_LeaveNoPlaceholderBehind()
        {
            // dog 2 has no birth date, handler 2 no address; the owner is someone else
            string filled = Fill(Row(2), "$hdwurftag|$hfstraße|$hftelefon|$hbname|$hdidentnr", false);
            // Each missing value becomes an empty string rather than leaving the placeholder name
            // behind.
            Assert.Equal("|||Besitzer Otto|276000", filled);
        }

        [Fact]
        public void ReplaceReportVars_Sprint_PairsAgeClasses()
        {
            // With this option, $ak1 is marked and $ak2 is not, where the single-start case above
            // marked $ak2.
            Get<ComboBox>("cbPrtOptDsz").Text = "Sprint Vierkampf";
            Assert.Equal("X||", Fill(Row(1), "$ak1|$ak2|$ak3", false));
        }

        [Fact]
        public void ReplaceReportVars_Team_FillsMembersBySectionAndClearsEmptySlot()
        {
            // With team true, $startnr yields the team start number 101 and $csc yields X. The
            // numbered placeholders are filled by section: section 1 gives Müller Hans, section 2
            // gives the dog Luna, and section 3, which has no team, stays empty.
            string filled = Fill(Row(1), "$csc|$startnr|$mannschaft|<c>$hfname1</c><c>$hdname2</c><c>$hfname3</c>", true);
            Assert.Equal("X|101|Die Flitzer|<c>Müller Hans</c><c>Luna</c><c></c>", filled);
        }

        [Theory]
        [InlineData("<txtpos-x>10+x</txtpos-x><rtpos-y>31+y</rtpos-y>", 5f, 12f, "<txtpos-x>15</txtpos-x><rtpos-y>43</rtpos-y>")]
        [InlineData("<imgpos-y>20+40</imgpos-y><content>10+y</content>", 0f, 6f, "<imgpos-y>60</imgpos-y><content>10+y</content>")]
        public void SetPositionsInReport_AddsOffsetsOnlyInsidePositionTags(string buf, float x, float y, string expected)
        {
            Assert.Equal(expected, Invoke<string>("setPositionsInReport", buf, x, y));
        }

        /// <summary>
        /// Each shipped template, joined into one line as the handlers read it, is drawn by
        /// prtDoc_PrintPage: the tag loop ends (no tag left that it cannot consume) and ink lands on
        /// the page. prtDoc_PrintPage reads DefaultPageSettings.Landscape, which Mono answers only
        /// with a printer installed (e.g. cups-pdf); without one there is nothing to run.
        /// </summary>
        [Theory]
        [InlineData("startliste.rpc")]
        [InlineData("ident_vordruck.rpc")]
        [InlineData("tnvoab.rpc")]
        [InlineData("best_prfltg.rpc")]
        [InlineData("resultlist.rpc")]
        [InlineData("gesamtergebnis.rpc")]
        [InlineData("dvg_statistik.rpc")]
        [InlineData("blv_statistik.rpc")]
        [InlineData("ablaufplan.rpc")]
        public void ShippedTemplate_DrawsAndEnds(string name)
        {
            if (PrinterSettings.InstalledPrinters.Count == 0)
                return;
            string text = string.Join("", File.ReadAllLines(Path.Combine(RepoRoot(), "TimeTracker", "Desktop", "Reports", name)));
            // what the handlers send: sections unwrapped, repeat blocks placed at row 0, placeholders left
            text = Regex.Replace(text, @"</?(head|header|pages|footer|repeat\d?)[^>]*>", "");
            // Every other tag that IsDrawTag does not list is stripped.
            text = Regex.Replace(text, @"</?[A-Za-zäöüÄÖÜ_ 0-9]+>", m => IsDrawTag(m.Value) ? m.Value : "");
            text = Invoke<string>("setPositionsInReport", text, 0f, 0f);
            Set("prtDoc", new PrintDocument());
            // <lastpage> ends the report, so a single page call is expected to consume all of it.
            Set("report", text + "<lastpage>");
            Set("printBuf", "");
            // morePagesBuf is static, hence the null target.
            typeof(Form1).GetField("morePagesBuf", Any).SetValue(null, "");

            using (var page = new Bitmap(850, 1100))
            using (Graphics g = Graphics.FromImage(page))
            {
                g.Clear(Color.White);
                // The page is a white 850x1100 bitmap with an 800x1050 margin rectangle at 10,10.
                var args = new PrintPageEventArgs(g, new Rectangle(10, 10, 800, 1050), new Rectangle(0, 0, 850, 1100), null);
                Exception error = null;
                // Runs on its own thread so that a tag loop that never ends fails the test after
                // 20 seconds instead of hanging it. Any exception is kept for the asserts on the
                // test thread.
                var t = new Thread(() => { try { Invoke<object>("prtDoc_PrintPage", null, args); } catch (Exception e) { error = e; } });
                t.Start();
                Assert.True(t.Join(20000), name + ": prtDoc_PrintPage did not finish");
                Assert.Null(error);
                // An empty report means every tag was consumed.
                Assert.Equal("", Get<string>("report"));
                Assert.False(args.HasMorePages);
                int dark = 0;
                // Samples every second pixel in each direction and counts those with red below 128
                // as ink.
                for (int px = 0; px < page.Width; px += 2)
                    for (int py = 0; py < page.Height; py += 2)
                        if (page.GetPixel(px, py).R < 128) dark++;
                Assert.True(dark > 50, name + ": nothing drawn");
            }
        }

        static bool IsDrawTag(string tag)
        {
            return Regex.IsMatch(tag, @"^</?(text|font|font-family|font-style|font-size|width|area|center|align|txtpos-x|txtpos-y|content|CRLF|rectangle|penwidth|rtpos-x|rtpos-y|rtwidth|rtheight|line|pen|poss-x|poss-y|pose-x|pose-y)>$");
        }

        DataRowView Row(int teamId)
        {
            // Fetches tournament 3's teams ordered by startnummer and filters to one teamid; dv[0]
            // throws if that team is missing.
            DataView dv = new DataView(Team.getTeamsByTurnierId(Get<DBConnect>("dbCon"), "startnummer", 3));
            dv.RowFilter = "teamid = " + teamId;
            return dv[0];
        }

        string Fill(DataRowView row, string template, bool team)
        {
            return Invoke<string>("replaceReportVars", row, template, team);
        }

        T Invoke<T>(string method, params object[] args)
        {
            try
            {
                // For a void method Invoke returns null, which Invoke<object> accepts.
                return (T)typeof(Form1).GetMethod(method, Any).Invoke(form, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        void Set(string field, object value) { typeof(Form1).GetField(field, Any).SetValue(form, value); }

        T Get<T>(string field) { return (T)typeof(Form1).GetField(field, Any).GetValue(form); }

        static void Sql(SQLiteConnection con, string sql, params object[] values)
        {
            using (var cmd = new SQLiteCommand(sql, con))
            {
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                cmd.ExecuteNonQuery();
            }
        }

        internal static string RepoRoot()
        {
            string dir = AppContext.BaseDirectory;
            // TrimEnd drops a trailing separator so that GetDirectoryName moves to the parent
            // instead of returning the same folder.
            while (!File.Exists(Path.Combine(dir, "stubs", "LicenseServer", "license_server.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }
    }
}
