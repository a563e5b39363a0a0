/*
 * Drives the main window against a board process and watches its status fields. Each test points
 * device listing at a fresh folder, opens the window through FormHost and starts a board with
 * command-line options. WaitFor then polls the fields on the UI thread until the expected text
 * shows. The first test plugs in and unplugs a board and reads the debug log. The second checks
 * that a board of another product is never queried and that a failed firmware query asks for a
 * reconnect.
 */
using Xunit;

namespace GLOBE_DownloadTool.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void PluggedBoardIsValidatedLoggedAndUnpluggingClearsIt()
        {
            // A new folder per test, so device entries written by earlier tests are not scanned.
            BoardProcess.UseNewDeviceFolder();
            using (FormHost host = new FormHost("-debug"))
            {
                // Leaving this using block disposes the board, which is the unplug the checks
                // after it wait for.
                using (new BoardProcess("--fw 1.2.3 --variant GLOBE --serial SN777"))
                {
                    host.WaitFor(() => host.Status("vst_devicePresent") == "Device Present", "Device Present");
                    Assert.Equal("Scanning Paused - Device Found", host.Status("vst_deviceScanning"));
                    Assert.Equal("1.2.3", host.Status("vst_deviceFirmware"));
                    Assert.Equal("GLOBE", host.Status("vst_deviceID"));
                    Assert.Equal("SN777", host.Status("vst_deviceSerial"));
                }

                // After removal the fields go back to "-" and scanning resumes.
                host.WaitFor(() => host.Status("vst_devicePresent") == "No Device Present", "No Device Present");
                Assert.Equal("Scanning", host.Status("vst_deviceScanning"));
                Assert.Equal("-", host.Status("vst_deviceFirmware"));
                Assert.Equal("-", host.Status("vst_deviceSerial"));

                string str_log = host.Text("rtb_debugLog");
                // Each event only has to appear somewhere in the log; order is not checked. The RX
                // line shows the serial coming back as payload with code 10.
                foreach (string str_event in new[] { "Device Detected", "Opened Port [COM", "TX -> [DIAG][SYSTEM][GETFW][00]", "RX -> [DIAG][SYSTEM][GETSERIAL][10]SN777", "Download aborted", "Device Removed" })
                    Assert.Contains(str_event, str_log);
            }
        }

        [Fact]
        public void BoardOfAnotherProductIsNotOpenedAndAFailedQueryAsksForAReconnect()
        {
            string str_folder = BoardProcess.UseNewDeviceFolder();
            using (FormHost host = new FormHost())
            {
                // With another product number the board must never see a SYSTEM query, which shows
                // the window did not open it.
                using (BoardProcess board = new BoardProcess("--product 6001"))
                {
                    // A device listed whose port does not open is not taken as found.
                    System.IO.File.WriteAllLines(System.IO.Path.Combine(str_folder, "COM9.pnp"), new[] { @"DeviceID=FTDIBUS\VID_0403+PID_6015+B2A\0000", "Description=USB Serial Port", "Caption=USB Serial Port (COM9)" });
                    // Nothing changes when a device is not taken, so the test can only wait a
                    // fixed time and then check.
                    System.Threading.Thread.Sleep(4000);
                    Assert.Equal("Scanning", host.Status("vst_deviceScanning"));
                    Assert.False(board.HasLine("SYSTEM"));
                }

                // This board gets "COM9", the port named in the listing written above, and is told
                // to fail GETFW; the firmware field must then ask for a reconnect.
                using (new BoardProcess("--fail GETFW", "COM9"))
                    host.WaitFor(() => host.Status("vst_deviceFirmware") == "Failed, Please Reconnect device", "the GETFW failure");
            }
        }
    }
}
