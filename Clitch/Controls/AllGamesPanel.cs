/*
 * Builds the fixed "all games" row of the game list: image and labels show totals from two Twitch
 * queries, and a click yields a provider tied to no single game.
 */
using Clitch.Properties;
using Clitch.Providers;
using Clitch.Twitch;
using System;
namespace Clitch.Controls
{
    public class AllGamesPanel : BaseGamePanel
    {
        public AllGamesPanel()
        {
            // Only the total counts these two responses report are read; their items go unused.
            StreamApi streamApi = StreamApi.GetAll(1, 0);
            GameApi gameApi = GameApi.GetAll(1, 0);

            this.PreviewBox.Image = Resources.AllGamesImage;
            this.TitleLabel.Text = "ALL THE GAMES";
            this.ChannelLabel.Text = String.Format("{0:n0} channels", streamApi.TotalStreamCount);
            this.ViewerLabel.Text = String.Format("{0:n0} games", gameApi.TotalGameCount);
        }
        
        public override IStreamProvider GetStreamProvider()
        {
            return new StreamProvider();
        }
    }
}
