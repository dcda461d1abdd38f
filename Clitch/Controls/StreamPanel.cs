/*
 * Fills a stream tile from a Stream: the medium preview or, on a failed download, a placeholder,
 * the channel status as title, and viewers with the channel name. Name holds the channel name, and
 * equality is delegated to the wrapped streams.
 */
using Clitch.Properties;
using Clitch.Twitch;
using System;
using System.Drawing;
using System.Net;
namespace Clitch.Controls
{
    public class StreamPanel : BaseStreamPanel
    {
        private Stream DisplayedStream;
        public StreamPanel(Stream stream)
        {
            this.DisplayedStream = stream;
            this.Name = stream.ChannelInfo.Name;
            try
            {
                // Redrawn at 240x135 so a preview of any size fills the box.
                this.PreviewBox.Image = new Bitmap(stream.PreviewImage.Medium, this.PreviewBox.Size);
            }
            catch (WebException)
            {
                this.PreviewBox.Image = new Bitmap(Resources.StreamPreviewMissing, this.PreviewBox.Size);
            }
            this.TitleLabel.Text = stream.ChannelInfo.Status;
            this.ViewerLabel.Text = String.Format("{0:n0} viewers on {1}", stream.ViewerCount, stream.ChannelInfo.DisplayName);
        }

        public Stream GetStream()
        {
            return DisplayedStream;
        }
        public bool Equals(StreamPanel other)
        {
            return this.DisplayedStream.Equals(other.DisplayedStream);
        }
    }
}
