/*
 * Checks with xUnit that bytes turn into text only up to the first line break, that content splits
 * on CR LF, and that a time offset moves a time back or forward.
 */
using System;
using System.Text;
using Utility;
using Xunit;

namespace EzDisplay.Tests
{
    // exTools' text and time helpers that no job of FormMain reaches.
    public class exToolsTests
    {
        [Fact]
        public void BytesAndContentBecomeTextLines()
        {
            Assert.Equal("Hi!", exTools.fBinToUnicodeString(Encoding.ASCII.GetBytes("Hi!")));
            // 0x0D 0x0A is CR LF, so the expected "Ab" means the text ends at the first line break
            // and the trailing 0x43 is dropped.
            Assert.Equal("Ab", exTools.fBinToUnicodeString(new byte[] { 0x41, 0x62, 0x0D, 0x0A, 0x43 }));

            Assert.Equal(new[] { "one", "two", "three" }, exTools.fSplitContentToStrings("one\r\ntwo\r\nthree"));
            Assert.Empty(exTools.fSplitContentToStrings(""));
        }

        [Fact]
        public void NegativeOffsetGoesBack()
        {
            var t = new DateTime(2026, 3, 10, 12, 0, 0);
            // -1 and -2 must give 26 hours back (24 + 2), and 1 and 2 give 26 hours forward, so
            // both parts move in the sign given.
            Assert.Equal(t.AddHours(-26), exTools.fGetTimeOffset(t, -1, -2));
            Assert.Equal(t.AddHours(26), exTools.fGetTimeOffset(t, 1, 2));
        }
    }
}
