// Stands in for the data-collection server's external interfaces (its OPC UA server and its MQTT
// publisher) as the host reaches them through DORSANEX.Interface.OPCUA.Contracts's OpcUaInterfaceClient and DORSANEX.Interface.Mqtt.Contracts's MqttInterfaceClient:
// each interface's configuration, kept in memory; until one is saved, Get answers the default one, the
// configuration the interface's contract (DORSANEX.Interface.OPCUA.Contracts's and DORSANEX.Interface.Mqtt.Contracts's Dto) declares by default. Running an interface
// (serving OPC UA, connecting to a broker) is not served.
using AutoMapper;
using Grpc.Core;
using Lanlafen.DORSANEX.Grpc;
using Lanlafen.DORSANEX.Grpc.ProtoContracts;
using Mqtt = DORSANEX.Interface.Mqtt.Contracts;
using OpcUa = DORSANEX.Interface.OPCUA.Contracts;

namespace DataCollectionServer;

public class OpcUaInterface(IMapper mapper) : OpcUa.Grpc.OpcUaInterfaceService.OpcUaInterfaceServiceBase, IGrpcAdapter
{
    private OpcUa.Grpc.OpcUaInterfaceConfiguration configuration;

    public ServerServiceDefinition BindService() => OpcUa.Grpc.OpcUaInterfaceService.BindService(this);

    public override Task<OpcUa.Grpc.OpcUaInterfaceServiceResponse> BuildDefaultConfiguration(
        ExternalInterfaceBuildDefaultConfigurationRequest request, ServerCallContext context) =>
        Task.FromResult(new OpcUa.Grpc.OpcUaInterfaceServiceResponse { Result = Default() });

    public override Task<OpcUa.Grpc.OpcUaInterfaceServiceResponse> Get(OpcUa.Grpc.OpcUaInterfaceServiceGetRequest request, ServerCallContext context) =>
        Task.FromResult(new OpcUa.Grpc.OpcUaInterfaceServiceResponse { Result = configuration ?? Default() });

    public override Task<VoidResponse> Update(OpcUa.Grpc.OpcUaInterfaceServiceUpdateRequest request, ServerCallContext context)
    {
        configuration = request.Configuration ?? throw new RpcException(new Status(StatusCode.InvalidArgument, "No configuration to save."));
        return Task.FromResult(new VoidResponse());
    }

    private OpcUa.Grpc.OpcUaInterfaceConfiguration Default() => mapper.Map<OpcUa.Grpc.OpcUaInterfaceConfiguration>(
        new OpcUa.Dto.OpcUaInterfaceConfiguration(OpcUa.Dto.OpcUaInterfaceConfiguration.DEFAULT_PORT, []));
}

public class MqttInterface(IMapper mapper) : Mqtt.Grpc.MqttInterfaceService.MqttInterfaceServiceBase, IGrpcAdapter
{
    private Mqtt.Grpc.MqttInterfaceConfiguration configuration;

    public ServerServiceDefinition BindService() => Mqtt.Grpc.MqttInterfaceService.BindService(this);

    public override Task<Mqtt.Grpc.MqttInterfaceServiceResponse> BuildDefaultConfiguration(
        ExternalInterfaceBuildDefaultConfigurationRequest request, ServerCallContext context) =>
        Task.FromResult(new Mqtt.Grpc.MqttInterfaceServiceResponse { Result = Default() });

    public override Task<Mqtt.Grpc.MqttInterfaceServiceResponse> Get(Mqtt.Grpc.MqttInterfaceServiceGetRequest request, ServerCallContext context) =>
        Task.FromResult(new Mqtt.Grpc.MqttInterfaceServiceResponse { Result = configuration ?? Default() });

    public override Task<VoidResponse> Update(Mqtt.Grpc.MqttInterfaceServiceUpdateRequest request, ServerCallContext context)
    {
        configuration = request.Configuration ?? throw new RpcException(new Status(StatusCode.InvalidArgument, "No configuration to save."));
        return Task.FromResult(new VoidResponse());
    }

    private Mqtt.Grpc.MqttInterfaceConfiguration Default() =>
        mapper.Map<Mqtt.Grpc.MqttInterfaceConfiguration>(Mqtt.Dto.MqttInterfaceConfiguration.Default);
}
