/*
 * Helpers for the updater: event data naming the relative path of the file being worked on, a
 * check whether a given executable is running, and a download that creates the target folder
 * first. IsExecutableRunning matches processes by name and then by full module path, ignoring
 * case, so a program with the same name in another folder doesn't count.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Net;

namespace Updater
{
    internal class FileUpdateEventArgs : EventArgs
    {
        public string Path
        {
            get;
            private set;
        }

        public FileUpdateEventArgs(string path)
        {
            Path = path;
        }
    }

    public static class Utils
    {
        public static bool IsExecutableRunning(string executablePath)
        {
            FileInfo Info = new FileInfo(executablePath);

            foreach (var Process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Info.Name)))
            {
                try
                {
                    if (Process.MainModule.FileName.ToLower() == Info.FullName.ToLower())
                    {
                        return true;
                    }
                }
                catch (Win32Exception)
                {
                    // An executable running with administrative privileges and
                    // Updater.exe running without Administrator would throw:
                    // ""Access is denied" (from System.ComponentModel namespace)"
                    // no matter what arguments Process.MainModule carries,
                    // so the remaining processes are checked
                    continue;
                }
            }

            return false;
        }

        public static void DownloadFile(string address, string path)
        {
            // Only a path with a folder part gets its folders created; a bare file name is written
            // relative to the current directory.
            if (path.Contains(Path.DirectorySeparatorChar.ToString()))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            }

            using (WebClient Client = new WebClient())
            {
                // WebClient.DownloadFile overwrites a file already at the path.
                Client.DownloadFile(address, path);
            }
        }
    }
}
