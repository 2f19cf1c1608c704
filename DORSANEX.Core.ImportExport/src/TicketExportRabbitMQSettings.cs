/*
 * Fetches or creates the seven ticket event publish settings, each under its own fixed GUID with a
 * translated label and a default. The defaults are disabled, host "localhost", user and password
 * "guest", and persistent. TicketExportSettings creates one instance as its RabbitMQ member and
 * passes its own settings service, rule factory and localizer. The GUIDs differ from those of the
 * job and import channels, so same-named settings keep separate stored values.
 */
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;
using System;

namespace DORSANEX.Core.ImportExport;

/// <summary>
/// Publish settings for ticket events, sent to the "dorsanex.export.ticket" exchange. The routing
/// key default has the same text.
/// </summary>
public class TicketExportRabbitMQSettings : IRabbitMQPublishSettings
{
    public TicketExportRabbitMQSettings(ISettingsService settingsService, SettingValidationRuleFactory settingValidationRuleFactory, ILocalizationService localizer)
    {
        IsEnabled = settingsService.GetOrCreateSetting(new Guid("A66A1F30-CD70-4E1B-8B24-794B231A731B"), () => localizer.Translate("isEnabled"), false);
        // The factory's HostWithPort rule is attached to the host setting, and the object returned
        // by WithValidation is what gets stored.
        HostName = settingsService.GetOrCreateSetting(new Guid("00140155-138B-46E0-937B-DCE7F80E1DD0"), () => localizer.Translate("hostNameLabel"), "localhost").WithValidation(settingValidationRuleFactory.HostWithPort);
        UserName = settingsService.GetOrCreateSetting(new Guid("CF128A77-7451-4868-AE70-8195A0B1F8B4"), () => localizer.Translate("userName"), "guest");
        // The password comes from GetOrCreatePasswordSetting and is typed IPasswordSetting rather
        // than IStringSetting.
        Password = settingsService.GetOrCreatePasswordSetting(new Guid("8ED20DA5-7BD1-414A-8AA7-FE82818035A1"), () => localizer.Translate("password"), "guest");
        ExchangeName = settingsService.GetOrCreateSetting(new Guid("9C671D12-3A53-415B-BC25-477D5FCFD415"), () => localizer.Translate("exchangeName"), "dorsanex.export.ticket");
        RoutingKey = settingsService.GetOrCreateSetting(new Guid("14616058-F0E9-4F74-899B-93452427D49F"), () => localizer.Translate("routingKey"), "dorsanex.export.ticket");
        IsPersistent = settingsService.GetOrCreateSetting(new Guid("1485261F-6FAA-4EA4-AD6A-CBD1376216C4"), () => localizer.Translate("isPersistent"), true);
    }

    public IBooleanSetting IsEnabled { get; }
    public IStringSetting HostName { get; }
    public IStringSetting UserName { get; }
    public IPasswordSetting Password { get; }
    public IStringSetting ExchangeName { get; }
    public IStringSetting RoutingKey { get; }
    public IBooleanSetting IsPersistent { get; }
}
