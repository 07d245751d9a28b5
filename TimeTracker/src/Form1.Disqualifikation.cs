/*
 * Handles the disqualification, abort and false-start buttons of a competition run on the form.
 * btnWkDis_Click finds the team by start number and tournament and picks a result type by matching
 * the discipline combo text. It loads or creates that result record, writes a disqualification
 * code and saves it through syncMitDB on the shared dbCon. It then enables and focuses a reason
 * text box; a single text-change handler enables the matching save button once that box has text.
 * btnWkFehlstart_Click stops the timers and counts false starts on the CSC record, and
 * tabAuswertung_Selected refreshes the evaluation whenever a tab is selected.
 */
using System;
using System.CodeDom;
using System.Windows.Forms;
using LanviTix;

namespace TimeTracker {
    public partial class Form1 : System.Windows.Forms.Form {



        





        //Diese Bedienelemente schon mal neu anlegen, die in neuen Tabpages verwendet werden - 30.08.2018
        




        /// <summary>
        /// Buttonevents für die Disqualifikation
        /// dabei kann es sich um einen Menüpunkt oder einen Button handeln
        /// In jedem Fall muss die aktuelle Disziplin abgefragt werden.
        /// 
        /// 
        /// Abknicken Gehorsam
        /// Einer kann zu 100% disqualifiziert werden
        /// 
        /// Abknicken Vorauslaufen
        /// Einer kann zu 100% disqualifiziert werden
        /// 
        /// </summary>
        private void btnWkDis_Click(object sender, EventArgs e) {
            

            //Welche Disziplin ist aktuel?
            //Die nachfolgenden werten wir dahingehend aus.
            //13.08.2016
            Team t = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(cbWkStartNr.Text), turnierId);

            // Only the three abort buttons set disqual, which each branch turns into code 2;
            // btnWkDis and the other senders give code 1.
            bool disqual = false;
            if (sender.Equals(btnWkGehorsamAbbr) || sender.Equals(btnWkGlAbbr) || sender.Equals(btnWkVkAbbr))
                disqual = true;

