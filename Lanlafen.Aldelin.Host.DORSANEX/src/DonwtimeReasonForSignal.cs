/*
 * Holds the data of one downtime reason for an event, with every property settable and the
 * constructor filling all but ReasonRefId and DowntimeId. GetFieldValue lets callers read the
 * constructor-filled properties by name instead of through typed access.
 */
using System;

using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    
    using Lanlafen.Aldelin.Host.Base;

    using Lanlafen.DORSANEX.Host.Contracts;
    
    /// <summary>
    /// The Title attributes on the class and its properties carry keys, not display text; the keys
    /// match neither the C# member names nor the names GetFieldValue accepts.
    /// </summary>
    [Title("title_donwtimeReasonForSignal")]
    public class DonwtimeReasonForSignal : IRecordEventInfo, ILighweightEventInfo
    {
        [Title("title_driverIdentifier")]
        public Guid DriverIdentifier { get; set; }
        
        [Title("title_fireTimeStamp")]
        public DateTimeOffset TimeStamp { get; set; }

        [Title("title_startTime")]
        public DateTimeOffset EventStartTime { get; set; }

        [Title("title_endTime")]
        public DateTimeOffset? EventEndTime { get; set; }

        
        [Title("title_name")]
        public string Name { get; set; }
        
        [Title("title_systemDefinedReasonOfDowntime")]
        public SystemDefinedReasonOfDowntime? SystemDefinedReasonOfDowntime { get; set; }
        
        [Title("title_status")]
        public DowntimeStatus Status { get; set; }

        [Title("title_operatorComment")]
        public string OperatorComment { get; set; }
        
        /// <summary>
        /// Not set by the constructor, so it stays 0 until assigned, and GetFieldValue cannot
        /// return it.
        /// </summary>
        public long ReasonRefId { get; set; }
        
        /// <summary>
        /// Like ReasonRefId, it is left at 0 by the constructor and GetFieldValue does not cover
        /// it.
        /// </summary>
        public long DowntimeId { get; set; }

        public DonwtimeReasonForSignal(
            Guid driverIdentifier,
            string name,
            SystemDefinedReasonOfDowntime? systemDefinedReasonOfDowntime,
            DowntimeStatus status,
            DateTimeOffset fireTime,
            DateTimeOffset startTime,
            DateTimeOffset? endTime,
            string operatorComment)
        {
            DriverIdentifier = driverIdentifier;
            Name = name;
            SystemDefinedReasonOfDowntime = systemDefinedReasonOfDowntime;
            Status = status;
            // The constructor's fireTime becomes TimeStamp; it is separate from the event's own
            // start and end.
            TimeStamp = fireTime;
            EventStartTime = startTime;
            EventEndTime = endTime;
            OperatorComment = operatorComment;
        }
        
        /// <summary>
        /// Matches fieldName exactly and case-sensitively against property names and boxes the
        /// value. An EventEndTime without a value comes back as null. Any other name, including
        /// "ReasonRefId", "DowntimeId" or a differently cased name, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public object GetFieldValue(string fieldName)
        {
            return fieldName switch
            {
                "DriverIdentifier" => DriverIdentifier,
                "TimeStamp" => TimeStamp,
                "EventStartTime" => EventStartTime,
                "EventEndTime" => EventEndTime,
                "Name" => Name,
                "SystemDefinedReasonOfDowntime" => SystemDefinedReasonOfDowntime,
                "Status" => Status,
                "OperatorComment" => OperatorComment,
                _ => throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field"),
            };
        }
    }
}
