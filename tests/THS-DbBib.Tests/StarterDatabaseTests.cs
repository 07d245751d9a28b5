/*
 * Checks that the starter database shipped beside the test binaries has the tables and columns the
 * entity classes use. It copies the database into a fresh temp folder and finds each SQLObjekt
 * subclass with a parameterless constructor in the assembly holding LanviTix.Team. Each instance
 * then writes itself to the copy and searches it.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using DBFramework;
using Xunit;

namespace THS_DbBib.Tests
{
    public class StarterDatabaseTests
    {
        [Fact]
        public void EveryLanviTixClassIsStoredAndFoundInTheStarterDatabase()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dbbib-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Working on a copy leaves the shipped file unchanged, and the Guid in the folder name
            // gives every run its own folder.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "datenbank", "TimeTracker.sqlite"),
                      Path.Combine(dir, "TimeTracker.sqlite"));
            DBConnect dbCon = new DBConnect(Path.Combine(dir, "TimeTracker.sqlite"));

            var types = typeof(LanviTix.Team).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(SQLObjekt)) && t.GetConstructor(Type.EmptyTypes) != null).ToList();
            // Guards against the reflection filter finding no classes, which would let the loop
            // below pass without checking anything.
            Assert.True(types.Count > 20);
            foreach (Type t in types)
            {
                SQLObjekt o = (SQLObjekt)Activator.CreateInstance(t);
                // Insert, search and load throw on a table or column the starter database lacks.
                o.syncMitDB(dbCon);
                o.sucheInDB(dbCon, new ArrayList());
            }
        }
    }
}
