using System.Diagnostics.CodeAnalysis;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Service to operate the schedule.
  /// </summary>
  public interface IScheduleAnalyticService
  {
    /// <summary>
    /// Retrieves schedule segment for group of work centers.
    /// </summary>
    IReadOnlyList<ScheduleSegment> GetScheduleSegments(long structuralUnitId, ScheduleFilter filter);

    /// <summary>
    /// Retrieves schedule segments for group of work centers.
    /// </summary>
    Task<IReadOnlyList<ScheduleSegment>> GetScheduleSegmentsAsync(long structuralUnitId, ScheduleFilter filter, CancellationToken cancellationToken);

    /// <summary>
    /// Retrieves schedule segments for multiple work centers.
    /// </summary>
    IReadOnlyList<WorkCenterScheduleSegments> GetScheduleSegments(IReadOnlyCollection<long> workCenterIds, ScheduleFilter filter);

    /// <summary>
    /// Retrieves schedule segments for multiple work centers.
    /// </summary>
    Task<IReadOnlyList<WorkCenterScheduleSegments>> GetScheduleSegmentsAsync(IReadOnlyCollection<long> workCenterIds, ScheduleFilter filter, CancellationToken cancellationToken);

    /// <summary>
    /// Returns information about current shift.
    /// </summary>
    /// <param name="workCenterIds">Id of schedule.</param>
    /// <param name="timestamp">Timestamp.</param>
    /// <returns>Information about current shift.</returns>
    ValueTuple<ShiftInfo, BreakInfo> GetCurrentShiftInfo(long workCenterIds, DateTimeOffset timestamp);

    /// <summary> 
    /// Get ShiftsScheduleId to structural units,
    /// returns <c>true</c> if group of equipments have common shifts schedule.
    /// </summary>
    /// <param name="structuralUnitIds">Group of work center structural units ids.</param>
    /// <param name="scheduleId">Common shifts schedule id.</param>
    /// <returns><c>true</c> if provided group of work centers have common shifts schedule; <c>false</c> otherwise</returns>
    bool TryGetCommonScheduleId(IReadOnlyList<long> structuralUnitIds, [NotNullWhen(true)] out long? scheduleId);

    /// <summary>
    /// Schedule Break between shifts name
    /// </summary>
    string BreakBetweenShiftsName { get; }

    /// <summary>
    /// Returns the current shift period.
    /// </summary>
    /// <param name="scheduleId">Schedule id</param>
    /// <param name="now">Specified timestamp</param>
    TimePeriod GetCurrentShiftPeriod(long scheduleId, DateTimeOffset now);

    /// <summary>
    /// Returns the previous shift period.
    /// </summary>
    /// <param name="scheduleId">Schedule id</param>
    /// <param name="now">Specified timestamp</param>
    TimePeriod GetPreviousShiftPeriod(long scheduleId, DateTimeOffset now);

    /// <summary>
    /// Returns the last shift period.
    /// </summary>
    /// <param name="scheduleId">Schedule id</param>
    /// <param name="now">Specified timestamp</param>
    TimePeriod GetLastShiftPeriod(long scheduleId, long shiftNameId, DateTimeOffset now);

    /// <summary>
    /// Creates instance of schedule filter.
    /// </summary>
    /// <param name="start">The start.</param>
    /// <param name="end">The end.</param>
    /// <param name="shiftsFilter">Shifts filter</param>
    /// <param name="filterPeriodType">Filter period type.</param>
    /// <exception cref="ArgumentOutOfRangeException">filterPeriodType - null</exception>
    ScheduleFilter CreateScheduleFilter(DateTimeOffset start, DateTimeOffset end, ShiftsFilter shiftsFilter = null, FilterPeriodType? filterPeriodType = null);
  }
}
