/*
 * Supplies indicator data for Gantt-style charts in two forms: sampled values and threshold
 * validation segments. Both GetIndicatorData overloads fetch raw values from the indicator context
 * and pass each one through a single private converter. That converter turns any kind of value
 * into a plottable number tagged with its data type. Validation segments are read from the
 * database for one indicator, and records that are still open are closed at the last event time
 * reported for the indicator's driver and state.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO.Context;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
    /// <summary>
    /// Gantt segment for one validation record, carrying the colour and name of the threshold
    /// descriptor it was raised against.
    /// </summary>
    public class IndicatorValidationRecordGanttSegment : GanttSegment
    {
        public string Color { get; set; }
        public string Name { get; set; }
    }

    public class IndicatorGanttDataSource : IIndicatorGanttDataSource
    {
        private readonly IDatabaseContext dbContext;
        private readonly IIndicatorContext indicatorContext;
        private readonly IIndicatorDataService indicatorDataService;
        private readonly ILastEventTimestampService lastEventTimestampService;

        public IndicatorGanttDataSource(IDatabaseContext dbContext, IIndicatorContext indicatorContext, IIndicatorDataService indicatorDataService, ILastEventTimestampService lastEventTimestampService)
        {
            this.dbContext = dbContext;
            this.indicatorContext = indicatorContext;
            this.indicatorDataService = indicatorDataService;
            this.lastEventTimestampService = lastEventTimestampService;
        }

        /// <summary>
        /// Maps one stored value to a chart point. Branches are tried in order and the first match
        /// wins, so a null value is always caught before any cast and gets Value 0 with type Null.
        /// </summary>
        private IndicatorPoint GetIndicatorPointFromValue(IndicatorValue value)
        {
            if (value.Value == null)
                return new IndicatorPoint
                {
                    Time = value.TimeStamp,
                    Value = 0,
                    Type = IndicatorDataType.Null
                };
            if (IndicatorHelper.SupportMathOperations(value.ValueType))
            {
                // Numeric kinds keep their value after rounding by the indicator model, so the
                // chart shows the same precision as elsewhere.
                var notNullableValue = IndicatorSimpleModel.RoundIndicatorValue(value.Value);
                return new IndicatorPoint
                {
                    Time = value.TimeStamp,
                    Value = notNullableValue,
                    Type = IndicatorDataType.Numeric
                };
            }

            // Booleans plot as 1 for true and 0 for false, so a logical indicator draws as a step
            // between two levels.
            if (value.ValueType == IndicatorValueType.Bool)
            {
                var notNullableValue = (bool)value.Value;
                return new IndicatorPoint
                {
                    Time = value.TimeStamp,
                    Value = notNullableValue ? 1 : 0,
                    Type = IndicatorDataType.Logical
                };
            }

            // Text values keep their text and plot at the absolute hash of the string, so equal
            // strings share a height within one run; empty or whitespace text plots at 0.
            if (IndicatorHelper.SupportLiteralOperations(value.ValueType))
            {
                var notNullableValue = value.Value.ToString();
                return new IndicatorStringPoint
                {
                    Time = value.TimeStamp,
                    Value = string.IsNullOrWhiteSpace(notNullableValue) ? 0 : Math.Abs(notNullableValue.GetHashCode()),
                    Text = notNullableValue,
                    Type = IndicatorDataType.Literal
                };
            }

            // Any value kind not matched above plots at 0 marked Unknown rather than throwing.
            return new IndicatorPoint
            {
                Time = value.TimeStamp,
                Value = 0,
                Type = IndicatorDataType.Unknown
            };
        }

        public IndicatorPoint[] GetIndicatorData(long indicatorId, DateTimeOffset start, DateTimeOffset end, CancellationToken cancellationToken = new CancellationToken())
            => indicatorContext
                .GetIndicatorData(indicatorId, start, end, cancellationToken)
                .Select(GetIndicatorPointFromValue)
                .ToArray();

        /// <summary>
        /// Same conversion as the id overload, for a caller that already holds the indicator model.
        /// </summary>
        public IndicatorPoint[] GetIndicatorData(IndicatorSimpleModel indicator, DateTimeOffset start, DateTimeOffset end, CancellationToken cancellationToken = new CancellationToken())
            => indicatorContext
                .GetIndicatorData(indicator, start, end, cancellationToken)
                .Select(GetIndicatorPointFromValue)
                .ToArray();

        public Task<IndicatorValidationRecordGanttSegment[]> GetValidationRecordsAsync(long indicatorId, DateTimeOffset start, DateTimeOffset end, CancellationToken cancellationToken)
        {
            var indicator = indicatorDataService.Get(indicatorId);
            // The driver id comes from the owning Equipment if one exists, otherwise from an
            // EquipmentModule; Single throws if the owner is neither.
            var driverId = dbContext.Session.Query.SingleOrDefault<Equipment>(indicator.OwnerId)?.DriverIdentifier ??
                           dbContext.Session.Query.Single<EquipmentModule>(indicator.OwnerId).DriverIdentifier;
            // Fetched before the query so that open records can be closed at the latest event time
            // for this driver, state name, device class and number.
            var lastTimestamp = lastEventTimestampService.GetLastEventTimestampOrDefault(driverId, indicator.StateName, indicator.DeviceClass, indicator.Number);

            // Records with no EndDate end at lastTimestamp, so an active threshold violation spans
            // up to the most recent event instead of having no end.
            return dbContext.Session.Query.All<IndicatorValidationRecord>().Where(x => x.Indicator.Id == indicatorId).WhichIntersectPeriod(start, end).Select(x => new IndicatorValidationRecordGanttSegment{ Id = x.Id, Start = x.StartDate, End = x.EndDate == null ? lastTimestamp : x.EndDate, Color = x.ThresholdDescriptor.Color, Name = x.ThresholdDescriptor.Name }).ToArrayAsync(cancellationToken);
        }
    }
}
