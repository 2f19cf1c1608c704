/*
 * Produces an Excel report of equipment-state records tied to operators for the chosen
 * departments, equipment and date range. FillDocumentAsync first builds a fixed workbook skeleton
 * through InnerFillDocument: file properties, one sheet named "$Main$", styles, theme, a table
 * definition, printer settings, a calculation chain and shared strings. It then calls
 * UpdateWithData, which finds that sheet by name, declares seventeen columns that map
 * EquipmentStateByStaffData fields to cells, and queries EquipmentStateByStaffService with the
 * DepartmentEventFilter values. BuildSimpleTable then writes the rows into the sheet. The skeleton
 * must exist before the data step, because the sheet lookup depends on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.DependencyInjection;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs.EquipmentStateByStaffReport;
using Lanlafen.Aldelin.Host.DORSANEX.Excel;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.GARRENOR.ExcelReportTemplates
{
    public partial class GARRENOR_TR_EquipmentStateByOperatorTableTemplate : BaseExcelReportGenerator
    {
        /// <summary>
        /// Resolved once in the constructor and read only by UpdateWithData, which uses it to fetch
        /// the report rows.
        /// </summary>
        private readonly EquipmentStateByStaffService equipmentStateByStaffService;

        public GARRENOR_TR_EquipmentStateByOperatorTableTemplate(IServiceProvider services, ILocalizationService<LocalizationResources> localizer)
            : base(services, localizer)
        {
            // GetRequiredService throws if the service is not registered, so a missing
            // registration fails when the template is built rather than partway through writing a
            // workbook.
            equipmentStateByStaffService = services.GetRequiredService<EquipmentStateByStaffService>();
        }

        #region Base Methods

        public override string[] GetFilterOptions()
        {
            // The same option names the other report templates offer: the department and equipment
            // selection and the date range.
            return new string[] {
                "DepartmentAndEquipment",
                "StartDate",
                "EndDate"
            };
        }

        public override Type[] GetFilterTypes()
        {
            // UpdateWithData looks up Filters by this exact type, so the type listed here and the
            // key used there must stay the same.
            return new Type[] { typeof(DepartmentEventFilter) };
        }

        protected override Task FillDocumentAsync(SpreadsheetDocument document)
        {
            // Must run first: UpdateWithData fetches the "$Main$" sheet that this call creates.
            InnerFillDocument(document);

            UpdateWithData(document);
            // All work above is synchronous, so an already completed task is returned.
            return Task.CompletedTask;
        }

        protected override IEnumerable<Sheet> SelectSheetsWithLogo(SpreadsheetDocument package)
        {
            // An empty collection means no sheet in this workbook gets a logo.
            return [];
        }

        private void UpdateWithData(SpreadsheetDocument document)
        {
            // The sheet name must match the Sheet named in GenerateWorkbookPart1Content and the
            // title in GenerateExtendedFilePropertiesPart1Content. The null-forgiving operator
            // assumes InnerFillDocument has already created that sheet.
            Worksheet workSheet = SheetHelper.GetSheetByName(document, "$Main$")!;

            // The model collects column definitions, each pairing a column letter, header text and
            // a selector that is evaluated once per data row.
            var tableModel = new ExcelTableDefenitionModel<EquipmentStateByStaffData>("staffProduction");

            tableModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("A", "ТИП_ЗАПИСИ", data => data.MachineState.GetName<MachineStateType>()));
            // Converts to local time before taking the date part, so the calendar day follows the
            // server's zone. For example, 22:30 UTC on a server at UTC+3 becomes 01:30, and the
            // row shows the following day.
            tableModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("B", "ДАТА_ПРОИЗВОДСТВА", data => data.Date.ToLocalTime().Date));
            tableModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("C", "НОМЕР_СМЕНЫ", data => data.Shift));
            tableModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("D", "КОД_СТАНКА", data => data.EquipmentCode));
            tableModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("E", "ИНВ_НОМЕР", data => data.EquipmentInventoryNumber));
            tableModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("F", "ОПИСАНИЕ", data => data.EquipmentDescription));
            tableModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("G", "ОПЕРАТОР", data => data.StaffName));
            tableModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("H", "ТАБЕЛЬНЫЙ_НОМЕР", data => data.StaffPersonnelNumber));
            // Start and end are shifted to local time like the production date, so they line up
            // with the date in column B.
            tableModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("I", "ВРЕМЯ_СТАРТ", data => data.Start.ToLocalTime()));
            tableModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("J", "ВРЕМЯ_КОНЕЦ", data => data.End.ToLocalTime()));
            tableModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("K", "ВРЕМЯ_ДЛИТЕЛЬНОСТЬ", data => data.Duration));
            tableModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("L", "КОЛИЧЕСТВО_ОБОРОТОВ", data => data.Quantity));
            tableModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("M", "КОЛИЧЕСТВО_ВЫПУСКА", data =>
            {
                // Builds the extra-field key "ReferenceBookOfProducts_konv", which holds the
                // product's conversion factor as text.
                string konvFieldName = string.Format("ReferenceBookOfProducts_{0}", "konv");
                // Both checks are needed. A missing key would make the indexer throw, and
                // unparsable text fails TryParse. Parsing follows the current culture's number
                // format.
                if (data.ExtraFields.ContainsKey(konvFieldName) && decimal.TryParse(data.ExtraFields[konvFieldName], out var konvFieldValue))
                {
                    // Output is the factor times the revolution count. For example, a factor of
                    // 2.5 with Quantity 40 gives 100.
                    return (konvFieldValue * data.Quantity);
                }
                else
                {
                    // Rows with no factor, or a factor that cannot be parsed, report zero output
                    // instead of failing the whole report.
                    return 0;
                }
            }));

            tableModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("N", "НОМЕНКЛАТУРА_ДТХ", data => data.ProductCode));
            tableModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("O", "НОМЕНКЛАТУРА_1С", data =>
            {
                // The key "ReferenceBookOfProducts_accCode" holds the product's code in the
                // accounting nomenclature.
                string accFieldName = string.Format("ReferenceBookOfProducts_{0}", "accCode");

                // An absent key yields an empty cell text instead of an exception.
                return data.ExtraFields.ContainsKey(accFieldName) ? data.ExtraFields[accFieldName] : "";
            }));
            tableModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("P", "НОМЕНКЛАТУРА_НАИМЕНОВАНИЕ", data => data.ProductName));

            tableModel.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("Q", "ПРИЧИНА_ПРОСТОЯ", data => data.DowntimeReason));

            // Precondition: a DepartmentEventFilter must be present under its type. Otherwise the
            // as-cast gives null and the GetData call below throws a NullReferenceException.
            var param = Filters[typeof(DepartmentEventFilter)] as DepartmentEventFilter;

            // No unit ids are passed to the service; only items and departments narrow the query.
            long[] units = Array.Empty<long>();

            var calcOptions = new OutputCalcOptions() { Strategy = OutputCalcStrategy.ByMachineStatistic };

            // Requests records for the operator role only, over the filter's date-time offset
            // range. ToArray materialises the sequence once, before any cells are written.
            var data = equipmentStateByStaffService.GetData(param.ItemIds.ToArray(), param.Departments.ToArray(), units, EquipmentStaffRole.Operator, param.DateTimeOffsetFrom, param.DateTimeOffsetUntil, calcOptions).ToArray();

            // Writes one row per record into the worksheet part of "$Main$", using the column
            // selectors defined above.
            BuildSimpleTable(workSheet.WorksheetPart, tableModel, data);
        }
        #endregion

        #region Generated Part

        // Creates an SpreadsheetDocument.
        private void InnerFillDocument(SpreadsheetDocument document)
        {
            // Relationship ids are scoped to the part that owns them. This package-level "rId3"
            // therefore does not clash with the workbook-level "rId3" used for styles.
            ExtendedFilePropertiesPart extendedFilePropertiesPart3 = document.AddNewPart<ExtendedFilePropertiesPart>("rId3");
            GenerateExtendedFilePropertiesPart1Content(extendedFilePropertiesPart3);

            WorkbookPart workbookPart1 = document.AddWorkbookPart();
            GenerateWorkbookPart1Content(workbookPart1);

            WorkbookStylesPart workbookStylesPart1 = workbookPart1.AddNewPart<WorkbookStylesPart>("rId3");
            GenerateWorkbookStylesPart1Content(workbookStylesPart1);

            ThemePart themePart1 = workbookPart1.AddNewPart<ThemePart>("rId2");
            GenerateThemePart1Content(themePart1);

            // The worksheet part's id "rId1" must equal the Id of the Sheet declared in
            // GenerateWorkbookPart1Content, or the sheet can't be resolved.
            WorksheetPart worksheetPart1 = workbookPart1.AddNewPart<WorksheetPart>("rId1");
            GenerateWorksheetPart1Content(worksheetPart1);

            // The table definition and printer settings are owned by the worksheet, so their ids
            // "rId2" and "rId1" are independent of the workbook's own "rId1" and "rId2".
            TableDefinitionPart tableDefinitionPart1 = worksheetPart1.AddNewPart<TableDefinitionPart>("rId2");
            GenerateTableDefinitionPart1Content(tableDefinitionPart1);

            SpreadsheetPrinterSettingsPart spreadsheetPrinterSettingsPart1 = worksheetPart1.AddNewPart<SpreadsheetPrinterSettingsPart>("rId1");
            GenerateSpreadsheetPrinterSettingsPart1Content(spreadsheetPrinterSettingsPart1);

            // The calculation chain and shared strings get ids "rId5" and "rId4", which keeps
            // every workbook-level id from "rId1" to "rId5" unique.
            CalculationChainPart calculationChainPart1 = workbookPart1.AddNewPart<CalculationChainPart>("rId5");
            GenerateCalculationChainPart1Content(calculationChainPart1);

            SharedStringTablePart sharedStringTablePart1 = workbookPart1.AddNewPart<SharedStringTablePart>("rId4");
            GenerateSharedStringTablePart1Content(sharedStringTablePart1);

            // Sets package-level properties after every part has been added to the document.
            SetPackageProperties(document);
        }

        // Generates content of extendedFilePropertiesPart1.
        private void GenerateExtendedFilePropertiesPart1Content(ExtendedFilePropertiesPart extendedFilePropertiesPart1)
        {
            DocumentFormat.OpenXml.ExtendedProperties.Properties properties1 = new DocumentFormat.OpenXml.ExtendedProperties.Properties();
            properties1.AddNamespaceDeclaration("vt", "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes");
            DocumentFormat.OpenXml.ExtendedProperties.Application application1 = new DocumentFormat.OpenXml.ExtendedProperties.Application();
            application1.Text = "Microsoft Excel";
            DocumentFormat.OpenXml.ExtendedProperties.DocumentSecurity documentSecurity1 = new DocumentFormat.OpenXml.ExtendedProperties.DocumentSecurity();
            documentSecurity1.Text = "0";
            DocumentFormat.OpenXml.ExtendedProperties.ScaleCrop scaleCrop1 = new DocumentFormat.OpenXml.ExtendedProperties.ScaleCrop();
            scaleCrop1.Text = "false";

            DocumentFormat.OpenXml.ExtendedProperties.HeadingPairs headingPairs1 = new DocumentFormat.OpenXml.ExtendedProperties.HeadingPairs();

            // HeadingPairs holds alternating label and count entries, so Size 2 here describes one
            // pair: the sheet label and its count.
            DocumentFormat.OpenXml.VariantTypes.VTVector vTVector1 = new DocumentFormat.OpenXml.VariantTypes.VTVector() { BaseType = DocumentFormat.OpenXml.VariantTypes.VectorBaseValues.Variant, Size = (UInt32Value)2U };

            DocumentFormat.OpenXml.VariantTypes.Variant variant1 = new DocumentFormat.OpenXml.VariantTypes.Variant();
            DocumentFormat.OpenXml.VariantTypes.VTLPSTR vTLPSTR1 = new DocumentFormat.OpenXml.VariantTypes.VTLPSTR();
            // The label that names the group of parts counted by the value that follows.
            vTLPSTR1.Text = "Листы";

            variant1.Append(vTLPSTR1);

            DocumentFormat.OpenXml.VariantTypes.Variant variant2 = new DocumentFormat.OpenXml.VariantTypes.Variant();
            DocumentFormat.OpenXml.VariantTypes.VTInt32 vTInt321 = new DocumentFormat.OpenXml.VariantTypes.VTInt32();
            // The sheet count must match the one title listed in TitlesOfParts below.
            vTInt321.Text = "1";

            variant2.Append(vTInt321);

            vTVector1.Append(variant1);
            vTVector1.Append(variant2);

            headingPairs1.Append(vTVector1);

            DocumentFormat.OpenXml.ExtendedProperties.TitlesOfParts titlesOfParts1 = new DocumentFormat.OpenXml.ExtendedProperties.TitlesOfParts();

            // Size must equal the number of VTLPSTR entries appended below, which is one, the
            // sheet title.
            DocumentFormat.OpenXml.VariantTypes.VTVector vTVector2 = new DocumentFormat.OpenXml.VariantTypes.VTVector() { BaseType = DocumentFormat.OpenXml.VariantTypes.VectorBaseValues.Lpstr, Size = (UInt32Value)1U };
            DocumentFormat.OpenXml.VariantTypes.VTLPSTR vTLPSTR2 = new DocumentFormat.OpenXml.VariantTypes.VTLPSTR();
            // This title repeats the sheet name used in GenerateWorkbookPart1Content and looked up
            // in UpdateWithData.
            vTLPSTR2.Text = "$Main$";

            vTVector2.Append(vTLPSTR2);

            titlesOfParts1.Append(vTVector2);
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

            // Assigning the root element writes the assembled properties into the part. Every
            // child must already be appended at that point.
            extendedFilePropertiesPart1.Properties = properties1;
        }

        // Generates content of workbookPart1.
        private void GenerateWorkbookPart1Content(WorkbookPart workbookPart1)
        {
            Workbook workbook1 = new Workbook();
            workbook1.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            FileVersion fileVersion1 = new FileVersion() { ApplicationName = "xl", LastEdited = "5", LowestEdited = "5", BuildVersion = "9303" };
            WorkbookProperties workbookProperties1 = new WorkbookProperties() { FilterPrivacy = true, DefaultThemeVersion = (UInt32Value)124226U };

            BookViews bookViews1 = new BookViews();
            // Window position and size only affect how the workbook first opens in a viewer, not
            // the data.
            WorkbookView workbookView1 = new WorkbookView() { XWindow = 240, YWindow = 105, WindowWidth = (UInt32Value)14805U, WindowHeight = (UInt32Value)8010U };

            bookViews1.Append(workbookView1);

            Sheets sheets1 = new Sheets();
            // The Name is what UpdateWithData searches for, SheetId must be unique within the
            // workbook, and Id links the sheet to the worksheet part added under "rId1".
            Sheet sheet1 = new Sheet() { Name = "$Main$", SheetId = (UInt32Value)1U, Id = "rId1" };

            sheets1.Append(sheet1);
            CalculationProperties calculationProperties1 = new CalculationProperties() { CalculationId = (UInt32Value)145621U };

            workbook1.Append(fileVersion1);
            workbook1.Append(workbookProperties1);
            workbook1.Append(bookViews1);
            // Children are appended in this order because the spreadsheet schema fixes the element
            // sequence inside a workbook, with fileVersion before workbookPr before bookViews
            // before sheets before calcPr.
            workbook1.Append(sheets1);
            workbook1.Append(calculationProperties1);

            // Assigning the root element makes this workbook the content of the part, which
            // SheetHelper later reads when it resolves sheets by name.
            workbookPart1.Workbook = workbook1;
        }

        #endregion
    }
}
