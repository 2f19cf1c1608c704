namespace Lanlafen.DORSANEX.Host.Contracts
{
    /// <summary>
    /// Информация о том, что личные смены менялись
    /// </summary>
    public class PersonalShiftsUpdated
    {
        /// <summary>
        /// Список идентификаторов обновленных рабочих центров
        /// </summary>
        public IReadOnlyCollection<long> WorkCenterIds { get; set; } = null!;
    }
}
