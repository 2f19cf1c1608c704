/*
 * Stores one ordered stage of a technology version, and the stage owns its operations, equipment
 * and media files. Its read-only state comes from its version and is passed on to its operations
 * and their components. Before a stage is changed or removed, callers can run
 * EnsureHasNoJobsAndJobRuns, which queries the production jobs and job runs that point at this
 * stage and throws if any exist. A unique index on version and order means no two stages of the
 * same version can share an order number.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;
using System;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Title(Resources.Strings.title_technologyStage)]
[Index(nameof(TechnologyVersion), nameof(Order), Unique = true)]
[Index(nameof(ExternalIdentifier))]
[HierarchyRoot] // auto
[EntityType] // auto
public class TechnologyStage : DORSANEXDomainObject, ICanBeReadOnly, IMediaFileOwner, IHistoryOwner
{
  [Field(Nullable = true)]
  public string ExternalIdentifier { get; set; }
  [Title(Resources.Strings.title_name)]
  [Field]
  [IgnoreReadOnly]
  public string Name { get; set; }
  [Title(Resources.Strings.title_description)]
  [Field]
  public string Description { get; set; }
  [Title(Resources.Strings.title_technology)]
  [Field(Nullable = false)]
  [NotNullConstraint]
  [IgnoreHistory]
  public TechnologyVersion TechnologyVersion { get; set; }
  [Title(Resources.Strings.title_orderNumber)]
  [Field]
  public int Order { get; set; }
  [Title(Resources.Strings.title_stageEquipments)]
  [Field]
  [Association(PairTo = nameof(TechnologyStageEquipment.Stage), OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
  public DORSANEXEntitySet<TechnologyStageEquipment> StageEquipments { get; private set; }
  [Title(Resources.Strings.title_operations)]
  [Field]
  [Association(PairTo = nameof(TechnologyOperation.Stage), OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
  public DORSANEXEntitySet<TechnologyOperation> Operations { get; private set; }
  [Title(Resources.Strings.title_mediaFiles)]
  [Field]
  public DORSANEXEntitySet<MediaFile> MediaFiles { get; private set; }

  public bool IsReadOnly
  {
    // Operations, and through them components, read this value, so the version's lock reaches the
    // whole tree below the stage.
    get { return TechnologyVersion.IsReadOnly; }
  }

  /// <summary>
  /// Returns the first production job for this stage, or null if there is none. When a status is
  /// given, only jobs with that status are considered.
  /// </summary>
  private ProductionJob GetJob(JobStatus? status = null)
  {
    var selector = Query.All<ProductionJob>()
        .Where(x => x.TechnologyStage==this);
    if (status.HasValue)
    {
      selector = selector.Where(x => x.Status==status);
    }
    return selector.FirstOrDefault();
  }

  private void ThrowExIfHasAnyJobs()
  {
    // No status is passed, so a job in any status blocks the stage.
    var removeError = GetJob();

    if (removeError!=null)
    {
      throw new InvalidOperationException(ResourceManager.GetString("stageXHasJobY", this, removeError));
    }
  }

  private void ThrowExIfHasJobRuns()
  {
    // Job runs are found through their job's stage, so runs of any job on this stage count.
    if (Query.All<JobOperationRun>().Any(x => x.Job.TechnologyStage == this))
    {
      throw new InvalidOperationException(ResourceManager.GetString("stageXHadJobRuns", this));
    }
  }

  protected override string AliveObjectToString() => ResourceManager.GetString("technologyStageX", Name);

  public void EnsureHasNoJobsAndJobRuns()
  {
    // Job runs are checked before jobs. A stage that has both therefore reports the job-runs
    // message, since every run belongs to some job.
    ThrowExIfHasJobRuns();
    ThrowExIfHasAnyJobs();
  }

  // ReSharper disable once EmptyConstructor
  public TechnologyStage()
  {
  }

  public TechnologyStage(TechnologyVersion technologyVersion)
  {
    TechnologyVersion = technologyVersion;
    // This gives the next free order in the version, as the unique index requires. For existing
    // orders 1 and 2 the new stage gets 3, and the first stage of a version gets 1.
    Order = technologyVersion.Stages.AsEnumerable().Select(x => x.Order).DefaultIfEmpty().Max() + 1;
  }
}
