/*
 * Protobuf enum for MQTT quality of service levels, numbered 0 to 2 as in MQTT, with OriginalName
 * recording the proto identifiers.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace Lanlafen.DORSANEX.Grpc.ProtoContracts
{
    public enum QualityOfServiceLevelEnum {
        [pbr::OriginalName("QualityOfServiceLevel_AtMostOnce")] QualityOfServiceLevelAtMostOnce = 0,
        [pbr::OriginalName("QualityOfServiceLevel_AtLeastOnce")] QualityOfServiceLevelAtLeastOnce = 1,
        [pbr::OriginalName("QualityOfServiceLevel_ExactlyOnce")] QualityOfServiceLevelExactlyOnce = 2,
    }
}
