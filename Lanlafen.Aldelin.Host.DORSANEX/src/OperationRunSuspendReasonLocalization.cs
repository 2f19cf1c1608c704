using System.Globalization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Orm.Model;
using Lanlafen.Orm.Validation;
using Lanlafen.DORSANEX.Host.Localization;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Stores a per-culture Name for an OperationRunSuspendReason. NotNullOrEmptyConstraint requires
  /// Name to be non-empty, so GetDisplayText returns text once the object is validated. Unlike the
  /// Name-based localizations for brigades and types, there is no unique index on (Name,
  /// CultureName), so two reasons may share a name in the same culture.
  /// </summary>
  [HierarchyRoot]
  public class OperationRunSuspendReasonLocalization : DORSANEXLocalization<OperationRunSuspendReason>, ILocalizationData, IDisplaysText
  {
    /// <summary>
    /// Имя причины приостановки операции
    /// </summary>
    [Field]
    [NotNullOrEmptyConstraint]
    public string Name { get; set; }

    #region PUBLIC CONSTRUCTOR

    /// <summary>
    /// Создаёт обьект <see cref="OperationRunSuspendReasonLocalization"/>
    /// </summary>
    /// <param name="session">Сессия (должно содержать допустимое значение)</param>
    /// <param name="culture">Региональные настройки (должно содержать допустимое значение)</param>
    /// <param name="target">Локализуемая причина паузы (должно содержать допустимое значение)</param>
    public OperationRunSuspendReasonLocalization(Session session, CultureInfo culture, OperationRunSuspendReason target)
      : base(session, culture, target)
    {
    }

    #endregion

    #region PUBLIC IMPLEMENTATION IDisplaysText

    /// <summary>
    /// Возвращает имя причины приостановки операции как название, отображаемое для сущности локализации.
    /// </summary>
    /// <returns>Название, отображаемая для сущности локализации.</returns>
    public string GetDisplayText() => Name;
    #endregion

  }
}
