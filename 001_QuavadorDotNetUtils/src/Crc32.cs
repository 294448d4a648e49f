using System;
using System.Security.Cryptography;

namespace QUAVADOR.DotNetUtils
{
    /// <summary>
    /// CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320) as a HashAlgorithm; the hash is the
    /// 4-byte big-endian checksum.
    /// </summary>
    public sealed class Crc32 : HashAlgorithm
    {
        private static readonly uint[] table = CreateTable();
        private uint crc;

        public Crc32()
        {
            HashSizeValue = 32;
            Initialize();
        }

        public override void Initialize()
        {
            crc = 0xFFFFFFFF;
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            for (int i = ibStart; i < ibStart + cbSize; i++)
            {
                crc = (crc >> 8) ^ table[(crc ^ array[i]) & 0xFF];
            }
        }

        protected override byte[] HashFinal()
        {
            uint value = ~crc;
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        private static uint[] CreateTable()
        {
            uint[] result = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                result[n] = c;
            }
            return result;
        }
    }
}
