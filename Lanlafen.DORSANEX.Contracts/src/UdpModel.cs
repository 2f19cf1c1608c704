/*
 * Plain data classes that describe OPC UA device configuration: read rules, device availability
 * checks, per-channel program download and upload, and user identity. They are shaped for
 * System.Xml.Serialization. XmlType names each class's schema type, XmlElement sets child element
 * names, and properties without it use the property name. Several classes hold one property per
 * alternative strategy, and since null reference properties are omitted when writing, the XML
 * written from them contains only the alternatives that are set.
 */
using System;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// XmlType sets the schema type name, not the element name; each element is named by the property
/// that holds it.
/// </summary>
[XmlType("opcUaMethodInputArgument")]
public class XmlMethodInputArgument
{
    [XmlElement("InputId")]
    public string InputId { get; set; }

    [XmlElement("InputSource")]
    public string InputSource { get; set; }
}

[XmlType("opcUaNodeConfigExtension")]
public class XmlNodeConfigExtension
{
    [XmlElement("FromNode")]
    public XmlStaticNode FromNode { get; set; }
}

[XmlType("deviceAvailability")]
public class XmlOpcUaDeviceAvailability
{
    [XmlElement("ByScript")]
    public XmlOpcUaDeviceAvailabilityByScript? ByScript { get; set; }

    [XmlElement("ByStateMachine")]
    public XmlOpcUaDeviceAvailabilityByStateMachine? ByStateMachine { get; set; }
}

[XmlType("deviceAvailabilityByScript")]
public class XmlOpcUaDeviceAvailabilityByScript
{
    [XmlElement("content")]
    public string? Content { get; set; }
}

[XmlType("deviceAvailabilityByStateMachine")]
public class XmlOpcUaDeviceAvailabilityByStateMachine
{
    [XmlElement("target")]
    public XmlNodeConfigExtension Target { get; set; }

    /// <summary>
    /// The enum is written as the member's name in text.
    /// </summary>
    [XmlElement("expectedType")]
    public DeviceAvailabilityByStateMachineType ExpectedResultType { get; set; }

    /// <summary>
    /// XmlElement on an array writes each entry as a sibling expected element with no wrapper
    /// element; the property defaults to an empty array rather than null.
    /// </summary>
    [XmlElement("expected")]
    public string[] ExpectedResults { get; set; } = Array.Empty<string>();
}

/// <summary>
/// Empty marker type: its element carries no data, and only its presence matters.
/// </summary>
[XmlType("opcUaReadAsComplexTypeRule")]
public class XmlOpcUaReadAsComplexTypeRule
{
}

[XmlType("opcUaReadByScriptRule")]
public class XmlOpcUaReadByScriptRule
{
    [XmlElement("name")]
    public string Name { get; set; }

    [XmlElement("content")]
    public XmlCSharpScript Content { get; set; }
}

[XmlType("opcUaReadBySubscriptionRule")]
public class XmlOpcUaReadBySubscriptionRule
{
}

[XmlType("opcUaReadRule")]
public class XmlOpcUaReadRule
{
    /// <summary>
    /// No XmlElement attributes here, so Id, BySubscription, ByScript, AsComplexType and Skip are
    /// written under their property names.
    /// </summary>
    public int? Id { get; set; }

    public XmlOpcUaReadBySubscriptionRule BySubscription { get; set; }

    public XmlOpcUaReadByScriptRule ByScript { get; set; }

    public XmlOpcUaReadAsComplexTypeRule AsComplexType { get; set; }

    public XmlOpcUaReadSkipRule Skip { get; set; }
}

[XmlType("opcUaReadSkipRule")]
public class XmlOpcUaReadSkipRule
{
}

[XmlType("opcUaExtension")]
public class XmlOpcUaSnapshotExtension
{
    /// <summary>
    /// XmlArray with XmlArrayItem wraps the list in a readRules element holding one readRule
    /// element per entry.
    /// </summary>
    [XmlArray("readRules")]
    [XmlArrayItem(ElementName = "readRule", Type = typeof(XmlOpcUaReadRule))]
    public XmlOpcUaReadRule[] ReadRules { get; set; }
}

