/*
 * Named group of indicators. Items starts as an empty array, not null.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;
public class TechnologyOperationIndicatorGroupModel : IdNameModel
{
    public TechnologyOperationIndicatorModel[] Items { get; set; } = [];
}
