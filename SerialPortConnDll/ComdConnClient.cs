/*
 * Drives a device over a serial port through a fixed command sequence: a one-byte handshake,
 * reading an eight-digit serial, a seed/key exchange in two halves where each half's key comes
 * from an HTTP service, reading and validating a request code, and writing an activation code.
 * Every framed command goes out through SentCMD, which sizes the frame from its first byte and
 * appends an 8-bit sum. Every reply comes back through ReadCMD, which reassembles up to 20 bytes
 * and checks length, sum and two header bytes. StarCommunication fills the serial buffer,
 * LoginTool the first halves of seed and key, and LoginServer the second halves. RequestCode and
 * WriteActiveCode read all eight bytes, so they depend on those calls having run first on the same
 * instance.
 */
using System;
using System.Text;
using CommUtility;
using System.Threading;
using System.Security.Cryptography;

namespace SerialPortConnDll
{
    /// <summary>
    /// Each instance owns one port and one set of protocol buffers; every command method runs
    /// synchronously and blocks on fixed sleeps of up to several seconds.
    /// </summary>
    public sealed class ComdConnClient 
    {
        #region private filed

        /// <summary>
        /// Outgoing frame buffer reused by every command; bytes past the current frame length keep
        /// values from earlier commands but are never sent.
        /// </summary>
        byte[] SentBuffA = new byte[20];
        /// <summary>
        /// Holds the last reply; LoginServer compares its bytes 5..8 against the server key, so
        /// nothing may read into it between those steps.
        /// </summary>
        byte[] ReadBuffA = new byte[20];
        /// <summary>
        /// Eight ASCII digits of the device serial, filled by StarCommunication and packed into
        /// four values by RequestCode.
        /// </summary>
        byte[] SNBuffA = new byte[8];
        /// <summary>
        /// Bytes 0..3 come from the device in LoginTool and bytes 4..7 are generated in
        /// LoginServer; RequestCode uses all eight.
        /// </summary>
        byte[] SeedBufA = new byte[8];
        /// <summary>
        /// Bytes 0..3 are set by LoginTool and bytes 4..7 by LoginServer; WriteActiveCode XORs the
        /// activation code with all eight.
        /// </summary>
        byte[] KeyBufA = new byte[8];

        COMHelper com_ = null;

        #endregion

        /// <param name="portNum">串口号，如COM1、COM2等</param>
        /// <param name="bRate">波特率</param>
        public ComdConnClient(string portNum,int bRate)
        {
            // Only creates the helper; the port stays closed until OpenCOMPort succeeds.
            com_ = new COMHelper(portNum, bRate);
        }

        #region 私有类
        /// <summary>
        /// 简单累加校验和
        /// </summary>
        /// <param name="ptr"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        private uint CheckSumByte(byte[] ptr, uint len)
        {
            // Adds the first len bytes and keeps 16 bits; callers compare only the low 8. Example:
            // 0x81+0x4d+0xf9+0x81 = 0x248, so the checksum byte is 0x48.
            uint a = 0;
            for (int i = 0; i < len; i++)
            {
                a = a + ptr[i];
            }

            return a & 0xffff;
        }



        /// <summary>
        /// 简单密钥检测，前4个字节均不为0且置位个数不少于9即为合格
        /// </summary>
        /// <param name="seed"></param>
        /// <returns></returns>
        private int CheckSeed(byte[] seed)
        {
            // Returns 1 or 0 and looks only at indices 0..3. Example: 0x0F,0x0F,0x01,0x01 has 10
            // set bits and passes, while 0x01,0x01,0x01,0x01 has 4 and fails.
            int sum = 0;

            for (int i = 0; i < 4; i++)
            {
                if (seed[i] == 0)
                    return 0;
            }

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if ((seed[i] >> j & 0x1) != 0)
                        sum++;
                }
            }

            if (sum < 9)
                return 0;

