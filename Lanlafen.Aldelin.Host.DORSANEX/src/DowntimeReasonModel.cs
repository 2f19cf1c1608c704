/*
 * Builds a web model for one downtime reason from its entity, taking the record, equipment,
 * reference-book entry, user and comment, and can deep-copy itself. EquipmentDowntimes wraps an
 * array of such results with a total count and an error text.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DowntimeReasonModel : IHasDatePeriod, ICloneable
    {
        public long Id { get; set; }

        public long ReasonId { get; set; }

        public long EquipmentId { get; set; }

        public long DowntimeInfoId { get; set; }

        public long RecordId { get; set; }

        public MachineStateType RecordType { get; set; }

        public ReferenceBookReasonsOfDowntimeData Reason { get; set; }

        public DateTimeOffset StartDate { get; set; }

        public DateTimeOffset? EndDate { get; set; }

        public UserModel User { get; set; }

        public string OperatorComment { get; set; }

        public Lanlafen.DORSANEX.Host.Contracts.DowntimeStatus Status { get; set; }

        /// <summary>
        /// Goes through the protected copy constructor, which also copies Reason and User, so the
        /// clone shares neither.
        /// </summary>
        public object Clone() => new DowntimeReasonModel(this);

        public DowntimeReasonModel()
        {
        }

        /// <summary>
        /// Reads reason.DowntimeInfo.Record.Equipment, so that whole chain must be loaded.
        /// </summary>
        public DowntimeReasonModel(DowntimeReason reason, ReferenceBookReasonsOfDowntimeData referenceBookReasonsOfDowntimeModel = null)
        {
            if (reason is null)
            {
                throw new ArgumentNullException(nameof(reason));
            }

            Id = reason.Id;
            DowntimeInfoId = reason.DowntimeInfo.Id;
            RecordId = reason.DowntimeInfo.Record.Id;
            RecordType = reason.DowntimeInfo.Record.Type;
            // Reference data from the caller takes priority, then the entity's own reason. With
            // neither, Reason stays null and ReasonId is -1.
            if (referenceBookReasonsOfDowntimeModel != null)
            {
                Reason = referenceBookReasonsOfDowntimeModel;
                ReasonId = referenceBookReasonsOfDowntimeModel.Id;
            }
            else if (reason.Reason is not null)
            {
                Reason = new ReferenceBookReasonsOfDowntimeData(reason.Reason);
                ReasonId = reason.Reason.Id;
            }
            else
            {
                ReasonId = -1;
            }

            StartDate = reason.StartDate;
            EndDate = reason.EndDate;

            if (reason.User is not null)
            {
                User = new UserModel(reason.User);
            }

            EquipmentId = reason.DowntimeInfo.Record.Equipment.Id;
            OperatorComment = reason.OperatorComment;
            Status = reason.Status;
        }

        protected DowntimeReasonModel(DowntimeReasonModel reasonModel)
        {
            if (reasonModel is null)
            {
                throw new ArgumentNullException(nameof(reasonModel));
            }

            Id = reasonModel.Id;
            DowntimeInfoId = reasonModel.DowntimeInfoId;
            RecordId = reasonModel.RecordId;
            RecordType = reasonModel.RecordType;
            ReasonId = reasonModel.ReasonId;
            // Reason is rebuilt from the source data and User is cloned, so the copy holds no
            // references to the source's nested objects.
            if(reasonModel.Reason != null)
            {
                Reason = new ReferenceBookReasonsOfDowntimeData(reasonModel.Reason);
            }
            StartDate = reasonModel.StartDate;
            EndDate = reasonModel.EndDate;

            if (reasonModel.User is not null)
            {
                User = reasonModel.User.Clone();
            }

            EquipmentId = reasonModel.EquipmentId;
            OperatorComment = reasonModel.OperatorComment;
            Status = reasonModel.Status;
        }
    }

    [JsonExcludeTypeInfo]
    public class EquipmentDowntimes<T> where T : class
    {
        public T[] Data { get; set; }

        public int TotalCount { get; set; }

        public string Error { get; set; }
    }
}
