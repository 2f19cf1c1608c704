/*
 * Holds the driver-specific settings of one snapshot as XML elements, and is subclassed for Mazak
 * snapshots. XmlSerializer finds the ShouldSerialize methods by their name pattern and calls them
 * before writing, so zero values and empty argument lists produce no element. The
 * JsonInheritanceConverter and KnownType attributes let serializers other than XmlSerializer
 * recognise the Mazak subtype.
 */
using System.Linq;
using System.Xml.Serialization;
using ComponentModel = System.ComponentModel;
using NJsonSchema.NewtonsoftJson.Converters;
using Newtonsoft.Json;
namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Contains additional information about snapshot specific driver.
/// </summary>
[XmlType("snapshotConfiguration")]
[JsonConverter(typeof(JsonInheritanceConverter))]
[System.Runtime.Serialization.KnownType(typeof(XmlMazakSnapshotExtension))]
public class XmlSnapshotExtention
{
    [XmlElement("readPeriod")] public XmlTimeSpan ReadPeriod { get; set; }

    [XmlElement("readTimeout")] public XmlTimeSpan ReadTimeout { get; set; }

    [XmlElement("presetName")] public string PresetName { get; set; }

    [XmlElement("readType")] public SiemensOperateSnapshotReadType ReadType { get; set; }

    [XmlElement("updateRate")] public int UpdateRate { get; set; }

    /// <summary>
    /// Determines whether the <see cref="UpdateRate"/> should be serialized.
    /// </summary>
    [ComponentModel::Browsable(false)]
    [ComponentModel::EditorBrowsable(ComponentModel::EditorBrowsableState.Never)]
    public bool ShouldSerializeUpdateRate()
    {
        // A zero rate is omitted, and on reading back the property keeps its default of zero; for
        // example, UpdateRate 0 writes no updateRate element.
        return UpdateRate != 0;
    }

    [XmlElement("processNumber")] public short ProcessNumber { get; set; }

    /// <summary>
    /// Determines whether the <see cref="ProcessNumber"/> should be serialized.
    /// </summary>
    [ComponentModel::Browsable(false)]
    [ComponentModel::EditorBrowsable(ComponentModel::EditorBrowsableState.Never)]
    public bool ShouldSerializeProcessNumber()
    {
        // Same rule as UpdateRate: ProcessNumber 0 writes no processNumber element and reads back
        // as 0.
        return ProcessNumber != 0;
    }
    
    [XmlArray("snapshotItemDescriptors")]
    [XmlArrayItem(typeof(XmlSnapshotItemDescriptor), ElementName = "snapshotItemDescriptor")]
    public XmlSnapshotItemDescriptor[] Items { get; set; }
    
    [XmlArray("dependentArguments")]
    [XmlArrayItem(typeof(XmlDependentArgument), ElementName = "dependentArgument")]
    public XmlDependentArgument[] DependentArguments { get; set; }

    /// <summary>
    /// Determines whether the arguments should be serialized.
    /// </summary>
    [ComponentModel::Browsable(false)]
    [ComponentModel::EditorBrowsable(ComponentModel::EditorBrowsableState.Never)]
    public bool ShouldSerializeDependentArguments()
    {
        // Both null and a zero-length array suppress the dependentArguments element, so either one
        // reads back as null.
        return DependentArguments != null &&
               DependentArguments.Any();
    }

    [XmlElement("minRefreshPeriod")] public XmlTimeSpan MinRefreshPeriod { get; set; }
    
    [XmlElement("maxRefreshPeriod")] public XmlTimeSpan MaxRefreshPeriod { get; set; }
    
    [XmlElement("opcUaExtension")] public XmlOpcUaSnapshotExtension OpcUaExtension { get; set; }
}
