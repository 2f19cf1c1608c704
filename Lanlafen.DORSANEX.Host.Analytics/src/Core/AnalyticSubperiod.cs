/*
 * One slice of an analysis range: its bounds, its zero-based position in time order, whether it
 * belongs to the previous period, and the step that produced it.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Analytics.Core
{
  public readonly record struct AnalyticSubperiod : ITimeSegment
  {
    public required DateTimeOffset Start { get; init; }

    public required DateTimeOffset End { get; init; }

    public required int PeriodNumber { get; init; }

    public required bool IsPreviousPeriod { get; init; }

    public required AnalyticSubperiodType SubperiodType { get; init; }
  }
}
