/*
 * Cloneable period with a required start date and an optional end date.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IHasDatePeriod : ICloneable
    {
        DateTimeOffset StartDate { get; set; }
        DateTimeOffset? EndDate { get; set; }
    }
}
