using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs.EquipmentStatesWithReasonsReport;
using A = DocumentFormat.OpenXml.Drawing;
using C = DocumentFormat.OpenXml.Drawing.Charts;
using Xdr = DocumentFormat.OpenXml.Drawing.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates
{
    /// <summary>
    /// The parts of the template workbook that no other part holds, in their plainest form: the workbook with its three
    /// sheets (rId1 the report sheet with the filter cells and the chart, rId2 the departments' average utilization the
    /// chart reads, rId3 the "RawData" table), the second sheet, the drawing with the bar chart UpdateWithChartData
    /// fills, the shared strings the held sheets' cells point at, and the styles their style indexes need.
    /// </summary>
    public partial class GARRENOR_StatesWithUtilizationAndReasonsTableR1Template
    {
        private const string ChartSheetName = "Departments";

        // The printer settings both held sheets' page setup names (rId1): a DEVMODE of "Microsoft Print to PDF".
        private const string spreadsheetPrinterSettingsPartData = "TQBpAGMAcgBvAHMAbwBmAHQAIABQAHIAaQBuAHQAIAB0AG8AIABQAEQARgAAAAAAAAAAAAAAAAAAAAAAAAAAAAEEAQDcAAAAEw0AAAEACQAAAAAAZAABAAAAWAICAAEAWAIBAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA==";

        // Shared string i is the text of the held sheets' cells that point at it: the RawData headers (0..15, rewritten
        // by AddColumnHeaders) and the report sheet's header and filter captions.
        private static readonly string[] sharedStrings =
        {
            "Подразделение", "Средняя загрузка", "Оборудование", "Фонд времени", "Производство", "Наладка", "Включен",
            "Аварийный стоп", "Выключен", "Не определено", "$Header$", "Смены", "ТОиР", "Внедрение", "Загрузка",
            "Комментарий (включен)", "Комментарий (наладка)", "Комментарий (аварийный стоп)", "Учитываемые состояния",
            "Период", "Типы заданий"
        };

        private void CreateParts(SpreadsheetDocument document)
        {
            var workbookPart = document.AddWorkbookPart();
            workbookPart.Workbook = new Workbook(
                new Sheets(
                    new Sheet { Name = "Report", SheetId = 1U, Id = "rId1" },
                    new Sheet { Name = ChartSheetName, SheetId = 2U, Id = "rId2" },
                    new Sheet { Name = "RawData", SheetId = 3U, Id = "rId3" }));

            var reportSheetPart = workbookPart.AddNewPart<WorksheetPart>("rId1");
            GenerateWorksheetPart3Content(reportSheetPart);
            AddPrinterSettings(reportSheetPart);
            var drawingsPart = reportSheetPart.AddNewPart<DrawingsPart>("rId2");
            GenerateDrawingsPartContent(drawingsPart);
            var chartPart = drawingsPart.AddNewPart<ChartPart>("rId1");
            GenerateChartPartContent(chartPart);
            GenerateChartStylePart1Content(chartPart.AddNewPart<ChartStylePart>("rId1"));

            var chartSheetPart = workbookPart.AddNewPart<WorksheetPart>("rId2");
            // Rows are written with x14ac's dyDescent, so the sheet declares that namespace as ignorable.
            var chartSheet = new Worksheet(new SheetData()) { MCAttributes = new MarkupCompatibilityAttributes { Ignorable = "x14ac" } };
            chartSheet.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            chartSheet.AddNamespaceDeclaration("x14ac", "http://schemas.microsoft.com/office/spreadsheetml/2009/9/ac");
            chartSheetPart.Worksheet = chartSheet;

            var rawDataSheetPart = workbookPart.AddNewPart<WorksheetPart>("rId3");
            GenerateWorksheetPart1Content(rawDataSheetPart);
            AddPrinterSettings(rawDataSheetPart);

            var sharedStringTablePart = workbookPart.AddNewPart<SharedStringTablePart>("rId4");
            sharedStringTablePart.SharedStringTable = new SharedStringTable(sharedStrings.Select(text => new SharedStringItem(new Text(text))))
            {
                Count = (uint)sharedStrings.Length,
                UniqueCount = (uint)sharedStrings.Length
            };

            GenerateWorkbookStylesPartContent(workbookPart.AddNewPart<WorkbookStylesPart>("rId5"));
            SetPackageProperties(document);
        }

        private void AddPrinterSettings(WorksheetPart worksheetPart)
        {
            using var data = GetBinaryDataStream(spreadsheetPrinterSettingsPartData);
            worksheetPart.AddNewPart<SpreadsheetPrinterSettingsPart>("rId1").FeedData(data);
        }

        // The chart below the report sheet's header and filter rows.
        private static void GenerateDrawingsPartContent(DrawingsPart drawingsPart)
        {
            static T Marker<T>(int column, int row) where T : OpenXmlCompositeElement, new()
            {
                var marker = new T();
                marker.Append(new Xdr.ColumnId(column.ToString()), new Xdr.ColumnOffset("0"), new Xdr.RowId(row.ToString()), new Xdr.RowOffset("0"));
                return marker;
            }

            var worksheetDrawing = new Xdr.WorksheetDrawing(new Xdr.TwoCellAnchor(
                Marker<Xdr.FromMarker>(1, 6),
                Marker<Xdr.ToMarker>(16, 35),
                new Xdr.GraphicFrame(
                    new Xdr.NonVisualGraphicFrameProperties(
                        new Xdr.NonVisualDrawingProperties { Id = 2U, Name = "Chart 1" },
                        new Xdr.NonVisualGraphicFrameDrawingProperties()),
                    new Xdr.Transform(new A.Offset { X = 0L, Y = 0L }, new A.Extents { Cx = 0L, Cy = 0L }),
                    new A.Graphic(new A.GraphicData(new C.ChartReference { Id = "rId1" }) { Uri = "http://schemas.openxmlformats.org/drawingml/2006/chart" }))
                { Macro = "" },
                new Xdr.ClientData()));
            worksheetDrawing.AddNamespaceDeclaration("xdr", "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing");
            worksheetDrawing.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            drawingsPart.WorksheetDrawing = worksheetDrawing;
        }

        // A column chart of the departments' average utilization: one series, categories in column A of the second
        // sheet, values in its column B (UpdateWithChartData points both at the rows it writes).
        private static void GenerateChartPartContent(ChartPart chartPart)
        {
            var barChart = new C.BarChart(
                new C.BarDirection { Val = C.BarDirectionValues.Column },
                new C.BarGrouping { Val = C.BarGroupingValues.Clustered },
                new C.VaryColors { Val = false },
                new C.BarChartSeries(
                    new C.Index { Val = 0U },
                    new C.Order { Val = 0U },
                    new C.SeriesText(new C.StringReference(new C.Formula($"'{ChartSheetName}'!$B$1"))),
                    new C.CategoryAxisData(new C.StringReference(new C.Formula($"'{ChartSheetName}'!$A$2:$A$2"))),
                    new C.Values(new C.NumberReference(new C.Formula($"'{ChartSheetName}'!$B$2:$B$2")))),
                new C.GapWidth { Val = 50 },
                new C.AxisId { Val = 1U },
                new C.AxisId { Val = 2U });

            var plotArea = new C.PlotArea(
                new C.Layout(),
                barChart,
                new C.CategoryAxis(
                    new C.AxisId { Val = 1U },
                    new C.Scaling(new C.Orientation { Val = C.OrientationValues.MinMax }),
                    new C.Delete { Val = false },
                    new C.AxisPosition { Val = C.AxisPositionValues.Bottom },
                    new C.CrossingAxis { Val = 2U }),
                new C.ValueAxis(
                    new C.AxisId { Val = 2U },
                    new C.Scaling(new C.Orientation { Val = C.OrientationValues.MinMax }),
                    new C.Delete { Val = false },
                    new C.AxisPosition { Val = C.AxisPositionValues.Left },
                    new C.NumberingFormat { FormatCode = "0%", SourceLinked = false },
                    new C.CrossingAxis { Val = 1U },
                    new C.CrossBetween { Val = C.CrossBetweenValues.Between }));

            var chartSpace = new C.ChartSpace(
                new C.Chart(
                    new C.AutoTitleDeleted { Val = true },
                    plotArea,
                    new C.PlotVisibleOnly { Val = true }));
            chartSpace.AddNamespaceDeclaration("c", "http://schemas.openxmlformats.org/drawingml/2006/chart");
            chartSpace.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            chartSpace.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            chartPart.ChartSpace = chartSpace;
        }

        // The held sheets' cells and columns use style indexes up to 13: the plainest style sheet has that many, all of
        // the default font, fill and border (the report's own styles are added by StyleHelper as it writes, a number
        // format also to the differential formats, which stand here empty).
        private static void GenerateWorkbookStylesPartContent(WorkbookStylesPart workbookStylesPart)
        {
            const int cellFormatCount = 14;
            var cellFormats = new CellFormats { Count = cellFormatCount };
            for (var i = 0; i < cellFormatCount; i++)
            {
                cellFormats.Append(new CellFormat { NumberFormatId = 0U, FontId = 0U, FillId = 0U, BorderId = 0U, FormatId = 0U });
            }
            workbookStylesPart.Stylesheet = new Stylesheet(
                new Fonts(new Font(new FontSize { Val = 11D }, new FontName { Val = "Calibri" })) { Count = 1U },
                new Fills(
                    new Fill(new PatternFill { PatternType = PatternValues.None }),
                    new Fill(new PatternFill { PatternType = PatternValues.Gray125 })) { Count = 2U },
                new Borders(new Border(new LeftBorder(), new RightBorder(), new TopBorder(), new BottomBorder(), new DiagonalBorder())) { Count = 1U },
                new CellStyleFormats(new CellFormat { NumberFormatId = 0U, FontId = 0U, FillId = 0U, BorderId = 0U }) { Count = 1U },
                cellFormats,
                new CellStyles(new CellStyle { Name = "Normal", FormatId = 0U, BuiltinId = 0U }) { Count = 1U },
                new DifferentialFormats { Count = 0U });
        }

        /// <summary>
        /// Writes each department's name and average utilization to the second sheet (from row 2, in the order given)
        /// and points the chart's series at those rows, with their cached values.
        /// </summary>
        private void UpdateWithChartData(SpreadsheetDocument document, DepartmentData[] departmentDatas)
        {
            var sheetData = (document.WorkbookPart.GetPartById("rId2") as WorksheetPart).Worksheet.Elements<SheetData>().First();
            for (var i = 0; i < departmentDatas.Length; i++)
            {
                PutToCell(sheetData, $"A{i + 2}", departmentDatas[i].DepartmentName, null);
                PutToCell(sheetData, $"B{i + 2}", departmentDatas[i].AverageUtilization, null, "0.00%");
            }

            var reportSheetPart = document.WorkbookPart.GetPartById("rId1") as WorksheetPart;
            var series = reportSheetPart.DrawingsPart.ChartParts.First().ChartSpace.Descendants<C.BarChartSeries>().First();
            var lastRow = departmentDatas.Length + 1;

            var categories = series.GetFirstChild<C.CategoryAxisData>().StringReference;
            categories.Formula.Text = $"'{ChartSheetName}'!$A$2:$A${lastRow}";
            categories.StringCache = new C.StringCache(new C.PointCount { Val = (uint)departmentDatas.Length });
            categories.StringCache.Append(departmentDatas.Select((d, i) => new C.StringPoint(new C.NumericValue(d.DepartmentName ?? string.Empty)) { Index = (uint)i }));

            var values = series.GetFirstChild<C.Values>().NumberReference;
            values.Formula.Text = $"'{ChartSheetName}'!$B$2:$B${lastRow}";
            values.NumberingCache = new C.NumberingCache(new C.FormatCode("0.00%"), new C.PointCount { Val = (uint)departmentDatas.Length });
            values.NumberingCache.Append(departmentDatas.Select((d, i) => new C.NumericPoint(new C.NumericValue(d.AverageUtilization.ToString(CultureInfo.InvariantCulture))) { Index = (uint)i }));
        }
    }
}
