/*
 * Defines a reference entity for positions that keeps its only descriptive value, Name, in a
 * localization set and shows that name as its display text.
 */
#region Using Directives

using Microsoft.Extensions.Localization;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;

#endregion

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Справочник должностей
  /// </summary>
  [HierarchyRoot]
  [Title("title_referenceBookOfPositions")]
  public class ReferenceBookOfPositions :
    ReferenceBookBase,
    IDPALocalizable<ReferenceBookOfPositionsLocalization>
  {
    /// <summary>
    /// Name is backed by Localizations.Current, so reading or writing it touches only the current
    /// localization entry, and the not-null-or-empty rule applies to that value.
    /// </summary>
    [LocalizableField]
    [Title("title_name")]
    [NotNullOrEmptyConstraint]
    public string Name
    {
      get { return Localizations.Current.Name; }
      set { Localizations.Current.Name = value; }
    }

    [Field]
    public DORSANEXLocalizationSet<ReferenceBookOfPositionsLocalization> Localizations { get; private set; }

    public override string GetDisplayText()
    {
      return Name;
    }
  }
}
