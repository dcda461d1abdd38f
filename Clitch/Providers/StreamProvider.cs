/*
 * Supplies pages of all live streams under a fixed title.
 */
using Clitch.Twitch;
using System.Collections.Generic;

namespace Clitch.Providers
{
    public class StreamProvider : IStreamProvider
    {
        public ICollection<Stream> GetStreams(uint limit, uint offset)
        {
            return StreamApi.GetAll(limit, offset).Streams;
        }

        public string GetTitle()
        {
            return "Streams";
        }
    }
}
