using Lanlafen.DORSANEX.DorsanexClient;

using DORSANEX.Interface.Mqtt.Contracts.Dto;

namespace DORSANEX.Interface.Mqtt.Contracts.Client
{
    /// <summary>
    /// The MQTT interface client, as the host's MQTT interface controller asks the channel manager
    /// for it: the shared external interface contract over the MQTT configuration.
    /// </summary>
    public interface IMqttInterfaceClient : IExternalInterfaceClient<MqttInterfaceConfiguration>
    {
    }
}
