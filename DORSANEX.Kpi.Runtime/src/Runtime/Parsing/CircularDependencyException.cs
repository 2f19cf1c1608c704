/*
 * Exception reporting a dependency cycle among variables. The chain is joined with " => ", so a,
 * b, a gives "a => b => a", and it is stored under the variablesChain data key as well as in the
 * message.
 */
namespace DORSANEX.Kpi.Runtime.Parsing;

public class CircularDependencyException : Exception
{
    public CircularDependencyException(string[] variablesChain)
        : this(FormatVariablesChain(variablesChain))
    {
    }

    private static string FormatVariablesChain(string[] variablesChain)
    {
        return string.Join(" => ", variablesChain);
    }

    private CircularDependencyException(string variablesChainString)
        : base($"Circular dependency in variables {variablesChainString}")
    {
        this.Data.Add("variablesChain", variablesChainString);
    }
}
