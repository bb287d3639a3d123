/*
 * Reads a byte array one bit at a time, least significant bit of each byte first, moving to the
 * next byte after eight bits and returning -1 once past the end.
 */
namespace bririlin.unity.io
{
    public class BitArrayInputStream
    {
        protected byte[] buf_;
        protected int index_;
        protected int bit_;

        public BitArrayInputStream(byte[] buf)
        {
            this.buf_ = buf;
            this.bit_ = 0;
        }

        public BitArrayInputStream(byte[] buf, int offset)
        {
            this.buf_ = buf;
            this.index_ = offset;
            this.bit_ = 0;
        }

        public int Read()
        {
            if (this.index_ >= this.buf_.Length)
            {
                return -1;
            }
            // Byte 0x06 yields 0, 1, 1, 0, 0, 0, 0, 0 over eight calls.
            var bit = (this.buf_[this.index_] >> this.bit_) & 1;
            if (++this.bit_ >= 8)
            {
                this.index_++;
                this.bit_ = 0;
            }
            return bit;
        }

        public void Close()
        {
            this.buf_ = null;
        }

        /// <summary>
        /// Counts bits, not bytes, and returns how many were actually skipped before the data ran
        /// out.
        /// </summary>
        public long Skip(long n)
        {
            long totalBytesRead = 0;
            long curBytesRead = 0;
            while (totalBytesRead < n)
            {
                if (this.Read() == -1)
                {
                    break;
                }
                totalBytesRead++;
                curBytesRead++;
            }
            return curBytesRead;
        }
    }
}
