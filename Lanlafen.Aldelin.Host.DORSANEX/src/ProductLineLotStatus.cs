/*
 * Product line lot states, from Empty at zero through SecondRun at four.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum ProductLineLotStatus
{
	Empty = 0,
	Processing = 1,
	Completed = 2,
	Failed = 3,
	SecondRun = 4,
}
