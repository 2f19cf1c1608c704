/*
 * Builds the RabbitMQ publishing settings for the event export: enable flag, host, user name,
 * password, exchange, routing key and persistence. Each comes from the settings service by its own
 * fixed Guid with a translated label and a default; exchange and routing key share the same
 * default name. Unlike the downtime group, no parent flag is passed to any call, and
 * ExportSettings creates this object alongside the other export settings.
 */
using System;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;

namespace DORSANEX.Core.ImportExport;

public class ExportRabbitMQSettings : IRabbitMQPublishSettings
{
    public IBooleanSetting IsEnabled { get; }

    public IStringSetting HostName { get; }

    public IStringSetting UserName { get; }

    public IPasswordSetting Password { get; }

    public IStringSetting ExchangeName { get; }

    public IStringSetting RoutingKey { get; }

    public IBooleanSetting IsPersistent { get; }

    public ExportRabbitMQSettings(
        ISettingsService settingsService,
        SettingValidationRuleFactory settingValidationRuleFactory, 
        ILocalizationService localizer)
    {
        // Publishing is off by default; the label delegate runs only when the settings service
        // invokes it, not at construction.
        IsEnabled = settingsService.GetOrCreateSetting(
            new Guid("CCB85D24-636D-4A9E-9FBF-4BF7809A8111"),
            () => localizer.Translate("isEnabled"),
            false);

        // Only the host is validated, using the host-with-port rule.
        HostName = settingsService.GetOrCreateSetting(
                new Guid("13C63100-2797-4A20-91D6-B17342E426EF"),
                () => localizer.Translate("hostNameLabel"),
                "localhost")
            .WithValidation(settingValidationRuleFactory.HostWithPort);

        UserName = settingsService.GetOrCreateSetting(
            new Guid("BE1D8DCC-E08C-4FA5-B6CF-698BDA242FD7"),
            () => localizer.Translate("userName"),
            "guest");

        Password = settingsService.GetOrCreatePasswordSetting(
            new Guid("D16124DB-0F7C-4CE2-B6A8-C65CD629B0D8"),
            () => localizer.Translate("password"),
            "guest");

        ExchangeName = settingsService.GetOrCreateSetting(
            new Guid("0BED5657-104B-4E44-A723-50884CC3A907"),
            () => localizer.Translate("exchangeName"),
            "dorsanex.export.event");

        RoutingKey = settingsService.GetOrCreateSetting(
            new Guid("C80CB6D5-790F-4D4B-9398-0D41E7CE2E0A"),
            () => localizer.Translate("routingKey"),
            "dorsanex.export.event");

        IsPersistent = settingsService.GetOrCreateSetting(
            new Guid("D16DF083-ACC2-458E-8E08-81C98094E8DE"),
            () => localizer.Translate("isPersistent"),
            true);
    }
}
