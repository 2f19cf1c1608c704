namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Seeds predefined Excel report templates from embedded resources.
  /// </summary>
  public interface IPredefinedExcelTemplateService
  {
    /// <summary>
    /// The reloadEmpty flag controls whether a template whose stored content is empty is loaded
    /// again.
    /// </summary>
    void CreatePredefinedTemplate(Guid innerGuid, string resourceName, string fileName, string[] widgets, bool reloadEmpty);

    /// <summary>
    /// Creates a report setting of the widget for the template, with its name and output file name in every supported language.
    /// </summary>
    ExcelReportSetting CreateReportSetting(string widgetName, Guid templateId, string name, string outputFileName);

    /// <summary>
    /// Creates the predefined template whose model has this file name (the form the report initializers call).
    /// </summary>
    void CreatePredefinedTemplate(string fileName, bool reloadEmpty);
  }
}
