/*
 * Builds the RabbitMQ publishing settings used once an import is done: enable flag, host, user
 * name, password, exchange, routing key and persistence. Each is fetched or created through the
 * settings service by a fixed Guid with a translated label and a default value; here the routing
 * key default differs from the exchange default. This group takes no validation factory, so none
 * of its values, the host included, gets a validation rule.
 */
using System;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;

namespace DORSANEX.Core.ImportExport;

public class ImportRabbitMQDoneSettings : IRabbitMQPublishSettings
{
    public IBooleanSetting IsEnabled { get; }

    public IStringSetting HostName { get; }

    public IStringSetting UserName { get; }

    public IPasswordSetting Password { get; }

    public IStringSetting ExchangeName { get; }

    public IStringSetting RoutingKey { get; }

    public IBooleanSetting IsPersistent { get; }

    public ImportRabbitMQDoneSettings(ISettingsService settingService, ILocalizationService localizer)
    {
        IsEnabled = settingService.GetOrCreateSetting(
            new Guid("A3E7508A-A778-43D2-8376-EEE202F6CE63"),
            () => localizer.Translate("isEnabled"),
            false);

        // Defaults to localhost with no port check, whereas both export groups apply the
        // host-with-port rule to the same field.
        HostName = settingService.GetOrCreateSetting(
            new Guid("6C5759F5-3939-48D3-8E35-EAC59D21DA34"),
            () => localizer.Translate("hostNameLabel"),
            "localhost");

        UserName = settingService.GetOrCreateSetting(
            new Guid("99C423DC-4240-43ED-9EED-9691154BB257"),
            () => localizer.Translate("userName"),
            "guest");

        Password = settingService.GetOrCreatePasswordSetting(
            new Guid("B51204B0-411C-4BF5-B6D5-BB159E474130"),
            () => localizer.Translate("password"),
            "guest");

        ExchangeName = settingService.GetOrCreateSetting(
            new Guid("957F5F2C-4D4A-4DE7-935C-56038F09D286"),
            () => localizer.Translate("exchangeName"),
            "dorsanex.import");

        RoutingKey = settingService.GetOrCreateSetting(
            new Guid("F09B9D08-6747-40B9-963D-5484170FE263"),
            () => localizer.Translate("routingKey"),
            "dorsanex.import.done");

        // Messages are persistent by default, as in the two export groups.
        IsPersistent = settingService.GetOrCreateSetting(
            new Guid("5581E1A3-D0CA-49C8-AE72-75A38C1C4C15"),
            () => localizer.Translate("isPersistent"),
            true);
    }
}
