using System;
using System.Text;

namespace TelveZa.Cryptography
{
    /// <summary>
    /// The encoding of the GetFile.aspx protocol (the server decodes with the same rule).
    /// Encode6bit: the UTF-8 bytes of the text, read as a bit string (most significant bit of each
    /// byte first), are cut into groups of 6 bits; each group is the index of one character in
    /// "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-_". A last group shorter than
    /// 6 bits is filled with zero bits; no padding character is written (base64url without '=').
    /// Decode6bit reverses it: the characters give back 6 bits each, whole bytes are kept, the
    /// fill bits are dropped, and the bytes are read as UTF-8.
    /// EncodeXOR(text, key): byte i of the UTF-8 text is XORed with byte (i mod n) of the key's n
    /// UTF-8 bytes (an empty key leaves the bytes as they are), and the result is Encode6bit'ed
    /// as bytes. The server reverses it with Decode6bit to bytes, the same XOR, and UTF-8.
    /// </summary>
    public static class EncodeUtils
    {
        public static string Encode6bit(string text)
        {
            return Encode6bit(Encoding.UTF8.GetBytes(text));
        }

        public static string Decode6bit(string text)
        {
            string base64 = text.Replace('-', '+').Replace('_', '/');
            base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }

        public static string EncodeXOR(string text, string key)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            if (keyBytes.Length > 0)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] ^= keyBytes[i % keyBytes.Length];
                }
            }
            return Encode6bit(data);
        }

        private static string Encode6bit(byte[] data)
        {
            return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
