/*
 * Tracks one equipment's state intervals over a rolling four-hour window. The constructor loads
 * stored records for that window, keeps at most one open interval and computes per-state totals.
 * ChangeState then adds or replaces intervals by record id and may make the new one current.
 * RecalculateStateSummaryDurations prunes and clips intervals to the window and books the
 * unaccounted remainder as Undefined. Interval access is locked; the class also stores per-event
 * custom values and driver state identifiers.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Состояние оборудования
/// </summary>
public class EquipmentState
{
  /// <summary>
  /// Window length for the summaries: four hours, i.e. 14400 seconds.
  /// </summary>
  private static readonly TimeSpan InPeriod = new TimeSpan(4, 0, 0);

  private readonly Dictionary<EventInfoType, object> customValues = new Dictionary<EventInfoType, object>();
  /// <summary>
  /// Keyed by record id, so a repeated record replaces its earlier interval.
  /// </summary>
  private Dictionary<long, EquipmentStateInterval> intervals;
  private readonly object intervalsLock = new object();
  private EquipmentStateInterval? lastInterval;

  /// <summary>
  /// Идентификатор состояния драйвера
  /// </summary>
  public List<Guid> DriverStateIdentifiers { get; }

  /// <summary>
  /// Текущее состояние
  /// </summary>
  public MachineStateType CurrentState => lastInterval?.State ?? MachineStateType.Undefined;

  /// <summary>
  /// Продолжительность состояний (в секундах)
  /// </summary>
  public Dictionary<MachineStateType, double> StateSummaryDurationsInSeconds { get; private set; }
  /// <summary>
  /// Продолжительность текущего состояния (в секундах)
  /// </summary>
  public long CurrentStateDurationInSeconds {
    // Measured from RealFrom, not the clipped From, so it can exceed the window; zero when there
    // is no current interval.
    get { return lastInterval == null ? 0 : Convert.ToInt64((DateTimeOffset.Now - lastInterval.RealFrom).TotalSeconds); }
  }

  /// <summary>
  /// Добавить запись изменений состояния
  /// </summary>
  public void ChangeState(EquipmentStateRecordModel model)
  {
    var interval = new EquipmentStateInterval(model);
    lock (intervalsLock) {
      intervals[model.Id] = interval;
      // The new interval becomes current if none exists, if it is still open, or if both are
      // closed and it ends later; a closed interval never replaces an open one.
      if (lastInterval == null || interval.To == null || (lastInterval.To != null && lastInterval.To < interval.To))
        lastInterval = interval;
    }
  }

  /// <summary>
  /// Получить значение
  /// </summary>
  public T? GetCustomValue<T>(EventInfoType eq)
  {
    // Missing keys give default(T); a stored value of another type makes the cast throw.
    if (customValues.ContainsKey(eq))
      return (T)customValues[eq];
    return default(T);
  }

  /// <summary>
  /// Задать значение
  /// </summary>
  public void SetCustomValue(EventInfoType eventInfoType, object value)
  {
    if (customValues.ContainsKey(eventInfoType))
      customValues[eventInfoType] = value;
    else
      customValues.Add(eventInfoType, value);
  }

  /// <summary>
  /// Пересчёт длительности статусов
  /// </summary>
  public void RecalculateStateSummaryDurations()
  {
    var until = DateTime.Now;
    var from = until - InPeriod;
    lock (intervalsLock) {
      // Drops intervals that ended at or before the window start; open ones are always kept.
      intervals = intervals.Values
                            .Where(i => i.To == null || i.To > from)
                            .ToDictionary(c => c.EquipmentStateRecordId, c => c);
      // Clips earlier starts to the window start; RealFrom stays unchanged.
      foreach (var i in intervals.Values.Where(i => i.From < from).ToArray())
        i.From = from;
      var stateSummaryDurationsInSeconds = new Dictionary<MachineStateType, double>();
      // Open intervals count up to now.
      foreach (var d in intervals.Values.GroupBy(i => i.State).ToDictionary(y => y.Key, y => y.Sum(z => ((z.To ?? until) - z.From).TotalSeconds)))
        stateSummaryDurationsInSeconds[d.Key] = d.Value;
      var t = InPeriod.TotalSeconds;
      // Example: Running 10800 s and Idle 1800 s leave 1800 s, which is added to Undefined; a
      // remainder of 0.1 s or less counts as zero.
      var rest = t - stateSummaryDurationsInSeconds.Sum(d => d.Value);
      var val = rest > 0.1 ? rest : 0;
      if (stateSummaryDurationsInSeconds.ContainsKey(MachineStateType.Undefined))
        stateSummaryDurationsInSeconds[MachineStateType.Undefined] += val;
      else
        stateSummaryDurationsInSeconds.Add(MachineStateType.Undefined, val);
      StateSummaryDurationsInSeconds = stateSummaryDurationsInSeconds;
    }
  }

  /// <summary>
  /// Добавить хранилище настройки событий
  /// </summary>
  public void AddSettingEventStorage(SettingEventStorage settingEventStorage)
  {
    DriverStateIdentifiers.Add(settingEventStorage.DriverStateIdentifier);
  }

  /// <summary>
  /// Удалить хранилище настройки событий
  /// </summary>
  public void RemoveSettingEventStorage(SettingEventStorage settingEventStorage)
  {
    // Remove drops only the first match, while Add allows duplicates.
    if (DriverStateIdentifiers.Contains(settingEventStorage.DriverStateIdentifier))
      DriverStateIdentifiers.Remove(settingEventStorage.DriverStateIdentifier);
  }

  /// <summary>
  /// .ctor
  /// </summary>
  public EquipmentState(Equipment equipment, EquipmentStateRecordContext equipmentStateRecordContext)
  {
    var until = DateTime.Now;
    var from = until - InPeriod;
    StateSummaryDurationsInSeconds = new Dictionary<MachineStateType, double>();

    DriverStateIdentifiers = equipment.SettingEventStorages.Select(ses => ses.DriverStateIdentifier).ToList();

    var equipmentId = equipment.Id;
    // ToDictionary throws if two records share an id.
    intervals = equipmentStateRecordContext.GetModelRecords(equipmentId, from, until, false)
      .OrderBy(m => m.StartDate)
      .Select(m => new EquipmentStateInterval(m)).ToDictionary(m => m.EquipmentStateRecordId, m => m);
    // Удаляем кривые записи
    foreach (var i in intervals.Values.Where(c => !c.To.HasValue).OrderByDescending(c => c.RealFrom).Skip(1).Select(c => c.EquipmentStateRecordId).ToArray())
      intervals.Remove(i);
    
    // Runs before lastInterval is set; afterwards at most one open interval remains, and it
    // becomes current, or null if there is none.
    RecalculateStateSummaryDurations();
    lastInterval = intervals.Values.LastOrDefault(i => i.To == null);
  }
}
