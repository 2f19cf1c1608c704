/*
 * Builds a state snapshot for each indicator id in the filter, skipping ids with no indicator, so
 * the result can be shorter than filter.Indicators. Each snapshot starts with the indicator's name
 * and is then filled step by step, mostly guided by the filter's Include flags: owning module,
 * value range, open threshold, time series, nominal value and validation state. Database lookups
 * go through dbContext.Session.Query, and value reads go through indicatorContext. Threshold child
 * indicators are loaded once per indicator and shared by the nominal and validation-state steps.
 */
using System.Threading;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using Lanlafen.Orm;

// ReSharper disable once CheckNamespace
namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Класс <see cref="IndicatorStateInfoService"/> определяет методы для работы с информацией о состоянии показателей.
/// </summary>
public class IndicatorStateInfoService
{
    private readonly IDatabaseContext dbContext;
    private readonly IIndicatorContext indicatorContext;


    private void FillIndicatorModule(IndicatorStateInfo item, IndicatorSimpleModel indicator)
    {
        // Runs whatever the filter flags are. ModuleName is set only when the owner resolves to an
        // EquipmentModule. A missing owner or any other owner type leaves it unset.
        if (dbContext.Session.Query.SingleOrDefault<ISettingEventStorageBase>(indicator.OwnerId) is EquipmentModule module)
        {
            item.ModuleName = module.Name;
        }
    }

    private void FillIndicatorValueRange(IndicatorStateInfo item, IndicatorSimpleModel indicator, IndicatorsEventFilter filter)
    {
        // Does nothing unless the range was requested and the indicator points at a ValueRange. A
        // reference that finds no row also leaves ValueRange unset.
        if (!filter.IncludeValueRange || indicator.ValueRange is null)
        {
            return;
        }

        if (dbContext.Session.Query.SingleOrDefault<ValueRange>(indicator.ValueRange) is { } valueRange)
        {
            item.ValueRange = new ValueRangeInfo(valueRange.Colormap, valueRange.Min, valueRange.Max);
        }
    }

    private void FillIndicatorThreshold(IndicatorStateInfo item, IndicatorSimpleModel indicator, IndicatorsEventFilter filter)
    {
        if (!filter.IncludeThreshold)
        {
            return;
        }

        // Looks only at validation records of this indicator that have no EndDate, meaning they
        // are still open. SingleOrDefault expects at most one such record, and when none matches,
        // Threshold stays unset.
        if (dbContext.Session.Query.All<IndicatorValidationRecord>()
            .Where(record => record.Indicator.Id == indicator.Id && record.EndDate == null)
            .Select(record => new ThresholdInfo(
                record.Parameter.Id,
                record.ThresholdDescriptor.Id,
                record.ThresholdDescriptor.Type,
                record.ThresholdDescriptor.TolerantValue,
                record.ThresholdValue
            ))
            .SingleOrDefault() is { } threshold)
        {
            item.Threshold = threshold;
        }
    }

    /// <summary>
    /// Pairs a threshold child indicator with its descriptor type. The nominal and validation steps
    /// can then pick or test children without querying again.
    /// </summary>
    private record ThresholdIndicatorModel(IndicatorSimpleModel Indicator, ThresholdType Type);

    private void FillIndicatorData(IndicatorStateInfo item, IndicatorSimpleModel indicator, IndicatorsEventFilter filter, CancellationToken cancellationToken)
    {
        if (!filter.IncludeData)
        {
            return;
        }

        // Reads values between DateTimeOffsetFrom and DateTimeOffsetUntil.
        var indicatorValues = indicatorContext.GetIndicatorData(indicator, filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil, cancellationToken);

        item.Data.AddRange(indicatorValues.Select(indicatorValue => new IndicatorData
        {
            DateTime = indicatorValue.TimeStamp,
            Value = indicatorValue.Value
        }));

        // When any value exists, a final point at DateTimeOffsetUntil repeats the last returned
        // value so the series reaches the window end. For example, values 5 at 10:00 and 7 at
        // 10:30 with Until 11:00 yield three points, the last being (11:00, 7). An empty result
        // adds nothing.
        if (indicatorValues.Count != 0)
        {
            var indicatorValue = indicatorValues.Last();
            item.Data.Add(new IndicatorData
            {
                DateTime = filter.DateTimeOffsetUntil,
                Value = indicatorValue.Value
            });
        }
    }

