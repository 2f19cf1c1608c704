/*
 * Persists KPI intervals through an ORM session per operation and remembers, for each in-memory
 * IntervalsCollection, which stored Function row backs it. Load, GetDerivedValue and Rewrite find
 * or create the configuration, value description and derived value rows, then register the
 * collection in intervalsInfo; Load and GetDerivedValue also copy stored intervals into the
 * collection. Append needs that registration first and writes new intervals onto the registered
 * row, optionally merging contiguous equal values. Each unit of work runs in its own transaction
 * at IsolationLevel.
 */
using DORSANEX.Core.DO.Domain;
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Runtime;
using Microsoft.Extensions.Logging;
using System.Transactions;
using Lanlafen.Orm;

namespace DORSANEX.Kpi.Entities;

public class Repository : IRepository, IRepositoryWriter
{
    private readonly IDomainProvider domainProvider;
    /// <summary>
    /// Applied to every transaction opened by InvokeWithinSession; a change takes effect on the
    /// next call.
    /// </summary>
    public IsolationLevel IsolationLevel { get; set; } = IsolationLevel.ReadUncommitted;

    /// <summary>
    /// Shared by all public methods and guarded by locking on the dictionary itself; each
    /// registration replaces the previous entry and so resets its last-interval state.
    /// </summary>
    private readonly Dictionary<IntervalsCollection, IntervalsInfo> intervalsInfo = new();

    public Repository(IDomainProvider domainProvider, ILogger<Repository>? logger = null)
    {
        this.domainProvider = domainProvider;
        // The cast gives both operands of ?? the common ILogger type, so a missing logger falls
        // back to the no-op NullLogger.
        this.Logger = (Microsoft.Extensions.Logging.ILogger?)logger ?? Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance;
    }

    public Microsoft.Extensions.Logging.ILogger Logger { get; }
    /// <summary>
    /// When true, Append extends the last stored interval instead of adding one if the next
    /// interval starts where it ended and has the same adjusted value.
    /// </summary>
    public bool JoinIntervals { get; init; }

    public Interval<double>[] Load(KpiConfigurationIdentityMapper mapper, KpiConfiguration configuration, IntervalsCollection basicValue, BasicValueConfiguration value, Id equipmentId, Range<DateTimeOffset> range, bool valuesRequired)
    {
        // The whole session runs under the lock, so concurrent Load calls, and registrations from
        // the other methods, wait for each other.
        lock (intervalsInfo)
        {
            Interval<double>[]? loadedIntervals = null;
            var id = this.InvokeWithinSession(session =>
            {
                // The configuration row is looked up by the mapper's identity and created if
                // absent; equipment from the KPI configuration is attached either way.
                var configurationEntity = new ConfigRequest(mapper.ConfigurationIdentity, configuration).FindOrCreate(session);
                var basicValueDescription = FindBasicValueDescription(mapper, value, session, configurationEntity);

                if (basicValueDescription == null)
                {
                    basicValueDescription = new ValueDescription(value.Name, configurationEntity, session);
                    configurationEntity.BasicValues.Add(basicValueDescription);
                }

                // A basic value's intervals live in a DerivedValue row keyed by configuration,
                // description and equipment; one is created on first load.
                var loaded = new ValuesRequest(configurationEntity.Id, basicValueDescription.Id, equipmentId.IdValue).Find(session);

                if (loaded == null)
                {
                    loaded = new DerivedValue(value.Name, configurationEntity, basicValueDescription, equipmentId, session);
                }

                loadedIntervals = Map(loaded, basicValue, range, valuesRequired);

                return loaded.Id;
            });

            intervalsInfo[basicValue] = new IntervalsInfo
            {
                Id = id
            };

            return loadedIntervals ?? Array.Empty<Interval<double>>();
        }
    }

