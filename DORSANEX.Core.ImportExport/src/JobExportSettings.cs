/*
 * Holds the job export switches, a target folder and the nested RabbitMQ publish settings for job
 * events. Each switch is a boolean setting fetched or created under its own fixed GUID with a
 * translated label, and every one defaults to false. The folder defaults to an empty string rather
 * than a path and has the factory's Path rule attached.
 */
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;
using System;

namespace DORSANEX.Core.ImportExport;

public class JobExportSettings
{
    public IStringSetting Folder { get; }
    public IBooleanSetting Start { get; }
    public IBooleanSetting End { get; }
    public IBooleanSetting Detail { get; }
    public IBooleanSetting ConfirmProduction { get; }
    public IBooleanSetting Overtime { get; }
    public IBooleanSetting SuspendInfo { get; }
    /// <summary>
    /// Postpone and Remove are the only switches with public setters, so other code can replace
    /// them after construction.
    /// </summary>
    public IBooleanSetting Postpone { get; set; }
    public IBooleanSetting Remove { get; set; }
    public JobExportRabbitMQSettings RabbitMQ { get; }
    
    public JobExportSettings(ISettingsService settingsService, SettingValidationRuleFactory settingValidationRuleFactory, ILocalizationService localizer)
    {
        Folder = settingsService.GetOrCreateSetting(new Guid("A63DDA9F-92F4-4CCC-849D-30AD8103AF4B"), () => localizer.Translate("fileSystemPath"), string.Empty)
            .WithValidation(settingValidationRuleFactory.Path);

        // The RabbitMQ group is built from the same settings service, rule factory and localizer
        // as this class, so its settings live in the same settings service as the switches.
        RabbitMQ = new JobExportRabbitMQSettings(settingsService, settingValidationRuleFactory, localizer);

        // The eight switches from Start to Remove are independent settings; none of them reads or
        // depends on another here.
        Start = settingsService.GetOrCreateSetting(new Guid("846A4F12-FA26-4C72-8C4A-845318DD6B23"), () => localizer.Translate("orderStartExport"), false);
        End = settingsService.GetOrCreateSetting(new Guid("4B36E847-3260-4D28-A486-001791529577"), () => localizer.Translate("orderCompleteExport"), false);
        Detail = settingsService.GetOrCreateSetting(new Guid("F0B5A881-CB5C-4BD1-99FE-D6CF56114D06"), () => localizer.Translate("orderDetailsExport"), false);
        ConfirmProduction = settingsService.GetOrCreateSetting(new Guid("DB9886A4-8F74-47F1-8E7E-200D0995C764"), () => localizer.Translate("orderConfirmProductionExport"), false);
        Overtime = settingsService.GetOrCreateSetting(new Guid("780980FA-F189-4256-A309-58B3F843A1D9"), () => localizer.Translate("orderOvertimeExport"), false);
        SuspendInfo = settingsService.GetOrCreateSetting(new Guid("81EAC487-9188-4CD0-B45B-2D00B6FAC935"), () => localizer.Translate("exportOrderSuspendReasons"), false);
        Postpone = settingsService.GetOrCreateSetting(new Guid("130A5523-2793-4528-ACB7-1927788650AA"), () => localizer.Translate("orderPostponeExport"), false);
        Remove = settingsService.GetOrCreateSetting(new Guid("6FBA0EDD-7439-4BF3-ABB4-E77742D54260"), () => localizer.Translate("orderRemoveExport"), false);
    }
}
