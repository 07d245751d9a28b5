/*
 * Part of the main form that drives the competition-discipline tab: it keeps the list grid's last
 * column filling the grid, and it rebuilds the tab whenever a discipline is picked. The selection
 * handler reads the discipline's teams or squads from the database through the Team helpers, using
 * the shared dbCon and turnierId. For Cross, Jöring and Scooter races it also checks the course
 * length stored on the tournament. It then fills either the list grid or the single-entry combo
 * boxes, and finally resets the timing state held in serialPort1, running, bereit, simulation and
 * modus.
 */
using DBFramework;
using System;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using LanviTix;

namespace TimeTracker
{
    public partial class Form1 : Form
    {

        private void dgvListenEingabe_Resize(object sender, EventArgs e)
        {
            if (dgvListenEingabe.Visible)
            {
                // Starts from the row-header width, adds the width of every column except the
                // last, and gives the last column whatever grid width is left. Example: header 40,
                // columns 100 and 150, grid 500, so the last column gets 500 - 290 = 210.
                int num1 = dgvListenEingabe.RowHeadersWidth;
                int num2 = 0;
                // The guard keeps the do-while from running with a single column. In that case the
                // last column simply gets the grid width minus the row-header width.
                if (0 < dgvListenEingabe.Columns.Count - 1)
                {
                    do
                    {
                        num1 = dgvListenEingabe.Columns[num2].Width + num1;
                        ++num2;
                    }
                    while (num2 < dgvListenEingabe.Columns.Count - 1);
                }
                dgvListenEingabe.Columns[dgvListenEingabe.Columns.Count - 1].Width = dgvListenEingabe.Width - num1;
            }
        }

