/*
 * Lighter view of a configuration: one IsRunning flag instead of the run and stop flags, and
 * counts in place of the equipment and value collections.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.Kpi.Contracts;

public class ConfigurationSummary : IIdContainer
{
    public long Id { get; set; }
    public required string Name { get; set; }
    public bool IsRunning { get; set; }
    public DateTimeOffset StartPoint { get; set; }
    public long StorageId { get; set; }
    public int EquipmentCount { get; set; }
    public int BasicValuesCount { get; set; }
    public int DataTagsCount { get; set; }
    public int DerivedValuesCount { get; set; }
}
