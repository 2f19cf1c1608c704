/*
 * Abstract base for technology operations, holding identifier, name, description, duration, type,
 * consumed components and media files. The XmlInclude list names the four concrete kinds so the
 * serializer can handle them through this base type. Duration is stored as text and converted by
 * XmlTimeSpanHelper. Order is not serialized; the task Initialize methods set it.
 */
using DORSANEX.Core.ImportExport;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlType("operation")]
  [XmlInclude(typeof(XmlTextTechnologyOperation))]
  [XmlInclude(typeof(XmlDataInputTechnologyOperation))]
  [XmlInclude(typeof(XmlQualityControlTechnologyOperation))]
  [XmlInclude(typeof(XmlNcProgramTechnologyOperation))]
  public abstract class XmlTechnologyOperation : IMediaFilesContainerXml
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

    [XmlAttribute("description")]
    public string Description
    {
      get;
      set;
    }

    /// <summary>
    /// Raw attribute text; Duration converts it on each read and write.
    /// </summary>
    [XmlAttribute("duration")]
    public string DurationString
    {
      get;
      set;
    }

    [XmlAttribute("type")]
    public TechnologyOperationType Type
    {
      get;
      set;
    }

    [XmlIgnore]
    public TimeSpan Duration
    {
      get => XmlTimeSpanHelper.Deserialize(DurationString);
      set => DurationString = XmlTimeSpanHelper.Serialize(value);
    }

    /// <summary>
    /// Not read from XML. It holds the 1-based position within the stage and is assigned during
    /// task Initialize.
    /// </summary>
    [XmlIgnore]
    public int Order
    {
      get;
      set;
    }

    /// <summary>
    /// Empty rather than null when the element is absent.
    /// </summary>
    [XmlArray("consumedComponents")]
    [XmlArrayItem("consumedComponent")]
    public XmlTechnologyComponent[] Components
    {
      get;
      set;
    } = [];

    [XmlArray("mediaFiles")]
    [XmlArrayItem("filePath", Namespace = "http://x-tensive.com/dorsanex/common")]
    public string[] MediaFiles
    {
      get;
      set;
    } = [];

    /// <summary>
    /// Ignored by the serializer, and starts as an empty dictionary.
    /// </summary>
    [XmlIgnore]
    public Dictionary<string, byte[]> MediaFilesBody
    {
      get;
      set;
    } = [];
  }
}
