/*
 * Purges per-user data left by deleted users once a day: grid profiles that are not global and
 * structure selector templates that are not system ones. Each kind is cleared by its own method
 * inside a database scope from the scoped executor. Each method returns a ClearResult whether it
 * succeeds or fails, so one failure does not stop the other. PerformAsync collects both results
 * into one summary log line.
 */
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Services;
using DORSANEX.Core.Settings;
using DORSANEX.Core.TaskSchedule;

using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ClearDeletedUserEntitiesTask : IDailyTask
{
	private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;
	private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;
	private readonly ILogger<ClearDeletedUserEntitiesTask> logger;

	public Task PerformAsync(CancellationToken cancellationToken = default)
	{
		// Both clear methods run synchronously and in this order. Neither throws, because each
		// catches its own exceptions and reports them in its result.
		var result = new List<ClearResult>
		{
			ClearGridProfiles(),
			ClearStructureProfiles(),
		};

		logger.LogInformation("Finished DeletedUserEntities cleaning. {details}", ClearResultRenderer.RenderForLogs(result));

		// All work is done synchronously, so a completed task is returned and the cancellation
		// token is never consulted.
		return Task.CompletedTask;
	}

	private ClearResult ClearGridProfiles()
	{
		try
		{
			var count = dbContextExecutor.ExecuteRead(dbContext =>
			{
				var gridProfilesToRemove = dbContext.Session.Query.All<GridProfile>()
					.Where(profile => !profile.Global && profile.Owner.Deleted);

				// The count is taken before Remove so it reflects the matched set, and it becomes
				// RemovedItemsCount in the result.
				var removedCount = gridProfilesToRemove.Count();

				dbContext.Session.Remove(gridProfilesToRemove);

				return removedCount;
			});

			return new()
			{
				Name = nameof(GridProfile),
				IsSuccess = true,
				RemovedItemsCount = count,
				Timestamp = dateTimeOffsetProvider.Now,
			};
		}
		catch (Exception ex)
		{
			// A failure is logged and turned into an unsuccessful result that carries the
			// exception message, so PerformAsync still gets an entry for this entity type.
			logger.LogError(ex, $"Could not clear {nameof(GridProfile)} entities");

			return new()
			{
				Name = nameof(GridProfile),
				IsSuccess = false,
				Message = ex.Message,
				Timestamp = dateTimeOffsetProvider.Now,
			};
		}
	}

	private ClearResult ClearStructureProfiles()
	{
		try
		{
			var count = dbContextExecutor.ExecuteRead(dbContext =>
			{
				// Same flow as ClearGridProfiles, but templates are matched on IsSystem and Author
				// instead of Global and Owner.
				var structureProfilesToRemove = dbContext.Session.Query.All<StructureSelectorTemplate>()
					.Where(template => !template.IsSystem && template.Author.Deleted);

				var removedCount = structureProfilesToRemove.Count();

				dbContext.Session.Remove(structureProfilesToRemove);

				return removedCount;
			});

			return new()
			{
				Name = nameof(StructureSelectorTemplate),
				IsSuccess = true,
				RemovedItemsCount = count,
				Timestamp = dateTimeOffsetProvider.Now,
			};
		}
		catch (Exception ex)
		{
			logger.LogError(ex, $"Could not clear {nameof(StructureSelectorTemplate)} entities");

			return new()
			{
				Name = nameof(StructureSelectorTemplate),
				IsSuccess = false,
				Message = ex.Message,
				Timestamp = dateTimeOffsetProvider.Now,
			};
		}
	}

	public ClearDeletedUserEntitiesTask(
		IDateTimeOffsetProvider dateTimeOffsetProvider,
		IInScopeExecutor<IDatabaseContext> dbContextExecutor,
		ILogger<ClearDeletedUserEntitiesTask> logger)
	{
		this.dateTimeOffsetProvider = dateTimeOffsetProvider;
		this.dbContextExecutor = dbContextExecutor;
		this.logger = logger;
	}
}
