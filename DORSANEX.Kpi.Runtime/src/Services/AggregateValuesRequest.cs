/*
 * Bundles one aggregation query: time ranges, description id, optional tag, aggregation kind and
 * cancellation.
 */
using System.Threading;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Runtime.Parsing;

namespace DORSANEX.Kpi.Services {
	public record AggregateValuesRequest(
		AggregationRange[] Ranges,
		long DescriptionId,
		long? TagId,
		Aggregation Aggregation,
		CancellationToken CancellationToken
	);
}
