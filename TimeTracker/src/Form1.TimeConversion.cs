using System;
using System.Media;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TimeTracker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// konvertiert einen string in eine Zeit in Sekunden (mit Hundertsteln)
        /// </summary>
        /// <param name="zeit">im Format mm:ss:hh</param>
        private float getSeconds(string zeit)
        {
            float seconds;
            Match teile = Regex.Match(zeit, @"(\d+):(\d+):(\d+)");
            if (teile.Success)
            {
                // Each field is read from its regex group, e.g. "01:23:45" gives 60 + 23 + 0.45
                // = 83.45 seconds.
                seconds = (float)(Convert.ToSingle(teile.Groups[1].Value) * 60);
                seconds = (float)(Convert.ToSingle(teile.Groups[2].Value) + seconds);
                seconds = (float)(Convert.ToSingle(teile.Groups[3].Value) / 100d + seconds);
            }
            else
            {
                // Dots become commas, so parsing expects a comma decimal separator in the current
                // culture; non-numeric input throws FormatException.
                zeit = Regex.Replace(zeit, @"\.", ",");
                seconds = Convert.ToSingle(zeit);
            }
            return seconds;
        }

        private void btnNpCancel_Click(object sender, EventArgs e)
        {
            tabTurnier.Visible = false;
            gbTurnier.Enabled = true;
        }
    }
}
