/*
 * A start and end pair implementing ITimeSegment, used here to return the previous range. Its
 * Deconstruct lets callers write var (start, end) = segment.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.Analytics.Core
{
  public readonly record struct TimeSegment : ITimeSegment
  {
    public TimeSegment(DateTimeOffset Start, DateTimeOffset End)
    {
      this.Start = Start;
      this.End = End;
    }

    public DateTimeOffset Start { get; init; }
    public DateTimeOffset End { get; init; }

    public void Deconstruct(out DateTimeOffset Start, out DateTimeOffset End)
    {
      Start = this.Start;
      End = this.End;
    }
  }
}
