/*
 * Stores KPI interval series through the ORM and remembers which stored series each in-memory
 * IntervalsCollection writes to. Load, Rewrite and GetDerivedValue each resolve a configuration, a
 * value description and a per-equipment derived value inside one session and transaction. Load and
 * Rewrite create whatever is missing, while GetDerivedValue only finds. Each then records the
 * derived value's id for the collection in a dictionary guarded by a lock. Append only works after
 * one of those calls has registered the same collection: it writes the new intervals to the stored
 * series, optionally merging them into the last stored interval, then appends them to the
 * collection.
 */
using System.Transactions;
using DORSANEX.Core.DO.Domain;
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Entities.Services;
using DORSANEX.Kpi.Runtime;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Lanlafen.Orm;

namespace DORSANEX.Kpi.Entities;

/// <summary>
/// Every database step runs through InvokeWithinSession, so each public call uses its own session
/// and transaction with the current IsolationLevel.
/// </summary>
public class KpiRepository : IKpiRepository, IRepositoryWriter
{
    private readonly IDomainProvider domainProvider;

    /// <summary>
    /// Converts a stored interval back to an in-memory one, turning a null value into NaN. This
    /// reverses the NaN-to-null step in AdjustValue, so NaN survives a write and a later read.
    /// </summary>
    public static Interval<double> EntityToInterval(Entities.Interval i) =>
        new(i.Start, i.End, i.Value ?? double.NaN);

    public KpiRepository(IDomainProvider domainProvider, ILogger<KpiRepository>? logger = default)
    {
        this.domainProvider = domainProvider;
        Logger = logger ?? NullLogger<KpiRepository>.Instance;
    }

    public ILogger Logger { get; }

    /// <summary>
    /// Applied to every transaction opened by InvokeWithinSession; a change affects only calls made
    /// after it.
    /// </summary>
    public IsolationLevel IsolationLevel { get; set; } = IsolationLevel.ReadUncommitted;

    /// <summary>
    /// When true, Append extends the last stored interval instead of inserting a new row if the
    /// next interval has the same value and starts exactly where that interval ends.
    /// </summary>
    public bool JoinIntervals { get; init; } = default;
    
    /// <summary>
    /// Keyed by the caller's collection, so Append can find the stored series id that Load, Rewrite
    /// or GetDerivedValue resolved for it. Every read and write of the dictionary is done under a
    /// lock on it.
    /// </summary>
    private readonly Dictionary<IntervalsCollection, IntervalsInfo> intervalsInfo = new ();

    public Interval<double>[] Load(
        KpiConfigurationIdentityMapper mapper,
        KpiConfiguration configuration,
        IntervalsCollection basicValue,
        BasicValueConfiguration value,
        Id equipmentId,
        Range<DateTimeOffset> range,
        bool valuesRequired)
    {
        lock (intervalsInfo)
        {
            Interval<double>[]? loadedIntervals = default;
            
            // Finds or creates the configuration, the value description and the derived value for
            // this equipment, so the returned id always refers to a stored series.
            long id = InvokeWithinSession(session =>
            {
                Configuration config = new ConfigRequest(mapper.ConfigurationIdentity, configuration).FindOrCreate(session);
                
                // The description is matched by the mapper's identity function when it has one,
                // and by name within the configuration otherwise.
                ValueDescription? valueDescription = FindBasicValueDescription(mapper, value, session, config);

                if (valueDescription is null)
                {
                    valueDescription = new(value.Name, config, session);
                    // A new description is added to BasicValues here, whereas Rewrite adds its
                    // descriptions to DerivedValues.
                    config.BasicValues.Add(valueDescription);
                }

                long equipment = (long)equipmentId;

                DerivedValue req = new ValuesRequest(
                        config.Id,
                        valueDescription.Id,
                        equipment
                    )
                    .Find(session) ?? new DerivedValue(value.Name, config, valueDescription, equipment, session);

                bool intervalsErased = false;
                
                // An empty collection holds nothing loaded yet, so stored intervals are not
                // reloaded into it.
                if (basicValue.IsEmpty)
                {
                    intervalsErased = true;
                }
                
                if (req.Intervals.Count > 0)
                {
                    if (intervalsErased)
                    {
                        Logger.LogWarning("Increase cache size for {Id} because it too expensive to reload.", req.Id);
                    }
                    else
                    {
                        // Map has already appended the result to the same collection.
                        loadedIntervals = Map(req, basicValue, range, valuesRequired);
                    }
                }

                return req.Id;
            });

            // A fresh entry replaces any earlier one, which clears the remembered last interval.
            // With JoinIntervals on, the next Append therefore reloads the latest stored interval.
            intervalsInfo[basicValue] = new IntervalsInfo { Id = id };

            return loadedIntervals ?? Array.Empty<Interval<double>>();
        }
    }
    

