/*
 * Handles the team part of the tournament form: hover hints for the tournament navigator,
 * filtering the team grid by start type, opening the TeamEdit dialog, deleting teams, and typing a
 * CSC squad name with a suggestion list. All handlers use the shared dbCon connection and the
 * current turnierId. Both dialog handlers follow the same steps: load the tournament, fill a fresh
 * TeamEdit, enable its class checkboxes from the tournament's class settings, and on OK reload the
 * team by the start number the dialog reports. The CSC squad handler shares lbTeam with the
 * group-box handler and records the active text box in lastSender.
 */
using DBFramework;
using System;
using System.Collections;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Printing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using LanviTix;

namespace TimeTracker
{
	public partial class Form1 : Form
	{
		private void btnRunThsGehorsamFertig_Click(object sender, EventArgs e)
		{
		}

		private void btnRunTrainingAbbruch_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Shared MouseHover handler for the six navigator buttons. The first button matching the
		/// sender writes its German hint into toolStripLabel2 and returns early. Any other sender
		/// clears the label.
		/// </summary>
		private void navTurnierItem_MouseHover(object sender, EventArgs e)
		{
			if (sender.Equals(navTurnierAddNewItem))
			{
				toolStripLabel2.Text = "Neues Team zu diesem Turnier hinzufügen";
				return;
			}
			if (sender.Equals(navTurnierDeleteItem))
			{
				toolStripLabel2.Text = "Team aus diesem Turnier entfernen";
				return;
			}
			if (sender.Equals(navTurnierMoveLastItem))
			{
				toolStripLabel2.Text = "Zum letzten Team springen";
				return;
			}
			if (sender.Equals(navTurnierMoveNextItem))
			{
				toolStripLabel2.Text = "Zum nächsten Team springen";
				return;
			}
			if (sender.Equals(navTurnierMoveFirstItem))
			{
				toolStripLabel2.Text = "Zum ersten Team springen";
				return;
			}
			if (sender.Equals(navTurnierMovePreviousItem))
			{
				toolStripLabel2.Text = "Zum vorherigen Team springen";
				return;
			}
			toolStripLabel2.Text = "";
		}

		/// <summary>
		/// Clears the hint when the pointer leaves a navigator button, undoing what
		/// navTurnierItem_MouseHover wrote.
		/// </summary>
		private void navTurnierItem_MouseLeave(object sender, EventArgs e)
		{
			toolStripLabel2.Text = "";
		}

