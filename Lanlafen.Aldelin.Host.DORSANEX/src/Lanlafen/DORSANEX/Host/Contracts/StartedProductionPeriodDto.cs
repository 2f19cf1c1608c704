/*
 * Production period DTO with the same members as the other started period DTOs. It is cloned
 * shallowly, as they are.
 */
using System;

namespace Lanlafen.DORSANEX.Host.Contracts
{
    /// <summary>
    /// Represents a dto for production period using in Maintenance.
    /// </summary>
    public class StartedProductionPeriodDto : IStartedPeriodDto, ICloneable
    {
        public long Id { get; set; }

        public long EquipmentId { get; set; }

        public string EquipmentName { get; set; }

        public DateTimeOffset StartTime { get; set; }

        public DateTimeOffset EndTime { get; set; }

        public DateTimeOffset? EndTimeActual { get; set; }

        /// <summary>
        /// Typed as MaintenanceType even in this production period DTO.
        /// </summary>
        public MaintenanceType Type { get; set; }

        public string TypeString { get; set; }

        public string Cause { get; set; }

        /// <summary>
        /// Returns object; a cast back to StartedProductionPeriodDto is needed to use the copy.
        /// </summary>
        public object Clone() => MemberwiseClone();
    }
}
