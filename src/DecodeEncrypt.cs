/*
 * Reverses the three encodings made by EncodeEncrypt: AES with a 32-character key and Base64 text,
 * DES with an 8-character key and Base64 text, and DES keyed by an MD5 hash of a password with
 * hexadecimal text. The two Base64 decoders turn every error into an empty string, while Decrypt
 * lets format and padding exceptions reach the caller. Each call normalizes the static key strings
 * again before use.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Web.Security;
using System.IO;

namespace Ant.Common
{
    public class DecodeEncrypt
    {

        /// <summary>
        /// Used as the AES IV; EncodeEncrypt holds its own copy, and both must match byte for byte
        /// for Decode to recover the text.
        /// </summary>
        private static Byte[] Keys ={
        0x00, 0x00, 0x00, 0x00,0x00, 0x00, 0x00, 0x00,
        0x00, 0x00, 0x00, 0x00,0x00, 0x00, 0x00, 0x00
        };
        private static string decryptKey = "AES_KEY_PLACEHOLDER";//解密key

        private static Byte[] DESKeys ={
        0x00, 0x00, 0x00, 0x00,0x00, 0x00, 0x00, 0x00
        };
        private static string DESdecryptKey = "DES_KEY_PLACEHOLDER";//解密key


        //解密  AES
        public static string Decode(string decryptString)
        {
            try
            {
                // Normalizes the key with CommonUtils.GetSubString, then pads with spaces to at
                // least 32 characters; if its UTF-8 bytes are not 16, 24 or 32 long, the Key
                // setter throws and the catch returns an empty string.
                decryptKey = CommonUtils.GetSubString(decryptKey, 32, "");
                decryptKey = decryptKey.PadRight(32, ' ');

                RijndaelManaged rm = new RijndaelManaged();
                rm.Key = Encoding.UTF8.GetBytes(decryptKey);
                rm.IV = Keys;

                ICryptoTransform ct = rm.CreateDecryptor();
                byte[] byt = Convert.FromBase64String(decryptString);
                byte[] resultByt = ct.TransformFinalBlock(byt, 0, byt.Length);

                return Encoding.UTF8.GetString(resultByt);
            }
            catch
            {
                // Bad Base64, a wrong key or bad padding all end here, so callers cannot tell a
                // failure from an encoded empty string.
                return "";
            }
        }

        //解密   DES
        public static string DESDecode(string decryptString)
        {
            try
            {
                // Same normalization as Decode but to 8 characters, the DES key length in bytes.
                DESdecryptKey = CommonUtils.GetSubString(DESdecryptKey, 8, "");
                DESdecryptKey = DESdecryptKey.PadRight(8, ' ');


                byte[] rgbKey = Encoding.UTF8.GetBytes(DESdecryptKey);
                byte[] rgbIV = DESKeys;
                byte[] inputByteArray = Convert.FromBase64String(decryptString);
                DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                // FlushFinalBlock decrypts the last block and strips its padding; without it the
                // final bytes would be missing from mStream.
                cStream.FlushFinalBlock();

                return Encoding.UTF8.GetString(mStream.ToArray());
            }
            catch
            {
                return "";
            }
        }
        //DES解密
        public static String Decrypt(String Text)
        {
            return Decrypt(Text, "DES_PASSWORD_PLACEHOLDER");
        }
        public static String Decrypt(String Text, String sKey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // Text is read as hex pairs, e.g. 0AFF becomes bytes 0x0A and 0xFF; an odd trailing
            // character is dropped by the integer division.
            Int32 len; len = Text.Length / 2;
            Byte[] inputByteArray = new Byte[len];
            Int32 x, i; for (x = 0; x < len; x++) { i = Convert.ToInt32(Text.Substring(x * 2, 2), 16); inputByteArray[x] = (Byte)i; }
            // The first 8 hex characters of the MD5 hash of sKey serve as both key and IV, as in
            // EncodeEncrypt.Encrypt.
            des.Key = System.Text.ASCIIEncoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
            des.IV = System.Text.ASCIIEncoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            // Encoding.Default follows the machine's code page, so text decodes correctly only
            // where it matches the encrypting machine's.
            return System.Text.Encoding.Default.GetString(ms.ToArray());
        }

    }






}
