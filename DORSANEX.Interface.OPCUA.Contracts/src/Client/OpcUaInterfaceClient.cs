/*
 * Turns OPC UA interface operations into gRPC calls: most methods build a request message and send
 * it through the GrpcClient inherited from the base decorator. They then use the injected
 * AutoMapper mapper to turn the response's Result into a DTO or contract type. The using aliases
 * matter because several type names exist in both the Dto and Grpc namespaces. Unqualified names
 * here mean the DTO and contract types, and wire types are written as Grpc.*. The only field is
 * the mapper, so calls need no particular order.
 */
namespace DORSANEX.Interface.OPCUA.Contracts.Client;

using AutoMapper;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Grpc;
using Lanlafen.DORSANEX.Grpc.ProtoContracts;
using DORSANEX.Interface.OPCUA.Contracts.Grpc;
using DORSANEX.Interface.OPCUA.Contracts.Dto;
using OpcUaInterfaceConfiguration = DORSANEX.Interface.OPCUA.Contracts.Dto.OpcUaInterfaceConfiguration;
using SecurityPolicy = DORSANEX.Interface.OPCUA.Contracts.Dto.SecurityPolicy;
using ExternalInterfaceState = Lanlafen.DORSANEX.Contracts.ExternalInterfaceState;
using ExternalDriversStatesConfiguration = Lanlafen.DORSANEX.Contracts.ExternalDriversStatesConfiguration;
using OpcUaInterfaceService = DORSANEX.Interface.OPCUA.Contracts.Grpc.OpcUaInterfaceService;
using OpcUaInterfaceServiceChangeEnabledStateRequest = DORSANEX.Interface.OPCUA.Contracts.Grpc.OpcUaInterfaceServiceChangeEnabledStateRequest;
using OpcUaInterfaceServiceUpdateRequest = DORSANEX.Interface.OPCUA.Contracts.Grpc.OpcUaInterfaceServiceUpdateRequest;
using OpcUaInterfaceServiceGetRequest = DORSANEX.Interface.OPCUA.Contracts.Grpc.OpcUaInterfaceServiceGetRequest;
using OpcUaInterfaceServiceGetSelfSignedCertificateNameRequest = DORSANEX.Interface.OPCUA.Contracts.Grpc.OpcUaInterfaceServiceGetSelfSignedCertificateNameRequest;
using OpcUaInterfaceServiceGetAvailableSecurityPoliciesRequest = DORSANEX.Interface.OPCUA.Contracts.Grpc.OpcUaInterfaceServiceGetAvailableSecurityPoliciesRequest;

/// <summary>
/// Client for interacting with the OPC UA Interface configuration.
/// </summary>
internal class OpcUaInterfaceClient : GrpcClientDecorator<OpcUaInterfaceService.OpcUaInterfaceServiceClient>, IOpcUaInterfaceClient
{
    /// <summary>
    /// Converts between DTO or contract types and gRPC messages; each Map call below needs a
    /// matching AutoMapper configuration or it throws.
    /// </summary>
    private readonly IMapper mapper;

    /// <summary>
    /// Gets the identifier for the OPC UA interface configuration.
    /// </summary>
    public string Id => "OpcUaInterfaceConfiguration";

    /// <summary>
    /// Gets the user-friendly name for the OPC UA interface.
    /// </summary>
    public string UserFriendlyName => "OPCUA";

    /// <summary>
    /// The gRPC client is not passed in here; calls go through GrpcClient from the base decorator.
    /// </summary>
    public OpcUaInterfaceClient(IMapper mapper)
    {
		this.mapper = mapper;
	}

	/// <inheritdoc />
	public ExternalInterfaceState ChangeEnabledState(bool enable)
    {
        var request = new OpcUaInterfaceServiceChangeEnabledStateRequest
        {
            Enable = enable
        };

        // Blocking call; for example, enable=false asks the service to disable the interface, and
        // the state the service reports comes back in response.Result.
        var response = GrpcClient.ChangeEnabledState(request);

        return mapper.Map<ExternalInterfaceState>(response.Result);
    }

    /// <summary>
    /// Updates the interface configuration.
    /// </summary>
    /// <param name="config">The new configuration to be applied. Cannot be null.</param>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="config"/> is null.</exception>
    public void Update(OpcUaInterfaceConfiguration config)
    {
        // Checked before mapping, so a null config fails here with ArgumentNullException rather
        // than inside the mapper or on the server.
        ArgumentNullException.ThrowIfNull(config);

        // The DTO is mapped to the Grpc-namespace configuration type of the same name; the
        // explicit prefix selects the wire type.
        var request = new OpcUaInterfaceServiceUpdateRequest
        {
            Configuration = mapper.Map<Grpc.OpcUaInterfaceConfiguration>(config)
        };

        // The response is discarded; failures surface only as exceptions from the call.
        GrpcClient.Update(request);
    }

    /// <summary>
    /// Retrieves the current OPC UA interface configuration.
    /// </summary>
    /// <returns>The current <see cref="OpcUaInterfaceConfiguration"/> object.</returns>
    public OpcUaInterfaceConfiguration GetConfiguration()
    {
        var request = new OpcUaInterfaceServiceGetRequest();
        var response = GrpcClient.Get(request);

        return mapper.Map<OpcUaInterfaceConfiguration>(response.Result);
    }

    /// <summary>
    /// Retrieves the current state of the interface.
    /// </summary>
    /// <returns>An <see cref="ExternalInterfaceState"/> object representing the current state of the interface.</returns>
    public ExternalInterfaceState GetState()
    {
        // Uses the shared ExternalInterfaceStateServiceGetRequest rather than an OPC UA-specific
        // request type.
        var request = new ExternalInterfaceStateServiceGetRequest();
        var response = GrpcClient.GetState(request);

        return mapper.Map<ExternalInterfaceState>(response.Result);
    }

    public string GetSelfSignedCertificateName()
    {
        var request = new OpcUaInterfaceServiceGetSelfSignedCertificateNameRequest();
        var response = GrpcClient.GetSelfSignedCertificateName(request);

        // The name arrives as a plain string, so no mapping is applied.
        return response.Result;
    }

	public SecurityPolicy[] GetAvailableSecurityPolicies()
	{
        var request = new OpcUaInterfaceServiceGetAvailableSecurityPoliciesRequest();
        var response = GrpcClient.GetAvailableSecurityPolicies(request);

        // The whole Result is mapped into a DTO SecurityPolicy array in one call.
        return mapper.Map<SecurityPolicy[]>(response.Result);
    }

    public ExternalDriversStatesConfiguration UpdateDriverStatesConfiguration(ExternalDriversStatesConfiguration configuration)
    {
        // Always throws NotSupportedException without contacting the service, so callers of the
        // general interface cannot use driver state configuration here.
        throw new NotSupportedException();
    }

    public ExternalDriversStatesConfiguration GetDriverStatesConfiguration()
    {
        // Like the update method, throws NotSupportedException unconditionally.
        throw new NotSupportedException();
    }

    public OpcUaInterfaceConfiguration BuildDefaultConfiguration()
    {
        var request = new ExternalInterfaceBuildDefaultConfigurationRequest();
        // Asks the service for a default configuration and maps it to a DTO; nothing is stored or
        // applied on the client side.
        var response = GrpcClient.BuildDefaultConfiguration(request);

        return mapper.Map<OpcUaInterfaceConfiguration>(response.Result);

    }
}
