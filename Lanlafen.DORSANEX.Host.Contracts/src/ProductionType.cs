/*
 * Lists production kinds; Undefined is default, 0, so Production is 1 through Maintenance at 5.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum ProductionType
{
    Undefined = default,
    Production,
    Adjustment,
    Innovation,
    ProductionWithAdjustment,
    Maintenance,
}
