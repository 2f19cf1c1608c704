/*
 * Defines a reference entity for product types that keeps its Name in a localization set. Products
 * point to it through their Type field, and the XML update of a product finds it by this name.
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
  /// Справочник типов изделия
  /// </summary>
  [HierarchyRoot]
  [Title("title_referenceBookOfProductType")]
  public class ReferenceBookOfProductType :
    ReferenceBookBase,
    IDPALocalizable<ReferenceBookOfProductTypeLocalization>
  {
    [LocalizableField]
    [Title("title_name")]
    [NotNullOrEmptyConstraint]
    public string Name
    {
      get { return Localizations.Current.Name; }
      set { Localizations.Current.Name = value; }
    }

    [Field]
    public DORSANEXLocalizationSet<ReferenceBookOfProductTypeLocalization> Localizations { get; private set; }
    
    /// <summary>
    /// Returns the name from the current localization, so the same record can show different text
    /// per localization.
    /// </summary>
    public override string GetDisplayText()
    {
      return Name;
    }
  }
}
