/*
 * Exercises ClientMap's grid of Sector objects: lookups, rectangle selection, path finding over
 * known links, two-way links, sector class and name, and visibility. At fetches normal-space
 * sectors by zero-based coordinates, while ToString prints them one-based, so At(10, 10) reads
 * "Sector 11 / 11". Links are set through the direction properties. xUnit makes a new instance for
 * each test, so every test starts with an empty `_map` and no links left over.
 */
using System.Collections.Generic;
using System.Linq;
using TheInfiniteBlack.Library.Client;
using Xunit;

namespace TheInfiniteBlack.Library.Tests
{
    public class MapTests
    {
        private readonly ClientMap _map = new ClientMap();

        private Sector At(int x, int y)
        {
            // False picks normal space; true picks the rift, whose sectors print as "Rift Sector".
            return _map.Get(false, x, y);
        }

        private static void Link(Sector s, Direction dir, Sector other)
        {
            if (dir != Direction.None)
                typeof(Sector).GetProperty(dir.ToString()).SetValue(s, other);
        }

        private static string Names(IEnumerable<Sector> sectors)
        {
            return string.Join(", ", sectors.Select(s => s.ToString()));
        }

        [Fact]
        public void GetPath_FollowsKnownLinks()
        {
            At(10, 10).E = At(11, 10);
            At(11, 10).SE = At(12, 11);

            // The path leaves out the start and ends on the target: 11, 10 and then 12, 11,
            // printed one-based.
            List<Sector> path = _map.GetPath(At(10, 10), At(12, 11));

            Assert.Equal("Sector 12 / 11, Sector 13 / 12", Names(path));
        }

        [Fact]
        public void GetPath_TakesTheShortestLinkedRouteAndCanRepeat()
        {
            // North: four jumps over known links. South: three jumps. No direct link east.
            At(10, 10).N = At(10, 9);
            At(10, 9).E = At(11, 9);
            At(11, 9).E = At(12, 9);
            At(12, 9).S = At(12, 10);
            At(10, 10).S = At(10, 11);
            At(10, 11).E = At(11, 11);
            At(11, 11).NE = At(12, 10);

            // Three jumps south beat four north. Asking twice gives the same path, so a search
            // leaves no state behind. The way back reuses the same links in reverse, because
            // setting one side of a link also sets the other.
            string first = Names(_map.GetPath(At(10, 10), At(12, 10)));
            string second = Names(_map.GetPath(At(10, 10), At(12, 10)));
            string back = Names(_map.GetPath(At(12, 10), At(10, 10)));

            Assert.Equal("Sector 11 / 12, Sector 12 / 12, Sector 13 / 11", first);
            Assert.Equal(first, second);
            Assert.Equal("Sector 12 / 12, Sector 11 / 12, Sector 11 / 11", back);
        }

        [Fact]
        public void GetPath_WithoutRouteOrWithBadEndsIsEmpty()
        {
            At(10, 10).E = At(11, 10);
            At(20, 20).W = At(19, 20);

            // No route, the same start and end, a target in the rift and a null start all give an
            // empty list rather than null.
            Assert.Empty(_map.GetPath(At(10, 10), At(20, 20)));
            Assert.Empty(_map.GetPath(At(10, 10), At(10, 10)));
            Assert.Empty(_map.GetPath(At(10, 10), _map.Get(true, 11, 10)));
            Assert.Empty(_map.GetPath(null, At(11, 10)));
            // The failed searches left nothing behind.
            Assert.Single(_map.GetPath(At(10, 10), At(11, 10)));
        }

        [Theory]
        [InlineData(-1, 0)]
        [InlineData(0, -1)]
        [InlineData(80, 0)]
        [InlineData(0, 80)]
        public void Get_OffTheGridIsNull(int x, int y)
        {
            // Each axis runs from 0 to 79 in both spaces; anything outside gives null instead of
            // throwing.
            Assert.Null(_map.Get(false, x, y));
            Assert.Null(_map.Get(true, x, y));
        }

        [Theory]
        [InlineData(0, 0, 1, 2, "Sector 1 / 1, Sector 1 / 2, Sector 1 / 3, Sector 2 / 1, Sector 2 / 2, Sector 2 / 3")]
        [InlineData(79, 79, 79, 79, "Sector 80 / 80")]
        [InlineData(3, 0, 2, 0, "")]
        [InlineData(0, 3, 0, 2, "")]
        [InlineData(-1, 0, 0, 0, "")]
        [InlineData(0, 0, 80, 0, "")]
        [InlineData(0, 0, 0, 80, "")]
        public void Select_YieldsTheRectangleColumnByColumn(int left, int top, int right, int bottom, string expected)
        {
            // The bounds are inclusive and the order is x first, then y down each column. Bounds
            // that are reversed or fall off the grid yield nothing at all.
            Assert.Equal(expected, Names(_map.Select(false, left, top, right, bottom)));
        }

