/*
 * Marks a quality-control operation; it adds nothing to the base operation.
 */
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlType("qualityControl")]
  public class XmlQualityControlTechnologyOperation : XmlTechnologyOperation
  {
  }
}
