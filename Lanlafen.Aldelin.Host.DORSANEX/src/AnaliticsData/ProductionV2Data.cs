using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;

namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData
{
    /// <summary>
    /// Информация по выпущенной продукции и исполнителям
    /// </summary>
    public class ProductionV2Data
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
        /// Наименование версии технологии по которой выпускается продукция
        /// </summary>
        public string TechnologyVersionName { get; set; }

        /// <summary>
        /// Порядок стадии технологии
        /// </summary>
        public int StageOrder { get; set; }

        /// <summary>
        /// Имя стадии технологии
        /// </summary>
        public string StageName { get; set; }

        /// <summary>
        /// Значиние фактически выпущенного количества
        /// </summary>
        public Quantity ActualQuantity { get; set; }

        /// <summary>
        /// Подробности по исполнителям на этом задании
        /// </summary>
        public List<ProductionV2DataItem> Details { get; set; }
    }
}
