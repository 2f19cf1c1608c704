/*
 * Threshold value keyed by descriptor id; a null Value clears that threshold on update.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ParameterThresholdBaseModel
{
    public required long ThresholdDescriptorId { get; set; }
    public decimal? Value { get; set; }
}
