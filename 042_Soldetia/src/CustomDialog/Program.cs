/*
 * Starts the Windows Forms application with visual styles and runs the configuration file dialog
 * as its main form.
 */
using System;
using System.Windows.Forms;

namespace CustomDialog
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The message loop runs until this dialog closes.
            Application.Run(new Soldetia.Setup.CustomDialog.CustomDialog());
        }
    }
}
