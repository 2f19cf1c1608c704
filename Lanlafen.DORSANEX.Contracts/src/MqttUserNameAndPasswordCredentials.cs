using System;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// Represents username / password authentication for MQTT.
  /// </summary>
  public class MqttUserNameAndPasswordCredentials : MqttAuthentication
  {
    /// <summary>
    /// Gets user password.
    /// </summary>
    public string Password { get; }

    /// <summary>
    /// Gets username.
    /// </summary>
    public string UserName { get; }

    /// <summary>
    /// Both values must be non-null and not whitespace. Otherwise the constructor throws, so a
    /// credentials object always carries both a user name and a password.
    /// </summary>
    public MqttUserNameAndPasswordCredentials(string userName, string password)
    {
      ArgumentException.ThrowIfNullOrWhiteSpace(userName);
      ArgumentException.ThrowIfNullOrWhiteSpace(password);

      Password = password;
      UserName = userName;
    }
  }
}
