using System;
using System.Windows.Forms;

namespace LineCounter
{
    static class Program
    {
        /// <summary>
        /// mono LineCounter.exe [folder]: browses the folder, the current one when none is given.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm(args.Length > 0 ? args[0] : Environment.CurrentDirectory));
        }
    }
}
