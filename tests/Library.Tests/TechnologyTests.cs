/*
 * Checks that a Technology, a set of on/off flags with one per TechnologyType, counts its set
 * flags as PointsUsed and keeps them through a write and read in the library's framing. Write puts
 * one field per type at the index equal to the type's numeric value, 1 when set and 0 when not,
 * and the ByteBuffer constructor reads the fields back. RoundTrip joins the two steps. Set copies
 * every flag from another instance, and Clear resets them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TheInfiniteBlack.Library.Network;
using Xunit;
using static TheInfiniteBlack.Library.Tests.TestSupport;

namespace TheInfiniteBlack.Library.Tests
{
    public class TechnologyTests
    {
        /// <summary>
        /// Every TechnologyType value in enum order; the tests index the written fields by each
        /// value's number.
        /// </summary>
        private static readonly TechnologyType[] AllTypes = (TechnologyType[])Enum.GetValues(typeof(TechnologyType));

        /// <summary>
        /// Wraps each type as a one-argument row, so the theory runs once for each type.
        /// </summary>
        public static IEnumerable<object[]> Types()
        {
            return AllTypes.Select(t => new object[] { t });
        }

        /// <summary>
        /// Writes tech, requires exactly 17 one-byte fields, one per type, and builds a new
        /// Technology from those fields.
        /// </summary>
        private static Technology RoundTrip(Technology tech)
        {
            sbyte[] fields = Fields(tech.Write);
            Assert.Equal(17, fields.Length);
            return new Technology(new ByteBuffer(fields));
        }

        [Fact]
        public void Technology_CountsAndSurvivesTheWire()
        {
            var tech = new Technology();
            tech[TechnologyType.Scanners] = true;
            tech[TechnologyType.Nanorobotics] = true;

            Technology read = RoundTrip(tech);

            Assert.Equal(2, read.PointsUsed);
            Assert.True(read.Scanners);
            Assert.True(read.Nanorobotics);
        }

        [Theory]
        [MemberData(nameof(Types))]
        public void EachType_HasItsOwnFlagAndWirePosition(TechnologyType type)
        {
            var tech = new Technology();
            tech[type] = true;

            // Only fields[(int)type] may be 1; for a type numbered 3 the fields read 0,0,0,1,0 and
            // then zeros.
            sbyte[] fields = Fields(tech.Write);
            Technology read = new Technology(new ByteBuffer(fields));

            Assert.Equal(1, tech.PointsUsed);
            Assert.Equal(1, read.PointsUsed);
            for (int i = 0; i < AllTypes.Length; i++)
            {
                Assert.Equal(AllTypes[i] == type, read[AllTypes[i]]);
                Assert.Equal(AllTypes[i] == type ? (sbyte)1 : (sbyte)0, fields[(int)AllTypes[i]]);
            }
        }

        [Fact]
        public void Set_CopiesAllFlagsIndependentlyAndClearResets()
        {
            var source = new Technology();
            foreach (TechnologyType t in AllTypes)
                source[t] = true;
            var copy = new Technology();

            copy.Set(source);
            // Clearing the source after Set must leave the copy's 17 flags intact, so Set copies
            // the flags rather than sharing them with the source.
            source.Clear();

            Assert.Equal(17, copy.PointsUsed);
            Assert.All(AllTypes, t => Assert.True(copy[t]));
            Assert.Equal(0, source.PointsUsed);
            Assert.Equal(0, RoundTrip(source).PointsUsed);
        }
    }
}
