/*
 * Sets the working-time flag of shift names once: if no shift name has it set yet, every shift
 * name gets the flag except those marked as default.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Рабочее время по сменам. Инициализация данных.
    /// </summary>
    [DataInitializer("ShiftWorkingTime")]
    public class ShiftWorkingTimeDataInitializer : IDataInitializer
    {
        /// <inheritdoc />
        public void OnInitialize()
        {
            var hasShiftsWithSettedWorkingTime = Query.All<ShiftName>()
                .Any(s => s.IsWorkingTime);
            // Once any shift name is flagged, nothing is changed, so running this again keeps the
            // existing settings.
            if (hasShiftsWithSettedWorkingTime)
            {
                return;
            }
            foreach (var shiftName in Query.All<ShiftName>())
            {
                shiftName.IsWorkingTime = !shiftName.IsDefault;
            }
        }

        /// <inheritdoc />
        public void OnStart()
        {
        }
    }
}
