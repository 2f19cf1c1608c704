namespace DORSANEX.Interface.Mqtt.Contracts.Dto
{
    /// <summary>
    /// Quality of Service (QoS) levels define the guarantees in message delivery between a sender
    /// and receiver.
    /// </summary>
    public enum MqttQualityOfServiceLevel
    {
        /// <summary>
        /// A message is delivered at most once, or it is not delivered at all. QoS 0 means that the
        /// message is not acknowledged by the receiver nor stored or redelivered by the sender.
        /// This QoS level is also known as "fire-and-forget" and provides the same guarantee as the
        /// underlying TCP protocol.
        /// </summary>
        AtMostOnce = 0,

        /// <summary>
        /// A message is always delivered at least once. QoS 1 means that a message can be sent or
        /// delivered multiple times, until one of those receptions is acknowledged by the receiver
        /// with a return receipt.
        /// </summary>
        AtLeastOnce = 1,

        /// <summary>
        /// A message is delivered exactly once. QoS 2 is the highest level of service in MQTT and
        /// is used when neither message loss nor duplication is acceptable. In this level, the
        /// sender and the receiver use a 4-step handshake to ensure transmission.
        /// </summary>
        ExactlyOnce = 2
    }
}
