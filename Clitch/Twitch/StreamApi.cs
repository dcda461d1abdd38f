/*
 * Fetches pages of live streams from the Twitch API in three ways: all streams, streams for one
 * game, or streams matching a search query. Each response is deserialized into the total count and
 * the list of streams on the page.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Clitch.Twitch
{
    [JsonObject(MemberSerialization.OptIn)]
    public class StreamApi
    {
        private const string STREAM_API_URL = "https://api.twitch.tv/kraken/streams?limit={0}&offset={1}&stream_type=live";
        private const string STREAM_API_GAME_URL = "https://api.twitch.tv/kraken/streams?game={0}&limit={1}&offset={2}&stream_type=live";
        /// <summary>
        /// Unlike the other two URLs, the search URL adds no stream_type filter.
        /// </summary>
        private const string STREAM_API_SEARCH_URL = "https://api.twitch.tv/kraken/search/streams?query={0}&limit={1}&offset={2}";

        [JsonProperty("_total")]
        public uint TotalStreamCount { get; private set; }

        [JsonProperty("streams")]
        public List<Stream> Streams { get; private set; }

        public static StreamApi GetAll(uint limit, uint offset)
        {
            return JsonConvert.DeserializeObject<StreamApi>(Utils.Utils.DownloadEncodedString(new Uri(string.Format(STREAM_API_URL, limit, offset))));
        }

        public static StreamApi GetForGame(string game, uint limit, uint offset)
        {
            // The game name is escaped for the query string, so "Dota 2" is sent as Dota%202.
            return JsonConvert.DeserializeObject<StreamApi>(Utils.Utils.DownloadEncodedString(new Uri(string.Format(STREAM_API_GAME_URL, Uri.EscapeDataString(game), limit, offset))));
        }

        public static StreamApi GetForSearchQuery(string query, uint limit, uint offset)
        {
            return JsonConvert.DeserializeObject<StreamApi>(Utils.Utils.DownloadEncodedString(new Uri(string.Format(STREAM_API_SEARCH_URL, Uri.EscapeDataString(query), limit, offset))));
        }
    }
}
