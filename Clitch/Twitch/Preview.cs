using Newtonsoft.Json;
using System;
using System.Drawing;
using System.IO;
using System.Net;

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

        /// <summary>
        /// The template holds "{width}" and "{height}" placeholders, which GetCustomSizeUri fills
        /// in.
        /// </summary>
        [JsonProperty("template")]
        private string TemplateUri;

        public Uri GetCustomSizeUri(uint width, uint height)
        {
            // For example, width 320 and height 180 replace "{width}" with "320" and "{height}"
            // with "180". This throws if the response carried no template.
            return new Uri(this.TemplateUri.Replace("{width}", width.ToString()).Replace("{height}", height.ToString()));
        }

        /// <summary>
        /// Every read of Small, Medium or Large downloads the image again. Nothing is cached.
        /// </summary>
        public Image Small
        {
            get
            {
                using (WebClient client = new WebClient())
                    return Image.FromStream(new MemoryStream(client.DownloadData(this.SmallUri)));
            }
        }

        public Image Medium
        {
            get
            {
                using (WebClient client = new WebClient())
                    return Image.FromStream(new MemoryStream(client.DownloadData(this.MediumUri)));
            }
        }

        public Image Large
        {
            get
            {
                using (WebClient client = new WebClient())
                    return Image.FromStream(new MemoryStream(client.DownloadData(this.LargeUri)));
            }
        }

        public Image GetCustomSize(uint width, uint height)
        {
            using (WebClient client = new WebClient())
                return Image.FromStream(new MemoryStream(client.DownloadData(this.GetCustomSizeUri(width, height))));
        }
    }
}
