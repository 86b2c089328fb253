using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace com.sytelor
{
    public sealed class CryptographyUtility
    {
        /// <summary>
        /// DES 密钥与向量（8 字节）
        /// </summary>
        private static readonly byte[] _desKey = Encoding.ASCII.GetBytes("SyT3l0r!");
        private static readonly byte[] _desIV = Encoding.ASCII.GetBytes("t1L3@pPk");

        /// <summary>
        /// MD5 加密，返回 32 位小写十六进制字符串
        /// </summary>
        public static string EncryptMD5(string str)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str ?? string.Empty));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Base64 编码
        /// </summary>
        public static string EncryptBase64(byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// DES 加密字符串，结果为 Base64 文本
        /// </summary>
        public static string EncryptDES(string str)
        {
            return Convert.ToBase64String(EncryptDES(Encoding.UTF8.GetBytes(str)));
        }

        /// <summary>
        /// DES 解密 Base64 文本，内容无效时返回空字符串
        /// </summary>
        public static string DecryptDES(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            try
            {
                return Encoding.UTF8.GetString(DecryptDES(Convert.FromBase64String(str)));
            }
            catch (FormatException)
            {
                return string.Empty;
            }
            catch (CryptographicException)
            {
                return string.Empty;
            }
        }

        public static byte[] EncryptDES(byte[] bytes)
        {
            return _Transform(bytes, true);
        }

        public static byte[] DecryptDES(byte[] bytes)
        {
            return _Transform(bytes, false);
        }

        private static byte[] _Transform(byte[] bytes, bool encrypt)
        {
            using (DES des = DES.Create())
            using (MemoryStream ms = new MemoryStream())
            {
                ICryptoTransform transform = encrypt ? des.CreateEncryptor(_desKey, _desIV) : des.CreateDecryptor(_desKey, _desIV);
                using (CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
                {
                    cs.Write(bytes, 0, bytes.Length);
                    cs.FlushFinalBlock();
                }
                return ms.ToArray();
            }
        }
    }
}
