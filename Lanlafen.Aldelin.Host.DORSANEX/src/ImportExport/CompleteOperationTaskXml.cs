/*
 * Describes the XML task that completes an operation, naming it by identifier and carrying its end
 * time as an attribute string that EndTime converts through XmlDateTimeOffsetHelper.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlRoot("completeOperation", Namespace = "http://x-tensive.com/dorsanex/task")]
public class CompleteOperationTaskXml : XmlTaskBase
{
    [XmlAttribute("operationIdentifier")]
    public string ExternalIdentifier { get; set; }

    [XmlAttribute("endTime")]
    public string EndTimeString { get; set; }

    /// <summary>
    /// The serializer ignores this property, so the end time is written only once, as
    /// EndTimeString.
    /// </summary>
    [XmlIgnore]
    public DateTimeOffset EndTime
    {
        get => XmlDateTimeOffsetHelper.Deserialize(EndTimeString);
        set => EndTimeString = XmlDateTimeOffsetHelper.Serialize(value);
    }
}
