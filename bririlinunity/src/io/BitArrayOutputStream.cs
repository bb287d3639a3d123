/*
 * Collects single bits into a byte stream. Each Write places one bit at the next position of an
 * int buffer, and the buffer goes to a ByteListOutputStream once it holds eight bits. ToByteArray
 * flushes any partial byte first, so bits written afterwards begin a fresh byte.
 */
namespace bririlin.unity.io
{
    /// <summary>
    /// Packs bits least significant first into bytes; a partial byte stays in buf_ until
    /// ToByteArray.
    /// </summary>
    public class BitArrayOutputStream
    {
        protected ByteListOutputStream blos_;
        protected int buf_;
        protected int len_;
        /// <summary>
        /// len_ counts the bits in the partial byte; count_ totals every bit written, and only
        /// Reset clears it.
        /// </summary>
        protected int count_;

        public BitArrayOutputStream()
        {
            this.blos_ = new ByteListOutputStream();
        }

        public void Close()
        {
            if (this.blos_ != null)
            {
                this.blos_.Close();
            }

            this.blos_ = null;
        }

        public void Reset()
        {
            this.blos_.Reset();
            this.buf_ = this.len_ = this.count_ = 0;
        }

        public int Size()
        {
            return this.blos_.Size();
        }

        /// <summary>
        /// The number of bits written.
        /// </summary>
        public int BitCount()
        {
            return this.count_;
        }

        public byte[] ToByteArray()
        {
            // A partial byte is written out padded with zero bits.
            if (this.len_ > 0)
            {
                this.blos_.Write(this.buf_);
                this.buf_ = this.len_ = 0;
            }
            return this.blos_.ToByteArray();
        }

        public byte[] ToByteArray(int index, int length)
        {
            return this.ToByteArray(index, length, null);
        }

        public byte[] ToByteArray(int index, int length, byte[] dst)
        {
            if (this.len_ > 0)
            {
                this.blos_.Write(this.buf_);
                this.buf_ = this.len_ = 0;
            }
            return this.blos_.ToByteArray(index, length, dst);
        }

        public void Write(int b)
        {
            // Only the lowest bit of b counts; writing 1, 0, 1 leaves buf_ at 5 and len_ at 3, and
            // Size still excludes that byte.
            this.buf_ |= (b & 1) << this.len_;
            this.count_++;
            if (++this.len_ >= 8)
            {
                this.blos_.Write(this.buf_);
                this.buf_ = this.len_ = 0;
            }
        }

        public void Flush()
        {
        }
    }
}
