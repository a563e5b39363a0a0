/*
 * Tests the static Log, which writes to a box, a file and a buffer, then LocalLog instances and
 * CircularBuffer. Boxes are made on the shared UI thread through FormHost and read there. Files
 * are opened with ReadWrite sharing so they can be read while the log may still hold them. Reading
 * the buffer empties it, so each test drains it first and counts only its own lines.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Gartelix;
using Gartelix.Errors;
using Gartelix.Logging;
using Xunit;

namespace GLOBE_DownloadTool.Tests
{
    public class LoggingTests
    {
        static string TextOf(RichTextBox box)
        {
            return FormHost.Ui(() => box.Text);
        }

        static string ReadShared(string file)
        {
            using (StreamReader reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd();
        }

        [Fact]
        public void LogRecordsToTheBoxTheFileAndTheBufferOldestFirst()
        {
            RichTextBox box = FormHost.NewControl(() => new RichTextBox());
            string str_file = Path.GetTempFileName();
            // Drains the buffer of lines from earlier tests, since the counts below assume an
            // empty start.
            Log.SetLogTextbox(box);
            Log.SetLogFile(str_file);
            Log.GetConcatenatedLog();
            try
            {
                Log.Record("port opened");
                // An AppError is written as its file, method, text and severity in angle brackets.
                Log.Record(new AppError("Main.cs", "Load", "timeout", errorSeverity_e.ERROR_SEVERITY_CRITICAL));
                Assert.Contains("--> port opened\r\n", TextOf(box));
                Assert.Contains("<Main.cs> <Load> <timeout> <ERROR_SEVERITY_CRITICAL>", TextOf(box));
                Assert.Contains("--> port opened", ReadShared(str_file));
                Assert.Contains("<Main.cs> <Load> <timeout> <ERROR_SEVERITY_CRITICAL>", ReadShared(str_file));

                // Lines come oldest first, and reading empties the buffer, so the next read holds
                // only the line recorded after it.
                string[] first = Log.GetConcatenatedLog().ToArray();
                Assert.Equal(2, first.Length);
                Assert.EndsWith("--> port opened", first[0]);
                Assert.Contains("> <Main.cs> <Load> <timeout> <ERROR_SEVERITY_CRITICAL>", first[1]);
                Log.Record("download aborted");
                Assert.EndsWith("--> download aborted", Assert.Single(Log.GetConcatenatedLog()));

                Log.Record("left over");
                // Clear empties the buffer and the box but writes a marker line to the file.
                Log.Clear();
                Assert.Empty(Log.GetConcatenatedLog());
                Assert.Equal("", TextOf(box));
                Assert.Contains("CLEAR LOG CALLED BY OWNER", ReadShared(str_file));
            }
            finally
            {
                // Detaches the box so records from later tests do not reach this control.
                Log.SetLogTextbox(null);
            }
        }

        [Fact]
        public void LocalLogWritesPlainLinesToItsOwnTargets()
        {
            RichTextBox box = FormHost.NewControl(() => new RichTextBox());
            string str_file = Path.GetTempFileName();
            LocalLog log = new LocalLog(box, str_file);
            log.GetConcatenatedLog();

            log.Record("step one");
            // Timestamps are switched on between the records: the first line is plain and the
            // second starts with "[". The file gets both lines without timestamps.
            log.EnableTimestamps(true);
            log.Record("step two");
            Assert.StartsWith("step one\r\n[", TextOf(box));
            Assert.EndsWith("] step two\r\n", TextOf(box));
            Assert.Equal("step one\nstep two\n", ReadShared(str_file).Replace("\r", ""));
            // A new LocalLog sees the two lines recorded through log, so the buffer is not per
            // instance.
            Assert.Equal(2, new LocalLog().GetConcatenatedLog().Count);
            log.Clear();
            Assert.Equal("", TextOf(box));
        }

        [Fact]
        public void FullBufferDropsItsOldestItemsFirst()
        {
            // Capacity 3: adding a to e drops a and b, and Remove returns null once it is empty.
            CircularBuffer<string> buffer = new CircularBuffer<string>(3);
            foreach (string item in new[] { "a", "b", "c", "d", "e" })
                buffer.Add(item);
            Assert.Equal(new[] { "c", "d", "e", null }, new[] { buffer.Remove(), buffer.Remove(), buffer.Remove(), buffer.Remove() });
            // A drained buffer takes items again.
            buffer.Add("f");
            Assert.Equal("f", buffer.Remove());
            Assert.Null(buffer.Remove());
        }
    }
}
