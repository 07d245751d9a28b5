/*
 * Saves the team editor's input for one event. The save handler resolves or creates the handler
 * and dog records first, then finds, creates or updates the team row that links them to turnierId,
 * and ends with separate syncs for the CSC and SHY section data. Before any handler or dog id is
 * used, that record is read back from the database. The handlers share the form fields team, hf,
 * hd, dbCon, sqlCon and cmd. Because team is cached, the start-number and CSC/SHY handlers look it
 * up by start number only while it is still null.
 */
using System;
using System.Windows.Forms;

using DBFramework;
using LanviTix;

namespace TimeTracker
{
    public partial class TeamEdit : Form
    {
        /// <summary>
        /// Handles the save button in a fixed order: handler, then dog, then team, then the CSC and
        /// SHY sections. Each later step depends on ids stored by the earlier ones. The form closes
        /// only when both the handler and the dog can be read back.
        /// </summary>
        private void btnTeamSave_Click(object sender, EventArgs e)
        {
            Exception                         _dbE      = null;
            String                            _hfName   = "";
            String                            _hData    = "";
            String                            _alter    = "";

            // A team whose id is below 1 is synced first, before its stored handler id and team id
            // are used further down.
            if (team != null && team.getTeamIdAttr().intValue() < 1)
                team.syncMitDB(dbCon);

            // With the edit box ticked, the handler is reloaded by the id stored on the team, and
            // the text fields are ignored for the lookup.
            Hundefuehrer _hfd = null;
            if (team != null && cbHfdEdit.Checked)
                _hfd          = Hundefuehrer.getHundefuehrerById(dbCon, team.getHundefuehrerIdAttr().intValue());
            if (_hfd == null)
            {
                // Fallback chain when the team gives no handler. It tries the preloaded hf, then
                // getNeuenHundefuehrer from the name and member-number fields, then a lookup by
                // member number, then a lookup by name. The first non-null result wins.
                _hfd          = hf!=null?hf:Hundefuehrer.getNeuenHundefuehrer(dbCon, tbHfdVorname.Text, tbHfdName.Text, tbHfdMtglNr.Text);
                if (_hfd == null)
                {
                    _hfd      = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHfdMtglNr.Text);
                    if (_hfd == null)
                        _hfd  = Hundefuehrer.getHundefuehrerByName(dbCon, tbHfdName.Text, tbHfdVorname.Text, false);
                }
            }
            // Whichever handler was resolved is handed to saveNewHf. If every step returned null,
            // this is skipped.
            if (_hfd != null)
                saveNewHf(_hfd);

            // The ident number is the first non-empty field in the order chip, Taeto, Lb, Zb. For
            // example, with an empty chip field and Taeto "123", the result is "123". If all four
            // are empty, the result is the empty Zb text.
            String _hIdentNr = tbHdChipNr.Text.Equals("") ? (tbHdTaetoNr.Text.Equals("") ? (tbHdLbNr.Text.Equals("") ? tbHdZbNr.Text : tbHdLbNr.Text) : tbHdTaetoNr.Text) : tbHdChipNr.Text;

            Hund _hd          = null;
            // Same resolution as for the handler. The team's stored dog id is used when its edit
            // box is ticked; otherwise hd, getNeuenHund, or a lookup by the ident number from
            // above.
            if (team != null && cbHdEdit.Checked)
                _hd           = Hund.getHundById(dbCon, team.getHundeIdAttr().intValue());
            if (_hd == null)
            {
                _hd           = hd!=null?hd:Hund.getNeuenHund(dbCon, tbHdName.Text, tbHdChipNr.Text, tbHdTaetoNr.Text, tbHdLbNr.Text, tbHdZbNr.Text);
                if (_hd == null)
                    _hd       = Hund.getHundByIdentNr(dbCon, _hIdentNr);
            }
            if (_hd != null)
                saveNewHund(_hd);

