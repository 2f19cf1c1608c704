namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The numbers are explicit and do not match StateCoverType: here Adjustment is 3 and
    /// Innovation is 7, there Innovation is 3 and Adjustment is 7. Convert between the two by name,
    /// never by integer.
    /// </summary>
    public enum SystemDefinedReasonOfDowntime
    {
        /// <summary>
        /// Значение по умолчанию
        /// </summary>
        Default = 0,
        /// <summary>
        /// Плановое ТОиР
        /// </summary>
        Maintenance = 1,
        /// <summary>
        /// Перерыв
        /// </summary>
        Break = 2,
        /// <summary>
        /// Наладка
        /// </summary>
        Adjustment = 3,
        /// <summary>
        /// Короткий простой
        /// </summary>
        ShortDowntime = 4,
        /// <summary>
        /// Короткая наладка
        /// </summary>
        ShortAdjustment = 5,
        /// <summary>
        /// Простой между сменами
        /// </summary>
        BreakBetweenShifts = 6,
        /// <summary>
        /// Инновация
        /// </summary>
        Innovation = 7,
        /// <summary>
        /// Простой связанный с краткосрочной остановкой оборудования (НСКР)
        /// </summary>
        ShortEmergencyStop = 8
    }
}
