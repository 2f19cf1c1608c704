/*
 * Two component supplying options, numbered from 1, so the default zero matches neither.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum ComponentSupplyingType
{
    Producing = 1,
    UseStocks = 2,
}
