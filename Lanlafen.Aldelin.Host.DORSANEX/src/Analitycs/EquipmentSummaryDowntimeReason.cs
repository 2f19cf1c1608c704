using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
    /// <summary>
    /// Информация о причинах простоя по станку.
    /// </summary>
    [JsonExcludeTypeInfo]
    public class EquipmentSummaryDowntimeReason
    {
        /// <summary>
        /// Идентификатор записи причины простоя.
        /// </summary>
        public long DowntimeReasonId { get; set; }

        /// <summary>
        /// Идентификатор причины простоя из справ.
        /// </summary>
        public long ReferenceBookReasonId { get; set; }

        /// <summary>
        /// Название причины простоя.
        /// </summary>
        public string? ReasonName { get; set; }

        /// <summary>
        /// Цвет причины простоя.
        /// </summary>
        public string? ReasonColor { get; set; }

        /// <summary>
        /// Начало действия причины для данной должности.
        /// </summary>
        public DateTimeOffset Start { get; set; }

        /// <summary>
        /// Конец действия причины для данной должности.
        /// </summary>
        public DateTimeOffset? End { get; set; }

        /// <summary>
        /// Отображаемое имя пользователя, выставившего причину для должности.
        /// </summary>
        public string? UserName { get; set; }

        /// <summary>
        /// Комментарий оператора, который он указал при вставлении причины простоя.
        /// </summary>
        public string? OperatorComment { get; set; }

        /// <summary>
        /// Возможность изменения выставленной причины простоя для должности текущего пользователя.
        /// </summary>
        public bool CanChange { get; set; }
    }
}
