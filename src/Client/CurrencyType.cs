/*
 * The currencies the client knows; DoAuctionBuyout takes one to pay in.
 */
namespace TheInfiniteBlack.Library.Client
{
    public enum CurrencyType
    {
        Credits,
        BlackDollars,
        RewardPoints,
        CombatPoints
    }
}
