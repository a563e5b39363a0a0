using Xunit;

namespace GLOBE_DownloadTool.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void PluggedBoardIsValidatedLoggedAndUnpluggingClearsIt()
        {
            BoardProcess.UseNewDeviceFolder();
            using (FormHost host = new FormHost("-debug"))
            {
                using (new BoardProcess("--fw 1.2.3 --variant GLOBE --serial SN777"))
                {
                    host.WaitFor(() => host.Status("vst_devicePresent") == "Device Present", "Device Present");
                    Assert.Equal("Scanning Paused - Device Found", host.Status("vst_deviceScanning"));
                    Assert.Equal("1.2.3", host.Status("vst_deviceFirmware"));
                    Assert.Equal("GLOBE", host.Status("vst_deviceID"));
                    Assert.Equal("SN777", host.Status("vst_deviceSerial"));
                }

                host.WaitFor(() => host.Status("vst_devicePresent") == "No Device Present", "No Device Present");
                Assert.Equal("Scanning", host.Status("vst_deviceScanning"));
                Assert.Equal("-", host.Status("vst_deviceFirmware"));
                Assert.Equal("-", host.Status("vst_deviceSerial"));

                string str_log = host.Text("rtb_debugLog");
                foreach (string str_event in new[] { "Device Detected", "Opened Port [COM", "TX -> [DIAG][SYSTEM][GETFW][00]", "RX -> [DIAG][SYSTEM][GETSERIAL][10]SN777", "Download aborted", "Device Removed" })
                    Assert.Contains(str_event, str_log);
            }
        }

        [Fact]
        public void BoardOfAnotherProductIsNotOpenedAndAFailedQueryAsksForAReconnect()
        {
            BoardProcess.UseNewDeviceFolder();
            using (FormHost host = new FormHost())
            {
                using (BoardProcess board = new BoardProcess("--product 6001"))
                {
                    System.Threading.Thread.Sleep(4000);
                    Assert.Equal("Scanning", host.Status("vst_deviceScanning"));
                    Assert.False(board.HasLine("SYSTEM"));
                }

                using (new BoardProcess("--fail GETFW"))
                    host.WaitFor(() => host.Status("vst_deviceFirmware") == "Failed, Please Reconnect device", "the GETFW failure");
            }
        }
    }
}
