/*
 * Holds a fixed catalogue of Excel report template entries in one static read-only list, which
 * other code reads through PredefinedModels. Each entry ties a hard-coded GUID to a resource name,
 * a template file name and the names of the widgets that template covers. The array and its
 * entries are created once, when the class is first touched, and every read of the property
 * returns that same array, so callers need no setup and no particular call order. Nothing here
 * reads files or resources: the names are plain strings, and whatever consumes the list has to
 * resolve them.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData
{
    /// <summary>
    /// The static class has a single member, so the catalogue is the only state it holds and there
    /// is nothing to construct or dispose. Because the class is internal, only code in this
    /// assembly can see the templates. The class's static initialization parses every GUID literal
    /// below. If one literal were malformed, new Guid would throw a FormatException during that
    /// initialization. That exception surfaces as a TypeInitializationException on the first access
    /// to the class and again on every later access, so no template could be read at all.
    /// </summary>
    internal static class PredefinedExcelReportTemplates
    {
        /// <summary>
        /// This is a getter-only auto-property whose initializer runs once, so the list's order is
        /// exactly the declaration order below and no entry is added or removed at run time. It
        /// offers no lookup by key, so a caller has to scan it and compare whichever field it
        /// needs. Each entry has its own GUID, ResourceName and FileName, but widget names repeat.
        /// "summaryTableChart" appears in several entries, and the trio of states bar chart,
        /// summary table and states pie chart is shared by three templates, so a widget name alone
        /// cannot single out one template.
        /// </summary>
        internal static IReadOnlyList<ExcelReportTemplateModel> PredefinedModels { get; } = new ExcelReportTemplateModel[]
        {
            new ExcelReportTemplateModel
            {
                // Every entry sets the same four members. InnerGuid is parsed from a literal, so
                // it stays identical across runs and builds, and changing it gives the template a
                // different identity. ResourceName and FileName are independent strings, and
                // neither is derived from the other: for instance,
                // "equipmentLoadByPeriodFromXToYReport" pairs with "StatesTableTemplate". Widgets
                // holds zero or more names. Entries with no widgets use Array.Empty<string>(),
                // which hands back one shared empty array instead of allocating a new one, so
                // those entries still expose a non-null list whose count is zero.
                InnerGuid = new Guid("0A798E9F-8113-4ADD-8B2E-F0A1B4B6B9BC"),
                ResourceName = "statesBarReportVertical",
                FileName = "StatesBarChartTemplate",
                Widgets = new []{ "statesBarChartByGroup", "summaryTableChart", "statesPieChartByGroup" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("FCAA12DD-E246-4FE0-9542-ADDFE9034C8E"),
                ResourceName = "statesBarReportHorizontal",
                FileName = "StatesBarChartHorisontalTemplate",
                Widgets = new []{ "statesBarChartHorizontal" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("DE70B63A-C4C0-407F-831B-1D26403353EC"),
                ResourceName = "machineGroupStatesDowntimeReport",
                FileName = "StatesBarChartWithDowntimesHorisontalTemplate",
                Widgets = new []{ "statesBarChartHorizontal" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("518738CD-7320-42B1-9740-9B8DAE356CCE"),
                ResourceName = "machineDowntimeComplexReport",
                FileName = "MachineDowntimeComplexTemplate",
                Widgets = new []{ "machineDowntimeCompolexChart" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("96D7154F-52BB-4831-9AB6-4EA59C8E6ED6"),
                ResourceName = "departmentComplexReport",
                FileName = "DepartmentComplexTemplate",
                Widgets = new []{ "departmentComplexDashboard" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("E556D8A0-095B-4EF4-90C2-0DA4165ABD09"),
                ResourceName = "dynamicsOfDowntimeReasonsReport",
                FileName = "DynamicsOfDowntimeReasonsTemplate",
                Widgets = new []{ "dynamicsOfDowntimeReasons" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("5AFA6749-9F5E-487B-9E98-025CC178DE70"),
                ResourceName = "equipmentLoadByPeriodFromXToYReport",
                FileName = "StatesTableTemplate",
                Widgets = new []{ "statesBarChartByGroup", "summaryTableChart", "statesPieChartByGroup" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("16428B89-5C76-4C25-AFFF-EE8B69F22E54"),
                ResourceName = "errorLoggingReport",
                FileName = "ErrorLoggingTemplate",
                Widgets = new []{ "messageLog" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("E19C9601-9639-411B-BE4F-C7E4D1D38F7A"),
                ResourceName = "operationalStateReport",
                FileName = "OperationalStateDiagramByGroupTemplate",
                Widgets = new []{ "operationalStateDiagramByGroup" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("FE6C6F75-AC4C-4DCA-A6FA-3EA4D008D551"),
                ResourceName = "programProductiveTimeReport",
                FileName = "PercentageProductiveTimeProgramProcessingEventsTemplate",
                Widgets = Array.Empty<string>()
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("DEBD8B72-D99C-4D8B-A15B-1C2FA819081A"),
                ResourceName = "usefulTimePercentV2ReportName",
                FileName = "UsefulTimePercentageV2Template",
                Widgets = new []{ "usefulTimePercentAnalytics" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("FD7EF39C-AD90-4F36-8DA8-534E64379B3F"),
                ResourceName = "equipmentDowntimeReport",
                FileName = "EquipmentDowntimeTemplate",
                Widgets = new []{ "equipmentDowntimeTable" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("D5704A7D-0040-4207-9163-DC63E0A1EB76"),
                ResourceName = "analysisOfOutputReport",
                FileName = "AnalysisOfOutputTemplate",
                Widgets = new []{ "summaryTableChart", "outputAnalyticsChart" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("545DE70C-9678-465A-A670-AC10DD679A93"),
                ResourceName = "operationalStateByPeriodReport",
                FileName = "OperationalStateDiagramByOneTemplate",
                Widgets = new []{ "operationalStateDiagramByOne" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("C5F91C7A-C1A6-436D-AE92-194451174D9D"),
                ResourceName = "programCycleStatusesReport",
                FileName = "ProgramEventLoggingTemplate",
                Widgets = new []{ "programEventLog" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("0EDE6769-2CC8-4DF7-8ACC-8383996ADE15"),
                ResourceName = "precedentBarReport",
                FileName = "PrecedentBarChartTemplate",
                Widgets = new []{ "precedentBarChartByOne" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("913EDF85-D467-4288-983F-2076AD437430"),
                ResourceName = "completedProgramCyclesReport",
                FileName = "ProgramProcessingEventsTemplate",
                Widgets = new []{ "programProcessingLog" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("2BC67926-DF70-4B81-9F5E-38E18A27325D"),
                ResourceName = "tpm",
                FileName = "TotalProductiveMaintenanceTemplate",
                Widgets = new []{ "totalProductiveMaintenanceTable" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("0BDFCFA6-5479-45D4-A429-0C389E380863"),
                ResourceName = "indicators",
                FileName = "IndicatorsTableTemplate",
                Widgets = new []{ "indicatorsTable" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("DC982B7D-0B76-4F1A-94D8-E3333FD73592"),
                ResourceName = "machineStatePieChartReport",
                FileName = "MachineStatePieChartTemplate",
                Widgets = new [] { "statesPieChartByGroup" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("556D3833-E5E5-4458-AD3B-20C177EB16B7"),
                ResourceName = "planActualAnalysis",
                FileName = "PlanActualAnalysisTemplate",
                Widgets = new [] { "scheduledAndActualData" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("B65827CF-FBE5-462C-A27C-269DE9BAB6C0"),
                ResourceName = "equipmentLoadByPeriodFromXToYPerDayReport",
                FileName = "StatesTablePerDayTemplate",
                Widgets = new []{ "statesBarChartByGroup", "summaryTableChart", "statesPieChartByGroup" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("3108F4C0-3E7B-4370-9542-248FA8D7BFBD"),
                ResourceName = "statesWithUtilizationAndReasonReportName",
                FileName = "StatesWithUtilizationAndReasonsTableTemplate",
                Widgets = new [] { "" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("CC31F14C-700B-4E09-BF35-0417D8286A69"),
                ResourceName = "kpiReport",
                FileName = "KpiTemplate",
                Widgets = new[] { "KPI_ByPeriod" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("459FBDC3-F596-449E-A948-756BFB0213DE"),
                ResourceName = "workloadDynamicsReport",
                FileName = "WorkloadDynamicsTemplate",
                Widgets = new[] { "summaryTableChart" }
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("0E2319F0-A3E2-4299-BB24-0477EEA6BC9F"),
                ResourceName = "consolidatedReportByOperators",
                FileName = "ConsolidatedReportByOperatorsTemplate",
                Widgets = Array.Empty<string>()
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("F42C60FF-7588-42C7-93CE-3DFD3C4EBF01"),
                ResourceName = "planActualV2Report",
                FileName = "PlanActualAnalysisV2Template",
                Widgets = new [] { "scheduledAndActualData" }
            },      
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("50FD3F9A-D2FC-4042-870B-8B856BDC9FFC"),
                ResourceName = "planAnalysisReport",
                FileName = "PlanAnalysisTemplate",
                Widgets = Array.Empty<string>()
            },
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("A2E6792F-0EDA-4C6B-A0F2-F29302590E65"),
                ResourceName = "analysisOfSummaryOutputReport",
                FileName = "AnalysisOfSummaryOutputTemplate",
                Widgets = new []{ "summaryTableChart", "outputAnalyticsChart" }
            },            
            new ExcelReportTemplateModel
            {
                InnerGuid = new Guid("CDB33D3D-28B6-487D-AB12-CE11421D6E8A"),
                ResourceName = "workCenterStatesByShiftsReport",
                FileName = "WorkCenterStatesByShiftsTemplate",
                Widgets = Array.Empty<string>()
            }
        };
    }
}
