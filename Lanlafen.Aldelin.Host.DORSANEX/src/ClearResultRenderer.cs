/*
 * Builds a log text with one line per clear result; each entry is preceded by a line break, giving
 * lines like "Name: True, Removed: 5".
 */
using System.Text;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class ClearResultRenderer
{
    public static string RenderForLogs(List<ClearResult> results)
    {
        var sb = new StringBuilder();

        foreach (var result in results)
        {
            sb.AppendLine();
            sb.Append($"{result.Name}: {result.IsSuccess}, ");
            sb.Append(result.IsSuccess ? $"Removed: {result.RemovedItemsCount}" : $"Reason: {result.Message}");
        }

        return sb.ToString();
    }
}
