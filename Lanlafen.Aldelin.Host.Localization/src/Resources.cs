namespace Lanlafen.Aldelin.Host.Localization
{
    /// <summary>
    /// Resource keys of the host's entity titles and texts; each constant's value is its name, the key the
    /// localization looks the text up by.
    /// </summary>
    public class Resources
    {
        public const string NoProgram = "NoProgram";

        public const string OtherStateName = "OtherStateName";

        public const string Title_Class = "Title_Class";

        public const string Title_EndTime = "Title_EndTime";

        public const string Title_EquipmentShiftStarted = "Title_EquipmentShiftStarted";

        public const string Title_EventIdentifier = "Title_EventIdentifier";

        public const string Title_IndicatorValidationRecord = "Title_IndicatorValidationRecord";

        public const string Title_Number = "Title_Number";

        public const string Title_Severity = "Title_Severity";

        public const string Title_TimeStamp = "Title_TimeStamp";

        public const string resx = "resx";

        public const string title_automaticOperationTime = "title_automaticOperationTime";

        public const string title_channel = "title_channel";

        public const string title_cuttingTime = "title_cuttingTime";

        public const string title_driverIdentifier = "title_driverIdentifier";

        public const string title_endDate = "title_endDate";

        public const string title_endTime = "title_endTime";

        public const string title_equipment = "title_equipment";

        public const string title_equipmentStateRecord = "title_equipmentStateRecord";

        public const string title_equipmentSwitchedOffStatisticRecord = "title_equipmentSwitchedOffStatisticRecord";

        public const string title_eventIdentifier = "title_eventIdentifier";

        public const string title_indicator = "title_indicator";

        public const string title_indicatorValidationRecord = "title_indicatorValidationRecord";

        public const string title_machineModeRecord = "title_machineModeRecord";

        public const string title_mode = "title_mode";

        public const string title_parameter = "title_parameter";

        public const string title_powerOnPeriod = "title_powerOnPeriod";

        public const string title_record = "title_record";

        public const string title_startDate = "title_startDate";

        public const string title_startTime = "title_startTime";

        public const string title_subProgram = "title_subProgram";

        public const string title_thresholdDescriptor = "title_thresholdDescriptor";

        public const string title_thresholdValue = "title_thresholdValue";

        public const string title_totalNumberOfMachinedParts = "title_totalNumberOfMachinedParts";

        public const string title_type = "title_type";

        public const string title_versionOfControlProgram = "title_versionOfControlProgram";

        public class Strings
        {
            public const string title_automaticOperationTime = "title_automaticOperationTime";

            public const string title_category = "title_category";

            public const string title_class = "title_class";

            public const string title_code = "title_code";

            public const string title_cuttingTime = "title_cuttingTime";

            public const string title_endDate = "title_endDate";

            public const string title_machineStateEvent = "title_machineStateEvent";

            public const string title_machineStatisticsEvent = "title_machineStatisticsEvent";

            public const string title_mainProgram = "title_mainProgram";

            public const string title_messageEvent = "title_messageEvent";

            public const string title_messageType = "title_messageType";

            public const string title_ncProgramEvent = "title_ncProgramEvent";

            public const string title_ncSubProgramEvent = "title_ncSubProgramEvent";

            public const string title_powerOnPeriod = "title_powerOnPeriod";

            public const string title_reasonType = "title_reasonType";

            public const string title_status = "title_status";

            public const string title_subProgram = "title_subProgram";

            public const string title_text = "title_text";

            public const string title_totalNumberOfMachinedParts = "title_totalNumberOfMachinedParts";

            public const string title_behaviour = "title_behaviour";

            public const string title_channel = "title_channel";

            public const string title_comment = "title_comment";

            public const string title_department = "title_department";

            public const string title_description = "title_description";

            public const string title_duration = "title_duration";

            public const string title_equipment = "title_equipment";

            public const string title_group = "title_group";

            public const string title_mediaFiles = "title_mediaFiles";

            public const string title_name = "title_name";

            public const string title_operations = "title_operations";

            public const string title_orderNumber = "title_orderNumber";

            public const string title_processingType = "title_processingType";

            public const string title_programType = "title_programType";

            public const string title_referenceBookOfControlProgramProcessingType = "title_referenceBookOfControlProgramProcessingType";

            public const string title_referenceBookOfControlProgramTag = "title_referenceBookOfControlProgramTag";

            public const string title_referenceBookOfControlProgramType = "title_referenceBookOfControlProgramType";

            public const string title_referenceBookOfControlPrograms = "title_referenceBookOfControlPrograms";

            public const string title_referenceBookOfDowntimeReasonType = "title_referenceBookOfDowntimeReasonType";

            public const string title_stage = "title_stage";

            public const string title_stageEquipments = "title_stageEquipments";

            public const string title_technology = "title_technology";

            public const string title_technologyOperation = "title_technologyOperation";

            public const string title_technologyStage = "title_technologyStage";

            public const string title_technologyStageEquipment = "title_technologyStageEquipment";

            public const string title_type = "title_type";

            public const string title_versions = "title_versions";
        }
    }
}
