namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// DTO для передачи данных о пользовательских данных рабочего центра по SignalR.
    /// </summary>
    public class WorkCenterCustomDataDto
    {
        /// <summary>
        /// Идентификатор рабочего центра, для которого были обновлены пользовательские данные.
        /// </summary>
        public required long WorkCenterId { get; set; }

        /// <summary>
        /// Пользовательские данные рабочего центра.
        /// </summary>
        public required string CustomData { get; set; }
    }
}
