/*
 * Request for values by description ids and optional tag id, carrying a cancellation token, with
 * read-only properties. The constructor normalizes every aggregation range by sorting its periods
 * by start and joining those that touch.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DORSANEX.Kpi.Runtime
{
    using Contracts;

    public class ValuesRequest
    {
        public long[] DescriptionIds { get; }
        public AggregationRange[] AggregationRanges { get; }
        public long? TagId { get; }
        public System.Threading.CancellationToken CancellationToken { get; }

		static AggregationRange JoinIntervalsInRange(AggregationRange range)
		{
			var intervals = new List<Period>();
			foreach(var i in range.Periods.OrderBy(p => p.Start))
			{
					// Joins only when the last kept period ends exactly where the next starts, so
					// overlapping periods stay separate; ends are set on copies, leaving the input
					// periods unchanged. Example: [1,3), [3,5), [6,7) becomes [1,5), [6,7).
					if(intervals.Count > 0 && intervals[intervals.Count - 1].End == i.Start)
						intervals[intervals.Count - 1].End = i.End;
					else
						intervals.Add(new Period { Start = i.Start, End = i.End });
			}
			return new AggregationRange(range.EquipmentIds, intervals.ToArray());
		}
	
        public ValuesRequest(
            long[] descriptionIds,
            AggregationRange[] aggregationRanges, 
            long? tagId,
            System.Threading.CancellationToken cancellationToken
        )
        {
            DescriptionIds = descriptionIds;
            AggregationRanges = Array.ConvertAll(aggregationRanges, JoinIntervalsInRange);
            TagId = tagId;
            CancellationToken = cancellationToken;
        }
    }
}
