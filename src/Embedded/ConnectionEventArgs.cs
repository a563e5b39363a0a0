namespace Gartelix.Embedded
{
    using System;

    /// <summary>
    /// The connection event EventArgs class 
    /// </summary>
    public class ConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// The type of event occurance
        /// </summary>
        public ConnectionEventType    eventType;

        /// <summary>
        /// Additional Information regarding the connection
        /// </summary>
        public string                 information;

        /// <summary>
        /// This constructor just passes through the connection information to the event
        /// </summary>
        public ConnectionEventArgs(string str_info, ConnectionEventType e_type)
        {
            // Load our data
            this.eventType      = e_type;
            // Both values are stored exactly as passed, so a null information string reaches
            // handlers unchanged.
            this.information    = str_info;
        }   // public ConnectionEventArgs(string str_info, ConnectionEventType e_type)
    }   // public class ConnectionEventArgs : EventArgs
}   // namespace Gartelix.Embedded
