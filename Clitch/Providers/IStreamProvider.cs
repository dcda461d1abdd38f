/*
 * Supplies a list title and streams fetched page by page by limit and offset.
 */
using Clitch.Twitch;
using System.Collections.Generic;
namespace Clitch.Providers
{
    public interface IStreamProvider
    {
        string GetTitle();
        ICollection<Stream> GetStreams(uint limit, uint offset);
    }
}
