using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;

namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData
{
    /// <summary>
    /// Информация по выпущенной продукции и исполнителям
    /// </summary>
    public class ProductionData
    {
        /// <summary>
        /// Код выпускаемой продукции
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// Название выпускаемой продукции
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Название технологии по которой выпускается продукция
        /// </summary>
        public string Technology { get; set; }

        /// <summary>
        /// Значиние фактически выпущенного количества
        /// </summary>
        public Quantity ActualQuantity { get; set; }

        /// <summary>
        /// Подробности по исполнителям на этом задании
        /// </summary>
        public ProductionDataItem[] Details { get; set; }
    }
}
