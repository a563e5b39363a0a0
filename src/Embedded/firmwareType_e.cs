namespace Gartelix.Embedded

{

    /// <summary>
    /// Enumeration of types of firmware
    /// </summary>
    public enum firmwareType_e
    {
        /// <summary>
        /// Intel HEX
        /// </summary>
        FIRMWARE_INTEL_HEX_FILE = 0x00
    };

}
