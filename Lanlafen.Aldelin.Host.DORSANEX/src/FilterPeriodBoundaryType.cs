/*
 * Boundary choice for a filter period, today or yesterday, numbered 0 and 1.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public enum FilterPeriodBoundaryType
    {
        Today,
        Yesterday,
    }
}
