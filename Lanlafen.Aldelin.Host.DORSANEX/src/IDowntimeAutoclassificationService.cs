/*
 * Declares downtime auto-classification handlers keyed by work center state record id or downtime
 * reason id, three asynchronous and one synchronous. It also declares a lookup of the
 * system-defined reason for a downtime.
 */
#nullable enable

using System;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDowntimeAutoclassificationService
    {
        public Task HandleWorkCenterStateClosedAsync(long workCenterStateRecordId, DateTimeOffset endDate);

        public Task HandleUpdateDowntimeAsync(long workCenterStateRecordId, DowntimeInfoModel downtimeInfoModel);

        /// <summary>
        /// operatorComment is nullable under the enabled annotations, so null may be passed.
        /// </summary>
        public Task HandleChangeDowntimeReasonAsync(long downtimeReasonId, long referenceBookReasonOfDowntimeId, string? operatorComment);

        public void ProcessDowntimeClosed(long workCenterStateRecordId, DateTimeOffset endDate);

        public SystemDefinedReasonOfDowntime GetSystemDefinedReason(DowntimeInfo downtimeInfo);
    }
}
