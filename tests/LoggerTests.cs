/*
 * Checks that Logger.WriteLogStr and WriteLogStrFormat both append to the same log file, named by
 * today's date in SHORT_TIME_FORMAT, beside a temporary working directory.
 */
using System;
using System.IO;
using CommUtility;
using Xunit;

namespace Tests
{
    public class LoggerTests
    {
        [Fact]
        public void BothFormsLandInTodaysLogFile()
        {
            string oldDir = Environment.CurrentDirectory;
            string tempDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tempDir);
            try
            {
                // The working directory is process-wide, so it is pointed at a fresh folder to
                // make the log path predictable and restored in finally.
                Environment.CurrentDirectory = tempDir;
                Logger.WriteLogStr("plain line");
                Logger.WriteLogStrFormat("formatted {0} and {1}", 7, "x");

                // The file is looked up through the relative path ..\ from the working directory,
                // with the name built from the same format string Logger is expected to use.
                string log = File.ReadAllText(@"..\" + DateTime.Now.ToString(ConstParams.SHORT_TIME_FORMAT) + ".txt");
                Assert.Contains("plain line", log);
                Assert.Contains("formatted 7 and x", log);
            }
            finally
            {
                Environment.CurrentDirectory = oldDir;
                Directory.Delete(tempDir, true);
            }
        }
    }
}
