/*
 * XML shape of an operator: the personnel number and name parts are written as attributes, with
 * Patronymic written as middle-name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using System.Xml.Serialization;

[XmlType("operator")]
public class XmlExportOperator
{
  private static XmlExportOperator empty;

  /// <summary>
  /// Created on first read and returned afterwards; its setters are public, so changes are seen by
  /// every caller.
  /// </summary>
  public static XmlExportOperator Empty
  {
    get { return empty ?? (empty = new XmlExportOperator()); }
  }

  [XmlAttribute("personnelNumber")]
  public string PersonnelNumber { get; set; }

  [XmlAttribute("name")]
  public string Name { get; set; }

  [XmlAttribute("surname")]
  public string Surname { get; set; }

  [XmlAttribute("middle-name")]
  public string Patronymic { get; set; }
}
