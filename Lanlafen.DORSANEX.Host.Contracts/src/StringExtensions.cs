/*
 * Lowercases only the first character, e.g. 'ProgramName' gives 'programName'. A null string
 * throws NullReferenceException at the length check.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public static class StringExtensions
{
    public static string ToLowerCamelCase(this string value)
    {
        if (value.Length == 0)
        {
            return value;
        }

        var firstChar = char.ToLower(value[0]);

        if (value.Length == 1)
        {
            return firstChar.ToString();
        }

        return $"{firstChar}{value[1..]}";
    }
}
