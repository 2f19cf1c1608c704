/*
 * Computes KPI totals for configured variables in two passes per configuration. The first pass
 * evaluates every required derived value with a recorder that only notes, in aggregationCache,
 * which (variable, aggregation) pairs the formulas need and whether each pair may be aggregated.
 * The valid pairs are then fetched one at a time from the parent service and timed. The second
 * pass re-evaluates the formulas against those cached results and logs each lookup under the
 * variable being evaluated. Evaluate then turns each required variable's result into a TotalValue
 * with its requests and errors. The cache and log are cleared at the start of each run, so runs on
 * one instance must not overlap.
 */
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Runtime.Evaluating;
using DORSANEX.Kpi.Runtime.Parsing;
using Sprache;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Kpi.Services
{
    internal class TotalValuesRequest : TotalValuesRequestBase
    {
        private readonly TotalValuesServiceBase parent;
        /// <summary>
        /// Aggregation lookups made in the second pass, keyed by the name of the required variable
        /// being evaluated when they happened, not by the aggregated variable's name.
        /// </summary>
        private readonly Dictionary<string, List<AggregationRequest>> requestsLog = new Dictionary<string, List<AggregationRequest>>();
        /// <summary>
        /// One entry per distinct (variable, aggregation) pair. The first pass stores a placeholder
        /// or a validation error with time 0, and RequestAndCacheAggregationsAsync replaces
        /// placeholders with fetched results and their elapsed milliseconds.
        /// </summary>
        private readonly Dictionary<(string name, Aggregation aggregation), (EvaluationResult result, long requestTimeMilliseconds)> aggregationCache = 
            new Dictionary<(string name, Aggregation aggregation), (EvaluationResult result, long requestTimeMilliseconds)>();
        private readonly Dictionary<long, VariableFormulaEval[]> configToVariablesMap;
        private readonly CancellationToken cancellationToken;

        public TotalValuesRequest(TotalValuesServiceBase parent, Contracts.Configuration[] configurations, long[] descriptionIds, CancellationToken cancellationToken)
        {
            this.parent = parent;
            // Formulas are parsed once here and reused for every run. Derived values come first
            // and are required only when their Id is in descriptionIds; basic values are appended
            // and are never required. Duplicate configuration Ids make ToDictionary throw.
            configToVariablesMap = configurations.ToDictionary(
                k => k.Id,
                c => c.DerivedValues
                    .Select(dv => new VariableFormulaEval(dv, descriptionIds.Contains(dv.Id), parent.Parser))
                    .Concat(c.BasicValues.Select(bv => new VariableFormulaEval(bv))).ToArray());

            this.cancellationToken = cancellationToken;
        }

        private static ExceptionInfo CreateExceptionInfo(EvaluationError error)
        {
            var exception = error.Exception;
            var exceptionInfo = new ExceptionInfo(exception)
            {
                Variable = error.Variable
            };
            if (exception is ParseException)
            {
                // Sprache parse messages report the failing column, so a message containing
                // "Column 7" stores "7" as the position. Messages without that text add no
                // property.
                var result = Regex.Match(exception.Message, @"Column (\d+)");
                if (result.Success)
                {
                    exceptionInfo.Properties["position"] = result.Groups[1].Value;
                }
            }
            return exceptionInfo;
        }
        private TotalValue Evaluate(long configId, long equipmentId, VariableFormulaEval variable, Func<EvaluationResult> evaluator)
        {
            // Sets evaluatedVariable so that second-pass lookups are logged under this variable,
            // and gives it a fresh cycle-detection chain.
            InitEvaluationContext(variable);
            var result = evaluator();
            // Any error discards the value, so Value and TaggedValues are then taken from the
            // empty result.
            var aggregateValuesResult = result.Exceptions.Length > 0 ? AggregateValuesResult.Empty : result.AggregateValuesResult;

            return new TotalValue
            {
                ConfigurationId = configId,
                Equipment = equipmentId,
                DescriptionId = variable.Id,
                Value = aggregateValuesResult.Get(),
                TaggedValues = aggregateValuesResult.Tags.Select(t => new TaggedValue(t, aggregateValuesResult.Get(t))).ToArray(),
                ExecutionInfo = new ExecutionInfo
                {
                    Requests = (requestsLog.TryGetValue(variable.Name, out var value) ? value : Enumerable.Empty<AggregationRequest>()).ToArray(),
                    Exceptions = result.Exceptions.Select(CreateExceptionInfo).ToArray()
                }
            };
        }


        private EvaluationResult CacheAggregationRequests(string variableName, Aggregation aggregation, VariableFormulaEval[] variables)
        {
            // Resolving the name first makes an unknown name throw here, and the lazy evaluator
            // turns that into an error result.
            var variable = GetVariableFormula(variableName);
            // A separate base instance is used so validation builds its own name map, getters and
            // chain without replacing this request's state in the middle of an evaluation.
            var aggregationValidationResult = new TotalValuesRequestBase().ValidateForAggregation(variable, variables);
            if (aggregationValidationResult.Exceptions.Length > 0)
            {
                aggregationCache[(variableName, aggregation)] = (aggregationValidationResult, 0);
                return aggregationValidationResult;
            }

            // An error-free placeholder marks the pair for fetching; the formula sees an empty
            // value in this pass.
            aggregationCache[(variableName, aggregation)] = (new EvaluationResult(AggregateValuesResult.Empty), 0);

            return new EvaluationResult(AggregateValuesResult.Empty);
        }

        private EvaluationResult ReturnCachedAggregationResult(string variableName, Aggregation aggregation, VariableFormulaEval[] variables)
        {
            var variable = GetVariableFormula(variableName);

            // Reads the entry recorded in the first pass; a pair with no entry throws
            // KeyNotFoundException. Validation errors stored there are returned as they are and
            // are not logged.
            var (result, requestTimeMilliseconds) = aggregationCache[(variableName, aggregation)];
            if (result.Exceptions.Length > 0)
            {
                return result;
            }

            var aggregationResult = new AggregationRequest
            {
                Aggregation = aggregation.ToString(),
                Variable = variableName,
                RequestTimeMilliseconds = requestTimeMilliseconds,
                Result = result.Value,
            };

            var aggregateValuesResult = result.AggregateValuesResult;
            // Tag statistics are filled only when the result has tags. For example, tags with
            // values 3 and 8 give MinTag 3, MaxTag 8 and TagsCount 2.
            if (aggregateValuesResult.Tags.Any())
            {
                aggregationResult.MinTag = aggregateValuesResult.Tags.Min(t => aggregateValuesResult.Get(t));
                aggregationResult.MaxTag = aggregateValuesResult.Tags.Max(t => aggregateValuesResult.Get(t));
                aggregationResult.TagsCount = aggregateValuesResult.Tags.Count();
            }

            // Entries are logged under evaluatedVariable, the required variable whose Evaluate
            // call triggered the lookup, and are appended in lookup order.
            if (!requestsLog.TryGetValue(evaluatedVariable, out var requestsOfEvaluatedVariable))
            {
                requestsLog[evaluatedVariable] = requestsOfEvaluatedVariable = new();
            }
            requestsOfEvaluatedVariable.Add(aggregationResult);

            return result;
        }

        private EvaluationResult ValueBuilder(VariableFormulaEval variable, VariableFormulaEval[] variables, Func<string, Aggregation, VariableFormulaEval[], EvaluationResult> aggregator)
        {
            // Basic values (null expression) are aggregated directly with Average. For a derived
            // value, the validity check resolves referenced names through NameToVariableMap.
            // Timeline averages the derived value itself as one aggregation, Error yields an
            // aggregated-variable invocation error, and otherwise the formula is evaluated with
            // its aggregation calls routed to aggregator.
            var result = variable.Expression == null ?
                    aggregator(variable.Name, Aggregation.Average, variables) :
                    Utility.IsAggregatingValidExpression(variable.Name, variable.Expression, n => NameToVariableMap.GetOrThrowUnknownVariableException(n).Expression) switch
                    {
                        AggregationValidationResult.Timeline => aggregator(variable.Name, Aggregation.Average, variables),
                        AggregationValidationResult.Error => new EvaluationResult(variable.Name, new AggregationFunctionAggregatedVariableInvocationException()),
                        _ => Utility.EvaluateAggregation(variable.Name, variable.Expression, VariableNameToResultBuilder(variable.Name), (variableName, aggregation) => aggregator(variableName, aggregation, variables))
                    };

            // A derived value with equipment dependencies keeps its earlier errors but gains an
            // AggregationWithExtraDefinitionsException, and the new result carries no value.
            if (variable.HasEquipmentDependencies)
            {

                return new EvaluationResult(result.Exceptions.Append(new EvaluationError(variable.Name, new AggregationWithExtraDefinitionsException(variable.Name))).ToArray());
            }
            return result;
        }

        private async Task RequestAndCacheAggregationsAsync(long configId, long? tagId, AggregationRange[] aggregationRange, Dictionary<string, long> nameToId)
        {
            // Keys are copied first so that entries can be replaced while looping. Pairs holding
            // validation errors are skipped, so only valid pairs are requested, one after another,
            // each with its own timing.
            var keys = aggregationCache.Keys.ToArray();
            foreach (var key in keys)
            {
                if (aggregationCache[key].result.Exceptions.Length == 0)
                {
                    // nameToId maps the cached variable name to the description Id sent to the
                    // parent service. The range, tag and cancellation token are the same for every
                    // pair of the run.
                    var p = new AggregateValuesRequest(aggregationRange, nameToId[key.name], tagId, key.aggregation, cancellationToken);
                    var sw = System.Diagnostics.Stopwatch.StartNew();
                    var v = await parent.GetTotalValueOfAsync(configId, p);
                    sw.Stop();

                    aggregationCache[key] = (v, sw.ElapsedMilliseconds);
                }
            }
        }
        private async Task<IEnumerable<TotalValue>> GetTotalImplAsync(long configId, VariableFormulaEval[] variables, long? tagId, AggregationRange[] aggregationRange)
        {
            var nameToId = variables.ToDictionary(v => v.Name, v => v.Id);
            // Clearing at the start of each run keeps one configuration's pairs and logs from
            // leaking into the next.
            aggregationCache.Clear();
            requestsLog.Clear();
            InitNameToVariableMap(variables);
            // Only the first equipment Id across the ranges is reported on every TotalValue of
            // this run. Ranges with no equipment Ids make First throw InvalidOperationException.
            var dumbEquipmentId = aggregationRange.SelectMany(a => a.EquipmentIds).First();

            // First pass: evaluating the required variables only records aggregation pairs, and
            // the values it returns are discarded.
            var evaluated = CreateValuesDictionary(variables, variable => ValueBuilder(variable, variables, CacheAggregationRequests));
            // The getter must be installed before any evaluator runs, because formulas resolve
            // referenced variables through it.
            InitVariablesGetter(evaluated);

            foreach (var variable in variables)
            {
                if (variable.Required)
                {
                    InitEvaluationContext(variable);
                    evaluated[variable.Name]();
                }
            }

            await RequestAndCacheAggregationsAsync(configId, tagId, aggregationRange, nameToId);

            // The second pass needs fresh lazy evaluators, because the first pass's memoized
            // values hold only placeholders.
            var evaluations = this.CreateValuesDictionary(variables, variable => ValueBuilder(variable, variables, this.ReturnCachedAggregationResult));
            this.InitVariablesGetter(evaluations);

            return variables.Where(variable => variable.Required)
                .Select(
                    variable => Evaluate(configId, dumbEquipmentId, variable, evaluations[variable.Name]))
                .ToArray();
        }

        public async Task<IEnumerable<TotalValue>> GetTotalValuesAsync(AggregationRange[] aggregationRanges, long? tagId)
        {
            // Pairs each equipment Id of every range with every configuration. Two ranges covering
            // equipment [1, 2] and [3], with two configurations, give six runs, each on a
            // one-equipment range with that range's periods.
            var variablesClassifiedByConfigId = aggregationRanges
                .SelectMany(agg => agg.EquipmentIds, (agg, eq) => (agg, eq))
                .SelectMany(a => configToVariablesMap, (a, kv) => (eq: a.eq, kv, Periods: a.agg.Periods));

            var result = new List<TotalValue>();
            foreach (var item in variablesClassifiedByConfigId)
            {
                result.AddRange(await GetTotalImplAsync(item.kv.Key, item.kv.Value, tagId, [new AggregationRange([item.eq], item.Periods)]));
            }

            return result.AsReadOnly();
        }


        /// <summary>
        /// Runs once per configuration over all ranges together, so each configuration's
        /// aggregations span every equipment Id and period given.
        /// </summary>
        public async Task<IEnumerable<TotalValue>> GetGrandTotalValuesAsync(AggregationRange[] aggregationRanges, long? tagId)
        {
            var result = new List<TotalValue>();
            foreach (var kv in configToVariablesMap)
            {
                result.AddRange(await GetTotalImplAsync(kv.Key, kv.Value, tagId, aggregationRanges));
            }
            return result.AsReadOnly();
        }
    }
}
