/*
 * Builds the host's root settings object. One constructor fetches every setting from the settings
 * service by a fixed key, giving it a translated label delegate and a typed default, and exposes
 * each one as a get-only property. Numeric and path settings get validation rules chained on when
 * they are fetched. The integration and indicator groups arrive already built, while the system
 * and audit groups are built here from the same service, rule factory and localizer. Order matters
 * wherever one setting feeds another.
 */
using System;
using System.IO;
using System.Linq;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using DORSANEX.Core.Settings.Model;

#nullable enable

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Every property is get-only and assigned once in the constructor, so consumers hold the
    /// setting objects themselves rather than snapshots of their values. The type of each setting
    /// follows from the type of the default passed to GetOrCreateSetting: a bool default gives
    /// IBooleanSetting, an int gives INumberSetting, a string gives IStringSetting, and an enum
    /// gives IEnumSetting of that enum.
    /// </summary>
    public class DorsanexSettings : IRootSettingConfig
    {
        /// <summary>
        /// Injected groups are stored as given; this class does not create or validate their
        /// settings.
        /// </summary>
        public IntegrationSettings Integration { get; }
        public IndicatorsSettings Indicators { get; }

        public IBooleanSetting DowntimeReasonFiltration { get; }
        public IBooleanSetting OvertimeReasonFiltration { get; }
        public IBooleanSetting OperationRunSuspendReasonFiltration { get; }
        public IBooleanSetting UnderproductionReasonFiltration { get; }
        /// <summary>
        /// Both folder settings take their defaults from the service folder provider and are
        /// checked by the path rule from the validation factory.
        /// </summary>
        public IStringSetting VibrationDataFolder { get; }
        public IStringSetting MediaFileFolder { get; }
        public IBooleanSetting OvertimeByOperator { get; }
        /// <summary>
        /// Validated as an integer no lower than 0, with a default of 10.
        /// </summary>
        public INumberSetting OvertimePercent { get; }
        public INumberSetting OvertimeDuration { get; }
        /// <summary>
        /// The enum settings below take their allowed values from the enum type and have no
        /// validation rule attached here.
        /// </summary>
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
        /// <summary>
        /// The load-period and classification-period settings share one rule: an integer of at
        /// least 1, with a default of 12.
        /// </summary>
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
        public IBooleanSetting ShowOperatorWorkCentersInBottomPanel { get; }
        public IBooleanSetting ShowOperatorShiftDailyPlanInBottomPanel { get; }
        public IBooleanSetting ShowOperatorAllJobsInBottomPanel { get; }
        public IBooleanSetting ShowOperatorActiveJobsInBottomPanel { get; }
        public IBooleanSetting ShowOperatorTicketsInBottomPanel { get; }
        public IBooleanSetting ShowOperatorDowntimesInBottomPanel { get; }
        public IBooleanSetting ShowOperatorIndicatorsInBottomPanel { get; }
        public IBooleanSetting ShowForemanWorkCentersInBottomPanel { get; }
        public IBooleanSetting ShowForemanOperatorsInBottomPanel { get; }
        public IBooleanSetting ShowForemanJobsInBottomPanel { get; }
        public IBooleanSetting ShowForemanTicketsInBottomPanel { get; }
        public IBooleanSetting ShowForemanDowntimesInBottomPanel { get; }
        public IBooleanSetting ShowForemanRequestsInBottomPanel { get; }
        public IBooleanSetting ShowMaintenanceJobsInBottomPanel { get; }
        public IBooleanSetting ShowMaintenanceTicketsInBottomPanel { get; }
        /// <summary>
        /// The three default-tab settings are separate from the show flags above, and nothing in
        /// this class checks that the chosen default tab is one whose show flag is on.
        /// </summary>
        public IEnumSetting<OperatorBottomPanelTab> OperatorDefaultBottomPanelTab { get; }
        public IEnumSetting<ForemanBottomPanelTab> ForemanDefaultBottomPanelTab { get; }
        public IEnumSetting<MaintenanceBottomPanelTab> MaintenanceDefaultBottomPanelTab { get; }
        public AuditSettings AuditSettings { get; }
        public SystemSettings SystemSettings { get; }
        public IBooleanSetting UseScheduleForCalculateJobDuration { get; }
        /// <summary>
        /// Limited to the range 0 through ushort.MaxValue (65535), with a default of 30.
        /// </summary>
        public INumberSetting ReportCommandTimeout { get; }

        /// <summary>
        /// All six dependencies are used only during construction. Only the two injected groups are
        /// kept, and the localizer survives only inside the label and validation delegates that
        /// capture it.
        /// </summary>
        public DorsanexSettings(
            ISettingsService settingsService,
            IntegrationSettings integrationSettings,
            IndicatorsSettings indicatorsSettings,
            SettingValidationRuleFactory settingValidationRuleFactory,
            ILocalizationService<LocalizationResources> localizer,
            global::DORSANEX.Core.Configuration.IServiceFolderProvider serviceFolderProvider)
        {
            // This flag is kept only in a local and never exposed as a property. Its value is read
            // below to pick the overproduction default, so this call must stay before that one.
            var activateReasonJustification = settingsService.GetOrCreateSetting(Guid.Parse("5F02810F-226B-4CA7-AE32-6E1DB9F39BD6"), () => "", false);
            Integration = integrationSettings;
            Indicators = indicatorsSettings;
            // The label is passed as a lambda, so Translate runs only when the delegate is
            // invoked, not when this line executes.
            OvertimeByOperator = settingsService.GetOrCreateSetting(Guid.Parse("2651CEBB-512E-4DC8-A9D5-E103CE625881"), () => localizer.Translate("overtimeByOperator"), false);
            // WithValidation returns the setting that is stored in the property, so the integer
            // and minimum rules are attached before any consumer can read OvertimePercent.
            OvertimePercent = settingsService.GetOrCreateSetting(Guid.Parse("3085EE90-F836-40E7-A07D-93FA573EDCED"), () => localizer.Translate("overtimePercent"), 10).WithValidation(
                settingValidationRuleFactory
                    .Integer(localizer.Translate)
                    .WithMinimalValue(0));

            // Same rule as OvertimePercent: an integer of at least 0, here with a default of 60.
            OvertimeDuration = settingsService.GetOrCreateSetting(Guid.Parse("75B1BA2B-A7F6-4466-8E59-8470F411AD2A"), () => localizer.Translate("overtimeDuration"), 60).WithValidation(
                settingValidationRuleFactory
                    .Integer(localizer.Translate)
                    .WithMinimalValue(0));

            OvertimeCondition = settingsService.GetOrCreateSetting(Guid.Parse("07A11BFB-55A3-4F4F-9875-B76A9F0D459E"), () => localizer.Translate("overtimeCondition"), OvertimeConditionType.Any);
            // OvertimeByOperator is passed as an extra argument, so it must already be assigned.
            // If this line moved above the OvertimeByOperator assignment, the property would still
            // hold null when passed.
            OperatorMustSplitJobOvertime = settingsService.GetOrCreateSetting(Guid.Parse("F9C87EB3-4836-4912-BD9B-7E89872DF01A"), () => localizer.Translate("operatorMustSplitJobOvertime"), false, OvertimeByOperator);
            // Path.Combine appends the subfolder to the provider's folder. For example, a provider
            // folder of C:\Svc gives a default of C:\Svc\VibrationRawData. The provider's folder
            // is read once, here, when the default is built.
            VibrationDataFolder = settingsService.GetOrCreateSetting(Guid.Parse("9CFA7AD3-173B-4B02-BCA1-7132A4E07A99"), () => localizer.Translate("vibrationDataFolder"), Path.Combine(serviceFolderProvider.Folder, "VibrationRawData"))
                .WithValidation(settingValidationRuleFactory.Path);

            // Default built the same way with a Media subfolder; the label key differs from the
            // property name.
            MediaFileFolder = settingsService.GetOrCreateSetting(Guid.Parse("E3B1040F-3AA5-4121-AFEA-D05F83295BA2"), () => localizer.Translate("mediaFilesFolderLabel"), Path.Combine(serviceFolderProvider.Folder, "Media"))
                .WithValidation(settingValidationRuleFactory.Path);

            // Unlike Integration and Indicators, this group is constructed here, sharing the same
            // service, rule factory and localizer as the settings in this class.
            SystemSettings = new SystemSettings(settingsService, settingValidationRuleFactory, localizer);
            UseScheduleForCalculateJobDuration = settingsService.GetOrCreateSetting(Guid.Parse("6C605544-0831-47BF-B1CB-CB87CEB82321"), () => localizer.Translate("useScheduleForCalculateJobDuration"), true);
            AllowOutputInOperator = settingsService.GetOrCreateSetting(Guid.Parse("165BC07C-1F0F-4F31-9BFC-237793016389"), () => localizer.Translate("allowOutputInOperator"), true);
            AllowUnknownOutput = settingsService.GetOrCreateSetting(Guid.Parse("D878D260-5241-45CB-A57A-CFEC68DCEF97"), () => localizer.Translate("allowUnknownOutput"), false);
            RequireCommentForAcceptedOutput = settingsService.GetOrCreateSetting(Guid.Parse("7488B7C9-0255-4B75-8754-AE4A4C6E2E8B"), () => localizer.Translate("requireCommentForAcceptedOutput"), false);
            RequireCommentForUnknownOutput = settingsService.GetOrCreateSetting(Guid.Parse("0DEAC740-930A-4200-932F-29A3327F06B5"), () => localizer.Translate("requireCommentForUnknownOutput"), false);
            RequireCommentForRejectedOutput = settingsService.GetOrCreateSetting(Guid.Parse("E04C4D4A-3498-4C56-AEAE-F399741D6A18"), () => localizer.Translate("requireCommentForRejectedOutput"), false);
            RequireReasonWithUnderproduction = settingsService.GetOrCreateSetting(Guid.Parse("31024A80-34DD-4981-91FB-8F9974003C9D"), () => localizer.Translate("requireReasonWithUnderproduction"), false);
            // The default comes from the flag read above: true gives IncludeRejectedOutput, false gives
            // NoProhibition. Changing that flag later does not change the default already passed here.
            OverproductionProhibition = settingsService.GetOrCreateSetting(
                Guid.Parse("4737DF48-3686-4080-AAFF-BBCBF5AA7909"),
                () => localizer.Translate("prohibitOverproduction"),
                activateReasonJustification.Value ? JobOverproductionProhibitionType.IncludeRejectedOutput : JobOverproductionProhibitionType.NoProhibition);

            // Minimum 1 means a stored 0 or a negative number fails the integer rule; 12 is
            // accepted by default.
            OperatorJobsLoadPeriodHoursBefore = settingsService.GetOrCreateSetting(Guid.Parse("C7120606-0817-4E0C-95B7-2D753DFBE27E"), () => localizer.Translate("jobsLoadPeriodBefore"), 12)
                .WithValidation(
                    settingValidationRuleFactory
                        .Integer(localizer.Translate)
                        .WithMinimalValue(1));

            // Independent of the "before" period, so the two sides of the load window can be set
            // to different values.
            OperatorJobsLoadPeriodHoursAfter = settingsService.GetOrCreateSetting(Guid.Parse("483B3AFB-3EF8-41AF-875D-41D04657A8B8"), () => localizer.Translate("jobsLoadPeriodAfter"), 12)
                .WithValidation(
                    settingValidationRuleFactory
                        .Integer(localizer.Translate)
                        .WithMinimalValue(1));

            ShowSkippedJobsInOperator = settingsService.GetOrCreateSetting(Guid.Parse("9CC9308B-D832-495F-91F1-8C85B1B4FA64"), () => localizer.Translate("showSkippedJobsInOperator"), true);
            OperatorMustOpenPersonalShift = settingsService.GetOrCreateSetting(Guid.Parse("04DAB956-2214-4100-A7ED-DBFD0DC11E94"), () => localizer.Translate("operatorMustOpenPersonalShift"), false);
            OperatorCanMoveJobs = settingsService.GetOrCreateSetting(Guid.Parse("345FBE7F-D9FE-4A14-A09A-226DEFADFABF"), () => localizer.Translate("operatorCanMoveJobs"), false);
            UseComponentConsumption = settingsService.GetOrCreateSetting(Guid.Parse("EC07F268-15CB-4882-8D6D-8019E21F9D98"), () => localizer.Translate("useComponentConsumption"), false);
            ShowOperatorDowntimesCountInBottomPanel = settingsService.GetOrCreateSetting(Guid.Parse("1DD05E29-437F-4F1A-82A1-AC1989D19192"), () => localizer.Translate("showOperatorDowntimesCountInBottomPanel"), false);

            // From here on, the keys come from SettingsEnum members instead of parsed Guid
            // literals, which selects a different GetOrCreateSetting overload. The defaults are
            // still typed bools.
            ShowOperatorWorkCentersInBottomPanel = settingsService.GetOrCreateSetting(SettingsEnum.ShowOperatorWorkCentersInBottomPanel, () => localizer.Translate("showOperatorWorkCentersInBottomPanel"), true);
            ShowOperatorShiftDailyPlanInBottomPanel = settingsService.GetOrCreateSetting(SettingsEnum.ShowOperatorShiftDailyPlanInBottomPanel, () => localizer.Translate("showOperatorShiftDailyPlanInBottomPanel"), true);
            ShowOperatorAllJobsInBottomPanel = settingsService.GetOrCreateSetting(SettingsEnum.ShowOperatorAllJobsInBottomPanel, () => localizer.Translate("showOperatorAllJobsInBottomPanel"), true);
            ShowOperatorActiveJobsInBottomPanel = settingsService.GetOrCreateSetting(SettingsEnum.ShowOperatorActiveJobsInBottomPanel, () => localizer.Translate("showOperatorActiveJobsInBottomPanel"), true);
            ShowOperatorTicketsInBottomPanel = settingsService.GetOrCreateSetting(SettingsEnum.ShowOperatorTicketsInBottomPanel, () => localizer.Translate("showOperatorTicketsInBottomPanel"), true);
            ShowOperatorDowntimesInBottomPanel = settingsService.GetOrCreateSetting(SettingsEnum.ShowOperatorDowntimesInBottomPanel, () => localizer.Translate("showOperatorDowntimesInBottomPanel"), true);
            ShowOperatorIndicatorsInBottomPanel = settingsService.GetOrCreateSetting(SettingsEnum.ShowOperatorIndicatorsInBottomPanel, () => localizer.Translate("showOperatorIndicatorsInBottomPanel"), true);

            // Foreman panel flags, each keyed by its own SettingsEnum member and defaulting to
            // true.
            ShowForemanWorkCentersInBottomPanel = settingsService.GetOrCreateSetting(SettingsEnum.ShowForemanWorkCentersInBottomPanel, () => localizer.Translate("showForemanWorkCentersInBottomPanel"), true);
            ShowForemanOperatorsInBottomPanel = settingsService.GetOrCreateSetting(SettingsEnum.ShowForemanOperatorsInBottomPanel, () => localizer.Translate("showForemanOperatorsInBottomPanel"), true);
            ShowForemanJobsInBottomPanel = settingsService.GetOrCreateSetting(SettingsEnum.ShowForemanJobsInBottomPanel, () => localizer.Translate("showForemanJobsInBottomPanel"), true);
            ShowForemanTicketsInBottomPanel = settingsService.GetOrCreateSetting(SettingsEnum.ShowForemanTicketsInBottomPanel, () => localizer.Translate("showForemanTicketsInBottomPanel"), true);
            ShowForemanDowntimesInBottomPanel = settingsService.GetOrCreateSetting(SettingsEnum.ShowForemanDowntimesInBottomPanel, () => localizer.Translate("showForemanDowntimesInBottomPanel"), true);
            ShowForemanRequestsInBottomPanel = settingsService.GetOrCreateSetting(SettingsEnum.ShowForemanRequestsInBottomPanel, () => localizer.Translate("showForemanRequestsInBottomPanel"), true);

            // Maintenance has only two panel flags, both defaulting to true.
            ShowMaintenanceJobsInBottomPanel = settingsService.GetOrCreateSetting(SettingsEnum.ShowMaintenanceJobsInBottomPanel, () => localizer.Translate("showMaintenanceJobsInBottomPanel"), true);
            ShowMaintenanceTicketsInBottomPanel = settingsService.GetOrCreateSetting(SettingsEnum.ShowMaintenanceTicketsInBottomPanel, () => localizer.Translate("showMaintenanceTicketsInBottomPanel"), true);

            // All three default-tab settings use the same label key, selectStartTab; only their
            // SettingsEnum keys keep them apart. The operator default is AllJobs.
            OperatorDefaultBottomPanelTab = settingsService.GetOrCreateSetting(
                SettingsEnum.OperatorDefaultBottomPanelTab,
                () => localizer.Translate("selectStartTab"),
                OperatorBottomPanelTab.AllJobs);

            // The foreman default is WorkCenters, which matches a foreman show flag that defaults
            // to true.
            ForemanDefaultBottomPanelTab = settingsService.GetOrCreateSetting(
                SettingsEnum.ForemanDefaultBottomPanelTab,
                () => localizer.Translate("selectStartTab"),
                ForemanBottomPanelTab.WorkCenters);

            // The maintenance default is Jobs, which matches ShowMaintenanceJobsInBottomPanel.
            MaintenanceDefaultBottomPanelTab = settingsService.GetOrCreateSetting(
                SettingsEnum.MaintenanceDefaultBottomPanelTab,
                () => localizer.Translate("selectStartTab"),
                MaintenanceBottomPanelTab.Jobs);

            // The four reason-filtration flags all default to false and have no validation, since
            // a boolean needs no range rule.
            DowntimeReasonFiltration = settingsService.GetOrCreateSetting(Guid.Parse("EBD212D7-37AC-47EA-ABC6-E23E9F1899E3"), () => localizer.Translate("downtimeReasonFiltration"), false);
            OvertimeReasonFiltration = settingsService.GetOrCreateSetting(Guid.Parse("41532684-6F29-4BF1-909A-B082C1AD05D9"), () => localizer.Translate("overtimeReasonFiltration"), false);
            OperationRunSuspendReasonFiltration = settingsService.GetOrCreateSetting(Guid.Parse("4A8188DC-5D93-4101-A9FC-3099727D7EA2"), () => localizer.Translate("operationRunSuspendReasonFiltration"), false);
            UnderproductionReasonFiltration = settingsService.GetOrCreateSetting(Guid.Parse("DD0D48DB-BD84-489F-81EE-4841F84C14CD"), () => localizer.Translate("underproductionReasonFiltration"), false);

            // The label key here matches the property name, unlike the maintenance period below,
            // which uses a description key.
            JobsLoadPeriodHoursForForeman = settingsService.GetOrCreateSetting(Guid.Parse("80D6C491-2B0A-4F54-8929-DE11FC0B0957"), () => localizer.Translate("jobsLoadPeriodHoursForForeman"), 12)
                .WithValidation(
                    settingValidationRuleFactory
                        .Integer(localizer.Translate)
                        .WithMinimalValue(1));

            JobsLoadPeriodHoursForMaintenance = settingsService.GetOrCreateSetting(Guid.Parse("BB896220-399D-4BD5-8FDA-2A53D86831B9"), () => localizer.Translate("maintenanceJobsLoadPeriodDescription"), 12)
                .WithValidation(
                    settingValidationRuleFactory
                        .Integer(localizer.Translate)
                        .WithMinimalValue(1));

            // The operator and foreman classification periods share the label key
            // allowClassificationOfDowntimeByPeriod. Their different Guids keep them as two
            // separate stored settings with separate values.
            OperatorAllowClassificationOfDowntimeByPeriod = settingsService.GetOrCreateSetting(Guid.Parse("952FB5F3-8D51-4986-8304-061A5F28FAE6"), () => localizer.Translate("allowClassificationOfDowntimeByPeriod"), 12)
                .WithValidation(
                    settingValidationRuleFactory
                        .Integer(localizer.Translate)
                        .WithMinimalValue(1));

            ForemanAllowClassificationOfDowntimeByPeriod = settingsService.GetOrCreateSetting(Guid.Parse("5EF4D66E-7391-47F6-9482-738872145BEB"), () => localizer.Translate("allowClassificationOfDowntimeByPeriod"), 12)
                .WithValidation(
                    settingValidationRuleFactory
                        .Integer(localizer.Translate)
                        .WithMinimalValue(1));

            // Built after every other setting, with the same three dependencies as SystemSettings.
            // It does not depend on any setting created in this class.
            AuditSettings = new AuditSettings(settingsService, settingValidationRuleFactory, localizer);

            // Chained bounds: for example, 70000 exceeds ushort.MaxValue and -1 falls below 0, so
            // both fail validation, while the default of 30 passes.
            ReportCommandTimeout = settingsService.GetOrCreateSetting(Guid.Parse("F7B2FE2E-27BB-411E-B2E9-38B03A92896A"), () => localizer.Translate("reportCommandTimeoutFullDescription"), 30)
                .WithValidation(
                    settingValidationRuleFactory
                        .Integer(localizer.Translate)
                        .WithMinimalValue(0)
                        .WithMaximalValue(ushort.MaxValue));
        }
    }

    /// <summary>
    /// Pairs a setting key with a value for editing. It is not referenced elsewhere in this file.
    /// </summary>
    public class SettingEditModel
    {
        /// <summary>
        /// Holds a Guid, the same kind of key passed to Guid.Parse in the constructor.
        /// </summary>
        public Guid SID { get; set; }
        /// <summary>
        /// Typed as nullable object, so one model can carry a bool, number, string or enum value.
        /// </summary>
        public object? Value { get; set; }
    }
}
