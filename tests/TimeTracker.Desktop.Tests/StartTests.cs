/*
 * Runs the real Form1 constructor against a temp folder. The test class's constructor points the
 * four path values under the default user's TimeTracker registry key at subfolders of that folder
 * and copies the starter database into DB-Path. Dispose puts the earlier values back, or deletes
 * values that did not exist before. The test then checks that the form comes up as Demo, with a
 * menu and the starter database's one label layout.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace TimeTracker.Desktop.Tests
{
    /// <summary>
    /// The program's start: Form1's constructor with the registry paths pointing at a temp folder.
    /// </summary>
    public class StartTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "tt-start-" + Guid.NewGuid().ToString("N"));
        readonly object[] saved;
        static readonly string[] names = { "DB-Path", "Backup-Path", "Report-Path", "Export-Path" };

        public StartTests()
        {
            Directory.CreateDirectory(dir);
            // ComPortNames reads the device list; Windows always has this key.
            Registry.LocalMachine.CreateSubKey("SYSTEM\\CurrentControlSet\\Enum").Close();
            RegistryKey key = Registry.Users.CreateSubKey(".DEFAULT\\Software\\TimeTracker");
            // Earlier values are saved in the order of names so Dispose can restore each one; a
            // missing value is saved as null.
            saved = Array.ConvertAll(names, n => key.GetValue(n));
            foreach (string n in names)
                key.SetValue(n, Path.Combine(dir, n));
            key.Close();
            // The temp database: a copy of the starter database.
            Directory.CreateDirectory(Path.Combine(dir, "DB-Path"));
            File.Copy(Path.Combine(PrintingTests.RepoRoot(), "LanviTix", "datenbank", "TimeTracker.sqlite"),
                      Path.Combine(dir, "DB-Path", "TimeTracker.sqlite"));
        }

        public void Dispose()
        {
            RegistryKey key = Registry.Users.CreateSubKey(".DEFAULT\\Software\\TimeTracker");
            for (int i = 0; i < names.Length; i++)
            {
                // Values that were missing before are deleted again, and false avoids an error if
                // a value is already gone.
                if (saved[i] != null) key.SetValue(names[i], saved[i]); else key.DeleteValue(names[i], false);
            }
            key.Close();
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            // A folder that cannot be deleted is left behind rather than failing the test.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        [Fact]
        public void Form1StartsOnATempDatabaseAsDemo()
        {
            using (Form1 form = new Form1())
            {
                Label typ = (Label)typeof(Form1).GetField("lVersionTyp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Assert.Equal("Demo", typ.Text);
                Assert.NotEmpty(form.MainMenuStrip.Items);
                // The starter database's label layouts are loaded into the editor.
                ComboBox etiketten = (ComboBox)typeof(Form1).GetField("cbEtikettenId", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                Assert.Equal(1, etiketten.Items.Count);
            }
        }
    }
}
