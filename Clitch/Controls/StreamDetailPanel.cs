/*
 * Builds the detail view for one live stream: a channel box and a current-stream box stacked at
 * the top, plus controls to start playback. The constructor does its lookups up front, fetching
 * the user profile, the Livestreamer quality list and the logo and preview images, with fallbacks
 * where a lookup fails. Pressing the start button creates an HTTP host for the chosen quality,
 * registers it with the log window and waits for its events. The event handlers use Invoke so
 * their UI work runs on the panel's own thread, then open a player or remove the stream box.
 */
using Clitch.Forms;
using Clitch.Livestreamer;
using Clitch.Properties;
using Clitch.Twitch;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
namespace Clitch.Controls
{
    public class StreamDetailPanel : Panel
    {
        private GroupBox ChannelGroupBox, StreamGroupBox;
        private ComboBox QualitySelector;
        private Stream DisplayedStream;
        private Button StartButton;

        public StreamDetailPanel(Stream stream)
        {
            this.ChannelGroupBox = new GroupBox();
            this.StreamGroupBox = new GroupBox();
            this.QualitySelector = new ComboBox();
            this.StartButton = new Button();

            User user = null;
            try
            {
                // A failed lookup leaves user null; the bio and "On Twitch since" fields then show
                // fallback text instead of the panel failing.
                user = User.RetrieveForName(stream.ChannelInfo.Name);
            }
            catch (WebException) { }

            this.DisplayedStream = stream;
            
            this.Dock = DockStyle.Fill;
            this.Padding = new Padding(10, 0, 10, 0);
            this.AutoScroll = true;
            
            #region Channel info control setup
            this.ChannelGroupBox.Dock = DockStyle.Top;
            this.ChannelGroupBox.Height = 200;
            this.ChannelGroupBox.Text = "Channel Info";
            this.ChannelGroupBox.ForeColor = TwitchColors.ButtonColor;

            PictureBox logoBox = new PictureBox();
            logoBox.Size = new Size(50, 50);
            // The logo is redrawn into a new 50x50 bitmap so a source of any size fits the box.
            logoBox.Image = new Bitmap(stream.ChannelInfo.Logo, logoBox.Size);
            logoBox.Location = new Point(10, 15);
            this.ChannelGroupBox.Controls.Add(logoBox);

            Label nameLabel = new Label();
            nameLabel.Font = new Font(nameLabel.Font.FontFamily, 14, FontStyle.Bold);
            nameLabel.ForeColor = TwitchColors.DarkText;
            nameLabel.Location = new Point(65, 20);
            nameLabel.Text = stream.ChannelInfo.DisplayName;
            // Width is the group box width minus the 65-pixel left offset and a 10-pixel right
            // gap; Left|Right anchoring then stretches the label as the box resizes.
            nameLabel.Size = new Size(this.ChannelGroupBox.Width - nameLabel.Location.X - 10, 25);
            nameLabel.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            nameLabel.AutoEllipsis = true;
            this.ChannelGroupBox.Controls.Add(nameLabel);

            Label bioLabel = new Label();
            bioLabel.Font = new Font(bioLabel.Font, FontStyle.Italic);
            bioLabel.ForeColor = TwitchColors.DarkText;
            bioLabel.Location = new Point(65, 46);
            bioLabel.Text = (user != null && !String.IsNullOrEmpty(user.Bio)) ? user.Bio : "No Bio";
            bioLabel.Size = new Size(this.ChannelGroupBox.Width - bioLabel.Location.X - 10, 14);
            bioLabel.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            bioLabel.AutoEllipsis = true;
            this.ChannelGroupBox.Controls.Add(bioLabel);

            Label twitchInfoLabel = new Label();
            twitchInfoLabel.ForeColor = TwitchColors.DarkText;
            twitchInfoLabel.Location = new Point(10, 70);
            twitchInfoLabel.Size = new Size(this.ChannelGroupBox.Width - twitchInfoLabel.Location.X - 10, 104);
            twitchInfoLabel.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            twitchInfoLabel.AutoEllipsis = true;
            // The (object) cast gives both branches of the first argument one type, a DateTime or
            // "unknown". Only a known true age flag prints Yes, so an unknown flag shows No; a
            // Delay of 30 prints "30 seconds", a missing one "unknown".
            twitchInfoLabel.Text = String.Format("On Twitch since: {0}\nTotal views: {1:n0}\nFollowers: {2:n0}\nFor mature audience only: {3}\nTwitch partner: {4}\nLanguage: {5}\nBroadcaster language: {6}\nStream delay: {7}",
                (user != null) ? user.CreatedAt.ToLocalTime() : (object) "unknown",
                stream.ChannelInfo.ViewCount,
                stream.ChannelInfo.FollowerCount,
                ((stream.ChannelInfo.IsAgeRestricted.HasValue && stream.ChannelInfo.IsAgeRestricted.Value) ? "Yes" : "No"),
                stream.ChannelInfo.IsPartner ? "Yes" : "No",
                stream.ChannelInfo.Language,
                stream.ChannelInfo.BroadcasterLanguage,
                (stream.ChannelInfo.Delay.HasValue) ? String.Format("{0:n0} seconds", stream.ChannelInfo.Delay.Value) : "unknown");
            this.ChannelGroupBox.Controls.Add(twitchInfoLabel);

            LinkLabel twitchLinkLabel = new LinkLabel();
            twitchLinkLabel.LinkColor = twitchLinkLabel.VisitedLinkColor = TwitchColors.ButtonColor;
            twitchLinkLabel.Text = "Visit on Twitch";
            // The channel URI is stored as link data over the whole text; the click handler reads
            // it back as a Uri.
            twitchLinkLabel.Links.Add(0, twitchLinkLabel.Text.Length, stream.ChannelInfo.ChannelUri);
            twitchLinkLabel.Location = new Point(10, 175);
            twitchLinkLabel.Size = new Size(this.ChannelGroupBox.Width - twitchLinkLabel.Location.X - 10, 14);
            twitchLinkLabel.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            twitchLinkLabel.AutoEllipsis = true;
            twitchLinkLabel.LinkClicked += TwitchLinkLabel_LinkClicked;
            this.ChannelGroupBox.Controls.Add(twitchLinkLabel);
            #endregion

            // Starts empty, so if the lookup throws, the loop below adds no quality items.
            List<string> qualities = new List<string>();

            try
            {
                // An empty result is treated like an offline stream: the exception is thrown and
                // caught right here, so both cases end with the start button disabled.
                qualities = Livestreamer.Livestreamer.GetExecutable().GetQualityOptions(stream.ChannelInfo.Name);
                if (qualities.Count == 0)
                {
                    throw new StreamOfflineException();
                }
            }
            catch (StreamOfflineException)
            {
                this.StartButton.Enabled = false;
            }
            
            #region Stream control setup
            this.StreamGroupBox.Dock = DockStyle.Top;
            this.StreamGroupBox.Height = 455;
            this.StreamGroupBox.Text = "Current Stream";
            this.StreamGroupBox.ForeColor = TwitchColors.ButtonColor;

            PictureBox previewBox = new PictureBox();
            previewBox.Size = new Size(640, 360);
            try
            {
                previewBox.Image = stream.PreviewImage.Large;
            }
            catch (WebException)
            {
                previewBox.Image = Resources.StreamPreviewMissing;
            }
            previewBox.Location = new Point(10, 15);
            this.StreamGroupBox.Controls.Add(previewBox);

            Label titleLabel = new Label(), stateLabel = new Label(), detailLabel = new Label();
            titleLabel.ForeColor = stateLabel.ForeColor = detailLabel.ForeColor = TwitchColors.DarkText;
            titleLabel.AutoEllipsis = stateLabel.AutoEllipsis = detailLabel.AutoEllipsis = true;

            titleLabel.Location = new Point(10, 380);
            stateLabel.Location = new Point(10, 395);
            detailLabel.Location = new Point(10, 410);

            // Size is a struct, so the chained assignment gives each of the three labels its own
            // copy.
            titleLabel.Size = stateLabel.Size = detailLabel.Size = new Size(this.StreamGroupBox.Width - titleLabel.Location.X - 10, 14);
            titleLabel.Anchor = stateLabel.Anchor = detailLabel.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
            titleLabel.Text = String.Format("Status: {0}", stream.ChannelInfo.Status);
            stateLabel.Text = String.Format("Currently playing: {0}, online since: {1} ({2:n0} viewers)", stream.Game, stream.CreatedAt.ToLocalTime(), stream.ViewerCount);
            detailLabel.Text = String.Format("Source resolution (guess): {0}x{1}, Average FPS: {2:n2}", stream.VideoWidth, stream.VideoHeight, stream.AverageFps);

            this.StreamGroupBox.Controls.AddRange(new Control[] { titleLabel, stateLabel, detailLabel });

            this.QualitySelector.FlatStyle = FlatStyle.Flat;
            this.QualitySelector.DropDownStyle = ComboBoxStyle.DropDownList;
            this.QualitySelector.BackColor = TwitchColors.ButtonColor;
            this.QualitySelector.ForeColor = TwitchColors.LightText;

            string defaultQuality = Properties.Settings.Default.DefaultStreamQuality;

            foreach (string quality in qualities)
            {
                string itemName = "";

                // Only "best" stays lower-case; other options get a capital first letter, e.g.
                // "source" becomes "Source" while "720p" stays "720p".
                if (quality == "best")
                {
                    itemName = quality;
                }
                else
                {
                    itemName = quality[0].ToString().ToUpper() + quality.Substring(1);
                }

                this.QualitySelector.Items.Add(itemName);

                // The saved default is compared case-insensitively with the raw option name, not
                // the display text.
                if (quality.ToLower() == defaultQuality.ToLower())
                {
                    this.QualitySelector.SelectedItem = itemName;
                }
            }

            // If no option matched the default, the first one is selected; with no options nothing
            // is selected and the button is already disabled.
            if (QualitySelector.SelectedIndex < 0 && QualitySelector.Items.Count > 0)
            {
                QualitySelector.SelectedIndex = 0;
            }

            this.QualitySelector.Location = new Point(10, 425);
            this.QualitySelector.Width = 150;
            this.StreamGroupBox.Controls.Add(this.QualitySelector);

            this.StartButton.FlatStyle = FlatStyle.Flat;
            this.StartButton.BackColor = TwitchColors.ButtonColor;
            this.StartButton.ForeColor = TwitchColors.LightText;
            this.StartButton.Location = new Point(170, 425);
            this.StartButton.Text = "Open Stream";
            this.StartButton.Size = new Size(100, 21);
            this.StartButton.Click += StartButton_Click;
            this.StreamGroupBox.Controls.Add(this.StartButton);
            #endregion

            // Docked-Top controls added later sit above earlier ones, so adding gap, stream box,
            // then channel box stacks them top to bottom as channel box, stream box, then the
            // 10-pixel gap.
            Panel gap = new Panel();
            gap.Dock = DockStyle.Top;
            gap.Height = 10;
            this.Controls.Add(gap);
            
            this.Controls.Add(StreamGroupBox);
            this.Controls.Add(ChannelGroupBox);
        }

