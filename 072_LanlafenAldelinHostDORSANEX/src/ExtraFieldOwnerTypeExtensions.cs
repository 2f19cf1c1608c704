using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Keeps three mappings for custom-field owners: enum to name, name to enum, and enum to CLR
  /// type. A new owner kind needs a case in all three switches, or its name and type lookups fall
  /// to the defaults.
  /// </summary>
  public static class ExtraFieldOwnerTypeExtensions
  {
    /// <summary>
    /// Returns the simple name of the entity class that owns the fields. ShiftDescriptor gives
    /// "ShiftName" and ValueDescriptor gives "ValueRange", so the enum member and the returned name
    /// do not always match.
    /// </summary>
    public static string GetOwnerName(this ExtraFieldOwnerType owner)
    {
      switch (owner)
      {
        case ExtraFieldOwnerType.BrigadeReference:
          return nameof(DORSANEX.ReferenceBookOfBrigade);
        case ExtraFieldOwnerType.Positions:
          return nameof(DORSANEX.ReferenceBookOfPositions);
        case ExtraFieldOwnerType.ShiftDescriptor:
          return nameof (DORSANEX.ShiftName);
        case ExtraFieldOwnerType.ShiftBreakDescriptor:
          return nameof (DORSANEX.ShiftBreakName);
        case ExtraFieldOwnerType.ScheduleTemplate:
          return nameof(DORSANEX.ScheduleTemplate);
        case ExtraFieldOwnerType.WorkingCenterGroup:
          return nameof(DORSANEX.ReferenceBookOfGroupOfWorkingCenters);
        case ExtraFieldOwnerType.StructureSelectorTemplate:
          return nameof(DORSANEX.StructureSelectorTemplate);
        case ExtraFieldOwnerType.MessageTemplate:
          return nameof(DORSANEX.MessageTemplate);
        case ExtraFieldOwnerType.ValueDescriptor:
          return nameof(DORSANEX.ValueRange);
        case ExtraFieldOwnerType.DowntimeReason:
          return nameof(DORSANEX.ReferenceBookReasonsOfDowntime);
        case ExtraFieldOwnerType.UnderproductionReason:
          return nameof(DORSANEX.UnderproductionReason);
        case ExtraFieldOwnerType.ControlProgramProcessingType:
          return nameof(DORSANEX.ReferenceBookOfControlProgramProcessingType);
        case ExtraFieldOwnerType.OvertimeReason:
          return nameof(DORSANEX.ReferenceBookReasonsOfOvertime);
        case ExtraFieldOwnerType.OperationRunSuspendReason:
          return nameof(DORSANEX.OperationRunSuspendReason);
        case ExtraFieldOwnerType.ReferenceBookOfProducts:
          return nameof(DORSANEX.ReferenceBookOfProducts);
        case ExtraFieldOwnerType.ProductVersion:
          return nameof(DORSANEX.ProductVersion);
        case ExtraFieldOwnerType.ReferenceBookOfProductType:
          return nameof(DORSANEX.ReferenceBookOfProductType);
        case ExtraFieldOwnerType.ReferenceBookOfDowntimeReasonType:
          return nameof(DORSANEX.ReferenceBookOfDowntimeReasonType);
        case ExtraFieldOwnerType.ReferenceBookOfControlProgramType:
          return nameof(DORSANEX.ReferenceBookOfControlProgramType);
        case ExtraFieldOwnerType.ReferenceBookOfControlPrograms:
          return nameof(DORSANEX.ReferenceBookOfControlPrograms);
        case ExtraFieldOwnerType.VersionOfControlProgram:
          return nameof(DORSANEX.VersionOfControlProgram);
        case ExtraFieldOwnerType.ReferenceBookOfSubprograms:
          return nameof(DORSANEX.ReferenceBookOfSubprograms);
        case ExtraFieldOwnerType.SubprogramVersion:
          return nameof(DORSANEX.SubprogramVersion);
        case ExtraFieldOwnerType.ReferenceBookOfControlProgramTag:
          return nameof(DORSANEX.ReferenceBookOfControlProgramTag);
        case ExtraFieldOwnerType.Technology:
          return nameof(DORSANEX.Technology);
        case ExtraFieldOwnerType.TechnologyVersion:
          return nameof(DORSANEX.TechnologyVersion);
        case ExtraFieldOwnerType.ReferenceBookOfThreeDModel:
          return nameof(DORSANEX.ReferenceBookOfThreeDModel);
        case ExtraFieldOwnerType.ThresholdDescriptor:
          return nameof(DORSANEX.ThresholdDescriptor);
        // Values with no case, such as a member no longer mapped, give this placeholder text.
        // GetOwnerType does not recognise it, so it does not round-trip.
        default:
          return "Deleted field owner";
      }
    }

    /// <summary>
    /// Inverse of GetOwnerName. Matching is an exact, case-sensitive string comparison.
    /// </summary>
    public static ExtraFieldOwnerType GetOwnerType(string extraFieldOwner)
    {
      switch (extraFieldOwner)
      {
        case nameof(DORSANEX.ReferenceBookOfBrigade):
          return ExtraFieldOwnerType.BrigadeReference;
        case nameof(DORSANEX.ReferenceBookOfPositions):
          return ExtraFieldOwnerType.Positions;
        // These two cases are literal strings where the others use nameof. A rename of ShiftName
        // or ShiftBreakName is not caught at compile time here, while GetOwnerName would follow
        // it.
        case "ShiftName":
          return ExtraFieldOwnerType.ShiftDescriptor;
        case "ShiftBreakName":
          return ExtraFieldOwnerType.ShiftBreakDescriptor;
        case nameof(DORSANEX.ScheduleTemplate):
          return ExtraFieldOwnerType.ScheduleTemplate;
        case nameof(DORSANEX.ReferenceBookOfGroupOfWorkingCenters):
          return ExtraFieldOwnerType.WorkingCenterGroup;
        case nameof(DORSANEX.StructureSelectorTemplate):
          return ExtraFieldOwnerType.StructureSelectorTemplate;
        case nameof(DORSANEX.MessageTemplate):
          return ExtraFieldOwnerType.MessageTemplate;
        case nameof(DORSANEX.ValueRange):
          return ExtraFieldOwnerType.ValueDescriptor;
        case nameof(DORSANEX.ReferenceBookReasonsOfDowntime):
          return ExtraFieldOwnerType.DowntimeReason;
        case nameof(DORSANEX.UnderproductionReason):
          return ExtraFieldOwnerType.UnderproductionReason;
        case nameof(DORSANEX.ReferenceBookOfControlProgramProcessingType):
          return ExtraFieldOwnerType.ControlProgramProcessingType;
        case nameof(DORSANEX.ReferenceBookReasonsOfOvertime):
          return ExtraFieldOwnerType.OvertimeReason;
        case nameof(DORSANEX.OperationRunSuspendReason):
          return ExtraFieldOwnerType.OperationRunSuspendReason;
        case nameof(DORSANEX.ReferenceBookOfProducts):
          return ExtraFieldOwnerType.ReferenceBookOfProducts;
        case nameof(DORSANEX.ProductVersion):
          return ExtraFieldOwnerType.ProductVersion;
        case nameof(DORSANEX.ReferenceBookOfProductType):
          return ExtraFieldOwnerType.ReferenceBookOfProductType;
        case nameof(DORSANEX.ReferenceBookOfDowntimeReasonType):
          return ExtraFieldOwnerType.ReferenceBookOfDowntimeReasonType;
        case nameof(DORSANEX.ReferenceBookOfControlProgramType):
          return ExtraFieldOwnerType.ReferenceBookOfControlProgramType;
        case nameof(DORSANEX.ReferenceBookOfControlPrograms):
          return ExtraFieldOwnerType.ReferenceBookOfControlPrograms;
        case nameof(DORSANEX.VersionOfControlProgram):
          return ExtraFieldOwnerType.VersionOfControlProgram;
        case nameof(DORSANEX.ReferenceBookOfSubprograms):
          return ExtraFieldOwnerType.ReferenceBookOfSubprograms;
        case nameof(DORSANEX.SubprogramVersion):
          return ExtraFieldOwnerType.SubprogramVersion;
        case nameof(DORSANEX.ReferenceBookOfControlProgramTag):
          return ExtraFieldOwnerType.ReferenceBookOfControlProgramTag;
        case nameof(DORSANEX.Technology):
          return ExtraFieldOwnerType.Technology;
        case nameof(DORSANEX.TechnologyVersion):
          return ExtraFieldOwnerType.TechnologyVersion;
        case nameof(DORSANEX.ReferenceBookOfThreeDModel):
          return ExtraFieldOwnerType.ReferenceBookOfThreeDModel;
        case nameof(DORSANEX.ThresholdDescriptor):
          return ExtraFieldOwnerType.ThresholdDescriptor;
        // Unknown or null names return the enum's default value, which cannot be told apart from a
        // real match on the member with value zero.
        default:
          return default;
      }
    }

    /// <summary>
    /// Gives the entity type for an owner kind, following the same cases as GetOwnerName. It
    /// returns null for unmapped values, so callers must check before reflecting on the result.
    /// </summary>
    public static Type GetOwnerObjectType(this ExtraFieldOwnerType extraFieldOwner)
    {
      switch (extraFieldOwner)
      {
        case ExtraFieldOwnerType.BrigadeReference:
          return typeof (ReferenceBookOfBrigade);
        case ExtraFieldOwnerType.Positions:
          return typeof (ReferenceBookOfPositions);
        case ExtraFieldOwnerType.ShiftDescriptor:
          return typeof (ShiftName);
        case ExtraFieldOwnerType.ShiftBreakDescriptor:
          return typeof (ShiftBreakName);
        case ExtraFieldOwnerType.ScheduleTemplate:
          return typeof (ScheduleTemplate);
        case ExtraFieldOwnerType.WorkingCenterGroup:
          return typeof (ReferenceBookOfGroupOfWorkingCenters);
        case ExtraFieldOwnerType.StructureSelectorTemplate:
          return typeof (StructureSelectorTemplate);
        case ExtraFieldOwnerType.MessageTemplate:
          return typeof (MessageTemplate);
        case ExtraFieldOwnerType.ValueDescriptor:
          return typeof (ValueRange);
        case ExtraFieldOwnerType.DowntimeReason:
          return typeof (ReferenceBookReasonsOfDowntime);
        case ExtraFieldOwnerType.UnderproductionReason:
          return typeof(UnderproductionReason);
        case ExtraFieldOwnerType.ControlProgramProcessingType:
          return typeof (ReferenceBookOfControlProgramProcessingType);
        case ExtraFieldOwnerType.OvertimeReason:
          return typeof (ReferenceBookReasonsOfOvertime);
        case ExtraFieldOwnerType.OperationRunSuspendReason:
          return typeof (OperationRunSuspendReason);
        case ExtraFieldOwnerType.ReferenceBookOfProducts:
          return typeof (ReferenceBookOfProducts);
        case ExtraFieldOwnerType.ProductVersion:
          return typeof (ProductVersion);
        case ExtraFieldOwnerType.ReferenceBookOfProductType:
          return typeof (ReferenceBookOfProductType);
        case ExtraFieldOwnerType.ReferenceBookOfDowntimeReasonType:
          return typeof (ReferenceBookOfDowntimeReasonType);
        case ExtraFieldOwnerType.ReferenceBookOfControlProgramType:
          return typeof (ReferenceBookOfControlProgramType);
        case ExtraFieldOwnerType.ReferenceBookOfControlPrograms:
          return typeof (ReferenceBookOfControlPrograms);
        case ExtraFieldOwnerType.VersionOfControlProgram:
          return typeof (VersionOfControlProgram);
        case ExtraFieldOwnerType.ReferenceBookOfSubprograms:
          return typeof (ReferenceBookOfSubprograms);
        case ExtraFieldOwnerType.SubprogramVersion:
          return typeof (SubprogramVersion);
        case ExtraFieldOwnerType.ReferenceBookOfControlProgramTag:
          return typeof (ReferenceBookOfControlProgramTag);
        case ExtraFieldOwnerType.Technology:
          return typeof (Technology);
        case ExtraFieldOwnerType.TechnologyVersion:
          return typeof (TechnologyVersion);
        case ExtraFieldOwnerType.ReferenceBookOfThreeDModel:
          return typeof (ReferenceBookOfThreeDModel);
        case ExtraFieldOwnerType.ThresholdDescriptor:
          return typeof (ThresholdDescriptor);
        default:
          return null;
      }
    }

    /// <summary>
    /// Resolves the owner from the simple name of T, so only types whose Name matches a case in
    /// GetOwnerType are recognised. Any other T gives the enum default.
    /// </summary>
    public static ExtraFieldOwnerType GetExtraFireldOwnerType<T>()
    {
      return GetOwnerType(typeof (T).Name);
    }
  }
}
