/*
 * Manages indicators and their threshold indicators for equipment and equipment modules: it
 * creates, updates, removes and lists them, and reads the latest value from their providers. Every
 * change keeps the subscription service in step by unsubscribing the old model and subscribing the
 * new one. It also queues, through afterTransactionExecutor, an invalidation of the work center's
 * cached indicator items to run after the transaction. GetIndicatorItems reads that cache; on a
 * miss, IndicatorItemsFactory rebuilds it from the database. Work center ids always resolve
 * through GetWorkCenterId, so a module's indicators count toward its equipment.
 */
using AutoMapper;
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Exceptions;
using DORSANEX.Core.Extensions;
using DORSANEX.Core.Settings;
using Lanlafen.DORSANEX.Host.WorkCenterContext;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Provides methods to work with Indicator entity instances.
/// </summary>
public class IndicatorDataService(
  IAfterTransactionExecutor afterTransactionExecutor,
  DorsanexSettings dorsanexSettings,
  IndicatorSubscriptionService indicatorSubscriptionService,
  IndicatorProviderFactory indicatorProviderFactory,
  IWorkCenterContextService workCenterContextService,
  IInScopeExecutor<IDatabaseContext> dbContextExecutor) : IIndicatorDataService
{
  /// <summary>
  /// Used by the model-based Create when the model's limit is 0; the XML-based Create passes its
  /// own limit through unchanged.
  /// </summary>
  private const int DefaultMemoryStoreCountLimit = 1000;

  private readonly IAfterTransactionExecutor afterTransactionExecutor = afterTransactionExecutor;
  private readonly DorsanexSettings dorsanexSettings = dorsanexSettings;
  private readonly IndicatorSubscriptionService indicatorSubscriptionService = indicatorSubscriptionService;
  private readonly IndicatorProviderFactory indicatorProviderFactory = indicatorProviderFactory;
  private readonly IWorkCenterContextService workCenterContextService = workCenterContextService;
  private readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor = dbContextExecutor;

  /// <summary>Creates new Indicator instance.</summary>
  /// <param name="indicatorModel">Model between presentation layer and data layer.</param>
  /// <returns>Created instance.</returns>
  public IndicatorThinModel Create(MultiLanguageIndicatorModel indicatorModel)
  {
    var eventStorage = Query.Single<ISettingEventStorageBase>(indicatorModel.OwnerId);
    var device = Query.Single<Device>(indicatorModel.DeviceId);
    // The value range is looked up only when the model names one; otherwise it stays null.
    var valueRange = indicatorModel.ValueRange == null ? null : Query.SingleOrDefault<ValueRange>(indicatorModel.ValueRange.Value);
    // For example, a MemoryStoreCountLimit of 0 becomes 1000, while 500 is kept as is.
    var instance = new Indicator(
      eventStorage,
      new LanguageValuesModel(indicatorModel.Names.Values),
      indicatorModel.StateName,
      indicatorModel.StateField,
      device,
      indicatorModel.MemoryStoreCountLimit == 0 ? DefaultMemoryStoreCountLimit : indicatorModel.MemoryStoreCountLimit,
      indicatorModel.FileStoreDaysLimit)
    {
      ValueRange = valueRange,
    };

    var indicatorSubscribeModel = new IndicatorSimpleModel(instance);
    // The subscription happens at once, inside the transaction, while the cache invalidation below
    // waits until the transaction ends.
    indicatorSubscriptionService.Subscribe(indicatorSubscribeModel);

    // Resolved before the deferred callback, so the callback captures only the id; throws
    // ArgumentException if the owner is neither equipment nor a module.
    var workCenterId = GetWorkCenterId(eventStorage);
    afterTransactionExecutor.Execute(_ =>
    {
      workCenterContextService.InvalidateIndicatorItems(workCenterId);
    });
    return new IndicatorThinModel { Id = instance.Id, Name = instance.Name };
  }

  /// <summary>
  /// Same flow as the model-based Create, but the caller supplies entities that are already loaded,
  /// and the XML limits are used as given, with no default for 0.
  /// </summary>
  public IndicatorThinModel Create(
    ISettingEventStorageBase eventStorage,
    Device device,
    LanguageValuesModel names,
    XmlIndicator xmlIndicator, ValueRange valueRange)
  {
    var instance = new Indicator(
      eventStorage,
      names,
      xmlIndicator.StateName,
      xmlIndicator.StateField,
      device,
      xmlIndicator.MemoryStoreCountLimit,
      xmlIndicator.FileStoreDaysLimit)
    {
      ValueRange = valueRange
    };

    var indicatorSubscribeModel = new IndicatorSimpleModel(instance);
    indicatorSubscriptionService.Subscribe(indicatorSubscribeModel);

    var workCenterId = GetWorkCenterId(eventStorage);
    afterTransactionExecutor.Execute(_ =>
    {
      workCenterContextService.InvalidateIndicatorItems(workCenterId);
    });
    return new IndicatorThinModel { Id = instance.Id, Name = instance.Name };
  }

  /// <summary>
  /// Gets Indicator entity.
  /// </summary>
  /// <param name="id">Entity ID to find.</param>
  /// <returns>Indicator entity instance.</returns>
  /// <exception cref="IndicatorNotFoundException">Thrown in case an indicator with such Id was not found.</exception>
  private static Indicator GetEntity(long id)
  {
    // Shared lookup for the public methods: a missing id surfaces as IndicatorNotFoundException
    // rather than as null.
    return Query.SingleOrDefault<Indicator>(id) ?? throw new IndicatorNotFoundException();
  }

  public MultiLanguageIndicatorModel GetMultiLanguageModel(long id)
  {
    var indicator = GetEntity(id);
    // The model also carries the configured indicator log folder.
    return new MultiLanguageIndicatorModel(indicator, dorsanexSettings.Indicators.IndicatorLogFolder.Value);
  }

  public IndicatorSimpleModel Get(long id)
  {
    var indicator = GetEntity(id);
    return new IndicatorSimpleModel(indicator);
  }

  public IndicatorSimpleModel[] Get(long[] ids)
  {
    // Ids that are not found are left out, so the result can be shorter than ids.
    return Query.All<Indicator>().Where(indicator => ids.Contains(indicator.Id))
      .Select(indicator => new IndicatorSimpleModel(indicator)).ToArray();
  }

  public IndicatorSimpleModel[] GetFor(long workCenterId)
  {
    // Matches only direct owners and leaves out threshold indicators, unlike GetIndicatorItems,
    // which also covers the work center's modules.
    return Query.All<Indicator>().Where(indicator => !(indicator is ThresholdIndicator))
      .Where(indicator => indicator.Owner.Id == workCenterId)
      .Select(indicator => new IndicatorSimpleModel(indicator)).ToArray();
  }

  public IndicatorSimpleModel GetFor(long workCenterId, string stateName, string stateField, DeviceModel device)
  {
    // A null device lets any device match; otherwise only indicators on that device count. Returns
    // null when nothing matches, and the first match when several do.
    var deviceId = device?.Id;
    return Query.All<Indicator>()
      .Where(indicator => indicator.Owner.Id == workCenterId && (deviceId == null || indicator.Device.Id == deviceId))
      .Where(indicator => indicator.StateName == stateName && indicator.StateField == stateField)
      .Select(indicator => new IndicatorSimpleModel(indicator)).FirstOrDefault();
  }

  /// <inheritdoc/>
  public IndicatorItem[] GetIndicatorItems(long workCenterId, bool includeThresholds = false)
  {
    // Cached per work center. Thresholds are filtered out after the cache read, so one cached list
    // serves both values of includeThresholds.
    var result = workCenterContextService.GetOrAddIndicatorItems(workCenterId, IndicatorItemsFactory)
      .WhereOnCondition(!includeThresholds,
        indicator => !indicator.Threshold).ToArray();
    return result;
  }

  private IndicatorItem[] IndicatorItemsFactory(long workCenterId)
  {
    // Each read runs in its own database scope through dbContextExecutor, rather than through the
    // static Query used by the other methods. The owners are the work center's modules plus the
    // work center itself: for example, modules 7 and 8 of center 3 give owner ids [7, 8, 3].
    var ownerIds = dbContextExecutor.ExecuteRead(dbContext =>
      dbContext.Session.Query.All<EquipmentModule>().Where(module => module.Equipment.Id == workCenterId)
        .Select(module => module.Id).ToList());
    ownerIds.Add(workCenterId);
    var simple = dbContextExecutor.ExecuteRead(dbContext => dbContext.Session.Query.All<Indicator>()
      .Where(indicator => ownerIds.Contains(indicator.Owner.Id) && !(indicator is ThresholdIndicator))
      .Select(indicator => new IndicatorItem(indicator.Id, indicator.Name, false, indicator.Owner.Id)).ToArray());
    // Threshold items are named from the parent and the descriptor, for example "Temperature -
    // High", and are flagged true so GetIndicatorItems can drop them.
    var thresholds = dbContextExecutor.ExecuteRead(dbContext =>
      dbContext.Session.Query.All<ThresholdIndicator>().Where(indicator => ownerIds.Contains(indicator.Owner.Id))
        .Select(indicator => new IndicatorItem(
          indicator.Id,
          indicator.Parent.Name + " - " + indicator.ThresholdDescriptor.Name,
          true,
          indicator.Owner.Id)).ToArray());
    // Non-threshold items come first, then thresholds.
    return simple.Concat(thresholds).ToArray();
  }

  public IndicatorThinModel UpdateIndicator(long indicatorId, MultiLanguageIndicatorModel model)
  {
    ArgumentNullException.ThrowIfNull(model);
    var indicator = GetEntity(indicatorId);
    var device = Query.SingleOrDefault<Device>(model.DeviceId);

    // The old subscription model is built from the indicator before Update changes its name, field
    // or device; the new model is read back after the update.
    indicatorSubscriptionService.Unsubscribe(new IndicatorSimpleModel(indicator));

    var valueRange = model.ValueRange == null ? null : Query.Single<ValueRange>(model.ValueRange.Value);
    indicator.Update(new LanguageValuesModel(model.Names.Values), model.StateName, model.StateField, device,
                     model.MemoryStoreCountLimit, model.FileStoreDaysLimit, valueRange);

    var indicatorSubscribeModel = Get(indicator.Id);
    indicatorSubscriptionService.Subscribe(indicatorSubscribeModel);

    // Threshold children take the parent's device, limits and value range, so they are updated and
    // subscribed again as well.
    UpdateThresholdIndicators(indicatorId, device, model.MemoryStoreCountLimit, model.FileStoreDaysLimit, valueRange);

    var workCenterId = GetWorkCenterId(indicator.Owner);
    afterTransactionExecutor.Execute(_ =>
    {
      workCenterContextService.InvalidateIndicatorItems(workCenterId);
    });
    return new IndicatorThinModel { Id = indicator.Id, Name = indicator.Name };
  }

  public IndicatorThinModel UpdateIndicator(long indicatorId, LanguageValuesModel names,
                                            XmlIndicator xmlIndicator)
  {
    var indicator = GetEntity(indicatorId);

    if (indicator == null)
    {
      throw new ArgumentNullException(nameof(indicator));
    }

    if (xmlIndicator == null)
    {
      throw new ArgumentNullException(nameof(xmlIndicator));
    }

    indicatorSubscriptionService.Unsubscribe(new IndicatorSimpleModel(indicator));

    // The device is resolved from the owner by the XML class and number, and the value range by
    // its standard name; the first matching range is used, or null if none matches.
    var device = ((SettingEventStorageBase)indicator.Owner).GetDevice(xmlIndicator.Class, xmlIndicator.Number);
    var valueRange =
      Query.All<ValueRange>().Where(x => x.StandardName == xmlIndicator.ValueRangeName).FirstOrDefault();
    indicator.Update(names, xmlIndicator.StateName, xmlIndicator.StateField, device, xmlIndicator.MemoryStoreCountLimit,
                     xmlIndicator.FileStoreDaysLimit,
                     valueRange);

    var indicatorSubscribeModel = Get(indicator.Id);
    indicatorSubscriptionService.Subscribe(indicatorSubscribeModel);
    UpdateThresholdIndicators(indicatorId, device, xmlIndicator.MemoryStoreCountLimit, xmlIndicator.FileStoreDaysLimit,
                              valueRange);

    var workCenterId = GetWorkCenterId(indicator.Owner);
    afterTransactionExecutor.Execute(_ =>
    {
      workCenterContextService.InvalidateIndicatorItems(workCenterId);
    });
    return new IndicatorThinModel { Id = indicator.Id, Name = indicator.Name };
  }

  private void UpdateThresholdIndicators(long indicatorId, Device device, int memoryStoreCountLimit,
                                         long? fileStoreDaysLimit, ValueRange valueRange)
  {
    // Every threshold indicator whose parent is this indicator gets the new settings.
    var thresholdIndicators = Query.All<ThresholdIndicator>().Where(indicator => indicator.Parent.Id == indicatorId)
      .ToArray();
    foreach (var thresholdIndicator in thresholdIndicators)
    {
      UpdateThresholdIndicator(thresholdIndicator, device, memoryStoreCountLimit, fileStoreDaysLimit, valueRange);
    }
  }

  private void UpdateThresholdIndicator(ThresholdIndicator thresholdIndicator, Device device, int memoryStoreCountLimit,
    long? fileStoreDaysLimit, ValueRange valueRange)
  {
    // Same order as for the parent: the model with the old settings is dropped before Update, and
    // the fresh model is subscribed after it.
    indicatorSubscriptionService.Unsubscribe(new IndicatorSimpleModel(thresholdIndicator));

    thresholdIndicator.Update(device, memoryStoreCountLimit, fileStoreDaysLimit, valueRange);

    indicatorSubscriptionService.Subscribe(Get(thresholdIndicator.Id));
  }

  /// <summary>
  /// Removes entities.
  /// </summary>
  /// <param name="indicators">Indicators to remove.</param>
  /// <exception cref="IndicatorNotFoundException">Some indicators were not found by Id.</exception>
  private void RemoveInternal(Indicator[] indicators)
  {
    // Empty input returns early, so nothing is removed or queued.
    if (indicators.Length == 0)
    {
      return;
    }
    // Models and work center ids are captured before removal, while the entities and their owners
    // can still be read.
    var items = indicators.Select(x=> new {Model = new IndicatorSimpleModel(x), WorkCenterId = GetWorkCenterId(x.Owner)}).ToArray();
    Session.Current.Remove(indicators);

    // Unsubscribing waits until the transaction completes, and each work center is invalidated
    // once, even when several removed indicators share it.
    afterTransactionExecutor.Execute(_ =>
    {
      foreach (var item in items)
      {
        indicatorSubscriptionService.Unsubscribe(item.Model);
      }
      foreach (var item in new HashSet<long>(items.Select(item => item.WorkCenterId)))
      {
        workCenterContextService.InvalidateIndicatorItems(item);
      }
    });
  }

  /// <summary>
  /// Removes Indicator entity.
  /// </summary>
  /// <param name="indicatorId">Entity Id to remove.</param>
  /// <exception cref="IndicatorNotFoundException">Thrown in case an indicator with such Id was not found.</exception>
  public IndicatorThinModel Remove(long indicatorId)
  {
    // An unknown id throws IndicatorNotFoundException; the name is captured for the result before
    // removal.
    var indicators = new[] { GetEntity(indicatorId) };
    var model = new IndicatorThinModel { Id = indicatorId, Name = indicators[0].Name };
    // Threshold children are removed together with the parent.
    var thresholdIndicators = Query.All<ThresholdIndicator>().Where(x => x.Parent.Id == indicatorId).ToArray();
    if (thresholdIndicators.Length > 0)
    {
      indicators = indicators.Concat(thresholdIndicators).ToArray();
    }

    RemoveInternal(indicators);

    return model;
  }

  /// <summary>
  /// Removes indicators for specified work center.
  /// </summary>
  /// <param name="workCenterId">Work center to remove indicators for.</param>
  public void RemoveFor(long workCenterId)
  {
    // Matches direct owners only, so indicators on the work center's modules are not included.
    var indicators = Query.All<Indicator>()
      .Where(indicator => indicator.Owner.Id == workCenterId).ToArray();

    RemoveInternal(indicators);
  }

  public void RemoveForDevices(long[] devicesIds)
  {
    // Indicators without a device are skipped.
    var indicators = Query.All<Indicator>()
      .Where(indicator => indicator.Device != null && devicesIds.Contains(indicator.Device.Id)).ToArray();

    RemoveInternal(indicators);
  }

  /// <summary>
  /// Removes indicators for specified threshold descriptor.
  /// </summary>
  /// <param name="thresholdDescriptorId">Threshold descriptor to remove indicators for.</param>
  public void RemoveForThresholdDescriptor(long thresholdDescriptorId)
  {
    var indicators = Query.All<ThresholdIndicator>()
      .Where(indicator => indicator.ThresholdDescriptor.Id == thresholdDescriptorId).ToArray();
    // Copies the threshold indicators into an Indicator array, the type RemoveInternal takes.
    Indicator[] allIndicators = [.. indicators];

    RemoveInternal(allIndicators);
  }


  /// <summary>
  /// Gets last indicator value.
  /// </summary>
  /// <param name="indicator">Indicator which last value to find.</param>
  /// <returns>Last indicator value.</returns>
  /// <exception cref="IndicatorValueNotFoundException">Thrown in case last value for specified indicator was not found.</exception>
  public IndicatorValue GetLastValue(IndicatorSimpleModel indicator, CancellationToken cancellationToken = default)
  {
    // Asks every provider for its last value and keeps the one with the latest timestamp; the
    // result is the default value when no provider returns a point.
    return indicatorProviderFactory.EvaluateFromEach(indicator, provider => provider.GetLastValue(cancellationToken))
      .OrderBy(point => point.TimeStamp).LastOrDefault();
  }

  public long CreateThresholdIndicator(long indicatorId, long thresholdDescriptorId)
  {
    var indicator = GetEntity(indicatorId);
    var thresholdDescriptor = Query.SingleOrDefault<ThresholdDescriptor>(thresholdDescriptorId);
    // The new threshold indicator is subscribed at once and its id is returned; the work center's
    // item cache is invalidated after the transaction.
    var thresholdIndicator = new ThresholdIndicator(indicator, thresholdDescriptor);
    indicatorSubscriptionService.Subscribe(new IndicatorSimpleModel(thresholdIndicator));

    var workCenterId = GetWorkCenterId(indicator.Owner);
    afterTransactionExecutor.Execute(_ =>
    {
      workCenterContextService.InvalidateIndicatorItems(workCenterId);
    });
    return thresholdIndicator.Id;
  }

  private long GetWorkCenterId(ISettingEventStorageBase eventStorage)
  {
    // Equipment is its own work center, and a module maps to its parent equipment: a module of
    // equipment 3 gives 3. Any other owner type throws ArgumentException.
    return eventStorage switch
    {
      Equipment equipment => equipment.Id,
      EquipmentModule module => module.Equipment.Id,
      _ => throw new ArgumentException("Event storage must be either Equipment or EquipmentModule")
    };
  }
}
