using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Информация об анализе аналитики выпуска оборудованиями
    /// </summary>
    public class EquipmentOutputAnalyticsInfo : OutputAnalyticsInfo
    {
        /// <summary>
        ///  Название оборудования
        /// </summary>
        public string TargetName { get; set; }

        /// <summary>
        /// Название изделия
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Списка периодических данных по оборудованиям
        /// </summary>
        public List<PeriodicOutputQualityItem> PeriodValues { get; set; }
    }
}
