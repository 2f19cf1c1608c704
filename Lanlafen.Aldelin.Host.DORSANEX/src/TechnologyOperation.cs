/*
 * Abstract stored base for one step of a technology stage, holding its name, duration, order
 * number, type, media files and components. The step takes its read-only state from its stage, and
 * only the constructor or SetStage, which subclasses may override, assigns that stage. A new
 * operation gets the next order number after those already in its stage, and its duration starts
 * at zero.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;
using TechnologyOperationType = Lanlafen.DORSANEX.Host.Contracts.TechnologyOperationType;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Title(Resources.Strings.title_technologyOperation)]
[Index(nameof(ExternalIdentifier))]
[HierarchyRoot] // auto
[EntityType] // auto
public abstract class TechnologyOperation : DORSANEXDomainObject, ICanBeReadOnly, IMediaFileOwner, IHistoryOwner
{
  [Field(Nullable = true)]
  public string ExternalIdentifier { get; set; }
  [Title(Resources.Strings.title_name)]
  [Field]
  public string Name { get; set; }
  [Title(Resources.Strings.title_description)]
  [Field]
  public string Description { get; set; }
  [Title(Resources.Strings.title_stage)]
  [Field(Nullable = false)]
  [IgnoreHistory]
  public TechnologyStage Stage { get; private set; }
  [Title(Resources.Strings.title_duration)]
  [Field]
  public TimeSpan Duration { get; set; }
  [Title(Resources.Strings.title_orderNumber)]
  [Field]
  public int Order { get; set; }
  [Title(Resources.Strings.title_type)]
  [Field]
  public TechnologyOperationType Type { get; set; }
  [Title(Resources.Strings.title_mediaFiles)]
  [Field]
  public DORSANEXEntitySet<MediaFile> MediaFiles { get; private set; }
  /// <summary>
  /// Paired with TechnologyComponent.Operation, so components created with this operation as owner
  /// show up here.
  /// </summary>
  [Field]
  public DORSANEXEntitySet<TechnologyComponent> Components { get; private set; }

  public bool IsReadOnly
  {
    // When the stage is read-only, because its technology version is, the operation and its
    // components are read-only too.
    get { return Stage.IsReadOnly; }
  }

  // methods

  public virtual void SetStage(TechnologyStage stage)
  {
    // Stage is the paired side of TechnologyStage.Operations, so this assignment moves the
    // operation into the new stage's collection.
    Stage = stage;
  }

  public bool IsCycleOperation()
  {
    // Only these three types count as cycle operations, and every other TechnologyOperationType
    // gives false.
    return Type is TechnologyOperationType.LeafCycle or TechnologyOperationType.AssemblingCycle or TechnologyOperationType.Movement;
  }

  protected override string AliveObjectToString() => ResourceManager.GetString("technologyOperationX", Name);


  // Constructors

  protected TechnologyOperation(string name, TechnologyStage stage)
  {
    Name = name;
    Stage = stage;
    Duration = TimeSpan.Zero;
    // The new order is the largest existing order plus one. For orders 1, 3 and 2 the result is 4.
    // For an empty stage, DefaultIfEmpty supplies 0, so the result is 1.
    Order = stage.Operations.AsEnumerable().Select(x => x.Order).DefaultIfEmpty().Max() + 1;
  }

  private TechnologyOperation(Session session)
      : base(session)
  {
  }

  /// <summary>
  /// The session-based constructors pass straight to the base type and skip the name, stage,
  /// duration and order defaults set above.
  /// </summary>
  protected TechnologyOperation(Session session, EntityState state)
      : base(session, state)
  {
  }

  protected TechnologyOperation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
  {
  }
}
