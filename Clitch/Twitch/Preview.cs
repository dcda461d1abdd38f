/*
 * Holds a stream's preview image addresses as read from JSON: three fixed sizes and a template
 * with placeholders.
 */
using Newtonsoft.Json;
using System;
using System.Drawing;

namespace Clitch.Twitch
{
    [JsonObject(MemberSerialization.OptIn)]
    public class Preview
    {
        [JsonProperty("small")]
        public Uri SmallUri { get; private set; }

        [JsonProperty("medium")]
        public Uri MediumUri { get; private set; }

        [JsonProperty("large")]
        public Uri LargeUri { get; private set; }

        [JsonProperty("template")]
        private string TemplateUri;

        /// <summary>
        /// With width 320 and height 180, the {width} and {height} placeholders become 320 and 180,
        /// so a template ending in -{width}x{height}.jpg yields -320x180.jpg.
        /// </summary>
        public Uri GetCustomSizeUri(uint width, uint height)
        {
            return new Uri(this.TemplateUri.Replace("{width}", width.ToString()).Replace("{height}", height.ToString()));
        }

        /// <summary>
        /// Each get downloads the image again; nothing is cached.
        /// </summary>
        public Image Small
        {
            get
            {
                return Utils.Utils.DownloadImage(this.SmallUri);
            }
        }

        public Image Medium
        {
            get
            {
                return Utils.Utils.DownloadImage(this.MediumUri);
            }
        }

        public Image Large
        {
            get
            {
                return Utils.Utils.DownloadImage(this.LargeUri);
            }
        }

        public Image GetCustomSize(uint width, uint height)
        {
            return Utils.Utils.DownloadImage(this.GetCustomSizeUri(width, height));
        }
    }
}
