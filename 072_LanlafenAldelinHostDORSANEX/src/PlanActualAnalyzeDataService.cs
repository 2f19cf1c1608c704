using AutoMapper;
using DORSANEX.Core;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;
using Lanlafen.Aldelin.Host.Security;
using System.Linq.Expressions;
using Lanlafen.DORSANEX.Host.Contracts.Data;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class PlanActualAnalyzeDataService
{
    /// <summary>
    /// Fixed name of the period context; lookups that use it must match this spelling exactly.
    /// </summary>
    private const string periodContextName = "periodContext";
    private readonly IJobRunPeriodService runPeriodService;
    private readonly IDateTimeOffsetProvider timeProvider;
    private readonly IProductionInfoDataService productionInfoDataService;
    private readonly IUserStore userStore;
    private readonly IDatabaseContext dbContext;
    private readonly IScheduleAnalyticService scheduleAnalyticService;
    private readonly IEquipmentDataService workCenterDataService;

    public PlanActualAnalyzeDataService(IScheduleAnalyticService scheduleAnalyticService, IEquipmentDataService equipmentDataService,
        IJobRunPeriodService runPeriodService, IDateTimeOffsetProvider timeProvider, IProductionInfoDataService productionInfoDataService, IUserStore userStore, IDatabaseContext dbContext)
    {
        this.scheduleAnalyticService = scheduleAnalyticService;
        // The equipment service is held under the name workCenterDataService.
        this.workCenterDataService = equipmentDataService;
        this.runPeriodService = runPeriodService;
        this.timeProvider = timeProvider;
        this.productionInfoDataService = productionInfoDataService;
        this.userStore = userStore;
        this.dbContext = dbContext;
    }

    private class Interval
    {
        public DateTimeOffset Start { get; set; }

        public DateTimeOffset End { get; set; }

        /// <summary>
        /// Duration is End minus Start with no clamping, so an interval whose End precedes Start
        /// gives a negative span, e.g. Start 10:00 and End 09:30 yield -00:30.
        /// </summary>
        public TimeSpan Duration => End - Start;

        public Interval() { }

        public Interval(DateTimeOffset start, DateTimeOffset end)
        {
            Start = start;
            End = end;
        }
    }

    /// <summary>
    /// An interval tagged with the reason it was recorded under, so time can later be grouped by
    /// ReasonId.
    /// </summary>
    private class ReasonInterval : Interval
    {
        public long ReasonId { get; set; }
    }

    /// <summary>
    /// One reason's time for a single job, technology operation and operator, with the intervals
    /// attributed to it.
    /// </summary>
    private class InternalReasonData
    {
        public long JobId { get; set; }

        public long TechnologyOperationId { get; set; }

        public long OperatorId { get; set; }

        public long ReasonId { get; set; }

        /// <summary>
        /// Required, so every initializer must set Intervals; an empty array is allowed and
        /// contributes no time.
        /// </summary>
        public required Interval[] Intervals { get; set; }
    }

    /// <summary>
    /// Total time for one reason as text; IsAdditionalTime marks entries that count as extra time
    /// rather than lost time.
    /// </summary>
    private class ReasonDuration
    {
        public bool IsAdditionalTime
        {
            get;
            set; 
        }

        public required string Reason { get; set; }

        public TimeSpan Duration { get; set; }
    }

}
