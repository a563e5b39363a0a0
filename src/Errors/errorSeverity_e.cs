namespace Gartelix.Errors

{
    
    /// <summary>
    /// The event enum defines the severity of the event and is used by GartelixError error class
    /// </summary>
    public enum errorSeverity_e
    {
        /// <summary>
        /// Ordered from least to most severe, values 0 to 3, so severities can be compared with
        /// greater than or less than.
        /// </summary>
        ERROR_SEVERITY_NOTIFICATION_ONLY, ERROR_SEVERITY_NOMINAL, ERROR_SEVERITY_CRITICAL, ERROR_SEVERITY_FATAL
    };

}
