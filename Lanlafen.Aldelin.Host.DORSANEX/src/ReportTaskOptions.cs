/*
 * Body sent to a report builder to start a run; Filters is serialized under the JSON name filter.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ReportTaskOptions
{
    [Required]
    public Guid ReportTemplateId { get; set; }

    [Required]
    public string Name { get; set; }

    [Required]
    public string ApiKey { get; set; }

    [Required]
    [JsonProperty("filter")]
    public string Filters { get; set; }         
}
