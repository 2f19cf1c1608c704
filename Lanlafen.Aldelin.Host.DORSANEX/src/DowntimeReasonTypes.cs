namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Layout for interface or internal data representation of type of downtime reason
    /// </summary>
    public enum DowntimeReasonTypes
    {
        Fault = 0,
        Technology,
        Service,
        Maintenance,
        Scheduling,
        Break,
        Logistic,
        Adjustment,
        ShortDowntime
    }
}
