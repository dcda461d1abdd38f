/*
 * Holds a game's name and its box art as read from JSON, the art being a Preview.
 */
using Newtonsoft.Json;

namespace Clitch.Twitch
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Game
    {
        [JsonProperty("name")]
        public string Name { get; private set; }

        [JsonProperty("box")]
        public Preview PreviewImage { get; private set; }
    }
}
