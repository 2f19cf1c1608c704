/*
 * Resolves and edits per-unit downtime autoclassification settings along the structural unit
 * hierarchy. Get returns a unit's own settings, or walks up to the first ancestor that has some,
 * falling back to fixed system defaults; results for Equipment units are cached. Every write first
 * clears the whole cache, then adds, updates or removes stored settings through a repository run
 * in its own scope.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX;

internal class AutoclassificationDowntimeSettingsService : IAutoclassificationDowntimeSettingsService, IDisposable
{
    private readonly DorsanexSettings dorsanexSettings;
    private readonly IStructuralUnitService structuralUnitService;
    private readonly IMapperBase<DowntimeAutoclassificationSettings, AutoclassificationDowntimeSettingsViewModel> mapper;
    private readonly IInScopeExecutor<IGridDtoRepository<AutoclassificationDowntimeSettingsViewModel, AutoclassificationDowntimeSettingsInputModel>> repositoryScopeExecutor;
    private readonly ILocalizationService localizer;

    private readonly List<IDisposable> subscriptions = new();
    /// <summary>
    /// Resolved settings keyed by unit id, filled only for Equipment units and emptied wholesale by
    /// InvalidateCache on any write.
    /// </summary>
    private readonly ConcurrentDictionary<long, AutoclassificationDowntimeSettingsViewModel> cache = new();

    public AutoclassificationDowntimeSettingsService(
        DorsanexSettings dorsanexSettings,
        IStructuralUnitService structuralUnitService,
        IMapperBase<DowntimeAutoclassificationSettings, AutoclassificationDowntimeSettingsViewModel> mapper,
        IInScopeExecutor<IGridDtoRepository<AutoclassificationDowntimeSettingsViewModel, AutoclassificationDowntimeSettingsInputModel>> repositoryScopeExecutor, 
        ILocalizationService localizer)
    {
        this.dorsanexSettings = dorsanexSettings;
        this.structuralUnitService = structuralUnitService;
        this.mapper = mapper;
        this.repositoryScopeExecutor = repositoryScopeExecutor;
        this.localizer = localizer;

        SubscribeOnSystemSettingsChange();
    }

    public AutoclassificationDowntimeSettingsViewModel GetSystemSettings()
    {
        return new AutoclassificationDowntimeSettingsViewModel
        {
            // The system-wide settings were moved onto the enterprises (RemoveSystemDowntimeClassificationSettings);
            // what stays at system level is the fallback that move uses: flags off, durations of one minute.
            AutoclassifyShortDowntimes = false,
            ShortDowntimeDuration = TimeSpan.FromMinutes(1),
            AutoclassifyShortAdjustments = false,
            ShortAdjustmentDuration = TimeSpan.FromMinutes(1),
            AutoclassifyShortEmergencyStops = false,
            ShortEmergencyStopDuration = TimeSpan.FromMinutes(1),
            IgnoreShortDowntimesInOperator = false,
            ShortDowntimeDurationInOperator = TimeSpan.FromMinutes(1),
            AutoclassifyPlannedDowntimes = false,
            UseDowntimeClassificationForEmergencyStop = false,
            UseDowntimeClassificationForAdjustment = false

        };
    }

    /// <summary>
    /// Returns the unit's own settings mapped to a view model, or inherited ones with
    /// UseParentSettings set; an unknown id throws.
    /// </summary>
    public AutoclassificationDowntimeSettingsViewModel Get(long id)
    {
        var structuralUnit = structuralUnitService.GetStructuralUnit(id) ?? throw new InvalidOperationException("Owner not found");

        // Only Equipment hits are served from cache; other unit kinds are resolved fresh on each
        // call.
        if (structuralUnit is Equipment && cache.TryGetValue(id, out var cachedSettings)) return cachedSettings;

        var settings = structuralUnit.DowntimeAutoclassificationSettings != null
            ? mapper.Map(structuralUnit.DowntimeAutoclassificationSettings)
            : GetParentSettings(structuralUnit);

        // TryAdd keeps whatever entry was stored first, so concurrent misses for one id may each
        // return their own instance while only one stays cached.
        if (structuralUnit is Equipment) cache.TryAdd(id, settings);

        return settings;
    }

    /// <summary>
    /// Gives the unit its own stored settings, seeded with a copy of what it would inherit from its
    /// parent chain, or the system defaults if it has no parent.
    /// </summary>
    public void DetachFromParent(long id)
    {
        var structuralUnit = structuralUnitService.GetStructuralUnit(id) ?? throw new InvalidOperationException("Owner is null. Settings detaching is impossible");

        // Cleared before the write so no cached Equipment entry keeps the old inherited values.
        InvalidateCache();

        // Starts at the parent because the unit's own values are what is being created; if the
        // parent has none but an enterprise above it does, the enterprise values are copied.
        var parentSettings = GetParentSettings(structuralUnit.ParentUnit);

        var model = new AutoclassificationDowntimeSettingsInputModel
        {
            OwnerId = structuralUnit.Id,
            AutoclassifyShortDowntimes = parentSettings.AutoclassifyShortDowntimes,
            ShortDowntimeDuration = parentSettings.ShortDowntimeDuration,
            AutoclassifyShortAdjustments = parentSettings.AutoclassifyShortAdjustments,
            ShortAdjustmentDuration = parentSettings.ShortAdjustmentDuration,
            AutoclassifyShortEmergencyStops = parentSettings.AutoclassifyShortEmergencyStops,
            ShortEmergencyStopDuration = parentSettings.ShortEmergencyStopDuration,
            IgnoreShortDowntimesInOperator = parentSettings.IgnoreShortDowntimesInOperator,
            ShortDowntimeDurationInOperator = parentSettings.ShortDowntimeDurationInOperator,
            AutoclassifyPlannedDowntimes = parentSettings.AutoclassifyPlannedDowntimes,
            UseDowntimeClassificationForAdjustment = parentSettings.UseDowntimeClassificationForAdjustment,
            UseDowntimeClassificationForEmergencyStop = parentSettings.UseDowntimeClassificationForEmergencyStop
        };

        // Id is left at zero; the record is tied to the unit through OwnerId.
        repositoryScopeExecutor.Execute(repository => repository.Add(model));
    }

    /// <summary>
    /// Drops the unit's own settings so Get falls back to inheritance; a unit without own settings
    /// is left unchanged.
    /// </summary>
    public void AttachToParent(long id)
    {
        var structuralUnit = structuralUnitService.GetStructuralUnit(id);
        if (structuralUnit == null)
            throw new InvalidOperationException("Owner is null. Settings attaching is impossible");

        InvalidateCache();

        structuralUnit.DowntimeAutoclassificationSettings?.Remove();
    }

    /// <summary>
    /// Writes inputModel as the unit's own settings; a unit with none may receive new ones only if
    /// it is an Enterprise, others throw.
    /// </summary>
    public void Update(long id, AutoclassificationDowntimeSettingsInputModel inputModel)
    {
        var structuralUnit = structuralUnitService.GetStructuralUnit(id) ?? throw new InvalidOperationException("Owner is null. Settings updating is impossible");

        InvalidateCache();

        var settings = structuralUnit.DowntimeAutoclassificationSettings;
        if (settings == null)
        {
            if (structuralUnit is not Enterprise)
                throw new InvalidOperationException("Settings is null. Settings updating is impossible");

            // OwnerId is not set here, so the caller's inputModel must already carry it.
            repositoryScopeExecutor.Execute(repository => repository.Add(inputModel));
        }
        else
        {
            // Points the update at the existing stored record, whatever Id the caller sent.
            inputModel.Id = settings.Id;

            repositoryScopeExecutor.Execute(repository => repository.Update(inputModel));
        }
    }

    /// <summary>
    /// Same effect as AttachToParent: clears the cache and removes any own settings, leaving the
    /// unit to inherit from its parents or the system defaults.
    /// </summary>
    public void ResetEnterpriseSettings(long id)
    {
        var structuralUnit = structuralUnitService.GetStructuralUnit(id);
        if (structuralUnit == null)
            throw new InvalidOperationException("Owner is null. Settings reset is impossible");

        InvalidateCache();
        
        structuralUnit.DowntimeAutoclassificationSettings?.Remove();
    }

    /// <summary>
    /// Walks up from unit, inclusive, to the first unit with stored settings and maps them,
    /// recording that unit's name; if none is found or unit is null, returns the system defaults
    /// marked InheritedFromSystem with the translated SystemSettings label.
    /// </summary>
    private AutoclassificationDowntimeSettingsViewModel GetParentSettings(IStructuralUnit unit)
    {
        while (unit != null && unit.DowntimeAutoclassificationSettings == null)
            unit = unit.ParentUnit;

        AutoclassificationDowntimeSettingsViewModel settings;
        if (unit?.DowntimeAutoclassificationSettings == null)
        {
            settings = GetSystemSettings();
            settings.InheritedFromSystem = true;
            settings.InheritedFromName = localizer.Translate("SystemSettings");
        }
        else
        {
            settings = mapper.Map(unit.DowntimeAutoclassificationSettings);
            settings.InheritedFromName = unit.Name;
        }

        settings.UseParentSettings = true;
        return settings;
    }

    private void InvalidateCache()
    {
        cache.Clear();
    }


    /// <summary>
    /// Each listed setting's observable would clear the cache on every change; the array is empty,
    /// so no subscription is created.
    /// </summary>
    private void SubscribeOnSystemSettingsChange()
    {
        var observables = new ISetting[]
        { 
            // No system-wide setting is left to observe (see GetSystemSettings).

        }.Select<ISetting, IObservable<object>>(setting => setting.BaseObservable());

        subscriptions.AddRange(observables.Select(observable => observable.Subscribe(_ => InvalidateCache())));
    }
    /// <summary>
    /// Clears the list after disposing so a second Dispose call does not dispose the same
    /// subscriptions again.
    /// </summary>
    public void Dispose()
    {
        subscriptions.ForEach(subscription => subscription.Dispose());
        subscriptions.Clear();
    }
}
