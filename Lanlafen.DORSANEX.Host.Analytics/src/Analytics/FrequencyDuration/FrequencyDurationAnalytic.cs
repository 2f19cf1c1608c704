/*
 * Builds a frequency and duration summary for one work center by counting records and summing
 * their lengths in seconds, for each event category the filter asks for. GetDataAsync looks up
 * shift schedule segments only when the filter names shifts, then hands the first schedule, or
 * null, to GetDataByScheduleAsync. That method calls one category method after another in a fixed
 * order and joins their rows. The grouped categories key records by type, mode or name, label each
 * group with a category suffix and fold records through the shared Aggregator. Error messages and
 * maintenance each give a single row.
 */
using System.Runtime.CompilerServices;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Analytics.Core;
using Lanlafen.DORSANEX.Host.Analytics.Providers.ChannelState;
using Lanlafen.DORSANEX.Host.Analytics.Providers.ControlProgram;
using Lanlafen.DORSANEX.Host.Analytics.Providers.Job;
using Lanlafen.DORSANEX.Host.Analytics.Providers.MachineMode;
using Lanlafen.DORSANEX.Host.Analytics.Providers.Messages;
using Lanlafen.DORSANEX.Host.Analytics.Providers.Subprogram;
using Lanlafen.DORSANEX.Host.Analytics.Providers.WorkCenterState;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Analytics.Analytics.FrequencyDuration;

public class FrequencyDurationAnalytic : IFrequencyDurationAnalytic
{
  private readonly ControlProgramDataService controlProgramDataService;
  private readonly ControlProgramRecordProvider controlProgramRecordProvider;
  private readonly JobTimeSegmentProvider jobTimeSegmentProvider;
  private readonly MachineModeRecordProvider machineModeRecordProvider;
  /// <summary>
  /// Despite its name, this field holds the channel-state provider, and only GetChannelStatesAsync
  /// reads it.
  /// </summary>
  private readonly ChannelStateRecordProvider machineStateRecordProvider;
  private readonly MessagesRecordProvider messagesRecordProvider;
  private readonly IScheduleAnalyticService scheduleAnalyticService;
  private readonly SubprogramRecordProvider subprogramRecordProvider;
  private readonly WorkCenterStateRecordProvider workCenterStateRecordProvider;

  public async Task<IReadOnlyList<FrequencyDurationEventInfo>> GetDataAsync(FrequencyDurationAnalyticFilter filter,
    CancellationToken cancellationToken = default)
  {
    // Fails fast if the call is already cancelled, before any schedule or record query runs.
    cancellationToken.ThrowIfCancellationRequested();
    IReadOnlyList<WorkCenterScheduleSegments> schedules = Array.Empty<WorkCenterScheduleSegments>();
    // With no shifts in the filter, schedules stays empty, so every category queries the plain
    // From..To range without shift clipping.
    if (!filter.Shifts.IsEmpty())
    {
      var scheduleFilter = scheduleAnalyticService.CreateScheduleFilter(filter.From, filter.To, filter.Shifts, filter.PeriodType);
      // Only the filter's single work center is requested, so the first returned schedule segments
      // are the ones that matter.
      schedules = await scheduleAnalyticService.GetScheduleSegmentsAsync(new[]
      {
        filter.WorkCenterId
      }, scheduleFilter, cancellationToken);
    }
    // FirstOrDefault turns an empty schedule list into null, which the category methods treat as
    // "no schedule".
    return await GetDataByScheduleAsync(filter, schedules.FirstOrDefault(), cancellationToken);
  }
  
  /// <summary>
  /// Adds one occurrence and the segment's length to the running row, and returns it so callers
  /// store the result back. That works whether FrequencyDurationEventInfo is a class or a struct.
  /// The struct constraint lets record structs pass without boxing. Example: a segment from
  /// 10:00:00 to 10:01:30 adds 1 to Count and 90 to Duration.
  /// </summary>
  private static FrequencyDurationEventInfo Aggregator<T>(FrequencyDurationEventInfo a, T segment)
    where T : struct, ITimeSegment
  {
    a.Count++;
    // TotalSeconds keeps fractions, so sub-second segments still add to Duration.
    a.Duration += (segment.End - segment.Start).TotalSeconds;
    return a;
  }

