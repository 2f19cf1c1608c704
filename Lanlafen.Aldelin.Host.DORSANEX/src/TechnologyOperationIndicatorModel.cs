/*
 * Indicator id and name paired with its work center; both work center members are required at
 * creation.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;
public class TechnologyOperationIndicatorModel : IdNameModel
{
    public required long WorkCenterId { get; set; }
    public required string WorkCenterName { get; set; }
}
