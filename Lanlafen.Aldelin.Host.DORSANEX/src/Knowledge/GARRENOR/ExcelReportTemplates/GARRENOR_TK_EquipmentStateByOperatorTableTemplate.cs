/*
 * Builds a one-sheet spreadsheet report of equipment state records per operator. FillDocumentAsync
 * first writes a fixed workbook skeleton into the package, then fills the sheet with rows.
 * InnerFillDocument creates each package part under fixed relationship ids and names the sheet
 * "$Main$", which UpdateWithData looks up afterwards, so the skeleton has to exist first.
 * UpdateWithData maps each EquipmentStateByStaffData record to sixteen columns, A to P. It reads
 * the DepartmentEventFilter declared by GetFilterTypes, asks the injected service for
 * operator-role data and hands the rows to BuildSimpleTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.Excel;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs.EquipmentStateByStaffReport;
using Lanlafen.DORSANEX.Contracts;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.GARRENOR.ExcelReportTemplates
{
    public partial class GARRENOR_TK_EquipmentStateByOperatorTableTemplate: BaseExcelReportGenerator
    {
        /// <summary>
        /// Resolved once in the constructor and used only by UpdateWithData to fetch the report
        /// rows.
        /// </summary>
        private readonly EquipmentStateByStaffService equipmentStateByStaffService;

        public GARRENOR_TK_EquipmentStateByOperatorTableTemplate(IServiceProvider services, ILocalizationService<LocalizationResources> localizer)
            : base(services, localizer)
        {
            // GetRequiredService throws InvalidOperationException when the service is not
            // registered, so a missing registration fails at construction rather than during
            // report generation.
            equipmentStateByStaffService = services.GetRequiredService<EquipmentStateByStaffService>();
        }

        public override string[] GetFilterOptions()
        {
            return new string[]{"DepartmentAndEquipment", "StartDate", "EndDate"};
        }

        public override Type[] GetFilterTypes()
        {
            // UpdateWithData later looks up this exact type in Filters, so the two must stay in
            // step.
            return new Type[] {typeof(DepartmentEventFilter)};
        }

        /// <summary>
        /// All the work is synchronous, so a completed task is returned. The order matters:
        /// UpdateWithData finds the sheet by name, and that sheet only exists after
        /// InnerFillDocument has run.
        /// </summary>
        protected override Task FillDocumentAsync(SpreadsheetDocument document)
        {
            InnerFillDocument(document);
            UpdateWithData(document);
            return Task.CompletedTask;
        }

        protected override IEnumerable<Sheet> SelectSheetsWithLogo(SpreadsheetDocument package)
        {
            // Returning an empty sequence selects no sheet for a logo.
            return Array.Empty<Sheet>();
        }

        private void UpdateWithData(SpreadsheetDocument document)
        {
            // "$Main$" must match the sheet name written in GenerateWorkbookPart1Content and the
            // title in the extended properties, or the lookup finds nothing to fill.
            var sheet = SheetHelper.GetSheetByName(document, "$Main$");
            
            
            // Each column takes a column letter, a header text and a selector that turns one
            // record into that column's cell value.
            var staffProductionGenerationModel = new ExcelTableDefenitionModel<EquipmentStateByStaffData>("staffProduction");
            staffProductionGenerationModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("A", "ТИП_ЗАПИСИ", ss => ss.MachineState.GetName(), false, false));
            // The value is converted to the server's local time zone before the time of day is
            // dropped, so the day can shift. For example, 23:30 UTC in a zone at UTC+3 becomes
            // 02:30 the next day, and the cell shows that next date.
            staffProductionGenerationModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("B", "ДАТА_ПРОИЗВОДСТВА", ss => ss.Date.ToLocalTime().Date, false, false));
            staffProductionGenerationModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("C", "НОМЕР_СМЕНЫ", ss => ss.Shift, false, false));
            staffProductionGenerationModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("D", "КОД_СТАНКА", ss => ss.EquipmentCode, false, false));
            staffProductionGenerationModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("E", "ИНВ_НОМЕР", ss => ss.EquipmentInventoryNumber, false, false));
            staffProductionGenerationModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("F", "ОПИСАНИЕ", ss => ss.EquipmentDescription, false, false));
            staffProductionGenerationModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("G", "ОПЕРАТОР", ss => ss.StaffName, false, false));
            staffProductionGenerationModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("H", "ТАБЕЛЬНЫЙ_НОМЕР", ss => ss.StaffPersonnelNumber, false, false));
            staffProductionGenerationModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("I", "ВРЕМЯ_СТАРТ", ss => ss.Start.ToLocalTime(), false, false));
            staffProductionGenerationModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("J", "ВРЕМЯ_КОНЕЦ", ss => ss.End.ToLocalTime(), false, false));
            staffProductionGenerationModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("K", "ВРЕМЯ_ДЛИТЕЛЬНОСТЬ", ss => ss.Duration, false, false));
            // Dividing by the decimal literal makes the division decimal rather than integer, so
            // fractions survive: a Quantity of 2500 becomes 2.5, not 2.
            staffProductionGenerationModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("L", "КОЛИЧЕСТВО_ВЫПУСКА", ss => ss.Quantity / 1000m, false, false));
            staffProductionGenerationModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("M", "НОМЕНКЛАТУРА_ДТХ", ss => ss.ProductCode, false, false));
            staffProductionGenerationModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("N", "НОМЕНКЛАТУРА_1С", ss =>
            {
                // The key is built as "ReferenceBookOfProducts_accCode".
                var fieldName = string.Format("ReferenceBookOfProducts_{0}", "accCode");
                
                // Records without this extra field yield an empty cell instead of throwing on the
                // indexer lookup.
                if (!ss.ExtraFields.ContainsKey(fieldName))
                {
                    return "";
                }
                
                return ss.ExtraFields[fieldName];
            }, false, false));
            staffProductionGenerationModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("O", "НОМЕНКЛАТУРА_НАИМЕНОВАНИЕ", ss => ss.ProductName, false, false));
            staffProductionGenerationModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("P", "ПРИЧИНА_ПРОСТОЯ", ss => ss.DowntimeReason, false, false));
            
            // The filter instance is stored under its type key, the same type that GetFilterTypes
            // returns.
            var eventFilter = Filters[typeof(DepartmentEventFilter)] as DepartmentEventFilter;
            // An empty array is passed as the third id argument of GetData, next to the item ids
            // and departments taken from the filter.
            var departments = Array.Empty<long>();
            
            // These options, with the operator role and the date range, go unchanged to GetData,
            // which returns the Quantity values shown in column L.
            var calcOptions = new OutputCalcOptions
            {
                Strategy = OutputCalcStrategy.ByCount,
                StateName = "PieceLengthMeasuring",
                StateFieldName = "PieceLengthMeasuring",
                ResetThreshold = 500
            };
            
            // ToArray materializes the query once, so BuildSimpleTable works on a fixed array
            // rather than re-enumerating the service result.
            var testData = equipmentStateByStaffService
                .GetData(
                    eventFilter.ItemIds.ToArray(), 
                    eventFilter.Departments.ToArray(), 
                    departments, 
                    EquipmentStaffRole.Operator, 
                    eventFilter.DateTimeOffsetFrom,
                    eventFilter.DateTimeOffsetUntil,
                    calcOptions
                    ).ToArray();
            
            // Rows are written into the worksheet part of the sheet found above, laid out by the
            // column model.
            BuildSimpleTable(sheet.WorksheetPart, staffProductionGenerationModel, testData);
        }

        /// <summary>
        /// Creates every package part and fills it in turn. The ids passed to AddNewPart are
        /// relationship ids and only need to be unique within their parent part. The workbook holds
        /// rId1 to rId5, and the worksheet separately holds rId1 and rId2. The worksheet part's
        /// "rId1" is the id that the Sheet element in GenerateWorkbookPart1Content points to, so
        /// changing one without the other breaks the link between the sheet entry and its data.
        /// </summary>
        private void InnerFillDocument(SpreadsheetDocument document)
        {
            ExtendedFilePropertiesPart extendedFilePropertiesPart1 = document.AddNewPart<ExtendedFilePropertiesPart>("rId3");
            GenerateExtendedFilePropertiesPart1Content(extendedFilePropertiesPart1);

            WorkbookPart workbookPart1 = document.AddWorkbookPart();
            GenerateWorkbookPart1Content(workbookPart1);

            // The styles, theme, calculation chain and shared strings parts hang off the workbook
            // part, so it must be added before them.
            WorkbookStylesPart workbookStylesPart1 = workbookPart1.AddNewPart<WorkbookStylesPart>("rId3");
            GenerateWorkbookStylesPart1Content(workbookStylesPart1);

            ThemePart themePart1 = workbookPart1.AddNewPart<ThemePart>("rId2");
            GenerateThemePart1Content(themePart1);

            WorksheetPart worksheetPart1 = workbookPart1.AddNewPart<WorksheetPart>("rId1");
            GenerateWorksheetPart1Content(worksheetPart1);

            // The table definition and printer settings belong to the worksheet part, so their ids
            // only need to differ from each other inside that part.
            TableDefinitionPart tableDefinitionPart1 = worksheetPart1.AddNewPart<TableDefinitionPart>("rId2");
            GenerateTableDefinitionPart1Content(tableDefinitionPart1);

            SpreadsheetPrinterSettingsPart spreadsheetPrinterSettingsPart1 = worksheetPart1.AddNewPart<SpreadsheetPrinterSettingsPart>("rId1");
            GenerateSpreadsheetPrinterSettingsPart1Content(spreadsheetPrinterSettingsPart1);

            CalculationChainPart calculationChainPart1 = workbookPart1.AddNewPart<CalculationChainPart>("rId5");
            GenerateCalculationChainPart1Content(calculationChainPart1);

            SharedStringTablePart sharedStringTablePart1 = workbookPart1.AddNewPart<SharedStringTablePart>("rId4");
            GenerateSharedStringTablePart1Content(sharedStringTablePart1);

            // Package-level properties are set last, after all parts exist.
            SetPackageProperties(document);
        }

        /// <summary>
        /// Writes the document's extended properties. The heading pair and the titles list must
        /// agree: the heading pair says one sheet title follows, and TitlesOfParts holds that
        /// single title.
        /// </summary>
        private void GenerateExtendedFilePropertiesPart1Content(ExtendedFilePropertiesPart extendedFilePropertiesPart1)
        {
            DocumentFormat.OpenXml.ExtendedProperties.Properties properties1 = new DocumentFormat.OpenXml.ExtendedProperties.Properties();
            properties1.AddNamespaceDeclaration("vt", "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes");
            DocumentFormat.OpenXml.ExtendedProperties.Application application2 = new DocumentFormat.OpenXml.ExtendedProperties.Application();
            application2.Text = "Microsoft Excel";
            DocumentFormat.OpenXml.ExtendedProperties.DocumentSecurity documentSecurity2 = new DocumentFormat.OpenXml.ExtendedProperties.DocumentSecurity();
            documentSecurity2.Text = "0";
            DocumentFormat.OpenXml.ExtendedProperties.ScaleCrop scaleCrop2 = new DocumentFormat.OpenXml.ExtendedProperties.ScaleCrop();
            scaleCrop2.Text = "false";

            DocumentFormat.OpenXml.ExtendedProperties.HeadingPairs headingPairs2 = new DocumentFormat.OpenXml.ExtendedProperties.HeadingPairs();

            // Size must equal the number of children appended below. Here that is two: a label
            // variant and a count variant.
            DocumentFormat.OpenXml.VariantTypes.VTVector vTVector1 = new DocumentFormat.OpenXml.VariantTypes.VTVector(){ BaseType = DocumentFormat.OpenXml.VariantTypes.VectorBaseValues.Variant, Size = (UInt32Value)2U};

            DocumentFormat.OpenXml.VariantTypes.Variant variant1 = new DocumentFormat.OpenXml.VariantTypes.Variant();
            DocumentFormat.OpenXml.VariantTypes.VTLPSTR vTLPSTR1 = new DocumentFormat.OpenXml.VariantTypes.VTLPSTR();
            vTLPSTR1.Text = "Листы";

            variant1.Append(vTLPSTR1);

            DocumentFormat.OpenXml.VariantTypes.Variant variant2 = new DocumentFormat.OpenXml.VariantTypes.Variant();
            DocumentFormat.OpenXml.VariantTypes.VTInt32 vTInt321 = new DocumentFormat.OpenXml.VariantTypes.VTInt32();
            // This count of 1 matches the single title stored in TitlesOfParts.
            vTInt321.Text = "1";

            variant2.Append(vTInt321);

            vTVector1.Append(variant1);
            vTVector1.Append(variant2);

            headingPairs2.Append(vTVector1);

            DocumentFormat.OpenXml.ExtendedProperties.TitlesOfParts titlesOfParts2 = new DocumentFormat.OpenXml.ExtendedProperties.TitlesOfParts();

            // Size 1 matches the one title string appended to this vector.
            DocumentFormat.OpenXml.VariantTypes.VTVector vTVector2 = new DocumentFormat.OpenXml.VariantTypes.VTVector(){ BaseType = DocumentFormat.OpenXml.VariantTypes.VectorBaseValues.Lpstr, Size = (UInt32Value)1U};
            DocumentFormat.OpenXml.VariantTypes.VTLPSTR vTLPSTR2 = new DocumentFormat.OpenXml.VariantTypes.VTLPSTR();
            // The same sheet name used in the workbook's Sheet element and in the lookup in
            // UpdateWithData.
            vTLPSTR2.Text = "$Main$";

            vTVector2.Append(vTLPSTR2);

            titlesOfParts2.Append(vTVector2);
            DocumentFormat.OpenXml.ExtendedProperties.Company company1 = new DocumentFormat.OpenXml.ExtendedProperties.Company();
            company1.Text = "";
            DocumentFormat.OpenXml.ExtendedProperties.LinksUpToDate linksUpToDate2 = new DocumentFormat.OpenXml.ExtendedProperties.LinksUpToDate();
            linksUpToDate2.Text = "false";
            DocumentFormat.OpenXml.ExtendedProperties.SharedDocument sharedDocument1 = new DocumentFormat.OpenXml.ExtendedProperties.SharedDocument();
            sharedDocument1.Text = "false";
            DocumentFormat.OpenXml.ExtendedProperties.HyperlinksChanged hyperlinksChanged1 = new DocumentFormat.OpenXml.ExtendedProperties.HyperlinksChanged();
            hyperlinksChanged1.Text = "false";
            DocumentFormat.OpenXml.ExtendedProperties.ApplicationVersion applicationVersion2 = new DocumentFormat.OpenXml.ExtendedProperties.ApplicationVersion();
            applicationVersion2.Text = "14.0300";

            // Children are appended in the order the extended-properties schema expects.
            properties1.Append(application2);
            properties1.Append(documentSecurity2);
            properties1.Append(scaleCrop2);
            properties1.Append(headingPairs2);
            properties1.Append(titlesOfParts2);
            properties1.Append(company1);
            properties1.Append(linksUpToDate2);
            properties1.Append(sharedDocument1);
            properties1.Append(hyperlinksChanged1);
            properties1.Append(applicationVersion2);

            extendedFilePropertiesPart1.Properties = properties1;
        }

        /// <summary>
        /// Writes the workbook element with its single sheet entry.
        /// </summary>
        private void GenerateWorkbookPart1Content(WorkbookPart workbookPart1)
        {
            DocumentFormat.OpenXml.Spreadsheet.Workbook workbook1 = new DocumentFormat.OpenXml.Spreadsheet.Workbook();
            workbook1.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            DocumentFormat.OpenXml.Spreadsheet.FileVersion fileVersion1 = new DocumentFormat.OpenXml.Spreadsheet.FileVersion(){ ApplicationName = "xl", LastEdited = "5", LowestEdited = "5", BuildVersion = "9303" };
            DocumentFormat.OpenXml.Spreadsheet.WorkbookProperties workbookProperties1 = new DocumentFormat.OpenXml.Spreadsheet.WorkbookProperties(){ FilterPrivacy = true, DefaultThemeVersion = (UInt32Value)124226U };

            DocumentFormat.OpenXml.Spreadsheet.BookViews bookViews1 = new DocumentFormat.OpenXml.Spreadsheet.BookViews();
            DocumentFormat.OpenXml.Spreadsheet.WorkbookView workbookView1 = new DocumentFormat.OpenXml.Spreadsheet.WorkbookView(){ XWindow = 240, YWindow = 105, WindowWidth = (UInt32Value)14805U, WindowHeight = (UInt32Value)8010U };

            bookViews1.Append(workbookView1);

            DocumentFormat.OpenXml.Spreadsheet.Sheets sheets1 = new DocumentFormat.OpenXml.Spreadsheet.Sheets();
            // Id "rId1" is the relationship id under which InnerFillDocument adds the worksheet
            // part, and this is how the sheet entry finds its cells. SheetId 1 is the sheet's
            // number within the workbook, and the Name is what SheetHelper.GetSheetByName matches.
            DocumentFormat.OpenXml.Spreadsheet.Sheet sheet1 = new DocumentFormat.OpenXml.Spreadsheet.Sheet(){ Name = "$Main$", SheetId = (UInt32Value)1U, Id = "rId1" };

            sheets1.Append(sheet1);
            DocumentFormat.OpenXml.Spreadsheet.CalculationProperties calculationProperties1 = new DocumentFormat.OpenXml.Spreadsheet.CalculationProperties(){ CalculationId = (UInt32Value)145621U };

            // SpreadsheetML fixes the order of workbook children: file version, workbook
            // properties, book views, sheets, then calculation properties. Appending them out of
            // order produces a file that does not conform to the schema.
            workbook1.Append(fileVersion1);
            workbook1.Append(workbookProperties1);
            workbook1.Append(bookViews1);
            workbook1.Append(sheets1);
            workbook1.Append(calculationProperties1);

            // Assigning Workbook attaches the built tree to the part, and it is saved with the
            // package.
            workbookPart1.Workbook = workbook1;
        }
    }
}
