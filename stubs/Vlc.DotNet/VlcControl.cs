// Stand-in for VLC's .NET wrapper (Vlc.DotNet.Core / Vlc.DotNet.Forms), which is not served here:
// only the members PlayerForm calls. VLC is a renderer, so this control draws no video and reports
// no video track; Play opens the media address and reads it on a thread, raising Playing once data
// has arrived for VLC's default network caching time, and Pause toggles that reading.
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace Vlc.DotNet.Core
{
    public class VlcMediaPlayerPlayingEventArgs : EventArgs
    {
    }
}

namespace Vlc.DotNet.Forms
{
    using Vlc.DotNet.Core;

    public class VlcControl : Control
    {
        /// <summary>VLC's default network caching: it buffers this long before it plays.</summary>
        private static readonly TimeSpan NETWORK_CACHING = TimeSpan.FromMilliseconds(1000);

        private Thread ReadThread;
        private volatile bool Stopped;
        private volatile bool Paused;

        public event EventHandler<VlcMediaPlayerPlayingEventArgs> Playing;

        public DirectoryInfo VlcLibDirectory { get; set; }

        public VlcAudio Audio { get; } = new VlcAudio();

        public VlcVideo Video { get; } = new VlcVideo();

        public bool IsPlaying
        {
            get { return this.ReadThread != null && this.ReadThread.IsAlive && !this.Paused; }
        }

        public void EndInit()
        {
            if (this.VlcLibDirectory == null)
                throw new InvalidOperationException("VlcLibDirectory must be set before EndInit.");
        }

        public void Play(Uri media)
        {
            this.Stopped = false;
            this.Paused = false;
            this.ReadThread = new Thread(() => this.Read(media)) { IsBackground = true };
            this.ReadThread.Start();
        }

        public void Pause()
        {
            this.Paused = !this.Paused;
        }

        public void Stop()
        {
            this.Stopped = true;
        }

        private void Read(Uri media)
        {
            byte[] buffer = new byte[4096];
            bool started = false;
            try
            {
                using (WebResponse response = WebRequest.Create(media).GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    DateTime playAt = DateTime.Now + NETWORK_CACHING;
                    while (!this.Stopped)
                    {
                        if (this.Paused)
                        {
                            Thread.Sleep(50);
                            continue;
                        }
                        if (stream.Read(buffer, 0, buffer.Length) <= 0)
                            break;
                        if (!started && DateTime.Now >= playAt)
                        {
                            started = true;
                            if (this.Audio.Volume < 0)
                                this.Audio.Volume = 100;
                            if (this.Playing != null)
                                this.Playing(this, new VlcMediaPlayerPlayingEventArgs());
                        }
                    }
                }
            }
            catch (WebException) { }
            catch (IOException) { }
        }

        protected override void Dispose(bool disposing)
        {
            this.Stop();
            base.Dispose(disposing);
        }
    }

    public class VlcAudio
    {
        public int Volume { get; set; } = -1;

        public bool IsMute { get; private set; }

        public void ToggleMute()
        {
            this.IsMute = !this.IsMute;
        }
    }

    public class VlcVideo
    {
        /// <summary>No video is rendered, so there is no video track.</summary>
        public VlcVideoTracks Tracks { get; } = new VlcVideoTracks();
    }

    public class VlcVideoTracks
    {
        public int Count
        {
            get { return 0; }
        }
    }
}
