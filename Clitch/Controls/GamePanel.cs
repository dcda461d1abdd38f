/*
 * Fills a game row from a GameEntry with name, cover, channel and viewer counts, and hands out a
 * provider listing that game's streams. A failed cover download falls back to a bundled
 * placeholder scaled to the 52x72 box.
 */
using Clitch.Properties;
using Clitch.Providers;
using Clitch.Twitch;
using System;
using System.Drawing;
using System.Net;
namespace Clitch.Controls
{
    public class GamePanel : BaseGamePanel
    {
        private GameEntry Entry;
        public GamePanel(GameEntry entry)
        {
            this.Entry = entry;
            this.Name = entry.GameInfo.Name;

            try
            {
                this.PreviewBox.Image = entry.GameInfo.PreviewImage.Small;
            }
            catch (WebException)
            {
                this.PreviewBox.Image = new Bitmap(Resources.GameLogoMissing, this.PreviewBox.Size);
            }
            this.TitleLabel.Text = entry.GameInfo.Name;
            this.ChannelLabel.Text = String.Format("{0:n0} channels", entry.ChannelCount);
            this.ViewerLabel.Text = String.Format("{0:n0} viewers", entry.ViewerCount);
        }

        /// <summary>
        /// Equality is delegated to the entries, so panels built from equal entries compare equal;
        /// other must not be null, or the field access throws.
        /// </summary>
        public bool Equals(GamePanel other)
        {
            return Entry.Equals(other.Entry);
        }

        public GameEntry GetGameEntry()
        {
            return Entry;
        }

        public override IStreamProvider GetStreamProvider()
        {
            return new GameStreamProvider(Entry);
        }
    }
}
