/*
 * Defines the 3D model reference entity, with a localized Name and Description, a Corrections text
 * field whose length is set to Int32.MaxValue, and a required link to the original model file,
 * which the constructor takes as its argument.
 */
#region Using Directives

using Microsoft.Extensions.Localization;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using System;

#endregion

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Справочник 3D-моделей
  /// </summary>
  [HierarchyRoot]
  [Title("title_referenceBookOfThreeDModel")]
  public class ReferenceBookOfThreeDModel :
    ReferenceBookBase,
    IDPALocalizable<ReferenceBookOfThreeDModelLocalization>
  {
    /// <summary>
    /// Name and Description both route through Localizations.Current, so each localization keeps
    /// its own text and the validation checks the current entry's Name.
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
    public DORSANEXLocalizationSet<ReferenceBookOfThreeDModelLocalization> Localizations { get; private set; }

    /// <summary>
    /// Описание
    /// </summary>
    [LocalizableField]
    [Title("title_description")]
    public string Description
    {
      get { return Localizations.Current.Description; }
      set { Localizations.Current.Description = value; }
    }

    /// <summary>
    /// Массив строк содержащий список измененных полигонов
    /// </summary>
    [Field(Length = Int32.MaxValue)]
    public string Corrections { get; set; }

    /// <summary>
    ///  Файл мода в 3D-сканере
    /// </summary>
    [Field(Nullable = false)]
    [Association(OnOwnerRemove = OnRemoveAction.Clear)]
    [Title("title_originalModelFile")]
    public ThreeDModelFile OriginalModelFile { get; set; }

    /// <summary>
    /// Shows the current localized name.
    /// </summary>
    public override string GetDisplayText()
    {
      return Name;
    }

    /// <summary>
    /// Takes the original model file up front, since OriginalModelFile is declared non-nullable and
    /// nothing else in this class assigns it.
    /// </summary>
    public ReferenceBookOfThreeDModel(ThreeDModelFile originalModelFile)
    {
      OriginalModelFile = originalModelFile;
    }
  }
}
