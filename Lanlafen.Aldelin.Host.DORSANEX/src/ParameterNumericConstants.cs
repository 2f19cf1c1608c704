/*
 * Decimal precision and scale: 38 total digits with 17 after the point, which leaves 21 before it.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class ParameterNumericConstants
{
	public const int DecimalPrecision = 38;

	public const int DecimalScale = 17;
}