        // Event handler for the ComboBox
        private void cbWkDisziplin_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing happens while the tournament selector is at index 0 or has no selection
            // (-1).
            if (cbTurnierAuswahl.SelectedIndex > 0)
            {
                // Serial commands are sent only when the port is open, with a 500 ms pause between
                // the two writes.
                if (serialPort1.IsOpen)
                {
                    serialWrite("<20 99 07 00000002>");
                    Thread.Sleep(500);
                    serialWrite("<20 00 02 00000000>");
                }

                // Defaults for single-team disciplines; the Combinations-Speed-Cup and Shorty
                // branches below override the save text, the false-start button and the manual
                // button.
                btnWkVkSave.Text = "Für aktuelles Team übernehmen";
                btnWkFehlstart.Visible = false;

                DataTable teamEntries = null;
                DataTable csEntries = null;
                Button btn = btnWkManuell;

                // Select team or Combis
                if (cbWkDisziplin.Text.IndexOf("VK 1") > -1) teamEntries = Team.getTeamsForVk1(dbCon, turnierId);
                if (cbWkDisziplin.Text.IndexOf("VK 2") > -1) teamEntries = Team.getTeamsForVk2(dbCon, turnierId);
                if (cbWkDisziplin.Text.IndexOf("VK 3") > -1) teamEntries = Team.getTeamsForVk3(dbCon, turnierId);
                if (cbWkDisziplin.Text.IndexOf("Sprint VK") > -1) teamEntries = Team.getTeamsForSVk(dbCon, turnierId);

                if (cbWkDisziplin.Text.IndexOf("DK 1") > -1) teamEntries = Team.getTeamsForDk1(dbCon, turnierId);
                if (cbWkDisziplin.Text.IndexOf("DK 2") > -1) teamEntries = Team.getTeamsForDk2(dbCon, turnierId);
                if (cbWkDisziplin.Text.IndexOf("DK 3") > -1) teamEntries = Team.getTeamsForDk3(dbCon, turnierId);

                if (cbWkDisziplin.Text.IndexOf("Geländelauf 1") > -1) teamEntries = Team.getTeamsForGl1(dbCon, turnierId);
                if (cbWkDisziplin.Text.IndexOf("Geländelauf 2") > -1) teamEntries = Team.getTeamsForGl2(dbCon, turnierId);
                if (cbWkDisziplin.Text.IndexOf("Geländelauf 5") > -1) teamEntries = Team.getTeamsForGl5(dbCon, turnierId);

                if (cbWkDisziplin.Text.IndexOf("Cross Sprint") > -1) teamEntries = Team.getTeamsForCaniCrossSprint(dbCon, turnierId);
                if (cbWkDisziplin.Text.IndexOf("Cross Kurz") > -1) teamEntries = Team.getTeamsForCaniCrossKurz(dbCon, turnierId);
                if (cbWkDisziplin.Text.IndexOf("Cross Lang") > -1) teamEntries = Team.getTeamsForCaniCrossLang(dbCon, turnierId);

                if (cbWkDisziplin.Text.IndexOf("Jöring Sprint") > -1) teamEntries = Team.getTeamsForBikeJoeringSprint(dbCon, turnierId);
                if (cbWkDisziplin.Text.IndexOf("Jöring Kurz") > -1) teamEntries = Team.getTeamsForBikeJoeringKurz(dbCon, turnierId);
                if (cbWkDisziplin.Text.IndexOf("Jöring Lang") > -1) teamEntries = Team.getTeamsForBikeJoeringLang(dbCon, turnierId);

                if (cbWkDisziplin.Text.IndexOf("Scooter Sprint") > -1) teamEntries = Team.getTeamsForDogScooterSprint(dbCon, turnierId);
                if (cbWkDisziplin.Text.IndexOf("Scooter Kurz") > -1) teamEntries = Team.getTeamsForDogScooterKurz(dbCon, turnierId);
                if (cbWkDisziplin.Text.IndexOf("Scooter Lang") > -1) teamEntries = Team.getTeamsForDogScooterLang(dbCon, turnierId);

                // Hindernislauf, Combinations-Speed-Cup and Shorty need an exact match of the
                // whole text, unlike the substring tests above.
                if (cbWkDisziplin.Text.Equals("Hindernislauf")) teamEntries = Team.getTeamsForHl(dbCon, turnierId);
                // Squad disciplines load into csEntries and clear teamEntries, so the squad branch
                // further down is the one that fills the combo boxes. They also switch to the
                // squad manual-start button.
                if (cbWkDisziplin.Text.Equals("Combinations-Speed-Cup"))
                {
                    Team.getTeamsForCsc(dbCon, turnierId);
                    csEntries = Team.getTeamsForCsc(dbCon, turnierId);
                    btn = btnWkManuellMannschaft;
                    btnWkVkSave.Text = "Für aktuelle Mannschaft übernehmen";
                    gbWkCSC.Visible = true;
                    gbWkVkFehlerpkt.Visible = true;
                    gbWkVkSonderpkt.Visible = true;
                    btnWkFehlstart.Visible = true;
                    teamEntries = null;
                }
                if (cbWkDisziplin.Text.Equals("Shorty"))
                {
                    Team.getTeamsForShy(dbCon, turnierId);
                    csEntries = Team.getTeamsForShy(dbCon, turnierId);
                    btn = btnWkManuellMannschaft;
                    btnWkVkSave.Text = "Für aktuelle Mannschaft übernehmen";
                    btnWkFehlstart.Visible = true;
                    teamEntries = null;
                }

                // The tournament record supplies the course lengths read below.
                Turnier t = Turnier.getTurnierById(dbCon, turnierId);

                pWkLength.Visible = ((cbWkDisziplin.Text.IndexOf("Cross") > -1) || (cbWkDisziplin.Text.IndexOf("Jöring") > -1) || (cbWkDisziplin.Text.IndexOf("Scooter") > -1));

                // Kurslänge auslesen
                if ((cbWkDisziplin.Text.IndexOf("Cross") > -1) || (cbWkDisziplin.Text.IndexOf("Jöring") > -1) || (cbWkDisziplin.Text.IndexOf("Scooter") > -1))
                {
                    // length stays 0 if no Sprint, Kurz or Lang subtype matches, which falls into
                    // the under-700 warning. Example: "Cross Kurz" reads the tournament's Cc K
                    // length.
                    int length = 0;
                    // Cross
                    if ((cbWkDisziplin.Text.IndexOf("Cross") > -1) && (cbWkDisziplin.Text.IndexOf("Sprint") > -1)) length = t.getCcSLengthAttr().intValue();
                    if ((cbWkDisziplin.Text.IndexOf("Cross") > -1) && (cbWkDisziplin.Text.IndexOf("Kurz") > -1)) length = t.getCcKLengthAttr().intValue();
                    if ((cbWkDisziplin.Text.IndexOf("Cross") > -1) && (cbWkDisziplin.Text.IndexOf("Lang") > -1)) length = t.getCcLLengthAttr().intValue();
                    // Bikejoering
                    if ((cbWkDisziplin.Text.IndexOf("Jöring") > -1) && (cbWkDisziplin.Text.IndexOf("Sprint") > -1)) length = t.getBjSLengthAttr().intValue();
                    if ((cbWkDisziplin.Text.IndexOf("Jöring") > -1) && (cbWkDisziplin.Text.IndexOf("Kurz") > -1)) length = t.getBjKLengthAttr().intValue();
                    if ((cbWkDisziplin.Text.IndexOf("Jöring") > -1) && (cbWkDisziplin.Text.IndexOf("Lang") > -1)) length = t.getBjLLengthAttr().intValue();
                    // Scooter
                    if ((cbWkDisziplin.Text.IndexOf("Scooter") > -1) && (cbWkDisziplin.Text.IndexOf("Sprint") > -1)) length = t.getDsSLengthAttr().intValue();
                    if ((cbWkDisziplin.Text.IndexOf("Scooter") > -1) && (cbWkDisziplin.Text.IndexOf("Kurz") > -1)) length = t.getDsKLengthAttr().intValue();
                    if ((cbWkDisziplin.Text.IndexOf("Scooter") > -1) && (cbWkDisziplin.Text.IndexOf("Lang") > -1)) length = t.getDsLLengthAttr().intValue();

                    tbWkParcoursLength.Text = length.ToString();
                    // With a course shorter than 700, the gbWkLst group is locked and the form
                    // turns red. The user is told to enter a length, and the length box gets focus
                    // with its text selected. Otherwise the group is enabled and the form turns
                    // light green.
                    if (length < 700)
                    {
                        gbWkLst.Enabled = false;
                        this.BackColor = Color.FromArgb(192, 0, 0);
                        tbWkParcoursLength.BackColor = Color.Red;
                        System.Windows.Forms.MessageBox.Show("Bitte zuerst ein Streckenlänge eintragen.");
                        tbWkParcoursLength.Focus();
                        tbWkParcoursLength.SelectAll();
                    }
                    else
                    {
                        gbWkLst.Enabled = true;
                        this.BackColor = Color.FromArgb(192, 255, 192);
                        tbWkParcoursLength.BackColor = Color.White;
                    }
                }

                // The manual button's caption is reset before the mode-specific setup.
                btn.Text = "Start freigeben";

                // List mode hands both tables to fillDgvWkList; one of them is null depending on
                // the discipline. It hides the CSC group and locks the round selector.
                if (rbWkListModus.Checked)
                {
                    this.fillDgvWkList(teamEntries, csEntries);
                    gbWkCSC.Visible = false;
                    cbWkDurchgang.Enabled = false;
                }
                else
                {
                    // Single-entry mode: group boxes are set first and the round selector goes to
                    // its first entry.
                    setGroupBoxVisibility();
                    cbWkDurchgang.SelectedIndex = 0;

                    // Combis, Shorty
                    if ((csEntries != null) && (csEntries.Rows.Count > 0))
                    {
                        // Rows of one squad share startnr_mannschaft, so an entry is added only
                        // when the number changes from the previous row. For example, 1,1,2,2
                        // gives 1,2. A first start number of 0 equals the initial oldStart and is
                        // not added.
                        int oldStart = 0;
                        cbWkStartnrMannschaft.Items.Clear();
                        cbWkMannschaft.Items.Clear();
                        foreach (DataRow row in csEntries.Rows)
                        {
                            int startnr = System.Convert.ToInt32(row["startnr_mannschaft"].ToString());
                            if (oldStart != startnr)
                            {
                                cbWkStartnrMannschaft.Items.Add(startnr);
                                String str;
                                // The squad-name column depends on the discipline: cscmannschaft
                                // for Combinations, shymannschaft otherwise.
                                if (cbWkDisziplin.Text.IndexOf("Combinations") > -1)
                                {
                                    str = "cscmannschaft";
                                }
                                else
                                {
                                    str = "shymannschaft";
                                }
                                cbWkMannschaft.Items.Add(row[str].ToString());
                                oldStart = startnr;
                            }
                        }

                        // Start-number and squad-name lists are filled in parallel, so the same
                        // index pairs a number with its name.
                        cbWkStartnrMannschaft.SelectedIndex = 0;
                        cbWkMannschaft.SelectedIndex = cbWkStartnrMannschaft.SelectedIndex;

                        gbWkVkLaufe.Visible = true;
                        // Bonus entry is switched off for squad disciplines.
                        btnWkBonus.Enabled = false;
                        tbWkBonuspkt.Enabled = false;
                    }
                    // Teams
                    else if ((teamEntries != null) && (teamEntries.Rows.Count > 0))
                    {
                        cbWkStartNr.Items.Clear();
                        cbWkHf.Items.Clear();

                        // Each row costs one handler lookup by hundefuehrerid, giving "Nachname
                        // Vorname"; the name and start-number lists stay index-aligned.
                        foreach (DataRow row in teamEntries.Rows)
                        {
                            int hfid = System.Convert.ToInt32(row["hundefuehrerid"].ToString());
                            Hundefuehrer hf = Hundefuehrer.getHundefuehrerById(dbCon, hfid);
                            cbWkHf.Items.Add(hf.getNachnameAttr().toString() + " " + hf.getVornameAttr().toString());
                            cbWkStartNr.Items.Add(row["startnummer"].ToString());
                        }

                        cbWkStartNr.SelectedIndex = 0;
                        cbWkHf.SelectedIndex = cbWkStartNr.SelectedIndex;

                        // Disciplines without VK or DK show the Geländelauf group for Gelände,
                        // Cross, Jöring and Scooter races, and the run group for Hindernis. The
                        // Gehorsam branch below can only be reached when the text contains VK or
                        // DK.
                        if (cbWkDisziplin.Text.IndexOf("VK") == -1 && cbWkDisziplin.Text.IndexOf("DK") == -1)
                        {
                            gbWkGlLaeufe.Visible = (cbWkDisziplin.Text.IndexOf("Gelände") > -1) || (cbWkDisziplin.Text.IndexOf("Cross") > -1) || (cbWkDisziplin.Text.IndexOf("Jöring") > -1) || (cbWkDisziplin.Text.IndexOf("Scooter") > -1);
                            gbWkVkLaufe.Visible = cbWkDisziplin.Text.IndexOf("Hindernis") > -1;
                        }
                        else if (cbWkDisziplin.Text.IndexOf("Gehorsam") > -1)
                        {
                            // The Gehorsam record is chosen by VK number 1, 2 or 3 from the text.
                            // It supplies the maximum points and descriptions for the four scoring
                            // rows, whose inputs are reset to 0.
                            Gehorsam g = null;
                            if (cbWkDisziplin.Text.IndexOf("VK 1") > -1)
                            {
                                g = Gehorsam.getGehorsamForVkId(dbCon, 1);
                            }
                            if (cbWkDisziplin.Text.IndexOf("VK 2") > -1)
                            {
                                g = Gehorsam.getGehorsamForVkId(dbCon, 2);
                            }
                            if (cbWkDisziplin.Text.IndexOf("VK 3") > -1)
                            {
                                g = Gehorsam.getGehorsamForVkId(dbCon, 3);
                            }
                            btnWkGehorsam1.Text = "max " + g.getPunkte1Attr().toString() + " Pkt.";
                            btnWkGehorsam2.Text = "max " + g.getPunkte2Attr().toString() + " Pkt.";
                            btnWkGehorsam3.Text = "max " + g.getPunkte3Attr().toString() + " Pkt.";
                            btnWkGehorsam4.Text = "max " + g.getPunkte4Attr().toString() + " Pkt.";

                            lWkGehorsamDesc1.Text = g.getDesc1Attr().toString();
                            lWkGehorsamDesc2.Text = g.getDesc2Attr().toString();
                            lWkGehorsamDesc3.Text = g.getDesc3Attr().toString();
                            lWkGehorsamDesc4.Text = g.getDesc4Attr().toString();

                            tbWkGehorsam1.Text = "0";
                            tbWkGehorsam2.Text = "0";
                            tbWkGehorsam3.Text = "0";
                            tbWkGehorsam4.Text = "0";
                            btnWkGehorsamSave.Enabled = false;

                            gbWkVkLaufe.Visible = false;
                        }
                        else
                        {
                            // Other VK/DK disciplines show the run group only when neither the
                            // Geländelauf nor the CSC group is visible.
                            gbWkVkLaufe.Visible = (!gbWkGlLaeufe.Visible) && (!gbWkCSC.Visible);
                        }
                    }

                    // After any discipline change, every save and abort button starts disabled.
                    btnWkGehorsamSave.Enabled = false;
                    btnWkVkSave.Enabled = false;
                    btnWkVkAbbruch.Enabled = false;
                    btnWkGlSave.Enabled = false;
                }

                // Manual start is disabled for Gehorsam disciplines.
                btn.Enabled = (cbWkDisziplin.Text.IndexOf("Gehorsam") == -1);
                // Timing is reset: two serial commands with an 800 ms pause, then running 0 and
                // bereit false.
                if (btn.Text.Equals("Start freigeben"))
                {
                    btn.Text = "Start freigeben";
                    if (serialPort1.IsOpen)
                    {
                        serialWrite("<20 00 07 00000000>");
                        Thread.Sleep(800);
                        serialWrite("<20 00 02 00000000>");
                    }
                    running = 0;
                    bereit = false;
                    // Leistungsstufe überprüfen
                    if (lsNo >= 2)
                    {
                        this.LCD1.Text = "THS";
                    }
                    else
                    {
                        this.LCD1.Text = "THS (Simulation)";
                        simulation = true;
                    }
                    this.LCD2.Text = "";
                    // modus is set to 2 at the end of every discipline change that reaches this
                    // block.
                    modus = 2;
                }
            }
        }


    }
}
