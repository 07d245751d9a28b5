/*
 * Handles team entry on the main form: a dog-name box with a suggestion list, filling dog fields
 * from the database, the vaccination check, and start-number and squad-number bookkeeping for a
 * tournament. The dog-name handler queries dogs and teams through dbCon for the current turnierId,
 * fills the dog fields and hands off to setTeamFields, btnTeamNew_Click and clearAllTeamFields.
 * Other handlers enable the save and edit buttons once the required text fields and at least one
 * class checkbox are set. The team group enables each class checkbox from the stored tournament
 * flags. The teambuilder handler works out free start numbers and CSC and SHY squad numbers, and
 * writes squad numbers back with syncMitDB. Shared form state (lastSender, startNrChanged, today,
 * lTeamStartnr as the previous start number) links these handlers, so the order in which events
 * fire matters.
 */
using System;
using System.Data;
using System.Drawing;
using System.Media;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DBFramework;
using LanviTix;

namespace TimeTracker
{
    public partial class Form1 : Form
    {
        #region DataManipulation

        /// <summary>
        /// Runs on every key release in the dog-name box. Navigation keys move through lbTeam,
        /// Return resolves the highlighted suggestion to a dog and team, and any other key rebuilds
        /// the suggestion list from the current field texts.
        /// </summary>
        private void tbHundName_KeyUp(object sender, KeyEventArgs e)
        {
            // Records the control that raised the event in the shared lastSender field before
            // anything else happens.
            lastSender = sender;
            Hund hund = null;

            // clear old team data when user starts typing again
            if (btnTeamRemove.Enabled == true || btnTeamEdit.Enabled == true || !tbHundName.Text.Equals(""))
            { clearAllTeamFields(sender); }

            // The start-number combo text must parse as an integer when it is not empty; an empty
            // text means no team is looked up.
            Team team = (!cbTeamStartnr.Text.Equals("")) ? Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbTeamStartnr.Text), turnierId) : null;

            if (team != null)
            {
                // When a team is found, hund is set here to that team's dog. The Return branch
                // below keeps this dog if the selected suggestion carries none of the known
                // labels.
                int hundId = team.getHundeIdAttr().intValue();
                hund = Hund.getHundById(dbCon, hundId);

                // Editing is offered when the typed name differs from the name stored for the
                // team's dog.
                if (hund != null && !hund.getNameAttr().toString().Equals(tbHundName.Text))
                {
                    btnTeamEdit.Enabled = true;
                }
            }

            // The dog list is queried on every key release, including arrow and Esc keys, but only
            // the suggestion branch at the end reads it.
            DataTable hundeliste = Hund.getHundeListe(dbCon, tbHundName.Text, tbHundChipnr.Text, "", tbHundZbNr.Text, "");

