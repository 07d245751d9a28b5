/*
 * Fills the team-entry dialog from a Team's attribute getters. setTeamFields keeps the team, sets
 * the text boxes and fee check boxes, and hands the discipline boxes to setTeamFlags. setTeamFlags
 * walks the whole control tree and sets each box named cbNTeam… from teamFlag, which maps the
 * name's suffix to one attribute. With a null team, every field is cleared.
 */
using System.Windows.Forms;
using LanviTix;

namespace TimeTracker
{
    public partial class TeamEdit : Form
    {
        /// <summary>
        /// Altersklasse (Nummer) des Hundeführers im Turnier des Dialogs.
        /// </summary>
        private int getAltersklasse(int hundefuehrerId)
        {
            // dbCon and turnierId must already be set, because they are passed on to
            // Form1.getAltersklasse.
            return Form1.getAltersklasse(dbCon, hundefuehrerId, turnierId);
        }

        /// <summary>
        /// Übernimmt die Meldung eines Teams in den Dialog; ohne Team werden die Meldefelder
        /// (Disziplinen, Mannschaften, Gebühren) geleert.
        /// </summary>
        private void setTeamFields(Team t)
        {
            // The team is stored first, then every field is overwritten, so no value from an
            // earlier team remains.
            team = t;
            // With null, every cbNTeam box, including those in nested containers, is unchecked.
            setTeamFlags(this, t);
            tbTeamCscMannschaft.Text = (t != null) ? t.getCscMannschaftAttr().toString() : "";
            tbTeamShyMannschaft.Text = (t != null) ? t.getShyMannschaftAttr().toString() : "";
            // Any nonzero value checks the box; for example, 2 counts the same as 1.
            cbTeamBezahlt.Checked = t != null && t.getBezahltAttr().intValue() != 0;
            cbTeamErmaessigt.Checked = t != null && t.getErmaessigtAttr().intValue() != 0;
            cbTeamMobil.Checked = t != null && t.getGebuehr1Attr().intValue() != 0;
            cbTeamZelt.Checked = t != null && t.getGebuehr2Attr().intValue() != 0;
            cbTeamSonstiges.Checked = t != null && t.getGebuehr3Attr().intValue() != 0;
        }

        /// <summary>
        /// Setzt jede Checkbox cbNTeam... unter parent auf die Meldung des Teams (auch von Form1 genutzt).
        /// </summary>
        internal static void setTeamFlags(Control parent, Team t)
        {
            foreach (Control c in parent.Controls)
            {
                CheckBox cb = c as CheckBox;
                // The first 7 characters ("cbNTeam") are cut off and the rest is upper-cased, so
                // cbNTeamVk1 becomes "VK1". The prefix test is case-sensitive.
                if (cb != null && cb.Name.StartsWith("cbNTeam"))
                    cb.Checked = t != null && teamFlag(t, cb.Name.Substring(7).ToUpper());
                // The call recurses into every control, not only into containers, so boxes inside
                // panels or group boxes are reached. Controls without children return at once.
                setTeamFlags(c, t);
            }
        }

        /// <summary>
        /// Meldung des Teams zu der Disziplin, die im Namen der Checkbox steht (G1, VK1, CCS, ...).
        /// CC, BJ und DS sind Bitmasken: S Bit 0, K Bit 1, L Bit 2.
        /// </summary>
        private static bool teamFlag(Team t, string wk)
        {
            switch (wk)
            {
                case "G1": return t.getGl1Attr().intValue() != 0;
                case "G2": return t.getGl2Attr().intValue() != 0;
                case "G5": return t.getGl5Attr().intValue() != 0;
                case "VK1": return t.getVk1Attr().intValue() != 0;
                case "VK2": return t.getVk2Attr().intValue() != 0;
                case "VK3": return t.getVk3Attr().intValue() != 0;
                case "SVK": return t.getSVkAttr().intValue() != 0;
                case "PVK1": return t.getPVk1Attr().intValue() != 0;
                case "PVK2": return t.getPVk2Attr().intValue() != 0;
                case "PVK3": return t.getPVk3Attr().intValue() != 0;
                case "DK1": return t.getDk1Attr().intValue() != 0;
                case "DK2": return t.getDk2Attr().intValue() != 0;
                case "DK3": return t.getDk3Attr().intValue() != 0;
                case "PDK1": return t.getPDk1Attr().intValue() != 0;
                case "PDK2": return t.getPDk2Attr().intValue() != 0;
                case "PDK3": return t.getPDk3Attr().intValue() != 0;
                // VoA and VoB count only when exactly 1, so a value of 2 leaves the box unchecked,
                // unlike the other fields, where any nonzero value counts.
                case "VOA": return t.getVoAAttr().intValue() == 1;
                case "VOB": return t.getVoBAttr().intValue() == 1;
                case "CSC": return t.getCscAttr().intValue() != 0;
                case "SHY": return t.getShyAttr().intValue() != 0;
                case "QSC": return t.getQscAttr().intValue() != 0;
                case "HL": return t.getHlAttr().intValue() != 0;
                // Example: a Cc value of 5 (binary 101) checks CCS and CCL but not CCK.
                case "CCS": return (t.getCcAttr().intValue() & 1) != 0;
                case "CCK": return (t.getCcAttr().intValue() & 2) != 0;
                case "CCL": return (t.getCcAttr().intValue() & 4) != 0;
                case "BJS": return (t.getBjAttr().intValue() & 1) != 0;
                case "BJK": return (t.getBjAttr().intValue() & 2) != 0;
                case "BJL": return (t.getBjAttr().intValue() & 4) != 0;
                case "DSS": return (t.getDsAttr().intValue() & 1) != 0;
                case "DSK": return (t.getDsAttr().intValue() & 2) != 0;
                case "DSL": return (t.getDsAttr().intValue() & 4) != 0;
            }
            // A suffix not listed, or a name that differs only in spelling, leaves the box
            // unchecked.
            return false;
        }
    }
}
