/*
 * Computes how much production one processing program record produced over the interval since its
 * last by-norm confirmation, and records that amount as a confirmation. The program record is
 * joined to its equipment by driver identifier, and missing norms are replaced with defaults. The
 * status items and feed-rate override values for the interval go to the duration normalizer, which
 * returns working time scaled by the override percentages and the unscaled working time. The ratio
 * of scaled time to the normative duration, times the products per program, is the confirmed
 * count. Both public entry points run their work inside a system session and return a delay before
 * the next confirmation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Host.Contracts.Data;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;
using DriverContracts = Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class NormativeProductionCollector : IScheduledAction<long>
  {
    #region nested types

    /// <summary>
    /// One row per program record and equipment pair, with the normative values already defaulted
    /// by the query.
    /// </summary>
    private class ProgramInfo
    {
      public Equipment Equipment { get; set; }

      public ProcessingProgramRecord ProgramRecord { get; set; }

      public decimal NormativeReleaseDiscreteness { get; set; }

      public TimeSpan NormativeDuration { get; set; }

      public decimal NormativeProduction { get; set; }

      /// <summary>
      /// A zero duration here means the program record has no linked operation.
      /// </summary>
      public bool HasNormativeDuration => NormativeDuration != TimeSpan.Zero;
    }

    #endregion

    private readonly ISystemSessionExecutor systemSessionExecutor;
    private readonly IIndicatorContext indicatorContext;
    private readonly ILogger logger;
    private readonly IProductionConfirmDataService productionConfirmDataService;
    /// <summary>
    /// Built once in the constructor and reused for every call, since it holds only the selectors
    /// and the scaling function.
    /// </summary>
    private readonly NormativeProductionDurationNormalizator<(DateTimeOffset OverrideDateTimeStamp, double Value), ProcessingProgramRecordItem> normalizator;

    private static readonly decimal DefaultNormativeProduction = decimal.One;

    public bool ShouldBeCalledAtTheEnd => true;

    public NormativeProductionCollector(
      ISystemSessionExecutor systemSessionExecutor,
      IIndicatorContext indicatorContext,
      ILogger logger,
      IProductionConfirmDataService productionConfirmDataService)
    {
      this.systemSessionExecutor = systemSessionExecutor;
      this.indicatorContext = indicatorContext;
      this.logger = logger;
      this.productionConfirmDataService = productionConfirmDataService;

      normalizator = BuildNormalizator();
    }

    /// <summary>
    /// The join on driver identifier can yield more than one row if several equipment share an
    /// identifier. Defaults: no operation gives a zero duration, no control program version gives
    /// one product, and a discreteness of zero or less becomes one.
    /// </summary>
    private IQueryable<ProgramInfo> GetProgramInfoQuery(long programRecordId)
    {
      var result =
        from program in Query.All<ProcessingProgramRecord>().Where(x => x.Id == programRecordId)
        join equipment in Query.All<Equipment>() on program.DriverIdentifier equals equipment.DriverIdentifier
        select new ProgramInfo {
          Equipment = equipment,
          ProgramRecord = program,
          NormativeDuration = program.Operation == null ? TimeSpan.Zero : program.Operation.Duration,
          NormativeProduction = program.VersionOfControlProgram == null ? 1 : program.VersionOfControlProgram.NumberOfProducts,
          NormativeReleaseDiscreteness = equipment.NormativeReleaseDiscreteness <= 0 ? 1 : equipment.NormativeReleaseDiscreteness
        };
      return result;
    }

    /// <summary>
    /// Also returns the latest item before startTime so the status already in force when the
    /// interval opens is known, for example a work status set before the last confirmation.
    /// </summary>
    private IEnumerable<ProcessingProgramRecordItem> GetItems(
      ProcessingProgramRecord programRecord,
      DateTimeOffset startTime,
      DateTimeOffset endTime)
    {
      var initial = programRecord.Items
        .Where(x => x.Date < startTime)
        .OrderByDescending(x => x.Date)
        .Take(1)
        .ToArray();
      var normativeProductionDate = programRecord.Items
        .Where(x => x.Date >= startTime && x.Date <= endTime)
        .ToArray();
      return normativeProductionDate.Concat(initial);
    }

    private DateTimeOffset? GetLastConfirmationTime(long programRecordId, DateTimeOffset currentTime)
    {
      // Only ByNorm confirmations mark where the previous counted interval ended.
      var result = Query.All<ProductionConfirmRecord>()
        .Where(x => x.ProgramRecord.Id==programRecordId && x.ReleaseCountingType==ReleaseCountingType.ByNorm && x.TimeStamp<=currentTime)
        .OrderByDescending(x => x.TimeStamp)
        .Select(x => new { x.TimeStamp })
        .FirstOrDefault();
      // Null when no by-norm confirmation exists yet, and the caller then counts from the program
      // record's start date.
      return result?.TimeStamp;
    }

    private IEnumerable<(DateTimeOffset OverrideDateTimeStamp, double Value)> GetFeedRateOverrides(Equipment equipment, DateTimeOffset startTime, DateTimeOffset currentTime, CancellationToken cancellationToken)
    {
      // Without this indicator the result is empty, so the normalizer counts all working time at
      // full speed.
      var indicator = equipment.Indicators.Where(x => x.StateName == "Feedrate override").FirstOrDefault();
      if (indicator is null)
      {
        return Array.Empty<(DateTimeOffset OverrideDateTimeStamp, double Value)>();
      }

      var values = indicatorContext.GetIndicatorDataByPeriodFromQuery(new IndicatorSimpleModel(indicator), startTime, currentTime, cancellationToken);
      // The indicator value is read as a percentage, for example 80 for 80% feed rate.
      return values.Select(x => (x.TimeStamp, Convert.ToDouble(x.Value)));
    }

    private static bool IsWorkState(DriverContracts.MachineProgramStatus status)
    {
      // Only statuses in the recommence set count as working time in the normalizer.
      return EventLogBaseStatusHelper.MachineProgramRecommenceStatuses.Contains(status);
    }

    private (TimeSpan NormalizedDuration, TimeSpan FullDuration) NormalizeDuration(
      DateTimeOffset startTime,
      DateTimeOffset endTime,
      IEnumerable<(DateTimeOffset OverrideDateTimeStamp, double Value)> normalizer,
      IEnumerable<ProcessingProgramRecordItem> recordItems)
    {
      var result = normalizator.Normalize(startTime, endTime, recordItems, normalizer);
      return (result.NormalizedDuration, result.FullDuration);
    }

    private static NormativeProductionDurationNormalizator<(DateTimeOffset OverrideDateTimeStamp, double Value), ProcessingProgramRecordItem> BuildNormalizator()
    {
      return new NormativeProductionDurationNormalizator<(DateTimeOffset OverrideDateTimeStamp, double Value), ProcessingProgramRecordItem>(
        sourceTimeSelector: x => x.Date,
        normalizationTimeSelector: x => x.OverrideDateTimeStamp,
        sourceFilter: x => IsWorkState(x.Status),
        normalizationFunction: (fullDuration, function) => function.Value / 100 * fullDuration
      );
    }

    public bool TryGetStartDelayTime(long programRecordId, out double delayBeforeNextConfirmation)
    {
      try
      {
        double delay = -1;
        // The out value has to be captured through a local because the session executor takes a
        // lambda.
        var result = systemSessionExecutor.Execute(() => ExecuteTryGetStartDelayTimeInSession(programRecordId, out delay), TransactionMode.Normal);
        delayBeforeNextConfirmation = delay;
        return result;
      }
      catch (Exception exception)
      {
        logger.LogError(exception, "Error during normative production collection");
        // The exception is rethrown after logging, so callers still see the failure.
        throw;
      }
    }

    public bool TryExecute(long programRecordId, DateTimeOffset currentTime, out double delayBeforeNextConfirmation, CancellationToken cancellationToken = default)
    {
      try
      {
        double delay = -1;
        var result = systemSessionExecutor.Execute(() => TryExecuteInSession(programRecordId, currentTime, out delay, cancellationToken));
        delayBeforeNextConfirmation = delay;
        return result;
      }
      catch (Exception exception)
      {
        logger.LogError(exception, "Error during normative production collection");
        throw;
      }
    }

    /// <summary>
    /// Delay is the normative duration times the release discreteness, in milliseconds. For
    /// example, 60 s with discreteness 2 gives 120,000. It stays -1 when there is no normative
    /// duration.
    /// </summary>
    private bool ExecuteTryGetStartDelayTimeInSession(long programRecordId, out double delay)
    {
      delay = -1;

      var programInfo = GetProgramInfoQuery(programRecordId)
        .Select(x => new { x.NormativeReleaseDiscreteness, x.NormativeDuration })
        .SingleOrDefault();

      if (programInfo is null)
      {
        return false;
      }

      if (programInfo.NormativeDuration != TimeSpan.Zero)
      {
        delay = (int)(programInfo.NormativeDuration.TotalMilliseconds * (double)programInfo.NormativeReleaseDiscreteness);
      }

      return true;
    }

    private bool TryExecuteInSession(long programRecordId, DateTimeOffset currentTime, out double delayBeforeNextConfirmation, CancellationToken cancellationToken)
    {
      delayBeforeNextConfirmation = -1;

      var programInfo = GetProgramInfoQuery(programRecordId).FirstOrDefault();

      if (programInfo is null)
      {
        return false;
      }

      decimal actualCount = default;
      // Despite its name, this holds the delay returned to the caller, computed in the same way as
      // in ExecuteTryGetStartDelayTimeInSession.
      double overrideTimeCoefficient = -1;
      var durations = (NormalizedDuration: TimeSpan.Zero, FullDuration: TimeSpan.Zero); // нормализованное время (нормативное), фактическое время (то, что в логах)
      var isGoodRelease = true;

      if (programInfo.HasNormativeDuration)
      {
        overrideTimeCoefficient = (int)(programInfo.NormativeDuration.TotalMilliseconds * (double)programInfo.NormativeReleaseDiscreteness);
      }

      // При расчетах из-за нагрузок в БД current_time_stamp не соответсвует времени, когда выполняется операция.
      // Поэтому берем из последней записи время окончания или, если записи ПЗ еще не было - текущее время.
      // Также надо учесть, что current_time_stamp старше времени окончания ПЗ, тогда расчет дополнительных проходов не производим.
      var lastTime = GetLastConfirmationTime(programRecordId, currentTime) ?? programInfo.ProgramRecord.StartDate;
      var prodEndTime = programInfo.ProgramRecord?.EndDate ?? currentTime;
      // From here on, currentTime is the program's end date when the program has ended. The items,
      // the overrides and the confirmation timestamp all use that value.
      currentTime = prodEndTime;
      // An empty or inverted interval produces no confirmation, but the method still returns true
      // with the delay.
      if (lastTime >= currentTime)
      {
        isGoodRelease = false;
      }
      else
      {
        var items = GetItems(programInfo.ProgramRecord, lastTime, currentTime);
        var overrideValues = GetFeedRateOverrides(programInfo.Equipment, lastTime, currentTime, cancellationToken);

        durations = NormalizeDuration(lastTime, currentTime, overrideValues, items);
        // With no normative duration, the divisor is the unscaled working time, so the count
        // reflects only the override scaling.
        var normativeDuration = programInfo.HasNormativeDuration
          ? programInfo.NormativeDuration
          : durations.FullDuration;
        if (normativeDuration.TotalMilliseconds == 0)
        {
          isGoodRelease = false;
        }
        else
        {
          // For example, 30,000 ms normalized against a 60,000 ms norm with 1 product per program
          // gives 0.5 products.
          actualCount = (decimal) (durations.NormalizedDuration.TotalMilliseconds / normativeDuration.TotalMilliseconds) *
                        programInfo.NormativeProduction;
          isGoodRelease = true;
        }
      }

      if (isGoodRelease)
      {
        // The confirmation is stamped with currentTime, and later calls pick it up as the start of
        // the next interval through GetLastConfirmationTime.
        productionConfirmDataService.ConfirmNormativeProduction(programInfo.Equipment, programInfo.ProgramRecord.Number, programInfo.ProgramRecord,
          new Quantity(actualCount, programInfo.Equipment.ReleaseQualityMark), currentTime,
          durations.NormalizedDuration, durations.FullDuration);
      }

      // The delay is returned even when nothing was confirmed.
      delayBeforeNextConfirmation = overrideTimeCoefficient;
      return true;
    }
  }
}
