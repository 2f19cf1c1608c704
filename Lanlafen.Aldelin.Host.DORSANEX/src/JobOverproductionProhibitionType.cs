/*
 * Whether overproduction is prohibited, and whether rejected output counts toward the limit.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public enum JobOverproductionProhibitionType
{
	NoProhibition = 0,
	IncludeRejectedOutput = 1,
	DoNotIncludeRejectedOutput = 2,
}
