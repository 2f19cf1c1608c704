/*
 * Declares the conversion of a period filter into a concrete date-time range model.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDateFilterService
    {
        DateTimePeriodModel GetRange(BasePeriodFilter dateFilter);
    }
}
