/*
 * Adapts the MQTT interface calls to a gRPC service. Each method builds a request, sends it
 * through the base class's GrpcClient, and uses the injected AutoMapper to turn the reply into a
 * DTO. The service's own request types are mixed with shared ones from the ProtoContracts
 * namespace, which is aliased as EnumContract.
 */
using Lanlafen.DORSANEX.DorsanexClient;
using Lanlafen.DORSANEX.Grpc;

using AutoMapper;
using Lanlafen.DORSANEX.Contracts;
using DORSANEX.Interface.Mqtt.Contracts.Dto;
using DORSANEX.Interface.Mqtt.Contracts.Grpc;
using EnumContract = Lanlafen.DORSANEX.Grpc.ProtoContracts;
using MqttInterfaceConfiguration = DORSANEX.Interface.Mqtt.Contracts.Dto.MqttInterfaceConfiguration;

namespace DORSANEX.Interface.Mqtt.Contracts.Client
{
    internal class MqttInterfaceClient : GrpcClientDecorator<MqttInterfaceService.MqttInterfaceServiceClient>,
        IMqttInterfaceClient
    {
        /// <summary>
        /// The alias makes this the text "MqttInterfaceConfiguration".
        /// </summary>
        public string Id => nameof(MqttInterfaceConfiguration);
        public string UserFriendlyName => "MQTT";

        private readonly IMapper mapper;

        public MqttInterfaceClient(IMapper mapper)
        {
            this.mapper = mapper;
        }

        public ExternalInterfaceState ChangeEnabledState(bool enable)
        {
            var request = new MqttInterfaceServiceChangeEnabledStateRequest() { Enable = enable };
            var response = GrpcClient.ChangeEnabledState(request);
            return mapper.Map<ExternalInterfaceState>(response.Result);
        }

        public void Update(MqttInterfaceConfiguration config)
        {
            // Throwing here stops a null configuration before it is mapped or sent.
            ArgumentNullException.ThrowIfNull(config, nameof(config));
            // The gRPC message type is fully qualified because the MqttInterfaceConfiguration
            // alias points to the DTO, not to the message.
            var request = new MqttInterfaceServiceUpdateRequest
            {
                Configuration = mapper.Map<DORSANEX.Interface.Mqtt.Contracts.Grpc.MqttInterfaceConfiguration>(config)
            };
            // The reply is not read, so the call returns nothing when it succeeds.
            GrpcClient.Update(request);
        }

        public MqttInterfaceConfiguration GetConfiguration()
        {
            var response= GrpcClient.Get(new MqttInterfaceServiceGetRequest());
            return mapper.Map<MqttInterfaceConfiguration>(response.Result);
        }

        public ExternalInterfaceState GetState()
        {
            var response = GrpcClient.GetState(new EnumContract.ExternalInterfaceStateServiceGetRequest());
            return mapper.Map<ExternalInterfaceState>(response.Result);
        }

        public ExternalDriversStatesConfiguration UpdateDriverStatesConfiguration(ExternalDriversStatesConfiguration configuration)
        {
            // Throwing here stops a null configuration before it is mapped or sent.
            ArgumentNullException.ThrowIfNull(configuration, nameof(configuration));
            var response = GrpcClient.UpdateDriversStatesConfiguration(new EnumContract.ExternalDriversStatesUpdateRequest
            {
                Configuration = mapper.Map<EnumContract.ExternalDriversStatesConfiguration>(configuration)
            });
            // The result is the configuration taken from the response, not the argument, so any
            // values the service changed are passed back to the caller.
            return mapper.Map<ExternalDriversStatesConfiguration>(response.Configuration);
        }

        public ExternalDriversStatesConfiguration GetDriverStatesConfiguration()
        {
            var response = GrpcClient.GetDriversStatesConfiguration(new EnumContract.ExternalDriversStatesGetRequest());
            return mapper.Map<ExternalDriversStatesConfiguration>(response.Configuration);
        }

        public MqttInterfaceConfiguration BuildDefaultConfiguration()
        {
            // The default comes from the service, not from the local static
            // MqttInterfaceConfiguration.Default.
            var response = GrpcClient.BuildDefaultConfiguration(new EnumContract.ExternalInterfaceBuildDefaultConfigurationRequest());
            return mapper.Map<MqttInterfaceConfiguration>(response.Result);
        }
    }
}
