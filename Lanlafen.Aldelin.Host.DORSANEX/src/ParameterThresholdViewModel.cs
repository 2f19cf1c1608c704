/*
 * Threshold value with its descriptor's name added for display.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ParameterThresholdViewModel : ParameterThresholdBaseModel
{
    public required string ThresholdDescriptorName { get; set; }
}
