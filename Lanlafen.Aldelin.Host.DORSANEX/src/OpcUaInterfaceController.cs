/*
 * OPC UA interface controller that adds security-policy and certificate-name queries to the
 * inherited configuration endpoints.
 */
using DORSANEX.Interface.OPCUA.Contracts.Client;
using DORSANEX.Interface.OPCUA.Contracts.Dto;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Demand(DORSANEXPermission.ManageDrivers)]
[Route("/api/server/{serverName}/interfaces/opcua")]
public class OpcUaInterfaceController(ServerManager serverManager)
  : ExternalInterfaceController<OpcUaInterfaceConfiguration, IOpcUaInterfaceClient>(serverManager)
{
  /// <summary>
  /// Lists the security policies the server's OPC UA client reports.
  /// </summary>
  [HttpGet("[action]")]
  public SecurityPolicy[] SecurityPolicies()
    => Client.GetAvailableSecurityPolicies();

  /// <summary>
  /// Returns the self-signed certificate name reported by the client.
  /// </summary>
  [HttpGet("[action]")]
  public string SelfSignedCertificateName()
    => Client.GetSelfSignedCertificateName();
}
