/*
 * Persists an alternative text value and set of thresholds for a control-program parameter, tied
 * to either a control-program-version link or a subprogram link. It can optionally be narrowed to
 * one piece of equipment as work center. Each redefinition points at one parameter, whose
 * Redefinitions set pairs to it, and its own Thresholds set pairs to
 * ParameterThreshold.Redefinition.
 */
using System;
using System.Runtime.CompilerServices;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  public class ControlProgramParameterRedefinition : DORSANEXDomainObject
  {
    /// <summary>
    /// NotNullConstraint and both constructors' checks keep every redefinition tied to a parameter,
    /// and the private setter leaves no public way to move it.
    /// </summary>
    [Field]
    [NotNullConstraint]
    public ControlProgramParameter Parameter { get; private set; }

    /// <summary>
    /// Clear on target removal nulls this reference when the linked object is removed; the two
    /// references below behave the same way.
    /// </summary>
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public VersionOfControlProgramToParametersSetLink ControlProgramVersionLink { get; private set; }
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public SubprogramToParametersSetLink SubprogramLink { get; private set; }
    [Field]
    [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
    public Equipment WorkCenter { get; private set; }

    [Field]
    [Association(PairTo = nameof(ParameterThreshold.Redefinition), OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Deny)]
    public EntitySet<ParameterThreshold> Thresholds { get; private set; }

    [Field]
    public string TextValue { get; set; }

    /// <summary>
    /// Sets only ControlProgramVersionLink and leaves SubprogramLink null; the link argument itself
    /// is not checked, and workCenter defaults to null for no equipment.
    /// </summary>
    public ControlProgramParameterRedefinition(ControlProgramParameter parameter, VersionOfControlProgramToParametersSetLink controlProgramVersionParameterSetLink, Equipment workCenter = null) : this(Session.Current)
    {
      this.Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
      this.ControlProgramVersionLink = controlProgramVersionParameterSetLink;
      this.WorkCenter = workCenter;
    }

    /// <summary>
    /// Counterpart of the constructor above: sets only SubprogramLink and leaves
    /// ControlProgramVersionLink null.
    /// </summary>
    public ControlProgramParameterRedefinition(ControlProgramParameter parameter, SubprogramToParametersSetLink subprogramParameterSetLink, Equipment workCenter = null) : this(Session.Current)
    {
      this.Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
      this.SubprogramLink = subprogramParameterSetLink;
      this.WorkCenter = workCenter;
    }

    private ControlProgramParameterRedefinition(Session session) : base(session)
    { }
  }
}
