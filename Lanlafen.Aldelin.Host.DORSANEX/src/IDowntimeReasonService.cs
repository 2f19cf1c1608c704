/*
 * Declares downtime reason lookups and changes: allowed reasons filtered by equipment ids and
 * flags, classified states and short-downtime checks per work center, and queries. It also covers
 * creating a reason record for a downtime, and setting, removing and closing reasons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDowntimeReasonService
    {
        /// <summary>
        /// All three flags default to false, so passing only equipment ids leaves every flag off.
        /// </summary>
        List<ReferenceBookReasonsOfDowntimeData> GetAllowedDowntimeReasons(
            IReadOnlyCollection<long> equipmentIds,
            bool considerAnalyticsFlag = false,
            bool considerOperatorFlag = false,
            bool defaultReasonIsFirst = false);

        /// <summary>
        /// Marked Obsolete without the error flag, so existing calls still compile, with a warning
        /// pointing to the equipment-id overload.
        /// </summary>
        [Obsolete("Необходимо использовать перегрузку метода с equipmentId, для поддержки фильтрации причин простоя по структуре предприятия")]
        List<ReferenceBookReasonsOfDowntimeData> GetAllowedDowntimeReasons(
            bool considerAnalyticsFlag = false,
            bool considerOperatorFlag = false,
            bool defaultReasonIsFirst = false);

        MachineStateType[] GetDowntimeClassifiedStates(long workCenterId);

        bool IsShortDowntime(long workCenterId, IStateRecordModel model, bool ignoreShortDowntime, TimeSpan shortDowntimeDuration);

        IQueryable<ReferenceBookReasonsOfDowntimeData> Get();

        ReferenceBookReasonsOfDowntimeData Get(long id);

        /// <summary>
        /// endDate is nullable and the comment and user SID default, so a reason can be created
        /// from just a downtime, a reason and a start date.
        /// </summary>
        DowntimeReasonModel Create(
            DowntimeInfo downtimeInfo,
            ReferenceBookReasonsOfDowntime reason,
            DateTimeOffset startDate,
            DateTimeOffset? endDate,
            string operatorComment = default,
            string userSid = default);

        void SetDowntimeReason(long downtimeReasonId, long referenceBookReasonOfDowntimeId, string operatorComment);

        void Remove(DowntimeReason downtimeReason);

        void Remove(IEnumerable<DowntimeReason> downtimeReasons);

        void Close(DowntimeReason downtimeReason, DateTimeOffset closeDate);
    }
}
