/*
 * Starts the main window with a config file that holds only a baud rate. It checks the window's
 * initial status texts and that the debug log control appears only with the "-debug" argument. It
 * also checks that closing the window writes the config back, keeping the baud rate and adding USB
 * and query-period entries.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace GLOBE_DownloadTool.Tests
{
    public class StartTests
    {
        [Fact]
        public void WindowOpensWithDebugPageOnlyOnRequestAndKeepsItsSettings()
        {
            BoardProcess.UseNewDeviceFolder();
            string str_config = Path.Combine(Application.StartupPath, "IxnoVik.cfg");
            // The file starts with only a baud rate, so any other keys found later were written by
            // the window.
            File.WriteAllText(str_config, "BAUDRATE==57600\r\n");

            using (FormHost host = new FormHost())
            {
                Assert.Equal("Scanning", host.Status("vst_deviceScanning"));
                Assert.Equal("Status : IDLE", host.Text("lbl_firmwareStatus"));
                Assert.Null(host.Find("rtb_debugLog"));
            }

            // The file is read after the window is disposed, so these lines check what the window
            // wrote back when it closed.
            string[] lines = File.ReadAllLines(str_config);
            Assert.Contains("BAUDRATE==57600", lines);
            Assert.Contains("VENDORID==0403", lines);
            Assert.Contains("PRODUCTID==6015", lines);
            Assert.Contains("QUERYPERIOD==3000", lines);

            // The debug log control exists only when the window is started with "-debug".
            using (FormHost host = new FormHost("-debug"))
                Assert.NotNull(host.Find("rtb_debugLog"));
        }
    }
}
