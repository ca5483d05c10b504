// Stand-ins, not the real things: the encryption device on a serial port and the algorithm
// server (http://auth-server.example:10000/skp900/AlgorithHelper.aspx) that ComdConnClient talks to.
// Every answer is computed from what they are sent.
//   mono StandIns.exe server
//   mono StandIns.exe device PORT [--serial 12345678] [--date yyyy-MM-dd] [--count 1]
//                                 [--form full|partial] [--code-serial NNNNNNNN]
//                                 [--split MS] [--answer-write no]
// --split sends each reply in two halves, the second MS ms after the first;
// --answer-write no leaves the activation code unanswered.
using System;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using CommUtility;

namespace StandIns
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "server")
                return Server();
            if (args.Length >= 2 && args[0] == "device")
                return new Device(args).Run();
            Console.Error.WriteLine("usage: StandIns.exe server | device PORT [--serial S] [--date D] [--count N] [--form full|partial] [--code-serial S] [--split MS] [--answer-write no]");
            return 2;
        }

        // K(seed, mode): the key that the server hands out and the device expects
        public static byte[] Key(byte[] seed, char mode)
        {
            byte[] hash = MD5.Create().ComputeHash(Encoding.ASCII.GetBytes(mode + ConstHelper.HexToString(seed)));
            byte[] key = new byte[4];
            Array.Copy(hash, key, 4);
            return key;
        }

        // one DES block, ECB, keyed like the code's ServerEncrytion
        public static byte[] Des(byte[] block, bool decrypt)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider { Mode = CipherMode.ECB, Padding = PaddingMode.None };
            byte[] key = Encoding.ASCII.GetBytes(ConstParams.GENERAL_MDNUM_STRING.Substring(0, 8));
            ICryptoTransform transform = decrypt ? des.CreateDecryptor(key, new byte[8]) : des.CreateEncryptor(key, new byte[8]);
            return transform.TransformFinalBlock(block, 0, 8);
        }

        static int Server()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:10000/skp900/");
            listener.Start();
            Console.WriteLine("algorithm server stand-in on port 10000");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string answer = string.Empty;
                if (context.Request.Url.AbsolutePath == "/skp900/AlgorithHelper.aspx")
                {
                    // ?SeedRequestMode= + 32-character header + 8 hex digits of seed + mode digit
                    string query = context.Request.Url.Query;
                    string rand = string.Empty;
                    string header = string.Empty;
                    bool valid = query.Length == 58 && ConstHelper.CheckRequestString(query, ref rand);
                    answer = ConstHelper.GeneralHttpRequestHeader(ref header);
                    if (valid)
                    {
                        byte[] seed = new byte[4];
                        ConstHelper.StrToHex(query.Substring(49, 8), ref seed, 8);
                        answer = query[57] + ConstHelper.HexToString(Key(seed, query[57])) + answer;
                    }
                }
                else
                    context.Response.StatusCode = 404;
                byte[] body = Encoding.ASCII.GetBytes(answer);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }

    class Device
    {
        SerialPort port;
        string serial = "12345678";
        string codeSerial;
        DateTime date = DateTime.Today;
        int count = 1;
        bool partial;
        int split;
        bool answerWrite = true;
        byte[] seed = new byte[8];   // first seed ‖ second seed

        public Device(string[] args)
        {
            port = new SerialPort(args[1], ConstParams.DEVICE_DEFAULT_RATE);
            for (int i = 2; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--serial": serial = args[i + 1]; break;
                    case "--code-serial": codeSerial = args[i + 1]; break;
                    case "--date": date = DateTime.Parse(args[i + 1]); break;
                    case "--count": count = int.Parse(args[i + 1]); break;
                    case "--form": partial = args[i + 1] == "partial"; break;
                    case "--split": split = int.Parse(args[i + 1]); break;
                    case "--answer-write": answerWrite = args[i + 1] != "no"; break;
                }
            }
            if (codeSerial == null)
                codeSerial = serial;
        }

        public int Run()
        {
            port.Open();
            Console.WriteLine("device stand-in on {0}, serial {1}", port.PortName, serial);
            byte[] frame = new byte[68];
            while (true)
            {
                int first = port.ReadByte();
                if (first == 0x4d)
                {
                    port.Write(new byte[] { 0x54 }, 0, 1);
                    continue;
                }
                if ((first & 0x80) == 0)
                    continue;
                frame[0] = (byte)first;
                int len = (first & 0x3f) + 4;
                for (int got = 1; got < len; )
                    got += port.Read(frame, got, len - got);
                Reply(frame, len);
            }
        }

        static byte Sum(byte[] data, int count)
        {
            int sum = 0;
            for (int i = 0; i < count; i++)
                sum += data[i];
            return (byte)sum;
        }

        void Send(byte status, byte step, byte[] data)
        {
            byte[] reply = new byte[data.Length + 6];
            reply[0] = (byte)(0x80 | (data.Length + 2));
            reply[1] = 0xf9;
            reply[2] = 0x4d;
            reply[3] = status;
            reply[4] = step;
            data.CopyTo(reply, 5);
            reply[reply.Length - 1] = Sum(reply, reply.Length - 1);
            int first = split > 0 ? reply.Length / 2 : reply.Length;
            port.Write(reply, 0, first);
            Thread.Sleep(split);
            port.Write(reply, first, reply.Length - first);
        }

        void Reply(byte[] frame, int len)
        {
            byte service = frame[3];
            byte step = len > 4 ? frame[4] : (byte)0;
            byte[] data = new byte[Math.Max(0, len - 6)];
            Array.Copy(frame, 5, data, 0, data.Length);
            bool good = frame[1] == 0x4d && frame[2] == 0xf9 && Sum(frame, len - 1) == frame[len - 1];
            byte ok = (byte)(service ^ 0x40);

            if (good && (service == 0x81 || service == 0x82) && len == 5)
                Send(ok, 0, new byte[0]);
            else if (good && service == 0x1a && step == 0x90)
                Send(ok, step, Encoding.ASCII.GetBytes(serial));
            else if (good && service == 0x27 && step == 0x01)
            {
                byte[] first = new byte[4];
                do
                    new Random().NextBytes(first);
                while (!PassesCheckSeed(first));
                Array.Copy(first, seed, 4);
                Send(ok, step, first);
            }
            else if (good && service == 0x27 && step == 0x02 && data.Length == 4 && data.SequenceEqual(Program.Key(Slice(seed, 0), '0')))
                Send(ok, step, new byte[0]);
            else if (good && service == 0x67 && step == 0x03 && data.Length == 4)
            {
                Array.Copy(data, 0, seed, 4, 4);
                Send(ok, step, Program.Key(data, '1'));
            }
            else if (good && service == 0x67 && step == 0x04 && data.Length == 1 && data[0] == 0x34)
                Send(ok, step, new byte[0]);
            else if (good && service == 0x33 && step == 0x01)
                Send(ok, step, Program.Des(Xor(PlainCode(), seed), false));
            else if (good && service == 0x33 && step == 0x03 && data.Length == 8)
            {
                byte[] keys = new byte[8];
                Program.Key(Slice(seed, 0), '0').CopyTo(keys, 0);
                Program.Key(Slice(seed, 4), '1').CopyTo(keys, 4);
                Console.WriteLine("recovered activation code: " + ConstHelper.HexToString(Program.Des(Xor(data, keys), true)));
                if (answerWrite)
                    Send(ok, step, new byte[0]);
            }
            else
                Send(0x7f, step, new byte[0]);
        }

        // the plain request code, the way ComdConnClient.RequestCode reads it back
        byte[] PlainCode()
        {
            byte[] bcd = new byte[4];
            for (int i = 0; i < 4; i++)
                bcd[i] = (byte)((codeSerial[2 * i] & 0xf) * 16 + (codeSerial[2 * i + 1] & 0xf));
            if (partial)
                return new byte[] { (byte)(date.Month << 4 | (codeSerial[3] & 0xf)), bcd[2], bcd[3], (byte)(date.Year % 100), (byte)date.Day, 0, 0, (byte)count };
            return new byte[] { bcd[0], bcd[1], bcd[2], bcd[3], (byte)(date.Year % 100), (byte)date.Month, (byte)date.Day, (byte)count };
        }

        static bool PassesCheckSeed(byte[] value)
        {
            int bits = 0;
            foreach (byte b in value)
            {
                if (b == 0)
                    return false;
                for (int j = 0; j < 8; j++)
                    bits += (b >> j) & 1;
            }
            return bits >= 9;
        }

        static byte[] Slice(byte[] value, int start)
        {
            byte[] part = new byte[4];
            Array.Copy(value, start, part, 0, 4);
            return part;
        }

        static byte[] Xor(byte[] a, byte[] b)
        {
            byte[] result = new byte[a.Length];
            for (int i = 0; i < a.Length; i++)
                result[i] = (byte)(a[i] ^ b[i]);
            return result;
        }
    }
}
