/*
 * Extends the production filter with a grouping choice, shift selection and operator ids; both
 * collections start non-null and empty.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class OutputAnalyticsFilter : OutputProductionFilter
    {
        public OutputAnalyticsGroupBy GroupBy { get; set; }

        public ShiftsFilter Shifts { get; set; } = new ShiftsFilter();

        public List<long> OperatorsIds { get; set; } = new List<long>();
    }
}
