namespace Gartelix.Embedded
{
    using System;

    /// <summary>
    /// The string packet received EventArgs class 
    /// </summary>
    public class StringPacketReceivedArgs : EventArgs
    {
        /// <summary>
        /// The packet that was received. 
        /// </summary>
        public string                packet;

        /// <summary>
        /// This constructor just passes through the packet information to the event
        /// </summary>
        /// <param name="data"></param>  
        public StringPacketReceivedArgs(string data)
        {
            // Load our data
            this.packet = data;
        }   // public StringPacketReceivedArgs(string data)
    }   // public class StringPacketReceivedArgs : EventArgs
}   // namespace Gartelix.Embedded
