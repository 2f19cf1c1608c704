/*
 * Exception for a name not found in the evaluation context. The name is also stored under the
 * unknownVariable data key.
 */
namespace DORSANEX.Kpi.Runtime.Parsing;

public class UnknownVariableException : Exception
{
    public UnknownVariableException(string unknownVariable) : base($"Unknown variable {unknownVariable} in context")
    {
        this.Data.Add("unknownVariable", unknownVariable);
    }
}
