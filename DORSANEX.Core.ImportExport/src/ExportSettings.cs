/*
 * Groups the general export settings: an export path with the path validation rule and an empty
 * default, plus two nested objects, the second file export and the event RabbitMQ group. Each
 * nested object is built from the same settings service, validation factory and localizer, so all
 * of these settings come from one service instance.
 */
using System;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;

namespace DORSANEX.Core.ImportExport;

public class ExportSettings
{
    public IStringSetting ExportPath { get; }

    public ExportRenishawSettings Renishaw { get; }

    public ExportRabbitMQSettings Rabbit { get; }

    public ExportSettings(
        ISettingsService settingsService, 
        SettingValidationRuleFactory settingValidationRuleFactory, 
        ILocalizationService localizer)
    {
        ExportPath = settingsService.GetOrCreateSetting(
                new Guid("8BF66AEF-3B56-4516-9643-B194954BF730"),
                () => localizer.Translate("exportPathLabel"),
                string.Empty)
            .WithValidation(settingValidationRuleFactory.Path);

        Renishaw = new ExportRenishawSettings(settingsService, settingValidationRuleFactory, localizer);
        Rabbit = new ExportRabbitMQSettings(settingsService, settingValidationRuleFactory, localizer);
    }
}
