using Clitch.Properties;
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace Clitch.Updater
{
    public class UpdaterExitedEventArgs : EventArgs
    {
        public UpdaterExitCode ExitCode { get; private set; }

        public UpdaterExitedEventArgs(UpdaterExitCode exitCode)
        {
            this.ExitCode = exitCode;
        }
    }

    public class UpdateStartingEventArgs : EventArgs
    {
        public Version NewVersion { get; private set; }

        public UpdateStartingEventArgs(Version newVersion)
        {
            this.NewVersion = newVersion;
        }
    }

    public class UpdaterExecutable
    {
        private Process UpdaterProcess = new Process();

        /// <summary>
        /// Events are raised on the thread that called Start when it has a synchronization context
        /// (the UI thread), otherwise on the thread that saw the Updater's output or exit.
        /// </summary>
        private SynchronizationContext Context;

        public event EventHandler<UpdaterExitedEventArgs> Exited;
        public event EventHandler<UpdateStartingEventArgs> UpdateStarting;

        public UpdaterExecutable(string file)
        {
            this.UpdaterProcess.StartInfo.FileName = file;
            this.UpdaterProcess.StartInfo.UseShellExecute = false;
            this.UpdaterProcess.StartInfo.RedirectStandardOutput = true;
            this.UpdaterProcess.EnableRaisingEvents = true;
            this.UpdaterProcess.OutputDataReceived += this.UpdaterProcess_OutputDataReceived;
            this.UpdaterProcess.Exited += this.UpdaterProcess_Exited;
        }

        public void Start(bool restart, bool confirm, bool quiet)
        {
            this.UpdaterProcess.StartInfo.Arguments = string.Format("-u \"{0}\" -e \"{1}\"{2}{3}{4}",
                Settings.Default.UpdateFileListUri, Application.ExecutablePath,
                restart ? " -r" : "", confirm ? " -c" : "", quiet ? " -q" : "");
            this.Context = SynchronizationContext.Current;

            this.UpdaterProcess.Start();
            this.UpdaterProcess.BeginOutputReadLine();
        }

        private void Raise(Action action)
        {
            if (this.Context != null)
                this.Context.Post(state => action(), null);
            else
                action();
        }

        private void UpdaterProcess_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // The only line the Updater writes to standard output is the version it updates to.
            Version newVersion;
            if (e.Data != null && Version.TryParse(e.Data.Trim(), out newVersion) && this.UpdateStarting != null)
                this.Raise(() => this.UpdateStarting(this, new UpdateStartingEventArgs(newVersion)));
        }

        private void UpdaterProcess_Exited(object sender, EventArgs e)
        {
            // Exit codes are taken as signed bytes, so -1 stays -1 where the system reports 255.
            UpdaterExitCode exitCode = (UpdaterExitCode)(sbyte)this.UpdaterProcess.ExitCode;
            if (this.Exited != null)
                this.Raise(() => this.Exited(this, new UpdaterExitedEventArgs(exitCode)));
        }
    }
}
