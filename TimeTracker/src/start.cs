/*
 * Starts the app by running Form1's message loop until that form closes.
 */
using System;
using System.Windows.Forms;

namespace TimeTracker
{
    public class start
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new Form1());
        }
    }
}