            // Up arrow
            if (e.KeyValue == 38 && lbTeam.SelectedIndex > 0)
            {
                // Moves the highlight up only when it is not already on the first entry.
                lbTeam.SelectedIndex -= 1;
                lbTeam.Text = lbTeam.GetItemText(lbTeam.SelectedItem ?? "");
            }
            // Down arrow
            else if (e.KeyValue == 40 && lbTeam.Items.Count > lbTeam.SelectedIndex + 1)
            {
                // Moves down only while an entry below the current one exists, so the index never
                // runs past Items.Count - 1.
                lbTeam.SelectedIndex += 1;
                lbTeam.Text = lbTeam.GetItemText(lbTeam.SelectedItem ?? "");
            }
            // Key Esc
            else if (e.KeyValue == 27)
            {
                lbTeam.Visible = false;
                lbTeam.Text = "";
            }
            // Key Return
            else if (e.KeyValue == 13)
            {
                lbTeam.Visible = false;
                // An empty string stands in for no selection, so none of the label searches below
                // match.
                string hundItem = lbTeam.GetItemText(lbTeam.SelectedItem ?? "");

                string hundStr;
                // The labels match those added in the suggestion branch. The offset equals the
                // label length, 11 characters for ", Chip-Nr: ", so "Bella, Chip-Nr: 123" yields
                // "123".
                if (hundItem.IndexOf(", Chip-Nr: ") > -1)
                {
                    hundStr = hundItem.Substring(hundItem.IndexOf(", Chip-Nr: ") + 11).Trim();
                    hund = Hund.getHundByChipNr(dbCon, hundStr);
                }
                else if (hundItem.IndexOf(", Täto-Nr: ") > -1)
                {
                    hundStr = hundItem.Substring(hundItem.IndexOf(", Täto-Nr: ") + 11).Trim();
                    hund = Hund.getHundByTaetoNr(dbCon, hundStr);
                }
                else if (hundItem.IndexOf(", ZB-Nr: ") > -1)
                {
                    // ", ZB-Nr: " and ", LB-Nr: " are 9 characters long, hence the shorter offset.
                    hundStr = hundItem.Substring(hundItem.IndexOf(", ZB-Nr: ") + 9).Trim();
                    hund = Hund.getHundByZbNr(dbCon, hundStr);
                }
                else if (hundItem.IndexOf(", LB-Nr: ") > -1)
                {
                    hundStr = hundItem.Substring(hundItem.IndexOf(", LB-Nr: ") + 9).Trim();
                    hund = Hund.getHundByLbNr(dbCon, hundStr);
                }

                // With no dog resolved, the user may start a new team. The return that follows
                // stops processing in either case, so no dog fields are filled without a dog.
                if ((hund == null) && (MessageBox.Show("Der Hund wurde nicht in der Datenbank gefunden. Wollen Sie ein neues Team mit diesem Hund erstellen?", "", MessageBoxButtons.YesNo) == DialogResult.Yes))
                {
                    btnTeamNew_Click(btnTeamNew, null);

                    // After a new team is started, the handler is looked up by member number and
                    // its team in this tournament is fetched.
                    Hundefuehrer hf = (!tbHfMtglnr.Equals("")) ? Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHfMtglnr.Text) : null;
                    int hfid = (hf != null) ? hf.getHundefuehrerIdAttr().intValue() : 0;

                    if (hf != null)
                        team = Team.getTeamByHfAndTurnierId(dbCon, hfid, turnierId);
                }

                //fill the fields with new values

                if (hund == null)
                    return;

                tbHundName.Text = hund.getNameAttr().toString();
                // The chip field shows the chip number only for chip-labelled entries. Tattoo, ZB
                // and LB entries all put the tattoo number there.
                tbHundChipnr.Text = (hundItem.IndexOf(", Chip-Nr: ") > -1) ? hund.getChipNrAttr().toString() : hund.getTaetoNrAttr().toString();
                // The ZB field falls back to the LB number when the dog has no ZB number.
                tbHundZbNr.Text = (hund.getZbNrAttr().toString().Equals("")) ? hund.getLbNrAttr().toString() : hund.getZbNrAttr().toString();

                // The replacement turns a run of seven or more digits such as "20190315" into
                // "15.03.2019". Text without such a run, like an already dotted date, passes
                // through unchanged.
                lHundWurftag.Text = (Regex.Matches(hund.getWurftagAttr().toString(), "^\\d+$") != null) ? Regex.Replace(hund.getWurftagAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)", "$3.$2.$1") : hund.getWurftagAttr().toString();
                mtbHundImpfdatum.Text = (Regex.Matches(hund.getImpfdatumAttr().toString(), "^\\d+$") != null) ? Regex.Replace(hund.getImpfdatumAttr().toString(), @"(\d\d\d\d)(\d\d)(\d+)", "$3.$2.$1") : hund.getImpfdatumAttr().toString();

                // Gender code "r" checks the male button and "h" the female one; any other code
                // leaves both unchecked.
                rbHundRuede.Checked = (hund.getGeschlechtAttr().toString().Equals("r") ? true : false);
                rbHundHuendin.Checked = (hund.getGeschlechtAttr().toString().Equals("h") ? true : false);
                // A nonzero MinMax value selects Maxi and zero selects Mini, so 1 gives Maxi and 0
                // gives Mini.
                rbHundMaxi.Checked = ((hund.getMinMaxAttr().intValue() != 0) ? true : false);
                rbHundMini.Checked = ((hund.getMinMaxAttr().intValue() <= 0) ? true : false);

