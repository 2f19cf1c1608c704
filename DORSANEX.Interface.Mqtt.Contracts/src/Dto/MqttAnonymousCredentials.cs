namespace DORSANEX.Interface.Mqtt.Contracts.Dto
{
    /// <summary>
    /// Connect without credentials.
    /// </summary>
    public sealed class MqttAnonymousCredentials : MqttAuthentication
    {
    }
}
