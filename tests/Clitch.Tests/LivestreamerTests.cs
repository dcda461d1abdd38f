/*
 * Tests LivestreamerExecutable against the livestreamer.exe found under the stubs folder, while a
 * shared TwitchApiFixture serves the Twitch API for every test in the class. The constructor
 * points the TwitchApiUri setting back at that server before each test, since other test classes
 * change it. The tests cover reading the version, listing a channel's qualities, the exception for
 * an offline channel, and an HTTP host's life from Start through its events to Stop or exit. Host
 * tests wait on ManualResetEvents set from the host's events, each with a ten-second limit, so a
 * hang fails rather than blocks.
 */
using Clitch.Livestreamer;
using Clitch.Twitch;
using Newtonsoft.Json;
using System;
using Path = System.IO.Path;
using System.Net;
using System.Threading;
using Xunit;

namespace Clitch.Tests
{
    public class LivestreamerTests : IClassFixture<TwitchApiFixture>
    {
        /// <summary>
        /// Each test instance builds its own executable object, always from the same path under
        /// StandIn.STUBS.
        /// </summary>
        private readonly LivestreamerExecutable Executable = new LivestreamerExecutable(Path.Combine(StandIn.STUBS, "livestreamer", "livestreamer.exe"));

        public LivestreamerTests(TwitchApiFixture fixture)
        {
            Properties.Settings.Default["TwitchApiUri"] = fixture.Api.Address.AbsoluteUri;
        }

        [Fact]
        public void TheVersionIsReadFromTheToolsOutput()
        {
            Assert.Equal(new Version(1, 12, 2), this.Executable.GetVersion());
        }

        [Fact]
        public void ALiveChannelOffersItsQualitiesAndAnOfflineOneThrows()
        {
            // Assert.Equal on arrays also checks order, so the qualities must come back in exactly
            // this sequence, with best and worst last.
            Assert.Equal(new[] { "source", "medium", "low", "mobile", "audio", "best", "worst" }, this.Executable.GetQualityOptions("moonlitmage"));
            Assert.Throws<StreamOfflineException>(() => this.Executable.GetQualityOptions("pitstopper"));
        }

        [Fact]
        public void AChannelNameNeedingQuotesIsPassedIntact()
        {
            // The name holds a space and double quotes, and the message must end with the whole
            // name, which shows the argument reached the tool without being split or stripped.
            StreamOfflineException offline = Assert.Throws<StreamOfflineException>(() => this.Executable.GetQualityOptions("some \"quoted\" name"));

            Assert.EndsWith("twitch.tv/some \"quoted\" name", offline.Message);
        }

        [Fact]
        public void AHostStartsStreamingOnItsMediaAddress()
        {
            LivestreamerHttpHost host = this.Executable.CreateHttpHost(Stream.RetrieveForName("pixelknight"), "best");
            ManualResetEvent started = new ManualResetEvent(false);
            host.StreamingStarted += (s, e) => started.Set();

            host.Start();
            try
            {
                // WaitOne returns false after 10000 ms, which turns a host that never starts into
                // a failed assert.
                Assert.True(started.WaitOne(10000));
                Assert.True(host.IsStreaming);
                Assert.Matches("^http://127.0.0.1:\\d+/$", host.MediaUri.AbsoluteUri);
                // Only the first byte of the media response is read, which is enough to show the
                // host serves data at MediaUri.
                using (System.IO.Stream media = WebRequest.Create(host.MediaUri).GetResponse().GetResponseStream())
                {
                    Assert.Equal(0x47, media.ReadByte());
                }
            }
            finally
            {
                // Stop sits in finally so the host's process is stopped even when an assert above
                // fails.
                host.Stop();
            }
        }

        [Fact]
        public void AHostForAnOfflineChannelReportsTheStreamNotFound()
        {
            // Built from JSON holding only a channel name, because Stream.RetrieveForName gives
            // null for this offline channel.
            Stream gone = JsonConvert.DeserializeObject<Stream>(@"{""channel"": {""name"": ""pitstopper""}}");
            LivestreamerHttpHost host = this.Executable.CreateHttpHost(gone, "best");
            ManualResetEvent notFound = new ManualResetEvent(false), exited = new ManualResetEvent(false);
            host.StreamNotFound += (s, e) => notFound.Set();
            host.Exited += (s, e) => exited.Set();

            host.Start();

            Assert.True(notFound.WaitOne(10000));
            Assert.True(exited.WaitOne(10000));
            // MediaUri stays null when the stream was never found.
            Assert.Null(host.MediaUri);
        }
    }
}
