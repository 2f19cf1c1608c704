/*
 * Implements a KPI storage backend on a data-objects ORM database, with one object acting as
 * storage type, connection and background work state. Reads go through a KpiRepository wrapped in
 * a retry-policy repository, with join and isolation settings fixed at construction. Background
 * garbage collection takes one orphaned function per run, deletes a bounded batch of its
 * intervals, and removes the emptied function and its deleted configuration on later runs. JSON
 * operations of type "delete" run a DeleteOperation that removes intervals of selected functions
 * in batches, paced by a BackgroundWorkPlanner, and trims the interval crossing the range
 * boundary. Each database step runs in its own context scope through the in-scope executor.
 */
using System;
using System.Linq;
using System.Transactions;
using System.Threading.Tasks;
using System.Threading;
using Lanlafen.Orm.BulkOperations;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Domain;
using DORSANEX.Core.DO.Context;
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Entities;
using DORSANEX.Kpi.Entities.Services;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Kpi.Options;
using DORSANEX.Kpi.Runtime;
using DORSANEX.Kpi.Runtime.Dataflow;
using System.Diagnostics;

namespace DORSANEX.Kpi.Services {
	/// <summary>
	/// Storage as data objects DB.
	/// </summary>
	public class DataObjectsStorageType : IStorageType, IStorageConnection, IStorageBackgroundWorkState {
		/// <summary>
		/// Serves every data-source request; the KpiRepository inside copies its join and isolation
		/// settings once, so later option changes do not reach it.
		/// </summary>
		private readonly ErrorHandlingRepository<KpiRepository> repo;
		private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;
		/// <summary>
		/// Read again on each background run and operation, unlike the settings baked into repo.
		/// </summary>
		private readonly IOptions<DataobjectsStorageOptions> options;
		private readonly ILogger logger;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="DataObjectsStorageType"/> class.
		/// </summary>
		/// <param name="domainProvider">The Dataobjects domain provider.</param>
		/// <param name="dbContextExecutor">Database context executor.</param>
		/// <param name="options">Dataobjects storage options.</param>
		/// <param name="logger">Optional logger.</param>
		public DataObjectsStorageType(IDomainProvider domainProvider,
				IInScopeExecutor<IDatabaseContext> dbContextExecutor, IOptions<DataobjectsStorageOptions> options,
				ILogger<DataObjectsStorageType> logger = null) {
			this.dbContextExecutor = dbContextExecutor;
			this.options = options;
			// Must be assigned before the repository is built, because GetIsolationLevel logs
			// through this field.
			this.logger = (ILogger)logger ?? NullLogger.Instance;
			var retryPolicy = ErrorPolicies.BuildDatabaseRetryPolicy(logger);
			repo = new ErrorHandlingRepository<KpiRepository>(
					new KpiRepository(domainProvider, null) {
						JoinIntervals = options.Value?.JoinIntervals ?? true,
						IsolationLevel = GetIsolationLevel(options)
					},
					retryPolicy
			);
		}

		/// <summary>
		/// Enum.TryParse is case-sensitive here: "Serializable" parses, while "serializable" fails,
		/// is logged with the list of valid names and falls back to ReadUncommitted. A null or
		/// empty setting also yields ReadUncommitted, but without logging.
		/// </summary>
		private IsolationLevel GetIsolationLevel(IOptions<DataobjectsStorageOptions> options) {
			var level = options.Value?.IsolationLevel;
			bool success = Enum.TryParse(level, out IsolationLevel value);
			if ((!success) && (!string.IsNullOrEmpty(level))) {
				//c# magic to construct available values
				var availableOptions = Enum.GetValues(typeof(IsolationLevel))
					.OfType<IsolationLevel>()
					.Select(v => "\"" + v.ToString() + "\"")
					.ToArray();
				logger.LogError("Unknown isolation level: {level}. Default ReadUncommitted is used. Available options are: " + string.Join(" ", availableOptions), level);
			}
			return success ? value : IsolationLevel.ReadUncommitted;
		}

		/// <inheritdoc/>
		public IStorageType GetStorageType() => this;

		/// <inheritdoc/>
		public IValueIntervalsService GetValueIntervalService(System.IServiceProvider serviceProvider) => serviceProvider.GetService<DataObjectsValueIntervalService>();