                // fehlender Impfpass
                Color color = Color.Black;
                // The colour is reset to black first so that a previous red warning does not carry
                // over to a dog whose date is valid.
                mtbHundImpfdatum.ForeColor = color;
                // An empty date short-circuits before DateTime.Parse. Otherwise the text is parsed
                // with the current culture and compared against the form's today value, so a date
                // before today counts as expired.
                if (mtbHundImpfdatum.Text.Equals("") || DateTime.Compare(DateTime.Parse(mtbHundImpfdatum.Text), today) < 0)
                {
                    Color alarm = Color.Red;
                    mtbHundImpfdatum.ForeColor = alarm;

                    // Five different system sounds play in a row as an audible warning for a
                    // missing or expired vaccination.
                    SystemSounds.Question.Play();
                    SystemSounds.Exclamation.Play();
                    SystemSounds.Hand.Play();
                    SystemSounds.Asterisk.Play();
                    SystemSounds.Beep.Play();
                }

                // With no team found by start number, the team is looked up by dog. The handler
                // comes from that team, or else from the typed member number, and the team fields
                // are filled when a team exists.
                if (team == null)
                {
                    team = (hund != null) ? Team.getTeamByHundeAndTurnierId(dbCon, hund.getHundeIdAttr().intValue(), turnierId) : null;
                    Hundefuehrer hf = (team != null) ? Hundefuehrer.getHundefuehrerById(dbCon, team.getHundefuehrerIdAttr().intValue()) : null;
                    hf = ((hf == null) && !tbHfMtglnr.Text.Equals("")) ? Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHfMtglnr.Text) : hf;
                    int id = (hf != null) ? hf.getHundefuehrerIdAttr().intValue() : 0;

