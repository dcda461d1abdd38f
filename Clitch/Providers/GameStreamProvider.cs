/*
 * Supplies pages of live streams for one game, using the entry's game name both in the title and
 * in the API query.
 */
using Clitch.Twitch;
using System.Collections.Generic;

namespace Clitch.Providers
{
    public class GameStreamProvider : IStreamProvider
    {
        private GameEntry Entry;

        public GameStreamProvider(GameEntry entry)
        {
            this.Entry = entry;
        }

        public string GetTitle()
        {
            return string.Format("Streams for \"{0}\"", this.Entry.GameInfo.Name);
        }

        public ICollection<Stream> GetStreams(uint limit, uint offset)
        {
            // Limit and offset are passed on unchanged, and the total count from the response is
            // dropped.
            return StreamApi.GetForGame(this.Entry.GameInfo.Name, limit, offset).Streams;
        }
    }
}
