/*
 * Keeps a status for each database object in a small struct that converts implicitly to int, so
 * callers compare it with the four constants. Only this class and its subclasses can change it,
 * and it starts as new.
 */
namespace DBFramework
{
    /// <summary>
    /// Datenbankobjekt mit Status: neu, aus der Datenbank gelesen, zum Löschen markiert oder gelöscht.
    /// </summary>
    public abstract class DBObjekt
    {
        public const int STATUS_NEU = 1;
        public const int STATUS_AUS_DB = 2;
        public const int STATUS_LOESCHEN = 3;
        public const int STATUS_GELOESCHT = 4;

        /// <summary>
        /// Status eines Objekts; wird auch als int gelesen.
        /// </summary>
        public struct ObjectStatus
        {
            /// <summary>
            /// A default ObjectStatus holds 0, which matches none of the four constants.
            /// </summary>
            private readonly int wert;

            public ObjectStatus(int wert)
            {
                this.wert = wert;
            }

            public static implicit operator int(ObjectStatus status)
            {
                return status.wert;
            }
        }

        private ObjectStatus status = new ObjectStatus(STATUS_NEU);

        public ObjectStatus getStatus()
        {
            return status;
        }

        /// <summary>
        /// Deleted has no helper of its own, so it is set through this method.
        /// </summary>
        protected void setStatus(int neuerStatus)
        {
            status = new ObjectStatus(neuerStatus);
        }

        protected void statusInitNeu()
        {
            setStatus(STATUS_NEU);
        }

        protected void statusInitAusDB()
        {
            setStatus(STATUS_AUS_DB);
        }

        protected void statusLoeschen()
        {
            setStatus(STATUS_LOESCHEN);
        }
    }
}
