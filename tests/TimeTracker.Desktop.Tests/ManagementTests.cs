/*
 * Drives Form1 and its dialogs end to end against a private copy of the starter database. The
 * constructor switches to the German culture and saves the four TimeTracker path values, then
 * points them into a fresh temp folder. It copies the database there and seeds handlers, dogs,
 * clubs, an association and a judge. Tests build the form with Start, reach its private fields
 * through F and fake user input by invoking the protected On* methods. WithDialogs answers modal
 * windows from a timer while the blocking action runs. Dispose restores registry values and
 * culture, releases SQLite handles and deletes the folder.
 */
using System;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace TimeTracker.Desktop.Tests
{
    /// <summary>
    /// The master data, tournament, team, backup and path jobs: a shown Form1 on a temp
    /// copy of the starter database, its handlers raised through the controls they are wired to.
    /// Dialogs the jobs open (TeamEdit, Detail, message boxes, folder choice) are answered by a
    /// timer in the order they appear.
    /// </summary>
    public class ManagementTests : IDisposable
    {
        /// <summary>
        /// Covers private and static members, since the fields and event methods reached by
        /// reflection are not public.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// Value names under the TimeTracker key; saved holds their old values in the same order.
        /// </summary>
        static readonly string[] names = { "DB-Path", "Backup-Path", "Report-Path", "Export-Path" };
        /// <summary>
        /// A unique folder per test instance, so no two tests share a database or path.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "tt-mgmt-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The values found before the test, null where a name was absent, so Dispose can restore
        /// or delete each one.
        /// </summary>
        readonly object[] saved;
        /// <summary>
        /// Captured when the field initializers run, before the constructor switches to de-DE.
        /// </summary>
        readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// The form from the latest Start; Dispose disposes it.
        /// </summary>
        Form1 form;

        public ManagementTests()
        {
            // German culture makes dates print as dd.MM.yyyy and decimals with a comma, as the
            // assertions expect.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            // Makes sure this key exists before any form is built; CreateSubKey opens it if it is
            // already there.
            Registry.LocalMachine.CreateSubKey("SYSTEM\\CurrentControlSet\\Enum").Close();
            // The same key the path dialog writes, as the backup test reads back afterwards.
            RegistryKey key = Registry.Users.CreateSubKey(".DEFAULT\\Software\\TimeTracker");
            saved = Array.ConvertAll(names, n => key.GetValue(n));
            foreach (string n in names)
                key.SetValue(n, Path.Combine(dir, n));
            key.Close();
            // Only the database folder is created here.
            Directory.CreateDirectory(Path.Combine(dir, "DB-Path"));
            File.Copy(Path.Combine(PrintingTests.RepoRoot(), "LanviTix", "datenbank", "TimeTracker.sqlite"), Db);
            // master data as the Stammdaten editor stores it (text columns empty, not NULL)
            Sql("INSERT INTO hfb (hfid, geburtstag, geburtsjahr, vorname, nachname, mitglnr, gender, verein, verband, strasse, plz, ort, telefon, email, fuehrer, besitzer) VALUES "
                + "(1, '19900315', 1990, 'Anna', 'Meier', 'M-100', 'w', 'SV Nord', 'DVG', '', '', '', '', '', 1, 1), "
                + "(2, '19700101', 1970, 'Otto', 'Besitzer', 'B-1', 'm', 'HSV Ost', 'DVG', '', '', '', '', '', 1, 1)");
            // besitzerid ties each dog to handler 1 or 2. The chip numbers are what the type-ahead
            // lists show.
            Sql("INSERT INTO hund (hundeid, name, zusatz, rasse, wurftag, chipnr, taetonr, lbnr, zbnr, regnr, farbe, geschlecht, minmax, impfdatum, besitzerid) VALUES "
                + "(1, 'Luna', '', 'Border Collie', '20190303', '276111', '', '', '', '', '', 'h', 1, '', 1), "
                + "(2, 'Bello', '', 'Mischling', '20200102', '276000', '', '', '', '', '', 'r', 0, '', 2)");
            Sql("INSERT INTO verein (vereinid, verein, vereinnr, kg, verband, asp, telefon, web, email) VALUES (1, 'SV Nord', '', '', 'DVG', '', '', '', ''), (2, 'HSV Ost', '', '', 'DVG', '', '', '', '')");
            Sql("INSERT INTO verband (verbandid, verband) VALUES (1, 'DVG')");
            // The only judge, found by the "Ri" type-ahead in NewTournament.
            Sql("INSERT INTO pruefer (prueferid, vorname, nachname, plz, ort, strasse, hausnr, nummer, telefon, email) VALUES (1, 'Eva', 'Richter', '12345', 'Musterstadt', 'Hauptstr.', '5', 'LR-7', '', '')");
        }

        /// <summary>
        /// The order matters: the form goes first, then registry and culture are restored. Then a
        /// collection finalizes connections left open, and pools are cleared so the database file
        /// can be removed. An IOException on delete is swallowed so a still-locked file does not
        /// fail the test.
        /// </summary>
        public void Dispose()
        {
            if (form != null)
                form.Dispose();
            RegistryKey key = Registry.Users.CreateSubKey(".DEFAULT\\Software\\TimeTracker");
            for (int i = 0; i < names.Length; i++)
            {
                // Absent before the test means the value is deleted, and DeleteValue with false
                // does not throw if it is already gone.
                if (saved[i] != null) key.SetValue(names[i], saved[i]); else key.DeleteValue(names[i], false);
            }
            key.Close();
            Thread.CurrentThread.CurrentCulture = culture;
            GC.Collect();                    // connections the forms left open are closed before their file goes
            GC.WaitForPendingFinalizers();
            SQLiteConnection.ClearAllPools();
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// The file that the DB-Path registry value points at.
        /// </summary>
        string Db { get { return Path.Combine(dir, "DB-Path", "TimeTracker.sqlite"); } }

        /// <summary>
        /// Each call opens its own connection and returns the first column of the first row, or
        /// null for no row. SQLite integers come back as long and reals as double, hence 0L and 8.0
        /// in the assertions.
        /// </summary>
        object Sql(string sql)
        {
            using (var con = new SQLiteConnection("Data Source=" + Db))
            {
                con.Open();
                return new SQLiteCommand(sql, con).ExecuteScalar();
            }
        }

        /// <summary>
        /// DoEvents handles the messages queued by Show before the test touches any control.
        /// </summary>
        Form1 Start()
        {
            form = new Form1();
            form.Show();
            Application.DoEvents();
            return form;
        }

        static T F<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }
        T F<T>(string name) { return F<T>(form, name); }
        /// <summary>
        /// Finds the protected On* method on Control whose parameter is the event-args type, so the
        /// event fires as if the user had acted.
        /// </summary>
        static void Raise(Control c, string on, EventArgs e) { typeof(Control).GetMethod(on, Any, null, new[] { e.GetType() == typeof(EventArgs) ? typeof(EventArgs) : e.GetType() }, null).Invoke(c, new object[] { e }); }
        /// <summary>
        /// Looked up on the control's own type, so a CheckBox or RadioButton override toggles it.
        /// Unlike PerformClick, it raises Click whatever the Enabled state.
        /// </summary>
        static void Click(Control c) { c.GetType().GetMethod("OnClick", Any, null, new[] { typeof(EventArgs) }, null).Invoke(c, new object[] { EventArgs.Empty }); }
        /// <summary>
        /// Raises KeyUp only; no KeyDown or KeyPress is sent.
        /// </summary>
        static void Key(Control c, Keys k) { Raise(c, "OnKeyUp", new KeyEventArgs(k)); }
        /// <summary>Typing: the text grows one letter at a time, each letter raising KeyUp.</summary>
        static void Type(TextBox tb, string text)
        {
            tb.Focus();
            tb.Text = "";
            foreach (char ch in text)
            {
                tb.Text += ch;
                // The caret is kept at the end, as after real typing.
                tb.SelectionStart = tb.Text.Length;
                // The key code comes from the upper-case letter, e.g. 'i' sends Keys.I.
                Key(tb, (Keys)char.ToUpper(ch));
            }
        }
        /// <summary>
        /// Searches nested controls of a dialog by name and throws if none matches.
        /// </summary>
        static T C<T>(Form f, string name) where T : Control { return (T)f.Controls.Find(name, true).First(); }

        /// <summary>
        /// Runs the action; each modal dialog it opens is handed to the next step (message boxes
        /// included), so the job goes on as if the user answered it.
        /// </summary>
        void WithDialogs(Action act, params Action<Form>[] steps)
        {
            // Index of the next step to run; it is checked against the step count at the end.
            int next = 0;
            Form last = null;
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // The topmost visible open form other than the main one is taken as the dialog
                // waiting for an answer.
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != form && f.Visible);
                // last keeps a dialog that is still closing from being handed to the next step.
                if (top == null || top == last || next >= steps.Length)
                    return;
                last = top;
                // The timer pauses while a step runs, so a step that blocks or opens another
                // window is not re-entered.
                timer.Stop();
                steps[next++](top);
                timer.Start();
            };
            timer.Start();
            // The action blocks inside the dialog's modal loop, which keeps pumping messages, so
            // the UI-thread timer still ticks.
            try { act(); }
            finally { timer.Stop(); timer.Dispose(); }
            // Every step must have run, meaning exactly the expected number of dialogs appeared.
            Assert.Equal(steps.Length, next);
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it with that result.
        /// </summary>
        static Action<Form> Answer(DialogResult r) { return f => f.DialogResult = r; }

        [Fact]
        public void MasterData_HandlerDogJudgeAndClub_SavedFromTheirFields()
        {
            Start();
            // Opens the master data panel.
            Click(F<Button>("btnStammdaten"));
            // handler: type-ahead on the surname lists the stored handler
            Type(F<TextBox>("tbHfdName"), "Mei");
            Assert.Contains("Meier Anna, M-100", F<ListBox>("lbHfd").Items.Cast<object>().Select(o => o.ToString()));
            // a new handler, saved from the fields
            F<TextBox>("tbHfdName").Text = "Klein";
            F<TextBox>("tbHfdVorname").Text = "Lena";
            F<TextBox>("tbHfdMtglNr").Text = "K-3";
            F<DateTimePicker>("dpHfdGeburtstag").Value = new DateTime(2010, 5, 5);
            F<TextBox>("tbHfdVerein").Text = "SV Nord";
            F<TextBox>("tbHfdVerband").Text = "DVG";
            Click(F<Button>("btnHfdSave"));
            // Date and year come from the date picker, and the new handler is flagged as a
            // handler.
            Assert.Equal("20100505|2010|1", Sql("SELECT geburtstag || '|' || geburtsjahr || '|' || fuehrer FROM hfb WHERE mitglnr = 'K-3'"));
            // deleting only takes the handler off the handler list
            Click(F<Button>("btnHfdDelete"));
            Assert.Equal(0L, Sql("SELECT fuehrer FROM hfb WHERE mitglnr = 'K-3'"));

            // dog: the first key in the name box lists the stored dogs (no selection yet)
            Type(F<TextBox>("tbHdName"), "B");
            Assert.Equal(new[] { "Bello, 276000" }, F<ListBox>("lbHd").Items.Cast<object>().Select(o => o.ToString()));

            // judge: both names make the save button usable; the first name is kept while typing the surname
            F<TabControl>("tabControlStamm").SelectTab("tabStammPrfLtg");
            Type(F<TextBox>("tbNpVorname"), "Karl");
            Type(F<TextBox>("tbNpNachname"), "Lang");
            Assert.Equal("Karl", F<TextBox>("tbNpVorname").Text);
            Assert.True(F<Button>("btnNpSave").Enabled);
            Click(F<Button>("btnNpSave"));
            Assert.Equal(1L, Sql("SELECT count(*) FROM pruefer WHERE vorname = 'Karl' AND nachname = 'Lang'"));

            // club editor: entering it the first time, choosing a club, editing the contact, saving
            ComboBox cbVerein = F<ComboBox>("cbVereinName");
            // Raising Enter by hand fills the club box before a club is picked.
            Raise(cbVerein, "OnEnter", EventArgs.Empty);
            cbVerein.SelectedItem = "HSV Ost";
            F<TextBox>("tbVereinAnsprechpartner").Text = "Hans Wart";
            // The key after editing is what enables saving.
            Key(F<TextBox>("tbVereinAnsprechpartner"), Keys.T);
            ToolStripButton save = F<ToolStripButton>("tsBtnVereinSave");
            Assert.True(save.Enabled);
            save.PerformClick();
            Assert.Equal("Hans Wart", Sql("SELECT asp FROM verein WHERE verein = 'HSV Ost'"));
        }

        [Fact]
        public void Detail_OwnerForANewDog_NeedsClubAndAssociation()
        {
            Start();
            Click(F<Button>("btnStammdaten"));
            F<TextBox>("tbHdName").Text = "Rex";
            F<TextBox>("tbHdChipNr").Text = "276999";
            F<TextBox>("tbHdBesitzerName").Text = "Neu";
            F<TextBox>("tbHdBesitzerVorname").Text = "Nora";
            F<TextBox>("tbHdBesitzerMtglNr").Text = "N-9";
            // Starts true so the assertion below only passes if the step saw the button disabled.
            bool enabledWithoutAssociation = true;
            WithDialogs(() => Click(F<Button>("btnHdSave")),
                Answer(DialogResult.Yes),   // "neuen Hundebesitzer anlegen?"
                detail =>
                {
                    // Only the club is entered at this point.
                    Type(C<TextBox>(detail, "tbHfdVerein"), "SV Nord");
                    enabledWithoutAssociation = C<Button>(detail, "btnHfdSave").Enabled;
                    ComboBox verband = C<ComboBox>(detail, "cbHfdVerband");
                    verband.Text = "DVG";
                    // KeyUp after setting the association re-checks the fields.
                    Raise(verband, "OnKeyUp", new KeyEventArgs(Keys.G));
                    Assert.True(C<Button>(detail, "btnHfdSave").Enabled);
                    Click(C<Button>(detail, "btnHfdSave"));
                });
            Assert.False(enabledWithoutAssociation);
            // No birth date was entered, so the year is stored as 0.
            Assert.Equal("Nora|SV Nord|DVG|0", Sql("SELECT vorname || '|' || verein || '|' || verband || '|' || geburtsjahr FROM hfb WHERE mitglnr = 'N-9'"));
            // The new dog is linked to the newly created owner.
            Assert.Equal("Neu", Sql("SELECT h.nachname FROM hund d JOIN hfb h ON h.hfid = d.besitzerid WHERE d.name = 'Rex'"));
        }

        [Fact]
        public void Tournament_NewSavedAndLoaded_WithItsFeesAndTheListPlaceholders()
        {
            Start();
            Click(F<Button>("btnTurnier"));
            ComboBox auswahl = F<ComboBox>("cbTurnierAuswahl");
            // The starter database's entries are an empty one and "Neues Turnier", so the new
            // tournament gets id 3 and list index 2.
            Assert.Equal(new[] { "", "Neues Turnier" }, auswahl.Items.Cast<System.Data.DataRowView>().Select(r => r["bezeichnung"].ToString()));
            // "Neues Turnier" opens the new-tournament box, cancel closes it
            Click(F<Button>("btnTurNeu"));
            Assert.True(F<GroupBox>("gbTurnierNeu").Visible);
            Click(F<Button>("btnTurAbbruch"));
            Assert.False(F<GroupBox>("gbTurnierNeu").Visible);

            NewTournament("Frühjahrsturnier");
            Assert.Equal(2, auswahl.SelectedIndex);
            Assert.Equal("Frühjahrsturnier", auswahl.Text);
            Assert.Equal("Richter Eva", F<Label>("lTurPrfl").Text);
            Assert.Equal("SV Nord", F<Label>("lTurVeranstalter").Text);
            // Fees are created in order for each ticked competition, then the camping and other
            // entries.
            Assert.Equal("VK1,CSC,Camping Mobil,Camping Zelt,Sonstiges",
                Sql("SELECT group_concat(disziplin) FROM (SELECT disziplin FROM gebuehr WHERE turnierid = 3 ORDER BY gebuehrid)"));

            // a new start loads it from the list; the printed flags choose the button icons
            form.Dispose();
            // Set while no form is open, so the next Start reads it from the database.
            Sql("UPDATE turnier SET printed = 2 WHERE turnierid = 3");
            Start();
            Click(F<Button>("btnTurnier"));
            auswahl = F<ComboBox>("cbTurnierAuswahl");
            auswahl.SelectedIndex = 2;
            Assert.Equal(3, F<int>("turnierId"));
            // No date was entered, so the tournament carries today's date.
            Assert.Equal(DateTime.Today.ToString("dd.MM.yyyy"), F<Label>("lTurDatum").Text);
            Assert.NotNull(F<Button>("btnPrtIdentListe").Image);
            Assert.True(F<Button>("btnTurEdit").Visible);
        }

        /// <summary>
        /// Fills every field the save button checks. With no boxes given it ticks VK1 and CSC.
        /// </summary>
        void NewTournament(string name, params string[] boxes)
        {
            Click(F<Button>("btnTurNeu"));
            F<TextBox>("tbNtBez").Text = name;
            F<TextBox>("tbNtOrt").Text = "Nordstadt";
            F<ComboBox>("cbNtVeranstalter").Text = "SV Nord";
            F<ComboBox>("cbNtVerband").Text = "DVG";
            F<TextBox>("tbNtKg").Text = "KG 1";
            Type(F<TextBox>("tbNtPrfL"), "Ri");
            Key(F<TextBox>("tbNtPrfL"), Keys.Return);   // takes the preselected judge
            Assert.Equal("Richter Eva", F<TextBox>("tbNtPrfL").Text);
            foreach (string box in boxes.Length > 0 ? boxes : new[] { "cbNtVk1", "cbNtCsc" })
                Click(F<CheckBox>(box));
            Assert.True(F<Button>("btnTurSave").Enabled);
            WithDialogs(() => Click(F<Button>("btnTurSave")), Answer(DialogResult.No));   // no O.M.A import
        }

        [Fact]
        public void EmptyHandlerAndTournamentForms_OfferNoSave_EditingOffersIt()
        {
            Start();
            Click(F<Button>("btnStammdaten"));
            F<Button>("btnHfdSave").PerformClick();   // a click as the shown (disabled) button takes it
            Assert.False(F<Button>("btnHfdSave").Enabled);
            Click(F<Button>("btnTurnier"));
            Click(F<Button>("btnTurNeu"));
            F<Button>("btnTurSave").PerformClick();
            Assert.False(F<Button>("btnTurSave").Enabled);
            // The empty forms saved nothing: the two seeded handlers and the two starter
            // tournaments remain.
            Assert.Equal("2|2", Sql("SELECT (SELECT count(*) FROM hfb) || '|' || (SELECT count(*) FROM turnier)"));
            Click(F<Button>("btnTurAbbruch"));
            NewTournament("Herbstturnier");
            // after a new start, opening it for editing: the filled form offers saving
            F<SQLiteConnection>(F<object>("dbCon"), "verbindung")?.Close();   // the first start's file closed, as when the program ends
            F<SQLiteConnection>("sqlCon")?.Close();
            form.Dispose();
            Start();
            Click(F<Button>("btnTurnier"));
            // Index 2 is the tournament just created.
            F<ComboBox>("cbTurnierAuswahl").SelectedIndex = 2;
            Click(F<Button>("btnTurEdit"));
            Assert.True(F<Button>("btnTurSave").Enabled);
        }

        [Fact]
        public void NewTeam_TeamEditOffersOnlyTheTournamentsCaniCrossClass()
        {
            Start();
            Click(F<Button>("btnTurnier"));
            NewTournament("Crosslauf", "cbNtCCK");
            string[] offered = null;
            WithDialogs(() => Click(F<Button>("btnTeamNew")), te =>
            {
                // Reads TeamEdit's private fields and keeps the enabled competition boxes. With
                // only CaniCross chosen, just CCK remains.
                offered = te.GetType().GetFields(Any).Select(f => f.GetValue(te)).OfType<CheckBox>()
                    .Where(c => c.Name.StartsWith("cbNTeam") && c.Enabled).Select(c => c.Name).ToArray();
                // Cancel closes TeamEdit without saving.
                te.DialogResult = DialogResult.Cancel;
            });
            Assert.Equal(new[] { "cbNTeamCCK" }, offered);
        }

        /// <summary>A team through TeamEdit: handler and dog by type-ahead, VK1 and, with a squad name, CSC.</summary>
        void NewTeam(string hfd, string hund, string squad)
        {
            WithDialogs(() => Click(F<Button>("btnTeamNew")), te =>
            {
                Type(C<TextBox>(te, "tbHfdName"), hfd);
                // Return takes the entry the type-ahead listed.
                Key(C<TextBox>(te, "tbHfdName"), Keys.Return);
                Type(C<TextBox>(te, "tbHdName"), hund);
                Key(C<TextBox>(te, "tbHdName"), Keys.Return);
                Click(C<CheckBox>(te, "cbNTeamVK1"));   // a click ticks the box
                if (squad != null)
                {
                    Click(C<CheckBox>(te, "cbNTeamCSC"));
                    Type(C<TextBox>(te, "tbTeamCscMannschaft"), squad);
                    // Places the team in section 1 of its squad.
                    Click(C<RadioButton>(te, "rbTeamCscSek1"));
                }
                Assert.True(C<Button>(te, "btnTeamSave").Enabled);
                Click(C<Button>(te, "btnTeamSave"));
            });
        }

        [Fact]
        public void Teams_NewReducedFeeRenumberedReorderedRemoved()
        {
            Start();
            Click(F<Button>("btnTurnier"));
            NewTournament("Sommerturnier");
            NewTeam("Mei", "Lu", "Flitzer");
            NewTeam("Bes", "Bel", null);   // one competition only
            // Start numbers begin at 11. Only the first team has a squad, in section 1; the second
            // has none and section 0.
            Assert.Equal("1|11|1|Flitzer|1;2|12|1||0", Sql("SELECT group_concat(t, ';') FROM (SELECT hundefuehrerid || '|' || startnummer || '|' || vk1 "
                + "|| '|' || cscmannschaft || '|' || cscsection AS t FROM team WHERE turnierid = 3 ORDER BY teamid)"));
            // the shown team (the last saved one) pays the reduced VK1 fee (the team panel adds no squad fee)
            Assert.Equal("12", F<Label>("lTeamStartnr").Text);
            Click(F<CheckBox>("cbTeamErmaessigt"));
            // The fee comes back as a double because SQLite returns a real.
            Assert.Equal(8.0, Sql("SELECT gebuehr FROM team WHERE startnummer = 12"));
            Assert.Equal(1L, Sql("SELECT ermaessigt FROM team WHERE startnummer = 12"));
            // editing the shown team in TeamEdit
            WithDialogs(() => Click(F<Button>("btnTeamEdit")), te =>
            {
                Assert.Equal("Bello", C<TextBox>(te, "tbHdName").Text);
                Key(C<TextBox>(te, "tbHdName"), Keys.O);   // a key in the name keeps the dog's chip number
                Assert.Equal("276000", C<TextBox>(te, "tbHdChipNr").Text);
                Click(C<CheckBox>(te, "cbTeamBezahlt"));
                Click(C<Button>(te, "btnTeamSave"));
            });
            // The paid box ticked in TeamEdit was stored.
            Assert.Equal(1L, Sql("SELECT bezahlt FROM team WHERE startnummer = 12"));

            // reorder in the tournament list ("Turnier" shows the move buttons)
            Raise(F<Label>("lTurnierTeams"), "OnClick", EventArgs.Empty);
            DataGridView grid = F<DataGridView>("dgTurTeams");
            // Sorting by start number puts start 11 in row 0, which is then moved down a place.
            grid.Sort(grid.Columns["St.Nr."], System.ComponentModel.ListSortDirection.Ascending);
            grid.CurrentCell = grid.Rows[0].Cells[0];
            grid.Rows[0].Selected = true;
            F<ToolStripButton>("navTurnierDown").PerformClick();
            // After the move start 11 belongs to handler 2, so the two teams swapped numbers.
            Assert.Equal(2L, Sql("SELECT hundefuehrerid FROM team WHERE startnummer = 11"));

            // new start numbers: from 1 upwards in the order of the VK1 list
            Click(F<Button>("btnStartNoNeuvergabe"));
            Assert.Equal("1,2", Sql("SELECT group_concat(startnummer) FROM (SELECT startnummer FROM team ORDER BY startnummer)"));

            // removing the shown team, after the question
            string shown = F<Label>("lTeamStartnr").Text = Sql("SELECT startnummer FROM team WHERE hundefuehrerid = 2").ToString();
            WithDialogs(() => Click(F<Button>("btnTeamRemove")), Answer(DialogResult.Yes));
            Assert.Equal(0L, Sql("SELECT count(*) FROM team WHERE startnummer = " + shown));
            // Only the other team remains.
            Assert.Equal(1L, Sql("SELECT count(*) FROM team"));
        }

        [Fact]
        public void ShortySquads_PickedOrEnteredTakeAFreeSectionAndAFullSquadIsRefused()
        {
            Start();
            Click(F<Button>("btnTurnier"));
            NewTournament("Shortyturnier", "cbNtShy");
            // Two squads of one team each, both in section 1, with squad numbers 101 and 102.
            Sql("INSERT INTO team (teamid, turnierid, hundefuehrerid, hundeid, startnummer, shy, shymannschaft, shysection, startnr_mannschaft, csc, cscmannschaft, cscsection) VALUES "
                + "(1, 3, 1, 1, 1, 1, 'Kurz', 1, 101, 0, '', 0), (2, 3, 2, 2, 2, 1, 'Solo', 1, 102, 0, '', 0)");
            // team 2 shown from the tournament list
            Raise(F<Label>("lTurnierTeams"), "OnClick", EventArgs.Empty);
            DataGridView grid = F<DataGridView>("dgTurTeams");
            // Selects the row whose first cell is 2.
            grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.ToString() == "2").Selected = true;
            // Double-clicking loads the selected team into the team panel.
            Raise(grid, "OnDoubleClick", EventArgs.Empty);
            TextBox shy = F<TextBox>("tbTeamShyMannschaft");
            Assert.Equal("Solo", shy.Text);
            // picked from the list: team 2 moves to the free section 2 of "Kurz"
            Type(shy, "Ku");
            // Clicking the list takes the listed squad; its section 1 is taken, so section 2 is
            // chosen.
            Click(F<ListBox>("lbTeam"));
            Assert.True(F<RadioButton>("rbTeamShySek2").Checked);
            // so in TeamEdit, stored with no CSC squad
            WithDialogs(() => Click(F<Button>("btnTeamEdit")), te =>
            {
                Type(C<TextBox>(te, "tbTeamShyMannschaft"), "Ku");
                Click(C<ListBox>(te, "lbTeam"));
                Click(C<Button>(te, "btnTeamSave"));
            });
            // Saved with no CSC entry, in squad Kurz, section 2.
            Assert.Equal("0|Kurz|2", Sql("SELECT csc || '|' || shymannschaft || '|' || shysection FROM team WHERE startnummer = 2"));
            // "Solo" full: Enter refuses team 2
            Sql("INSERT INTO team (teamid, turnierid, hundefuehrerid, hundeid, startnummer, shy, shymannschaft, shysection, startnr_mannschaft) VALUES "
                + "(3, 3, 1, 2, 3, 1, 'Solo', 1, 102), (4, 3, 2, 1, 4, 1, 'Solo', 2, 102)");
            Type(shy, "So");
            // The refusal is a message answered with OK.
            WithDialogs(() => Key(shy, Keys.Return), Answer(DialogResult.OK));
            // The refused team leaves editing unavailable.
            Assert.False(F<Button>("btnTeamEdit").Enabled);
        }

        [Fact]
        public void BackupAndPaths_MenuJobsWriteTheCopyAndTheRegistry()
        {
            Start();
            string backup = Path.Combine(dir, "Backup-Path");
            // Two dialogs: the folder choice and the confirmation.
            WithDialogs(() => F<ToolStripMenuItem>("sicherungToolStripMenuItem").PerformClick(),
                Answer(DialogResult.OK),      // the backup folder as proposed
                Answer(DialogResult.OK));     // "Datenbanksicherung wurde erstellt."
            Assert.True(File.Exists(Path.Combine(backup, "TimeTracker.sqlite")));
            // a second backup keeps the first
            WithDialogs(() => F<ToolStripMenuItem>("sicherungToolStripMenuItem").PerformClick(), Answer(DialogResult.OK), Answer(DialogResult.OK));
            // The second copy gets a [1] suffix rather than replacing the first.
            Assert.True(File.Exists(Path.Combine(backup, "TimeTracker[1].sqlite")));

            WithDialogs(() => F<ToolStripMenuItem>("pfadeToolStripMenuItem").PerformClick(), paths =>
            {
                // The dialog shows the database path from the registry.
                Assert.Equal(Path.Combine(dir, "DB-Path"), C<TextBox>(paths, "tbConfigDBPath").Text);
                C<TextBox>(paths, "tbConfigExportPath").Text = Path.Combine(dir, "Export2");
                Click(C<Button>(paths, "btnConfigPathSave"));
            });
            RegistryKey key = Registry.Users.OpenSubKey(".DEFAULT\\Software\\TimeTracker");
            // Saving wrote the new export path into the registry key.
            Assert.Equal(Path.Combine(dir, "Export2"), key.GetValue("Export-Path"));
            key.Close();

            // Datei, Hund shows the dog master data
            F<ToolStripMenuItem>("hundToolStripMenuItem").PerformClick();
            Assert.True(F<Panel>("panelMainStammdaten").Visible);
            Assert.Equal("tabStammHund", F<TabControl>("tabControlStamm").SelectedTab.Name);
        }
    }
}
