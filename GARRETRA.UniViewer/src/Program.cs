/*
 * Starts the viewer by enabling visual styles and GDI text rendering, then runs a MainForm given
 * the command-line arguments.
 */
using System;
using System.Windows.Forms;
using GARRETRA.UV;
using GARRETRA.UV.IMVA.Formats;

namespace GARRETRA.UniViewer
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(args));
       }
    }
}