    public void Append(IntervalsCollection value, Interval<double>[] intervals)
    {
        IntervalsInfo info;

        lock (intervalsInfo)
        {
            // An unregistered collection is only logged, and its intervals are dropped.
            if (!intervalsInfo.TryGetValue(value, out info!))
            {
                Logger.LogError("Unknown id {id}", info?.Id);
                return;
            }
        }

        // The lock is released before this session opens, so a concurrent registration can replace
        // the entry while this write keeps using the info object already read.
        this.InvokeWithinSession(session =>
        {
            var req = session.Query.All<Function>().Where(v => v.Id == info.Id).SingleOrDefault();
            if (req == null)
            {
                Logger.LogWarning("Function with id = {id} not found. Context was deleted.", info.Id);
                return true;
            }

            // The lifted comparison is false while LastIntervalEnd is null or intervals is empty,
            // so nothing is logged then; either way the write continues.
            if (info.LastIntervalEnd < intervals.FirstOrDefault()?.Start)
            {
                // this occurs if last save invocation failed and halted on commit
                Logger.LogWarning("overlapping intervals on write ignored for {id}", info.Id);
            }

            if (JoinIntervals)
            {
                // On the first joined write after registration no last interval is known, so the
                // info is seeded from the stored interval with the latest Start.
                if (info.LastIntervalId == null)
                {
                    var last = req.Intervals.OrderByDescending(i => i.Start).FirstOrDefault();
                    if (last != null)
                    {
                        UpdateInfo(info, last);
                    }
                }
            }

            // Cut receives the last written end, which stays null until something has been written
            // or seeded.
            IEnumerable<Interval<double>> intervalSource = intervals.Cut(info.LastIntervalEnd);

            foreach (var i in intervalSource)
            {
                // Values are compared and stored after adjustment.
                var value = AdjustValue(i.Value);

                if (JoinIntervals)
                {
                    // Example: last stored [10:00, 10:05] with 3 and new [10:05, 10:10] with 3
                    // extend the stored end to 10:10. Two null values also match, but a null
                    // LastIntervalEnd never equals a start.
                    if (info.LastValue.Equals(value) && info.LastIntervalEnd == i.Start)
                    {
                        //previous interval matches new interval
                        var prev = req.Intervals.Where(i => i.Id == info.LastIntervalId).FirstOrDefault();
                        if (prev != null)
                        {
                            //update interval end, fast-path
                            info.LastIntervalEnd = prev.End = i.End;
                            continue;
                        }
                        //previous interval matches - no interval found, slow-path
                        CreateInterval(session, info, req, i, value);
                    }
                    else
                    {
                        CreateInterval(session, info, req, i, value);
                    }
                }
                else
                {
                    CreateInterval(session, info, req, i, value);
                }
            }

            return true;
        });
    }

    /// <summary>
    /// Registers the collection against a derived value row, creating the configuration,
    /// description and row as needed; no stored intervals are read or removed here.
    /// </summary>
    public void Rewrite(long configurationId, KpiConfiguration kpiConfiguration, string name, IntervalsCollection basicValue, Id equipmentId)
    {
        var derivedValueId = this.InvokeWithinSession(session =>
        {
            var configuration = new ConfigRequest(configurationId, kpiConfiguration).FindOrCreate(session);
            // Matched by name among all descriptions this configuration owns; a new one is added
            // as a derived value.
            var valueDescription = session.Query.All<ValueDescription>().Where(vd => vd.OwnedConfiguration == configuration && vd.Name == name).FirstOrDefault();
            if (valueDescription == null)
            {
                valueDescription = new ValueDescription(name, configuration, session);
                configuration.DerivedValues.Add(valueDescription);
            }

            var derivedValue = session.Query.All<DerivedValue>().Where(v => v.EquipmentId == equipmentId.IdValue && v.Description == valueDescription && v.Configuration == configuration).FirstOrDefault();

            derivedValue ??= new DerivedValue(name, configuration, valueDescription, (long)equipmentId, session);

            return derivedValue.Id;
        });

        // remember the derived value
        lock (intervalsInfo)
            intervalsInfo[basicValue] = new IntervalsInfo { Id = derivedValueId };
    }

