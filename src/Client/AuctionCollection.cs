using System.Collections;
using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Client
{
    /// <summary>
    /// Auctions by ID, created lazily on first lookup so auction news from the server always
    /// updates one shared instance. Enumerating the collection yields every known auction.
    /// </summary>
    public class AuctionCollection : IEnumerable<ClientAuction>
    {
        readonly Dictionary<int, ClientAuction> _values = new Dictionary<int, ClientAuction>();
        readonly IGameState _state;

        public AuctionCollection(IGameState state)
        {
            _state = state;
        }

        public ClientAuction Get(int id)
        {
            ClientAuction result;
            if (_values.TryGetValue(id, out result))
                return result;
            result = new ClientAuction(_state, id);
            _values[id] = result;
            return result;
        }

        public IEnumerator<ClientAuction> GetEnumerator()
        {
            return _values.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
