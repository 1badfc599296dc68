/*
 * Entry point: enables visual styles and runs FormMain on an STA thread until that window closes.
 */
using System;
using System.Windows.Forms;

namespace EzDisplay
{
    static class Program
    {
        public static tons.EzRegistry myRegistry;
        public static string myLanguage;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }
    }
}
