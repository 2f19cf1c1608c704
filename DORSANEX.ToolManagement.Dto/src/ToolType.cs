using DORSANEX.Core.Contracts;

namespace DORSANEX.ToolManagement.Dto;

/// <summary>
/// Unset, RFID (the ident read from the tool is its generated id), GeneratedID (the ident with
/// EquipmentToolData.ToolIdPrefix in front is its generated id) or OnlyToolId (the ident is kept as
/// text and names no tool).
/// </summary>
public enum ToolIdStrategyType
{
    Unset,
    RFID,
    GeneratedID,
    OnlyToolId
}

/// <summary>
/// The numbering is explicit and skips 1. Stored values depend on these numbers, so do not renumber
/// them.
/// </summary>
public enum ToolTypeKind
{
    Unknown = 0,
    Iso = 2,
    Gtc = 3,
    PhotoKit = 4,
    GtcClassesElectroTechnology = 5
}

/// <summary>
/// A tool type that also carries the file it was imported from.
/// </summary>
public class ImportedFromGTCToolType : ToolType
{
    public string? FileName { get; set; }

    public byte[]? FileBytes { get; set; }
}

/// <summary>
/// A tool type definition. GtcPackageId and MeasuringPresetId are null when no package or measuring
/// preset is linked.
/// </summary>
public class ToolType : IIdContainer
{
    public long Id { get; set; }

    public string? Name { get; set; }

    public DateTimeOffset CreationDate { get; set; }

    public string? Description { get; set; }

    public ToolTypeKind Kind { get; set; }

    public long? GtcPackageId { get; set; }

    public long? MeasuringPresetId { get; set; }
}

/// <summary>
/// A component property paired with its allowed codes, for editing.
/// </summary>
public class EditableProperty
{
    public ToolTypeComponentProperty? Property { get; set; }

    public IsoPropertyCode[]? Codes { get; set; }
}

/// <summary>
/// A part of a tool type. Order sets its position among the components of the same type.
/// </summary>
public class ToolTypeComponent : IIdContainer
{
    public long Id { get; set; }

    public int Order { get; set; }

    public string? Code { get; set; }

    public long ToolTypeId { get; set; }

    public string? DisplayName { get; set; }

    public string? Description { get; set; }
}

/// <summary>
/// A file attached to a component. Order sets its position among that component's files.
/// </summary>
public class ToolTypeComponentFile : IIdContainer
{
    public long Id { get; set; }

    public long ToolTypeComponentId { get; set; }

    public int Order { get; set; }

    public long FileStorageId { get; set; }
}

/// <summary>
/// The value of one classification property on a component, stored as text whatever its Measure is.
/// </summary>
public class ToolTypeComponentProperty : IIdContainer
{
    public long Id { get; set; }

    public long ToolTypeComponentId { get; set; }

    public string? BSU { get; set; }

    public string? Symbol { get; set; }

    public string? DisplayName { get; set; }

    public string? Measure { get; set; }

    public string? Value { get; set; }
}