            // Both records are read again after the saves, by member number and ident number. The
            // ids written to the team therefore come from the stored rows, not from the objects
            // resolved above.
            Hundefuehrer      _hfdx   = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHfdMtglNr.Text);
            Hund              _hdx    = Hund.getHundByIdentNr(dbCon, _hIdentNr);

            // When either lookup fails, nothing more is saved and the form stays open with no
            // message.
            if (_hfdx != null && _hdx != null)
            {
                team                  = Team.getTeamByHundefuehrerHundeAndTurnierId(dbCon, _hfdx.getHundefuehrerIdAttr().intValue(), _hdx.getHundeIdAttr().intValue(), this.turnierId) ?? team;
                // Only an existing team row, either the one found for this handler, dog and event or
                // the team being edited, is rewritten directly.
                // It is matched by handler, team and event id.
                if (team != null && _hfdx.getHundefuehrerIdAttr().intValue() > 0 && _hdx.getHundeIdAttr().intValue() > 0)
                {
                    try
                    {
                        _hfName       = _hfdx.getVornameAttr().toString() + " " +
                                        _hfdx.getNachnameAttr().toString() + "\r\n" +
                                        _hfdx.getVereinAttr().toString();
                        _hData        = _hdx.getNameAttr().toString() + "\r\n" +
                                        _hdx.getRasseAttr().toString();
                        _alter        = _hfdx.getGeburtstagAttr().toString();

                        // The connection is opened just for this one UPDATE and closed after it.
                        // If it throws, the catch shows the connection string, query text and
                        // exception, and the method then carries on with the object-level updates
                        // below.
                        cmd           = sqlCon.CreateCommand();
                        sqlCon.Open();

                        cmd.CommandText = "Update team set hundefuehrerid="+_hfdx.getHundefuehrerIdAttr().toString()+", hundeid="+_hdx.getHundeIdAttr().toString()+
                                          " where hundefuehrerid="+team.getHundefuehrerIdAttr().toString()+" AND teamid="+
                                          team.getTeamIdAttr().toString()+" AND turnierid="+team.getTurnierIdAttr().toString()+";";
                        cmd.ExecuteNonQuery();

                        sqlCon.Close();
                    }
                    catch (Exception dbE)
                    {
                        _dbE          = dbE;
                        MessageBox.Show("Fehler beim Schreiben in Datenbank "+cmd.Connection.ConnectionString+"\r\n"+
                                        "Query: "+cmd.CommandText+"\r\n"+_dbE.ToString());
                    }
                }

                int akC       = _hfdx != null ? _hfdx.getHundefuehrerIdAttr().intValue() : 0;
                // getAltersklasse is passed the handler id, and its result only picks the hurdle
                // value further down.
                int _akl      = getAltersklasse(akC);

                // This lookup runs only when no team was found or being edited. If it finds one
                // while both "new" boxes are ticked, the user is told the team is already
                // registered and Close is called.
                if (team == null &&
                    (team      = Team.getTeamByHundefuehrerHundeAndTurnierId(dbCon, _hfdx.getHundefuehrerIdAttr().intValue(),
                                                                            _hdx.getHundeIdAttr().intValue(),
                                                                            this.turnierId)) != null)
                {
                    if (this.cbHfdNeu.Checked && this.cbHdNeu.Checked)
                    {
                        MessageBox.Show("Dieses Team ist bereits für das Turnier gemeldet.\r\nDer Vorgang wird abgebrochen", "Team zu Turnier melden", MessageBoxButtons.OK);
                        this.Close();
                    }
                }
                if (team == null)
                {
                    // A new team is created for this event with the re-read handler and dog ids
                    // only when no existing one was found.
                    team        = Team.getNeuesTeam(dbCon, turnierId,
                                                    _hfdx.getHundefuehrerIdAttr().intValue(), _hdx.getHundeIdAttr().intValue());
                }
                if (team != null)
                {
                    // Class values 2 to 4 give 40, and any other value gives 30. For example, _akl
                    // 3 stores 40 and _akl 1 stores 30.
                    int akH     = (_akl >= 2 && _akl <= 4) ? 40 : 30;
                    team.getTurnierIdAttr().setValue(this.turnierId);
                    // Start number and start position both come from the label. An empty label
                    // gives 1; otherwise Convert.ToInt16 needs the label to hold a number in Int16
                    // range.
                    team.getStartnrAttr().setValue(lTeamStartnr.Text.Equals("")?1:Convert.ToInt16(lTeamStartnr.Text));
                    team.getStartPosAttr().setValue(lTeamStartnr.Text.Equals("")?1:Convert.ToInt16(lTeamStartnr.Text));
                    // When both CSC and SHY are ticked, the SHY number is written second and is
                    // the one kept.
                    if (cbNTeamCSC.Checked)
                        team.getStartNrMannschaftAttr().setValue(Convert.ToInt16(lCscStartNo.Text));
                    if (cbNTeamSHY.Checked)
                        team.getStartNrMannschaftAttr().setValue(Convert.ToInt16(lShyStartNo.Text));
                    team.getHundefuehrerIdAttr().setValue(_hfdx.getHundefuehrerIdAttr().intValue());
                    team.getHundeIdAttr().setValue(_hdx.getHundeIdAttr().intValue());
                    team.getAkHuerdeAttr().setValue(akH);
                    // Each of these single flags stores 1 when its checkbox is ticked and 0
                    // otherwise.
                    team.getGl1Attr().setValue(cbNTeamG1.Checked?1:0);
                    team.getGl1Attr().setValue(cbNTeamG1.Checked?1:0);
                    team.getGl2Attr().setValue(cbNTeamG2.Checked?1:0);
                    team.getGl5Attr().setValue(cbNTeamG5.Checked?1:0);
                    team.getVk1Attr().setValue(cbNTeamVK1.Checked?1:0);
                    team.getVk2Attr().setValue(cbNTeamVK2.Checked?1:0);
                    team.getVk3Attr().setValue(cbNTeamVK3.Checked?1:0);
                    team.getSVkAttr().setValue(cbNTeamSVK.Checked?1:0);
                    team.getPVk1Attr().setValue(cbNTeamPVK1.Checked?1:0);
                    team.getPVk2Attr().setValue(cbNTeamPVK2.Checked?1:0);
                    team.getPVk3Attr().setValue(cbNTeamPVK3.Checked?1:0);

                    // CC, BJ and DS each pack three checkboxes into bits 0x1, 0x2 and 0x4. Setting
                    // a box ORs its bit in; clearing it ANDs with the other two bits, which also
                    // drops any bit above 0x4. Example: CC 5 with S unticked gives 5&6=4, then K
                    // ticked gives 4|2=6, then L ticked gives 6|4=6.
                    team.getCcAttr().setValue(( cbNTeamCCS.Checked)?(team.getCcAttr().intValue()|0x1):(team.getCcAttr().intValue()&0x6));
                    team.getCcAttr().setValue(( cbNTeamCCK.Checked)?(team.getCcAttr().intValue()|0x2):(team.getCcAttr().intValue()&0x5));
                    team.getCcAttr().setValue(( cbNTeamCCL.Checked)?(team.getCcAttr().intValue()|0x4):(team.getCcAttr().intValue()&0x3));

                    team.getBjAttr().setValue(( cbNTeamBJS.Checked)?(team.getBjAttr().intValue()|0x1):(team.getBjAttr().intValue()&0x6));
                    team.getBjAttr().setValue(( cbNTeamBJK.Checked)?(team.getBjAttr().intValue()|0x2):(team.getBjAttr().intValue()&0x5));
                    team.getBjAttr().setValue(( cbNTeamBJL.Checked)?(team.getBjAttr().intValue()|0x4):(team.getBjAttr().intValue()&0x3));

                    team.getDsAttr().setValue(( cbNTeamDSS.Checked)?(team.getDsAttr().intValue()|0x1):(team.getDsAttr().intValue()&0x6));
                    team.getDsAttr().setValue(( cbNTeamDSK.Checked)?(team.getDsAttr().intValue()|0x2):(team.getDsAttr().intValue()&0x5));
                    team.getDsAttr().setValue(( cbNTeamDSL.Checked)?(team.getDsAttr().intValue()|0x4):(team.getDsAttr().intValue()&0x3));

                    // Same 1/0 mapping as the flags above, covering the remaining checkboxes up to
                    // the fee fields.
                    team.getVoAAttr().setValue(cbNTeamVOA.Checked?1:0);
                    team.getVoBAttr().setValue(cbNTeamVOB.Checked?1:0);
                    team.getDk1Attr().setValue(cbNTeamDK1.Checked?1:0);
                    team.getDk2Attr().setValue(cbNTeamDK2.Checked?1:0);
                    team.getDk3Attr().setValue(cbNTeamDK3.Checked?1:0);
                    team.getPDk1Attr().setValue(cbNTeamPDK1.Checked?1:0);
                    team.getPDk2Attr().setValue(cbNTeamPDK2.Checked?1:0);
                    team.getPDk3Attr().setValue(cbNTeamPDK3.Checked?1:0);

                    team.getCscAttr().setValue(cbNTeamCSC.Checked?1:0);
                    team.getShyAttr().setValue(cbNTeamSHY.Checked?1:0);
                    team.getQscAttr().setValue(cbNTeamQSC.Checked?1:0);
                    team.getHlAttr().setValue(cbNTeamHL.Checked?1:0);

                    team.getBezahltAttr().setValue(cbTeamBezahlt.Checked?1:0);
                    team.getErmaessigtAttr().setValue(cbTeamErmaessigt.Checked?1:0);
                    team.getGebuehr1Attr().setValue(cbTeamMobil.Checked?1:0);
                    team.getGebuehr2Attr().setValue(cbTeamZelt.Checked?1:0);
                    team.getGebuehr3Attr().setValue(cbTeamSonstiges.Checked?1:0);

                    // This first sync stores all flags and numbers. The section data below is
                    // written by further syncs on the re-read team.
                    team.syncMitDB(dbCon);

                    // After the sync the team is read back by start number and event, so the
                    // section updates below work on the stored row. With an empty label the synced
                    // team itself is kept.
                    team        = lTeamStartnr.Text.Equals("") ? team : Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt16(lTeamStartnr.Text), this.turnierId);

                    // CSC branch. Stores the CSC start number, team name, and section 1, 2 or 3,
                    // or -1 when no section radio button is checked.
                    if (cbNTeamCSC.Checked)
                    {
                        team.getStartNrMannschaftAttr().setValue(Convert.ToInt32(lCscStartNo.Text));
                        team.getCscMannschaftAttr().setValue(tbTeamCscMannschaft.Text);
                        team.getCscSectionAttr().setValue(rbTeamCscSek1.Checked?1:(rbTeamCscSek2.Checked?2:(rbTeamCscSek3.Checked?3:-1)));
                        team.syncMitDB(dbCon);
                    }
                    else
                    {
                        // The shared start number is reset to 0 only when SHY is also unticked, so
                        // a SHY number set earlier survives. The CSC name and section are cleared
                        // either way.
                        if (!cbNTeamCSC.Checked && !cbNTeamSHY.Checked)
                            team.getStartNrMannschaftAttr().setValue(0);
                        team.getCscMannschaftAttr().setValue("");
                        team.getCscSectionAttr().setValue(0);
                        team.syncMitDB(dbCon);
                    }

                    // SHY runs after CSC, so when both are ticked the SHY start number is the one
                    // left stored. Its section is 1, 2 or -1 when neither radio button is checked.
                    if (cbNTeamSHY.Checked)
                    {
                        team.getStartNrMannschaftAttr().setValue(Convert.ToInt32(lShyStartNo.Text));
                        team.getShyMannschaftAttr().setValue(tbTeamShyMannschaft.Text);
                        team.getShySectionAttr().setValue(rbTeamShySek1.Checked?1:(rbTeamShySek2.Checked?2:-1));
                        team.syncMitDB(dbCon);
                    }
                    else
                    {
                        // Mirrors the CSC reset. The start number goes to 0 only when neither
                        // section is ticked, and the SHY name and section are always cleared.
                        if (!cbNTeamSHY.Checked && !cbNTeamCSC.Checked)
                            team.getStartNrMannschaftAttr().setValue(0);
                        team.getShyMannschaftAttr().setValue("");
                        team.getShySectionAttr().setValue(0);
                        team.syncMitDB(dbCon);
                    }
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Passes the handler name field with its detail group, and the dog name field with its
        /// group, to clearFields, then closes without saving.
        /// </summary>
        private void btnTeamCancel_Click(object sender, EventArgs e)
        {
            clearFields(tbHfdName, gbHfDetail);
            clearFields(tbHdName, gbHd);
            Close();
        }

        private void cbHdNotMes_CheckedChanged(object sender, EventArgs e)
        {
            // Only acts when the dog is marked new. It builds the ident number with the same chip,
            // Taeto, Lb, Zb priority as the save handler.
            if (cbHdNeu.Checked)
            {
                String  _Ident  = tbHdChipNr.Text.Equals("") ? (tbHdTaetoNr.Text.Equals("") ? (tbHdLbNr.Text.Equals("") ? tbHdZbNr.Text : tbHdLbNr.Text) : tbHdTaetoNr.Text) : tbHdChipNr.Text;
                Hund    _dawg    = Hund.getHundByIdentNr(dbCon, _Ident);
            }
        }

        private void cbTeamStartnr_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Copies the chosen start number into the label that the save handler reads, then
            // rechecks the inputs with checkFieldsComplete.
            this.lTeamStartnr.Text = cbTeamStartnr.Text;
            checkFieldsComplete();
        }
        private void cbTeamStartnr_TextChanged(object sender, EventArgs e)
        {
            // The cached team is kept. Only when it is null and the label is not empty is it
            // looked up by the label's start number and this event.
            team = team!= null?team: lTeamStartnr.Text.Equals("") ? null : Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(lTeamStartnr.Text), this.turnierId);
            if (team != null && !lTeamStartnr.Text.Equals(cbTeamStartnr.Text)  && 
                                !tbHfdMtglNr.Text.Equals(""))
            {
                // With a known team, a filled member number and a label differing from the combo
                // text, a selected item is written into the team's start number and position in
                // memory. The label is then left unchanged. Typed text that matches no item goes
                // to the label instead.
                if (cbTeamStartnr.SelectedIndex > -1)
                {
                    team.getStartnrAttr().setValue(cbTeamStartnr.Items[cbTeamStartnr.SelectedIndex].ToString());
                    team.getStartPosAttr().setValue(cbTeamStartnr.Items[cbTeamStartnr.SelectedIndex].ToString());
                }
                else
                    lTeamStartnr.Text = cbTeamStartnr.Text;
            }
            else
                lTeamStartnr.Text = cbTeamStartnr.Text;
        }

        private void cbNTeamCscShy_Click(object sender, EventArgs e)
        {
            // Recomputes the start fee through setStartgebuehr before anything else. The team is
            // then looked up the same way as in the start-number handler.
            this.setStartgebuehr();
            team   = team!= null?team: lTeamStartnr.Text.Equals("") ? null : Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(lTeamStartnr.Text), this.turnierId);

            // Only one section group box is shown at a time: clicking CSC hides the SHY box, and
            // clicking SHY hides the CSC box.
            if (sender.Equals(cbNTeamCSC))
            {
                gbTeamCsc.Visible  = cbNTeamCSC.Checked?true:false;
                gbTeamCsc.Enabled  = gbTeamCsc.Visible;
                gbTeamShy.Visible  = false;
            }
            if (sender.Equals(cbNTeamSHY))
            {
                gbTeamCsc.Visible  = false;
                gbTeamShy.Visible  = cbNTeamSHY.Checked?true:false;
                gbTeamShy.Enabled  = gbTeamShy.Visible;
            }

            // The section radio buttons follow their checkboxes, whichever box raised the click.
            rbTeamShySek1.Enabled  = cbNTeamSHY.Checked;
            rbTeamShySek2.Enabled  = cbNTeamSHY.Checked;
            rbTeamCscSek1.Enabled  = cbNTeamCSC.Checked;
            rbTeamCscSek2.Enabled  = cbNTeamCSC.Checked;
            rbTeamCscSek3.Enabled  = cbNTeamCSC.Checked;

            if (team != null)
            {
                // This runs only when the team was stored with the CSC flag at 1 and the box has
                // just been unticked. Only the radio button and labels of the section the team
                // occupied are cleared.
                if (sender.Equals(cbNTeamCSC) && team.getCscAttr().intValue() == 1 && !cbNTeamCSC.Checked)
                {
                    tbTeamCscMannschaft.Text = "";

                    if (team.getCscSectionAttr().intValue() == 1)
                    {
                        rbTeamCscSek1.Checked = false;
                        lTeamCscSek1HfName.Text = "";
                        lTeamCscSek1HundName.Text  = "";
                    }
                    if (team.getCscSectionAttr().intValue() == 2)
                    {
                        rbTeamCscSek2.Checked = false;
                        lTeamCscSek2HfName.Text = "";
                        lTeamCscSek2HundName.Text  = "";
                    }
                    if (team.getCscSectionAttr().intValue() == 3)
                    {
                        rbTeamCscSek3.Checked = false;
                        lTeamCscSek3HfName.Text = "";
                        lTeamCscSek3HundName.Text  = "";
                    }

                    // The shared start number falls back to the SHY number while SHY stays ticked,
                    // otherwise to 0. This handler itself makes no syncMitDB call.
                    team.getStartNrMannschaftAttr().setValue(cbNTeamSHY.Checked?Convert.ToInt32(lShyStartNo.Text):0);
                    team.getCscAttr().setValue(0);
                    team.getCscMannschaftAttr().setValue("");
                    team.getCscSectionAttr().setValue(0);

                    // After the team's CSC values are reset in memory, it is handed to
                    // setCscAndShySections.
                    setCscAndShySections(team);
                }
                // SHY counterpart of the CSC reset. It only applies to a team stored with the SHY
                // flag at 1 whose box has just been unticked, and it clears the stored section's
                // controls.
                if (sender.Equals(cbNTeamSHY) && team.getShyAttr().intValue() == 1 && !cbNTeamSHY.Checked)
                {
                    tbTeamShyMannschaft.Text = "";

                    if (team.getShySectionAttr().intValue() == 1)
                    {
                        rbTeamShySek1.Checked = false;
                        lTeamShySek1HfName.Text = "";
                        lTeamShySek1HundName.Text  = "";
                    }
                    if (team.getShySectionAttr().intValue() == 2)
                    {
                        rbTeamShySek2.Checked = false;
                        lTeamShySek2HfName.Text = "";
                        lTeamShySek2HundName.Text  = "";
                    }

                    team.getStartNrMannschaftAttr().setValue(cbNTeamSHY.Checked?Convert.ToInt32(lCscStartNo.Text):0);
                    team.getShyAttr().setValue(0);
                    team.getShyMannschaftAttr().setValue("");
                    team.getShySectionAttr().setValue(0);
                    
                    setCscAndShySections(team);
                }
            }
            // Input completeness is rechecked with checkFieldsComplete after every click, whether
            // or not a section was reset.
            checkFieldsComplete();
        }
    }
}
