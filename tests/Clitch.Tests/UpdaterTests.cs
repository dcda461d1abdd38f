/*
 * Drives Updater.Updater, aliased UpdateEngine, against an update server from the stubs folder
 * that publishes a release folder as version 2.1.0 with a files.xml list. Each test gets two fresh
 * temporary folders, an installation and a release, filled by the constructor so that files are
 * the same, changed, added, removed, under Ignored or under Data; Dispose deletes both. The
 * engine's steps run in a fixed order: RetrieveVersionInfo, BuildLocalFileHashes,
 * CompareFileLists, CreateBackup, then PerformUpdate, with RestoreBackup after a failure. Other
 * tests run Updater.exe as a process, check a listed path escaping the installation is refused,
 * and read UpdaterExecutable's first event through UpdaterProbe.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using Xunit;
using UpdateEngine = Updater.Updater;

namespace Clitch.Tests
{
    public class UpdaterTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own pair of folders.
        /// </summary>
        private readonly string Installation = NewFolder(), Release = NewFolder();

        public UpdaterTests()
        {
            Write(this.Installation, "same.txt", "same");
            Write(this.Installation, "changed.txt", "old");
            Write(this.Installation, "gone.txt", "gone");
            Write(this.Installation, Path.Combine("Ignored", "mine.txt"), "mine");
            Write(this.Installation, Path.Combine("Data", "kept.txt"), "kept");
            Write(this.Release, "same.txt", "same");
            Write(this.Release, "changed.txt", "new");
            Write(this.Release, "added.txt", "added");
            Write(this.Release, Path.Combine("Sub", "new.txt"), "sub");
            Write(this.Release, Path.Combine("Ignored", "mine.txt"), "theirs");
            Write(this.Release, Path.Combine("Data", "kept.txt"), "kept");
        }

        public void Dispose()
        {
            Directory.Delete(this.Installation, true);
            Directory.Delete(this.Release, true);
        }

        [Fact]
        public void AnInstallationIsUpdatedFromTheFileList()
        {
            // The server publishes the release folder and reports 2.1.0 as the latest version.
            using (StandIn server = new StandIn(Path.Combine("update-server", "serve.py"), this.Release, "2.1.0"))
            {
                UpdateEngine updater = this.Engine(server);

                Assert.Equal(new Version(2, 1, 0), updater.RetrieveVersionInfo());
                updater.BuildLocalFileHashes();
                // CompareFileLists returns the number of differing files it found; same.txt and
                // Data/kept.txt have identical text on both sides.
                Assert.Equal(4, updater.CompareFileLists());
                updater.CreateBackup();
                updater.PerformUpdate();
            }

            Assert.Equal("new", Read("changed.txt"));
            Assert.Equal("added", Read("added.txt"));
            Assert.Equal("sub", Read(Path.Combine("Sub", "new.txt")));
            // The release's text never replaces mine, because Ignored matches the ignored entry
            // passed in Engine.
            Assert.Equal("mine", Read(Path.Combine("Ignored", "mine.txt")));
            Assert.Equal("kept", Read(Path.Combine("Data", "kept.txt")));
            Assert.False(File.Exists(Path.Combine(this.Installation, "gone.txt")));
            // A successful PerformUpdate leaves no _backup folder behind.
            Assert.False(Directory.Exists(Path.Combine(this.Installation, "_backup")));
        }

        [Fact]
        public void AFailedDownloadLeavesTheBackupToRestore()
        {
            using (StandIn server = new StandIn(Path.Combine("update-server", "serve.py"), this.Release, "2.1.0"))
            {
                // Deleting changed.txt from the release after the list was served makes its
                // download fail inside PerformUpdate.
                File.Delete(Path.Combine(this.Release, "changed.txt"));
                this.FailedUpdate(server).RestoreBackup();

                // RestoreBackup returns the installation to its state before PerformUpdate,
                // including gone.txt, and then removes _backup.
                Assert.Equal("old", Read("changed.txt"));
                Assert.Equal("gone", Read("gone.txt"));
                Assert.False(Directory.Exists(Path.Combine(this.Installation, "_backup")));

                // A file that cannot be restored, here as a file stands in place of its folder,
                // keeps the backup.
                UpdateEngine updater = this.FailedUpdate(server);
                // Replacing the Data folder with a file of the same name makes kept.txt impossible
                // to restore to its path.
                Directory.Delete(Path.Combine(this.Installation, "Data"), true);
                File.WriteAllText(Path.Combine(this.Installation, "Data"), "in the way");
                updater.RestoreBackup();
            }

            Assert.Equal("old", Read("changed.txt"));
            // The files that could be restored are back, while _backup stays with kept.txt inside
            // it.
            Assert.Equal("kept", Read(Path.Combine("_backup", "Data", "kept.txt")));
        }

        [Fact]
        public void TheUpdaterStartedInTheInstallationLeavesItselfAlone()
        {
            string output = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string name in new[] { "Updater.exe", "Updater.exe.config", "Clitch.exe" })
            {
                // Each file goes to both folders, so the lists match except where changed below.
                File.Copy(Path.Combine(output, name), Path.Combine(this.Installation, name));
                File.Copy(Path.Combine(output, name), Path.Combine(this.Release, name));
            }
            // Appending text makes the release's Updater.exe differ from the installed one, so the
            // list offers a replacement that the running updater must not write over itself.
            File.AppendAllText(Path.Combine(this.Release, "Updater.exe"), "newer");

            using (StandIn server = new StandIn(Path.Combine("update-server", "serve.py"), this.Release, "2.1.0"))
            {
                // Started in its folder, with the application named by a relative path.
                ProcessStartInfo info = new ProcessStartInfo(Path.Combine(this.Installation, "Updater.exe"), string.Format("-u {0} -e Clitch.exe -q", new Uri(server.Address, "files.xml")));
                info.WorkingDirectory = this.Installation;
                info.UseShellExecute = false;
                info.RedirectStandardOutput = true;
                // LD_LIBRARY_PATH makes the process load libraries from stubs/winapi/bin.
                info.EnvironmentVariables["LD_LIBRARY_PATH"] = Path.Combine(StandIn.STUBS, "winapi", "bin");
                using (Process updater = Process.Start(info))
                {
                    // The first output line is the version the updater retrieved.
                    Assert.Equal("2.1.0", updater.StandardOutput.ReadLine());
                    updater.WaitForExit();
                    Assert.Equal(0, updater.ExitCode);
                }
            }

            Assert.Equal("new", Read("changed.txt"));
            // The installed Updater.exe still equals the build output, without the appended text.
            Assert.Equal(File.ReadAllBytes(Path.Combine(output, "Updater.exe")), File.ReadAllBytes(Path.Combine(this.Installation, "Updater.exe")));
        }

        [Fact]
        public void AListedPathOutsideTheInstallationIsRefused()
        {
            using (StandIn server = new StandIn(Path.Combine("update-server", "serve.py"), this.Release, "2.1.0"))
            {
                // The list names ../escaped.txt, a path that resolves to the installation's parent
                // folder.
                File.WriteAllText(Path.Combine(this.Release, "files.xml"), "<VersionInfo><LatestVersion>2.1.0</LatestVersion><Files><RemoteFile>"
                    + "<Name>../escaped.txt</Name><Hash>0</Hash><DownloadPath>added.txt</DownloadPath></RemoteFile></Files></VersionInfo>");
                UpdateEngine updater = this.Engine(server);
                updater.RetrieveVersionInfo();
                updater.BuildLocalFileHashes();
                updater.CompareFileLists();

                // PerformUpdate must throw InvalidDataException for that entry instead of writing
                // the file.
                Assert.Throws<InvalidDataException>(() => updater.PerformUpdate());
            }

            // Nothing was written next to the installation folder.
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(this.Installation), "escaped.txt")));
        }

        [Fact]
        public void UpdaterExecutableReportsWhatARealUpdaterRunFinds()
        {
            using (StandIn server = new StandIn(Path.Combine("update-server", "serve.py"), this.Release, "2.1.0"))
            {
                // The lists name no files, so the Updater stops before it could touch the probe's folder.
                File.WriteAllText(Path.Combine(this.Release, "newer.xml"), "<VersionInfo><LatestVersion>2.1.0</LatestVersion></VersionInfo>");
                File.WriteAllText(Path.Combine(this.Release, "same.xml"), "<VersionInfo><LatestVersion>1.0.0</LatestVersion></VersionInfo>");

                // Probe returns the first line UpdaterProbe prints: the event's name followed by
                // its argument.
                Assert.Equal("UpdateStarting 2.1.0", Probe(new Uri(server.Address, "newer.xml")));
                Assert.Equal("Exited VersionUpToDate", Probe(new Uri(server.Address, "same.xml")));
            }
            // With no server at this address the updater exits with UpdateServerUnavailable.
            Assert.Equal("Exited UpdateServerUnavailable", Probe(new Uri("http://127.0.0.1:9/files.xml")));
        }

        /// <summary>
        /// Runs UpdaterExecutable from the probe executable (tests/UpdaterProbe) against the list.
        /// </summary>
        private static string Probe(Uri fileList)
        {
            string output = AppDomain.CurrentDomain.BaseDirectory;
            // The probe's folder comes from replacing Clitch.Tests with UpdaterProbe in the test
            // output path, so both projects must build to parallel folders.
            ProcessStartInfo info = new ProcessStartInfo(Path.Combine(output.Replace("Clitch.Tests", "UpdaterProbe"), "UpdaterProbe.exe"),
                string.Format("\"{0}\" \"{1}\"", Path.Combine(output, "Updater.exe"), fileList));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["LD_LIBRARY_PATH"] = Path.Combine(StandIn.STUBS, "winapi", "bin");
            using (Process probe = Process.Start(info))
            {
                // Only the first line is read, since the probe exits right after printing it.
                return probe.StandardOutput.ReadLine();
            }
        }

        /// <summary>
        /// Runs an update whose download fails, up to the restore of its backup.
        /// </summary>
        private UpdateEngine FailedUpdate(StandIn server)
        {
            UpdateEngine updater = this.Engine(server);
            updater.RetrieveVersionInfo();
            updater.BuildLocalFileHashes();
            updater.CompareFileLists();
            updater.CreateBackup();

            // The WebException must come from PerformUpdate, after CreateBackup has made a backup
            // to restore.
            Assert.Throws<WebException>(() => updater.PerformUpdate());
            return updater;
        }

        private UpdateEngine Engine(StandIn server)
        {
            // The installation path gets a trailing separator, and the ignore list holds the
            // single entry ignored.
            return new UpdateEngine(new Uri(server.Address, "files.xml"), this.Installation + Path.DirectorySeparatorChar, new List<string> { "ignored" });
        }

        private string Read(string name)
        {
            return File.ReadAllText(Path.Combine(this.Installation, name));
        }

        private static void Write(string folder, string name, string text)
        {
            // Parent folders are created first, so nested names such as Sub/new.txt can be
            // written.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, name)));
            File.WriteAllText(Path.Combine(folder, name), text);
        }

        private static string NewFolder()
        {
            // The Updater lowercases the installation's path, as Windows' paths are compared.
            string folder = Path.Combine(Path.GetTempPath(), "clitch-test-" + Guid.NewGuid().ToString("n"));
            // A new GUID in the name gives each folder a unique path under the temp folder.
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
