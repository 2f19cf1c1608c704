/*
 * Describes one firing of a signal for its consumers: when and how it fired, which machines it
 * concerns, and the causing event with its related events. Instances are created only through the
 * two NewContext factories, which number them from one shared static counter.
 */
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// An event's type plus its parameters as string pairs.
    /// </summary>
    public record SignalFireEventModel(Type EventType, Dictionary<string, string> Parameters)
    {
    }

    public class SignalFireContext
    {
        /// <summary>
        /// lastId++ hands out the current value and then increments, so the first context gets Id 0
        /// and the next gets 1, counting across all signals.
        /// </summary>
        private static long lastId;

        public SignalFireEventModel FiredEventInfo { get; private set; }

        public IReadOnlyCollection<SignalFireEventModel> RelatedEventInfoItems { get; private set; }

        public long Id { get; set; }

        public long SignalId { get; set; }

        public IEnumerable<EquipmentModel> WorkCenters { get; set; } = null!;

        public EquipmentModel? WorkCenter { get; set; }

        public DateTimeOffset FireTimeStamp { get; set; }

        public DateTimeOffset? FiredEventInfoTimeStamp { get; set; }

        public SignalFireSource FireSource { get; set; }


        /// <summary>
        /// For a fire caused by one event on one machine; WorkCenters becomes a one-element array
        /// holding that machine.
        /// </summary>
        public static SignalFireContext NewContext(DateTimeOffset fireTimeStamp, EquipmentModel workCenter, long signalId,
            IReadOnlyCollection<SignalFireEventModel> relatedEventInfoItems, SignalFireEventModel fireEventInfo,
            DateTimeOffset? firedEventInfoTimeStamp, SignalFireSource fireSource)
                => new(lastId++, fireTimeStamp, workCenter, signalId, relatedEventInfoItems, fireEventInfo,
                    firedEventInfoTimeStamp, fireSource);

        /// <summary>
        /// For a fire without an event, such as a timer fire: it has no single work center, no
        /// event info and no related events, and the initializer replaces the empty WorkCenters set
        /// by the constructor with the given machines.
        /// </summary>
        public static SignalFireContext NewContext(DateTimeOffset fireTimeStamp, long signalId,
            IEnumerable<EquipmentModel> workCenters, SignalFireSource fireSource)
                => new(lastId++, fireTimeStamp, null, signalId, Array.Empty<SignalFireEventModel>(), null, null, fireSource)
                {
                    WorkCenters = workCenters
                };

        private SignalFireContext(long id, DateTimeOffset fireTimeStamp, EquipmentModel? workCenter, long signalId,
            IReadOnlyCollection<SignalFireEventModel> relatedEventInfoItems, SignalFireEventModel fireEventInfo,
            DateTimeOffset? firedEventInfoTimeStamp, SignalFireSource fireSource)
        {
            Id = id;
            WorkCenter = workCenter;
            SignalId = signalId;
            FiredEventInfoTimeStamp = firedEventInfoTimeStamp;
            FireTimeStamp = fireTimeStamp;
            FireSource = fireSource;
            // A null machine gives an empty WorkCenters rather than null.
            WorkCenters = workCenter != null ? new[] { workCenter } : Array.Empty<EquipmentModel>();
            FiredEventInfo = fireEventInfo;
            RelatedEventInfoItems = relatedEventInfoItems;
        }
    }
}
