namespace TimeTracker.Properties
{
    /// <summary>
    /// Anwendungseinstellungen des Programms. turnierId ist das Turnier, mit dem das Programm
    /// startet; ohne Eintrag in der .config-Datei gilt der Standardwert 0 (kein Turnier gewählt).
    /// </summary>
    internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [System.Configuration.ApplicationScopedSettingAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("0")]
        public int turnierId
        {
            get
            {
                return ((int)(this["turnierId"]));
            }
        }

        /// <summary>
        /// Adresse des Lizenzservers (FormLizenzierung.server).
        /// </summary>
        [System.Configuration.ApplicationScopedSettingAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("https://www.license-portal.example")]
        public string server
        {
            get
            {
                return ((string)(this["server"]));
            }
        }
    }
}
