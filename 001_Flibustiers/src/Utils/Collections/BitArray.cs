namespace Utils.Collections
{
    /// <summary>
    /// A fixed number of bits packed eight to a byte, lowest bit first, so the bytes can be saved
    /// and read back as they are.
    /// </summary>
    public class BitArray
    {
        private readonly byte[] _bytes;
        private readonly int _length;

        public BitArray(int length)
        {
            _length = length;
            _bytes = new byte[(length + 7) / 8];
        }

        /// <summary>
        /// Takes the bytes as they are; the array holds eight bits for each.
        /// </summary>
        public BitArray(byte[] bytes)
        {
            _bytes = bytes;
            _length = bytes.Length * 8;
        }

        public bool this[int index]
        {
            get { return (_bytes[index >> 3] & (1 << (index & 7))) != 0; }
            set
            {
                if (value)
                {
                    _bytes[index >> 3] |= (byte)(1 << (index & 7));
                }
                else
                {
                    _bytes[index >> 3] &= (byte)~(1 << (index & 7));
                }
            }
        }

        public byte[] ToArrayByte()
        {
            return (byte[])_bytes.Clone();
        }
    }
}
