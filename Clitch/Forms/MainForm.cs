/*
 * Runs a two-column stream browser: games on the left, and on the right either the streams of the
 * selected game or search, or the details of one stream. Each of the three BackgroundTask loaders
 * pairs a work delegate that builds panels with a Finished handler that wires their events and
 * adds them to a container. LoadStreams reads CurrentProvider, so a game click or a search always
 * sets it before StreamLoader.Start. Paging takes its offset from how many controls a container
 * already holds, which is why More keeps the container and Reload clears it first.
 */
using Clitch.Controls;
using Clitch.Providers;
using Clitch.Utils;
using Clitch.Twitch;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Net;
using System.Net.Cache;
using System.Collections;
using Clitch.Properties;

namespace Clitch.Forms
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// GameLoader and StreamLoader are built once and restarted for every load; DetailLoader is
        /// replaced on each stream click and stays null until the first one.
        /// </summary>
        private BackgroundTask<List<BaseGamePanel>> GameLoader;
        private BackgroundTask<List<StreamPanel>> StreamLoader;
        private BackgroundTask<StreamDetailPanel> DetailLoader;

        /// <summary>
        /// The highlighted game; null before any game is picked and after a search.
        /// </summary>
        private BaseGamePanel CurrentGamePanel;

        /// <summary>
        /// The source that LoadStreams pages through, set by a game click or by a search.
        /// </summary>
        private IStreamProvider CurrentProvider;

        public MainForm()
        {
            InitializeComponent();

            GameContainer.HorizontalScroll.Maximum = 0;
            GameContainer.AutoScroll = true;

            StreamContainer.HorizontalScroll.Maximum = 0;
            StreamContainer.AutoScroll = true;

            GameLabel.ForeColor = TwitchColors.LightText;
            StreamLabel.ForeColor = TwitchColors.DarkText;

            MainSplitter.Panel2.BackColor = TwitchColors.LightBackground;
            MainLayout.Panel1.BackColor = TwitchColors.DarkText;

            StreamMoreButton.ForeColor = BackButton.ForeColor = StreamReloadButton.ForeColor = GameMoreButton.ForeColor = GameReloadButton.ForeColor = TwitchColors.LightText;
            StreamMoreButton.BackColor = BackButton.BackColor = StreamReloadButton.BackColor = GameMoreButton.BackColor = GameReloadButton.BackColor = TwitchColors.ButtonColor;

            // The marquee bar at the right of the status strip is shown on TasksRunning and hidden
            // again on NoTasksRunning.
            BaseTask.TasksRunning += (s, ea) => { LoadingBar.Visible = true; };
            BaseTask.NoTasksRunning += (s, ea) => { LoadingBar.Visible = false; };

            GameLoader = new BackgroundTask<List<BaseGamePanel>>(LoadGames);
            GameLoader.Finished += GameLoader_Finished;

            StreamLoader = new BackgroundTask<List<StreamPanel>>(LoadStreams);
            StreamLoader.Finished += StreamLoader_Finished;

            // Only games load at startup; streams wait for a game click or a search, since
            // CurrentProvider is still null here.
            GameLoader.Start();
        }

        /// <summary>
        /// The first batch starts with an AllGamesPanel, so it asks the API for one fewer entry;
        /// later batches subtract that panel from the offset. Example with a batch size of 20:
        /// first load gives 1 + 19 panels, and the next asks for 20 at offset 20 - 1 = 19.
        /// </summary>
        private List<BaseGamePanel> LoadGames()
        {
            uint batchSize = Settings.Default.GameBatchSize;

            List<BaseGamePanel> gamePanels = new List<BaseGamePanel>();

            try
            {
                GameApi api = null;

                // Reload clears GameContainer before starting, so it also takes this first-batch
                // path and gets the AllGamesPanel again.
                if (GameContainer.Controls.Count == 0)
                {
                    gamePanels.Add(new AllGamesPanel());
                    api = GameApi.GetAll(batchSize - 1, 0);
                }
                else
                {
                    api = GameApi.GetAll(batchSize, (uint)GameContainer.Controls.Count - 1);
                }

                foreach (var gameEntry in api.GameEntries)
                {
                    gamePanels.Add(new GamePanel(gameEntry));
                }
            }
            catch (WebException)
            {
                MessageBox.Show("The games could not be retrieved from the Twitch API. Please try to load them (or something else) again after a short while.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return gamePanels;
        }

        /// <summary>
        /// The offset is the count of stream panels already shown, so Load More continues the list
        /// and a cleared container starts again at 0. A WebException yields an empty or partial
        /// list.
        /// </summary>
        private List<StreamPanel> LoadStreams()
        {
            uint batchSize = Settings.Default.StreamBatchSize;

            List<StreamPanel> streamPanels = new List<StreamPanel>();

            try
            {
                foreach (var stream in CurrentProvider.GetStreams(batchSize, (uint)StreamContainer.Controls.Count))
                {
                    streamPanels.Add(new StreamPanel(stream));
                }
            }
            catch (WebException)
            {
                MessageBox.Show("The streams could not be retrieved from the Twitch API. Please try to load them (or something else) again after a short while.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return streamPanels;
        }

        /// <summary>
        /// Puts StreamContainer back into Panel2 if a detail panel or nothing replaced it; its own
        /// children are untouched, so Back returns to the same list.
        /// </summary>
        private void ShowStreams()
        {
            if (!StreamPanelSplitter.Panel2.Contains(StreamContainer))
            {
                StreamPanelSplitter.Panel2.Controls.Clear();
                StreamPanelSplitter.Panel2.Controls.Add(StreamContainer);
            }

            BackButtonPanel.Visible = false;
            StreamButtonPanel.Visible = true;
        }

        private void ShowStreams(IEnumerable<StreamPanel> additionalStreamPanels)
        {
            ShowStreams();

            foreach (var additionalStreamPanel in additionalStreamPanels)
            {
                StreamContainer.Controls.Add(additionalStreamPanel);
            }
        }

        /// <summary>
        /// Swaps the list out for the detail panel and shows Back in place of More and Reload.
        /// </summary>
        private void ShowStreamDetails(StreamDetailPanel detailPanel)
        {
            StreamPanelSplitter.Panel2.Controls.Clear();
            StreamPanelSplitter.Panel2.Controls.Add(detailPanel);

            StreamButtonPanel.Visible = false;
            BackButtonPanel.Visible = true;
        }

        private void GamePanel_Click(object sender, EventArgs e)
        {
            BaseGamePanel clickedGamePanel = sender as BaseGamePanel;

            // Clicking the game that is already selected keeps the current list.
            if (clickedGamePanel == CurrentGamePanel)
                return;

            // Pending stream and detail loads are cancelled before the list is emptied and the
            // provider changed.
            StreamLoader.Cancel();

            if (DetailLoader != null)
                DetailLoader.Cancel();

            BackButtonPanel.Visible = false;
            StreamButtonPanel.Visible = false;

            if (CurrentGamePanel != null)
                CurrentGamePanel.Dehighlight();

            StreamPanelSplitter.Panel2.Controls.Clear();
            StreamContainer.Controls.Clear();

            CurrentGamePanel = clickedGamePanel;
            // The provider must be set before StreamLoader.Start, since LoadStreams reads it.
            CurrentProvider = clickedGamePanel.GetStreamProvider();

            CurrentGamePanel.Highlight();

            StreamLoader.Start();
        }

        private void StreamPanel_Click(object sender, EventArgs e)
        {
            StreamButtonPanel.Visible = false;

            StreamPanel clickedPanel = sender as StreamPanel;

            // The lambda captures the clicked panel; a new task and a new Finished subscription
            // are made for every click.
            DetailLoader = new BackgroundTask<StreamDetailPanel>(() => new StreamDetailPanel(clickedPanel.GetStream()));

            StreamPanelSplitter.Panel2.Controls.Clear();

            DetailLoader.Finished += DetailLoader_Finished;

            DetailLoader.Start();
        }

        private void GameLoader_Finished(object sender, BackgroundTaskFinishedEventArgs<List<BaseGamePanel>> e)
        {
            foreach (var game in e.Result)
            {
                // Panels are matched by Name, so a game already in the container is skipped.
                if (!GameContainer.Controls.ContainsKey(game.Name))
                {
                    game.Click += GamePanel_Click;
                    game.MouseEnter += GamePanel_MouseEnter;
                    GameContainer.Controls.Add(game);

                    // Reload clears the container but keeps CurrentGamePanel, so the fresh panel
                    // with the same Name takes over the selection and highlight.
                    if (CurrentGamePanel != null && CurrentGamePanel.Name == game.Name)
                    {
                        CurrentGamePanel = game;
                        game.Highlight();
                    }
                }
            }

            // The buttons hidden by More or Reload come back only once the batch is in.
            GameButtonPanel.Visible = true;
        }

        private void StreamLoader_Finished(object sender, BackgroundTaskFinishedEventArgs<List<StreamPanel>> e)
        {
            // Panels whose Name is already present are dropped, so streams repeated between
            // batches do not appear twice.
            e.Result.RemoveAll(stream => StreamContainer.Controls.ContainsKey(stream.Name));
            foreach (var stream in e.Result)
            {
                stream.Click += StreamPanel_Click;
                stream.MouseEnter += StreamPanel_MouseEnter;
            }

            ShowStreams(e.Result);

            // The title is read from the provider when the batch arrives, after a search or game
            // click has replaced it.
            StreamLabel.Text = CurrentProvider.GetTitle();
        }

        private void DetailLoader_Finished(object sender, BackgroundTaskFinishedEventArgs<StreamDetailPanel> e)
        {
            ShowStreamDetails(e.Result);
        }

        private void GameMoreButton_Click(object sender, EventArgs e)
        {
            // The container is kept, so LoadGames pages on from the current count.
            GameButtonPanel.Visible = false;
            GameLoader.Start();
        }

        private void GameReloadButton_Click(object sender, EventArgs e)
        {
            GameButtonPanel.Visible = false;

            // Emptying the container makes LoadGames take its first-batch path.
            GameContainer.Controls.Clear();

            GameLoader.Start();
        }

        private void StreamMoreButton_Click(object sender, EventArgs e)
        {
            StreamButtonPanel.Visible = false;
            StreamLoader.Start();
        }

        private void StreamReloadButton_Click(object sender, EventArgs e)
        {
            // Reloads the same provider from offset 0; ShowStreams shows the buttons again when
            // the batch arrives.
            StreamButtonPanel.Visible = false;
            StreamContainer.Controls.Clear();

            StreamLoader.Start();
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            ShowStreams();
        }

        private void Panel_MouseEnter(object sender, EventArgs e)
        {
            // Focus moves to the hovered container only while this form holds focus, so hovering
            // never pulls focus from another window.
            if (ContainsFocus)
                (sender as Panel).Focus();
        }

        private void GamePanel_MouseEnter(object sender, EventArgs e)
        {
            // Hovering a game panel focuses its container rather than the panel itself.
            if (ContainsFocus)
                GameContainer.Focus();
        }

        private void StreamPanel_MouseEnter(object sender, EventArgs e)
        {
            if (ContainsFocus)
                StreamContainer.Focus();
        }

        private void SettingsIcon_Click(object sender, EventArgs e)
        {
            using (SettingsForm settings = new SettingsForm())
                settings.ShowDialog();
        }

        private void SearchIcon_Click(object sender, EventArgs e)
        {
            // InputBox returns an empty string when cancelled, so cancelling and an empty query
            // both leave the current view as it is.
            string input = Interaction.InputBox("Enter a search query to find a stream. The search query may be a (part of a) stream name, stream title or game name.", "Search streams", "");

            if (string.IsNullOrEmpty(input))
                return;

            StreamLoader.Cancel();

            if (DetailLoader != null)
                DetailLoader.Cancel();

            BackButtonPanel.Visible = false;
            StreamButtonPanel.Visible = false;

            StreamPanelSplitter.Panel2.Controls.Clear();
            StreamContainer.Controls.Clear();

            // A search is not tied to a game, so the selection is dropped and a later click on
            // that game loads it again.
            if (CurrentGamePanel != null)
            {
                CurrentGamePanel.Dehighlight();
                CurrentGamePanel = null;
            }

            CurrentProvider = new SearchStreamProvider(input);

            StreamLoader.Start();
        }

        private void LivestreamerLogIcon_Click(object sender, EventArgs e)
        {
            // GetInstance supplies the log window; it is shown if hidden, otherwise brought
            // forward.
            LivestreamerLogForm log = LivestreamerLogForm.GetInstance();
            if (!log.Visible) log.Show();
            else log.Focus();
        }
    }
}