    /// <summary>
    /// Per-collection write state: the stored series id, plus the value, id and end of the last
    /// interval written or loaded, which Append uses to detect overlap and to join intervals.
    /// </summary>
    private class IntervalsInfo
    {
        public long Id { get; set; }
        public double? LastValue { get; set; }
        public long? LastIntervalId { get; set; }
        public DateTimeOffset? LastIntervalEnd { get; set; }
    }

    public void Append(
        IntervalsCollection value,
        Interval<double>[] intervals)
    {
        IntervalsInfo? info;
        lock (intervalsInfo)
        {
            if (!intervalsInfo.TryGetValue(value, out info))
            {
                Logger.LogError("Unknown id {id}", info?.Id);
                return;
            }
        }

        InvokeWithinSession(session =>
        {
            // The series is looked up again by id in this session, because it may have been
            // deleted since it was registered.
            Function? req = session.Query.All<Function>().Where(v => v.Id == info.Id).SingleOrDefault();

            if (req is null)
            {
                Logger.LogWarning("Function with id = {id} not found. Context was deleted.", info.Id);
                return true;
            }

            // Only the first new interval is compared with the last known end. While no end is
            // known the lifted comparison is false, so no warning is logged.
            if (info.LastIntervalEnd > intervals.FirstOrDefault()?.Start)
            {
                Logger.LogWarning("overlapping intervals on write ignored for {id}", info.Id);
            }

            if (JoinIntervals)
            {
                // This runs only on the first Append after registration; later calls use the state
                // that InsertInterval or the join step left behind.
                if (!info.LastIntervalId.HasValue)
                {
                    Interval? interval = req.Intervals.OrderByDescending(i => i.Start).FirstOrDefault();
                    if (interval is not null)
                    {
                        RememberIntervalInfo(info, interval);
                    }
                }
            }
            
            foreach (var i in intervals.Cut(info.LastIntervalEnd))
            {
                // The value is adjusted before the comparison, so two NaN inputs both become null
                // and count as equal for joining.
                double? value = AdjustValue(i.Value);
                if (JoinIntervals)
                {
                    // For example, if the last stored interval is 10:00–10:05 with value 3 and the
                    // next is 10:05–10:10 with value 3, the stored row becomes 10:00–10:10 and
                    // nothing is inserted.
                    if (info.LastValue.Equals(value))
                    {
                        if (info.LastIntervalEnd == i.Start)
                        {
                            var currentInterval = req.Intervals.Where(i => i.Id == info.LastIntervalId).FirstOrDefault();

                            if (currentInterval is not null)
                            {
                                // The remembered end moves as well, so a third matching interval
                                // starting at 10:10 joins the same row.
                                info.LastIntervalEnd = currentInterval.End = i.End;
                                continue;
                            }
                        }
                    }
                }

                InsertInterval(session, info, req, i, value);
            }

            return true;
        });
        // The collection spans what has been written, so a later Load reads the stored intervals back.
        value.Append(intervals);
    }

    /// <summary>
    /// Registers the collection against a derived value found by configuration id, name and
    /// equipment, creating any missing part. Unlike Load, it reads no intervals back into the
    /// collection.
    /// </summary>
    public void Rewrite(long configurationId, KpiConfiguration kpiConfiguration, string name, IntervalsCollection basicValue, Id equipmentId)
    {
        long id = InvokeWithinSession(session =>
        {
            Configuration config = new ConfigRequest(configurationId, kpiConfiguration).FindOrCreate(session);
            ValueDescription? valueDescription = session.Query.All<ValueDescription>()
                .FirstOrDefault(vd => vd.OwnedConfiguration == config && vd.Name == name);

            if (valueDescription is null)
            {
                valueDescription = new(name, config, session);
                config.DerivedValues.Add(valueDescription);
            }

            DerivedValue derived = session.Query.All<DerivedValue>()
                .Where(v => v.EquipmentId == equipmentId.IdValue && v.Description == valueDescription && v.Configuration == config)
                .FirstOrDefault()
                ?? new DerivedValue(name, config, valueDescription, (long)equipmentId, session);

            return derived.Id;
        });

        lock (intervalsInfo)
        {
            intervalsInfo[basicValue] = new IntervalsInfo { Id = id };
        }
    }
    
