namespace Lanlafen.Aldelin.Host.DORSANEX {
    using System;
    
    
    public class CommonResources {
        
        public const string Executor_is_not_assigned = "Executor is not assigned";
        
        public const string JobStatus_Paused = "JobStatus_Paused";
        
        public const string HandlerNotFoundException = "HandlerNotFoundException";
        
        public const string ClutchSerial = "ClutchSerial";
        
        public const string Spindles = "Spindles";
        
        public const string Screen = "Screen";
        
        public const string DispatcherRecordIsClosed = "DispatcherRecordIsClosed";
        
        public const string DispatcherRecordStatus_Cancel = "DispatcherRecordStatus_Cancel";
        
        public const string OrderCycles = "OrderCycles";
        
        public const string DORSANEXTree_Drivers = "DORSANEXTree_Drivers";
        
        public const string EventStateType_Tickets = "EventStateType_Tickets";
        
        public const string CantRemoveOrderInProcess = "CantRemoveOrderInProcess";
        
        public const string StageXStageCanContainsOnlyOneProgramProcessing = "StageXStageCanContainsOnlyOneProgramProcessing";
        
        public const string CNC_data = "CNC_data";
        
        public const string MaintenanceType_NotPlanned = "MaintenanceType_NotPlanned";
        
        public const string Website = "Website";
        
        public const string ReleaseRecordsFoundedForProcessing = "ReleaseRecordsFoundedForProcessing";
        
        public const string ReportLogNotFound = "ReportLogNotFound";
        
        public const string OperatorXNotAssignedToEquipmentY = "OperatorXNotAssignedToEquipmentY";
        
        public const string FileFormat_PlainTextCp1251 = "FileFormat_PlainTextCp1251";
        
        public const string Reset = "Reset";
        
        public const string MicroserviceIsnotRegistered = "MicroserviceIsnotRegistered";
        
        public const string ProgramEventCompletedChart = "ProgramEventCompletedChart";
        
        public const string InvalidIntegerX = "InvalidIntegerX";
        
        public const string TicketAuthor = "TicketAuthor";
        
        public const string MachineMode = "MachineMode";
        
        public const string ServerNotFound = "ServerNotFound";
        
        public const string EventStateType_MachineModes = "EventStateType_MachineModes";
        
        public const string Error = "Error";
        
        public const string MachineIndicatorInfo = "MachineIndicatorInfo";
        
        public const string ProgramTextCheckResult_SomethingGoesWrong = "ProgramTextCheckResult_SomethingGoesWrong";
        
        public const string TicketStageType_AssignedToExecutor = "TicketStageType_AssignedToExecutor";
        
        public const string EventStateType_Jobs = "EventStateType_Jobs";
        
        public const string Memory = "Memory";
        
        public const string ChannelException_MachineDoesNotSupportFeature = "ChannelException_MachineDoesNotSupportFeature";
        
        public const string JobOverproductionProhibitionType_NoProhibition = "JobOverproductionProhibitionType_NoProhibition";
        
        public const string Activate_program = "Activate program";
        
        public const string EntityIsInReadOnlyState = "EntityIsInReadOnlyState";
        
        public const string DashboardNotFound = "DashboardNotFound";
        
        public const string State = "State";
        
        public const string WrongValuesProvidedFor = "WrongValuesProvidedFor";
        
        public const string SystemDefinedReasonOfDowntime_ShortDowntime = "SystemDefinedReasonOfDowntime_ShortDowntime";
        
        public const string TeachInJog = "TeachInJog";
        
        public const string CannotRemoveOneOrMoreJobsInProcess = "CannotRemoveOneOrMoreJobsInProcess";
        
        public const string ChannelException_MachineBusyWithCNC = "ChannelException_MachineBusyWithCNC";
        
        public const string TaskStatus_Completed = "TaskStatus_Completed";
        
        public const string ShowStarts = "ShowStarts";
        
        public const string CNCs = "CNCs";
        
        public const string RequiredFieldIsEmpty = "RequiredFieldIsEmpty";
        
        public const string SubprogramName = "SubprogramName";
        
        public const string AgentInfoController_AgentIsRebooting = "AgentInfoController_AgentIsRebooting";
        
        public const string ProgramTextCheckResult_VersionOfControlProgramNotFoundOrFoundMany = "ProgramTextCheckResult_VersionOfControlProgramNotFoundOrFoundMany";
        
        public const string JobOverproductionProhibitionType_DoNotIncludeRejectedOutput = "JobOverproductionProhibitionType_DoNotIncludeRejectedOutput";
        
        public const string OrderIsFullyProvisioned = "OrderIsFullyProvisioned";
        
        public const string Sms = "Sms";
        
        public const string CannotDeleteFile0ErrorMessage1 = "CannotDeleteFile0ErrorMessage1";
        
        public const string DowntimeReasonTypes_Maintenance = "DowntimeReasonTypes_Maintenance";
        
        public const string FileFormat_PlainText = "FileFormat_PlainText";
        
        public const string TicketStageType_AcceptedByExecutor = "TicketStageType_AcceptedByExecutor";
        
        public const string ReportType_Excel = "ReportType_Excel";
        
        public const string DriverNotFound = "DriverNotFound";
        
        public const string Remote = "Remote";
        
        public const string MaintenanceType_Planned = "MaintenanceType_Planned";
        
        public const string AnotherJobIsStartedAtThisEquipment = "AnotherJobIsStartedAtThisEquipment";
        
        public const string ReportHasNoContent = "ReportHasNoContent";
        
        public const string DispatcherRecordStatus_Done = "DispatcherRecordStatus_Done";
        
        public const string SchemaXNotFound = "SchemaXNotFound";
        
        public const string Str_opened = "Str_opened";
        
        public const string ExcelReportTemplateNotFound = "ExcelReportTemplateNotFound";
        
        public const string FileFormat_DornierXml = "FileFormat_DornierXml";
        
        public const string LaborHoursType_Working = "LaborHoursType_Working";
        
        public const string DowntimeReasonTypes_Adjustment = "DowntimeReasonTypes_Adjustment";
        
        public const string StatesBarChartByGroup = "StatesBarChartByGroup";
        
        public const string SystemDefinedReasonOfDowntime_Break = "SystemDefinedReasonOfDowntime_Break";
        
        public const string CannotStartJobVersionOfProductIsNotActive = "CannotStartJobVersionOfProductIsNotActive";
        
        public const string JobIsFullyDistributed = "JobIsFullyDistributed";
        
        public const string TaskStatus_Canceled = "TaskStatus_Canceled";
        
        public const string FileFormat_PlainTextKoi8r = "FileFormat_PlainTextKoi8r";
        
        public const string TicketStageType_RefusedByAuthor = "TicketStageType_RefusedByAuthor";
        
        public const string PLC = "PLC";
        
        public const string ProcessedRecords = "ProcessedRecords";
        
