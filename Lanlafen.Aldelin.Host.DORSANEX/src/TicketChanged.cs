namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Модель, содержащая информацию об изменении тикета.
    /// </summary>
    public class TicketChanged
    {
        /// <summary>
        /// Идентификатор тикета, по которому произошло изменение.
        /// </summary>
        public required long TicketId { get; set; }

        /// <summary>
        /// Текущий идентификатор версии тикета.
        /// </summary>
        public required long VersionId { get; set; }

        /// <summary>
        /// Идентификатор рабочего центра, по которому создан тикет.
        /// В случае, если тикет не создан по рабочему центру, данное поле отсутствует.
        /// </summary>
        public required long WorkCenterId { get; set; }
    }
}
