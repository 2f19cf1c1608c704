/*
 * Counter increment mode; zero, the default, means by counter difference.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum CounterIncrementType
{
    ByCounterDifference = 0,
    ByOne = 1
}
