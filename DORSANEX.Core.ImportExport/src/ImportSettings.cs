/*
 * Holds the import settings: a task folder path, two switches and the nested RabbitMQ channel
 * settings. Each plain setting is fetched or created under a fixed GUID with a translated label
 * and a default.
 */
using DORSANEX.Core.Configuration;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;
using System;
using System.IO;

namespace DORSANEX.Core.ImportExport;

public class ImportSettings
{ 
    public IBooleanSetting TrackTasks { get; }
    public IBooleanSetting BuildAnswersForExternalRequests { get; }
    public IStringSetting FileSystemTaskFolder { get; }
    public ImportRabbitMQSettings RabbitMQ { get; }
    
    public ImportSettings(
        ISettingsService settingService, 
        SettingValidationRuleFactory settingValidationRuleFactory,
        ILocalizationService localizer,
        IServiceFolderProvider serviceFolderProvider)
    {
        // The default folder is "Tasks" under the service folder; for example, a provider folder
        // C:\Svc gives C:\Svc\Tasks. The factory's Path rule is then attached with WithValidation.
        FileSystemTaskFolder = settingService
            .GetOrCreateSetting(new Guid("D620F900-9842-4071-AD9B-E109BB92F471"), () => localizer.Translate("importPathLabel"), Path.Combine(serviceFolderProvider.Folder, "Tasks"))
            .WithValidation(settingValidationRuleFactory.Path);
        
        // TrackTasks and BuildAnswersForExternalRequests both default to false.
        TrackTasks = settingService
            .GetOrCreateSetting(new Guid("5BBCFCB5-B213-4024-AD98-915D84363CCE"), () => localizer.Translate("importIsActive"), false);

        BuildAnswersForExternalRequests = settingService
            .GetOrCreateSetting(new Guid("1D1B971A-F3FF-4CD6-9347-30F4A6921287"), () => localizer.Translate("buildAnswersForExternalRequests"), false);

        RabbitMQ = new ImportRabbitMQSettings(settingService, settingValidationRuleFactory, localizer);
    }
}