		/// <inheritdoc/>
		public DataSourceBlockFabricProps CreateDataSourceProps(KpiConfiguration config, KpiConfigurationIdentityMapper mapper, CancellationToken cancellationToken) {
			// Every configuration shares the single retry-wrapped repository.
			return RepositoryAccessProps.Create(repo, config, mapper, logger);
		}

		/// <inheritdoc/>
		public int Priority => int.MaxValue;

		/// <inheritdoc/>
		public IStorageBackgroundWorkState CreateBackgroundWorkState(long storageId, ConnectionProperties connection) => this;

		/// <inheritdoc/>
		public IStorageConnection TryConnectTo(ConnectionProperties connection) => this;

		/// <inheritdoc/>
		public Task<double> RunBackgroundTasksAsync(double relativeWorkAmount, CancellationToken cancellationToken) {
			var factor = options.Value.DefaultRemovedIntervals;
			// The requested amount is capped by Max first and then raised to Min, so Min wins if
			// it exceeds Max. Example: factor 100, min 10, max 1000; relative 0.5 gives 50 rows,
			// relative 0.01 gives 1, which is raised to 10.
			var rowsCount = Math.Max(options.Value.MinRemovedIntervals, Math.Min(options.Value.MaxRemovedIntervals, relativeWorkAmount * factor));
			// The synchronous database work runs on the thread pool, and the result is the work
			// done in relative units.
			return Task.Run(() => CollectGarbage((int)rowsCount, factor));
		}

		/// <summary>
		/// Handles at most one function per call, so cleaning up a large function spreads across
		/// many background runs.
		/// </summary>
		private double CollectGarbage(int maxRowsCount, int workToRowsFactor) {
			logger.LogTrace("Garbage collecting for at most {rows} intervals", maxRowsCount);
			var dropped = 0;
			dbContextExecutor.Execute((dbContext) => {
				// The first criterion that matches wins: configuration missing or deleted, then a
				// description no longer among the configuration's basic or derived values, then
				// equipment no longer listed in the configuration.
				var funcToDelete = TryGetValueOfDeletedEquipment(dbContext)
						?? TryGetValueDeletedFromConfiguration(dbContext)
						?? TryGetValueOfRemovedEquipment(dbContext);
				var funcToDeleteId = funcToDelete?.Id;
				// With no orphaned function, this still picks any deleted configuration so it can
				// be removed once unreferenced.
				var deletableConfiguration = funcToDelete?.Configuration
						?? dbContext.Session.Query.All<Entities.Configuration>().Where(c => c.IsDeleted).FirstOrDefault();
				logger.LogTrace(funcToDelete == null ? "No function for garbage collection found" : $"Garbage collecting function Id={funcToDelete.Id} ");
				// A function is removed only after its intervals are gone, so with many intervals
				// it is drained in batches first and removed on a later call.
				if (funcToDelete != null && !funcToDelete.Intervals.Any()) {
					logger.LogTrace($"Function Id={funcToDelete.Id} cleaned up and deleted");
					funcToDelete.Remove();
					// Cleared so no interval deletion is attempted for the function just removed.
					funcToDeleteId = null;
				}
				if (deletableConfiguration?.IsDeleted == true) {
					// The configuration is removed only when no function refers to it any more.
					if (dbContext.Session.Query.All<Function>().All(f => f.Configuration != deletableConfiguration)) {
						var id = deletableConfiguration.Id;
						deletableConfiguration.Remove();
						logger.LogTrace("Configuration {id} is completely deleted", id);
					}
				}
				if (funcToDeleteId.HasValue) {
					dropped = TryLimitedDelete(
						dbContext.Session.Query.All<Interval>()
						.Where(i => i.Parent.Id == funcToDeleteId),
						maxRowsCount
						);
					logger.LogTrace($"Dropped {dropped} intervals of function Id={funcToDeleteId} ");
				}
			});
			// Example: 50 intervals dropped with factor 100 returns 0.5; a call that only removed
			// a function or configuration returns 0.
			return (double)dropped / workToRowsFactor;
		}

		private static Function TryGetValueOfDeletedEquipment(IDatabaseContext dbContext) {
			return dbContext.Session.Query.All<Function>()
				.Where(f => f.Configuration == null || f.Configuration.IsDeleted).FirstOrDefault();
		}

