/*
 * Holds the prefix string that marks data tag names.
 */
namespace DORSANEX.Kpi.Runtime.Parsing;

public class NameConventions
{
    public const string DataTagPrefix = "~";
}
