namespace Lanlafen.Aldelin.Host.DORSANEX
{
  using System;
  using System.Collections.Generic;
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

    /// <summary>
    /// Imports the technologies of a pack: new ones are built with their version, stored ones are
    /// updated only where their header or their current version differs from the pack. Gives one
    /// result per technology of the pack, in the pack's order.
    /// </summary>
    public override XmlTaskResultBase Process(XmlTaskBase task)
    {
      if (task is TechnologyPackXmlTask technologyPackTask)
      {
        // A technology repeated in the pack (same name and external identifier) is taken once, from
        // its first entry.
        var xmlTechnologies = technologyPackTask.Technologies
          .GroupBy(technologyXml => (technologyXml.Name, technologyXml.ExternalIdentifier))
          .ToDictionary(group => group.Key, group => group.First());
        var existedTechnologies = xmlTechnologies
          .Where(pair => XmlTaskHelper.GetTechnology(pair.Key.ExternalIdentifier, pair.Key.Name) != null)
          .ToDictionary(pair => pair.Key, pair => pair.Value);

        var changes = new Dictionary<(string, string), Technology>();
        foreach (var pair in xmlTechnologies.Where(pair => !existedTechnologies.ContainsKey(pair.Key)))
        {
          changes[pair.Key] = builder.BuildTechnologyAndTechnologyVersion(pair.Value).Technology;
        }

        var technologies = GetTechnologies(Session.Current, existedTechnologies).GetAwaiter().GetResult();
        var versionList = technologies.Values
          .Select(technology => technology.GetLastVersion().Id)
          .ToArray();
        var updatedVersions = DetectUpdatedVersions(versionList, existedTechnologies);
        logger.LogDebug($"Technologies with changed versions [{string.Join("; ", updatedVersions.Where(v => v.Value).Select(v => v.Key))}]");

        foreach (var pair in existedTechnologies)
        {
          var technology = technologies[pair.Key];
          var technologyXml = pair.Value;
          if (XmlTechnologyHelper.CheckTechnologyNeedUpdate(technology, technologyXml))
          {
            // A change of product version or external identifier archives the stored technology and
            // builds a new one with its version from the pack.
            if (technology.ProductVersion.Product.Code != technologyXml.ProducibleItem.ProductCode
              || technology.ProductVersion.VersionNumber != technologyXml.ProducibleItem.VersionNumber
              || technology.ExternalIdentifier != technologyXml.ExternalIdentifier)
            {
              RenameTechnologyAsArchive(technology);
              if (technology.ExternalIdentifier == technologyXml.ExternalIdentifier)
                technology.ExternalIdentifier = null;
              changes[pair.Key] = builder.BuildTechnologyAndTechnologyVersion(technologyXml).Technology;
              continue;
            }
            builder.UpdateTechnology(technology, technologyXml);
          }

          if (updatedVersions[pair.Key])
          {
            // A version used by jobs whose structure changes gets a new version; otherwise the
            // current version is updated in place.
            var technologyVersion = technology.GetLastVersion();
            var technologyVersionXml = XmlTechnologyHelper.Convert(technologyXml);
            if (technologyVersionValidator.HasJobs(technologyVersion)
              && XmlTechnologyHelper.CheckTechnologyVersionStructureChanged(technologyVersion, technologyVersionXml))
              builder.BuildTechnologyVersion(technology, technologyVersionXml);
            else
              builder.UpdateVersion(technologyVersion, technologyVersionXml, true);
          }
          changes[pair.Key] = technology;
        }

        return new XmlTaskResultCollection(technologyPackTask.Technologies
          .Select(technologyXml => Map<XmlTaskResultTechnology>(changes[(technologyXml.Name, technologyXml.ExternalIdentifier)])));
      }

      throw new NotSupportedException(task.GetType().Name);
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
      var nameFormat = technology.Name.Replace("{", "{{").Replace("}", "}}") + " (" + localizer.Translate("technologyIsArchive") + " {0})";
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
