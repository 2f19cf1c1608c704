/*
 * OPC UA interface manager that also lists the available security policies and the self-signed
 * certificate name.
 */
namespace Lanlafen.DORSANEX.Contracts
{
  [LogService]
  public interface IOpcUaInterfaceService : IExternalInterfaceManager<OpcUaInterfaceConfiguration>
  {
    SecurityPolicy[] GetAvailableSecurityPolicies();
    string GetSelfSignedCertificateName();
  }
}
