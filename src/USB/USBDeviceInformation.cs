using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Windows.Forms;

namespace Gartelix.USB
{
    /// <summary>
    /// WMI queries over Win32_PnPEntity, turned into rows for a grid.
    /// </summary>
    static class EnumerateDevices
    {
        /// <summary>
        /// Open a form to show the devices on the machine
        /// </summary>
        public static void ShowDevices()
        {
            // Every Plug and Play entity is listed, not only USB devices, since the query has no
            // filter.
            var items = GetUSBDevices();

            var form = new Form();
            var grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.DataSource = items;
            form.Controls.Add(grid);

            // Modal, so the caller is blocked until the window is closed; a closed modal form is
            // not disposed by itself.
            form.ShowDialog();
            form.Dispose();
        }

        /// <summary>
        /// Open a form to show only the serial devices on the machine
        /// </summary>
        public static void ShowSerialDevices()
        {
            // Lists only entities whose caption contains "(COM", the form Windows uses for serial
            // port names.
            var items = GetUSBComDevices();

            var form = new Form();
            var grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.DataSource = items;
            form.Controls.Add(grid);

            form.ShowDialog();
            form.Dispose();
        }

        /// <summary>
        /// Grab a list of the USB devices on the machine
        /// </summary>
        /// <returns></returns>
        public static List<USBDeviceInfo> GetUSBDevices()
        {
            List<USBDeviceInfo> devices = new List<USBDeviceInfo>();

            ManagementObjectCollection collection;
            // Only the searcher is disposed here; the collection it returned is used after this
            // block and disposed further down.
            using (var searcher = new ManagementObjectSearcher(@"SELECT * FROM Win32_PnPEntity"))
                collection = searcher.Get();

            foreach (var device in collection)
            {
                // The casts assume each property holds a string; a null DeviceID makes the
                // USBDeviceInfo constructor throw.
                devices.Add(new USBDeviceInfo(
                (string)device.GetPropertyValue("DeviceID"),
                (string)device.GetPropertyValue("Description"),
                (string)device.GetPropertyValue("Caption")));
            }

            collection.Dispose();
            return devices;
        }

        /// <summary>
        /// Get the list of USB COM devices connected to the machine
        /// </summary>
        /// <returns>list of USBDeviceInfo of COM devices</returns>
        public static List<USBDeviceInfo> GetUSBComDevices()
        {
            List<USBDeviceInfo> devices = new List<USBDeviceInfo>();

            ManagementObjectCollection collection;
            // LIKE with % on both sides matches "(COM" anywhere in the caption, for example "USB
            // Serial Port (COM3)".
            using (var searcher = new ManagementObjectSearcher(@"SELECT * FROM Win32_PnPEntity where Caption Like ""%(COM%"""))
                collection = searcher.Get();

            foreach (var device in collection)
            {
                devices.Add(new USBDeviceInfo(
                (string)device.GetPropertyValue("DeviceID"),
                (string)device.GetPropertyValue("Description"),
                (string)device.GetPropertyValue("Caption")));
            }

            collection.Dispose();
            return devices;
        }
    }

    /// <summary>
    /// Splits a PnP device ID into vendor, product and trailing serial parts.
    /// </summary>
    class USBDeviceInfo
    {
        public USBDeviceInfo(string deviceID, string description, string details)
        {
            // For example, "USB\VID_1234&PID_ABCD\SN01" splits into USB, VID_1234, PID_ABCD and
            // SN01.
            string[] split = deviceID.Split(new char[] { '\\', '&', ' ', '+' }, StringSplitOptions.RemoveEmptyEntries);
            int i_serial = split.Length;
            for (int i = 0; i < split.Length; i++)
            {
                // Non-USB IDs have no VID_ token, so VendorID stays null.
                if (split[i].Contains("VID_"))
                {
                    this.VendorID = split[i].Replace("VID_", string.Empty);
                }
                if (split[i].Contains("PID_"))
                {
                    this.ProductID = split[i].Replace("PID_", string.Empty);
                    i_serial = i + 1;
                }
            }
            this.Details = details;
            // The serial is the token after the product ID: SN01 above, A10001A in
            // "FTDIBUS\VID_0403+PID_6015+A10001A\0000". An instance part holding '&' is one Windows
            // made up for a device with no serial, and an ID with no VID_ token has none, so Serial
            // stays null for both.
            if (this.VendorID != null && i_serial < split.Length && !deviceID.Substring(deviceID.LastIndexOf('\\') + 1).Contains("&"))
                this.Serial = split[i_serial];
            this.Description = description;
        }

        /// <summary>
        /// Vendor ID of USB device
        /// </summary>
        public string VendorID { get; private set; }
        /// <summary>
        /// Product ID of USB device
        /// </summary>
        public string ProductID { get; private set; }
        /// <summary>
        /// Serial ID of the USB device
        /// </summary>
        public string Serial { get; private set; }
        /// <summary>
        /// Details of the USB device
        /// </summary>
        public string Details { get; private set; }
        /// <summary>
        /// Plain English description of the USB device
        /// </summary>
        public string Description { get; private set; }
    }
}
