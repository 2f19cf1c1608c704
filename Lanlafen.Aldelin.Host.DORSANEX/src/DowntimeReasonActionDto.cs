/*
 * Flattens a downtime reason model into a snapshot of plain values for publishing: ids of the
 * reason, equipment, downtime info and record, the record type, dates, user id, comment and
 * status. The base constructor does all the copying. The created, changed and removed subclasses
 * add nothing and only mark which event the snapshot belongs to. DowntimeReasonNotifier builds one
 * per call and pushes it to subscribers, who tell the events apart by type.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public abstract class DowntimeReasonActionDto
    {
        public long Id { get; set; }
        public long ReasonId { get; set; }
        public long EquipmentId { get; set; }
        public long DowntimeInfoId { get; set; }
        public long RecordId { get; set; }
        public MachineStateType RecordType { get; set; }
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset? EndDate { get; set; }
        public long UserId { get; set; }
        public string OperatorComment { get; set; }
        public DowntimeStatus Status { get; set; }

        /// <summary>
        /// A null model throws ArgumentNullException before any field is copied.
        /// </summary>
        protected DowntimeReasonActionDto(DowntimeReasonModel model)
        {
            if (model == null) {
                throw new ArgumentNullException(nameof(model));
            }
            Id = model.Id;
            ReasonId = model.ReasonId;
            EquipmentId = model.EquipmentId;
            DowntimeInfoId = model.DowntimeInfoId;
            RecordId = model.RecordId;
            RecordType = model.RecordType;
            StartDate = model.StartDate;
            EndDate = model.EndDate;
            // Only the user's id is kept; a reason without a user gets 0.
            UserId = model.User?.Id ?? 0;
            OperatorComment = model.OperatorComment;
            Status = model.Status;
        }
    }

    public class DowntimeReasonCreatedActionDto : DowntimeReasonActionDto
    {
        public DowntimeReasonCreatedActionDto(DowntimeReasonModel model) : base(model)
        {
        }
    }

    public class DowntimeReasonChangedActionDto : DowntimeReasonActionDto
    {
        public DowntimeReasonChangedActionDto(DowntimeReasonModel model) : base(model)
        {
        }
    }
    public class DowntimeReasonRemovedActionDto : DowntimeReasonActionDto
    {
        public DowntimeReasonRemovedActionDto(DowntimeReasonModel model) : base(model)
        {
        }
    }
}
