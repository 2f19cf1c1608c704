namespace DORSANEX.Interface.Mqtt.Contracts.Dto
{
    /// <summary>
    /// MQTT protocol version.
    /// </summary>
    public enum MqttProtocolVersion
    {
        /// <summary>
        /// MQTT 3.0
        /// </summary>
        V300 = 3,

        /// <summary>
        /// MQTT 3.1.1
        /// </summary>
        V311 = 4,

        /// <summary>
        /// MQTT 5.0
        /// </summary>
        V500 = 5
    }
}
