/*
 * Looks up a variable by name and throws UnknownVariableException, carrying that name, when the
 * dictionary has no such key.
 */
namespace DORSANEX.Kpi.Runtime.Parsing;

public static class DictionaryExtensions
{
    public static TValue GetOrThrowUnknownVariableException<TValue>(
        this IDictionary<string, TValue> dictionary,
        string variableName)
    {
        if (!dictionary.TryGetValue(variableName, out var value))
        {
            throw new UnknownVariableException(variableName);
        }

        return value;
    }
}
