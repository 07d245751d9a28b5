/*
 * Each test runs against its own copy of the starter SQLite database. xUnit builds a new instance
 * of the class for every test, so the constructor copies TimeTracker.sqlite from the datenbank
 * folder under the test output into a fresh temp folder and opens it, and Dispose removes that
 * folder afterwards. The tests create, look up, change and delete handler records, search by
 * surname prefix, check that a tournament search lists each row once, read back a saved result and
 * check that searches without a match come back null or empty.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using DBFramework;
using LanviTix;
using Xunit;

namespace THS_DbBib.Tests
{
    public class HundefuehrerTests : IDisposable
    {
        private readonly string dir;
        private readonly DBConnect dbCon;

        public HundefuehrerTests()
        {
            // The GUID in the folder name keeps this copy apart from the database of any other
            // test or run.
            dir = Path.Combine(Path.GetTempPath(), "dbbib-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string starter = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "datenbank", "TimeTracker.sqlite");
            File.Copy(starter, Path.Combine(dir, "TimeTracker.sqlite"));
            // The program passes the path with a Windows separator.
            dbCon = new DBConnect(dir + "\\TimeTracker.sqlite");
        }

        public void Dispose()
        {
            // Only an IOException is swallowed, so a folder that cannot be removed is left behind
            // instead of failing a test that has already passed.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        [Fact]
        public void NewHandlerIsSavedFoundChangedAndDeleted()
        {
            Hundefuehrer hf = Hundefuehrer.getNeuenHundefuehrer(dbCon, "Anna", "Müller", "4711");
            // Before its first syncMitDB the handler exists only in memory and carries the NEU
            // status.
            Assert.Equal(DBObjekt.STATUS_NEU, (int)hf.getStatus());
            hf.getIsFuehrerAttr().setValue(1);
            hf.getGeburtsjahrAttr().setValue(1980);
            hf.syncMitDB(dbCon);

            int id = hf.getHundefuehrerIdAttr().intValue();
            Assert.True(id > 0);
            // Once the record is saved, asking for a new handler with the same first name, surname
            // and member number is expected to give null instead of a second record.
            Assert.Null(Hundefuehrer.getNeuenHundefuehrer(dbCon, "Anna", "Müller", "4711"));

            Hundefuehrer found = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, "4711", false);
            Assert.Equal(id, found.getHundefuehrerIdAttr().intValue());
            Assert.Equal(1980, found.getGeburtsjahrAttr().intValue());

            found.getOrtAttr().setValue("Kassel");
            found.syncMitDB(dbCon);
            Assert.Equal("Kassel", Hundefuehrer.getHundefuehrerById(dbCon, id).getOrtAttr().toString());

            // The test expects the lookup by id to give null only after the deleted record has
            // been synced.
            found.loeschen();
            found.syncMitDB(dbCon);
            Assert.Null(Hundefuehrer.getHundefuehrerById(dbCon, id));
        }

        [Fact]
        public void LikeSearchFindsByPrefixAndRole()
        {
            foreach (string[] p in new[] { new[] { "Anna", "Müller", "1" }, new[] { "Bernd", "Mahler", "2" }, new[] { "Carl", "Schulz", "3" } })
            {
                Hundefuehrer hf = Hundefuehrer.getNeuenHundefuehrer(dbCon, p[0], p[1], p[2]);
                hf.getIsFuehrerAttr().setValue(1);
                hf.syncMitDB(dbCon);
            }

            // Of the three surnames saved, only Müller and Mahler start with M, so two rows are
            // expected. Mahler is expected first, which is alphabetical order and not the order of
            // saving.
            var list = Hundefuehrer.getHundefuehrerListe(dbCon, "", "M", "", false);
            Assert.Equal(2, list.Rows.Count);
            Assert.Equal("Mahler", list.Rows[0]["nachname"]);
            // With true as the last argument, the same search is expected to give no rows, even
            // though all three handlers were saved with the leader flag set to 1.
            Assert.Empty(Hundefuehrer.getHundefuehrerListe(dbCon, "", "M", "", true).Rows);
        }

        [Fact]
        public void ASearchGivesEachMatchingRowOnce()
        {
            // the starter database holds the placeholder tournaments 1 and 2
            var ids = new Turnier().sucheInDB(dbCon, new ArrayList()).Cast<Turnier>().Select(t => t.getTurnierIdAttr().intValue());
            // The ids are sorted before the comparison, so the search's row order doesn't matter.
            // Each id still has to appear exactly once.
            Assert.Equal(new[] { 1, 2 }, ids.OrderBy(i => i));
        }

        [Fact]
        public void AShortyResultKeepsItsTotalInHundredths()
        {
            SHY result = SHY.getNewResult(dbCon, 3, 7);
            result.getGesamtzeitMsAttr().setValue(1234);
            result.syncMitDB(dbCon);
            // The value 1234 is expected to come back unchanged when the result is read again by
            // tournament 3 and start number 7.
            Assert.Equal(1234, SHY.getResultByTurnierAndStartNr(dbCon, 3, 7).getGesamtzeitMsAttr().intValue());
        }

        [Fact]
        public void SearchWithoutMatchGivesNothing()
        {
            Assert.Null(Hundefuehrer.getHundefuehrerByName(dbCon, "Nie", "Mand", false));
            Assert.Empty(Hundefuehrer.getHundefuehrerListeByJahrgang(dbCon, 1950, 1960, false).Rows);
        }
    }
}
