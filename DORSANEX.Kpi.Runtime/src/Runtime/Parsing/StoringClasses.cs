namespace DORSANEX.Kpi.Runtime.Parsing;

/// <summary>
/// called when needed for aggregation
/// </summary>
/// <param name="variable">variable name</param>
/// <param name="aggregationType">aggregation type</param>
public delegate EvaluationResult AggregationCallback(string variable, Aggregation aggregationType);
