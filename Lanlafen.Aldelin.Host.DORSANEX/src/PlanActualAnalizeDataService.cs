/*
 * Holds the services for plan-versus-actual analysis, supplied through the constructor, and
 * private shapes for time intervals and reason data. Interval measures a span, ReasonInterval tags
 * it with a reason id, InternalReasonData groups intervals under job, operation, operator and
 * reason ids, and ReasonDuration pairs a reason text with a total time.
 */
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class PlanActualAnalizeDataService
    {
        private readonly IScheduleService scheduleService;
        private readonly IProductionInfoDataService productionInfoDataService;
        private readonly IJobRunPeriodService runPeriodService;
        private readonly global::DORSANEX.Core.Services.IDateTimeOffsetProvider timeProvider;
        private readonly ISecurityService securityService;
        private readonly IEquipmentDataService equipmentDataService;

        public PlanActualAnalizeDataService(IScheduleService scheduleService, IEquipmentDataService equipmentDataService,
            IProductionInfoDataService productionInfoDataService, IJobRunPeriodService runPeriodService,
            global::DORSANEX.Core.Services.IDateTimeOffsetProvider timeProvider,
            ISecurityService securityService)
        {
            // Only the schedule and production-info services are rejected when null; the other
            // four are stored as given, null included.
            this.scheduleService =
                scheduleService ?? throw new ArgumentNullException(nameof(scheduleService));
            this.equipmentDataService = equipmentDataService;
            this.productionInfoDataService = productionInfoDataService ??
                                             throw new ArgumentNullException(nameof(productionInfoDataService));

            this.runPeriodService = runPeriodService;
            this.timeProvider = timeProvider;
            this.securityService = securityService;
        }

        private class Interval
        {
            public DateTimeOffset Start { get; set; }

            public DateTimeOffset End { get; set; }

            /// <summary>
            /// Computed on each read from the current Start and End, so it follows later changes to
            /// either. Start 10:00 and End 10:30 give 30 minutes; an End before Start gives a
            /// negative span.
            /// </summary>
            public TimeSpan Duration => this.End - this.Start;

            public Interval()
            {

            }

            public Interval(DateTimeOffset start, DateTimeOffset end)
            {
                this.Start = start;
                this.End = end;
            }
        }

        private class ReasonInterval : Interval
        {
            /// <summary>
            /// Ties this span to a reason by numeric id; the reason's text is held separately, as
            /// in ReasonDuration.Reason.
            /// </summary>
            public long ReasonId { get; set; }

            public ReasonInterval()
            {

            }
        }

        private class InternalReasonData
        {
            public long JobId { get; set; }

            public long TechnologyOperationId { get; set; }

            public long OperatorId { get; set; }

            public long ReasonId { get; set; }

            /// <summary>
            /// Several spans can belong to one job, operation, operator and reason combination.
            /// </summary>
            public Interval[] Intervals { get; set; }

            public InternalReasonData()
            {
            }
        }

        private class ReasonDuration
        {
            /// <summary>
            /// Separates additional-time entries from other entries that share the same reason
            /// text.
            /// </summary>
            public bool IsAdditionalTime { get; set; }

            public string Reason { get; set; }

            public TimeSpan Duration { get; set; }

        }
    }
}
