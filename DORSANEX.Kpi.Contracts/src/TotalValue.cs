/*
 * One numeric total for a configuration, description and equipment, with per-tag values and
 * optional execution details.
 */
namespace DORSANEX.Kpi.Contracts;

public class TotalValue
{
    public TaggedValue[] TaggedValues { get; set; } = [];
    public long ConfigurationId { get; set; }
    public long DescriptionId { get; set; }
    public long Equipment { get; set; }
    public double Value { get; set; }
    public ExecutionInfo? ExecutionInfo { get; set; }
}