        public const string Program_data = "Program_data";
        
        public const string StageXOperationYProgramNotSpecifiedForByAnyEquipment = "StageXOperationYProgramNotSpecifiedForByAnyEquipment";
        
        public const string CantCompleteMaintenance = "CantCompleteMaintenance";
        
        public const string MachineDowntimeCategorizationChart = "MachineDowntimeCategorizationChart";
        
        public const string Turning = "Turning";
        
        public const string DispatcherRecordType_Emergency = "DispatcherRecordType_Emergency";
        
        public const string Production = "Production";
        
        public const string Write_records_count_per_second = "Write_records_count_per_second";
        
        public const string CantChangeOrderInStateX = "CantChangeOrderInStateX";
        
        public const string StorageUnitNotFound = "StorageUnitNotFound";
        
        public const string CantRemoveNotEmptyJobPool = "CantRemoveNotEmptyJobPool";
        
        public const string ProgramNotFound = "ProgramNotFound";
        
        public const string TicketStartDate = "TicketStartDate";
        
        public const string SelectedProfileNotFound = "SelectedProfileNotFound";
        
        public const string AutomaticWithM1 = "AutomaticWithM1";
        
        public const string SystemDefinedReasonOfDowntime_Innovation = "SystemDefinedReasonOfDowntime_Innovation";
        
        public const string Triggers = "Triggers";
        
        public const string Idle = "Idle";
        
        public const string General = "General";
        
        public const string IsRequired = "IsRequired";
        
        public const string StorageZoneNotFound = "StorageZoneNotFound";
        
        public const string EnginePart = "EnginePart";
        
        public const string FileFormat_Mazatrol = "FileFormat_Mazatrol";
        
        public const string TemplateNotFound = "TemplateNotFound";
        
        public const string SystemDefinedReasonOfDowntime_Default = "SystemDefinedReasonOfDowntime_Default";
        
        public const string FailedToRecordUserAction = "FailedToRecordUserAction";
        
        public const string OperationStatus_New = "OperationStatus_New";
        
        public const string UnavailableChangeStateXToStateY = "UnavailableChangeStateXToStateY";
        
        public const string TicketGroup = "TicketGroup";
        
        public const string TechnologyXHadJobRuns = "TechnologyXHadJobRuns";
        
        public const string RanToCompletion = "RanToCompletion";
        
        public const string Master = "Master";
        
        public const string XIsNotActiveToDateY = "XIsNotActiveToDateY";
        
        public const string DeviceNumber = "DeviceNumber";
        
        public const string TeachInHandle = "TeachInHandle";
        
        public const string JobStatus_Faulted = "JobStatus_Faulted";
        
        public const string Advanced = "Advanced";
        
        public const string ExtraFieldFormatError = "ExtraFieldFormatError";
        
        public const string DispatcherRecordType_Release = "DispatcherRecordType_Release";
        
        public const string No = "No";
        
        public const string Servo = "Servo";
        
        public const string TicketCurrentStageType = "TicketCurrentStageType";
        
        public const string Processed = "Processed";
        
        public const string Unknown = "Unknown";
        
        public const string Spindle = "Spindle";
        
        public const string HasNoRightsForEnterpriseX = "HasNoRightsForEnterpriseX";
        
        public const string DispatcherRecordType_Message = "DispatcherRecordType_Message";
        
        public const string PageType_Default = "PageType_Default";
        
        public const string Status_Active = "Status_Active";
        
        public const string Handle = "Handle";
        
        public const string CannotStartJobVersionOfControlProgramIsNotActive = "CannotStartJobVersionOfControlProgramIsNotActive";
        
        public const string DispatcherRecordType_OperatorRequest = "DispatcherRecordType_OperatorRequest";
        
        public const string DeviceNotFound = "DeviceNotFound";
        
        public const string DowntimeStopClass_Alarm = "DowntimeStopClass_Alarm";
        
        public const string StarterSerial = "StarterSerial";
        
        public const string EventStateType_Masters = "EventStateType_Masters";
        
        public const string StorageLocationNotFound = "StorageLocationNotFound";
        
        public const string DepartmentNotFound = "DepartmentNotFound";
        
        public const string AuthenticationType = "AuthenticationType";
        
        public const string MaintenanceType_Accident = "MaintenanceType_Accident";
        
        public const string FileFormat_PlainTextUTF16 = "FileFormat_PlainTextUTF16";
        
        public const string ChannelException_IsNotInAutomateMode = "ChannelException_IsNotInAutomateMode";
        
        public const string Warning = "Warning";
        
        public const string EmailAuthenticationType = "EmailAuthenticationType";
        
        public const string Write_bytes_count = "Write_bytes_count";
        
        public const string ChannelException_MachineBusyWithNCProgram = "ChannelException_MachineBusyWithNCProgram";
        
        public const string Canceled = "Canceled";
        
        public const string IsFinished = "IsFinished";
        
        public const string TicketType = "TicketType";
        
        public const string Assigned = "Assigned";
        
        public const string Copy = "Copy";
        
        public const string Motor_gear = "Motor_gear";
        
        public const string TechnologyX = "TechnologyX";
        
        public const string мм_мин = "мм_мин";
        
        public const string Suspend = "Suspend";
        
        public const string Write_bytes_count_per_second = "Write_bytes_count_per_second";
        
        public const string Spindle_speed = "Spindle_speed";
        
        public const string Actual_feed_rate_F_ = "Actual_feed_rate_F_";
        
        public const string OrderOperations = "OrderOperations";
        
        public const string DORSANEXTree_States = "DORSANEXTree_States";
        
        public const string PrecedentBarChart = "PrecedentBarChart";
        
        public const string Handler_s_task_running_elapsed_time__in_milliseconds_ = "Handler_s_task_running_elapsed_time__in_milliseconds_";
        
        public const string AgentInfoController_GetAgentConfigurationTimeout = "AgentInfoController_GetAgentConfigurationTimeout";
        
        public const string LifeCycleState_Obsolete = "LifeCycleState_Obsolete";
        
        public const string LifeCycleState_Valid = "LifeCycleState_Valid";
        
        public const string NC_sub_program = "NC_sub_program";
        
        public const string ValueXShouldBeGreaterOrEqualThanY = "ValueXShouldBeGreaterOrEqualThanY";
        
        public const string Axis = "Axis";
        
        public const string TicketStageType_Overdue = "TicketStageType_Overdue";
        
        public const string Complete = "Complete";
        
        public const string ProductionType_Production = "ProductionType_Production";
        
        public const string FireTimeStamp = "FireTimeStamp";
        
        public const string DispatcherRecordType_Order = "DispatcherRecordType_Order";
        
        public const string EquipmentFullName = "EquipmentFullName";
        
        public const string PersonalX = "PersonalX";
        
        public const string ThisTimeIntervalNotSupported = "ThisTimeIntervalNotSupported";
        
