/*
 * Department event filter that adds the subperiod type used for detail rows.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SummaryTableFilter : DepartmentEventFilter
    {
        public AnalyticSubperiodType DetailPeriodType { get; set; }
    }
}
