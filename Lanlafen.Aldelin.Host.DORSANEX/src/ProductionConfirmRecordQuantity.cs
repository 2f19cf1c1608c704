using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Модель количества произведенной продукции по программам.
    /// </summary>
    public class ProductionConfirmRecordQuantity
    {
        /// <summary>
        /// Количество произведенной продукции.
        /// </summary>
        public decimal TotalQuantity { get; set; }

        /// <summary>
        /// Идентификатор оборудования, на котором должно было быть произведено данное количество продукции.
        /// </summary>
        public long EquipmentId { get; set; }

        /// <summary>
        /// Идентификатор записи по программе, в которой должно было быть произведено данное количество продукции.
        /// </summary>
        public long ProgramRecordId { get; set; }
    }
}
