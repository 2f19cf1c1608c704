/*
 * Carries one indicator's id and its optional threshold to validation subscribers.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorValidationDto
{
    public long IndicatorId { get; set; }
    public ThresholdItem? Threshold { get; set; }
}
