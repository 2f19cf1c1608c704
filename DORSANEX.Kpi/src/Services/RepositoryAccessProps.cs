/*
 * Builds DataSourceBlockFabricProps handlers that store and load KPI interval data for one
 * configuration through a repository. One dictionary, keyed by value name and equipment id, holds
 * the IntervalsCollection for each value. Every handler locks that dictionary, so store and
 * history calls for all values run one at a time. History loads register the collection the
 * repository filled, and later store calls append to it.
 */
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.InfluxStorage;
using DORSANEX.Kpi.Runtime;
using DORSANEX.Kpi.Runtime.Dataflow;
using DORSANEX.Kpi.Runtime.Dataflow.Primitives;
using DORSANEX.Kpi.Runtime.ErrorHandling;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Lanlafen.Orm;

namespace DORSANEX.Kpi.Services;

public static class RepositoryAccessProps {
	public static DataSourceBlockFabricProps Create<T>(T repo, KpiConfiguration kpiConfig, KpiConfigurationIdentityMapper mapper, ILogger? logger = null)
		where T : IKpiRepository, IRepositoryWriter {
		logger ??= NullLogger.Instance;
		// All four handlers share this dictionary. The entry for a key is the collection that
		// repo.Append writes to for that value and equipment.
		var mappings = new Dictionary<(string Name, long EqId), IntervalsCollection>();
		return new DataSourceBlockFabricProps {
			CreateDerivedValueStoreHandler = (value, eqId) => {
				return dataframes => {
					lock (mappings) {
						// On the first derived store for a key with no loaded history, a new
						// collection is created and the stored value is rewritten before anything
						// is appended.
						if (!mappings.TryGetValue((value.Name, eqId), out var collection)) {
							mappings[(value.Name, eqId)] = collection = new IntervalsCollection();
							logger.LogInformation("Initializing value {name} equipment={equipmentId} in config {configName}", value.Name, eqId, kpiConfig.Name);
							repo.Rewrite(mapper.ConfigurationIdentity, kpiConfig, value.Name, collection, eqId);
						}
						// This reads the first and last frame, so each call expects a non-empty
						// frame array.
						logger.LogTrace("Appending value {name} equipment={equipmentId} in config {configName} total {framesCount} frames. Range {start} - {end}", value.Name, eqId, kpiConfig.Name, dataframes.Length, dataframes.First().Range.Start, dataframes.Last().Range.End);
						repo.Append(collection, dataframes.SelectMany(f => f.Intervals).ToArray());
					}
					return Task.CompletedTask;
				};
			},
			CreateBasicValueStoreHandler = (value, eqId) => {
				return dataframes => {
					lock (mappings) {
						logger.LogTrace("Appending basic value {name} equipment={equipmentId} in config {configName} total {framesCount} frames. Range {start} - {end}", value.Name, eqId, kpiConfig.Name, dataframes.Length, dataframes.First().Range.Start, dataframes.Last().Range.End);
						// The indexer throws KeyNotFoundException unless an earlier call
						// registered this key, as the basic history handler does.
						var collection = mappings[(value.Name, eqId)];
						repo.Append(collection, dataframes.SelectMany(f => f.Intervals).ToArray());
					}
					return Task.CompletedTask;
				};
			},
			CreateDerivedValueRequestHistoryHandler = (value, eqId) => new RequestHistoryDelegate<DateTimeOffset, IntervalDataFrame>((range, valuesRequired, callback) => {
				lock (mappings) {
					logger.LogInformation("Requesting saved data for value {name} equipment={equipmentId} in config {configName}", value.Name, eqId, kpiConfig.Name);
					var intervals = new IntervalsCollection();
					var data = repo.GetDerivedValue(mapper, kpiConfig, intervals, value.Name, eqId, range, valuesRequired);
					if (data != null) {
						logger.LogInformation("Data received from database within range {start} - {end}", intervals.Start, intervals.End);
						// The filled collection is registered only when data came back, so a later
						// derived store appends to it. Otherwise that store rewrites the value.
						mappings[(value.Name, eqId)] = intervals;
					}
					// When values are not required, the result collapses to one interval from the
					// first start to the last end with value 0. For example, (1,4) and (4,9)
					// become (1,9) with value 0.
					if (!valuesRequired && data != null && data.Any()) {
						data = [new Interval<double>(data.First().Start, data.Last().End, 0)];
					}
					callback.Completed(data == null ? IntervalDataFrame.Empty : IntervalDataFrame.Create(data));
				}
			}),
			CreateBasicValueRequestHistoryHandler = (value, eqId) => new RequestHistoryDelegate<DateTimeOffset, IntervalDataFrame>((range, valuesRequired, callback) => {
				lock (mappings) {
					logger.LogInformation("Requesting saved data for basic value {name} equipment={equipmentId} in config {configName}", value.Name, eqId, kpiConfig.Name);
					// Unlike the derived path, the collection is registered before loading,
					// whatever the load returns.
					if (!mappings.TryGetValue((value.Name, eqId), out var intervals))
						mappings[(value.Name, eqId)] = intervals = new IntervalsCollection();
					var data = repo.Load(mapper, kpiConfig, intervals, value, eqId, range, valuesRequired);
					if (data.Length != 0) {
						logger.LogInformation("Data received from database within range {start} - {end}", intervals.Start, intervals.End);
					} else {
						logger.LogInformation("No data found");
					}
					if (!valuesRequired && data != null && data.Any()) {
						data = [new Interval<double>(data.First().Start, data.Last().End, 0)];
					}
					callback.Completed(IntervalDataFrame.Create(data));
				}
			})
		};
	}
}
