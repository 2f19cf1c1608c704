/*
 * Records which machine or group of working centers a technology stage may use. Stage, Equipment
 * and Group have private setters, so a row's target is fixed when it is constructed. Removing the
 * referenced equipment or group clears that reference rather than deleting the row.
 */
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Title(Resources.Strings.title_technologyStageEquipment)]
[HierarchyRoot] // auto
[EntityType] // auto
public class TechnologyStageEquipment : DORSANEXDomainObject
{
  /// <summary>
  /// Each equipment row names either a single machine or a group; each constructor sets one and
  /// nulls the other.
  /// </summary>
  [Title(Resources.Strings.title_stage)]
  [Field(Nullable = false)]
  [NotNullConstraint]
  public TechnologyStage Stage { get; private set; }
  [Title(Resources.Strings.title_equipment)]
  [Field]
  [Association(OnTargetRemove = OnRemoveAction.Clear)]
  public Equipment Equipment { get; private set; }
  /// <summary>
  /// After its group or equipment is removed, a row can hold neither reference, so readers should
  /// expect both Equipment and Group to be null.
  /// </summary>
  [Title(Resources.Strings.title_group)]
  [Field]
  [Association(OnTargetRemove = OnRemoveAction.Clear)]
  public ReferenceBookOfGroupOfWorkingCenters Group { get; private set; }

  public TechnologyStageEquipment(TechnologyStage stage, Equipment equipment)
  {
    Stage = stage;
    Equipment = equipment;
    Group = null;
  }

  public TechnologyStageEquipment(TechnologyStage stage, ReferenceBookOfGroupOfWorkingCenters group)
  {
    Stage = stage;
    Equipment = null;
    Group = group;
  }
}
