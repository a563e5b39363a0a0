namespace Gartelix.Embedded

{
    /// <summary>
    /// Generic interface which common programs for embedded applications will support
    /// </summary>
    public interface GartelixEmbeddedCommsInterface
    {

        /// <summary>
        /// Obtain the unique identifier
        /// </summary>
        /// <returns>Unique identifier</returns>
        string GetID();

        /// <summary>
        /// Transmit data and quickly return - should have protection against underflow
        /// </summary>
        /// <param name="str_data">Data to transmit</param>
        /// <returns>True, if successful, false otherwise</returns>
        bool Transmit(string str_data);

        /// <summary>
        /// Determine if underlying interface is open
        /// </summary>
        /// <returns>True, if successful, false otherwise</returns>
        bool IsOpen();

        /// <summary>
        /// Attempt to reopen the underlying interface using its current setting
        /// </summary>
        /// <returns>True, if successful, false otherwise</returns>
        bool TryReopen();

        /// <summary>
        /// Event containing packet received data
        /// </summary>
        event handler_StringPacketReceived EventStringPacketReceived;

        /// <summary>
        /// Event containing connection state changes
        /// </summary>
        event handler_ConnectionEvent EventConnection;
    }

}
