/*
 * Persists one named parameter of a control-program parameter set, which it receives as its owner
 * when created, along with a calculated expression, a type, a text value and localized
 * descriptions. ParameterThreshold and ControlProgramParameterRedefinition objects point back at
 * the parameter through paired references. The Thresholds and Redefinitions collections therefore
 * mirror those references rather than being filled directly.
 */
using System;
using System.Runtime.CompilerServices;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;



namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// The unique index on Owner and Name lets two sets each hold a parameter with the same name, but
  /// forbids a duplicate name inside one set.
  /// </summary>
  [HierarchyRoot]
  [Index(nameof(Owner), nameof(Name), Unique = true)]
  [Title("title_parameter")]
  public class ControlProgramParameter : DORSANEXDomainObject, IDPALocalizable<ControlProgramParameterLocalization>
  {
    [Field]
    public string Name { get; set; }

    /// <summary>
    /// Reads and writes go to Localizations.Current, so the value seen depends on which
    /// localization entry is current.
    /// </summary>
    [Field]
    [LocalizableField]
    public string Description { get => Localizations.Current.Description; set => Localizations.Current.Description = value; }

    [Field]
    public string CalculatedExpression { get; set; }

    [Field]
    public ControlProgramParametersSet Owner { get; private set; }

    [Field]
    public DORSANEXLocalizationSet<ControlProgramParameterLocalization> Localizations { get; private set; }

    /// <summary>
    /// Thresholds are removed along with the parameter (the threshold's own rule cascades), and a
    /// threshold can be removed on its own.
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Deny, PairTo = nameof(ParameterThreshold.Parameter))]
    public EntitySet<ParameterThreshold> Thresholds { get; private set; }

    /// <summary>
    /// Deny on target removal blocks deleting an Indicator while it is still linked here.
    /// </summary>
    [Field]
    [Association(OnTargetRemove = OnRemoveAction.Deny)]
    public DORSANEXEntitySet<Indicator> LinkedIndicators { get; private set; }

    [Field]
    [Association(PairTo = nameof(ControlProgramParameterRedefinition.Parameter), OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Deny)]
    public DORSANEXEntitySet<ControlProgramParameterRedefinition> Redefinitions { get; private set; }

    [Field]
    public ParameterType Type { get; set; }

    [Field]
    public string TextValue { get; set; }

    /// <summary>
    /// A null owner throws ArgumentNullException; the chained constructor binds the new object to
    /// whatever Session.Current is at call time.
    /// </summary>
    public ControlProgramParameter(ControlProgramParametersSet owner) : this(Session.Current)
    {
      this.Owner = owner ?? throw new ArgumentNullException(nameof(owner));
    }

    private ControlProgramParameter(Session session) : base(session)
    {
    }
  }
}