        [Theory]
        [InlineData(false, 39, 39, SectorClass.PROTECTED, "Sector 40 / 40")]
        [InlineData(true, 38, 40, SectorClass.PROTECTED, "Rift Sector 39 / 41")]
        [InlineData(true, 41, 39, SectorClass.CONTESTED, "Rift Sector 42 / 40")]
        [InlineData(false, 49, 39, SectorClass.NEUTRAL, "Sector 50 / 40")]
        [InlineData(false, 50, 39, SectorClass.CONTESTED, "Sector 51 / 40")]
        public void Sector_ClassAndName(bool rift, int x, int y, SectorClass cls, string name)
        {
            // Class follows position. 39, 39 in normal space is Sol and protected; in the rift,
            // 38, 40 is protected and 41, 39 contested. At y 39 in normal space, x 49 is neutral
            // and x 50 contested.
            Sector sector = _map.Get(rift, x, y);

            Assert.Equal(rift, sector.Rift);
            Assert.Equal(cls, sector.Class);
            Assert.Equal(name, sector.ToString());
            Assert.Equal(!rift && x == 39 && y == 39, sector.IsSol);
        }

        [Fact]
        public void Links_StayMutualWhenReplaced()
        {
            Sector a = At(5, 5), b = At(6, 5), c = At(6, 6);

            a.E = b;
            Assert.Same(a, b.W);
            Assert.Equal(Direction.W, b.GetDirection(a));

            // Pointing a.E at c must also clear b.W, so a sector never keeps a back-link to one
            // that no longer links to it.
            a.E = c;
            Assert.Null(b.W);
            Assert.Same(a, c.W);
            Assert.False(a.IsConnected(b));
            Assert.Equal(Direction.None, a.GetDirection(b));

            // Clearing a link from either end clears the other end too.
            c.W = null;
            Assert.Null(a.E);
        }

        [Theory]
        [InlineData(Direction.None, SectorStatus.NULL, SectorVisibility.Unexplored)]
        [InlineData(Direction.NW, SectorStatus.NULL, SectorVisibility.Encountered)]
        [InlineData(Direction.N, SectorStatus.NULL, SectorVisibility.Encountered)]
        [InlineData(Direction.NE, SectorStatus.NULL, SectorVisibility.Encountered)]
        [InlineData(Direction.E, SectorStatus.NULL, SectorVisibility.Encountered)]
        [InlineData(Direction.SE, SectorStatus.NULL, SectorVisibility.Encountered)]
        [InlineData(Direction.S, SectorStatus.NULL, SectorVisibility.Encountered)]
        [InlineData(Direction.SW, SectorStatus.NULL, SectorVisibility.Encountered)]
        [InlineData(Direction.W, SectorStatus.NULL, SectorVisibility.Encountered)]
        [InlineData(Direction.None, SectorStatus.NONE, SectorVisibility.Explored)]
        public void Visibility_FromStatusAndLinks(Direction dir, SectorStatus status, SectorVisibility expected)
        {
            Sector sector = At(20, 20);
            Sector other = At(30, 30);
            // With NULL status, any single link makes both ends Encountered. With status NONE and
            // no links, the sector counts as Explored.
            Link(sector, dir, other);
            sector.Status = status;

            Assert.Equal(expected, sector.Visibility);
            Assert.Equal(dir == Direction.None ? null : other, sector.GetNeighbor(dir));
            // The far end of the link is encountered too.
            Assert.Equal(dir == Direction.None ? SectorVisibility.Unexplored : SectorVisibility.Encountered, other.Visibility);
        }

        [Fact]
        public void SectorLink_GivesTheBitsOfEveryByteMostSignificantFirst()
        {
            // 5 is 00000101 in binary, so only indexes 5 and 7 are true.
            Assert.Equal(new[] { false, false, false, false, false, true, false, true }, SectorLink.Get(5));

            for (int key = -128; key <= 127; key++)
            {
                bool[] bits = SectorLink.Get((sbyte)key);
                Assert.Equal(8, bits.Length);
                for (int i = 0; i < 8; i++)
                    Assert.True(((key >> (7 - i)) & 1) == 1 == bits[i], "key " + key + " bit " + i);
            }
        }
    }
}
