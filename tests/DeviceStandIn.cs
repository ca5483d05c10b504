/*
 * Starts socat to link two raw pseudo-terminals, ttyA and ttyB, in a fresh temp folder, then runs
 * StandIns.exe as the device on ttyB. A test opens Port as if it were the device's serial port.
 * The constructor waits for ttyB and for the device's start-up line. Output gathers the device's
 * stdout. Dispose kills both processes and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace Tests
{
    // A socat pty pair with the device stand-in (stubs/StandIns.cs) on one end; Port is the other end.
    // Needs the shim that stubs/with-standins puts in LD_PRELOAD.
    sealed class DeviceStandIn : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        readonly Process socat;
        readonly Process device;
        readonly StringBuilder output = new StringBuilder();

        public string Port { get { return Path.Combine(dir, "ttyA"); } }

        public DeviceStandIn(string options = "")
        {
            Directory.CreateDirectory(dir);
            socat = Process.Start(new ProcessStartInfo("socat", string.Format(
                "-d pty,raw,echo=0,link={0}/ttyA pty,raw,echo=0,link={0}/ttyB", dir)) { UseShellExecute = false });
            // Waits at most 50 × 100 ms = 5 s for socat to create the link, then continues either
            // way.
            for (int i = 0; i < 50 && !File.Exists(Path.Combine(dir, "ttyB")); i++)
                Thread.Sleep(100);

            string standIns = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StandIns.exe");
            device = new Process { StartInfo = new ProcessStartInfo("mono", string.Format("\"{0}\" device {1}/ttyB {2}", standIns, dir, options))
                { UseShellExecute = false, RedirectStandardOutput = true } };
            // The handler runs on another thread, so the buffer is locked both here and in Output.
            device.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            device.Start();
            device.BeginOutputReadLine();
            while (!Output.Contains("device stand-in on") && !device.HasExited)
                Thread.Sleep(100);
        }

        public string Output
        {
            get { lock (output) return output.ToString(); }
        }

        public void Dispose()
        {
            foreach (Process process in new[] { device, socat })
            {
                if (!process.HasExited)
                    process.Kill();
                // WaitForExit runs even for processes that had already ended, so both are fully
                // gone before the folder is deleted.
                process.WaitForExit();
            }
            Directory.Delete(dir, true);
        }
    }
}
