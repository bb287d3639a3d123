/*
 * Round-trips bits through BitArrayOutputStream and BitArrayInputStream, checking the packed
 * bytes, the counts, Reset, and the reader's byte offset, Skip and end value.
 */
using System.Linq;
using bririlin.unity.io;
using Xunit;

namespace Tests
{
    public class StreamTests
    {
        [Fact]
        public void BitsReadBackInOrder()
        {
            int[] bits = { 1, 0, 1, 1, 0, 0, 1, 0, 1, 1 };
            BitArrayOutputStream output = new BitArrayOutputStream();
            foreach (int bit in bits)
            {
                output.Write(bit);
            }
            byte[] data = output.ToByteArray();
            // Bits fill each byte from its lowest bit: 1,0,1,1,0,0,1,0 is 01001101 read high to
            // low, 0x4D; the last two ones give 0x03.
            Assert.Equal(new byte[] { 0x4D, 0x03 }, data);
            BitArrayInputStream input = new BitArrayInputStream(data);
            Assert.Equal(bits, bits.Select(_ => input.Read()));
        }

        [Fact]
        public void WholeBytesGetNoPaddingAndBitsAreCounted()
        {
            BitArrayOutputStream output = new BitArrayOutputStream();
            for (int i = 0; i < 9; i++)
            {
                output.Write(1);
            }
            Assert.Equal(9, output.BitCount());
            // Size counts only whole bytes, while ToByteArray also returns the partial byte; a
            // second call gives the same bytes.
            Assert.Equal(1, output.Size());
            Assert.Equal(new byte[] { 0xFF, 0x01 }, output.ToByteArray());
            Assert.Equal(new byte[] { 0xFF, 0x01 }, output.ToByteArray());
            // Offset 1, length 1 picks out the partial byte.
            Assert.Equal(new byte[] { 0x01 }, output.ToByteArray(1, 1));
        }

        [Fact]
        public void ResetDropsThePendingBitsAndTheCount()
        {
            BitArrayOutputStream output = new BitArrayOutputStream();
            output.Write(1);
            output.Write(1);
            output.Reset();
            output.Write(0);
            Assert.Equal(1, output.BitCount());
            Assert.Equal(new byte[] { 0x00 }, output.ToByteArray());
        }

        [Fact]
        public void ReaderSkipsBitsAndEndsWithMinusOne()
        {
            BitArrayInputStream input = new BitArrayInputStream(new byte[] { 0xFF, 0x02 }, 1);
            Assert.Equal(0, input.Read());
            Assert.Equal(1, input.Read());
            // Reading starts at byte 1, 0x02, whose low bits are 0 then 1; six bits remain, so
            // Skip(10) skips only 6.
            Assert.Equal(6, input.Skip(10));
            Assert.Equal(-1, input.Read());
        }
    }
}
