using TheInfiniteBlack.Library.Entities;
namespace TheInfiniteBlack.Library.Client
{
    /// <summary>A set of ships available at a local starport or online auction. Each auction has its own set.</summary>
    public class ShipBank
    {
        /// <summary>
        /// Indexed by the ShipClass value. Without Set, the bank holds 19 entries, all false.
        /// </summary>
        bool[] _bank = new bool[19];

        /// <summary>Gets whether this bank contains the specified ship class.</summary>
        public bool this[ShipClass type]
        {
            get { return _bank[(int)type]; }
        }

        /// <exclude />
        protected internal void Set(bool[] bank)
        {
            // The given array is stored as is, without a copy; an index past its length throws on
            // lookup.
            _bank = bank;
        }
    }
}
