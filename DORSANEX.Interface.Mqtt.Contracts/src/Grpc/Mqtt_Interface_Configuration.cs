using Lanlafen.DORSANEX.Grpc;

namespace DORSANEX.Interface.Mqtt.Contracts.Grpc
{
    /// <summary>
    /// MqttProtocolVersion
    ///
    /// <para>
    /// MQTT protocol version
    /// </para>
    /// </summary>
    public enum MqttProtocolVersionEnum {
        /// <summary>
        /// MQTT 3.0.0
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("V300")]
        V300 = 0,
        /// <summary>
        /// MQTT 3.1.1
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("V311")]
        V311 = 1,
        /// <summary>
        /// MQTT 5.0.0
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("V500")]
        V500 = 2,
    }

    /// <summary>
    /// QualityOfServiceLevel
    ///
    /// <para>
    /// Quality of Service (QoS) levels define the guarantees in message delivery between a sender
    /// and receiver.
    /// </para>
    /// </summary>
    public enum QualityOfServiceLevelEnum {
        /// <summary>
        /// A message is delivered 'fire-and-forget'. QoS 0 provides the same guarantee as the
        /// underlying TCP protocol.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("QualityOfServiceLevel_AtMostOnce")]
        QualityOfServiceLevelAtMostOnce = 0,
        /// <summary>
        /// A message is always delivered at least once. QoS 1 means that a message can be sent or
        /// delivered multiple times, until one of those receptions is acknowledged by the receiver
        /// with a return receipt.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("QualityOfServiceLevel_AtLeastOnce")]
        QualityOfServiceLevelAtLeastOnce = 1,
        /// <summary>
        /// A message is delivered exactly once. QoS 2 is the highest level of service in MQTT and
        /// is used when neither message loss nor duplication is acceptable. In this level, the
        /// sender and the receiver use 4 step handshake to ensure transmission.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("QualityOfServiceLevel_ExactlyOnce")]
        QualityOfServiceLevelExactlyOnce = 2,
    }
}
