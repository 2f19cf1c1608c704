/*
 * Protobuf-style partitioner enum whose OriginalName attributes keep the wire names; its members
 * follow KafkaPartitioner's order.
 */
using Google.Protobuf.Reflection;

namespace DORSANEX.Interface.Kafka.Contracts.Grpc;

public enum KafkaPartitionerEnum
{
    [OriginalName("Random")] Random = 0,
    [OriginalName("Consistent")] Consistent = 1,
    [OriginalName("ConsistentRandom")] ConsistentRandom = 2,
    [OriginalName("Murmur2")] Murmur2 = 3,
    [OriginalName("Murmur2Random")] Murmur2Random = 4,
}
