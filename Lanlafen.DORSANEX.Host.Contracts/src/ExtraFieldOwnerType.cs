/*
 * Three enums for extra fields: the kind of entity that owns a field, the field's state flags, and
 * the value type it holds.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum ExtraFieldOwnerType
{
    Undefined = 0,
    Brigade = 1,
    Position = 2,
    ShiftName = 3,
    ScheduleTemplate = 4,
    WorkCenterGroup = 5,
    StructureProfile = 6,
    MessageTemplate = 7,
    ValueRange = 8,
    DowntimeReason = 9,
    UnderproductionReason = 10,
    ProcessingType = 11,
    ExceedingTimeReason = 12,
    SuspendingSkippingOperationReason = 13,
    Product = 14,
    ProductVersion = 15,
    ProductType = 16,
    DowntimeReasonType = 17,
    ControlProgramType = 18,
    ControlProgram = 19,
    ControlProgramVersion = 20,
    Subprogram = 21,
    SubprogramVersion = 22,
    ControlProgramTag = 23,
    Technology = 24,
    TechnologyVersion = 25,
    ThreeDimensionalModel = 26,
    /// <summary>
    /// No member has value 27; the numbering skips from 26 to 28.
    /// </summary>
    ThresholdDescriptor = 28,
    ShiftBreakName = 29
}

/// <summary>
/// The state is a byte-sized bit set with one bit per member, so states combine, e.g. Added |
/// Required is 130. NotAssign (0) means no bits are set.
/// </summary>
[Flags]
public enum ExtraFieldState : byte
{
    NotAssign = 0,
    Disabled = 1,
    Added = 2,
    Suspecious = 4,
    AwaitForAddition = 8,
    
    /// <summary>
    /// @deprecated
    /// </summary>
    [Obsolete]
    AwaitForUpdate = 16,
    AwaitForDeletion = 32,
    Deleted = 64,
    Required = 128
}

public enum ExtraFieldType
{
    Undefined = 0,
    String = 1,
    Bool = 2,
    Int = 3,
    Long = 4,
    Decimal = 5,
    TimeSpan = 6,
    DateTime = 7,
}
