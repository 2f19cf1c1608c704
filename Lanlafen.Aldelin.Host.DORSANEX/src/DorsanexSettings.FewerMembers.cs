/*
 * Declares the host's settings and creates each one in the constructor by asking the settings
 * service for it under a fixed Guid, together with a display-text function over the localizer and
 * a default value. Numeric settings get an integer validation rule with a lower bound, and folder
 * settings get a path rule, both built from the injected rule factory. Integration and indicator
 * settings arrive already built, while system and audit settings are constructed here from the
 * same services. One boolean setting that is not exposed is read only to pick the default of the
 * overproduction prohibition, so it is fetched first.
 */
using System;
using System.IO;
using DORSANEX.Core.Configuration;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;
using ILocalizationService = DORSANEX.Core.Localization.ILocalizationService;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Every property is get-only and set once in the constructor; the injected services are used
  /// only inside the constructor and are not kept as fields.
  /// </summary>
  public class DorsanexSettings : IRootSettingConfig
  {
    /// <summary>
    /// Integration and Indicators are passed in already constructed, unlike SystemSettings and
    /// AuditSettings, which the constructor builds from its own arguments.
    /// </summary>
    public IntegrationSettings Integration { get; }
    public IndicatorsSettings Indicators { get; }
    public IBooleanSetting DowntimeReasonFiltration { get; }
    public IBooleanSetting OvertimeReasonFiltration { get; }
    public IBooleanSetting OperationRunSuspendReasonFiltration { get; }
    public IBooleanSetting UnderproductionReasonFiltration { get; }
    public IStringSetting VibrationDataFolder { get; }
    public IStringSetting MediaFileFolder { get; }
    public IBooleanSetting OvertimeByOperator { get; }
    public INumberSetting OvertimePercent { get; }
    public INumberSetting OvertimeDuration { get; }
    public IEnumSetting<OvertimeConditionType> OvertimeCondition { get; }
    public IBooleanSetting AllowOutputInOperator { get; }
    public IBooleanSetting AllowUnknownOutput { get; }
    public IBooleanSetting RequireCommentForAcceptedOutput { get; }
    public IBooleanSetting RequireCommentForUnknownOutput { get; }
    public IBooleanSetting RequireCommentForRejectedOutput { get; }
    public IBooleanSetting RequireReasonWithUnderproduction { get; }
    public IEnumSetting<JobOverproductionProhibitionType> OverproductionProhibition { get; }
    public IBooleanSetting UseComponentConsumption { get; }
    public IBooleanSetting OperatorMustSplitJobOvertime { get; }
    public INumberSetting OperatorJobsLoadPeriodHoursBefore { get; }
    public INumberSetting OperatorJobsLoadPeriodHoursAfter { get; }
    public INumberSetting JobsLoadPeriodHoursForForeman { get; }
    public INumberSetting JobsLoadPeriodHoursForMaintenance { get; }
    public INumberSetting OperatorAllowClassificationOfDowntimeByPeriod { get; }
    public INumberSetting ForemanAllowClassificationOfDowntimeByPeriod { get; }
    public IBooleanSetting ShowSkippedJobsInOperator { get; }
    public IBooleanSetting OperatorMustOpenPersonalShift { get; }
    public IBooleanSetting OperatorCanMoveJobs { get; }
    public IBooleanSetting ShowOperatorDowntimesCountInBottomPanel { get; }
    public AuditSettings AuditSettings { get; }
    public SystemSettings SystemSettings { get; }
    public IBooleanSetting UseScheduleForCalculateJobDuration { get; }
    public INumberSetting ReportCommandTimeout { get; }

    /// <summary>
    /// Order matters where a value is read later: the unexposed boolean must be fetched before
    /// OverproductionProhibition, and OvertimeByOperator must be assigned before
    /// OperatorMustSplitJobOvertime.
    /// </summary>
    public DorsanexSettings(
      ISettingsService settingsService,
      IntegrationSettings integrationSettings,
      IndicatorsSettings indicatorsSettings,
      SettingValidationRuleFactory settingValidationRuleFactory,
      ILocalizationService<LocalizationResources> localizer,
      IServiceFolderProvider serviceFolderProvider)
    {
      // This boolean is not exposed as a property; its current Value is read once below to choose
      // the default of OverproductionProhibition, so it has to be fetched before that assignment.
      IBooleanSetting prohibitOverproductionSetting = settingsService.GetOrCreateSetting(new Guid("5F02810F-226B-4CA7-AE32-6E1DB9F39BD6"), (Func<string>) (() => ""), false);
      Integration = integrationSettings;
      Indicators = indicatorsSettings;
      // Display texts are wrapped in lambdas, so Translate runs only when the settings service
      // invokes the function, not on this line.
      OvertimeByOperator = settingsService.GetOrCreateSetting(new Guid("2651CEBB-512E-4DC8-A9D5-E103CE625881"), (Func<string>) (() => localizer.Translate("overtimeByOperator")), false);
      // Default 10 with an integer rule whose lower bound is 0; OvertimeDuration on the next line
      // follows the same pattern with default 60.
      OvertimePercent = settingsService.GetOrCreateSetting(new Guid("3085EE90-F836-40E7-A07D-93FA573EDCED"), (Func<string>) (() => localizer.Translate("overtimePercent")), 10L).WithValidation(settingValidationRuleFactory.Integer(new Func<string, string>(localizer.Translate)).WithMinimalValue(0L));
      OvertimeDuration = settingsService.GetOrCreateSetting(new Guid("75B1BA2B-A7F6-4466-8E59-8470F411AD2A"), (Func<string>) (() => localizer.Translate("overtimeDuration")), 60L).WithValidation(settingValidationRuleFactory.Integer(new Func<string, string>(localizer.Translate)).WithMinimalValue(0L));
      // Enum-valued setting whose default is OvertimeConditionType.Any.
      OvertimeCondition = settingsService.GetOrCreateSetting(new Guid("07A11BFB-55A3-4F4F-9875-B76A9F0D459E"), (Func<string>) (() => localizer.Translate("overtimeCondition")), OvertimeConditionType.Any);
      // OvertimeByOperator is passed as the parent setting, so it must already be assigned above;
      // for a setting whose DependsOn is a boolean, HostSettingsService.Save stores the default
      // instead of the submitted value when the parent is submitted as false in the same batch.
      OperatorMustSplitJobOvertime = settingsService.GetOrCreateSetting(new Guid("F9C87EB3-4836-4912-BD9B-7E89872DF01A"), (Func<string>) (() => localizer.Translate("operatorMustSplitJobOvertime")), false, OvertimeByOperator);
      // The default is a subfolder of the service folder joined by Path.Combine: a service folder
      // Svc gives Svc joined with VibrationRawData. MediaFileFolder on the next line builds a
      // Media subfolder the same way, and both use the Path rule.
      VibrationDataFolder = settingsService.GetOrCreateSetting(new Guid("9CFA7AD3-173B-4B02-BCA1-7132A4E07A99"), (Func<string>) (() => localizer.Translate("vibrationDataFolder")), Path.Combine(serviceFolderProvider.Folder, "VibrationRawData")).WithValidation(settingValidationRuleFactory.Path);
      MediaFileFolder = settingsService.GetOrCreateSetting(new Guid("E3B1040F-3AA5-4121-AFEA-D05F83295BA2"), (Func<string>) (() => localizer.Translate("mediaFilesFolderLabel")), Path.Combine(serviceFolderProvider.Folder, "Media")).WithValidation(settingValidationRuleFactory.Path);
      // SystemSettings creates its own settings through the same service, rule factory and
      // localizer; AuditSettings further down is built the same way.
      SystemSettings = new SystemSettings(settingsService, settingValidationRuleFactory, localizer);
      // Defaults to true, as do AllowOutputInOperator and ShowSkippedJobsInOperator; every other
      // boolean flag in this constructor defaults to false.
      UseScheduleForCalculateJobDuration = settingsService.GetOrCreateSetting(new Guid("6C605544-0831-47BF-B1CB-CB87CEB82321"), (Func<string>) (() => localizer.Translate("useScheduleForCalculateJobDuration")), true);
      AllowOutputInOperator = settingsService.GetOrCreateSetting(new Guid("165BC07C-1F0F-4F31-9BFC-237793016389"), (Func<string>) (() => localizer.Translate("allowOutputInOperator")), true);
      AllowUnknownOutput = settingsService.GetOrCreateSetting(new Guid("D878D260-5241-45CB-A57A-CFEC68DCEF97"), (Func<string>) (() => localizer.Translate("allowUnknownOutput")), false);
      RequireCommentForAcceptedOutput = settingsService.GetOrCreateSetting(new Guid("7488B7C9-0255-4B75-8754-AE4A4C6E2E8B"), (Func<string>) (() => localizer.Translate("requireCommentForAcceptedOutput")), false);
      RequireCommentForUnknownOutput = settingsService.GetOrCreateSetting(new Guid("0DEAC740-930A-4200-932F-29A3327F06B5"), (Func<string>) (() => localizer.Translate("requireCommentForUnknownOutput")), false);
      RequireCommentForRejectedOutput = settingsService.GetOrCreateSetting(new Guid("E04C4D4A-3498-4C56-AEAE-F399741D6A18"), (Func<string>) (() => localizer.Translate("requireCommentForRejectedOutput")), false);
      RequireReasonWithUnderproduction = settingsService.GetOrCreateSetting(new Guid("31024A80-34DD-4981-91FB-8F9974003C9D"), (Func<string>) (() => localizer.Translate("requireReasonWithUnderproduction")), false);
      // The default is derived from the unexposed boolean fetched first: true gives
      // OnlyOperatorSetting and false gives NotProhibited.
      OverproductionProhibition = settingsService.GetOrCreateSetting(new Guid("4737DF48-3686-4080-AAFF-BBCBF5AA7909"), (Func<string>) (() => localizer.Translate("prohibitOverproduction")), prohibitOverproductionSetting.Value ? JobOverproductionProhibitionType.OnlyOperatorSetting : JobOverproductionProhibitionType.NotProhibited);
      // Job-loading hour counts default to 12 and must be at least 1, so unlike the overtime
      // numbers, 0 is rejected; the foreman, maintenance and downtime-classification periods below
      // repeat this rule.
      OperatorJobsLoadPeriodHoursBefore = settingsService.GetOrCreateSetting(new Guid("C7120606-0817-4E0C-95B7-2D753DFBE27E"), (Func<string>) (() => localizer.Translate("jobsLoadPeriodBefore")), 12L).WithValidation(settingValidationRuleFactory.Integer(new Func<string, string>(localizer.Translate)).WithMinimalValue(1L));
      OperatorJobsLoadPeriodHoursAfter = settingsService.GetOrCreateSetting(new Guid("483B3AFB-3EF8-41AF-875D-41D04657A8B8"), (Func<string>) (() => localizer.Translate("jobsLoadPeriodAfter")), 12L).WithValidation(settingValidationRuleFactory.Integer(new Func<string, string>(localizer.Translate)).WithMinimalValue(1L));
      ShowSkippedJobsInOperator = settingsService.GetOrCreateSetting(new Guid("9CC9308B-D832-495F-91F1-8C85B1B4FA64"), (Func<string>) (() => localizer.Translate("showSkippedJobsInOperator")), true);
      OperatorMustOpenPersonalShift = settingsService.GetOrCreateSetting(new Guid("04DAB956-2214-4100-A7ED-DBFD0DC11E94"), (Func<string>) (() => localizer.Translate("operatorMustOpenPersonalShift")), false);
      OperatorCanMoveJobs = settingsService.GetOrCreateSetting(new Guid("345FBE7F-D9FE-4A14-A09A-226DEFADFABF"), (Func<string>) (() => localizer.Translate("operatorCanMoveJobs")), false);
      UseComponentConsumption = settingsService.GetOrCreateSetting(new Guid("EC07F268-15CB-4882-8D6D-8019E21F9D98"), (Func<string>) (() => localizer.Translate("useComponentConsumption")), false);
      ShowOperatorDowntimesCountInBottomPanel = settingsService.GetOrCreateSetting(new Guid("1DD05E29-437F-4F1A-82A1-AC1989D19192"), (Func<string>) (() => localizer.Translate("showOperatorDowntimesCountInBottomPanel")), false);
      DowntimeReasonFiltration = settingsService.GetOrCreateSetting(new Guid("EBD212D7-37AC-47EA-ABC6-E23E9F1899E3"), (Func<string>) (() => localizer.Translate("downtimeReasonFiltration")), false);
      OvertimeReasonFiltration = settingsService.GetOrCreateSetting(new Guid("41532684-6F29-4BF1-909A-B082C1AD05D9"), (Func<string>) (() => localizer.Translate("overtimeReasonFiltration")), false);
      OperationRunSuspendReasonFiltration = settingsService.GetOrCreateSetting(new Guid("4A8188DC-5D93-4101-A9FC-3099727D7EA2"), (Func<string>) (() => localizer.Translate("operationRunSuspendReasonFiltration")), false);
      UnderproductionReasonFiltration = settingsService.GetOrCreateSetting(new Guid("DD0D48DB-BD84-489F-81EE-4841F84C14CD"), (Func<string>) (() => localizer.Translate("underproductionReasonFiltration")), false);
      JobsLoadPeriodHoursForForeman = settingsService.GetOrCreateSetting(new Guid("80D6C491-2B0A-4F54-8929-DE11FC0B0957"), (Func<string>) (() => localizer.Translate("jobsLoadPeriodHoursForForeman")), 12L).WithValidation(settingValidationRuleFactory.Integer(new Func<string, string>(localizer.Translate)).WithMinimalValue(1L));
      JobsLoadPeriodHoursForMaintenance = settingsService.GetOrCreateSetting(new Guid("BB896220-399D-4BD5-8FDA-2A53D86831B9"), (Func<string>) (() => localizer.Translate("maintenanceJobsLoadPeriodDescription")), 12L).WithValidation(settingValidationRuleFactory.Integer(new Func<string, string>(localizer.Translate)).WithMinimalValue(1L));
      // This setting and the foreman variant share the translation key
      // allowClassificationOfDowntimeByPeriod, so they show the same text and differ only by Guid
      // and property.
      OperatorAllowClassificationOfDowntimeByPeriod = settingsService.GetOrCreateSetting(new Guid("952FB5F3-8D51-4986-8304-061A5F28FAE6"), (Func<string>) (() => localizer.Translate("allowClassificationOfDowntimeByPeriod")), 12L).WithValidation(settingValidationRuleFactory.Integer(new Func<string, string>(localizer.Translate)).WithMinimalValue(1L));
      ForemanAllowClassificationOfDowntimeByPeriod = settingsService.GetOrCreateSetting(new Guid("5EF4D66E-7391-47F6-9482-738872145BEB"), (Func<string>) (() => localizer.Translate("allowClassificationOfDowntimeByPeriod")), 12L).WithValidation(settingValidationRuleFactory.Integer(new Func<string, string>(localizer.Translate)).WithMinimalValue(1L));
      AuditSettings = new AuditSettings(settingsService, settingValidationRuleFactory, localizer);
      // Default 30; the chained minimal and maximal rules accept integers from 0 to 65535.
      ReportCommandTimeout = settingsService.GetOrCreateSetting(new Guid("F7B2FE2E-27BB-411E-B2E9-38B03A92896A"), (Func<string>) (() => localizer.Translate("reportCommandTimeoutFullDescription")), 30L).WithValidation(settingValidationRuleFactory.Integer(new Func<string, string>(localizer.Translate)).WithMinimalValue(0L).WithMaximalValue(65535L));
    }
  }
}
