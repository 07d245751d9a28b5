/*
 * Handles the end of a competition run, plus two small UI actions on the form. showMessageLastTeam
 * uses the selected discipline's text to decide whether a second run follows. For one-run
 * disciplines it tells the operator to pick the next discipline. For two-run disciplines it moves
 * the run selector from the first run to the second and resets the start number to the first
 * entry. The other handlers reset the bonus points field and switch the visible result panel
 * before calling the discipline selection handler again.
 */
using System;
using System.Data.SqlClient;
using System.IO.Ports;
using System.Windows.Forms;

namespace TimeTracker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Called when the last entry of a run has finished. Each IndexOf call is a case-sensitive
        /// substring test on the discipline text, so any name containing a keyword matches.
        /// </summary>
        private void showMessageLastTeam()
        {
            // Disciplines containing "Combinations" or "Shorty" take the else branch, which is the
            // team path and uses the team start-number list.
            if ((cbWkDisziplin.Text.IndexOf("Combinations") <= -1) && (cbWkDisziplin.Text.IndexOf("Shorty") <= -1))
            {
                // Disciplines containing "Gehorsam" or "Gelände" have only one run, so the else
                // branch ends the discipline at once.
                if ((cbWkDisziplin.Text.IndexOf("Gehorsam") == -1) && (cbWkDisziplin.Text.IndexOf("Gelände") == -1))
                {
                    if (cbWkDisziplin.Text.IndexOf("Hürden") > -1)
                    {
                        MessageBox.Show("Das letzte Team hat den Durchgang beendet.\r\nBitte wählen Sie die nächste Disziplin aus, die gestartet werden soll.");
                        btnWkManuell.Enabled = false;
                        btnWkManuellMannschaft.Enabled = false;
                        cbWkDurchgang.Enabled = true;
                    }
                    else
                    {
                        // Other individual disciplines have two runs. Finishing index 0 moves the
                        // selector to index 1, restarts at start number index 0 and keeps the
                        // manual buttons enabled.
                        if (cbWkDurchgang.SelectedIndex == 0)
                        {
                            int num = cbWkDurchgang.SelectedIndex + 1;
                            cbWkDurchgang.SelectedIndex = num;
                            MessageBox.Show("Das letzte Team hat den 1. Durchgang beendet.\r\nEs wird jetzt der 2. Durchgang mit dem ersten Team begonnen.");
                            cbWkStartNr.SelectedIndex = 0;
                            btnWkManuell.Enabled = true;
                            btnWkManuellMannschaft.Enabled = true;
                            cbWkDurchgang.Enabled = true;
                        }
                        else
                        {
                            MessageBox.Show("Das letzte Team hat den 2. Durchgang beendet.\r\nBitte wählen Sie die nächste Disziplin aus, in der gestartet werden soll.");
                            btnWkManuell.Enabled = false;
                            btnWkManuellMannschaft.Enabled = false;
                            cbWkDurchgang.Enabled = true;
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Das letzte Team hat den Durchgang beendet.\r\nBitte wählen Sie die nächste Disziplin aus, die gestartet werden soll.");
                    btnWkManuell.Enabled = false;
                    btnWkManuellMannschaft.Enabled = false;
                    cbWkDurchgang.Enabled = true;
                }
            }
            else
            {
                // The team path follows the same two-run rule, but the manual buttons are disabled
                // afterwards in both cases.
                if (cbWkDurchgang.SelectedIndex == 0)
                {
                    int num = cbWkDurchgang.SelectedIndex + 1;
                    cbWkDurchgang.SelectedIndex = num;
                    MessageBox.Show("Die letzte Mannschaft hat den 1. Durchgang beendet.\r\nEs wird jetzt der 2. Durchgang mit der ersten Mannschaft begonnen.");
                    cbWkStartnrMannschaft.SelectedIndex = 0;
                }
                else
                {
                    MessageBox.Show("Die letzte Mannschaft hat den Durchgang beendet.\r\nBitte wählen Sie die nächste Disziplin aus, die gestartet werden soll.");
                }
                btnWkManuell.Enabled = false;
                btnWkManuellMannschaft.Enabled = false;
                cbWkDurchgang.Enabled = true;
            }
        }
        private void btnWkBonus_Click(object sender, EventArgs e)
        {
            // Sets the bonus points back to zero as text.
            tbWkBonuspkt.Text = "0";
        }
        private void navHfListe_Click(object sender, EventArgs e)
        {
            // List mode shows the list panel and any other mode shows the online panel; the
            // history panel is hidden either way.
            if (rbWkListModus.Checked)
            {
                gbWkLst.Visible = true;
                gbWkHistorie.Visible = false;
                gbWkOnline.Visible = false;
            }
            else
            {
                gbWkLst.Visible = false;
                gbWkHistorie.Visible = false;
                gbWkOnline.Visible = true;
            }
            // Runs the discipline-dependent handling again after the panel switch, passing a new
            // empty EventArgs.
            cbWkDisziplin_SelectedIndexChanged(sender, new EventArgs());
        }
        private void dgvListenEingabe_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
        }
    }
}
