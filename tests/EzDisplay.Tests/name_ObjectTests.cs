/*
 * Tests name_Object, a named value kept as a byte array: ToString of a name with no value, 2-, 4-
 * and 8-byte setters that overwrite a value of another type or length, byte setters under an
 * element limit, and big-endian 4-byte reads from an index.
 */
using Utility;
using Xunit;

namespace EzDisplay.Tests
{
    public class name_ObjectTests
    {
        [Fact]
        public void ToStringOfAnUnsetValueGivesTheName()
        {
            Assert.Equal("a : ", new name_Object { _Name = "a" }.ToString());
        }

        [Fact]
        public void SettersReplaceAnOtherOrShorterValue()
        {
            var o = new name_Object();
            o.SetValue("x");
            o.SetValueAs2Bytes(0x0102);
            // 0x0102 is stored low byte first, as { 2, 1 }, so the 2-byte setter writes
            // little-endian.
            Assert.Equal(new byte[] { 2, 1 }, o._Value);
            o.SetValueAs4Bytes(0x01020304);
            Assert.Equal(0x01020304u, o.GetValueFrom4Bytes());
            o.SetValueAs8Bytes(0x0102030405060708L);
            Assert.Equal(0x0102030405060708UL, o.GetValueFrom8Bytes());
            // After the value shrinks to one byte, the unsigned 4- and 8-byte setters must still
            // replace it whole, so the 8-byte read gives the full number.
            o.SetValue((byte)1);
            o.SetValueAs4Bytes(0x01020304u);
            o.SetValueAs8Bytes(0x0102030405060708UL);
            Assert.Equal(0x0102030405060708UL, o.GetValueFrom8Bytes());

            var b = new name_Object { _elementLimit = 4 };
            b.SetValueInBytes(new byte[] { 1, 2 }, false);
            Assert.Equal(new byte[] { 1, 2 }, b._Value);
            b.SetValueInBytes(new byte[] { 3, 4, 5 }, 3, false);
            Assert.Equal(new byte[] { 3, 4, 5 }, b._Value);
        }

        [Fact]
        public void BigEndianReadsFourBytesFromTheIndex()
        {
            var o = new name_Object();
            o.SetValue(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            Assert.Equal(0x01020304u, o.GetValueFrom4BytesBE());
            // Index 4 starts the read at the fifth byte, so bytes 5, 6, 7, 8 give 0x05060708.
            Assert.Equal(0x05060708u, o.GetValueFrom4BytesBE(4));
        }
    }
}
