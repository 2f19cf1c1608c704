/*
 * Takes a snapshot of a downtime info model for publishing: id, record id, stop class and a new
 * list of cloned reasons. Its three subclasses add nothing and only mark the event as created,
 * closed or changed, which is how DowntimeInfoNotifier labels what it sends.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public abstract class DowntimeInfoActionDto
    {
        public long Id { get; set; }
        public long RecordId { get; set; }
        public DowntimeStopClass StopClass { get; set; }
        /// <summary>
        /// Only the constructor assigns the list; outside code can still add to or remove from it.
        /// </summary>
        public List<DowntimeReasonModel> Reasons { get; private set; }

        public DowntimeInfoActionDto(DowntimeInfoModel model)
        {
            Id = model.Id;
            RecordId = model.RecordId;
            StopClass = model.StopClass;
            // Each reason is passed through Clone, and ToList builds a new list, so later adds or
            // removals on the model's list do not reach this snapshot.
            Reasons = model.Reasons.Select(r => (DowntimeReasonModel)r.Clone()).ToList();
        }
    }

    public class DowntimeInfoCreatedActionDto : DowntimeInfoActionDto
    {
        public DowntimeInfoCreatedActionDto(DowntimeInfoModel model) : base(model) { }
    }

    public class DowntimeInfoClosedActionDto : DowntimeInfoActionDto
    {
        public DowntimeInfoClosedActionDto(DowntimeInfoModel model) : base(model) { }
    }

    public class DowntimeInfoChangedActionDto : DowntimeInfoActionDto
    {
        public DowntimeInfoChangedActionDto(DowntimeInfoModel model) : base(model) { }
    }
}
