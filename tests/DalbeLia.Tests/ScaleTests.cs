/*
 * Calls the chart library's internal CalculateScale through reflection and checks how it turns a
 * data range into axis bounds, a step and a numeric format string. Equal ends are widened, and an
 * end close to zero snaps to zero. Reversed ends become a small range around zero. A tiny range
 * gets as many decimals as its step.
 */
using System.Reflection;
using peltefen;
using Xunit;

namespace DalbeLia.Tests
{
    public class ScaleTests
    {
        // CalculateScale is internal. InternalsVisibleTo can't be used: Mono aborts when it reads
        // jmChart's friend attributes, because the ThemeInfo attribute needs PresentationFramework.
        private static void Calc(double min, double max, out double outMin, out double outMax, out double step, out string format)
        {
            // Min and max go in through the first two slots and come back rewritten; the two null
            // slots receive the step and format, because reflection writes ref and out arguments
            // back into this array.
            object[] args = { min, max, null, null };
            typeof(Scale).GetMethod("CalculateScale", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
            outMin = (double)args[0];
            outMax = (double)args[1];
            step = (double)args[2];
            format = (string)args[3];
        }

        [Fact]
        public void ZeroWidthRangeIsWidenedAroundTheValue()
        {
            Calc(10, 10, out double min, out double max, out double step, out string format);
            // A range from 10 to 10 becomes 8 to 12 with step 1, two steps either side of the
            // value.
            Assert.Equal(8, min, 9);
            Assert.Equal(12, max, 9);
            Assert.Equal(1, step, 9);
            Assert.Equal("f0", format);
        }

        [Fact]
        public void MinimumCloseToZeroSnapsToZero()
        {
            // 15 is small beside 100, so the minimum drops to 0 and 0 to 100 is split into steps
            // of 10.
            Calc(15, 100, out double min, out double max, out double step, out string format);
            Assert.Equal(0, min);
            Assert.Equal(100, max, 9);
            Assert.Equal(10, step, 9);
            Assert.Equal("f0", format);
        }

        [Fact]
        public void NegativeRangeSnapsItsMaximumToZero()
        {
            // The mirror case: -15 is close to zero beside -100, so the maximum rises to 0.
            Calc(-100, -15, out double min, out double max, out double step, out _);
            Assert.Equal(-100, min, 9);
            Assert.Equal(0, max);
            Assert.Equal(10, step, 9);
        }

        [Fact]
        public void ReversedRangeBecomesSmallRangeAroundZeroWithOneDecimal()
        {
            // The maximum is below the minimum, and the result is -0.2 to 0.2 in steps of 0.1,
            // shown with one decimal.
            Calc(5, -5, out double min, out double max, out double step, out string format);
            Assert.Equal(-0.2, min, 9);
            Assert.Equal(0.2, max, 9);
            Assert.Equal(0.1, step, 9);
            Assert.Equal("f1", format);
        }

        [Fact]
        public void RangeBelowOneThousandthKeepsTheDecimalsOfItsStep()
        {
            // A step of 0.0001 needs four decimals, hence f4.
            Calc(0.0001, 0.0007, out _, out _, out double step, out string format);
            Assert.Equal(0.0001, step, 9);
            Assert.Equal("f4", format);
        }
    }
}