    /// <summary>
    /// Maps values that cannot be stored as numbers: NaN becomes null, and an infinity is clamped
    /// to the largest finite double of the same sign. A written +∞ is therefore read back as
    /// double.MaxValue, not as infinity.
    /// </summary>
    private static double? AdjustValue(double value)
    {
        if (double.IsNaN(value))
        {
            return null;
        }

        if (double.IsPositiveInfinity(value))
        {
            return double.MaxValue;
        }

        if (double.IsNegativeInfinity(value))
        {
            return double.MinValue;
        }

        return value;
    }

    private static ValueDescription? FindBasicValueDescription(
        KpiConfigurationIdentityMapper mapper,
        BasicValueConfiguration value,
        Session session,
        Configuration configuration)
    {
        if (mapper.GetBasicValueIdentity is null)
        {
            return session.Query.All<ValueDescription>().FirstOrDefault(vd => vd.OwnedConfiguration == configuration && vd.Name == value.Name);
        }

        // With an identity function, the description is looked up by the id it returns, regardless
        // of name or configuration.
        long id = mapper.GetBasicValueIdentity.Invoke(value);
        return session.Query.All<ValueDescription>().FirstOrDefault(vd => vd.Id == id);
    }

    public Interval<double>[] GetDerivedValue(
        KpiConfigurationIdentityMapper mapper,
        KpiConfiguration kpiConfiguration,
        IntervalsCollection collection,
        string derivedValueName,
        long equipmentId,
        Range<DateTimeOffset> range,
        bool valuesRequired)
    {
        (long? currentId, Interval<double>[] intervals) = InvokeWithinSession(
            session =>
            {
                Configuration config = new ConfigRequest(mapper.ConfigurationIdentity, kpiConfiguration).Find(session);
                if (config is null)
                {
                    return (default(long?), default(Interval<double>[]));
                }
                ValueDescription? valueDescription = FindDerivedValueDescription(mapper, kpiConfiguration, derivedValueName, config);

                if (valueDescription is null)
                {
                    return (default(long?), default(Interval<double>[]));
                }

                DerivedValue? derived = new ValuesRequest(config.Id, valueDescription.Id, equipmentId).Find(session);

                if (derived is null)
                {
                    return (default(long?), default(Interval<double>[]));
                }

                Interval<double>[] intervals = Map(derived, collection, range, valuesRequired);

                return (derived?.Id, intervals);
            });

        if (currentId.HasValue)
        {
            lock (intervalsInfo)
            {
                intervalsInfo[collection] = new IntervalsInfo { Id = currentId.Value };
            }
        }

        return intervals;
    }

    private static ValueDescription? FindDerivedValueDescription(
        KpiConfigurationIdentityMapper mapper,
        KpiConfiguration kpiConfiguration,
        string derivedValueName,
        Configuration config)
    {
        if (mapper.GetDerivedValueIdentity is null)
        {
            return config.DerivedValues.FirstOrDefault(v => v.Name == derivedValueName);
        }

        // Single throws unless exactly one derived value configuration has this name.
        DerivedValueConfiguration derived = kpiConfiguration.DerivedValues.Single(dv => dv.Name == derivedValueName);
        long id = mapper.GetDerivedValueIdentity.Invoke(derived);

        return config.DerivedValues.FirstOrDefault(v => v.Id == id);
    }

    /// <summary>
    /// Looks up id -1. When no stored configuration has that id, a new one is created and its id is
    /// returned.
    /// </summary>
    public Id InitConfiguration(KpiConfiguration kpiConfiguration)
    {
        return (Id)InvokeWithinSession(session =>
        {
            Configuration configuration = new ConfigRequest(-1, kpiConfiguration).FindOrCreate(session);
            return configuration.Id;
        });
    }

    /// <summary>
    /// Complete is reached only when func returns normally; an exception skips it before the
    /// transaction and session are disposed.
    /// </summary>
    private T InvokeWithinSession<T>(Func<Session, T> func)
    {
        using Session session = domainProvider.Domain.OpenSession();
        using var t = session.OpenTransaction(IsolationLevel);
        T result = func.Invoke(session);
        t.Complete();
        return result;
    }

