using System.Collections.Generic;

namespace TheInfiniteBlack.Library.Client.Settings
{
    public class AccountSettings
    {
        readonly EntityListSettings _entityList = new EntityListSettings();
        readonly SocialSettings _social = new SocialSettings();
        readonly HashSet<ClientAuction> _auctionWatch = new HashSet<ClientAuction>();

        /// <summary>Which entities each of the four local entity columns shows.</summary>
        public EntityListSettings EntityList { get { return _entityList; } }
        public SocialSettings Social { get { return _social; } }
        /// <summary>Auctions the player is watching.</summary>
        public HashSet<ClientAuction> AuctionWatch { get { return _auctionWatch; } }
    }
}
