/*
 * Serves requests to download a program from a driver on a named server, keeping one context per
 * server name and driver. Each context coalesces requests for the same channel and program name
 * into one pending download, so every caller gets a response built from the same result. Downloads
 * for one driver run one at a time. The first download after an idle period waits until five
 * seconds after its request timestamp, and each later one starts as soon as the previous one
 * finishes. Failures never escape as exceptions; they come back as failed responses.
 */
#region using

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Aldelin.Host.Base;

#endregion

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DownloadProgramDataService(
	IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient,
	ILogger<DownloadProgramDataService> logger)
	: IDownloadProgramDataService
{
	/// <summary>
	/// Minimum age a request must reach before the first download of an idle driver starts,
	/// measured from the request's Timestamp.
	/// </summary>
	private static readonly TimeSpan waitProcessingProgramDelay = TimeSpan.FromSeconds(5);

	/// <summary>
	/// Outer keys are server names, compared case-insensitively, and inner keys are driver
	/// identifiers; contexts are never removed, so each one lives as long as this service.
	/// </summary>
	private readonly ConcurrentDictionary<string, ConcurrentDictionary<Guid, DownloadContext>> loaderDictionary = new(StringComparer.InvariantCultureIgnoreCase);

	private ConcurrentDictionary<Guid, DownloadContext> GetDictionary(string serverName)
	{
		return loaderDictionary.GetOrAdd(serverName, _ => new ConcurrentDictionary<Guid, DownloadContext>());
	}

	private DownloadContext GetDownloadContext(DorsanexServerEndpoint endpoint, Guid driverIdentifier)
	{
		// Under contention ConcurrentDictionary may run this factory more than once, and each run
		// makes the blocking support check in the context constructor.
		return GetDictionary(endpoint.Name).GetOrAdd(driverIdentifier, ident => new DownloadContext(dorsanexServerSettingsRestClient, logger, endpoint, driverIdentifier));
	}

	public Task<DownloadProgramResponse> DownloadProgramAsync(DownloadProgramRequest request)
	{
		try
		{
			// Exactly one Server row must match the name; zero rows throws here, and the catch
			// below turns that into a failed response.
			var serverEntity = Query.All<Server>().SingleOrDefault(item => item.Name == request.ServerName) ?? throw new InvalidOperationBusinessException($"DORSANEX Server '{request.ServerName}' not found.");
			var endpoint = serverEntity.ToDorsanexServerEndpoint();
			var dCtx = GetDownloadContext(endpoint, request.DriverIdentifier);
			if (!dCtx.IsSupport)
			{
				throw new NotSupportedException($"Driver {request.DriverIdentifier} does not supports DownloadProgram");
			}

			return dCtx.DownloadAsync(request);
		}
		catch (Exception exception)
		{
			logger.LogError(exception, $"DownloadNC: Request for download {request.ProgramName} at channel {request.ChannelId} from {request.ServerName}\\{request.DriverIdentifier}");
			// The returned task always completes successfully: server lookup, support-check or
			// unsupported-driver errors all become a failed response rather than a faulted task.
			return Task.FromResult(request.BuildFailed(exception));
		}
	}

	public DownloadProgramResponse DownloadProgram(DownloadProgramRequest request)
	{
		var task = DownloadProgramAsync(request);
		// Blocks the calling thread until the coalesced download and the per-caller continuation
		// have completed.
		task.Wait();
		return task.Result;
	}

	private class DownloadContext(
		IDorsanexServerSettingsRestClient dorsanexServerSettingsRestClient,
		ILogger logger,
		DorsanexServerEndpoint endpoint,
		Guid driverIdentifier)
	{
		private class DownloadData(DownloadProgramRequest request)
		{
			public readonly ProgramInfo ProgramInfo = new ProgramInfo { Channel = request.ChannelId, ProgramName = request.ProgramName };
			public readonly TaskCompletionSource<DownloadProgramResponseInfo> DownloadTask = new();
		}

		private readonly IList<DownloadData> dataList = new List<DownloadData>();

		/// <summary>
		/// Evaluated once, synchronously, when the context is created; a driver's support is never
		/// rechecked afterwards.
		/// </summary>
		public readonly bool IsSupport = dorsanexServerSettingsRestClient.IsDriverSupportsAsync(endpoint, driverIdentifier, DriverSupports.DownloadProgram).GetAwaiter().GetResult();

		public Task<DownloadProgramResponse> DownloadAsync(DownloadProgramRequest request)
		{
			var result = new TaskCompletionSource<DownloadProgramResponse>();
			// The same lock guards the pending list here and in ContinuationAction, so a request
			// can't join an entry that is being completed and removed.
			lock (dataList)
			{
				// Channel plus program name identifies a pending download; a matching entry means
				// this caller just attaches to its completion source.
				var downloadData = dataList.SingleOrDefault(d => d.ProgramInfo.Channel == request.ChannelId && d.ProgramInfo.ProgramName == request.ProgramName);
				var isNeedContinuationHandle = false;
				if (downloadData is null)
				{
					downloadData = new DownloadData(request);
					dataList.Add(downloadData);
					isNeedContinuationHandle = true;
				}
				// A worker starts only when this request created the sole entry, meaning the
				// driver was idle; otherwise a running chain in ContinuationAction will reach it.
				if (isNeedContinuationHandle && dataList.Count == 1)
				{
					Task.Run(() =>
						{
							// With a timestamp 2 s old the worker sleeps 3 s, with one 7 s old it
							// doesn't sleep, and with a future timestamp it sleeps the full 5 s.
							var responseDelay = DateTimeOffset.Now - request.Timestamp;
							if (responseDelay > TimeSpan.Zero)
							{
								if (responseDelay < waitProcessingProgramDelay)
								{
									Thread.Sleep(waitProcessingProgramDelay - responseDelay);
								}
							}
							else
							{
								Thread.Sleep(waitProcessingProgramDelay);
							}
							return dorsanexServerSettingsRestClient.DownloadProgramAsync(endpoint, driverIdentifier, downloadData.ProgramInfo, CancellationToken.None).GetAwaiter().GetResult();
						})
					.ContinueWith(ContinuationAction, downloadData.ProgramInfo);
				}
				// Each caller gets its own continuation, so every coalesced request receives a
				// response carrying its own request object.
				downloadData.DownloadTask.Task.ContinueWith((task1, o) =>
				{
					try
					{
						var requestInfo = (DownloadProgramRequest)o;
						// On a fault, task1.Exception is the AggregateException wrapping whatever
						// SetException stored.
						result.SetResult(task1.Status == TaskStatus.RanToCompletion
							? requestInfo.BuildSuccess(task1.Result)
							: requestInfo.BuildFailed(task1.Exception ?? new Exception($"Task status: {task1.Status}")));
					}
					catch (Exception ex)
					{
						logger.LogError(ex, $"DownloadNC: setting final download result for driver {driverIdentifier}");
					}
				}, request);
			}

			return result.Task;
		}

		private void ContinuationAction(Task<DownloadProgramResponseInfo> task, object arg)
		{
			var programInfo = (ProgramInfo)arg;
			try
			{
				lock (dataList)
				{
					// Iterates backwards so RemoveAt doesn't shift the indices still to be
					// visited.
					for (var i = dataList.Count - 1; i > -1; i--)
					{
						if (dataList[i].ProgramInfo.Channel == programInfo.Channel && dataList[i].ProgramInfo.ProgramName == programInfo.ProgramName)
						{
							if (task.Status == TaskStatus.RanToCompletion)
							{
								dataList[i].DownloadTask.SetResult(task.Result);
							}
							else
							{
								dataList[i].DownloadTask.SetException(task.Exception ?? new Exception($"Task status: {task.Status}"));
							}
							dataList.RemoveAt(i);
						}
					}
					// Remaining entries are served oldest first and without the initial delay,
					// chaining back into this method until the list is empty.
					if (dataList.Count > 0)
					{
						Task.Run(() => dorsanexServerSettingsRestClient.DownloadProgramAsync(endpoint, driverIdentifier, dataList[0].ProgramInfo, CancellationToken.None).GetAwaiter().GetResult()).ContinueWith(ContinuationAction, dataList[0].ProgramInfo);
					}
				}
			}
			catch (Exception e)
			{
				logger.LogError(e, $"DownloadNC: fail set result for download {programInfo.ProgramName} at channel {programInfo.Channel} from {driverIdentifier}");
			}
		}
	}
}
