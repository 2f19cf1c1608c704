/*
 * Registers two system-wide settings through the settings service: the Dorsanex URL, which
 * defaults to empty and is validated as a web URL or empty, and the date-time locale, which
 * defaults to the system culture's name.
 */
using System;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SystemSettings
{
    public IStringSetting DorsanexUrl { get; }

    public IStringSetting DateTimeLocale { get; }

    public SystemSettings(ISettingsService settingsService, SettingValidationRuleFactory settingValidationRuleFactory, 
        ILocalizationService<LocalizationResources> localizer)
    {
        // The empty default is accepted by WebUrlOrEmpty, so leaving the URL unset still passes
        // validation.
        DorsanexUrl = settingsService.GetOrCreateSetting(new Guid("4835675D-81EE-4C89-9B4F-8F4298A47F7F"), () => localizer.Translate("dorsanexUrl"), string.Empty)
            .WithValidation(settingValidationRuleFactory.WebUrlOrEmpty);

        // The default is read from LocalizationManager.SystemCulture when this constructor runs.
        DateTimeLocale = settingsService.GetOrCreateSetting(new Guid("D9977149-1DF0-4FED-ACF5-198504433FC7"), () => localizer.Translate("dateTimeDisplayFormat"),
            LocalizationManager.SystemCulture.Name);
    }
}
