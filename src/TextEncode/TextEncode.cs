using System;
using System.Security.Cryptography;
using System.Text;

namespace TextEncode
{
    /// <summary>
    /// Text to and from the server's byte form (UTF-8), and the MD5 digests the logins send.
    /// </summary>
    public class Convert
    {
        /// <summary>
        /// UTF-8 bytes of str. With len above 0 the result is exactly len bytes, cut or
        /// zero-padded; with len 0 it is as long as the text.
        /// </summary>
        public static byte[] UTFString2ServerBin(string str, int len)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(str ?? string.Empty);
            if (len <= 0)
            {
                return bytes;
            }
            byte[] result = new byte[len];
            Array.Copy(bytes, result, Math.Min(bytes.Length, len));
            return result;
        }

        /// <summary>
        /// Byte count of str in the server's encoding, without a terminator.
        /// </summary>
        public static int GetServerBinLen(string str)
        {
            return Encoding.UTF8.GetByteCount(str ?? string.Empty);
        }

        /// <summary>
        /// MD5 of the UTF-8 bytes of str as 32 lower-case hex digits.
        /// </summary>
        public static string MD5ByString(string str)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(str ?? string.Empty));
            StringBuilder sb = new StringBuilder(32);
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
