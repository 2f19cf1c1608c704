/*
 * Recalculates the machine time of processing program records from their status items, walking
 * back from the moment of initialization to a fixed start instant in chunks of about a thousand
 * records. Progress is kept as JSON in the InitializedData row named by InitializerName. It holds
 * the range bounds, the moving boundary LastRecalculateFrom, a percentage and accumulated error
 * text. OnInitialize creates a fresh state, while OnStart resumes an unfinished one after clearing
 * its errors; both hand off to a background thread that waits a minute and then runs DoTask.
 * DoTask handles one chunk per executor call, reloading and saving the state each time, and gives
 * up after repeated failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The attribute name equals InitializerName, the key of the state row read and written below.
    /// </summary>
    [DataInitializer("MachineTimeRecalculate")]
    // обращение к инициализатору MachineTimeRecalculateDataInitializer вынесено в методы OnInitialize и OnStart
    // из за следующей ошибки, которая возникала в RpxDataMigrationServices при вызове dataMigration.CreateRpxContext();
    // System.InvalidOperationException: DbContext не инициализирован. Вы должны сначала вызвать Context.Initialize().
    // Initializers injected directly or indirectly in RpxDataMigrationServices must inject ILazy interface when injecting current service
    public class MachineTimeRecalculateDataInitializer : IDataInitializer
    {
        private readonly ISystemSessionExecutor systemSessionExecutor;
        private readonly IDateTimeOffsetProvider timeProvider;
        private readonly ILogger<MachineTimeRecalculateDataInitializer> logger;
        private readonly TimeSpan sleepAfterError = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Oldest StartDate covered; earlier records are never recalculated.
        /// </summary>
        private readonly DateTimeOffset recalculateFrom = new DateTimeOffset(2021, 6, 1, 0, 0, 0, TimeSpan.Zero);

        public const string InitializerName = "MachineTimeRecalculate";
        /// <summary>
        /// Counts failures over the whole run, not only consecutive ones, since errorsCount is
        /// never reset after a success.
        /// </summary>
        private const int errorsCountBeforeTerminate = 10;
        private const int chunkSize = 1000;
        private const int maxErrorMessageLength = 500;

        public MachineTimeRecalculateDataInitializer(ISystemSessionExecutor systemSessionExecutor,
            IDateTimeOffsetProvider timeProvider, ILogger<MachineTimeRecalculateDataInitializer> logger)
        {
            this.systemSessionExecutor = systemSessionExecutor;
            this.timeProvider = timeProvider;
            this.logger = logger;
        }

        /// <summary>
        /// Метод запуска задачи на перерасчет машинного времени
        /// </summary>
        private void DoTask()
        {
            logger.LogInformation("Machine time recalculation started");
            var errorsCount = 0;
            var taskCompleted = false;
            // Starts outside the 0 to 100 range a percentage can take, so the first computed
            // percentage is always logged.
            var lastPercent = 101;
            // Ends on completion or once errorsCount exceeds errorsCountBeforeTerminate, that is,
            // after the eleventh failed attempt.
            while (!taskCompleted && errorsCount <= errorsCountBeforeTerminate)
            {
                var isError = false;
                systemSessionExecutor.Execute(() =>
                {
                    MachineTimeInitializerData? data = null;
                    try
                    {
                        data = LoadInitializerData();
                        // Another thread or an earlier run may have already finished. In that case
                        // the loop ends as completed.
                        if (data.IsCompleted)
                        {
                            taskCompleted = true;
                            return;
                        }
                        (data.IsCompleted, data.LastRecalculateFrom) = ProcessChunk(data);
                        if (data.IsCompleted)
                        {
                            data.PercentOfRecalculating = 100;
                            taskCompleted = true;
                        }
                        else
                        {
                            data.PercentOfRecalculating = CalculatePercent(data);
                        }
                        if (lastPercent != data.PercentOfRecalculating)
                            logger.LogInformation($"Machine time recalculation: {lastPercent = data.PercentOfRecalculating}%");
                        SaveInitializerData(data);
                    }
                    catch (Exception e)
                    {
                        errorsCount++;
                        isError = true;
                        // When loading the state failed there is nothing to record the error in,
                        // so it is only logged.
                        if (data is null)
                        {
                            logger.LogError(e, "Machine time recalculation exception: ");
                            return;
                        }
                        var message = e.Message ?? string.Empty;
                        // Each message is cut to 500 characters and ends with a newline; the state
                        // saved below may already carry the boundary and flag set by ProcessChunk.
                        var currentError = (message.Length > maxErrorMessageLength ? message[..maxErrorMessageLength] : message) + Environment.NewLine;
                        if (string.IsNullOrEmpty(data.Errors))
                            data.Errors = currentError;
                        else
                            data.Errors += currentError;
                        SaveInitializerData(data);
                        logger.LogError(e, "Machine time recalculation exception: ");
                    }
                });
                // если в транзакции произошла ошибка, то ждём перед попыткой перезапуска транзакции
                if (isError)
                    Thread.Sleep(sleepAfterError);
            }

            if (taskCompleted)
                logger.LogInformation("Machine time recalculation completed!");
            else
                logger.LogError($"Machine time recalculation terminated after {errorsCountBeforeTerminate} exceptions");
        }

        private int CalculatePercent(MachineTimeInitializerData data)
        {
            var totalRecordsInCalculatingInterval = Query.All<ProcessingProgramRecord>()
                .Where(c => c.StartDate >= data.LastRecalculateFrom && c.StartDate <= data.RecalculateUntil).Count();
            var totalRecordsInTask = Query.All<ProcessingProgramRecord>()
                .Where(c => c.StartDate >= data.RecalculateFrom && c.StartDate <= data.RecalculateUntil).Count();
            // Share already processed, counted from the boundary up to RecalculateUntil against
            // the whole range; e.g. 2500 of 10000 records gives 25, and integer division rounds
            // down.
            return totalRecordsInCalculatingInterval * 100 / totalRecordsInTask;
        }

        /// <summary>
        /// Перерасчёт одной порции записей ProcessingProgramRecord
        /// </summary>
        /// <returns>Кортеж: флаг окончания работы + обработанная дата</returns>
        private (bool, DateTimeOffset) ProcessChunk(MachineTimeInitializerData data)
        {
            var programRecords = Query.All<ProcessingProgramRecord>()
                .Where(c => c.StartDate >= data.RecalculateFrom && c.StartDate < data.LastRecalculateFrom);
            // Ordered newest first, the record at position chunkSize is the oldest of the next
            // thousand below the boundary; if fewer remain, the oldest remaining record is taken,
            // so the chunk reaches RecalculateFrom.
            var fromRecord = programRecords.OrderByDescending(c => c.StartDate).Skip(chunkSize-1).FirstOrDefault() 
                ?? programRecords.OrderBy(c => c.StartDate).FirstOrDefault();

            // если возникнет перерасчет исторических данных после версии 6.4.0, то необходимо будет учесть перерасчет пересменов,
            // т.к. сейчас пересчет производственного времени происходит для записей ProcessingProgramRecordShift (до 6.4.0 - нет)
            if (fromRecord == null)
                return (true, data.RecalculateFrom);
            // Covers every record with StartDate in [fromRecord.StartDate, boundary), so records
            // sharing the oldest date all fall into this chunk, which may exceed chunkSize.
            // Example: 2500 records give chunks of 1000, 1000 and 500, and a fourth call finds
            // nothing and reports completion.
            var recordGroups = Query.All<ProcessingProgramRecordItem>()
                .LeftJoin(
                    Query.All<ProcessingProgramRecord>(),
                    left => left.Record,
                    right => right,
                    (left, right) => new { record = right, itemDate = left.Date, itemStatus = left.Status })
                .Where(c => c.record.StartDate >= fromRecord.StartDate && c.record.StartDate < data.LastRecalculateFrom)
                .ToArray()
                .GroupBy(c => c.record, c => new { c.itemDate, c.itemStatus })
                .ToArray();
            foreach (var cs in recordGroups)
            {
                var sortedRecordItems = cs.OrderBy(c => c.itemDate)
                    .Select(i => new ValueTuple<DateTimeOffset, MachineProgramStatus>(i.itemDate, i.itemStatus));
                var machineTime         = RecalculateMachineTime(sortedRecordItems);
                // A zero result leaves the stored MachineTime unchanged.
                if (machineTime > TimeSpan.Zero)
                {
                    cs.Key.MachineTime = machineTime;
                }
            }
            return (false, fromRecord.StartDate);
        }

        /// <summary>
        /// Sums the gaps between consecutive items whose earlier status is in
        /// MachineProgramRecommenceStatuses, counting negative gaps as zero; e.g. on at 0, off at 5
        /// min, on at 8 min, any at 10 min gives 7 minutes. Fewer than two items give zero.
        /// </summary>
        private TimeSpan RecalculateMachineTime(IEnumerable<(DateTimeOffset itemDate, MachineProgramStatus itemStatus)> orderedRecordItems)
        {
            var first = true;
            TimeSpan totalMachineTime = TimeSpan.Zero;
            var isMachineOn = false;
            DateTimeOffset lastDate = DateTimeOffset.MinValue;
            foreach ((DateTimeOffset itemDate, MachineProgramStatus itemStatus) in orderedRecordItems)
            {
                if (first)
                {
                    first = false;
                    isMachineOn = EventLogBaseStatusHelper.MachineProgramRecommenceStatuses.Contains(itemStatus);
                    lastDate    = itemDate;
                }
                else
                {
                    if (isMachineOn)
                    {
                        var timeDiff = itemDate - lastDate;
                        totalMachineTime += timeDiff > TimeSpan.Zero ? timeDiff : TimeSpan.Zero;
                    }

                    lastDate = itemDate;
                    isMachineOn = EventLogBaseStatusHelper.MachineProgramRecommenceStatuses.Contains(itemStatus);
                }
            }
            return totalMachineTime;
        }

        private void ClearInitializerErrors()
        {
            var data = LoadInitializerData();
            data.Errors = null;
            SaveInitializerData(data);
        }

        private void SaveInitializerData(MachineTimeInitializerData data)
        {
            // Only sets Data on the loaded state row; First requires a row with this name to
            // exist.
            var jsonData = JsonConvert.SerializeObject(data);
            var initData = Query.All<InitializedData>().First(c => c.Name == InitializerName);
            initData.Data = jsonData;
        }

        private MachineTimeInitializerData LoadInitializerData()
        {
            var initData = Query.All<InitializedData>().First(c => c.Name == InitializerName);
            return JsonConvert.DeserializeObject<MachineTimeInitializerData>(initData.Data);
        }

        private void StartBackgroundTask(MachineTimeInitializerData data = null)
        {
            var thread = new Thread(() =>
            {
                // ждём 1 минуту с запуском хоста, т.к. транзакции создаваемые CreateSystemSession блокируют foundationSession c настройками
                // и БД становится недоступной на старте, что крайне негативно влияет на блок apiSession
                Thread.Sleep(TimeSpan.FromMinutes(1));
                // Only OnInitialize passes data, which overwrites any stored state with the fresh
                // range before DoTask loads it.
                if (data is not null)
                    systemSessionExecutor.Execute(() => SaveInitializerData(data));
                DoTask();
            })
            {
                Name         = "machineTimeRecalculatingThread",
                IsBackground = true
            };
            thread.Start();
        }

        public void OnInitialize()
        {
            var now = timeProvider.Now;
            // RecalculateUntil and the boundary both start at now, so the first chunk takes the
            // newest records and later chunks move back toward recalculateFrom.
            var data = new MachineTimeInitializerData()
            {
                IsCompleted = false,
                RecalculateFrom = recalculateFrom,
                RecalculateUntil = now, // перерасчет времени только по своим данным
                LastRecalculateFrom = now,
                PercentOfRecalculating = 0
            };
            // Nothing is saved here; the fresh state reaches the store only from the background
            // thread.
            StartBackgroundTask(data);
        }

        public void OnStart()
        {
            // A completed state leaves nothing to resume; otherwise Errors is cleared so it lists
            // only failures from this run.
            if (LoadInitializerData().IsCompleted)
                return;
            ClearInitializerErrors();
            StartBackgroundTask();
        }

        /// <summary>
        /// LastRecalculateFrom is the exclusive upper bound of records still to process, moving
        /// from RecalculateUntil down toward RecalculateFrom.
        /// </summary>
        private class MachineTimeInitializerData
        {
            public bool IsCompleted { get; set; }

            public DateTimeOffset RecalculateFrom { get; set; }

            public DateTimeOffset RecalculateUntil { get; set; }

            public DateTimeOffset LastRecalculateFrom { get; set; }

            public int PercentOfRecalculating { get; set; }

            public string? Errors { get; set; }
        }
    }
}
