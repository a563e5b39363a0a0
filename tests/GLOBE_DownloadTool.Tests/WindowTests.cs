/*
 * Tests two kinds of window: the status window and the USB device grids. OpenForm polls
 * Application.OpenForms on the UI thread until a matching window shows up. The device tests write
 * .pnp description files into the folder that UseNewDeviceFolder returns, and EnumerateDevices
 * builds its device list from these files.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Gartelix.InformationEntities;
using Gartelix.USB;
using Xunit;

namespace GLOBE_DownloadTool.Tests
{
    public class WindowTests
    {
        static Form OpenForm(Func<Form, bool> which)
        {
            Form found = null;
            // The assignment inside the lambda keeps the matching form; the poll gives up after 10
            // s and fails the assert.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => (found = FormHost.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(which))) != null, 10000));
            return found;
        }

        [Fact]
        public void StatusWindowShowsProgressAndText()
        {
            // The window is created on the UI thread with maximum 40, while the setters below are
            // called from the test thread.
            StatusInformation status = FormHost.Ui(() => new StatusInformation("Download", 40, "Starting"));
            Form window = OpenForm(form => form.Text == "Download");
            status.SetProgress(10);
            status.SetInfo("Block 0001");
            status.SetTaskName("Download GLOBE");

            Assert.Equal(10, FormHost.Ui(() => window.Controls.OfType<ProgressBar>().Single().Value));
            Assert.Equal(40, FormHost.Ui(() => window.Controls.OfType<ProgressBar>().Single().Maximum));
            Assert.Equal("Block 0001", FormHost.Ui(() => window.Controls.OfType<Label>().Single().Text));
            Assert.Equal("Download GLOBE", FormHost.Ui(() => window.Text));

            FormHost.Ui(() => { status.Finished(); return true; });
            // Finished disposes the window, not just hiding it.
            Assert.True(window.IsDisposed);
        }

        [Fact]
        public void DeviceGridsListTheDevicesAndTheirIds()
        {
            string str_folder = BoardProcess.UseNewDeviceFolder();
            // This ID uses the "+"-separated form and yields vendor, product and serial; the HID
            // entry below uses "&" and ends up with a null Serial.
            File.WriteAllLines(Path.Combine(str_folder, "COM7.pnp"), new[] { @"DeviceID=FTDIBUS\VID_0403+PID_6015+A10001A\0000", "Description=USB Serial Port", "Caption=USB Serial Port (COM7)" });
            File.WriteAllLines(Path.Combine(str_folder, "hid.pnp"), new[] { @"DeviceID=USB\VID_046D&PID_C077\5&2C1D", "Description=USB Input Device", "Caption=USB Input Device" });

            // Only the serial-port entry counts as a COM device, so Single holds.
            USBDeviceInfo serial = EnumerateDevices.GetUSBComDevices().Single();
            Assert.Equal(new[] { "0403", "6015", "A10001A", "USB Serial Port (COM7)", "USB Serial Port" },
                         new[] { serial.VendorID, serial.ProductID, serial.Serial, serial.Details, serial.Description });
            Assert.Null(EnumerateDevices.GetUSBDevices().Single(device => device.VendorID == "046D").Serial);

            // ShowDevices lists both entries and ShowSerialDevices lists only the serial one,
            // which gives the row counts 2 and 1.
            foreach (Tuple<Action, int> show in new[] { Tuple.Create((Action)EnumerateDevices.ShowDevices, 2), Tuple.Create((Action)EnumerateDevices.ShowSerialDevices, 1) })
            {
                // The call is queued with Later rather than run through Ui, so the test does not
                // wait on the call but polls for the window it opens.
                FormHost.Later(show.Item1);
                Form grid = OpenForm(form => form.Controls.OfType<DataGridView>().Any());
                Assert.Equal(show.Item2, FormHost.Ui(() => grid.Controls.OfType<DataGridView>().Single().Rows.Count));
                FormHost.Ui(() => { grid.Close(); return true; });
            }
        }
    }
}