    /// <summary>
    /// Read-only counterpart of Load for derived values: nothing is created, and null is returned
    /// with no registration when the configuration, description or stored row is missing.
    /// </summary>
    public Interval<double>[] GetDerivedValue(KpiConfigurationIdentityMapper mapper, KpiConfiguration kpiConfiguration, IntervalsCollection collection, string derivedValueName, long equipmentId, Range<DateTimeOffset> range, bool valuesRequired)
    {
        var (derivedValueId, mapped) = this.InvokeWithinSession(session =>
        {
            var config = new ConfigRequest(mapper.ConfigurationIdentity, kpiConfiguration).Find(session);

            if (config == null)
                return (null, null);

            var derivedValueDescription = FindDerivedValueDescription(mapper, kpiConfiguration, derivedValueName, config);

            if (derivedValueDescription == null)
                return (null, null);

            var derivedValue = new ValuesRequest(config.Id, derivedValueDescription.Id, equipmentId).Find(session);

            if (derivedValue == null)
                return (null, null);

            var mapped = Map(derivedValue, collection, range, valuesRequired);

            return (derivedValue?.Id, mapped);
        });

        if (derivedValueId != null)
        {
            // remember the derived value
            lock (intervalsInfo)
                intervalsInfo[collection] = new IntervalsInfo { Id = derivedValueId.Value };
        }

        return mapped;
    }

    public Id InitConfiguration(KpiConfiguration kpiConfiguration)
    {
        var id = this.InvokeWithinSession(session =>
        {
            // With id -1, Find returns null unless a row has that id, so a new stopped
            // configuration is created.
            var configuration = new ConfigRequest(-1, kpiConfiguration).FindOrCreate(session);

            return configuration.Id;
        });

        return (Id)id;
    }

    /// <summary>
    /// Converts a value for storage: NaN becomes null, positive infinity double.MaxValue, negative
    /// infinity double.MinValue; e.g. 5.0 stays 5.0. EntityToInterval turns null back into NaN.
    /// </summary>
    private static double? AdjustValue(double value)
    {
        if (double.IsNaN(value))
            return null;
        if (double.IsPositiveInfinity(value))
            return double.MaxValue;
        if (double.IsNegativeInfinity(value))
            return double.MinValue;
        return value;
    }

    private static ValueDescription? FindBasicValueDescription(KpiConfigurationIdentityMapper mapper, BasicValueConfiguration? value, Session session, Configuration configuration)
    {
        // Without an identity mapper the description is found by name within this configuration;
        // with one, by the mapped id across all descriptions.
        if (mapper.GetBasicValueIdentity == null)
            return session.Query.All<ValueDescription>().Where(vd => vd.OwnedConfiguration == configuration && vd.Name == value.Name).FirstOrDefault();

        var valueId = mapper.GetBasicValueIdentity(value);

        return session.Query.All<ValueDescription>().Where(vd => vd.Id == valueId).FirstOrDefault();
    }

    private static ValueDescription? FindDerivedValueDescription(KpiConfigurationIdentityMapper mapper, KpiConfiguration kpiConfiguration, string derivedValueName, Configuration config)
    {
        if (mapper.GetDerivedValueIdentity == null)
            return config.DerivedValues.Where(v => v.Name == derivedValueName).FirstOrDefault();

        // Single throws unless exactly one derived value in the KPI configuration has this name.
        var derivedValueConfiguration = kpiConfiguration.DerivedValues.Single(dv => dv.Name == derivedValueName);
        var derivedValueIdentity = mapper.GetDerivedValueIdentity(derivedValueConfiguration);

        return config.DerivedValues.Where(v => v.Id == derivedValueIdentity).FirstOrDefault();
    }

    private T InvokeWithinSession<T>(Func<Session, T> func)
    {
        // Complete runs only after func returns, so an exception leaves the transaction
        // uncompleted.
        using (var session = domainProvider.Domain.OpenSession())
        using (var ts = session.OpenTransaction(IsolationLevel))
        {
            var result = func(session);
            ts.Complete();

            return result;
        }
    }

