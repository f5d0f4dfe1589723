using System.Text;

namespace MultiBankExplorer.Logic
{
    static class Utility
    {
        /// <summary>
        /// Decodes data stored in a book: each byte was XORed with a key made of its block number
        /// and its place in the data. The same call encodes.
        /// </summary>
        internal static byte[] ByteArrayDecrypt(byte[] data, long block, long length)
        {
            byte[] result = new byte[length];
            for (int i = 0; i < length; i++)
            {
                result[i] = (byte)(data[i] ^ (byte)(block * 31 + i * 7 + 0x5A));
            }
            return result;
        }

        internal static string Utf8ToString(byte[] data)
        {
            return Encoding.UTF8.GetString(data);
        }
    }
}
