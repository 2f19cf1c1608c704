/*
 * Immutable pair of an indicator id and a day count, both set once in the constructor.
 */
namespace DORSANEX.CommonServices.ClearService
{
    public class ClearIndicatorDto
    {
        public long IndicatorId { get; }
        public long Days { get; }

        public ClearIndicatorDto(long indicatorId, long days)
        {
            IndicatorId = indicatorId;
            Days = days;
        }
    }
}
