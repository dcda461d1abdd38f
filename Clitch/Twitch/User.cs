/*
 * Represents a Twitch user record as read from the API's JSON: names, type, bio, logo and
 * timestamps. RetrieveForName downloads and deserializes one user by name.
 */
using Newtonsoft.Json;
using System;

namespace Clitch.Twitch
{
    [JsonObject(MemberSerialization.OptIn)]
    public class User
    {
        private const string USER_API_URL = "https://api.twitch.tv/kraken/users/{0}";

        [JsonProperty("type")]
        public string Type { get; private set; }

        [JsonProperty("name")]
        public string Name { get; private set; }

        [JsonProperty("created_at")]
        public DateTime CreatedAt { get; private set; }

        [JsonProperty("updated_at")]
        public DateTime UpdatedAt { get; private set; }

        [JsonProperty("logo")]
        public Uri LogoUri { get; private set; }

        [JsonProperty("_id")]
        public ulong ID { get; private set; }

        [JsonProperty("display_name")]
        public string DisplayName { get; private set; }

        [JsonProperty("bio")]
        public string Bio { get; private set; }

        /// <summary>
        /// The name is put into the URL path as given, without the escaping that StreamApi applies
        /// to its query values.
        /// </summary>
        public static User RetrieveForName(string name)
        {
            return JsonConvert.DeserializeObject<User>(Utils.Utils.DownloadEncodedString(new Uri(string.Format(USER_API_URL, name))));
        }
    }
}
