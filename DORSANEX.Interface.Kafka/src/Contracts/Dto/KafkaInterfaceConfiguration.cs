using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using NJsonSchema.NewtonsoftJson.Converters;
using Swashbuckle.AspNetCore.Annotations;

namespace DORSANEX.Interface.Kafka.Contracts.Dto;

/// <summary>
/// Configuration of the broker export interface. Nested settings are never null after construction:
/// a null passed to their init accessors falls back to the shared Default instance's value, so
/// readers such as Validate can dereference Buffer without checks.
/// </summary>
public class KafkaInterfaceConfiguration : IValidatableObject
{
    /// <summary>
    /// Backing fields are initialized here rather than through the init accessors, so the static
    /// Default itself is built without reading Default, which is still null while it is being
    /// constructed.
    /// </summary>
    private readonly KafkaBuffer buffer = new();
    private readonly KafkaQoS qos = new();
    /// <summary>
    /// Plaintext with anonymous authentication is the fallback when no security protocol is given.
    /// </summary>
    private readonly KafkaSecurityProtocol securityProtocol = new KafkaPlaintext();

    /// <summary>
    /// Gets or initializes the TimeSpan representing the timeout duration for requests.
    /// </summary>
    [Range(typeof(TimeSpan), "00:00:02", "00:01:00")]
    public TimeSpan RequestTimeout { get; init; } = TimeSpan.FromSeconds(2);

    /// <summary>
    /// Gets or initializes a comma-separated list of Kafka brokers in the format "broker1:9092,broker2:9092".
    /// </summary>
    [Required]
    public string BootstrapServers { get; init; } = "host.docker.internal:9092";

    /// <summary>
    /// Gets or initializes the name of the Kafka topic.
    /// </summary>
    [Required]
    public string Topic { get; init; } = "dorsanex";

    /// <summary>
    /// Gets or initializes a rack identifier for this client.
    /// </summary>
    public string? ClientRack { get; init; }

    /// <summary>
    /// Gets or initializes a client identifier to be passed to the server.
    /// </summary>
    [Required]
    public string ClientId { get; init; } = "dorsanex";

    /// <summary>
    /// Gets or initializes the security protocol. Default is <see cref="KafkaPlaintext"/>.
    /// </summary>
    public KafkaSecurityProtocol SecurityProtocol
    {
        get => securityProtocol;
        // A null value reuses the object held by Default, so every configuration that received
        // null shares that one instance; this is only harmless while the nested types stay
        // init-only.
        init => securityProtocol = value ?? KafkaInterfaceConfiguration.Default.SecurityProtocol;
    }

    /// <summary>
    /// Gets or initializes the configuration for client-side buffering.
    /// </summary>
    public KafkaBuffer Buffer
    {
        get => buffer;
        // Same fallback as SecurityProtocol: null yields Default's buffer object rather than a
        // fresh one.
        init => buffer = value ?? KafkaInterfaceConfiguration.Default.Buffer;
    }

    /// <summary>
    /// Gets or initializes the configuration for Quality of Service.
    /// </summary>
    public KafkaQoS QoS
    {
        get => qos;
        // Same fallback as SecurityProtocol: null yields Default's QoS object rather than a fresh
        // one.
        init => qos = value ?? KafkaInterfaceConfiguration.Default.QoS;
    }

    /// <summary>
    /// Gets or initializes the client-side partitioner. Default is <see cref="KafkaPartitioner"/>.ConsistentRandom.
    /// </summary>
    public KafkaPartitioner Partitioner { get; init; } = KafkaPartitioner.ConsistentRandom;

    /// <summary>
    /// Represents the default configuration for KafkaInterfaceConfiguration.
    /// </summary>
    public static readonly KafkaInterfaceConfiguration Default = new();

    /// <inheritdoc />
    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        // Cross-field rule that attribute ranges alone cannot express: a request must outlive the
        // linger delay. With the defaults, a 2 s timeout against a 1 s linger passes; raising the
        // linger to 2 s, or lowering the timeout to it, fails because equality is rejected too.
        if (RequestTimeout <= Buffer.LingerDuration)
            yield return new ValidationResult("RequestTimeout should be greater than Buffer.LingerDuration");
    }
}

/// <summary>
/// Polymorphic root: the JSON converter and the Swagger schema both tell subtypes apart by the
/// "discriminator" property, so every new subtype needs both a KnownType and a SwaggerSubType entry
/// here or it cannot round-trip.
/// </summary>
[SwaggerDiscriminator(SwaggerConst.Discriminator)]
[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(KafkaPlaintext))]
[SwaggerSubType(typeof(KafkaPlaintext))]
[KnownType(typeof(KafkaSsl))]
[SwaggerSubType(typeof(KafkaSsl))]
[KnownType(typeof(KafkaSaslPlaintext))]
[SwaggerSubType(typeof(KafkaSaslPlaintext))]
[KnownType(typeof(KafkaSaslSsl))]
[SwaggerSubType(typeof(KafkaSaslSsl))]
public abstract class KafkaSecurityProtocol;

