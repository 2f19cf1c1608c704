/*
 * Holds the names of the downtime reasons and their summed time, which starts at zero.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData
{
    public class DowntimeData
    {
        public string[] DowntimeReasons { get; set; }

        public TimeSpan TotalDowntime { get; set; } = TimeSpan.Zero;
    }
}
