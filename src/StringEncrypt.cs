/*
 * Encodes a string as characters from the key alphabet and decodes it back. Each byte, in the
 * system default encoding, is XORed with a random value 0–5 and written as two characters, so the
 * same input encodes differently each call, yet DeCode restores it.
 */
using System;


using System.Linq;

using System.Text;



namespace Ant.Common

{
    public class StringEncrypt
    {
        private const string key = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789abcdefghijklmnopqrstuvwxyz";

        //字符的加密   (字节值异或随机数   映射)  

        public static string EnCode(string str)
        {

            if (string.IsNullOrEmpty(str))

            { return ""; }

            byte[] rawBytes = Encoding.Default.GetBytes(str);

            int temp, t1, t2;

            int keylen = key.Length;

            StringBuilder result = new StringBuilder();

            Random rand = new Random();

            for (int i = 0; i < rawBytes.Length; i++)
            {

                temp = rand.Next(6);

                rawBytes[i] = (byte)(rawBytes[i] ^ temp);

                // Example: byte 65 with temp 3 becomes 66, so t1 = 66 % 62 = 4 and t2 = 66 / 62 =
                // 1.
                t1 = rawBytes[i] % keylen;

                t2 = rawBytes[i] / keylen;

                // Times 8 leaves room for temp below 8, and the largest index, 4*8+5 = 37, stays
                // inside the 62-character key; the example gives 1*8+3 = 11.
                t2 = t2 * 8 + temp;

                result.Append(key.Substring(t1, 1) + key.Substring(t2, 1));

            }

            return result.ToString();

        }

        //字符的解密 　 （字节值映射 恢复字节值）
        public static string DeCode(string str)
        {

            if (string.IsNullOrEmpty(str))
            { return ""; }

            // Any exception, such as an odd-length input reading past its end at str[i + 1], makes
            // DeCode return an empty string.
            try
            {


                int temp, t1, t2, keylen;

                int rawLen = 0;

                keylen = key.Length;

                byte[] rawBytes = new byte[(str.Length / 2)];

                for (int i = 0; i < str.Length; i = i + 2)
                {

                    t1 = key.IndexOf(str[i]);

                    t2 = key.IndexOf(str[i + 1]);

                    // Here temp takes the high part and t2 the XOR value: index 11 gives temp 1
                    // and t2 3, then 1*62+4 = 66 and 66 ^ 3 = 65.
                    temp = t2 / 8;

                    t2 = t2 - (temp * 8);

                    rawBytes[rawLen] = (byte)(temp * keylen + t1);

                    rawBytes[rawLen] = (byte)(rawBytes[rawLen] ^ t2);

                    rawLen++;

                }
                return Encoding.Default.GetString(rawBytes);

            }
            catch
            { return ""; }
        }
    }
}
