/*
 * Checks how SequenceDMMTest turns a stored raw value, range index and flag byte into a reading.
 * Dmm builds a fresh on-hook sequence test and stores one value at data item 5. The two current
 * types are stored by wire and the rest by pair. Read fetches the same item back through the
 * getter for that type. The range theory pins the scale of each range, and the flag theory pins
 * the special values for off, untested, untestable and out-of-range data. The last fact checks
 * that both a sequence and a manual test refuse a pair index one past the last pair.
 */
using VALRADOR.Dalterex;
using Xunit;
using MeasType = VALRADOR.Dalterex.SequenceDMMTest.MeasType;

namespace Dalterex.Tests
{
    /// <summary>
    /// How the DMM getters turn a stored value, range and flags into a reading.
    /// </summary>
    public class DmmTests
    {
        /// <summary>
        /// One index serves both the pair store and the wire store, so Read can use it for every
        /// type.
        /// </summary>
        private const int Item = 5;
        /// <summary>
        /// A flag bit that only flips the sign: range 3 VDC 1234 reads 12.34 without it and -12.34
        /// with it.
        /// </summary>
        private const int Negative = 0x20;

        private static SequenceDMMTest Dmm(MeasType type, int range, int value, int flags)
        {
            SequenceDMMTest t = new SequenceDMMTest(Sequence.Stage.OnHook, null);
            if (type == MeasType.IDC || type == MeasType.IAC)
                t.SetWireData(Item, (int)type, value, (byte)range, (byte)flags);
            else
                t.SetPairData(Item, (int)type, value, (byte)range, (byte)flags);
            return t;
        }

        /// <summary>
        /// The switch covers the six types the tests pass in; any other type falls through to the
        /// IAC getter.
        /// </summary>
        private static double Read(SequenceDMMTest t, MeasType type)
        {
            switch (type)
            {
                case MeasType.VDC: return t.getVDCData()[Item];
                case MeasType.VAC: return t.getVACData()[Item];
                case MeasType.RES: return t.getRData()[Item];
                case MeasType.CAP: return t.getCData()[Item];
                case MeasType.IDC: return t.getIDCData()[Item];
                default: return t.getIACData()[Item];
            }
        }

        /// <summary>
        /// The data give each range's scale. VDC and the currents use 1, 1e-4, 1e-3 and 1e-2 for
        /// ranges 0 to 3. Resistance starts at 1e-2 and rises tenfold per range. Capacitance first
        /// subtracts an offset, so range 0 reads (5000 - 3000) × 1e-13 = 2e-10. Ranges 1 to 3 use
        /// offsets of 300, 30 and 3 with tenfold larger steps. Ranges 4 to 7 have no offset: 12
        /// counts read 1.2e-8 on range 4, rising tenfold per range.
        /// </summary>
        [Theory]
        [InlineData(MeasType.VDC, 0, 1234, 0, 1234.0)]
        [InlineData(MeasType.VDC, 1, 1234, 0, 0.1234)]
        [InlineData(MeasType.VDC, 2, 1234, 0, 1.234)]
        [InlineData(MeasType.VDC, 3, 1234, Negative, -12.34)]
        [InlineData(MeasType.VAC, 3, 1234, 0, 12.34)]
        [InlineData(MeasType.RES, 0, 1234, 0, 12.34)]
        [InlineData(MeasType.RES, 1, 1234, 0, 123.4)]
        [InlineData(MeasType.RES, 2, 1234, 0, 1234.0)]
        [InlineData(MeasType.RES, 3, 1234, 0, 12340.0)]
        [InlineData(MeasType.RES, 4, 1234, 0, 123400.0)]
        [InlineData(MeasType.RES, 5, 1234, Negative, -1234000.0)]
        [InlineData(MeasType.CAP, 0, 5000, 0, 2e-10)]        // 20nF: 3000 counts of offset
        [InlineData(MeasType.CAP, 0, 5000, Negative, -2e-10)]
        [InlineData(MeasType.CAP, 0, 3000, 0, 0.0)]          // within the offset
        [InlineData(MeasType.CAP, 1, 500, 0, 2e-10)]
        [InlineData(MeasType.CAP, 1, 300, 0, 0.0)]
        [InlineData(MeasType.CAP, 2, 50, 0, 2e-10)]
        [InlineData(MeasType.CAP, 2, 30, Negative, 0.0)]
        [InlineData(MeasType.CAP, 3, 5, 0, 2e-10)]
        [InlineData(MeasType.CAP, 3, 3, 0, 0.0)]
        [InlineData(MeasType.CAP, 4, 12, 0, 1.2e-8)]
        [InlineData(MeasType.CAP, 5, 12, 0, 1.2e-7)]
        [InlineData(MeasType.CAP, 6, 12, 0, 1.2e-6)]
        [InlineData(MeasType.CAP, 7, 12, 0, 1.2e-5)]
        [InlineData(MeasType.IDC, 1, 1234, Negative, -0.1234)]
        [InlineData(MeasType.IAC, 2, 1234, 0, 1.234)]
        public void Reading_IsScaledByRange(MeasType type, int range, int value, int flags, double expected)
        {
            // The tolerance is relative to the expected value, so a zero reading, such as counts
            // within the capacitance offset, must match exactly.
            Assert.Equal(expected, Read(Dmm(type, range, value, flags), type), 1e-9 * System.Math.Abs(expected));
        }

        /// <summary>
        /// Each flag is tested alone on a range-2 value of 1234, in both the pair store and the
        /// wire store. Out of range is the only special case that still counts as data, and no
        /// flags give the scaled 1.234.
        /// </summary>
        [Theory]
        [InlineData(0x80, double.NaN, false)]                // off
        [InlineData(0x40, double.NaN, false)]                // untested, as a new test starts
        [InlineData(0x08, double.NegativeInfinity, false)]   // untestable
        [InlineData(0x10, double.PositiveInfinity, true)]    // out of range
        [InlineData(0x00, 1.234, true)]
        public void Flags_GiveNoReadingOrInfinity(int flags, double expected, bool hasData)
        {
            foreach (MeasType type in new[] { MeasType.VDC, MeasType.IDC })
            {
                SequenceDMMTest t = Dmm(type, 2, 1234, flags);
                Assert.Equal(expected, Read(t, type));
                Assert.Equal(hasData, t.HasData);
            }
        }

        [Fact]
        public void PairDataPastTheLastPair_IsRefused()
        {
            SequenceDMMTest sequence = new SequenceDMMTest(Sequence.Stage.OnHook, null);
            ManualDMMTest manual = new ManualDMMTest("Manual", System.DateTime.MinValue, 1);
            // PAIR_COUNT is one past the last valid index, so both kinds of test return false
            // instead of storing the value.
            Assert.False(sequence.SetPairData(SequenceDMMTest.PAIR_COUNT, (int)MeasType.VDC, 1, 0, 0));
            Assert.False(manual.SetPairData(ManualDMMTest.PAIR_COUNT, (int)MeasType.VDC, 1, 0, 0));
        }
    }
}