            // The discipline is chosen by substring tests in this order, so the first branch whose
            // text matches wins; only Hindernislauf needs the exact text.
            if (cbWkDisziplin.Text.IndexOf("Combinations")>-1) {
                // CSC and SHY records are keyed by the start number in cbWkStartnrMannschaft, not
                // by the team t from cbWkStartNr. Convert.ToInt16 throws on non-numeric text or
                // values above 32767.
                CSC cSC = CSC.getResultByTurnierAndStartNr(dbCon, turnierId, Convert.ToInt16(cbWkStartnrMannschaft.Text));
                // Here an existing record is looked up first and one is created only if none
                // exists, the reverse of the order used by the later branches.
                if (cSC == null) cSC = CSC.getNewResult(dbCon, turnierId, Convert.ToInt16(cbWkStartnrMannschaft.Text));

                int disqualid = (disqual) ? 2 : 1; //siehe SQLiteTablePopulate - tabelle disqualifikation - 13.08.2016
                cSC.getDisqualAttr().setValue(disqualid);
                cSC.syncMitDB(dbCon);
                tbWkVklDis.Enabled = true;
                tbWkVklDis.Focus();

            } else if (cbWkDisziplin.Text.IndexOf("Shorty") > -1) {
                SHY shy = SHY.getResultByTurnierAndStartNr(dbCon, turnierId, Convert.ToInt16(cbWkStartnrMannschaft.Text));
                if (shy == null) shy = SHY.getNewResult(dbCon, turnierId, Convert.ToInt16(cbWkStartnrMannschaft.Text));

                int disqualid = (disqual) ? 2 : 1; //siehe SQLiteTablePopulate - tabelle disqualifikation - 13.08.2016
                shy.getDisqualAttr().setValue(disqualid);
                shy.syncMitDB(dbCon);
                tbWkVklDis.Enabled = true;
                tbWkVklDis.Focus();
            
            } else if (cbWkDisziplin.Text.IndexOf("Gelände") > -1) {
                    // Gelände enables its own reason box, but focus still moves to tbWkVklDis
                    // below.
                    tbWkGlDis.Enabled = true;
                    // As in the other branches, an existing record is loaded when getNewResult
                    // returns null.
                    GL gl = GL.getNewResult(dbCon, turnierId, t.getTeamIdAttr().intValue());
                    // If both calls return null, nothing is saved, yet the reason boxes below are
                    // still enabled and focused.
                    if (gl == null) gl = GL.getResultByTurnierAndTeamId(dbCon, turnierId, t.getTeamIdAttr().intValue());
                    if (gl != null) {
                        // The team's start number is copied onto the result so the record carries
                        // it alongside the team id.
                        gl.getStartNrAttr().setValue(t.getStartnrAttr().intValue());
                        int disqualid = (disqual) ? 2 : 1; //siehe SQLiteTablePopulate - tabelle disqualifikation - 13.08.2016
                        gl.getDisqualAttr().setValue(disqualid); //Gilt nicht für den Gegner - Ziel ist es, den Disqualifizierten zu disqualifizieren
                        gl.syncMitDB(dbCon);
                    }

                    tbWkVklDis.Enabled = true;
                    tbWkVklDis.Focus();

            } else if (cbWkDisziplin.Text.Equals("Hindernislauf")) {
                Turnier tournierAct = Turnier.getTurnierById(dbCon, turnierId);
                // Only the general disqualify and run-abort buttons switch which reason box is
                // active; any other sender still updates the record below.
                if(sender.Equals(btnWkDis) || sender.Equals(btnWkVkAbbr)) {
                    tbWkVklDis.Enabled = true;
                    tbWkGhDis.Enabled = false;
                    tbWkVklDis.Focus();
                }
                HL hl = HL.getNewResult(dbCon, turnierId, t.getTeamIdAttr().intValue());
                // When neither a new nor an existing record is available, the handler returns
                // without saving; the reason box may already have been enabled above.
                if (hl == null) {
                    hl = HL.getResultByTurnierAndTeamId(dbCon, turnierId, t.getTeamIdAttr().intValue());
                    if (hl == null)
                        return;
                }
                hl.getStartNrAttr().setValue(t.getStartnrAttr().intValue());
                int disid = (disqual) ? 2 : 1; //siehe SQLiteTablePopulate - tabelle disqualifikation - 13.08.2016
                hl.getDisqualAttr().setValue(disid); 
                // Both run times and both point values are reset to zero together with the
                // disqualification code.
                hl.getZeitRun1Attr().setValue(0.00f);
                hl.getZeitRun2Attr().setValue(0.00f);
                hl.getPktRun1Attr().setValue(0);
                hl.getPktRun2Attr().setValue(0);
                hl.syncMitDB(dbCon);
            
            } else if (cbWkDisziplin.Text.IndexOf("VK") > -1) {
                // The run number comes from the combo text: "VK 1" gives 1, "VK 2" gives 2, and
                // any other text containing "VK", such as "VK 3", gives 3.
                int did; //final disqualifikation id
                if (cbWkDisziplin.Text.IndexOf("VK 1") > -1) {
                    did = 1;
                } else if (cbWkDisziplin.Text.IndexOf("VK 2") > -1) {
                    did = 2;
                } else {
                    did = 3;
                }

                Turnier tournierAct = Turnier.getTurnierById(dbCon, turnierId);
                // Only these four buttons act on a VK discipline; a sender such as btnWkGlAbbr
                // leaves the record and the boxes unchanged.
                if(sender.Equals(btnWkDis) || sender.Equals(btnWkGehorsamDis) || sender.Equals(btnWkVkAbbr) || sender.Equals(btnWkGehorsamAbbr)) {
                    // The obedience buttons activate tbWkGhDis and disable tbWkVklDis, so only one
                    // reason box is enabled at a time.
                    if(sender.Equals(btnWkGehorsamDis) || sender.Equals(btnWkGehorsamAbbr)) {
                        tbWkGhDis.Enabled = true;
                        tbWkVklDis.Enabled = false;
                        tbWkGhDis.Focus();
                    }
                    if(sender.Equals(btnWkDis) || sender.Equals(btnWkVkAbbr)) {
                        tbWkVklDis.Enabled = true;
                        tbWkGhDis.Enabled = false;
                        tbWkVklDis.Focus();
                    }
                    // The run number is passed to both creation and lookup, so each VK run of a
                    // team has its own record.
                    VK vk = VK.getNeuesVkResult(dbCon, turnierId, t.getTeamIdAttr().intValue(), did);
                    if(vk == null) {
                        vk = VK.getVkResultsByTurnierAndTeamId(dbCon, turnierId, t.getTeamIdAttr().intValue(), did);
                        if(vk == null)
                            return;
                    }
                    vk.getStartNrAttr().setValue(t.getStartnrAttr().intValue());
                    int disqualid = (disqual) ? 2 : 1; //siehe SQLiteTablePopulate - tabelle disqualifikation - 13.08.2016
                    vk.getDisqualAttr().setValue(disqualid); //Gilt nicht für den Gegner - Ziel ist es, den Disqualifizierten zu disqualifizieren
                    // The hurdle and both slalom bonuses are cleared along with the
                    // disqualification code.
                    vk.getBonusHuerdeAttr().setValue(0);
                    vk.getBonusSlalom1Attr().setValue(0);
                    vk.getBonusSlalom2Attr().setValue(0);
                    vk.syncMitDB(dbCon);
                }
            } else if (cbWkDisziplin.Text.IndexOf("DK") > -1) {
                // Same run mapping as for VK: "DK 1" gives 1, "DK 2" gives 2, anything else gives
                // 3.
                int did; //final disqualifikation id
                if (cbWkDisziplin.Text.IndexOf("DK 1") > -1) {
                    did = 1;
                } else if (cbWkDisziplin.Text.IndexOf("DK 2") > -1) {
                    did = 2;
                } else {
                    did = 3;
                }

                Turnier tournierAct = Turnier.getTurnierById(dbCon, turnierId);
                if(sender.Equals(btnWkDis) || sender.Equals(btnWkGehorsamDis) || sender.Equals(btnWkVkAbbr) || sender.Equals(btnWkGehorsamAbbr)) {
                    if(sender.Equals(btnWkGehorsamDis) || sender.Equals(btnWkGehorsamAbbr)) {
                        tbWkGhDis.Enabled = true;
                        tbWkVklDis.Enabled = false;
                        tbWkGhDis.Focus();
                    }
                    if(sender.Equals(btnWkDis) || sender.Equals(btnWkVkAbbr)) {
                        tbWkVklDis.Enabled = true;
                        tbWkGhDis.Enabled = false;
                        tbWkVklDis.Focus();
                    }
                    // As in the VK branch, the record is created per run, or the existing one for
                    // that run is loaded; nothing is saved if both are null.
                    DK dk = DK.getNeuesDkResult(dbCon, turnierId, t.getTeamIdAttr().intValue(), did);
                    if(dk == null) {
                        dk = DK.getDkResultsByTurnierAndTeamId(dbCon, turnierId, t.getTeamIdAttr().intValue(), did);
                        if(dk == null)
                            return;
                    }
                    dk.getStartNrAttr().setValue(t.getStartnrAttr().intValue());
                    int disqualid = (disqual) ? 2 : 1; //siehe SQLiteTablePopulate - tabelle disqualifikation - 13.08.2016
                    dk.getDisqualAttr().setValue(disqualid); //Gilt nicht für den Gegner - Ziel ist es, den Disqualifizierten zu disqualifizieren
                    dk.getBonusHuerdeAttr().setValue(0);
                    dk.getBonusSlalom1Attr().setValue(0);
                    dk.getBonusSlalom2Attr().setValue(0);
                    dk.syncMitDB(dbCon);
                }
            }
        }

