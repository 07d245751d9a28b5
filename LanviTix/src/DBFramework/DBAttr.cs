/*
 * Hold typed column values that SQLObjekt turns into SQL. DBAttrStatic carries a column's fixed
 * description, and each DBAttrBasis subclass pairs one such description with a current value and a
 * comparison operator. SQLObjekt uses getName and isSchluessel to choose columns and key
 * conditions, getDBValue to bind command parameters, and getVergleichsOperator when an attribute
 * is a search condition. A value is set directly or from cell text through setValue(string); for
 * numbers that text goes through parseReal. Attributes only read their DBAttrStatic, so one
 * description can back any number of attribute objects.
 */
using System;
using System.Globalization;

namespace DBFramework
{
    /// <summary>
    /// Beschreibung einer Spalte: Schlüssel ja/nein, Spaltenname, Bezeichnung und Feldlänge.
    /// </summary>
    public class DBAttrStatic
    {
        private bool schluessel;
        private string name;
        private string bezeichnung;
        private int laenge;

        public DBAttrStatic(bool key, string column, string label, int length)
        {
            schluessel = key;
            name = column;
            bezeichnung = label;
            laenge = length;
        }

        public string getName()
        {
            return name;
        }

        public bool isSchluessel()
        {
            return schluessel;
        }
    }

    /// <summary>
    /// Ein Spaltenwert eines Datenbankobjekts oder eine Suchbedingung mit Vergleichsoperator.
    /// </summary>
    public abstract class DBAttrBasis
    {
        /// <summary>
        /// The six operator codes are indexes into sqlOperatoren, so their order must match that
        /// array. A new operator needs both a constant and a text at the same position.
        /// </summary>
        public const int GLEICH = 0;
        public const int LIKE = 1;
        public const int GROESSER = 2;
        public const int GROESSERGLEICH = 3;
        public const int KLEINER = 4;
        public const int KLEINERGLEICH = 5;

        private static readonly string[] sqlOperatoren = { "=", "LIKE", ">", ">=", "<", "<=" };

        private DBAttrStatic attrStatic;
        /// <summary>
        /// New attributes compare with "=" until setVergleichsOperator is called. Only
        /// SQLObjekt.sucheInDB reads the operator; insert, update and delete ignore it.
        /// </summary>
        private int vergleichsOperator = GLEICH;

        protected DBAttrBasis(DBAttrStatic attrStatic)
        {
            this.attrStatic = attrStatic;
        }

        public string getName()
        {
            return attrStatic.getName();
        }

        public bool isSchluessel()
        {
            return attrStatic.isSchluessel();
        }

        /// <summary>
        /// The value is stored without a check. Only 0 to 5 are valid, and any other value makes
        /// getVergleichsOperator throw IndexOutOfRangeException.
        /// </summary>
        public void setVergleichsOperator(int op)
        {
            vergleichsOperator = op;
        }

        /// <summary>
        /// Der Vergleichsoperator als SQL-Text.
        /// </summary>
        public string getVergleichsOperator()
        {
            return sqlOperatoren[vergleichsOperator];
        }

        /// <summary>
        /// Setzt den Wert aus seiner Textform, wie sie aus einer Tabellenzelle kommt.
        /// </summary>
        public abstract void setValue(string wert);

        /// <summary>
        /// Der Wert, wie er als Parameter an die Datenbank geht.
        /// </summary>
        public abstract object getDBValue();

        public abstract string toString();

        /// <summary>
        /// Null, empty or blank text gives 0; other text tries the current culture first and the
        /// invariant culture second. Under a German culture "1,5" parses at once, while "1.5" fails
        /// there and then parses invariantly, so both give 1.5.
        /// </summary>
        protected static double parseReal(string wert)
        {
            double d;
            if (wert == null || wert.Trim().Equals(""))
                return 0;
            if (double.TryParse(wert, NumberStyles.Float, CultureInfo.CurrentCulture, out d))
                return d;
            // Text that is no number (an empty date mask "  .  ." in a year field) counts as 0.
            double.TryParse(wert, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
            return d;
        }
    }

    public class DBAttrInt : DBAttrBasis
    {
        private int wert;

        public DBAttrInt(DBAttrStatic attrStatic, int wert) : base(attrStatic)
        {
            this.wert = wert;
        }

        public void setValue(int wert)
        {
            this.wert = wert;
        }

        public override void setValue(string wert)
        {
            // Math.Round rounds halves to the even neighbour, so parsed values 6.5 and 7.5 become
            // 6 and 8.
            this.wert = (int)Math.Round(parseReal(wert));
        }

        public int intValue()
        {
            return wert;
        }

        public override object getDBValue()
        {
            return wert;
        }

        public override string toString()
        {
            return wert.ToString();
        }
    }

    public class DBAttrIntMitDB : DBAttrInt
    {
        /// <summary>
        /// Adds nothing to DBAttrInt and behaves exactly like its base.
        /// </summary>
        public DBAttrIntMitDB(DBAttrStatic attrStatic, int wert) : base(attrStatic, wert)
        {
        }
    }

    public class DBAttrString : DBAttrBasis
    {
        private string wert;

        public DBAttrString(DBAttrStatic attrStatic, string wert) : base(attrStatic)
        {
            this.wert = wert;
        }

        public override void setValue(string wert)
        {
            // Stores the text as given, including null or blank, with no parsing or trimming.
            this.wert = wert;
        }

        public override object getDBValue()
        {
            return wert;
        }

        public override string toString()
        {
            return wert;
        }
    }

    public class DBAttrStringMitDB : DBAttrString
    {
        public DBAttrStringMitDB(DBAttrStatic attrStatic, string wert) : base(attrStatic, wert)
        {
        }
    }

    public class DBAttrReal : DBAttrBasis
    {
        private float wert;

        public DBAttrReal(DBAttrStatic attrStatic, float wert) : base(attrStatic)
        {
            this.wert = wert;
        }

        public void setValue(float wert)
        {
            this.wert = wert;
        }

        public override void setValue(string wert)
        {
            // The parsed double is narrowed to float, which keeps about seven significant digits.
            this.wert = (float)parseReal(wert);
        }

        public float realValue()
        {
            return wert;
        }

        public override object getDBValue()
        {
            // The float is widened back to double for the parameter, so a stored 0.1f reaches the
            // database as 0.10000000149011612.
            return (double)wert;
        }

        public override string toString()
        {
            return wert.ToString();
        }
    }

    public class DBAttrRealMitDB : DBAttrReal
    {
        public DBAttrRealMitDB(DBAttrStatic attrStatic, float wert) : base(attrStatic, wert)
        {
        }
    }
}
