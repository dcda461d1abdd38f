/*
 * Tests the Twitch model classes in two ways: TwitchModelTests deserializes JSON literals with
 * Json.NET and checks the mapped properties, while TwitchApiTests calls the API through the server
 * held by TwitchApiFixture. The constructor resets TwitchApiUri before each test because the last
 * test here points it at an address where nothing answers. The API tests cover paging games, the
 * stream providers and their titles, looking up streams and users by name, StreamTracker keeping
 * data for a channel that went offline, and the WebException when no server answers.
 */
using Clitch.Providers;
using Clitch.Twitch;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net;
using System.Threading;
using Xunit;

namespace Clitch.Tests
{
    public class TwitchModelTests
    {
        [Fact]
        public void AStreamReadsItsChannelFromJson()
        {
            // The views count exceeds the range of uint, so ViewCount has to be 64-bit to hold it;
            // delay is given as an explicit null.
            Stream stream = JsonConvert.DeserializeObject<Stream>(@"{""game"": ""Chess"", ""viewers"": 12, ""_id"": 7,
                ""video_height"": 720, ""average_fps"": 29.5, ""created_at"": ""2026-12-14T08:00:00Z"",
                ""preview"": {""template"": ""http://127.0.0.1/p/{width}x{height}.png""},
                ""channel"": {""name"": ""kinglet"", ""display_name"": ""Kinglet"", ""status"": ""Openings"", ""views"": 5000000000,
                    ""followers"": 40, ""partner"": true, ""language"": ""en"", ""broadcaster_language"": ""de"",
                    ""delay"": null, ""url"": ""http://127.0.0.1/kinglet""}}");

            Assert.Equal("Chess", stream.Game);
            // The JSON has no width: from video_height 720 the stream reports 1280, the width of a
            // 16:9 frame of that height.
            Assert.Equal(1280u, stream.VideoWidth);
            // The template's {width} and {height} placeholders are filled from the arguments,
            // giving 320x180 in the path.
            Assert.Equal(new Uri("http://127.0.0.1/p/320x180.png"), stream.PreviewImage.GetCustomSizeUri(320, 180));
            Assert.Equal("Kinglet", stream.ChannelInfo.DisplayName);
            Assert.Equal(5000000000ul, stream.ChannelInfo.ViewCount);
            // Age restriction is absent from the JSON and comes back null rather than false.
            Assert.Null(stream.ChannelInfo.IsAgeRestricted);
            Assert.Null(stream.ChannelInfo.Delay);
            Assert.True(stream.ChannelInfo.IsPartner);
            // Both language fields are present; BroadcasterLanguage must take de, not the
            // channel's en.
            Assert.Equal("de", stream.ChannelInfo.BroadcasterLanguage);
            Assert.Equal(new Uri("http://127.0.0.1/kinglet"), stream.ChannelInfo.ChannelUri);
        }

        [Fact]
        public void AGamesPageReadsItsEntries()
        {
            GameApi page = JsonConvert.DeserializeObject<GameApi>(@"{""_total"": 9, ""top"": [
                {""game"": {""name"": ""Chess"", ""box"": {""small"": ""http://127.0.0.1/b/52x72.png""}}, ""channels"": 3, ""viewers"": 80}]}");

            // _total maps to TotalGameCount and counts all games, not only the single entry on
            // this page.
            Assert.Equal(9u, page.TotalGameCount);
            GameEntry entry = Assert.Single(page.GameEntries);
            Assert.Equal("Chess", entry.GameInfo.Name);
            Assert.Equal(new Uri("http://127.0.0.1/b/52x72.png"), entry.GameInfo.PreviewImage.SmallUri);
            Assert.Equal(3u, entry.ChannelCount);
            Assert.Equal(80u, entry.ViewerCount);
        }
    }

    public class TwitchApiTests : IClassFixture<TwitchApiFixture>
    {
        public TwitchApiTests(TwitchApiFixture fixture)
        {
            Properties.Settings.Default["TwitchApiUri"] = fixture.Api.Address.AbsoluteUri;
        }

        [Fact]
        public void GamesArePagedByViewersWithTheirTotals()
        {
            // GetAll takes a count then an offset: first holds entries 0 and 1, and rest starts at
            // 2 and gets the remaining 3 of 5 even though 10 were asked for.
            GameApi first = GameApi.GetAll(2, 0), rest = GameApi.GetAll(10, 2);

            Assert.Equal(5u, first.TotalGameCount);
            Assert.Equal(new[] { "Dungeon Crawl", "Turbo Lanes" }, first.GameEntries.Select(e => e.GameInfo.Name));
            Assert.Equal(3, rest.GameEntries.Count);
            Assert.Equal(3u, first.GameEntries[0].ChannelCount);
            Assert.NotNull(first.GameEntries[0].GameInfo.PreviewImage.Small);
        }

        [Fact]
        public void ProvidersListTheirStreamsUnderTheirTitles()
        {
            // The top game by viewers, Dungeon Crawl, feeds the GameStreamProvider below.
            GameEntry game = GameApi.GetAll(1, 0).GameEntries[0];
            IStreamProvider[] providers = { new StreamProvider(), new GameStreamProvider(game), new SearchStreamProvider("lanes") };

            Assert.Equal(new[] { "Streams", "Streams for \"Dungeon Crawl\"", "Streams for search query \"lanes\"" }, providers.Select(p => p.GetTitle()));
            Assert.Equal(10, providers[0].GetStreams(25, 0).Count);
            // Offset 1 skips the game's first stream, leaving two names.
            Assert.Equal(new[] { "moonlitmage", "cavediver" }, providers[1].GetStreams(5, 1).Select(s => s.ChannelInfo.Name));
            Assert.Equal(new[] { "tracktitan", "driftqueen" }, providers[2].GetStreams(5, 0).Select(s => s.ChannelInfo.Name));
            // A query that matches nothing gives an empty list, not null or an exception.
            Assert.Empty(new SearchStreamProvider("nothing like it").GetStreams(5, 0));
            // A game whose name holds an ampersand is asked for by its whole name.
            Assert.Equal(new[] { "gridmaster" }, new GameStreamProvider(GameApi.GetAll(5, 0).GameEntries.Last()).GetStreams(5, 0).Select(s => s.ChannelInfo.Name));
        }

        [Fact]
        public void AStreamIsRetrievedByNameAndIsNullWhenOffline()
        {
            Stream stream = Stream.RetrieveForName("moonlitmage");

            Assert.Equal("Dungeon Crawl", stream.Game);
            Assert.True(stream.ChannelInfo.IsAgeRestricted);
            Assert.Equal(30u, stream.ChannelInfo.Delay);
            Assert.NotNull(stream.ChannelInfo.Logo);
            // An offline channel gives null here, while User.RetrieveForName below throws for an
            // unknown name.
            Assert.Null(Stream.RetrieveForName("pitstopper"));
        }

        [Fact]
        public void AUserIsRetrievedByNameAndAnUnknownOneFails()
        {
            User user = User.RetrieveForName("pixelknight");

            Assert.Equal("PixelKnight", user.DisplayName);
            Assert.Equal("Speedrunner and dungeon enthusiast.", user.Bio);
            // CreatedAt is converted to UTC before comparing, so the result does not depend on the
            // machine's time zone.
            Assert.Equal(new DateTime(2013, 4, 2, 18, 10, 0, DateTimeKind.Utc), user.CreatedAt.ToUniversalTime());
            Assert.Throws<WebException>(() => User.RetrieveForName("nobody"));
        }

        [Fact]
        public void TheTrackerKeepsTheLastInfoOfAChannelThatWentOffline()
        {
            Stream live = Stream.RetrieveForName("tracktitan");
            Stream gone = JsonConvert.DeserializeObject<Stream>(@"{""viewers"": 77, ""channel"": {""name"": ""pitstopper""}}");

            // The same checks run for a live stream fetched from the server and an offline one
            // built from JSON with 77 viewers.
            foreach (Stream stream in new[] { live, gone })
            {
                StreamTracker tracker = new StreamTracker(stream, 60000);
                ManualResetEvent updated = new ManualResetEvent(false);
                tracker.Updated += (s, e) => updated.Set();

                tracker.TrackNow();

                Assert.True(updated.WaitOne(5000));
                Assert.Equal(stream == live, tracker.IsStreamOnline);
                // The live channel takes 3800 viewers from the server; the offline one keeps the
                // 77 it started with, as the server has no newer data.
                Assert.Equal(stream == live ? 3800u : 77u, tracker.StreamInfo.ViewerCount);
            }
        }

        [Fact]
        public void NothingAnsweringGivesAWebException()
        {
            // Nothing answers at this address, so the request fails and must surface as a
            // WebException.
            Properties.Settings.Default["TwitchApiUri"] = "http://127.0.0.1:9/";

            Assert.Throws<WebException>(() => StreamApi.GetAll(1, 0));
        }
    }
}
