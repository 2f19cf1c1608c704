/*
 * Holds the shared Swagger discriminator property name and the client-side partitioner choices.
 */
namespace DORSANEX.Interface.Kafka.Contracts.Dto;

public static class SwaggerConst
{
    public const string Discriminator = "discriminator";
}

/// <summary>
/// Partitioner enum.
/// </summary>
public enum KafkaPartitioner
{
    Random,
    Consistent,
    ConsistentRandom,
    Murmur2,
    Murmur2Random
}
