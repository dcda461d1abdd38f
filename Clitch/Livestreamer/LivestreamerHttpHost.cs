/*
 * Wraps one livestreamer process that serves a stream at a local HTTP address and turns its output
 * into events. Start hooks the exit and line events, then launches the process and begins reading
 * standard output and error asynchronously. Each non-empty line is forwarded through DataReceived
 * and then checked: a loopback address sets MediaUri and raises StreamingStarted, and a line
 * starting with the not-found message raises StreamNotFound. These events are raised on the
 * process's output-reading threads rather than the UI thread.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Clitch.Twitch;

namespace Clitch.Livestreamer
{
    public class LivestreamerHttpHost
    {
        public Stream StreamInfo { get; private set; }

        public Uri MediaUri { get; private set; }

        private Process HostProcess;

        public event DataReceivedEventHandler DataReceived;
        public event EventHandler Exited;
        public event EventHandler StreamingStarted;
        public event EventHandler StreamNotFound;

        private const string STREAM_NOT_FOUND_MESSAGE_START = "error: No streams found on this URL";

        private static readonly Regex MEDIA_URI_REGEX = new Regex("http://127.0.0.1:\\d{4,5}", RegexOptions.Compiled);

        public LivestreamerHttpHost(Process hostProcess, Stream stream)
        {
            this.StreamInfo = stream;
            this.HostProcess = hostProcess;
            
            this.MediaUri = null;
        }

        public void Start()
        {
            // Needs to be set for the Exited event to be raised at all.
            this.HostProcess.EnableRaisingEvents = true;
            this.HostProcess.Exited += HostProcess_Exited;

            this.HostProcess.OutputDataReceived += HostProcess_DataReceived;
            this.HostProcess.ErrorDataReceived += HostProcess_DataReceived;

            this.HostProcess.Start();

            // Asynchronous line reading can only begin once the process has started; both streams
            // feed the same handler.
            this.HostProcess.BeginOutputReadLine();
            this.HostProcess.BeginErrorReadLine();
        }

        public void Stop()
        {
            // Called before Start, HasExited throws InvalidOperationException because no process
            // is running yet.
            if (!this.HostProcess.HasExited)
                this.HostProcess.Kill();
        }

        /// <summary>
        /// True only after an address has been seen and while the process is still running.
        /// </summary>
        public bool IsStreaming {
            get
            {
                return this.MediaUri != null && !this.HostProcess.HasExited;
            }
        }

        private void HostProcess_DataReceived(object sender, DataReceivedEventArgs e)
        {
            // Data is null when a stream closes; empty lines are skipped as well.
            if (string.IsNullOrEmpty(e.Data))
                return;
            
            if (this.DataReceived != null)
                this.DataReceived(this, e);

            // Every line is checked, so a later address replaces MediaUri and raises
            // StreamingStarted again.
            Match match = MEDIA_URI_REGEX.Match(e.Data);
            if (match.Success)
            {
                this.MediaUri = new Uri(match.Value);

                if (this.StreamingStarted != null)
                    this.StreamingStarted(this, new EventArgs());
            }
            else if (e.Data.StartsWith(STREAM_NOT_FOUND_MESSAGE_START))
            {
                if (this.StreamNotFound != null)
                    this.StreamNotFound(this, new EventArgs());
            }
        }

        private void HostProcess_Exited(object sender, EventArgs e)
        {
            if (this.Exited != null)
                this.Exited(this, e);
        }
    }
}
