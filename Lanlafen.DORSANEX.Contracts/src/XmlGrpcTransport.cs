/*
 * XML shape of a gRPC transport endpoint, written as ipAddress and port attributes.
 */
using System.Xml.Serialization;

namespace Lanlafen.DORSANEX.Contracts
{
  [XmlType("grpcTransport")]
  public class XmlGrpcTransport
  {
    [XmlAttribute("ipAddress")]
    public string IpAddress { get; set; }

    [XmlAttribute("port")]
    public ushort Port { get; set; }
  }
}
