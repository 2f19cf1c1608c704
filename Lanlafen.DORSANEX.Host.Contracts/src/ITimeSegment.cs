/*
 * Exposes a read-only interval as Start and End DateTimeOffset values.
 */
using System;

namespace Lanlafen.DORSANEX.Host.Contracts;

public interface ITimeSegment
{
    public DateTimeOffset Start { get; }

    public DateTimeOffset End { get; }
}