  private async Task<IEnumerable<FrequencyDurationEventInfo>> GetWorkCenterStatesAsync(FrequencyDurationAnalyticFilter filter,
    WorkCenterScheduleSegments? schedule, CancellationToken cancellationToken)
  {
    // Keyed by state type, so each distinct type seen in the range becomes exactly one row.
    var workCenterStatesResults = new Dictionary<MachineStateType, FrequencyDurationEventInfo>();
    await foreach (var item in workCenterStateRecordProvider.GetRecordsAsync(filter.WorkCenterId, filter.From, filter.To, schedule,
      cancellationToken))
    {
      // The first record of a type creates its row, named as the type followed by the category in
      // brackets.
      if (!workCenterStatesResults.TryGetValue(item.Type, out var result))
        result = new FrequencyDurationEventInfo { EventName = $"{item.Type.GetName()} [{EventStateType.WorkCenterStates.GetName()}]" };
      workCenterStatesResults[item.Type] = Aggregator(result, item);
    }
    // With no records, one placeholder row carrying the bare category name is returned. Count and
    // Duration stay at their defaults, so the category still appears in the output.
    if (workCenterStatesResults.Count == 0)
      return new[] { new FrequencyDurationEventInfo { EventName = EventStateType.WorkCenterStates.GetName() } };
    // Sorting by name gives a stable order that doesn't depend on dictionary enumeration.
    return workCenterStatesResults.Values.OrderBy(x => x.EventName);
  }

  private async Task<IEnumerable<FrequencyDurationEventInfo>> GetChannelStatesAsync(FrequencyDurationAnalyticFilter filter,
    WorkCenterScheduleSegments? schedule, CancellationToken cancellationToken)
  {
    var machineStatesResults = new Dictionary<MachineStateType, FrequencyDurationEventInfo>();
    // Same grouping as work center states, but the query is also narrowed to the filter's channel
    // number.
    await foreach (var item in machineStateRecordProvider.GetRecordsAsync(filter.WorkCenterId, filter.ChannelNumber, filter.From, filter.To, schedule,
      cancellationToken))
    {
      if (!machineStatesResults.TryGetValue(item.Type, out var result))
        result = new FrequencyDurationEventInfo { EventName = $"{item.Type.GetName()} [{EventStateType.ChannelStates.GetName()}]" };
      machineStatesResults[item.Type] = Aggregator(result, item);
    }
    if (machineStatesResults.Count == 0)
      return new[] { new FrequencyDurationEventInfo { EventName = EventStateType.ChannelStates.GetName() } };
    return machineStatesResults.Values.OrderBy(x => x.EventName);
  }

  private async Task<IEnumerable<FrequencyDurationEventInfo>> GetMachineModesAsync(FrequencyDurationAnalyticFilter filter,
    WorkCenterScheduleSegments? schedule, CancellationToken cancellationToken)
  {
    // The fully qualified name picks the contracts type rather than the imported
    // Providers.MachineMode namespace.
    var machineModesResults = new Dictionary<Lanlafen.DORSANEX.Contracts.MachineMode, FrequencyDurationEventInfo>();
    await foreach (var item in machineModeRecordProvider.GetRecordsAsync(filter.WorkCenterId, filter.ChannelNumber, filter.From, filter.To, schedule,
      cancellationToken))
    {
      if (!machineModesResults.TryGetValue(item.Mode, out var result))
        result = new FrequencyDurationEventInfo { EventName = $"{item.Mode.GetName()} [{EventStateType.MachineModes.GetName()}]" };
      machineModesResults[item.Mode] = Aggregator(result, item);
    }
    if (machineModesResults.Count == 0)
      return new[] { new FrequencyDurationEventInfo { EventName = EventStateType.MachineModes.GetName() } };
    return machineModesResults.Values.OrderBy(x => x.EventName);
  }