        public const string CompleteJobWithUnderproductionOrOverproduction = "CompleteJobWithUnderproductionOrOverproduction";
        
        public const string ServerStatusType_Offline = "ServerStatusType_Offline";
        
        public const string TicketStageType_New = "TicketStageType_New";
        
        public const string UploadError = "UploadError";
        
        public const string NegativeProductionProhibited = "NegativeProductionProhibited";
        
        public const string PageType_Dashboard = "PageType_Dashboard";
        
        public const string DowntimeCategory_Unscheduled = "DowntimeCategory_Unscheduled";
        
        public const string DashboardLoopInWidget = "DashboardLoopInWidget";
        
        public const string Motor_input_gear = "Motor_input_gear";
        
        public const string SubprogramUploadNotAllowedForThisDevice = "SubprogramUploadNotAllowedForThisDevice";
        
        public const string Reason_Timer = "Reason_Timer";
        
        public const string MachineLock = "MachineLock";
        
        public const string DowntimeCategory_Undefined = "DowntimeCategory_Undefined";
        
        public const string DORSANEX_Server_Uncompatible = "DORSANEX_Server_Uncompatible";
        
        public const string EquipmentFullNames = "EquipmentFullNames";
        
        public const string EventStateType_ProductRelease = "EventStateType_ProductRelease";
        
        public const string JobStatus_Canceled = "JobStatus_Canceled";
        
        public const string DispatcherSettingsItemType_Downtime = "DispatcherSettingsItemType_Downtime";
        
        public const string WholePeriod = "WholePeriod";
        
        public const string DateMustBeGreaterOrEqualThanException = "DateMustBeGreaterOrEqualThanException";
        
        public const string ProductLineLotStatus_Completed = "ProductLineLotStatus_Completed";
        
        public const string OperationStatus_Interrupted = "OperationStatus_Interrupted";
        
        public const string EquipmentXNotFound = "EquipmentXNotFound";
        
        public const string ShowCompletion = "ShowCompletion";
        
        public const string Actual_spindle_speed = "Actual_spindle_speed";
        
        public const string HasNoRightsForEquipmentX = "HasNoRightsForEquipmentX";
        
        public const string OperationalDiagram = "OperationalDiagram";
        
        public const string ScheduleTemplateType_Day = "ScheduleTemplateType_Day";
        
        public const string CNC_machine_statistics = "CNC_machine_statistics";
        
        public const string StartJobInWrongOrder = "StartJobInWrongOrder";
        
        public const string TimeInterval = "TimeInterval";
        
        public const string Read_bytes_count = "Read_bytes_count";
        
        public const string GearboxSerial = "GearboxSerial";
        
        public const string ComponentSupplyingType_UseStocks = "ComponentSupplyingType_UseStocks";
        
        public const string DispatcherSettingsItemType_ProgramTextCheck = "DispatcherSettingsItemType_ProgramTextCheck";
        
        public const string Title_Timestamp = "Title_Timestamp";
        
        public const string DeviceName = "DeviceName";
        
        public const string DispatcherRecordType_Signal = "DispatcherRecordType_Signal";
        
        public const string ProgramTextCheckResult_VersionOfControlProgramNotFound = "ProgramTextCheckResult_VersionOfControlProgramNotFound";
        
        public const string CycleDurationMustBeGreater0 = "CycleDurationMustBeGreater0";
        
        public const string DowntimeReasonTypes_Technology = "DowntimeReasonTypes_Technology";
        
        public const string ValueXShouldBeLessOrEqualThanY = "ValueXShouldBeLessOrEqualThanY";
        
        public const string EquipmentX = "EquipmentX";
        
        public const string CantRemoveOrderInStateX = "CantRemoveOrderInStateX";
        
        public const string Alarm = "Alarm";
        
        public const string Amplifiers = "Amplifiers";
        
        public const string Servos = "Servos";
        
        public const string MachineDowntimeCategorizationByEquipmentChart = "MachineDowntimeCategorizationByEquipmentChart";
        
        public const string Technology = "Technology";
        
        public const string Mechanic = "Mechanic";
        
        public const string Equipment = "Equipment";
        
        public const string DriverStateODeviceXNumberYNotFoundWithPossibleDevicesZ = "DriverStateODeviceXNumberYNotFoundWithPossibleDevicesZ";
        
        public const string UpdateAvailableReasonsError = "UpdateAvailableReasonsError";
        
        public const string UnavailableToChangeProductForXHadJobRuns = "UnavailableToChangeProductForXHadJobRuns";
        
        public const string SystemSettings = "SystemSettings";
        
        public const string ReleaseCountingType_ByCounter = "ReleaseCountingType_ByCounter";
        
        public const string MachineErrorLoggingInfo = "MachineErrorLoggingInfo";
        
        public const string Yes = "Yes";
        
        public const string SystemDefinedReasonOfDowntime_Adjustment = "SystemDefinedReasonOfDowntime_Adjustment";
        
        public const string Min = "Min";
        
        public const string Email = "Email";
        
        public const string ProgramProcessingEvents = "ProgramProcessingEvents";
        
        public const string Actual_feed_rate = "Actual_feed_rate";
        
        public const string ThresholdSeverity_Disaster = "ThresholdSeverity_Disaster";
        
        public const string ChannelException_MachineDoesNotSupportProgramUpload = "ChannelException_MachineDoesNotSupportProgramUpload";
        
        public const string CantChangeMaintenanceStartTimeAfterStart = "CantChangeMaintenanceStartTimeAfterStart";
        
        public const string ThresholdSeverity_Warning = "ThresholdSeverity_Warning";
        
        public const string SignalFireContext_Reason_Timer = "SignalFireContext_Reason_Timer";
        
        public const string NominalValue = "NominalValue";
        
        public const string TicketStageType_CancelledByAuthor = "TicketStageType_CancelledByAuthor";
        
        public const string DORSANEXController_License = "DORSANEXController_License";
        
        public const string DowntimeReasonTypes_Logictic = "DowntimeReasonTypes_Logictic";
        
        public const string SignalFireContext_Reason_EventInfo = "SignalFireContext_Reason_EventInfo";
        
        public const string ExtraFieldNameIsToo0Long = "ExtraFieldNameIsToo0Long";
        
        public const string CannotRemoveEntity0ItIsReferencedByAnotherEntity1 = "CannotRemoveEntity0ItIsReferencedByAnotherEntity1";
        
        public const string CanNotEditSystemUser = "CanNotEditSystemUser";
        
        public const string GearboxPart = "GearboxPart";
        
        public const string Write_records_count = "Write_records_count";
        
        public const string ControlProgramVersionName = "ControlProgramVersionName";
        
        public const string PersonalForUserXNotFound = "PersonalForUserXNotFound";
        
        public const string OrderAlreadyCompleted = "OrderAlreadyCompleted";
        
