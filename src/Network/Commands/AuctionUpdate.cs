/*
 * Reads one auction's state from the wire and copies it onto the client's auction record with that
 * id, resolving the owner and bidder to players by their ids.
 */
using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Items;

namespace TheInfiniteBlack.Library.Network.Commands
{
    /// <summary>
    /// One auction created or updated: item, owner, bid, credit buyout, bidder and time left.
    /// </summary>
    public class AuctionUpdate : Command
    {
        private readonly int _id;
        private readonly EquipmentItem _item;
        private readonly int _ownerId;
        private readonly int _bid;
        private readonly int _buyoutCredits;
        private readonly int _bidderId;
        private readonly int _timeLeftMS;

        protected internal AuctionUpdate(IByteBuffer input)
        {
            _id = input.GetInt();
            // The item is parsed in place, so the owner id and every later field are read
            // correctly only if EquipmentItem.Execute consumes exactly the item's bytes.
            _item = EquipmentItem.Execute(input);
            _ownerId = input.GetInt();
            _bid = input.GetInt();
            _buyoutCredits = input.GetInt();
            _bidderId = input.GetInt();
            _timeLeftMS = input.GetInt();
        }
        public override void Execute(GameState state)
        {
            var auction = state.Auctions.Get(_id);
            auction.Item = _item;
            auction.Owner = state.Players.Get(_ownerId);
            auction.Bid = _bid;
            auction.BuyoutCredits = _buyoutCredits;
            auction.Bidder = state.Players.Get(_bidderId);
            // The time left arrives in milliseconds and is handed straight to the auction's timer.
            auction.Time.Set(_timeLeftMS);
        }
    }
}
