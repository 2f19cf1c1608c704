/*
 * A localizable reference-book entry that holds a numeric Min–Max range, a standard name and a
 * colormap string. Its Name is read and written through the current localization and also serves
 * as its display text.
 */
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Title("title_valueRange")]
[HierarchyRoot]
public class ValueRange : ReferenceBookBase, IDPALocalizable<ValueRangeLocalization>
{
  [Field]
  public DORSANEXLocalizationSet<ValueRangeLocalization> Localizations { get; private set; }

  [Title("title_name")]
  [LocalizableField]
  [NotNullOrEmptyConstraint]
  public string Name
  {
    // Name is not a field of this entity, so each access goes to whichever localization is
    // current.
    get { return Localizations.Current.Name; }
    set { Localizations.Current.Name = value; }
  }

  [Title("title_standardName")]
  [Field]
  public string StandardName { get; set; }

  [Field]
  public string Colormap { get; set; }

  [Field]
  public double Min { get; set; }

  [Field]
  public double Max { get; set; }


  #region Overrides
  public override string GetDisplayText()
  {
    return Name;
  }
  #endregion


  #region .ctor

  public ValueRange()
  {
  }
  #endregion
}
