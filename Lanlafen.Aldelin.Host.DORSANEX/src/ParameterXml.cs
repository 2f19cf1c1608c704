using System;
using System.Xml.Serialization;



namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML export format to/from parameter import/export format.
/// </summary>
/// <remarks>
/// The parameter that is an export format of the <see cref="Parameter"/> class.
/// </remarks>
[XmlType("parameter")]
public class ParameterXml
{

  /// <summary>
  /// Gets or sets the name.
  /// </summary>
  [XmlAttribute("name")]
  public required string Name { get; set; }

  /// <summary>
  /// Gets or sets the description.
  /// </summary>
  [XmlAttribute("description")]
  public string Description { get; set; }

  /// <summary>
  /// Gets or sets the type.
  /// </summary>
  [XmlAttribute("type")]
  public ParameterType Type { get; set; }

  /// <summary>
  /// Gets or sets the calculated expression.
  /// </summary>
  [XmlAttribute("calculatedExpression")]
  public string CalculatedExpression { get; set; }

  /// <summary>
  /// Gets or sets the text value.
  /// </summary>
  [XmlAttribute("textValue")]
  public string TextValue { get; set; }

  /// <summary>
  /// Gets or sets the indicators.
  /// </summary>
  [XmlElement("indicators")]
  public IndicatorCollectionXml Indicators { get; set; }

  /// <summary>
  /// Gets or sets the thresholds.
  /// </summary>
  [XmlElement("thresholds")]
  public ThresholdCollectionXml Thresholds { get; set; }

}
