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
  /// <see cref="DORSANEXLocalization{TTargetObject}"/> для <see cref="ReferenceBookOfBrigade"/>
  /// <para>  </para>
  /// <para>То, как объект будет выглядить в определённом <see cref="CultureInfo"/>.</para>
  /// <para>Строгая уникальность объекта на: (CultureName + Name)</para>
  /// <para>Объект связывающий <see cref="CultureInfo"></see> и <see cref="ReferenceBookOfBrigade"></see></para>
  /// </summary>
  [HierarchyRoot]
  [Index("Name", "CultureName", Unique = true)]
  public class ReferenceBookOfBrigadeLocalization : DORSANEXLocalization<ReferenceBookOfBrigade>, ILocalizationData, IDisplaysText
  {
    /// <summary>
    /// Наименование бригады
    /// </summary>
    [Field]
    [NotNullOrEmptyConstraint]
    public string Name { get; set; }

    #region PUBLIC CONSTRUCTOR

    /// <summary>
    /// Создаёт обьект <see cref="ReferenceBookOfBrigadeLocalization"/>
    /// </summary>
    /// <param name="session">Сессия (должно содержать допустимое значение)</param>
    /// <param name="culture">Региональные настройки (должно содержать допустимое значение)</param>
    /// <param name="target">Локализуемая бригада (должно содержать допустимое значение)</param>
    public ReferenceBookOfBrigadeLocalization(Session session, CultureInfo culture, ReferenceBookOfBrigade target)
      : base(session, culture, target)
    {
    }

    #endregion

    #region PUBLIC IMPLEMENTATION IDisplaysText

    /// <summary>
    /// Возвращает наименование бригады как название, отображаемое для сущности локализации.
    /// </summary>
    /// <returns>Название, отображаемая для сущности локализации.</returns>
    public string GetDisplayText() => Name;

    #endregion
  }
}
