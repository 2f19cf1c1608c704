/*
 * Return the smaller or larger of two values; on a tie both return the first argument.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class IComparableExtensions
{
	public static TC Min<TC>(TC a, TC b) where TC : IComparable<TC>
	{
		if (a.CompareTo(b) <= 0)
			return a;
		return b;
	}


	public static TC Max<TC>(TC a, TC b) where TC : IComparable<TC>
	{
		if (a.CompareTo(b) >= 0)
			return a;
		return b;
	}
}
