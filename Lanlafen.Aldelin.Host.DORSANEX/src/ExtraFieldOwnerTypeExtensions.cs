/*
 * Translates between the ExtraFieldOwnerType enum, a string owner name and the CLR type of the
 * owning object, using three parallel switches. GetOwnerName and GetOwnerType are inverses for
 * every listed value, and GetOwnerObjectType returns a type whose Name equals that same string.
 * GetExtraFireldOwnerType reaches the enum from a type argument by passing its simple type name
 * through GetOwnerType. A new enum member must get a case in all three switches, or it falls into
 * their defaults: "Deleted field owner", the enum's default value, or null.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class ExtraFieldOwnerTypeExtensions
  {
    /// <summary>
    /// Produces the stored owner string for an enum value; nameof yields only the last identifier,
    /// so nameof(DORSANEX.ReferenceBookOfBrigade) gives "ReferenceBookOfBrigade", which is the
    /// exact string GetOwnerType matches.
    /// </summary>
    public static string GetOwnerName(this ExtraFieldOwnerType owner)
    {
      switch (owner)
      {
        case ExtraFieldOwnerType.Brigade:
          return nameof(DORSANEX.ReferenceBookOfBrigade);
        case ExtraFieldOwnerType.Position:
          return nameof(DORSANEX.ReferenceBookOfPositions);
        // ShiftName and ShiftBreakName keep the enum member name as their string, unlike most
        // entries, which map to a ReferenceBookOf... name.
        case ExtraFieldOwnerType.ShiftName:
          return nameof (DORSANEX.ShiftName);
        case ExtraFieldOwnerType.ShiftBreakName:
          return nameof (DORSANEX.ShiftBreakName);
        case ExtraFieldOwnerType.ScheduleTemplate:
          return nameof(DORSANEX.ScheduleTemplate);
        case ExtraFieldOwnerType.WorkCenterGroup:
          return nameof(DORSANEX.ReferenceBookOfGroupOfWorkingCenters);
        case ExtraFieldOwnerType.StructureProfile:
          return nameof(DORSANEX.StructureSelectorTemplate);
        case ExtraFieldOwnerType.MessageTemplate:
          return nameof(DORSANEX.MessageTemplate);
        case ExtraFieldOwnerType.ValueRange:
          return nameof(DORSANEX.ValueRange);
        case ExtraFieldOwnerType.DowntimeReason:
          return nameof(DORSANEX.ReferenceBookReasonsOfDowntime);
        case ExtraFieldOwnerType.UnderproductionReason:
          return nameof(DORSANEX.UnderproductionReason);
        case ExtraFieldOwnerType.ProcessingType:
          return nameof(DORSANEX.ReferenceBookOfControlProgramProcessingType);
        case ExtraFieldOwnerType.ExceedingTimeReason:
          return nameof(DORSANEX.ReferenceBookReasonsOfOvertime);
        case ExtraFieldOwnerType.SuspendingSkippingOperationReason:
          return nameof(DORSANEX.OperationRunSuspendReason);
        case ExtraFieldOwnerType.Product:
          return nameof(DORSANEX.ReferenceBookOfProducts);
        case ExtraFieldOwnerType.ProductVersion:
          return nameof(DORSANEX.ProductVersion);
        case ExtraFieldOwnerType.ProductType:
          return nameof(DORSANEX.ReferenceBookOfProductType);
        case ExtraFieldOwnerType.DowntimeReasonType:
          return nameof(DORSANEX.ReferenceBookOfDowntimeReasonType);
        case ExtraFieldOwnerType.ControlProgramType:
          return nameof(DORSANEX.ReferenceBookOfControlProgramType);
        case ExtraFieldOwnerType.ControlProgram:
          return nameof(DORSANEX.ReferenceBookOfControlPrograms);
        case ExtraFieldOwnerType.ControlProgramVersion:
          return nameof(DORSANEX.VersionOfControlProgram);
        case ExtraFieldOwnerType.Subprogram:
          return nameof(DORSANEX.ReferenceBookOfSubprograms);
        case ExtraFieldOwnerType.SubprogramVersion:
          return nameof(DORSANEX.SubprogramVersion);
        case ExtraFieldOwnerType.ControlProgramTag:
          return nameof(DORSANEX.ReferenceBookOfControlProgramTag);
        case ExtraFieldOwnerType.Technology:
          return nameof(DORSANEX.Technology);
        case ExtraFieldOwnerType.TechnologyVersion:
          return nameof(DORSANEX.TechnologyVersion);
        case ExtraFieldOwnerType.ThreeDimensionalModel:
          return nameof(DORSANEX.ReferenceBookOfThreeDModel);
        case ExtraFieldOwnerType.ThresholdDescriptor:
          return nameof(DORSANEX.ThresholdDescriptor);
        // Any value without a case, including an undefined numeric cast, gets this text;
        // GetOwnerType does not recognise it, so a round trip ends at the enum's default value.
        default:
          return "Deleted field owner";
      }
    }

    /// <summary>
    /// Reverses GetOwnerName by exact, case-sensitive string comparison: "ReferenceBookOfBrigade"
    /// gives Brigade, while "referencebookofbrigade" matches no case.
    /// </summary>
    public static ExtraFieldOwnerType GetOwnerType(this string extraFieldOwner)
    {
      switch (extraFieldOwner)
      {
        case nameof(DORSANEX.ReferenceBookOfBrigade):
          return ExtraFieldOwnerType.Brigade;
        case nameof(DORSANEX.ReferenceBookOfPositions):
          return ExtraFieldOwnerType.Position;
        // These literals equal what nameof(DORSANEX.ShiftName) and nameof(DORSANEX.ShiftBreakName)
        // produce, so they stay symmetric with GetOwnerName; renaming those types would leave
        // these literals unchanged.
        case "ShiftName":
          return ExtraFieldOwnerType.ShiftName;
        case "ShiftBreakName":
          return ExtraFieldOwnerType.ShiftBreakName;
        case nameof(DORSANEX.ScheduleTemplate):
          return ExtraFieldOwnerType.ScheduleTemplate;
        case nameof(DORSANEX.ReferenceBookOfGroupOfWorkingCenters):
          return ExtraFieldOwnerType.WorkCenterGroup;
        case nameof(DORSANEX.StructureSelectorTemplate):
          return ExtraFieldOwnerType.StructureProfile;
        case nameof(DORSANEX.MessageTemplate):
          return ExtraFieldOwnerType.MessageTemplate;
        case nameof(DORSANEX.ValueRange):
          return ExtraFieldOwnerType.ValueRange;
        case nameof(DORSANEX.ReferenceBookReasonsOfDowntime):
          return ExtraFieldOwnerType.DowntimeReason;
        case nameof(DORSANEX.UnderproductionReason):
          return ExtraFieldOwnerType.UnderproductionReason;
        case nameof(DORSANEX.ReferenceBookOfControlProgramProcessingType):
          return ExtraFieldOwnerType.ProcessingType;
        case nameof(DORSANEX.ReferenceBookReasonsOfOvertime):
          return ExtraFieldOwnerType.ExceedingTimeReason;
        case nameof(DORSANEX.OperationRunSuspendReason):
          return ExtraFieldOwnerType.SuspendingSkippingOperationReason;
        case nameof(DORSANEX.ReferenceBookOfProducts):
          return ExtraFieldOwnerType.Product;
        case nameof(DORSANEX.ProductVersion):
          return ExtraFieldOwnerType.ProductVersion;
        case nameof(DORSANEX.ReferenceBookOfProductType):
          return ExtraFieldOwnerType.ProductType;
        case nameof(DORSANEX.ReferenceBookOfDowntimeReasonType):
          return ExtraFieldOwnerType.DowntimeReasonType;
        case nameof(DORSANEX.ReferenceBookOfControlProgramType):
          return ExtraFieldOwnerType.ControlProgramType;
        case nameof(DORSANEX.ReferenceBookOfControlPrograms):
          return ExtraFieldOwnerType.ControlProgram;
        case nameof(DORSANEX.VersionOfControlProgram):
          return ExtraFieldOwnerType.ControlProgramVersion;
        case nameof(DORSANEX.ReferenceBookOfSubprograms):
          return ExtraFieldOwnerType.Subprogram;
        case nameof(DORSANEX.SubprogramVersion):
          return ExtraFieldOwnerType.SubprogramVersion;
        case nameof(DORSANEX.ReferenceBookOfControlProgramTag):
          return ExtraFieldOwnerType.ControlProgramTag;
        case nameof(DORSANEX.Technology):
          return ExtraFieldOwnerType.Technology;
        case nameof(DORSANEX.TechnologyVersion):
          return ExtraFieldOwnerType.TechnologyVersion;
        case nameof(DORSANEX.ReferenceBookOfThreeDModel):
          return ExtraFieldOwnerType.ThreeDimensionalModel;
        case nameof(DORSANEX.ThresholdDescriptor):
          return ExtraFieldOwnerType.ThresholdDescriptor;
        // A null string, an unknown name or "Deleted field owner" all return
        // default(ExtraFieldOwnerType), the enum's zero value, so a caller cannot tell an
        // unmatched string from whichever member has value zero.
        default:
          return default;
      }
    }

    /// <summary>
    /// Returns the object type behind each owner; its Type.Name is the same string GetOwnerName
    /// returns, so typeof(X).Name fed back into GetOwnerType gives the original value.
    /// </summary>
    public static Type GetOwnerObjectType(this ExtraFieldOwnerType extraFieldOwner)
    {
      switch (extraFieldOwner)
      {
        case ExtraFieldOwnerType.Brigade:
          return typeof (ReferenceBookOfBrigade);
        case ExtraFieldOwnerType.Position:
          return typeof (ReferenceBookOfPositions);
        case ExtraFieldOwnerType.ShiftName:
          return typeof (ShiftName);
        case ExtraFieldOwnerType.ShiftBreakName:
          return typeof (ShiftBreakName);
        case ExtraFieldOwnerType.ScheduleTemplate:
          return typeof (ScheduleTemplate);
        case ExtraFieldOwnerType.WorkCenterGroup:
          return typeof (ReferenceBookOfGroupOfWorkingCenters);
        case ExtraFieldOwnerType.StructureProfile:
          return typeof (StructureSelectorTemplate);
        case ExtraFieldOwnerType.MessageTemplate:
          return typeof (MessageTemplate);
        case ExtraFieldOwnerType.ValueRange:
          return typeof (ValueRange);
        case ExtraFieldOwnerType.DowntimeReason:
          return typeof (ReferenceBookReasonsOfDowntime);
        case ExtraFieldOwnerType.UnderproductionReason:
          return typeof(UnderproductionReason);
        case ExtraFieldOwnerType.ProcessingType:
          return typeof (ReferenceBookOfControlProgramProcessingType);
        case ExtraFieldOwnerType.ExceedingTimeReason:
          return typeof (ReferenceBookReasonsOfOvertime);
        case ExtraFieldOwnerType.SuspendingSkippingOperationReason:
          return typeof (OperationRunSuspendReason);
        case ExtraFieldOwnerType.Product:
          return typeof (ReferenceBookOfProducts);
        case ExtraFieldOwnerType.ProductVersion:
          return typeof (ProductVersion);
        case ExtraFieldOwnerType.ProductType:
          return typeof (ReferenceBookOfProductType);
        case ExtraFieldOwnerType.DowntimeReasonType:
          return typeof (ReferenceBookOfDowntimeReasonType);
        case ExtraFieldOwnerType.ControlProgramType:
          return typeof (ReferenceBookOfControlProgramType);
        case ExtraFieldOwnerType.ControlProgram:
          return typeof (ReferenceBookOfControlPrograms);
        case ExtraFieldOwnerType.ControlProgramVersion:
          return typeof (VersionOfControlProgram);
        case ExtraFieldOwnerType.Subprogram:
          return typeof (ReferenceBookOfSubprograms);
        case ExtraFieldOwnerType.SubprogramVersion:
          return typeof (SubprogramVersion);
        case ExtraFieldOwnerType.ControlProgramTag:
          return typeof (ReferenceBookOfControlProgramTag);
        case ExtraFieldOwnerType.Technology:
          return typeof (Technology);
        case ExtraFieldOwnerType.TechnologyVersion:
          return typeof (TechnologyVersion);
        case ExtraFieldOwnerType.ThreeDimensionalModel:
          return typeof (ReferenceBookOfThreeDModel);
        case ExtraFieldOwnerType.ThresholdDescriptor:
          return typeof (ThresholdDescriptor);
        // Null here lets callers detect an owner with no mapped type; dereferencing the result
        // without a check would throw.
        default:
          return null;
      }
    }

    /// <summary>
    /// Matches only on the simple type name without its namespace, so any type named
    /// ReferenceBookOfPositions gives Position, and an unlisted T gives the enum's default value.
    /// </summary>
    public static ExtraFieldOwnerType GetExtraFireldOwnerType<T>()
    {
      return GetOwnerType(typeof (T).Name);
    }
  }
}
