/*
 * Root of the integration settings: builds the import group and the four export groups from one
 * settings service, one validation rule factory and one localizer. The localizer is the typed
 * ILocalizationService<LocalizationResources>, which is handed on to constructors that take
 * ILocalizationService.
 */
using DORSANEX.Core.Configuration;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;

namespace DORSANEX.Core.ImportExport;

public class IntegrationSettings
{
    public ImportSettings Import { get; }
    public ExportSettings Export { get; }
    public DowntimeExportSettings DowntimeExport { get; }
    public JobExportSettings JobExport { get; }
    public TicketExportSettings TicketExport { get; }
    
    public IntegrationSettings(
        ISettingsService settingsService, 
        SettingValidationRuleFactory settingValidationRuleFactory, 
        ILocalizationService<LocalizationResources> localizer,
        IServiceFolderProvider serviceFolderProvider)
    {
        // Only the import group receives serviceFolderProvider, which it uses to build its default
        // task folder path.
        Import = new ImportSettings(settingsService, settingValidationRuleFactory, localizer, serviceFolderProvider);
        Export = new ExportSettings(settingsService, settingValidationRuleFactory, localizer);
        DowntimeExport = new DowntimeExportSettings(settingsService, settingValidationRuleFactory, localizer);
        JobExport = new JobExportSettings(settingsService, settingValidationRuleFactory, localizer);
        TicketExport = new TicketExportSettings(settingsService, settingValidationRuleFactory, localizer);
    }
}
