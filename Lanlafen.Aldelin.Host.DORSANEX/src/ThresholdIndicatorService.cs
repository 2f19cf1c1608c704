using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lanlafen.Orm;
using Task = System.Threading.Tasks.Task;
using Lanlafen.Aldelin.Host.Security;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

///<summary>
///Сервис записи данных показателя пороговых значений.
///</summary>
public class ThresholdIndicatorService
{
    private readonly ISystemSessionExecutor systemSessionExecutor;
    private readonly IIndicatorDataService indicatorDataService;
    private readonly IndicatorSubscriptionService indicatorSubscriptionService;

    /// <summary>
    /// Показатели пороговых значений по родительским показателям и дескрипторам.
    /// </summary>
    private readonly ConcurrentDictionary<long, Dictionary<long, long>> thresholdIndicatorByIndicator = new();


    ///<summary>
    ///конструктор
    ///</summary>
    ///<param name="systemSessionExecutor"></param>
    ///<param name="indicatorDataService"></param>
    ///<param name="indicatorSubscriptionService"></param>
    public ThresholdIndicatorService(
        ISystemSessionExecutor systemSessionExecutor,
        IIndicatorDataService indicatorDataService, 
        IndicatorSubscriptionService indicatorSubscriptionService)
    {
        this.systemSessionExecutor = systemSessionExecutor;
        this.indicatorDataService = indicatorDataService;
        this.indicatorSubscriptionService = indicatorSubscriptionService;
    }

    /// <summary>
    /// Запись данных показателя пороговых значений.
    /// </summary>
    /// <param name="indicatorId">Id родительского показателя.</param>
    /// <param name="timestamp">Дата и время формирования.</param>
    /// <param name="items">Значения показателя пороговых значений.</param>
    /// <exception cref="Exception">
    /// Может возникнуть, если:<br/>
    /// 1) Не удалось получить или создать Id для показателя пороговых значений.<br/>
    /// </exception>
    public void Write(long indicatorId, DateTimeOffset timestamp, ThresholdItem[] items)
    {
        // Получение показателей пороговых значений родительского показателя.
        var thresholdIndicatorByDescriptor = thresholdIndicatorByIndicator.GetOrAdd(indicatorId, new Dictionary<long, long>());

        // The cache maps descriptor id to threshold indicator id for this parent; the inner
        // Dictionary is not thread-safe, so every access to it is made under a lock on it.
        foreach (var item in items)
        {
            // Получение, если необходимо, создание показателя пороговых значений.
            var thresholdDescriptorId = item.ThresholdDescriptorId;
            // A cache miss goes to the database once; later items with the same descriptor reuse
            // the cached id without a query.
            long thresholdIndicatorId;
            lock (thresholdIndicatorByDescriptor)
            {
                if (!thresholdIndicatorByDescriptor.TryGetValue(thresholdDescriptorId, out thresholdIndicatorId))
                    thresholdIndicatorId = GetOrCreateThresholdIndicator(indicatorId, thresholdDescriptorId);

                // TryAdd keeps the first stored id if the descriptor is already present, so a repeat
                // call never overwrites an existing mapping.
                thresholdIndicatorByDescriptor.TryAdd(thresholdDescriptorId, thresholdIndicatorId);
            }

            // A null item value is fired as null rather than converted, so subscribers can tell a
            // missing value from zero.
            var value = item.Value.HasValue ? Convert.ToDouble(item.Value) as object : null;
            indicatorSubscriptionService.Fire(thresholdIndicatorId, timestamp, value);
        }
    }

    /// <summary>
    /// Запись нулевого значения показателя пороговых значений.
    /// </summary>
    /// <param name="indicatorId">Id родительского показателя.</param>
    /// <param name="timestamp">Дата и время формирования.</param>
    public void WriteNull(long indicatorId, DateTimeOffset timestamp)
    {
        // A parent that never had Write called has no known threshold indicators, so nothing is
        // fired and no database lookup is made.
        if (!thresholdIndicatorByIndicator.TryGetValue(indicatorId, out var thresholdIndicatorByDescriptor))
            return;

        // Only descriptors cached by earlier Write calls receive the null; threshold indicators
        // that exist only in the database are skipped.
        long[] thresholdIndicatorIds;
        lock (thresholdIndicatorByDescriptor)
            thresholdIndicatorIds = thresholdIndicatorByDescriptor.Values.ToArray();
        foreach (var thresholdIndicatorId in thresholdIndicatorIds)
            indicatorSubscriptionService.Fire(thresholdIndicatorId, timestamp, null);
    }

    /// <summary>
    /// Получить или создать показатель пороговых значений.
    /// </summary>
    /// <param name="indicatorId">Id родительского показателя.</param>
    /// <param name="thresholdDescriptorId">Id дескриптора пороговых значений.</param>
    /// <returns>Id показателя.</returns>
    /// <exception cref="Exception">
    /// Может возникнуть, если:<br/>
    /// 1) Не удалось получить Id для показателя пороговых значений.<br/>
    /// </exception>
    private long GetOrCreateThresholdIndicator(long indicatorId, long thresholdDescriptorId)
    {
        long? thresholdIndicatorId = null;
        // The lookup and the creation run inside one system session so a missing indicator is
        // created with the same executor that queried for it.
        systemSessionExecutor.Execute(() =>
        {
            thresholdIndicatorId = Query.All<ThresholdIndicator>()
                .Where(indicator => indicator.Parent.Id == indicatorId &&
                                    indicator.ThresholdDescriptor.Id == thresholdDescriptorId)
                .Select(indicator => (long?)indicator.Id)
                .FirstOrDefault();

            // Creation happens only when no indicator exists for this parent and descriptor pair,
            // keeping one indicator per pair from this path.
            if (thresholdIndicatorId == null)
            {
                thresholdIndicatorId = indicatorDataService.CreateThresholdIndicator(indicatorId, thresholdDescriptorId);
            }
        });
        // Throws if the session did not assign an id, which is the failure documented for Write.
        return thresholdIndicatorId.Value;
    }
}