        public const string ScriptFailedToStart0Exception = "ScriptFailedToStart0Exception";
        
        public const string InsufficientPermissions0 = "InsufficientPermissions0";
        
        public const string EventStateType_ErrorMessages = "EventStateType_ErrorMessages";
        
        public const string ClutchPart = "ClutchPart";
        
        public const string Axiss = "Axiss";
        
        public const string ProductLineLotStatus_Failed = "ProductLineLotStatus_Failed";
        
        public const string DispatcherRecordType_ProcessingProgram = "DispatcherRecordType_ProcessingProgram";
        
        public const string SetJournal = "SetJournal";
        
        public const string Program_runtime_data = "Program_runtime_data";
        
        public const string DryRun = "DryRun";
        
        public const string EquipmentNames = "EquipmentNames";
        
        public const string TechnologyOperationType_Final = "TechnologyOperationType_Final";
        
        public const string ProcessingPrograms = "ProcessingPrograms";
        
        public const string Errors = "Errors";
        
        public const string ExtraFieldName0ContainsInvalidCharacters = "ExtraFieldName0ContainsInvalidCharacters";
        
        public const string TechnologyXHasJobY = "TechnologyXHasJobY";
        
        public const string Max = "Max";
        
        public const string DowntimeCategory_Scheduled = "DowntimeCategory_Scheduled";
        
        public const string Str_AccessDenyed = "Str_AccessDenyed";
        
        public const string HttpResponse = "HttpResponse";
        
        public const string FileUploadError = "FileUploadError";
        
        public const string ChannelException_MachineIsNotAvailable = "ChannelException_MachineIsNotAvailable";
        
        public const string TechnologyXHasActiveJobY = "TechnologyXHasActiveJobY";
        
        public const string SystemDefinedReasonOfDowntime_Maintenance = "SystemDefinedReasonOfDowntime_Maintenance";
        
        public const string DowntimeStopClass_Complete = "DowntimeStopClass_Complete";
        
        public const string Single = "Single";
        
        public const string LifeCycleState_PendingValid = "LifeCycleState_PendingValid";
        
        public const string EquipmentIdentifier = "EquipmentIdentifier";
        
        public const string EngineSerial = "EngineSerial";
        
        public const string ControlProgramSource_Link = "ControlProgramSource_Link";
        
        public const string JobOverproductionProhibitionType_IncludeRejectedOutput = "JobOverproductionProhibitionType_IncludeRejectedOutput";
        
        public const string NoAvailableTimeAtWorkCenter = "NoAvailableTimeAtWorkCenter";
        
        public const string ProgramTextCheckResult_ProgramTextDiffers = "ProgramTextCheckResult_ProgramTextDiffers";
        
        public const string CantRemoveOrderInComplete = "CantRemoveOrderInComplete";
        
        public const string RefToPoint = "RefToPoint";
        
        public const string DORSANEXTree_Transport = "DORSANEXTree_Transport";
        
        public const string Handlers = "Handlers";
        
        public const string RapidAutomatic = "RapidAutomatic";
        
        public const string JobCompletionType_ByPlanIncludingRejectedOutput = "JobCompletionType_ByPlanIncludingRejectedOutput";
        
        public const string SignalNotFound = "SignalNotFound";
        
        public const string ClearJournalRecord0AlreadyExists = "ClearJournalRecord0AlreadyExists";
        
        public const string AccessDenied = "AccessDenied";
        
        public const string TechnologyOperationType_PreparePiece = "TechnologyOperationType_PreparePiece";
        
        public const string Product = "Product";
        
        public const string Auto = "Auto";
        
        public const string CannotPostponeJobWithOperations = "CannotPostponeJobWithOperations";
        
        public const string ReleaseCountingType_WithoutRelease = "ReleaseCountingType_WithoutRelease";
        
        public const string MetatagBehaviour_Technology = "MetatagBehaviour_Technology";
        
        public const string TechnologyOperationX = "TechnologyOperationX";
        
        public const string HasSecondRun = "HasSecondRun";
        
        public const string Versions = "Versions";
        
        public const string Equipment0IsNotConnectedToDriver = "Equipment0IsNotConnectedToDriver";
        
        public const string ExtraFieldFormatOverflowError = "ExtraFieldFormatOverflowError";
        
        public const string OperationalStateDiagramByOne = "OperationalStateDiagramByOne";
        
        public const string ChannelException_ProgramAlreadyLoaded = "ChannelException_ProgramAlreadyLoaded";
        
        public const string ProductionType_Innovation = "ProductionType_Innovation";
        
        public const string DORSANEXController_ExternalInterfaces = "DORSANEXController_ExternalInterfaces";
        
        public const string MetatagBehaviour_NcProgram = "MetatagBehaviour_NcProgram";
        
        public const string Write_time = "Write_time";
        
        public const string SignalHandlerNameRequired = "SignalHandlerNameRequired";
        
        public const string EmailAuthenticationType_Anonimous = "EmailAuthenticationType_Anonimous";
        
        public const string Faulted = "Faulted";
        
        public const string ThresholdSeverity_Undefined = "ThresholdSeverity_Undefined";
        
        public const string Read_records_count_per_second = "Read_records_count_per_second";
        
        public const string InvalidProductCountValue = "InvalidProductCountValue";
        
        public const string DispatcherRecordType_ProgramTextCheck = "DispatcherRecordType_ProgramTextCheck";
        
        public const string WrongWorkcenterCount = "WrongWorkcenterCount";
        
        public const string Handler_s_task_waiting_in_queue_elapsed_time__in_milliseconds_ = "Handler_s_task_waiting_in_queue_elapsed_time__in_milliseconds_";
        
        public const string DORSANEX_Server_Compatible = "DORSANEX_Server_Compatible";
        
        public const string об_мин = "об_мин";
        
        public const string TicketStageType_ExecutionImpossible = "TicketStageType_ExecutionImpossible";
        
        public const string LifeCycleState_Invalid = "LifeCycleState_Invalid";
        
        public const string OutOfShifts = "OutOfShifts";
        
        public const string DriverNotSpecified = "DriverNotSpecified";
        
        public const string LaborHoursType_NonWorking = "LaborHoursType_NonWorking";
        
        public const string DispatcherSettingsItemType_Release = "DispatcherSettingsItemType_Release";
        
        public const string HasHiddentWorkCentersXCount = "HasHiddentWorkCentersXCount";
        
        public const string ScheduleTemplateType_Week = "ScheduleTemplateType_Week";
        
        public const string UnavailableToChangeProductForXInStateY = "UnavailableToChangeProductForXInStateY";
        
        public const string ClutchPrSerial = "ClutchPrSerial";
        
        public const string SmsTemplateNotFound = "SmsTemplateNotFound";
        
        public const string ReportType_Undefined = "ReportType_Undefined";
        
        public const string ValueMustBeANumber = "ValueMustBeANumber";
        
