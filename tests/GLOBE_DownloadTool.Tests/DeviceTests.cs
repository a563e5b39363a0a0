using Xunit;

namespace GLOBE_DownloadTool.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void PluggedBoardIsValidatedAndUnpluggingClearsIt()
        {
            BoardProcess.UseNewDeviceFolder();
            using (FormHost host = new FormHost())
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