        private void TwitchLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start((e.Link.LinkData as Uri).AbsoluteUri);
        }

        private void StartButton_Click(object sender, EventArgs e)
        {
            // Only a flag known to be true asks for confirmation; answering No returns before the
            // button is disabled or a host is created.
            if (this.DisplayedStream.ChannelInfo.IsAgeRestricted.HasValue)
            {
                if (this.DisplayedStream.ChannelInfo.IsAgeRestricted.Value)
                {
                    if (MessageBox.Show("The broadcaster indicated that the channel is intended for mature audiences. Do you want to start watching?", "Maturity Filter", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }
                }
            }

            // Stays disabled until the host reports streaming, so repeated clicks cannot create
            // further hosts; the not-found path does not re-enable it but removes the whole stream
            // box.
            this.StartButton.Enabled = false;

            // Lower-casing the selected display text restores the option name, e.g. "Source" to
            // "source"; the button is only enabled when options exist, and then one is always
            // selected.
            LivestreamerHttpHost host = Livestreamer.Livestreamer.GetExecutable().CreateHttpHost(this.DisplayedStream, this.QualitySelector.SelectedItem.ToString().ToLower());

            LivestreamerLogForm.GetInstance().AddHttpHost(host, this.DisplayedStream.ChannelInfo.DisplayName);

            // Both handlers are attached before Start, so no event the host raises after starting
            // is missed.
            host.StreamingStarted += HttpHost_StreamingStarted;
            host.StreamNotFound += HttpHost_StreamNotFound;

            host.Start();
        }

        private void HttpHost_StreamingStarted(object sender, EventArgs e)
        {
            // Invoke runs this on the thread that owns the panel; the new player form is owned by
            // the panel's parent form.
            this.Invoke(new Action(() =>
            {
                new PlayerForm(sender as LivestreamerHttpHost).Show(this.FindForm());
                this.StartButton.Enabled = true;
            }));
        }

        private void HttpHost_StreamNotFound(object sender, EventArgs e)
        {
            this.Invoke(new Action(() =>
            {
                MessageBox.Show("The stream does not appear to be online anymore and can therefore not be opened.", "Stream Not Found", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Removing the stream box takes away the quality selector and start button, so no
                // further attempt can be made here; the host is also unregistered from the log
                // window.
                this.Controls.Remove(StreamGroupBox);
                LivestreamerLogForm.GetInstance().RemoveHttpHost(sender as LivestreamerHttpHost);
            }));
        }
    }
}
