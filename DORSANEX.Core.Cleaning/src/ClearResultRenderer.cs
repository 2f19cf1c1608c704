/*
 * Formats results for a log message, each on its own line. A success with 5 removed renders as
 * "Name: True, Removed: 5", a failure shows its reason instead, and no results give an empty
 * string.
 */
using System.Text;

namespace DORSANEX.Core.Cleaning;

public static class ClearResultRenderer
{
    public static string RenderForLogs(IReadOnlyCollection<ClearResult> results)
    {
        var result = new StringBuilder();
        foreach (var clearResult in results)
        {
            result.AppendLine();
            result.Append($"{clearResult.Name}: {clearResult.IsSuccess}, ");
            result.Append(clearResult.IsSuccess ? $"Removed: {clearResult.RemovedItemsCount}" : $"Reason: {clearResult.Message}");
        }

        return result.ToString();
    }
}
