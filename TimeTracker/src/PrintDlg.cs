using System.Windows.Forms;
using DBFramework;

namespace TimeTracker
{
    /// <summary>
    /// Druckoptionen: der Aufrufer aktiviert die Listen, für die das Turnier Teams hat, und liest
    /// nach "Drucken" (DialogResult.OK) die angekreuzten Felder aus.
    /// </summary>
    public partial class PrintDlg : Form
    {
        public DBConnect dbCon;
        public int turnierId;

        public PrintDlg()
        {
            InitializeComponent();
        }
    }
}
