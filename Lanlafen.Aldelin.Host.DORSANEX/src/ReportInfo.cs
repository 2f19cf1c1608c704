using AutoMapper;
using DORSANEX.Core.Localization;
using Newtonsoft.Json;
using Swashbuckle.AspNetCore.Annotations;
using System;
using System.ComponentModel.DataAnnotations;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ReportInfoBase
{
    [Required]
    public Guid Id { get; set; }

    /// <summary>
    /// Reference to ReportTemplate info
    /// </summary>
    [Required]
    [JsonProperty("reportId")]
    public Guid BuilderId { get; internal set; }

    /// <summary>
    /// Options that were used for the report generation
    /// </summary>
    [Required]
    public ReportOptions ReportOptions{ get; set; }

    /// <summary>
    /// Is log file saved
    /// </summary>
    [Required]
    public bool LogFileSaved { get; set; }

    /// <summary>
    /// Report status
    /// </summary>
    [Required]
    public ReportStatus Status { get; set; }

    /// <summary>
    /// Report generation started date
    /// </summary>
    [Required]
    public DateTimeOffset Started { get; set; }

    /// <summary>
    /// Report generation completed date
    /// </summary>
    [Required]
    public DateTimeOffset? Completed { get; set; }

    /// <summary>
    /// ContentLength
    /// </summary>
    [Required]
    public long? ContentLength { get; set; }

    /// <summary>
    /// Time of last report update
    /// </summary>
    [Required]
    public DateTimeOffset? LastReport { get; set; }
}

public class ReportInfo : ReportInfoBase
{
    [Required]
    public LocalizedMessageDictionary Error { get; set; }
}

public class ReportInfoLocalized : ReportInfoBase
{
    /// <summary>
    /// Built once per type; Error is flattened from the localized dictionary to a single string.
    /// </summary>
    private static readonly IMapper mapper = new MapperConfiguration(cfg =>
    {
        cfg.CreateMap<ReportInfo, ReportInfoLocalized>()
            .ForMember(dest => dest.Error, opt => opt.MapFrom(src => src.Error.GetLocalizedMessage()));
    }).CreateMapper();

    public static ReportInfoLocalized Create(ReportInfo reportInfo) =>
        mapper.Map<ReportInfoLocalized>(reportInfo);

    /// <summary>
    /// Error
    /// </summary>
    [Required]
    public string Error { get; set; }
}
