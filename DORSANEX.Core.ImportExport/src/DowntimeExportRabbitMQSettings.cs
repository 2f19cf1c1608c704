/*
 * Builds the seven RabbitMQ publishing settings for the downtime export, each fetched or created
 * through the settings service under its own fixed Guid with a translated label and a default
 * value. Every setting is created with the downtime export flag from the parent downtime export
 * settings as an extra argument, which the event export group does not pass. Only the host name
 * carries a validation rule, the host-with-port rule from the validation factory.
 */
using System;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;

namespace DORSANEX.Core.ImportExport;

public class DowntimeExportRabbitMQSettings : IRabbitMQPublishSettings
{
    public IBooleanSetting IsEnabled { get; }

    public IStringSetting HostName { get; }

    public IStringSetting UserName { get; }

    public IPasswordSetting Password { get; }

    public IStringSetting ExchangeName { get; }

    public IStringSetting RoutingKey { get; }

    public IBooleanSetting IsPersistent { get; }

    /// <summary>
    /// exportIsEnabled must be the flag the owning downtime export settings created first; it is
    /// forwarded unchanged to all seven GetOrCreate calls.
    /// </summary>
    public DowntimeExportRabbitMQSettings(
        ISettingsService settingsService,
        SettingValidationRuleFactory settingValidationRuleFactory,
        ILocalizationService localizer,
        IBooleanSetting exportIsEnabled)
    {
        // The label is passed as a delegate, so translation runs only when the settings service
        // invokes it, not while this constructor runs.
        IsEnabled = settingsService.GetOrCreateSetting(
                new Guid("84E6CA6E-A6A3-4DFB-9C9E-1A7F5113A875"),
                () => localizer.Translate("isEnabled"),
                false,
                exportIsEnabled);

        // The value returned by WithValidation is what gets stored, so callers see the host
        // setting with the host-with-port rule attached.
        HostName = settingsService.GetOrCreateSetting(
                new Guid("321F9DB3-D1E2-4018-9B3B-80471191F983"),
                () => localizer.Translate("hostNameLabel"),
                "localhost",
                exportIsEnabled)
            .WithValidation(settingValidationRuleFactory.HostWithPort);
            
        UserName = settingsService.GetOrCreateSetting(
            new Guid("CDC29DE5-96E1-415C-827C-24116358F33D"),
            () => localizer.Translate("userName"),
            "guest",
            exportIsEnabled);

        // The password uses the separate password-setting call and is typed as IPasswordSetting,
        // while its default is the same text as the user name default.
        Password = settingsService.GetOrCreatePasswordSetting(
            new Guid("5A836328-B29F-4F03-A0E5-D66510BEC77E"),
            () => localizer.Translate("password"),
            "guest",
            exportIsEnabled);

        ExchangeName = settingsService.GetOrCreateSetting(
            new Guid("3CA97C9A-0829-45F0-9D6F-7FB8966DE03D"),
            () => localizer.Translate("exchangeName"),
            "dorsanex.export.downtime",
            exportIsEnabled);

        RoutingKey = settingsService.GetOrCreateSetting(
            new Guid("E835FC58-892C-4AD0-9945-9AE1A2C1F49D"),
            () => localizer.Translate("routingKey"),
            "dorsanex.export.downtime",
            exportIsEnabled);

        IsPersistent = settingsService.GetOrCreateSetting(
            new Guid("9000FD56-D66D-46BD-A69B-DC0DE603A743"),
            () => localizer.Translate("isPersistent"),
            true,
            exportIsEnabled);
    }
}