[XmlType("opcUaSnapshotItemExtension")]
public class XmlOpcUaSnapshotItemExtension
{
    [XmlArray("readRules")]
    [XmlArrayItem(ElementName = "readRule", Type = typeof(XmlOpcUaReadRule))]
    public XmlOpcUaReadRule[] ReadRules { get; set; }
}

[XmlType("opcUaProgramDownload")]
public class XmlProgramDownload
{
    /// <summary>
    /// Without attributes, the array is wrapped in an element named PerChannel.
    /// </summary>
    public XmlProgramDownloadPerChannel[] PerChannel { get; set; }
}

[XmlType("opcUaProgramDownloadConfigExtension")]
public class XmlProgramDownloadConfigExtension
{
    [XmlElement("ByScript")]
    public XmlProgramDownloadByScriptConfig ByScript { get; set; }

    /// <summary>
    /// The element name is spelled ByTemporartyFileTransfer, and XML documents must use that exact
    /// spelling to bind to this property.
    /// </summary>
    [XmlElement("ByTemporartyFileTransfer")]
    public XmlProgramDownloadByTemporaryFileTransfer ByTemporartyFileTransfer { get; set; }

    [XmlElement("ByDorsanexTransport")]
    public XmlProgramDownloadByDorsanexTransport ByDorsanexTransport { get; set; }

    [XmlElement("ByStateMachine")]
    public XmlProgramDownloadByStateMachine ByStateMachine { get; set; }
}

[XmlType("opcUaProgramDownloadPerChannel")]
public class XmlProgramDownloadPerChannel
{
    /// <summary>
    /// Nullable, so a missing Channel element leaves it null instead of 0.
    /// </summary>
    [XmlElement("Channel")]
    public int? Channel { get; set; }

    [XmlElement("Config")]
    public XmlProgramDownloadConfigExtension Config { get; set; }
}

[XmlType("opcUaProgramDownloadByScriptConfig")]
public class XmlProgramDownloadByScriptConfig
{
    [XmlElement("content")]
    public XmlCSharpScript Content { get; set; }
}

[XmlType("opcUaProgramDownloadByTemporaryFileTransfer")]
public class XmlProgramDownloadByTemporaryFileTransfer
{
    [XmlElement("targetNode")]
    public string TargetNode { get; set; }
}

[XmlType("opcUaProgramDownloadByDorsanexTransport")]
public class XmlProgramDownloadByDorsanexTransport
{
    [XmlElement("targetNode")]
    public string TargetNode { get; set; }
}

[XmlType("opcUaProgramDownloadByStateMachine")]
public class XmlProgramDownloadByStateMachine
{
    [XmlElement("StartingMethod")]
    public XmlStateMachineStartingMethod StartingMethod { get; set; }

    [XmlElement("StateSource")]
    public XmlStateMachineStateSource StateSource { get; set; }

    [XmlElement("FileSource")]
    public XmlStateMachineFileSource FileSource { get; set; }

    [XmlElement("CompletingMethod")]
    public XmlStateMachineCompletingMethod CompletingMethod { get; set; }

    [XmlElement("ErrorDetailSource")]
    public XmlStateMachineErrorDetailSource ErrorDetailSource { get; set; }
}

[XmlType("opcUaProgramUpload")]
public class XmlProgramUpload
{
    public XmlProgramUploadPerChannel[] PerChannel { get; set; }
}

[XmlType("opcUaUserIdentity")]
public class XmlOpcUaUserIdentity
{
    /// <summary>
    /// One property per identity kind, each serialized as its own named child element.
    /// </summary>
    [XmlElement("UserNameIdentity")]
    public XmlUserNameIdentity UserNameIdentity { get; set; }

    [XmlElement("AnonymousIdentity")]
    public XmlAnonymousIdentity AnonymousIdentity { get; set; }
}

[XmlType("opcUaAnonymousIdentity")]
public class XmlAnonymousIdentity
{
    [XmlElement("PolicyId")]
    public string PolicyId { get; set; }
}
