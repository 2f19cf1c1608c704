/*
 * Groups the four import channel settings, In, Out, Done and Error, and builds each one from the
 * same settings service and localizer. Only In also receives the validation rule factory.
 */
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;

namespace DORSANEX.Core.ImportExport;

public class ImportRabbitMQSettings
{
    /// <summary>
    /// In alone has a setter, so it can be replaced after construction.
    /// </summary>
    public ImportRabbitMQInSettings In { get; set; }
    public ImportRabbitMQOutSettings Out { get; }
    public ImportRabbitMQDoneSettings Done { get; }
    public ImportRabbitMQErrorSettings Error { get; }
    
    public ImportRabbitMQSettings(
        ISettingsService settingService, 
        SettingValidationRuleFactory settingValidationRuleFactory,
        ILocalizationService localizer)
    {
        Out = new ImportRabbitMQOutSettings(settingService, localizer);
        Done = new ImportRabbitMQDoneSettings(settingService, localizer);
        Error = new ImportRabbitMQErrorSettings(settingService, localizer);
        In = new ImportRabbitMQInSettings(settingService, settingValidationRuleFactory, localizer);
    }
}