		private static Function TryGetValueDeletedFromConfiguration(IDatabaseContext dbContext) {
			return dbContext.Session.Query.All<Function>()
				.Where(f => f.Configuration != null && !f.Configuration.BasicValues.Contains(f.Description) && !f.Configuration.DerivedValues.Contains(f.Description)).FirstOrDefault();
		}

		private static Function TryGetValueOfRemovedEquipment(IDatabaseContext dbContext) {
			return dbContext.Session.Query.All<Function>()
				.Where(f => f.Configuration != null && f.Configuration.Equipment.All(e => e.EquipmentId != f.EquipmentId)).FirstOrDefault();
		}

		/// <summary>
		/// Take bounds the bulk delete; if the provider throws NotSupportedException for the
		/// limited form, the whole query is deleted, so the returned row count can exceed
		/// maxDelete.
		/// </summary>
		private static int TryLimitedDelete<T>(IQueryable<T> values, int maxDelete)
				where T: Lanlafen.Orm.Entity {
			try {
				return values
					.Take(maxDelete)
					.Delete();
			}
			catch (NotSupportedException) {
				return values.Delete();
			}
		}

		/// <summary>
		/// Payload of a delete operation: a null bound leaves that side open, and a null or empty
		/// array applies no filter. Values are matched against description ids, Equipment against
		/// equipment ids.
		/// </summary>
		private class Options {
			public DateTimeOffset? Start { get; set; }
			public DateTimeOffset? End { get; set; }
			public long[] Values { get; set; }
			public long[] Equipment { get; set; }
		}

		/// <summary>
		/// Keeps per-function state across batch passes, so one instance serves exactly one
		/// operation run.
		/// </summary>
		private class DeleteOperation {
			private readonly Options options;
			private readonly long configId;
			private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;
			private readonly DataobjectsStorageOptions storageOptions;
			private readonly ILogger logger;
			private long[] functionIds;
			private BackgroundWorkPlanner<object> planner;
			private CancellationToken cancellationToken;
			/// <summary>
			/// Found on a function's first pass and reused by later passes; reset for each
			/// function.
			/// </summary>
			private long? boundaryIntervalId;
			private DateTimeOffset? boundaryIntervalStart;
			/// <summary>
			/// Row count of the latest pass; the pass loop continues while it is nonzero.
			/// </summary>
			private int deleted;

			/// <summary>
			/// Overwritten before each pass from the planner's suggestion.
			/// </summary>
			private int maxDelete = 1000;

			public DeleteOperation(long configId, string options, IInScopeExecutor<IDatabaseContext> inScopeExecutor, DataobjectsStorageOptions storageOptions, ILogger logger = null) {
				// Unknown JSON members such as "type" are ignored during deserialization.
				this.options = JsonConvert.DeserializeObject<Options>(options);
				this.configId = configId;
				this.dbContextExecutor = inScopeExecutor;
				this.storageOptions = storageOptions;
				this.logger = logger ?? NullLogger.Instance;
			}

			public async Task DeleteAsync(float priority, CancellationToken cancellationToken) {
				// Priority scales pacing. Example: priority 2 halves both idle times, doubles the
				// work target time and doubles the target fraction, capped at 0.999; priority 0.1
				// multiplies idle times by at most 5.
				planner = new BackgroundWorkPlanner<object>(new object[1]) {
					MaximalIdleTime = TimeSpan.FromSeconds(storageOptions.OperationMaximalIdleTimeSec * Math.Clamp(1 / priority, 0.2, 5)),
					MinimalIdleTime = TimeSpan.FromSeconds(storageOptions.OperationMinimalIdleTimeSec * Math.Clamp(1 / priority, 0.2, 5)),
					TargetWorktimeFraction = Math.Clamp(storageOptions.OperationTargetWorktimeFraction * priority, 0.001, 0.999),
					WorkTargetTime = TimeSpan.FromSeconds(storageOptions.OperationWorkTargetTimeSec * Math.Clamp(priority, 0.2, 5))
				};
				this.cancellationToken = cancellationToken;
				// Ids are collected once in a single scope, and each later batch pass opens its
				// own scope.
				dbContextExecutor.Execute(dbContext => {
					var functions = dbContext.Session.Query.All<Function>()
						.Where(f => f.Configuration.Id == configId);
					var ids = functions
						.Select(fn => new { id = fn.Id, descriptionId = fn.Description.Id, equipmentId = fn.EquipmentId })
						.ToArray()
						.AsEnumerable();
					// Filtering happens in memory after all of the configuration's functions are
					// loaded.
					if (options.Values?.Length > 0) {
						ids = ids.Where(d => options.Values.Contains(d.descriptionId));
					}
					if (options.Equipment?.Length > 0) {
						ids = ids.Where(d => options.Equipment.Contains(d.equipmentId));
					}
					this.functionIds = ids
						.Select(d => d.id)
						.ToArray();
				});
				var work = planner.PlanNext();
				// Functions are processed one after another, each until a pass deletes nothing.
				foreach (var id in functionIds) {
					await DeleteFromFunctionAsync(id, priority);
				}
			}

