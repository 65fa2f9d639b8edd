/*
 * A four-uint grouping and the three AES key lengths: 128, 192 and 256 bits.
 */
namespace MoodkieSecurity
{
    internal struct ABCDStruct
    {
        public uint A;
        public uint B;
        public uint C;
        public uint D;
    }

    public enum AESBits
    {
        BITS128,
        BITS192,
        BITS256
    }
}
