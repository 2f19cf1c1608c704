/*
 * Describes one span of downtime: Start and UserSid must be given when it is created, and every
 * property is init-only, so nothing changes afterwards.
 */
using System;

using DORSANEX.Core.Localization;

using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DowntimeFragment
    {
        public required DateTimeOffset Start { get; init; }
        public DateTimeOffset? End { get; init; }
        public string? Comment { get; init; }
        public required string UserSid { get; init; }
       
        public long? ReasonId { get; init; }
        public SystemDefinedReasonOfDowntime? SystemDefinedReasonOfDowntime { get; init; }
    }
}
