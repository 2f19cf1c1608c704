using System.Globalization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Validation;
using Lanlafen.DORSANEX.Host.Localization;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// <see cref="DORSANEXLocalization{TTargetObject}"/> для <see cref="ReferenceBookOfControlProgramTag"/>
  /// <para>  </para>
  /// <para>То, как объект будет выглядить в определённом <see cref="CultureInfo"/>.</para>
  /// <para>Объект связывающий <see cref="CultureInfo"></see> и <see cref="ReferenceBookOfControlProgramTag"></see></para>
  /// </summary>
  [HierarchyRoot]
  public class ReferenceBookOfControlProgramTagLocalization : DORSANEXLocalization<ReferenceBookOfControlProgramTag>, ILocalizationData, IDisplaysText
  {
    /// <summary>
    /// Описание тега контрольной программы
    /// </summary>
    [Field]
    public string Description { get; set; }

    #region PUBLIC CONSTRUCTOR

    /// <summary>
    /// Создаёт обьект <see cref="ReferenceBookOfControlProgramTagLocalization"/>
    /// </summary>
    /// <param name="session">Сессия (должно содержать допустимое значение)</param>
    /// <param name="culture">Региональные настройки (должно содержать допустимое значение)</param>
    /// <param name="target">Локализуемый тег контрольной программы (должно содержать допустимое значение)</param>
    public ReferenceBookOfControlProgramTagLocalization(Session session, CultureInfo culture, ReferenceBookOfControlProgramTag target)
      : base(session, culture, target)
    {
    }

    #endregion

    #region PUBLIC IMPLEMENTATION IDisplaysText

    /// <summary>
    /// Возвращает описание тега контрольной программы как название, отображаемое для сущности локализации.
    /// </summary>
    /// <returns>Название, отображаемая для сущности локализации.</returns>
    public string GetDisplayText() => Description;

    #endregion
  }
}
