/*
 * Groups the per-job reason breakdowns with a separate set of reason durations.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;

public class ReasonData
{
    public JobReasonsData[] JobReasons { get; set; }
    public ReasonDuration[] ReasonInfos { get; set; }
}
