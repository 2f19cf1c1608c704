/*
 * Builds the fixed layout of one report worksheet as an Open XML element tree and installs it as
 * the root element of the worksheet part it is given. All elements are created first, then
 * attached bottom-up: cells into rows, rows into the sheet data, and finally every section into
 * the worksheet in the order the SpreadsheetML schema requires. The sheet holds no literal text.
 * Its five labels are indices into the workbook's shared string table, and every look is a style
 * index into the stylesheet, so the sheet reads correctly only when those tables hold matching
 * entries. Page setup and the drawing are linked through the part's relationship ids rId1 and
 * rId2.
 */
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;


namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates
{
    public partial class GARRENOR_StatesWithUtilizationAndReasonsTableR1Template : BaseExcelReportGenerator
    {
 /// <summary>
 /// Populates the worksheet part passed in by building a new Worksheet and assigning it at the end.
 /// Any root element the part already held is replaced rather than merged. Nothing in the method
 /// depends on runtime data, so every call produces the same layout: header text in rows 2, 4 and
 /// 5, styled blank cells in rows 1, 3 and 7–12, and empty rows that only fix the height.
 /// </summary>
 private void GenerateWorksheetPart3Content(WorksheetPart worksheetPart3)
        {
              // Each prefix listed in Ignorable must also be declared as a namespace on this
              // element, which the next line does. Without those declarations, readers that honour
              // markup compatibility treat the document as invalid. The x14ac prefix is needed
              // because every row below carries a DyDescent attribute from that namespace.
              Worksheet worksheet1 = new Worksheet(){ MCAttributes = new MarkupCompatibilityAttributes(){ Ignorable = "x14ac xr xr2 xr3" } };
          // Declares the relationship, markup-compatibility and Office extension namespaces used
          // by attributes in this sheet. It also stamps a revision uid on the worksheet element.
          // The GUID is a fixed literal, so every generated workbook carries the same value.
          worksheet1.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships"); worksheet1.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006"); worksheet1.AddNamespaceDeclaration("x14ac", "http://schemas.microsoft.com/office/spreadsheetml/2009/9/ac"); worksheet1.AddNamespaceDeclaration("xr", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision"); worksheet1.AddNamespaceDeclaration("xr2", "http://schemas.microsoft.com/office/spreadsheetml/2015/revision2"); worksheet1.AddNamespaceDeclaration("xr3", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3"); worksheet1.SetAttribute(new OpenXmlAttribute("xr", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision", "{9F47208A-89FF-4493-93E3-5B1E837E9115}"));
          SheetProperties sheetProperties1 = new SheetProperties();
          // FitToPage switches printing from the fixed Scale in PageSetup to the
          // FitToWidth/FitToHeight pair. With FitToHeight set to 0 further down and FitToWidth
          // left at its default, the printout is squeezed to one page wide and may run to as many
          // pages tall as it needs.
          PageSetupProperties pageSetupProperties1 = new PageSetupProperties(){ FitToPage = true };
          sheetProperties1.Append(pageSetupProperties1);
          // Declares the used range as columns A–T (1–20) and rows 1–26. This matches the
          // rightmost cell written (T2) and the last row appended (26). A cell added beyond column
          // T or row 26 would fall outside this declared range, so the two should move together.
          SheetDimension sheetDimension1 = new SheetDimension(){ Reference = "A1:T26" };
          SheetViews sheetViews1 = new SheetViews();
          // Marks this sheet's tab as selected at 100% zoom. WorkbookViewId 0 points at the first
          // workbookView entry in the workbook part, so that entry has to exist.
          SheetView sheetView1 = new SheetView(){ TabSelected = true, ZoomScaleNormal = (UInt32Value)100U, WorkbookViewId = (UInt32Value)0U };
          sheetViews1.Append(sheetView1);
          // Sets the sheet-wide defaults that apply wherever no Column or Row element overrides
          // them. The 15-point default height is the same value every row below sets explicitly.
          SheetFormatProperties sheetFormatProperties1 = new SheetFormatProperties(){ DefaultColumnWidth = 9.140625D, DefaultRowHeight = 15D, DyDescent = 0.25D };
          Columns columns1 = new Columns();
          // Column ranges are 1-based and inclusive. Min=Max=1 covers column A only. Style values
          // index the stylesheet's cell formats and apply to cells in the range that carry no
          // StyleIndex of their own.
          Column column1 = new Column(){ Min = (UInt32Value)1U, Max = (UInt32Value)1U, Width = 15.85546875D, Style = (UInt32Value)6U, CustomWidth = true };
          // Covers columns B through L (2–12) with style 4 and the same custom width as column A.
          Column column2 = new Column(){ Min = (UInt32Value)2U, Max = (UInt32Value)12U, Width = 15.85546875D, Style = (UInt32Value)4U, CustomWidth = true };
          // Covers columns M and N (13–14) with style 5. These are the two columns that also get
          // their own style (3) in row 3.
          Column column3 = new Column(){ Min = (UInt32Value)13U, Max = (UInt32Value)14U, Width = 15.85546875D, Style = (UInt32Value)5U, CustomWidth = true };
          // Covers columns O through U (15–21) with style 6. Column U lies past the declared
          // dimension but still gets the wide custom width.
          Column column4 = new Column(){ Min = (UInt32Value)15U, Max = (UInt32Value)21U, Width = 15.85546875D, Style = (UInt32Value)6U, CustomWidth = true };
          // Covers every remaining column from V to the last sheet column (16384, XFD) with style
          // 6. Because CustomWidth is not set, the width simply repeats the default column width.
          Column column5 = new Column(){ Min = (UInt32Value)22U, Max = (UInt32Value)16384U, Width = 9.140625D, Style = (UInt32Value)6U };

          // Column elements are appended in ascending, non-overlapping order: 1, 2–12, 13–14,
          // 15–21, 22–16384. Overlapping or unsorted ranges make the sheet invalid, so any new
          // range must be slotted into this sequence.
          columns1.Append(column1);
          columns1.Append(column2);
          columns1.Append(column3);
          columns1.Append(column4);
          columns1.Append(column5);

          // Rows are collected here and attached only after all of them are built. Row order is
          // enforced by the append sequence at the end rather than by RowIndex.
          SheetData sheetData1 = new SheetData();

          // Spans "1:20" is only a hint that the row's cells lie within columns 1–20. It does not
          // limit where cells may be placed. Height 15 with CustomHeight marks the height as set
          // by hand, so it stays fixed instead of following the content.
          Row row1 = new Row(){ RowIndex = (UInt32Value)1U, Spans = new ListValue<StringValue>() { InnerText = "1:20" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
          // Row 1 holds only blank cells B1–N1, which exist to carry style 6. That style overrides
          // the column styles 4 (B–L) and 5 (M–N) for this row.
          Cell cell1 = new Cell(){ CellReference = "B1", StyleIndex = (UInt32Value)6U };
          Cell cell2 = new Cell(){ CellReference = "C1", StyleIndex = (UInt32Value)6U };
          Cell cell3 = new Cell(){ CellReference = "D1", StyleIndex = (UInt32Value)6U };
          Cell cell4 = new Cell(){ CellReference = "E1", StyleIndex = (UInt32Value)6U };
          Cell cell5 = new Cell(){ CellReference = "F1", StyleIndex = (UInt32Value)6U };
          Cell cell6 = new Cell(){ CellReference = "G1", StyleIndex = (UInt32Value)6U };
          Cell cell7 = new Cell(){ CellReference = "H1", StyleIndex = (UInt32Value)6U };
          Cell cell8 = new Cell(){ CellReference = "I1", StyleIndex = (UInt32Value)6U };
          Cell cell9 = new Cell(){ CellReference = "J1", StyleIndex = (UInt32Value)6U };
          Cell cell10 = new Cell(){ CellReference = "K1", StyleIndex = (UInt32Value)6U };
          Cell cell11 = new Cell(){ CellReference = "L1", StyleIndex = (UInt32Value)6U };
          Cell cell12 = new Cell(){ CellReference = "M1", StyleIndex = (UInt32Value)6U };
          Cell cell13 = new Cell(){ CellReference = "N1", StyleIndex = (UInt32Value)6U };

          // Cells must follow column order inside a row, B1 through N1 here. Out-of-order cell
          // references inside one row make the file unreadable.
          row1.Append(cell1);
          row1.Append(cell2);
          row1.Append(cell3);
          row1.Append(cell4);
          row1.Append(cell5);
          row1.Append(cell6);
          row1.Append(cell7);
          row1.Append(cell8);
          row1.Append(cell9);
          row1.Append(cell10);
          row1.Append(cell11);
          row1.Append(cell12);
          row1.Append(cell13);

          Row row2 = new Row(){ RowIndex = (UInt32Value)2U, Spans = new ListValue<StringValue>() { InnerText = "1:20" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };

          // A2 is the only cell in row 2 with content. With SharedString as its data type, the
          // value "9" is read as an index into the shared string table, not as the number 9.
          Cell cell14 = new Cell(){ CellReference = "A2", StyleIndex = (UInt32Value)13U, DataType = CellValues.SharedString };
          CellValue cellValue1 = new CellValue();
          // Changing this index changes which shared string appears in the merged A2:P2 block. The
          // index must stay below the number of entries in the shared string table.
          cellValue1.Text = "9";

          cell14.Append(cellValue1);
          // B2 through P2 carry no value but repeat style 13. Inside the merged A2:P2 region only
          // A2's content is shown, while these cells give the rest of the region the same
          // formatting.
          Cell cell15 = new Cell(){ CellReference = "B2", StyleIndex = (UInt32Value)13U };
          Cell cell16 = new Cell(){ CellReference = "C2", StyleIndex = (UInt32Value)13U };
          Cell cell17 = new Cell(){ CellReference = "D2", StyleIndex = (UInt32Value)13U };
          Cell cell18 = new Cell(){ CellReference = "E2", StyleIndex = (UInt32Value)13U };
          Cell cell19 = new Cell(){ CellReference = "F2", StyleIndex = (UInt32Value)13U };
          Cell cell20 = new Cell(){ CellReference = "G2", StyleIndex = (UInt32Value)13U };
          Cell cell21 = new Cell(){ CellReference = "H2", StyleIndex = (UInt32Value)13U };
          Cell cell22 = new Cell(){ CellReference = "I2", StyleIndex = (UInt32Value)13U };
          Cell cell23 = new Cell(){ CellReference = "J2", StyleIndex = (UInt32Value)13U };
          Cell cell24 = new Cell(){ CellReference = "K2", StyleIndex = (UInt32Value)13U };
          Cell cell25 = new Cell(){ CellReference = "L2", StyleIndex = (UInt32Value)13U };
          Cell cell26 = new Cell(){ CellReference = "M2", StyleIndex = (UInt32Value)13U };
          Cell cell27 = new Cell(){ CellReference = "N2", StyleIndex = (UInt32Value)13U };
          Cell cell28 = new Cell(){ CellReference = "O2", StyleIndex = (UInt32Value)13U };
          Cell cell29 = new Cell(){ CellReference = "P2", StyleIndex = (UInt32Value)13U };
          // Q2 to T2 lie just outside the A2:P2 merge and use style 10. T2 is the cell that pushes
          // the declared dimension out to column T.
          Cell cell30 = new Cell(){ CellReference = "Q2", StyleIndex = (UInt32Value)10U };
          Cell cell31 = new Cell(){ CellReference = "R2", StyleIndex = (UInt32Value)10U };
          Cell cell32 = new Cell(){ CellReference = "S2", StyleIndex = (UInt32Value)10U };
          Cell cell33 = new Cell(){ CellReference = "T2", StyleIndex = (UInt32Value)10U };

          // Appends A2 through T2 in column order.
          row2.Append(cell14);
          row2.Append(cell15);
          row2.Append(cell16);
          row2.Append(cell17);
          row2.Append(cell18);
          row2.Append(cell19);
          row2.Append(cell20);
          row2.Append(cell21);
          row2.Append(cell22);
          row2.Append(cell23);
          row2.Append(cell24);
          row2.Append(cell25);
          row2.Append(cell26);
          row2.Append(cell27);
          row2.Append(cell28);
          row2.Append(cell29);
          row2.Append(cell30);
          row2.Append(cell31);
          row2.Append(cell32);
          row2.Append(cell33);

          Row row3 = new Row(){ RowIndex = (UInt32Value)3U, Spans = new ListValue<StringValue>() { InnerText = "1:20" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
          // Row 3 is a band of empty styled cells from B to Q. Nothing in this method writes a
          // value into it.
          Cell cell34 = new Cell(){ CellReference = "B3", StyleIndex = (UInt32Value)2U };
          Cell cell35 = new Cell(){ CellReference = "C3", StyleIndex = (UInt32Value)2U };
          Cell cell36 = new Cell(){ CellReference = "D3", StyleIndex = (UInt32Value)2U };
          Cell cell37 = new Cell(){ CellReference = "E3", StyleIndex = (UInt32Value)2U };
          Cell cell38 = new Cell(){ CellReference = "F3", StyleIndex = (UInt32Value)2U };
          Cell cell39 = new Cell(){ CellReference = "G3", StyleIndex = (UInt32Value)2U };
          Cell cell40 = new Cell(){ CellReference = "H3", StyleIndex = (UInt32Value)2U };
          Cell cell41 = new Cell(){ CellReference = "I3", StyleIndex = (UInt32Value)2U };
          Cell cell42 = new Cell(){ CellReference = "J3", StyleIndex = (UInt32Value)2U };
          Cell cell43 = new Cell(){ CellReference = "K3", StyleIndex = (UInt32Value)2U };
          Cell cell44 = new Cell(){ CellReference = "L3", StyleIndex = (UInt32Value)2U };
          // M3 and N3 take style 3 instead of the style 2 used across the rest of row 3, matching
          // the columns M–N that already have their own column style.
          Cell cell45 = new Cell(){ CellReference = "M3", StyleIndex = (UInt32Value)3U };
          Cell cell46 = new Cell(){ CellReference = "N3", StyleIndex = (UInt32Value)3U };
          Cell cell47 = new Cell(){ CellReference = "O3", StyleIndex = (UInt32Value)2U };
          Cell cell48 = new Cell(){ CellReference = "P3", StyleIndex = (UInt32Value)2U };
          Cell cell49 = new Cell(){ CellReference = "Q3", StyleIndex = (UInt32Value)2U };

          row3.Append(cell34);
          row3.Append(cell35);
          row3.Append(cell36);
          row3.Append(cell37);
          row3.Append(cell38);
          row3.Append(cell39);
          row3.Append(cell40);
          row3.Append(cell41);
          row3.Append(cell42);
          row3.Append(cell43);
          row3.Append(cell44);
          row3.Append(cell45);
          row3.Append(cell46);
          row3.Append(cell47);
          row3.Append(cell48);
          row3.Append(cell49);

          Row row4 = new Row(){ RowIndex = (UInt32Value)4U, Spans = new ListValue<StringValue>() { InnerText = "1:20" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };

          // B4 starts the merged block B4:H4 and shows shared string 10. Cells C4–H4 only repeat
          // style 11 so the whole merged area looks uniform.
          Cell cell50 = new Cell(){ CellReference = "B4", StyleIndex = (UInt32Value)11U, DataType = CellValues.SharedString };
          CellValue cellValue2 = new CellValue();
          cellValue2.Text = "10";

          cell50.Append(cellValue2);
          Cell cell51 = new Cell(){ CellReference = "C4", StyleIndex = (UInt32Value)11U };
          Cell cell52 = new Cell(){ CellReference = "D4", StyleIndex = (UInt32Value)11U };
          Cell cell53 = new Cell(){ CellReference = "E4", StyleIndex = (UInt32Value)11U };
          Cell cell54 = new Cell(){ CellReference = "F4", StyleIndex = (UInt32Value)11U };
          Cell cell55 = new Cell(){ CellReference = "G4", StyleIndex = (UInt32Value)11U };
          Cell cell56 = new Cell(){ CellReference = "H4", StyleIndex = (UInt32Value)11U };
          // I4 starts the second merged block, I4:O4, and shows shared string 20. It switches to
          // style 12, which J4–O4 repeat.
          Cell cell57 = new Cell(){ CellReference = "I4", StyleIndex = (UInt32Value)12U, DataType = CellValues.SharedString };
          CellValue cellValue3 = new CellValue();
          cellValue3.Text = "20";

          cell57.Append(cellValue3);
          Cell cell58 = new Cell(){ CellReference = "J4", StyleIndex = (UInt32Value)12U };
          Cell cell59 = new Cell(){ CellReference = "K4", StyleIndex = (UInt32Value)12U };
          Cell cell60 = new Cell(){ CellReference = "L4", StyleIndex = (UInt32Value)12U };
          Cell cell61 = new Cell(){ CellReference = "M4", StyleIndex = (UInt32Value)12U };
          Cell cell62 = new Cell(){ CellReference = "N4", StyleIndex = (UInt32Value)12U };
          Cell cell63 = new Cell(){ CellReference = "O4", StyleIndex = (UInt32Value)12U };
          // P4 sits right after the I4:O4 merge and has its own style 9. It is not part of any
          // merge.
          Cell cell64 = new Cell(){ CellReference = "P4", StyleIndex = (UInt32Value)9U };

          row4.Append(cell50);
          row4.Append(cell51);
          row4.Append(cell52);
          row4.Append(cell53);
          row4.Append(cell54);
          row4.Append(cell55);
          row4.Append(cell56);
          row4.Append(cell57);
          row4.Append(cell58);
          row4.Append(cell59);
          row4.Append(cell60);
          row4.Append(cell61);
          row4.Append(cell62);
          row4.Append(cell63);
          row4.Append(cell64);

          Row row5 = new Row(){ RowIndex = (UInt32Value)5U, Spans = new ListValue<StringValue>() { InnerText = "1:20" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };

          // Row 5 repeats the two-block layout of row 4. B5:H5 shows shared string 11 in style 11,
          // and I5:O5 shows shared string 18 in style 12.
          Cell cell65 = new Cell(){ CellReference = "B5", StyleIndex = (UInt32Value)11U, DataType = CellValues.SharedString };
          CellValue cellValue4 = new CellValue();
          cellValue4.Text = "11";

          cell65.Append(cellValue4);
          Cell cell66 = new Cell(){ CellReference = "C5", StyleIndex = (UInt32Value)11U };
          Cell cell67 = new Cell(){ CellReference = "D5", StyleIndex = (UInt32Value)11U };
          Cell cell68 = new Cell(){ CellReference = "E5", StyleIndex = (UInt32Value)11U };
          Cell cell69 = new Cell(){ CellReference = "F5", StyleIndex = (UInt32Value)11U };
          Cell cell70 = new Cell(){ CellReference = "G5", StyleIndex = (UInt32Value)11U };
          Cell cell71 = new Cell(){ CellReference = "H5", StyleIndex = (UInt32Value)11U };
          Cell cell72 = new Cell(){ CellReference = "I5", StyleIndex = (UInt32Value)12U, DataType = CellValues.SharedString };
          CellValue cellValue5 = new CellValue();
          cellValue5.Text = "18";

          cell72.Append(cellValue5);
          Cell cell73 = new Cell(){ CellReference = "J5", StyleIndex = (UInt32Value)12U };
          Cell cell74 = new Cell(){ CellReference = "K5", StyleIndex = (UInt32Value)12U };
          Cell cell75 = new Cell(){ CellReference = "L5", StyleIndex = (UInt32Value)12U };
          Cell cell76 = new Cell(){ CellReference = "M5", StyleIndex = (UInt32Value)12U };
          Cell cell77 = new Cell(){ CellReference = "N5", StyleIndex = (UInt32Value)12U };
          Cell cell78 = new Cell(){ CellReference = "O5", StyleIndex = (UInt32Value)12U };
          // P5 mirrors P4 but uses style 8 instead of 9, so the cell closing the two header rows
          // differs between row 4 and row 5.
          Cell cell79 = new Cell(){ CellReference = "P5", StyleIndex = (UInt32Value)8U };

          row5.Append(cell65);
          row5.Append(cell66);
          row5.Append(cell67);
          row5.Append(cell68);
          row5.Append(cell69);
          row5.Append(cell70);
          row5.Append(cell71);
          row5.Append(cell72);
          row5.Append(cell73);
          row5.Append(cell74);
          row5.Append(cell75);
          row5.Append(cell76);
          row5.Append(cell77);
          row5.Append(cell78);
          row5.Append(cell79);

          // Row 6 has no cells. It is emitted only so that its height stays fixed at 15 like its
          // neighbours.
          Row row6 = new Row(){ RowIndex = (UInt32Value)6U, Spans = new ListValue<StringValue>() { InnerText = "1:20" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };

          Row row7 = new Row(){ RowIndex = (UInt32Value)7U, Spans = new ListValue<StringValue>() { InnerText = "1:20" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
          // Rows 7 through 12 each hold blank cells B to N in style 6, the same pattern as row 1.
          Cell cell80 = new Cell(){ CellReference = "B7", StyleIndex = (UInt32Value)6U };
          Cell cell81 = new Cell(){ CellReference = "C7", StyleIndex = (UInt32Value)6U };
          Cell cell82 = new Cell(){ CellReference = "D7", StyleIndex = (UInt32Value)6U };
          Cell cell83 = new Cell(){ CellReference = "E7", StyleIndex = (UInt32Value)6U };
          Cell cell84 = new Cell(){ CellReference = "F7", StyleIndex = (UInt32Value)6U };
          Cell cell85 = new Cell(){ CellReference = "G7", StyleIndex = (UInt32Value)6U };
          Cell cell86 = new Cell(){ CellReference = "H7", StyleIndex = (UInt32Value)6U };
          Cell cell87 = new Cell(){ CellReference = "I7", StyleIndex = (UInt32Value)6U };
          Cell cell88 = new Cell(){ CellReference = "J7", StyleIndex = (UInt32Value)6U };
          Cell cell89 = new Cell(){ CellReference = "K7", StyleIndex = (UInt32Value)6U };
          Cell cell90 = new Cell(){ CellReference = "L7", StyleIndex = (UInt32Value)6U };
          Cell cell91 = new Cell(){ CellReference = "M7", StyleIndex = (UInt32Value)6U };
          Cell cell92 = new Cell(){ CellReference = "N7", StyleIndex = (UInt32Value)6U };

          row7.Append(cell80);
          row7.Append(cell81);
          row7.Append(cell82);
          row7.Append(cell83);
          row7.Append(cell84);
          row7.Append(cell85);
          row7.Append(cell86);
          row7.Append(cell87);
          row7.Append(cell88);
          row7.Append(cell89);
          row7.Append(cell90);
          row7.Append(cell91);
          row7.Append(cell92);

          Row row8 = new Row(){ RowIndex = (UInt32Value)8U, Spans = new ListValue<StringValue>() { InnerText = "1:20" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
          Cell cell93 = new Cell(){ CellReference = "B8", StyleIndex = (UInt32Value)6U };
          Cell cell94 = new Cell(){ CellReference = "C8", StyleIndex = (UInt32Value)6U };
          Cell cell95 = new Cell(){ CellReference = "D8", StyleIndex = (UInt32Value)6U };
          Cell cell96 = new Cell(){ CellReference = "E8", StyleIndex = (UInt32Value)6U };
          Cell cell97 = new Cell(){ CellReference = "F8", StyleIndex = (UInt32Value)6U };
          Cell cell98 = new Cell(){ CellReference = "G8", StyleIndex = (UInt32Value)6U };
          Cell cell99 = new Cell(){ CellReference = "H8", StyleIndex = (UInt32Value)6U };
          Cell cell100 = new Cell(){ CellReference = "I8", StyleIndex = (UInt32Value)6U };
          Cell cell101 = new Cell(){ CellReference = "J8", StyleIndex = (UInt32Value)6U };
          Cell cell102 = new Cell(){ CellReference = "K8", StyleIndex = (UInt32Value)6U };
          Cell cell103 = new Cell(){ CellReference = "L8", StyleIndex = (UInt32Value)6U };
          Cell cell104 = new Cell(){ CellReference = "M8", StyleIndex = (UInt32Value)6U };
          Cell cell105 = new Cell(){ CellReference = "N8", StyleIndex = (UInt32Value)6U };

          row8.Append(cell93);
          row8.Append(cell94);
          row8.Append(cell95);
          row8.Append(cell96);
          row8.Append(cell97);
          row8.Append(cell98);
          row8.Append(cell99);
          row8.Append(cell100);
          row8.Append(cell101);
          row8.Append(cell102);
          row8.Append(cell103);
          row8.Append(cell104);
          row8.Append(cell105);

          Row row9 = new Row(){ RowIndex = (UInt32Value)9U, Spans = new ListValue<StringValue>() { InnerText = "1:20" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
          Cell cell106 = new Cell(){ CellReference = "B9", StyleIndex = (UInt32Value)6U };
          Cell cell107 = new Cell(){ CellReference = "C9", StyleIndex = (UInt32Value)6U };
          Cell cell108 = new Cell(){ CellReference = "D9", StyleIndex = (UInt32Value)6U };
          Cell cell109 = new Cell(){ CellReference = "E9", StyleIndex = (UInt32Value)6U };
          Cell cell110 = new Cell(){ CellReference = "F9", StyleIndex = (UInt32Value)6U };
          Cell cell111 = new Cell(){ CellReference = "G9", StyleIndex = (UInt32Value)6U };
          Cell cell112 = new Cell(){ CellReference = "H9", StyleIndex = (UInt32Value)6U };
          Cell cell113 = new Cell(){ CellReference = "I9", StyleIndex = (UInt32Value)6U };
          Cell cell114 = new Cell(){ CellReference = "J9", StyleIndex = (UInt32Value)6U };
          Cell cell115 = new Cell(){ CellReference = "K9", StyleIndex = (UInt32Value)6U };
          Cell cell116 = new Cell(){ CellReference = "L9", StyleIndex = (UInt32Value)6U };
          Cell cell117 = new Cell(){ CellReference = "M9", StyleIndex = (UInt32Value)6U };
          Cell cell118 = new Cell(){ CellReference = "N9", StyleIndex = (UInt32Value)6U };

          row9.Append(cell106);
          row9.Append(cell107);
          row9.Append(cell108);
          row9.Append(cell109);
          row9.Append(cell110);
          row9.Append(cell111);
          row9.Append(cell112);
          row9.Append(cell113);
          row9.Append(cell114);
          row9.Append(cell115);
          row9.Append(cell116);
          row9.Append(cell117);
          row9.Append(cell118);

          Row row10 = new Row(){ RowIndex = (UInt32Value)10U, Spans = new ListValue<StringValue>() { InnerText = "1:20" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
          Cell cell119 = new Cell(){ CellReference = "B10", StyleIndex = (UInt32Value)6U };
          Cell cell120 = new Cell(){ CellReference = "C10", StyleIndex = (UInt32Value)6U };
          Cell cell121 = new Cell(){ CellReference = "D10", StyleIndex = (UInt32Value)6U };
          Cell cell122 = new Cell(){ CellReference = "E10", StyleIndex = (UInt32Value)6U };
          Cell cell123 = new Cell(){ CellReference = "F10", StyleIndex = (UInt32Value)6U };
          Cell cell124 = new Cell(){ CellReference = "G10", StyleIndex = (UInt32Value)6U };
          Cell cell125 = new Cell(){ CellReference = "H10", StyleIndex = (UInt32Value)6U };
          Cell cell126 = new Cell(){ CellReference = "I10", StyleIndex = (UInt32Value)6U };
          Cell cell127 = new Cell(){ CellReference = "J10", StyleIndex = (UInt32Value)6U };
          Cell cell128 = new Cell(){ CellReference = "K10", StyleIndex = (UInt32Value)6U };
          Cell cell129 = new Cell(){ CellReference = "L10", StyleIndex = (UInt32Value)6U };
          Cell cell130 = new Cell(){ CellReference = "M10", StyleIndex = (UInt32Value)6U };
          Cell cell131 = new Cell(){ CellReference = "N10", StyleIndex = (UInt32Value)6U };

          row10.Append(cell119);
          row10.Append(cell120);
          row10.Append(cell121);
          row10.Append(cell122);
          row10.Append(cell123);
          row10.Append(cell124);
          row10.Append(cell125);
          row10.Append(cell126);
          row10.Append(cell127);
          row10.Append(cell128);
          row10.Append(cell129);
          row10.Append(cell130);
          row10.Append(cell131);

          Row row11 = new Row(){ RowIndex = (UInt32Value)11U, Spans = new ListValue<StringValue>() { InnerText = "1:20" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
          Cell cell132 = new Cell(){ CellReference = "B11", StyleIndex = (UInt32Value)6U };
          Cell cell133 = new Cell(){ CellReference = "C11", StyleIndex = (UInt32Value)6U };
          Cell cell134 = new Cell(){ CellReference = "D11", StyleIndex = (UInt32Value)6U };
          Cell cell135 = new Cell(){ CellReference = "E11", StyleIndex = (UInt32Value)6U };
          Cell cell136 = new Cell(){ CellReference = "F11", StyleIndex = (UInt32Value)6U };
          Cell cell137 = new Cell(){ CellReference = "G11", StyleIndex = (UInt32Value)6U };
          Cell cell138 = new Cell(){ CellReference = "H11", StyleIndex = (UInt32Value)6U };
          Cell cell139 = new Cell(){ CellReference = "I11", StyleIndex = (UInt32Value)6U };
          Cell cell140 = new Cell(){ CellReference = "J11", StyleIndex = (UInt32Value)6U };
          Cell cell141 = new Cell(){ CellReference = "K11", StyleIndex = (UInt32Value)6U };
          Cell cell142 = new Cell(){ CellReference = "L11", StyleIndex = (UInt32Value)6U };
          Cell cell143 = new Cell(){ CellReference = "M11", StyleIndex = (UInt32Value)6U };
          Cell cell144 = new Cell(){ CellReference = "N11", StyleIndex = (UInt32Value)6U };

          row11.Append(cell132);
          row11.Append(cell133);
          row11.Append(cell134);
          row11.Append(cell135);
          row11.Append(cell136);
          row11.Append(cell137);
          row11.Append(cell138);
          row11.Append(cell139);
          row11.Append(cell140);
          row11.Append(cell141);
          row11.Append(cell142);
          row11.Append(cell143);
          row11.Append(cell144);

          Row row12 = new Row(){ RowIndex = (UInt32Value)12U, Spans = new ListValue<StringValue>() { InnerText = "1:20" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
          Cell cell145 = new Cell(){ CellReference = "B12", StyleIndex = (UInt32Value)6U };
          Cell cell146 = new Cell(){ CellReference = "C12", StyleIndex = (UInt32Value)6U };
          Cell cell147 = new Cell(){ CellReference = "D12", StyleIndex = (UInt32Value)6U };
          Cell cell148 = new Cell(){ CellReference = "E12", StyleIndex = (UInt32Value)6U };
          Cell cell149 = new Cell(){ CellReference = "F12", StyleIndex = (UInt32Value)6U };
          Cell cell150 = new Cell(){ CellReference = "G12", StyleIndex = (UInt32Value)6U };
          Cell cell151 = new Cell(){ CellReference = "H12", StyleIndex = (UInt32Value)6U };
          Cell cell152 = new Cell(){ CellReference = "I12", StyleIndex = (UInt32Value)6U };
          Cell cell153 = new Cell(){ CellReference = "J12", StyleIndex = (UInt32Value)6U };
          Cell cell154 = new Cell(){ CellReference = "K12", StyleIndex = (UInt32Value)6U };
          Cell cell155 = new Cell(){ CellReference = "L12", StyleIndex = (UInt32Value)6U };
          Cell cell156 = new Cell(){ CellReference = "M12", StyleIndex = (UInt32Value)6U };
          Cell cell157 = new Cell(){ CellReference = "N12", StyleIndex = (UInt32Value)6U };

          row12.Append(cell145);
          row12.Append(cell146);
          row12.Append(cell147);
          row12.Append(cell148);
          row12.Append(cell149);
          row12.Append(cell150);
          row12.Append(cell151);
          row12.Append(cell152);
          row12.Append(cell153);
          row12.Append(cell154);
          row12.Append(cell155);
          row12.Append(cell156);
          row12.Append(cell157);

          // Rows 13–16 have no cells. Like row 6, they exist only to pin the row height.
          Row row13 = new Row(){ RowIndex = (UInt32Value)13U, Spans = new ListValue<StringValue>() { InnerText = "1:20" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };

          Row row14 = new Row(){ RowIndex = (UInt32Value)14U, Spans = new ListValue<StringValue>() { InnerText = "1:20" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };

          Row row15 = new Row(){ RowIndex = (UInt32Value)15U, Spans = new ListValue<StringValue>() { InnerText = "1:20" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };

          Row row16 = new Row(){ RowIndex = (UInt32Value)16U, Spans = new ListValue<StringValue>() { InnerText = "1:20" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };

          // From row 17 on, the span hint narrows to column 11 (K). Of rows 17–26, only row 23
          // actually holds a cell, and that cell is in column K, consistent with the hint.
          Row row17 = new Row(){ RowIndex = (UInt32Value)17U, Spans = new ListValue<StringValue>() { InnerText = "11:11" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
          Row row18 = new Row(){ RowIndex = (UInt32Value)18U, Spans = new ListValue<StringValue>() { InnerText = "11:11" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
          Row row19 = new Row(){ RowIndex = (UInt32Value)19U, Spans = new ListValue<StringValue>() { InnerText = "11:11" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
          Row row20 = new Row(){ RowIndex = (UInt32Value)20U, Spans = new ListValue<StringValue>() { InnerText = "11:11" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
          Row row21 = new Row(){ RowIndex = (UInt32Value)21U, Spans = new ListValue<StringValue>() { InnerText = "11:11" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
          Row row22 = new Row(){ RowIndex = (UInt32Value)22U, Spans = new ListValue<StringValue>() { InnerText = "11:11" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
          Row row23 = new Row(){ RowIndex = (UInt32Value)23U, Spans = new ListValue<StringValue>() { InnerText = "11:11" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
          // K23 is a lone blank cell carrying style 6. It is the only cell below row 12.
          Cell cell158 = new Cell(){ CellReference = "K23", StyleIndex = (UInt32Value)6U };

          row23.Append(cell158);

          Row row24 = new Row(){ RowIndex = (UInt32Value)24U, Spans = new ListValue<StringValue>() { InnerText = "11:11" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
          Row row25 = new Row(){ RowIndex = (UInt32Value)25U, Spans = new ListValue<StringValue>() { InnerText = "11:11" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };

          Row row26 = new Row(){ RowIndex = (UInt32Value)26U, Spans = new ListValue<StringValue>() { InnerText = "11:11" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };

          // Rows are appended in strictly ascending RowIndex order, 1 to 26. The SheetData
          // sequence must match the row numbers, and every RowIndex may appear only once.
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
          sheetData1.Append(row15);
          sheetData1.Append(row16);
          sheetData1.Append(row17);
          sheetData1.Append(row18);
          sheetData1.Append(row19);
          sheetData1.Append(row20);
          sheetData1.Append(row21);
          sheetData1.Append(row22);
          sheetData1.Append(row23);
          sheetData1.Append(row24);
          sheetData1.Append(row25);
          sheetData1.Append(row26);
          // Count states how many MergeCell children follow and agrees with the five appended
          // below. Adding or removing a merge without updating Count leaves the element
          // inconsistent.
          MergeCells mergeCells1 = new MergeCells(){ Count = (UInt32Value)5U };
          // Each merged range shows only the value of its top-left cell. That is why the labels
          // sit in B4, I4, B5, I5 and A2, while the other covered cells stay empty.
          MergeCell mergeCell1 = new MergeCell(){ Reference = "B4:H4" };
          MergeCell mergeCell2 = new MergeCell(){ Reference = "I4:O4" };
          MergeCell mergeCell3 = new MergeCell(){ Reference = "B5:H5" };
          MergeCell mergeCell4 = new MergeCell(){ Reference = "I5:O5" };
          // A2:P2 spans 16 columns (A=1 through P=16) in one row. It is listed last, but the order
          // of MergeCell elements carries no meaning.
          MergeCell mergeCell5 = new MergeCell(){ Reference = "A2:P2" };

          mergeCells1.Append(mergeCell1);
          mergeCells1.Append(mergeCell2);
          mergeCells1.Append(mergeCell3);
          mergeCells1.Append(mergeCell4);
          mergeCells1.Append(mergeCell5);
          // Margins are in inches. Header and footer sit 0.3 inch from the paper edge, inside the
          // 0.75-inch top and bottom margins.
          PageMargins pageMargins1 = new PageMargins(){ Left = 0.7D, Right = 0.7D, Top = 0.75D, Bottom = 0.75D, Header = 0.3D, Footer = 0.3D };
          // Scale 48 applies only if fit-to-page is switched off, because FitToPage in the sheet
          // properties makes FitToWidth/FitToHeight govern the print size. FitToHeight 0 leaves
          // the page count down the sheet unlimited. Id rId1 must name a relationship that exists
          // on this worksheet part.
          PageSetup pageSetup1 = new PageSetup(){ PaperSize = (UInt32Value)9U, Scale = (UInt32Value)48U, FitToHeight = (UInt32Value)0U, Orientation = OrientationValues.Landscape, HorizontalDpi = (UInt32Value)300U, VerticalDpi = (UInt32Value)300U, Id = "rId1" };
          // Anchors the sheet's drawing layer through relationship rId2. That id must resolve to a
          // drawing part related to this worksheet part, or the reference is broken.
          Drawing drawing1 = new Drawing(){ Id = "rId2" };

          // The worksheet's children are appended in the sequence the schema requires: sheetPr,
          // dimension, sheetViews, sheetFormatPr, cols, sheetData, mergeCells, pageMargins,
          // pageSetup, drawing. Swapping any two of them produces a file that spreadsheet
          // applications report as corrupt.
          worksheet1.Append(sheetProperties1);
          worksheet1.Append(sheetDimension1);
          worksheet1.Append(sheetViews1);
          worksheet1.Append(sheetFormatProperties1);
          worksheet1.Append(columns1);
          worksheet1.Append(sheetData1);
          worksheet1.Append(mergeCells1);
          worksheet1.Append(pageMargins1);
          worksheet1.Append(pageSetup1);
          worksheet1.Append(drawing1);

          // Assigning the finished tree makes it the part's root element. It is written to the
          // package when the part or document is saved, and it replaces any worksheet the part
          // held before.
          worksheetPart3.Worksheet = worksheet1;
        }

    }
}
