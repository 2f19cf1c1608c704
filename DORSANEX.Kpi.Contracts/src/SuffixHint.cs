/*
 * Name and type string record with the same shape as FunctionHint but a distinct type.
 */
namespace DORSANEX.Kpi.Contracts;

public record SuffixHint(string name, string type);
