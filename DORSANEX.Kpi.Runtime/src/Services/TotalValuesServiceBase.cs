/*
 * Base for total value services. A subclass supplies the configurations for description ids and
 * the totals of single configurations. The base turns each request into a TotalValuesRequest over
 * those configurations.
 */
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Runtime;
using DORSANEX.Kpi.Runtime.Parsing;
using DORSANEX.Kpi.Runtime.Dataflow.Primitives;
using System.Threading.Tasks;
using DORSANEX.Kpi.Services;

namespace DORSANEX.Kpi.Services;

public abstract class TotalValuesServiceBase : ITotalValuesService
{
    /// <summary>
    /// The parser is built with a predicate that accepts every input.
    /// </summary>
    internal readonly ExpressionsParser Parser = new(_ => true);

    protected abstract DORSANEX.Kpi.Contracts.Configuration[] GetConfigurationsOfDescriptions(long[] descriptionIds);

    public Task<System.Collections.Generic.IEnumerable<TotalValue>> GetTotalValuesAsync(ValuesRequest valuesRequest)
    => new TotalValuesRequest(this, GetConfigurationsOfDescriptions(valuesRequest.DescriptionIds), valuesRequest.DescriptionIds,
        valuesRequest.CancellationToken)
        .GetTotalValuesAsync(valuesRequest.AggregationRanges, valuesRequest.TagId);

    /// <summary>
    /// Same setup as GetTotalValuesAsync; only the grand-total method is called on the request.
    /// </summary>
    public Task<System.Collections.Generic.IEnumerable<TotalValue>> GetGrandTotalValuesAsync(ValuesRequest valuesRequest)
    => new TotalValuesRequest(this, GetConfigurationsOfDescriptions(valuesRequest.DescriptionIds), valuesRequest.DescriptionIds, 
        valuesRequest.CancellationToken)
        .GetGrandTotalValuesAsync(valuesRequest.AggregationRanges, valuesRequest.TagId);

    public abstract Task<AggregateValuesResult> GetTotalValueOfAsync(long configId, AggregateValuesRequest request);
}
