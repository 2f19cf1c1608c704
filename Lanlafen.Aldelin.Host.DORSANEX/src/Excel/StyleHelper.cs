/*
 * Builds and reuses cell formats in a workbook stylesheet, and applies them to cells and merged
 * ranges. GetCellStyleIndex breaks a style model into a number format, font, fill and border,
 * finds or appends each matching stylesheet entry, and appends a cell format that references them.
 * The resulting index is cached per document in a static dictionary, so repeated models are not
 * appended twice. That cache lives until CloseScope is called for the document. ApplyToMergedCell
 * uses GetCellStyleIndex to give a whole range one borderless style, then restyles only the edge
 * cells so borders outline the range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Lanlafen.DORSANEX.Common;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel;

public static class StyleHelper
{
    #region Fields

    /// <summary>
    /// Per-document cache mapping a style model to the cell format index already appended for it.
    /// Entries are created lazily by either GetCellStyleIndex overload and removed only by
    /// CloseScope.
    /// </summary>
    private static Dictionary<SpreadsheetDocument, Dictionary<ExcelCellStyleDefinitionModel, int>> innerCellStyleIndexes = new Dictionary<SpreadsheetDocument, Dictionary<ExcelCellStyleDefinitionModel, int>>();

    #endregion

    #region Methods

    /// <summary>
    /// Must be called once a document is finished with, or its cached indexes (and the document
    /// reference) stay in the static dictionary.
    /// </summary>
    internal static void CloseScope(this SpreadsheetDocument document)
    {
        innerCellStyleIndexes.Remove(document);
    }

    /// <summary>
    /// Returns the id of a custom numbering format with the given code, appending one if none
    /// matches. A blank format falls back to the default cell style's number format id.
    /// </summary>
    private static uint? GetNumberFormatIndex(SpreadsheetDocument document, string format)
    {
        if (string.IsNullOrWhiteSpace(format))
        {
            return (uint)GetDefaultCellStyle(document)?.NumberFormatId;
        }

        var stylesheet = document.WorkbookPart.WorkbookStylesPart.Stylesheet;
        var formats = stylesheet.NumberingFormats;


        if (formats == null)
        {
            formats = new() { Count = 0 };
            stylesheet.NumberingFormats = formats;
        }

        var existen = formats.Elements<NumberingFormat>();
        // Matching is by exact format code, so a code already present is reused rather than given
        // a second id.
        var existenNumberFormat = existen.FirstOrDefault(ff => ff.FormatCode == format);
        if (existenNumberFormat != null)
        {
            return existenNumberFormat.NumberFormatId.Value;
        }


        // New ids continue from the highest existing custom id. For example, with ids 164 and 170
        // present the new format gets 171; with none present it gets 164.
        uint lastFormatId = existen.Any()
            ? existen.Max(ff => ff.NumberFormatId.Value)
            : 163; //Custom numbers shoul have format id more then 163
        lastFormatId++;
        
        existenNumberFormat = new NumberingFormat()
        {
            NumberFormatId = lastFormatId,
            FormatCode = format
        };

        // A copy of the new format is also added as a differential format; DifferentialFormats
        // is created first when the stylesheet has none.
        if (stylesheet.DifferentialFormats == null)
        {
            stylesheet.DifferentialFormats = new DifferentialFormats();
        }

        stylesheet.DifferentialFormats
            .Append(
                new DifferentialFormat()
                {
                    NumberingFormat = existenNumberFormat.CloneNode(true) as NumberingFormat
                });

        // The count attribute is recomputed from the actual children rather than incremented, so
        // it stays correct even if it was wrong before.
        formats.Append(existenNumberFormat);
        formats.Count = new UInt32Value((uint)formats.Elements<NumberingFormat>().Count());
        return lastFormatId;
    }

    /// <summary>
    /// Returns the zero-based position of a font matching the model's size, bold and italic flags
    /// and colour, appending a new font when none matches. A null model falls back to the default
    /// cell style's font id.
    /// </summary>
    private static uint? GetFontIndex(SpreadsheetDocument document, ExcelCellStyleDefinitionModel cellStyle)
    {
        var stylesheet = document.WorkbookPart.WorkbookStylesPart.Stylesheet;

        if (cellStyle == null)
        {
            return (uint)GetDefaultCellStyle(document)?.FontId;
        }

        var fonts = stylesheet.Fonts;

        if (fonts == null)
        {
            fonts = new() { Count = 0 };
            stylesheet.Fonts = fonts;
        }

        var existen = fonts.Elements<Font>();
        // Bold and italic compare the model's flag with whether the element is present, and a
        // blank model colour matches a font of any colour.
        var fontEl = existen.FirstOrDefault(x => cellStyle.FontSize == x.Elements<FontSize>().FirstOrDefault()?.Val
                                                 && cellStyle.Bold == IsBold(x)
                                                 && cellStyle.Italic == IsItalic(x)
                                                 && (string.IsNullOrWhiteSpace(cellStyle.FontColor) || IsFontColor(x, cellStyle.FontColor))
        );

        if (fontEl != null)
        {
            // The index is the font's position among the font elements, counted as the elements
            // before the match: with fonts A, B, C and B matching, the result is 1.
            return (uint)existen
                .TakeWhile(x => x != fontEl)
                .Count();
        }

        // Taken before appending, the old count is the position the new font will occupy.
        var lastId = existen.Count();

        // The typed properties keep the font's children in schema order (b, i before sz, color).
        fontEl = new()
        {
            FontSize = new() { Val = (double)cellStyle.FontSize }
        };

        if (cellStyle.Bold != null && cellStyle.Bold.Value)
        {
            fontEl.Bold = new Bold();
        }

        if (cellStyle.Italic != null && cellStyle.Italic.Value)
        {
            fontEl.Italic = new Italic();
        }

        if (!string.IsNullOrWhiteSpace(cellStyle.FontColor))
        {
            fontEl.Color = new Color()
            {
                Rgb = cellStyle.FontColor
            };
        }

        fonts.Append(fontEl);
        fonts.Count = new UInt32Value((uint)fonts.Elements<Font>().Count());

        return (uint)lastId;
    }

    /// <summary>
    /// Presence of the element alone counts as bold; any attribute value on it is not inspected.
    /// </summary>
    private static bool IsBold(Font fontStyle)
    {
        return fontStyle != null && fontStyle.Elements<Bold>().Any();
    }

    private static bool IsItalic(Font fontStyle)
    {
        return fontStyle != null && fontStyle.Elements<Italic>().Any();
    }

    private static bool IsFontColor(Font fontStyle, string rgb)
    {
        return fontStyle != null && fontStyle.Elements<Color>().Any(color => color.Rgb == rgb);
    }

    /// <summary>
    /// Returns the position of a solid fill whose foreground RGB equals the model's fill colour and
    /// whose background is indexed colour 64, appending such a fill if none exists. A blank fill
    /// colour falls back to the default cell style's fill.
    /// </summary>
    private static uint? GetFillIndex(SpreadsheetDocument document, ExcelCellStyleDefinitionModel cellStyle)
    {
        var stylesheet = document.WorkbookPart.WorkbookStylesPart.Stylesheet;

        if (string.IsNullOrWhiteSpace(cellStyle?.FillColor))
        {
            return (uint)GetDefaultCellStyle(document).FillId;
        }

        var fillsWrapper = stylesheet.Fills;

        if (fillsWrapper == null)
        {
            fillsWrapper = new() { Count = 0 };
            stylesheet.Fills = fillsWrapper;
        }

        var existen = fillsWrapper.Elements<Fill>();
        var fillEl = existen.FirstOrDefault(x => x.PatternFill.PatternType != null &&
                                                 x.PatternFill.PatternType.Value == PatternValues.Solid &&
                                                 cellStyle.FillColor == x.Elements<ForegroundColor>().FirstOrDefault()?.Rgb &&
                                                 x.Elements<BackgroundColor>().FirstOrDefault()?.Indexed == 64
        );

        if (fillEl != null)
        {
            return (uint)existen
                .TakeWhile(x => x != fillEl)
                .Count();
        }

        var lastId = existen.Count();

        // The new fill is built with exactly the values the lookup above compares, so a later
        // request for the same colour finds it.
        fillEl = new()
        {
            PatternFill = new()
            {
                PatternType = PatternValues.Solid,
                ForegroundColor = new()
                {
                    Rgb = cellStyle.FillColor
                },
                BackgroundColor = new()
                {
                    Indexed = 64
                }
            }
        };

        fillsWrapper.Append(fillEl);
        fillsWrapper.Count = new UInt32Value((uint)fillsWrapper.Elements<Fill>().Count());

        return (uint)lastId;
    }

    /// <summary>
    /// Returns the position of a border whose four side styles equal those derived from the model's
    /// border flags, appending a new border otherwise. A missing model or border falls back to the
    /// default cell style's border.
    /// </summary>
    private static uint? GetBorderIndex(SpreadsheetDocument document, ExcelCellStyleDefinitionModel cellStyle)
    {
        var stylesheet = document.WorkbookPart.WorkbookStylesPart.Stylesheet;

        if (cellStyle == null || cellStyle.Border == null)
        {
            return (uint?)GetDefaultCellStyle(document)?.BorderId;
        }

        var cellBorder = cellStyle.Border.Value;

        var borderColor = cellStyle.BorderColor;
        var bordersEl = stylesheet.Borders;

        if (bordersEl == null)
        {
            bordersEl = new Borders() { Count = 0 };
            stylesheet.Borders = bordersEl;
        }

        var existen = bordersEl.Elements<Border>();
        // A side with no style attribute is read as "None", and the comparison ignores case, so it
        // lines up with the names GetStyle returns for each side. Only the four side styles are
        // compared here.
        var borderEl = existen.FirstOrDefault(x =>
            string.Equals(x.LeftBorder.Style?.ToString() ?? "None", BorderExtensions.GetStyle(cellBorder, CellBorder.Left).ToString(), StringComparison.InvariantCultureIgnoreCase)
            && string.Equals(x.RightBorder.Style?.ToString() ?? "None", BorderExtensions.GetStyle(cellBorder, CellBorder.Right).ToString(), StringComparison.InvariantCultureIgnoreCase)
            && string.Equals(x.TopBorder.Style?.ToString() ?? "None", BorderExtensions.GetStyle(cellBorder, CellBorder.Top).ToString(), StringComparison.InvariantCultureIgnoreCase)
            && string.Equals(x.BottomBorder.Style?.ToString() ?? "None", BorderExtensions.GetStyle(cellBorder, CellBorder.Bottom).ToString(), StringComparison.InvariantCultureIgnoreCase)
        );

        if (borderEl != null)
        {
            return (uint)existen
                .TakeWhile(x => x != borderEl)
                .Count();
        }

        var lastId = existen.Count();

        // All four sides are created up front so each is present in the element and the lookup
        // above can read their Style.
        borderEl = new()
        {
            LeftBorder = new(),
            RightBorder = new(),
            TopBorder = new(),
            BottomBorder = new()
        };

        // A side gets a style only when its flag is set and its style is not None; the border
        // colour, when given, is added to each styled side.
        if ((cellBorder & CellBorder.Left) != 0)
        {
            var borderStyle = cellBorder.GetStyle(CellBorder.Left);
            if (borderStyle != CellBorderType.None)
            {
                // The side's CellBorderType is cast directly to the OpenXML border style value.
                borderEl.LeftBorder.Style = (BorderStyleValues)borderStyle;

                if (!string.IsNullOrWhiteSpace(borderColor))
                {
                    borderEl.LeftBorder.AppendChild(new Color()
                    {
                        Rgb = borderColor
                    });
                }
            }
        }

        if ((cellBorder & CellBorder.Right) != 0)
        {
            var borderStyle = cellBorder.GetStyle(CellBorder.Right);
            if (borderStyle != CellBorderType.None)
            {
                borderEl.RightBorder.Style = (BorderStyleValues)borderStyle;

                if (!string.IsNullOrWhiteSpace(borderColor))
                {
                    borderEl.RightBorder.AppendChild(new Color()
                    {
                        Rgb = borderColor
                    });
                }
            }
        }

        if ((cellBorder & CellBorder.Top) != 0)
        {
            var borderStyle = cellBorder.GetStyle(CellBorder.Top);
            if (borderStyle != CellBorderType.None)
            {
                borderEl.TopBorder.Style = (BorderStyleValues)borderStyle;

                if (!string.IsNullOrWhiteSpace(borderColor))
                {
                    borderEl.TopBorder.AppendChild(new Color()
                    {
                        Rgb = borderColor
                    });
                }
            }
        }

        if ((cellBorder & CellBorder.Bottom) != 0)
        {
            var borderStyle = cellBorder.GetStyle(CellBorder.Bottom);
            if (borderStyle != CellBorderType.None)
            {
                borderEl.BottomBorder.Style = (BorderStyleValues)borderStyle;

                if (!string.IsNullOrWhiteSpace(borderColor))
                {
                    borderEl.BottomBorder.AppendChild(new Color()
                    {
                        Rgb = borderColor
                    });
                }
            }
        }

        bordersEl.Append(borderEl);
        bordersEl.Count = new UInt32Value((uint)bordersEl.Elements<Border>().Count());

        return (uint)lastId;
    }

    /// <summary>
    /// Returns the cell format index for a style model, appending a new cell format on first use. A
    /// null model maps to index 0, the first cell format.
    /// </summary>
    public static uint GetCellStyleIndex(SpreadsheetDocument document, ExcelCellStyleDefinitionModel cellStyle)
    {
        if (cellStyle == null)
        {
            return 0;
        }

        if (!innerCellStyleIndexes.TryGetValue(document, out var storedIndexes))
        {
            storedIndexes = new();
            innerCellStyleIndexes.Add(document, storedIndexes);
        }

        // A cached hit returns before any stylesheet lookups, so the component entries are
        // appended at most once per cached model.
        if (storedIndexes.TryGetValue(cellStyle, out var styleIndex))
        {
            return (uint)styleIndex;
        }

        var stylesheet = document.WorkbookPart.WorkbookStylesPart.Stylesheet;
        // The new format starts as a deep copy of the first cell style format, so any attribute
        // not overridden below keeps that default.
        var cellStyleItem = GetDefaultCellStyle(document);
        var numberFormatId = GetNumberFormatIndex(document, cellStyle?.Format);
        var fontId = GetFontIndex(document, cellStyle);
        var backgroundFillId = GetFillIndex(document, cellStyle);
        var borderId = GetBorderIndex(document, cellStyle);

        var nwlCellStyle = cellStyleItem.CloneNode(true) as CellFormat;

        nwlCellStyle
            .WithNumberFormat(numberFormatId)
            .WithFont(fontId)
            .WithWordWrap(cellStyle.WordWrap)
            .WithVerticalAligment(cellStyle.VerticalAlignment)
            .WithHorisontalAligment(cellStyle.HorizontalAlignment)
            .WithBackgroundColor(backgroundFillId)
            .WithBorder(borderId);

        stylesheet.CellFormats.Append(nwlCellStyle);
        // The index of the appended format is the new count minus one: with five formats present,
        // the new one becomes the sixth and gets index 5.
        var newCellStyleId = stylesheet.CellFormats.Elements<CellFormat>().Count();
        stylesheet.CellFormats.Count = (uint)newCellStyleId;

        var resultStyleIndex = newCellStyleId - 1;

        // Caching the index here is what lets ApplyToMergedCell ask for the same style per cell
        // without growing the stylesheet.
        storedIndexes.Add(cellStyle, resultStyleIndex);
        return (uint)resultStyleIndex;
    }

    /// <summary>
    /// Returns a cell format index for a number format alone, keyed in the same cache by a model
    /// carrying only the format string.
    /// </summary>
    public static uint GetCellStyleIndex(SpreadsheetDocument document, string format)
    {
        if (!innerCellStyleIndexes.TryGetValue(document, out var storedIndexes))
        {
            storedIndexes = new();
            innerCellStyleIndexes.Add(document, storedIndexes);
        }

        var stylesheet = document.WorkbookPart.WorkbookStylesPart.Stylesheet;
        var cellStyleItem = GetDefaultCellStyle(document);
        var nwlCellStyle = cellStyleItem.CloneNode(true) as CellFormat;
        // The number format entry is looked up or appended before the cache check, since the
        // lookup result is needed to fill the cloned format.
        var numberFormatId = GetNumberFormatIndex(document, format);

        // A null id clears the number format attribute instead of keeping the cloned default.
        nwlCellStyle.NumberFormatId = numberFormatId.HasValue ? new UInt32Value(numberFormatId.Value) : null;

        var key = new ExcelCellStyleDefinitionModel()
        {
            Format = format
        };

        if (storedIndexes.TryGetValue(key, out var styleIndex))
        {
            return (uint)styleIndex;
        }

        stylesheet.CellFormats.Append(nwlCellStyle);
        var newCellStyleId = stylesheet.CellFormats.Elements<CellFormat>().Count();
        stylesheet.CellFormats.Count = (uint)newCellStyleId;

        var resultStyleIndex = newCellStyleId - 1;

        storedIndexes.Add(key, resultStyleIndex);
        return (uint)resultStyleIndex;
    }

    /// <summary>
    /// Reads the first entry of the cell style formats, not of the cell formats; returns null when
    /// the stylesheet has no cell style formats.
    /// </summary>
    private static CellFormat GetDefaultCellStyle(SpreadsheetDocument document)
    {
        var cellFormats = document.WorkbookPart.WorkbookStylesPart.Stylesheet.CellStyleFormats;

        if (cellFormats == null)
        {
            return null;
        }

        return cellFormats.Elements<CellFormat>().FirstOrDefault();
    }

    /// <summary>
    /// Styles every cell of a range such as "B2:C3", creating cells that do not exist yet. Inner
    /// cells get the style without borders, and edge cells get only the sides of the requested
    /// border that lie on the range's outline.
    /// </summary>
    public static void ApplyToMergedCell(SpreadsheetDocument document, Worksheet worksheet, string cellRange, ExcelCellStyleDefinitionModel style)
    {
        var range = new CellsRange(cellRange);
        var possibleCells = new HashSet<string>();

        // Walks the columns from StartColumn to EndColumn, adding each row in the range for each
        // of them: for B2:C3 this yields B2, B3, C2 and C3.
        for (var column = range.StartColumn; ; column = ColumnHelper.GetNextColumnName(column))
        {
            Enumerable.Range((int)range.StartRow, (int)(range.EndRow - range.StartRow + 1))
                .Select(x => $"{column}{x}")
                .ForEach(x => possibleCells.Add(x));

            if (column == range.EndColumn)
            {
                break;
            }
        }

        var sheetData = worksheet.GetSheetData();

        // Collects the cells already present in the range with their row and column, comparing
        // column names with ExcelStringComparer so that, for example, "AA" sorts after "Z".
        var cells = sheetData.Elements<Row>()
            .Where(r => r.RowIndex >= range.StartRow && r.RowIndex <= range.EndRow)
            .SelectMany(r => r.Elements<Cell>()
                .Select(c => new
                {
                    row = r.RowIndex,
                    column = CommonHelper.Addressing.ExtractColumnName(c.CellReference.Value),
                    cell = c
                })
            )
            .Where(x =>
                ExcelStringComparer.Instance.Compare(x.column, range.StartColumn) >= 0
                && ExcelStringComparer.Instance.Compare(x.column, range.EndColumn) <= 0
            )
            .ToList();

        // One borderless style index is shared by every cell in the range before the edges are
        // restyled.
        var cleanedStyle = style.WithBorder(CellBorders.None);
        var styleIndexAll = StyleHelper.GetCellStyleIndex(document, cleanedStyle);

        foreach (var cellRef in possibleCells)
        {
            var existen = cells.FirstOrDefault(x => x.cell.CellReference == cellRef)?.cell;
            if (existen == null)
            {
                // A missing cell is inserted into its existing row and also added to the list, so
                // the border pass below can reach it.
                existen = CellHelper.CreateCell(document, worksheet, cellRef, null);
                sheetData.Elements<Row>()
                    .First(x => x.RowIndex == CommonHelper.Addressing.ExtractRowNumber(cellRef))
                    .InsertCellToRow(existen);

                cells.Add(new
                {
                    row = new UInt32Value((uint)CommonHelper.Addressing.ExtractRowNumber(cellRef)),
                    column = CommonHelper.Addressing.ExtractColumnName(cellRef),
                    cell = existen
                });
            }

            existen.StyleIndex = styleIndexAll;
        }

        if (style.Border != null)
        {
            var cellBorder = style.Border.Value;

            // Only cells on the first or last row or column get borders; interior cells keep the
            // borderless style.
            var cellsForBorders = cells.Where(x =>
                x.row == range.StartRow
                || x.row == range.EndRow
                || x.column == range.StartColumn
                || x.column == range.EndColumn
            ).ToArray();

            foreach (var cell in cellsForBorders)
            {
                // Each edge cell starts from a borderless style and gains only its outer sides: in
                // B2:C3, B2 gets left and top and C3 gets right and bottom, while a single-cell
                // range gets all four.
                var new_style = style.WithBorder(CellBorders.None);
                if (cell.column == range.StartColumn)
                {
                    new_style.AddBorder(CellBorder.Left, cellBorder.GetStyle(CellBorder.Left));
                }

                if (cell.row == range.StartRow)
                {
                    new_style.AddBorder(CellBorder.Top, cellBorder.GetStyle(CellBorder.Top));
                }

                if (cell.column == range.EndColumn)
                {
                    new_style.AddBorder(CellBorder.Right, cellBorder.GetStyle(CellBorder.Right));
                }

                if (cell.row == range.EndRow)
                {
                    new_style.AddBorder(CellBorder.Bottom, cellBorder.GetStyle(CellBorder.Bottom));
                }
                
                // Cells sharing the same edge combination resolve to the same cached index, so a
                // range adds at most a few cell formats.
                var styleIndex = StyleHelper.GetCellStyleIndex(document, new_style);
                cell.cell.StyleIndex = styleIndex;
            }
        }
    }

    #endregion
}
