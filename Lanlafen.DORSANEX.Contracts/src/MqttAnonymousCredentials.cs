namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// Represents anonymous authentication for MQTT.
/// </summary>
public sealed class MqttAnonymousCredentials : MqttAuthentication
{
}
