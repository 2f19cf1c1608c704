/*
 * Holds a report template: Path is a page route, or, when Script is set, an archive location.
 */
namespace DORSANEX.Kpi.Reports;

public record PdfReportTemplate(
    Guid Guid,
    Dictionary<string, string> Names,
    string[] Filters,
    string Path,
    string? Script = null,
    string? PathToResult = null,
    DateTimeOffset? Created = null,
    DateTimeOffset? Updated = null)
{
}
