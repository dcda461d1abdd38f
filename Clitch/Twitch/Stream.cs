/*
 * Represents one Twitch stream as read from the API's JSON: game, viewers, channel, preview and
 * video details. VideoWidth is not sent by the API and is worked out from the height.
 * RetrieveForName fetches the current stream of a channel and returns null when the response holds
 * no stream entry; StreamTracker reads that null as the channel being offline.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;

namespace Clitch.Twitch
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Stream
    {
        private const string STREAM_API_URL = "https://api.twitch.tv/kraken/streams/{0}";
        private const double STANDARD_VIDEO_RATIO = 16.0 / 9.0;

        [JsonProperty("game")]
        public string Game { get; private set; }

        [JsonProperty("viewers")]
        public uint ViewerCount { get; private set; }

        [JsonProperty("created_at")]
        public DateTime CreatedAt { get; private set; }

        [JsonProperty("_id")]
        public ulong ID { get; private set; }

        [JsonProperty("channel")]
        public Channel ChannelInfo { get; private set; }

        [JsonProperty("preview")]
        public Preview PreviewImage { get; private set; }

        [JsonProperty("average_fps")]
        public double AverageFps { get; private set; }

        [JsonProperty("video_height")]
        public uint VideoHeight { get; private set; }

        public uint VideoWidth
        {
            get
            {
                // Assumes a 16:9 picture: height 720 gives 1280, and height 480 gives 853.33,
                // which rounds to 853.
                return (uint)Math.Round(STANDARD_VIDEO_RATIO * VideoHeight);
            }
        }

        /// <summary>
        /// Compares only by channel. It is a separate overload and does not replace object.Equals,
        /// so collections relying on default equality do not use it.
        /// </summary>
        public bool Equals(Stream other)
        {
            return this.ChannelInfo.Equals(other.ChannelInfo);
        }

        public static Stream RetrieveForName(string name)
        {
            JObject json = JObject.Parse(Utils.Utils.DownloadEncodedString(new Uri(string.Format(STREAM_API_URL, name))));
            if (json["stream"] == null) return null;
            // The nested stream object is turned back into text and deserialized on its own.
            return JsonConvert.DeserializeObject<Stream>(json["stream"].ToString());
        }
    }
}
