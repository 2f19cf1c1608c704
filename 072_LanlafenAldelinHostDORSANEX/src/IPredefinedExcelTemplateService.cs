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
    /// Creates the predefined template whose model has this file name (the form the report initializers call).
    /// </summary>
    void CreatePredefinedTemplate(string fileName, bool reloadEmpty);
  }
}