        public const string Masters = "Masters";
        
        public const string LifeCycleState_New = "LifeCycleState_New";
        
        public const string NC_program = "NC_program";
        
        public const string ProgramTextCheckResult_ProgramTextEquals = "ProgramTextCheckResult_ProgramTextEquals";
        
        public const string EventStateType_ChannelStates = "EventStateType_ChannelStates";
        
        public const string ControlProgramSource_Catalog = "ControlProgramSource_Catalog";
        
        public const string PredefinedEntityCannotBeDeleted = "PredefinedEntityCannotBeDeleted";
        
        public const string Begin = "Begin";
        
        public const string TicketCurrentStageTimestamp = "TicketCurrentStageTimestamp";
        
        public const string ProgramTextCheckResult_ProgramTextDiffersInsignificantly = "ProgramTextCheckResult_ProgramTextDiffersInsignificantly";
        
        public const string SystemDefinedReasonOfDowntime_ShortAdjustment = "SystemDefinedReasonOfDowntime_ShortAdjustment";
        
        public const string WorkCenter = "WorkCenter";
        
        public const string EventStateType_JobCycles = "EventStateType_JobCycles";
        
        public const string Reference = "Reference";
        
        public const string Running = "Running";
        
        public const string IndicatorNotFound = "IndicatorNotFound";
        
        public const string AllowedPeriodForClassifyingHasExpired = "AllowedPeriodForClassifyingHasExpired";
        
        public const string FireReason = "FireReason";
        
        public const string StorageLocationAlreadyExist = "StorageLocationAlreadyExist";
        
        public const string FeedOverride0 = "FeedOverride0";
        
        public const string NCUploadException_InvalidNameFormat = "NCUploadException_InvalidNameFormat";
        
        public const string DowntimeReasonTypes_Service = "DowntimeReasonTypes_Service";
        
        public const string DORSANEXController_Drivers = "DORSANEXController_Drivers";
        
        public const string SystemDefinedReasonOfDowntime_BreakBetweenShifts = "SystemDefinedReasonOfDowntime_BreakBetweenShifts";
        
        public const string PMC = "PMC";
        
        public const string TriggerNotFoundException = "TriggerNotFoundException";
        
        public const string InvalidEmailAddressX = "InvalidEmailAddressX";
        
        public const string LifeCycleState_Changing = "LifeCycleState_Changing";
        
        public const string WorkCenterNotAvailableForUser = "WorkCenterNotAvailableForUser";
        
        public const string Info = "Info";
        
        public const string ShowSubgroups = "ShowSubgroups";
        
        public const string Modules = "Modules";
        
        public const string Amplifier = "Amplifier";
        
        public const string AtLeastOnePropertyShouldBeFilled = "AtLeastOnePropertyShouldBeFilled";
        
        public const string EquipmentNotFound = "EquipmentNotFound";
        
        public const string ErrorLogging = "ErrorLogging";
        
        public const string CommonScriptNotFoundException = "CommonScriptNotFoundException";
        
        public const string OperationStatus_Started = "OperationStatus_Started";
        
        public const string DispatcherSettingsItemType_ProcessingProgram = "DispatcherSettingsItemType_ProcessingProgram";
        
        public const string ScheduleTemplateType_Unknown = "ScheduleTemplateType_Unknown";
        
        public const string TicketStageType_Executing = "TicketStageType_Executing";
        
        public const string Adjustment = "Adjustment";
        
        public const string SwitchedOff = "SwitchedOff";
        
        public const string Mechanics = "Mechanics";
        
        public const string Journal = "Journal";
        
        public const string Fault = "Fault";
        
        public const string DepartmentNames = "DepartmentNames";
        
        public const string Failure_complete_count_handler_invocations = "Failure_complete_count_handler_invocations";
        
        public const string TaskStatus_New = "TaskStatus_New";
        
        public const string MediaFile0AlreadyExists = "MediaFile0AlreadyExists";
        
        public const string Manual = "Manual";
        
        public const string NcProgram = "NcProgram";
        
        public const string CanNotActivateVersion_OnlySingleVersionCanBeActive = "CanNotActivateVersion_OnlySingleVersionCanBeActive";
        
        public const string SignalHandlerNotFound = "SignalHandlerNotFound";
        
        public const string Unscheduled = "Unscheduled";
        
        public const string TicketSource = "TicketSource";
        
        public const string ProgramEventLogging = "ProgramEventLogging";
        
        public const string EventStateType_StateCoverTypes = "EventStateType_StateCoverTypes";
        
        public const string ProductionType_Adjustment = "ProductionType_Adjustment";
        
        public const string CommonScripts = "CommonScripts";
        
        public const string SignalWithSameNameAlreadyExists = "SignalWithSameNameAlreadyExists";
        
        public const string Messages = "Messages";
        
        public const string TypeConverterNotFound = "TypeConverterNotFound";
        
        public const string Success_complete_count_handler_invocations = "Success_complete_count_handler_invocations";
        
        public const string TechnologyOperationType_Prepare = "TechnologyOperationType_Prepare";
        
        public const string IndicatorStorageMode_None = "IndicatorStorageMode_None";
        
        public const string EventStateType_JobOperations = "EventStateType_JobOperations";
        
        public const string DowntimeStopClass_EmergencyStop = "DowntimeStopClass_EmergencyStop";
        
        public const string SingleBlock = "SingleBlock";
        
        public const string Motor_speed = "Motor_speed";
        
        public const string Spindle_override = "Spindle_override";
        
        public const string Undefinded = "Undefinded";
        
        public const string Axis_load = "Axis_load";
        
        public const string HasNoRightsForSiteX = "HasNoRightsForSiteX";
        
        public const string ReportType_External = "ReportType_External";
        
        public const string TechnologyOperationType_MainPiece = "TechnologyOperationType_MainPiece";
        
        public const string CantMarkInactiveVersionAsDeployed = "CantMarkInactiveVersionAsDeployed";
        
        public const string DowntimeStopClass_FeedOverride0 = "DowntimeStopClass_FeedOverride0";
        
        public const string WorkCenterGroup = "WorkCenterGroup";
        
        public const string IndicatorStorageMode_TimescaleDb = "IndicatorStorageMode_TimescaleDb";
        
        public const string ThresholdName = "ThresholdName";
        
        public const string SignalProviderType_ByRecordType = "SignalProviderType_ByRecordType";
        
        public const string Operators = "Operators";
        
        public const string AppendEvents = "AppendEvents";
        
        public const string UnexpectedXmlNamespace = "UnexpectedXmlNamespace";
        
        public const string CannotPostponeJobWithProduction = "CannotPostponeJobWithProduction";
        
        public const string StorageZoneAlreadyExist = "StorageZoneAlreadyExist";
        
        public const string FoundEntriesAndUploadsForProcessingWithStartDate = "FoundEntriesAndUploadsForProcessingWithStartDate";
        
