namespace DORSANEX.Interface.Mqtt.Contracts.Dto
{
    /// <summary>
    /// Disable TLS.
    /// </summary>
    public sealed class MqttNoTls : MqttTls
    {
    }
}
