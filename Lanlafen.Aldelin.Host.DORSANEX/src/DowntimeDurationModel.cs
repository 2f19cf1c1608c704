/*
 * Pairs a downtime reason id, a name and a color string with a numeric duration.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DowntimeDurationModel
    {
        public long DowntimeReasonId { get; set; }
        public string Name { get; set; }
        public string Color { get; set; }
        public double Duration { get; set; }
    }
}
