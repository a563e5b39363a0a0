using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace GLOBE_DownloadTool.Tests
{
    /// <summary>
    /// The board stand-in (stubs/board/board.py) as a user plugs it in: started in a device
    /// folder of the test's own, stopped with SIGTERM; every line it prints is kept.
    /// </summary>
    sealed class BoardProcess : IDisposable
    {
        private static int s32_lastPort = 10;
        private readonly Process process_board;
        public readonly List<string> Lines = new List<string>();

        /// <summary>
        /// Each board gets a port name of its own unless told one: a window left from an earlier
        /// test may still try to reopen its old port.
        /// </summary>
        public string Port { get; }

        /// <summary>
        /// A fresh device folder, named for the program, its stand-ins and the board alike.
        /// </summary>
        public static string UseNewDeviceFolder()
        {
            string str_folder = Path.Combine(Path.GetTempPath(), "gartelix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(str_folder);
            Environment.SetEnvironmentVariable("GARTELIX_DEVICES", str_folder);
            return str_folder;
        }

        public BoardProcess(string arguments = "", string port = null)
        {
            this.Port = port ?? "COM" + Interlocked.Increment(ref s32_lastPort);
            string str_dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(str_dir, "stubs", "board", "board.py")))
                str_dir = Path.GetDirectoryName(str_dir);

            this.process_board = new Process
            {
                StartInfo = new ProcessStartInfo("python3", "-u \"" + Path.Combine(str_dir, "stubs", "board", "board.py") + "\" --port " + this.Port + " " + arguments)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                }
            };
            this.process_board.OutputDataReceived += (s, e) => { if (e.Data != null) lock (this.Lines) this.Lines.Add(e.Data); };
            this.process_board.Start();
            this.process_board.BeginOutputReadLine();
            this.WaitForLine("PLUGGED");
        }

        public bool HasLine(string start)
        {
            lock (this.Lines)
                return this.Lines.Exists(line => line.StartsWith(start));
        }

        public void WaitForLine(string start, int seconds = 20)
        {
            DateTime deadline = DateTime.Now.AddSeconds(seconds);
            while (!this.HasLine(start))
            {
                Assert.True(DateTime.Now < deadline, "the board never printed " + start);
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Unplugs the board: its port and its device entry go.
        /// </summary>
        public void Dispose()
        {
            if (!this.process_board.HasExited)
            {
                Process.Start("kill", "-TERM " + this.process_board.Id).WaitForExit();
                this.process_board.WaitForExit(10000);
            }
        }
    }
}
