/*
 * Handles technology import tasks that create, create-or-update, update and remove either a bare
 * technology record or a technology block with its version structure. Process switches on the
 * task's runtime type, looks technologies up by external identifier and name, and routes the work
 * to private helpers. When an existing technology's product version or external identifier
 * changes, the old record is renamed with an archive suffix and a new one is built, so an update
 * can return a different technology than the one found. A new version is built instead of editing
 * the last one when no version exists, or when the last one has jobs and its structure changed.
 */
using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class TechnologyTasksHandler : XmlTaskHandlerBase
  {
    private readonly IDatabaseContext databaseContext;
    /// <summary>
    /// This is the builder interface used for uniqueness checks and for building an empty
    /// technology. It is distinct from technologyBuilder, which builds and updates technologies
    /// from XML payloads.
    /// </summary>
    private readonly ITechnologyBuilder technologyDataService;
    private readonly ILifeCycleService<TechnologyVersion> lifeCycleService;
    private readonly ITechnologyVersionValidator technologyVersionValidator;
    private readonly ILocalizationService<LocalizationResources> localizer;

    private readonly XmlTechnologyBuilder technologyBuilder;

    /// <summary>
    /// Returns a mapped result for create and update tasks and null after a removal; any other task
    /// type throws NotSupportedException.
    /// </summary>
    public override XmlTaskResultBase Process(XmlTaskBase baseTask)
    {
      Technology technology = null;
      switch (baseTask) {
        case CreateTechnologyWithoutVersionXmlTask task:
          technology = CreateTechnology(task.TechnologyInfo);
          return Map<XmlTaskResultTechnologyInfo>(technology);
        case CreateOrUpdateTechnologyWithoutVersionXmlTask task:
          // A null lookup means no match, so the task falls back to creating; otherwise the
          // info-only update may replace the record (see UpdateTechnology).
          technology = XmlTaskHelper.GetTechnology(task.TechnologyInfo.ExternalIdentifier, task.TechnologyInfo.Name);
          if (technology == null) {
            technology = CreateTechnology(task.TechnologyInfo);
          }
          else {
            technology = UpdateTechnology(technology, task.TechnologyInfo);
          }
          return Map<XmlTaskResultTechnologyInfo>(technology);
        case CreateTechnologyXmlTask task:
          // Builds the technology together with its version from the XML, and keeps only the
          // technology for the result.
          technology = technologyBuilder.BuildTechnologyAndTechnologyVersion(task.Technology).Technology;
          return Map<XmlTaskResultTechnology>(technology);
        case CreateOrUpdateTechnologyXmlTask task:
          technology = XmlTaskHelper.GetTechnology(task.Technology.ExternalIdentifier, task.Technology.Name);
          if (technology == null) {
            technology = technologyBuilder.BuildTechnologyAndTechnologyVersion(task.Technology).Technology;
          }
          else {
            technology = UpdateTechnologyBlock(technology, task.Technology);
          }
          return Map<XmlTaskResultTechnology>(technology);
        case UpdateTechnologyXmlTask task:
          // Unlike create-or-update, a missing technology throws here instead of being created.
          technology = XmlTaskHelper.GetTechnologyOrThrow(task.ExternalIdentifier, task.Name);
          technology = UpdateTechnologyBlock(technology, task.Technology);
          return Map<XmlTaskResultTechnology>(technology);
        case RemoveTechnologyXmlTask task:
          technology = XmlTaskHelper.GetTechnologyOrThrow(task.ExternalIdentifier, task.Name);
          // A job whose stage belongs to any version of this technology blocks removal, and this
          // is checked before anything is changed.
          if (databaseContext.Session.Query.All<Job>().Any(job => job.TechnologyStage.TechnologyVersion.Technology == technology)) {
            throw new InvalidOperationException($"Technology '{technology.Name}' cannot be removed (has linked jobs)");
          }

          // Every version is moved to the Changing life-cycle state before the technology itself
          // is removed.
          foreach (var version in technology.Versions) {
            lifeCycleService.SetLifeCycleState(version, LifeCycleState.Changing, false, false);
          }
          technology.Remove();
          return null;
        default:
          throw new NotSupportedException(baseTask.GetType().Name);
      }
    }

    private Technology CreateTechnology(XmlTechnologyInfo technologyInfo)
    {
      // Resolves the product version first, so a missing product or version throws before the
      // identifier check runs or any entity is built.
      var productVersion = XmlTaskHelper.GetProductVersionOrThrow(technologyInfo.ProducibleItem.ProductCode, technologyInfo.ProducibleItem.VersionNumber);
      technologyDataService.EnsureTechnologyExternalIdentifierUnique(technologyInfo.ExternalIdentifier);

      var technology = technologyDataService.BuildEmptyTechnology(technologyInfo.Name, productVersion);
      technology.ExternalIdentifier = technologyInfo.ExternalIdentifier;
      technology.Description = technologyInfo.Description;
      return technology;
    }

    /// <summary>
    /// Example: if the stored product code is A and the info says B, the old record is renamed with
    /// the localized archive label and index 1, and a new technology is created from the info, so
    /// the returned object differs from the argument.
    /// </summary>
    private Technology UpdateTechnology(Technology technology, XmlTechnologyInfo technologyInfo)
    {
      bool versionChanged = technology.ProductVersion.Product.Code != technologyInfo.ProducibleItem.ProductCode
        || technology.ProductVersion.VersionNumber != technologyInfo.ProducibleItem.VersionNumber;
      bool identifierChanged = technology.ExternalIdentifier != technologyInfo.ExternalIdentifier;
      if (versionChanged || identifierChanged) {
        RenameTechnologyAsArchive(technology);
        // When only the product version changed, the archived record drops its external
        // identifier, so the uniqueness check in CreateTechnology does not find it and the new
        // record can take the same identifier.
        if (!identifierChanged) {
          technology.ExternalIdentifier = null;
        }
        technology = CreateTechnology(technologyInfo);
      }
      // A rename is checked for uniqueness first; Description is overwritten unconditionally, even
      // when the info holds null.
      if (technology.Name != technologyInfo.Name) {
        technologyDataService.EnsureTechnologyNameUnique(technologyInfo.Name);
        technology.Name = technologyInfo.Name;
      }
      technology.Description = technologyInfo.Description;
      return technology;
    }

    private Technology UpdateTechnologyBlock(Technology technology, XmlTechnology technologyXml)
    {
      // Technology-level fields are rebuilt or updated only when they differ from the XML; the
      // version check below runs regardless.
      if (XmlTechnologyHelper.CheckTechnologyNeedUpdate(technology, technologyXml)) {
        bool versionChanged = technology.ProductVersion.Product.Code != technologyXml.ProducibleItem.ProductCode
          || technology.ProductVersion.VersionNumber != technologyXml.ProducibleItem.VersionNumber;
        bool identifierChanged = technology.ExternalIdentifier != technologyXml.ExternalIdentifier;
        if (versionChanged || identifierChanged) {
          RenameTechnologyAsArchive(technology);
          if (!identifierChanged) {
            technology.ExternalIdentifier = null;
          }
          // Builds a fresh technology with its version from the XML; the UpdateTechnology call
          // that follows then applies the XML to that new record as well.
          technology = technologyBuilder.BuildTechnologyAndTechnologyVersion(technologyXml).Technology;
        }

        technologyBuilder.UpdateTechnology(technology, technologyXml);
      }

      var technologyVersion = technology.GetLastVersion();
      var technologyVersionXml = XmlTechnologyHelper.Convert(technologyXml);
      if (XmlTechnologyHelper.CheckTechnologyVersionNeedUpdate(technologyVersion, technologyVersionXml)) {
        // A new version is built when there is no last version, or when the last version has jobs
        // and its structure changed. A version with jobs but an unchanged structure is still
        // edited in place.
        if (technologyVersion == null || (technologyVersionValidator.HasJobs(technologyVersion) && XmlTechnologyHelper.CheckTechnologyVersionStructureChanged(technologyVersion, technologyVersionXml))) {
          try {
            technologyBuilder.BuildTechnologyVersion(technology, technologyVersionXml);
          }
          catch (Exception e) {
            // With an existing version, the error is wrapped to explain that jobs forced a new
            // version; with none, the original exception is rethrown unchanged.
            if (technologyVersion != null) {
              throw new InvalidOperationException($"Technology structure has been changed while there are job runs for the technology. An error occurred while creating a new version of the technology: {e.Message}", e);
            }
            else {
              throw;
            }
          }
        }
        else {
          // Passes true here, whereas the version task handler passes false to the same call.
          technologyBuilder.UpdateVersion(technologyVersion, technologyVersionXml, true);
        }
      }
      return technology;
    }

    /// <summary>
    /// Finds the first free archive name by counting up from 1: if "Name (label 1)" is taken it
    /// tries "Name (label 2)", and so on, querying all technologies on each try.
    /// </summary>
    private void RenameTechnologyAsArchive(Technology technology)
    {
      int index = 1;
      // The doubled braces leave a literal {0} in the interpolated string for string.Format to
      // fill with the index; braces in the name are doubled so they stay as written.
      var format = $"{technology.Name.Replace("{", "{{").Replace("}", "}}")} ({localizer.Translate("technologyIsArchive")} {{0}})";
      var newName = string.Format(format, index);
      while (databaseContext.Session.Query.All<Technology>().Any(t => t.Name == newName)) {
        newName = string.Format(format, ++index);
      }
      // Only the name changes here; the caller decides whether the external identifier is also
      // cleared.
      technology.Name = newName;
    }

    public TechnologyTasksHandler(XmlTaskResultSerializer resultSerializer,
      XmlTechnologyBuilder technologyBuilder,
      IDatabaseContext databaseContext,
      ITechnologyBuilder technologyDataService,
      ILifeCycleService<TechnologyVersion> lifeCycleService,
      ITechnologyVersionValidator technologyVersionValidator,
      ILocalizationService<LocalizationResources> localizer)
      : base(resultSerializer)
    {
      this.technologyBuilder = technologyBuilder;
      this.databaseContext = databaseContext;
      this.technologyDataService = technologyDataService;
      this.lifeCycleService = lifeCycleService;
      this.technologyVersionValidator = technologyVersionValidator;
      this.localizer = localizer;
    }
  }
}
