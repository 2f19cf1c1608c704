/*
 * Extends the generic external interface client for OPC UA configuration with two queries: the
 * self-signed certificate name and the supported security policies.
 */
namespace DORSANEX.Interface.OPCUA.Contracts.Client;

using Lanlafen.DORSANEX.DorsanexClient;

using DORSANEX.Interface.OPCUA.Contracts.Dto;

public interface IOpcUaInterfaceClient : IExternalInterfaceClient<OpcUaInterfaceConfiguration>
{
    /// <returns>The self-signed certificate name.</returns>
    string GetSelfSignedCertificateName();

	/// <returns>The available security policies.</returns>
	SecurityPolicy[] GetAvailableSecurityPolicies();
}
