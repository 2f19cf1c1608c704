/*
 * Pairs a reason name with its duration, which starts at zero, and an additional-time flag.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;

public class ReasonDurationData
{
    public string ReasonName { get; set; }

    public bool IsAdditionalTime { get; set; }

    public TimeSpan ReasonDuration { get; set; } = TimeSpan.Zero;
}
