/*
 * Produces an Excel report of equipment states attributed to foremen. It first builds a one-sheet
 * workbook named $Main$ part by part with the Open XML SDK, then hands the sheet's worksheet part
 * to BuildSimpleTable together with column definitions and rows fetched from
 * EquipmentStateByStaffService. FillDocumentAsync runs these two steps in that order because the
 * data step looks the sheet up by name, so the workbook must already exist. Department, item and
 * date range come from the DepartmentEventFilter stored in Filters under the type that
 * GetFilterTypes declares. Each output column pairs a letter and a header name with a selector
 * over EquipmentStateByStaffData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.DependencyInjection;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.ExtendedProperties;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.VariantTypes;
using DORSANEX.Messenger.Client;
using Microsoft.AspNetCore.Http;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs.EquipmentStateByStaffReport;
using Lanlafen.Aldelin.Host.DORSANEX.Excel;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.GARRENOR.ExcelReportTemplates
{
  /// <summary>
  /// Заполнение таблиц эквипмента данными визуализации мастерской таблицы
  /// </summary>
  public partial class GARRENOR_TK_EquipmentStateByMasterTableTemplate : BaseExcelReportGenerator
  {
    /// <summary>
    /// Resolved once in the constructor and used by UpdateWithData on every report build.
    /// </summary>
    private readonly EquipmentStateByStaffService equipmentStateByStaffService;

    public GARRENOR_TK_EquipmentStateByMasterTableTemplate(IServiceProvider services, ILocalizationService<LocalizationResources> localizer)
      : base(services, localizer)
    {
      // GetRequiredService throws if the service is not registered, so a missing registration
      // fails when the template is constructed rather than when a report is filled.
      equipmentStateByStaffService = services.GetRequiredService<EquipmentStateByStaffService>();
    }

    /// <inheritdoc/>
    public override string[] GetFilterOptions()
    {
      // Returns three option names in a new array on every call, so a caller that changes the
      // array does not affect later calls.
      return new string[] {
        "DepartmentAndEquipment",
        "StartDate",
        "EndDate",
      };
    }

    /// <inheritdoc/>
    public override System.Type[] GetFilterTypes()
    {
      // This is the only filter type, and UpdateWithData reads Filters by exactly this key.
      return new System.Type[] {
        typeof(DepartmentEventFilter)
      };
    }

    /// <inheritdoc/>
    protected override Task FillDocumentAsync(SpreadsheetDocument document)
    {
      // The skeleton must be built before data is added, because UpdateWithData finds the $Main$
      // sheet in the workbook that InnerFillDocument creates.
      InnerFillDocument(document);
      UpdateWithData(document);
      // All work above is synchronous, so an already completed task is returned.
      return Task.CompletedTask;
    }


    protected override IEnumerable<Sheet> SelectSheetsWithLogo(SpreadsheetDocument package)
    {
      // An empty sequence means no sheet is selected for a logo.
      return Array.Empty<Sheet>();

    }

    private void UpdateWithData(SpreadsheetDocument document)
    {
      // This name must match the Sheet name set in GenerateWorkbookPart1Content and the title
      // written in the extended properties.
      var main = SheetHelper.GetSheetByName(document, "$Main$");

      // The table is named staffProduction and gets sixteen columns, A through P, added in letter
      // order.
      var table = new ExcelTableDefenitionModel<EquipmentStateByStaffData>("staffProduction");
      table.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("A", "ТИП_ЗАПИСИ", ss => ss.MachineState.GetName()));
      // The timestamp is converted to the server's local time before being cut to a date, so an
      // instant late in the UTC day can land on the following local day.
      table.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("B", "ДАТА_ПРОИЗВОДСТВА", ss => ss.Date.ToLocalTime().Date));
      table.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("C", "НОМЕР_СМЕНЫ", ss => ss.Shift));
      table.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("D", "КОД_СТАНКА", ss => ss.EquipmentCode));
      table.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("E", "ИНВ_НОМЕР", ss => ss.EquipmentInventoryNumber));
      table.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("F", "ОПИСАНИЕ", ss => ss.EquipmentDescription));
      table.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("G", "ПОМОЩНИК_МАСТЕРА", ss => ss.StaffName));
      table.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("H", "ТАБЕЛЬНЫЙ_НОМЕР", ss => ss.StaffPersonnelNumber));
      // Start and end are converted to local time but, unlike column B, keep their time of day.
      table.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("I", "ВРЕМЯ_СТАРТ", ss => ss.Start.ToLocalTime()));
      table.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("J", "ВРЕМЯ_КОНЕЦ", ss => ss.End.ToLocalTime()));
      table.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("K", "ВРЕМЯ_ДЛИТЕЛЬНОСТЬ", ss => ss.Duration));
      // The raw quantity is divided by 1000 before it is written; the property's type decides
      // whether a fractional part survives.
      table.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("L", "КОЛИЧЕСТВО_ВЫПУСКА", ss => ss.Quantity / 1000));
      table.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("M", "НОМЕНКЛАТУРА_ДТХ", ss => ss.ProductCode));
      table.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("N", "НОМЕНКЛАТУРА_1С", ss =>
      {
        // The composed key is ReferenceBookOfProducts_accCode.
        var extrafieldkey = string.Format("ReferenceBookOfProducts_{0}", "accCode");
        if (!ss.ExtraFields.ContainsKey(extrafieldkey))
        {
          // Rows without this extra field get an empty cell instead of failing on the lookup.
          return "";
        }

        return ss.ExtraFields[extrafieldkey];
      }));
      table.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("O", "НОМЕНКЛАТУРА_НАИМЕНОВАНИЕ", ss => ss.ProductName));
      table.Columns.Add(new ExcelColumnDefenitionModel<EquipmentStateByStaffData>("P", "ПРИЧИНА_ПРОСТОЯ", ss => ss.DowntimeReason));

      // The value stored under this key must be a DepartmentEventFilter: `as` yields null for any
      // other type, and the ItemIds access below would then throw.
      var filter = Filters[typeof(DepartmentEventFilter)] as DepartmentEventFilter;

      // No molding ids are passed; an empty array is sent rather than null.
      var moldingIds = Array.Empty<long>();
      // These counting settings are passed to GetData unchanged.
      var countOptions = new OutputCalcOptions
      {
        Strategy = OutputCalcStrategy.ByCount,
        StateName = "PieceLengthMeasuring",
        StateFieldName = "PieceLengthMeasuring",
        ResetThreshold = 500,
      };

      // Data is requested for the Foreman role only, and ToArray evaluates the query once so that
      // BuildSimpleTable receives a fixed set of rows.
      var data = equipmentStateByStaffService.GetData(
        filter.ItemIds.ToArray(),
        filter.Departments.ToArray(),
        moldingIds,
        EquipmentStaffRole.Foreman,
        filter.DateTimeOffsetFrom,
        filter.DateTimeOffsetUntil,
        countOptions).ToArray();

      BuildSimpleTable(main.WorksheetPart, table, data);
    }

    private void InnerFillDocument(SpreadsheetDocument document)
    {
      // This id belongs to the package's own relationships, so it does not clash with the rId3
      // given to the styles part under the workbook part.
      ExtendedFilePropertiesPart extendedFilePropertiesPart1 = document.AddNewPart<ExtendedFilePropertiesPart>("rId3");
      GenerateExtendedFilePropertiesPart1Content(extendedFilePropertiesPart1);

      // The workbook part is created before its child parts, because each of them is added through
      // it.
      WorkbookPart workbookPart1 = document.AddWorkbookPart();
      GenerateWorkbookPart1Content(workbookPart1);

      WorkbookStylesPart workbookStylesPart1 = workbookPart1.AddNewPart<WorkbookStylesPart>("rId3");
      GenerateWorkbookStylesPart1Content(workbookStylesPart1);

      ThemePart themePart1 = workbookPart1.AddNewPart<ThemePart>("rId2");
      GenerateThemePart1Content(themePart1);

      // The id rId1 must match the Id of the $Main$ Sheet element, which is how the workbook finds
      // this worksheet.
      WorksheetPart worksheetPart1 = workbookPart1.AddNewPart<WorksheetPart>("rId1");
      GenerateWorksheetPart1Content(worksheetPart1);

      // The table definition and printer settings are children of the worksheet part, so their ids
      // form a separate scope from the workbook's rId1 and rId2.
      TableDefinitionPart tableDefinitionPart1 = worksheetPart1.AddNewPart<TableDefinitionPart>("rId2");
      GenerateTableDefinitionPart1Content(tableDefinitionPart1);

      SpreadsheetPrinterSettingsPart spreadsheetPrinterSettingsPart1 = worksheetPart1.AddNewPart<SpreadsheetPrinterSettingsPart>("rId1");
      GenerateSpreadsheetPrinterSettingsPart1Content(spreadsheetPrinterSettingsPart1);

      CalculationChainPart calculationChainPart1 = workbookPart1.AddNewPart<CalculationChainPart>("rId5");
      GenerateCalculationChainPart1Content(calculationChainPart1);

      var sharedStringTablePart1 = workbookPart1.AddNewPart<SharedStringTablePart>("rId4");

      GenerateSharedStringTablePart1Content(sharedStringTablePart1);


      // Package properties are set last, after every part has been added.
      SetPackageProperties(document);
    }

    #region document content generation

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

      // Heading pairs hold two entries: a group label followed by the number of titles in that
      // group.
      VTVector vTVector1 = new VTVector() { BaseType = VectorBaseValues.Variant, Size = (UInt32Value)2U };

      Variant variant1 = new Variant();
      VTLPSTR vTLPSTR1 = new VTLPSTR();
      vTLPSTR1.Text = "Листы";

      variant1.Append(vTLPSTR1);

      Variant variant2 = new Variant();
      VTInt32 vTInt321 = new VTInt32();
      // This count of 1 must equal the size of the titles vector below.
      vTInt321.Text = "1";

      variant2.Append(vTInt321);

      vTVector1.Append(variant1);
      vTVector1.Append(variant2);

      headingPairs1.Append(vTVector1);

      DocumentFormat.OpenXml.ExtendedProperties.TitlesOfParts titlesOfParts1 = new DocumentFormat.OpenXml.ExtendedProperties.TitlesOfParts();

      // The one title listed here is the single worksheet, matching the count in the heading
      // pairs.
      VTVector vTVector2 = new VTVector() { BaseType = VectorBaseValues.Lpstr, Size = (UInt32Value)1U };
      VTLPSTR vTLPSTR2 = new VTLPSTR();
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

      extendedFilePropertiesPart1.Properties = properties1;
    }

    // Generates content of workbookPart1.
    private void GenerateWorkbookPart1Content(WorkbookPart workbookPart1)
    {
      DocumentFormat.OpenXml.Spreadsheet.Workbook workbook1 = new DocumentFormat.OpenXml.Spreadsheet.Workbook();
      workbook1.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
      DocumentFormat.OpenXml.Spreadsheet.FileVersion fileVersion1 = new DocumentFormat.OpenXml.Spreadsheet.FileVersion() { ApplicationName = "xl", LastEdited = "5", LowestEdited = "5", BuildVersion = "9303" };
      DocumentFormat.OpenXml.Spreadsheet.WorkbookProperties workbookProperties1 = new DocumentFormat.OpenXml.Spreadsheet.WorkbookProperties() { FilterPrivacy = true, DefaultThemeVersion = (UInt32Value)124226U };

      DocumentFormat.OpenXml.Spreadsheet.BookViews bookViews1 = new DocumentFormat.OpenXml.Spreadsheet.BookViews();
      DocumentFormat.OpenXml.Spreadsheet.WorkbookView workbookView1 = new DocumentFormat.OpenXml.Spreadsheet.WorkbookView() { XWindow = 240, YWindow = 105, WindowWidth = (UInt32Value)14805U, WindowHeight = (UInt32Value)8010U };

      bookViews1.Append(workbookView1);

      DocumentFormat.OpenXml.Spreadsheet.Sheets sheets1 = new DocumentFormat.OpenXml.Spreadsheet.Sheets();
      // Id refers to the relationship to the worksheet part that InnerFillDocument adds with rId1.
      DocumentFormat.OpenXml.Spreadsheet.Sheet sheet1 = new DocumentFormat.OpenXml.Spreadsheet.Sheet() { Name = "$Main$", SheetId = (UInt32Value)1U, Id = "rId1" };

      sheets1.Append(sheet1);
      DocumentFormat.OpenXml.Spreadsheet.CalculationProperties calculationProperties1 = new DocumentFormat.OpenXml.Spreadsheet.CalculationProperties() { CalculationId = (UInt32Value)145621U };

      workbook1.Append(fileVersion1);
      workbook1.Append(workbookProperties1);
      workbook1.Append(bookViews1);
      workbook1.Append(sheets1);
      workbook1.Append(calculationProperties1);

      // Assigning the root element sets the content that this part writes.
      workbookPart1.Workbook = workbook1;
    }
    #endregion
  }
}
