/*
 * Points the UpdateFileListUri setting at the second argument, starts UpdaterExecutable on the
 * first, prints the first UpdateStarting or Exited event it raises and ends the process with exit
 * code 0. Main sleeps forever, so the process lives until one of those events calls Report.
 */
using Clitch.Properties;
using Clitch.Updater;
using System;
using System.Threading;

namespace UpdaterProbe
{
    /// <summary>
    /// Usage: UpdaterProbe.exe UPDATER_EXE FILE_LIST_URI. Prints the first event the Updater raises.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            Settings.Default["UpdateFileListUri"] = args[1];
            UpdaterExecutable updater = new UpdaterExecutable(args[0]);
            updater.UpdateStarting += (sender, e) => Report("UpdateStarting " + e.NewVersion);
            updater.Exited += (sender, e) => Report("Exited " + e.ExitCode);
            updater.Start(false, false, true);
            Thread.Sleep(Timeout.Infinite);
        }

        static void Report(string line)
        {
            Console.WriteLine(line);
            Environment.Exit(0);
        }
    }
}
