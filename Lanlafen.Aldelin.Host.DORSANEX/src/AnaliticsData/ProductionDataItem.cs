/*
 * Records one operator's output quantity on a shift. The three constructor values cannot change
 * afterwards, while TimeStatistic stays null until it is assigned.
 */
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;

namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData
{
    public class ProductionDataItem
    {
        public ProductionDataItem(Quantity quantity, StaffData staff, string shift)
        {
            ActualQuantity = quantity;
            Operator = staff;
            Shift = shift;
        }

        public Quantity ActualQuantity { get; }
        public StaffData Operator { get; }
        public string Shift { get; }

        /// <summary>
        /// Статистика по времени работы на оборудовании
        /// </summary>
        public TimeStatisticData TimeStatistic { get; set; }

    }
}
