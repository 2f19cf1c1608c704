/*
 * Extends the downtime model with the equipment id and the record's start and end dates.
 */
using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class FullDowntimeInfoModel : DowntimeInfoModel
    {
        public long EquipmentId { get; set; }
        public DateTimeOffset RecordStartDate { get; set; }
        public DateTimeOffset? RecordEndDate { get; set; }
        /// <summary>
        /// The base constructor loads the reasons, since loadReasons defaults to true.
        /// Record.Equipment must also be loaded for the line below.
        /// </summary>
        public FullDowntimeInfoModel(DowntimeInfo downtimeInfo)
            : base(downtimeInfo)
        {
            EquipmentId = downtimeInfo.Record.Equipment.Id;
            RecordStartDate = downtimeInfo.Record.StartDate;
            RecordEndDate = downtimeInfo.Record.EndDate;
        }
        public FullDowntimeInfoModel()
        {
        }
    }
}
