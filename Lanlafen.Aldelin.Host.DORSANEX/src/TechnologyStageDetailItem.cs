/*
 * Stage record extended with its operations; Operations stays null until assigned.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;
public class TechnologyStageDetailItem : TechnologyStageItem
{
    public TechnologyOperationItem[] Operations { get; set; }
}
