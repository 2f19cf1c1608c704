/*
 * Holds the names of the overtime reasons and their summed time, which starts at zero.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData
{
    public class OvertimeData
    {
        public string[] OvertimeReasons { get; set; }

        public TimeSpan TotalOvertime { get; set; } = TimeSpan.Zero;
    }
}
