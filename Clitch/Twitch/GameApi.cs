using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Clitch.Twitch
{
    [JsonObject(MemberSerialization.OptIn)]
    public class GameApi
    {
        /// <summary>
        /// The games with the most viewers first. The limit and offset values page through them.
        /// </summary>
        private const string GAME_API_URL = "https://api.twitch.tv/kraken/games/top?limit={0}&offset={1}";

        /// <summary>
        /// This is the total across all pages, not the number of entries in GameEntries.
        /// </summary>
        [JsonProperty("_total")]
        public uint TotalGameCount { get; private set; }

        [JsonProperty("top")]
        public List<GameEntry> GameEntries { get; private set; }

        /// <summary>
        /// Each call makes one blocking HTTP request, so call it off the UI thread.
        /// </summary>
        public static GameApi GetAll(uint limit, uint offset)
        {
            return JsonConvert.DeserializeObject<GameApi>(Utils.Utils.DownloadEncodedString(new Uri(string.Format(GAME_API_URL, limit, offset))));
        }
    }
}
