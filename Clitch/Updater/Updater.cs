using System.IO;
using System.Windows.Forms;

namespace Clitch.Updater
{
    public static class Updater
    {
        /// <summary>
        /// The Updater is expected next to the application's executable. It runs from a copy in the
        /// temporary folder, so that the update can replace the original.
        /// </summary>
        private static readonly string TEMP_EXECUTABLE_PATH = Path.Combine(Path.GetTempPath(), "Updater.exe");

        public static UpdaterExecutable GetTempExecutable()
        {
            // The Updater's configuration file is copied with it.
            foreach (string file in Directory.GetFiles(Application.StartupPath, "Updater.exe*"))
            {
                File.Copy(file, Path.Combine(Path.GetTempPath(), Path.GetFileName(file)), true);
            }
            return new UpdaterExecutable(TEMP_EXECUTABLE_PATH);
        }

        public static void DeleteTempExecutable()
        {
            foreach (string file in Directory.GetFiles(Path.GetTempPath(), "Updater.exe*"))
            {
                File.Delete(file);
            }
        }
    }
}