    private static Interval<double>[] Map(DerivedValue value, IntervalsCollection collection, Range<DateTimeOffset> range, bool valuesRequired)
    {
        Interval<double>[] loadedIntervals;
        // Without values only the covered span is returned: stored [1:00, 2:00] and [3:00, 4:00]
        // give one interval [1:00, 4:00] with NaN, whatever the range.
        if (!valuesRequired)
        {
            if (value.Intervals.Any())
            {
                var min = value.Intervals.Min(i => i.Start);
                var max = value.Intervals.Max(i => i.End);
                loadedIntervals = new[] { new Interval<double>(min, max, double.NaN) };
            }
            else
            {
                loadedIntervals = Array.Empty<Interval<double>>();
            }
        }
        else
        {
            // The overlap test keeps touching ends: for range [10:00, 11:00], an interval [09:30,
            // 10:00] is kept.
            loadedIntervals = value.Intervals
                .Where(i => i.Start <= range.End && range.Start <= i.End)
                .OrderBy(i => i.Start)
                .Select(EntityToInterval)
                .ToArray();
        }

        // The result is also appended to the caller's collection, inside the session.
        collection.Append(loadedIntervals);

        return loadedIntervals;
    }

    private static void UpdateInfo(IntervalsInfo info, Interval interval)
    {
        info.LastValue = interval.Value;
        info.LastIntervalId = interval.Id;
        info.LastIntervalEnd = interval.End;
    }

    private static void CreateInterval(Session session, IntervalsInfo info, Function req, Interval<double> i, double? value)
    {
        var newInterval = new Interval(session)
        {
            Start = i.Start,
            End = i.End,
            Value = value
        };

        // Once attached, info points at the new interval so the next one can be joined to it.
        req.Intervals.Add(newInterval);

        UpdateInfo(info, newInterval);
    }

    public static Interval<double> EntityToInterval(Entities.Interval i) => new(i.Start, i.End, i.Value ?? double.NaN);

    private class ValuesRequest
    {
        private readonly long configurationId;
        private readonly long derivedValueId;
        private readonly long equipmentId;

        public DerivedValue? Find(Session session)
        {
            return session.Query.All<DerivedValue>().Where(c => c.Configuration.Id == configurationId && c.Description.Id == derivedValueId && c.EquipmentId == equipmentId).FirstOrDefault();
        }

        public ValuesRequest(long configurationId, long derivedValueId, long equipmentId)
        {
            this.configurationId = configurationId;
            this.derivedValueId = derivedValueId;
            this.equipmentId = equipmentId;
        }
    }

    private class ConfigRequest
    {
        private readonly KpiConfiguration configuration;
        private readonly long id;

        public ConfigRequest(long id, KpiConfiguration kpiConfiguration)
        {
            this.configuration = kpiConfiguration;
            this.id = id;
        }

        internal Entities.Configuration FindOrCreate(Session session)
        {
            var result = Find(session);

            // A configuration created here starts stopped, whatever the KPI configuration says.
            result ??= new Configuration(session)
            {
                Name = configuration.Name,
                RunOnStartup = configuration.RunOnStartup,
                IsStopped = true
            };

            // Runs for found and created configurations alike; missing EquipmentInfo rows are
            // created with an empty name.
            result.Equipment.AddRange(configuration.Equipment.Select(equipmentId =>
            {
                var info = session.Query.All<EquipmentInfo>().Where(eq => eq.EquipmentId == equipmentId).FirstOrDefault();

                info ??= new EquipmentInfo(session)
                {
                    EquipmentId = equipmentId,
                    EquipmentName = ""
                };

                return info;
            }));

            return result;
        }

        internal Configuration? Find(Session session)
        {
            return session.Query.All<Configuration>().Where(c => c.Id == id).FirstOrDefault();
        }
    }

    private class IntervalsInfo
    {
        /// <summary>
        /// Id of the Function row; the Last properties stay null until a write or seed on this
        /// registration.
        /// </summary>
        public long Id { get; set; }
        public double? LastValue { get; set; }
        public long? LastIntervalId { get; set; }
        public DateTimeOffset? LastIntervalEnd { get; set; }
    }

    public void WipeDatabase()
    {
        this.InvokeWithinSession(sess =>
        {
            // Function rows are removed before Configuration rows, in one transaction.
            sess.Remove(sess.Query.All<Function>());
            sess.Remove(sess.Query.All<Configuration>());
            return true;
        });
    }
}
