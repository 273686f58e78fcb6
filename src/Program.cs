/*
 * Starts the WinForms app on an STA thread and hands the command-line arguments to the main form.
 */
using System;
using System.Windows.Forms;

namespace WorldGIS
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new MainFrm(args));
        }
    }
}
