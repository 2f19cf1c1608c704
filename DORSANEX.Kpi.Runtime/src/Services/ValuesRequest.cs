using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DORSANEX.Kpi.Contracts;

namespace DORSANEX.Kpi.Services;

public class ValuesRequest {
    public readonly long[] descriptionIds;
    
    public readonly AggregationRange[] aggregationRanges;
    
    public readonly long? tagId;
    
    public readonly CancellationToken cancellationToken;
    
    public ValuesRequest(
        long[] descriptionIds,
        AggregationRange[] aggregationRanges,
        long? tagId,
        CancellationToken cancellationToken) {
        this.descriptionIds = descriptionIds;
        // Each range gets its adjoining periods joined once, here, before any query sees the
        // request.
        this.aggregationRanges = Array.ConvertAll(aggregationRanges, JoinIntervalsInRange);
        this.tagId = tagId;
        this.cancellationToken = cancellationToken;
    }
    
    /// Joins all equipment intervals into one if they follow on each other (the end of one is equal to the start of another.
    /// This prevents the query from being choked on huge amounts of intervals, each 1 second long
    private static AggregationRange JoinIntervalsInRange(AggregationRange range) {
        var periods = new List<Period>();
        // Sorting by start lets one pass merge chains in any input order. Only an exact
        // end-equals-start match joins. Overlapping or gapped periods stay separate, so
        // [0,1),[1,2),[3,4) becomes [0,2),[3,4).
        foreach (var p in range.Periods.OrderBy(p => p.Start)) {
            if (periods.Count > 0 && periods[^1].End == p.Start) {
                // Extends the last kept period in place rather than adding a new one.
                periods[^1].End = p.End;
            } else {
                periods.Add(new Period { Start = p.Start, End = p.End });
            }
        }
        return new AggregationRange(range.EquipmentIds, periods.ToArray());
    }
}
