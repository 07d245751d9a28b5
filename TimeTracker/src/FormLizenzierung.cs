using System;
using System.Windows.Forms;

namespace TimeTracker
{
    public partial class FormLizenzierung : Form
    {
        /// <summary>
        /// Shared by btnGetBestNr ("Bestellnr. anfordern") and btnGetLicense. Both ask the licence
        /// server through DownloadForm_Load, which opens the order page for a new order, fetches and
        /// checks the key of a paid one, and opens the offline panel when the server cannot be
        /// reached. A key typed into the offline panel is checked locally by btnActivation_Click.
        /// While a licence is active the button reads "Lizenz freigeben" and removes the stored
        /// licence from this machine.
        /// </summary>
        private void btnLicensing_Click(object sender, EventArgs e)
        {
            if (sender.Equals(btnGetLicense) && btnGetLicense.Text.Equals("Lizenz freigeben"))
            {
                Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.Users.OpenSubKey(".DEFAULT\\Software\\TimeTracker", true);
                if (registryKey != null)
                {
                    registryKey.DeleteValue("License", false);
                    registryKey.Close();
                }
                initializeFields();
                MessageBox.Show("Die Lizenz wurde auf diesem Rechner freigegeben.");
                return;
            }
            if (sender.Equals(btnGetLicense) && panelOffline.Visible && !tbLicense.ReadOnly && !tbLicense.Text.Equals(""))
            {
                btnActivation_Click(sender, e);
                return;
            }
            Cursor = Cursors.WaitCursor;
            try
            {
                DownloadForm_Load();
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
