using System;
using System.Collections.Generic;
using System.Linq;
using TheInfiniteBlack.Library.Network.Requests;
namespace TheInfiniteBlack.Library.Client
{
    /// <summary>A collection of players.</summary>
    public class PlayerCollection
    {
        readonly IGameState _state;
        /// <summary>
        /// Writes replace the whole dictionary, so enumerating Values never sees a change partway
        /// through.
        /// </summary>
        Dictionary<int, ClientPlayer> _values = new Dictionary<int, ClientPlayer>();

        public IEnumerable<ClientPlayer> Values { get { return _values.Values; } }

        public PlayerCollection(IGameState state)
        {
            _state = state;
        }

        /// <summary>Gets all online players.</summary>
        public IEnumerable<ClientPlayer> GetOnline()
        {
            return _values.Values.Where(p => p.Online);
        }
        /// <summary>Gets a player by their ID.</summary>
        /// <remarks>If the player is not already in the collection, player information will be requested from the server and the player's information will be updated asynchronously.</remarks>
        public ClientPlayer Get(int id)
        {
            // int.MinValue means "no player", and no request is sent for it.
            if (id == int.MinValue)
                return null;
            ClientPlayer result;
            if (_values.TryGetValue(id, out result))
                return result;
            // An unknown ID gets a placeholder right away, and a server request is sent to fill it
            // in later. Later calls return the same instance without sending another request.
            result = new ClientPlayer(_state, id);
            _values = new Dictionary<int, ClientPlayer>(_values) { { id, result } };
            _state.Net.Send(RequestPlayer.Create(id));
            return result;
        }
        /// <summary>Gets a player by their name.</summary>
        /// <remarks>This method only checks the existing collection; it will not query the server.</remarks>
        public ClientPlayer Get(string name)
        {
            // Throws if any stored player has a null Name.
            return _values.Values.FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
