/*
 * Defines a reference entity for groups of working centres. Its Name lives in the localization set
 * rather than on the entity, and it holds a set of Equipment whose association cascades removal
 * from either side. Its display text is the current localized name.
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
  /// Справочник групп рабочих центров
  /// </summary>
  [HierarchyRoot]
  [Title("title_referenceBookOfGroupOfWorkingCenters")]
  public class ReferenceBookOfGroupOfWorkingCenters :
    ReferenceBookBase,
    IDPALocalizable<ReferenceBookOfGroupOfWorkingCentersLocalization>
  {
    /// <summary>
    /// Name has no storage of its own: the getter and setter go through Localizations.Current, so a
    /// write changes only that localization entry.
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
    public DORSANEXLocalizationSet<ReferenceBookOfGroupOfWorkingCentersLocalization> Localizations { get; private set; }

    /// <summary>
    /// Справочник рабочих центров
    /// </summary>
    [Field]
    [Title("title_workCentres")]
    [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Cascade)]
    public DORSANEXEntitySet<Equipment> WorkCentres { get; set; }

    public override string GetDisplayText()
    {
      return Name;
    }
  }
}