                    if (team != null)
                    { setTeamFields(team); }

                }
                else
                {
                    int hfid = team.getHundefuehrerIdAttr().intValue();
                }

                // A missing team, or a team that belongs to a different dog, prompts for a new
                // team. When the team already matches this dog the handler ends here.
                if ((team == null) ||
                    (hund.getHundeIdAttr().intValue() != team.getHundeIdAttr().intValue()))
                {
                    DialogResult dialogResult = MessageBox.Show("Dieser Hund ist noch keinem Team zugeordnet. Wollen Sie ein neues Team erstellen?", "", MessageBoxButtons.YesNo);
                    if (dialogResult == DialogResult.Yes)
                    {
                        btnTeamNew_Click(btnTeamNew, null);

                        Hundefuehrer hf = (!tbHfMtglnr.Equals("")) ? Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHfMtglnr.Text) : null;
                        int hfid = (hf != null) ? hf.getHundefuehrerIdAttr().intValue() : 0;

                        if (hf != null)
                            team = Team.getTeamByHfAndTurnierId(dbCon, hfid, turnierId);
                    }
                }
                else
                    return;

                // Toggling the selection needs at least two entries in the start-number combo,
                // because SelectedIndex 1 must exist.
                if (team != null)
                {
                    btnTeamEdit.Enabled = true;
                    cbTeamStartnr.SelectedIndex = 1; // hack: changed text for two startnumbers picked on a team. startnummer won't be changed properly without it.
                    cbTeamStartnr.SelectedIndex = 0;
                }
            }
            else
            {
                // Search for suggestions while writing
                lbTeam.Items.Clear();
                // Suggestions appear only when the name or chip box has text and the query
                // returned rows.
                if (hundeliste != null && hundeliste.Rows.Count > 0 && (!tbHundName.Text.Equals("") || !tbHundChipnr.Text.Equals("")))
                {
                    foreach (DataRow row in hundeliste.Rows)
                    {
                        // Each row is labelled with its first non-empty identifier, in the order
                        // chip, tattoo, ZB, LB. Rows with none of these get no entry.
                        if (!row["chipnr"].ToString().Equals(""))
                            lbTeam.Items.Add(row["name"].ToString() + ", Chip-Nr: " + row["chipnr"].ToString());
                        else if (!row["taetonr"].ToString().Equals(""))
                            lbTeam.Items.Add(row["name"].ToString() + ", Täto-Nr: " + row["taetonr"].ToString());
                        else if (!row["zbnr"].ToString().Equals(""))
                            lbTeam.Items.Add(row["name"].ToString() + ", ZB-Nr: " + row["zbnr"].ToString());
                        else if (!row["lbnr"].ToString().Equals(""))
                            lbTeam.Items.Add(row["name"].ToString() + ", LB-Nr: " + row["lbnr"].ToString());
                    }

                    lbTeam.SelectedIndex = 0;
                    Point pt = new Point(328, 64);
                    lbTeam.Location = pt;
                    lbTeam.Width = 290;
                    // Each row takes 15 px plus 4 px of border, capped at 124 px once the rows
                    // need more than 120 px. For example, 3 rows give 49 px and 9 rows give 124
                    // px.
                    lbTeam.Height = (hundeliste.Rows.Count * 15 > 120) ? 124 : hundeliste.Rows.Count * 15 + 4;
                    lbTeam.Visible = true;
                }
                else
                    lbTeam.Visible = false;
            }
        }

        /// <summary>
        /// Enables the tournament save button only when all six header fields hold text and at
        /// least one class checkbox is checked, unless the new-start-number option is already
        /// checked.
        /// </summary>
        private void cbNtG2_Click(object sender, EventArgs e)
        {
            bool abort = true;

            // nt_changed stays true only if every one of the six text fields is non-empty. A
            // single empty field turns it false.
            bool nt_changed = true;
            nt_changed = (cbNtVerband.Text != "") ? nt_changed : false;
            nt_changed = (tbNtKg.Text != "") ? nt_changed : false;
            nt_changed = (cbNtVeranstalter.Text != "") ? nt_changed : false;
            nt_changed = (tbNtOrt.Text != "") ? nt_changed : false;
            nt_changed = (tbNtBez.Text != "") ? nt_changed : false;
            nt_changed = (tbNtPrfL.Text != "") ? nt_changed : false;

            // Because && binds tighter than ||, this reads as "no class checked, or some header
            // field empty".
            if (cbNtG1.Checked == false && cbNtG2.Checked == false && cbNtG5.Checked == false &&
                cbNtVk1.Checked == false && cbNtVk2.Checked == false && cbNtVk3.Checked == false &&
                cbNtPVK1.Checked == false && cbNtPVK2.Checked == false && cbNtPVK3.Checked == false &&
                cbNtSVk.Checked == false && cbNtCCS.Checked == false && cbNtCCK.Checked == false &&
                cbNtCCL.Checked == false && cbNtDSS.Checked == false && cbNtDSK.Checked == false &&
                cbNtDSL.Checked == false && cbNtBJS.Checked == false && cbNtBJK.Checked == false &&
                cbNtBJL.Checked == false && cbNtDk1.Checked == false && cbNtDk2.Checked == false &&
                cbNtDk3.Checked == false && cbNtPDk1.Checked == false && cbNtPDk2.Checked == false &&
                cbNtPDk3.Checked == false && cbNtCsc.Checked == false && cbNtQsc.Checked == false &&
                cbNtVoA.Checked == false && cbNtShy.Checked == false && cbNtHl.Checked == false &&
                cbNtVoB.Checked == false && cbNtSVk.Checked == false || nt_changed != abort)
            {
                if (!cbNtNewStartNr.Checked)
                {
                    btnTurSave.Enabled = false;
                    cbNtNewStartNr.Visible = false;
                    return;
                }
            }

            btnTurSave.Enabled = true;

            // The new-start-number option is offered only when the first team by start position
            // already has a positive start number.
            DataTable teams = Team.getTeamsByTurnierId(dbCon, "startposition", turnierId);
            if (teams.Rows.Count > 0 && (Convert.ToInt16(teams.Rows[0]["startnummer"].ToString()) > 0))
                cbNtNewStartNr.Visible = true;
            else
                cbNtNewStartNr.Visible = false;
        }

        /// <summary>
        /// lTeamStartnr holds the start number shown before this change. It is compared with the
        /// new combo text and then overwritten with it.
        /// </summary>
        private void cbTeamStartnr_TextChanged(object sender, EventArgs e)
        {
            Team team = (!lTeamStartnr.Text.Equals("")) ? Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(lTeamStartnr.Text), turnierId) : null;

            // For example, with the label at "12" and the combo changed to "15", the team with
            // number 12 gets start number and start position 15, and startNrChanged records "12".
            // A member number must be entered for this to happen.
            if (team != null && !lTeamStartnr.Text.Equals(cbTeamStartnr.Text) && (!tbHfMtglnr.Text.Equals("")))
            {
                btnTeamEdit.Enabled = true;
                team.getStartnrAttr().setValue(cbTeamStartnr.Text);
                team.getStartPosAttr().setValue(cbTeamStartnr.Text);
                startNrChanged = lTeamStartnr.Text;
            }
            lTeamStartnr.Text = cbTeamStartnr.Text;
        }
        #endregion

        #region Admin-Edit
        /// <summary>
        /// Runs on both showing and hiding the group, but only showing it does anything. It loads
        /// the tournament selected by name, organiser and tournament type, and enables each class
        /// checkbox whose flag is set.
        /// </summary>
        private void gbTeams_VisibleChanged(object sender, EventArgs e)
        {
            if (gbTeams.Visible == true)
            {
                Turnier turnier = Turnier.getTurnierByNameVeranstalterIdAndturnierArtId(dbCon, cbTurnierAuswahl.Text, veranstalterId, turnierArtId);

                // Single classes are enabled only when their flag equals exactly 1.
                bool gl1 = (turnier.getGl1Attr().intValue() == 1) ? true : false;
                cbNTeamG1.Enabled = gl1;

                bool gl2 = (turnier.getGl2Attr().intValue() == 1) ? true : false;
                cbNTeamG2.Enabled = gl2;

                bool gl5 = (turnier.getGl5Attr().intValue() == 1) ? true : false;
                cbNTeamG5.Enabled = gl5;

                bool vk1 = (turnier.getVk1Attr().intValue() == 1) ? true : false;
                cbNTeamVK1.Enabled = vk1;

                bool vk2 = (turnier.getVk2Attr().intValue() == 1) ? true : false;
                cbNTeamVK2.Enabled = vk2;

                bool vk3 = (turnier.getVk3Attr().intValue() == 1) ? true : false;
                cbNTeamVK3.Enabled = vk3;

                bool sVk = (turnier.getSVkAttr().intValue() == 1) ? true : false;
                cbNTeamSVk.Enabled = sVk;

                bool pVk1 = (turnier.getPVk1Attr().intValue() == 1) ? true : false;
                cbNTeamPVk1.Enabled = pVk1;

                bool pVk2 = (turnier.getPVk2Attr().intValue() == 1) ? true : false;
                cbNTeamPVk2.Enabled = pVk2;

                bool pVk3 = (turnier.getPVk3Attr().intValue() == 1) ? true : false;
                cbNTeamPVk3.Enabled = pVk3;

                // CC, BJ and DS are bit fields: bit 0 is S, bit 1 is K and bit 2 is L. For
                // example, cc = 5 (binary 101) enables S and L but not K.
                bool ccS = (turnier.getCcAttr().intValue() & 1) != 0;
                cbNTeamCCS.Enabled = ccS;

                bool ccK = ((turnier.getCcAttr().intValue() >> 1) & 1) != 0;
                cbNTeamCCK.Enabled = ccK;

                bool ccL = ((turnier.getCcAttr().intValue() >> 2) & 1) != 0;
                cbNTeamCCL.Enabled = ccL;

                bool bjS = (turnier.getBjAttr().intValue() & 1) != 0;
                cbNTeamBJS.Enabled = bjS;

                bool bjK = ((turnier.getBjAttr().intValue() >> 1) & 1) != 0;
                cbNTeamBJK.Enabled = bjK;

                bool bjL = ((turnier.getBjAttr().intValue() >> 2) & 1) != 0;
                cbNTeamBJL.Enabled = bjL;

                bool dsS = (turnier.getDsAttr().intValue() & 1) != 0;
                cbNTeamDSS.Enabled = dsS;

                bool dsK = ((turnier.getDsAttr().intValue() >> 1) & 1) != 0;
                cbNTeamDSK.Enabled = dsK;

                bool dsL = ((turnier.getDsAttr().intValue() >> 2) & 1) != 0;
                cbNTeamDSL.Enabled = dsL;

                bool voA = (turnier.getVoAAttr().intValue() == 1) ? true : false;
                cbNTeamVoA.Enabled = voA;

                bool voB = (turnier.getVoBAttr().intValue() == 1) ? true : false;
                cbNTeamVoB.Enabled = voB;

                bool csc = (turnier.getCscAttr().intValue() == 1) ? true : false;
                cbNTeamCSC.Enabled = csc;

                bool qsc = (turnier.getQscAttr().intValue() == 1) ? true : false;
                cbNTeamQSC.Enabled = qsc;

                bool shy = (turnier.getShyAttr().intValue() == 1) ? true : false;
                cbNTeamSHY.Enabled = shy;

                bool hl = (turnier.getHlAttr().intValue() == 1) ? true : false;
                cbNTeamHL.Enabled = hl;
            }
        }
        #endregion

        #region Admintool

        /// <summary>
        /// Decides whether the team editor's data is complete enough to allow editing. On the way
        /// it computes the next free start number and assigns squad start numbers for CSC and SHY
        /// teams, writing some of them to the database.
        /// </summary>
        private void teambuilder_KeyUp(object sender, KeyEventArgs e)
        {
            bool abort = true;

            Team teamSave = null;

            if (!cbTeamStartnr.Text.Equals(""))
            {
                // teamSave is the team currently shown by start number; later branches may store
                // its squad number or delete it.
                teamSave = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbTeamStartnr.Text), turnierId);
            }

            // An existing team combined with a sender whose ToString does not contain "Form1" only
            // enables editing. Key events from the form itself run the full check below.
            if ((teamSave != null) && sender.ToString().IndexOf("Form1") == -1)
                btnTeamEdit.Enabled = true;
            else
            {
                // Bit 0 of the tournament's printed flag shows the "provisional" labels for CSC
                // and SHY.
                bool printed = (Turnier.getTurnierById(dbCon, turnierId).getPrintedAttr().intValue() & 1) != 0;
                lCscVorlaeufig.Visible = printed;
                lShyVorlaeufig.Visible = printed;

                bool teambuilder_changed = true;
                // fields_filled is true only when all six handler and dog fields are non-empty.
                // teambuilder_changed can afterwards be cleared by the checkbox and squad checks.
                teambuilder_changed = (tbHfNachname.Text != "") ? teambuilder_changed : false;
                teambuilder_changed = (tbHfVorname.Text != "") ? teambuilder_changed : false;
                teambuilder_changed = (tbHfMtglnr.Text != "") ? teambuilder_changed : false;
                teambuilder_changed = (lHfVerein.Text != "") ? teambuilder_changed : false;
                teambuilder_changed = (tbHundName.Text != "") ? teambuilder_changed : false;
                teambuilder_changed = (tbHundChipnr.Text != "") ? teambuilder_changed : false;
                bool fields_filled = teambuilder_changed;

                if (cbNTeamG1.Checked == false && cbNTeamG2.Checked == false && cbNTeamG5.Checked == false &&
                    cbNTeamVK1.Checked == false && cbNTeamVK2.Checked == false && cbNTeamVK3.Checked == false &&
                    cbNTeamPVk1.Checked == false && cbNTeamPVk2.Checked == false && cbNTeamPVk3.Checked == false &&
                    cbNTeamVoA.Checked == false && cbNTeamSVk.Checked == false && cbNTeamDK1.Checked == false &&
                    cbNTeamDK2.Checked == false && cbNTeamDK3.Checked == false && cbNTeamCSC.Checked == false &&
                    cbNTeamVoB.Checked == false && cbNTeamCCS.Checked == false && cbNTeamCCK.Checked == false &&
                    cbNTeamCCL.Checked == false && cbNTeamSHY.Checked == false && cbNTeamQSC.Checked == false &&
                    cbNTeamBJS.Checked == false && cbNTeamBJK.Checked == false && cbNTeamBJL.Checked == false &&
                    cbNTeamHL.Checked == false && cbNTeamPDK1.Checked == false && cbNTeamDSS.Checked == false &&
                    cbNTeamDSK.Checked == false && cbNTeamDSL.Checked == false && cbNTeamPDK2.Checked == false &&
                    cbNTeamPDK3.Checked == false)
                    teambuilder_changed = false;

                // Teams come sorted by start number descending, so the first row holds the highest
                // start number, or 0 when there are none.
                DataTable teams = Team.getTeamsByTurnierId(dbCon, "startnummer desc", turnierId);
                DataRow teamrow = (teams.Rows.Count > 0) ? teams.Rows[0] : null;
                Int32 max_stnr = (teamrow != null) ? Convert.ToInt32(teamrow["startnummer"].ToString()) : 0;
                // The arithmetic rounds the highest number up to the next multiple of ten and adds
                // twenty more. For example, 23 gives given 20, free 7 and next 40; 30 gives next
                // 50; and no teams give next 20.
                Int32 given_stnr = max_stnr / 10 * 10; // Startnummer von der schon vergeben wurde
                Int32 free_stnr;
                if ((max_stnr - given_stnr) != 0)
                    free_stnr = given_stnr - max_stnr + 10;
                else
                    free_stnr = 10;
                Int32 next_stnr = max_stnr + free_stnr + 10; // alle Teams dazwischen sind frei

                Int32 new_startnr = 0;
                Int32 start_nr_mannschaft = 0;

                // Because the view is sorted descending, the first positive row yields the highest
                // squad number in use, or 0 when none is set.
                DataView teamlist = new DataView(teams);
                teamlist.RowFilter = "startnr_mannschaft > 0";
                teamlist.Sort = "startnr_mannschaft desc, cscmannschaft, shymannschaft";
                foreach (DataRowView row in teamlist)
                {
                    if (Convert.ToInt32(row["startnr_mannschaft"]) > start_nr_mannschaft)
                    {
                        start_nr_mannschaft = Convert.ToInt32(row["startnr_mannschaft"]);
                        break;
                    }
                }

                if (cbNTeamCSC.Checked)
                {
                    // A CSC squad needs a squad name and one of the three sections; otherwise the
                    // team is not treated as complete.
                    if (!tbTeamCscMannschaft.Text.Equals("") && (rbTeamCscSek1.Checked || rbTeamCscSek2.Checked || rbTeamCscSek3.Checked))
                    {
                        DataView teamcsc = new DataView(Team.getTeamsForCsc(dbCon, turnierId));
                        string csc_mannschaft = tbTeamCscMannschaft.Text;
                        // The squad name is placed inside single quotes in the filter expression,
                        // so only teams of exactly this squad remain.
                        teamcsc.RowFilter = "cscmannschaft='" + csc_mannschaft + "'";
                        teamcsc.Sort = "startnr_mannschaft desc, cscmannschaft, shymannschaft";
                        if (teamcsc.Count > 0)
                        {
                            // An existing squad reuses its first positive squad number, which
                            // becomes both new_startnr and next_stnr.
                            foreach (DataRowView row in teamcsc)
                            {
                                if (!row["startnr_mannschaft"].ToString().Equals(""))
                                    new_startnr = Convert.ToInt32(row["startnr_mannschaft"].ToString());

                                if (new_startnr > 0)
                                {
                                    next_stnr = new_startnr;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // A squad name not seen yet gets the next squad number after the
                            // highest in use, stored on the shown team right away.
                            start_nr_mannschaft = start_nr_mannschaft + 1;
                            if (teamSave != null)
                            {
                                teamSave.getStartNrMannschaftAttr().setValue(start_nr_mannschaft);
                                teamSave.syncMitDB(dbCon);
                            }
                        }

                        foreach (DataRowView row in teamcsc)
                        {
                            Int32 startnummer = Convert.ToInt32(row["startnummer"].ToString());
                            Int32 startnummer_mannschaft = Convert.ToInt32(row["startnr_mannschaft"]);
                            Team t = Team.getTeamByStartnummerAndTurnierId(dbCon, startnummer, turnierId);
                        }
                    }
                    else
                        teambuilder_changed = false;
                }

                if (cbNTeamSHY.Checked)
                {
                    // Squad numbers are converted to Int16 here, so they must fit that range.
                    DataTable cschy = Team.getTeamsForCsc(dbCon, turnierId);
                    foreach (DataRow row in cschy.Rows)
                    {
                        // next_stnr is raised to the highest squad start number so SHY squads are
                        // numbered after all CSC squads.
                        if (Convert.ToInt16((row["startnr_mannschaft"]).ToString()) > next_stnr)
                            next_stnr = Convert.ToInt16((row["startnr_mannschaft"]).ToString());
                    }
                    // A SHY squad needs a squad name and section 1 or 2. The loop below rewrites
                    // the squad number of every SHY team in the tournament.
                    if (!tbTeamShyMannschaft.Text.Equals("") && (rbTeamShySek1.Checked || rbTeamShySek2.Checked))
                    {
                        DataTable shyteams = Team.getTeamsForShy(dbCon, turnierId);
                        foreach (DataRow row in shyteams.Rows)
                        {
                            Int32 startnummer;
                            Int32 startnummer_mannschaft;
                            Int32 shysection;
                            // The start number is read from the fifth column by position, so this
                            // depends on the column order of the getTeamsForShy result.
                            startnummer = Convert.ToInt32(row.ItemArray[4].ToString());
                            startnummer_mannschaft = Convert.ToInt32(row["startnr_mannschaft"].ToString());
                            shysection = 1;

                            Team t = Team.getTeamByStartnummerAndTurnierId(dbCon, startnummer, turnierId);

                            // Each team in section 1 opens a new squad number, and the rows that
                            // follow share it. For example, starting at 40 with sections 1, 2, 1,
                            // 2 gives 41, 41, 42, 42.
                            if (t.getShySectionAttr().intValue() == 1)                            
                                next_stnr = next_stnr + 1;

                            t.getStartNrMannschaftAttr().setValue(next_stnr);
                            t.syncMitDB(dbCon);

                            // Assigning SHY squads resets the completeness flag to the text-field
                            // check alone, which overrides the earlier no-checkbox result.
                            teambuilder_changed = fields_filled;
                        }
                    }
                    else
                        teambuilder_changed = false;
                }

                if (teambuilder_changed == abort)
                {
                    // The dog is looked up by chip number, or by ZB number when the chip box is
                    // empty.
                    Hundefuehrer hf = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHfMtglnr.Text, false);
                    Hund hund = Hund.getHundByIdentNr(dbCon, (!tbHundChipnr.Text.Equals("")) ? tbHundChipnr.Text : tbHundZbNr.Text);

                    // A handler or dog not (yet) stored leaves the team as it is; an exception
                    // while looking the team up is treated as an incomplete team, and the team
                    // found by start number is deleted from the tournament.
                    try
                    {
                        if (hf != null && hund != null)
                        {
                            int hfid = hf.getHundefuehrerIdAttr().intValue();
                            int hundeid = hund.getHundeIdAttr().intValue();
                            Team team = null;
                            team = Team.getTeamByHundefuehrerHundeAndTurnierId(dbCon, hfid, hundeid, turnierId);
                            if (team != null)
                            {
                                btnTeamRemove.Enabled = true;
                                // A squad number found for an existing CSC squad takes precedence
                                // over the squad number stored on the team.
                                lCscStartNo.Text = (new_startnr > 0) ? new_startnr.ToString() : team.getStartNrMannschaftAttr().toString();
                                lShyStartNo.Text = (new_startnr > 0) ? new_startnr.ToString() : team.getStartNrMannschaftAttr().toString();
                            }
                        }
                        btnTeamEdit.Enabled = true;
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show("Team ist unvollständig und wird daher aus dem Turnier entfernt!", "Warnung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        if (teamSave != null)
                        {
                            teamSave.loeschen();
                            teamSave.syncMitDB(dbCon);
                        }
                    }
                }
                else
                {
                    // Incomplete input keeps editing disabled.
                    btnTeamEdit.Enabled = false;
                }
            }
        }
        #endregion

        private void cbRunThsTurnier_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void cbRunThsWk_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void btnRunThsFertig_Click(object sender, EventArgs e)
        {
        }

        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
        }


        private void tbRunThsGehorsamPkt_TextChanged(object sender, EventArgs e)
        {
        }
    }
}
