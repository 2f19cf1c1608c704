/*
 * Holds one reason's id, name and colour, its accumulated duration, which starts at zero, and a
 * count.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData
{
    public class ReasonDuration
    {
        public long ReasonId { get; set; }
        public string ReasonName { get; set; }
        public string Color { get; set; }
        public TimeSpan Duration { get; set; } = TimeSpan.Zero;
        public long Count { get; set; }
    }
}
