using System;
using System.Data.SQLite;
using System.IO;

namespace DBFramework
{
    /// <summary>
    /// Verbindung zu einer SQLite-Datenbankdatei. Die Verbindung wird erst beim ersten Zugriff geöffnet.
    /// </summary>
    public class DBConnect
    {
        /// <summary>
        /// Name der Datenbankdatei, solange das Programm den Pfad noch nicht kennt.
        /// </summary>
        public static string DBTutu = "TimeTracker.sqlite";

        private string dbPfad;
        private SQLiteConnection verbindung;

        public DBConnect(string path)
        {
            // Der Pfad kommt mit Windows-Trennzeichen ("...\\TimeTracker.sqlite").
            dbPfad = path.Replace('\\', Path.DirectorySeparatorChar)
                         .Replace(new string(Path.DirectorySeparatorChar, 2), Path.DirectorySeparatorChar.ToString());
        }

        internal SQLiteConnection getVerbindung()
        {
            if (verbindung == null)
            {
                verbindung = new SQLiteConnection("Data Source=" + dbPfad);
            }
            if (verbindung.State != System.Data.ConnectionState.Open)
            {
                verbindung.Open();
            }
            return verbindung;
        }
    }
}
