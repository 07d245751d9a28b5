/*
 * Saves a tournament from the new-tournament form and handles judge entry and judge creation for
 * that form. btnTurSave_Click reads the form controls and finds or creates the host club. It then
 * loads or creates the tournament, writes the competition flags and judge onto it, syncs it to
 * dbCon and reads it back to get turnierId. After that it refreshes the tournament selection, can
 * delete teams already entered, and can start the O.M.A import. The three judge text boxes share
 * tbNtPrfL_KeyUp and the suggestion list lbNtPrfL. btnTurnierAddPrl_Click and btnNpSave_Click pass
 * the target text box through reqTb, and gbTurnierNeu stays disabled while a judge is being
 * created.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DBFramework;
using LanviTix;
using System.Text.RegularExpressions;
using System.Data.SQLite;
using System.CodeDom;

namespace TimeTracker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Leaves the new-tournament group and shows the tournament group again without saving
        /// anything.
        /// </summary>
        private void button18_Click(object sender, EventArgs e)
        {
            gbTurnierNeu.Visible = false;
            gbTurnier.Visible = true;
        }

        /// <summary>
        /// Returns true in every path. When turnierId is below 3, it reads the tournaments of the
        /// current turnierArtId for organiser 0, sorted by turnierid descending, and takes the top
        /// row. An empty result makes dv[0] throw.
        /// </summary>
        private bool saveNewTurnierAllowed()
        {
            if (turnierId < 3)
            {
                DataView dv = new DataView(Turnier.getAllTurniereByVeranstalterIdAndTurnierArtId(dbCon, 0,turnierArtId));
                dv.Sort = "turnierid desc";
                int versionTurnierId = Convert.ToInt32(dv[0]["turnierid"].ToString());
            }

            return true;
        }

        /// <summary>
        /// Runs the whole save in order: resolve the club, load or create the tournament, copy the
        /// form into it, sync, reload it to learn its id, then refresh the UI. The steps that
        /// follow all use the turnierId set here.
        /// </summary>
        private void btnTurSave_Click(object sender, EventArgs e)
        {
            int iGanggruppe;

            Verband verband;
            Verein verein;
            Verein gastgeberVerein;
            KG kreisgruppe;
            LV landesverband;
            Turnier turnier;
            Pruefer prl;
            DataTable dt = null;

            bool l_dvg = cbNtVerband.Text.Equals("DVG");
            string tmpStr;
            string tmpStr2;
            SQLiteCommand deleteCmd = null;

            // The judge field is read as "Nachname, Vorname": commas are stripped and the first
            // word goes to tmpStr, the second to tmpStr2. Text without a space makes Split return
            // one element, and tmpStr2 is then empty.
            tmpStr2 = Regex.Replace(tbNtPrfL.Text.Split(' ').ElementAtOrDefault(1) ?? "", ",", "").Trim();
            tmpStr = Regex.Replace(tbNtPrfL.Text.Split(' ')[0], ",", "").Trim();
            // For non-DVG the Replace runs only when the text ends in digits; otherwise 0 is
            // used. Example: "KG 123" gives 123, while DVG always uses 0.
            int l_kenn = (l_dvg) ? 0 : (Regex.IsMatch(tbNtKg.Text, "^[^\\d]+(\\d+)$")) ? Convert.ToInt16(Regex.Replace(tbNtKg.Text, "^[^\\d]+(\\d+)$", "$1")) : 0;
            // The club's Kg attribute is taken from the first of these found: the Kreisgruppe
            // number, the Landesverband number, or l_kenn itself. Convert.ToInt16 throws for digit
            // runs above 32767.
            kreisgruppe = KG.getKreisgruppeByKgNr(dbCon, l_kenn);
            landesverband = LV.getLandesverbandByName(dbCon, cbNtKg.Text);
            verband = Verband.getVerbandByName(dbCon, cbNtVerband.Text);
            verein = Verein.getVereinByName(dbCon, cbNtVeranstalter.Text);
            // An unknown organiser name creates a new club record. If creation also returns null,
            // the club update is skipped and veranstalterId becomes 0.
            if (verein == null)
            {
                verein = Verein.getNeuenVerein(dbCon, cbNtVeranstalter.Text);
            }
            if (verein != null)
            {
                // Verein kgNr setzen
                verein.getKgAttr().setValue((kreisgruppe != null) ? kreisgruppe.getKgNrAttr().toString() : ((landesverband != null) ? landesverband.getLvNrAttr().toString() : l_kenn.ToString()));
                verein.getVerbandAttr().setValue((verband != null) ? verband.getVerbandAttr().toString() : "");
                verein.syncMitDB(dbCon);
            }
            // The club is looked up again after syncMitDB, so a club created just above is read
            // back from the database with its id.
            gastgeberVerein = Verein.getVereinByName(dbCon, cbNtVeranstalter.Text);
            this.veranstalterId = (gastgeberVerein != null) ? gastgeberVerein.getVereinIdAttr().intValue() : 0;
            prl = Pruefer.getPrueferByName(dbCon, tmpStr2, tmpStr);
            // Every tournament saved here gets art 3, and this value is also the one written to
            // the record and used for the lookups by name.
            turnierArtId = 3;

            // A turnierId of 0 or below means a new tournament; an existing id whose record is
            // gone is handled as new as well.
            turnier = (turnierId <= 0) ? null : Turnier.getTurnierById(dbCon, turnierId);
            if (turnier == null)
            {
                if (!this.saveNewTurnierAllowed())
                {
                    return;
                }
                // The date regex reorders three digit groups a.b.c into cba with no separators and
                // no zero padding; the dots in the pattern match any character.
                turnier = Turnier.getNeuesTurnier(dbCon, tbNtBez.Text, Regex.Replace(tbNtDatum.Text, "(\\d+).(\\d+).(\\d+)", "$3$2$1"), this.veranstalterId, this.turnierArtId);
                // When creation returns null, a tournament with the same name, organiser and art
                // is reused. If none exists, the handler ends with nothing saved.
                if (turnier == null)
                {
                    turnier = Turnier.getTurnierByNameVeranstalterIdAndturnierArtId(this.dbCon, tbNtBez.Text, this.veranstalterId, this.turnierArtId);
                    if (turnier == null)
                    {
                        return;
                    }
                }
            }

            turnier.getCscAttr().setValue((cbNtCsc.Checked)? 1: 0);
            // Each team-entry checkbox is enabled only when the matching competition is ticked on
            // the tournament, so teams can be entered only for offered competitions.
            cbNTeamCSC.Enabled = (cbNtCsc.Checked) ? true : false;
            cbNTeamG1.Enabled = (cbNtG1.Checked) ? true : false;
            cbNTeamG2.Enabled = (cbNtG2.Checked) ? true : false;
            cbNTeamG5.Enabled = (cbNtG5.Checked) ? true : false;
            cbNTeamHL.Enabled = (cbNtHl.Checked) ? true : false;
            cbNTeamQSC.Enabled = (cbNtQsc.Checked) ? true : false;
            cbNTeamSHY.Enabled = (cbNtShy.Checked) ? true : false;
            // neue Bezeichnungen 2020
            cbNTeamVK1.Enabled = (cbNtVk1.Checked) ? true : false;
            cbNTeamVK2.Enabled = (cbNtVk2.Checked) ? true : false;
            cbNTeamVK3.Enabled = (cbNtVk3.Checked) ? true : false;
            cbNTeamSVk.Enabled = (cbNtSVk.Checked) ? true : false;
            cbNTeamPVk1.Enabled = (cbNtPVK1.Checked) ? true : false;
            cbNTeamPVk2.Enabled = (cbNtPVK2.Checked) ? true : false;
            cbNTeamPVk3.Enabled = (cbNtPVK3.Checked) ? true : false;
            cbNTeamCCS.Enabled = (cbNtCCS.Checked) ? true : false;
            cbNTeamCCK.Enabled = (cbNtCCK.Checked) ? true : false;
            cbNTeamCCL.Enabled = (cbNtCCL.Checked) ? true : false;
            cbNTeamBJS.Enabled = (cbNtBJS.Checked) ? true : false;
            cbNTeamBJK.Enabled = (cbNtBJK.Checked) ? true : false;
            cbNTeamBJL.Enabled = (cbNtBJL.Checked) ? true : false;
            cbNTeamDSS.Enabled = (cbNtDSS.Checked) ? true : false;
            cbNTeamDSK.Enabled = (cbNtDSK.Checked) ? true : false;
            cbNTeamDSL.Enabled = (cbNtDSL.Checked) ? true : false;
            cbNTeamVoA.Enabled = (cbNtVoA.Checked) ? true : false;
            cbNTeamVoB.Enabled = (cbNtVoB.Checked) ? true : false;
            cbNTeamDK1.Enabled = (cbNtDk1.Checked) ? true : false;
            cbNTeamDK2.Enabled = (cbNtDk2.Checked) ? true : false;
            cbNTeamDK3.Enabled = (cbNtDk3.Checked) ? true : false;
            cbNTeamPDK1.Enabled = (cbNtPDk1.Checked) ? true : false;
            cbNTeamPDK2.Enabled = (cbNtPDk2.Checked) ? true : false;
            cbNTeamPDK3.Enabled = (cbNtPDk3.Checked) ? true : false;

            turnier.getTurnierArtIdAttr().setValue(this.turnierArtId);
            turnier.getCscKoAttr().setValue(0);

            turnier.getGl1Attr().setValue(((cbNtG1.Checked) ? 1 : 0));
            turnier.getGl2Attr().setValue(((cbNtG2.Checked) ? 1 : 0));
            turnier.getGl5Attr().setValue(((cbNtG5.Checked) ? 1 : 0));
            turnier.getHlAttr().setValue(((cbNtHl.Checked) ? 1 : 0));
            turnier.getLr1Attr().setValue(tbNtLr1.Text);
            turnier.getLr2Attr().setValue(tbNtLr2.Text);
            turnier.getQscAttr().setValue(((cbNtQsc.Checked) ? 1 : 0));
            turnier.getShyAttr().setValue(((cbNtShy.Checked) ? 1 : 0));
            turnier.getShyKoAttr().setValue(0);
            turnier.getVeranstalterIdAttr().setValue((gastgeberVerein!=null)?gastgeberVerein.getVereinIdAttr().intValue():0);
            turnier.getVeranstaltungsortAttr().setValue(tbNtOrt.Text);
            turnier.getVk1Attr().setValue((cbNtVk1.Checked) ? 1 : 0);
            turnier.getVk2Attr().setValue((cbNtVk2.Checked) ? 1 : 0);
            turnier.getVk3Attr().setValue((cbNtVk3.Checked) ? 1 : 0);
            turnier.getSVkAttr().setValue((cbNtSVk.Checked) ? 1 : 0);
            turnier.getPVk1Attr().setValue((cbNtPVK1.Checked) ? 1 : 0);
            turnier.getPVk2Attr().setValue((cbNtPVK2.Checked) ? 1 : 0);
            turnier.getPVk3Attr().setValue((cbNtPVK3.Checked) ? 1 : 0);
            // The CC, BJ and DS groups each pack three checkboxes into a bitmask: S=1, K=2, L=4.
            // Example: S and L ticked give 1 | 4 = 5, and none ticked gives 0.
            iGanggruppe = 0;
            iGanggruppe = (cbNtCCS.Checked) ? 1 : iGanggruppe;
            iGanggruppe = (cbNtCCK.Checked) ? iGanggruppe | 2 : iGanggruppe;
            iGanggruppe = (cbNtCCL.Checked) ? iGanggruppe | 4 : iGanggruppe;
            turnier.getCcAttr().setValue(iGanggruppe);

            iGanggruppe = 0;
            iGanggruppe = (cbNtBJS.Checked) ? 1 : iGanggruppe;
            iGanggruppe = (cbNtBJK.Checked) ? iGanggruppe | 2 : iGanggruppe;
            iGanggruppe = (cbNtBJL.Checked) ? iGanggruppe | 4 : iGanggruppe;
            turnier.getBjAttr().setValue(iGanggruppe);

            iGanggruppe = 0;
            iGanggruppe = (cbNtDSS.Checked) ? 1 : iGanggruppe;
            iGanggruppe = (cbNtDSK.Checked) ? iGanggruppe | 2 : iGanggruppe;
            iGanggruppe = (cbNtDSL.Checked) ? iGanggruppe | 4 : iGanggruppe;
            turnier.getDsAttr().setValue(iGanggruppe);

            turnier.getVoAAttr().setValue((cbNtVoA.Checked) ? 1 : 0);
            turnier.getVoBAttr().setValue((cbNtVoB.Checked) ? 1 : 0);
            turnier.getDk1Attr().setValue((cbNtDk1.Checked) ? 1 : 0);
            turnier.getDk2Attr().setValue((cbNtDk2.Checked) ? 1 : 0);
            turnier.getDk3Attr().setValue((cbNtDk3.Checked) ? 1 : 0);
            turnier.getPDk1Attr().setValue((cbNtPDk1.Checked) ? 1 : 0);
            turnier.getPDk2Attr().setValue((cbNtPDk2.Checked) ? 1 : 0);
            turnier.getPDk3Attr().setValue((cbNtPDk3.Checked) ? 1 : 0);
            turnier.getBezeichnungAttr().setValue(tbNtBez.Text);
            turnier.getDatumAttr().setValue(Regex.Replace(tbNtDatum.Text, "(\\d+).(\\d+).(\\d+)", "$3$2$1"));
            // If no judge matched the name, the judge id already on the record is left unchanged.
            if (prl != null)
            {
                turnier.getPrueferIdAttr().setValue(prl.getPrueferIdAttr().intValue());
            }
            turnier.syncMitDB(dbCon);
            // After the sync, the record is fetched again by name, organiser and art, so turnierId
            // also holds a valid id for a newly inserted tournament.
            turnier = Turnier.getTurnierByNameVeranstalterIdAndturnierArtId(this.dbCon, tbNtBez.Text, this.veranstalterId, this.turnierArtId);
            this.turnierId = turnier.getTurnierIdAttr().intValue();

            clearAllTeamFields(sender);

            gbTurnierNeu.Visible = false;
            gbTeams.Visible = true;
            gbTurnier.Visible = true;

            // The navigation handler runs before the combobox is rebound, and the selection below
            // is made on the fresh data source.
            this.buttonNavigation_Click(this.btnTurnier, new System.EventArgs());
            // Arguments 0 and 0 fetch the list for the combobox. The loop selects the first row
            // whose bezeichnung equals the form name; without a match the selection stays where
            // the binding left it.
            DataTable tTurnierListe = LanviTix.Turnier.getAllTurniereByVeranstalterIdAndTurnierArtId(dbCon, 0, 0);
            cbTurnierAuswahl.DataSource = tTurnierListe;
            int i = 0;
            foreach (DataRow dRow in tTurnierListe.Rows)
            {
                if (dRow["bezeichnung"].ToString().Equals(tbNtBez.Text))
                {
                    cbTurnierAuswahl.SelectedIndex = i;
                    break;
                }
                i++;
            }

            // Any exception while reading or deleting teams is caught and ignored, and the handler
            // goes on to reload the team view.
            try
            {
                dt = LanviTix.Team.getTeamsByTurnierId(dbCon, "startnummer", turnierId);
                if ((dt.Rows.Count > 0) && MessageBox.Show("Zu diesem Turnier sind bereits Teams gemeldet. Sollen die Teams gelöscht werden?",
                        "O.M.A Import", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The delete runs on sqlCon, not dbCon, and removes every team row of this
                    // turnierId only after the user answers Yes.
                    deleteCmd = sqlCon.CreateCommand();
                    sqlCon.Open();
                    deleteCmd.CommandText = "delete from 'team' where turnierid=" + turnierId.ToString() + ";";
                    deleteCmd.ExecuteNonQuery();
                    sqlCon.Close();
                }
            }
            catch (Exception)
            {
            }

            // Called directly with null event args so the team view reloads for the selected
            // tournament after a possible delete.
            cbTurnierAuswahl_SelectedIndexChanged(sender, null);
            tabControlTurnier.SelectTab("tabStammTeams");
            // Selects the fee option with rbExtrasTurnierGebuehren as sender before the import
            // question is shown.
            this.rbTeamErmaessigt_Click(this.rbExtrasTurnierGebuehren, null);

            if (MessageBox.Show("Wollen Sie jetzt die Teilnehmer aus O.M.A importieren?",
                    "O.M.A Import", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.importOMA();
            }
        }

        /// <summary>
        /// Autocomplete for the judge box and both Lr boxes; all three share lbNtPrfL, which is
        /// moved under whichever box raised the event. Empty text leaves the list unchanged. The
        /// database is queried on every key release, even for navigation keys.
        /// </summary>
        private void tbNtPrfL_KeyUp(object sender, KeyEventArgs e)
        {
            lastSender = sender;
            ListBox lb = lbNtPrfL;
            TextBox tb = (TextBox)sender;
            if (!tb.Text.Equals(""))
            {
                lb.Width = tb.Width;
                // Places the list 22 pixels below the text box, at the same width.
                lb.Location = new Point(tb.Location.X, tb.Location.Y + 22);
                if (sender.Equals(tbNtPrfL) ||
                    sender.Equals(tbNtLr1) ||
                    sender.Equals(tbNtLr2))
                {
                    DataTable dt = new DataTable();
                    dt = Pruefer.getAllPrueferByName(dbCon, "", tb.Text);             
                    if (e.KeyValue == 38 && lb.SelectedIndex > 0) // Pfeil auf
                    {
                        lb.SelectedIndex = lb.SelectedIndex - 1;
                        // Arrow keys copy the newly selected list entry into the text box, which
                        // is then used as the name on the next keystroke.
                        tb.Text = lb.GetItemText(lb.SelectedItem);
                    }
                    else if (e.KeyValue == 40 && lb.Items.Count > lb.SelectedIndex + 1) // Pfeil nieder
                    {
                        lb.SelectedIndex = lb.SelectedIndex + 1;
                        tb.Text = lb.GetItemText(lb.SelectedItem);
                    }
                    else if (e.KeyValue == 27) // ESC
                    {
                        lb.Visible = false;
                        tb.Text = "";
                    }
                    else if (e.KeyValue == 13) // Return-Taste
                    {
                        lb.Visible = false;
                        tb.Text = lb.GetItemText(lb.SelectedItem ?? "");
                        // This entry hands off to the judge tab. Disabling gbTurnierNeu marks that
                        // a judge is being created for this form, which btnNpSave_Click checks.
                        if (tb.Text.Equals("Neuen Prüfer anlegen"))
                        {
                            gbTurnierNeu.Enabled = false;
                            tabControlStamm.SelectTab("tabStammPrfLtg");
                        }
                    }
                    else
                    {
                        // Any other key rebuilds the list: a blank entry, the create entry, then
                        // matches as "Nachname Vorname". btnTurSave_Click takes the first word as
                        // the last name, so this form and "Nachname, Vorname" are both read.
                        lb.Items.Clear();
                        lb.Items.Add("");
                        lb.Items.Add("Neuen Prüfer anlegen");
                        foreach (DataRow row in dt.Rows)
                        {
                            lb.Items.Add(row["nachname"].ToString() + " " + row["vorname"].ToString());
                        }
                        // Preselects the first match at index 2, or the blank entry at index 1
                        // when there are no matches.
                        int index = (dt.Rows.Count > 0) ? 2 : 1;
                        lb.SelectedIndex = index;
                        // Height is 15 pixels per match plus room for the two fixed entries,
                        // capped at 124. Example: 3 matches give 3*15+34 = 79; 7 matches give
                        // (7+2)*15 = 135 > 120, so 124.
                        lb.Height = ((dt.Rows.Count + 2) * 15 > 120) ? 124 : dt.Rows.Count * 15 + 34;
                        lb.Visible = true;
                    }
                }
                // Runs after each non-empty key release for all three boxes, with the text box as
                // sender.
                this.cbNtG2_Click(sender, new System.EventArgs());
            }
        }
        private void lbNtPrfL_Click(object sender, EventArgs e)
        {
            // A click writes the entry to tbNtPrfL even when the list was opened from an Lr box.
            tbNtPrfL.Text = lbNtPrfL.GetItemText(lbNtPrfL.SelectedItem ?? "");
            lbNtPrfL.Visible = false;
        }

        /// <summary>
        /// Fills the list on every visibility change, but only adds judges (name plus ", " and
        /// place) while the group is visible. When it is hidden, only the two fixed entries remain.
        /// </summary>
        private void gbTurnierNeu_VisibleChanged(object sender, EventArgs e)
        {
            DataTable dt = new DataTable();
            string temp = "";
            // Empty first and last names are passed to fetch the full judge list.
            dt = Pruefer.getAllPrueferByName(dbCon, temp, temp);
            lbNtPrfL.Items.Clear();
            lbNtPrfL.Items.Add("");
            lbNtPrfL.Items.Add("Neuen Pruefer anlegen");
            if (gbTurnierNeu.Visible)
            {
                foreach (DataRow row in dt.Rows)
                {
                    lbNtPrfL.Items.Add(row["nachname"].ToString() + " " + row["vorname"].ToString() + ", " + row["ort"].ToString());
                }
            }
        }

        /// <summary>
        /// Picks the box that will receive the new judge from the clicked button, and falls back to
        /// the judge box for any other sender. It stores that box in reqTb and switches to the
        /// master-data judge tab.
        /// </summary>
        private void btnTurnierAddPrl_Click(object sender, EventArgs e)
        {
            TextBox tb;
            if (sender.Equals(btnTurnierAddLr1))
            {
                tb = tbNtLr1;
            }
            else if (sender.Equals(btnTurnierAddLr2))
            {
                tb = tbNtLr2;
            }
            else
            {
                tb = tbNtPrfL;
            }
            reqTb = tb;
            gbTeams.Visible = false;
            gbNewPrfl.Visible = true;
            // Disabling the tournament group is the signal btnNpSave_Click uses to write the new
            // name back and return to this form.
            gbTurnierNeu.Enabled = false;
            panelMainStammdaten.Visible = true;
            panelMainTurnier.Visible = false;
            tabControlStamm.SelectTab("tabStammPrfLtg");
        }

        /// <summary>
        /// Creates the judge, or if creation returns null, loads an existing judge with that first
        /// and last name. If neither works, it returns without changes.
        /// </summary>
        private void btnNpSave_Click(object sender, EventArgs e)
        {
            Pruefer pruefer = Pruefer.getNeuenPruefer(dbCon, tbNpVorname.Text, tbNpNachname.Text);
            if (pruefer == null)
            {
                pruefer = Pruefer.getPrueferByName(this.dbCon, this.tbNpVorname.Text, this.tbNpNachname.Text);
                if (pruefer == null)
                {
                    return;
                }
            }
            pruefer.getStrasseAttr().setValue(tbNpStrasse.Text);
            pruefer.getHausnrAttr().setValue(tbNpHausnr.Text);
            pruefer.getPlzAttr().setValue(tbNpPlz.Text);
            pruefer.getOrtAttr().setValue(tbNpOrt.Text);
            pruefer.getKennungAttr().setValue(tbNpPrfNr.Text);
            pruefer.getEmailAttr().setValue(tbNpEmail.Text);
            pruefer.getTelefonAttr().setValue(tbNpTel.Text);
            // Contact fields are written only after the record exists, then stored with syncMitDB
            // and shown again in the judge grid.
            pruefer.syncMitDB(dbCon);
            btnNpSave.Enabled = false;
            btnNpCancel.Enabled = true;
            fillHdDataGrid(dgvPrfListe);
            clearFields(gbNewPrfl);
            btnNpSave.Text = "Prüfer anlegen";
            btnNpSave.Enabled = false;
            // Only runs when the tournament form sent the user here. It writes "Nachname, Vorname"
            // into reqTb, and that text is split on the space when the tournament is saved.
            if (!gbTurnierNeu.Enabled)
            {
                this.reqTb.Text = pruefer.getNachnameAttr().toString() + ", " + pruefer.getVornameAttr().toString(); ;
                // Address and place labels belong to the judge only, so they are not updated when
                // an Lr box requested the new judge.
                if (this.reqTb.Equals(this.tbNtPrfL))
                {
                    this.lTurPrfAdr.Text = pruefer.getStrasseAttr().toString();
                    this.lTurPrfOrt.Text = pruefer.getOrtAttr().toString();
                }
                gbTurnierNeu.Enabled = true;
                gbTeams.Visible = true;
                panelMainTurnier.Visible = true;
                panelMainStammdaten.Visible = false;
                this.cbNtG2_Click(tbNtKg, null);
            }
        }
    }
}
