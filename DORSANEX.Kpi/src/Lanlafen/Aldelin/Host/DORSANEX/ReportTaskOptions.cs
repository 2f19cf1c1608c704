/*
 * Settings for one report run; Newtonsoft.Json reads and writes Filters under the JSON name
 * "filter".
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ReportTaskOptions
{
    public Guid ReportTemplateId { get; set; }
    public string? Name { get; set; }
    public string? ApiKey { get; set; }
    [Newtonsoft.Json.JsonProperty("filter")]
    public string? Filters { get; set; }
}
