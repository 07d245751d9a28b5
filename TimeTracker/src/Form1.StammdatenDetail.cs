/*
 * Event handlers on the main form for the master-data detail views, all working on the shared
 * database connection dbCon, the current turnierId and the form's controls. A team's discount and
 * fee checkboxes are written onto its database record. Arrow keys in the team grid step through
 * the teams. Edit checkboxes lock or unlock the handler and dog detail fields. Entering a row in
 * the handler, dog or examiner grid loads that record into the input fields; the row handlers call
 * cbEditDetails_Clicked directly so the locking matches the edit state they set. Resizing the
 * evaluation tab splits two text boxes side by side.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using DBFramework;
using LanviTix;

namespace TimeTracker
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// Looks up the team by the start number in lTeamStartnr and the current tournament, copies
        /// the checkbox states and fee text onto it, then writes it back. setStartgebuehr runs
        /// before tbTeamStartgebuehr is read, so any value it puts there is the one stored.
        /// </summary>
        private void cbTeamErmaessigt_Click(object sender, EventArgs e)
        {
                setStartgebuehr();
                // Convert.ToInt16 throws FormatException on non-numeric label text and
                // OverflowException outside -32768..32767.
                Team team = LanviTix.Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt16(this.lTeamStartnr.Text), turnierId);
                // If no team matches, nothing is changed or saved.
                if (team != null)
                {
                    int ermaessigt;
                    // The DBAttrInt flags take 1 for checked and 0 for unchecked; the same mapping
                    // is used for the three fee flags below.
                    if (this.cbTeamErmaessigt.Checked == true) ermaessigt = 1; else ermaessigt = 0;
                    ((DBAttrInt)team.getErmaessigtAttr()).setValue(ermaessigt);
                    ((DBAttrReal)team.getGebuehrAttr()).setValue(this.tbTeamStartgebuehr.Text);
                    // Mobil, Zelt and Sonstiges map in that order onto Gebuehr1, Gebuehr2 and
                    // Gebuehr3.
                    int gMobil;
                    if (cbTeamMobil.Checked == true) gMobil = 1; else gMobil = 0;
                    ((DBAttrInt)team.getGebuehr1Attr()).setValue(gMobil);
                    int gZelt;
                    if (cbTeamZelt.Checked == true) gZelt = 1; else gZelt = 0;
                    ((DBAttrInt)team.getGebuehr2Attr()).setValue(gZelt);
                    int gSonstiges;
                    if (cbTeamSonstiges.Checked == true) gSonstiges = 1; else gSonstiges = 0;
                    ((DBAttrInt)team.getGebuehr3Attr()).setValue(gSonstiges);
                    // Sync runs once, after every attribute is set, so one write carries all
                    // changes.
                    team.syncMitDB(dbCon);
                }
        }

        /// <summary>
        /// On Up or Down the binding navigator moves one item, then the double-click handler is
        /// called with this form as sender and null arguments to reload the details, and focus goes
        /// back to dgTurTeams.
        /// </summary>
        private void dgvTeamsListe_KeyUp(object sender, KeyEventArgs e)
        {
                if (e.KeyValue == (char)Keys.Up)
                {
                    this.navTeams.MovePreviousItem.PerformClick();
                    dgTurTeams_DoubleClick(this, null);
                    dgTurTeams.Focus();
                }
                if (e.KeyValue == (char)Keys.Down)
                {
                    this.navTeams.MoveNextItem.PerformClick();
                    dgTurTeams_DoubleClick(this, null);
                    dgTurTeams.Focus();
                }
        }

        /// <summary>
        /// The sender picks the group box: cbHfdEdit selects the handler box, any other sender the
        /// dog box. The sender is cast to CheckBox, so any other control as sender throws
        /// InvalidCastException.
        /// </summary>
        private void cbEditDetails_Clicked(object sender, EventArgs e)
        {
            GroupBox grpbox;
            if (sender.Equals(this.cbHfdEdit)) grpbox = this.gbHfDetail;
            else grpbox = this.gbHd;
            foreach (Control ctrl in grpbox.Controls)
            {
                // The types are taken from throwaway instances and compared exactly, so subclasses
                // of Button, Label or ListBox are not excluded.
                Button b = new Button();
                Type t = ctrl.GetType();
                Type tB = b.GetType();
                Label l = new Label();
                Type tL = l.GetType();
                ListBox lb = new ListBox();
                Type tLb = lb.GetType();


                byte hfNeu, hdNeu;

                if (this.cbHfdNeu.Checked)
                       hfNeu = 1;
                else hfNeu= 0;
                // Each Edit checkbox is enabled only while its Neu checkbox is unchecked, so
                // editing and creating exclude each other. This runs once per control and not at
                // all when the group box is empty.
                this.cbHfdEdit.Enabled = ((hfNeu > 0) ? false : true);

                if (this.cbHdNeu.Checked)
                    hdNeu = 1;
                else hdNeu = 0;
                this.cbHdEdit.Enabled = ((hdNeu > 0) ? false : true);
                // Buttons, labels and list boxes keep their current enabled state.
                if (!t.Equals(tB) && !t.Equals(tL) && !t.Equals(tLb))
                {
                    // The two Edit checkboxes themselves are not touched by this rule.
                    if (!ctrl.Name.Equals("cbHfdEdit") && !ctrl.Name.Equals("cbHdEdit"))
                    {
                        // A control ends up enabled if either Neu box is checked, or the sender is
                        // cbHfdEdit or cbHdEdit and is checked. Example: sender cbHdEdit unchecked
                        // and both Neu boxes unchecked gives disabled.
                        if (this.cbHfdNeu.Checked == false && this.cbHdNeu.Checked == false)
                        {
                            if (!((CheckBox)sender).Name.Equals("cbHfdEdit") || this.cbHfdEdit.Checked == false)
                            {
                                if (!((CheckBox)sender).Name.Equals("cbHdEdit") || this.cbHdEdit.Checked == false)
                                {
                                    ctrl.Enabled = false;
                                }
                                else ctrl.Enabled = true;
                            }
                            else ctrl.Enabled = true;
                        }
                        else ctrl.Enabled = true;
                    }

                    // When the sender is unchecked, the name, member number, chip, tattoo, LbNr
                    // and ZbNr fields are re-enabled, so they stay editable while the rest of the
                    // box is locked.
                    if (((CheckBox)sender).Checked == false)
                    {
                        if (ctrl.Name.Equals("tbHfdName") || ctrl.Name.Equals("tbHfdVorname") || ctrl.Name.Equals("tbHfdMtglNr")
                            || ctrl.Name.IndexOf("ChipNr") > -1 || ctrl.Name.IndexOf("TaetoNr") > -1 || ctrl.Name.IndexOf("LbNr") > -1
                            || ctrl.Name.Equals("tbHdName") || ctrl.Name.IndexOf("ZbNr") > -1)
                        {
                            if (!ctrl.Name.Equals("cbHfdEdit"))
                            {
                                ctrl.Enabled = true;
                                continue;
                            }
                        }
                    }
                }
            }
            if (sender.Equals(this.cbHfdEdit))
            {
                // Checked means the button saves changes; unchecked means it creates a new record.
                btnHfdSave.Text = ((CheckBox)sender).Checked ? "Änderung speichern" : "Hundefürer anlegen";
            }
            if (sender.Equals(this.cbHdEdit))
            {
                btnHdSave.Text = ((CheckBox)sender).Checked ? "Änderung speichern" : "neuen Hund anlegen";
            }
        }

        /// <summary>
        /// Fills the detail fields for whichever grid raised the event. The id labels are cleared
        /// first so a failed lookup leaves no stale id. Nothing happens unless the grid has more
        /// than one row and a selected row.
        /// </summary>
        private void dgvHfListe_RowEnter(object sender, DataGridViewCellEventArgs e)
        {


            lHdId.Text = ""; lHfId.Text = "";
            DataGridView dgv = (DataGridView)sender;
            if (dgv.Rows.Count > 1 && dgv.SelectedRows.Count > 0)
            {                
                if (sender.Equals(this.dgvHfListe))
                {
                    // Edit mode is switched off and the toggle handler called directly so the
                    // field locking follows the unchecked state.
                    if(this.cbHfdEdit.Checked == true)
                    {
                        this.cbHfdEdit.Checked = false;
                        cbEditDetails_Clicked(this.cbHfdEdit, new EventArgs());
                    }
                    String mtglNr;
                    dgv = (DataGridView)sender;
                    // The member number comes from column 1; a null cell value makes ToString
                    // throw.
                    mtglNr = dgv.SelectedRows[0].Cells[1].Value.ToString();
                    Hundefuehrer hf = LanviTix.Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, mtglNr, false);
                    if (hf != null)
                        this.lHfId.Text = hf.getHundefuehrerIdAttr().toString();
                    if (hf != null)
                        setHfdFields(this.tbHfdMtglNr, this.lbHfd, hf);
                    // After loading, editing and deleting are allowed, but saving stays off until
                    // edit mode is used.
                    this.cbHfdEdit.Enabled = true;
                    this.btnHfdDelete.Enabled = true;
                    this.btnHfdSave.Enabled = false;
                    btnHfdSave.Text = "Änderung speichern";
                    this.tbHfdName.Focus();
                    this.tbHfdName.SelectAll();
                }
                else if (sender.Equals(dgvHundeListe))
                {
                        String chipNr;
                        // Unlike the handler branch, the dog branch forces edit mode on.
                        this.cbHdEdit.Checked = true;
                        cbEditDetails_Clicked(this.cbHdEdit, new EventArgs());

                        dgv = (DataGridView)sender;
                        chipNr = dgv.SelectedRows[0].Cells[1].Value.ToString();
                        LanviTix.Hund h = LanviTix.Hund.getHundByChipNr(dbCon, chipNr);
                        if(h != null)
                        {
                            int besitzer;
                            LanviTix.Hundefuehrer hf;
                            String impfdatum;
                            String wurftag;

                            this.lHdId.Text = h.getHundeIdAttr().toString();
                            this.tbHdName.Text = ((LanviTix.Hund)h).getNameAttr().toString();
                            this.tbHdNameZusatz.Text = ((LanviTix.Hund)h).getZusatzAttr().toString();
                            this.tbHdChipNr.Text = ((LanviTix.Hund)h).getChipNrAttr().toString();
                            this.tbHdTaetoNr.Text = ((LanviTix.Hund)h).getTaetoNrAttr().toString();
                            this.tbHdZbNr.Text = ((LanviTix.Hund)h).getZbNrAttr().toString();
                            this.tbHdLbNr.Text = ((LanviTix.Hund)h).getLbNrAttr().toString();

                            // Digit-only dates are turned from year-month-day into day.month.year:
                            // "20190315" splits into 2019, 03 and 15 and becomes "15.03.2019".
                            // Text the pattern does not match is left unchanged by Replace.
                            if (Regex.Matches(((LanviTix.Hund)h).getWurftagAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)") != null)
                            {
                                this.dpHdWurftag.Text = Regex.Replace(((LanviTix.Hund)h).getWurftagAttr().toString(),
                                                                    @"(\d\d\d\d)(\d\d)(\d+)", "$3.$2.$1");
                            }
                            else
                            {
                                this.dpHdWurftag.Text = ((LanviTix.Hund)h).getWurftagAttr().toString();
                            }
                                // The masked box mirrors the converted text.
                                this.mtbHdWurftag.Text = this.dpHdWurftag.Text;
                            if (Regex.Matches(((LanviTix.Hund)h).getImpfdatumAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)") != null)
                            {
                                this.dpHdImpfdatum.Text = Regex.Replace(((LanviTix.Hund)h).getImpfdatumAttr().toString(),
                                                                    @"(\d\d\d\d)(\d\d)(\d+)", "$3.$2.$1");
                            }
                            else
                            {
                                this.dpHdImpfdatum.Text = ((LanviTix.Hund)h).getImpfdatumAttr().toString();
                            }

                            this.mtbHdImpfdatum.Text = this.dpHdImpfdatum.Text;

                            this.tbHdFarbe.Text = ((LanviTix.Hund)h).getFarbeAttr().toString();
                            this.tbHdTierarzt.Text = ((LanviTix.Hund)h).getTierarztAttr().toString();
                            this.tbHdRegNr.Text = ((LanviTix.Hund)h).getRegNrAttr().toString();
                            this.tbHdRasse.Text = ((LanviTix.Hund)h).getRasseAttr().toString();
                            // MinMax above 0 selects Maxi, otherwise Mini, so exactly one of the
                            // two is checked.
                            bool checkmaxi = ((LanviTix.Hund)h).getMinMaxAttr().intValue() > 0 ? true : false;
                            this.rbHdMaxi.Checked = checkmaxi;
                            bool checkmini = ((LanviTix.Hund)h).getMinMaxAttr().intValue() <= 0 ? true : false;
                            this.rbHdMini.Checked = checkmini;
                            // Only "r" and "h" check a gender button; any other value leaves both
                            // unchecked.
                            bool checkRüde = ((LanviTix.Hund)h).getGeschlechtAttr().toString().Equals("r") ? true : false;
                            this.rbHdRüde.Checked = checkRüde;
                            bool checkHuendin = ((LanviTix.Hund)h).getGeschlechtAttr().toString().Equals("h") ? true: false;
                            this.rbHdHuendin.Checked = checkHuendin;

                            // The owner is looked up by id; if none is found the owner fields keep
                            // their previous text.
                            besitzer = ((LanviTix.Hund)h).getBesitzerIdAttr().intValue();
                            hf = LanviTix.Hundefuehrer.getHundefuehrerById(dbCon, besitzer);

                            if ((Hundefuehrer)hf != null)
                            {
                                this.tbHdBesitzerName.Text = ((LanviTix.Hundefuehrer)hf).getNachnameAttr().toString();
                                this.tbHdBesitzerVorname.Text = ((LanviTix.Hundefuehrer)hf).getVornameAttr().toString();
                                this.tbHdBesitzerMtglNr.Text = ((LanviTix.Hundefuehrer)hf).getMitgliedsnrAttr().toString();
                            }

                            this.btnHdDelete.Enabled = true;
                            this.btnHdSave.Enabled = false;
                            this.btnHdSave.Text = "Änderung speichern";

                        }
                    // These settings sit outside the null check, so they apply even when no dog
                    // matches the chip number.
                    this.cbHdEdit.Enabled = true;
                    this.btnHdDelete.Enabled = true;
                    this.btnHdSave.Enabled = false;
                    this.btnHdSave.Text = "Änderung speichern";
                    this.tbHdName.Focus();
                    this.tbHdName.SelectAll();
                }
                else if (sender.Equals(this.dgvPrfListe))
                {
                    // Column 0 holds "Nachname, Vorname"; the text is split at the first comma and
                    // two characters are skipped for the first name: "Muster, Max" gives "Muster"
                    // and "Max". Without a comma, Substring(0, -1) throws
                    // ArgumentOutOfRangeException.
                    string prfNr = dgv.SelectedRows[0].Cells[0].Value.ToString();
                    string nachname = prfNr.Substring(0, prfNr.IndexOf(","));
                    string vorname = prfNr.Substring(prfNr.IndexOf(",") + 2);
                    Pruefer p = Pruefer.getPrueferByName(dbCon, vorname, nachname);
                    if (p != null)
                    {
                        this.tbNpNachname.Text = p.getNachnameAttr().toString();
                        this.tbNpVorname.Text = p.getVornameAttr().toString();
                        this.tbNpStrasse.Text = p.getStrasseAttr().toString();
                        this.tbNpHausnr.Text = p.getHausnrAttr().toString();
                        this.tbNpPlz.Text = p.getPlzAttr().toString();
                        this.tbNpOrt.Text = p.getOrtAttr().toString();
                        this.tbNpTel.Text = p.getTelefonAttr().toString();
                        this.tbNpPrfNr.Text = p.getKennungAttr().toString();
                        this.tbNpEmail.Text = p.getEmailAttr().toString();
                        this.btnNpCancel.Enabled = true;
                        // With gbTurnierNeu enabled the button reads as save-changes and starts
                        // disabled; otherwise it offers to take the examiner over and is enabled.
                        this.btnNpSave.Text = this.gbTurnierNeu.Enabled ? "Änderung speichern" : "Prüfer übernehmen";
                        this.btnNpSave.Enabled = this.gbTurnierNeu.Enabled == true ? false : true;
                    }
                }
            }
        }

        private void cbPrtDlgVk1_Click(object sender, EventArgs e)
        {

        }

        private void tabAuswVk_Resize(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Above the tab's minimum width the two boxes share it. The left box gets (width - 23) / 2
        /// and the right box starts at the middle with the same width: at 823 both are 400 wide and
        /// the right one starts at 411. At or below the minimum width nothing is moved.
        /// </summary>
        private void tabAuswertung_Resize(object sender, EventArgs e)
        {
            Size sz = this.tabAuswertung.MinimumSize;
            if (sz.Width < this.tabAuswertung.Width)
            {
                this.rtbAuswVkD.Width = (this.tabAuswertung.Width - 23) / 2;
                this.rtbAuswVkH.Left = this.tabAuswertung.Width / 2;
                this.rtbAuswVkH.Width = this.rtbAuswVkD.Width;
            }
        }
    }
}
