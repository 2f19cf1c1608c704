/*
 * Undefined is 0; the other members use explicit, non-consecutive values 3, 5 and 7.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum StateCoverType
    {
      Undefined,
      Innovation = 3,
      Maintenance = 5,
      Adjustment = 7
    }
}
