/*
 * Input for creating or updating a parameter: its set, calculated expression, threshold values and
 * ids of indicators to link.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ParameterInputModel : ParameterBaseModel
{
    public long ParameterSetId { get; set; }
    public string? CalculatedExpression { get; set; }
    public ParameterThresholdBaseModel[] Thresholds { get; set; } = [];
    public long[] LinkedIndicators { get; set; } = [];
}
