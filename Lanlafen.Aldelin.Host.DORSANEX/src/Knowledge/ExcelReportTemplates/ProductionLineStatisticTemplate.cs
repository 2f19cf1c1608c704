/*
 * Builds a production line statistic spreadsheet from scratch and fills it with lot data.
 * FillDocumentAsync first creates the package parts (workbook, styles, theme, one worksheet named
 * "$Data$", table, drawing, printer settings and shared strings). It then adds the lot table, the
 * per-equipment duration cells and the summary counts, and last writes the applied filters
 * starting at cell B3. The steps share the filter dictionary from the base class, and they replace
 * "$...$" placeholder tokens in the shared string table through SetSharedStringValue. The order
 * matters, because the later steps look up the "$Data$" sheet, which InnerFillDocument creates.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.ExtendedProperties;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.VariantTypes;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.Excel;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates
{
    public partial class ProductionLineStatisticTemplate : BaseExcelReportGenerator
    {
        /// <summary>
        /// Supplies the statistic rows. UpdateWithData calls it once per report and materializes
        /// the result.
        /// </summary>
        private readonly ProductLineStatisticDataService LineStatisticDataService;
        /// <summary>
        /// Lists the equipment that gets its own column, one per item, after the indicator and
        /// total duration columns.
        /// </summary>
        private readonly IEquipmentDataService EquipmentDataService;

        public ProductionLineStatisticTemplate(IServiceProvider serviceProvider, ILocalizationService<LocalizationResources> localizer,
            ProductLineStatisticDataService lineStatisticDataService, IEquipmentDataService equipmentDataService)
            : base(serviceProvider, localizer)
        {
            LineStatisticDataService = lineStatisticDataService;
            EquipmentDataService = equipmentDataService;
        }

        /// <summary>
        /// Declares a single filter type. UpdateWithData indexes Filters by this same type.
        /// </summary>
        public override Type[] GetFilterTypes()
        {
            return new[] { typeof(EventLogBaseFilter) };
        }

        public override string[] GetFilterOptions()
        {
            return new[] { "EquipmentIdList", "StartDate", "EndDate" };
        }

        /// <summary>
        /// Replaces label placeholders in the shared string table with localized text. $Failed$
        /// takes the enum's GetName text instead of the localizer, so it matches the status text
        /// shown in the Name column.
        /// </summary>
        protected override void UpdateSharedStringLocalizations(SpreadsheetDocument document)
        {
            SetSharedStringValue(document.WorkbookPart, "$Header$", Localizer.Translate("ProductionLineStatistic"));
            SetSharedStringValue(document.WorkbookPart, "$Scheduled$", Localizer.Translate("Scheduled"));
            SetSharedStringValue(document.WorkbookPart, "$Completed$", Localizer.Translate("Completed"));
            SetSharedStringValue(document.WorkbookPart, "$SecondRun$", Localizer.Translate("SecondRun"));
            SetSharedStringValue(document.WorkbookPart, "$Failed$", ProductLineLotStatus.Failed.GetName());
            SetSharedStringValue(document.WorkbookPart, "$InProgress$", Localizer.Translate("InProgress"));
            SetSharedStringValue(document.WorkbookPart, "$minDuration$", Localizer.Translate("MinDuration"));
            SetSharedStringValue(document.WorkbookPart, "$avgDuration$", Localizer.Translate("AvgDuration"));
            SetSharedStringValue(document.WorkbookPart, "$maxDuration$", Localizer.Translate("MaxDuration"));
        }

        /// <summary>
        /// InnerFillDocument must run first, since UpdateWithData and UpdateFilterData both need
        /// the "$Data$" sheet and the shared string table it creates. Everything runs
        /// synchronously, so a completed task is returned.
        /// </summary>
        protected override Task FillDocumentAsync(SpreadsheetDocument document)
        {
            InnerFillDocument(document);
            UpdateWithData(document);
            UpdateFilterData(document);
            return Task.CompletedTask;
        }

        private void UpdateFilterData(SpreadsheetDocument document)
        {
            // The helpers below advance this cell reference through ref, so each filter entry is
            // written below the previous one, starting at B3.
            string currentColumnRowName = "B3";
            var sheetData = document
                .GetSheetByName("$Data$")
                .Elements<SheetData>()
                .First();

            // Takes the first filter value, while UpdateWithData reaches its filter by type key.
            var filter = Filters.Values.First();

            AddEquipmentFilter(sheetData, ref currentColumnRowName);

            // A shifts row is written only when at least one shift is selected, so no empty label
            // row appears.
            if (!filter.Shifts.IsEmpty())
            {
                PutTwoCellsAndMove(sheetData, ref currentColumnRowName,
                    Localizer.Translate("Shifts") + ":", GetSelectedShiftNames(filter.Shifts));
            }

            FillFilterTimeRange(sheetData, filter, ref currentColumnRowName);
        }

        private void UpdateWithData(SpreadsheetDocument document)
        {
            Worksheet dataWorksheet = document.GetSheetByName("$Data$");
            SheetData dataTableSheet = dataWorksheet.Elements<SheetData>().First();
            var filter = Filters[typeof(EventLogBaseFilter)];
            // A null SelectedTypes becomes an empty status array passed to the data service, and
            // each selected value is cast to ProductLineLotStatus.
            var filterTypes = filter.SelectedTypes == null ? Array.Empty<ProductLineLotStatus>() : filter.SelectedTypes.Select(t => (ProductLineLotStatus)t).ToArray();
            // Materialized once, because the rows feed the table, every equipment duration header
            // and five separate counts.
            var data = LineStatisticDataService.GetLineStatistic(filter.ItemIds.ToArray(), filter.DateTimeFrom, filter.DateTimeUntil, filterTypes).ToArray();
            // Indicator columns come from the first row only. A row missing one of these names
            // gets an empty cell through the lookup below, and a name found only in later rows
            // gets no column. Example: first row indicators [Temp, Pressure] become columns C and
            // D.
            var indicatorNames = data.Length == 0 ? Array.Empty<string>() : data[0].IndicatorsValue.Select(k => k.Name).ToArray();
            var table = new ExcelTableDefenitionModel<ProductLineStatisticModel>("ProductLineStatisticTable")
            {
                DataRowParameters = new ExcelRowDefenitionModel { Height = 30 }
            };

            // Columns take consecutive letters from GetNextColumnName: A is the transport code, B
            // the name, then the indicators, total duration and equipment.
            string currentColumnName = "A";
            table.Columns.Add(
                new ExcelColumnDefenitionModel<ProductLineStatisticModel>(
                    currentColumnName,
                    Localizer.Translate("TransportCode"),
                    o => o.TransportCode));

            table.Columns.Add(
                new ExcelColumnDefenitionModel<ProductLineStatisticModel>(
                    currentColumnName = GetNextColumnName(currentColumnName),
                    Localizer.Translate("Name"),
                    o =>
                    {
                        // Builds the status text from the inside out. Example: a Failed lot with
                        // IsSecondRun and HasSecondRun yields "<HasSecondRun> <SecondRun> Failed",
                        // placed on a second line under "Model (№ Number)", which is why WrapText
                        // is set.
                        var result = o.LotStatus.GetName();
                        if (o.IsSecondRun)
                        {
                            result = ProductLineLotStatus.SecondRun.GetName() + " " + result;
                        }
                        if (o.HasSecondRun)
                        {
                            result = Localizer.Translate("HasSecondRun") + " " + result;
                        }
                        return $"{o.Model} (№ {o.Number}){Environment.NewLine}{result}";
                    })
                { WrapText = true });

            foreach (var columnName in indicatorNames)
            {
                table.Columns.Add(
                   new ExcelColumnDefenitionModel<ProductLineStatisticModel>(
                       currentColumnName = GetNextColumnName(currentColumnName),
                       columnName,
                       o =>
                       {
                           // The foreach variable is a fresh copy each iteration, so each column's
                           // lambda compares against its own indicator name.
                           var indicatorValue = o.IndicatorsValue.FirstOrDefault(k => k.Name == columnName);
                           return indicatorValue == null ? "" : indicatorValue.Value;
                       })
                   { Width = 25 });

            }

            table.Columns.Add(
                new ExcelColumnDefenitionModel<ProductLineStatisticModel>(
                       currentColumnName = GetNextColumnName(currentColumnName),
                       Localizer.Translate("TotalDuration"),
                       o => o.TotalDuration)
                { Width = 25 });

            // Equipment is ordered by name, so the equipment columns appear alphabetically after
            // the total duration column.
            var equipments = EquipmentDataService.GetAvailableEquipments<EquipmentThinModel>(filter.ItemIds.ToArray(), null).OrderBy(eq => eq.Name);
            foreach (var equipment in equipments)
            {
                table.Columns.Add(
                    new ExcelColumnDefenitionModel<ProductLineStatisticModel>(
                        currentColumnName = GetNextColumnName(currentColumnName),
                        equipment.Name,
                        o => o.EquipmentTimes.FirstOrDefault(t => t.Key.Id == equipment.Id).Value is { } eqItem
                                    ? $"{eqItem.Start:dd.MM.yyyy HH:mm}{Environment.NewLine}{eqItem.Duration}"
                                    : "")
                    {
                        WrapText = true,
                        Width = 18
                    });
                // Writes this equipment's minimum, average and maximum duration into rows 7 to 9
                // of the column just assigned, so those cells line up with the column.
                BuildDurationsHeader(dataTableSheet, currentColumnName, 7, equipment.Id, data);
            }


            // Runs only after every column is defined, because the table layout depends on the
            // full column list.
            BuildSimpleTable(dataWorksheet.WorksheetPart, table, data);

            // Scheduled counts every row. Second run counts rows with SecondRun status or
            // HasSecondRun, and failed excludes rows with HasSecondRun, so a failed lot that was
            // rerun counts as second run, not failed. Example: rows {Completed, Failed with
            // HasSecondRun, Processing} give 3, 1, 1, 1 and 0.
            SetSharedStringValue(document.WorkbookPart, "$scheduledCount$", data.Length.ToString());
            SetSharedStringValue(document.WorkbookPart, "$completedCount$", data.Count(r => r.LotStatus == ProductLineLotStatus.Completed).ToString());
            SetSharedStringValue(document.WorkbookPart, "$secondRunCount$", data.Count(r => r.LotStatus == ProductLineLotStatus.SecondRun || r.HasSecondRun).ToString());
            SetSharedStringValue(document.WorkbookPart, "$inProgressCount$", data.Count(r => r.LotStatus == ProductLineLotStatus.Processing).ToString());
            SetSharedStringValue(document.WorkbookPart, "$failedCount$", data.Count(r => r.LotStatus == ProductLineLotStatus.Failed && !r.HasSecondRun).ToString());
        }

        private void BuildDurationsHeader(SheetData sheetData, string currentColumnName, int startRow, long equipmentId, ProductLineStatisticModel[] dataRows)
        {
            // Each entry is wrapped in an anonymous object so FirstOrDefault yields null when no
            // entry matches this equipment. The Where then drops those rows and any entry whose
            // Value is null.
            var times = dataRows
                .Select(r => r.EquipmentTimes.Select(t => new { Key = t.Key, Value = t.Value }).FirstOrDefault(t => t.Key.Id == equipmentId))
                .Where(v => v?.Value != null)
                .Select(v => v.Value).ToArray();
            // The OrDefault helpers let an equipment with no timed rows still get three cells
            // instead of failing on an empty sequence.
            var min = EmptyEnumerableExtensions.MinOrDefault(times, t => t.Duration);
            var avg = EmptyEnumerableExtensions.AverageOrDefault(times, t => t.Duration);
            var max = EmptyEnumerableExtensions.MaxOrDefault(times, t => t.Duration);

            // The post-increment places min, avg and max in consecutive rows, e.g. startRow 7
            // gives rows 7, 8 and 9, each formatted as HH:mm:ss.
            PutToCell(sheetData, currentColumnName + startRow++, min, min, "HH:mm:ss");
            PutToCell(sheetData, currentColumnName + startRow++, avg, avg, "HH:mm:ss");
            PutToCell(sheetData, currentColumnName + startRow++, max, max, "HH:mm:ss");

        }

        /// <summary>
        /// Relationship ids are scoped to their parent part, so "rId3" can appear under the
        /// document, the workbook and the worksheet without clashing. Each id must match the
        /// reference written in the generated content, e.g. the workbook's sheet entry "rId1"
        /// resolves to the worksheet part added here.
        /// </summary>
        private void InnerFillDocument(SpreadsheetDocument document)
        {
            ExtendedFilePropertiesPart extendedFilePropertiesPart1 = document.AddNewPart<ExtendedFilePropertiesPart>("rId3");
            GenerateExtendedFilePropertiesPart1Content(extendedFilePropertiesPart1);

            WorkbookPart workbookPart1 = document.AddWorkbookPart();
            GenerateWorkbookPart1Content(workbookPart1);

            WorkbookStylesPart workbookStylesPart1 = workbookPart1.AddNewPart<WorkbookStylesPart>("rId3");
            GenerateWorkbookStylesPart1Content(workbookStylesPart1);

            ThemePart themePart1 = workbookPart1.AddNewPart<ThemePart>("rId2");
            GenerateThemePart1Content(themePart1);

            WorksheetPart worksheetPart1 = workbookPart1.AddNewPart<WorksheetPart>("rId1");
            GenerateWorksheetPart1Content(worksheetPart1);

            TableDefinitionPart tableDefinitionPart1 = worksheetPart1.AddNewPart<TableDefinitionPart>("rId3");
            GenerateTableDefinitionPart1Content(tableDefinitionPart1);

            DrawingsPart drawingsPart1 = worksheetPart1.AddNewPart<DrawingsPart>("rId2");
            GenerateDrawingsPart1Content(drawingsPart1);

            ImagePart imagePart1 = drawingsPart1.AddNewPart<ImagePart>("image/png", "rId1");
            GenerateImagePart1Content(imagePart1);

            SpreadsheetPrinterSettingsPart spreadsheetPrinterSettingsPart1 = worksheetPart1.AddNewPart<SpreadsheetPrinterSettingsPart>("rId1");
            GenerateSpreadsheetPrinterSettingsPart1Content(spreadsheetPrinterSettingsPart1);

            // The shared string table holds the "$...$" placeholders that SetSharedStringValue
            // later overwrites. It must exist before UpdateWithData runs.
            SharedStringTablePart sharedStringTablePart1 = workbookPart1.AddNewPart<SharedStringTablePart>("rId4");
            GenerateSharedStringTablePart1Content(sharedStringTablePart1);

            SetPackageProperties(document);
        }

        // Generates content of extendedFilePropertiesPart1.
        private void GenerateExtendedFilePropertiesPart1Content(ExtendedFilePropertiesPart extendedFilePropertiesPart1)
        {
            // Fixed extended properties, holding heading pairs and part titles that describe the
            // single worksheet.
            DocumentFormat.OpenXml.ExtendedProperties.Properties properties1 = new DocumentFormat.OpenXml.ExtendedProperties.Properties();
            properties1.AddNamespaceDeclaration("vt", "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes");
            DocumentFormat.OpenXml.ExtendedProperties.Application application1 = new DocumentFormat.OpenXml.ExtendedProperties.Application();
            application1.Text = "Microsoft Excel";
            DocumentFormat.OpenXml.ExtendedProperties.DocumentSecurity documentSecurity1 = new DocumentFormat.OpenXml.ExtendedProperties.DocumentSecurity();
            documentSecurity1.Text = "0";
            DocumentFormat.OpenXml.ExtendedProperties.ScaleCrop scaleCrop1 = new DocumentFormat.OpenXml.ExtendedProperties.ScaleCrop();
            scaleCrop1.Text = "false";

            DocumentFormat.OpenXml.ExtendedProperties.HeadingPairs headingPairs1 = new DocumentFormat.OpenXml.ExtendedProperties.HeadingPairs();

            // Holds two variants, a heading label and the count 1, which together say that one
            // title follows in TitlesOfParts.
            VTVector vtVector1 = new VTVector() { BaseType = VectorBaseValues.Variant, Size = (UInt32Value)2U };

            Variant variant1 = new Variant();
            VTLPSTR vTLPSTR1 = new VTLPSTR();
            vTLPSTR1.Text = "Листы";

            variant1.Append(vTLPSTR1);

            Variant variant2 = new Variant();
            VTInt32 vTInt321 = new VTInt32();
            vTInt321.Text = "1";

            variant2.Append(vTInt321);

            vtVector1.Append(variant1);
            vtVector1.Append(variant2);

            headingPairs1.Append(vtVector1);

            DocumentFormat.OpenXml.ExtendedProperties.TitlesOfParts titlesOfParts1 = new DocumentFormat.OpenXml.ExtendedProperties.TitlesOfParts();

            VTVector vtVector2 = new VTVector() { BaseType = VectorBaseValues.Lpstr, Size = (UInt32Value)1U };
            VTLPSTR vTLPSTR2 = new VTLPSTR();
            // Same name as the workbook's sheet entry, which the fill steps look up with
            // GetSheetByName.
            vTLPSTR2.Text = "$Data$";

            vtVector2.Append(vTLPSTR2);

            titlesOfParts1.Append(vtVector2);
            DocumentFormat.OpenXml.ExtendedProperties.Company company1 = new DocumentFormat.OpenXml.ExtendedProperties.Company();
            company1.Text = "";
            DocumentFormat.OpenXml.ExtendedProperties.LinksUpToDate linksUpToDate1 = new DocumentFormat.OpenXml.ExtendedProperties.LinksUpToDate();
            linksUpToDate1.Text = "false";
            DocumentFormat.OpenXml.ExtendedProperties.SharedDocument sharedDocument1 = new DocumentFormat.OpenXml.ExtendedProperties.SharedDocument();
            sharedDocument1.Text = "false";
            DocumentFormat.OpenXml.ExtendedProperties.HyperlinksChanged hyperlinksChanged1 = new DocumentFormat.OpenXml.ExtendedProperties.HyperlinksChanged();
            hyperlinksChanged1.Text = "false";
            DocumentFormat.OpenXml.ExtendedProperties.ApplicationVersion applicationVersion1 = new DocumentFormat.OpenXml.ExtendedProperties.ApplicationVersion();
            applicationVersion1.Text = "14.0300";

            properties1.Append(application1);
            properties1.Append(documentSecurity1);
            properties1.Append(scaleCrop1);
            properties1.Append(headingPairs1);
            properties1.Append(titlesOfParts1);
            properties1.Append(company1);
            properties1.Append(linksUpToDate1);
            properties1.Append(sharedDocument1);
            properties1.Append(hyperlinksChanged1);
            properties1.Append(applicationVersion1);

            extendedFilePropertiesPart1.Properties = properties1;
        }

        // Generates content of workbookPart1.
        private void GenerateWorkbookPart1Content(WorkbookPart workbookPart1)
        {
            // The workbook lists exactly one sheet. Later code finds the data sheet by name, not
            // by position.
            Workbook workbook1 = new Workbook();
            workbook1.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            FileVersion fileVersion1 = new FileVersion() { ApplicationName = "xl", LastEdited = "5", LowestEdited = "4", BuildVersion = "9303" };
            WorkbookProperties workbookProperties1 = new WorkbookProperties() { FilterPrivacy = true, DefaultThemeVersion = (UInt32Value)124226U };

            BookViews bookViews1 = new BookViews();
            WorkbookView workbookView1 = new WorkbookView() { XWindow = 240, YWindow = 105, WindowWidth = (UInt32Value)14805U, WindowHeight = (UInt32Value)8010U };

            bookViews1.Append(workbookView1);

            Sheets sheets1 = new Sheets();
            // Id "rId1" binds this sheet to the WorksheetPart that InnerFillDocument adds under
            // that relationship id. Renaming the sheet would break every GetSheetByName("$Data$")
            // call above.
            Sheet sheet1 = new Sheet() { Name = "$Data$", SheetId = (UInt32Value)1U, Id = "rId1" };

            sheets1.Append(sheet1);
            CalculationProperties calculationProperties1 = new CalculationProperties() { CalculationId = (UInt32Value)122211U };

            workbook1.Append(fileVersion1);
            workbook1.Append(workbookProperties1);
            workbook1.Append(bookViews1);
            workbook1.Append(sheets1);
            workbook1.Append(calculationProperties1);

            workbookPart1.Workbook = workbook1;
        }
    }
}
