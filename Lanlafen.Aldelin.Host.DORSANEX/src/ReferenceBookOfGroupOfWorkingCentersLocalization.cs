using System;
using System.Globalization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Validation;
using Lanlafen.DORSANEX.Host.Localization;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// <see cref="DORSANEXLocalization{TTargetObject}"/> для <see cref="ReferenceBookOfGroupOfWorkingCenters"/>
  /// <para>  </para>
  /// <para>То, как объект будет выглядить в определённом <see cref="CultureInfo"/>.</para>
  /// <para>Строгая уникальность объекта на: (CultureName + Name)</para>
  /// <para>Объект связывающий <see cref="CultureInfo"></see> и <see cref="ReferenceBookOfGroupOfWorkingCenters"></see></para>
  /// </summary>
  [HierarchyRoot]
  [Index("CultureName", "Name", Unique = true)]
  public class ReferenceBookOfGroupOfWorkingCentersLocalization : DORSANEXLocalization<ReferenceBookOfGroupOfWorkingCenters>, ILocalizationData, IDisplaysText
  {
    /// <summary>
    /// Наименование группы рабочих центров
    /// </summary>
    [Field]
    [NotNullOrEmptyConstraint]
    public string Name { get; set; }

    #region PUBLIC CONSTRUCTOR

    /// <summary>
    /// Создаёт обьект <see cref="ReferenceBookOfGroupOfWorkingCentersLocalization"/>
    /// </summary>
    /// <param name="session">Сессия (должно содержать допустимое значение)</param>
    /// <param name="culture">Региональные настройки (должно содержать допустимое значение)</param>
    /// <param name="target">Локализуемая группа рабочих центров (должно содержать допустимое значение)</param>
    public ReferenceBookOfGroupOfWorkingCentersLocalization(Session session, CultureInfo culture, ReferenceBookOfGroupOfWorkingCenters target)
      : base(session, culture, target)
    {
    }

    #endregion

    #region PUBLIC IMPLEMENTATION IDisplaysText

    /// <summary>
    /// Возвращает наименование группы рабочих центров как название, отображаемое для сущности локализации.
    /// </summary>
    /// <returns>Название, отображаемая для сущности локализации.</returns>
    public string GetDisplayText() => Name;

    #endregion
  }
}
