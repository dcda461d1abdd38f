/*
 * Polls the Twitch stream API for one channel on a timer, keeping the latest stream info and an
 * online flag and raising Updated after each successful poll. The channel name is captured once
 * when the tracker is built. Timer polls run on thread-pool threads and TrackNow starts a poll on
 * a new thread, so Updated handlers are not called on the UI thread.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Timers;

namespace Clitch.Twitch
{
    public class StreamTracker
    {
        private System.Timers.Timer UpdateTimer = new System.Timers.Timer();

        private string StreamName;

        public event EventHandler Updated;

        public Stream StreamInfo { get; private set; }

        public bool IsStreamOnline { get; private set; }

        /// <summary>
        /// The interval is in milliseconds, as System.Timers.Timer uses.
        /// </summary>
        public StreamTracker(Stream stream, double updateInterval)
        {
            this.StreamInfo = stream;
            this.StreamName = stream.ChannelInfo.Name;

            this.UpdateTimer.Interval = updateInterval;
            this.UpdateTimer.Elapsed += this.UpdateTimer_Elapsed;
        }

        public void Start()
        {
            // Enabled is checked first, so repeated Start or Stop calls have no further effect.
            if (!this.UpdateTimer.Enabled)
                this.UpdateTimer.Start();
        }

        public void Stop()
        {
            if (this.UpdateTimer.Enabled)
                this.UpdateTimer.Stop();
        }

        public void TrackNow()
        {
            // Runs one poll at once outside the timer, passing null event arguments, which the
            // handler never reads.
            Thread updateThread = new Thread(() => this.UpdateTimer_Elapsed(this.UpdateTimer, null));
            updateThread.Start();
        }

        private void UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                Stream updatedInfo = Twitch.Stream.RetrieveForName(this.StreamName);
                this.IsStreamOnline = updatedInfo != null;

                // When the channel is offline, the last known StreamInfo is kept.
                if (this.IsStreamOnline)
                    this.StreamInfo = updatedInfo;

                if (this.Updated != null)
                    this.Updated(this, new EventArgs());
            }
            catch (WebException)
            {
                // A network failure ends the poll quietly: Updated is not raised and both
                // properties keep their previous values.
                return;
            }
        }
    }
}