        public const string ProcessingCompleted = "ProcessingCompleted";
        
        public const string OperationalStateDiagramByGroup = "OperationalStateDiagramByGroup";
        
        public const string DowntimeReasonTypes_Break = "DowntimeReasonTypes_Break";
        
        public const string Waiting = "Waiting";
        
        public const string InsufficientRights0 = "InsufficientRights0";
        
        public const string TaskStatus_Error = "TaskStatus_Error";
        
        public const string ServerStatus = "ServerStatus";
        
        public const string StageXHasJobY = "StageXHasJobY";
        
        public const string Spindle_load = "Spindle_load";
        
        public const string Jobs = "Jobs";
        
        public const string ScriptFailedToStop0Exception = "ScriptFailedToStop0Exception";
        
        public const string EquipmentDescription = "EquipmentDescription";
        
        public const string DowntimeReasonTypes_Fault = "DowntimeReasonTypes_Fault";
        
        public const string AttemptToRegisterNegativeProductionWithoutMasterApproval = "AttemptToRegisterNegativeProductionWithoutMasterApproval";
        
        public const string JobCompletionType_WithoutConditions = "JobCompletionType_WithoutConditions";
        
        public const string TicketStageType_ExecutionRefused = "TicketStageType_ExecutionRefused";
        
        public const string Operator = "Operator";
        
        public const string EquipmentName = "EquipmentName";
        
        public const string DORSANEXTree_License = "DORSANEXTree_License";
        
        public const string ServerStatusType_Online = "ServerStatusType_Online";
        
        public const string UnavailableToChangeProductForXJobYRunned = "UnavailableToChangeProductForXJobYRunned";
        
        public const string None = "None";
        
        public const string Enterprises = "Enterprises";
        
        public const string ProgramTextCheckResult_Undefined = "ProgramTextCheckResult_Undefined";
        
        public const string EventStateType_ProgramUpload = "EventStateType_ProgramUpload";
        
        public const string EventStateType_WorkCenterStates = "EventStateType_WorkCenterStates";
        
        public const string RefToZero = "RefToZero";
        
        public const string SignalProviderType_ByServerStateName = "SignalProviderType_ByServerStateName";
        
        public const string TicketStageType_CompletedByExecutor = "TicketStageType_CompletedByExecutor";
        
        public const string NonWorkingTime = "NonWorkingTime";
        
        public const string PMCs = "PMCs";
        
        public const string SystemUserName = "SystemUserName";
        
        public const string ChannelException_MachineDoesNotSupportProgramSelect = "ChannelException_MachineDoesNotSupportProgramSelect";
        
        public const string AnotherJobIsStartedAndSuspendedAtThisEquipmentException = "AnotherJobIsStartedAndSuspendedAtThisEquipmentException";
        
        public const string OverproductionProhibited = "OverproductionProhibited";
        
        public const string Empty = "Empty";
        
        public const string DispatcherSettingsItemType_OrderCycle = "DispatcherSettingsItemType_OrderCycle";
        
        public const string Description = "Description";
        
        public const string ParameterSetName = "ParameterSetName";
        
        public const string ManageKPI = "ManageKPI";
        
        public const string EventStateType_Maintenance = "EventStateType_Maintenance";
        
        public const string ServerStateNameMustBePresent = "ServerStateNameMustBePresent";
        
        public const string TypeConverterForTypeNotFound = "TypeConverterForTypeNotFound";
        
        public const string EventStateType_ServerStatus = "EventStateType_ServerStatus";
        
        public const string MachineDiagram = "MachineDiagram";
        
        public const string ReleaseCountingType_ByNorm = "ReleaseCountingType_ByNorm";
        
        public const string TeachIn = "TeachIn";
        
        public const string JobCompletionType_ByPlan = "JobCompletionType_ByPlan";
        
        public const string StorageUnitAlreadyExist = "StorageUnitAlreadyExist";
        
        public const string ProgramUploadNotAllowedForThisDevice = "ProgramUploadNotAllowedForThisDevice";
        
        public const string CurrentFrameText = "CurrentFrameText";
        
        public const string Dashboard = "Dashboard";
        
        public const string NoLicense = "NoLicense";
        
        public const string DowntimeStopClass_Reset = "DowntimeStopClass_Reset";
        
        public const string Undefined = "Undefined";
        
        public const string Title_ControlProgramSource = "Title_ControlProgramSource";
        
        public const string UserNotFound = "UserNotFound";
        
        public const string ManageMicroservices = "ManageMicroservices";
        
        public const string DirectoryNotFoundException = "DirectoryNotFoundException";
        
        public const string ProgramTextCheckResult_ErrorDownloadProgram = "ProgramTextCheckResult_ErrorDownloadProgram";
        
        public const string DepartmentName = "DepartmentName";
        
        public const string PageType_Operator = "PageType_Operator";
        
        public const string DispatcherRecordType_Downtime = "DispatcherRecordType_Downtime";
        
        public const string Edit = "Edit";
        
        public const string EventStateType_Tools = "EventStateType_Tools";
        
        public const string ThresholdDescriptorNotFound = "ThresholdDescriptorNotFound";
        
        public const string MachineProgramLoggingInfo = "MachineProgramLoggingInfo";
        
        public const string IndicatorName = "IndicatorName";
        
        public const string LocalizedNamesCollectionIsEmpty = "LocalizedNamesCollectionIsEmpty";
        
        public const string JobStatus_New = "JobStatus_New";
        
        public const string CannotStartJobVersionOfControlProgramIsNotSet = "CannotStartJobVersionOfControlProgramIsNotSet";
        
        public const string IncorrectColorFormat = "IncorrectColorFormat";
        
        public const string CanNotFoundStaffEntity = "CanNotFoundStaffEntity";
        
        public const string TicketUrl = "TicketUrl";
        
        public const string ProductionType_ProductionWithAdjustment = "ProductionType_ProductionWithAdjustment";
        
        public const string FileFormat_PlainTextCp866 = "FileFormat_PlainTextCp866";
        
        public const string Created = "Created";
        
        public const string AgentInfoController_InstallerWithName0HasNotFound = "AgentInfoController_InstallerWithName0HasNotFound";
        
        public const string ObjectWithIdentifierDoesNotImplementICertificateContainer = "ObjectWithIdentifierDoesNotImplementICertificateContainer";
        
        public const string DowntimeStopClass_Interrupted = "DowntimeStopClass_Interrupted";
        
        public const string StageXUnavailableChangeStateYToStateZ = "StageXUnavailableChangeStateYToStateZ";
        
        public const string WrongIdentifierOfParentNode0 = "WrongIdentifierOfParentNode0";
        
        public const string PersonalShiftIsAlreadyOpened = "PersonalShiftIsAlreadyOpened";
        
        public const string MachineMode_Idle = "MachineMode_Idle";
        
