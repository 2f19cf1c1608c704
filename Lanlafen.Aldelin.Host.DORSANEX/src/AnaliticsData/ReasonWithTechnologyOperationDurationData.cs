/*
 * Extends a reason duration with the order and name of its technology operation.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;

public class ReasonWithTechnologyOperationDurationData : ReasonDurationData
{
    public int TechnologyOperationOrder { get; set; }

    public string TechnologyOperationName { get; set; }
}
