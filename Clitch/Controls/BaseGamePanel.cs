/*
 * Lays out a fixed 240x74 game row: a 52x72 cover on the left and three stacked labels to its
 * right. Clicks on any child are forwarded as the panel's own Click, so a host handles only that
 * one event. A Paint handler draws one-pixel rules along the top and bottom edges, and
 * Highlight/Dehighlight swap the background to mark selection. Subclasses fill in image and texts
 * and choose the stream provider for the row.
 */
using Clitch.Providers;
using Clitch.Twitch;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Clitch.Controls
{
    public abstract class BaseGamePanel : Panel
    {
        protected PictureBox PreviewBox = new PictureBox();
        protected Label TitleLabel = new Label();
        protected Label ChannelLabel = new Label();
        protected Label ViewerLabel = new Label();

        public BaseGamePanel()
        {
            this.Size = new Size(240, 74);
            this.Margin = new Padding(0);
            this.Cursor = Cursors.Hand;
            this.Paint += GamePanel_Paint;

            this.PreviewBox.Size = new Size(52, 72);
            this.PreviewBox.Location = new Point(0, 1);
            // A child's Click is not raised on its parent by itself, so each child is wired to the
            // forwarding handler.
            this.PreviewBox.Click += Control_Click;
            this.Controls.Add(this.PreviewBox);

            this.TitleLabel.Size = new Size(160, 14);
            this.TitleLabel.AutoSize = false;
            this.TitleLabel.AutoEllipsis = true;
            this.TitleLabel.Location = new Point(60, 15);
            this.TitleLabel.ForeColor = TwitchColors.LightText;
            this.TitleLabel.Click += Control_Click;
            this.Controls.Add(this.TitleLabel);

            this.ChannelLabel.Size = new Size(160, 13);
            this.ChannelLabel.AutoSize = false;
            this.ChannelLabel.Location = new Point(60, 30);
            this.ChannelLabel.ForeColor = TwitchColors.MediumText;
            this.ChannelLabel.Click += Control_Click;
            this.Controls.Add(this.ChannelLabel);

            this.ViewerLabel.Size = new Size(160, 13);
            this.ViewerLabel.AutoSize = false;
            this.ViewerLabel.Location = new Point(60, 44);
            this.ViewerLabel.ForeColor = TwitchColors.MediumText;
            this.ViewerLabel.Click += Control_Click;
            this.Controls.Add(this.ViewerLabel);
        }

        public void Highlight()
        {
            this.BackColor = TwitchColors.HighlightColor;
        }

        public void Dehighlight()
        {
            this.BackColor = Color.Transparent;
        }

        /// <summary>
        /// Each subclass decides which streams selecting its row should list.
        /// </summary>
        public abstract IStreamProvider GetStreamProvider();

        private void GamePanel_Paint(object sender, PaintEventArgs e)
        {
            // A new pen is created on every paint, and released after it.
            using (Pen p = new Pen(TwitchColors.MediumText, 1f))
            {
                // Width - 1 and Height - 1 are the last pixel column and row, so at 240x74 the
                // lines run from x 0 to 239 at y 0 and y 73.
                e.Graphics.DrawLine(p, 0, 0, this.Width - 1, 0);
                e.Graphics.DrawLine(p, 0, this.Height - 1, this.Width - 1, this.Height - 1);
            }
        }

        private void Control_Click(object sender, EventArgs e)
        {
            this.OnClick(e);
        }
    }
}
