/*
 * Holds one downtime's dates, status, operator comment and the ids linking it to a reference-book
 * reason, a state record and equipment; it has no behavior.
 */
using System;

using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DowntimeCacheItem
    {
        public long Id { get; set; }
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset? EndDate { get; set; }
        public DowntimeStatus Status { get; set; }
        public string OperatorComment { get; set; }
        public long ReferenceBookReasonId { get; set; }
        public long RecordId { get; set; }
        public long EquipmentId { get; set; }
        public MachineStateType RecordType { get; set; }
        
    }
}
