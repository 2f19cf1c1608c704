/*
 * Holds the downtime export's on/off flag, its file system path and its RabbitMQ group. The flag
 * is created first because the RabbitMQ group receives it in its constructor; building the group
 * before the flag would pass it null. The path defaults to an empty string and is checked by the
 * factory's path rule.
 */
using System;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;

namespace DORSANEX.Core.ImportExport;

public class DowntimeExportSettings
{
    public DowntimeExportSettings(
        ISettingsService settingsService,
        SettingValidationRuleFactory settingValidationRuleFactory,
        ILocalizationService localizer)
    {
        ExportDowntime = settingsService.GetOrCreateSetting(
            new Guid("9878BD56-75EE-4405-A14A-DBD30B15D5BD"),
            () => localizer.Translate("exportDowntimeIsActive"),
            false);

        Path = settingsService.GetOrCreateSetting(
                new Guid("2872DC52-F472-415E-85C0-1450761C0C58"),
                () => localizer.Translate("fileSystemPath"),
                string.Empty)
            .WithValidation(settingValidationRuleFactory.Path);

        RabbitMQ = new DowntimeExportRabbitMQSettings(settingsService, settingValidationRuleFactory, localizer, ExportDowntime);
    }

    public IBooleanSetting ExportDowntime { get; }

    public IStringSetting Path { get; }

    public DowntimeExportRabbitMQSettings RabbitMQ { get; }
}
