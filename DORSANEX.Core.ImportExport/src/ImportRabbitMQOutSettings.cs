/*
 * Fetches or creates seven publish settings, each under its own fixed GUID with a translated label
 * and a default. The defaults are disabled, host "localhost", user and password "guest", and
 * persistent. The exchange default is the same as in the import error settings, so by default the
 * two differ only in routing key.
 */
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;
using System;

namespace DORSANEX.Core.ImportExport;

/// <summary>
/// Publish settings for outgoing import messages on the "dorsanex.import" exchange with routing key
/// "dorsanex.import.out".
/// </summary>
public class ImportRabbitMQOutSettings : IRabbitMQPublishSettings
{
    /// <summary>
    /// These GUIDs differ from those of same-named settings in the error and in classes, so each
    /// channel keeps its own stored values. The label keys, such as "isEnabled", are shared.
    /// </summary>
    public ImportRabbitMQOutSettings(ISettingsService settingService, ILocalizationService localizer)
    {
        IsEnabled = settingService.GetOrCreateSetting(new Guid("19BEE9DC-671E-4791-B365-6611C0721E32"), () => localizer.Translate("isEnabled"), false);
        HostName = settingService.GetOrCreateSetting(new Guid("0ADA55F3-052C-4823-A3CB-0A54F4044F14"), () => localizer.Translate("hostNameLabel"), "localhost");
        UserName = settingService.GetOrCreateSetting(new Guid("D1C2495E-91BE-4E7A-A5F5-8EBAABA87E34"), () => localizer.Translate("userName"), "guest");
        Password = settingService.GetOrCreatePasswordSetting(new Guid("EE676122-7748-4DE8-8EA0-76228C24BA7D"), () => localizer.Translate("password"), "guest");
        ExchangeName = settingService.GetOrCreateSetting(new Guid("05D9CE06-1DBB-4632-8F7C-CB86A9B047FB"), () => localizer.Translate("exchangeName"), "dorsanex.import");
        RoutingKey = settingService.GetOrCreateSetting(new Guid("BB341F15-3DA3-44AC-8356-1BBB2B3FF75D"), () => localizer.Translate("routingKey"), "dorsanex.import.out");
        IsPersistent = settingService.GetOrCreateSetting(new Guid("BFF38354-8067-4D3A-A54C-03CC8B4DBA11"), () => localizer.Translate("isPersistent"), true);
    }

    public IBooleanSetting IsEnabled { get; }
    public IStringSetting HostName { get; }
    public IStringSetting UserName { get; }
    public IPasswordSetting Password { get; }
    public IStringSetting ExchangeName { get; }
    public IStringSetting RoutingKey { get; }
    public IBooleanSetting IsPersistent { get; }
}
