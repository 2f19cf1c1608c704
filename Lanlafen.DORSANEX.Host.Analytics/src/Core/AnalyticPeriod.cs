/*
 * A whole analysis range, current or previous, with its bounds and the subperiods it is split
 * into.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Host.Analytics.Core
{
  public class AnalyticPeriod
  {
    public required DateTimeOffset Start { get; init; }

    public required DateTimeOffset End { get; init; }

    public required bool IsPreviousPeriod { get; init; }

    public required IEnumerable<AnalyticSubperiod> Subperiods { get; init; }
  }
}