        /// <summary>
        /// One handler serves three reason boxes and tells them apart by sender. A save button is
        /// enabled once its box has text and is not disabled again when the text is cleared.
        /// </summary>
        private void tbWkGhDis_TextChanged(object sender, EventArgs e) {
            TextBox t = (TextBox)sender;
            if(sender.Equals(tbWkGhDis) && !t.Text.Equals("")) {
                btnWkGehorsamSave.Enabled = true;
            }
            if(sender.Equals(tbWkVklDis) && !t.Text.Equals("")) {
                btnWkVkSave.Enabled = true;
            }
            if(sender.Equals(tbWkGlDis) && !t.Text.Equals("")) {
                btnWkGlSave.Enabled = true;
            }
        }

        /// <summary>
        /// Dieser Eventhandler ist für alle Fehlstarts zuständig.
        /// Jedes mal wenn ein Fehlstart auftritt, müssen Pausenzeit, Wettkampfzeit und MK Zeit gestoppt und der 
        /// Fehlerzähler erhöht werden.
        /// Bei einem zweiten Fehlstart ist die Mannschaft zu disqualifizieren.
        /// </summary>
        private void btnWkFehlstart_Click(object sender, EventArgs e) {
            //alle-TImeTimer nunmehr deaktivieren!
            button_Click(button10, null); //Pausenzeit deaktivieren.
            // The sleeps block the UI thread for 400 ms in total between toggling the three
            // timers.
            System.Threading.Thread.Sleep(300);
            button_Click(button2, null);  //Wettkampfzeit
            System.Threading.Thread.Sleep(100);
            button_Click(button12, null); //MK Zeit ausschalten.
            // The penalty counter is parsed from its box and rewritten, so "3" becomes "4"; empty
            // or non-numeric text throws.
            tbWkFehlerpkt.Text = string.Format("{0}", Convert.ToInt16(tbWkFehlerpkt.Text)+1);
            // A CSC record for this start number must already exist, because no new one is created
            // here before its false-start count is read.
            CSC cSC = CSC.getResultByTurnierAndStartNr(dbCon, turnierId, Convert.ToInt16(cbWkStartnrMannschaft.Text));
            int fehlstart = cSC.getFruehstartAttr().intValue() + 1;
            cSC.getFruehstartAttr().setValue(fehlstart);
            cSC.syncMitDB(dbCon);
            // A first false start stores 1; the second stores 2, which pre-fills the reason box
            // and shows the message, but the code is not set here, so the team still has to be
            // disqualified with the button.
            if (fehlstart > 1) {
                tbWkVklDis.Text = "2. Frühstart";
                MessageBox.Show("Dies ist der zweite Frühstart für diese Mannschaft. Die Mannschaft ist zu disqualifizieren.");
            }

        }

        private void tabAuswertung_Selected(object sender, TabControlEventArgs e) {
            // SelectedTab can be null when no tab is selected, and then the evaluation is skipped;
            // otherwise getAuswertung receives the tab control as its sender.
            if (tabAuswertung.SelectedTab != null) {
                    getAuswertung(sender);
            }
        }
    }
}
