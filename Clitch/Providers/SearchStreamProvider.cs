/*
 * Supplies pages of live streams that match a search query, using the same query for the title and
 * the API call.
 */
using Clitch.Twitch;
using System.Collections.Generic;

namespace Clitch.Providers
{
    public class SearchStreamProvider : IStreamProvider
    {
        protected string Query;

        public SearchStreamProvider(string query)
        {
            this.Query = query;
        }

        public ICollection<Stream> GetStreams(uint limit, uint offset)
        {
            // Returns only the list from the response; the total count is dropped.
            return StreamApi.GetForSearchQuery(this.Query, limit, offset).Streams;
        }

        public string GetTitle()
        {
            return string.Format("Streams for search query \"{0}\"", this.Query);
        }
    }
}
