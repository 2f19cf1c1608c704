/*
 * Defines the subprogram reference entity: a uniquely indexed Name, required links to a control
 * program type and a processing type, localized Category and Comment, and a set of
 * SubprogramVersion records paired through their Subprogram field. It exposes its versions and its
 * active version through IVersionedObject, and it numbers new versions one past the highest
 * existing one. New instances bind to Session.Current through the public constructor.
 */
#region Using Directives

using Microsoft.Extensions.Localization;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;

#endregion

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Справочник подпрограмм
  /// </summary>
  [HierarchyRoot]
  [Index("Name", Unique = true)]
  [Title("title_subProgram")]
  public class ReferenceBookOfSubprograms :
    ReferenceBookBase,
    IHistoryOwner,
    IVersionedObject,
    IDPALocalizable<ReferenceBookOfSubprogramsLocalization>
  {
    /// <summary>
    /// Returns the highest VersionNumber plus one. With no versions, DefaultIfEmpty(0) gives 1, and
    /// versions 3 and 4 give 5.
    /// </summary>
    public int GetNextVersionNumber()
    {
      return Versions.AsEnumerable().Select(x => x.VersionNumber).DefaultIfEmpty(0).Max() + 1;
    }

    [Field]
    public DORSANEXLocalizationSet<ReferenceBookOfSubprogramsLocalization> Localizations { get; private set; }
    
    /// <summary>
    /// Наименование подпрограммы
    /// </summary>
    [Field]
    [Title("title_subProgramName")]
    [NotNullOrEmptyConstraint]
    public string Name { get; set; }

    /// <summary>
    /// Тип управляющей программы
    /// </summary>
    [Field]
    [NotNullConstraint]
    [Title("title_programType")]
    public ReferenceBookOfControlProgramType ProgramType { get; set; }

    /// <summary>
    /// Тип обработки
    /// </summary>
    [Field]
    [NotNullConstraint]
    [Title("title_processingType")]
    public ReferenceBookOfControlProgramProcessingType ProcessingType { get; set; }

    /// <summary>
    /// Категория
    /// </summary>
    [Title("title_category")]
    [LocalizableField]
    public string Category
    {
      get { return Localizations.Current.Category; }
      set { Localizations.Current.Category = value; }
    }

    /// <summary>
    /// Комментарий
    /// </summary>
    [LocalizableField]
    [Title("title_comment")]
    public string Comment
    {
      get { return Localizations.Current.Comment; }
      set { Localizations.Current.Comment = value; }
    }

    /// <summary>
    /// Версии подпрограммы
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade, PairTo = "Subprogram")]
    public DORSANEXEntitySet<SubprogramVersion> Versions { get; private set; }

    /// <summary>
    /// Exposes the typed version set as IVersion items for generic version handling.
    /// </summary>
    IEnumerable<IVersion> IVersionedObject.Versions
    {
      get { return Versions; }
    }

    public override string GetDisplayText()
    {
      return Name;
    }

    /// <summary>
    /// This explicit implementation gives IVersionedObject callers the same result as the typed
    /// GetActiveVersion, returned as IVersion.
    /// </summary>
    IVersion IVersionedObject.GetActiveVersion()
    {
      return GetActiveVersion();
    }

    public SubprogramVersion GetActiveVersion()
    {
      return this.GetActiveVersion<ReferenceBookOfSubprograms, SubprogramVersion>();
    }

    /// <summary>
    /// This constructor is reached only through the parameterless constructor, which passes
    /// Session.Current, so new instances are created in whatever session is current.
    /// </summary>
    private ReferenceBookOfSubprograms(Session session)
      : base(session)
    {
    }

    public ReferenceBookOfSubprograms()
      : this(Session.Current)
    {
    }
  }
}
