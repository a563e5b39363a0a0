// Stand-in for System.IO.Ports.SerialPort, built where the OS is not Windows: Mono never raises
// DataReceived on Linux and cannot open a pseudo-terminal. This one opens the port of that name
// in the device folder (a link to a terminal in raw mode) through libc, reads it on its own
// thread and raises DataReceived as bytes arrive. IsOpen turns false once the other end is gone.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Gartelix.Stubs;

namespace System.IO.Ports
{
    internal delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);

    internal delegate void SerialErrorReceivedEventHandler(object sender, SerialErrorReceivedEventArgs e);

    internal class SerialDataReceivedEventArgs : EventArgs
    {
        public SerialDataReceivedEventArgs(SerialData eventType)
        {
            this.EventType = eventType;
        }

        public SerialData EventType { get; }
    }

    internal class SerialErrorReceivedEventArgs : EventArgs
    {
        public SerialErrorReceivedEventArgs(SerialError eventType)
        {
            this.EventType = eventType;
        }

        public SerialError EventType { get; }
    }

    internal class SerialPort
    {
        private const int O_RDWR = 0x2, O_NOCTTY = 0x100, O_NONBLOCK = 0x800;
        private const short POLLIN = 0x1, POLLERR = 0x8, POLLHUP = 0x10;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")]
        private static extern int close(int fd);
        [DllImport("libc", SetLastError = true)]
        private static extern int poll(ref PollFd fds, uint nfds, int timeout);

        private readonly Queue<byte> queue_received = new Queue<byte>();
        private int s32_fd = -1;
        private Thread thread_reader;

        public event SerialDataReceivedEventHandler DataReceived;
        /// <summary>
        /// A terminal link has no framing or parity errors, so there is nothing to report here.
        /// </summary>
        public event SerialErrorReceivedEventHandler ErrorReceived { add { } remove { } }

        public string PortName { get; set; } = "COM1";
        /// <summary>
        /// BaudRate, Parity, Handshake and DtrEnable are only stored in this stub and never applied
        /// to the terminal, whereas the real SerialPort sets them on the opened port.
        /// </summary>
        public int BaudRate { get; set; } = 9600;
        public Parity Parity { get; set; }
        public Handshake Handshake { get; set; }
        public bool DtrEnable { get; set; }
        public int ReadTimeout { get; set; } = -1;

        public bool IsOpen
        {
            get { return Volatile.Read(ref this.s32_fd) >= 0; }
        }

        public int BytesToRead
        {
            get { lock (this.queue_received) return this.queue_received.Count; }
        }

        /// <summary>
        /// Lists the device folder's entries other than .pnp files, sorted by name, or none when
        /// the folder is unset or missing; the real method asks the system for its serial ports.
        /// </summary>
        public static string[] GetPortNames()
        {
            string str_folder = DeviceFolder.Path;
            if (str_folder == null || !Directory.Exists(str_folder))
                return new string[0];
            return Directory.GetFileSystemEntries(str_folder)
                            .Where(entry => !entry.EndsWith(DeviceFolder.EntryExtension))
                            .Select(entry => System.IO.Path.GetFileName(entry))
                            .OrderBy(name => name)
                            .ToArray();
        }

        public void Open()
        {
            if (this.IsOpen)
                throw new InvalidOperationException("The port is already open.");

            string str_path = System.IO.Path.Combine(DeviceFolder.Path ?? "", this.PortName);
            int s32_fd = open(str_path, O_RDWR | O_NOCTTY | O_NONBLOCK);
            if (s32_fd < 0)
                throw new IOException("The port '" + this.PortName + "' does not exist (" + str_path + ", errno " + Marshal.GetLastWin32Error() + ").");

            lock (this.queue_received)
                this.queue_received.Clear();
            Volatile.Write(ref this.s32_fd, s32_fd);
            this.thread_reader = new Thread(this.ReadLoop) { IsBackground = true, Name = "SerialPort " + this.PortName };
            this.thread_reader.Start(s32_fd);
        }

        public void Close()
        {
            int s32_fd = Interlocked.Exchange(ref this.s32_fd, -1);
            if (this.thread_reader != null && this.thread_reader != Thread.CurrentThread)
                this.thread_reader.Join();
            this.thread_reader = null;
            if (s32_fd >= 0)
                close(s32_fd);
        }

        /// <summary>
        /// Unlike the real ReadByte, this does not check that the port is open; it polls the
        /// received queue every millisecond until a byte arrives or ReadTimeout passes.
        /// </summary>
        public int ReadByte()
        {
            DateTime dt_deadline = DateTime.Now.AddMilliseconds(this.ReadTimeout);
            while (true)
            {
                lock (this.queue_received)
                    if (this.queue_received.Count > 0)
                        return this.queue_received.Dequeue();
                if (this.ReadTimeout >= 0 && DateTime.Now > dt_deadline)
                    throw new TimeoutException("The operation has timed out.");
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Always decodes as ASCII; the real class has an Encoding property, ASCII by default, that
        /// this stub lacks.
        /// </summary>
        public string ReadExisting()
        {
            lock (this.queue_received)
            {
                byte[] ba_data = this.queue_received.ToArray();
                this.queue_received.Clear();
                return Encoding.ASCII.GetString(ba_data);
            }
        }

        public void Write(string text)
        {
            if (!this.IsOpen)
                throw new InvalidOperationException("The port is closed.");

            byte[] ba_data = Encoding.ASCII.GetBytes(text);
            int s32_sent = 0;
            while (s32_sent < ba_data.Length)
            {
                byte[] ba_rest = ba_data.Skip(s32_sent).ToArray();
                long l64_written = (long)write(this.s32_fd, ba_rest, (IntPtr)ba_rest.Length);
                if (l64_written > 0)
                    s32_sent += (int)l64_written;
                else if (Marshal.GetLastWin32Error() == 11)  // EAGAIN: the terminal is full, wait
                    Thread.Sleep(1);
                else
                    throw new IOException("Writing to '" + this.PortName + "' failed (errno " + Marshal.GetLastWin32Error() + ").");
            }
        }

        private void ReadLoop(object fd)
        {
            PollFd t_poll = new PollFd { fd = (int)fd, events = POLLIN };
            byte[] ba_buffer = new byte[4096];

            while (Volatile.Read(ref this.s32_fd) == (int)fd)
            {
                t_poll.revents = 0;
                if (poll(ref t_poll, 1, 20) <= 0)
                    continue;

                long l64_count = (t_poll.revents & POLLIN) != 0 ? (long)read((int)fd, ba_buffer, (IntPtr)ba_buffer.Length) : 0;
                if (l64_count > 0)
                {
                    lock (this.queue_received)
                        for (int i = 0; i < l64_count; i++)
                            this.queue_received.Enqueue(ba_buffer[i]);
                    this.DataReceived?.Invoke(this, new SerialDataReceivedEventArgs(SerialData.Chars));
                }
                else if ((t_poll.revents & (POLLHUP | POLLERR)) != 0 || l64_count == 0 || Marshal.GetLastWin32Error() != 11)
                {
                    // The other end has gone (the board was unplugged): the port is closed.
                    if (Interlocked.CompareExchange(ref this.s32_fd, -1, (int)fd) == (int)fd)
                        close((int)fd);
                    return;
                }
            }
        }
    }
}
