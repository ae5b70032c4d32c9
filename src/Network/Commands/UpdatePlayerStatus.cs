/*
 * Reads a player's corporation id, online flag and corporation rank, and applies them to the
 * player. An online-status event is raised only when the online flag actually changes.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Client.Events;

namespace TheInfiniteBlack.Library.Network.Commands
{
    public class UpdatePlayerStatus : Command
    {
        private readonly int _id;
        private readonly short _corpId;
        private readonly bool _online;        
        private readonly CorpRankType _rank;

        protected internal UpdatePlayerStatus(IByteBuffer input)
        {
            _id = input.GetInt();
            _corpId = input.GetShort();
            _online = input.GetBool();
            _rank = (CorpRankType)input.Get();
        }
        public override void Execute(GameState state)
        {
            var player = state.Players.Get(_id);
            // The previous status is saved before it is overwritten so that a change can be
            // detected.
            bool wasOnline = player.Online;
            player.MyCorporation = state.Corporations.Get(_corpId);
            player.Online = _online;
            player.Rank = _rank;

            // The condition amounts to wasOnline != _online. Repeated updates carrying the same
            // status raise no event.
            if((wasOnline && !_online) || (!wasOnline && _online)) state.UI.Show(new PlayerOnlineStatusChangedEventArgs(state, player, _online));
        }
    }
}
