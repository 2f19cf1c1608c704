/*
 * Maps a control program version element, with status, number, description, product count and file
 * details as attributes and the linked parameter sets and subprograms as child elements.
 */
using System;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[XmlType("version")]
public class ControlProgramVersionXml : ExtraFieldContainerXml, IFileContainerXml
{
  [XmlAttribute("status")]
  public Status Status { get; set; }

  [XmlAttribute("number")]
  public int Number { get; set; }

  [XmlAttribute("description")]
  public string Description { get; set; }

  [XmlAttribute("numberOfProducts")]
  public int NumberOfProducts { get; set; }

  [XmlAttribute("fileName")]
  public string FileName { get; set; }

  [XmlAttribute("filePath")]
  public string FilePath { get; set; }

  [XmlAttribute("fileEncoding")]
  public string FileEncoding { get; set; }

  [XmlElement("parameterSets", typeof(LinkedParameterSetCollectionXml))]
  public LinkedParameterSetCollectionXml ParameterSets { get; set; }

  [XmlElement("subprograms")]
  public LinkedSubprogramCollectionXml Subprograms { get; set; }

  /// <summary>
  /// FileBody is never serialized, and it starts as an empty array rather than null, so readers get
  /// zero bytes until it is assigned.
  /// </summary>
  [XmlIgnore]
  public byte[] FileBody { get; set; } = Array.Empty<byte>();
}
