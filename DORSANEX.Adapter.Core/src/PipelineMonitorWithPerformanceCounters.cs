/*
 * Publishes pipeline message activity to performance counters and logs exceptions, warnings and
 * terminations. CompleteSetup creates three counter sets: aggregated totals in a single-instance
 * category, per-block detail in a multi-instance category, and one handler per registered block
 * group that shares a third multi-instance category. Each per-block event goes through Execute,
 * which picks the detailed or group handler from the block's Group and falls back to counting and
 * logging an error when that fails. RegisterBlockGroup must run before CompleteSetup, and
 * CompleteSetup must run before any message method, because the handlers' counters are only
 * assigned during setup.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using DORSANEX.Core.Pipeline.Monitor;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Common.PerformanceCounters;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core
{
	public class PipelineMonitorWithPerformanceCounters : IPipelineMonitor, IPipelineEntryMonitor
	{
		#region Properties
		private readonly IPerformanceCounterService performanceCounterService;
		private readonly ILogger logger;
		/// <summary>
		/// Per-block counters for blocks without a Group; instances are keyed by block name.
		/// </summary>
		private CounterHandler detailedCounters;
		/// <summary>
		/// Totals across all blocks with no instance name; the parameterless message methods and
		/// Execute's error path use only these.
		/// </summary>
		private CounterHandler aggregatedCounters;
		/// <summary>
		/// Keyed by group name; every handler is initialised against one shared category, with
		/// counter names made distinct by a group prefix.
		/// </summary>
		private readonly ConcurrentDictionary<string, CounterHandler> multiInstanceCounters = new ConcurrentDictionary<string, CounterHandler>();
		#endregion

		public PipelineMonitorWithPerformanceCounters(IPerformanceCounterService performanceCounterService,
			ILogger<PipelineMonitorWithPerformanceCounters> logger)
		{
			this.performanceCounterService = performanceCounterService;
			this.logger = logger;
		}

		public void MessageAccepted(BlockInfo blockInfo)
		{
			Execute(blockInfo, x =>
			{
				x.AcceptedCount.Increment(blockInfo);
				x.AcceptedSpeed.Increment(blockInfo);
			});
		}

		public void MessageProcessed(BlockInfo blockInfo)
		{
			Execute(blockInfo, x =>
			{
				x.ProcessedSpeed.Increment(blockInfo);
				x.ProcessedCount.Increment(blockInfo);
			});
		}

		/// <summary>
		/// Any failure, including an unregistered group, is swallowed so monitoring never breaks
		/// the pipeline; it only bumps the aggregated exception count and logs the error.
		/// </summary>
		private void Execute(BlockInfo blockInfo, Action<CounterHandler> action)
		{
			try
			{
				if (string.IsNullOrEmpty(blockInfo.Group))
				{
					action(detailedCounters);
				}
				else
				{
					if (multiInstanceCounters.TryGetValue(blockInfo.Group, out var counterHandler))
						action(counterHandler);
					else
						throw new InvalidOperationException($"Pipeline monitor is missing block '{blockInfo.Group}' registration");
				}
			}
			catch (Exception e)
			{
				aggregatedCounters.ExceptionsCounter.Increment();
				logger.LogError(e, $"Error");
			}
			
		}

		public void MessageRaisedException(BlockInfo blockInfo, Exception exception)
		{
			// The block's own counter and the aggregated total both grow, so an array message of 3
			// items adds 3 to each.
			Execute(blockInfo, x =>
			{
				x.ExceptionsCounter.Increment(blockInfo);
				aggregatedCounters.ExceptionsCounter.Increment(blockInfo);
			});
			logger.LogError(exception, $"Exception in pipeline block {blockInfo.Name}. {AsString(blockInfo.Message)}");
		}

		public void MessageRaisedWarning(BlockInfo blockInfo, Exception exception)
		{
			Execute(blockInfo, x =>
			{
				x.WarningsCounter.Increment(blockInfo);
				aggregatedCounters.WarningsCounter.Increment(blockInfo);
			});
			logger.LogWarning(exception, $"Warning in pipeline block {blockInfo.Name}. {AsString(blockInfo.Message)}");
		}

		/// <summary>
		/// Event messages are summarised by state and id, and any other message falls back to
		/// ToString, or "None" when it is null.
		/// </summary>
		private string AsString(object data)
		{
			if (data is EventInfo eventInfo)
			{
				return $"Server event: {eventInfo.StateName}, eventId: {eventInfo.DriverStateIdentifier}";
			}
			
			return data?.ToString() ?? "None";
		}

		public void MessageTerminated(BlockInfo blockInfo)
		{
			Execute(blockInfo, x =>
			{
				x.TerminatedCounter.Increment(blockInfo);
				aggregatedCounters.TerminatedCounter.Increment(blockInfo);
			});
			// An array message counts its elements, so an empty array gives 0 and writes no log
			// line, although the counters above still receive IncrementBy(0).
			var terminatedCount = blockInfo.Message is Array array ? array.Length : 1;
			if (terminatedCount > 0)
				logger.LogWarning($"Terminated message in pipeline block {blockInfo.Name}. {AsString(blockInfo.Message)}. Count: {terminatedCount}");
		}

		public void CompleteSetup()
		{
			var dorsanexCategory = "DORSANEX adapter";

			// Each scope is disposed as soon as its counters are registered, and the handler keeps
			// the counter objects it created.
			using (var aggregatedScope = performanceCounterService.Registry.RegisterSingleInstanceCategory($"{dorsanexCategory} aggregated", ""))
			{
				aggregatedCounters = new CounterHandler();
				aggregatedCounters.Init(aggregatedScope);
			}

			// Unlike the other two categories, this one passes " detailed" as the second argument
			// and leaves the first name without a suffix.
			using (var detailedScope = performanceCounterService.Registry.RegisterMultiInstanceCategory($"{dorsanexCategory}", " detailed"))
			{
				detailedCounters = new CounterHandler();
				detailedCounters.Init(detailedScope);
			}

			using (var multiScope = performanceCounterService.Registry.RegisterMultiInstanceCategory($"{dorsanexCategory} groups", ""))
				foreach (var handler in multiInstanceCounters.OrderBy(x => x.Key).Select(x => x.Value))
					handler.Init(multiScope);
		}

		public void RegisterBlockGroup(string groupName)
		{
			// TryAdd keeps the first handler for a repeated name, and a group added after
			// CompleteSetup never gets Init called, so its counters stay null.
			multiInstanceCounters.TryAdd(groupName, new CounterHandler(groupName));
		}

		#region Private classes

		/// <summary>
		/// Wraps a counter whose instances are named by the block, so every increment needs a
		/// BlockInfo to choose the instance.
		/// </summary>
		private class MultiInstanceCounter : ICounter
		{
			private readonly IMultiInstancePerformanceCounter source;

			public MultiInstanceCounter(IMultiInstancePerformanceCounter source)
			{
				this.source = source;
			}

			public void Increment(BlockInfo info)
			{
				// A batch delivered as an array counts as its length, so 5 items add 5 rather than
				// 1.
				if (info.Message is Array array)
					source[info.Name].IncrementBy(array.Length);
				else
					source[info.Name].Increment();
			}

			public void Increment()
			{
				// There is no instance name to choose here, so only the aggregated single-instance
				// handlers are safe for this overload.
				throw new NotSupportedException("Multi-instance counter requires an instance name");
			}
		}

		private class SingleInstanceCounter : ICounter
		{
			private readonly ISingleInstancePerformanceCounter source;

			public SingleInstanceCounter(ISingleInstancePerformanceCounter source) 
			{
				this.source = source;
			}

			public void Increment(BlockInfo info)
			{
				if (info.Message is Array array)
					source.IncrementBy(array.Length);
				else
					source.Increment();
			}

			public void Increment()
			{
				source.Increment();
			}
		}

		/// <summary>
		/// Holds the seven counters for one category or group. Which Init overload runs fixes
		/// whether they are single- or multi-instance.
		/// </summary>
		private class CounterHandler
		{
			private readonly string groupName;
			public ICounter AcceptedCount { get; private set; }

			public ICounter AcceptedSpeed { get; private set; }

			public ICounter ProcessedCount { get; private set; }

			public ICounter ProcessedSpeed { get; private set; }

			public ICounter TerminatedCounter { get; private set; }

			public ICounter ExceptionsCounter { get; private set; }

			public ICounter WarningsCounter { get; private set; }

			public void Init(IMultiInstanceCategoryRegistrationScope scope)
			{
				// A group named "Parse" turns "Accepted count" into "Parse: Accepted count", while
				// the detailed handler, which has no group name, adds no prefix.
				var prefix = string.IsNullOrEmpty(groupName) ? string.Empty : $"{groupName}: ";
				AcceptedCount = new MultiInstanceCounter(scope.RegisterCounter($"{prefix}Accepted count", "", DorsanexPerformanceCounterType.NumberOfItems64));
				AcceptedSpeed = new MultiInstanceCounter(scope.RegisterCounter($"{prefix}Accepted per second", "", DorsanexPerformanceCounterType.RateOfCountsPerSecond64));

				ProcessedCount = new MultiInstanceCounter(scope.RegisterCounter($"{prefix}Processed count", "", DorsanexPerformanceCounterType.NumberOfItems64));
				ProcessedSpeed = new MultiInstanceCounter(scope.RegisterCounter($"{prefix}Processed per second", "", DorsanexPerformanceCounterType.RateOfCountsPerSecond64));

				TerminatedCounter = new MultiInstanceCounter(scope.RegisterCounter($"{prefix}Terminated", "", DorsanexPerformanceCounterType.NumberOfItems64));
				ExceptionsCounter = new MultiInstanceCounter(scope.RegisterCounter($"{prefix}Raised exceptions", "", DorsanexPerformanceCounterType.NumberOfItems64));
				WarningsCounter = new MultiInstanceCounter(scope.RegisterCounter($"{prefix}Raised warnings", "", DorsanexPerformanceCounterType.NumberOfItems64));
			}

			/// <summary>
			/// Single-instance registration ignores groupName, so only the parameterless
			/// constructor's handler is expected to use it.
			/// </summary>
			public void Init(ISingleInstanceCategoryRegistrationScope scope)
			{
				AcceptedCount = new SingleInstanceCounter(scope.RegisterCounter("Accepted count", "", DorsanexPerformanceCounterType.NumberOfItems64));
				AcceptedSpeed = new SingleInstanceCounter(scope.RegisterCounter("Accepted per second", "", DorsanexPerformanceCounterType.RateOfCountsPerSecond64));

				ProcessedCount = new SingleInstanceCounter(scope.RegisterCounter("Processed count", "", DorsanexPerformanceCounterType.NumberOfItems64));
				ProcessedSpeed = new SingleInstanceCounter(scope.RegisterCounter("Processed per second", "", DorsanexPerformanceCounterType.RateOfCountsPerSecond64));

				TerminatedCounter = new SingleInstanceCounter(scope.RegisterCounter("Terminated", "", DorsanexPerformanceCounterType.NumberOfItems64));
				ExceptionsCounter = new SingleInstanceCounter(scope.RegisterCounter("Raised exceptions", "", DorsanexPerformanceCounterType.NumberOfItems64));
				WarningsCounter = new SingleInstanceCounter(scope.RegisterCounter("Raised warnings", "", DorsanexPerformanceCounterType.NumberOfItems64));
			}

			public CounterHandler()
			{
				
			}

			public CounterHandler(string groupName)
			{
				this.groupName = groupName;
			}
		}

		private interface ICounter
		{
			void Increment(BlockInfo info);

			void Increment();
		}

		#endregion

		/// <summary>
		/// Entry-level counts go to the aggregated set only, adding exactly one per call whatever
		/// the message size.
		/// </summary>
		public void MessageAccepted()
		{
			aggregatedCounters.AcceptedCount.Increment();
			aggregatedCounters.AcceptedSpeed.Increment();
		}

		public void MessageProcessed()
		{
			aggregatedCounters.ProcessedSpeed.Increment();
			aggregatedCounters.ProcessedCount.Increment();
		}
	}
}
