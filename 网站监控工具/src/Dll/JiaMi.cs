/*
 * Holds three independent static string helpers that share no state: a hex MD5 digest of UTF-8
 * bytes, DES decryption of Base64 text, and URL encoding in GB2312.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace 网站监控工具.Dll
{
    /// <summary>
    /// 加密解密的方法
    /// </summary>
    class JiaMi
    {
        /// <summary>
        /// MD5加密，返回32位小写十六进制字符串
        /// </summary>
        public static string MD5Encrypt(string str)
        {
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                // x2 pads with a leading zero, so byte 10 becomes 0a and every byte takes exactly
                // two characters.
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// DES解密Base64密文，密钥与向量都取密钥的前8个字节；失败返回空字符串
        /// </summary>
        public static string DecryptDES(string decryptString, string decryptKey)
        {
            try
            {
                // If the key has fewer than eight characters, Substring throws. If its first eight
                // characters take more than eight bytes in UTF-8, the key size is wrong. Both
                // cases end in the catch and return an empty string.
                byte[] key = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
                // Text that is not valid Base64 throws here and also gives an empty string.
                byte[] input = Convert.FromBase64String(decryptString);
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] output = des.CreateDecryptor(key, key).TransformFinalBlock(input, 0, input.Length);
                return Encoding.UTF8.GetString(output);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 按GB2312进行URL编码（短信接口的编码）
        /// </summary>
        public static string UrlEnCode(string str)
        {
            return HttpUtility.UrlEncode(str, Encoding.GetEncoding("GB2312"));
        }
    }
}
