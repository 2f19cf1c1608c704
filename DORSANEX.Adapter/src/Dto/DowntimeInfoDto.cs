using DORSANEX.Core.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;
using System;

namespace DORSANEX.Adapter.Dto
{
    /// <summary>
    /// Downtime details attached to one equipment state record.
    /// </summary>
    public class DowntimeInfoDto : IIdContainer
    {
        public EquipmentStateDto Record { get; private set; }

        public long Id { get; private set; }

        /// <summary>
        /// A null record is rejected; StopClass starts as None (not determined) until classified.
        /// </summary>
        public DowntimeInfoDto(EquipmentStateDto record) {
            this.Record = record ?? throw new ArgumentNullException(nameof(record));
            this.StopClass = DowntimeStopClass.None;
        }

        /// <summary>
        /// Parameterless constructor leaves Record null and StopClass at the enum default.
        /// </summary>
        public DowntimeInfoDto()
        {
        }

        public DowntimeStopClass StopClass { get; set; } 
     }
}