		/// <summary>
		/// Shared handler for the start-type combo box and for every class label and its count
		/// label. It turns the sender into a start-type key, passes it to Team.getTeamlistView and
		/// shows the result in the grid. A sender that matches no branch leaves starttyp null, and
		/// that null is passed on as is.
		/// </summary>
		private void cbTeamList_SelectedIndexChanged(object sender, EventArgs e)
		{
			string starttyp = null;
			if (sender.Equals(cbTeamList))
			{
				string text;
				// The combo's own text, lowercased, is used as the key directly, so "VK1" gives
				// "vk1", the same key the VK1 label branch sets. "Turnier" maps to the empty key,
				// which the whole-tournament labels also use.
				if (cbTeamList.Text.ToLower().Equals("turnier"))
				{
					text = "";
				}
				else
				{
					text = cbTeamList.Text.ToLower();
				}
				starttyp = text;
			}
			else
			{
				// A click on a class label or on its count label gives the same result: both the
				// key and the visible combo text are set, so the combo shows which list is
				// displayed.
				if (sender.Equals(lTurnierTeams) || sender.Equals(lTurnierTeamsCnt))
				{
					starttyp = "";
					cbTeamList.Text = "Turnier";
				}
				else if (sender.Equals(lTurnierVK1) || sender.Equals(lTurVK1Cnt))
				{
					starttyp = "vk1";
					cbTeamList.Text = "VK1";
				}
				else if (sender.Equals(lTurnierVK2) || sender.Equals(lTurVK2Cnt))
				{
					starttyp = "vk2";
					cbTeamList.Text = "VK2";
				}
				else if (sender.Equals(lTurnierVK3) || sender.Equals(lTurVK3Cnt))
				{
					starttyp = "vk3";
					cbTeamList.Text = "VK3";
				}
				else if (sender.Equals(lTurnierSVk) || sender.Equals(lTurSVkCnt))
				{
					starttyp = "svk";
					cbTeamList.Text = "Sprint VK";
				}
				else if (sender.Equals(lTurnierPVK1) || sender.Equals(lTurPVK1Cnt))
				{
					starttyp = "pvk1";
					cbTeamList.Text = "Para VK1";
				}
				else if (sender.Equals(lTurnierPVK2) || sender.Equals(lTurPVK2Cnt))
				{
					starttyp = "pvk2";
					cbTeamList.Text = "Para VK2";
				}
				else if (sender.Equals(lTurnierPVK3) || sender.Equals(lTurPVK3Cnt))
				{
					starttyp = "pvk3";
					cbTeamList.Text = "Para VK3";
				}
				else if (sender.Equals(lTurnierDK1) || sender.Equals(lTurDK1Cnt))
				{
					starttyp = "dk1";
					cbTeamList.Text = "DK1";
				}
				else if (sender.Equals(lTurnierDK2) || sender.Equals(lTurDK2Cnt))
				{
					starttyp = "dk2";
					cbTeamList.Text = "DK2";
				}
				else if (sender.Equals(lTurnierDK3) || sender.Equals(lTurDK3Cnt))
				{
					starttyp = "dk3";
					cbTeamList.Text = "DK3";
				}
				else if (sender.Equals(lTurnierPDK1) || sender.Equals(lTurPDK1Cnt))
				{
					starttyp = "pdk1";
					cbTeamList.Text = "Para DK1";
				}
				else if (sender.Equals(lTurnierPDK2) || sender.Equals(lTurPDK2Cnt))
				{
					starttyp = "pdk2";
					cbTeamList.Text = "Para DK2";
				}
				else if (sender.Equals(lTurnierPDK3) || sender.Equals(lTurPDK3Cnt))
				{
					starttyp = "pdk3";
					cbTeamList.Text = "Para DK3";
				}
				else if (sender.Equals(lTurnierCSC) || sender.Equals(lTurCscCnt))
				{
					starttyp = "csc";
					cbTeamList.Text = "CSC";
				}
				else if (sender.Equals(lTurnierQSC) || sender.Equals(lTurQscCnt))
				{
					starttyp = "qsc";
					cbTeamList.Text = "QSC";
				}
				else if (sender.Equals(lTurnierSHY) || sender.Equals(lTurShyCnt))
				{
					starttyp = "shy";
					cbTeamList.Text = "SHY";
				}
				else if (sender.Equals(lTurnierGL1) || sender.Equals(lTurG1Cnt))
				{
					starttyp = "gl1";
					cbTeamList.Text = "GL1";
				}
				else if (sender.Equals(lTurnierGL2) || sender.Equals(lTurG2Cnt))
				{
					starttyp = "gl2";
					cbTeamList.Text = "GL2";
				}
				else if (sender.Equals(lTurnierGL5) || sender.Equals(lTurG5Cnt))
				{
					starttyp = "gl5";
					cbTeamList.Text = "GL5";
				}
				else if (sender.Equals(lTurnierCcS) || sender.Equals(lTurCCSCnt))
				{
					starttyp = "ccs";
					cbTeamList.Text = "Cani Cross Sprint";
				}
				else if (sender.Equals(lTurnierCcK) || sender.Equals(lTurCCKCnt))
				{
					starttyp = "cck";
					cbTeamList.Text = "Cani Cross Kurz";
				}
				else if (sender.Equals(lTurnierCcL) || sender.Equals(lTurCCLCnt))
				{
					starttyp = "ccl";
					cbTeamList.Text = "Cani Cross Lang";
				}
				else if (sender.Equals(lTurnierBjS) || sender.Equals(lTurBJSCnt))
				{
					starttyp = "bjs";
					cbTeamList.Text = "Bike Jöring Sprint";
				}
				else if (sender.Equals(lTurnierBjK) || sender.Equals(lTurBJKCnt))
				{
					starttyp = "bjk";
					cbTeamList.Text = "Bike Jöring Kurz";
				}
				else if (sender.Equals(lTurnierBjL) || sender.Equals(lTurBJLCnt))
				{
					starttyp = "bjl";
					cbTeamList.Text = "Bike Jöring Lang";
				}
				else if (sender.Equals(lTurnierDsS) || sender.Equals(lTurDSSCnt))
				{
					starttyp = "dss";
					cbTeamList.Text = "Dog Scooter Sprint";
				}
				else if (sender.Equals(lTurnierDsK) || sender.Equals(lTurDSKCnt))
				{
					starttyp = "dsk";
					cbTeamList.Text = "Dog Scooter Kurz";
				}
				else if (sender.Equals(lTurnierDsL) || sender.Equals(lTurDSLCnt))
				{
					starttyp = "dsl";
					cbTeamList.Text = "Dog Scooter Lang";
				}
				else if (sender.Equals(lTurnierHL) || sender.Equals(lTurHlCnt))
				{
					starttyp = "hl";
					cbTeamList.Text = "HL";
				}
			}
			// The list is limited to the current turnierId and sorted by start number, ascending.
			DataTable t = Team.getTeamlistView(dbCon, starttyp, "team.startnummer ASC", turnierId);
			fillDgViewTeams(t);
		}

