/*
 * Wraps a single SerialPort, opened by name and baud rate, and moves bytes in and out of it. Read
 * and both Write overloads share one static lock, so every instance in the process is serialized
 * on it, even instances for different ports. OpenCOM must succeed before Read or Write is used.
 * Failures in each method are logged through Logger and then returned as null or false, or dropped
 * silently, instead of propagating.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;

namespace CommUtility
{
    //COM端口操作封装
    public sealed class COMHelper
    {
        //COM端口
        private SerialPort serialPort = new SerialPort();

        //构造函数,用于初始化端口
        public COMHelper(string comportStr, int connRate)
        {
            // The port name is passed as given, e.g. "COM3"; nothing is opened until OpenCOM is
            // called.
            serialPort = new SerialPort(comportStr);
            serialPort.BaudRate = connRate;
        }

        //打开COM端口
        public bool OpenCOM()
        {
            try
            {
                // Open throws when the port does not exist or is already in use; the catch below
                // logs that and reports false.
                this.serialPort.Open();
                if (this.serialPort.IsOpen)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception exc)
            {
                Logger.WriteLogStr(string.Format("打开端口发生异常,异常信息:{0},堆栈信息:{1}",exc.Message,exc.StackTrace));
                return false;
            } 
        }

        //关闭COM端口
        public bool CloseCOM()
        {
            try
            {
                // Success is judged by IsOpen after the call, so false means either the port is
                // still open or Close threw.
                this.serialPort.Close();
                if (this.serialPort.IsOpen)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception exc)
            {
                Logger.WriteLogStr(string.Format("打开端口发生异常,异常信息:{0},堆栈信息:{1}",exc.Message,exc.StackTrace));
                return false;
            } 
        }

        //读取端口信息
        public byte[] Read(int numBytes)
        {
            List<byte> tempBytesList = new List<byte>();
            try
            {
                lock (comReadWriteLock)
                {
                    // Only bytes already buffered are read, so the call never waits for more data.
                    // With 10 bytes buffered and numBytes 4, four bytes are read; with 2 buffered
                    // and numBytes 4, two are read.
                    int readLength = Math.Min(this.serialPort.BytesToRead, numBytes);
                    if (readLength < 1)
                    {
                        // Null, not an empty array, means nothing was buffered or numBytes was
                        // below 1, so callers must check for it.
                        return null;
                    }
                    for (int indexI = 0;indexI < readLength;indexI++)
                    {
                        tempBytesList.Add((byte)this.serialPort.ReadByte()); 
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.WriteLogStr(string.Format("读取COM字节时发生异常,异常信息:{0},堆栈信息:{1}", exc.Message, exc.StackTrace));
                return null;
            }

            // Copies the collected bytes into an array sized to exactly the count that was read.
            byte[] tempArry = new byte[tempBytesList.Count];
            for (int indexI = 0; indexI < tempBytesList.Count;indexI++ )
            {
                tempArry[indexI] = tempBytesList[indexI];
            }
            return tempArry;
        }

        //写入COM端口,仅供控制器选中中读取加密机使用
        public void Write(byte[] data)
        {
            try
            {
                lock (comReadWriteLock)
                {
                    this.serialPort.Write(data, 0, data.Length);
                }
            }
            catch (Exception exc)
            {
                Logger.WriteLogStr(string.Format("读取COM字节时发生异常,异常信息:{0},堆栈信息:{1}", exc.Message, exc.StackTrace));
            }
        } 

        //写入COM端口
        public void Write(byte[] data, int length)
        {
            int writeLength = 0;
            // Truncates to length when the buffer is longer. For an 8-byte array, length 5 sends
            // the first 5 bytes, and length 12 sends all 8.
            if (data.Length > length)  //如果数据长度大于输入长度,则以输入长度为准写端口
            {
                writeLength = length;
            }
            else  //否则直接反馈接收到的数据长度
            {
                writeLength = data.Length;
            }
            byte[] tempArry = new byte[writeLength];
            for (int indexI = 0; indexI < writeLength; indexI++)
            {
                tempArry[indexI] = data[indexI];
            }
            try
            {
                lock (comReadWriteLock)
                {
                    // Writes the trimmed copy, so the caller's array is left unchanged.
                    this.serialPort.Write(tempArry, 0, tempArry.Length);
                }
            }
            catch (Exception exc)
            {
                Logger.WriteLogStr(string.Format("读取COM字节时发生异常,异常信息:{0},堆栈信息:{1}", exc.Message, exc.StackTrace));
            }
        }

        //COM端口读写操作锁
        private static object comReadWriteLock = new object();
    }
}
