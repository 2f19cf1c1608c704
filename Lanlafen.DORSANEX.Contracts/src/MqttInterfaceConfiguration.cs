using System;
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// This holds MQTT publisher settings. Defaults give an anonymous, non-TLS TCP connection to
  /// localhost:1883 using protocol version 5, at-least-once delivery, a 30 second timeout and
  /// 1024-byte packets.
  /// </summary>
  public class MqttInterfaceConfiguration
  {
    public const string DefaultTopicPrefix = "dorsanex";
    public const string DefaultClientId = "dorsanex";

    public static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(30);
    /// <summary>
    /// This is the lower bound enforced by Validate. A timeout of exactly 1 second passes; 999 ms
    /// is reported.
    /// </summary>
    public static readonly TimeSpan MinimalTimeout = TimeSpan.FromSeconds(1);

    /// <summary>
    /// These defaults mean Connection, Authentication and Tls are non-null when not set at
    /// creation.
    /// </summary>
    private readonly MqttConnection connection = new MqttTcpConnection();
    private readonly MqttAuthentication authentication = new MqttAnonymousCredentials();
    private readonly MqttTls tls = new MqttNoTls();

    private string topicPrefix = DefaultTopicPrefix;
    private string clientId = DefaultClientId;

    /// <summary>
    /// Topic prefix to use in publications. Default value = <see cref="DefaultTopicPrefix"/>
    /// </summary>
    public string TopicPrefix
    {
      get => topicPrefix;
      init
      {
        ArgumentException.ThrowIfNullOrWhiteSpace(topicPrefix);
        topicPrefix = value;
      }
    }

    /// <summary>
    /// Client identifier. Default value = <see cref="DefaultClientId"/>
    /// </summary>
    public string ClientId
    {
      get => clientId;
      init
      {
        ArgumentException.ThrowIfNullOrWhiteSpace(clientId);
        clientId = value;
      }
    }

    /// <summary>
    /// Configuration of channel to use for communication.
    /// </summary>
    public MqttConnection Connection
    {
      get => connection;
      init
      {
        ArgumentNullException.ThrowIfNull(value);
        connection = value;
      }
    }

    /// <summary>
    /// Configuration of authentication type information.
    /// </summary>
    public MqttAuthentication Authentication
    {
      get => authentication;
      init
      {
        ArgumentNullException.ThrowIfNull(value);
        authentication = value;
      }
    }

    /// <summary>
    /// Configuration of TLS authentication. 
    /// </summary>
    public MqttTls Tls
    {
      get => tls;
      init
      {
        ArgumentNullException.ThrowIfNull(value);
        tls = value;
      }
    }

    /// <summary>
    /// Version of protocol to use. Default = V5
    /// </summary>
    public MqttProtocolVersion ProtocolVersion { get; init; } = MqttProtocolVersion.V500;

    /// <summary>
    /// Quality of service level to use. Default = <see cref="MqttQualityOfServiceLevel.AtLeastOnce"/>
    /// </summary>
    public MqttQualityOfServiceLevel QualityOfServiceLevel { get; init; } = MqttQualityOfServiceLevel.AtLeastOnce;

    /// <summary>
    /// Background task delay time.
    /// </summary>
    public TimeSpan Timeout { get; init; } = DefaultTimeout;

    /// <summary>
    /// Enable/disable packet fragmentation.
    /// </summary>
    public bool DisablePacketFragmentation { get; init; } = true;

    /// <summary>
    /// Maximum available packet size (in bytes) for operating with a specified broker implementation.<br/>
    /// Default = 1024
    /// </summary>
    public uint MaxPacketSize { get; init; } = 1024;

    /// <summary>
    /// Validate configuration.
    /// </summary>
    public IEnumerable<Exception> Validate()
    {
      // Errors are yielded one by one, so a caller sees every problem found, not just the first.
      // This check runs before the connection's own checks.
      if (Timeout < MinimalTimeout)
      {
        yield return new ArgumentOutOfRangeException(nameof(Timeout), Timeout, $"Should be greater or equal then {MinimalTimeout}");
      }

      // The connection's checks are appended, so subclasses such as the TCP connection take part
      // through their Validate override.
      foreach (Exception connectionException in connection.Validate())
      {
        yield return connectionException;
      }
    }

    /// <summary>
    /// Ensures validity checks.
    /// </summary>
    public void EnsureValidity()
    {
      // All yielded errors are collected into one exception. It is thrown only when at least one
      // error exists; a valid configuration returns normally.
      var errors = new AggregateException(Validate());
      if (errors.InnerExceptions.Count > 0)
      {
        throw errors;
      }
    }
  }
}