    /// <summary>
    /// Appends the result to the collection and also returns it. Without valuesRequired, one NaN
    /// interval spanning the earliest start to the latest end stands in for the whole series,
    /// regardless of range. With values, only intervals that overlap the range are returned,
    /// including those touching its ends. For example, with a range of 10:00–11:00, an interval of
    /// 11:00–11:30 is kept.
    /// </summary>
    private static Interval<double>[] Map(DerivedValue value, IntervalsCollection collection, Range<DateTimeOffset> range, bool valuesRequired)
    {
        Interval<double>[] result;
        if (!valuesRequired)
        {
            if (value.Intervals.Any())
            {
                var start = value.Intervals.Min(i => i.Start);
                var end = value.Intervals.Max(i => i.End);

                result = new[]
                {
                    new Interval<double>(start, end, double.NaN)
                };
            }
            else
            {
                result = Array.Empty<Interval<double>>();
            }
        }
        else
        {
            result = value.Intervals
                .Where(i => i.Start <= range.End && range.Start <= i.End)
                .OrderBy(i => i.Start)
                .Select(EntityToInterval)
                .ToArray();
        }

        collection.Append(result);
        return result;
    }

    public void WipeDatabase()
    {
        // All Function and Configuration entities are removed in a single transaction.
        InvokeWithinSession(sess =>
        {
            sess.Remove(sess.Query.All<Function>());
            sess.Remove(sess.Query.All<Configuration>());
            return true;
        });
    }
    
    private static void RememberIntervalInfo(IntervalsInfo info, Interval interval)
    {
        info.LastValue = interval.Value;
        info.LastIntervalId = interval.Id;
        info.LastIntervalEnd = interval.End;
    }

    /// <summary>
    /// The new row becomes the remembered last interval, so the next matching interval can be
    /// joined to it.
    /// </summary>
    private static void InsertInterval(Session session, IntervalsInfo info, Function req, Interval<double> i, double? value)
    {
        Interval interval = new(session)
        {
            Start = i.Start,
            End = i.End,
            Value = value,
        };
        req.Intervals.Add(interval);

        RememberIntervalInfo(info, interval);
    }

    /// <summary>
    /// Finds one derived value by configuration id, description id and equipment id; null means
    /// none matched.
    /// </summary>
    private class ValuesRequest
    {
        private readonly long configurationId;
        private readonly long derivedValueId;
        private readonly long equipmentId;

        public ValuesRequest(long configurationId, long derivedValueId, long equipmentId)
        {
            this.configurationId = configurationId;
            this.derivedValueId = derivedValueId;
            this.equipmentId = equipmentId;
        }

        public DerivedValue? Find(Session session)
        {
            return session.Query.All<DerivedValue>().FirstOrDefault(c =>
                c.Configuration.Id == configurationId
                && c.Description.Id == derivedValueId
                && c.EquipmentId == equipmentId);
        }
    }

    private class ConfigRequest
    {
        private readonly KpiConfiguration configuration;
        private readonly long id;

        public ConfigRequest(long id, KpiConfiguration kpiConfiguration)
        {
            configuration = kpiConfiguration;
            this.id = id;
        }

        /// <summary>
        /// Creates a stopped configuration when none has the id. In both cases, each equipment id
        /// of the KPI configuration is resolved to its stored EquipmentInfo, or to a new one with
        /// an empty name, and added to the configuration's equipment.
        /// </summary>
        internal Configuration FindOrCreate(Session session)
        {
            Configuration? config = Find(session);

            if (config is null)
            {
                config = new Configuration(session)
                {
                    Name = configuration.Name,
                    RunOnStartup = configuration.RunOnStartup,
                    IsStopped = true,
                };
            }

            config.Equipment.AddRange(configuration.Equipment.Select(equipmentId =>
                session.Query.All<EquipmentInfo>().FirstOrDefault(eq => eq.EquipmentId == equipmentId)
                ?? new EquipmentInfo(session) { EquipmentId = equipmentId, EquipmentName = "" }));

            return config;
        }

        internal Configuration Find(Session session)
        {
            return session.Query.All<Configuration>().FirstOrDefault(c => c.Id == id);
        }
    }
}
