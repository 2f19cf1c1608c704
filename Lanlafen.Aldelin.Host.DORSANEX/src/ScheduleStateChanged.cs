namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Модель, содержащая информацию об изменении состояния расписания рабочего центра.
    /// </summary>
    public class ScheduleStateChanged
    {
        /// <summary>
        /// Идентификатор рабочего центра, для которого было изменено расписание.
        /// </summary>
        public long WorkCenterId { get; set; }
    }
}
