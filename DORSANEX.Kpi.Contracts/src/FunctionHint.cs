/*
 * Record of a name and a type string, compared by value.
 */
namespace DORSANEX.Kpi.Contracts;

public record FunctionHint(string name, string type);
