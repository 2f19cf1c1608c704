/*
 * Registers a persisted date-time locale setting and exposes it in a "Localization" settings
 * group. The setting is found or created under a fixed key, and the system culture name is its
 * default. Display names are passed as lambdas, so translation waits until the code that holds
 * them calls them.
 */
using System;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class LocalizationSettings : ISettingsConfiguration
{
    private readonly ILocalizationService<DorsanexSettingsResources> localizer;

    public IStringSetting DateTimeLocale { get; }

    public LocalizationSettings(ISettingsService settingsService, ILocalizationService<DorsanexSettingsResources> localizer)
    {
        this.localizer = localizer;
        DateTimeLocale = settingsService.GetOrCreateSetting(new Guid("D9977149-1DF0-4FED-ACF5-198504433FC7"),
            () => localizer.Translate("DateTimeLocale"),
            LocalizationManager.SystemCulture.Name);
    }
    
    public ISettingsGroup GetConfiguration()
    {
        return new SettingsGroup(() => localizer.Translate("Localization"))
            .Add(DateTimeLocale);
    }
}
