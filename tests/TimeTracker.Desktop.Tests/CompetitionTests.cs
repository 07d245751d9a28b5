/*
 * Drives the desktop program's main form through reflection against a copy of the repository's
 * SQLite database to check its competition tab. Tournament builds the fixture: it switches the
 * thread to the de-DE culture, points the TimeTracker registry paths at a new temp folder, copies
 * the database there, seeds a tournament with six teams, and opens Form1 on the tournament and
 * competition views. Its Dispose restores the registry values and culture and deletes the folder.
 * xUnit builds CompetitionTests anew for each test, so each test gets its own Tournament. Tests
 * set private controls through Get, call handlers through Raise, and check both control texts and
 * rows read with Value.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace TimeTracker.Desktop.Tests
{
    /// <summary>
    /// A tournament (id 3) with six teams in VK 1, Hindernislauf, Geländelauf 1km, CaniCross Sprint, one
    /// CSC squad (teams 1-3, start number 101) and one Shorty squad (teams 4-5, 102), in a temp database
    /// the registry points Form1 at; the tournament is chosen in cbTurnierAuswahl as a user does.
    /// </summary>
    public sealed class Tournament : IDisposable
    {
        /// <summary>
        /// Instance members of either visibility, so Form1's private controls and handlers are
        /// found; static ones are not.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// Registry value names, also used as the sub-folder names each value points to under dir.
        /// </summary>
        static readonly string[] names = { "DB-Path", "Backup-Path", "Report-Path", "Export-Path" };
        /// <summary>
        /// A GUID per fixture, so no two fixtures share a database or folder.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "tt-wk-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Each value as it was before, in the order of names; null where it was absent, which
        /// Dispose turns into a deletion.
        /// </summary>
        readonly object[] saved;
        /// <summary>
        /// Taken when the field is initialised, before the constructor switches to de-DE, and put
        /// back at the end of Dispose.
        /// </summary>
        readonly System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        public readonly Form1 Form;
        public readonly SQLiteConnection Db;

        public Tournament()
        {
            // the program reads and writes numbers in the German culture it is run with (LANG=de_DE.UTF-8)
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            // Only DB-Path gets a folder; the other paths are only written to the registry.
            Directory.CreateDirectory(Path.Combine(dir, "DB-Path"));
            // Makes sure the Enum key exists before Form1 is created, as the timing device's
            // Register tool does when run without a port name.
            Registry.LocalMachine.CreateSubKey("SYSTEM\\CurrentControlSet\\Enum").Close();
            RegistryKey key = Registry.Users.CreateSubKey(".DEFAULT\\Software\\TimeTracker");
            saved = Array.ConvertAll(names, n => key.GetValue(n));
            foreach (string n in names)
                key.SetValue(n, Path.Combine(dir, n));
            key.Close();
            string file = Path.Combine(dir, "DB-Path", "TimeTracker.sqlite");
            // The test writes only to this copy, never to the repository's database.
            File.Copy(Path.Combine(PrintingTests.RepoRoot(), "LanviTix", "datenbank", "TimeTracker.sqlite"), file);
            Db = new SQLiteConnection("Data Source=" + file);
            Db.Open();
            Sql("INSERT INTO turnier (turnierid, veranstalterid, turnierartid, bezeichnung, datum, vk1, hl, gl1, canicross, csc, shy, ccslength, printed) VALUES (3, 1, 0, 'Herbstturnier', '20260912', 1, 1, 1, 1, 1, 1, 2000, 0)");
            string[] first = { "Hans", "Anna", "Peter", "Eva", "Karl", "Lena" }, last = { "Müller", "Schmidt", "Klein", "Groß", "Lang", "Weiß" };
            // t is at once the handler id, dog id, team id and start number. Team 2, for example,
            // is Anna Schmidt (w) with Luna, CSC squad "Die Flitzer", section 2, squad start
            // number 101. Team 5 is in Shorty squad "Kurz und Gut", section 2, number 102. Team 6
            // has no squad.
            for (int t = 1; t <= 6; t++)
            {
                // women are teams 2, 4, 6; team 4 is 41 in 2026 (AK 40), the others in their thirties (AK 30)
                Sql("INSERT INTO hfb (hfid, vorname, nachname, gender, geburtstag, geburtsjahr, verein) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, 'SV Musterstadt')",
                    t, first[t - 1], last[t - 1], t % 2 == 0 ? "w" : "m", (t == 4 ? 1985 : 1990) + "0101", t == 4 ? 1985 : 1990);
                // besitzerid reuses @p0, so dog t belongs to handler t.
                Sql("INSERT INTO hund (hundeid, name, besitzerid) VALUES (@p0, @p1, @p0)", t, new[] { "Bello", "Luna", "Rex", "Kira", "Max", "Emma" }[t - 1]);
                Sql("INSERT INTO team (teamid, turnierid, hundefuehrerid, hundeid, startnummer, vk1, hl, gl1, canicross, csc, shy, cscmannschaft, cscsection, shymannschaft, shysection, startnr_mannschaft) "
                    + "VALUES (@p0, 3, @p0, @p0, @p0, 1, 1, 1, 1, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                    t, t <= 3 ? 1 : 0, t == 4 || t == 5 ? 1 : 0, t <= 3 ? "Die Flitzer" : "", t <= 3 ? t : 0,
                    t == 4 || t == 5 ? "Kurz und Gut" : "", t == 4 || t == 5 ? t - 3 : 0, t <= 3 ? 101 : t <= 5 ? 102 : 0);
            }
            // The order follows a user's clicks: tournament view, then choosing a tournament, then
            // the competition view.
            Form = new Form1();
            Form.Show();
            Raise("buttonNavigation_Click", "btnTurnier");
            // The third entry; the fixture relies on it being tournament 3 in the copied database.
            Get<ComboBox>("cbTurnierAuswahl").SelectedIndex = 2;
            Raise("buttonNavigation_Click", "btnWettkampf");
        }

        public void Dispose()
        {
            // The form and connection go first, so that nothing of this fixture still holds the
            // database file when the folder is deleted.
            Form.Dispose();
            Db.Dispose();
            RegistryKey key = Registry.Users.CreateSubKey(".DEFAULT\\Software\\TimeTracker");
            for (int i = 0; i < names.Length; i++)
            {
                // Passing false to DeleteValue means a value that is already gone raises no error.
                if (saved[i] != null) key.SetValue(names[i], saved[i]); else key.DeleteValue(names[i], false);
            }
            key.Close();
            GC.Collect();                    // connections the forms left open are closed before their file goes
            GC.WaitForPendingFinalizers();
            SQLiteConnection.ClearAllPools();
            // A folder that stays locked is left behind rather than failing the test.
            try { Directory.Delete(dir, true); } catch (IOException) { }
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }

        /// <summary>
        /// An unknown name makes GetField return null, so GetValue throws NullReferenceException;
        /// the wrong T throws InvalidCastException.
        /// </summary>
        public T Get<T>(string field) { return (T)typeof(Form1).GetField(field, Any).GetValue(Form); }

        public string Text(string control) { return Get<Control>(control).Text; }

        /// <summary>Calls a handler as its control's event does.</summary>
        public void Raise(string handler, string sender, EventArgs e = null)
        {
            try
            {
                // The sender is the form's own control object, as in a real event; a null sender
                // name passes null.
                typeof(Form1).GetMethod(handler, Any).Invoke(Form, new object[] { sender == null ? null : Get<object>(sender), e ?? EventArgs.Empty });
            }
            catch (TargetInvocationException ex)
            {
                // Unwraps reflection's wrapper, so a test sees the exception Form1 itself threw.
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// Setting SelectedItem raises the combo's selection events, as a user's pick does.
        /// </summary>
        public void Discipline(string name) { Get<ComboBox>("cbWkDisziplin").SelectedItem = name; }

        public void Sql(string sql, params object[] values)
        {
            using (var cmd = new SQLiteCommand(sql, Db))
            {
                // Values bind by position to @p0, @p1 and so on; the SQL may use one name several
                // times, as the team insert does with @p0.
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                cmd.ExecuteNonQuery();
            }
        }

        public string Value(string sql)
        {
            // The first column of the first row; no row or NULL gives "".
            using (var cmd = new SQLiteCommand(sql, Db))
                return Convert.ToString(cmd.ExecuteScalar());
        }
    }

    /// <summary>
    /// The competition tab: choosing discipline and starter, points and faults, saving, disqualifying,
    /// false starts, list mode and manual time, each through the handlers the controls raise.
    /// No step reaches the last starter of a list (its message box would wait for a click).
    /// </summary>
    public class CompetitionTests : IDisposable
    {
        readonly Tournament t = new Tournament();

        public void Dispose() { t.Dispose(); }

        [Fact]
        public void ChoosingDisciplineAndStarter_FillsTheStarterAndItsSummary()
        {
            // The discipline combo lists the tournament's disciplines, among them the squad cup.
            Assert.Contains("VK 1 - Hürdenlauf", t.Get<ComboBox>("cbWkDisziplin").Items.Cast<object>());
            Assert.Contains("Combinations-Speed-Cup", t.Get<ComboBox>("cbWkDisziplin").Items.Cast<object>());
            t.Discipline("VK 1 - Slalom");
            Assert.Equal("Vierkampf - Slalom", t.Text("gbWkVkLaufe"));
            // All six teams run VK 1.
            Assert.Equal(6, t.Get<ComboBox>("cbWkStartNr").Items.Count);
            // choosing a start number picks its handler, dog and summary
            t.Get<ComboBox>("cbWkStartNr").SelectedIndex = 2;
            Assert.Equal("Klein Peter", t.Text("cbWkHf"));
            Assert.Equal("Rex", t.Text("tbWkHund"));
            Assert.Equal("3 / 6", t.Text("lWkTeamOfTeams"));
            Assert.StartsWith("Team: 3  Klein Peter / Rex", t.Text("rtRunThsTeamConsumption"));
            Assert.Equal("5", t.Text("tbWkBonuspkt"));
            // and the other way round
            t.Get<ComboBox>("cbWkHf").SelectedIndex = 0;
            Assert.Equal("1", t.Text("cbWkStartNr"));
            Assert.Equal("1", t.Value("SELECT COUNT(*) FROM vk WHERE teamId = 3 AND gruppe = 1"));
        }

        [Fact]
        public void PointsFaultsAndBonus_CountOnTheFields()
        {
            t.Discipline("VK 1 - Hürdenlauf");
            // Each call passes a different button to the one handler. The fault points are 4 + 10
            // − 1 = 13.
            t.Raise("btnWkP1_Click", "btnWkP4");
            t.Raise("btnWkP1_Click", "btnWkP10");
            t.Raise("btnWkP1_Click", "btnWkM1");
            Assert.Equal("13", t.Text("tbWkFehlerpkt"));
            t.Raise("btnWkP1_Click", "btnWkM10");
            t.Raise("btnWkP1_Click", "btnWkM10");
            // 13 − 10 = 3, and 3 − 10 is expected to stop at 0, not reach −7.
            Assert.Equal("0", t.Text("tbWkFehlerpkt"));
            Assert.Equal("10", t.Text("tbWkBonuspkt"));
            t.Raise("btnWkBonus_Click", "btnWkBonus");
            Assert.Equal("0", t.Text("tbWkBonuspkt"));

            t.Discipline("VK 1 - Gehorsam");
            Assert.Equal("max 15 Pkt.", t.Text("btnWkGehorsam1"));
            t.Raise("btnWkGehorsam_Click", "btnWkGehorsam1");
            // Typed with a dot; the field is expected to show it with the de-DE comma.
            t.Get<TextBox>("tbWkGehorsam2").Text = "12.5";
            Assert.Equal("15", t.Text("tbWkGehorsam1"));
            Assert.Equal("12,5", t.Text("tbWkGehorsam2"));
            // 15 + 12,5 = 27,5, shown as 28.
            Assert.Equal("28", t.Text("tbWkGehorsamGesamt"));
        }

        [Fact]
        public void SavingAResult_StoresTimeFaultsAndBonusAndMovesOn()
        {
            t.Discipline("VK 1 - Hürdenlauf");
            TextBox time = t.Get<TextBox>("mtbWkTime");
            // The reverse of Gehorsam: typed with a comma, expected to show a dot.
            time.Text = "12,34";
            Assert.Equal("12.34", time.Text);
            t.Raise("btnWkP1_Click", "btnWkP2");
            t.Raise("btnWkVkSave_Click", "btnWkVkSave");
            // Time 12.34, the 2 fault points from btnWkP2, and bonus 10.
            Assert.Equal("12.34|2|10", t.Value("SELECT round(zeit_huerde1, 2) || '|' || pkt_huerde1 || '|' || bonus_huerden FROM vk WHERE teamId = 1"));
            // Saving moves on to the next start number and resets the time to 0.00.
            Assert.Equal("2", t.Text("cbWkStartNr"));
            Assert.Equal("0.00", time.Text);
        }

        [Fact]
        public void Disqualification_StoresFlagAndReason()
        {
            t.Discipline("Hindernislauf");
            // Index 1 is start number 2, so the row checked is team 2's.
            t.Get<ComboBox>("cbWkStartNr").SelectedIndex = 1;
            t.Raise("btnWkDis_Click", "btnWkDis");
            Assert.True(t.Get<TextBox>("tbWkVklDis").Enabled);
            t.Get<TextBox>("tbWkVklDis").Text = "Abbruch";
            Assert.True(t.Get<Button>("btnWkVkSave").Enabled);
            t.Raise("btnWkVkSave_Click", "btnWkVkSave");
            Assert.Equal("1|Abbruch", t.Value("SELECT disqualifiziert || '|' || disgrund FROM hl WHERE teamId = 2"));
        }

        [Fact]
        public void Disqualification_InOneCrossCountryDistance_KeepsTheOtherDistancesTime()
        {
            // An existing result with both distances' times, 300 and 600.
            t.Sql("INSERT INTO gl (turnierid, teamId, startnr, zeit_gl1, zeit_gl2) VALUES (3, 2, 2, 300, 600)");
            t.Discipline("Geländelauf 1km");
            t.Get<ComboBox>("cbWkStartNr").SelectedIndex = 1;
            t.Raise("btnWkDis_Click", "btnWkDis");
            Assert.Equal("1", t.Value("SELECT disqualifiziert FROM gl WHERE startnr = 2"));   // the existing result takes the flag
            t.Get<TextBox>("tbWkGlDis").Text = "Abbruch";
            // btnWkGlSave shares the btnWkVkSave_Click handler.
            t.Raise("btnWkVkSave_Click", "btnWkGlSave");
            // Only the 1 km time is cleared to 0; the other distance keeps 600.
            Assert.Equal("1|0|600", t.Value("SELECT disqualifiziert || '|' || CAST(zeit_gl1 AS INT) || '|' || CAST(zeit_gl2 AS INT) FROM gl WHERE startnr = 2"));
        }

        [Fact]
        public void FalseStart_CountsOnTheSquadAndAddsAFault()
        {
            t.Discipline("Combinations-Speed-Cup");
            // The first squad is "Die Flitzer": teams 1 to 3, with team 3 in section 3.
            Assert.Equal("Die Flitzer", t.Text("cbWkMannschaft"));
            Assert.Equal("Klein Peter / Rex", t.Text("lWkTeam3"));
            Assert.Contains("Sektion 2:\tSchmidt Anna / Luna", t.Text("rtRunThsTeamConsumption"));
            t.Raise("btnWkFehlstart_Click", "btnWkFehlstart");
            Assert.Equal("1", t.Text("tbWkFehlerpkt"));
            // The false start is stored on the squad's row, found by its squad start number 101.
            Assert.Equal("1", t.Value("SELECT fruehstart FROM csc WHERE startnr = 101"));
        }

        [Fact]
        public void ListMode_CellEditIsStored()
        {
            // Checking the radio button alone does not switch the view, so its handler is also
            // called.
            t.Get<RadioButton>("rbWkListModus").Checked = true;
            t.Raise("navHfListe_Click", "rbWkListModus");
            t.Discipline("Hindernislauf");
            DataGridView grid = t.Get<DataGridView>("dgvListenEingabe");
            Assert.Equal("Laufzeit 1", grid.Columns[2].HeaderText);
            Assert.True(grid.Rows.Count >= 6);
            // Row 3 is start number 4, and the check reads hl by startnr = 4. Column 2 is the
            // first run's time and column 3 its points.
            grid.Rows[3].Cells[2].Value = "31,50";   // as typed in the list: seconds,hundredths
            grid.Rows[3].Cells[3].Value = (short)4;
            // DataGridViewCellEventArgs takes the column first, then the row.
            t.Raise("dgvListenEingabe_CellEndEdit", "dgvListenEingabe", new DataGridViewCellEventArgs(3, 3));
            // "31,50" is stored as 31.5.
            Assert.Equal("31.5|4", t.Value("SELECT round(zeit_r1, 2) || '|' || pkt_r1 FROM hl WHERE startnr = 4"));
        }

        [Fact]
        public void ManualTime_ReleasingTheStart()
        {
            t.Discipline("VK 1 - Hürdenlauf");
            Button manual = t.Get<Button>("btnWkManuell");
            Assert.Equal("Start freigeben", manual.Text);
            // A left-button press is expected to change the button's text.
            t.Raise("btnWkManuell_MouseDown", "btnWkManuell", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Assert.NotEqual("Start freigeben", manual.Text);
        }
    }
}
