/*
 * Appends text lines to a daily log file named after the current date in yyyy-MM-dd form with a
 * .txt extension, kept in the parent of the working directory. Each call opens, writes and closes
 * the file. All errors, including bad format strings, are swallowed, so logging never throws to
 * its callers.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace CommUtility
{
    public sealed class Logger
    {
        //写入字符串到日志文件
        public static void WriteLogStr(string logMsg)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(GetLogFileStream(), System.Text.Encoding.Default))
                {
                    sw.WriteLine(logMsg);
                }
            }
            catch (Exception)
            {
            }
        }

        //写入错误文本到日志文件
        public static void WriteLogStrFormat(string formatStr, params object[] paramsArray)
        {
            try
            {
                WriteLogStr(string.Format(formatStr, paramsArray));
            }
            catch (Exception)
            {
            }
        }

        //获取日志文件流
        private static FileStream GetLogFileStream()
        {
            string logFileName = DateTime.Now.ToString(ConstParams.SHORT_TIME_FORMAT); //时间为文本名称
            // The path is relative, so the log folder depends on the process working directory
            // rather than on the executable's location.
            if (!File.Exists(@"..\" + logFileName + ".txt"))
            {
                return new FileStream(@"..\" + logFileName + ".txt", FileMode.Create);
            }
            else
            {
                return new FileStream(@"..\" + logFileName + ".txt", FileMode.Append, FileAccess.Write);
            }
        }
    }
}
