/*
 * Starts the Windows Forms message loop with the main window and shows unhandled exceptions from
 * the UI thread in an error dialog.
 */
namespace alleNor.GeoConverter
{
    using System;
    using System.Threading;
    using System.Windows.Forms;
    using Common.Forms;

    internal static class Program
    {
        /// <summary>
        ///     Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Registered before Run so that exceptions raised by event handlers on the UI thread
            // reach ErrorDialog.
            Application.ThreadException += ThreadException;
            Application.Run(new MainForm());
        }

        private static void ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ErrorDialog.Show(e.Exception);
        }
    }
}
