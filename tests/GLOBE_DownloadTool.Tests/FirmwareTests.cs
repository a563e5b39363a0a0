/*
 * Tests loading a firmware file into the main window and sending it to a board process. A file is
 * a header line with DEVICE and FW tags followed by numbered BLK lines carrying hex DAT. Helpers
 * write temp files, load them through the open dialog, and pick out the board's FIRMWARE and
 * VERSION output lines, which show what reached the board. The tests cover checks against the
 * board, a full send with its order and progress, a repeated send, and a block the board refuses.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Xunit;

namespace GLOBE_DownloadTool.Tests
{
    public class FirmwareTests
    {
        /// <summary>
        /// DEVICE is matched against the board's variant and FW against the board's firmware
        /// version.
        /// </summary>
        const string Header = "<DEVICE>GLOBE</><FW>2.0.0</>";
        /// <summary>
        /// Three blocks numbered 0001 to 0003, in the order they must be sent.
        /// </summary>
        static readonly string[] Blocks = { "<BLK>0001</><DAT>0C9434000C944600</>", "<BLK>0002</><DAT>0C9446000C944600</>", "<BLK>0003</><DAT>11241FBECFEFD8E0</>" };

        /// <summary>
        /// Fixed names in the temp folder, so each run overwrites the same files.
        /// </summary>
        static string WriteFile(string name, params string[] lines)
        {
            string str_path = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllLines(str_path, lines);
            return str_path;
        }

        static string[] FirmwareLines(BoardProcess board)
        {
            // Lines is locked while it is copied, so lines added meanwhile cannot disturb the
            // query.
            lock (board.Lines)
                return board.Lines.Where(line => line.StartsWith("FIRMWARE") || line.StartsWith("VERSION")).Select(line => line.Trim()).ToArray();
        }

        /// <summary>
        /// The group caption showing the path is the sign that the file was accepted.
        /// </summary>
        static void Load(FormHost host, string file)
        {
            host.Click("btn_loadFirmware");
            host.Answer("Load Firmware File", "Open", file);
            host.WaitFor(() => host.Text("gc_firmwareControls") == "Firmware Controls : " + file, "the file to load");
        }

        static void WaitForDevice(FormHost host)
        {
            host.WaitFor(() => host.Status("vst_devicePresent") == "Device Present", "Device Present");
        }

        [Fact]
        public void LoadedFileIsShownAndCheckedAgainstTheBoard()
        {
            // A leading empty line is expected to be skipped.
            string str_good = WriteFile("globe.fw", new[] { "", Header }.Concat(Blocks).ToArray());
            BoardProcess.UseNewDeviceFolder();
            using (FormHost host = new FormHost())
            using (BoardProcess board = new BoardProcess("--fw 1.0.0 --variant GLOBE"))
            {
                WaitForDevice(host);
                Load(host, str_good);
                // Board at 1.0.0, file at 2.0.0 for GLOBE, so an update is allowed.
                host.WaitFor(() => host.Status("vst_firmwareUpdateAllowed") == "Update Allowed", "Update Allowed");
                Assert.Equal("2.0.0", host.Status("vst_firmwareFileVersion"));
                Assert.Equal("GLOBE", host.Status("vst_firmwareFileDevice"));

                // The file names ORBIT while the board is GLOBE.
                Load(host, WriteFile("orbit.fw", "<DEVICE>ORBIT</><FW>2.0.0</>", Blocks[0]));
                host.WaitFor(() => host.Text("lbl_firmwareStatus") == "Status : Firmware for wrong device", "the wrong device status");
                Assert.Equal("No Update Possible", host.Status("vst_firmwareUpdateAllowed"));
                host.Click("btn_sendFirmware");
                Assert.Contains("isnt for this module type", host.Answer("Warning", "OK"));

                // A block before the header makes the file invalid, as does a file with no header
                // at all.
                string str_bad = WriteFile("bad.fw", "<BLK>0000</><DAT>00</>", Header);
                host.Click("btn_loadFirmware");
                host.Answer("Load Firmware File", "Open", str_bad);
                Assert.Equal("The file [" + str_bad + "] is not a valid Firmware File", host.Answer("Error", "OK"));
                string str_empty = WriteFile("empty.fw", "no header", "<BLK>0001</>");
                host.Click("btn_loadFirmware");
                host.Answer("Load Firmware File", "Open", str_empty);
                Assert.Equal("The file [" + str_empty + "] is not a valid Firmware File", host.Answer("Error", "OK"));
                // After the failed loads no file counts as loaded; the earlier ORBIT file is gone
                // too.
                host.Click("btn_sendFirmware");
                Assert.Equal("Please Load a FILE", host.Answer("INFO", "OK"));

                // Nothing from loading or refusing reached the board.
                Assert.Empty(FirmwareLines(board));
            }
        }

        [Fact]
        public void FirmwareIsSentLineByLineAndTheBoardTakesItsVersion()
        {
            string str_file = WriteFile("globe.fw", new[] { Header }.Concat(Blocks).ToArray());
            BoardProcess.UseNewDeviceFolder();
            using (FormHost host = new FormHost("-debug"))
            using (BoardProcess board = new BoardProcess("--fw 1.0.0 --variant GLOBE"))
            {
                WaitForDevice(host);
                Load(host, str_file);
                host.Click("btn_sendFirmware");
                host.WaitFor(() => host.Text("lbl_firmwareStatus") == "Status : Firmware Update Complete", "the complete status");
                host.WaitFor(() => host.Status("vst_deviceFirmware") == "2.0.0", "the new version");

                // Expected order: START with the header, one WRITE per block, the board taking
                // VERSION 2.0.0, then COMPLETE true; "-> 10" is the board's reply code.
                string[] expected = new[] { "FIRMWARE START " + Header + " -> 10" }
                    .Concat(Blocks.Select(block => "FIRMWARE WRITE " + block + " -> 10"))
                    .Concat(new[] { "VERSION 2.0.0", "FIRMWARE COMPLETE true -> 10" }).ToArray();
                Assert.Equal(expected, FirmwareLines(board));

                ProgressBarControl bar = (ProgressBarControl)host.Find("pbc_firmwareProgress");
                // The bar ends at its maximum once all blocks are sent.
                Assert.True(FormHost.Ui(() => bar.Value == bar.Properties.Maximum));
                string str_log = host.Text("rtb_firmwareLog");
                Assert.Contains("SENDING [[DIAG][FIRMWARE][WRITE][00]" + Blocks[2], str_log);
                Assert.Contains("FIRMWARE COMPLETE", str_log);

                // Sending the version the board already runs asks first; after Cancel, the line
                // count staying the same after a second shows nothing was sent.
                host.Click("btn_sendFirmware");
                Assert.Equal("Are you sure you want to overwrite the same firmware [2.0.0]", host.Answer("Query", "Cancel"));
                System.Threading.Thread.Sleep(1000);
                Assert.Equal(expected.Length, FirmwareLines(board).Length);
            }
        }

        [Fact]
        public void BlockTheBoardRefusesEndsTheDownload()
        {
            string str_file = WriteFile("globe.fw", new[] { Header }.Concat(Blocks).ToArray());
            BoardProcess.UseNewDeviceFolder();
            using (FormHost host = new FormHost())
            using (BoardProcess board = new BoardProcess("--fw 1.0.0 --variant GLOBE --refuse-block 2"))
            {
                WaitForDevice(host);
                Load(host, str_file);
                host.Click("btn_sendFirmware");
                // A longer wait than the default 20 seconds, as the failing block can be tried
                // more than once.
                host.WaitFor(() => host.Text("lbl_firmwareStatus") == "Failed on Block [0002]", "the failed block", 30);

                // After the failure the button is usable again, no COMPLETE reached the board and
                // its version is unchanged.
                Assert.True(FormHost.Ui(() => host.Find("btn_sendFirmware").Enabled));
                Assert.DoesNotContain(FirmwareLines(board), line => line.StartsWith("FIRMWARE COMPLETE"));
                Assert.Equal("1.0.0", host.Status("vst_deviceFirmware"));
            }
        }
    }
}
