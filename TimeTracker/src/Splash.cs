using System;
using System.Windows.Forms;

namespace TimeTracker
{
    /// <summary>
    /// Startbild. Es zeigt sich beim Erzeugen selbst an und schließt sich nach einigen Sekunden
    /// oder bei einem Klick; lDemo nennt die Ausgabe (Demo oder Vollversion).
    /// </summary>
    public partial class Splash : Form
    {
        public Splash()
        {
            InitializeComponent();
            Show();
            Refresh();
            tSplash.Start();
        }

        private void Splash_Close(object sender, EventArgs e)
        {
            tSplash.Stop();
            Close();
        }
    }
}
