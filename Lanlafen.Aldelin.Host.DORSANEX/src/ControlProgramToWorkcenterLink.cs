using System;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Validation;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Контрольная программа и рабочий центр или группа рабочих центров, использующие данную программу.
  /// <para>  </para>
  /// <para>Строгая уникальность объекта на: ((ControlProgram + Workcenter)|(ControlProgram + Group))</para>
  /// </summary>
  [HierarchyRoot]
  [Index("Workcenter")]
  [Index("Group")]
  [Index("ControlProgram", "Group", "Workcenter", Unique = true)]
  [Title("title_controlProgramToWorkcenterLink")]
  public class ControlProgramToWorkcenterLink : DORSANEXDomainObject
  {
    /// <summary>
    /// Рабочий центр использующий данную контрольную программу (возможно null)
    /// <para>  </para>
    /// <para>При удалении объекта на который ссылается данное поле - значение поля обнуляется</para>
    /// </summary>
    [Title("title_equipment")]
    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear)]
    public Equipment Workcenter { get; private set; }

    /// <summary>
    /// Группа рабочих центров использующая данную контрольную программу (возможно null)
    /// </summary>
    [Title("title_group")]
    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Clear)]
    public ReferenceBookOfGroupOfWorkingCenters Group { get; private set; }

    /// <summary>
    /// Контрольная программа использующаяся одним из <see cref="Workcenter"/> или <see cref="Group"/>
    /// <para>  </para>
    /// <para>Обязательно для заполнения</para>
    /// <para>При удалении объекта на который ссылается данное поле - значение поля обнуляется</para>
    /// </summary>
    [Field]
    [NotNullConstraint]
    [Association(OnTargetRemove = OnRemoveAction.Clear)]
    public ReferenceBookOfControlPrograms ControlProgram { get; private set; }
    #region PUBLIC CONSTRUCTOR

    /// <summary>
    /// Создаёт обьект <see cref="ControlProgramToWorkcenterLink"/> привязанный к <see cref="Workcenter"/> и не привязанный к <see cref="Group"/>.
    /// </summary>
    /// <param name="controlProgram">Контрольная программа (должно содержать допустимое значение)</param>
    /// <param name="workcenter">Рабочий центр (либо <see cref="Workcenter"/>) (должно содержать допустимое значение)</param>
    /// <exception cref="ArgumentNullException">workcenter</exception>
    /// <exception cref="ArgumentNullException">controlProgram</exception>
    public ControlProgramToWorkcenterLink(ReferenceBookOfControlPrograms controlProgram, Equipment workcenter)
    {
      // Only Workcenter is set, so Group stays null and the link belongs to exactly one work
      // center. The null check runs before ControlProgram is assigned, so a null workcenter throws
      // even when controlProgram is also null. The unique index on (ControlProgram, Group,
      // Workcenter) keeps one link per program and work center, with Group null in that key.
      Workcenter = workcenter ?? throw new ArgumentNullException(nameof(workcenter));
      // ControlProgram also carries NotNullConstraint, so this check catches a null here rather
      // than at validation time.
      ControlProgram = controlProgram ?? throw new ArgumentNullException(nameof(controlProgram));
    }
    /// <summary>
    /// Создаёт обьект <see cref="ControlProgramToWorkcenterLink"/> не привязанный к <see cref="Workcenter"/> и привязанный к <see cref="Group"/>.
    /// </summary>
    /// <param name="controlProgram">Контрольная программа (должно содержать допустимое значение)</param>
    /// <param name="group">Группа рабочих центров (либо <see cref="Group"/>) (должно содержать допустимое значение)</param>
    /// <exception cref="ArgumentNullException">group</exception>
    /// <exception cref="ArgumentNullException">controlProgram</exception>
    public ControlProgramToWorkcenterLink(ReferenceBookOfControlPrograms controlProgram, ReferenceBookOfGroupOfWorkingCenters group)
    {
      // Only Group is set, so Workcenter stays null. The unique index then covers the pair
      // (ControlProgram, Group). If the workcenter or group is later removed, OnRemoveAction.Clear
      // can leave a link with both fields null.
      Group = group ?? throw new ArgumentNullException(nameof(group));
      // ControlProgram is assigned after Group, so a null group is reported first when both
      // arguments are null.
      ControlProgram = controlProgram ?? throw new ArgumentNullException(nameof(controlProgram));
    }

    #endregion
  }
}
