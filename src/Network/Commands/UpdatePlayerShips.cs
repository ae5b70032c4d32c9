/*
 * Reads nineteen one-byte flags, counting any non-zero byte as true, and hands the array to
 * state.Ships.Set. The array length fixes how many bytes are read.
 */
using TheInfiniteBlack.Library.Client;

namespace TheInfiniteBlack.Library.Network.Commands
{
    public class UpdatePlayerShips : Command
    {
        private readonly bool[] _bank = new bool[19];        

        protected internal UpdatePlayerShips(IByteBuffer input)
        {
            for (int i = 0; i < _bank.Length; i++)
                _bank[i] = input.Get() != 0;
        }
        public override void Execute(GameState state)
        {
            state.Ships.Set(_bank);
        }
    }
}
