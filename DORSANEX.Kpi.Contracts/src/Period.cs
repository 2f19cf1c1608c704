/*
 * Start and end pair; nothing enforces their order.
 */
namespace DORSANEX.Kpi.Contracts;

public class Period
{
    public DateTimeOffset Start { get; set; }
    public DateTimeOffset End { get; set; }
}
