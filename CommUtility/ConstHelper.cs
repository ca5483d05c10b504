/*
 * Builds and checks a 32-character token, and converts between bytes and hex text.
 * GeneralHttpRequestHeader draws four random values and maps each through
 * ConstParams.RANDOM_CHARGER_ARRY. It hashes that 4-character string with Md5HashValue and places
 * it between the first and last 14 lowercase hex characters of the hash. The two
 * CheckRequestString overloads take the middle four characters back out, hash them again and
 * compare both 14-character ends; one overload reads the token at offset 0 and the other at offset
 * 17. HexToString (through HexToStr) and StrToHex turn each byte into two hex characters and back,
 * ChangeByteToString maps nonzero bytes straight to chars, and InitByteArry zeroes a buffer; no
 * method keeps state between calls.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace CommUtility
{
    /// <summary>
    /// 常量辅助类
    /// </summary>
    public sealed class ConstHelper
    {
        #region 报文头
        /// <summary>
        /// 生成HTTP请求头
        /// </summary>
        /// <param name="randomShowStr">产出的随机字符串</param>
        /// <returns>返回报文头</returns>
        public static string GeneralHttpRequestHeader(ref string randomShowStr)
        {
            #region 变量声明
            /// <summary>
            /// 生成的随机字符串存放，最终组装的字符串
            /// </summary>
            string strRdomValue = string.Empty;
            #endregion 结束 变量声明

            #region 业务逻辑
            // Any exception below is logged, and the method then returns whatever strRdomValue
            // holds at that moment. That is empty if the failure came before the loop, or the bare
            // random characters if it came later. If the hash step throws, randomShowStr has
            // already been set.
            try
            {
                /// 产生四位长度的随机字符串
                byte[] rdomBytes = new byte[4];
                // Four bytes come from the cryptographic generator; only the low four bits of each
                // are used below, so each position picks one of 16 array entries.
                using (RNGCryptoServiceProvider rdomSource = new RNGCryptoServiceProvider())
                {
                    rdomSource.GetBytes(rdomBytes);
                }
                // The & 0x0F mask keeps the low nibble, so each index is 0 to 15 and
                // ConstParams.RANDOM_CHARGER_ARRY needs at least 16 entries; for example, a byte
                // of 0xB7 selects entry 7.
                for (int index = 0; index < 4; index++)
                {
                    /// 追加一个十六进制字符
                    strRdomValue = strRdomValue + ConstParams.RANDOM_CHARGER_ARRY[rdomBytes[index] & 0x0F];
                }

                /// 防止长度不足
                if (strRdomValue.Length != 4)
                {
                    // Taken when the four appends did not produce exactly four characters;
                    // randomShowStr is left untouched in that case.
                    return string.Empty;
                }

                /// 赋值输出
                randomShowStr = strRdomValue;

                /// 对随机生成的4位字符串进行安全隐藏
                string strMD5Str = Md5HashValue(strRdomValue);


                /// 异常情况
                if (strMD5Str.Length < 32)
                {
                    // Md5HashValue yields 32 characters for any input, which the assembly below
                    // needs to take 14 from each end; randomShowStr has already been set if this
                    // path returns empty.
                    return string.Empty;
                }

                /// 最终组装： Md5哈希字符串前14位 + 4位随机字符串 + Md5哈希字符串后14位,组装的字符串都是小写
                strRdomValue = strMD5Str.Substring(0, 14) + strRdomValue + strMD5Str.Substring(strMD5Str.Length - 14, 14);
            }
            catch (Exception objException)
            {
                /// 异常记录日志
                Logger.WriteLogStr(string.Format("生成随机报文头发生异常,异常信息:{0},堆栈信息:{1}", objException.Message, objException.StackTrace));
            }

            // A successful result is 32 characters: positions 0–13 are the hash head, 14–17 the
            // random string and 18–31 the hash tail. These are exactly the ranges
            // CheckRequestString(string) reads.
            return strRdomValue;
            #endregion
        }



        /// <summary>
        /// 校验请求流字符串是否合法
        /// </summary>
        /// <param name="requestStr">请求字符串</param>
        /// <param name="randomStrBack">出参, 用于存放4位字母字符串</param>
        /// <returns>返回值真假</returns>
        public static bool CheckRequestString(string requestStr, ref string randomStrBack)
        {
            /// 截取中间位
            string strRandomAbove = requestStr.Substring(31, 4);
            // This overload expects the token to start 17 characters into requestStr: hash head at
            // 17–30, random part at 31–34, tail at 35–48. requestStr therefore needs at least 49
            // characters, or Substring throws ArgumentOutOfRangeException. The four extracted
            // characters are handed back through randomStrBack before any check, so the caller
            // receives them even when the result is false.
            randomStrBack = strRandomAbove;

            /// 调用hash函数， 再截取
            string strMd5Value = Md5HashValue(strRandomAbove);
            
            /// 二次异常
            if (strMd5Value.Length < 32)
            {
                // Md5HashValue returns 32 characters, so this branch returns false only if that
                // length ever changes.
                return false;
            }

            /// 校验首尾字符串是否匹配
            if (!strMd5Value.Substring(0, 14).Equals(requestStr.Substring(17, 14)))
            {
                // Equals is an ordinal, case-sensitive comparison and the hash is lowercase, so a
                // token whose hex letters arrive in uppercase fails here.
                return false;
            }

            // This compares hash positions 18–31 with requestStr positions 35–48; both ends must
            // match for the method to return true.
            if (!strMd5Value.Substring(strMd5Value.Length - 14, 14).Equals(requestStr.Substring(35, 14)))
            {
                return false;
            }

            // Returns true only when both 14-character ends agree with a fresh hash of the middle
            // four characters.
            return true;
        }



        /// <summary>
        /// 校验请求流字符串是否合法
        /// </summary>
        /// <param name="requestStr">请求字符串</param>
        /// <returns>返回值真假</returns>
        public static bool CheckRequestString(string requestStr)
        {
            /// 截取中间位
            string strRandomAbove = requestStr.Substring(14, 4);

            /// 调用hash函数， 再截取
            string strMd5Value = Md5HashValue(strRandomAbove);

            /// 二次异常
            if (strMd5Value.Length < 32)
            {
                return false;
            }

            /// 校验首尾字符串是否匹配
            if (!strMd5Value.Substring(0, 14).Equals(requestStr.Substring(0, 14)))
            {
                // This overload reads a bare token from position 0, the layout
                // GeneralHttpRequestHeader returns. requestStr needs at least 32 characters, and
                // anything after position 31 is ignored.
                return false;
            }

            // Hash positions 18–31 are compared with requestStr positions 18–31, so a genuine
            // token equals its own hash everywhere except positions 14–17.
            if (!strMd5Value.Substring(strMd5Value.Length - 14, 14).Equals(requestStr.Substring(18, 14)))
            {
                return false;
            }

            return true;
        }



        /// <summary>
        /// 安全格式化输入Key值
        /// </summary>
        /// <param name="inputStr">输入的代转换字符串</param>
        /// <returns>返回输出的字符串结果</returns>
        public static string Md5HashValue(string inputStr)
        {
            /// 创建MD5对象
            MD5 objMd5 = MD5.Create();

            /// 得到字符串对应的哈希Byte数组
            byte[] HashBytes = objMd5.ComputeHash(Encoding.Default.GetBytes(inputStr));

            /// 将输入内容转换成字符串输出
            StringBuilder ouputBuilder = new StringBuilder();
            // MD5 gives 16 bytes, and each is written as two lowercase hex digits by "x2", so the
            // output is always 32 characters; for example, 0x0A becomes "0a". The input is encoded
            // with Encoding.Default, whose code page depends on the runtime and machine, so a
            // non-ASCII string can hash differently on two systems.
            for (int index = 0; index < HashBytes.Length; index++)
            {
                /// 输出转换十六进制字符
                ouputBuilder.Append(HashBytes[index].ToString("x2"));
            }

            return ouputBuilder.ToString();
        }
        #endregion

        #region 字符转换
        /// <summary>
        /// 初始化任意字节的值为指定值
        /// </summary>
        /// <param name="waitHandleByteArr">待初始化的字节数组</param>
        public static void InitByteArry(ref byte[] waitHandleByteArr)
        {
            /// 对已有的字节按长度进行赋值
            for (int counter = 0; counter < waitHandleByteArr.Length; counter++)
            {
                // Sets every existing element to 0 in place; an empty array is left unchanged and
                // the array reference is not replaced.
                waitHandleByteArr[counter] = 0;
            }
        }



        /// <summary>
        /// 将Byte转换为字符串
        /// </summary>
        /// <param name="hexbyteArray">十六进制字节数组</param>
        /// <returns>返回字符串数组</returns>
        public static string HexToString(byte[] hexbyteArray)
        {
            // Produces two uppercase hex characters per byte; for example, {0x1F, 0xA0} gives
            // "1FA0", and an empty array gives an empty string. The letters are uppercase, unlike
            // Md5HashValue's lowercase output.
            string StrBack = string.Empty;

            /// 首先初始化数组
            byte[] bytArray = new byte[hexbyteArray.Length * 2];    // 转换后数组包含的字节数   

            /// 将16进制字节译成2个ASCII表示，也是Byte转Char的过程
            HexToStr(hexbyteArray, ref bytArray, hexbyteArray.Length);

            /// 一个一个的进行连接
            for (int index = 0; index < bytArray.Length; index++)
            {
                // Every byte written by HexToStr is the ASCII code of a character from '0'–'9' or
                // 'A'–'F', so the cast gives back that character.
                StrBack += ((char)bytArray[index]).ToString();
            }

            return StrBack;
        }



        /// <summary>
        /// 将16进制的byte转换为16进制的ASCII码
        /// </summary>
        /// <param name="hex">转化前数据</param>
        /// <param name="str">转化后数据</param>
        /// <param name="hexlen">hex长度</param>
        private static void HexToStr(byte[] hex, ref byte[] str, int hexlen)
        {
            // Writes two bytes per input byte, high nibble first, so str must hold at least 2 *
            // hexlen bytes and hex at least hexlen.
            char[] cHexaChars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
            int ch;
            for (int item = 0; item < hexlen; item++)
            {
                // For 0xA7, (0xA7 & 0xF0) >> 4 is 10, giving 'A'. Below, 0xA7 & 0x0F is 7, giving
                // '7', so str receives 'A' then '7'.
                ch = (hex[item] & 0xF0) >> 4;
                str[item * 2] = (byte)cHexaChars[ch];
                ch = (hex[item] & 0x0F);
                str[item * 2 + 1] = (byte)cHexaChars[ch];
            }
        }



        /// <summary>
        /// 将字节码转换成字符串
        /// </summary>
        /// <param name="bufferArray">需要转换的字节数组</param>
        /// <returns>返回字符串结果</returns>
        public static string ChangeByteToString(byte[] bufferArray)
        {
            /// 定义变量
            string strBack = string.Empty;

            /// 组装返回字符串
            for (int counter = 0; counter < bufferArray.Length; counter++)
            {
                // Zero bytes are dropped wherever they occur, not only at the end, so {0x41, 0x00,
                // 0x42} gives "AB".
                if (bufferArray[counter] != 0)
                {
                    // Each byte becomes the char with the same code (0 to 255) without any text
                    // decoding, so multi-byte encodings such as UTF-8 are not reassembled.
                    strBack = strBack + (char)bufferArray[counter];
                }
            }

            return strBack;
        }



        /// <summary>
        /// 将16进制ASCII转换为Byte
        /// </summary>
        /// <param name="str">需要转换的字符串字节（而不是Char）</param>
        /// <param name="hex">出参，置地后的ASCII</param>
        /// <param name="strlen">字符串长度</param>
        public static void StrToHex(string str, ref byte[] hex, int strlen)
        {
            /// 字节精简变量
            int highByteTemp, lowByteTemp;

            /// 循环进行转换，切该方法一次转换2个字节
            for (int counter = 0; counter < strlen; counter += 2)
            {
                // Reads two characters per step, high digit first. strlen should be even and no
                // larger than str.Length, and hex must hold at least strlen / 2 bytes. Letters are
                // accepted in either case, and any other character counts as 0, so "g1" is written
                // as 0x01.
                switch (str[counter])
                {
                    case '0':
                        highByteTemp = 0;
                        break;
                    case '1':
                        highByteTemp = 1;
                        break;
                    case '2':
                        highByteTemp = 2;
                        break;
                    case '3':
                        highByteTemp = 3;
                        break;
                    case '4':
                        highByteTemp = 4;
                        break;
                    case '5':
                        highByteTemp = 5;
                        break;
                    case '6':
                        highByteTemp = 6;
                        break;
                    case '7':
                        highByteTemp = 7;
                        break;
                    case '8':
                        highByteTemp = 8;
                        break;
                    case '9':
                        highByteTemp = 9;
                        break;
                    case 'A':
                    case 'a':
                        highByteTemp = 10;
                        break;
                    case 'B':
                    case 'b':
                        highByteTemp = 11;
                        break;
                    case 'C':
                    case 'c':
                        highByteTemp = 12;
                        break;
                    case 'D':
                    case 'd':
                        highByteTemp = 13;
                        break;
                    case 'E':
                    case 'e':
                        highByteTemp = 14;
                        break;
                    case 'F':
                    case 'f':
                        highByteTemp = 15;
                        break;
                    default:
                        highByteTemp = 0;
                        break;
                }

                // The second character of the pair supplies the lower four bits.
                switch (str[counter + 1])
                {
                    case '0':
                        lowByteTemp = 0;
                        break;
                    case '1':
                        lowByteTemp = 1;
                        break;
                    case '2':
                        lowByteTemp = 2;
                        break;
                    case '3':
                        lowByteTemp = 3;
                        break;
                    case '4':
                        lowByteTemp = 4;
                        break;
                    case '5':
                        lowByteTemp = 5;
                        break;
                    case '6':
                        lowByteTemp = 6;
                        break;
                    case '7':
                        lowByteTemp = 7;
                        break;
                    case '8':
                        lowByteTemp = 8;
                        break;
                    case '9':
                        lowByteTemp = 9;
                        break;
                    case 'A':
                    case 'a':
                        lowByteTemp = 10;
                        break;
                    case 'B':
                    case 'b':
                        lowByteTemp = 11;
                        break;
                    case 'C':
                    case 'c':
                        lowByteTemp = 12;
                        break;
                    case 'D':
                    case 'd':
                        lowByteTemp = 13;
                        break;
                    case 'E':
                    case 'e':
                        lowByteTemp = 14;
                        break;
                    case 'F':
                    case 'f':
                        lowByteTemp = 15;
                        break;
                    default:
                        lowByteTemp = 0;
                        break;
                }

                /// 获取最终字节与16进制之间的关系
                int counterTemp = counter >> 1;
                // counter >> 1 halves the character position to give the byte slot; for example,
                // characters 4 and 5 go to hex[2]. For "1f", a high digit of 1 and a low digit of
                // 15 give (1 << 4) + 15 = 0x1F.
                hex[counterTemp] = (byte)((highByteTemp << 4) + lowByteTemp);
            }
        }

        #endregion
    }
}
