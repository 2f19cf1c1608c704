/*
 * Defines a reference-book entry for control program processing types. Its display name lives in
 * the current localization rather than in its own column. An inner Guid given at construction
 * marks the entry as undeletable.
 */
using Lanlafen.Core;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[HierarchyRoot]
[Title(Resources.Strings.title_referenceBookOfControlProgramProcessingType)]
public class ReferenceBookOfControlProgramProcessingType : ReferenceBookBase, ICanBeUndeletable, IDPALocalizable<ReferenceBookOfControlProgramProcessingTypeLocalization>
{
  [IgnoreInEdit,
   IgnoreInGrid]
  [Field]
  internal Guid InnerGuid {
    get => GetFieldValue<Guid>(nameof(InnerGuid));
    private set => SetFieldValue(nameof(InnerGuid), value);
  }

  [Title(Resources.Strings.title_name),
    Lanlafen.Aldelin.Host.Base.LocalizableField]
  [NotNullOrEmptyConstraint]
  public string Name {
    get => Localizations.Current.Name;
    set => Localizations.Current.Name = value;
  }

  [Field]
  public DORSANEXLocalizationSet<ReferenceBookOfControlProgramProcessingTypeLocalization> Localizations { get; private set; }

  /// <summary>
  /// True whenever the Guid constructor was given a value other than Guid.Empty; the parameterless
  /// constructor never assigns InnerGuid, so records made through it stay deletable.
  /// </summary>
  public bool Undeletable => InnerGuid!=Guid.Empty;

  public override string GetDisplayText() => Name;

  public ReferenceBookOfControlProgramProcessingType(Guid innerGuid)
  {
    this.InnerGuid = innerGuid;
  }

  public ReferenceBookOfControlProgramProcessingType()
  {
  }
}
