/*
 * Handlers for a competition scoring section of the form. Obedience points are copied from button
 * captions into four text boxes and summed into a rounded-up total. Error points are raised or
 * lowered in fixed steps and never go below zero. Edits re-enable the matching save buttons. One
 * helper adds up times and penalties, and another asks before an existing team time is
 * overwritten.
 */
using System;
using System.Data.SQLite;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;

namespace TimeTracker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Adds in double and then narrows to float, e.g. t1=10.5, t2=20.25, p1=1, p2=2 gives
        /// 33.75.
        /// </summary>
        private float getGesamtzeit(float t1, float t2, int p1, int p2)
        {
            return (float)((double)t1 + t2 + p1 + p2);
        }

        private void btnWkGehorsam_Click(object sender, EventArgs e)
        {
            // The pattern lazily skips leading text and captures a run of at least two digits
            // before " Pkt.", so "Sitz 15 Pkt." becomes "15". If the caption does not match,
            // Regex.Replace returns it unchanged.
            if (sender.Equals(this.btnWkGehorsam1))
                this.tbWkGehorsam1.Text = Regex.Replace(this.btnWkGehorsam1.Text, ".*?(\\d+\\d+) Pkt.", "$1");
            if (sender.Equals(this.btnWkGehorsam2))
                this.tbWkGehorsam2.Text = Regex.Replace(this.btnWkGehorsam2.Text, ".*?(\\d+\\d+) Pkt.", "$1");
            if (sender.Equals(this.btnWkGehorsam3))
                this.tbWkGehorsam3.Text = Regex.Replace(this.btnWkGehorsam3.Text, ".*?(\\d+\\d+) Pkt.", "$1");
            if (sender.Equals(this.btnWkGehorsam4))
                this.tbWkGehorsam4.Text = Regex.Replace(this.btnWkGehorsam4.Text, ".*?(\\d+\\d+) Pkt.", "$1");
        }

        private void tbWkGehorsam1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A key is blocked only when the sender is mtbWkGlLaufzeit. Digits, backspace, comma,
            // period and colon still pass there.
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != (char)Keys.Back && e.KeyChar != ',' && e.KeyChar != '.' && sender.Equals(this.mtbWkGlLaufzeit) && e.KeyChar != ':')
                e.Handled = true;
        }

        private void tbWkGehorsam1_TextChanged(object sender, EventArgs e)
        {
            TextBox tb = (TextBox) sender;
            try
            {
                // Periods become commas before parsing. Assigning Text raises TextChanged again,
                // but that second pass finds no period to replace.
                tb.Text = Regex.Replace(tb.Text, "\\.", ",");
                // The total box is skipped, so writing the total below does not trigger another
                // recomputation.
                if (!sender.Equals(this.tbWkGehorsamGesamt))
                {
                    float gesamt1;
                    double w1, w2, w3, w4;
                    // The four boxes are summed as a running total, e.g. 10 + 12,5 + 8 + 9,25 =
                    // 39,75, which Math.Ceiling turns into 40.
                    w2 = Convert.ToSingle(this.tbWkGehorsam2.Text);
                    w1 = Convert.ToSingle(this.tbWkGehorsam1.Text) + w2;
                    w3 = Convert.ToSingle(this.tbWkGehorsam3.Text) + w1;
                    w4 = Convert.ToSingle(this.tbWkGehorsam4.Text) + w3;
                    gesamt1 = (float)w4;
                    this.tbWkGehorsamGesamt.Text = string.Format("{0}", Math.Ceiling(gesamt1));
                }
                this.btnWkGehorsamSave.Enabled = true;
            }
            catch (Exception)
            {
                // Any parse failure, such as an empty box or letters, resets the edited box to
                // "0". That assignment raises TextChanged again, and the total is then recomputed
                // with zero.
                tb.Text = "0";
            }
        }
        private void btnWkGlDis_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Plus buttons add 1, 2, 4 or 10 to the error points. Minus buttons subtract and clamp at
        /// zero, e.g. 3 minus 4 gives -1, which is stored as 0.
        /// </summary>
        private void btnWkP1_Click(object sender, EventArgs e)
        {
            if (sender.Equals(this.btnWkP1))
                this.tbWkFehlerpkt.Text = string.Format("{0}", Convert.ToInt32(this.tbWkFehlerpkt.Text) + 1);
            if (sender.Equals(this.btnWkP2))
                this.tbWkFehlerpkt.Text = string.Format("{0}", Convert.ToInt32(this.tbWkFehlerpkt.Text) + 2);
            if (sender.Equals(this.btnWkP4))
                this.tbWkFehlerpkt.Text = string.Format("{0}", Convert.ToInt32(this.tbWkFehlerpkt.Text) + 4);
            if (sender.Equals(this.btnWkP10))
                this.tbWkFehlerpkt.Text = string.Format("{0}", Convert.ToInt32(this.tbWkFehlerpkt.Text) + 10);
            if (sender.Equals(this.btnWkM1))
            {
                int zw2;
                int zw = Convert.ToInt32(this.tbWkFehlerpkt.Text) - 1;
                if (zw <= 0)
                    zw2 = 0;
                else
                    zw2 = zw;
                this.tbWkFehlerpkt.Text = string.Format("{0}", zw2);
            }
            if (sender.Equals(this.btnWkM2))
            {
                int zw2;
                int zw = Convert.ToInt32(this.tbWkFehlerpkt.Text) - 2;
                if (zw <= 0)
                    zw2 = 0;
                else
                    zw2 = zw;
                this.tbWkFehlerpkt.Text = string.Format("{0}", zw2);
            }
            if (sender.Equals(this.btnWkM4))
            {
                int zw2;
                int zw = Convert.ToInt32(this.tbWkFehlerpkt.Text) - 4;
                if (zw <= 0)
                    zw2 = 0;
                else
                    zw2 = zw;
                this.tbWkFehlerpkt.Text = string.Format("{0}", zw2);
            }
            if (sender.Equals(this.btnWkM10))
            {
                int zw2;
                int zw = Convert.ToInt32(this.tbWkFehlerpkt.Text) - 10;
                if (zw <= 0)
                    zw2 = 0;
                else
                    zw2 = zw;
                this.tbWkFehlerpkt.Text = string.Format("{0}", zw2);
            }
            // Every click on any of these buttons enables both save and cancel.
            this.btnWkVkSave.Enabled = true;
            this.btnWkVkAbbruch.Enabled = true;
        }

        /// <summary>
        /// Returns true only when the user answers Yes; closing the dialog any other way returns
        /// false.
        /// </summary>
        private bool showAllreadyExistMessage()
        {
            if (MessageBox.Show("Für dieses Team wurde bereits eine Zeit ermittelt.\r\nSoll diese Zeit überschrieben werden?", "Eintrag überschreiben", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                return true;
            }
            return false;
        }
    }
}
