using System;
using System.Collections;
using System.Data;
using System.Data.SQLite;
using System.Text;

namespace DBFramework
{
    /// <summary>
    /// Datenbankobjekt einer Tabelle: sucht, fügt ein, ändert und löscht über seine Attribute.
    /// Zeilen werden über ihre Schlüsselspalten gefunden, mit den Werten, die zuletzt gelesen oder
    /// geschrieben wurden; eine Tabelle ohne Schlüsselspalte über alle Spalten.
    /// </summary>
    public abstract class SQLObjekt : DBObjekt
    {
        private ArrayList gespeicherteNamen;
        private ArrayList gespeicherteWerte;

        protected abstract string getTableName();

        protected abstract ArrayList getAttrVector();

        public abstract ArrayList sucheInDB(DBConnect dbCon, ArrayList suchparameter);

        /// <summary>
        /// Schreibt das Objekt nach seinem Status: neu wird eingefügt, aus der Datenbank wird
        /// geändert, zum Löschen markiert wird gelöscht.
        /// </summary>
        public void syncMitDB(DBConnect dbCon)
        {
            int status = getStatus();
            if (status == STATUS_NEU)
            {
                einfuegen(dbCon);
                syncMitDBEinfuegenOK(dbCon);
            }
            else if (status == STATUS_AUS_DB)
            {
                aendern(dbCon);
                syncMitDBEinfuegenOK(dbCon);
            }
            else if (status == STATUS_LOESCHEN)
            {
                if (gespeicherteNamen != null)
                {
                    SQLiteCommand cmd = new SQLiteCommand(dbCon.getVerbindung());
                    cmd.CommandText = "DELETE FROM " + getTableName() + " WHERE " + bedingung(cmd);
                    cmd.ExecuteNonQuery();
                }
                setStatus(STATUS_GELOESCHT);
            }
        }

        /// <summary>
        /// Das Objekt steht so in der Datenbank: merkt sich die Werte, über die die Zeile gefunden
        /// wird, und setzt den Status auf "aus der Datenbank".
        /// </summary>
        public void syncMitDBEinfuegenOK(DBConnect dbCon)
        {
            ArrayList attrs = getAttrVector();
            bool mitSchluessel = false;
            foreach (DBAttrBasis attr in attrs)
                mitSchluessel |= attr.isSchluessel();

            gespeicherteNamen = new ArrayList();
            gespeicherteWerte = new ArrayList();
            foreach (DBAttrBasis attr in attrs)
            {
                if (attr.isSchluessel() || !mitSchluessel)
                {
                    gespeicherteNamen.Add(attr.getName());
                    gespeicherteWerte.Add(attr.getDBValue());
                }
            }
            statusInitAusDB();
        }

        /// <summary>
        /// Fügt eine Zeile ein. Ist der erste Schlüssel eine Zahl ohne Wert (kleiner 1), vergibt
        /// die Datenbank die ID; sie wird danach ins Objekt übernommen.
        /// </summary>
        private void einfuegen(DBConnect dbCon)
        {
            ArrayList attrs = getAttrVector();
            DBAttrInt autoId = null;
            foreach (DBAttrBasis attr in attrs)
            {
                if (attr.isSchluessel())
                {
                    autoId = attr as DBAttrInt;
                    if (autoId != null && autoId.intValue() > 0)
                        autoId = null;
                    break;
                }
            }

            SQLiteCommand cmd = new SQLiteCommand(dbCon.getVerbindung());
            StringBuilder spalten = new StringBuilder();
            StringBuilder werte = new StringBuilder();
            foreach (DBAttrBasis attr in attrs)
            {
                if (attr == autoId)
                    continue;
                if (spalten.Length > 0)
                {
                    spalten.Append(", ");
                    werte.Append(", ");
                }
                spalten.Append(attr.getName());
                werte.Append(parameter(cmd, attr.getDBValue()));
            }
            cmd.CommandText = "INSERT INTO " + getTableName() + " (" + spalten + ") VALUES (" + werte + ")";
            cmd.ExecuteNonQuery();

            if (autoId != null)
                autoId.setValue((int)dbCon.getVerbindung().LastInsertRowId);
        }

        private void aendern(DBConnect dbCon)
        {
            SQLiteCommand cmd = new SQLiteCommand(dbCon.getVerbindung());
            StringBuilder set = new StringBuilder();
            foreach (DBAttrBasis attr in getAttrVector())
            {
                if (set.Length > 0)
                    set.Append(", ");
                set.Append(attr.getName() + " = " + parameter(cmd, attr.getDBValue()));
            }
            cmd.CommandText = "UPDATE " + getTableName() + " SET " + set + " WHERE " + bedingung(cmd);
            cmd.ExecuteNonQuery();
        }

        private string bedingung(SQLiteCommand cmd)
        {
            StringBuilder where = new StringBuilder();
            for (int i = 0; i < gespeicherteNamen.Count; i++)
            {
                if (where.Length > 0)
                    where.Append(" AND ");
                where.Append(gespeicherteNamen[i] + " IS " + parameter(cmd, gespeicherteWerte[i]));
            }
            return where.ToString();
        }

        private static string parameter(SQLiteCommand cmd, object wert)
        {
            string name = "@p" + cmd.Parameters.Count;
            cmd.Parameters.AddWithValue(name, wert);
            return name;
        }

        /// <summary>
        /// Sucht in der Tabelle nach allen Zeilen, auf die jede Suchbedingung zutrifft, und hängt
        /// den Rest (z. B. " ORDER BY ...") an.
        /// </summary>
        public static DataTable sucheInDB(DBConnect dbCon, ArrayList attrs, string orderByTail, string table)
        {
            return sucheInDB(dbCon, attrs, null, orderByTail, table);
        }

        /// <summary>
        /// Wie oben; selectTeil (z. B. "COUNT(*)") wird den Spalten der Tabelle angefügt.
        /// </summary>
        public static DataTable sucheInDB(DBConnect dbCon, ArrayList attrs, string selectTeil,
                                          string orderByTail, string table)
        {
            SQLiteCommand cmd = new SQLiteCommand(dbCon.getVerbindung());
            StringBuilder sql = new StringBuilder("SELECT *");
            if (selectTeil != null && !selectTeil.Equals(""))
                sql.Append(", " + selectTeil);
            sql.Append(" FROM " + table + " WHERE 1 = 1");
            foreach (DBAttrBasis attr in attrs)
            {
                sql.Append(" AND " + attr.getName() + " " + attr.getVergleichsOperator() + " "
                           + parameter(cmd, attr.getDBValue()));
            }
            sql.Append(" " + orderByTail);
            cmd.CommandText = sql.ToString();

            DataTable result = new DataTable(table);
            new SQLiteDataAdapter(cmd).Fill(result);
            return result;
        }

        /// <summary>
        /// Führt eine SQL-Abfrage aus und liefert höchstens maxRows Zeilen.
        /// </summary>
        public static DataTable executeQuery(DBConnect dbCon, string sql, int maxRows)
        {
            SQLiteCommand cmd = new SQLiteCommand(sql, dbCon.getVerbindung());
            DataTable result = new DataTable();
            new SQLiteDataAdapter(cmd).Fill(0, maxRows, result);
            return result;
        }

        /// <summary>
        /// Ein DataTable hält keine offene Verbindung: nichts zu schließen, die Zeilen bleiben lesbar.
        /// </summary>
        public static void rsClose(DataTable rs)
        {
        }
    }
}