    /// <summary>
    /// Returns an empty array, with no query, when neither nominal nor validation state is wanted.
    /// Otherwise it loads every ThresholdIndicator whose Parent is this indicator. ToArray
    /// materializes them once for both consumers.
    /// </summary>
    private ThresholdIndicatorModel[] GetThresholdIndicatorModels(long indicatorId, IndicatorsEventFilter filter)
    {
        if (!(filter.IncludeNominal || filter.IncludeValidationState))
        {
            return [];
        }

        var thresholdIndicators = dbContext.Session.Query.All<ThresholdIndicator>()
            .Where(indicator => indicator.Parent.Id == indicatorId)
            .Select(indicator => new ThresholdIndicatorModel(new IndicatorSimpleModel(indicator),
                indicator.ThresholdDescriptor.Type));

        return thresholdIndicators.ToArray();
    }

    private void FillIndicatorNominal(IndicatorStateInfo item, IndicatorsEventFilter filter, ThresholdIndicatorModel[] thresholdIndicators, CancellationToken cancellationToken)
    {
        if (!filter.IncludeNominal)
        {
            return;
        }

        // Only the first Nominal-type child is used; without one, Nominal stays unset.
        var nominalThresholdIndicator = thresholdIndicators.FirstOrDefault(thresholdIndicator => thresholdIndicator.Type == ThresholdType.Nominal);
        if (nominalThresholdIndicator != null)
        {
            object? lastValue = indicatorContext.GetLastValue(nominalThresholdIndicator.Indicator, filter.DateTimeOffsetUntil, cancellationToken)?.Value;
            // A missing last value stays null, giving NominalInfo with a null value. Otherwise the
            // boxed value is converted with Convert.ToDecimal.
            decimal? value = lastValue is null ? null : Convert.ToDecimal(lastValue);

            item.Nominal = new NominalInfo(nominalThresholdIndicator.Indicator.Id, value);
        }
    }

    private void FillValidationEnabled(IndicatorStateInfo item, IndicatorsEventFilter filter, ThresholdIndicatorModel[] thresholdIndicators, CancellationToken cancellationToken)
    {
        if (!filter.IncludeValidationState)
        {
            return;
        }

        // True as soon as any threshold child has a non-null last value at DateTimeOffsetUntil,
        // because Any stops at the first match. With no children it is false.
        item.ValidationEnabled = thresholdIndicators.Any(thresholdIndicator => indicatorContext.GetLastValue(thresholdIndicator.Indicator, filter.DateTimeOffsetUntil, cancellationToken)?.Value is not null);
    }

    /// <summary>
    /// Получает информацию о состоянии показателей.
    /// </summary>
    /// <param name="filter">Фильтр событий.</param>
    /// <param name="cancellationToken">Токен отмены.</param>
    /// <returns>Информацию о состоянии показателей.</returns>
    public IndicatorStateInfo[] Get(IndicatorsEventFilter filter, CancellationToken cancellationToken = default)
    {
        var result = new List<IndicatorStateInfo>();
        foreach (var indicatorId in filter.Indicators)
        {
            // FirstOrDefault yields null for an unknown id, and the check below then skips that
            // id.
            var indicator = dbContext.Session.Query.All<Indicator>()
                .Where(indicator => indicator.Id == indicatorId)
                .Select(indicator => new IndicatorSimpleModel(indicator))
                .FirstOrDefault();

            if (indicator is not null)
            {
                var item = new IndicatorStateInfo
                {
                    Id = indicatorId,
                    Text = indicator.Name
                };

                // Each Fill call writes its own property, so their order among themselves does not
                // matter. The only shared input is thresholdIndicators, which must be loaded
                // before the last two calls.
                FillIndicatorModule(item, indicator);
                FillIndicatorValueRange(item, indicator, filter);
                FillIndicatorThreshold(item, indicator, filter);
                FillIndicatorData(item, indicator, filter, cancellationToken);

                var thresholdIndicators = GetThresholdIndicatorModels(indicatorId, filter);
                FillIndicatorNominal(item, filter, thresholdIndicators, cancellationToken);
                FillValidationEnabled(item, filter, thresholdIndicators, cancellationToken);

                result.Add(item);
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Создает экземпляр класса <see cref="IndicatorStateInfoService"/>.
    /// </summary>
    /// <param name="dbContext">Контекст базы данных.</param>
    /// <param name="indicatorContext">Контекст показателей.</param>
    public IndicatorStateInfoService(IDatabaseContext dbContext,
        IIndicatorContext indicatorContext)
    {
        this.dbContext = dbContext;
        this.indicatorContext = indicatorContext;
    }
}
