/*
 * Deletes the dated subfolders of a root directory that are older than a given number of days and
 * reports the outcome as a ClearResult. The cutoff is the injected provider's current time minus
 * daysCount. A folder that fails to delete is logged and skipped, and does not make the whole
 * result fail.
 */
using System;
using System.IO;
using System.Linq;
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class ClearIndicatorService: IClearIndicatorService
	{
		private readonly ILogger logger;
		private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;

		public ClearIndicatorService(IDateTimeOffsetProvider dateTimeOffsetProvider, ILogger<ClearIndicatorService> logger)
		{
			this.logger = logger;
			this.dateTimeOffsetProvider = dateTimeOffsetProvider;
		}

		public ClearResult Clear(string path, long daysCount)
		{
			var root = new DirectoryInfo(path);
			// A count of zero or less, or a root that does not exist, returns a failed result
			// without touching the disk.
			if (daysCount <= 0 || !root.Exists) {
				return new ClearResult {
					Name = path,
					IsSuccess = false,
					Timestamp = dateTimeOffsetProvider.Now
				};
			}

			var currentDate = dateTimeOffsetProvider.Now.AddDays(-daysCount);
			var dateString = currentDate.ToString("yyyyMMdd");
			// Ordinal string order matches date order only for names in yyyyMMdd form. A folder
			// named for the day before the cutoff sorts lower and is removed, while the cutoff day
			// itself is kept.
			var expiredFolders = root.GetDirectories()
				.Where(d => string.Compare(d.Name, dateString, StringComparison.Ordinal) < 0)
				.Select(d => d.FullName)
				.ToList();
			foreach (var indicatorPath in expiredFolders) {
				try {
					Directory.Delete(indicatorPath, true);
				}
				catch (Exception e) {
					logger.LogError(e, "Can not remove directory {indicatorPath}: ", indicatorPath);
				}
			}

			// RemovedItemsCount counts every matched folder, including those whose delete threw
			// and was only logged.
			return new ClearResult {
				Name = path,
				IsSuccess = true,
				RemovedItemsCount = expiredFolders.Count,
				Timestamp = dateTimeOffsetProvider.Now
			};
		}
	}
}
