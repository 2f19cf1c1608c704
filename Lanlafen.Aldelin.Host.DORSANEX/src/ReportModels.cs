/*
 * Plain data models for reports. These are the options for one run (equipment ids, date window and
 * channel), a saved report setting with its template details, and the input shape used to create
 * or change a setting. String members default to empty instead of null.
 */
using System;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ReportOptionsModel
  {
    public long Equipment { get; set; }
    public long[] Equipments { get; set; }
    public DateTimeOffset DateFrom { get; set; }
    public DateTimeOffset DateUntil { get; set; }
    public int Channel { get; set; }
  }
  
  public class ReportSettingModel : IIdContainer
  {
    public long Id { get; set; }
    public Guid ReportTemplateId { get; set; }
    public string Name { get; set; } = string.Empty;
    public string ReportOutputFileName { get; set; } = string.Empty;
    public string ReportTemplateName { get; set; } = string.Empty;
    public string ReportTemplateDescription { get; set; } = string.Empty;
  }

  /// <summary>
  /// Unlike the stored setting, the input carries a widget name and omits the template's name and
  /// description.
  /// </summary>
  public class ReportSettingInputModel : IIdContainer
  {
    public long Id { get; set; }
    public Guid ReportTemplateId { get; set; }
    public string WidgetName { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string ReportOutputFileName { get; set; } = string.Empty;
  }
}
