/*
 * Named work center with its indicators. Indicators starts as an empty array.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;
public class TechnologyOperationWorkCenterGroupModel : IdNameModel
{
    public TechnologyOperationIndicatorModel[] Indicators { get; set; } = [];
}
