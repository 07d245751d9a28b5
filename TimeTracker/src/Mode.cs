namespace TimeTracker
{
    /// <summary>
    /// Betriebsmodus der Zeitmessung (Basisstation und Programm). Agility und THS sind die Werte,
    /// die die Basisstation mit den Befehlen "&lt;20 00 01 ...&gt;" und "&lt;20 00 02 ...&gt;" setzt.
    /// </summary>
    public enum Mode
    {
        standby = 0,
        agility = 1,
        ths = 2,
        testmodus = 3,
        wettkampfeNeu = 4,
        wettkampfIgnoriert = 5,
        startSearch = 6,
        search = 7
    }

    // Delegaten, mit denen der Empfangs-Thread der seriellen Schnittstelle Methoden von Form1 im
    // UI-Thread ausführt.
    public delegate void btnWkVkSaveEventHandler(object sender, System.EventArgs e);
    public delegate void setBtnWkManuellEventHandler(string text);
    public delegate void setStatusTextEventHandler(string text);
    public delegate void takeOverTimeEventHandler(string text);
    public delegate void button_ClickEventHandler(object sender, System.EventArgs e);
    public delegate void timer2_TickEventHandler(object sender, System.EventArgs e);
}
