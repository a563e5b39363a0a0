namespace Gartelix.Embedded
{
    using System;

    /// <summary>
    /// The packet received EventArgs class 
    /// </summary>
    public class PacketReceivedArgs : EventArgs
    {
        /// <summary>
        /// The packet that was received. 
        /// </summary>
        public GartelixPacket        packet;

        /// <summary>
        /// This constructor just passes through the packet information to the event
        /// </summary>
        /// <param name="data"></param>  
        public PacketReceivedArgs(GartelixPacket data)
        {
            // Load our data
            this.packet = data;
        }   // public PacketReceivedArgs(GartelixPacket data)
    }   // public class PacketReceivedArgs : EventArgs
}   // namespace Gartelix.Embedded
