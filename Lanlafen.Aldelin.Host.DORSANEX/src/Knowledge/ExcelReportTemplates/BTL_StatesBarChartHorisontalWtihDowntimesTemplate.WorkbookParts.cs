using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using A = DocumentFormat.OpenXml.Drawing;
using C = DocumentFormat.OpenXml.Drawing.Charts;
using Xdr = DocumentFormat.OpenXml.Drawing.Spreadsheet;
using Ap = DocumentFormat.OpenXml.ExtendedProperties;
using Ds = DocumentFormat.OpenXml.CustomXmlDataProperties;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates
{
    /// <summary>
    /// The parts of the template workbook that no other part holds, in their plainest form: the workbook with its three
    /// sheets (the chart sheet, the "RawData" sheet, the downtime reasons sheet; their sheet ids are those the
    /// calculation chain names), the drawing with the bar chart UpdateWithData fills (one series per reported state,
    /// reading the hidden raw columns), the shared strings the data sheet's cells point at, and the styles their
    /// style and differential format indexes need.
    /// </summary>
    public partial class BTL_StatesBarChartHorisontalWtihDowntimesTemplate
    {
        private const string DataSheetReference = "'$Data_sheetName$'!";

        // Shared string i is the text of the data sheet's (and the chart sheet's header) cells that point at it: the
        // RawData table's column names and two sample equipment rows.
        private static readonly string[] sharedStrings =
        {
            "Производство", "Наладка", "Аварийный стоп", "Простой", "Не доступен", "ТОиР", "Не определено",
            "Станок 1", "Станок 2", "$Header$", "Код оборудования", "Оборудование", "Итого",
            "Производство_легенда", "Наладка_легенда", "Аварийный стоп_легенда", "Простой_легенда", "Не доступен_легенда",
            "ТОиР_легенда", "Внедрение", "Не определено_легенда2", "Внедрение_легенда"
        };

        // The chart's series, in the order of ReportedState: their raw-seconds column and their legend column on the
        // data sheet.
        private static readonly (string Raw, string Legend, string Name)[] chartSeries =
        {
            ("C", "L", "Производство_легенда"), ("D", "M", "Наладка_легенда"), ("E", "N", "Аварийный стоп_легенда"),
            ("F", "O", "Простой_легенда"), ("G", "P", "Не доступен_легенда"), ("H", "Q", "ТОиР_легенда"),
            ("I", "R", "Внедрение_легенда"), ("J", "S", "Не определено_легенда2")
        };

        // The printer settings of the chart and data sheets: a DEVMODE of "Microsoft Print to PDF" (the blob the other
        // Knowledge templates carry).
        private const string spreadsheetPrinterSettingsPart1Data = "TQBpAGMAcgBvAHMAbwBmAHQAIABQAHIAaQBuAHQAIAB0AG8AIABQAEQARgAAAAAAAAAAAAAAAAAAAAAAAAAAAAEEAQDcAAAAEw0AAAEACQAAAAAAZAABAAAAWAICAAEAWAIBAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA==";

        private const string imagePart1Data = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==";

        private void GenerateExtendedFilePropertiesPart1Content(ExtendedFilePropertiesPart extendedFilePropertiesPart1)
        {
            extendedFilePropertiesPart1.Properties = new Ap.Properties(
                new Ap.Application("Microsoft Excel"),
                new Ap.DocumentSecurity("0"),
                new Ap.ScaleCrop("false"));
        }

        private void GenerateWorkbookPart1Content(WorkbookPart workbookPart1)
        {
            workbookPart1.Workbook = new Workbook(
                new Sheets(
                    new Sheet { Name = "$States_sheetName$", SheetId = 3U, Id = "rId1" },
                    new Sheet { Name = "$Data_sheetName$", SheetId = 4U, Id = "rId2" },
                    new Sheet { Name = "$DowntimeReasons$", SheetId = 5U, Id = "rId3" }),
                new CalculationProperties { CalculationId = 191029U });
        }

        private void GenerateCustomXmlPart1Content(CustomXmlPart customXmlPart1)
        {
            using var writer = new System.IO.StreamWriter(customXmlPart1.GetStream(System.IO.FileMode.Create));
            writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?><b:Sources xmlns:b=\"http://schemas.openxmlformats.org/officeDocument/2006/bibliography\" SelectedStyle=\"\" StyleName=\"\"/>");
        }

        private void GenerateCustomXmlPropertiesPart1Content(CustomXmlPropertiesPart customXmlPropertiesPart1)
        {
            customXmlPropertiesPart1.DataStoreItem = new Ds.DataStoreItem(
                new Ds.SchemaReferences(new Ds.SchemaReference { Uri = "http://schemas.openxmlformats.org/officeDocument/2006/bibliography" }))
            {
                ItemId = "{6B3C8E2B-4C1D-4F0E-9A55-2C0B1E6D7A41}"
            };
        }

        // The downtime reasons sheet: FillDowntimeReasonPage rebuilds its table (DowntimeReasonsTable, rId1) with the
        // header and the rows of the report.
        private void GenerateWorksheetPart1Content(WorksheetPart worksheetPart1)
        {
            // The column widths the table's columns adjust (one range over A..M, split as they set theirs); rows are
            // written with x14ac's dyDescent, so the sheet declares that namespace as ignorable.
            var worksheet = new Worksheet(
                new SheetDimension { Reference = "A1:M11" },
                new SheetFormatProperties { DefaultRowHeight = 15D },
                new Columns(new Column { Min = 1U, Max = 13U, Width = 25D, CustomWidth = true }),
                new SheetData(),
                new PageMargins { Left = 0.7D, Right = 0.7D, Top = 0.75D, Bottom = 0.75D, Header = 0.3D, Footer = 0.3D },
                new TableParts(new TablePart { Id = "rId1" }) { Count = 1U })
            {
                MCAttributes = new MarkupCompatibilityAttributes { Ignorable = "x14ac" }
            };
            worksheet.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            worksheet.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            worksheet.AddNamespaceDeclaration("x14ac", "http://schemas.microsoft.com/office/spreadsheetml/2009/9/ac");
            worksheetPart1.Worksheet = worksheet;
        }

        // The chart over the chart sheet's indicator rows, and the old logo at A1 that AddLogo replaces.
        private void GenerateDrawingsPart1Content(DrawingsPart drawingsPart1)
        {
            var chartAnchor = new Xdr.TwoCellAnchor(
                Marker<Xdr.FromMarker>(0, 9),
                Marker<Xdr.ToMarker>(21, 30),
                new Xdr.GraphicFrame(
                    new Xdr.NonVisualGraphicFrameProperties(
                        new Xdr.NonVisualDrawingProperties { Id = 2U, Name = "Chart 1" },
                        new Xdr.NonVisualGraphicFrameDrawingProperties()),
                    new Xdr.Transform(new A.Offset { X = 0L, Y = 0L }, new A.Extents { Cx = 0L, Cy = 0L }),
                    new A.Graphic(new A.GraphicData(new C.ChartReference { Id = "rId1" }) { Uri = "http://schemas.openxmlformats.org/drawingml/2006/chart" }))
                { Macro = "" },
                new Xdr.ClientData());

            var logoAnchor = new Xdr.TwoCellAnchor(
                Marker<Xdr.FromMarker>(0, 0),
                Marker<Xdr.ToMarker>(2, 3),
                new Xdr.Picture(
                    new Xdr.NonVisualPictureProperties(
                        new Xdr.NonVisualDrawingProperties { Id = 3U, Name = "Picture 2" },
                        new Xdr.NonVisualPictureDrawingProperties(new A.PictureLocks { NoChangeAspect = true })),
                    new Xdr.BlipFill(new A.Blip { Embed = "rId2" }, new A.Stretch(new A.FillRectangle())),
                    new Xdr.ShapeProperties(
                        new A.Transform2D(new A.Offset { X = 0L, Y = 0L }, new A.Extents { Cx = 1219200L, Cy = 571500L }),
                        new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle })),
                new Xdr.ClientData())
            { EditAs = Xdr.EditAsValues.OneCell };

            var worksheetDrawing = new Xdr.WorksheetDrawing(chartAnchor, logoAnchor);
            worksheetDrawing.AddNamespaceDeclaration("xdr", "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing");
            worksheetDrawing.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            drawingsPart1.WorksheetDrawing = worksheetDrawing;
        }

        private static T Marker<T>(int column, int row) where T : OpenXmlCompositeElement, new()
        {
            var marker = new T();
            marker.Append(
                new Xdr.ColumnId(column.ToString()),
                new Xdr.ColumnOffset("0"),
                new Xdr.RowId(row.ToString()),
                new Xdr.RowOffset("0"));
            return marker;
        }

        private void GenerateImagePart1Content(ImagePart imagePart1)
        {
            using var data = GetBinaryDataStream(imagePart1Data);
            imagePart1.FeedData(data);
        }

        // A horizontal stacked bar per equipment (categories: the data sheet's column B), one series per state.
        private void GenerateChartPart1Content(ChartPart chartPart1)
        {
            var barChart = new C.BarChart(
                new C.BarDirection { Val = C.BarDirectionValues.Bar },
                new C.BarGrouping { Val = C.BarGroupingValues.Stacked },
                new C.VaryColors { Val = false });
            uint index = 0;
            foreach (var series in chartSeries)
            {
                barChart.Append(new C.BarChartSeries(
                    new C.Index { Val = index },
                    new C.Order { Val = index },
                    new C.SeriesText(new C.StringReference(
                        new C.Formula($"{DataSheetReference}${series.Legend}$1"),
                        new C.StringCache(new C.PointCount { Val = 1U }, new C.StringPoint(new C.NumericValue(series.Name)) { Index = 0U }))),
                    new C.DataLabels(
                        new C.ShowLegendKey { Val = false },
                        new C.ShowValue { Val = false },
                        new C.ShowCategoryName { Val = false },
                        new C.ShowSeriesName { Val = true },
                        new C.ShowPercent { Val = false },
                        new C.ShowBubbleSize { Val = false }),
                    new C.CategoryAxisData(new C.StringReference(
                        new C.Formula($"{DataSheetReference}$B$2:$B$3"),
                        new C.StringCache(new C.PointCount { Val = 2U },
                            new C.StringPoint(new C.NumericValue(sharedStrings[7])) { Index = 0U },
                            new C.StringPoint(new C.NumericValue(sharedStrings[8])) { Index = 1U }))),
                    new C.Values(new C.NumberReference(
                        new C.Formula($"{DataSheetReference}${series.Raw}$2:${series.Raw}$3"),
                        new C.NumberingCache(new C.FormatCode("General"), new C.PointCount { Val = 2U },
                            new C.NumericPoint(new C.NumericValue("0")) { Index = 0U },
                            new C.NumericPoint(new C.NumericValue("0")) { Index = 1U }))),
                    new C.BarSerExtensionList()));
                index++;
            }
            barChart.Append(
                new C.GapWidth { Val = 50 },
                new C.Overlap { Val = 100 },
                new C.AxisId { Val = 1U },
                new C.AxisId { Val = 2U });

            var plotArea = new C.PlotArea(
                new C.Layout(),
                barChart,
                new C.CategoryAxis(
                    new C.AxisId { Val = 1U },
                    new C.Scaling(new C.Orientation { Val = C.OrientationValues.MaxMin }),
                    new C.Delete { Val = false },
                    new C.AxisPosition { Val = C.AxisPositionValues.Left },
                    new C.NumberingFormat { FormatCode = "General", SourceLinked = true },
                    new C.MajorTickMark { Val = C.TickMarkValues.None },
                    new C.MinorTickMark { Val = C.TickMarkValues.None },
                    new C.TickLabelPosition { Val = C.TickLabelPositionValues.NextTo },
                    new C.CrossingAxis { Val = 2U },
                    new C.Crosses { Val = C.CrossesValues.AutoZero },
                    new C.AutoLabeled { Val = true },
                    new C.LabelAlignment { Val = C.LabelAlignmentValues.Center },
                    new C.LabelOffset { Val = 100 },
                    new C.NoMultiLevelLabels { Val = false }),
                new C.ValueAxis(
                    new C.AxisId { Val = 2U },
                    new C.Scaling(new C.Orientation { Val = C.OrientationValues.MinMax }),
                    new C.Delete { Val = true },
                    new C.AxisPosition { Val = C.AxisPositionValues.Bottom },
                    new C.NumberingFormat { FormatCode = "General", SourceLinked = true },
                    new C.MajorTickMark { Val = C.TickMarkValues.None },
                    new C.MinorTickMark { Val = C.TickMarkValues.None },
                    new C.TickLabelPosition { Val = C.TickLabelPositionValues.NextTo },
                    new C.CrossingAxis { Val = 1U },
                    new C.Crosses { Val = C.CrossesValues.AutoZero },
                    new C.CrossBetween { Val = C.CrossBetweenValues.Between }));

            var chartSpace = new C.ChartSpace(
                new C.RoundedCorners { Val = false },
                new C.Chart(
                    new C.AutoTitleDeleted { Val = true },
                    plotArea,
                    new C.Legend(new C.LegendPosition { Val = C.LegendPositionValues.Bottom }, new C.Overlay { Val = false }),
                    new C.PlotVisibleOnly { Val = true },
                    new C.DisplayBlanksAs { Val = C.DisplayBlanksAsValues.Gap }));
            chartSpace.AddNamespaceDeclaration("c", "http://schemas.openxmlformats.org/drawingml/2006/chart");
            chartSpace.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            chartSpace.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            chartPart1.ChartSpace = chartSpace;
        }

        private void GenerateSharedStringTablePart1Content(SharedStringTablePart sharedStringTablePart1)
        {
            var table = new SharedStringTable { Count = (uint)sharedStrings.Length, UniqueCount = (uint)sharedStrings.Length };
            table.Append(sharedStrings.Select(text => new SharedStringItem(new Text(text))));
            sharedStringTablePart1.SharedStringTable = table;
        }

        // The sheets' cells use style indexes up to 38 and the tables' columns differential formats up to 40: the
        // plainest style sheet has that many, all of the default font, fill and border (the report's own styles are
        // added by StyleHelper as it writes).
        private void GenerateWorkbookStylesPart1Content(WorkbookStylesPart workbookStylesPart1)
        {
            const int cellFormatCount = 39;
            const int differentialFormatCount = 41;
            var cellFormats = new CellFormats { Count = cellFormatCount };
            for (var i = 0; i < cellFormatCount; i++)
            {
                cellFormats.Append(new CellFormat { NumberFormatId = 0U, FontId = 0U, FillId = 0U, BorderId = 0U, FormatId = 0U });
            }
            var differentialFormats = new DifferentialFormats { Count = differentialFormatCount };
            for (var i = 0; i < differentialFormatCount; i++)
            {
                differentialFormats.Append(new DifferentialFormat());
            }
            workbookStylesPart1.Stylesheet = new Stylesheet(
                new Fonts(new Font(new FontSize { Val = 11D }, new Color { Theme = 1U }, new FontName { Val = "Calibri" }, new FontFamilyNumbering { Val = 2 }, new FontScheme { Val = FontSchemeValues.Minor })) { Count = 1U },
                new Fills(
                    new Fill(new PatternFill { PatternType = PatternValues.None }),
                    new Fill(new PatternFill { PatternType = PatternValues.Gray125 })) { Count = 2U },
                new Borders(new Border(new LeftBorder(), new RightBorder(), new TopBorder(), new BottomBorder(), new DiagonalBorder())) { Count = 1U },
                new CellStyleFormats(new CellFormat { NumberFormatId = 0U, FontId = 0U, FillId = 0U, BorderId = 0U }) { Count = 1U },
                cellFormats,
                new CellStyles(new CellStyle { Name = "Normal", FormatId = 0U, BuiltinId = 0U }) { Count = 1U },
                differentialFormats,
                new TableStyles { Count = 0U, DefaultTableStyle = "TableStyleMedium2", DefaultPivotStyle = "PivotStyleLight16" });
        }

        private void GenerateThemePart1Content(ThemePart themePart1)
        {
            static A.Color2Type SchemeColor<T>(string rgb) where T : A.Color2Type, new()
            {
                var color = new T();
                color.Append(new A.RgbColorModelHex { Val = rgb });
                return color;
            }
            static A.SolidFill Fill() => new A.SolidFill(new A.SchemeColor { Val = A.SchemeColorValues.PhColor });
            static A.Outline Line(int width) => new A.Outline(Fill()) { Width = width };

            var colorScheme = new A.ColorScheme(
                new A.Dark1Color(new A.SystemColor { Val = A.SystemColorValues.WindowText, LastColor = "000000" }),
                new A.Light1Color(new A.SystemColor { Val = A.SystemColorValues.Window, LastColor = "FFFFFF" }),
                SchemeColor<A.Dark2Color>("44546A"),
                SchemeColor<A.Light2Color>("E7E6E6"),
                SchemeColor<A.Accent1Color>("4472C4"),
                SchemeColor<A.Accent2Color>("ED7D31"),
                SchemeColor<A.Accent3Color>("A5A5A5"),
                SchemeColor<A.Accent4Color>("FFC000"),
                SchemeColor<A.Accent5Color>("5B9BD5"),
                SchemeColor<A.Accent6Color>("70AD47"),
                SchemeColor<A.Hyperlink>("0563C1"),
                SchemeColor<A.FollowedHyperlinkColor>("954F72"))
            { Name = "Office" };
            var fontScheme = new A.FontScheme(
                new A.MajorFont(new A.LatinFont { Typeface = "Calibri Light" }, new A.EastAsianFont { Typeface = "" }, new A.ComplexScriptFont { Typeface = "" }),
                new A.MinorFont(new A.LatinFont { Typeface = "Calibri" }, new A.EastAsianFont { Typeface = "" }, new A.ComplexScriptFont { Typeface = "" }))
            { Name = "Office" };
            var formatScheme = new A.FormatScheme(
                new A.FillStyleList(Fill(), Fill(), Fill()),
                new A.LineStyleList(Line(6350), Line(12700), Line(19050)),
                new A.EffectStyleList(new A.EffectStyle(new A.EffectList()), new A.EffectStyle(new A.EffectList()), new A.EffectStyle(new A.EffectList())),
                new A.BackgroundFillStyleList(Fill(), Fill(), Fill()))
            { Name = "Office" };

            var theme = new A.Theme(new A.ThemeElements(colorScheme, fontScheme, formatScheme), new A.ObjectDefaults(), new A.ExtraColorSchemeList()) { Name = "Office Theme" };
            theme.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            themePart1.Theme = theme;
        }
    }
}
