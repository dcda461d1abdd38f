/*
 * Runs the updater as a small window over a worker thread. Main reads the command-line options
 * into Program's static fields, which the worker in ProgressForm then reads. The worker drives an
 * Updater through the version check, local hashing, comparison, backup, replacement and, on
 * failure, restore, and it posts each stage to the window with BeginInvoke. Every path ends the
 * process with Environment.Exit and an ExitCode, so a launching process learns the outcome from
 * the exit code and, on the attached console, the new version or the error text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Updater
{
    using Properties;



    /// <summary>
    /// Process exit codes: the two negative ones end the run early without an error, 0 is success,
    /// and the rest count on from 1, so InvalidArguments is 1, ApplicationStillRunning 2,
    /// BackupRestored 3 and UpdateServerUnavailable 4.
    /// </summary>
    public enum ExitCode : int
    {
        UserCanceledUpdate = -2,
        VersionUpToDate = -1,

        OK = 0,
        InvalidArguments,
        ApplicationStillRunning,
        BackupRestored,
        UpdateServerUnavailable
    }



    public partial class ProgressForm : Form
    {
        /// <summary>
        /// Sets the title, version label and icon from the target application, then starts the
        /// update on its own thread so the window keeps handling messages while files are hashed
        /// and downloaded.
        /// </summary>
        public ProgressForm()
        {
            InitializeComponent();

            Text = string.Format("{0} Updater", Program.ApplicationInfo.ProductName);
            NumberLabel.Text = Program.ApplicationInfo.ProductVersion;
            // Uses the target executable's icon, not the updater's own.
            Icon = Icon.ExtractAssociatedIcon(Program.ApplicationExecutable);

            // The update thread's BeginInvoke calls need the window handle, which Application.Run
            // would otherwise create only after the thread has started.
            CreateHandle();

            UpdateThread = new System.Threading.Thread(PerformUpdate);
            UpdateThread.Start();
        }

        /// <summary>
        /// Runs on the worker thread, so it may block on network and disk; controls are touched
        /// only inside BeginInvoke delegates, which the UI thread runs in the order they were
        /// posted.
        /// </summary>
        private void PerformUpdate()
        {
            Updater Updater = new Updater(Program.FileListUri, Program.ApplicationFolder, Program.IgnoredPaths);

            Version LatestVersion = null;
            try
            {
                LatestVersion = Updater.RetrieveVersionInfo();
            }
            catch (WebException)
            {
                // Exiting from the worker ends the whole process at once, so LatestVersion is
                // never used while it is still null.
                Environment.Exit((int)ExitCode.UpdateServerUnavailable);
            }

            var CurrentVersion = new Version(Program.ApplicationInfo.ProductVersion);
            if (LatestVersion <= CurrentVersion)
            {
                Environment.Exit((int)ExitCode.VersionUpToDate);
            }

            // Asked only when -c was passed; the message box is shown from the worker thread
            // itself.
            if (Program.AskForConfirmation)
            {
                if (MessageBox.Show(string.Format("A new version ({0}) is available. Update now?", LatestVersion), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    Environment.Exit((int)ExitCode.UserCanceledUpdate);
                }
            }

            // The new version goes to standard output, which reaches the parent's console through
            // AttachConsole, so a launching process can read which version is being installed.
            Console.Out.WriteLine(LatestVersion.ToString());
            Console.Out.Flush();


            BeginInvoke(new Action(delegate
            {
                TextLabel.Text = "Generating local file list...";
                NumberLabel.Text = string.Format("{0} -> {1}", NumberLabel.Text, LatestVersion);
            }));

            Updater.BuildLocalFileHashes();

            BeginInvoke(new Action(delegate
            {
                TextLabel.Text = "Comparing file lists...";
            }));

            // The number of downloads plus deletions becomes the progress bar's maximum.
            int TotalFiles = Updater.CompareFileLists();

            BeginInvoke(new Action(delegate
            {
                TextLabel.Text = "Creating backup...";
            }));

            // The backup is taken before the running-instance check, so cancelling there exits
            // with the backup folder left in place; the next run's BuildLocalFileHashes removes
            // it.
            Updater.CreateBackup();

            BeginInvoke(new Action(delegate
            {
                TextLabel.Text = "Updating...";

                // Switches to a counted bar whose maximum is the number of file operations; each
                // FileUpdated event adds one.
                Bar.Style = ProgressBarStyle.Continuous;
                Bar.Maximum = TotalFiles;
                Bar.Value = 0;
            }));

            // Files of a running instance can't be replaced, so the check repeats after every
            // Retry until no process with the same executable path is left or the user cancels.
            while (Utils.IsExecutableRunning(Program.ApplicationExecutable))
            {
                if (MessageBox.Show(string.Format("At least one instance of {0} is still running. Please close all instances and click \"Retry\" in order to allow the Updater to start updating.", Program.ApplicationInfo.ProductName), Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    ReportError(string.Format("At least one instance of {0} is still running. The update will be canceled.", Program.ApplicationInfo.ProductName));

                    Environment.Exit((int)ExitCode.ApplicationStillRunning);
                }
            }

            bool Failed = false;

            // The handlers are attached only now, so the progress counts just the file operations
            // of PerformUpdate.
            Updater.FileUpdating += ApplicationUpdater_FileUpdating;
            Updater.FileUpdated += ApplicationUpdater_FileUpdated;

            try
            {
                Updater.PerformUpdate();
            }
            catch (Exception e)
            {
                BeginInvoke(new Action(delegate
                {
                    TextLabel.Text = "Restoring backup...";
                }));

                // Any failure, including a path outside the update directory, puts every backed-up
                // file back; files that only the new version brought stay where they were
                // downloaded.
                Updater.RestoreBackup();
                ReportError(string.Format("An error occured while updating: {0}. The old application version will be restored.", e.Message));
                Failed = true;
            }

            BeginInvoke(new Action(delegate
            {
                TextLabel.Text = "Done.";
            }));

            // With -r the application is restarted after success and after a restore alike.
            if (Program.RestartApplication)
            {
                Process.Start(Program.ApplicationExecutable);
            }

            // Exit code 3 tells the caller that the old version is back in place.
            Environment.Exit(Failed ? (int)ExitCode.BackupRestored : (int)ExitCode.OK);
        }

        /// <summary>
        /// Shows the relative path of the file now being downloaded or deleted.
        /// </summary>
        private void ApplicationUpdater_FileUpdating(object sender, FileUpdateEventArgs e)
        {
            BeginInvoke(new Action(delegate
            {
                TextLabel.Text = e.Path;
            }));
        }

        private void ApplicationUpdater_FileUpdated(object sender, FileUpdateEventArgs e)
        {
            BeginInvoke(new Action(delegate
            {
                // Runs after the delegate that set Maximum, since posted delegates run in order,
                // and FileUpdated fires once per counted operation, so the value ends at
                // TotalFiles.
                Bar.Value++;
            }));
        }

        /// <summary>
        /// With -q errors go to standard error instead of a dialog, so an unattended run doesn't
        /// stop waiting for a click.
        /// </summary>
        private void ReportError(string message)
        {
            if (Program.Quiet)
            {
                Console.Error.WriteLine(message);
                Console.Error.Flush();
                return;
            }

            MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Closing is refused while the worker runs; the process ends through Environment.Exit from
        /// the worker instead.
        /// </summary>
        private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (UpdateThread != null && UpdateThread.IsAlive)
            {
                e.Cancel = true;
            }
        }
    }



    /// <summary>
    /// Holds the parsed options as static fields; Main sets them all before the form, and so the
    /// worker thread, is created.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Win32 call that connects this windowed process to the console of the process that
        /// started it, so Console output appears there.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern bool AttachConsole(int dwProcessId);

        private const int ATTACH_PARENT_PROCESS = -1;



        public static Uri FileListUri = null;
        /// <summary>
        /// Set by -e and required; it also supplies the product name, version and icon.
        /// </summary>
        public static string ApplicationExecutable = null;

        /// <summary>
        /// Set by -d, lower-cased, and ending with a directory separator once Main has adjusted it.
        /// </summary>
        public static string ApplicationFolder = null;
        public static FileVersionInfo ApplicationInfo = null;
        /// <summary>
        /// Lower-cased paths relative to ApplicationFolder, from -i plus the updater's own
        /// executable.
        /// </summary>
        public static List<string> IgnoredPaths = new List<string>();

        public static bool RestartApplication = false;
        public static bool AskForConfirmation = false;
        public static bool Quiet = false;



        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Element 0 is the updater's own path; it matches no option and is passed over.
            string[] Arguments = Environment.GetCommandLineArgs();

            for (int i = 0; i < Arguments.Length; i++)
            {
                // An option that needs a value but comes last is ignored rather than rejected.
                if (Arguments[i] == "-u" && Arguments.Length > i + 1)
                {
                    ++i;

                    try
                    {
                        FileListUri = new Uri(Arguments[i]);
                    }
                    catch
                    {
                        // A -u value the Uri constructor can't parse, such as a bare relative
                        // name, ends the run with exit code 1.
                        Environment.Exit((int)ExitCode.InvalidArguments);
                    }
                }
                else if (Arguments[i] == "-e" && Arguments.Length > i + 1)
                {
                    ++i;

                    ApplicationExecutable = Arguments[i];
                }
                else if (Arguments[i] == "-i" && Arguments.Length > i + 1)
                {
                    ++i;

                    // Example: "-i config.ini;logs" adds "config.ini" and "logs", split on the
                    // platform path separator, which is ';' on Windows.
                    IgnoredPaths.AddRange(Arguments[i].ToLower().Split(Path.PathSeparator));
                }
                else if (Arguments[i] == "-d" && Arguments.Length > i + 1)
                {
                    ++i;

                    ApplicationFolder = Arguments[i].ToLower();
                }
                else if (Arguments[i] == "-r")
                {
                    RestartApplication = true;
                }
                else if (Arguments[i] == "-c")
                {
                    AskForConfirmation = true;
                }
                else if (Arguments[i] == "-q")
                {
                    Quiet = true;
                }
            }

            if (string.IsNullOrEmpty(ApplicationExecutable) || FileListUri == null)
            {
                Environment.Exit((int)ExitCode.InvalidArguments);
            }

            // Example: "-e C:\App\App.exe" without -d gives "c:\app"; a bare "App.exe" gives an
            // empty folder, which the next check turns into ".".
            if (string.IsNullOrEmpty(ApplicationFolder))
            {
                ApplicationFolder = Path.GetDirectoryName(ApplicationExecutable).ToLower();
            }

            if (string.IsNullOrEmpty(ApplicationFolder))
            {
                ApplicationFolder = ".";
            }

            // The trailing separator lets Updater strip this prefix from file paths to get
            // relative names.
            if (!ApplicationFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                ApplicationFolder = ApplicationFolder + Path.DirectorySeparatorChar;
            }

            // Ignore `Updater.exe` even if it is not specified
            string FullApplicationFolder = Path.GetFullPath(ApplicationFolder).ToLower();
            if (Application.ExecutablePath.ToLower().StartsWith(FullApplicationFolder))
            {
                IgnoredPaths.Add(Application.ExecutablePath.Substring(FullApplicationFolder.Length).ToLower());
            }


            // Let the Updater be suitable as a child process
            ApplicationInfo = FileVersionInfo.GetVersionInfo(ApplicationExecutable);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The bool result is discarded, so a start without a parent console goes on the same
            // way.
            AttachConsole(ATTACH_PARENT_PROCESS);

            // The form's constructor starts the worker; Application.Run then pumps messages until
            // the worker calls Environment.Exit.
            Application.Run(new ProgressForm());
        }
    }
}
