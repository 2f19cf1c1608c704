/*
 * Read model of a parameter with its set id, calculated expression, named thresholds and linked
 * indicators.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ParameterViewModel : ParameterBaseModel
{
    public long ParameterSetId { get; set; }
    public string? CalculatedExpression { get; set; }
    public ParameterThresholdViewModel[] Thresholds { get; set; } = [];
    public LinkedIndicator[] LinkedIndicators { get; set; } = [];
}
