using System.Windows.Forms;

namespace TimeTracker
{
    /// <summary>
    /// Meldungsfenster für längere Texte (lMsgBox), die eine MessageBox nicht gut lesbar zeigt.
    /// </summary>
    public partial class MsgBox : Form
    {
        public MsgBox()
        {
            InitializeComponent();
        }
    }
}
