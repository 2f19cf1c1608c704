using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Contracts
{
    /// <summary>
    /// Sent with the Foreman, OpenedBy, ClosedBy and WorkCenter references attached; a null End
    /// means the shift is still open.
    /// </summary>
    [JsonExcludeTypeInfo]
    public class ForemanShiftDto
    {
        /// <summary>
        /// Внешний ключ
        /// </summary>
        public required long Id { get; set; }

        /// <summary>
        /// Мастер, сдавший смену
        /// </summary>
        public required PersonnelWithPositionInfoDto Foreman { get; set; }

        /// <summary>
        /// Сотрудник, открывший смену
        /// </summary>
        public required PersonnelWithPositionInfoDto OpenedBy { get; set; }

        /// <summary>
        /// Сотрудник, закрывший смену
        /// </summary>
        public PersonnelWithPositionInfoDto? ClosedBy { get; set; }

        /// <summary>
        /// Рабочий центр
        /// </summary>
        public required IdNameModel WorkCenter { get; set; }

        /// <summary>
        /// Начало смены
        /// </summary>
        public required DateTimeOffset Start { get; set; }

        /// <summary>
        /// Окончание смены
        /// </summary>
        public required DateTimeOffset? End { get; set; }
    }
}
