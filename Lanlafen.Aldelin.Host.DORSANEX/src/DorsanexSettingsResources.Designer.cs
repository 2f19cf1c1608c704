namespace Lanlafen.Aldelin.Host.DORSANEX {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс был автоматически создан при помощи StronglyTypedResourceBuilder
    // класс с помощью таких средств, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str, выполните команду "ResGen /str Resources.resx" или
    // перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class DorsanexSettingsResources {
        /// <summary>
        /// SecurityAudit
        /// </summary>
        public const string SecurityAudit = "SecurityAudit";
        /// <summary>
        /// DowntimeReasonFiltration
        /// </summary>
        public const string DowntimeReasonFiltration = "DowntimeReasonFiltration";
        /// <summary>
        /// JobsLoadPeriodAfter
        /// </summary>
        public const string JobsLoadPeriodAfter = "JobsLoadPeriodAfter";
        /// <summary>
        /// Integration
        /// </summary>
        public const string Integration = "Integration";
        /// <summary>
        /// Job
        /// </summary>
        public const string Job = "Job";
        /// <summary>
        /// OvertimeReasonFiltration
        /// </summary>
        public const string OvertimeReasonFiltration = "OvertimeReasonFiltration";
        /// <summary>
        /// IndicatorLogFolder
        /// </summary>
        public const string IndicatorLogFolder = "IndicatorLogFolder";
        /// <summary>
        /// OrderStartExport
        /// </summary>
        public const string OrderStartExport = "OrderStartExport";
        /// <summary>
        /// Overtimes
        /// </summary>
        public const string Overtimes = "Overtimes";
        /// <summary>
        /// TicketAssignExport
        /// </summary>
        public const string TicketAssignExport = "TicketAssignExport";
        /// <summary>
        /// Master
        /// </summary>
        public const string Master = "Master";
        /// <summary>
        /// IsPersistent
        /// </summary>
        public const string IsPersistent = "IsPersistent";
        /// <summary>
        /// RequireCommentForAcceptedOutput
        /// </summary>
        public const string RequireCommentForAcceptedOutput = "RequireCommentForAcceptedOutput";
        /// <summary>
        /// ExportRenishawIsActive
        /// </summary>
        public const string ExportRenishawIsActive = "ExportRenishawIsActive";
        /// <summary>
        /// OrderDetailsExport
        /// </summary>
        public const string OrderDetailsExport = "OrderDetailsExport";
        /// <summary>
        /// Export
        /// </summary>
        public const string Export = "Export";
        /// <summary>
        /// OrderCompleteExport
        /// </summary>
        public const string OrderCompleteExport = "OrderCompleteExport";
        /// <summary>
        /// OrderOvertimeExport
        /// </summary>
        public const string OrderOvertimeExport = "OrderOvertimeExport";
        /// <summary>
        /// RequireReasonWithUnderproduction
        /// </summary>
        public const string RequireReasonWithUnderproduction = "RequireReasonWithUnderproduction";
        /// <summary>
        /// System
        /// </summary>
        public const string System = "System";
        /// <summary>
        /// OperationRunSuspendReasonFiltration
        /// </summary>
        public const string OperationRunSuspendReasonFiltration = "OperationRunSuspendReasonFiltration";
        /// <summary>
        /// IsEnabled
        /// </summary>
        public const string IsEnabled = "IsEnabled";
        /// <summary>
        /// Renishaw
        /// </summary>
        public const string Renishaw = "Renishaw";
        /// <summary>
        /// TicketCompleteRefuseExport
        /// </summary>
        public const string TicketCompleteRefuseExport = "TicketCompleteRefuseExport";
        /// <summary>
        /// JobsLoadPeriodHoursForMaster
        /// </summary>
        public const string JobsLoadPeriodHoursForMaster = "JobsLoadPeriodHoursForMaster";
        /// <summary>
        /// TicketCreateExport
        /// </summary>
        public const string TicketCreateExport = "TicketCreateExport";
        /// <summary>
        /// OvertimePercent
        /// </summary>
        public const string OvertimePercent = "OvertimePercent";
        /// <summary>
        /// OvertimeDuration
        /// </summary>
        public const string OvertimeDuration = "OvertimeDuration";
        /// <summary>
        /// DateTimeLocale
        /// </summary>
        public const string DateTimeLocale = "DateTimeLocale";
        /// <summary>
        /// ExportPath
        /// </summary>
        public const string ExportPath = "ExportPath";
        /// <summary>
        /// TicketCompleteExport
        /// </summary>
        public const string TicketCompleteExport = "TicketCompleteExport";
        /// <summary>
        /// SaveUserActions
        /// </summary>
        public const string SaveUserActions = "SaveUserActions";
        /// <summary>
        /// SaveUserSessions
        /// </summary>
        public const string SaveUserSessions = "SaveUserSessions";
        /// <summary>
        /// ReasonFiltration
        /// </summary>
        public const string ReasonFiltration = "ReasonFiltration";
        /// <summary>
        /// TicketExport
        /// </summary>
        public const string TicketExport = "TicketExport";
        /// <summary>
        /// Module_KpiSettings
        /// </summary>
        public const string Module_KpiSettings = "Module_KpiSettings";
        /// <summary>
        /// UserName
        /// </summary>
        public const string UserName = "UserName";
        /// <summary>
        /// RabbitMQError
        /// </summary>
        public const string RabbitMQError = "RabbitMQError";
        /// <summary>
        /// TicketAssignAcceptExport
        /// </summary>
        public const string TicketAssignAcceptExport = "TicketAssignAcceptExport";
        /// <summary>
        /// AllowUnknownOutput
        /// </summary>
        public const string AllowUnknownOutput = "AllowUnknownOutput";
        /// <summary>
        /// Localization
        /// </summary>
        public const string Localization = "Localization";
        /// <summary>
        /// RenishawExportPath
        /// </summary>
        public const string RenishawExportPath = "RenishawExportPath";
        /// <summary>
        /// Password
        /// </summary>
        public const string Password = "Password";
        /// <summary>
        /// IndicatorStorageMode
        /// </summary>
        public const string IndicatorStorageMode = "IndicatorStorageMode";
        /// <summary>
        /// QueueName
        /// </summary>
        public const string QueueName = "QueueName";
        /// <summary>
        /// SaveSecurityAudit
        /// </summary>
        public const string SaveSecurityAudit = "SaveSecurityAudit";
        /// <summary>
        /// UseScheduleForCalculateJobDuration
        /// </summary>
        public const string UseScheduleForCalculateJobDuration = "UseScheduleForCalculateJobDuration";
        /// <summary>
        /// OperatorMustSplitJobOvertime
        /// </summary>
        public const string OperatorMustSplitJobOvertime = "OperatorMustSplitJobOvertime";
        /// <summary>
        /// RabbitMQ
        /// </summary>
        public const string RabbitMQ = "RabbitMQ";
        /// <summary>
        /// TicketStartExport
        /// </summary>
        public const string TicketStartExport = "TicketStartExport";
        /// <summary>
        /// OvertimeByOperator
        /// </summary>
        public const string OvertimeByOperator = "OvertimeByOperator";
        /// <summary>
        /// OrdersExport
        /// </summary>
        public const string OrdersExport = "OrdersExport";
        /// <summary>
        /// AllowClassificationOfDowntimeByPeriod
        /// </summary>
        public const string AllowClassificationOfDowntimeByPeriod = "AllowClassificationOfDowntimeByPeriod";
        /// <summary>
        /// ExportMaintenanceIsActive
        /// </summary>
        public const string ExportMaintenanceIsActive = "ExportMaintenanceIsActive";
        /// <summary>
        /// OrderRemoveExport
        /// </summary>
        public const string OrderRemoveExport = "OrderRemoveExport";
        /// <summary>
        /// OvertimeCondition
        /// </summary>
        public const string OvertimeCondition = "OvertimeCondition";
        /// <summary>
        /// MediaFileFolder
        /// </summary>
        public const string MediaFileFolder = "MediaFileFolder";
        /// <summary>
        /// UserActionsAudit
        /// </summary>
        public const string UserActionsAudit = "UserActionsAudit";
        /// <summary>
        /// RequireCommentForRejectedOutput
        /// </summary>
        public const string RequireCommentForRejectedOutput = "RequireCommentForRejectedOutput";
        /// <summary>
        /// UseComponentConsumption
        /// </summary>
        public const string UseComponentConsumption = "UseComponentConsumption";
        /// <summary>
        /// HostName
        /// </summary>
        public const string HostName = "HostName";
        /// <summary>
        /// JobsLoadPeriodBefore
        /// </summary>
        public const string JobsLoadPeriodBefore = "JobsLoadPeriodBefore";
        /// <summary>
        /// TicketAssignRefuseExport
        /// </summary>
        public const string TicketAssignRefuseExport = "TicketAssignRefuseExport";
        /// <summary>
        /// DowntimeExport
        /// </summary>
        public const string DowntimeExport = "DowntimeExport";
        /// <summary>
        /// ShowOperatorDowntimesCountInBottomPanel
        /// </summary>
        public const string ShowOperatorDowntimesCountInBottomPanel = "ShowOperatorDowntimesCountInBottomPanel";
        /// <summary>
        /// JobCompletionType
        /// </summary>
        public const string JobCompletionType = "JobCompletionType";
        /// <summary>
        /// RabbitMQDone
        /// </summary>
        public const string RabbitMQDone = "RabbitMQDone";
        /// <summary>
        /// Operator
        /// </summary>
        public const string Operator = "Operator";
        /// <summary>
        /// MaintenanceExport
        /// </summary>
        public const string MaintenanceExport = "MaintenanceExport";
        /// <summary>
        /// ExportDowntimeIsActive
        /// </summary>
        public const string ExportDowntimeIsActive = "ExportDowntimeIsActive";
        /// <summary>
        /// AllowOutputInOperator
        /// </summary>
        public const string AllowOutputInOperator = "AllowOutputInOperator";
        /// <summary>
        /// Import
        /// </summary>
        public const string Import = "Import";
        /// <summary>
        /// UnderproductionReasonFiltration
        /// </summary>
        public const string UnderproductionReasonFiltration = "UnderproductionReasonFiltration";
        /// <summary>
        /// RoutingKey
        /// </summary>
        public const string RoutingKey = "RoutingKey";
        /// <summary>
        /// UserSessionsAudit
        /// </summary>
        public const string UserSessionsAudit = "UserSessionsAudit";
        /// <summary>
        /// ImportPath
        /// </summary>
        public const string ImportPath = "ImportPath";
        /// <summary>
        /// RabbitMQIn
        /// </summary>
        public const string RabbitMQIn = "RabbitMQIn";
        /// <summary>
        /// KeepDays
        /// </summary>
        public const string KeepDays = "KeepDays";
        /// <summary>
        /// Path
        /// </summary>
        public const string Path = "Path";
        /// <summary>
        /// TicketCompleteAcceptExport
        /// </summary>
        public const string TicketCompleteAcceptExport = "TicketCompleteAcceptExport";
        /// <summary>
        /// DorsanexUrl
        /// </summary>
        public const string DorsanexUrl = "DorsanexUrl";
        /// <summary>
        /// BuildAnswersForExternalRequests
        /// </summary>
        public const string BuildAnswersForExternalRequests = "BuildAnswersForExternalRequests";
        /// <summary>
        /// RabbitMQOut
        /// </summary>
        public const string RabbitMQOut = "RabbitMQOut";
        /// <summary>
        /// ImportIsActive
        /// </summary>
        public const string ImportIsActive = "ImportIsActive";
        /// <summary>
        /// Indicators
        /// </summary>
        public const string Indicators = "Indicators";
        /// <summary>
        /// ProhibitOverproduction
        /// </summary>
        public const string ProhibitOverproduction = "ProhibitOverproduction";
        /// <summary>
        /// VibrationDataFolder
        /// </summary>
        public const string VibrationDataFolder = "VibrationDataFolder";
        /// <summary>
        /// ExchangeName
        /// </summary>
        public const string ExchangeName = "ExchangeName";
        /// <summary>
        /// RequireCommentForUnknownOutput
        /// </summary>
        public const string RequireCommentForUnknownOutput = "RequireCommentForUnknownOutput";
        /// <summary>
        /// ShowSkippedJobsInOperator
        /// </summary>
        public const string ShowSkippedJobsInOperator = "ShowSkippedJobsInOperator";
        /// <summary>
        /// TicketCancelExport
        /// </summary>
        public const string TicketCancelExport = "TicketCancelExport";
        /// <summary>
        /// Downtimes
        /// </summary>
        public const string Downtimes = "Downtimes";
        /// <summary>
        /// OrderPostponeExport
        /// </summary>
        public const string OrderPostponeExport = "OrderPostponeExport";
        /// <summary>
        /// OperatorMustOpenPersonalShift
        /// </summary>
        public const string OperatorMustOpenPersonalShift = "OperatorMustOpenPersonalShift";
        /// <summary>
        /// OrderConfirmProductionExport
        /// </summary>
        public const string OrderConfirmProductionExport = "OrderConfirmProductionExport";
        /// <summary>
        /// Storage
        /// </summary>
        public const string Storage = "Storage";
        /// <summary>
        /// OrderSuspendsExport
        /// </summary>
        public const string OrderSuspendsExport = "OrderSuspendsExport";
        /// <summary>
        /// OperatorCanMoveJobs
        /// </summary>
        public const string OperatorCanMoveJobs = "OperatorCanMoveJobs";
    }
}
