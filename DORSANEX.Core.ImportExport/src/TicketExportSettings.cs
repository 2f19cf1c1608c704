/*
 * Holds the ticket export switches for nine ticket events, a target folder and the nested RabbitMQ
 * publish settings. Each switch is a boolean setting fetched or created under its own fixed GUID
 * with a translated label, and every one defaults to false. The label keys follow a
 * "ticket...Export" pattern.
 */
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;
using System;

namespace DORSANEX.Core.ImportExport;

public class TicketExportSettings
{
    public IStringSetting Folder { get; }
    public TicketExportRabbitMQSettings RabbitMQ { get; }
    public IBooleanSetting Create { get; }
    public IBooleanSetting Start { get; }
    public IBooleanSetting Complete { get; }
    public IBooleanSetting Cancel { get; }
    public IBooleanSetting Assign { get; }
    public IBooleanSetting AssignAccept { get; }
    public IBooleanSetting AssignRefuse { get; }
    public IBooleanSetting CompleteAccept { get; }
    public IBooleanSetting CompleteRefuse { get; }
    
    public TicketExportSettings(ISettingsService settingsService, SettingValidationRuleFactory settingValidationRuleFactory, ILocalizationService localizer)
    {
        // The folder defaults to an empty string rather than a path, and the factory's Path rule
        // is attached through WithValidation.
        Folder = settingsService.GetOrCreateSetting(
            new Guid("F336C1A9-DCCE-464D-A47D-4ACBF9E7A28F"), 
            () => localizer.Translate("fileSystemPath"),
            string.Empty)
            .WithValidation(settingValidationRuleFactory.Path);
        
        // The RabbitMQ group gets the same settings service, rule factory and localizer, so its
        // settings sit in the same service as the switches here.
        RabbitMQ = new TicketExportRabbitMQSettings(settingsService, settingValidationRuleFactory, localizer);
        
        Create = settingsService.GetOrCreateSetting(
            new Guid("FACC6D69-E5FC-4C4A-984D-CB81374740AA"), 
            () => localizer.Translate("ticketCreateExport"),
            false);

        Start = settingsService.GetOrCreateSetting(
            new Guid("0104BA2A-2F15-4FED-ADC1-005428B6CD2A"), 
            () => localizer.Translate("ticketStartExport"),
            false);

        Complete = settingsService.GetOrCreateSetting(
            new Guid("78D6EF3D-BEC0-4738-B91B-EF3AFB32396A"), 
            () => localizer.Translate("ticketCompleteExport"),
            false);

        Cancel = settingsService.GetOrCreateSetting(
            new Guid("C2E285B2-D15B-462F-9FCC-93E9D19E8FCD"), 
            () => localizer.Translate("ticketCancelExport"),
            false);

        // Assign, AssignAccept and AssignRefuse are three separate settings, so each assignment
        // step can be switched on or off by itself.
        Assign = settingsService.GetOrCreateSetting(
            new Guid("89D0FC0C-A00B-4B45-B3A4-DBA708255C1D"), 
            () => localizer.Translate("ticketAssignExport"),
            false);

        AssignAccept = settingsService.GetOrCreateSetting(
            new Guid("1089F410-B7DF-4201-904C-1F11AD26B0A0"), 
            () => localizer.Translate("ticketAssignAcceptExport"),
            false);

        AssignRefuse = settingsService.GetOrCreateSetting(
            new Guid("D1570881-F31F-4C4F-ACDF-3AE1AD44D7CC"), 
            () => localizer.Translate("ticketAssignRefuseExport"),
            false);

        // CompleteAccept and CompleteRefuse likewise stand apart from Complete, each with its own
        // GUID and label key.
        CompleteAccept = settingsService.GetOrCreateSetting(
            new Guid("B9096BD2-0FA0-400A-9FE6-47AF14581267"), 
            () => localizer.Translate("ticketCompleteAcceptExport"),
            false);

        CompleteRefuse = settingsService.GetOrCreateSetting(
            new Guid("C9B9E6B4-2DC1-4B76-964D-EFFC4CD2549B"), 
            () => localizer.Translate("ticketCompleteRefuseExport"),
            false);
    }
}
