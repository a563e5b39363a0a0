// Part of the stand-ins for WMI and the serial port (built where the OS is not Windows): the
// device folder they share with the board stand-in, named by the GARTELIX_DEVICES variable.
// A port is a link named like COM7 to a terminal; a device entry is a file named like COM7.pnp.
using System;

namespace Gartelix.Stubs
{
    internal static class DeviceFolder
    {
        public const string EntryExtension = ".pnp";

        /// <summary>
        /// The folder, or null when the variable is not set.
        /// </summary>
        public static string Path
        {
            get { return Environment.GetEnvironmentVariable("GARTELIX_DEVICES"); }
        }
    }
}
