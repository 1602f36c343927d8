/*
 * Produces a lowercase hexadecimal MD5 digest of a string and checks a string against a stored
 * digest. The text is turned into bytes with Encoding.Default, so non-ASCII input can hash
 * differently where the default encoding differs.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace SurveillanceSystem.Helper
{
    class EncryptHelper
    {
        public static string GetMd5Hash(string input)
        {
            //实例化一个md5对像

            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // 加密后是一个字节类型的数组,这里要注意编码UTF8/Unicode等的选择　

            byte[] data = md5.ComputeHash(Encoding.Default.GetBytes(input));
            // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得

            StringBuilder sBuilder = new StringBuilder();
            // Each byte becomes two hex digits, so the 16-byte digest gives a 32-character string.
            for (int i = 0; i < data.Length; i++)
            {
                // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
                sBuilder.Append(data[i].ToString("x2"));
            }
            //返回加密的字符串

            return sBuilder.ToString();
        }

        // 验证加密后的字符串

        public static bool VerifyMd5Hash(string input, string hash)
        {
            //如果input就是存放在数据库的密码直接返回true
            if (input == hash)
            {
                return true;
            }
            // Hash input.
            string hashOfInput = GetMd5Hash(input);
            // Create a StringComparer an compare the hashes.
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;

            // The compare ignores case, so a digest stored in uppercase still matches the
            // lowercase output of GetMd5Hash.
            if (0 == comparer.Compare(hashOfInput, hash))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