  private async Task<IEnumerable<FrequencyDurationEventInfo>> GetControlProgramsAsync(FrequencyDurationAnalyticFilter filter,
    WorkCenterScheduleSegments? schedule, CancellationToken cancellationToken)
  {
    var controlProgramsResults = new Dictionary<string, FrequencyDurationEventInfo>();
    // This provider call takes no schedule, so shift clipping is done here instead. Without a
    // schedule the whole From..To range is read. A schedule with a null Period reads nothing,
    // which leads to the placeholder row.
    if (schedule is null)
    {
      await foreach (var item in controlProgramRecordProvider.GetRecordsAsync(filter.WorkCenterId, filter.ChannelNumber, filter.From, filter.To, cancellationToken))
        Update(item);
    }
    else if (schedule.Period is not null)
    {

      // ReSharper disable once SuggestVarOrType_SimpleTypes
      var programs = controlProgramRecordProvider.GetRecordsAsync(filter.WorkCenterId, filter.ChannelNumber, schedule.Period.Start, schedule.Period.End, cancellationToken)
        .IntersectAsync(schedule.ScheduleSegments, (record, shift, start, end) => new ControlProgramRecordModel
          {
            Id = record.Id, Start = start, End = end, MainProgram = record.MainProgram
          },
          cancellationToken);
      await foreach (var program in programs)
      {
        Update(program);
      }
    }
    
    // ReSharper disable once InconsistentNaming
    void Update(ControlProgramRecordModel item)
    {
      // An empty name list means no program filter. Otherwise the resolved program name must be
      // listed, but grouping below still uses the raw MainProgram value.
      if (filter.MainProgramNames.Count > 0 && !filter.MainProgramNames.Contains(controlProgramDataService.GetProgramName(item.MainProgram)))
        return;
      if (!controlProgramsResults.TryGetValue(item.MainProgram, out var result))
        result = new FrequencyDurationEventInfo { EventName = $"{item.MainProgram} [{EventStateType.ControlProgramExecution.GetName()}]" };
      controlProgramsResults[item.MainProgram] = Aggregator(result, item);
    }

    if (controlProgramsResults.Count == 0)
      return new[] { new FrequencyDurationEventInfo { EventName = EventStateType.ControlProgramExecution.GetName() } };
    return controlProgramsResults.Values.OrderBy(x => x.EventName);
  }

  private async Task<IEnumerable<FrequencyDurationEventInfo>> GetSubprogramsAsync(FrequencyDurationAnalyticFilter filter,
    WorkCenterScheduleSegments? schedule, CancellationToken cancellationToken)
  {
    // Despite the variable name, this dictionary is keyed by subprogram name.
    var controlProgramsResults = new Dictionary<string, FrequencyDurationEventInfo>();
    await foreach (var item in subprogramRecordProvider.GetRecordsAsync(filter.WorkCenterId, filter.ChannelNumber, filter.From, filter.To, schedule,
      cancellationToken))
    {
      if (!controlProgramsResults.TryGetValue(item.SubprogramName, out var result))
        result = new FrequencyDurationEventInfo { EventName = $"{item.SubprogramName} [{EventStateType.SubprogramExecution.GetName()}]" };
      controlProgramsResults[item.SubprogramName] = Aggregator(result, item);
    }
    if (controlProgramsResults.Count == 0)
      return new[] { new FrequencyDurationEventInfo { EventName = EventStateType.SubprogramExecution.GetName() } };
    return controlProgramsResults.Values.OrderBy(x => x.EventName);
  }

  private async Task<FrequencyDurationEventInfo> GetErrorMessagesAsync(FrequencyDurationAnalyticFilter filter,
    WorkCenterScheduleSegments? schedule, CancellationToken cancellationToken)
  {
    // Always one row for this category, whether or not any matching messages are found.
    var result = new FrequencyDurationEventInfo { EventName = EventStateType.ErrorMessages.GetName() };
    // Uses the same schedule branching as control programs: the full range when there is no
    // schedule, and nothing when Period is null.
    if (schedule is null)
    {
      await foreach (var item in messagesRecordProvider.GetRecordsAsync(filter.WorkCenterId, filter.ChannelNumber, filter.From, filter.To, cancellationToken))
        Update(item);
    }
    else if (schedule.Period is not null)
    {
      // ReSharper disable once SuggestVarOrType_SimpleTypes
      var segments = messagesRecordProvider.GetRecordsAsync(filter.WorkCenterId, filter.ChannelNumber, schedule.Period.Start, schedule.Period.End, cancellationToken)
        .IntersectAsync(schedule.ScheduleSegments, (record, shift, start, end) => new MessageRecordModel
          {
            Id = record.Id, Start = start, End = end, Type = record.Type, Text = record.Text
          },
          cancellationToken);
      await foreach (var item in segments)
      {
        Update(item);
      }
    }
    
    // ReSharper disable once InconsistentNaming
    void Update(MessageRecordModel item)
    {
      // Only Error and Alarm messages count; every other message type is read but leaves the row
      // unchanged.
      if (item.Type is MachineMessageType.Error or MachineMessageType.Alarm)
        result = Aggregator(result, item);
    }

    return result;
  }

