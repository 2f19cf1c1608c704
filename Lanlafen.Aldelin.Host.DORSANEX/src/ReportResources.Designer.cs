namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using System;
    
    
    /// <summary>
    ///   Represents a strongly typed resource class, that is used for looking up localized strings, etc.
    /// </summary>
    public class ReportResources {
        
        public const string EndPlan = "EndPlan";
        
        public const string ShowInnovations = "ShowInnovations";
        
        public const string End = "End";
        
        public const string ReasonEndDate = "ReasonEndDate";
        
        public const string IsAdditionalTime = "IsAdditionalTime";
        
        public const string StatesBarReport = "StatesBarReport";
        
        public const string ReportStarted = "ReportStarted";
        
        public const string OtherWaitingTime = "OtherWaitingTime";
        
        public const string ShiftList_X = "ShiftList_X";
        
        public const string State = "State";
        
        public const string Consumption = "Consumption";
        
        public const string Type = "Type";
        
        public const string PlanActualAnalysis = "PlanActualAnalysis";
        
        public const string CompletionStatusOfControlProgram = "CompletionStatusOfControlProgram";
        
        public const string KpiExtendedReport = "KpiExtendedReport";
        
        public const string Undefined_legend = "Undefined_legend";
        
        public const string Identifier = "Identifier";
        
        public const string DowntimeReasons = "DowntimeReasons";
        
        public const string EmergencyStopWaitingTime = "EmergencyStopWaitingTime";
        
        public const string Job = "Job";
        
        public const string ReportStartingCancelled = "ReportStartingCancelled";
        
        public const string Downtimes_sheetName = "Downtimes_sheetName";
        
        public const string AnalysisOfSummaryOutputReport = "AnalysisOfSummaryOutputReport";
        
        public const string CreationDate = "CreationDate";
        
        public const string Production_legend = "Production_legend";
        
        public const string EquipmentLoadByPeriodFromXToYPerDayReport = "EquipmentLoadByPeriodFromXToYPerDayReport";
        
        public const string CancellingReportError = "CancellingReportError";
        
        public const string UndefinedComment = "UndefinedComment";
        
        public const string ControlPrograms = "ControlPrograms";
        
        public const string To = "To";
        
        public const string ActualPeriod = "ActualPeriod";
        
        public const string TimeDistributionData = "TimeDistributionData";
        
        public const string TotalDurationByText = "TotalDurationByText";
        
        public const string ActualDuration = "ActualDuration";
        
        public const string Department = "Department";
        
        public const string ProductVersionName = "ProductVersionName";
        
        public const string WorkCenterStatesByShiftsReport = "WorkCenterStatesByShiftsReport";
        
        public const string Start = "Start";
        
        public const string Date = "Date";
        
        public const string DataType = "DataType";
        
        public const string Production = "Production";
        
        public const string LineStatisticByProductsReport = "LineStatisticByProductsReport";
        
        public const string SwitchedOffComment = "SwitchedOffComment";
        
        public const string Indicator = "Indicator";
        
        public const string EmergencyStop_legend = "EmergencyStop_legend";
        
        public const string Quantity = "Quantity";
        
        public const string RejectedQuantity = "RejectedQuantity";
        
        public const string PeriodLegend = "PeriodLegend";
        
        public const string StatesBarReportHorizontal = "StatesBarReportHorizontal";
        
        public const string TimeAndReasonsScheduledDowntime = "TimeAndReasonsScheduledDowntime";
        
        public const string ProcessingCount = "ProcessingCount";
        
        public const string OtherStates = "OtherStates";
        
        public const string DeviceNumber = "DeviceNumber";

        public const string Shifts_sheetName = "Shifts_sheetName";
        
        public const string Downtime = "Downtime";
        
        public const string No = "No";
        
        public const string WorkloadDynamicsReport = "WorkloadDynamicsReport";
        
        public const string PieceLength = "PieceLength";
        
        public const string ComparisionResult = "ComparisionResult";
        
        public const string SwitchedOff_h = "SwitchedOff_h";
        
        public const string ShowMaintenances = "ShowMaintenances";
        
        public const string TotalCountByText = "TotalCountByText";
        
        public const string TimeAndReasonsUnscheduledDowntime = "TimeAndReasonsUnscheduledDowntime";
        
        public const string Data = "Data";
        
        public const string PersonalShiftDuration = "PersonalShiftDuration";
        
        public const string DowntimeReasonGroups = "DowntimeReasonGroups";
        
        public const string Unclassified = "Unclassified";
        
        public const string Event = "Event";
        
        public const string DurationPerCycle = "DurationPerCycle";
        
        public const string StartTime = "StartTime";
        
        public const string Maintenance_legend = "Maintenance_legend";
        
        public const string Plan = "Plan";
        
        public const string Time = "Time";
        
        public const string SwitchedOnState = "SwitchedOnState";
        
        public const string EquipmentLoadByPeriodFromXToYReport = "EquipmentLoadByPeriodFromXToYReport";
        
        public const string OperationDuration = "OperationDuration";
        
        public const string ShowUnclassified = "ShowUnclassified";
        
        public const string OperationRunSuspendReasons = "OperationRunSuspendReasons";
        
        public const string JobType = "JobType";
        
        public const string EmergencyStopComment = "EmergencyStopComment";
        
        public const string CancellingReport = "CancellingReport";
        
        public const string PeriodFromTo = "PeriodFromTo";
        
        public const string StartDate = "StartDate";
        
        public const string ProgramCycleStatusesReport = "ProgramCycleStatusesReport";
        
        public const string PlanningQuantity = "PlanningQuantity";
        
        public const string TotalNormDuration = "TotalNormDuration";
        
        public const string DownloadingLogNotSupported = "DownloadingLogNotSupported";
        
        public const string ErrorNumber = "ErrorNumber";
        
        public const string Utilization = "Utilization";
        
        public const string EquipmentStateAllocationByPersonalShift = "EquipmentStateAllocationByPersonalShift";
        
        public const string DefectedQuantityShort = "DefectedQuantityShort";
        
        public const string Summary = "Summary";
        
        public const string ProductionDate = "ProductionDate";
        
        public const string StartActual = "StartActual";
        
        public const string DownloadingReport = "DownloadingReport";
        
        public const string StopClass = "StopClass";
        
        public const string Site = "Site";
        
        public const string AnotherDowntimes = "AnotherDowntimes";
        
        public const string Seconds_short = "Seconds_short";
        
        public const string ReasonStartDate = "ReasonStartDate";
        
        public const string ProductName = "ProductName";
        
        public const string MaxDuration = "MaxDuration";
        
        public const string DowntimeReason = "DowntimeReason";
        
        public const string Technological = "Technological";
        
        public const string SuccessfullyCompletedProgramsCount = "SuccessfullyCompletedProgramsCount";
        
        public const string StopDate = "StopDate";
        
        public const string QuantityComponent = "QuantityComponent";
        
        public const string WorkingHoursType = "WorkingHoursType";
        
        public const string TotalByState = "TotalByState";
        
        public const string DownloadingReportError = "DownloadingReportError";
        
        public const string OperationalStateReport = "OperationalStateReport";
        
        public const string AdjustmentEnd = "AdjustmentEnd";
        
        public const string Minute_postfix = "Minute_postfix";
        
        public const string Author = "Author";
        
        public const string SubtotalPercent = "SubtotalPercent";
        
        public const string Technology = "Technology";
        
        public const string DownloadingLogCompleted = "DownloadingLogCompleted";
        
        public const string Category = "Category";
        
        public const string Equipment = "Equipment";
        
        public const string AverageUtilization = "AverageUtilization";
        
        public const string StartingReport = "StartingReport";
        
        public const string DownloadingReportCompleted = "DownloadingReportCompleted";
        
        public const string Yes = "Yes";
        
        public const string TechnologyStageOperation = "TechnologyStageOperation";
        
        public const string States = "States";
        
        public const string ProductiveTimePercent = "ProductiveTimePercent";
        
        public const string Hours = "Hours";
        
        public const string SwitchedOnWaitingTime = "SwitchedOnWaitingTime";
        
        public const string PlanActualV2Report = "PlanActualV2Report";
        
        public const string DepartmentUtilization = "DepartmentUtilization";
        
        public const string Maintenance_h = "Maintenance_h";
        
        public const string Hour_postfix = "Hour_postfix";

        public const string Data_sheetName = "Data_sheetName";
        
        public const string DynamicsOfDowntimeReasonsReport = "DynamicsOfDowntimeReasonsReport";
        
        public const string AssessmentTime = "AssessmentTime";
        
        public const string Legend = "Legend";
        
        public const string AdjustmentComment = "AdjustmentComment";
        
        public const string PersonalShiftEnd = "PersonalShiftEnd";
        
        public const string Minutes = "Minutes";
        
        public const string Other = "Other";
        
        public const string Count = "Count";
        
        public const string EndActual = "EndActual";
        
        public const string EquipmentDowntimeReport = "EquipmentDowntimeReport";
        
        public const string DowntimeComments = "DowntimeComments";
        
        public const string NoGeneralParametersSpecified = "NoGeneralParametersSpecified";
        
        public const string Errors = "Errors";
        
        public const string GroupPeriod = "GroupPeriod";
        
        public const string PersonnelNumber = "PersonnelNumber";
        
        public const string Downtime_legend = "Downtime_legend";
        
        public const string ReportCancelled = "ReportCancelled";
        
        public const string GroupName = "GroupName";
        
        public const string Articul = "Articul";
        
        public const string WarpRemain = "WarpRemain";
        
        public const string FinalStatus = "FinalStatus";
        
        public const string Innovation_h = "Innovation_h";
        
        public const string Adjustment_legend = "Adjustment_legend";
        
        public const string StartPlan = "StartPlan";
        
        public const string WithoutDowntimesSuffix = "WithoutDowntimesSuffix";
        
        public const string Downtime_h = "Downtime_h";
        
        public const string HasSecondRun = "HasSecondRun";
        
        public const string Period = "Period";
        
        public const string EmergencyStopReason = "EmergencyStopReason";
        
        public const string DurationWithoutOvertimesAndSuspends = "DurationWithoutOvertimesAndSuspends";
        
        public const string TotalDuration = "TotalDuration";

        public const string All = "All";

        public const string Consolidate_sheetName = "Consolidate_sheetName";

        public const string Selected = "Selected";

        public const string Materials = "Materials";

        public const string DowntimeGroups_sheetName = "DowntimeGroups_sheetName";

        public const string PersonalShiftStart = "PersonalShiftStart";
        
        public const string ConsiderUtilizationStates = "ConsiderUtilizationStates";
        
        public const string ReportTimeout = "ReportTimeout";
        
        public const string AnalysisOfOutputReport = "AnalysisOfOutputReport";
        
        public const string OperationTime = "OperationTime";
        
        public const string MachineRefill = "MachineRefill";
        
        public const string PeriodEnd = "PeriodEnd";
        
        public const string DepartmentComplexReport = "DepartmentComplexReport";
        
        public const string ControlProgram = "ControlProgram";

        public const string AcceptedQuantityShort = "AcceptedQuantityShort";

        public const string Duration_hours = "Duration_hours";
        
        public const string PlanAnalysisReport = "PlanAnalysisReport";
        
        public const string RunDate = "RunDate";
        
        public const string Reason = "Reason";
        
        public const string Adjustment = "Adjustment";
        
        public const string SwitchedOff = "SwitchedOff";
        
        public const string EquipmentDowntimeCategories_sheetName = "EquipmentDowntimeCategories_sheetName";
        
        public const string DowntimeCategories = "DowntimeCategories";
        
        public const string CompletedCount = "CompletedCount";
        
        public const string EmergencyStop_h = "EmergencyStop_h";
        
        public const string Emergency = "Emergency";
        
        public const string MachineStatePieChartReport = "MachineStatePieChartReport";
        
        public const string ActualQuantity = "ActualQuantity";
        
        public const string PeriodStart = "PeriodStart";
        
        public const string TechnologyStage = "TechnologyStage";
        
        public const string AcceptedQuantity = "AcceptedQuantity";
        
        public const string CompletedProgramCyclesReport = "CompletedProgramCyclesReport";
        
        public const string ProgramProductiveTimeReport = "ProgramProductiveTimeReport";
        
        public const string Status = "Status";
        
        public const string InventoryNumber = "InventoryNumber";
        
        public const string Total = "Total";
        
        public const string AdjustmentDuration = "AdjustmentDuration";
        
        public const string ReportStartingError = "ReportStartingError";
        
        public const string UsefulTimePercentV2ReportName = "UsefulTimePercentV2ReportName";
        
        public const string Value = "Value";
        
        public const string ShoqUnclassified = "ShoqUnclassified";
        
        public const string Operator = "Operator";
        
        public const string EquipmentName = "EquipmentName";
        
        public const string User = "User";
        
        public const string Innovation = "Innovation";
        
        public const string Hours_short = "Hours_short";
        
        public const string MachineGroupStatesDowntimeReport = "MachineGroupStatesDowntimeReport";
        
        public const string NonWorkingTime = "NonWorkingTime";
        
        public const string Code = "Code";
        
        public const string Description = "Description";
        
        public const string WaitOrder = "WaitOrder";
        
        public const string AvgDuration = "AvgDuration";
        
        public const string Week = "Week";
        
        public const string Products = "Products";
        
        public const string Parameter = "Parameter";
        
        public const string FractionOfTimePercent = "FractionOfTimePercent";
        
        public const string SwitchedOnComment = "SwitchedOnComment";
        
        public const string UnknownQuantity = "UnknownQuantity";
        
        public const string MachineTime = "MachineTime";
        
        public const string OperationalStateByPeriodReport = "OperationalStateByPeriodReport";
        
        public const string Undefined = "Undefined";
        
        public const string ErrorCode = "ErrorCode";

        public const string States_sheetName = "States_sheetName";
        
        public const string PlanningPeriod = "PlanningPeriod";
        
        public const string InProgress = "InProgress";
        
        public const string TotalTime = "TotalTime";
        
        public const string ProductionLineStatistic = "ProductionLineStatistic";
        
        public const string DeviceClass = "DeviceClass";
        
        public const string Equipments = "Equipments";
        
        public const string QuantityPlan = "QuantityPlan";
        
        public const string SwitchedOff_legend = "SwitchedOff_legend";

        public const string Text = "Text";

        public const string ProductCode = "ProductCode";
        
        public const string StatesWithUtilizationAndReasonReportName = "StatesWithUtilizationAndReasonReportName";

        public const string Total_sheetName = "Total_sheetName";

        public const string Duration = "Duration";

        public const string IgnoredDowntimeStatus = "IgnoredDowntimeStatus";
        
        public const string DowntimeAndOtherStates = "DowntimeAndOtherStates";
        
        public const string IndicatorsReport = "IndicatorsReport";
        
        public const string ProcessedDowntimeStatus = "ProcessedDowntimeStatus";
        
        public const string SwitchedOn = "SwitchedOn";
        
        public const string Group = "Group";
        
        public const string Departments = "Departments";
        
        public const string Cycle = "Cycle";
        
        public const string TimeDistribution = "TimeDistribution";
        
        public const string ErrorLoggingReport = "ErrorLoggingReport";
        
        public const string DowntimeDuration = "DowntimeDuration";
        
        public const string DataForChart = "DataForChart";
        
        public const string SecondRun = "SecondRun";
        
        public const string SupplyingType = "SupplyingType";
        
        public const string MinDuration = "MinDuration";
        
        public const string TimeFund = "TimeFund";
        
        public const string AdditionalTimeOvertimes = "AdditionalTimeOvertimes";
        
        public const string ShowRelease = "ShowRelease";
        
        public const string MachineDowntimeComplexReport = "MachineDowntimeComplexReport";
        
        public const string SourceControl_ReportTitle = "SourceControl_ReportTitle";
        
        public const string Maintenance = "Maintenance";
        
        public const string Name = "Name";
        
        public const string TotalQuantityShort = "TotalQuantityShort";
        
        public const string Commentaries = "Commentaries";
        
        public const string Minutes_short = "Minutes_short";
        
        public const string DowntimeStatuses = "DowntimeStatuses";
        
        public const string PartlyAcceptedQuantityShort = "PartlyAcceptedQuantityShort";
        
        public const string TotalCountByTypes = "TotalCountByTypes";
        
        public const string TransportCode = "TransportCode";
        
        public const string EquipmentDowntimes = "EquipmentDowntimes";
        
        public const string OvertimeReasons = "OvertimeReasons";
        
        public const string From = "From";
        
        public const string Shifts = "Shifts";
        
        public const string Completed = "Completed";
        
        public const string ReportCompleted = "ReportCompleted";
        
        public const string Duration_sec = "Duration_sec";
        
        public const string DisplayedStates = "DisplayedStates";
        
        public const string TotalByEquipment = "TotalByEquipment";
        
        public const string UsefulTimePercent = "UsefulTimePercent";
        
        public const string TotalDowntimeDuration = "TotalDowntimeDuration";
        
        public const string LastFrameNumber = "LastFrameNumber";
        
        public const string OrderNumber = "OrderNumber";
        
        public const string Shift = "Shift";
        
        public const string KpiContext = "KpiContext";
        
        public const string ProgramName = "ProgramName";
        
        public const string ShowAdjustments = "ShowAdjustments";
        
        public const string Adjustment_h = "Adjustment_h";
        
        public const string Channel = "Channel";
        
        public const string Production_h = "Production_h";
        
        public const string Indicators = "Indicators";
        
        public const string AdjustmentWaitingTime = "AdjustmentWaitingTime";
        
        public const string StopClasses = "StopClasses";
        
        public const string StateSuffix = "StateSuffix";
        
        public const string TimeAndReasonsUndefinedDowntime = "TimeAndReasonsUndefinedDowntime";
        
        public const string IncludeWholeJobReportLabel = "IncludeWholeJobReportLabel";
        
        public const string TPM = "TPM";
        
        public const string FirstFrameNumber = "FirstFrameNumber";
        
        public const string PrecedentBarReport = "PrecedentBarReport";
        
        public const string Downtimes = "Downtimes";
        
        public const string EmergencyStop = "EmergencyStop";
        
        public const string ErrorText = "ErrorText";
        
        public const string Innovation_legend = "Innovation_legend";
        
        public const string StatesBarReportVertical = "StatesBarReportVertical";
        
        public const string Main = "Main";
        
        public const string TotalDurationByType = "TotalDurationByType";
        
        public const string KpiReport = "KpiReport";
        
        public const string Model = "Model";
        
        public const string FromStock = "FromStock";
        
        public const string AdjustmentStart = "AdjustmentStart";
        
        public const string Undefined_h = "Undefined_h";
        
        public const string ExceptionReportMessage = "ExceptionReportMessage";
        
        public const string EquipmentDowntimes_sheetName = "EquipmentDowntimes_sheetName";
        
        public const string DowntimeAssessment = "DowntimeAssessment";
        
        public const string ReportFailed = "ReportFailed";
        
        public const string LineLotInfoTableReport = "LineLotInfoTableReport";
        
        public const string ErrorMessages = "ErrorMessages";
        
        public const string EquipmentCode = "EquipmentCode";
        
        public const string EndDate = "EndDate";
        
        public const string EndTime = "EndTime";
        
        public const string ReportFailedFormat = "ReportFailedFormat";
        
        public const string Duration_s = "Duration_s";
        
        public const string Scheduled = "Scheduled";

        public const string General_sheetName = "General_sheetName";

        public const string DurationByTechnology = "DurationByTechnology";
        
        public const string Comment = "Comment";
        
        public const string ConsolidatedReportByOperators = "ConsolidatedReportByOperators";
        
        public ReportResources() {
        }
    }
}
