using Clitch.Forms;
using Clitch.Properties;
using Clitch.Updater;
using System;
using System.Windows.Forms;

namespace Clitch
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (Settings.Default.StartupUpdateCheck)
            {
                // The same check as the Settings dialog's, quietly; an update ends Clitch, and the
                // Updater starts it again.
                Updater.Updater.DeleteTempExecutable();
                UpdaterExecutable updater = Updater.Updater.GetTempExecutable();
                updater.Exited += (sender, e) => Updater.Updater.DeleteTempExecutable();
                updater.UpdateStarting += (sender, e) => Environment.Exit(0);
                updater.Start(true, true, true);
            }

            Application.Run(new MainForm());
        }
    }
}
