using Lanlafen.DORSANEX.Host.Localization;
using System.Globalization;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Stores a per-culture Description for a ControlProgramParameter. There is no unique index and
  /// no constraint on Description, so it may be null or empty, and the uniqueness of culture and
  /// target depends only on the base class.
  /// </summary>
  [HierarchyRoot]
  public class ControlProgramParameterLocalization : DORSANEXLocalization<ControlProgramParameter>, ILocalizationData
  {
    #region PUBLIC CONSTRUCTOR

    /// <summary>
    /// Создаёт обьект <see cref="ControlProgramParameterLocalization"/>
    /// </summary>
    /// <param name="session">Сессия (должно содержать допустимое значение)</param>
    /// <param name="culture">Региональные настройки (должно содержать допустимое значение)</param>
    /// <param name="target">Локализуемый параметр контрольной программы (должно содержать допустимое значение)</param>
    public ControlProgramParameterLocalization(Session session, CultureInfo culture, ControlProgramParameter target)
      : base(session, culture, target)
    {
    }

    #endregion

    /// <summary>
    /// Описание параметра контрольной программы
    /// </summary>
    [Field]
    public string Description { get; set; }
  }
}
