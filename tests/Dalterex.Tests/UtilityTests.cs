/*
 * Checks Utility's conversions between pin pairs, wires and zero-based data items, including the
 * screen variant that returns bytes, and how each rejects input outside its range.
 */
using VALRADOR.Dalterex;
using Xunit;

namespace Dalterex.Tests
{
    /// <summary>
    /// Pair and wire numbering: the 28 pairs of pins 1..8 are data items 0..27 in the order
    /// 1-2, 1-3, ..., 1-8, 2-3, ..., 7-8; wires 1..8 are data items 0..7.
    /// </summary>
    public class UtilityTests
    {
        [Fact]
        public void PairNumbering_RunsThroughThePairsInOrder()
        {
            // d counts along with the loops, so pair 2-3 comes out as item 7, right after the
            // seven pairs 1-2 to 1-8.
            int d = 0;
            for (int p = 1; p < 8; p++)
                for (int s = p + 1; s <= 8; s++, d++)
                {
                    Assert.True(Utility.ConvertDataItemToPair(d, out int pri, out int sec));
                    Assert.Equal((p, s), (pri, sec));
                    Assert.True(Utility.ConvertScreenPairItemToPair(d, out byte screenPri, out byte screenSec));
                    Assert.Equal((p, s), ((int)screenPri, (int)screenSec));
                    Assert.True(Utility.ConvertPairToDataItem(p, s, out byte item));
                    Assert.Equal(d, item);
                    // Pins given in reverse order map to the same item.
                    Assert.True(Utility.ConvertPairToDataItem(s, p, out item));
                    Assert.Equal(d, item);
                }
            // 7 + 6 + ... + 1 gives the 28 pairs.
            Assert.Equal(28, d);
        }

        [Fact]
        public void ConvertPairToDataItem_RejectsInvalidPins()
        {
            Assert.False(Utility.ConvertPairToDataItem(2, 9, out byte item));
            // A rejected conversion still sets its out value, to zero.
            Assert.Equal(0, item);
        }

        [Theory]
        [InlineData(-1)]
        [InlineData(28)]
        public void DataItemOutsideThePairs_IsRejected(int d)
        {
            // -1 and 28 lie just outside the items 0..27; both out values come back zero.
            Assert.False(Utility.ConvertDataItemToPair(d, out int pri, out int sec));
            Assert.Equal((0, 0), (pri, sec));
            Assert.False(Utility.ConvertScreenPairItemToPair(d, out byte screenPri, out byte screenSec));
            Assert.Equal((0, 0), ((int)screenPri, (int)screenSec));
        }

        [Theory]
        [InlineData(8, true, 7)]
        [InlineData(9, false, 0)]
        public void ConvertWireToDataItem_NumbersWiresFromZero(int wire, bool ok, int expected)
        {
            // Wire 8 is the last, item 7; wire 9 is rejected and leaves item 0.
            Assert.Equal(ok, Utility.ConvertWireToDataItem(wire, out byte item));
            Assert.Equal(expected, item);
        }
    }
}
