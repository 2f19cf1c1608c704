/*
 * Holds a control program type reference-book entry whose Name is read and written through the
 * current localization. Its inner Guid, assigned only by the Guid constructor, protects it from
 * deletion.
 */
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[HierarchyRoot]
[Title(Resources.Strings.title_referenceBookOfControlProgramType)]
public class ReferenceBookOfControlProgramType : ReferenceBookBase, ICanBeUndeletable, IDPALocalizable<ReferenceBookOfControlProgramTypeLocalization>
{
  [IgnoreInEdit,
    IgnoreInGrid]
  [Field]
  internal Guid InnerGuid {
    get => GetFieldValue<Guid>(nameof(InnerGuid));
    private set => SetFieldValue(nameof(InnerGuid), value);
  }

  [Title(Resources.Strings.title_name)]
  [Lanlafen.Aldelin.Host.Base.LocalizableField]
  [NotNullOrEmptyConstraint]
  public string Name {
    get => Localizations.Current.Name;
    set => Localizations.Current.Name = value;
  }

  [Field]
  public DORSANEXLocalizationSet<ReferenceBookOfControlProgramTypeLocalization> Localizations { get; private set; }

  public bool Undeletable => InnerGuid!=Guid.Empty;

  /// <summary>
  /// Shows the localized Name, so the text shown depends on which localization is current.
  /// </summary>
  public override string GetDisplayText() => Name;

  public ReferenceBookOfControlProgramType(Guid innerGuid)
  {
    this.InnerGuid = innerGuid;
  }

  public ReferenceBookOfControlProgramType()
  {
  }
}