  private async Task<FrequencyDurationEventInfo> GetMaintenanceAsync(FrequencyDurationAnalyticFilter filter, WorkCenterScheduleSegments? schedule,
    CancellationToken cancellationToken)
  {
    // The maintenance provider applies the schedule itself. The result is one row, with zero count
    // when there are no segments.
    var result = new FrequencyDurationEventInfo { EventName = EventStateType.Maintenance.GetName() };
    await foreach (var item in jobTimeSegmentProvider.GetMaintenanceTimeSegmentsAsync(filter.WorkCenterId, filter.From, filter.To, schedule, cancellationToken))
      result = Aggregator(result, item);
    return result;
  }

  /// <summary>
  /// The output order is fixed by these checks, not by the order of EventTypes, and duplicate
  /// entries in EventTypes have no effect. Categories are queried one after another. An empty
  /// EventTypes gives an empty list.
  /// </summary>
  private async Task<IReadOnlyList<FrequencyDurationEventInfo>> GetDataByScheduleAsync(FrequencyDurationAnalyticFilter filter,
    WorkCenterScheduleSegments? schedule, CancellationToken cancellationToken)
  {
    var result = new List<FrequencyDurationEventInfo>();
    if (filter.EventTypes.Contains(EventStateType.WorkCenterStates))
      result.AddRange(await GetWorkCenterStatesAsync(filter, schedule, cancellationToken));
    if (filter.EventTypes.Contains(EventStateType.ChannelStates))
      result.AddRange(await GetChannelStatesAsync(filter, schedule, cancellationToken));
    if (filter.EventTypes.Contains(EventStateType.MachineModes))
      result.AddRange(await GetMachineModesAsync(filter, schedule, cancellationToken));
    if (filter.EventTypes.Contains(EventStateType.ControlProgramExecution))
      result.AddRange(await GetControlProgramsAsync(filter, schedule, cancellationToken));
    if (filter.EventTypes.Contains(EventStateType.SubprogramExecution))
      result.AddRange(await GetSubprogramsAsync(filter, schedule, cancellationToken));
    if (filter.EventTypes.Contains(EventStateType.ErrorMessages))
      result.Add(await GetErrorMessagesAsync(filter, schedule, cancellationToken));
    if (filter.EventTypes.Contains(EventStateType.Maintenance))
      result.Add(await GetMaintenanceAsync(filter, schedule, cancellationToken));
    return result;
  }

  /// <summary>
  /// Stores the injected providers and services as given; the constructor adds no null checks.
  /// </summary>
  public FrequencyDurationAnalytic(WorkCenterStateRecordProvider workCenterStateRecordProvider,
    ChannelStateRecordProvider machineStateRecordProvider,
    MachineModeRecordProvider machineModeRecordProvider,
    MessagesRecordProvider messagesRecordProvider,
    ControlProgramRecordProvider controlProgramRecordProvider,
    SubprogramRecordProvider subprogramRecordProvider,
    JobTimeSegmentProvider jobTimeSegmentProvider,
    IScheduleAnalyticService scheduleAnalyticService,
    ControlProgramDataService controlProgramDataService)
  {
    this.workCenterStateRecordProvider = workCenterStateRecordProvider;
    this.machineStateRecordProvider = machineStateRecordProvider;
    this.machineModeRecordProvider = machineModeRecordProvider;
    this.messagesRecordProvider = messagesRecordProvider;
    this.controlProgramRecordProvider = controlProgramRecordProvider;
    this.subprogramRecordProvider = subprogramRecordProvider;
    this.jobTimeSegmentProvider = jobTimeSegmentProvider;
    this.scheduleAnalyticService = scheduleAnalyticService;
    this.controlProgramDataService = controlProgramDataService;
  }
}
