/*
 * Handles technology version tasks that create, create-or-update, update and remove a numbered
 * version under a technology found by external identifier and name. Every branch first resolves
 * the technology or throws, then finds the version by number among that technology's versions.
 * Creation builds the version from XML and then sets the requested number on it, while updates
 * change the version only when the XML differs from it. Removal is refused while any job
 * references the version.
 */
using System;
using System.Linq;
using DORSANEX.Core.ImportExport;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class TechnologyVersionTasksHandler : XmlTaskHandlerBase
  {
    private readonly XmlTechnologyBuilder builder;
    private readonly ILifeCycleService<TechnologyVersion> lifeCycleService;

    /// <summary>
    /// Returns the mapped version for create and update tasks and null after a removal; any other
    /// task type throws NotSupportedException.
    /// </summary>
    public override XmlTaskResultBase Process(XmlTaskBase baseTask)
    {
      string technologyName;
      Technology technology = null;
      TechnologyVersion version = null;
      switch (baseTask) {
        
        case CreateTechnologyVersionXmlTask task:
          technologyName = task.VersionIdent.TechnologyName;
          technology = XmlTaskHelper.GetTechnologyOrThrow(task.VersionIdent.TechnologyExternalIdentifier, technologyName);
          version = CreateTechnologyVersion(technology, task.VersionIdent.VersionNumber, task.VersionInfo);
          return Map<XmlTaskResultTechnologyVersion>(version);
        
        case CreateOrUpdateTechnologyVersionXmlTask task:
          technologyName = task.VersionIdent.TechnologyName;
          technology = XmlTaskHelper.GetTechnologyOrThrow(task.VersionIdent.TechnologyExternalIdentifier, technologyName);
          // SingleOrDefault throws if two versions share the number, so duplicates surface as an
          // error instead of one being picked.
          version = technology.Versions.SingleOrDefault(v => v.VersionNumber == task.VersionIdent.VersionNumber);
          if (version == null) {
            version = CreateTechnologyVersion(technology, task.VersionIdent.VersionNumber, task.VersionInfo);
          }
          else {
            version = UpdateTechnologyVersion(version, task.VersionInfo);
          }
          return Map<XmlTaskResultTechnologyVersion>(version);
      
        // Unlike create-or-update, a missing version number throws here instead of a version being
        // created.
        case UpdateTechnologyVersionXmlTask task:
          technologyName = task.VersionIdent.TechnologyName;
          technology = XmlTaskHelper.GetTechnologyOrThrow(task.VersionIdent.TechnologyExternalIdentifier, technologyName);
          version = technology.Versions.SingleOrDefault(v => v.VersionNumber == task.VersionIdent.VersionNumber);
          if (version == null) {
            throw new InvalidOperationException($"Version '{task.VersionIdent.VersionNumber}' of technology '{task.VersionIdent.TechnologyName}' not found");
          }
          version = UpdateTechnologyVersion(version, task.VersionInfo);
          return Map<XmlTaskResultTechnologyVersion>(version);
        
        case RemoveTechnologyVersionXmlTask task:
          technologyName = task.VersionIdent.TechnologyName;
          technology = XmlTaskHelper.GetTechnologyOrThrow(task.VersionIdent.TechnologyExternalIdentifier, technologyName);
          version = technology.Versions.SingleOrDefault(v => v.VersionNumber == task.VersionIdent.VersionNumber);
          if (version == null) {
            throw new InvalidOperationException($"Version '{task.VersionIdent.VersionNumber}' of technology '{task.VersionIdent.TechnologyName}' not found");
          }
          // Only jobs on this exact version block removal; jobs on the technology's other versions
          // do not.
          if (Query.All<Job>().Any(x => x.TechnologyStage.TechnologyVersion == version)) {
            throw new InvalidOperationException($"Version '{version.VersionNumber}' of technology '{version.Technology.Name}' cannot be removed (has linked jobs)");
          }
          // The version is moved to the Changing life-cycle state before it is removed.
          lifeCycleService.SetLifeCycleState(version, LifeCycleState.Changing, false, false);
          version.Remove();
          return null;
        default:
          throw new NotSupportedException(baseTask.GetType().Name);
      }
    }

    /// <summary>
    /// Rejects a number that is already taken before building anything, so version numbers stay
    /// distinct within the technology at the time of the call.
    /// </summary>
    private TechnologyVersion CreateTechnologyVersion(Technology technology, int versionNumber, TechnologyVersionXml technologyVersionXml)
    {
      if (technology.Versions.Any(v => v.VersionNumber == versionNumber)) {
        throw new InvalidOperationException($"Version '{versionNumber}' of technology '{technology.Name}' already exists");
      }
      var version = builder.BuildTechnologyVersion(technology, technologyVersionXml);
      // VersionNumber is written after building, inside IgnoreReadonlyScope, so the requested
      // number is set on the version the builder returned.
      using (new IgnoreReadonlyScope()) {
        version.VersionNumber = versionNumber;
      }
      return version;
    }

    private TechnologyVersion UpdateTechnologyVersion(TechnologyVersion version, TechnologyVersionXml versionXml)
    {
      // Does nothing when the XML matches the stored version, so repeating the same task leaves
      // the version untouched.
      if (XmlTechnologyHelper.CheckTechnologyVersionNeedUpdate(version, versionXml)) {
        builder.UpdateVersion(version, versionXml, false);
      }
      return version;
    }

    public TechnologyVersionTasksHandler(XmlTaskResultSerializer resultSerializer, XmlTechnologyBuilder builder, ILifeCycleService<TechnologyVersion> lifeCycleService)
      : base(resultSerializer)
    {
      this.builder = builder;
      this.lifeCycleService = lifeCycleService;
    }
  }
}
