/*
 * Drives the application's forms on the test thread, reaching private fields and handlers by
 * reflection with the PRIVATE flags. The class fixture supplies a Twitch API whose address is
 * written into the settings before each test. Dispose puts back the synchronization context found
 * when the test class was built, because creating a form replaces it.
 */
using Clitch.Controls;
using Clitch.Forms;
using Clitch.Livestreamer;
using Clitch.Properties;
using Clitch.Providers;
using Clitch.Twitch;
using Clitch.Utils;
using System;
using System.Collections.Generic;
using Path = System.IO.Path;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Clitch.Tests
{
    public class FormsTests : IClassFixture<TwitchApiFixture>, IDisposable
    {
        private const BindingFlags PRIVATE = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Creating a form installs the Windows Forms context on the test's thread; it is taken
        /// away again, as the other tests run their background tasks without it.
        /// </summary>
        private readonly SynchronizationContext Context = SynchronizationContext.Current;

        public FormsTests(TwitchApiFixture fixture)
        {
            // TwitchApiUri is application-scoped and has no setter, so it is changed through the
            // settings indexer, which alters the value for this process only.
            Settings.Default["TwitchApiUri"] = fixture.Api.Address.AbsoluteUri;
        }

        public void Dispose()
        {
            SynchronizationContext.SetSynchronizationContext(this.Context);
        }

        [Fact]
        public void AStreamRepeatedInTheNextBatchIsShownOnce()
        {
            using (MainForm form = new MainForm())
            {
                // The games that the form loads at once are waited for, so their task ends.
                FlowLayoutPanel games = (FlowLayoutPanel)typeof(MainForm).GetField("GameContainer", PRIVATE).GetValue(form);
                PumpUntil(() => games.Controls.Count > 0);
                StreamProvider provider = new StreamProvider();
                // StreamLoader_Finished is then called by hand with batches built from this
                // provider.
                typeof(MainForm).GetField("CurrentProvider", PRIVATE).SetValue(form, provider);

                // The second batch starts one stream early, as when the order changed in between.
                foreach (uint offset in new uint[] { 0, 1 })
                {
                    // Size 2 at offsets 0 and 1 gives pixelknight, tracktitan and then tracktitan,
                    // starpilot, so the three expected names show the repeat added once.
                    List<StreamPanel> batch = provider.GetStreams(2, offset).Select(s => new StreamPanel(s)).ToList();
                    typeof(MainForm).GetMethod("StreamLoader_Finished", PRIVATE).Invoke(form, new object[] { null, new BackgroundTaskFinishedEventArgs<List<StreamPanel>>(batch) });
                }

                FlowLayoutPanel container = (FlowLayoutPanel)typeof(MainForm).GetField("StreamContainer", PRIVATE).GetValue(form);
                Assert.Equal(new[] { "pixelknight", "tracktitan", "starpilot" }, container.Controls.Cast<Control>().Select(c => c.Name));
            }
        }

        [Fact]
        public void ThePlayerAppliesTheSavedMuteState()
        {
            // A negative volume is expected to mean muted at that level: the slider shows 40 and
            // the saved value keeps its sign.
            Settings.Default.PlayerVolume = -40;
            LivestreamerHttpHost host = new LivestreamerExecutable(Path.Combine(StandIn.STUBS, "livestreamer", "livestreamer.exe")).CreateHttpHost(Stream.RetrieveForName("pixelknight"), "best");
            LivestreamerLogForm.GetInstance().AddHttpHost(host, "PixelKnight");
            ManualResetEvent started = new ManualResetEvent(false);
            host.StreamingStarted += (s, e) => started.Set();
            host.Start();
            // The player is built only once the host streams, after up to ten seconds of waiting.
            Assert.True(started.WaitOne(10000));

            PlayerForm player = new PlayerForm(host);
            player.Show();
            TrackBar slider = (TrackBar)typeof(PlayerForm).GetField("VolumeSlider", PRIVATE).GetValue(player);
            PumpUntil(() => slider.Value == 40);

            Assert.Equal(40, slider.Value);
            Assert.Equal(-40, Settings.Default.PlayerVolume);
            player.Close();
        }

        [Fact]
        public void TheLogWindowOnlyHidesOnTheUsersCloseButLetsTheApplicationExit()
        {
            LivestreamerLogForm log = LivestreamerLogForm.GetInstance();
            log.Show();
            // A close by the user is expected only to hide the window, leaving it undisposed.
            log.Close();
            FormClosingEventArgs exit = new FormClosingEventArgs(CloseReason.ApplicationExitCall, false);
            // Calls the closing handler with an application-exit reason, which must leave Cancel
            // false so shutdown isn't blocked.
            typeof(LivestreamerLogForm).GetMethod("LivestreamerLogForm_FormClosing", PRIVATE).Invoke(log, new object[] { log, exit });

            Assert.False(log.Visible);
            Assert.False(log.IsDisposed);
            Assert.False(exit.Cancel);
        }

        /// <summary>
        /// Handles the test thread's window messages until the condition holds, for ten seconds at most.
        /// </summary>
        private static void PumpUntil(Func<bool> condition)
        {
            // The condition is checked before each pump; on timeout the loop just ends and the
            // test's own assertions report the failure.
            for (int i = 0; i < 1000 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
