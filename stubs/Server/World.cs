// Stand-in game server: not the real server, only enough of one for the library's jobs to run.
using System.Collections.Generic;

namespace TheInfiniteBlack.StandIn
{
    /// <summary>
    /// The stand-in's small world: Earth (Sol, in the middle of the map) and the sectors around
    /// it, all linked to their neighbours inside the world.
    /// </summary>
    public static class World
    {
        public const int SOL = 39;

        private static readonly int[][] _directions = { new[] { -1, -1 }, new[] { 0, -1 }, new[] { 1, -1 }, new[] { 1, 0 }, new[] { 1, 1 }, new[] { 0, 1 }, new[] { -1, 1 }, new[] { -1, 0 } };

        public static IEnumerable<int[]> Sectors
        {
            get
            {
                for (int y = SOL - 1; y <= SOL + 1; y++)
                    for (int x = SOL - 1; x <= SOL + 1; x++)
                        yield return new[] { x, y };
            }
        }

        public static bool IsSol(int x, int y)
        {
            return x == SOL && y == SOL;
        }

        /// <summary>
        /// The eight links clockwise from NW.
        /// </summary>
        public static bool[] Links(int x, int y)
        {
            bool[] links = new bool[8];
            for (int i = 0; i < 8; i++)
                links[i] = Contains(x + _directions[i][0], y + _directions[i][1]);
            return links;
        }

        private static bool Contains(int x, int y)
        {
            return x >= SOL - 1 && x <= SOL + 1 && y >= SOL - 1 && y <= SOL + 1;
        }
    }
}
