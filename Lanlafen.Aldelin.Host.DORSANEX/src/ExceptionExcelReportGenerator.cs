namespace Lanlafen.Aldelin.Host.DORSANEX
{
  using DocumentFormat.OpenXml.Packaging;
  using DocumentFormat.OpenXml.Spreadsheet;
  using global::DORSANEX.Core.Localization;
  using System;
  using System.Threading.Tasks;

  /// <summary>
  /// The report given in place of a report that failed: one sheet holding the message and the
  /// exception (type, message and stack trace, inner exceptions after it). It takes no filters.
  /// </summary>
  public class ExceptionExcelReportGenerator : BaseExcelReportGenerator
  {
    private readonly string message;
    private readonly Exception exception;

    public ExceptionExcelReportGenerator(
      string message,
      Exception exception,
      IServiceProvider serviceProvider,
      ILocalizationService<LocalizationResources> localizer)
      : base(serviceProvider, localizer)
    {
      this.message = message;
      this.exception = exception;
    }

    public override Type[] GetFilterTypes() => Type.EmptyTypes;

    public override string[] GetFilterOptions() => Array.Empty<string>();

    protected override Task FillDocumentAsync(SpreadsheetDocument document)
    {
      var workbookPart = document.WorkbookPart ?? document.AddWorkbookPart();
      workbookPart.Workbook = new Workbook();
      var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
      var sheetData = new SheetData();
      worksheetPart.Worksheet = new Worksheet(sheetData);

      uint rowIndex = 1;
      AppendTextRow(sheetData, rowIndex++, message);
      for (var e = exception; e != null; e = e.InnerException)
      {
        AppendTextRow(sheetData, rowIndex++, $"{e.GetType().FullName}: {e.Message}");
        AppendTextRow(sheetData, rowIndex++, e.StackTrace);
      }

      workbookPart.Workbook.AppendChild(new Sheets()).AppendChild(new Sheet
      {
        Id = workbookPart.GetIdOfPart(worksheetPart),
        SheetId = 1,
        Name = "Error"
      });
      return Task.CompletedTask;
    }

    private static void AppendTextRow(SheetData sheetData, uint rowIndex, string text)
    {
      var row = new Row { RowIndex = rowIndex };
      row.AppendChild(new Cell
      {
        CellReference = $"A{rowIndex}",
        DataType = CellValues.InlineString,
        InlineString = new InlineString(new Text(text ?? string.Empty))
      });
      sheetData.AppendChild(row);
    }
  }
}
