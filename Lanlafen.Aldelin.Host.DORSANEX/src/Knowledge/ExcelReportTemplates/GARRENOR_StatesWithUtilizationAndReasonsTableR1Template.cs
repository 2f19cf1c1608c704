/*
 * Builds an Excel utilization report with downtime reasons by filling a workbook produced through
 * the base generator. FillDocumentAsync runs a fixed sequence: CreateParts, UpdateWithData and
 * UpdateFilterData, then the report header, then AddColumnHeaders writes the header rows. Three
 * worksheet parts are addressed by relationship id: "rId1" gets the filter summary, "rId3" gets a
 * sixteen-column header row and "rId2" gets a two-column header row. The filter summary is built
 * from the DepartmentEventFilter and UtilizationStateTypeFilter entries in Filters, which
 * GetFilterTypes declares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Core.Localization;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Lanlafen.Orm;
using Column = DocumentFormat.OpenXml.Spreadsheet.Column;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates
{
    public partial class GARRENOR_StatesWithUtilizationAndReasonsTableR1Template : BaseExcelReportGenerator
    {
        private IServiceProvider services;

        #region [ ExcelReportGenerator<DepartmentEventFilter> members ]

        /// <summary>
        /// Declares the two filter types this report reads from Filters; UpdateFilterData indexes
        /// Filters by exactly these two types.
        /// </summary>
        public override Type[] GetFilterTypes()
        {
            return new Type[] { typeof(DepartmentEventFilter), typeof(UtilizationStateTypeFilter) };
        }

        /// <summary>
        /// Option names in the returned order; the last two are taken from property names through
        /// nameof, while the first three are fixed strings.
        /// </summary>
        public override string[] GetFilterOptions()
        {
            return
            [
                "EquipmentIdList",
                "StartDate",
                "EndDate",
                nameof(EventLogBaseFilter.Shifts),
                nameof(EventLogBaseFilter.ShowJobTypes),
                nameof(UtilizationStateTypeFilter.UtilizationStateTypes)
            ];
        }

        public GARRENOR_StatesWithUtilizationAndReasonsTableR1Template(IServiceProvider services, ILocalizationService<LocalizationResources> localizer)
            : base(services, localizer)
        {
            this.services = services;
        }

        /// <summary>
        /// The title is a fixed literal placed at A2 and is not passed through Localizer, unlike
        /// the column headers and filter labels.
        /// </summary>
        protected override Task FillDocumentAsync(SpreadsheetDocument document)
        {
            CreateParts(document);
            UpdateWithData(document);
            UpdateFilterData(document);
            string title = "Загрузка рабочих центров с причинами простоев (короткие простои обрабатываются как состояние \"Производство\")";
            AddReportHeader(title, "A2");

            // Column headers are written after the data and filter steps, so row 1 of the "rId3"
            // and "rId2" sheets is set last in this method.
            AddColumnHeaders(document);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes localized header text into row 1: columns A to P on the "rId3" sheet and only A
        /// and B on the "rId2" sheet. Each block is skipped when its worksheet has no SheetData
        /// element.
        /// </summary>
        private void AddColumnHeaders(SpreadsheetDocument document)
        {
            var worksheetPart = document.WorkbookPart.GetPartById("rId3") as WorksheetPart;
            var sheetData = worksheetPart.Worksheet
                                         .Elements<SheetData>()
                                         .FirstOrDefault();

            if (sheetData != null)
            {
                PutToCell(sheetData, $"A1", Localizer.Translate("Department"), null);
                PutToCell(sheetData, $"B1", Localizer.Translate("AverageUtilization"), null);
                PutToCell(sheetData, $"C1", Localizer.Translate("Equipment"), null);
                PutToCell(sheetData, $"D1", Localizer.Translate("TimeFund"), null);
                PutToCell(sheetData, $"E1", Localizer.Translate("Production"), null);
                PutToCell(sheetData, $"F1", Localizer.Translate("Adjustment"), null);
                PutToCell(sheetData, $"G1", Localizer.Translate("SwitchedOnState"), null);
                PutToCell(sheetData, $"H1", Localizer.Translate("EmergencyStop"), null);
                PutToCell(sheetData, $"I1", Localizer.Translate("SwitchedOff"), null);
                PutToCell(sheetData, $"J1", Localizer.Translate("Undefined"), null);
                PutToCell(sheetData, $"K1", Localizer.Translate("Maintenance"), null);
                PutToCell(sheetData, $"L1", Localizer.Translate("Innovation"), null);
                PutToCell(sheetData, $"M1", Localizer.Translate("Utilization"), null);
                PutToCell(sheetData, $"N1", Localizer.Translate("SwitchedOnComment"), null);
                PutToCell(sheetData, $"O1", Localizer.Translate("AdjustmentComment"), null);
                PutToCell(sheetData, $"P1", Localizer.Translate("EmergencyStopComment"), null);
            }

            var worksheetPart2 = document.WorkbookPart.GetPartById("rId2") as WorksheetPart;
            var sheetData2 = worksheetPart2.Worksheet
                                         .Elements<SheetData>()
                                         .FirstOrDefault();

            if (sheetData2 != null)
            {
                PutToCell(sheetData2, $"A1", Localizer.Translate("Department"), null);
                PutToCell(sheetData2, $"B1", Localizer.Translate("AverageUtilization"), null);
            }
        }

        /// <summary>
        /// Writes the filter summary into fixed cells of the "rId1" sheet: the equipment filter
        /// starting from E3, the period in B4, job-type flags in I4, shifts in B5 and utilization
        /// states in I5. This sheet must contain a SheetData element, since First() throws when
        /// none exists.
        /// </summary>
        private void UpdateFilterData(SpreadsheetDocument document)
        {
            var filterCell = "E3";
            var worksheetPart = document.WorkbookPart.GetPartById("rId1") as WorksheetPart;
            var sheetData = worksheetPart.Worksheet
                                         .Elements<SheetData>()
                                         .First();
            var dpFilter = Filters[typeof(DepartmentEventFilter)];
            // The "as" cast gives null when the stored filter is of another type, and
            // selectedUtilizationState below handles that case.
            var usFilter = Filters[typeof(UtilizationStateTypeFilter)] as UtilizationStateTypeFilter;
            // filterCell is passed by ref, so AddEquipmentFilter can move it to another cell.
            AddEquipmentFilter(sheetData, ref filterCell);
            var period = string.Format(Localizer.Translate("PeriodFromTo"), FormatValue(dpFilter.DateTimeOffsetFrom), FormatValue(dpFilter.DateTimeOffsetUntil));

            PutToCell(sheetData, "B4", period, null);
            var filterStates = string.Empty;
            // Builds one line with an entry for each state cover type, separated by ten spaces.
            // For example, with two types where only the first is in ShowJobTypes, the result is
            // "A: Yes          B: No" using the translated names. A null ShowJobTypes makes every
            // entry "No".
            foreach (var filter in GetStateCoverTypes())
            {
                var state = $"{Localizer.Translate(filter.Value)}: {(dpFilter.ShowJobTypes != null && dpFilter.ShowJobTypes.Contains(filter.Key) ? Localizer.Translate("Yes") : Localizer.Translate("No"))}";
                filterStates += filterStates == string.Empty ? state : new string(' ', 10) + state;
            }
            PutToCell(sheetData, "I4", filterStates, null);
            // An empty shift list is shown as the translated "All" instead of an empty list of
            // names.
            var selectedShiftNames = dpFilter.Shifts.IsEmpty() ? Localizer.Translate("All") : GetSelectedShiftNames(dpFilter.Shifts);
            var shifts = string.Format("{0}: {1}", Localizer.Translate("Shifts"), selectedShiftNames);
            PutToCell(sheetData, "B5", shifts, null);
            // When the utilization filter is missing or has no states, the label in I5 is followed
            // by nothing, e.g. "ConsiderUtilizationStates: " in translated form.
            var selectedUtilizationState = usFilter == null || !usFilter.UtilizationStateTypes.Any() ? string.Empty : GetSelectedUtilizationStateNames(usFilter.UtilizationStateTypes);
            var utilizationStates = string.Format("{0}: {1}", Localizer.Translate("ConsiderUtilizationStates"), selectedUtilizationState);
            PutToCell(sheetData, "I5", utilizationStates, null);
        }

        /// <summary>
        /// Returns translated state names in a fixed order that does not depend on the order of the
        /// input list, joined with "; ". For example, [Adjustment, Production] gives "Production;
        /// Adjustment". Duplicates in the input add a name only once, values other than the eight
        /// checked are ignored, and an empty list gives an empty string.
        /// </summary>
        protected string GetSelectedUtilizationStateNames(List<Lanlafen.DORSANEX.Contracts.ExtendedMachineStateType> utilizationStates)
        {
            var stateNames = new List<string> { };
            if (utilizationStates.Contains(Lanlafen.DORSANEX.Contracts.ExtendedMachineStateType.Production))
                stateNames.Add(Localizer.Translate("Production"));

            if (utilizationStates.Contains(Lanlafen.DORSANEX.Contracts.ExtendedMachineStateType.Adjustment))
                stateNames.Add(Localizer.Translate("Adjustment"));

            // The translation key here is "SwitchedOn", while the matching column header uses
            // "SwitchedOnState".
            if (utilizationStates.Contains(Lanlafen.DORSANEX.Contracts.ExtendedMachineStateType.SwitchedOn))
                stateNames.Add(Localizer.Translate("SwitchedOn"));

            if (utilizationStates.Contains(Lanlafen.DORSANEX.Contracts.ExtendedMachineStateType.EmergencyStop))
                stateNames.Add(Localizer.Translate("EmergencyStop"));

            if (utilizationStates.Contains(Lanlafen.DORSANEX.Contracts.ExtendedMachineStateType.SwitchedOff))
                stateNames.Add(Localizer.Translate("SwitchedOff"));

            if (utilizationStates.Contains(Lanlafen.DORSANEX.Contracts.ExtendedMachineStateType.Undefined))
                stateNames.Add(Localizer.Translate("Undefined"));

            if (utilizationStates.Contains(Lanlafen.DORSANEX.Contracts.ExtendedMachineStateType.Maintenance))
                stateNames.Add(Localizer.Translate("Maintenance"));

            if (utilizationStates.Contains(Lanlafen.DORSANEX.Contracts.ExtendedMachineStateType.Innovation))
                stateNames.Add(Localizer.Translate("Innovation"));

            return string.Join("; ", stateNames);
        }

        #endregion
    }
}
