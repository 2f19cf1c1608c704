#pragma warning disable 1591

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates
{
  ///<summary>Представляет образец отчета.</summary>
  public partial class ProductionLineStatisticTemplate:BaseExcelReportGenerator
  {
    // Generates content of worksheetPart1.
    private void GenerateWorksheetPart1Content(DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart1)
    {
      // The root declares x14ac as ignorable through markup compatibility. A consumer that does
      // not understand that namespace then drops the x14ac attributes instead of rejecting the
      // file. Those attributes are the DyDescent values set on the format properties and on every
      // row below. If the Ignorable setting is removed while those attributes stay, strict readers
      // may refuse the part.
      DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet1 = new DocumentFormat.OpenXml.Spreadsheet.Worksheet()
      {
        MCAttributes = new DocumentFormat.OpenXml.MarkupCompatibilityAttributes()
        {
          Ignorable = "x14ac"
        }
      };
      // The r prefix binds the relationships namespace. The Id attributes of PageSetup, Drawing
      // and TablePart near the end of this method are written in it, and each one resolves against
      // the relationships of worksheetPart1.
      worksheet1.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
      // The mc prefix is needed because the MCAttributes set above serialize as mc:Ignorable on
      // the root element. Declaring it on the root binds the prefix once for the whole part.
      worksheet1.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
      // Ignorable lists prefixes, not namespace URIs. The string "x14ac" given to Ignorable above
      // and the prefix declared here must therefore stay identical, or the DyDescent attributes
      // are no longer covered.
      worksheet1.AddNamespaceDeclaration("x14ac", "http://schemas.microsoft.com/office/spreadsheetml/2009/9/ac");
      // The dimension records the used range, from the top-left cell A1 to the bottom-right extent
      // K18. Rows go up to 18, and K5 is the only cell in column K. Keep this reference in step if
      // rows or columns are added, because readers may use it as a size hint.
      DocumentFormat.OpenXml.Spreadsheet.SheetDimension sheetDimension1 = new DocumentFormat.OpenXml.Spreadsheet.SheetDimension(){ Reference = "A1:K18" };
      // The sheet has a single view. TabSelected makes this the active tab when the workbook
      // opens, and if another sheet were also marked selected, Excel would open them as a grouped
      // selection.
      DocumentFormat.OpenXml.Spreadsheet.SheetViews sheetViews1 = new DocumentFormat.OpenXml.Spreadsheet.SheetViews();

      // WorkbookViewId is a zero-based index into the workbook's book views, so 0 ties this sheet
      // view to the first one. ZoomScaleNormal 100 sets the zoom used in normal view.
      DocumentFormat.OpenXml.Spreadsheet.SheetView sheetView1 = new DocumentFormat.OpenXml.Spreadsheet.SheetView()
      {
        TabSelected = true,
        ZoomScaleNormal = (UInt32Value)100U,
        WorkbookViewId = (UInt32Value)0U
      };

      // The view is attached before SheetViews is placed in the worksheet. The Append order at the
      // end of the method, not the order of construction, decides where each section lands in the
      // XML.
      sheetViews1.Append(sheetView1);
      // Rows without their own Height use 15 points. Rows 11 to 18 override this with 30.
      // DyDescent 0.25 is the x14ac descent value that the Ignorable declaration on the root
      // covers.
      DocumentFormat.OpenXml.Spreadsheet.SheetFormatProperties sheetFormatProperties1 = new DocumentFormat.OpenXml.Spreadsheet.SheetFormatProperties(){ DefaultRowHeight = 15D, DyDescent = 0.25D };
      // Column widths are in character units based on the maximum digit width of the default font.
      // Each Column covers the inclusive, 1-based range Min..Max. Column 11 (K) lies outside every
      // range, so K5 keeps the default width.
      DocumentFormat.OpenXml.Spreadsheet.Columns columns1 = new DocumentFormat.OpenXml.Spreadsheet.Columns();
      // Column 1 is A, at about 21.7 characters. CustomWidth marks the width as set explicitly
      // rather than derived.
      DocumentFormat.OpenXml.Spreadsheet.Column column1 = new DocumentFormat.OpenXml.Spreadsheet.Column(){ Min = (UInt32Value)1U, Max = (UInt32Value)1U, Width = 21.7109375D, CustomWidth = true };
      // Column B is the widest, at about 40.7 characters. Rows 11 to 18 put a style 3 shared
      // string cell in it.
      DocumentFormat.OpenXml.Spreadsheet.Column column2 = new DocumentFormat.OpenXml.Spreadsheet.Column(){ Min = (UInt32Value)2U, Max = (UInt32Value)2U, Width = 40.7109375D, CustomWidth = true };
      // One element with Min 3 and Max 5 applies 17.42578125 to C, D and E together. To give D its
      // own width, the range must be split into non-overlapping pieces such as 3..3, 4..4 and
      // 5..5.
      DocumentFormat.OpenXml.Spreadsheet.Column column3 = new DocumentFormat.OpenXml.Spreadsheet.Column(){ Min = (UInt32Value)3U, Max = (UInt32Value)5U, Width = 17.42578125D, CustomWidth = true };
      // Columns 6 to 10 (F to J) share a width of 17.85546875. These are the five columns that
      // hold style 5 numbers in rows 7 and 9 and style 1 strings in rows 11 to 18.
      DocumentFormat.OpenXml.Spreadsheet.Column column4 = new DocumentFormat.OpenXml.Spreadsheet.Column(){ Min = (UInt32Value)6U, Max = (UInt32Value)10U, Width = 17.85546875D, CustomWidth = true };

      // The col elements are appended in ascending Min order with no overlapping ranges, which is
      // how readers expect column definitions to be laid out.
      columns1.Append(column1);
      columns1.Append(column2);
      columns1.Append(column3);
      columns1.Append(column4);

      // SheetData contains only rows that have cells. Rows 2 to 4 and row 6 are never created, so
      // they stay empty at the 15-point default. RowIndex is 1-based, and each index appears once.
      DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData1 = new DocumentFormat.OpenXml.Spreadsheet.SheetData();

      // Spans "1:11" is an optional hint naming the column range, A to K, in which the row's cells
      // lie. It does not limit the row's content. Row 1 carries a single cell, C1.
      DocumentFormat.OpenXml.Spreadsheet.Row row1 = new DocumentFormat.OpenXml.Spreadsheet.Row()
      {
        RowIndex = (UInt32Value)1U,
        Spans = new ListValue<StringValue>()
        {
          InnerText = "1:11"
        },
        DyDescent = 0.25D
      };

      // C1 is typed SharedString, so its value "0" is not the number zero. It is the index of the
      // first entry in the shared string table. With no StyleIndex, the cell uses cell format 0.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell1 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "C1", DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue1 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      // CellValue text is always a string in the XML. DataType on the owning cell decides whether
      // it is read as a shared string index or as a number.
      cellValue1.Text = "0";

      // Within a row, cells must follow ascending column order, and each CellReference must name
      // the row's own RowIndex. C1 matches RowIndex 1.
      cell1.Append(cellValue1);

      // Row 1 is complete at this point. It is added to SheetData only at the end, together with
      // the other rows.
      row1.Append(cell1);

      // Row 5 holds ten cells, B5 to K5. All use style 4 and all reference shared strings. The
      // indices do not run in column order (69, 73, 70, 74, 63, 75, 77, 78, 64, 76), which is fine
      // because each cell points directly at its own entry.
      DocumentFormat.OpenXml.Spreadsheet.Row row2 = new DocumentFormat.OpenXml.Spreadsheet.Row()
      {
        RowIndex = (UInt32Value)5U,
        Spans = new ListValue<StringValue>()
        {
          InnerText = "1:11"
        },
        DyDescent = 0.25D
      };

      // StyleIndex 4 selects the fifth entry of the stylesheet's cell formats, counting from zero.
      // E7, E8 and E9 reuse the same index, so changing that format changes all of these cells.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell2 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "B5", StyleIndex = (UInt32Value)4U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue2 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      // "69" is read as shared string index 69, the seventieth entry, only because DataType is
      // SharedString. Without DataType, the cell would show the number 69.
      cellValue2.Text = "69";

      cell2.Append(cellValue2);

      // C5 to K5 repeat the B5 pattern of a style 4 shared string reference, each with its own
      // index.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell3 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "C5", StyleIndex = (UInt32Value)4U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue3 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue3.Text = "73";

      cell3.Append(cellValue3);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell4 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "D5", StyleIndex = (UInt32Value)4U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue4 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue4.Text = "70";

      cell4.Append(cellValue4);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell5 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "E5", StyleIndex = (UInt32Value)4U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue5 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue5.Text = "74";

      cell5.Append(cellValue5);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell6 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "F5", StyleIndex = (UInt32Value)4U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue6 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue6.Text = "63";

      cell6.Append(cellValue6);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell7 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "G5", StyleIndex = (UInt32Value)4U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue7 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue7.Text = "75";

      cell7.Append(cellValue7);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell8 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "H5", StyleIndex = (UInt32Value)4U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue8 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue8.Text = "77";

      cell8.Append(cellValue8);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell9 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "I5", StyleIndex = (UInt32Value)4U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue9 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue9.Text = "78";

      cell9.Append(cellValue9);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell10 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "J5", StyleIndex = (UInt32Value)4U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue10 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue10.Text = "64";

      cell10.Append(cellValue10);

      // K5 is the only cell in column K anywhere on the sheet. It is what pushes the dimension and
      // the "1:11" spans out to column 11.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell11 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "K5", StyleIndex = (UInt32Value)4U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue11 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue11.Text = "76";

      cell11.Append(cellValue11);

      // The ten Append calls place B5 to K5 in column order. Keep them in this order, because the
      // XML follows the Append order and not the order in which the cells were created.
      row2.Append(cell2);
      row2.Append(cell3);
      row2.Append(cell4);
      row2.Append(cell5);
      row2.Append(cell6);
      row2.Append(cell7);
      row2.Append(cell8);
      row2.Append(cell9);
      row2.Append(cell10);
      row2.Append(cell11);

      // Row 7 mixes a label with numbers. E7 holds shared string 65 in style 4, and F7 to J7 hold
      // plain numbers in style 5. Columns A to D of this row are absent.
      DocumentFormat.OpenXml.Spreadsheet.Row row3 = new DocumentFormat.OpenXml.Spreadsheet.Row()
      {
        RowIndex = (UInt32Value)7U,
        Spans = new ListValue<StringValue>()
        {
          InnerText = "1:11"
        },
        DyDescent = 0.25D
      };

      // E7 uses the same style 4 as the row 5 cells. It is a shared string reference, index 65.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell12 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "E7", StyleIndex = (UInt32Value)4U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue12 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue12.Text = "65";

      cell12.Append(cellValue12);

      // F7 has no DataType, so its value is read as a number, the default cell type. The text must
      // be a culture-invariant double: a dot as decimal separator, with E-notation allowed. For
      // example, 1.1574074074074073E-4 equals 0.00011574074074074073. Style 5's number format
      // decides how the value is displayed.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell13 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "F7", StyleIndex = (UInt32Value)5U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue13 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue13.Text = "1.1574074074074073E-4";

      cell13.Append(cellValue13);

      // G7 stores the same literal as F7. Identical numeric values are simply repeated in each
      // cell, since only strings are shared.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell14 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "G7", StyleIndex = (UInt32Value)5U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue14 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue14.Text = "1.1574074074074073E-4";

      cell14.Append(cellValue14);

      // H7 also repeats F7's value, so F7, G7 and H7 hold the same number.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell15 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "H7", StyleIndex = (UInt32Value)5U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue15 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue15.Text = "1.1574074074074073E-4";

      cell15.Append(cellValue15);

      // I7 is larger, at 2.7314814814814819E-3, which is 0.0027314814814814819. Like the other
      // numeric cells, it is stored verbatim in the text form shown.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell16 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "I7", StyleIndex = (UInt32Value)5U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue16 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue16.Text = "2.7314814814814819E-3";

      cell16.Append(cellValue16);

      // J7's 5.2083333333333333E-4 equals 0.00052083333333333333. J7 is the last cell of row 7,
      // and column K stays empty here.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell17 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "J7", StyleIndex = (UInt32Value)5U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue17 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue17.Text = "5.2083333333333333E-4";

      cell17.Append(cellValue17);

      // Row 7 receives six cells, E7 to J7, in column order.
      row3.Append(cell12);
      row3.Append(cell13);
      row3.Append(cell14);
      row3.Append(cell15);
      row3.Append(cell16);
      row3.Append(cell17);

      // Row 8 carries only E8. Cells F8 to J8 are not written at all, as opposed to being written
      // as empty cells.
      DocumentFormat.OpenXml.Spreadsheet.Row row4 = new DocumentFormat.OpenXml.Spreadsheet.Row()
      {
        RowIndex = (UInt32Value)8U,
        Spans = new ListValue<StringValue>()
        {
          InnerText = "1:11"
        },
        DyDescent = 0.25D
      };

      // E8 references shared string 66 in style 4, the same format as E7 and E9.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell18 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "E8", StyleIndex = (UInt32Value)4U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue18 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue18.Text = "66";

      cell18.Append(cellValue18);

      // Row 8 is finished with one cell.
      row4.Append(cell18);

      // Row 9 repeats row 7's layout: a label in E9 (shared string 67, style 4) and numbers in F9
      // to J9 in style 5.
      DocumentFormat.OpenXml.Spreadsheet.Row row5 = new DocumentFormat.OpenXml.Spreadsheet.Row()
      {
        RowIndex = (UInt32Value)9U,
        Spans = new ListValue<StringValue>()
        {
          InnerText = "1:11"
        },
        DyDescent = 0.25D
      };

      DocumentFormat.OpenXml.Spreadsheet.Cell cell19 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "E9", StyleIndex = (UInt32Value)4U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue19 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue19.Text = "67";

      cell19.Append(cellValue19);

      // F9's 2.7893518518518519E-3 is 0.0027893518518518519. With no DataType it is numeric, and
      // style 5 formats it for display.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell20 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "F9", StyleIndex = (UInt32Value)5U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue20 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue20.Text = "2.7893518518518519E-3";

      cell20.Append(cellValue20);

      // G9 holds 3.4027777777777784E-3, which is 0.0034027777777777784.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell21 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "G9", StyleIndex = (UInt32Value)5U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue21 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue21.Text = "3.4027777777777784E-3";

      cell21.Append(cellValue21);

      // H9 holds 1.7708333333333332E-3, which is 0.0017708333333333332.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell22 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "H9", StyleIndex = (UInt32Value)5U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue22 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue22.Text = "1.7708333333333332E-3";

      cell22.Append(cellValue22);

      // I9 holds 2.9861111111111113E-3, which is 0.0029861111111111113.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell23 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "I9", StyleIndex = (UInt32Value)5U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue23 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue23.Text = "2.9861111111111113E-3";

      cell23.Append(cellValue23);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell24 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "J9", StyleIndex = (UInt32Value)5U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue24 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      // "1.25E-3" is plain 0.00125. E-notation is accepted in CellValue text as in any xsd:double.
      cellValue24.Text = "1.25E-3";

      cell24.Append(cellValue24);

      // Row 9 receives six cells, E9 to J9, mirroring row 7's structure.
      row5.Append(cell19);
      row5.Append(cell20);
      row5.Append(cell21);
      row5.Append(cell22);
      row5.Append(cell23);
      row5.Append(cell24);

      // Row 10 holds ten shared string cells, A10 to J10, with no StyleIndex, so they use cell
      // format 0. Unlike row 5, nothing in this row references style 4.
      DocumentFormat.OpenXml.Spreadsheet.Row row6 = new DocumentFormat.OpenXml.Spreadsheet.Row()
      {
        RowIndex = (UInt32Value)10U,
        Spans = new ListValue<StringValue>()
        {
          InnerText = "1:11"
        },
        DyDescent = 0.25D
      };

      // A10's "1" is shared string index 1, the second entry. Traced in column order, A10 to J10
      // reference 1, 2, 68, 9, 3, 4, 5, 6, 7, 8.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell25 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "A10", DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue25 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue25.Text = "1";

      cell25.Append(cellValue25);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell26 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "B10", DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue26 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue26.Text = "2";

      cell26.Append(cellValue26);

      // C10 breaks the small consecutive run with index 68. Indices are looked up individually, so
      // gaps and jumps are allowed.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell27 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "C10", DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue27 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue27.Text = "68";

      cell27.Append(cellValue27);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell28 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "D10", DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue28 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue28.Text = "9";

      cell28.Append(cellValue28);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell29 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "E10", DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue29 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue29.Text = "3";

      cell29.Append(cellValue29);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell30 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "F10", DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue30 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue30.Text = "4";

      cell30.Append(cellValue30);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell31 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "G10", DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue31 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue31.Text = "5";

      cell31.Append(cellValue31);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell32 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "H10", DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue32 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue32.Text = "6";

      cell32.Append(cellValue32);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell33 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "I10", DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue33 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue33.Text = "7";

      cell33.Append(cellValue33);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell34 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "J10", DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue34 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue34.Text = "8";

      cell34.Append(cellValue34);

      // Row 10's ten cells are appended from A to J. Column K is unused in this row.
      row6.Append(cell25);
      row6.Append(cell26);
      row6.Append(cell27);
      row6.Append(cell28);
      row6.Append(cell29);
      row6.Append(cell30);
      row6.Append(cell31);
      row6.Append(cell32);
      row6.Append(cell33);
      row6.Append(cell34);

      // Rows 11 to 18 share one layout and a height of 30 points. CustomHeight true marks the
      // height as set manually. Without it, a reader may recompute the row height from the cell
      // content.
      DocumentFormat.OpenXml.Spreadsheet.Row row7 = new DocumentFormat.OpenXml.Spreadsheet.Row()
      {
        RowIndex = (UInt32Value)11U,
        Spans = new ListValue<StringValue>()
        {
          InnerText = "1:11"
        },
        Height = 30D,
        CustomHeight = true,
        DyDescent = 0.25D
      };

      // A11 has no DataType, so "123" is the number 123, not a string index. By contrast, B11's
      // "18" is read as index 18 because of DataType SharedString. In rows 11 to 18, columns A, D
      // and E use style 2, B and C use style 3, and F to J use style 1.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell35 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "A11", StyleIndex = (UInt32Value)2U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue35 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue35.Text = "123";

      cell35.Append(cellValue35);

      // B11 references shared string 18 in style 3. Column B, the widest column, holds these style
      // 3 strings in rows 11 to 18.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell36 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "B11", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue36 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue36.Text = "18";

      cell36.Append(cellValue36);

      // C11 is the number 344123 in style 3. The same literal appears in C12 to C18.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell37 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "C11", StyleIndex = (UInt32Value)3U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue37 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue37.Text = "344123";

      cell37.Append(cellValue37);

      // D11 references shared string 10 in style 2. Column D holds string indices in every row
      // from 11 to 18.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell38 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "D11", StyleIndex = (UInt32Value)2U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue38 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue38.Text = "10";

      cell38.Append(cellValue38);

      // E11 is created with a style but no CellValue. It is written as an empty cell that still
      // carries style 2's format. Because it has no value, the cellValueN variable numbers lag
      // behind cellN from here on: F11 is cell40 but gets cellValue39. The lag grows by one with
      // each further empty E cell, for example cell50 gets cellValue48.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell39 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "E11", StyleIndex = (UInt32Value)2U };
      // F11 to J11 reference shared strings 17, 30, 37, 47 and 55, all in style 1.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell40 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "F11", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue39 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue39.Text = "17";

      cell40.Append(cellValue39);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell41 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "G11", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue40 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue40.Text = "30";

      cell41.Append(cellValue40);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell42 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "H11", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue41 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue41.Text = "37";

      cell42.Append(cellValue41);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell43 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "I11", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue42 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue42.Text = "47";

      cell43.Append(cellValue42);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell44 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "J11", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue43 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue43.Text = "55";

      cell44.Append(cellValue43);

      // Row 11 gets ten cells, A to J, including the empty E11. Leaving E11 out would drop its
      // style 2 format from that position.
      row7.Append(cell35);
      row7.Append(cell36);
      row7.Append(cell37);
      row7.Append(cell38);
      row7.Append(cell39);
      row7.Append(cell40);
      row7.Append(cell41);
      row7.Append(cell42);
      row7.Append(cell43);
      row7.Append(cell44);

      // Row 12 repeats row 11's structure. Only the string indices change: B12 is 19, D12 is 11,
      // and F12 to J12 are 24, 31, 38, 48 and 56.
      DocumentFormat.OpenXml.Spreadsheet.Row row8 = new DocumentFormat.OpenXml.Spreadsheet.Row()
      {
        RowIndex = (UInt32Value)12U,
        Spans = new ListValue<StringValue>()
        {
          InnerText = "1:11"
        },
        Height = 30D,
        CustomHeight = true,
        DyDescent = 0.25D
      };

      // A12 is again the number 123 in style 2. Column A holds numbers, not string indices,
      // throughout rows 11 to 18.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell45 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "A12", StyleIndex = (UInt32Value)2U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue44 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue44.Text = "123";

      cell45.Append(cellValue44);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell46 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "B12", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue45 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue45.Text = "19";

      cell46.Append(cellValue45);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell47 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "C12", StyleIndex = (UInt32Value)3U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue46 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue46.Text = "344123";

      cell47.Append(cellValue46);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell48 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "D12", StyleIndex = (UInt32Value)2U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue47 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue47.Text = "11";

      cell48.Append(cellValue47);

      // E12 is an empty style 2 cell like E11. The cell/cellValue numbering lag is now two.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell49 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "E12", StyleIndex = (UInt32Value)2U };
      DocumentFormat.OpenXml.Spreadsheet.Cell cell50 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "F12", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue48 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue48.Text = "24";

      cell50.Append(cellValue48);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell51 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "G12", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue49 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue49.Text = "31";

      cell51.Append(cellValue49);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell52 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "H12", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue50 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue50.Text = "38";

      cell52.Append(cellValue50);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell53 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "I12", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue51 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue51.Text = "48";

      cell53.Append(cellValue51);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell54 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "J12", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue52 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue52.Text = "56";

      cell54.Append(cellValue52);

      // Row 12's ten cells are appended in column order.
      row8.Append(cell45);
      row8.Append(cell46);
      row8.Append(cell47);
      row8.Append(cell48);
      row8.Append(cell49);
      row8.Append(cell50);
      row8.Append(cell51);
      row8.Append(cell52);
      row8.Append(cell53);
      row8.Append(cell54);

      // Row 13 follows the same layout. B13 references string 72, D13 references 12, and F13 to
      // J13 reference 25, 32, 39, 49 and 57.
      DocumentFormat.OpenXml.Spreadsheet.Row row9 = new DocumentFormat.OpenXml.Spreadsheet.Row()
      {
        RowIndex = (UInt32Value)13U,
        Spans = new ListValue<StringValue>()
        {
          InnerText = "1:11"
        },
        Height = 30D,
        CustomHeight = true,
        DyDescent = 0.25D
      };

      DocumentFormat.OpenXml.Spreadsheet.Cell cell55 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "A13", StyleIndex = (UInt32Value)2U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue53 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue53.Text = "123";

      cell55.Append(cellValue53);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell56 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "B13", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue54 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue54.Text = "72";

      cell56.Append(cellValue54);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell57 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "C13", StyleIndex = (UInt32Value)3U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue55 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue55.Text = "344123";

      cell57.Append(cellValue55);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell58 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "D13", StyleIndex = (UInt32Value)2U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue56 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue56.Text = "12";

      cell58.Append(cellValue56);

      // E13 is the third empty styled E cell, so cell60 pairs with cellValue57.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell59 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "E13", StyleIndex = (UInt32Value)2U };
      DocumentFormat.OpenXml.Spreadsheet.Cell cell60 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "F13", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue57 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue57.Text = "25";

      cell60.Append(cellValue57);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell61 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "G13", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue58 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue58.Text = "32";

      cell61.Append(cellValue58);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell62 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "H13", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue59 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue59.Text = "39";

      cell62.Append(cellValue59);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell63 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "I13", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue60 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue60.Text = "49";

      cell63.Append(cellValue60);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell64 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "J13", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue61 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue61.Text = "57";

      cell64.Append(cellValue61);

      row9.Append(cell55);
      row9.Append(cell56);
      row9.Append(cell57);
      row9.Append(cell58);
      row9.Append(cell59);
      row9.Append(cell60);
      row9.Append(cell61);
      row9.Append(cell62);
      row9.Append(cell63);
      row9.Append(cell64);

      // Row 14 follows the same layout. B14 is 20, D14 is 13, and F14 to J14 are 26, 33, 40, 50
      // and 58.
      DocumentFormat.OpenXml.Spreadsheet.Row row10 = new DocumentFormat.OpenXml.Spreadsheet.Row()
      {
        RowIndex = (UInt32Value)14U,
        Spans = new ListValue<StringValue>()
        {
          InnerText = "1:11"
        },
        Height = 30D,
        CustomHeight = true,
        DyDescent = 0.25D
      };

      // A14 is the last cell holding 123 before the run of 124 values in A15 to A17.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell65 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "A14", StyleIndex = (UInt32Value)2U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue62 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue62.Text = "123";

      cell65.Append(cellValue62);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell66 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "B14", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue63 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue63.Text = "20";

      cell66.Append(cellValue63);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell67 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "C14", StyleIndex = (UInt32Value)3U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue64 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue64.Text = "344123";

      cell67.Append(cellValue64);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell68 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "D14", StyleIndex = (UInt32Value)2U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue65 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue65.Text = "13";

      cell68.Append(cellValue65);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell69 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "E14", StyleIndex = (UInt32Value)2U };
      DocumentFormat.OpenXml.Spreadsheet.Cell cell70 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "F14", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue66 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue66.Text = "26";

      cell70.Append(cellValue66);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell71 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "G14", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue67 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue67.Text = "33";

      cell71.Append(cellValue67);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell72 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "H14", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue68 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue68.Text = "40";

      cell72.Append(cellValue68);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell73 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "I14", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue69 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue69.Text = "50";

      cell73.Append(cellValue69);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell74 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "J14", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue70 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue70.Text = "58";

      cell74.Append(cellValue70);

      // Row 14's cells are appended A to J, with the empty E14 in fifth place.
      row10.Append(cell65);
      row10.Append(cell66);
      row10.Append(cell67);
      row10.Append(cell68);
      row10.Append(cell69);
      row10.Append(cell70);
      row10.Append(cell71);
      row10.Append(cell72);
      row10.Append(cell73);
      row10.Append(cell74);

      // Row 15 follows the same layout. B15 is 21, D15 is 14, and F15 to J15 are 27, 34, 41, 51
      // and 59.
      DocumentFormat.OpenXml.Spreadsheet.Row row11 = new DocumentFormat.OpenXml.Spreadsheet.Row()
      {
        RowIndex = (UInt32Value)15U,
        Spans = new ListValue<StringValue>()
        {
          InnerText = "1:11"
        },
        Height = 30D,
        CustomHeight = true,
        DyDescent = 0.25D
      };

      // A15 switches the numeric value from 123 to 124. A15, A16 and A17 hold 124, and A18 returns
      // to 123.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell75 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "A15", StyleIndex = (UInt32Value)2U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue71 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue71.Text = "124";

      cell75.Append(cellValue71);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell76 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "B15", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue72 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue72.Text = "21";

      cell76.Append(cellValue72);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell77 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "C15", StyleIndex = (UInt32Value)3U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue73 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue73.Text = "344123";

      cell77.Append(cellValue73);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell78 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "D15", StyleIndex = (UInt32Value)2U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue74 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue74.Text = "14";

      cell78.Append(cellValue74);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell79 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "E15", StyleIndex = (UInt32Value)2U };
      DocumentFormat.OpenXml.Spreadsheet.Cell cell80 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "F15", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue75 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue75.Text = "27";

      cell80.Append(cellValue75);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell81 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "G15", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue76 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue76.Text = "34";

      cell81.Append(cellValue76);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell82 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "H15", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue77 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue77.Text = "41";

      cell82.Append(cellValue77);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell83 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "I15", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue78 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue78.Text = "51";

      cell83.Append(cellValue78);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell84 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "J15", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue79 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue79.Text = "59";

      cell84.Append(cellValue79);

      row11.Append(cell75);
      row11.Append(cell76);
      row11.Append(cell77);
      row11.Append(cell78);
      row11.Append(cell79);
      row11.Append(cell80);
      row11.Append(cell81);
      row11.Append(cell82);
      row11.Append(cell83);
      row11.Append(cell84);

      // Row 16 follows the same layout. B16 is 22, D16 is 15, and F16 to J16 are 28, 35, 42, 52
      // and 60.
      DocumentFormat.OpenXml.Spreadsheet.Row row12 = new DocumentFormat.OpenXml.Spreadsheet.Row()
      {
        RowIndex = (UInt32Value)16U,
        Spans = new ListValue<StringValue>()
        {
          InnerText = "1:11"
        },
        Height = 30D,
        CustomHeight = true,
        DyDescent = 0.25D
      };

      // A16 holds the number 124 in style 2.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell85 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "A16", StyleIndex = (UInt32Value)2U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue80 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue80.Text = "124";

      cell85.Append(cellValue80);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell86 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "B16", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue81 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue81.Text = "22";

      cell86.Append(cellValue81);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell87 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "C16", StyleIndex = (UInt32Value)3U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue82 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue82.Text = "344123";

      cell87.Append(cellValue82);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell88 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "D16", StyleIndex = (UInt32Value)2U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue83 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue83.Text = "15";

      cell88.Append(cellValue83);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell89 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "E16", StyleIndex = (UInt32Value)2U };
      DocumentFormat.OpenXml.Spreadsheet.Cell cell90 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "F16", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue84 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue84.Text = "28";

      cell90.Append(cellValue84);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell91 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "G16", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue85 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue85.Text = "35";

      cell91.Append(cellValue85);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell92 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "H16", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue86 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue86.Text = "42";

      cell92.Append(cellValue86);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell93 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "I16", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue87 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue87.Text = "52";

      cell93.Append(cellValue87);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell94 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "J16", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue88 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue88.Text = "60";

      cell94.Append(cellValue88);

      row12.Append(cell85);
      row12.Append(cell86);
      row12.Append(cell87);
      row12.Append(cell88);
      row12.Append(cell89);
      row12.Append(cell90);
      row12.Append(cell91);
      row12.Append(cell92);
      row12.Append(cell93);
      row12.Append(cell94);

      // Rows 17 and 18 give Spans as "1:10", the A to J hint range. That still covers every cell
      // in these rows, since they end at column J.
      DocumentFormat.OpenXml.Spreadsheet.Row row13 = new DocumentFormat.OpenXml.Spreadsheet.Row()
      {
        RowIndex = (UInt32Value)17U,
        Spans = new ListValue<StringValue>()
        {
          InnerText = "1:10"
        },
        Height = 30D,
        CustomHeight = true,
        DyDescent = 0.25D
      };

      DocumentFormat.OpenXml.Spreadsheet.Cell cell95 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "A17", StyleIndex = (UInt32Value)2U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue89 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue89.Text = "124";

      cell95.Append(cellValue89);

      // B17 references shared string 23, D17 references 16, and F17 to J17 reference 29, 36, 43,
      // 53 and 61.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell96 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "B17", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue90 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue90.Text = "23";

      cell96.Append(cellValue90);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell97 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "C17", StyleIndex = (UInt32Value)3U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue91 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue91.Text = "344123";

      cell97.Append(cellValue91);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell98 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "D17", StyleIndex = (UInt32Value)2U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue92 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue92.Text = "16";

      cell98.Append(cellValue92);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell99 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "E17", StyleIndex = (UInt32Value)2U };
      DocumentFormat.OpenXml.Spreadsheet.Cell cell100 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "F17", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue93 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue93.Text = "29";

      cell100.Append(cellValue93);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell101 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "G17", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue94 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue94.Text = "36";

      cell101.Append(cellValue94);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell102 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "H17", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue95 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue95.Text = "43";

      cell102.Append(cellValue95);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell103 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "I17", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue96 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue96.Text = "53";

      cell103.Append(cellValue96);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell104 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "J17", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue97 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue97.Text = "61";

      cell104.Append(cellValue97);

      // Row 17 is appended with ten cells, like the other rows from 11 onward.
      row13.Append(cell95);
      row13.Append(cell96);
      row13.Append(cell97);
      row13.Append(cell98);
      row13.Append(cell99);
      row13.Append(cell100);
      row13.Append(cell101);
      row13.Append(cell102);
      row13.Append(cell103);
      row13.Append(cell104);

      // Row 18 is the last row and sets the bottom edge that the A1:K18 dimension records.
      DocumentFormat.OpenXml.Spreadsheet.Row row14 = new DocumentFormat.OpenXml.Spreadsheet.Row()
      {
        RowIndex = (UInt32Value)18U,
        Spans = new ListValue<StringValue>()
        {
          InnerText = "1:10"
        },
        Height = 30D,
        CustomHeight = true,
        DyDescent = 0.25D
      };

      DocumentFormat.OpenXml.Spreadsheet.Cell cell105 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "A18", StyleIndex = (UInt32Value)2U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue98 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue98.Text = "123";

      cell105.Append(cellValue98);

      // B18 references shared string 71, which lies outside the sequential run used in B11 to B17
      // (18 to 23, apart from 72 in B13).
      DocumentFormat.OpenXml.Spreadsheet.Cell cell106 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "B18", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue99 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue99.Text = "71";

      cell106.Append(cellValue99);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell107 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "C18", StyleIndex = (UInt32Value)3U };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue100 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue100.Text = "344123";

      cell107.Append(cellValue100);

      // D18 reuses shared string index 12, the same as D13. One shared string entry can back any
      // number of cells, so editing entry 12 changes both.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell108 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "D18", StyleIndex = (UInt32Value)2U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue101 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue101.Text = "12";

      cell108.Append(cellValue101);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell109 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "E18", StyleIndex = (UInt32Value)2U };
      // F18 to J18 reference 44, 45, 46, 54 and 62, all in style 1.
      DocumentFormat.OpenXml.Spreadsheet.Cell cell110 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "F18", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue102 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue102.Text = "44";

      cell110.Append(cellValue102);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell111 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "G18", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue103 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue103.Text = "45";

      cell111.Append(cellValue103);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell112 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "H18", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue104 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue104.Text = "46";

      cell112.Append(cellValue104);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell113 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "I18", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue105 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue105.Text = "54";

      cell113.Append(cellValue105);

      DocumentFormat.OpenXml.Spreadsheet.Cell cell114 = new DocumentFormat.OpenXml.Spreadsheet.Cell(){ CellReference = "J18", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
      DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue106 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
      cellValue106.Text = "62";

      cell114.Append(cellValue106);

      // Row 18's cells are appended A to J.
      row14.Append(cell105);
      row14.Append(cell106);
      row14.Append(cell107);
      row14.Append(cell108);
      row14.Append(cell109);
      row14.Append(cell110);
      row14.Append(cell111);
      row14.Append(cell112);
      row14.Append(cell113);
      row14.Append(cell114);

      // Rows are appended in ascending RowIndex: 1, 5, 7, 8, 9, 10, then 11 to 18. Readers expect
      // rows in sorted order with no duplicate index, so a new row must be inserted at its sorted
      // position.
      sheetData1.Append(row1);
      sheetData1.Append(row2);
      sheetData1.Append(row3);
      sheetData1.Append(row4);
      sheetData1.Append(row5);
      sheetData1.Append(row6);
      sheetData1.Append(row7);
      sheetData1.Append(row8);
      sheetData1.Append(row9);
      sheetData1.Append(row10);
      sheetData1.Append(row11);
      sheetData1.Append(row12);
      sheetData1.Append(row13);
      sheetData1.Append(row14);
      // Margins are in inches: 0.7 left and right, 0.75 top and bottom, and header and footer
      // placed 0.3 from the page edge.
      DocumentFormat.OpenXml.Spreadsheet.PageMargins pageMargins1 = new DocumentFormat.OpenXml.Spreadsheet.PageMargins() { Left = 0.7D, Right = 0.7D, Top = 0.75D, Bottom = 0.75D, Header = 0.3D, Footer = 0.3D };
      // The page is set to landscape. FitToHeight 0 sets no limit on the number of pages tall.
      // Together with FitToPage on the sheet properties and the default FitToWidth of 1, the print
      // is scaled to one page wide, and Scale 57 is not used while fit-to-page is active. Id rId1
      // links to the printer settings part through this worksheet's relationships.
      DocumentFormat.OpenXml.Spreadsheet.PageSetup pageSetup1 = new DocumentFormat.OpenXml.Spreadsheet.PageSetup() { Scale = (UInt32Value)57U, FitToHeight = (UInt32Value)0U, Orientation = OrientationValues.Landscape, Id = "rId1" };
      // The Drawing element links the worksheet to its drawing part through relationship rId2.
      // Without a matching relationship on worksheetPart1, the reference cannot be resolved.
      DocumentFormat.OpenXml.Spreadsheet.Drawing drawing1 = new DocumentFormat.OpenXml.Spreadsheet.Drawing(){ Id = "rId2" };
      // Count must equal the number of TablePart children. Exactly one, rId3, is appended below,
      // linking to a table definition part of this worksheet.
      DocumentFormat.OpenXml.Spreadsheet.TableParts tableParts1 = new DocumentFormat.OpenXml.Spreadsheet.TableParts() { Count = (UInt32Value)1U };
      DocumentFormat.OpenXml.Spreadsheet.TablePart tablePart1 = new DocumentFormat.OpenXml.Spreadsheet.TablePart(){ Id = "rId3" };

      // If another table is added, append another TablePart with its own relationship ID and raise
      // Count to match.
      tableParts1.Append(tablePart1);

      // Sheet properties are built last but appended first, because sheetPr must be the first
      // child of a worksheet.
      DocumentFormat.OpenXml.Spreadsheet.SheetProperties sheetProperties1 = new DocumentFormat.OpenXml.Spreadsheet.SheetProperties();
      // FitToPage true switches printing from the Scale percentage to the FitToWidth and
      // FitToHeight values of PageSetup.
      DocumentFormat.OpenXml.Spreadsheet.PageSetupProperties pageSetupProperties1 = new DocumentFormat.OpenXml.Spreadsheet.PageSetupProperties(){ FitToPage = true };

      sheetProperties1.Append(pageSetupProperties1);

      // The Append calls follow the schema sequence: sheetPr, dimension, sheetViews,
      // sheetFormatPr, cols, sheetData, pageMargins, pageSetup, drawing, tableParts. Children out
      // of this sequence fail schema validation, and Excel may refuse the file or offer to repair
      // it.
      worksheet1.Append(sheetProperties1);
      worksheet1.Append(sheetDimension1);
      worksheet1.Append(sheetViews1);
      worksheet1.Append(sheetFormatProperties1);
      worksheet1.Append(columns1);
      // SheetData comes after the column definitions and before the page margins. A new section
      // such as merged cells must be placed at its schema position within this sequence, not
      // simply appended at the end.
      worksheet1.Append(sheetData1);
      worksheet1.Append(pageMargins1);
      worksheet1.Append(pageSetup1);
      worksheet1.Append(drawing1);
      // tableParts is the last child appended. It must follow drawing, matching the order the
      // schema sets for these two elements.
      worksheet1.Append(tableParts1);

      // Assigning Worksheet makes the tree the part's root element. The tree is serialized into
      // the part when the package saves.
      worksheetPart1.Worksheet = worksheet1;
    }
  }
}
