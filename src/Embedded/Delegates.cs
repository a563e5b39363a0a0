using System;

namespace Gartelix.Embedded

{

    /// <summary>
    /// Delegates for general error reporting
    /// </summary>
    public delegate void handler_ConnectionEvent(object sender, ConnectionEventArgs connectionArgs);
    /// <summary>
    /// Error and finished notifications share GenericEventArgs, so one handler method can subscribe
    /// to both.
    /// </summary>
    public delegate void handler_ErrorEvent(object sender, GenericEventArgs errorArgs);
    public delegate void handler_Finished(object sender, GenericEventArgs errorArgs);

    /// <summary>
    /// Delegate for communications abstraction layer outgoing messages
    /// </summary>
    public delegate void handler_PacketTransmit(object sender, PacketTransmitArgs txArgs);

    /// <summary>
    /// Delegate for communications abstraction layer incoming messages
    /// </summary>
    public delegate void handler_StringPacketReceived(object sender, StringPacketReceivedArgs rxArgs);

    /// <summary>
    /// Delegate for listener of messages that return a message value
    /// </summary>
    public delegate string handler_MessageReceived(string payload);

    /// <summary>
    /// Delegate for issuing responses to remotes
    /// </summary>
    public delegate void handler_ResponseReceived(GartelixMessage source, bool success, string payload);

    /// <summary>
    /// Event handler for indication of incoming data
    /// </summary>
    public delegate void handler_GartelixPacketReceived(object sender, PacketReceivedArgs rxArgs);

    /// <summary>
    /// Enumeration of types of connection events
    /// </summary>
    public enum ConnectionEventType
    {
        /// <summary>
        /// No explicit values are given, so these take 0 to 3 in declaration order; inserting a
        /// member in the middle renumbers the ones after it.
        /// </summary>
        CONNECTION_ESTABLISHED, CONNECTION_FINISHED, CONNECTION_BROKEN, CONNECTION_ERROR
    };

}
