/*
 * Stores KPI values in dataobjects storage through a Repository wrapped with a database retry
 * policy, and runs two kinds of cleanup. RunBackgroundTasks turns a relative work amount into a
 * row budget. CollectGarbage then picks one orphaned function per call: it removes the function or
 * a batch of its intervals, and drops a deleted configuration once nothing refers to it.
 * RunStorageOperation parses a JSON operation and passes "delete" requests to the nested
 * DeleteOperation, which filters a configuration's functions and removes their intervals in
 * batches paced by a BackgroundWorkPlanner. Each unit of repository work runs inside
 * inScopeExecutor, which supplies the function, configuration and interval repositories for that
 * scope.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Domain;
using DORSANEX.Core.Repository;
using DORSANEX.Kpi.ConnectionProperties;
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Entities;
using DORSANEX.Kpi.Entities.Services;
using DORSANEX.Kpi.Options;
using DORSANEX.Kpi.Runtime;
using DORSANEX.Kpi.Runtime.Dataflow;
using DORSANEX.Kpi.Runtime.ErrorHandling;
using DORSANEX.Kpi.Util;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lanlafen.Orm;
using Lanlafen.Orm.BulkOperations;

namespace DORSANEX.Kpi.Services
{
	/// <summary>
	/// Storage type to save kpi values to kl_dataobjects storage
	/// </summary>
	public class DataobjectsStorageType : IStorageType, IStorageConnection, IStorageBackgroundWorkState
	{
		/// <summary>
		/// Built once in the constructor with the join and isolation settings, and wrapped together
		/// with the database retry policy.
		/// </summary>
		private readonly ErrorHandlingRepository<Repository> repo;
		/// <summary>
		/// Each Execute call gets its own scope and repository tuple; the delete code keeps only
		/// ids and start times between calls and fetches entities inside the callback that uses
		/// them.
		/// </summary>
		private readonly IInScopeExecutor<Tuple<IRepository<Function>, ConfigurationRepository, IRepository<Interval>>> inScopeExecutor;
		private readonly IOptions<DataobjectsStorageOptions> options;
		private readonly ILogger logger;


		public DataobjectsStorageType(
			IDomainProvider domainProvider,
			IInScopeExecutor<Tuple<IRepository<Function>, ConfigurationRepository, IRepository<Interval>>> inScopeExecutor,
			IOptions<DataobjectsStorageOptions> options,
			ILogger<DataobjectsStorageType> logger = null
		)
		{
			this.inScopeExecutor = inScopeExecutor;
			this.options = options;
			// Assigned before the repository is built below, because GetIsolationLevel logs
			// through this field.
			this.logger = (ILogger)logger ?? NullLogger.Instance;

			var retryPolicy = ErrorPolicies.BuildDatabaseRetryPolicy(logger);

			repo = new ErrorHandlingRepository<Repository>(
				new Repository(domainProvider)
				{
					JoinIntervals = options.Value?.JoinIntervals ?? true,
					IsolationLevel = GetIsolationLevel(options),
				},
				retryPolicy
			);
		}

		public IStorageType GetStorageType() => this;

		public IValueIntervalsService GetValueIntervalService(IServiceProvider serviceProvider)
		{
			return serviceProvider.GetService<DataobjectsValueIntervalService>();
		}

		public DataSourceBlockFabricProps CreateDataSourceProps(KpiConfiguration config, KpiConfigurationIdentityMapper mapper, CancellationToken cancellationToken)
		{
			return RepositoryAccessProps.Create(repo, config, mapper, logger);
		}

		public int Priority => int.MaxValue;

		/// <summary>
		/// The arguments are ignored: every storage id and connection get this same instance, so
		/// all background work shares its options and executor.
		/// </summary>
		public IStorageBackgroundWorkState CreateBackgroundWorkState(long storageId, NonStorageDependedConnectionProperties connection)
		{
			return this;
		}

		public IStorageConnection TryConnectTo(NonStorageDependedConnectionProperties connection)
		{
			return this;
		}

		public Task<double> RunBackgroundTasks(double relativeWorkAmount, CancellationToken cancellationToken)
		{
			// Example: factor 100, relativeWorkAmount 0.5, Min 10, Max 1000 gives min(1000, 50) =
			// 50, then max(10, 50) = 50 rows; Min wins if it exceeds Max. CollectGarbage divides
			// the dropped count by the same factor, so 50 dropped rows report 0.5 work units.
			var factor = options.Value.DefaultRemovedIntervals;
			var rowsCount = Math.Max(options.Value.MinRemovedIntervals, Math.Min(options.Value.MaxRemovedIntervals, relativeWorkAmount * factor));
			return Task.Run(() => CollectGarbage((int)rowsCount, factor));
		}

		async public Task RunStorageOperation(StorageOperationRunProperties runProperties)
		{
			// storageId serves as the configuration id for deletion, and the whole description is
			// parsed again as DeleteOperation options, so Start, End, Values and Equipment sit
			// next to "type" in one JSON object.
			var (operationDescription, storageId, priority, cancellationToken) = runProperties;
			var operationObject = JsonConvert.DeserializeObject(operationDescription);
			// Arrays, scalars and objects with another type are logged and ignored rather than
			// thrown.
			if (operationObject is JObject operation && (string)operation.Property("type") == "delete")
			{
				await new DeleteOperation(storageId, operationDescription, inScopeExecutor, options.Value, logger).Delete(priority, cancellationToken);
			}
			else
			{
				logger.LogError("Unknown operation type with properties {properties} ignored", operationDescription);
			}
		}

		private IsolationLevel GetIsolationLevel(IOptions<DataobjectsStorageOptions> options)
		{
			var nodeParam = options.Value?.IsolationLevel;
			// A null or empty setting fails to parse and falls back to ReadUncommitted silently;
			// only a non-empty unknown name is logged, together with the valid names.
			var parsed = Enum.TryParse<IsolationLevel>(nodeParam, out var level);
			if (!parsed && !string.IsNullOrEmpty(nodeParam))
			{
				var availableValues = Enum.GetValues(typeof(IsolationLevel)).OfType<IsolationLevel>().Select(v => "\"" + v.ToString() + "\"").ToArray();
				logger.LogError("Unknown isolation level: {level}. Default ReadUncommitted is used. Available options are: " + string.Join(" ", availableValues), nodeParam);
			}
			return parsed ? level : IsolationLevel.ReadUncommitted;
		}

		private double CollectGarbage(int maxRowsCount, int workToRowsFactor)
		{
			logger.LogTrace("Garbage collecting for at most {rows} intervals", maxRowsCount);

			var dropped = 0;
			inScopeExecutor.Execute((tuple) => {
				var (functionsRepository, configurationRepository, intervalsRepository) = tuple;
				// Candidates are tried in this order: a function whose configuration is missing or
				// deleted; one whose description is in neither BasicValues nor DerivedValues; one
				// whose EquipmentId is no longer among its configuration's equipment. At most one
				// function is handled per call.
				var functionToRemove = TryGetValueOfDeletedEquipment(functionsRepository) ??
					TryGetValueDeletedFromConfiguration(functionsRepository) ??
					TryGetValueOfRemovedEquipment(functionsRepository);

				var functionToDeleteId = functionToRemove?.Id;
				// With no candidate, the first deleted configuration is examined instead. In the
				// second and third cases the function's configuration is not deleted, so the
				// configuration step below is skipped.
				var deletableConfiguration = functionToRemove?.Configuration ?? configurationRepository.GetAll().Where(c => c.IsDeleted).FirstOrDefault();

				logger.LogTrace(functionToRemove == null ? "No function for garbage collection found" : $"Garbage collecting function Id={functionToRemove.Id} ");

				// An empty function is removed, and its id is cleared so no interval delete
				// follows. A function that still has intervals loses at most maxRowsCount of them
				// per call and is removed on a later call once empty.
				if (functionToRemove != null && !functionToRemove.Intervals.Any())
				{
					logger.LogTrace($"Function Id={functionToRemove.Id} cleaned up and deleted");
					functionToRemove.Remove();
					functionToDeleteId = null;
				}

				if (deletableConfiguration?.IsDeleted ?? false)
				{
					// True when no function refers to the configuration; only then is it removed,
					// so a configuration goes after its functions.
					var referringFunction = functionsRepository.Get().All(f => f.Configuration != deletableConfiguration);
					if (referringFunction)
					{
						var deletableId = deletableConfiguration.Id;
						deletableConfiguration.Remove();
						logger.LogTrace("Configuration {id} is completely deleted", deletableId);
					}
				}

				if (functionToDeleteId.HasValue)
				{
					dropped = TryLimitedDelete(intervalsRepository.Get().Where(i => i.Parent.Id == functionToDeleteId), maxRowsCount);
					logger.LogTrace($"Dropped {dropped} intervals of function Id={functionToDeleteId} ");
				}
			});
			return ((double)dropped) / workToRowsFactor;
		}

		private static Function TryGetValueOfDeletedEquipment(IRepository<Function> functionsRepository) =>
			functionsRepository.Get().Where(f => f.Configuration == null || f.Configuration.IsDeleted).FirstOrDefault();

		private static Function TryGetValueDeletedFromConfiguration(IRepository<Function> functionsRepository) =>
			functionsRepository.Get().Where(
				f =>
					f.Configuration != null &&
					!f.Configuration.BasicValues.Contains(f.Description) &&
					!f.Configuration.DerivedValues.Contains(f.Description)
			).FirstOrDefault();

		private static Function TryGetValueOfRemovedEquipment(IRepository<Function> functionsRepository)
		{
			// The predicates are joined with AndAlso so the query checks that a configuration
			// exists before comparing its equipment ids.
			Expression<Func<Function, bool>> exist = f => f.Configuration != null;
			Expression<Func<Function, bool>> remove = f => f.Configuration.Equipment.All(e => e.EquipmentId != f.EquipmentId);
			return functionsRepository.Get().Where(exist.AndAlso(remove)).FirstOrDefault();
		}

		private static int TryLimitedDelete<T>(IQueryable<T> values, int maxDelete) where T : Entity
		{
			try
			{
				// If the provider rejects a Take-limited delete with NotSupportedException, the
				// fallback deletes every matching row, so maxDelete is only a limit where Take is
				// supported.
				return values.Take(maxDelete).Delete();
			}
			catch (NotSupportedException)
			{
				return values.Delete();
			}
		}

		/// <summary>
		/// Handles one delete request for a configuration. Its fields carry per-function progress
		/// (boundary interval, last batch count, batch size) across awaited batches and are reset
		/// for each function in turn.
		/// </summary>
		private class DeleteOperation
		{
			/// <summary>
			/// Values holds description ids and Equipment holds equipment ids; a null or empty
			/// array applies no filter. When End is set, Start is not used.
			/// </summary>
			private class Options
			{
				public DateTimeOffset? Start { get; set; }

				public DateTimeOffset? End { get; set; }

				public long[] Values { get; set; }

				public long[] Equipment { get; set; }
			}
			private readonly Options options;

			private readonly long configId;
			private readonly IInScopeExecutor<Tuple<IRepository<Function>, ConfigurationRepository, IRepository<Interval>>> inScopeExecutor;
			private readonly DataobjectsStorageOptions storageOptions;
			private readonly ILogger logger;

			/// <summary>
			/// Filled inside the scoped callback in Delete, then iterated outside it.
			/// </summary>
			private long[] functionIds;
			private BackgroundWorkPlanner<object> planner;
			private CancellationToken cancellationToken;
			/// <summary>
			/// The boundary is the last interval of the current function starting before End or
			/// Start. Its id and start are kept because each batch runs in a new scope.
			/// </summary>
			private long? boundaryIntervalId;
			private DateTimeOffset? boundaryIntervalStart;
			private int deleted;
			private int maxDelete = 1000;

			public DeleteOperation(
				long configId, string options,
				IInScopeExecutor<Tuple<IRepository<Function>, ConfigurationRepository, IRepository<Interval>>> inScopeExecutor,
				DataobjectsStorageOptions storageOptions,
				ILogger logger = null
			)
			{
				this.options = JsonConvert.DeserializeObject<Options>(options);
				this.configId = configId;
				this.inScopeExecutor = inScopeExecutor;
				this.storageOptions = storageOptions;
				this.logger = logger ?? NullLogger.Instance;
			}

			public async Task Delete(float priority, CancellationToken cancellationToken)
			{
				planner = new BackgroundWorkPlanner<object>(new object[]{null})
				{
					// Priority scales the pacing. Idle times are multiplied by 1/priority clamped
					// to [0.2, 5], and the work target by priority clamped the same way. Example:
					// priority 2 halves the idle times and doubles the work target; priority 0
					// makes 1/priority infinite, which clamps to 5.
					MaximalIdleTime = TimeSpan.FromSeconds(storageOptions.OperationMaximalIdleTimeSec * Math.Clamp(1 / priority, 0.2, 5)),
					MinimalIdleTime = TimeSpan.FromSeconds(storageOptions.OperationMinimalIdleTimeSec * Math.Clamp(1 / priority, 0.2, 5)),
					TargetWorktimeFraction = Math.Clamp(storageOptions.OperationTargetWorktimeFraction * priority, 0.001, 0.999),
					WorkTargetTime = TimeSpan.FromSeconds(storageOptions.OperationWorkTargetTimeSec * Math.Clamp(priority, 0.2, 5)),
				};
				this.cancellationToken = cancellationToken;
				inScopeExecutor.Execute(tuple => {
					var functionRepository = tuple.Item1;
					// Only id, description id and equipment id are loaded, and the optional Values
					// and Equipment filters are then applied in memory.
					var functions = functionRepository.Get().Where(f => f.Configuration.Id == configId)
					.Select(fn => new
					{
						id = fn.Id,
						descriptionId = fn.Description.Id,
						equipmentId = fn.EquipmentId,
					}).ToArray().AsEnumerable();
					if (options.Values != null && options.Values.Any())
					{
						functions = functions.Where(d => options.Values.Contains(d.descriptionId));
					}

					if (options.Equipment != null && options.Equipment.Any())
					{
						functions = functions.Where(d => options.Equipment.Contains(d.equipmentId));
					}

					functionIds = functions.Select(d => d.id).ToArray();
				});

				var _ = planner.PlanNext();

				// Functions are processed one after another; each finishes its batch loop before
				// the next starts.
				foreach (var id in functionIds)
				{
					await DeleteFromFunction(id, priority);
				}
			}

			private async Task DeleteFromFunction(long functionId, float priority)
			{
				// The reset makes the boundary be searched again and skips the delay on the first
				// pass.
				boundaryIntervalId = null;
				deleted = 0;

				do
				{
					var workTask = planner.PlanNext();

					// Batch size is the planner's suggestion clamped between the min and max
					// options, each scaled by priority within [0.1, 10]. Example: min 100, max
					// 5000, priority 2 give [200, 10000], so a suggestion of 350 deletes up to
					// 350. Math.Clamp throws if the scaled min exceeds the max.
					maxDelete = Math.Clamp(
						(int)workTask.SuggestedWorkAmount,
						(int)(storageOptions.OperationMinRemovedIntervals * Math.Clamp(priority, 0.1, 10)),
						(int)(storageOptions.OperationMaxRemovedIntervals * Math.Clamp(priority, 0.1, 10))
					);
					logger.LogInformation("Deleting {maxIntervals} while suggested work amount {suggestedIntervals}", maxDelete, workTask.SuggestedWorkAmount);

					// The planner's idle time is waited only after a batch that removed rows;
					// cancellation during the wait or before the batch ends the operation with an
					// exception.
					if (deleted != 0)
					{
						logger.LogInformation("Making delay before next run for {seconds} s", workTask.IdleTime.TotalSeconds);
						await Task.Delay(TimeSpan.FromSeconds(workTask.IdleTime.TotalSeconds), cancellationToken);
					}
					cancellationToken.ThrowIfCancellationRequested();

					// The measured time is divided by 1000 and reported with the rows deleted; the
					// loop stops after the first batch that deletes nothing.
					var workDuration = Time.It(() => inScopeExecutor.Execute(tuple => DeletaDataPart(functionId, tuple.Item3)));
					planner.Completed(workDuration / 1000d, deleted);
				}
				while (deleted != 0);
			}

			private void DeletaDataPart(long functionId, IRepository<Interval> intervalRepository)
			{
				var intervals = intervalRepository.Get().Where(i => i.Parent.Id == functionId);
				logger.LogInformation("Deleting intervals for function {functionId}", functionId);

				// With End set, everything before End goes oldest first; with only Start,
				// everything from Start on goes newest first; with neither, all of the function's
				// intervals go.
				if (options.End.HasValue)
				{
					var lastInterval = InitWithBoundaryInterval(intervals, options.End.Value);
					if (boundaryIntervalId.HasValue)
					{
						// Only intervals starting before the boundary's start are deleted, so the
						// boundary survives until adjusted. If no interval starts before End,
						// deleted keeps its reset value 0 and the loop ends.
						deleted = TryLimitedDelete(intervals.Where(i => i.Start < boundaryIntervalStart).OrderBy(i => i.Start), maxDelete);
						logger.LogInformation("Deleted {intervalsCount} intervals for function {functionId}", deleted, functionId);
						// Once nothing earlier remains, the boundary interval's start is moved to
						// End, or it is removed when it ends at or before End. This is done only
						// here, so it happens after all earlier batches are gone.
						if (deleted == 0)
						{
							AdjustLastInterval(intervalRepository, lastInterval);
						}
					}
				}
				else if (options.Start.HasValue)
				{
					var firstInterval = InitWithBoundaryInterval(intervals, options.Start.Value);
					// When no interval starts before Start, every interval lies at or after it and
					// all are deleted.
					deleted = boundaryIntervalId == null ?
						TryLimitedDelete(intervals.OrderByDescending(i => i.Start), maxDelete) :
						TryLimitedDelete(intervals.Where(i => i.Start > boundaryIntervalStart).OrderByDescending(i => i.Start), maxDelete);
					if (deleted == 0 && boundaryIntervalId != null)
					{
						AdjustFirstInterval(intervalRepository, firstInterval);
					}
				}
				else
				{
					deleted = TryLimitedDelete(intervals.OrderBy(i => i.Start), maxDelete);
				}
			}

			private Interval InitWithBoundaryInterval(IQueryable<Interval> intervals, DateTimeOffset boundary)
			{
				// The search runs only while no boundary is known; later passes return null, and
				// the Adjust methods reload the interval by id.
				if (boundaryIntervalId == null)
				{
					logger.LogInformation("Seeking for last interval with start less than {end}", boundary);
					// Searching newest first yields the latest interval starting strictly before
					// the boundary time.
					var boundaryInterval = intervals.OrderByDescending(i => i.Start).FirstOrDefault(o => o.Start < boundary);
					boundaryIntervalId = boundaryInterval?.Id;
					boundaryIntervalStart = boundaryInterval?.Start;
					if (boundaryInterval == null)
					{
						logger.LogInformation("No last interval found");
					}
					else
					{
						logger.LogInformation("Last interval {id} with range {start} {end} found", boundaryInterval.Id, boundaryInterval.Start, boundaryInterval.End);
					}

					return boundaryInterval;
				}

				return null;
			}

			private void AdjustLastInterval(IRepository<Interval> intervalRepository, Interval lastInterval)
			{
				InitBoundaryInterval(intervalRepository, ref lastInterval);

				// Comparisons with a null interval are false, so a missing interval falls through
				// both branches. Example: with End 10:00, an interval 9:00–11:00 gets start 10:00,
				// and one 9:00–9:30 is removed.
				if (options.End < lastInterval?.End && lastInterval?.Start < options.End)
				{
					logger.LogInformation("Last interval {lastIntervalId} start changed from {oldStart} to {newStart}", boundaryIntervalId, lastInterval.Start, options.End.Value);
					lastInterval.Start = options.End.Value;
				}
				else if (lastInterval != null && lastInterval.End <= options.End)
				{
					logger.LogInformation("Last interval {lastIntervalId} lies within the delete range and is removed", boundaryIntervalId);
					lastInterval.Remove();
				}
			}

			private void AdjustFirstInterval(IRepository<Interval> intervalRepository, Interval firstInterval)
			{
				InitBoundaryInterval(intervalRepository, ref firstInterval);

				// Example: with Start 10:00, an interval 9:00–11:00 gets end 10:00; one ending at
				// or before Start is left as it is.
				if (firstInterval.Start < options.Start && options.Start < firstInterval.End)
				{
					logger.LogInformation("First interval {lastIntervalId} end changed from {oldStart} to {newStart}", boundaryIntervalId, firstInterval.End, options.Start.Value);
					firstInterval.End = options.Start.Value;
				}
			}

			private void InitBoundaryInterval(IRepository<Interval> intervalRepository, ref Interval boundaryInterval)
			{
				// Loads by id only when no entity was passed in, which happens on passes after the
				// first.
				if (boundaryInterval == null && boundaryIntervalId != null)
				{
					boundaryInterval = intervalRepository.Get(boundaryIntervalId.Value);
				}
			}
		}
	}
}
