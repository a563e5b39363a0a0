namespace Gartelix.Embedded
{
    using System;

    /// <summary>
    /// The packet transmit EventArgs class 
    /// </summary>
    public class PacketTransmitArgs : EventArgs
    {
        /// <summary>
        /// The packet that is being transmitted. 
        /// </summary>
        public GartelixPacket        packet;

        /// <summary>
        /// This constructor just passes through the packet information to the event
        /// </summary>
        /// <param name="data"></param>  
        public PacketTransmitArgs(GartelixPacket data)
        {
            // Load our data
            this.packet = data;
        }   // public PacketTransmitArgs(GartelixPacket data)
    }   // public class PacketTransmitArgs : EventArgs
}   // namespace Gartelix.Embedded
