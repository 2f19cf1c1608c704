/*
 * Defines the MediatR messages that describe which report templates a builder offers, either as a
 * full snapshot or as a single added, updated or deleted entry. ReportTemplateInfoDto carries one
 * template and can merge a partial update into itself.
 */
using DORSANEX.Core.Contracts;
using MediatR;
using Newtonsoft.Json;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Represents the base class for notifications indicating that the list of report templates needs to be refreshed.
/// </summary>
public abstract class TemplateNotification : INotification
{
    public class TemplatesSnapshot : TemplateNotification
    {
        public Guid BuilderGuid { get; set; }
        public ReportTemplateInfoDto[] Reports { get; set; }
    }

    public class TemplateDeleted : TemplateNotification
    {
        public Guid Guid { get; set; }
    }

    public class TemplateAdded : TemplateNotification
    {
        public ReportTemplateInfoDto Report { get; set; }
    }

    public class TemplateUpdated : TemplateNotification
    {
        public ReportTemplateInfoDto Report { get; set; }
    }
}

public class ReportTemplateInfoDto : ReportTemplateInfoBaseDto
{
    public Dictionary<string, string>? Names { get; set; }

    /// <summary>
    /// Copies only the fields the incoming report sets: an empty Guid, or a null Filters or Names,
    /// leaves the current value, and Id is never copied. For example, an update with only Names set
    /// replaces Names and keeps Guid, BuilderGuid and Filters.
    /// </summary>
    public void UpdateWith(ReportTemplateInfoDto report)
    {
        if (report.Guid != Guid.Empty)
            Guid = report.Guid;

        if (report.BuilderGuid != Guid.Empty)
            BuilderGuid = report.BuilderGuid;

        if (report.Filters != null)
            Filters = report.Filters;

        if (report.Names != null)
            Names = report.Names;
    }
}

public class ReportTemplateInfoBaseDto : IIdContainer
{
    public long Id { get; set; }

    public Guid Guid { get; set; }
    public Guid BuilderGuid { get; set; }
    public string? Filters { get; set; }
}
