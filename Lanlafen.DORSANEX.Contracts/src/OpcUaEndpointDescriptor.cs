/*
 * Describes one OPC UA server endpoint: its source and endpoint URIs, security mode and policy,
 * optional certificate details, security level and encoding. ToString shows it as "Name : Uri".
 */
namespace Lanlafen.DORSANEX.Contracts;

public class OpcUaEndpointDescriptor
{
  public string SourceUri { get; set; }

  public string Name { get; set; }

  public string Uri { get; set; }

  public byte SecurityMode { get; set; }

  public string SecurityPolicyId { get; set; }

  public CertificateInfo CertificateInfo { get; set; }

  public string SecurityPolicyUri { get; set; }

  public byte? SecurityLevel { get; set; }

  public string Encoding { get; set; }

  public string SecurityModeStr { get; set; }

  public override string ToString() => Name + " : " + Uri;
}
