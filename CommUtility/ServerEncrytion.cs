/*
 * Encrypts or decrypts one 8-byte block in place with single-block DES in ECB mode and no padding.
 * The key is the first eight ASCII characters of ConstParams.GENERAL_MDNUM_STRING, and Substring
 * throws if that string is shorter.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace CommUtility
{
    /// <summary>
    /// 服务器加解密类
    /// </summary>
    public sealed class ServerEncrytion
    {
        /// <summary>
        /// 对8字节数据块进行DES加密或解密（ECB，无填充），结果写回原数组
        /// </summary>
        /// <param name="data">待处理的8字节数据</param>
        /// <param name="decrypt">真为解密，假为加密</param>
        public void Des(ref byte[] data, bool decrypt)
        {
            /// 密钥取通用型默认密钥串的前8个字节
            byte[] keyBytes = Encoding.ASCII.GetBytes(ConstParams.GENERAL_MDNUM_STRING.Substring(0, 8));

            using (DES objDes = DES.Create())
            {
                // ECB takes no IV, so the output depends only on the block and the key, and equal
                // blocks always give equal results.
                objDes.Mode = CipherMode.ECB;
                // With no padding, TransformFinalBlock accepts exactly one whole 8-byte block and
                // yields exactly 8 bytes.
                objDes.Padding = PaddingMode.None;
                objDes.Key = keyBytes;

                using (ICryptoTransform transform = decrypt ? objDes.CreateDecryptor() : objDes.CreateEncryptor())
                {
                    // Only bytes 0 to 7 are read, so data must hold at least 8 bytes; any bytes
                    // past the eighth are left as they were.
                    byte[] result = transform.TransformFinalBlock(data, 0, 8);
                    // Copying into the existing array means every holder of a reference to it sees
                    // the result, not only the ref variable.
                    Array.Copy(result, data, 8);
                }
            }
        }
    }
}
