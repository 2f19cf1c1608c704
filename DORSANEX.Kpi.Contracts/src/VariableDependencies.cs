/*
 * Three nullable sets of variable names: independent, sorted dependent, and cyclic groups as
 * arrays of arrays.
 */
namespace DORSANEX.Kpi.Contracts;

public class VariableDependencies
{
    public string[]? IndependentVariables { get; set; }
    public string[]? SortedDependentVariables { get; set; }
    public string[][]? CyclicDependencies { get; set; }
}
