/*
 * Trims file-based indicator logs once a day. It reads the indicator settings and returns early
 * unless host options select filesystem indicator storage. Otherwise it loads each indicator's id
 * and day limit and asks IClearIndicatorService to clear that indicator's folder. Each result or
 * failure is collected, so one failing folder does not stop the rest. PerformAsync then logs the
 * collected list.
 */
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using DORSANEX.Core.Settings;
using DORSANEX.Core.TaskSchedule;

using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ClearIndicatorsTask : IDailyTask
{
	/// <summary>
	/// Holds only the fields the loop needs, materialised by ToArray inside the database scope
	/// before any file work starts.
	/// </summary>
	private readonly record struct IndicatorDto(long Id, long? Days);

	private readonly ILogger<ClearIndicatorsTask> logger;
	private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
	private readonly IClearIndicatorService clearIndicatorService;
	/// <summary>
	/// Read once from host options at construction, then compared on every run.
	/// </summary>
	private readonly IndicatorStorageType storageType;
	private readonly IInScopeExecutor<DorsanexSettings> dorsanexSettingsExecutor;
	private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;

	public ClearIndicatorsTask(
		ILogger<ClearIndicatorsTask> logger,
		IDateTimeOffsetProvider dateTimeOffsetProvider,
		IClearIndicatorService clearIndicatorService,
		IOptions<DorsanexHostOptions> dorsanexHostOptions,
		IInScopeExecutor<DorsanexSettings> dorsanexSettingsExecutor,
		IInScopeExecutor<IDatabaseContext> dbContextExecutor
	)
	{
		this.logger = logger;
		this.dateTimeOffsetProvider = dateTimeOffsetProvider;
		this.clearIndicatorService = clearIndicatorService;
		storageType = dorsanexHostOptions.Value.IndicatorStorage.Type;
		this.dorsanexSettingsExecutor = dorsanexSettingsExecutor;
		this.dbContextExecutor = dbContextExecutor;
	}

	internal List<ClearResult> PerformInternal()
	{
		var indicatorsSettings = dorsanexSettingsExecutor.ExecuteRead(dorsanexSettings => dorsanexSettings.Indicators);

		var result = new List<ClearResult>();

		// Any storage type other than Filesystem returns an empty list, so the summary log has no
		// entries.
		if (storageType != IndicatorStorageType.Filesystem)
		{
			logger.LogInformation("Skipped Indicators cleaning - TimescaleDb storage doesn't need it.");
			return result;
		}

		var indicators = dbContextExecutor.ExecuteRead(dbContext =>
		{
			// Indicators with a limit of zero or below are left out entirely. A null limit is kept
			// and later falls back to the settings default.
			var indicators = dbContext.Session.Query.All<Indicator>()
				.Where(indicator => indicator.FileStoreDaysLimit == null || indicator.FileStoreDaysLimit > 0)
				.Select(indicator => new IndicatorDto(indicator.Id, indicator.FileStoreDaysLimit));

			return indicators.ToArray();
		});

		var defaultIndicatorDaysLimit = (int)indicatorsSettings.FileStoreDaysLimit.Value;
		var indicatorsDirectory = indicatorsSettings.IndicatorLogFolder.Value;

		foreach (var (id, indicatorFileStoreDaysLimit) in indicators)
		{
			var indicatorName = id.ToString();

			try
			{
				var path = Path.Combine(indicatorsDirectory, id.ToString());

				// The folder is the log folder plus the indicator id. For example, id 42 with a
				// null limit and a default of 30 becomes Clear(Path.Combine(folder, "42"), 30).
				var deletedRecordsCount = clearIndicatorService.Clear(path, indicatorFileStoreDaysLimit ?? defaultIndicatorDaysLimit);

				result.Add(deletedRecordsCount);
			}
			catch (Exception ex)
			{
				logger.LogError(ex, "Could not clear indicator {name}", indicatorName);

				result.Add(new()
				{
					Name = indicatorName,
					IsSuccess = false,
					Message = ex.Message,
					Timestamp = dateTimeOffsetProvider.Now,
				});
			}
		}

		return result;
	}

	public Task PerformAsync(CancellationToken cancellationToken = default)
	{
		var clearResult = PerformInternal();

		logger.LogInformation("Finished Indicators cleaning. {details}", ClearResultRenderer.RenderForLogs(clearResult));

		return Task.CompletedTask;
	}
}
