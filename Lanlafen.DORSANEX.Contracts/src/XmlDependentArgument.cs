using System;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Contains information about dependent argument.
/// </summary>
[XmlType("dependentArgument")]
public class XmlDependentArgument
{
    /// <summary>
    /// The name of the argument.
    /// </summary>
    [XmlAttribute("name")]
    public string Name { get; set; }

    /// <summary>
    /// The constant or not.
    /// </summary>
    [XmlAttribute("isConstant")]
    public bool IsConstant { get; set; }

    /// <summary>
    /// Constant value
    /// </summary>
    [XmlAttribute("constantValue")]
    public string ConstantValue { get; set; }

    /// <summary>
    /// Type of value.
    /// </summary>
    [XmlAttribute("valueType")]
    public TypedValueTypeInfo ValueType { get; set; }

    /// <summary>
    /// Identifier of the snapshot
    /// </summary>
    [XmlAttribute("snapshotIdentifier")]
    public Guid SnapshotIdentifier { get; set; }

    /// <summary>
    /// Name of the snapshot item
    /// </summary>
    [XmlAttribute("snapshotItemName")]
    public string SnapshotItemName { get; set; }
}
