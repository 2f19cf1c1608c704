/*
 * Exports a summary of each finished machining program run. Program-record events that carry an
 * end date put record ids into an in-memory queue. A worker task started by InnerStart drains that
 * queue one id at a time: inside a session it loads the record, its equipment, jobs, product,
 * production confirmations, messages and indicator statistics, serializes them to XML and sends
 * the XML to a folder, to a message-queue sender, or to both. When ExportRenishawEnabled is set, a
 * second measurement XML is built from the first export and written to its own folder. InnerStop
 * unsubscribes, cancels and waits for the worker, and performance counters track queue size,
 * outcomes and build time.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Audit.Common;
using DORSANEX.Core;
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Settings;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Common.PerformanceCounters;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using LanlafenDorsanexUtility = Lanlafen.DORSANEX.Contracts.XmlDorsanexUtility<Lanlafen.Aldelin.Host.DORSANEX.NcProgramFinishedExport>;
using RenishawExportUtility = Lanlafen.DORSANEX.Contracts.XmlDorsanexUtility<Lanlafen.Aldelin.Host.DORSANEX.RenishawExport>;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using Microsoft.Extensions.Logging;
using DORSANEX.Core.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// RuntimeBase's start and stop hooks drive the subscription and the worker task. Settings are
  /// read on every use, so turning export on or off affects the next dequeued id.
  /// </summary>
  public sealed class EventExporterService : global::DORSANEX.Core.RuntimeBase, IDisposable
  {
    /// <summary>
    /// Holds ids of finished program records waiting for export; the event subscription fills it
    /// and the single worker task drains it. Ids still here after InnerStop stay and are processed
    /// after the next InnerStart.
    /// </summary>
    private readonly ConcurrentQueue<long> recordIdQueue = new ConcurrentQueue<long>();
    private readonly ISystemSessionExecutor sessionExecutor;
    private readonly IAfterTransactionExecutor afterTransactionExecutor;
    private readonly DorsanexSettings dorsanexSettings;
    private readonly EquipmentSummaryService equipmentSummaryService;
    private readonly IProductionConfirmDataService productionConfirmService;
    private readonly IRabbitSender rabbitSender;
    private readonly IFileSystemSender fileSystemSender;
    private readonly IIndicatorContext indicatorContext;
    private readonly IPerformanceCounterService performanceCounterService;
    private readonly IEventSource eventSource;
    private readonly ILogger<EventExporterService> logger;
    /// <summary>
    /// InnerStart replaces this with a fresh source once it has been cancelled, so the service can
    /// be started again after a stop.
    /// </summary>
    private CancellationTokenSource cts = new CancellationTokenSource();
    private readonly DowntimeReasonService downtimeReasonService;
    private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;

    private Task task = null!;
    /// <summary>
    /// The counters stay null until InitializePerformanceCounters runs in InnerStart, so every
    /// update uses ?. and is skipped before the first start.
    /// </summary>
    private ISingleInstancePerformanceCounter? exportedTotal;
    private ISingleInstancePerformanceCounter? exportedSuccesfully;
    private ISingleInstancePerformanceCounter? exportedWithError;
    private ISingleInstancePerformanceCounter? exportQueueSize;
    private ISingleInstancePerformanceCounter? exportBuildTimeAverage;
    private IDisposable subscription = null!;

    public EventExporterService(
      ISystemSessionExecutor sessionExecutor,
      IAfterTransactionExecutor afterTransactionExecutor,
      DorsanexSettings dorsanexSettings,
      ILogger<EventExporterService> logger,
      EquipmentSummaryService equipmentSummaryService,
      IProductionConfirmDataService productionConfirmService,
      IRabbitSender rabbitSender,
      IFileSystemSender fileSystemSender,
      IIndicatorContext indicatorContext,
      IPerformanceCounterService performanceCounterService,
      IEventSource eventSource,
      DowntimeReasonService downtimeReasonService,
      IDateTimeOffsetProvider dateTimeOffsetProvider)
    {
      this.dorsanexSettings = dorsanexSettings;
      this.logger = logger;
      this.sessionExecutor = sessionExecutor;
      this.afterTransactionExecutor = afterTransactionExecutor;
      this.equipmentSummaryService = equipmentSummaryService;
      this.productionConfirmService = productionConfirmService;
      this.rabbitSender = rabbitSender;
      this.fileSystemSender = fileSystemSender;
      this.indicatorContext = indicatorContext;
      this.performanceCounterService = performanceCounterService;
      this.eventSource = eventSource;
      this.downtimeReasonService = downtimeReasonService;
      this.dateTimeOffsetProvider = dateTimeOffsetProvider;
    }

    /// <summary>
    /// File export is on whenever an export path is set; a null or empty path turns it off.
    /// </summary>
    private bool ExportToFileEnabled => !string.IsNullOrEmpty(dorsanexSettings.Integration.Export.ExportPath.Value);

    private bool ExportToRabbitEnabled => dorsanexSettings.Integration.Export.Rabbit.IsEnabled.Value;

    private bool NeedXml => ExportToFileEnabled || ExportToRabbitEnabled;

    /// <summary>
    /// Export is on when at least one target (file or message queue) is on. The measurement switch
    /// alone does not enable it, because the measurement XML is derived from the main export.
    /// </summary>
    private bool ExportEnabled => NeedXml;

    private bool ExportRenishawEnabled => dorsanexSettings.Integration.Export.Renishaw.ExportRenishaw.Value;

    /// <summary>
    /// Handles program-record changes; sender is unused and the subscription passes null.
    /// </summary>
    private void HandleProgramRecordChange(object? sender, ProcessingProgramRecordModel record)
    {
      // Only records with an end date are queued, so running programs produce nothing. A record
      // reported several times with an end date is queued once per event.
      if (record.EndDate.HasValue && ExportEnabled)
      {
        // The enqueue is handed to afterTransactionExecutor with the id as its argument instead of
        // running here. The queue-size counter rises with each enqueue and falls in
        // ProcessNextItem with each dequeue.
        afterTransactionExecutor.Execute<long>((_, recordId) =>
        {
          recordIdQueue.Enqueue(recordId);
          exportQueueSize?.Increment();
        }, record.Id);
      }
    }

    /// <summary>
    /// Runs the worker loop on the task started by InnerStart. It ends only when the token is
    /// cancelled, polls the queue every 10 ms and takes at most one id per pass.
    /// </summary>
    private void Process(CancellationToken token)
    {
      while (!token.IsCancellationRequested)
      {
        try
        {
          Thread.Sleep(10);
          ProcessNextItem(token);
        }
        catch (Exception ex)
        {
          // An exception from one item is counted and logged and the loop continues. The failing
          // id has already been dequeued and is not put back.
          exportedWithError?.Increment();
          logger.LogError(ex, "Error");
        }
      }
    }

    /// <summary>
    /// Одновременно не выполняем нескольких экспортов.
    /// </summary>
    private void ProcessNextItem(CancellationToken cancellationToken)
    {
      // 1. XML для НЦ программы
      if (!recordIdQueue.TryDequeue(out long id))
      {
        // An empty queue simply returns, so the 10 ms sleep in Process acts as the poll interval.
        return;
      }

      exportQueueSize?.Decrement();

      // Checked again at dequeue time because settings can change after queuing; if every export
      // target is now off, the id is dropped without building anything.
      if (!ExportEnabled)
      {
        return;
      }

      // The export is built once so that one XML string serves both targets. A failure here throws
      // out to Process before any counter below is touched.
      var ncProgramFinishedExport = BuildExport(id, cancellationToken);

      if (NeedXml)
      {
        string ncProgramFinishedExportXml = LanlafenDorsanexUtility.CreateStringFromXmlContent(ncProgramFinishedExport);

        if (ExportToFileEnabled)
        {
          // The file name is the new GUID from BuildExport plus ".xml", so each export gets its
          // own file even when the same record is exported twice.
          fileSystemSender.Send(dorsanexSettings.Integration.Export.ExportPath.Value!, ncProgramFinishedExport.IdentifierValue.ToString() + ".xml", ncProgramFinishedExportXml);
        }

        if (ExportToRabbitEnabled)
        {
          rabbitSender.Send(dorsanexSettings.Integration.Export.Rabbit, ncProgramFinishedExportXml);
        }
      }
      // Total and success are counted together after sending. An exception while building or
      // sending leaves both unchanged and raises only the error counter in Process.
      exportedTotal?.Increment();
      exportedSuccesfully?.Increment();

      // 2. XML для Реньше
      if (ExportRenishawEnabled)
      {
        // The measurement part runs after the main export has been counted and is skipped silently
        // when its path is empty. An exception from it reaches Process, which then also counts an
        // error for an id already counted as successful.
        if (string.IsNullOrEmpty(dorsanexSettings.Integration.Export.Renishaw.RenishawExportPath.Value))
        {
          return;
        }

        RenishawExport? renishawExport = BuildRenishawExport(ncProgramFinishedExport, cancellationToken);

        // Null means the equipment has no "Serial Number" indicator, and then no measurement file
        // is written.
        if (renishawExport == null)
        {
          return;
        }
        string renishawExportXml = RenishawExportUtility.CreateStringFromXmlContent(renishawExport);
        fileSystemSender.Send(dorsanexSettings.Integration.Export.Renishaw.RenishawExportPath.Value, renishawExport.Identifier + ".xml", renishawExportXml);
      }
    }

    /// <summary>
    /// Loads the record and everything it links to in one session call and maps it to export
    /// objects. It throws when the record, its end date or its equipment is missing. The stopwatch
    /// starts before the session call, so the measured time includes entering the session.
    /// </summary>
    private NcProgramFinishedExport BuildExport(long processingProgramRecordId, CancellationToken cancellationToken)
    {
      Stopwatch sw = Stopwatch.StartNew();
      return sessionExecutor.Execute(() =>
      {
        var record = Query.SingleOrDefault<ProcessingProgramRecord>(processingProgramRecordId);
        if (record == null)
        {
          throw new InvalidOperationException($"Cannot find record with id {processingProgramRecordId}");
        }

        if (record.EndDate == null)
        {
          throw new ArgumentException("EndDate is null");
        }

        var ncProgramFinished = new NcProgramFinishedExport
        {
          IdentifierValue = Guid.NewGuid(),
          Channel = record.Number,
        };

        // Equipment is matched by driver identifier; when several match, the first one returned is
        // used.
        var equipment = Query.All<Equipment>()
          .FirstOrDefault(e => e.DriverIdentifier == record.DriverIdentifier);
        if (equipment == null)
        {
          throw new InvalidOperationException($"Cannot find equipment for driver identifier {record.DriverIdentifier}");
        }

        // Group joins all equipment group names with ", ", e.g. groups "Lathes" and "Cell 2" give
        // "Lathes, Cell 2".
        ncProgramFinished.Equipment = new EquipmentExport
        {
          Id = equipment.Id,
          Name = equipment.Name,
          Model = equipment.Model,
          InventoryNumber = equipment.InventoryNumber,
          Description = equipment.Description,
          Group = string.Join(", ", equipment.EquipmentGroups.Select(x => x.Name)),
          Path = equipment.Department.Path
        };

        ncProgramFinished.Jobs = BuildJobExportList(equipment, record);
        ncProgramFinished.Product = BuildProductExport(record);

        // Confirmations must be built before the control program, because its part count is their
        // sum.
        ncProgramFinished.ProductionConfirms = BuildProductionConfirmListExport(record);

        // The part count adds accepted, rejected and unknown quantities over all confirmations;
        // e.g. confirmations (accepted 3, rejected 1, unknown 0) and (2, 0, 1) give 7.
        ncProgramFinished.ControlProgram = BuildControlProgramExport(record,
          ncProgramFinished.ProductionConfirms.Sum(x => x.RejectedQuantity + x.AcceptedQuantity +
                                                       x.UnknownQuantity));

        ncProgramFinished.Errors = BuildMessageListExport(record);

        // The axis, spindle and channel builders each walk the equipment's device tree and query
        // indicator data for the record's window, passing the cancellation token on.
        ncProgramFinished.Axes = BuildAxisListExport(equipment, record, cancellationToken);
        ncProgramFinished.Spindles = BuildSpindleListExport(equipment, record, cancellationToken);
        ncProgramFinished.Channels = BuildChannelListExport(equipment, record, cancellationToken);

        sw.Stop();
        if (exportBuildTimeAverage != null)
        {
          // The counter receives only the latest build's elapsed ticks as its raw value.
          exportBuildTimeAverage.RawValue = sw.Elapsed.Ticks;
        }
        return ncProgramFinished;
      });
    }
    /// <summary>
    /// Returns jobs on this equipment whose actual start lies within the record's window, both ends
    /// inclusive, or null rather than an empty list when there are none. .DateTime drops the offset
    /// of the record dates before comparing.
    /// </summary>
    private static List<JobExport>? BuildJobExportList(Equipment equipment, ProcessingProgramRecord record)
    {
      DateTime startDate = record.StartDate.DateTime;
      DateTime endDate = record.EndDate!.Value.DateTime;
      var queryJobs = Query.All<ProductionJob>()
        .Where(j => j.Equipment.Id == equipment.Id && j.ActualStart != null &&
                    j.ActualStart.Value >= startDate && j.ActualStart <= endDate)
      ;
      // Any() and the Select below each run the query, so the filter is evaluated twice.
      if (!queryJobs.Any())
      {
        return null;
      }

      return queryJobs.Select(j => new JobExport
      {
        Count = j.PlannedCount,
        JobStatus = j.Status,
        Order = j.Name,
      }).ToList();
    }

    /// <summary>
    /// Returns null when the record has no product version; Type is null when the product has no
    /// type.
    /// </summary>
    private static ProductExport? BuildProductExport(ProcessingProgramRecord r)
    {
      if (r.ProductVersion is null)
      {
        return null;
      }

      return new ProductExport
      {
        Code = r.ProductVersion.Product.Code,
        Name = r.ProductVersion.Product.Name,
        Version = r.ProductVersion.VersionNumber,
        Category = r.ProductVersion.Product.Category,
        Type = r.ProductVersion.Product.Type?.Name
      };
    }

    /// <summary>
    /// TotalTime and MachineTime default to zero and FinalStatus to its default value when absent.
    /// EndDate is not null here because BuildExport checked it. The text-check result is fetched
    /// separately by record id.
    /// </summary>
    private static ControlProgramExport BuildControlProgramExport(ProcessingProgramRecord record, decimal numberOfParts)
    {
      var exprorCp = new ControlProgramExport
      {
        Name = record.MainProgram,
        StartDateValue = record.StartDate,
        EndDateValue = record.EndDate!.Value,

        NumberOfProducts = numberOfParts,
        TotalTimeValue = record.TotalTime ?? TimeSpan.Zero,
        MachineTimeValue = record.MachineTime ?? TimeSpan.Zero,
        FinalStatus = record.FinalStatus.GetValueOrDefault(),
        ProgramTextCheckResult = DownloadProgramRecordService.GetProgramTextCheckResultByProcessingProgram(record.Id)
      };
      return exprorCp;
    }

    /// <summary>
    /// Keeps the service's confirmations whose ProgramRecord is this record. Unlike the other list
    /// builders it returns an empty list rather than null, so BuildExport can sum it directly.
    /// </summary>
    private List<ProductionConfirmExport> BuildProductionConfirmListExport(ProcessingProgramRecord record)
    {
      return productionConfirmService.Get()
        .Where(x => x.ProgramRecord == record)
        .Select(c => new ProductionConfirmExport
        {
          TimeStampValue = c.TimeStamp,
          TotalNumberOfMachinedParts = c.TotalNumberOfMachinedParts,
          AcceptedQuantity = c.AcceptedQuantity,
          RejectedQuantity = c.RejectedQuantity,
          UnknownQuantity = c.UnknownQuantity
        })
        .ToList();
    }

    /// <summary>
    /// Exports only Info and Alarm messages from the record's driver whose timestamps fall inside
    /// the record window, inclusive; returns null when none match.
    /// </summary>
    private static List<MessageExport>? BuildMessageListExport(ProcessingProgramRecord record)
    {
      var query = Query.All<MessageEvent>().Where(m =>
        m.DriverIdentifier == record.DriverIdentifier &&
        (m.Type == MachineMessageType.Info || m.Type == MachineMessageType.Alarm) &&
        m.TimeStamp >= record.StartDate && m.TimeStamp <= record.EndDate);
      if (!query.Any())
      {
        return null;
      }

      return query.Select(e => new MessageExport
      {
        Type = e.Type,
        Code = e.Code,
        Category = e.Category,
        Text = e.Text,
        Class = e.Class,
        Number = e.Number
      }).ToList();
    }

    /// <summary>
    /// Adds one entry per Axis device below the equipment root. Load is null for an axis without an
    /// "Axis load" indicator or without usable data, and the method returns null when there are no
    /// axis devices.
    /// </summary>
    private List<AxisExport>? BuildAxisListExport(Equipment equipment, ProcessingProgramRecord record, CancellationToken cancellationToken)
    {
      var axes = new List<AxisExport>();

      var axisList = FindClass(equipment.RootDevice, DriverDeviceClass.Axis);
      foreach (var axis in axisList)
      {

        axes.Add(new AxisExport()
        {
          Name = axis.Name,
          Number = axis.Identifier,
          Load = MinMaxAvg(axis.Id, "Axis load", record.StartDate.DateTime, record.EndDate!.Value.DateTime, cancellationToken)
        });
      }

      if (!axes.Any())
      {
        return null;
      }

      return axes;
    }

    /// <summary>
    /// Each Spindle device gets load, speed and override statistics from three separately named
    /// indicators, and each of them can be null on its own.
    /// </summary>
    private List<SpindleExport>? BuildSpindleListExport(Equipment equipment, ProcessingProgramRecord record, CancellationToken cancellationToken)
    {
      var spindles = new List<SpindleExport>();
      var spindleList = FindClass(equipment.RootDevice, DriverDeviceClass.Spindle);
      foreach (var spindle in spindleList)
      {
        var load = MinMaxAvg(spindle.Id, "Spindle load", record.StartDate.DateTime, record.EndDate!.Value.DateTime, cancellationToken);
        var speed = MinMaxAvg(spindle.Id, "Spindle speed", record.StartDate.DateTime, record.EndDate!.Value.DateTime, cancellationToken);
        var speedOverride = MinMaxAvg(spindle.Id, "Spindle override", record.StartDate.DateTime, record.EndDate!.Value.DateTime, cancellationToken);

        spindles.Add(new SpindleExport()
        {
          Load = load,
          Speed = speed,
          SpeedOverride = speedOverride,
          Name = spindle.Name,
          Number = spindle.Identifier
        });
      }

      if (!spindles.Any())
      {
        return null;
      }

      return spindles;
    }

    /// <summary>
    /// Takes downtime entries from the equipment's state records over the run, filtered to downtime
    /// states. The same sequence is attached to every channel, so each channel carries the whole
    /// equipment downtime list. Returns null when there are no Channel devices.
    /// </summary>
    private List<ChannelExport>? BuildChannelListExport(Equipment equipment, ProcessingProgramRecord record, CancellationToken cancellationToken)
    {
      DateTimeOffset dtNow = DateTimeOffset.Now;
      var channels = new List<ChannelExport>();
      var channelsList = FindClass(equipment.RootDevice, DriverDeviceClass.Channel);
      var equipmentStateRecordContext = new EquipmentStateRecordContext(downtimeReasonService, false, TimeSpan.Zero, dateTimeOffsetProvider);
      var equipmentStateWithDowntimeInfoRecordModels = equipmentSummaryService.GetModelsWithDowntimeInfo(
        equipment.Id, record.StartDate, record.EndDate ?? dtNow, equipmentStateRecordContext)
        .Where(c => DowntimeReasonService.IsDowntimeState(c.Type));
      foreach (var ch in channelsList)
      {
        // For each state record, its DowntimeInfo reasons are used, or GetMissedReasonsList() when
        // it has no DowntimeInfo. A reason without an end date is closed at the record's end date,
        // and missing text fields become empty strings.
        channels.Add(
          new ChannelExport
          {
            Name = ch.Name,
            Number = ch.Identifier,
            Feedrate = MinMaxAvg(ch.Id, "Actual feed rate(F)", record.StartDate.DateTime,
              record.EndDate!.Value.DateTime, cancellationToken),
            FeedrateOverride = MinMaxAvg(ch.Id, "Feedrate override", record.StartDate.DateTime,
              record.EndDate!.Value.DateTime, cancellationToken),
            RapidTraverseOverride = MinMaxAvg(ch.Id, "Rapid traverse override", record.StartDate.DateTime,
              record.EndDate!.Value.DateTime, cancellationToken),
            Donwtimes = equipmentStateWithDowntimeInfoRecordModels
              .SelectMany(c => c.DowntimeInfo?.Reasons ?? c.GetMissedReasonsList(),
                (recordModel, downtimeReason) => new {downtimeInfo = recordModel.DowntimeInfo, downtimeReason})
              .Select(d => new DowntimeExport
              {
                DowntimeType = d.downtimeReason.Reason.Type?.Name ?? string.Empty,
                DowntimeCategory = d.downtimeReason.Reason.Category.GetName() ?? string.Empty,
                OperatorComment = d.downtimeReason.OperatorComment ?? string.Empty,
                ReasonColor = d.downtimeReason.Reason.Color ?? string.Empty,
                ReasonName = d.downtimeReason.Reason.Name ?? string.Empty,
                StartDateValue = d.downtimeReason.StartDate,
                EndDateValue = d.downtimeReason.EndDate ?? record.EndDate!.Value,
                Status = d.downtimeReason.Status
              })
              .ToList()
          });
      }

      if (!channels.Any())
      {
        return null;
      }

      return channels;
    }

    /// <summary>
    /// Runs in its own session after the main export has been sent. It reloads the equipment by the
    /// exported id and reads the control program dates, which BuildControlProgramExport always
    /// sets.
    /// </summary>
    private RenishawExport? BuildRenishawExport(NcProgramFinishedExport ncProgramFinished,
      CancellationToken cancellationToken) => sessionExecutor.Execute(() =>
    {
      var renishawExport = new RenishawExport
      {
        IdentifierValue = Guid.NewGuid(),
        Measurements = new List<RenishawMeasurementExport>(),
        NcProgramFinishedIdentifier = ncProgramFinished.Identifier,
      };

      var equipment = Query.SingleOrDefault<Equipment>(ncProgramFinished.Equipment.Id);
      if (equipment == null)
      {
        throw new ArgumentException($"Cannot find equipment with id {ncProgramFinished.Equipment.Id}");
      }

      // серийный номер станка в Renishaw, получаем его из параметра станка
      var serialNumberIndicator = equipment.Indicators.FirstOrDefault(i => i.StateField == "Serial Number");
      // Equipment without a "Serial Number" indicator gets no measurement export, whereas an
      // indicator with no value in the run window throws below.
      if (serialNumberIndicator == null)
      {
        return null;
      }

      // The serial number is the latest value recorded between the program's start and end dates.
      var serialNumberValue = indicatorContext.GetIndicatorDataByPeriodFromQuery(
          new IndicatorSimpleModel(serialNumberIndicator),
          ncProgramFinished.ControlProgram!.StartDateValue, ncProgramFinished.ControlProgram!.EndDateValue,
          cancellationToken)
        .OrderBy(v => v.TimeStamp)
        .LastOrDefault()
        ;
      if (serialNumberValue == null)
      {
        throw new InvalidOperationException("No data for Renishaw Serial Number indicator, equipment " + equipment.Name);
      }

      // Convert.ToInt64 throws when the stored value cannot be converted to a number.
      renishawExport.SerialNumber = Convert.ToInt64(serialNumberValue.Value);

      // Indicators on RenishawData devices are grouped by device identifier, and each group
      // becomes one measurement.
      var indicators =
        from i in equipment.Indicators
        where i.Device.Class == DriverDeviceClass.RenishawData
        select i;

      var query =
        from i in indicators
        group i by i.Device.Identifier
        into dg
        select dg;

      foreach (var renishawGroup in query)
      {
        // Each group needs Min, Max, Actual and Result indicators keyed by StateField. A missing
        // key throws KeyNotFoundException, and a repeated StateField makes ToDictionary throw.
        var dict = renishawGroup.ToDictionary(i => i.StateField, i => new IndicatorSimpleModel(i));

        // The owner of the Actual indicator's device supplies the address offset.
        var renishawEquipment = Query.All<Device>().SingleOrDefault(d => d.Id == dict["Actual"].DeviceId).OwnerDevice;
        int addressOffset = renishawEquipment.Identifier;

        // Number subtracts the offset in hundreds, so group identifier 305 under an owner with
        // identifier 3 gives 5. Each value comes from GetLastValue at the program end date, and a
        // missing value becomes 0.
        var measurement = new RenishawMeasurementExport
        {
          Number = renishawGroup.Key - (addressOffset * 100),
          Min = IndicatorSimpleModel.GetDoubleValue(indicatorContext.GetLastValue(
            dict["Min"], ncProgramFinished.ControlProgram.EndDateValue, cancellationToken)
            ?? new IndicatorValue(ncProgramFinished.ControlProgram.EndDateValue, 0, IndicatorValueType.Double)),
          Max = IndicatorSimpleModel.GetDoubleValue(indicatorContext.GetLastValue(
            dict["Max"], ncProgramFinished.ControlProgram.EndDateValue, cancellationToken)
            ?? new IndicatorValue(ncProgramFinished.ControlProgram.EndDateValue, 0, IndicatorValueType.Double)),
          Actual = IndicatorSimpleModel.GetDoubleValue(indicatorContext.GetLastValue(
            dict["Actual"], ncProgramFinished.ControlProgram.EndDateValue, cancellationToken)
            ?? new IndicatorValue(ncProgramFinished.ControlProgram.EndDateValue, 0, IndicatorValueType.Double)),
          Result = IndicatorSimpleModel.GetDoubleValue(indicatorContext.GetLastValue(
            dict["Result"], ncProgramFinished.ControlProgram.EndDateValue, cancellationToken)
            ?? new IndicatorValue(ncProgramFinished.ControlProgram.EndDateValue, 0, IndicatorValueType.Double)),
        };
        renishawExport.Measurements.Add(measurement);
      }

      return renishawExport;
    });

    /// <param name="stateName"> Имя показателя </param>
    private MinMaxAverageExport? MinMaxAvg(
      long deviceId, string stateName, DateTime startDate, DateTime endDate, CancellationToken cancellationToken)
    {
      var indicator = Query.All<Indicator>().FirstOrDefault(i => i.Device.Id == deviceId && i.StateName == stateName);
      if (indicator == null)
      {
        return null;
      }

      var indicatorData = indicatorContext.GetIndicatorDataByPeriodFromQuery(new IndicatorSimpleModel(indicator), startDate, endDate, cancellationToken);
      if (indicatorData.Count <= 0 || !IndicatorHelper.SupportMathOperations(indicatorData[0].ValueType))
      {
        return null;
      }

      // Each value is rounded with RoundIndicatorValue before min, max and average are computed.
      return MinMaxAvg(indicatorData, v => IndicatorSimpleModel.RoundIndicatorValue(v.Value));
    }

    /// <summary>
    /// Computes min, max and mean in one pass. Min and Max change only when a value beats what they
    /// hold, starting from a new MinMaxAverageExport's values. Average is the sum divided by the
    /// count, e.g. 2, 4 and 9 give 5; an empty sequence divides by 1 instead of 0.
    /// </summary>
    private static MinMaxAverageExport MinMaxAvg<T>(IEnumerable<T> enumerable, Func<T, double> selector)
    {
      var mma = new MinMaxAverageExport();
      int i = 0;

      foreach (T value in enumerable)
      {
        i++;
        double d = selector(value);
        if (mma.Max < d)
        {
          mma.Max = d;
        }

        if (mma.Min > d)
        {
          mma.Min = d;
        }

        mma.Average += d;
      }

      mma.Average /= i == 0 ? 1 : i;
      return mma;
    }

    /// <summary>
    /// Поиск всех устройств заданного класса.
    /// </summary>
    private static IEnumerable<Device> FindClass(Device root, DriverDeviceClass deviceClass)
    {
      var devices = new List<Device>();

      // Searches depth-first over Children and never tests the root itself. Children of a matching
      // device are still searched, so nested devices of the same class are also returned, in
      // pre-order.
      void Look(Device device)
      {
        foreach (var child in device.Children)
        {
          if (child.Class == deviceClass)
          {
            devices.Add(child);
          }

          Look(child);
        }
      }

      Look(root);
      return devices;
    }

    /// <summary>
    /// Releases the token source and the task without cancelling anything. Task.Dispose throws for
    /// a task that has not completed, so InnerStop has to run first.
    /// </summary>
    public void Dispose()
    {
      cts.Dispose();
      task?.Dispose();
    }

    private void InitializePerformanceCounters()
    {
      // The category scope is disposed once the five counters are registered; the counters
      // themselves are kept in fields.
      using var scope = performanceCounterService.Registry.RegisterSingleInstanceCategory("DORSANEX Export", string.Empty);

      exportedTotal = scope.RegisterCounter("Events exported total", string.Empty, DorsanexPerformanceCounterType.NumberOfItems64);
      exportedSuccesfully = scope.RegisterCounter("Events exported successfully", string.Empty, DorsanexPerformanceCounterType.NumberOfItems64);
      exportedWithError = scope.RegisterCounter("Errors during export", string.Empty, DorsanexPerformanceCounterType.NumberOfItems64);
      exportQueueSize = scope.RegisterCounter("Export queue size", string.Empty, DorsanexPerformanceCounterType.NumberOfItems64);
      exportBuildTimeAverage = scope.RegisterCounter("Export build time average", string.Empty, DorsanexPerformanceCounterType.AverageTimer32);
    }

    /// <summary>
    /// The order matters here. Counters exist before events can arrive, any earlier subscription is
    /// dropped before a new one is made, and a cancelled token source is replaced so the new task
    /// does not stop at once.
    /// </summary>
    protected override void InnerStart()
    {
      base.InnerStart();
      InitializePerformanceCounters();

      subscription?.Dispose();
      subscription = eventSource.EventsOf<ProcessingProgramRecordModel>()
        .Subscribe(x => HandleProgramRecordChange(null, x));

      if (cts.IsCancellationRequested)
      {
        cts.Dispose();
        cts = new CancellationTokenSource();
      }
      // The same token goes to Task.Run and to Process; cancelling it ends the loop after the
      // current item.
      task = Task.Run(() => Process(cts.Token), cts.Token);
    }

    /// <summary>
    /// Unsubscribing first stops new ids from arriving before the worker is cancelled. Wait blocks
    /// until the current item finishes, and ids still queued remain for the next start.
    /// </summary>
    protected override void InnerStop()
    {
      base.InnerStop();

      logger.LogInformation("Stopping EventExportService task...");

      subscription?.Dispose();
      cts.Cancel();
      task?.Wait();

      logger.LogInformation("EventExportService task stopped.");
    }
  }
}
