/*
 * Builds the publish settings for import error messages. Each one is fetched from or created in
 * the settings service under its own fixed GUID, with a translated label and, as the third
 * argument, a default value. The defaults are: disabled, host "localhost", user and password
 * "guest", exchange "dorsanex.import", routing key "dorsanex.import.error", and persistent. The
 * label is passed as a lambda, so Translate runs only when the settings service invokes it.
 */
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;
using System;

namespace DORSANEX.Core.ImportExport;

public class ImportRabbitMQErrorSettings : IRabbitMQPublishSettings
{
    public ImportRabbitMQErrorSettings(ISettingsService settingService, ILocalizationService localizer)
    {
        IsEnabled = settingService.GetOrCreateSetting(new Guid("90D46FF4-1169-45A1-9950-F61038DACA32"), () => localizer.Translate("isEnabled"), false);
        HostName = settingService.GetOrCreateSetting(new Guid("FAB6E9E3-1A05-4223-82F0-3F80FF9EBA97"), () => localizer.Translate("hostNameLabel"), "localhost");
        UserName = settingService.GetOrCreateSetting(new Guid("5071D727-5439-4F3E-835A-922BB440CA4B"), () => localizer.Translate("userName"), "guest");
        // The password goes through GetOrCreatePasswordSetting and comes back as an
        // IPasswordSetting rather than a plain string setting.
        Password = settingService.GetOrCreatePasswordSetting(new Guid("6C19AC8F-0CD4-4FB6-B842-2EE2B2A1E7DF"), () => localizer.Translate("password"), "guest");
        ExchangeName = settingService.GetOrCreateSetting(new Guid("84B75880-FA41-49E3-BDC1-ADC5D3959F1D"), () => localizer.Translate("exchangeName"), "dorsanex.import");
        RoutingKey = settingService.GetOrCreateSetting(new Guid("52156F1D-5A33-443A-A789-ED2394E9104E"), () => localizer.Translate("routingKey"), "dorsanex.import.error");
        IsPersistent = settingService.GetOrCreateSetting(new Guid("A7A68142-4D30-4E7F-97C7-13BBA27F9B24"), () => localizer.Translate("isPersistent"), true);
    }

    public IBooleanSetting IsEnabled { get; }
    public IStringSetting HostName { get; }
    public IStringSetting UserName { get; }
    public IPasswordSetting Password { get; }
    public IStringSetting ExchangeName { get; }
    public IStringSetting RoutingKey { get; }
    public IBooleanSetting IsPersistent { get; }
}