			private async Task DeleteFromFunctionAsync(long functionId, float priority) {
				boundaryIntervalId = null;
				deleted = 0;
				do {
					var work = planner.PlanNext();
					// Example: min 100, max 5000, priority 2 gives bounds 200..10000, so a
					// suggestion of 50 becomes 200. Math.Clamp throws if the scaled minimum
					// exceeds the maximum.
					maxDelete = Math.Clamp(
						(int)work.SuggestedWorkAmount,
						(int)(storageOptions.OperationMinRemovedIntervals * Math.Clamp(priority, 0.1, 10)),
						(int)(storageOptions.OperationMaxRemovedIntervals * Math.Clamp(priority, 0.1, 10)));
					logger.LogInformation("Deleting {maxIntervals} while suggested work amount {suggestedIntervals}", maxDelete, work.SuggestedWorkAmount);
					// No delay before the first pass, since deleted was just reset; the delay ends
					// early on cancellation.
					if (deleted != 0)
					{
						logger.LogInformation("Making delay before next run for {seconds} s", work.IdleTime.TotalSeconds);
						await Task.Delay(TimeSpan.FromSeconds(work.IdleTime.TotalSeconds), cancellationToken);
					}
					cancellationToken.ThrowIfCancellationRequested();
					var stopwatch = Stopwatch.StartNew();
					dbContextExecutor.Execute(dbContext => {
						DeletaDataPart(functionId, dbContext);
					});
					stopwatch.Stop();
					// Elapsed seconds and rows deleted are reported so the planner can size the
					// next batch and idle time.
					planner.Completed(stopwatch.ElapsedMilliseconds / 1000.0, deleted);
				} while (deleted != 0);
			}
			/// <summary>
			/// End takes precedence: when both bounds are set, only End is used.
			/// </summary>
			private void DeletaDataPart(long functionId, IDatabaseContext dbContext) {
				var intervals = dbContext.Session.Query.All<Interval>().Where(i => i.Parent.Id == functionId);
				logger.LogInformation("Deleting intervals for function {functionId}", functionId);
				if (options.End != null) {
					// Returns the boundary only on the first pass; later passes get null, and
					// AdjustLastInterval reloads it by id.
					var lastInterval = InitWithBoundaryInterval(intervals, options.End.Value);
					if (boundaryIntervalId != null) {
						// Intervals strictly before the boundary interval's start are removed, and
						// the boundary interval itself is handled last. When no interval starts before
						// End, nothing is deleted, so the loop ends after one pass.
						deleted = TryLimitedDelete(intervals.Where(i => i.Start < boundaryIntervalStart).OrderBy(i => i.Start), maxDelete);
						logger.LogInformation("Deleted {intervalsCount} intervals for function {functionId}", deleted, functionId);
						// The boundary interval is trimmed or removed only after every earlier interval is
						// gone, which happens on the final, empty pass.
						if (deleted == 0) AdjustLastInterval(dbContext, lastInterval);
					}
				}
				else if (options.Start != null) {
					// The boundary here is the last interval starting before Start, which is kept
					// and possibly trimmed.
					var firstInterval = InitWithBoundaryInterval(intervals, options.Start.Value);
					if (boundaryIntervalId == null) {
						// No interval starts before Start, so all of them go, newest first.
						deleted = TryLimitedDelete(intervals.OrderByDescending(i => i.Start), maxDelete);
					}
					else {
						// Deletes newest first, stopping short of the boundary interval.
						deleted = TryLimitedDelete(intervals.Where(i => i.Start > boundaryIntervalStart).OrderByDescending(i => i.Start), maxDelete);
					}
					// The boundary's end is trimmed only on the empty pass that follows the last
					// batch.
					if (deleted == 0 && boundaryIntervalId != null) AdjustFirstInterval(dbContext, firstInterval);
				}
				else {
					// With no bounds, every interval of the function is deleted, oldest first.
					deleted = TryLimitedDelete(intervals.OrderBy(i => i.Start), maxDelete);
				}
			}
			/// <summary>
			/// Queries only while no boundary is known, so it searches again on each pass of a
			/// function where none was found.
			/// </summary>
			private Interval InitWithBoundaryInterval(IQueryable<Interval> intervals, DateTimeOffset boundary) {
				if (boundaryIntervalId == null) {
					logger.LogInformation("Seeking for last interval with start less than {end}", boundary);
					var lastInterval = intervals.OrderByDescending(i => i.Start)
						.FirstOrDefault(o => (o.Start < boundary));
					boundaryIntervalId = lastInterval?.Id;
					// Its start is kept for the filters of later passes, which no longer hold the
					// entity.
					boundaryIntervalStart = lastInterval?.Start;
					if (lastInterval == null) {
						logger.LogInformation("No last interval found");
					}
					else {
						logger.LogInformation("Last interval {id} with range {start} {end} found", lastInterval.Id, lastInterval.Start, lastInterval.End);
					}
					return lastInterval;
				}
				return null;
			}
			/// <summary>
			/// Example: with End 11:00, an interval 10:00–12:00 becomes 11:00–12:00.
			/// </summary>
			private void AdjustLastInterval(IDatabaseContext dbContext, Interval lastInterval) {
				InitBoundaryInterval(dbContext, ref lastInterval);
				if (options.End < lastInterval?.End && lastInterval?.Start < options.End) {
					logger.LogInformation("Last interval {lastIntervalId} start changed from {oldStart} to {newStart}",
						boundaryIntervalId, lastInterval.Start, options.End.Value);
					lastInterval.Start = options.End.Value;
				}
				else if (lastInterval?.End <= options.End) {
					// An interval ending at or before End lies wholly inside the range and is removed.
					logger.LogInformation("Last interval {lastIntervalId} removed", boundaryIntervalId);
					lastInterval.Remove();
				}
			}
			/// <summary>
			/// Example: with Start 11:00, an interval 10:00–12:00 becomes 10:00–11:00; one ending
			/// at or before 11:00 is left unchanged.
			/// </summary>
			private void AdjustFirstInterval(IDatabaseContext dbContext, Interval firstInterval) {
				InitBoundaryInterval(dbContext, ref firstInterval);
				if (firstInterval.Start < options.Start && options.Start < firstInterval.End) {
					logger.LogInformation("First interval {lastIntervalId} end changed from {oldStart} to {newStart}",
						boundaryIntervalId, firstInterval.End, options.Start.Value);
					firstInterval.End = options.Start.Value;
				}
			}
			/// <summary>
			/// Reloads by id in the current scope when the entity was not fetched during this pass.
			/// </summary>
			private void InitBoundaryInterval(IDatabaseContext dbContext, ref Interval boundaryInterval) {
				if (boundaryInterval == null && boundaryIntervalId != null) {
					boundaryInterval = dbContext.Session.Query.Single<Interval>(boundaryIntervalId.Value);
				}
			}
		}

		/// <summary>
		/// Only JSON objects whose "type" property equals "delete" are run; a missing property
		/// yields null and falls to the error branch.
		/// </summary>
		public async Task RunStorageOperationAsync(StorageOperationRunProperties runProperties) {
			var obj = JsonConvert.DeserializeObject(runProperties.OperationProperties);
			// check if object is JSON object too, i.e. has type field
			if (obj is JObject joObj && (string)joObj.Property("type") == "delete") {
				// The full string is deserialized again, this time into Options.
				await new DeleteOperation(runProperties.ConfigurationId, runProperties.OperationProperties, dbContextExecutor, options.Value, logger)
					.DeleteAsync(runProperties.Priority, runProperties.CancellationToken);
			}
			else {
				// Unknown operations are only logged, and the task completes without an exception.
				logger.LogError("Unknown operation type with properties {properties} ignored", runProperties.OperationProperties);
			}
		}
	}
}
