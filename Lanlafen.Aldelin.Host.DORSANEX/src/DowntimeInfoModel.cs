/*
 * Holds one downtime and its reasons, ordered by start date. It lets callers clip the reasons to a
 * new start or end and deep-copy the whole set. The reason list is created empty by the
 * parameterless constructor, and the other constructors chain to it before filling or replacing
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DowntimeInfoModel
    {
        public long Id { get; set; }

        public long RecordId { get; set; }

        public DowntimeStopClass StopClass { get; set; }

        public List<DowntimeReasonModel> Reasons { get; private set; }

        /// <summary>
        /// Deep copy: the private copy constructor clones each reason, so changing the clone's
        /// dates leaves this model untouched.
        /// </summary>
        public DowntimeInfoModel Clone()
        {
            var clone = new DowntimeInfoModel(this);
            return clone;
        }

        /// <summary>
        /// Drops reasons that ended at or before startDate, keeps open ones, sorts by start, then
        /// moves the earliest start to startDate. For example, with 08:00-09:00 and 09:00-open and
        /// a start of 09:30, the first reason is removed and the second now starts at 09:30.
        /// </summary>
        public void SetStartDate(DateTimeOffset startDate)
        {
            Reasons = Reasons.Where(c => !c.EndDate.HasValue || c.EndDate > startDate).OrderBy(c => c.StartDate).ToList();
            var first = Reasons.FirstOrDefault();
            if (first != null)
            {
                first.StartDate = startDate;
            }
        }

        /// <summary>
        /// With a value, reasons starting at or after endDate are dropped and the list is
        /// re-sorted. The last remaining reason then gets endDate, and a null end reopens it
        /// without filtering.
        /// </summary>
        public void SetEndDate(DateTimeOffset? endDate)
        {
            if (endDate.HasValue)
            {
                Reasons = Reasons.Where(c => c.StartDate < endDate).OrderBy(c => c.StartDate).ToList();
            }

            var last = Reasons.LastOrDefault();
            if (last != null)
            {
                last.EndDate = endDate;
            }
        }

        /// <summary>
        /// Requires Record to be loaded. With loadReasons false, Reasons stays empty.
        /// </summary>
        public DowntimeInfoModel(DowntimeInfo downtimeInfo, bool loadReasons = true)
            : this()
        {
            if (downtimeInfo is null)
            {
                throw new ArgumentNullException(nameof(downtimeInfo));
            }

            Id = downtimeInfo.Id;
            RecordId = downtimeInfo.Record.Id;
            StopClass = downtimeInfo.StopClass;

            if (loadReasons)
            {
                foreach (var reason in downtimeInfo.DowntimeReasons.OrderBy(c => c.StartDate))
                {
                    Reasons.Add(new(reason));
                }
            }
        }

        public DowntimeInfoModel(
            DowntimeInfo downtimeInfo,
            EquipmentStateRecordModel recordModel,
            List<DowntimeReasonModel> downtimeReasonModels)
            : this()
        {
            if (downtimeInfo is null)
            {
                throw new ArgumentNullException(nameof(downtimeInfo));
            }

            Id = downtimeInfo.Id;
            RecordId = recordModel.Id;
            // The caller's list is stored as is, not copied, so later changes to either side are
            // shared.
            Reasons = downtimeReasonModels;
            StopClass = downtimeInfo.StopClass;
        }

        DowntimeInfoModel(DowntimeInfoModel model)
            : this()
        {
            if (model is null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            Id = model.Id;
            RecordId = model.RecordId;
            StopClass = model.StopClass;
            // Each reason is cloned so the copy owns separate reason objects.
            Reasons.AddRange(model.Reasons.Select(r => (DowntimeReasonModel)r.Clone()));
        }

        public DowntimeInfoModel()
        {
            Reasons = new List<DowntimeReasonModel>();
        }
    }
}
