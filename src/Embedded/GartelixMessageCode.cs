/*
 * Defines the GartelixMessageCode numeric values, with each member's bit pattern written in binary
 * beneath it.
 */
namespace Gartelix.Embedded

{

    /// <summary>
    /// Codes are banded by high nibble: 0x0_ for command, started and no-response codes, 0x1_ for
    /// success, busy and not-ready, 0x4_ for failures; for example 0x44 &gt;&gt; 4 gives 4, while
    /// 0xFF &gt;&gt; 4 gives 15.
    /// </summary>
    public enum GartelixMessageCode
    {
        /// <summary>
        /// Every member has an explicit value, so reordering or inserting members leaves existing
        /// codes unchanged.
        /// </summary>
        MESSAGING_COMMAND = 0x00,
            // 0000 0000
        MESSAGING_OPERATION_STARTED = 0x01,
            // 0000 0001
        MESSAGING_NO_RESPONSE = 0x02,
            // 0000 0010
        MESSAGING_SUCCESS_RESPONSE = 0x10,
            // 0001 0000
        MESSAGING_SYSTEM_BUSY = 0x11,
            // 0001 0001
        MESSAGING_SYSTEM_NOT_READY = 0x12,
            // 0001 0010
        MESSAGING_FAILURE_OVERSIZED = 0x40,
            // 0100 0000
        MESSAGING_FAILURE_UNDERSIZED = 0x41,
            // 0100 0001
        MESSAGING_FAILURE_UNHANDLED_SYSTEM = 0x42,
            // 0100 0010
        MESSAGING_FAILURE_UNHANDLED_FUNCTION = 0x43,
            // 0100 0011
        MESSAGING_FAILURE_INVALID_ARGUMENT = 0x44,
            // 0100 0100
        MESSAGING_FAILURE_SYSTEM_ERROR = 0x45,
            // 0100 0101
        MESSAGING_FAILURE_OPERATION_FAILED = 0x46,
            // 0100 0110
        MESSAGING_FAILURE_ARGUMENT_OUT_OF_RANGE = 0x47,
            // 0100 0111
        MESSAGING_INVALID_VALUE = 0xFF
            // 1111 1111
    };

}