        public const string Feedrate_override = "Feedrate_override";
        
        public const string ThresholdValue = "ThresholdValue";
        
        public const string FileNotFound0 = "FileNotFound0";
        
        public const string TaskStatus_Running = "TaskStatus_Running";
        
        public const string SwitchedOn = "SwitchedOn";
        
        public const string Departments = "Departments";
        
        public const string InvalidTransformationToMnemonicDashboard = "InvalidTransformationToMnemonicDashboard";
        
        public const string Accident = "Accident";
        
        public const string ManageCleaning = "ManageCleaning";
        
        public const string PesonnelNumberXIsNotUnique = "PesonnelNumberXIsNotUnique";
        
        public const string CantChangeDeploymentMarkOfCPWithoutActiveVersion = "CantChangeDeploymentMarkOfCPWithoutActiveVersion";
        
        public const string CantMergeRangesThatDontIntersect = "CantMergeRangesThatDontIntersect";
        
        public const string DispatcherRecordStatus_Approved = "DispatcherRecordStatus_Approved";
        
        public const string ClutchPrPart = "ClutchPrPart";
        
        public const string ProgramTextCheckResult_VersionOfControlProgramAmbiguity = "ProgramTextCheckResult_VersionOfControlProgramAmbiguity";
        
        public const string EquipmentModuleNotFound = "EquipmentModuleNotFound";
        
        public const string EndMustBeLaterThanStart = "EndMustBeLaterThanStart";
        
        public const string Paths = "Paths";
        
        public const string InvalidRecordsCount = "InvalidRecordsCount";
        
        public const string DispatcherSettingsItemType_Signal = "DispatcherSettingsItemType_Signal";
        
        public const string Cancel = "Cancel";
        
        public const string MetatagBehaviour_Product = "MetatagBehaviour_Product";
        
        public const string ProductLineLotStatus_Processing = "ProductLineLotStatus_Processing";
        
        public const string Channels = "Channels";
        
        public const string InvalidLicenseFileUploaded = "InvalidLicenseFileUploaded";
        
        public const string StageXHadJobRuns = "StageXHadJobRuns";
        
        public const string DORSANEXController_Transport = "DORSANEXController_Transport";
        
        public const string Maintenance = "Maintenance";
        
        public const string ViewKPI = "ViewKPI";
        
        public const string Name = "Name";
        
        public const string IndicatorStorageMode_FileSystem = "IndicatorStorageMode_FileSystem";
        
        public const string Milling = "Milling";
        
        public const string TechnologyOperationType_FinalPiece = "TechnologyOperationType_FinalPiece";
        
        public const string PercentageProductiveTimeProgramProcessingEvents = "PercentageProductiveTimeProgramProcessingEvents";
        
        public const string Motor_output_gear = "Motor_output_gear";
        
        public const string DORSANEXController_States = "DORSANEXController_States";
        
        public const string SetDaysCount = "SetDaysCount";
        
        public const string EmailTemplateNotFound = "EmailTemplateNotFound";
        
        public const string Rapid_traverse_override = "Rapid_traverse_override";
        
        public const string Signal_total_fires = "Signal_total_fires";
        
        public const string EventStateType_JobOutputs = "EventStateType_JobOutputs";
        
        public const string MetatagBehaviour_None = "MetatagBehaviour_None";
        
        public const string Setup = "Setup";
        
        public const string MicroserviceIsUnavailable = "MicroserviceIsUnavailable";
        
        public const string ProductionType_Maintenance = "ProductionType_Maintenance";
        
        public const string Jog = "Jog";
        
        public const string ProductNotSelected = "ProductNotSelected";
        
        public const string ChannelException_MachineDoesNotSupportScreenCapture = "ChannelException_MachineDoesNotSupportScreenCapture";
        
        public const string ComponentSupplyingType_Producing = "ComponentSupplyingType_Producing";
        
        public const string OrderX = "OrderX";
        
        public const string ControlProgramName = "ControlProgramName";
        
        public const string DispatcherSettingsItemType_Emergency = "DispatcherSettingsItemType_Emergency";
        
        public const string DowntimeStopClass_ActiveM00M01 = "DowntimeStopClass_ActiveM00M01";
        
        public const string Interrupted = "Interrupted";
        
        public const string PostponeJob = "PostponeJob";
        
        public const string Default = "Default";
        
        public const string PlannedQuantityMustBeGreater0 = "PlannedQuantityMustBeGreater0";
        
        public const string Status_NotActive = "Status_NotActive";
        
        public const string Reason_EventInfo = "Reason_EventInfo";
        
        public const string ReportLogHasNoContent = "ReportLogHasNoContent";
        
        public const string Path = "Path";
        
        public const string Automatic = "Automatic";
        
        public const string SubProcessingPrograms = "SubProcessingPrograms";
        
        public const string ProductLineLotStatus_SecondRun = "ProductLineLotStatus_SecondRun";
        
        public const string WrongSortOrFilterParameterException = "WrongSortOrFilterParameterException";
        
        public const string InvalidTransformationFromMnemonicDashboard = "InvalidTransformationFromMnemonicDashboard";
        
        public const string PLCs = "PLCs";
        
        public const string Completed = "Completed";
        
        public const string StarterPart = "StarterPart";
        
        public const string EventStateType_ControlProgramExecution = "EventStateType_ControlProgramExecution";
        
        public const string CurrentFrameNumber = "CurrentFrameNumber";
        
        public const string EventStateType_Signals = "EventStateType_Signals";
        
        public const string ExceptionInfoDeserializationFailed0 = "ExceptionInfoDeserializationFailed0";
        
        public const string ThresholdSeverity_High = "ThresholdSeverity_High";
        
        public const string TicketStageType_AcceptedByAuthor = "TicketStageType_AcceptedByAuthor";
        
        public const string StartDateMustBeLessEndDateException = "StartDateMustBeLessEndDateException";
        
        public const string Ignored = "Ignored";
        
        public const string PersonalShiftMustBeOpenedToPerformActionOnJob = "PersonalShiftMustBeOpenedToPerformActionOnJob";
        
        public const string ViewEvents = "ViewEvents";
        
        public const string ZeroProductionNotAllowed = "ZeroProductionNotAllowed";
        
        public const string ReportNotFound = "ReportNotFound";
        
        public const string Motor_temperature = "Motor_temperature";
        
        public const string OvertimeConditionType_All = "OvertimeConditionType_All";
        
        public const string Diagnostic = "Diagnostic";
        
        public const string WorkCenterAccessDenied = "WorkCenterAccessDenied";
        
        public const string UserLinkedToMoreThanOnePersonalsX = "UserLinkedToMoreThanOnePersonalsX";
        
        public const string InvalidFileFormat = "InvalidFileFormat";
        
        public const string DispatcherSettingsItemType_Message = "DispatcherSettingsItemType_Message";
        