/// <summary>
/// Anonymous, plaintext connection.
/// </summary>
public sealed class KafkaPlaintext : KafkaSecurityProtocol
{
    /// <summary>
    /// Typed as the simple authentication base, so mutual TLS cannot be chosen over a plaintext
    /// connection; only the TLS protocol accepts the wider KafkaAuthentication.
    /// </summary>
    private KafkaSimpleAuthentication authentication = new KafkaAnonymousAuthentication();

    /// <summary>
    /// The authentication method to use:
    ///  - <see cref="KafkaAnonymousAuthentication"/>: Connect anonymously.
    ///  - <see cref="KafkaDelegationTokenAuthentication"/>: Authenticate using delegation tokens.
    /// Default is <see cref="KafkaAnonymousAuthentication"/>.
    /// </summary>
    public KafkaSimpleAuthentication Authentication
    {
        get => authentication;
        // A null value becomes a new anonymous authentication per instance, not a shared one.
        init => authentication = value ?? new KafkaAnonymousAuthentication();
    }
}

/// <summary>
/// Mutually-authenticated TLS connection
/// </summary>
public class KafkaSsl : KafkaSecurityProtocol
{
    /// <summary>
    /// Wider type than in KafkaPlaintext, so mutual TLS client certificates are allowed here.
    /// </summary>
    private KafkaAuthentication authentication = new KafkaAnonymousAuthentication();

    /// <summary>
    /// Gets or initializes the broker's TLS configuration.
    /// </summary>
    [Required]
    public required KafkaBrokerTls BrokerTls { get; init; }

    /// <summary>
    /// The authentication method to use:
    ///  - <see cref="KafkaAnonymousAuthentication"/>: Connect anonymously.
    ///  - <see cref="KafkaDelegationTokenAuthentication"/>: Authenticate using delegation tokens.
    ///  - <see cref="KafkaMtlsAuthentication"/>: Use the TLS client certificates.
    /// Default is <see cref="KafkaAnonymousAuthentication"/>.
    /// </summary>
    public KafkaAuthentication Authentication
    {
        get => authentication;
        // A null value becomes a new anonymous authentication per instance.
        init => authentication = value ?? new KafkaAnonymousAuthentication();
    }
}

/// <summary>
/// SASL-authenticated, plaintext connection
/// </summary>
public class KafkaSaslPlaintext : KafkaSecurityProtocol
{
    /// <summary>
    /// Gets or initializes the SASL mechanism for authentication.
    /// </summary>
    [Required]
    public required KafkaSaslMechanism SaslMechanism { get; init; }
}

/// <summary>
/// SASL-authenticated, mutually-authenticated TLS connection.
/// </summary>
public class KafkaSaslSsl : KafkaSaslPlaintext
{
    /// <summary>
    /// Gets or initializes the broker's TLS configuration.
    /// </summary>
    [Required]
    public required KafkaBrokerTls BrokerTls { get; init; }
}

/// <summary>
/// Its own subtype list repeats only the simple methods, so deserializing through this base rejects
/// mutual TLS even though it derives from KafkaAuthentication.
/// </summary>
[SwaggerDiscriminator(SwaggerConst.Discriminator)]
[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(KafkaAnonymousAuthentication))]
[SwaggerSubType(typeof(KafkaAnonymousAuthentication))]
[KnownType(typeof(KafkaDelegationTokenAuthentication))]
[SwaggerSubType(typeof(KafkaDelegationTokenAuthentication))]
public abstract class KafkaSimpleAuthentication : KafkaAuthentication;

/// <summary>
/// Anonymous connection.
/// </summary>
public class KafkaAnonymousAuthentication : KafkaSimpleAuthentication;

/// <summary>
/// Delegation token authentication.
/// </summary>
public class KafkaDelegationTokenAuthentication : KafkaSimpleAuthentication;

/// <summary>
/// Subtype list for SASL mechanisms; the SCRAM variants reuse the user name and password of the
/// plain mechanism and differ only by the discriminator.
/// </summary>
[SwaggerDiscriminator(SwaggerConst.Discriminator)]
[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(KafkaSaslPlainMechanism))]
[SwaggerSubType(typeof(KafkaSaslPlainMechanism))]
[KnownType(typeof(KafkaSaslScramSha256Mechanism))]
[SwaggerSubType(typeof(KafkaSaslScramSha256Mechanism))]
[KnownType(typeof(KafkaSaslScramSha512Mechanism))]
[SwaggerSubType(typeof(KafkaSaslScramSha512Mechanism))]
public abstract class KafkaSaslMechanism;

/// <summary>
/// Simple Plain authentication and Security Layer (SASL/PLAIN).
/// </summary>
public class KafkaSaslPlainMechanism : KafkaSaslMechanism
{
    /// <summary>
    /// Gets or initializes the username for authentication.
    /// </summary>
    [Required]
    public required string UserName { get; init; }

    /// <summary>
    /// Gets or initializes the password for authentication.
    /// </summary>
    [Required]
    public required string Password { get; init; }
}

