/*
 * Start and end times that can be copied through ICloneable.
 */
using System;

namespace Lanlafen.DORSANEX.Host.Contracts
{
    public interface IStartedPeriodDto : ICloneable
    {
        DateTimeOffset StartTime { get; set; }
        DateTimeOffset EndTime { get; set; }
    }
}
