/*
 * Fetches or creates the seven job event publish settings, each under its own fixed GUID with a
 * translated label and a default. The defaults are disabled, host "localhost", user and password
 * "guest", and persistent. JobExportSettings creates one instance as its RabbitMQ member and
 * passes along its settings service, rule factory and localizer. The GUIDs differ from those of
 * the ticket and import channels, so same-named settings keep separate stored values.
 */
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;
using System;

namespace DORSANEX.Core.ImportExport;

/// <summary>
/// Publish settings for job events, sent to the "dorsanex.export.job" exchange. The default routing
/// key has the same text as the exchange name.
/// </summary>
public class JobExportRabbitMQSettings : IRabbitMQPublishSettings
{
    public JobExportRabbitMQSettings(ISettingsService settingsService, SettingValidationRuleFactory settingValidationRuleFactory, ILocalizationService localizer)
    {
        IsEnabled = settingsService.GetOrCreateSetting(new Guid("744F88D9-C91C-4335-8368-EA205B7D6960"), () => localizer.Translate("isEnabled"), false);
        // The factory's HostWithPort rule is attached to the host setting, and the object returned
        // by WithValidation is what gets stored.
        HostName = settingsService.GetOrCreateSetting(new Guid("93CAFA54-EFA8-49B5-878B-073DB271D047"), () => localizer.Translate("hostNameLabel"), "localhost").WithValidation(settingValidationRuleFactory.HostWithPort);
        UserName = settingsService.GetOrCreateSetting(new Guid("0C9940BF-6BDB-4AEF-A1A7-A44EFC6B4B74"), () => localizer.Translate("userName"), "guest");
        // The password comes from GetOrCreatePasswordSetting and is typed IPasswordSetting rather
        // than IStringSetting.
        Password = settingsService.GetOrCreatePasswordSetting(new Guid("EFA9644E-82FD-4815-A05A-AED4F9623D52"), () => localizer.Translate("password"), "guest");
        ExchangeName = settingsService.GetOrCreateSetting(new Guid("D4AF356C-E7AB-4A50-93C2-DD31AF8327F1"), () => localizer.Translate("exchangeName"), "dorsanex.export.job");
        RoutingKey = settingsService.GetOrCreateSetting(new Guid("F158E2AA-695C-4C6F-91E3-2742A844C753"), () => localizer.Translate("routingKey"), "dorsanex.export.job");
        IsPersistent = settingsService.GetOrCreateSetting(new Guid("6AFD6173-CF8D-46D1-AE91-DD4E7CA6A8C7"), () => localizer.Translate("isPersistent"), true);
    }

    public IBooleanSetting IsEnabled { get; }
    public IStringSetting HostName { get; }
    public IStringSetting UserName { get; }
    public IPasswordSetting Password { get; }
    public IStringSetting ExchangeName { get; }
    public IStringSetting RoutingKey { get; }
    public IBooleanSetting IsPersistent { get; }
}
