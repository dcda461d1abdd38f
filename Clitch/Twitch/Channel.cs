/*
 * Describes a Twitch channel read from JSON by Newtonsoft.Json: each member takes the value of the
 * key named in its JsonProperty attribute, and the private setters and the private field are still
 * filled because the attribute marks them. Logo turns the stored logo address into an image only
 * when it is read.
 */
using Newtonsoft.Json;
using System;
using System.Drawing;

namespace Clitch.Twitch
{
    /// <summary>
    /// Opt-in: only members marked with JsonProperty are filled during deserialization.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Channel
    {
        [JsonProperty("name")]
        public string Name { get; private set; }

        [JsonProperty("display_name")]
        public string DisplayName { get; private set; }

        /// <summary>
        /// Kept private as an address; callers get the image through Logo instead.
        /// </summary>
        [JsonProperty("logo")]
        private Uri LogoUri;

        [JsonProperty("status")]
        public string Status { get; private set; }

        [JsonProperty("views")]
        public ulong ViewCount { get; private set; }

        [JsonProperty("followers")]
        public ulong FollowerCount { get; private set; }

        /// <summary>
        /// Nullable, so a missing or null "mature" value stays null rather than becoming false.
        /// </summary>
        [JsonProperty("mature")]
        public bool? IsAgeRestricted { get; private set; }

        [JsonProperty("partner")]
        public bool IsPartner { get; private set; }

        [JsonProperty("language")]
        public string Language { get; private set; }

        [JsonProperty("broadcaster_language")]
        public string BroadcasterLanguage { get; private set; }

        /// <summary>
        /// Nullable for the same reason: a JSON null leaves it null instead of zero.
        /// </summary>
        [JsonProperty("delay")]
        public uint? Delay { get; private set; }

        [JsonProperty("url")]
        public Uri ChannelUri { get; private set; }

        /// <summary>
        /// Every read downloads the logo again, as Preview does with its images.
        /// </summary>
        public Image Logo
        {
            get
            {
                return Utils.Utils.DownloadImage(this.LogoUri);
            }
        }
    }
}
