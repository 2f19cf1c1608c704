/*
 * Pairs an indicator id with an optional threshold, which may be null.
 */
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

public class IndicatorValidationStatusDto
{
    public required long IndicatorId { get; set; }
    public ThresholdItem? Threshold { get; set; }
}
