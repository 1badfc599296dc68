/*
 * Calls static helpers of tons.ExtTools directly, with no form running. The tests cover a date
 * offset by days and hours, the ranges of the random helpers, decoding a UTF-8 slice of a byte
 * array, and creating a nested directory inside a temporary folder that is removed afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using tons;
using Xunit;

namespace EzDisplay.Tests
{
    // Issue 15: tons.ExtTools helpers.
    public class ExtToolsTests
    {
        [Fact]
        public void TimeOffsetGoesBackForNegativeDaysAndHours()
        {
            var t = new DateTime(2024, 5, 10, 12, 0, 0);
            // 12:00 on 10 May minus one day and ten hours gives 02:00 on 9 May, so both offsets
            // apply.
            Assert.Equal(new DateTime(2024, 5, 9, 2, 0, 0), ExtTools.GetTimeOffset(t, -1, -10));
        }

        [Fact]
        public void RandomsKeepToTheirRangeAndVary()
        {
            // Once sorted, Random(3, 7) must equal 3, 4, 5, 6, so the upper bound is exclusive and
            // each value comes out exactly once.
            Assert.Equal(new[] { 3, 4, 5, 6 }, ExtTools.Randoms.Random(3, 7).OrderBy(n => n));
            for (int i = 0; i < 20; i++)
            {
                // A range one wide pins the result to 10, and RandomEx is expected to be that
                // value over the upper bound, 10 / 11.
                Assert.Equal(10, ExtTools.Randoms.Random1(10, 11));
                Assert.Equal(10 / 11.0, ExtTools.Randoms.RandomEx(10, 11));
            }
            // Over 100 draws from 0 and 1, both values must appear.
            Assert.Equal(2, Enumerable.Range(0, 100).Select(i => ExtTools.Randoms.Random1(0, 2)).Distinct().Count());
        }

        [Fact]
        public void UTF8StringFromBinKeepsToTheRange()
        {
            // Offset 2 and count 3 in "abcdefg" select the bytes of "cde".
            Assert.Equal("cde", ExtTools.GetUTF8StringFromBin(Encoding.UTF8.GetBytes("abcdefg"), 2, 3));
        }

        [Fact]
        public void CreateDirectoryMakesTheLastFolder()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string dir = Path.Combine(root, "a", "b");
            try
            {
                Assert.True(ExtTools.CreateDirectory(dir));
                Assert.True(Directory.Exists(dir));
            }
            finally { if (Directory.Exists(root)) Directory.Delete(root, true); }
        }
    }
}
