/*
 * Produces the strings DecodeEncrypt reverses. Encode applies AES with a 32-character key and
 * returns Base64, DESEncode applies DES with an 8-character key and returns Base64, and Encrypt
 * applies DES keyed by an MD5 hash of a password and returns uppercase hex. Keys, IVs and text
 * encodings must stay identical on both sides, so a change here needs the matching change in
 * DecodeEncrypt. Unlike the decoders, these methods let exceptions propagate.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Web.Security;


namespace Ant.Common
{
    /// <summary>
    /// aes加密算法
    /// </summary>
    public class EncodeEncrypt
    {

        private static Byte[] Keys ={
        0x00, 0x00, 0x00, 0x00,0x00, 0x00, 0x00, 0x00,
        0x00, 0x00, 0x00, 0x00,0x00, 0x00, 0x00, 0x00
        };
          private static string encryptKey = "AES_KEY_PLACEHOLDER";//加密key

       
        //AES加密
        public static string Encode(string encryptString)
        {
            // Pads the normalized key to at least 32 characters, and Substring below keeps exactly
            // the first 32, giving a 32-byte key when each character is a single UTF-8 byte.
            encryptKey = CommonUtils.GetSubString(encryptKey, 32, "");
            encryptKey = encryptKey.PadRight(32, ' ');
            RijndaelManaged rm = new RijndaelManaged();
            rm.Key = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 32));
            rm.IV = Keys;
            ICryptoTransform ct = rm.CreateEncryptor();
            byte[] byt = Encoding.UTF8.GetBytes(encryptString);
            // TransformFinalBlock adds PKCS7 padding, so output rounds up to whole 16-byte blocks:
            // 5 input bytes give 16, 16 give 32.
            byte[] resultByt = ct.TransformFinalBlock(byt, 0, byt.Length);

            return Convert.ToBase64String(resultByt);
        }


        private static Byte[] DESKeys ={
        0x00, 0x00, 0x00, 0x00,0x00, 0x00, 0x00, 0x00
        };
        private static string DESencryptKey = "DES_KEY_PLACEHOLDER";//加密key

        public static string DESEncode(string encryptString)
        {
            // Same normalization as Encode but for the 8-byte DES key.
            DESencryptKey = CommonUtils.GetSubString(DESencryptKey, 8, ""); 
            DESencryptKey = DESencryptKey.PadRight(8, ' ');

            byte[] rgbKey = Encoding.UTF8.GetBytes(DESencryptKey.Substring(0, 8));
            byte[] rgbIV = DESKeys;
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);

            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();

            return Convert.ToBase64String(mStream.ToArray());
        }

        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="Text"></param>
        /// <returns></returns>
        public static String Encrypt(String Text)
        {
            return Encrypt(Text, "DES_PASSWORD_PLACEHOLDER");
        }

        public static String Encrypt(String Text, String sKey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // Encoding.Default is the machine code page; DecodeEncrypt.Decrypt uses it again to
            // turn bytes back into text.
            byte[] inputByteArray = Encoding.Default.GetBytes(Text);
            des.Key = System.Text.ASCIIEncoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
            des.IV = System.Text.ASCIIEncoding.ASCII.GetBytes(FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                // Each byte becomes two uppercase hex digits, e.g. 10 becomes 0A, doubling the
                // length; Decrypt reads the result back in pairs.
                ret.AppendFormat("{0:X2}", b);
            }
            return ret.ToString();
        }


    }
}