            return 1;
        }
        #endregion

        /// <summary>
        /// 打开COM端口
        /// </summary>
        /// <returns></returns>
        public bool OpenCOMPort()
        {
            try
            {
                // Exceptions from opening are logged and turned into false, so callers only ever
                // see a boolean.
                if (com_.OpenCOM())
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Logger.WriteLogStr(string.Format("打开COM通信端口时，发生异常,异常信息:{0},堆栈信息:{1}", ex.Message, ex.StackTrace));
                return false;
            }
        }
        /// <summary>
        /// 关闭COM端口
        /// </summary>
        /// <returns></returns>
        public bool CloseCOMPort()
        {
            try
            {
                if (com_.CloseCOM())
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {

                Logger.WriteLogStr(string.Format("关闭COM通信端口时，发生异常,异常信息:{0},堆栈信息:{1}", ex.Message, ex.StackTrace));
                return false;
            }
        }

        private int SentCMD(ref byte[] ptr)
        {
            uint len;

            // The first byte must exceed 0x80; its low six bits give the payload count, and 4 is
            // added. Example: 0x82 gives 6 bytes, indices 0..4 of content plus the checksum at
            // index 5.
            if (ptr[0] > 0x80)
                len = (uint)((ptr[0] & 0x3f) + 4);
            else
                return -1;

            uint sum = CheckSumByte(ptr, len - 1);
            // The checksum overwrites the last frame byte, so for 0x81 frames the 0x00 placed at
            // index 4 by callers is replaced by the sum.
            ptr[len - 1] = (byte)(sum & 0xff);

            com_.Write(ptr, (int)len);

            return 1;
        }

        private int ReadCMD(ref byte[] ptr)
        {
            byte len;
            byte readed = 0;

            do
            {
                // Waits before each read and repeats while a read returns zero bytes; a null read
                // aborts with -1 at once.
                System.Threading.Thread.Sleep(2000);
                ///这里默认接收20个字节
                byte[] ret = com_.Read(20);
                if (ret != null)
                {
                    int i;
                    for (i = 0; i < ret.Length; i++)
                    {
                        ptr[i] = ret[i];
                    }
                    // Zero-fills the rest of the 20-byte buffer so stale bytes from an earlier
                    // reply cannot pass the later checks.
                    for (; i < 20; i++)
                    {
                        ptr[i] = 0;
                    }
                    readed = (byte)ret.Length;
                }
                else
                    return -1;

            } while (readed == 0);

            // The reply length is decoded from its first byte with the same rule SentCMD uses.
            if (ptr[0] > 0x80)
                len = (byte)((ptr[0] & 0x3f) + 4);
            else
                return -1;

            // A short reply gets one more read after 50 ms for the remaining bytes; a second
            // shortfall or an empty read fails.
            if (readed != len)
            {
                byte readed1;

                System.Threading.Thread.Sleep(50);
                byte[] ret = com_.Read(20 - readed);
                if (ret == null)
                    return -1;
                int i;
                for (i = 0; i < ret.Length; i++)
                {
                    ptr[readed + i] = ret[i];
                }
                for (i = readed + ret.Length; i < 20; i++)
                {
                    ptr[i] = 0;
                }
                readed1 = (byte)ret.Length;
                if (readed1 == 0)
                    return -1;

                readed += readed1;
            }

            if (readed != len)
                return -1;

            uint sum = CheckSumByte(ptr, (uint)(len - 1));
            if ((sum & 0xff) != ptr[len - 1])
                return -1;

            // Replies carry 0xf9 then 0x4d at indices 1 and 2, the reverse of the order callers
            // put in outgoing frames.
            if (ptr[1] != 0xf9 || ptr[2] != 0x4d)  /// 检测报头
                return -1;

            return 1;

        }

        /// <summary>
        /// 与设备通信
        /// </summary>
        /// <param name="machineCode">返回机器码</param>
        /// <returns></returns>
        public int StarCommunication(ref byte[] machineCode)
        {
            /// 通告方式握手
            SentBuffA[0] = 0x4d;
            // Clearing the first byte keeps a 0x54 left over from an earlier reply from ending the
            // loop when a read returns null.
            ReadBuffA[0] = 0;
            int i = 0;

            do
            {
                com_.Write(SentBuffA, 1);
                System.Threading.Thread.Sleep(1000);

                byte[] ret = com_.Read(10);
                if (ret != null)
                {
                    int j;
                    for (j = 0; j < ret.Length; j++)
                    {
                        ReadBuffA[j] = ret[j];
                    }
                    for (; j < 20; j++)
                    {
                        ReadBuffA[j] = 0;
                    }
                }

                // The counter is checked before the reply, so ten attempts can succeed and the
                // eleventh returns -1 without its reply being examined.
                if ((++i) > 10)
                {
                    return -1;
                }

            } while (0x54 != (ReadBuffA[0]));

            // Frame 0x81 carries five bytes; the device must answer with 0xc1 at index 3.
            SentBuffA[0] = 0x81;
            SentBuffA[1] = 0x4d;
            SentBuffA[2] = 0xf9;
            SentBuffA[3] = 0x81;
            SentBuffA[4] = 0x00;
            System.Threading.Thread.Sleep(500);
            // SentCMD's result is not checked here; a failed send shows up as a failed ReadCMD.
            SentCMD(ref SentBuffA);
            if (-1 == ReadCMD(ref ReadBuffA))
                return -1;
            if (0xc1 != ReadBuffA[3])
                return -1;


            // Frame 0x82 requests the serial; the reply must have 0x5a at index 3 and eight ASCII
            // digits at indices 5..12.
            SentBuffA[0] = 0x82;
            SentBuffA[1] = 0x4d;
            SentBuffA[2] = 0xf9;
            SentBuffA[3] = 0x1a;
            SentBuffA[4] = 0x90;
            SentBuffA[5] = 0x00;
            SentCMD(ref SentBuffA);
            if (-1 == ReadCMD(ref ReadBuffA))
                return -1;

            if (0x5a != ReadBuffA[3])
                return -1;

            for (i = 0; i < 8; i++)
            {
                if (!(ReadBuffA[5 + i] >= '0' && ReadBuffA[5 + i] <= '9'))
                    return -1;
                SNBuffA[i] = ReadBuffA[5 + i];
            }

            // machineCode must hold at least 8 bytes; it receives the same ASCII digits kept in
            // SNBuffA.
            for (i = 5; i < 13; i++)
            {
                machineCode[i - 5] = ReadBuffA[i];
            }

            return 1;

        }
        /// <summary>
        /// 关闭连接
        /// </summary>
        public void CloseCommunication()
        {
            // Sends the closing command and reads a reply, but both results are ignored, so this
            // never reports failure.
            SentBuffA[0] = 0x81;
            SentBuffA[1] = 0x4d;
            SentBuffA[2] = 0xf9;
            SentBuffA[3] = 0x82;
            SentBuffA[4] = 0x00;

            SentCMD(ref SentBuffA);
            ReadCMD(ref ReadBuffA);

        }
        /// <summary>
        /// 工具连接CM进行身份确认
        /// </summary>
        /// <returns>成功返回1，失败返回-1，返回2表示签入失败</returns>
        public int LoginTool()
        {
            // Asks the device for a seed; the reply must carry 0x67 at index 3 and four seed bytes
            // at indices 5..8.
            SentBuffA[0] = 0x82;
            SentBuffA[1] = 0x4d;
            SentBuffA[2] = 0xf9;
            SentBuffA[3] = 0x27;
            SentBuffA[4] = 0x1;
            SentCMD(ref SentBuffA);
            if (-1 == ReadCMD(ref ReadBuffA))
                return -1;
            if (ReadBuffA[3] != 0x67)
                return -1;

            for (int i = 0; i < 4; i++)
            {
                SeedBufA[i] = ReadBuffA[i + 5];
            }

            // Only a seed that passes CheckSeed is sent to the server; otherwise four random key
            // bytes stand in, and the method reports 2 after the key exchange.
            if (CheckSeed(SeedBufA) != 0)
            {
                byte[] requestBytes = new byte[4];
                for (int i = 0; i < 4; i++)
                {
                    requestBytes[i] = SeedBufA[i];
                }

                string cookie_ = string.Empty;
                bool IsError = false;

                // The request body is the hex form of the four seed bytes followed by '0', the
                // same mode character CheckSeedReqKeyMsg expects first in the reply.
                string requestMsg = ConstHelper.GeneralHttpRequestHeader(ref cookie_) +
                                    ConstHelper.HexToString(requestBytes) + Convert.ToChar(0x30);

                string responseMsg = HttpRequestHelper.HttpRemoteRequest("http://auth-server.example:10000/skp900/AlgorithHelper.aspx", ConstParams.AUTHORM_SERIVCE_PARAMS, new string[]
                {
                    requestMsg
                }, ref IsError);


                // Besides the documented codes, returns 4 when the HTTP request reports an error
                // and 3 when the reply fails validation.
                if (IsError)
                    return 4;

                if (CheckSeedReqKeyMsg(responseMsg, 0))
                {

                    // Characters 1..8 of the validated reply are eight hex digits that become the
                    // four key bytes.
                    string ansS = responseMsg.Substring(1, 8);
                    byte[] ansB = new byte[4];
                    ConstHelper.StrToHex(ansS, ref ansB, 8);
                    for (int i = 0; i < 4; i++)
                    {
                        KeyBufA[i] = ansB[i];
                    }
                }
                else
                    return 3;

            }
            else
            {
                Random rd = new Random();
                for (int i = 0; i < 4; i++)
                {
                    byte ranV = (byte)rd.Next(32767);
                    KeyBufA[i] = ranV;
                }

            }

            // Frame 0x86 (10 bytes, checksum at index 9) sends the four key bytes; the device must
            // again answer with 0x67.
            SentBuffA[0] = 0x86;
            SentBuffA[1] = 0x4d;
            SentBuffA[2] = 0xf9;
            SentBuffA[3] = 0x27;
            SentBuffA[4] = 0x02;
            SentBuffA[5] = KeyBufA[0];
            SentBuffA[6] = KeyBufA[1];
            SentBuffA[7] = KeyBufA[2];
            SentBuffA[8] = KeyBufA[3];
            SentCMD(ref SentBuffA);

            if (-1 == ReadCMD(ref ReadBuffA))
                return -1;

            if (ReadBuffA[3] != 0x67)
                return -1;

            // The seed is checked again, so the device still receives a key even when 2 is
            // returned.
            if (CheckSeed(SeedBufA) == 0)
                return 2;

            return 1;
        }

        /// <summary>
        /// 工具向加密服务器进行登录确认
        /// </summary>
        /// <returns>成功返回1，失败返回-1，返回-2表示数据校验失败，返回-3表示服务器请求失败</returns>
        public int LoginServer()
        {
            int i;
            RandomNumberGenerator ran = RandomNumberGenerator.Create();
            byte[] ranB = new byte[4];

            // Draws four random bytes until they pass CheckSeed; every draw is copied into
            // SeedBufA[4..7], so the accepted one is what remains.
            do
            {
                ran.GetBytes(ranB);
                for (i = 0; i < 4; i++)
                {
                    SeedBufA[i + 4] = ranB[i];
                }
            }
            while (CheckSeed(ranB) == 0);

            // Sends this half of the seed to the device; its reply keeps the device's answer in
            // ReadBuffA[5..8] for the comparison below.
            SentBuffA[0] = 0x86;
            SentBuffA[1] = 0x4d;
            SentBuffA[2] = 0xf9;
            SentBuffA[3] = 0x67;
            SentBuffA[4] = 0x3;
            SentBuffA[5] = SeedBufA[4];
            SentBuffA[6] = SeedBufA[5];
            SentBuffA[7] = SeedBufA[6];
            SentBuffA[8] = SeedBufA[7];

            SentCMD(ref SentBuffA);

            if (-1 == ReadCMD(ref ReadBuffA))
                return -1;

            if (ReadBuffA[3] != 0x27)
                return -1;

            byte[] requestBytes = new byte[4];

            for (i = 0; i < 4; i++)
            {
                requestBytes[i] = SeedBufA[4 + i];
            }

            /// 构造Http通信头
            string cookie = string.Empty;
            bool IsError = false;

            // Same request layout as LoginTool, but ending with '1' so the reply is validated in
            // mode 1.
            string requestMsg = ConstHelper.GeneralHttpRequestHeader(ref cookie) +
                                ConstHelper.HexToString(requestBytes) + Convert.ToChar(0x31);

            string responseMsg = HttpRequestHelper.HttpRemoteRequest("http://auth-server.example:10000/skp900/AlgorithHelper.aspx", ConstParams.AUTHORM_SERIVCE_PARAMS, new string[]
            {
                requestMsg
            }, ref IsError);


            // Returns -3 on a transport error and -2 when the reply fails validation.
            if (IsError)
                return -3;


            if (CheckSeedReqKeyMsg(responseMsg, 1))
            {
                string ansS = responseMsg.Substring(1,8);
                byte[] ansB = new byte[4];
                 ConstHelper.StrToHex(ansS, ref ansB, 8);
                 KeyBufA[4] = ansB[0];
                 KeyBufA[5] = ansB[1];
                 KeyBufA[6] = ansB[2];
                 KeyBufA[7] = ansB[3];
            }
            else
                return -2;


            // The server key must equal the device's answer byte for byte; this works only because
            // the HTTP call leaves ReadBuffA untouched.
            for (i = 0; i < 4; i++)
            {
                if (KeyBufA[4 + i] != ReadBuffA[5 + i])
                    return -1;
            }

            // Frame 0x83 (7 bytes) confirms the login; the device must answer with 0x27.
            SentBuffA[0] = 0x83;
            SentBuffA[1] = 0x4d;
            SentBuffA[2] = 0xf9;
            SentBuffA[3] = 0x67;
            SentBuffA[4] = 0x4;
            SentBuffA[5] = 0x34;
            SentCMD(ref SentBuffA);
            if (-1 == ReadCMD(ref ReadBuffA))
                return -1;

            if (ReadBuffA[3] != 0x27)
                return -1;

            return 1;
        }

        /// <summary>
        /// 读取设备请求码并校验
        /// </summary>
        /// <returns>成功返回1，失败返回-1，返回2表示请求码与机器码不符，返回4表示次数超限，返回5表示日期无效</returns>
        public int RequestCode(ref byte[] requestCode, ref byte[] seedkey, ref RequestCodeType codeType)
        {
            // Asks the device for its request code; the extra 5 s sleep comes on top of ReadCMD's
            // own 2 s wait.
            SentBuffA[0] = 0x82;
            SentBuffA[1] = 0x4d;
            SentBuffA[2] = 0xf9;
            SentBuffA[3] = 0x33;
            SentBuffA[4] = 0x1;
            SentCMD(ref SentBuffA);
            Thread.Sleep(5000);

            if (-1 == ReadCMD(ref ReadBuffA))
                return -1;

            if (ReadBuffA[3] != 0x73)
                return -1;

            byte[] codeBuf = new byte[8];
            int i;
            for (i = 0; i < 8; i++)
            {
                codeBuf[i] = ReadBuffA[i + 5];
            }

            for (i = 0; i < 8; i++)
            {
                // requestCode and seedkey must each hold at least 8 bytes; they receive the raw
                // code and the full eight-byte seed before any transformation.
                requestCode[i] = codeBuf[i];
                seedkey[i] = SeedBufA[i];
            }

            ServerEncrytion encry = new ServerEncrytion();
            // The code is passed through ServerEncrytion.Des with flag true and then XORed with
            // the eight seed bytes built by LoginTool and LoginServer.
            encry.Des(ref codeBuf, true);
            for (i = 0; i < 8; i++)
            {
                codeBuf[i] ^= SeedBufA[i];
            }

            int[] snValue = new int[4];
            // Packs each pair of ASCII serial digits into one value using their low nibbles.
            // Example: "12345678" gives 0x12, 0x34, 0x56, 0x78.
            snValue[0] = (SNBuffA[0] & 0xf) * 16 + (SNBuffA[1] & 0xf);
            snValue[1] = (SNBuffA[2] & 0xf) * 16 + (SNBuffA[3] & 0xf);
            snValue[2] = (SNBuffA[4] & 0xf) * 16 + (SNBuffA[5] & 0xf);
            snValue[3] = (SNBuffA[6] & 0xf) * 16 + (SNBuffA[7] & 0xf);

            // The four-value form needs codeBuf[0..3] to equal all packed values. The three-value
            // form matches the low nibble of the fourth serial digit and the last two packed
            // values, leaving the high nibble of codeBuf[0] for the month. Any other code returns
            // 2.
            if (snValue[0] == codeBuf[0] && snValue[1] == codeBuf[1] && snValue[2] == codeBuf[2] && snValue[3] == codeBuf[3])
                codeType = RequestCodeType.MACHIFOURHEASER;
            else if ((codeBuf[0] & 0xf) == (SNBuffA[3] & 0xf) && codeBuf[1] == snValue[2] && codeBuf[2] == snValue[3])
                codeType = RequestCodeType.MACHTHREEHEADER;
            else
                return 2;

            switch (codeType)
            {
                case RequestCodeType.MACHTHREEHEADER:
                    // A value below 0x80 in codeBuf[7] turns on the date and count checks; 0x80
                    // and above skips them.
                    if (codeBuf[7] < 0x80)
                    {
                        DateTime now = DateTime.Now;
                        // Returns 5 for a year beyond the current two-digit year, or a
                        // year*12+month beyond the current one. Example: year 5, month 3 gives 63,
                        // compared with the current two-digit year times 12 plus the current
                        // month.
                        if (codeBuf[3] > now.Year % 100)
                            return 5;

                        int month = (codeBuf[0] & 0xf0) >> 4;
                        if (month > 12 || month + codeBuf[3] * 12 > now.Year % 100 * 12 + now.Month)
                            return 5;

                        if (codeBuf[4] > now.Day && codeBuf[3] == now.Year % 100 && month == now.Month)
                            return 5;

                        // A count above 10 returns 4 once the date checks have passed.
                        if (codeBuf[7] > 10)
                            return 4;
                    }
                    else
                    {
                        if (codeBuf[7] > 0x80)
                            codeBuf[7] = 0x80;
                    }
                    break;
                case RequestCodeType.MACHIFOURHEASER:
                    // The four-value form keeps year, month and day in codeBuf[4], [5] and [6] and
                    // applies the same rules.
                    if ((codeBuf[7] & 0x80) == 0)
                    {
                        DateTime now = DateTime.Now;
                        if (codeBuf[4] > now.Year % 100)
                            return 5;

                        if (codeBuf[5] > 12 || codeBuf[5] + codeBuf[4] * 12 > now.Year % 100 * 12 + now.Month)
                            return 5;

                        if (codeBuf[6] > now.Day && codeBuf[4] == now.Year % 100 && codeBuf[5] == now.Month)
                            return 5;

                        if (codeBuf[7] > 10)
                            return 4;
                    }
                    else
                    {
                        if (codeBuf[7] > 0x80)
                            codeBuf[7] = 0x80;
                    }
                    break;
            }

            return 1;
        }

        /// <summary>
        /// 为标签00H区写密钥
        /// </summary>
        /// <returns>成功返回1，失败返回-1</returns>
        public int WriteActiveCode(byte[] ansByteArrray,byte[] keyValue)
        {

            ServerEncrytion encry = new ServerEncrytion();
            // The activation code goes through ServerEncrytion.Des with flag false and is then
            // XORed with all eight bytes of KeyBufA, undoing the order used in RequestCode.
            encry.Des(ref ansByteArrray, false);
            int i = 0;
            for (; i < 8; i++)
            {
                ansByteArrray[i] ^= KeyBufA[i];
            }


            // Frame 0x8A is 14 bytes: the eight code bytes sit at indices 5..12 and the checksum
            // at index 13.
            SentBuffA[0] = 0x8A;
            SentBuffA[1] = 0x4d;
            SentBuffA[2] = 0xf9;
            SentBuffA[3] = 0x33;
            SentBuffA[4] = 0x3;
            SentBuffA[5] = ansByteArrray[0];
            SentBuffA[6] = ansByteArrray[1];
            SentBuffA[7] = ansByteArrray[2];
            SentBuffA[8] = ansByteArrray[3];
            SentBuffA[9] = ansByteArrray[4];
            SentBuffA[10] = ansByteArrray[5];
            SentBuffA[11] = ansByteArrray[6];
            SentBuffA[12] = ansByteArrray[7];
            SentCMD(ref SentBuffA);
            // Waits 3 s before ReadCMD adds its own 2 s; the device must answer with 0x73 at index
            // 3.
            Thread.Sleep(3000);

            if (-1 == ReadCMD(ref ReadBuffA))
                return -1;
            if (ReadBuffA[3] != 0x73 || ReadBuffA[3] == 0x7f)
                return -1;
            return 1;

        }



        /// <summary>
        /// 分析请求码
        /// </summary>
        /// <param name="requestCode"></param>
        /// <param name="machineASCCode"></param>
        /// <returns></returns>
        private int AnalsizyRequestCode(byte[] requestCode, byte[] machineASCCode,ref RequestCodeType codeType)
        {



            return 0;
        }


        /// <summary>
        /// 检查返回的状态码
        /// </summary>
        /// <param name="responseMsg"></param>
        /// <param name="resMode"></param>
        /// <returns></returns>
        private  bool CheckSeedReqKeyMsg(string responseMsg, int resMode)
        {

            // A valid reply is exactly 41 characters: a mode digit, eight hex key digits, then 32
            // characters checked by ConstHelper.CheckRequestString.
            if (string.IsNullOrWhiteSpace(responseMsg))
                return false;

            if (responseMsg.Length != 41)
                return false;


            // resMode 0 expects '0' and resMode 1 expects '1', matching the character appended to
            // the request.
            if (responseMsg[0] != resMode + 0x30)
                return false;

            string responseHeader = responseMsg.Substring(9, 32);
            if (!ConstHelper.CheckRequestString(responseHeader))
                return false;


            return true;
        }


    }
}
