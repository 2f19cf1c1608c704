/*
 * Quotes Power Fx identifiers: Quote("it's") gives 'it''s'. IsQuoted checks only the first and
 * last characters.
 */
namespace Lanlafen.DORSANEX.PowerFxLanguageServer;

internal static class PowerFxIdentifierFormatter
{
  public static string Quote(string name) => $"'{name.Replace("'", "''")}'";
  public static bool IsQuoted(string name) => name.Length >= 2 && name[0] == '\'' && name[^1] == '\'';
}
