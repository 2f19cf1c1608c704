/*
 * Implements the Kafka interface client by forwarding each call to a Kafka gRPC service client
 * from GrpcClientDecorator and translating between the DTO contracts and the gRPC/proto contracts
 * with AutoMapper. Each method builds a request, calls the service and maps the reply back, except
 * Update, which discards the reply, and GetStatistics, which returns the reply's string as is. Two
 * types share the name KafkaInterfaceConfiguration, so the aliases make the DTO the default and
 * GrpcContracts name the wire type. The mapper is the only state kept here.
 */
using AutoMapper;
using DORSANEX.Interface.Kafka.Contracts.Dto;
using DORSANEX.Interface.Kafka.Contracts.Grpc;
using Grpc.Core;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.DorsanexClient;
using Lanlafen.DORSANEX.Grpc;
using Lanlafen.DORSANEX.Grpc.ProtoContracts;
using KafkaInterfaceConfiguration = DORSANEX.Interface.Kafka.Contracts.Dto.KafkaInterfaceConfiguration;
using ExternalInterfaceState = Lanlafen.DORSANEX.Contracts.ExternalInterfaceState;
using ExternalDriversStatesConfiguration = Lanlafen.DORSANEX.Contracts.ExternalDriversStatesConfiguration;
using GrpcContracts = DORSANEX.Interface.Kafka.Contracts.Grpc;
using ProtoContracts = Lanlafen.DORSANEX.Grpc.ProtoContracts;

namespace DORSANEX.Interface.Kafka.Contracts.Client;

/// <summary>
/// Provides an interface for interacting with the Kafka service.
/// </summary>
public interface IKafkaInterfaceClient : IExternalInterfaceClient<KafkaInterfaceConfiguration>
{
    /// <summary>
    /// Gets the Kafka statistics.
    /// </summary>
    /// <returns>The Kafka statistics.</returns>
    string GetStatistics();
}

/// <summary>
/// Represents a client for interacting with the Kafka interface.
/// </summary>
internal class KafkaInterfaceClient : GrpcClientDecorator<KafkaInterfaceService.KafkaInterfaceServiceClient>, IKafkaInterfaceClient
{
    /// <summary>
    /// Converts between the DTO types and the gRPC contract types in both directions; every method
    /// except GetStatistics depends on it.
    /// </summary>
    private readonly IMapper mapper;

    /// <summary>
    /// Initializes a new instance of the KafkaInterfaceClient class.
    /// </summary>
    /// <param name="mapper">The mapper used for object mapping.</param>
    public KafkaInterfaceClient(IMapper mapper) => this.mapper = mapper;

    /// <inheritdoc/>
    public string Id => "KafkaInterfaceConfiguration";

    /// <inheritdoc/>
    public string UserFriendlyName => "Kafka";

    /// <inheritdoc/>
    public ExternalInterfaceState ChangeEnabledState(bool enable) =>
        this.mapper.Map<ExternalInterfaceState>(
            GrpcClient.ChangeEnabledState(new KafkaInterfaceServiceChangeEnabledStateRequest {Enable = enable}).Result);

    /// <inheritdoc/>
    public KafkaInterfaceConfiguration GetConfiguration() =>
        this.mapper.Map<KafkaInterfaceConfiguration>(GrpcClient.Get(new KafkaGetRequest()).Result);

    /// <inheritdoc/>
    public ExternalInterfaceState GetState() =>
        this.mapper.Map<ExternalInterfaceState>(GrpcClient
            .GetState(new ExternalInterfaceStateServiceGetRequest())
            .Result);

    /// <inheritdoc/>
    public void Update(KafkaInterfaceConfiguration config)
    {
        // A null config throws ArgumentNullException here, so null never reaches the mapper or the
        // service.
        ArgumentNullException.ThrowIfNull(config);

        // The mapping targets the gRPC contract type through the GrpcContracts alias, not the DTO
        // of the same name.
        var grpcRequest = new KafkaInterfaceServiceUpdateRequest
        {
            Configuration = this.mapper.Map<GrpcContracts.KafkaInterfaceConfiguration>(config)
        };

        // The reply is thrown away, so a caller who wants the stored settings must call
        // GetConfiguration afterwards.
        _ = GrpcClient.Update(grpcRequest);
    }

    /// <inheritdoc/>
    public string GetStatistics() =>
        GrpcClient.GetStatistics(new KafkaGetStatisticsRequest()).Statistics;

    /// <inheritdoc/>
    public ExternalDriversStatesConfiguration UpdateDriverStatesConfiguration(
        ExternalDriversStatesConfiguration configuration)
    {
        // A null argument throws here, so null is never mapped or sent.
        ArgumentNullException.ThrowIfNull(configuration);

        // The ProtoContracts alias selects the proto-side type, while the parameter and return use
        // the Contracts type.
        var grpcRequest = new ExternalDriversStatesUpdateRequest
        {
            Configuration = this.mapper.Map<ProtoContracts.ExternalDriversStatesConfiguration>(configuration)
        };

        var result = GrpcClient.UpdateDriversStatesConfiguration(grpcRequest);

        // Returns the configuration from the service reply, mapped back, not the object that was
        // passed in.
        return this.mapper.Map<ExternalDriversStatesConfiguration>(result.Configuration);
    }

    /// <inheritdoc/>
    public ExternalDriversStatesConfiguration GetDriverStatesConfiguration()
    {
        var grpcRequest = new ExternalDriversStatesGetRequest();

        // The request carries no fields, and the service supplies the current drivers states.
        var result = GrpcClient.GetDriversStatesConfiguration(grpcRequest);

        return this.mapper.Map<ExternalDriversStatesConfiguration>(result.Configuration);
    }

    /// <inheritdoc/>
    public KafkaInterfaceConfiguration BuildDefaultConfiguration()
    {
        var grpcRequest = new ExternalInterfaceBuildDefaultConfigurationRequest();
        // The defaults come from the service reply, not from a locally built instance.
        var result = GrpcClient.BuildDefaultConfiguration(grpcRequest);

        return this.mapper.Map<KafkaInterfaceConfiguration>(result.Result);
    }
}
