/*
 * Describes a control program tag reference-book entry with a Code kept in its own column, a
 * localized Description and a MetatagBehaviour. The unique index keeps Code distinct across tags,
 * and the entry shows itself by Code. An inner Guid set at construction marks the tag as
 * undeletable.
 */
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[HierarchyRoot]
[Title(Resources.Strings.title_referenceBookOfControlProgramTag)]
[Index(nameof(Code), Unique = true)]
public class ReferenceBookOfControlProgramTag : ReferenceBookBase, ICanBeUndeletable, IDPALocalizable<ReferenceBookOfControlProgramTagLocalization>
{
  [IgnoreInEdit,
    IgnoreInGrid]
  [Field]
  internal Guid InnerGuid {
    get => GetFieldValue<Guid>(nameof(InnerGuid));
    private set => SetFieldValue(nameof(InnerGuid), value);
  }


  [Title(Resources.Strings.title_code)]
  [Field]
  [NotNullOrEmptyConstraint]
  public string Code {
    get => GetFieldValue<string>(nameof(Code));
    set => SetFieldValue(nameof(Code), value);
  }

  [Title(Resources.Strings.title_description)]
  [Lanlafen.Aldelin.Host.Base.LocalizableField]
  public string Description {
    // Reads and writes only the current localization entry, so descriptions in other languages are
    // left untouched.
    get => Localizations.Current.Description;
    set => Localizations.Current.Description = value;
  }

  [Title(Resources.Strings.title_behaviour)]
  [Field]
  [NotNull]
  public MetatagBehaviour Behaviour {
    get => GetFieldValue<MetatagBehaviour>(nameof(Behaviour));
    set => SetFieldValue(nameof(Behaviour), value);
  }

  [Field]
  public DORSANEXLocalizationSet<ReferenceBookOfControlProgramTagLocalization> Localizations { get; private set; }

  /// <summary>
  /// Guid.Empty counts as no inner Guid, so only tags built with another Guid are protected.
  /// </summary>
  public bool Undeletable => InnerGuid!=Guid.Empty;

  public override string GetDisplayText() => Code;

  public ReferenceBookOfControlProgramTag(Guid innerGuid)
  {
    this.InnerGuid = innerGuid;
  }

  public ReferenceBookOfControlProgramTag()
  {
  }
}
