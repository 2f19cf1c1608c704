/*
 * Protobuf enum for the MQTT protocol version, with OriginalName keeping the underscored proto
 * identifiers.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts
{
    public enum MqttProtocolVersionEnum {
        [pbr::OriginalName("ProtocolVersion_V300")] ProtocolVersionV300 = 0,
        [pbr::OriginalName("ProtocolVersion_V311")] ProtocolVersionV311 = 1,
        [pbr::OriginalName("ProtocolVersion_V500")] ProtocolVersionV500 = 2,
    }
}
