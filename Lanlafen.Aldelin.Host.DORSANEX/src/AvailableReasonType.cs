namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Определяет типы доступных подразделениям причин, доступные типы причин
    /// </summary>
    public enum AvailableReasonType
    {
        /// <summary>
        /// Unknown is 0 and is the value of an unset field; the rest follow implicitly as 1 to 4,
        /// so reordering changes stored numbers.
        /// </summary>
        Unknown = 0,
        DowntimeReason,
        OvertimeReason,
        OperationRunSuspendReason,
        UnderproductionReason
    }
}
