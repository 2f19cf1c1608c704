using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Ассоциация наборов параметров между "Версией управляющей программы" и  "Наборами параметров управляющих программ". Требуется для привлечения "Сопроводительной информации"
/// </summary>
[HierarchyRoot]
[Title("title_versionOfControlProgramToParametersSetLink")]
public class VersionOfControlProgramToParametersSetLink : DORSANEXDomainObject
{
  /// <summary>
  /// Версия управляющей программы
  /// </summary>
  [Field]
  [NotNullConstraint]
  public VersionOfControlProgram VersionOfControlProgram { get; private set; }

  /// <summary>
  /// Набор параметров
  /// </summary>
  [Field]
  [NotNullConstraint]
  [Association(OnOwnerRemove = OnRemoveAction.None, OnTargetRemove = OnRemoveAction.Cascade)]
  public ControlProgramParametersSet ParametersSet { get; private set; }

  #region .ctor

  /// <summary>
  /// Created in the current session, so one must be active. Both the version and the parameter set
  /// are required by not-null constraints.
  /// </summary>
  public VersionOfControlProgramToParametersSetLink(VersionOfControlProgram versionOfControlProgram, ControlProgramParametersSet parametersSet)
    : this(Session.Current)
  {
    VersionOfControlProgram = versionOfControlProgram;
    ParametersSet = parametersSet;
  }
  #endregion

  #region .ctor(internal)

  /// <summary>
  /// Used by the ORM when materializing stored entities.
  /// </summary>
  private VersionOfControlProgramToParametersSetLink(Session session)
    : base(session)
  {
  }
  #endregion
}
