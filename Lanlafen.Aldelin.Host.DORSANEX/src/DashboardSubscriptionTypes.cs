namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Определяет типы, для которых можно подписаться на изменения в дашбоардах
    /// </summary>
    [System.Flags]
    public enum DashboardSubscriptionTypes
    {
        /// <summary>
        /// Zero means no subscription; testing for a flag with HasFlag(None) is always true.
        /// </summary>
        None = 0,
        State = 1,
        Mode = 2,
        ProcessingProgram = 4,
        Messages = 8,
        Error = 16,
        Indicator = 32,
        Maintenance = 64,
        ServerStatus = 128,
        EquipmentSummaryState = 256,
        JobType = 512
    }
}
