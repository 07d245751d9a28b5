/*
 * Shows or hides the obedience, field-run and CSC group boxes, sets the captions of the run group
 * boxes and enables or disables the round selector, all from the current text of cbWkDisziplin.
 * Every test is a case-sensitive substring check except one exact comparison. The if blocks run in
 * a fixed order, and a later match overwrites a caption set by an earlier one, so their order
 * decides the final text.
 */
using System;
using System.Windows.Forms;
using System.Runtime;

namespace TimeTracker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Reads only cbWkDisziplin.Text. A caption changes only when a pattern matches, so a
        /// caption from an earlier call stays if nothing matches now.
        /// </summary>
        private void setGroupBoxVisibility()
        {
            /// Beschreibung der Gruppeboxen (Beschriftung des Rahmens; Text='gbWkVkLaufe')
            /// 
            gbWkGehorsam.Visible = cbWkDisziplin.Text.IndexOf("Gehorsam") > -1 ? true : false;

            // Any one of the four substrings is enough; "Sprint VK CaniCross" shows this box
            // because it contains "Cross".
            gbWkGlLaeufe.Visible = cbWkDisziplin.Text.IndexOf("Gelände") > -1 ||
                cbWkDisziplin.Text.IndexOf("Cross")    > -1 ||
                cbWkDisziplin.Text.IndexOf("Jöring")   > -1 ||
                cbWkDisziplin.Text.IndexOf("Scooter")  > -1 ? true : false;

            gbWkCSC.Visible = cbWkDisziplin.Text.IndexOf("Combinat") > -1 ||
                cbWkDisziplin.Text.IndexOf("Shorty") > -1 ? true : false;

            // Exact comparison, so a text that only contains "Hindernislauf", such as "VK
            // Hindernislauf", is left to the VK/DK block below.
            if (cbWkDisziplin.Text.Equals("Hindernislauf"))
            {
                gbWkVkLaufe.Text = "Hindernislauf";
            }
            if (cbWkDisziplin.Text.IndexOf("Combination") > -1)
            {
                gbWkVkLaufe.Text = "Combinations-Speed-Cup CSC";
            }
            if (cbWkDisziplin.Text.IndexOf("Shorty") > -1)
            {
                gbWkVkLaufe.Text = "Shorty";
            }
            // Runs after the single-discipline captions, so a VK or DK text ends up with its
            // combined caption.
            if (cbWkDisziplin.Text.IndexOf("VK") > -1 ||
                cbWkDisziplin.Text.IndexOf("DK") > -1)
            {
                if (cbWkDisziplin.Text.IndexOf("Hindernislauf") > -1)
                {
                    // "Sprint VK Hindernislauf" gives "Sprint Vierkampf - Hindernislauf", while
                    // "DK Hindernislauf" gives "Dreikampf - Hindernislauf".
                    gbWkVkLaufe.Text = (cbWkDisziplin.Text.IndexOf("VK") > -1 ? (cbWkDisziplin.Text.IndexOf("Sprint") > -1 ? "Sprint " : "") + "Vierkampf" : "Dreikampf") + " - Hindernislauf";
                }
                if (cbWkDisziplin.Text.IndexOf("Slalom") > -1)
                {
                    gbWkVkLaufe.Text = (cbWkDisziplin.Text.IndexOf("VK") > -1 ? (cbWkDisziplin.Text.IndexOf("Sprint") > -1 ? "Sprint " : "") + "Vierkampf" : "Dreikampf") + " - Slalom";
                }
                if (cbWkDisziplin.Text.IndexOf("Hürdenlauf") > -1)
                {
                    gbWkVkLaufe.Text = (cbWkDisziplin.Text.IndexOf("VK") > -1 ? (cbWkDisziplin.Text.IndexOf("Sprint") > -1 ? "Sprint " : "") + "Vierkampf" : "Dreikampf") + " - Hürdenlauf";
                }
                if (cbWkDisziplin.Text.IndexOf("CaniCross") > -1)
                {
                    // Writes the field-run box, not gbWkVkLaufe.
                    gbWkGlLaeufe.Text = "Sprint Vierkampf - CaniCross";
                }
            }

            // Texts with "VK" skip this block, which keeps the caption set just above, while DK
            // texts can still enter it.
            if (!(cbWkDisziplin.Text.IndexOf("VK") > -1) &&
                (cbWkDisziplin.Text.IndexOf("Gelände") > -1 ||
                 cbWkDisziplin.Text.IndexOf("Cani") > -1 ||
                 cbWkDisziplin.Text.IndexOf("Bike") > -1 ||
                 cbWkDisziplin.Text.IndexOf("Dog") > -1)
                )
            {
                // Checks 1km, then 2km, then 5km, so the first one found decides.
                string length = cbWkDisziplin.Text.IndexOf("1km") > -1 ? "1km" : cbWkDisziplin.Text.IndexOf("2km") > -1 ? "2km" : cbWkDisziplin.Text.IndexOf("5km") > -1 ? "5km" : "";
                // Used only when no distance was found: "CaniCross Kurz" gives "Kurzstrecke", and
                // a text with neither "Sprint" nor "Kurz" gives "Langstrecke".
                length = length.Equals("") ? cbWkDisziplin.Text.IndexOf("Sprint") > -1 ? "Sprint" : cbWkDisziplin.Text.IndexOf("Kurz") > -1 ? "Kurzstrecke" : "Langstrecke" : length;

                if (cbWkDisziplin.Text.IndexOf("Gelände") > -1)
                {
                    gbWkGlLaeufe.Text = "Geländelauf " + length;
                }
                if (cbWkDisziplin.Text.IndexOf("Cani") > -1)
                {
                    gbWkGlLaeufe.Text = "CaniCross " + length;
                }
                if (cbWkDisziplin.Text.IndexOf("Bike") > -1)
                {
                    gbWkGlLaeufe.Text = "BikeJöring " + length;
                }
                // Checked last, so "Dog" wins over any earlier match in the same text.
                if (cbWkDisziplin.Text.IndexOf("Dog") > -1)
                {
                    gbWkGlLaeufe.Text = "DogScooter " + length;
                }
            }
            #region cbWkDurchgang
            /// cbWkDurchgang - deaktiviert für Gehorsam, Hürdenlauf, Geländelauf und Sprint Vierkampf
            /// 
            cbWkDurchgang.Enabled = cbWkDisziplin.Text.IndexOf("Gehorsam") > -1 ||
                cbWkDisziplin.Text.IndexOf("Hürden") > -1 ||
                cbWkDisziplin.Text.IndexOf("Gelände") > -1 ||
                cbWkDisziplin.Text.IndexOf("Sprint V") > -1 ? false : true;

            #endregion cbWkDurchgang
        }
    }
}
