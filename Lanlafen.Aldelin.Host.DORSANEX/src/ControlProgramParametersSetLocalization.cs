using Lanlafen.DORSANEX.Host.Localization;
using System.Globalization;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Stores a per-culture Category and Description for a ControlProgramParametersSet. Neither field
  /// has a constraint, so either may be null or empty. No unique index is declared here, unlike the
  /// Name-based localizations.
  /// </summary>
  [HierarchyRoot]
  public class ControlProgramParametersSetLocalization : DORSANEXLocalization<ControlProgramParametersSet>, ILocalizationData
  {
    #region PUBLIC CONSTRUCTOR

    /// <summary>
    /// Создаёт обьект <see cref="ControlProgramParametersSetLocalization"/>
    /// </summary>
    /// <param name="session">Сессия (должно содержать допустимое значение)</param>
    /// <param name="culture">Региональные настройки (должно содержать допустимое значение)</param>
    /// <param name="target">Локализуемый набор параметров контрольной программы (должно содержать допустимое значение)</param>
    public ControlProgramParametersSetLocalization(Session session, CultureInfo culture, ControlProgramParametersSet target)
      : base(session, culture, target)
    {
    }

    #endregion

    /// <summary>
    /// Категория набора параметров контрольной программы
    /// </summary>
    [Field]
    public string Category { get; set; }

    /// <summary>
    /// Описание набора параметров контрольной программы
    /// </summary>
    [Field]
    public string Description { get; set; }
  }
}
