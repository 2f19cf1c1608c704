/*
 * Named value for one configuration, description and equipment, holding its intervals; Intervals
 * starts empty, not null.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.Kpi.Contracts;

public class Value : IIdContainer
{
    public long Id { get; set; }
    public required string Name { get; set; }
    public IEnumerable<Interval> Intervals { get; set; } = [];
    public long ConfigurationId { get; set; }
    public long DescriptionId { get; set; }
    public long EquipmentId { get; set; }
}
