/*
 * Builds the subscribe settings for reading incoming import messages: an enabled flag, a host,
 * credentials and a queue name. Each is fetched or created under its own fixed GUID with a
 * translated label and a default. Unlike the publish settings, it carries no exchange, routing key
 * or persistence setting. The enabled flag defaults to false, and the credentials default to
 * "guest".
 */
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;
using System;

namespace DORSANEX.Core.ImportExport;

public class ImportRabbitMQInSettings : IRabbitMQSubscribeSettings
{
    public ImportRabbitMQInSettings(
        ISettingsService settingService, 
        SettingValidationRuleFactory settingValidationRuleFactory,
        ILocalizationService localizer)
    {
        IsEnabled = settingService.GetOrCreateSetting(new Guid("587E4923-0BD4-45F4-9162-55D82A313E30"), () => localizer.Translate("isEnabled"), false);
        // WithValidation attaches the factory's HostWithPort rule to the host setting, and the
        // object it returns is what gets stored.
        HostName = settingService.GetOrCreateSetting(new Guid("858541E1-22EE-4CE7-A6AD-FB4F7D229F68"), () => localizer.Translate("hostNameLabel"), "localhost").WithValidation(settingValidationRuleFactory.HostWithPort);
        UserName = settingService.GetOrCreateSetting(new Guid("41AA6554-B42B-494C-9AD8-256EF75D0A33"), () => localizer.Translate("userName"), "guest");
        Password = settingService.GetOrCreatePasswordSetting(new Guid("90E6930B-0C45-4562-8570-CD311BB35220"), () => localizer.Translate("password"), "guest");
        // The queue name defaults to "dorsanex.import.in".
        QueueName = settingService.GetOrCreateSetting(new Guid("1D36B19B-64B2-44E1-85D7-3E229C5AD169"), () => localizer.Translate("queueName"), "dorsanex.import.in");
    }

    public IBooleanSetting IsEnabled { get; }
    public IStringSetting HostName { get; }
    public IStringSetting UserName { get; }
    public IPasswordSetting Password { get; }
    public IStringSetting QueueName { get; }
}
