/*
 * Immutable pairing of an indicator id with its IndicatorValue; through IIdContainer the pair
 * reports IndicatorId as its Id.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Adapter
{
    public class IndicatorValueInfo : IIdContainer
    {
        public long IndicatorId { get; }
        public IndicatorValue Value { get; }

        long IIdContainer.Id => IndicatorId;

        public IndicatorValueInfo(long id, IndicatorValue value)
        {
            Value = value;
            IndicatorId = id;
        }
    }
}
