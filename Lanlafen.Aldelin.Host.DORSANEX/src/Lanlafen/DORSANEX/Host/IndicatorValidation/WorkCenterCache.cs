/*
 * Keeps an in-memory list of Equipment rows, reduced to driver identifier, id and the real-time
 * validation flag, and loads them from the database on first demand. Both Get overloads first look
 * in the cache under the shared read lock. On a miss they take the write lock, look again and
 * query through the scoped database executor. Rows are added only as a driver's whole set, and
 * Invalidate drops such a set so that the next Get reloads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lanlafen.Aldelin.Host.DORSANEX;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation
{
	public class WorkCenterCache
	{
		private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;
		private readonly ReaderWriterLockSlim cacheLock = new ReaderWriterLockSlim();
		private readonly List<WorkCenterItem> cache = new List<WorkCenterItem>();

		public WorkCenterCache(IInScopeExecutor<IDatabaseContext> dbContextExecutor)
		{
			this.dbContextExecutor = dbContextExecutor;
		}

		public WorkCenterItem[] Get(long workCenterId)
		{
			cacheLock.EnterReadLock();
			try
			{
				var result = cache.Where(item => item.WorkCenterId == workCenterId).ToArray();
				if (result.Length > 0) return result;
			}
			finally
			{
				cacheLock.ExitReadLock();
			}

			// The read lock is released before the write lock is taken, because
			// ReaderWriterLockSlim with default settings cannot upgrade a held read lock. Another
			// thread may fill the cache in between, which is why the lookup is repeated.
			cacheLock.EnterWriteLock();
			try
			{
				var result = cache.Where(item => item.WorkCenterId == workCenterId).ToArray();
				if (result.Length == 0)
				{
					// If no Equipment row has this id, the empty array is returned and nothing is
					// cached, so each later call for that id queries again.
					result = GetWorkCenters(workCenterId);
					if (result.Length > 0)
					{
						var driverIdentifier = result[0].DriverIdentifier;
						// Every row of the found row's driver is loaded and replaces what the
						// cache held for that driver, so the driver's set is refreshed as a whole.
						var driverItems = GetWorkCenters(driverIdentifier);
						cache.RemoveAll(item => item.DriverIdentifier == driverIdentifier);
						cache.AddRange(driverItems);
						result = driverItems.Where(item => item.WorkCenterId == workCenterId).ToArray();
					}
				}
				return result;
			}
			finally
			{
				cacheLock.ExitWriteLock();
			}
		}

		public WorkCenterItem[] Get(Guid driverIdentifier)
		{
			cacheLock.EnterReadLock();
			try
			{
				var result = cache.Where(item => item.DriverIdentifier == driverIdentifier).ToArray();
				if (result.Length > 0) return result;
			}
			finally
			{
				cacheLock.ExitReadLock();
			}

			cacheLock.EnterWriteLock();
			try
			{
				var result = cache.Where(item => item.DriverIdentifier == driverIdentifier).ToArray();
				if (result.Length == 0)
				{
					result = GetWorkCenters(driverIdentifier);
					if (result.Length > 0) cache.AddRange(result);
				}
				return result;
			}
			finally
			{
				cacheLock.ExitWriteLock();
			}
		}

		public void Invalidate(Guid driverIdentifier)
		{
			cacheLock.EnterWriteLock();
			try
			{
				cache.RemoveAll(item => item.DriverIdentifier == driverIdentifier);
			}
			finally
			{
				cacheLock.ExitWriteLock();
			}
		}

		private WorkCenterItem[] GetWorkCenters(long workCenterId)
		{
			return dbContextExecutor.ExecuteRead(dbContext => dbContext.Session.Query.All<Equipment>().Where(workCenter => workCenter.Id == workCenterId)
				.Select(workCenter => new WorkCenterItem(workCenter.DriverIdentifier, workCenter.Id, workCenter.EnableRealTimeValidation)).ToArray());
		}

		private WorkCenterItem[] GetWorkCenters(Guid driverIdentifier)
		{
			return dbContextExecutor.ExecuteRead(dbContext => dbContext.Session.Query.All<Equipment>().Where(workCenter => workCenter.DriverIdentifier == driverIdentifier)
				.Select(workCenter => new WorkCenterItem(workCenter.DriverIdentifier, workCenter.Id, workCenter.EnableRealTimeValidation)).ToArray());
		}
	}
}
