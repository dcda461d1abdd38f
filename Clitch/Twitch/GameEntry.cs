/*
 * One entry of a game listing read from JSON: the game itself, how many channels stream it and how
 * many viewers watch.
 */
using Newtonsoft.Json;

namespace Clitch.Twitch
{
    [JsonObject(MemberSerialization.OptIn)]
    public class GameEntry
    {
        [JsonProperty("game")]
        public Game GameInfo { get; private set; }

        [JsonProperty("channels")]
        public uint ChannelCount { get; private set; }

        [JsonProperty("viewers")]
        public uint ViewerCount { get; private set; }
    }
}
