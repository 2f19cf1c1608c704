/*
 * Defines a downtime reason type reference-book entry whose localized Name is also its display
 * text. The entry is protected from deletion when it carries an inner Guid.
 */
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[HierarchyRoot]
[Title(Resources.Strings.title_referenceBookOfDowntimeReasonType)]
public class ReferenceBookOfDowntimeReasonType : ReferenceBookBase, ICanBeUndeletable, IDPALocalizable<ReferenceBookOfDowntimeReasonTypeLocalization>
{
  [Title(Resources.Strings.title_name)]
  [Lanlafen.Aldelin.Host.Base.LocalizableField]
  [NotNullOrEmptyConstraint]
  public string Name {
    get => Localizations.Current.Name;
    set => Localizations.Current.Name = value;
  }

  [Field]
  public DORSANEXLocalizationSet<ReferenceBookOfDowntimeReasonTypeLocalization> Localizations { get; private set; }

  /// <summary>
  /// Unlike the other reference books, this is a plain auto-property; only the internal constructor
  /// assigns it, so new entries made outside this assembly through the public constructor are
  /// deletable.
  /// </summary>
  [Field,
    IgnoreInEdit,
    IgnoreInGrid]
  public Guid InnerGuid { get; private set; }

  public bool Undeletable => InnerGuid!=Guid.Empty;

  public override string GetDisplayText() => Name;

  internal ReferenceBookOfDowntimeReasonType(Guid innerGuid)
  {
    this.InnerGuid = innerGuid;
  }

  public ReferenceBookOfDowntimeReasonType()
  {
  }
}
