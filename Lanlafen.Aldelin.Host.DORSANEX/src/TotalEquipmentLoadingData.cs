/*
 * Holds working and non-working hour durations as doubles, with production, adjustment,
 * switched-on, undefined and emergency-stop parts. Nothing here computes totals or checks that the
 * parts add up.
 */
#nullable enable
using DORSANEX.Core.Localization;
using DORSANEX.Core.Microservice;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TotalEquipmentLoadingData
    {
        /// <summary>
        /// The unit of these durations is not fixed by this class.
        /// </summary>
        public double TotalWorkingHoursDuration { get; set; }

        public double TotalNonWorkingHoursDuration { get; set; }

        public double WorkingHoursProductionDuration { get; set; }

        public double WorkingHoursAdjustmentDuration { get; set; }

        public double WorkingHoursScheduledSwitchedOnDuration { get; set; }

        public double WorkingHoursUnscheduledSwitchedOnDuration { get; set; }

        public double WorkingHoursUndefinedSwitchedOnDuration { get; set; }

        public double WorkingHoursEmergencyStopDuration { get; set; }

        public double NonWorkingHoursProductionDuration { get; set; }

        public double NonWorkingHoursAdjustmentDuration { get; set; }
    }
}