		/// <summary>
		/// Opens TeamEdit for a new team. The dialog gets null handler, dog and team, unchecked
		/// payment and extras boxes, and the current fee and start number. On OK the team saved
		/// under the dialog's start number is loaded into the form. On cancel setTeamFields(null)
		/// clears the fields.
		/// </summary>
		private void btnTeamNew_Click(object sender, EventArgs e)
		{
			Turnier turnier = Turnier.getTurnierById(dbCon, turnierId);
			TeamEdit teamEdit = new TeamEdit();
			Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHfMtglnr.Text);
			Hund.getHundByIdentNr(dbCon, tbHundChipnr.Text);
			// The form's team fields are cleared before the dialog opens, so a cancelled dialog
			// leaves them empty.
			clearAllTeamFields(null);
			teamEdit.dbCon = dbCon;
			teamEdit.sqlCon = sqlCon;
			teamEdit.turnierId = turnierId;
			teamEdit.hf = null;
			teamEdit.hd = null;
			teamEdit.team = null;
			teamEdit.tbTeamStartgebuehr.Text = tbTeamStartgebuehr.Text;
			teamEdit.lTeamStartnr.Text = lTeamStartnr.Text;
			teamEdit.cbTeamStartnr.SelectedItem = lTeamStartnr.Text;
			teamEdit.cbTeamBezahlt.Checked = false;
			teamEdit.cbTeamErmaessigt.Checked = false;
			teamEdit.cbTeamMobil.Checked = false;
			teamEdit.cbTeamZelt.Checked = false;
			teamEdit.cbTeamSonstiges.Checked = false;
			// Single classes are enabled only when their tournament flag is exactly 1; 0 or any
			// other value disables the checkbox. The Cani Cross, Bike Jöring and Dog Scooter flags
			// further down are bit masks instead.
			bool enabled = turnier.getGl1Attr().intValue() == 1;
			teamEdit.cbNTeamG1.Enabled = enabled;
			bool enabled2 = turnier.getGl2Attr().intValue() == 1;
			teamEdit.cbNTeamG2.Enabled = enabled2;
			bool enabled3 = turnier.getGl5Attr().intValue() == 1;
			teamEdit.cbNTeamG5.Enabled = enabled3;
			bool enabled4 = turnier.getVk1Attr().intValue() == 1;
			teamEdit.cbNTeamVK1.Enabled = enabled4;
			bool enabled5 = turnier.getVk2Attr().intValue() == 1;
			teamEdit.cbNTeamVK2.Enabled = enabled5;
			bool enabled6 = turnier.getVk3Attr().intValue() == 1;
			teamEdit.cbNTeamVK3.Enabled = enabled6;
			bool enabled7 = turnier.getSVkAttr().intValue() == 1;
			teamEdit.cbNTeamSVK.Enabled = enabled7;
			bool enabled8 = turnier.getPVk1Attr().intValue() == 1;
			teamEdit.cbNTeamPVK1.Enabled = enabled8;
			bool enabled9 = turnier.getPVk2Attr().intValue() == 1;
			teamEdit.cbNTeamPVK2.Enabled = enabled9;
			bool enabled10 = turnier.getPVk3Attr().intValue() == 1;
			teamEdit.cbNTeamPVK3.Enabled = enabled10;
			// Each class bit is masked as stored (S=1, K=2, L=4), so a checkbox is enabled when
			// its bit is set. Example: a value of 5 enables the sprint and long checkboxes.
			bool enabled11 = (turnier.getCcAttr().intValue() & 1) != 0;
			teamEdit.cbNTeamCCS.Enabled = enabled11;
			bool enabled12 = ((turnier.getCcAttr().intValue() >> 1) & 1) != 0;
			teamEdit.cbNTeamCCK.Enabled = enabled12;
			bool enabled13 = ((turnier.getCcAttr().intValue() >> 2) & 1) != 0;
			teamEdit.cbNTeamCCL.Enabled = enabled13;
			// Bike Jöring and Dog Scooter use the same three-bit layout as Cani Cross above.
			// Example: a Dog Scooter value of 6 enables the short and long checkboxes, but not
			// sprint.
			bool enabled14 = (turnier.getBjAttr().intValue() & 1) != 0;
			teamEdit.cbNTeamBJS.Enabled = enabled14;
			bool enabled15 = ((turnier.getBjAttr().intValue() >> 1) & 1) != 0;
			teamEdit.cbNTeamBJK.Enabled = enabled15;
			bool enabled16 = ((turnier.getBjAttr().intValue() >> 2) & 1) != 0;
			teamEdit.cbNTeamBJL.Enabled = enabled16;
			bool enabled17 = (turnier.getDsAttr().intValue() & 1) != 0;
			teamEdit.cbNTeamDSS.Enabled = enabled17;
			bool enabled18 = ((turnier.getDsAttr().intValue() >> 1) & 1) != 0;
			teamEdit.cbNTeamDSK.Enabled = enabled18;
			bool enabled19 = ((turnier.getDsAttr().intValue() >> 2) & 1) != 0;
			teamEdit.cbNTeamDSL.Enabled = enabled19;
			bool enabled20 = turnier.getVoAAttr().intValue() == 1;
			teamEdit.cbNTeamVOA.Enabled = enabled20;
			bool enabled21 = turnier.getVoBAttr().intValue() == 1;
			teamEdit.cbNTeamVOB.Enabled = enabled21;
			bool enabled22 = turnier.getDk1Attr().intValue() == 1;
			teamEdit.cbNTeamDK1.Enabled = enabled22;
			bool enabled23 = turnier.getDk2Attr().intValue() == 1;
			teamEdit.cbNTeamDK2.Enabled = enabled23;
			bool enabled24 = turnier.getDk3Attr().intValue() == 1;
			teamEdit.cbNTeamDK3.Enabled = enabled24;
			bool enabled25 = turnier.getPDk1Attr().intValue() == 1;
			teamEdit.cbNTeamPDK1.Enabled = enabled25;
			bool enabled26 = turnier.getPDk2Attr().intValue() == 1;
			teamEdit.cbNTeamPDK2.Enabled = enabled26;
			bool enabled27 = turnier.getPDk3Attr().intValue() == 1;
			teamEdit.cbNTeamPDK3.Enabled = enabled27;
			bool enabled28 = turnier.getCscAttr().intValue() == 1;
			teamEdit.cbNTeamCSC.Enabled = enabled28;
			bool enabled29 = turnier.getQscAttr().intValue() == 1;
			teamEdit.cbNTeamQSC.Enabled = enabled29;
			bool enabled30 = turnier.getShyAttr().intValue() == 1;
			teamEdit.cbNTeamSHY.Enabled = enabled30;
			bool enabled31 = turnier.getHlAttr().intValue() == 1;
			teamEdit.cbNTeamHL.Enabled = enabled31;
			// After OK the dialog's start-number text is parsed with Convert.ToInt32, so it must
			// hold digits or a FormatException is thrown.
			if (teamEdit.ShowDialog() == DialogResult.OK)
			{
				lTeamStartnr.Text = teamEdit.lTeamStartnr.Text;
				cbTeamStartnr.Text = teamEdit.lTeamStartnr.Text;
				Team team = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(teamEdit.lTeamStartnr.Text), turnierId);
				setTeamFields(team);
				Team.getTeamlistView(dbCon, "", "team.startnummer ASC", turnierId);
				fillDgViewTeams(null);
				return;
			}
			setTeamFields(null);
		}

		/// <summary>
		/// Opens TeamEdit for the team formed by the handler (looked up by membership number) and
		/// the dog shown on the form. The dog is looked up by chip number, or by the value in
		/// tbHdZbNr when the chip box is empty. If either lookup returns null, the handler does
		/// nothing.
		/// </summary>
		private void btnTeamEdit_Click(object sender, EventArgs e)
		{
			string ident;
			if (!tbHundChipnr.Text.Equals(""))
			{
				ident = tbHundChipnr.Text;
			}
			else
			{
				ident = tbHdZbNr.Text;
			}
			Hundefuehrer hf = Hundefuehrer.getHundefuehrerByMitgliedsnr(dbCon, tbHfMtglnr.Text);
			Hund hd = Hund.getHundByIdentNr(dbCon, ident);
			if (hf != null && hd != null)
			{
				// The team is looked up by handler id, dog id and tournament. If none exists it is
				// null and goes to the dialog as null.
				Team team = Team.getTeamByHundefuehrerHundeAndTurnierId(dbCon, hf.getHundefuehrerIdAttr().intValue(), hd.getHundeIdAttr().intValue(), turnierId);
				TeamEdit teamEdit = new TeamEdit();
				teamEdit.dbCon = dbCon;
				teamEdit.sqlCon = sqlCon;
				teamEdit.turnierId = turnierId;
				teamEdit.hf = hf;
				teamEdit.hd = hd;
				teamEdit.team = team;
				// Unlike the new-team path, the current payment and extras boxes and the handler's
				// personal data are copied into the dialog, so it opens prefilled.
				teamEdit.tbTeamStartgebuehr.Text = tbTeamStartgebuehr.Text;
				teamEdit.lTeamStartnr.Text = lTeamStartnr.Text;
				teamEdit.cbTeamStartnr.SelectedItem = lTeamStartnr.Text;
				teamEdit.cbTeamBezahlt.Checked = cbTeamBezahlt.Checked;
				teamEdit.cbTeamErmaessigt.Checked = cbTeamErmaessigt.Checked;
				teamEdit.cbTeamMobil.Checked = cbTeamMobil.Checked;
				teamEdit.cbTeamZelt.Checked = cbTeamZelt.Checked;
				teamEdit.cbTeamSonstiges.Checked = cbTeamSonstiges.Checked;
				teamEdit.tbHfdName.Text = tbHfNachname.Text;
				teamEdit.tbHfdVorname.Text = tbHfVorname.Text;
				teamEdit.tbHfdMtglNr.Text = tbHfMtglnr.Text;
				teamEdit.tbHfdVerein.Text = lHfVerein.Text;
				teamEdit.rbHfdMann.Checked = rbHfMale.Checked;
				teamEdit.rbHfdFrau.Checked = rbHfFemale.Checked;
				// The tournament is reloaded here, and the checkboxes are enabled by the same
				// rules as in btnTeamNew_Click: flag equal to 1 for single classes, bit masks for
				// the three multi-distance classes.
				Turnier turnier = Turnier.getTurnierById(dbCon, turnierId);
				bool enabled = turnier.getGl1Attr().intValue() == 1;
				teamEdit.cbNTeamG1.Enabled = enabled;
				bool enabled2 = turnier.getGl2Attr().intValue() == 1;
				teamEdit.cbNTeamG2.Enabled = enabled2;
				bool enabled3 = turnier.getGl5Attr().intValue() == 1;
				teamEdit.cbNTeamG5.Enabled = enabled3;
				bool enabled4 = turnier.getVk1Attr().intValue() == 1;
				teamEdit.cbNTeamVK1.Enabled = enabled4;
				bool enabled5 = turnier.getVk2Attr().intValue() == 1;
				teamEdit.cbNTeamVK2.Enabled = enabled5;
				bool enabled6 = turnier.getVk3Attr().intValue() == 1;
				teamEdit.cbNTeamVK3.Enabled = enabled6;
				bool enabled7 = turnier.getSVkAttr().intValue() == 1;
				teamEdit.cbNTeamSVK.Enabled = enabled7;
				bool enabled8 = turnier.getPVk1Attr().intValue() == 1;
				teamEdit.cbNTeamPVK1.Enabled = enabled8;
				bool enabled9 = turnier.getPVk2Attr().intValue() == 1;
				teamEdit.cbNTeamPVK2.Enabled = enabled9;
				bool enabled10 = turnier.getPVk3Attr().intValue() == 1;
				teamEdit.cbNTeamPVK3.Enabled = enabled10;
				bool enabled11 = (turnier.getCcAttr().intValue() & 1) != 0;
				teamEdit.cbNTeamCCS.Enabled = enabled11;
				bool enabled12 = (turnier.getCcAttr().intValue() >> 1 & 1) != 0;
				teamEdit.cbNTeamCCK.Enabled = enabled12;
				bool enabled13 = (turnier.getCcAttr().intValue() >> 2 & 1) != 0;
				teamEdit.cbNTeamCCL.Enabled = enabled13;
				bool enabled14 = (turnier.getBjAttr().intValue() & 1) != 0;
				teamEdit.cbNTeamBJS.Enabled = enabled14;
				bool enabled15 = (turnier.getBjAttr().intValue() >> 1 & 1) != 0;
				teamEdit.cbNTeamBJK.Enabled = enabled15;
				bool enabled16 = (turnier.getBjAttr().intValue() >> 2 & 1) != 0;
				teamEdit.cbNTeamBJL.Enabled = enabled16;
				bool enabled17 = (turnier.getDsAttr().intValue() & 1) != 0;
				teamEdit.cbNTeamDSS.Enabled = enabled17;
				bool enabled18 = (turnier.getDsAttr().intValue() >> 1 & 1) != 0;
				teamEdit.cbNTeamDSK.Enabled = enabled18;
				bool enabled19 = (turnier.getDsAttr().intValue() >> 2 & 1) != 0;
				teamEdit.cbNTeamDSL.Enabled = enabled19;
				bool enabled20 = turnier.getVoAAttr().intValue() == 1;
				teamEdit.cbNTeamVOA.Enabled = enabled20;
				bool enabled21 = turnier.getVoBAttr().intValue() == 1;
				teamEdit.cbNTeamVOB.Enabled = enabled21;
				bool enabled22 = turnier.getDk1Attr().intValue() == 1;
				teamEdit.cbNTeamDK1.Enabled = enabled22;
				bool enabled23 = turnier.getDk2Attr().intValue() == 1;
				teamEdit.cbNTeamDK2.Enabled = enabled23;
				bool enabled24 = turnier.getDk3Attr().intValue() == 1;
				teamEdit.cbNTeamDK3.Enabled = enabled24;
				bool enabled25 = turnier.getPDk1Attr().intValue() == 1;
				teamEdit.cbNTeamPDK1.Enabled = enabled25;
				bool enabled26 = turnier.getPDk2Attr().intValue() == 1;
				teamEdit.cbNTeamPDK2.Enabled = enabled26;
				bool enabled27 = turnier.getPDk3Attr().intValue() == 1;
				teamEdit.cbNTeamPDK3.Enabled = enabled27;
				bool enabled28 = turnier.getCscAttr().intValue() == 1;
				teamEdit.cbNTeamCSC.Enabled = enabled28;
				bool enabled29 = turnier.getQscAttr().intValue() == 1;
				teamEdit.cbNTeamQSC.Enabled = enabled29;
				bool enabled30 = turnier.getShyAttr().intValue() == 1;
				teamEdit.cbNTeamSHY.Enabled = enabled30;
				bool enabled31 = turnier.getHlAttr().intValue() == 1;
				teamEdit.cbNTeamHL.Enabled = enabled31;
				if (teamEdit.ShowDialog() == DialogResult.OK)
				{
					lTeamStartnr.Text = teamEdit.lTeamStartnr.Text;
					cbTeamStartnr.Text = teamEdit.lTeamStartnr.Text;
					Team team2 = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(teamEdit.lTeamStartnr.Text), turnierId);
					setTeamFields(team2);
					Team.getTeamlistView(dbCon, "", "team.startnummer ASC", turnierId);
					fillDgViewTeams(null);
					return;
				}
				setTeamFields(null);
			}
		}

		/// <summary>
		/// Fills lbTeam with the squad names of the group that just became enabled. gbTeamCsc loads
		/// "csc" squads; any other group box loads "shy" squads. "%" is the pattern passed here,
		/// where the key handler below passes the typed text followed by "%".
		/// </summary>
		private void gbTeamMannschaft_EnabledChanged(object sender, EventArgs e)
		{
			if (((GroupBox)sender).Enabled)
			{
				string symbol;
				if (sender.Equals(gbTeamCsc))
				{
					symbol = "csc";
				}
				else
				{
					symbol = "shy";
				}
				ArrayList alMannschaften = Team.getTeamMannschaften(dbCon, symbol, "%", turnierId);
				// The list is only replaced when more than one squad exists. With zero or one
				// squad, lbTeam keeps whatever items it already had.
				if (alMannschaften.Count > 1)
				{
					lbTeam.Items.Clear();
					int i = 0;
					if (0 < alMannschaften.Count)
					{
						do
						{
							lbTeam.Items.Add(alMannschaften[i]);
							i++;
						}
						while (i < alMannschaften.Count);
					}
				}
			}
		}

		/// <summary>
		/// Clears the team fields, passing the clicked item on, and switches to the master-data
		/// team tab so a new team can be entered there.
		/// </summary>
		private void navTurnierAddNewItem_Click(object sender, EventArgs e)
		{
			clearAllTeamFields(sender);
			tabControlTurnier.SelectTab("tabStammTeams");
		}

		/// <summary>
		/// The start number comes from the first cell of the first selected grid row, and it is
		/// read before the confirmation question, so a row must be selected. After Yes, the team is
		/// loaded and loeschen and syncMitDB are called on it in that order. Then the grid is
		/// refreshed and clearPrintedFlags(1) is called.
		/// </summary>
		private void navTurnierDeleteItem_Click(object sender, EventArgs e)
		{
			int startnummer = Convert.ToInt32(dgTurTeams.SelectedRows[0].Cells[0].Value.ToString());
			if (MessageBox.Show("Wollen Sie das Team wirklch aus dem Turnier entfernen?", "Team entfernen", MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				Team team = Team.getTeamByStartnummerAndTurnierId(dbCon, startnummer, turnierId);
				team.loeschen();
				team.syncMitDB(dbCon);
				fillDgViewTeams(null);
				clearPrintedFlags(1);
			}
		}

		/// <summary>
		/// KeyUp handler that makes lbTeam work as a suggestion list for the CSC squad box. The key
		/// codes are the Keys values Up (38), Down (40), Escape (27) and Enter (13). Any other key
		/// reruns the suggestion query.
		/// </summary>
		private void tbTeamCscMannschaft_KeyUp(object sender, KeyEventArgs e)
		{
			lastSender = sender;
			// Up only moves when an item exists above, and Down only when one exists below. At
			// either end the key matches no branch and falls through to the suggestion refresh,
			// which reselects the first item.
			if (e.KeyValue == 38 && lbTeam.SelectedIndex > 0)
			{
				lbTeam.SelectedIndex--;
				lbTeam.Text = lbTeam.GetItemText(lbTeam.SelectedItem ?? "");
				return;
			}
			if (e.KeyValue == 40 && lbTeam.Items.Count > lbTeam.SelectedIndex + 1)
			{
				lbTeam.SelectedIndex++;
				lbTeam.Text = lbTeam.GetItemText(lbTeam.SelectedItem ?? "");
				return;
			}
			if (e.KeyValue == 27)
			{
				lbTeam.Visible = false;
				lbTeam.Text = "";
				return;
			}
			if (e.KeyValue == 13)
			{
				lbTeam.Visible = false;
				// The regex removes everything up to and including the first tab, so an item
				// "A\tB" puts "B" in the box. An item without a tab is taken whole.
				tbTeamCscMannschaft.Text = Regex.Replace(lbTeam.GetItemText(lbTeam.SelectedItem ?? ""), "^.*?\\t", "");
				// When no team with this start number exists in the tournament yet, a new one is
				// created from the handler found by name and the dog found by chip number. If either
				// lookup returns null, nothing is assigned.
				Team team = Team.getTeamByStartnummerAndTurnierId(dbCon, Convert.ToInt32(lTeamStartnr.Text), turnierId);
				if (team == null)
				{
					Hundefuehrer newHf = Hundefuehrer.getHundefuehrerByName(dbCon, tbHfVorname.Text, tbHfNachname.Text, false);
					Hund newHund = Hund.getHundByChipNr(dbCon, tbHundChipnr.Text);
					if (newHf == null || newHund == null)
					{
						return;
					}
					int hf = newHf.getHundefuehrerIdAttr().intValue();
					int hd = newHund.getHundeIdAttr().intValue();
					team = Team.getNeuesTeam(dbCon, turnierId, hf, hd);
				}
				// A team moving to another squad gives up its old section.
				if (!tbTeamCscMannschaft.Text.Equals(team.getCscMannschaftAttr().toString()))
				{
					team.getCscSectionAttr().setValue(0);
				}
				// The squad name and the CSC flag (1) are set before the section search, so the
				// search looks at the squad just chosen.
				team.getCscMannschaftAttr().setValue(tbTeamCscMannschaft.Text);
				team.getCscAttr().setValue(1);
				// The three checks run from section 3 down to 1, so the last free section found
				// wins and the team ends up in the lowest free section. Example: if sections 1 and
				// 3 of the squad are taken, only the check for 2 sets a value and the team lands
				// in section 2. If all three are taken, none of these calls sets the section, so
				// a team already in this squad keeps its section.
				if (Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 3, turnierId) == null)
				{
					team.getCscSectionAttr().setValue(3);
				}
				if (Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 2, turnierId) == null)
				{
					team.getCscSectionAttr().setValue(2);
				}
				if (Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 1, turnierId) == null)
				{
					team.getCscSectionAttr().setValue(1);
				}
				// A section above 0 means a free section was found or the team kept its place.
				// Otherwise the squad is full: the team's sections are still shown, a message
				// appears and btnTeamEdit is disabled.
				if (team.getCscSectionAttr().intValue() > 0)
				{
					team.getCscMannschaftAttr().setValue(tbTeamCscMannschaft.Text);
					setCscAndShySections(team);
					return;
				}
				setCscAndShySections(team);
				MessageBox.Show("Das Team kann der Mannschaft nicht hinzugefügt werden, da die Mannschaft bereits voll besetzt ist.");
				btnTeamEdit.Enabled = false;
				return;
			}
			else
			{
				// Suggestions are the CSC squads whose names start with the typed text. Each name
				// is trimmed, and the first one is preselected so Enter works at once.
				ArrayList alMannschaften = Team.getTeamMannschaften(dbCon, "csc", tbTeamCscMannschaft.Text + "%", turnierId);
				lbTeam.Items.Clear();
				if (alMannschaften.Count > 0)
				{
					lbTeam.Items.Clear();
					int i = 0;
					if (0 < alMannschaften.Count)
					{
						do
						{
							string temp = alMannschaften[i].ToString();
							lbTeam.Items.Add(temp.Trim());
							i++;
						}
						while (i < alMannschaften.Count);
					}
					lbTeam.SelectedIndex = 0;
					// The list is placed at a fixed point below the box. Its height is 15 pixels
					// per item plus 4, capped at 124 once items × 15 is more than 120. Example: 3
					// items give 49 pixels, and 9 items give 124.
					Point location = new Point(90, 279);
					lbTeam.Location = location;
					lbTeam.Width = 215;
					int height;
					if (alMannschaften.Count * 15 > 120)
					{
						height = 124;
					}
					else
					{
						height = alMannschaften.Count * 15 + 4;
					}
					lbTeam.Height = height;
					lbTeam.Visible = true;
				}
				else
				{
					lbTeam.Visible = false;
				}
				// Looks for a team in section 3, then 2, then 1 of the typed squad and stops at
				// the first hit, so the highest occupied section wins. If all three are empty,
				// null is passed to setCscAndShySections.
				Team team;
				team = Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 3, turnierId);
				if (team == null)
				{
					team = Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 2, turnierId);
					if (team == null)
					{
						team = Team.getTeamOfCscSection(dbCon, tbTeamCscMannschaft.Text, 1, turnierId);
					}
				}
				setCscAndShySections(team);
				return;
			}
		}
	}
}
