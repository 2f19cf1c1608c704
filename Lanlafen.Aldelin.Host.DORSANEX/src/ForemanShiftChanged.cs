/*
 * Event payload naming the work centers whose foreman shifts were opened or closed.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ForemanShiftChanged
{
    public required IReadOnlyCollection<long> WorkCenterIds { get; set; }
}
