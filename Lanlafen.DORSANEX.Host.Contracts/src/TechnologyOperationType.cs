#pragma warning disable 1591

using System.Runtime.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts;

/// <summary>
/// The numeric values run in the order of the operation stages and are serialized as members.
/// </summary>
[DataContract]
public enum TechnologyOperationType
{
    [EnumMember]
    Prepare = 0,

    [EnumMember]
    PreparePiece = 1,

    [EnumMember]
    MainPiece = 2,

    [EnumMember]
    FinalPiece = 3,

    [EnumMember]
    Final = 4,

    [EnumMember]
    NCProgram = 5,

    [EnumMember]
    Text = 6,

    [EnumMember]
    DataInputTechnologyOperation = 7,

    [EnumMember]
    QualityControl = 8,

    [EnumMember]
    Movement = 9,

    [EnumMember]
    LeafCycle = 10,

    [EnumMember]
    AssemblingCycle = 11,

    [EnumMember]
    VersionDescription = 12,

    /// <summary>
    /// Operation, LabWork and Extra are the older model's operation kinds that TechnologyVersionValidator's
    /// table of allowed sequences still names (its Checking is QualityControl).
    /// </summary>
    [EnumMember]
    Operation = 13,

    [EnumMember]
    LabWork = 14,

    [EnumMember]
    Extra = 15,
}
