namespace Lanlafen.Aldelin.Host.DORSANEX
{
  using System.Diagnostics.Metrics;
  using System.Linq;
  using global::DORSANEX.Core.Localization;
  using global::DORSANEX.Core.DO;
  using global::DORSANEX.Core.Contracts;
  using global::DORSANEX.Core.ImportExport;
  using global::DORSANEX.Core.Services;
  using global::AutoMapper;
  using Lanlafen.Orm;
  using Microsoft.Extensions.Logging;

  /// <summary>
  /// Implementation of the technology packages task importing handler.
  /// </summary>
  public partial class TechnologyPackTasksHandler: XmlTaskHandlerBase
  {
    private readonly XmlTechnologyBuilder builder;
    private readonly ITechnologyVersionValidator technologyVersionValidator;
    private readonly ILocalizationService<LocalizationResources> localizer;
    private readonly ILogger<TechnologyPackTasksHandler> logger;

    public TechnologyPackTasksHandler(
      XmlTaskResultSerializer resultSerializer,
      XmlTechnologyBuilder builder,
      ITechnologyVersionValidator technologyVersionValidator,
      ILocalizationService<LocalizationResources> localizer,
      ILogger<TechnologyPackTasksHandler> logger)
      : base(resultSerializer)
    {
      this.builder = builder;
      this.technologyVersionValidator = technologyVersionValidator;
      this.localizer = localizer;
      this.logger = logger;
    }

    #region private methods

    /// <summary>
    /// Renames the replaced technology in place so the new one can take over its name.
    /// </summary>
    private void RenameTechnologyAsArchive(Technology technology)
    {
      var addition = 1;
      // The translated marker is inserted between the name and the counter, so for a technology
      // named "Mix" with a marker text of "archive", the candidates are "Mix (archive 1)", "Mix
      // (archive 2)" and so on.
      var nameFormat = technology.Name + " (" + localizer.Translate("technologyIsArchive") + " {0})";
      var newName = string.Format(nameFormat, addition);
      // Each candidate is checked against every stored technology name, and the counter grows
      // until a name is free, so the archived copy never duplicates an existing name.
      while (Query.All<Technology>().Any(t => t.Name == newName))
      {
        newName = string.Format(nameFormat, ++addition);
      }
      technology.Name = newName;
    }

    #endregion
  }
}
