/*
 * Holds a second file export: a flag that defaults to off and an output path that defaults to an
 * empty string, the path checked by the factory's path rule. ExportSettings constructs it with the
 * same three services it received itself.
 */
using System;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;

namespace DORSANEX.Core.ImportExport;

public class ExportRenishawSettings
{
    public IBooleanSetting ExportRenishaw { get; }
    public IStringSetting RenishawExportPath { get; }

    public ExportRenishawSettings(
        ISettingsService settingsService, 
        SettingValidationRuleFactory settingValidationRuleFactory, 
        ILocalizationService localizer)
    {
        ExportRenishaw = settingsService.GetOrCreateSetting(
            new Guid("3D3E4DAB-6462-491A-94BA-FAE768C03F49"),
            () => localizer.Translate("exportRenishawIsActive"),
            false);

        RenishawExportPath = settingsService.GetOrCreateSetting(
                new Guid("19203CDB-5D99-4E00-B0F6-A7B4CD4085D6"),
                () => localizer.Translate("renishawExportFileSystemPath"),
                string.Empty)
            .WithValidation(settingValidationRuleFactory.Path);
    }
}
