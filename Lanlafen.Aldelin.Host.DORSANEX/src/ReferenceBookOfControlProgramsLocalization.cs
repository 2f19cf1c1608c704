using Lanlafen.DORSANEX.Host.Localization;
using System.Globalization;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// <see cref="DORSANEXLocalization{TTargetObject}"/> для <see cref="ReferenceBookOfControlPrograms"/>
  /// <para>  </para>
  /// <para>То, как объект будет выглядить в определённом <see cref="CultureInfo"/>.</para>
  /// <para>Объект связывающий <see cref="CultureInfo"></see> и <see cref="ReferenceBookOfControlPrograms"></see></para>
  /// </summary>
  [HierarchyRoot]
  public class ReferenceBookOfControlProgramsLocalization : DORSANEXLocalization<ReferenceBookOfControlPrograms>, ILocalizationData
  {
    /// <summary>
    /// Категория контрольной программы
    /// </summary>
    [Field]
    public string Category { get; set; }

    /// <summary>
    /// Комментарий к контрольной программе
    /// </summary>
    [Field]
    public string Comment { get; set; }

    #region PUBLIC CONSTRUCTOR

    /// <summary>
    /// Создаёт обьект <see cref="ReferenceBookOfControlProgramsLocalization"/>
    /// </summary>
    /// <param name="session">Сессия (должно содержать допустимое значение)</param>
    /// <param name="culture">Региональные настройки (должно содержать допустимое значение)</param>
    /// <param name="target">Локализуемая контрольная программа (должно содержать допустимое значение)</param>
    public ReferenceBookOfControlProgramsLocalization(Session session, CultureInfo culture, ReferenceBookOfControlPrograms target)
      : base(session, culture, target)
    {
    }

    #endregion
  }
}
