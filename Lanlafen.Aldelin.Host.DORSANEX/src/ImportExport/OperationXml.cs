/*
 * Abstract base for the operation element shared by maintenance and production operations in XML
 * tasks. Times are carried as attribute strings. Each nullable DateTimeOffset property converts
 * through XmlDateTimeOffsetHelper on every get and set, so the string is the only stored value.
 * Media file paths, document links and tags start empty, so an element absent from the XML leaves
 * them empty rather than null. File contents are kept beside the paths in a dictionary that the
 * serializer ignores.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport
{
    /// <summary>
    /// XmlInclude registers both subclasses, so the serializer can handle the concrete types
    /// wherever this abstract type appears.
    /// </summary>
    [XmlType("operation")]
    [XmlInclude(typeof(ProductionOperationXml))]
    [XmlInclude(typeof(MaintenanceOperationXml))]
    public abstract class OperationXml: IMediaFilesContainerXml
    {
        [XmlAttribute("identifier")]
        public string Identifier { get; set; }

        [XmlAttribute("status")]
        public JobStatus Status { get; set; }

        [XmlAttribute("scheduledStartTime")]
        public string ScheduledStartTimeString { get; set; }

        [XmlAttribute("scheduledEndTime")]
        public string ScheduledEndTimeString { get; set; }

        [XmlAttribute("actualStartTime")]
        public string ActualStartTimeString { get; set; }

        [XmlAttribute("actualEndTime")]
        public string ActualEndTimeString { get; set; }

        /// <summary>
        /// Not serialized. Every read or write goes through ScheduledStartTimeString, so there is
        /// no second copy of the time to keep in step. The three time properties below follow the
        /// same pattern.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset? ScheduledStartTime
        {
            get => XmlDateTimeOffsetHelper.Deserialize(ScheduledStartTimeString);
            set => ScheduledStartTimeString = XmlDateTimeOffsetHelper.Serialize(value);
        }

        [XmlIgnore]
        public DateTimeOffset? ScheduledEndTime
        {
            get => XmlDateTimeOffsetHelper.Deserialize(ScheduledEndTimeString);
            set => ScheduledEndTimeString = XmlDateTimeOffsetHelper.Serialize(value);
        }

        [XmlIgnore]
        public DateTimeOffset? ActualStartTime
        {
            get => XmlDateTimeOffsetHelper.Deserialize(ActualStartTimeString);
            set => ActualStartTimeString = XmlDateTimeOffsetHelper.Serialize(value);
        }

        [XmlIgnore]
        public DateTimeOffset? ActualEndTime
        {
            get => XmlDateTimeOffsetHelper.Deserialize(ActualEndTimeString);
            set => ActualEndTimeString = XmlDateTimeOffsetHelper.Serialize(value);
        }

        [XmlElement("equipment")]
        public EquipmentXml Equipment { get; set; }

        [XmlElement("technologyStage")]
        public TechnologyStageIdentXml TechnologyStage { get; set; }

        [XmlElement("description")]
        public string Description { get; set; }

        [XmlElement("comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Wrapped in a mediaFiles element, each path is written as filePath in the common
        /// namespace rather than in the operation's own.
        /// </summary>
        [XmlArray("mediaFiles")]
        [XmlArrayItem("filePath", Namespace = "http://x-tensive.com/dorsanex/common")]
        public string[] MediaFiles { get; set; } = Array.Empty<string>();

        [XmlElement("documentLinks")]
        public DocumentLinkCollectionXml DocumentLinks { get; set; } = new DocumentLinkCollectionXml();

        [XmlElement("tags")]
        public TagCollectionXml Tags { get; set; } = new TagCollectionXml();

        /// <summary>
        /// Ignored by the serializer. It holds byte contents keyed by string, next to the paths in
        /// MediaFiles.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, byte[]> MediaFilesBody { get; set; } = new Dictionary<string, byte[]>();
    }
}
