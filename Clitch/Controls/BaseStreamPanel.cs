/*
 * Lays out a fixed 240x165 stream tile: a 240x135 preview on top, then a title line and a viewer
 * line beneath it. Child clicks are forwarded to the panel's own Click so the whole tile acts as
 * one target; subclasses set the image and texts.
 */
using Clitch.Twitch;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Clitch.Controls
{
    public abstract class BaseStreamPanel : Panel
    {
        protected PictureBox PreviewBox = new PictureBox();
        protected Label TitleLabel = new Label();
        protected Label ViewerLabel = new Label();

        public BaseStreamPanel()
        {
            this.Size = new Size(240, 165);
            // Side margins of 5 and a bottom margin of 10 keep neighbouring tiles apart.
            this.Margin = new Padding(5, 0, 5, 10);
            this.Cursor = Cursors.Hand;

            this.PreviewBox.Size = new Size(240, 135);
            this.PreviewBox.Location = new Point(0, 0);
            this.PreviewBox.Click += Control_Click;
            this.Controls.Add(this.PreviewBox);

            this.TitleLabel.Size = new Size(240, 14);
            this.TitleLabel.AutoSize = false;
            this.TitleLabel.AutoEllipsis = true;
            // Y 136 starts one pixel below the 135-pixel preview; the viewer label at 151 follows
            // the 14-pixel title plus one pixel.
            this.TitleLabel.Location = new Point(0, 136);
            this.TitleLabel.ForeColor = TwitchColors.DarkText;
            this.TitleLabel.Click += Control_Click;
            this.Controls.Add(this.TitleLabel);

            this.ViewerLabel.Size = new Size(240, 13);
            this.ViewerLabel.AutoSize = false;
            this.ViewerLabel.Location = new Point(0, 151);
            this.ViewerLabel.ForeColor = TwitchColors.MediumText;
            this.ViewerLabel.Click += Control_Click;
            this.Controls.Add(this.ViewerLabel);
        }

        private void Control_Click(object sender, EventArgs e)
        {
            this.OnClick(e);
        }
    }
}