        public const string SkipFrameAutomatic = "SkipFrameAutomatic";
        
        public const string Read_records_count = "Read_records_count";
        
        public const string JobStatus_Started = "JobStatus_Started";
        
        public const string DispatcherSettingsItemType_Order = "DispatcherSettingsItemType_Order";
        
        public const string Off = "Off";
        
        public const string TimeLineEventDiagram = "TimeLineEventDiagram";
        
        public const string ExtraFieldProperty0IsEmpty = "ExtraFieldProperty0IsEmpty";
        
        public const string DispatcherRecordStatus_Open = "DispatcherRecordStatus_Open";
        
        public const string MDI = "MDI";
        
        public const string DowntimeStopClass_SingleBlock = "DowntimeStopClass_SingleBlock";
        
        public const string Channel = "Channel";
        
        public const string Actual_spindle_load = "Actual_spindle_load";
        
        public const string FileFormat_PlainTextUTF8 = "FileFormat_PlainTextUTF8";
        
        public const string Total_count_handler_invocations = "Total_count_handler_invocations";
        
        public const string ParameterName = "ParameterName";
        
        public const string Generals = "Generals";
        
        public const string JobStatus_Completed = "JobStatus_Completed";
        
        public const string ReleaseRecordsProcessed = "ReleaseRecordsProcessed";
        
        public const string CNC = "CNC";
        
        public const string MachineProgramProcessingInfo = "MachineProgramProcessingInfo";
        
        public const string TicketComment = "TicketComment";
        
        public const string Schedule = "Schedule";
        
        public const string CantRemoveEquipmentXBecauseItAssignedForJobY = "CantRemoveEquipmentXBecauseItAssignedForJobY";
        
        public const string AllDay = "AllDay";
        
        public const string Indicators = "Indicators";
        
        public const string EmailAuthenticationType_LoginPassword = "EmailAuthenticationType_LoginPassword";
        
        public const string Field0CantBeEmpty = "Field0CantBeEmpty";
        
        public const string InvalidPersonalNumberValue = "InvalidPersonalNumberValue";
        
        public const string FileFormat_PlainTextAscii = "FileFormat_PlainTextAscii";
        
        public const string TaskStatus_InQueue = "TaskStatus_InQueue";
        
        public const string DowntimeStopClass_ManualStop = "DowntimeStopClass_ManualStop";
        
        public const string InvalidDaysCount = "InvalidDaysCount";
        
        public const string Timers = "Timers";
        
        public const string Total_number_of_machined_parts = "Total_number_of_machined_parts";
        
        public const string EventStateType_PersonalShifts = "EventStateType_PersonalShifts";
        
        public const string HasNoRightsForDepartmentX = "HasNoRightsForDepartmentX";
        
        public const string DowntimeStopClass_None = "DowntimeStopClass_None";
        
        public const string EntityIsInStateXAndRemovingAllowedInStatesY = "EntityIsInStateXAndRemovingAllowedInStatesY";
        
        public const string CannotOpenFile0 = "CannotOpenFile0";
        
        public const string OperationStatus_Completed = "OperationStatus_Completed";
        
        public const string NotActive = "NotActive";
        
        public const string Handler_s_task_creating_elapsed_time__in_milliseconds_ = "Handler_s_task_creating_elapsed_time__in_milliseconds_";
        
        public const string UnableToSaveNotUniqueValue0 = "UnableToSaveNotUniqueValue0";
        
        public const string JobStatus_Scheduled = "JobStatus_Scheduled";
        
        public const string ThresholdSeverity_Information = "ThresholdSeverity_Information";
        
        public const string DispatcherRecordType_OrderCycle = "DispatcherRecordType_OrderCycle";
        
        public const string Signal_total_events = "Signal_total_events";
        
        public const string EmergencyStop = "EmergencyStop";
        
        public const string FileFormat_PlainTextUTF32 = "FileFormat_PlainTextUTF32";
        
        public const string ManualStop = "ManualStop";
        
        public const string Read_bytes_count_per_second = "Read_bytes_count_per_second";
        
        public const string EnterpriseNotFound = "EnterpriseNotFound";
        
        public const string Orders = "Orders";
        
        public const string ThresholdSeverity_Average = "ThresholdSeverity_Average";
        
        public const string Autoclassify = "Autoclassify";
        
        public const string CantChangeMaintenanceType = "CantChangeMaintenanceType";
        
        public const string Recommence = "Recommence";
        
        public const string Read_time = "Read_time";
        
        public const string EventStateType_SubprogramExecution = "EventStateType_SubprogramExecution";
        
        public const string CantRemoveOrderXWithMessageY = "CantRemoveOrderXWithMessageY";
        
        public const string EquipmentIdXNotFound = "EquipmentIdXNotFound";
        
        public const string Fires = "Fires";
        
        public const string ActiveM00M01 = "ActiveM00M01";
        
        public const string Devices = "Devices";
        
        public const string Product0HasNoActiveVersion = "Product0HasNoActiveVersion";
        
        public const string ExtraField0AlreadyExists = "ExtraField0AlreadyExists";
        
        public const string OvertimeConditionType_Any = "OvertimeConditionType_Any";
        
        public const string SystemDefinedReasonOfDowntime_ShortEmergencyStop = "SystemDefinedReasonOfDowntime_ShortEmergencyStop";
        
        public const string DispatcherSettingsItemType_OperatorRequest = "DispatcherSettingsItemType_OperatorRequest";
        
        public const string Active = "Active";
        
        public const string FailedToCheckLicenseStatus = "FailedToCheckLicenseStatus";
        
        public const string DowntimeReasonTypes_ShortDowntime = "DowntimeReasonTypes_ShortDowntime";
        
        public const string ErrorWhilePerformingOperation = "ErrorWhilePerformingOperation";
        
        public const string WrongUID = "WrongUID";
        
        public const string Success = "Success";
        
        public const string TechnologyStageX = "TechnologyStageX";
        
        public const string MachineStatePieChart = "MachineStatePieChart";
        
        public const string ErrorMessages = "ErrorMessages";
        
        public const string MachineModes = "MachineModes";
        
        public const string EquipmentSummaryState = "EquipmentSummaryState";
        
        public const string DispatcherRecordStatus_InProgress = "DispatcherRecordStatus_InProgress";
        
        public const string On = "On";
        
        public const string DowntimeReasonTypes_Scheduling = "DowntimeReasonTypes_Scheduling";
        
        public const string Incremental = "Incremental";
        
        public const string UserActivityFilterAttributeError = "UserActivityFilterAttributeError";
        
        public const string FailedToRecordUserSession = "FailedToRecordUserSession";
        
        public const string Scheduled = "Scheduled";
        
        public const string FileNotFound = "FileNotFound";
        
        public const string PageType_Jobs = "PageType_Jobs";
        
        public const string Comment = "Comment";
    }
}
