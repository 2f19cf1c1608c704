/*
 * Describes a technology: identifier, name, description, validity period, lifecycle state,
 * produced item, stages, media files and inherited extra fields. The dates travel as attribute
 * strings, and typed wrapper properties convert them through XmlDateTimeOffsetHelper. Media file
 * paths come from XML, while the dictionary for file contents is ignored by the serializer.
 */
using DORSANEX.Core.ImportExport;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlType("technology", Namespace = "http://x-tensive.com/dorsanex/technology")]
  public class XmlTechnology : ExtraFieldContainerXml, IMediaFilesContainerXml
  {
    [XmlAttribute("identifier")]
    public string ExternalIdentifier
    {
      get;
      set;
    }

    [XmlAttribute("name")]
    public string Name
    {
      get;
      set;
    }

    /// <summary>
    /// Defaults to an empty string rather than null when the attribute is missing.
    /// </summary>
    [XmlAttribute("description")]
    public string Description { get; set; } = "";

    /// <summary>
    /// Raw attribute text. ActiveFrom parses it on every read and rewrites it on every write, so
    /// the two always agree.
    /// </summary>
    [XmlAttribute("activeFrom")]
    public string ActiveFromString
    {
      get;
      set;
    }

    /// <summary>
    /// Not serialized itself; it only converts ActiveFromString.
    /// </summary>
    [XmlIgnore]
    public DateTimeOffset ActiveFrom
    {
      get => XmlDateTimeOffsetHelper.Deserialize(ActiveFromString);
      set => ActiveFromString = XmlDateTimeOffsetHelper.Serialize(value);
    }

    [XmlAttribute("activeTo")]
    public string ActiveToString
    {
      get;
      set;
    }

    /// <summary>
    /// Not serialized; it converts ActiveToString on each access.
    /// </summary>
    [XmlIgnore]
    public DateTimeOffset ActiveTo
    {
      get => XmlDateTimeOffsetHelper.Deserialize(ActiveToString);
      set => ActiveToString = XmlDateTimeOffsetHelper.Serialize(value);
    }

    [XmlAttribute("state")]
    public LifeCycleState State
    {
      get;
      set;
    }

    [XmlElement("producibleItem")]
    public XmlTechnologyProducibleItem ProducibleItem
    {
      get;
      set;
    }

    /// <summary>
    /// The XML order of stages becomes each stage's Order when a task's Initialize runs.
    /// </summary>
    [XmlArray("stages")]
    [XmlArrayItem("stage")]
    public XmlTechnologyStage[] Stages
    {
      get;
      set;
    } = [];

    /// <summary>
    /// Path items live in the common namespace, unlike the technology element itself.
    /// </summary>
    [XmlArray("mediaFiles")]
    [XmlArrayItem("filePath", Namespace = "http://x-tensive.com/dorsanex/common")]
    public string[] MediaFiles
    {
      get;
      set;
    } = [];

    /// <summary>
    /// Ignored by the serializer, and starts as an empty dictionary rather than null.
    /// </summary>
    [XmlIgnore]
    public Dictionary<string, byte[]> MediaFilesBody
    {
      get;
      set;
    } = [];
  }
}