/// <summary>
/// SASL Salted Challenge Response Authentication Mechanism using SHA-256 (SASL/SCRAM-SHA-256).
/// </summary>
public class KafkaSaslScramSha256Mechanism : KafkaSaslPlainMechanism;

/// <summary>
/// SASL Salted Challenge Response Authentication Mechanism using SHA-512 (SASL/SCRAM-SHA-512).
/// </summary>
public class KafkaSaslScramSha512Mechanism : KafkaSaslPlainMechanism;

/// <summary>
/// Producer-side client TLS configuration when client authentication using X.509 for mutual authentication is enabled by the server .
/// </summary>
[SwaggerDiscriminator(SwaggerConst.Discriminator)]
[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(KafkaX509Store))]
[SwaggerSubType(typeof(KafkaX509Store))]
public abstract class KafkaProducerTls;

/// <summary>
/// Client certificate in the X.509 certificate store.
/// </summary>
public class KafkaX509Store : KafkaProducerTls
{
    /// <summary>
    /// Gets or initializes the certificate subject name for client authentication.
    /// </summary>
    [Required]
    public required string SubjectName { get; init; }
}

/// <summary>
/// Broker certificates authentication.
/// </summary>
public class KafkaBrokerTls
{
    /// <summary>
    /// Gets or initializes the broker's CA authority certificate.
    /// </summary>
    [Required]
    public required KafkaCaCertificate CaCertificate { get; init; }

    /// <summary>
    /// Gets or initializes a value indicating whether to verify that the broker's certificate name matches its host name.
    /// </summary>
    public bool CheckDomainName { get; init; }
}

/// <summary>
/// Producer client mutual authentication for an mTLS-authenticated listener.
/// </summary>
public class KafkaMtlsAuthentication : KafkaAuthentication
{
    /// <summary>
    /// Gets or initializes the producer-side client TLS configuration when client authentication using X.509 for mutual authentication is enabled by the server.
    /// </summary>
    [Required]
    public required KafkaProducerTls ProducerTls { get; init; }
}

/// <summary>
/// Client authentication configuration.
/// </summary>
[SwaggerDiscriminator(SwaggerConst.Discriminator)]
[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(KafkaAnonymousAuthentication))]
[SwaggerSubType(typeof(KafkaAnonymousAuthentication))]
[KnownType(typeof(KafkaDelegationTokenAuthentication))]
[SwaggerSubType(typeof(KafkaDelegationTokenAuthentication))]
[KnownType(typeof(KafkaMtlsAuthentication))]
[SwaggerSubType(typeof(KafkaMtlsAuthentication))]
public abstract class KafkaAuthentication;

/// <summary>
/// Broker TLS certificate.
/// </summary>
[SwaggerDiscriminator(SwaggerConst.Discriminator)]
[JsonConverter(typeof(JsonInheritanceConverter))]
[KnownType(typeof(KafkaCaX509Store))]
[SwaggerSubType(typeof(KafkaCaX509Store))]
public abstract class KafkaCaCertificate;

/// <summary>
/// Represents the configuration for the broker's CA authority certificate in the Windows Current User X.509 certificate store.
/// </summary>
public class KafkaCaX509Store : KafkaCaCertificate
{
    /// <summary>
    /// Gets or initializes the broker's CA authority certificate subject name in the Windows Current User X.509 certificate store.
    /// </summary>
    [Required]
    public required string SubjectName { get; init; }
}

/// <summary>
/// Buffering settings.
/// </summary>
public class KafkaBuffer
{
    /// <summary>
    /// Gets or initializes the delay to wait for messages in the producer queue to accumulate before constructing message batches to transmit to brokers.
    /// </summary>
    [Range(typeof(TimeSpan), "00:00:01", "00:01:00")]
    public TimeSpan LingerDuration { get; init; } = TimeSpan.FromSeconds(1);

    /// <summary>
    /// Gets or initializes the message maximum size in kilobytes.
    /// </summary>
    [Range(1024, int.MaxValue)]
    public int QueueBufferingMaxKbytes { get; init; } = 1048576;

    /// <summary>
    /// Gets or initializes the message maximum count.
    /// </summary>
    [Range(1, int.MaxValue)]
    public int QueueBufferingMaxMessages { get; init; } = 100;
}

/// <summary>
/// QoS.
/// </summary>
public class KafkaQoS
{
    /// <summary>
    /// Gets or initializes a value indicating whether the client instance is an idempotent producer.
    /// </summary>
    public bool EnableIdempotence { get; init; }

    /// <summary>
    /// Gets or initializes the duration to wait before retrying a failed request.
    /// </summary>
    [Range(typeof(TimeSpan), "00:00:01", "00:00:05")]
    public TimeSpan RetryBackoffMax { get; init; } = TimeSpan.FromSeconds(5);

    /// <summary>
    /// Gets or initializes the number of retries for failed messages.
    /// </summary>
    [Range(0, int.MaxValue)]
    public int MessageSendMaxRetries { get; init; } = 1;
}
