/*
 * Records one validation of an indicator on a driver channel: a start, an optional end, an
 * optional threshold value, and optional links to program, subprogram, threshold, indicator,
 * version and parameter entities. Unlike the other record types here, every setter and the
 * constructor are public. Callers therefore build the record by assigning properties after
 * construction, not through constructor arguments. Every reference uses the same removal rules:
 * removing the referenced entity deletes this record, and removing this record only clears its own
 * references.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;

using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [HierarchyRoot]
  [Title(nameof(Resources.title_indicatorValidationRecord))]
  [EntityType]
  public sealed class IndicatorValidationRecord : JournalBase
  {
    [Field]
    [Title(nameof(Resources.title_driverIdentifier))]
    public Guid DriverIdentifier
    {
      get => GetFieldValue<Guid>(nameof(DriverIdentifier));
      set => SetFieldValue(nameof(DriverIdentifier), value);
    }

    [Field]
    [Title(nameof(Resources.title_channel))]
    public int Channel
    {
      get => GetFieldValue<int>(nameof(Channel));
      set => SetFieldValue(nameof(Channel), value);
    }

    /// <summary>
    /// StartDate is a non-nullable DateTimeOffset, and its Field attribute does not set Nullable,
    /// unlike EndDate and every reference, so the record always carries a start value.
    /// </summary>
    [Field]
    [Title(nameof(Resources.title_startDate))]
    public DateTimeOffset StartDate
    {
      get => GetFieldValue<DateTimeOffset>(nameof(StartDate));
      set => SetFieldValue(nameof(StartDate), value);
    }

    [Field(Nullable = true)]
    [Title(nameof(Resources.title_endDate))]
    public DateTimeOffset? EndDate
    {
      get => GetFieldValue<DateTimeOffset?>(nameof(EndDate));
      set => SetFieldValue(nameof(EndDate), value);
    }

    /// <summary>
    /// Deleting the program record deletes this record; deleting this record leaves the program
    /// record.
    /// </summary>
    [Field(Nullable = true)]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
    public ProcessingProgramRecord ProgramRecord
    {
      get => GetFieldValue<ProcessingProgramRecord>(nameof(ProgramRecord));
      set => SetFieldValue(nameof(ProgramRecord), value);
    }

    /// <summary>
    /// SubprogramRecord and Subprogram are separate fields of different types, a SubProgramRecord
    /// and a ReferenceBookOfSubprograms. Both are nullable, so either may be set without the other.
    /// </summary>
    [Field(Nullable = true)]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
    public SubProgramRecord SubprogramRecord
    {
      get => GetFieldValue<SubProgramRecord>(nameof(SubprogramRecord));
      set => SetFieldValue(nameof(SubprogramRecord), value);
    }

    /// <summary>
    /// Precision and scale come from DomainConstants rather than from literals, so this column
    /// follows those shared limits.
    /// </summary>
    [Field(Nullable = true, Precision = DomainConstants.DecimalPrecision, Scale = DomainConstants.DecimalScale)]
    [Title(nameof(Resources.title_thresholdValue))]
    public decimal? ThresholdValue
    {
      get => GetFieldValue<decimal?>(nameof(ThresholdValue));
      set => SetFieldValue(nameof(ThresholdValue), value);
    }

    /// <summary>
    /// Same cascade as the other references; deleting a shared descriptor or indicator
    /// removes every validation record that points to it.
    /// </summary>
    [Field(Nullable = true)]
    [Title(nameof(Resources.title_thresholdDescriptor))]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
    public ThresholdDescriptor ThresholdDescriptor
    {
      get => GetFieldValue<ThresholdDescriptor>(nameof(ThresholdDescriptor));
      set => SetFieldValue(nameof(ThresholdDescriptor), value);
    }

    [Field(Nullable = true)]
    [Title(nameof(Resources.title_indicator))]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
    public Indicator Indicator
    {
      get => GetFieldValue<Indicator>(nameof(Indicator));
      set => SetFieldValue(nameof(Indicator), value);
    }

    /// <summary>
    /// Counting the fields above and below, this type has seven cascading references, and removing
    /// any one of the linked entities deletes this validation record.
    /// </summary>
    [Field(Nullable = true)]
    [Title(nameof(Resources.title_versionOfControlProgram))]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
    public VersionOfControlProgram ControlProgramVersion
    {
      get => GetFieldValue<VersionOfControlProgram>(nameof(ControlProgramVersion));
      set => SetFieldValue(nameof(ControlProgramVersion), value);
    }

    [Field(Nullable = true)]
    [Title(nameof(Resources.title_subProgram))]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
    public ReferenceBookOfSubprograms Subprogram
    {
      get => GetFieldValue<ReferenceBookOfSubprograms>(nameof(Subprogram));
      set => SetFieldValue(nameof(Subprogram), value);
    }

    [Field(Nullable = true)]
    [Title(nameof(Resources.title_parameter))]
    [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
    public ControlProgramParameter Parameter
    {
      get => GetFieldValue<ControlProgramParameter>(nameof(Parameter));
      set => SetFieldValue(nameof(Parameter), value);
    }

    /// <summary>
    /// This sets no fields; the caller assigns them afterwards through the public setters.
    /// </summary>
    public IndicatorValidationRecord()
      : base()
    {
    }
  }
}
