using TheInfiniteBlack.Library.Client;
using TheInfiniteBlack.Library.Entities;

namespace TheInfiniteBlack.Library {
    /// <summary>
    /// Display helpers for library enums.
    /// </summary>
    public static class Extensions {
        /// <summary>
        /// Returns a user-facing label; unknown values give "ERR" rather than throwing.
        /// </summary>
        public static string Name(this CurrencyType type) {
            switch (type) {
                case CurrencyType.Credits: return "Credits";
                case CurrencyType.BlackDollars: return "BlackDollars";
                case CurrencyType.RewardPoints: return "Reward Points";
                case CurrencyType.CombatPoints: return "Combat Points";
                default: return "ERR";
            }
        }
    }
}
