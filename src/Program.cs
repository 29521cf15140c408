using System;
using System.Windows.Forms;

namespace sqlTunes
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles must be enabled before the first form is created.
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
