/*
 * Parameter model for grids, adding its thresholds, empty by default.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ParameterGridModel : ParameterBaseModel
{
    public ParameterThresholdGridModel[] Thresholds { get; set; } = [];
}
