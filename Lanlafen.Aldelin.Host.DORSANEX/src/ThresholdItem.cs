/*
 * Immutable value giving a threshold's descriptor id, type and TolerantValue flag, with an
 * optional parameter id and value.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public record ThresholdItem(
        long? ParameterId,
        long ThresholdDescriptorId,
        ThresholdType Type,
        bool TolerantValue,
        decimal? Value
    );
}
