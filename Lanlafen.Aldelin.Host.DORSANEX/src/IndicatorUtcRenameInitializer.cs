/*
 * Migrates stored indicator files into a new folder layout in two passes. On initialization the
 * whole indicator folder is moved aside to a backup folder, or an earlier interrupted run is
 * resumed if that backup already exists. The files of a seven-day window are then moved back at
 * once. A background thread moves everything else out of the backup, pausing between day folders,
 * and deletes the backup after a pass that throws nothing. Each file's new folder and name come
 * from the local hour that its old folder and name denote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[DataInitializer("IndicatorUtcRenameInitializer")]
	public class IndicatorUtcRenameInitializer : IDataInitializer
	{
		private readonly DorsanexSettings dorsanexSettings;
		private readonly ILogger<IndicatorUtcRenameInitializer> logger;
		private readonly IDateTimeOffsetProvider timeProvider;

		public IndicatorUtcRenameInitializer(DorsanexSettings dorsanexSettings, ILogger<IndicatorUtcRenameInitializer> logger,
			IDateTimeOffsetProvider timeProvider)
		{
			this.dorsanexSettings = dorsanexSettings;
			this.logger = logger;
			this.timeProvider = timeProvider;
		}

		public void OnInitialize()
		{
			try
			{
				var oldIndicatorPath = dorsanexSettings.Indicators.IndicatorLogFolder.Value;
				// The backup folder's existence marks a started migration: if it is absent, the
				// live folder is moved to it and recreated empty; if it is present, the remaining
				// files are still waiting in it.
				if (!Directory.Exists(GetOldIndicatorsPath(oldIndicatorPath)))
				{
					logger.LogInformation("Starting indicators renaming.");
					Directory.Move(oldIndicatorPath, GetOldIndicatorsPath(oldIndicatorPath));
					Directory.CreateDirectory(oldIndicatorPath);
				}
				else
				{
					logger.LogInformation("Resuming indicators renaming.");
				}

				var renamer = new IndicatorUtcRenamer(oldIndicatorPath, logger);
				var today = timeProvider.Now.UtcDateTime;
				// The UTC start of tomorrow; with the default of seven days the window covers day
				// folders from five days ago through tomorrow.
				var todayStart = today.Date.AddDays(1);
				renamer.Rename(until: todayStart);
				StartBackgroundTask();
			}
			catch (Exception e)
			{
				// Any failure, including the move when the indicator folder does not exist, is
				// only logged, and the background task is then not started from here.
				logger.LogError(e, "Exception during indicators renaming");
			}
		}

		public void OnStart()
		{
			StartBackgroundTask();
		}

		public static string GetOldIndicatorsPath(string indicatorPath) => indicatorPath + "_beforeUtcRename";

		private void StartBackgroundTask()
		{
			new Thread(() =>
			{
				var oldIndicatorPath = dorsanexSettings.Indicators.IndicatorLogFolder.Value;
				var backupIndicatorPath = GetOldIndicatorsPath(oldIndicatorPath);
				// Without a backup folder there is nothing left to migrate, so the thread ends at
				// once.
				if (!Directory.Exists(backupIndicatorPath))
					return;
				var renamer = new IndicatorUtcRenamer(oldIndicatorPath, logger, isBackground: true);
				try
				{
					const int sleepBetweenFolders = 200;
					const int days							= 7;
					renamer.Rename(sleepBetweenFolders, days: days);
					// Reached only if the whole pass threw nothing; otherwise the backup stays and
					// the next start resumes with the files still left in it.
					Directory.Delete(backupIndicatorPath, recursive: true);
				}
				catch (Exception e)
				{
					logger.LogError(e, "Exception during background indicators renaming");
				}
			})
			{
				Name         = "indicatorRenamerThread",
				IsBackground = true
			}.Start();
		}

		private class IndicatorUtcRenamer(string indicatorsPath, ILogger logger, bool isBackground = false)
		{
			public ILogger Logger { get; } = logger;

			private void Print(string s, int process)
			{
				if (process % 10000 == 0)
					Logger.LogInformation(s + process);
			}

			public void Rename(int sleepBetweenFoldersInMilliseconds = 0, DateTime? until = null, int days = 7)
			{
				int  number           = 0;
				var  backupIndicators = GetOldIndicatorsPath(indicatorsPath);
				var  dateStrings = new List<string>();
				// Builds the folder names of the `days` days ending at until, e.g. until-6 through
				// until for seven days; an empty list means no filter.
				if (until != null && days > 0)
				{
					while (days > 0)
					{
						days--;
						var date = until!.Value.AddDays(-days);
						dateStrings.Add(IndicatorFileProvider.GetFolderName(date));
					}
				}

				using var directories = Directory.EnumerateDirectories(backupIndicators).GetEnumerator();
				while (directories.MoveNext())
				{
					var deviceIndicatorPath = directories.Current;
					var oldDevicePartOfName = deviceIndicatorPath.Split(Path.DirectorySeparatorChar).Last();
					bool needFilter = dateStrings.Any();
					// With a filter, only the listed day folders are used and missing ones are
					// skipped; without one, every subfolder of the device is a day folder.
					IEnumerable<string> dates = needFilter ? dateStrings.Select(d => Path.Combine(deviceIndicatorPath, d)) : Directory.EnumerateDirectories(deviceIndicatorPath);
					foreach (var logDirPath in dates)
					{
						if (needFilter && !Directory.Exists(logDirPath))
							continue;
						if (sleepBetweenFoldersInMilliseconds > 0)
							Thread.Sleep(sleepBetweenFoldersInMilliseconds);

						foreach (var hourIndicatorFile in Directory.EnumerateFiles(logDirPath))
						{
							var (newDirectoryName, newFileName) = GetNewName(logDirPath, hourIndicatorFile);
							var newDeviceFolder = Path.Combine(indicatorsPath, oldDevicePartOfName, newDirectoryName);
							var newFullPath     = Path.Combine(newDeviceFolder, newFileName);
							Directory.CreateDirectory(Path.Combine(newDeviceFolder));
							// The file leaves the backup here, so an interrupted run resumes
							// without meeting it again.
							System.IO.File.Move(hourIndicatorFile, newFullPath);
							++number;
							Print("Renaming" + (isBackground ? " background": "") + ": ", number);
						}
					}
				}

				Logger.LogInformation($"Renamed{(isBackground ? " background": "")} total {number} files.");
			}

			public (string, string) GetNewName(string daypath, string hourPath)
			{
				// The day folder name must start with four year, two month and two day digits, and
				// the file name must be the hour, or parsing throws.
				var day = daypath.Split(Path.DirectorySeparatorChar).Last();
				var year = int.Parse(day[..4]);
				var month = int.Parse(day.Substring(4, 2));
				var d = int.Parse(day.Substring(6, 2));
				var hour = int.Parse(Path.GetFileNameWithoutExtension(hourPath));
				var hourDate = new DateTime(year, month, d, hour, 0, 0);
				// The wall-clock hour is paired with the local offset in effect at that moment, so
				// daylight-saving changes of the host zone are followed.
				var offset = TimeZoneInfo.Local.GetUtcOffset(hourDate);
				var newDate = new DateTimeOffset(hourDate, offset);
				var newDirectionName = IndicatorFileProvider.GetFolderName(newDate);
				var newFileName = IndicatorFileProvider.GetFileName(newDate);
				return (newDirectionName, newFileName);
			}
		}
	}
}
