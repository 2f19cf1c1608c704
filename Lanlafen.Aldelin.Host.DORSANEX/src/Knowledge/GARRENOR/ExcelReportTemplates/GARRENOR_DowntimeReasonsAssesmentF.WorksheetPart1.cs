/*
 * Builds one fixed worksheet of the report in memory with the Open XML SDK and installs it as the
 * root element of the given worksheet part. The sheet has nine rows over columns B to V. Rows 2, 4
 * and 5 hold merged title and text lines. Rows 7 and 8 form a two-row header whose labels are all
 * shared-string indexes. Row 9 is formatted but holds no values. Every StyleIndex, every
 * shared-string index, the phonetic FontId and the page-setup relationship id point into other
 * parts of the same package, so those parts must hold matching entries for the sheet to resolve.
 * Nothing here reads report data, and each call builds an identical tree.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.GARRENOR.ExcelReportTemplates;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

public partial class GARRENOR_DowntimeReasonsAssesmentF : BaseExcelReportGenerator
{
    #region Private methods

    // Generates content of worksheetPart1.
    private void GenerateWorksheetPart1Content(WorksheetPart worksheetPart1)
    {
        // The Ignorable list names prefixes a reader may skip if it does not understand them. Each
        // prefix in that list must also be declared on this element, which the declarations below
        // do for x14ac, xr, xr2 and xr3. Dropping one of those declarations while leaving it in
        // the list produces markup that does not resolve.
        Worksheet worksheet1 = new Worksheet() { MCAttributes = new MarkupCompatibilityAttributes() { Ignorable = "x14ac xr xr2 xr3" } };
        // "r" is the relationships namespace used by the Id attribute of PageSetup further down,
        // and "mc" is the namespace of the Ignorable attribute itself, so neither can be removed.
        worksheet1.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
        worksheet1.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
        // x14ac is the namespace of the DyDescent attribute set on the sheet format properties and
        // on every row below, so it must stay declared as long as those attributes are written.
        worksheet1.AddNamespaceDeclaration("x14ac", "http://schemas.microsoft.com/office/spreadsheetml/2009/9/ac");
        worksheet1.AddNamespaceDeclaration("xr", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision");
        worksheet1.AddNamespaceDeclaration("xr2", "http://schemas.microsoft.com/office/spreadsheetml/2015/revision2");
        worksheet1.AddNamespaceDeclaration("xr3", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3");
        // The uid is written in the xr namespace declared above, so xr must stay declared and
        // listed as ignorable while this attribute remains. The value is a fixed literal, so every
        // generated sheet carries the same one.
        worksheet1.SetAttribute(new DocumentFormat.OpenXml.OpenXmlAttribute("xr", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision", "{BA2C399C-6D3B-49E3-9BA8-12588E03D86F}"));
        // The dimension B1:V9 records the used range: rows 1 to 9 and columns B (2) to V (22).
        // That matches the nine rows below and the widest rows, 7 to 9. Keep this reference in
        // step if rows or columns are added.
        SheetDimension sheetDimension1 = new SheetDimension() { Reference = "B1:V9" };

        // The sheet has a single SheetView, which is appended to this collection next.
        SheetViews sheetViews1 = new SheetViews();

        // TabSelected marks this sheet as the selected tab when the workbook opens. WorkbookViewId
        // 0 ties the view to the first workbook view declared in the workbook part.
        SheetView sheetView1 = new SheetView() { TabSelected = true, ZoomScaleNormal = (UInt32Value)100U, WorkbookViewId = (UInt32Value)0U };

        sheetViews1.Append(sheetView1);
        // Rows that set no height of their own fall back to DefaultRowHeight, 15 points, which
        // here applies to rows 1 and 9.
        SheetFormatProperties sheetFormatProperties1 = new SheetFormatProperties() { DefaultRowHeight = 15D, DyDescent = 0.25D };

        // Each Column entry covers the inclusive 1-based column range Min..Max, and the entries
        // below are ascending and do not overlap. Width is in character units, and CustomWidth
        // keeps these widths instead of the defaults.
        Columns columns1 = new Columns();
        // Column A gets a narrow width of about 1.7 characters, and no cell in any row uses it, so
        // it acts as a left gutter before the content that starts in B.
        Column column1 = new Column() { Min = (UInt32Value)1U, Max = (UInt32Value)1U, Width = 1.7109375D, CustomWidth = true };
        Column column2 = new Column() { Min = (UInt32Value)2U, Max = (UInt32Value)2U, Width = 37.42578125D, CustomWidth = true };
        Column column3 = new Column() { Min = (UInt32Value)3U, Max = (UInt32Value)3U, Width = 38.5703125D, CustomWidth = true };
        Column column4 = new Column() { Min = (UInt32Value)4U, Max = (UInt32Value)4U, Width = 17.140625D, CustomWidth = true };
        // One entry sizes fourteen columns at once: Min 5 to Max 18 is E through R, each 15.71
        // wide. To give any of those columns its own width, split this range first.
        Column column5 = new Column() { Min = (UInt32Value)5U, Max = (UInt32Value)18U, Width = 15.7109375D, CustomWidth = true };
        // Columns 19 and 20 (S and T) are the widest after B and C, and the next entry sets U and
        // V (21 to 22) to 16.43.
        Column column6 = new Column() { Min = (UInt32Value)19U, Max = (UInt32Value)20U, Width = 30.7109375D, CustomWidth = true };
        Column column7 = new Column() { Min = (UInt32Value)21U, Max = (UInt32Value)22U, Width = 16.42578125D, CustomWidth = true };

        // Appending the ranges from A to V keeps them ascending. Columns past V have no entry and
        // keep the default width.
        columns1.Append(column1);
        columns1.Append(column2);
        columns1.Append(column3);
        columns1.Append(column4);
        columns1.Append(column5);
        columns1.Append(column6);
        columns1.Append(column7);

        // SheetData holds the rows. Rows must appear in ascending RowIndex and cells within a row
        // in ascending column order, and the sequence below keeps both.
        SheetData sheetData1 = new SheetData();

        // Row 1 has no cells and exists only to carry a row style: StyleIndex 2 with CustomFormat
        // true applies that format to the row's empty cells. Spans "2:22" hints that cells occupy
        // columns 2 (B) to 22 (V), the same span every row here declares.
        Row row1 = new Row() { RowIndex = (UInt32Value)1U, Spans = new ListValue<StringValue>() { InnerText = "2:22" }, StyleIndex = (UInt32Value)2U, CustomFormat = true, DyDescent = 0.25D };

        Row row2 = new Row() { RowIndex = (UInt32Value)2U, Spans = new ListValue<StringValue>() { InnerText = "2:22" }, StyleIndex = (UInt32Value)2U, CustomFormat = true, Height = 21D, DyDescent = 0.25D };

        // DataType SharedString makes the CellValue an index into the workbook's shared string
        // table rather than literal text, so "0" shows the first entry. Indexes 0 through 24 are
        // all used in this sheet, so that table needs at least 25 entries.
        Cell cell1 = new Cell() { CellReference = "B2", StyleIndex = (UInt32Value)28U, DataType = CellValues.SharedString };
        CellValue cellValue1 = new CellValue();
        cellValue1.Text = "0";

        cell1.Append(cellValue1);
        // C2 through R2 carry no value but share style 28 with B2. They lie inside the merge B2:R2
        // declared further down, and giving them the same style carries the format across the
        // whole merged area rather than only its first cell.
        Cell cell2 = new Cell() { CellReference = "C2", StyleIndex = (UInt32Value)28U };
        Cell cell3 = new Cell() { CellReference = "D2", StyleIndex = (UInt32Value)28U };
        Cell cell4 = new Cell() { CellReference = "E2", StyleIndex = (UInt32Value)28U };
        Cell cell5 = new Cell() { CellReference = "F2", StyleIndex = (UInt32Value)28U };
        Cell cell6 = new Cell() { CellReference = "G2", StyleIndex = (UInt32Value)28U };
        Cell cell7 = new Cell() { CellReference = "H2", StyleIndex = (UInt32Value)28U };
        Cell cell8 = new Cell() { CellReference = "I2", StyleIndex = (UInt32Value)28U };
        Cell cell9 = new Cell() { CellReference = "J2", StyleIndex = (UInt32Value)28U };
        Cell cell10 = new Cell() { CellReference = "K2", StyleIndex = (UInt32Value)28U };
        Cell cell11 = new Cell() { CellReference = "L2", StyleIndex = (UInt32Value)28U };
        Cell cell12 = new Cell() { CellReference = "M2", StyleIndex = (UInt32Value)28U };
        Cell cell13 = new Cell() { CellReference = "N2", StyleIndex = (UInt32Value)28U };
        Cell cell14 = new Cell() { CellReference = "O2", StyleIndex = (UInt32Value)28U };
        Cell cell15 = new Cell() { CellReference = "P2", StyleIndex = (UInt32Value)28U };
        Cell cell16 = new Cell() { CellReference = "Q2", StyleIndex = (UInt32Value)28U };
        Cell cell17 = new Cell() { CellReference = "R2", StyleIndex = (UInt32Value)28U };

        // Cells are appended left to right, B2 to R2, matching the ascending order the schema
        // requires.
        row2.Append(cell1);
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
        row2.Append(cell12);
        row2.Append(cell13);
        row2.Append(cell14);
        row2.Append(cell15);
        row2.Append(cell16);
        row2.Append(cell17);

        // Row 3 is a spacer as tall as row 2, with empty cells in style 1 across B to R and the
        // row itself in style 2.
        Row row3 = new Row() { RowIndex = (UInt32Value)3U, Spans = new ListValue<StringValue>() { InnerText = "2:22" }, StyleIndex = (UInt32Value)2U, CustomFormat = true, Height = 21D, DyDescent = 0.25D };

        Cell cell18 = new Cell() { CellReference = "B3", StyleIndex = (UInt32Value)1U };
        Cell cell19 = new Cell() { CellReference = "C3", StyleIndex = (UInt32Value)1U };
        Cell cell20 = new Cell() { CellReference = "D3", StyleIndex = (UInt32Value)1U };
        Cell cell21 = new Cell() { CellReference = "E3", StyleIndex = (UInt32Value)1U };
        Cell cell22 = new Cell() { CellReference = "F3", StyleIndex = (UInt32Value)1U };
        Cell cell23 = new Cell() { CellReference = "G3", StyleIndex = (UInt32Value)1U };
        Cell cell24 = new Cell() { CellReference = "H3", StyleIndex = (UInt32Value)1U };
        Cell cell25 = new Cell() { CellReference = "I3", StyleIndex = (UInt32Value)1U };
        Cell cell26 = new Cell() { CellReference = "J3", StyleIndex = (UInt32Value)1U };
        Cell cell27 = new Cell() { CellReference = "K3", StyleIndex = (UInt32Value)1U };
        Cell cell28 = new Cell() { CellReference = "L3", StyleIndex = (UInt32Value)1U };
        Cell cell29 = new Cell() { CellReference = "M3", StyleIndex = (UInt32Value)1U };
        Cell cell30 = new Cell() { CellReference = "N3", StyleIndex = (UInt32Value)1U };
        Cell cell31 = new Cell() { CellReference = "O3", StyleIndex = (UInt32Value)1U };
        Cell cell32 = new Cell() { CellReference = "P3", StyleIndex = (UInt32Value)1U };
        Cell cell33 = new Cell() { CellReference = "Q3", StyleIndex = (UInt32Value)1U };
        Cell cell34 = new Cell() { CellReference = "R3", StyleIndex = (UInt32Value)1U };

        row3.Append(cell18);
        row3.Append(cell19);
        row3.Append(cell20);
        row3.Append(cell21);
        row3.Append(cell22);
        row3.Append(cell23);
        row3.Append(cell24);
        row3.Append(cell25);
        row3.Append(cell26);
        row3.Append(cell27);
        row3.Append(cell28);
        row3.Append(cell29);
        row3.Append(cell30);
        row3.Append(cell31);
        row3.Append(cell32);
        row3.Append(cell33);
        row3.Append(cell34);

        // Rows 4 and 5 follow the pattern of row 2. Each has one shared-string value in its first
        // cell, the rest of B to R empty in the same style 29, and a merge over B to R declared
        // later.
        Row row4 = new Row() { RowIndex = (UInt32Value)4U, Spans = new ListValue<StringValue>() { InnerText = "2:22" }, StyleIndex = (UInt32Value)2U, CustomFormat = true, Height = 18.75D, DyDescent = 0.25D };

        Cell cell35 = new Cell() { CellReference = "B4", StyleIndex = (UInt32Value)29U, DataType = CellValues.SharedString };
        CellValue cellValue2 = new CellValue();
        cellValue2.Text = "22";

        cell35.Append(cellValue2);
        Cell cell36 = new Cell() { CellReference = "C4", StyleIndex = (UInt32Value)29U };
        Cell cell37 = new Cell() { CellReference = "D4", StyleIndex = (UInt32Value)29U };
        Cell cell38 = new Cell() { CellReference = "E4", StyleIndex = (UInt32Value)29U };
        Cell cell39 = new Cell() { CellReference = "F4", StyleIndex = (UInt32Value)29U };
        Cell cell40 = new Cell() { CellReference = "G4", StyleIndex = (UInt32Value)29U };
        Cell cell41 = new Cell() { CellReference = "H4", StyleIndex = (UInt32Value)29U };
        Cell cell42 = new Cell() { CellReference = "I4", StyleIndex = (UInt32Value)29U };
        Cell cell43 = new Cell() { CellReference = "J4", StyleIndex = (UInt32Value)29U };
        Cell cell44 = new Cell() { CellReference = "K4", StyleIndex = (UInt32Value)29U };
        Cell cell45 = new Cell() { CellReference = "L4", StyleIndex = (UInt32Value)29U };
        Cell cell46 = new Cell() { CellReference = "M4", StyleIndex = (UInt32Value)29U };
        Cell cell47 = new Cell() { CellReference = "N4", StyleIndex = (UInt32Value)29U };
        Cell cell48 = new Cell() { CellReference = "O4", StyleIndex = (UInt32Value)29U };
        Cell cell49 = new Cell() { CellReference = "P4", StyleIndex = (UInt32Value)29U };
        Cell cell50 = new Cell() { CellReference = "Q4", StyleIndex = (UInt32Value)29U };
        Cell cell51 = new Cell() { CellReference = "R4", StyleIndex = (UInt32Value)29U };

        row4.Append(cell35);
        row4.Append(cell36);
        row4.Append(cell37);
        row4.Append(cell38);
        row4.Append(cell39);
        row4.Append(cell40);
        row4.Append(cell41);
        row4.Append(cell42);
        row4.Append(cell43);
        row4.Append(cell44);
        row4.Append(cell45);
        row4.Append(cell46);
        row4.Append(cell47);
        row4.Append(cell48);
        row4.Append(cell49);
        row4.Append(cell50);
        row4.Append(cell51);

        // Row 5 has the same layout and 18.75-point height as row 4 but shows shared string 23.
        Row row5 = new Row() { RowIndex = (UInt32Value)5U, Spans = new ListValue<StringValue>() { InnerText = "2:22" }, StyleIndex = (UInt32Value)2U, CustomFormat = true, Height = 18.75D, DyDescent = 0.25D };

        Cell cell52 = new Cell() { CellReference = "B5", StyleIndex = (UInt32Value)29U, DataType = CellValues.SharedString };
        CellValue cellValue3 = new CellValue();
        cellValue3.Text = "23";

        cell52.Append(cellValue3);
        Cell cell53 = new Cell() { CellReference = "C5", StyleIndex = (UInt32Value)29U };
        Cell cell54 = new Cell() { CellReference = "D5", StyleIndex = (UInt32Value)29U };
        Cell cell55 = new Cell() { CellReference = "E5", StyleIndex = (UInt32Value)29U };
        Cell cell56 = new Cell() { CellReference = "F5", StyleIndex = (UInt32Value)29U };
        Cell cell57 = new Cell() { CellReference = "G5", StyleIndex = (UInt32Value)29U };
        Cell cell58 = new Cell() { CellReference = "H5", StyleIndex = (UInt32Value)29U };
        Cell cell59 = new Cell() { CellReference = "I5", StyleIndex = (UInt32Value)29U };
        Cell cell60 = new Cell() { CellReference = "J5", StyleIndex = (UInt32Value)29U };
        Cell cell61 = new Cell() { CellReference = "K5", StyleIndex = (UInt32Value)29U };
        Cell cell62 = new Cell() { CellReference = "L5", StyleIndex = (UInt32Value)29U };
        Cell cell63 = new Cell() { CellReference = "M5", StyleIndex = (UInt32Value)29U };
        Cell cell64 = new Cell() { CellReference = "N5", StyleIndex = (UInt32Value)29U };
        Cell cell65 = new Cell() { CellReference = "O5", StyleIndex = (UInt32Value)29U };
        Cell cell66 = new Cell() { CellReference = "P5", StyleIndex = (UInt32Value)29U };
        Cell cell67 = new Cell() { CellReference = "Q5", StyleIndex = (UInt32Value)29U };
        Cell cell68 = new Cell() { CellReference = "R5", StyleIndex = (UInt32Value)29U };

        row5.Append(cell52);
        row5.Append(cell53);
        row5.Append(cell54);
        row5.Append(cell55);
        row5.Append(cell56);
        row5.Append(cell57);
        row5.Append(cell58);
        row5.Append(cell59);
        row5.Append(cell60);
        row5.Append(cell61);
        row5.Append(cell62);
        row5.Append(cell63);
        row5.Append(cell64);
        row5.Append(cell65);
        row5.Append(cell66);
        row5.Append(cell67);
        row5.Append(cell68);

        // Row 6 closes the top block and holds no values. ThickBot flags a thick bottom border in
        // this row, and all of its cells B6 to R6 use style 4.
        Row row6 = new Row() { RowIndex = (UInt32Value)6U, Spans = new ListValue<StringValue>() { InnerText = "2:22" }, StyleIndex = (UInt32Value)2U, CustomFormat = true, Height = 19.5D, ThickBot = true, DyDescent = 0.3D };

        Cell cell69 = new Cell() { CellReference = "B6", StyleIndex = (UInt32Value)4U };
        Cell cell70 = new Cell() { CellReference = "C6", StyleIndex = (UInt32Value)4U };
        Cell cell71 = new Cell() { CellReference = "D6", StyleIndex = (UInt32Value)4U };
        Cell cell72 = new Cell() { CellReference = "E6", StyleIndex = (UInt32Value)4U };
        Cell cell73 = new Cell() { CellReference = "F6", StyleIndex = (UInt32Value)4U };
        Cell cell74 = new Cell() { CellReference = "G6", StyleIndex = (UInt32Value)4U };
        Cell cell75 = new Cell() { CellReference = "H6", StyleIndex = (UInt32Value)4U };
        Cell cell76 = new Cell() { CellReference = "I6", StyleIndex = (UInt32Value)4U };
        Cell cell77 = new Cell() { CellReference = "J6", StyleIndex = (UInt32Value)4U };
        Cell cell78 = new Cell() { CellReference = "K6", StyleIndex = (UInt32Value)4U };
        Cell cell79 = new Cell() { CellReference = "L6", StyleIndex = (UInt32Value)4U };
        Cell cell80 = new Cell() { CellReference = "M6", StyleIndex = (UInt32Value)4U };
        Cell cell81 = new Cell() { CellReference = "N6", StyleIndex = (UInt32Value)4U };
        Cell cell82 = new Cell() { CellReference = "O6", StyleIndex = (UInt32Value)4U };
        Cell cell83 = new Cell() { CellReference = "P6", StyleIndex = (UInt32Value)4U };
        Cell cell84 = new Cell() { CellReference = "Q6", StyleIndex = (UInt32Value)4U };
        Cell cell85 = new Cell() { CellReference = "R6", StyleIndex = (UInt32Value)4U };

        row6.Append(cell69);
        row6.Append(cell70);
        row6.Append(cell71);
        row6.Append(cell72);
        row6.Append(cell73);
        row6.Append(cell74);
        row6.Append(cell75);
        row6.Append(cell76);
        row6.Append(cell77);
        row6.Append(cell78);
        row6.Append(cell79);
        row6.Append(cell80);
        row6.Append(cell81);
        row6.Append(cell82);
        row6.Append(cell83);
        row6.Append(cell84);
        row6.Append(cell85);

        // Row 7 is the first header row and spans all 21 columns, B to V. It has no row style, so
        // only its cells are formatted, and its 31.5-point height is set without CustomHeight.
        Row row7 = new Row() { RowIndex = (UInt32Value)7U, Spans = new ListValue<StringValue>() { InnerText = "2:22" }, Height = 31.5D, DyDescent = 0.25D };

        // B7 to F7 each hold one unmerged label (shared strings 21, 20, 19, 18 and 17). D7 uses
        // style 15 rather than the 8 of B7 and C7, and E7 and F7 use styles 9 and 10.
        Cell cell86 = new Cell() { CellReference = "B7", StyleIndex = (UInt32Value)8U, DataType = CellValues.SharedString };
        CellValue cellValue4 = new CellValue();
        cellValue4.Text = "21";

        cell86.Append(cellValue4);
        Cell cell87 = new Cell() { CellReference = "C7", StyleIndex = (UInt32Value)8U, DataType = CellValues.SharedString };
        CellValue cellValue5 = new CellValue();
        cellValue5.Text = "20";

        cell87.Append(cellValue5);
        Cell cell88 = new Cell() { CellReference = "D7", StyleIndex = (UInt32Value)15U, DataType = CellValues.SharedString };
        CellValue cellValue6 = new CellValue();
        cellValue6.Text = "19";

        cell88.Append(cellValue6);
        Cell cell89 = new Cell() { CellReference = "E7", StyleIndex = (UInt32Value)9U, DataType = CellValues.SharedString };
        CellValue cellValue7 = new CellValue();
        cellValue7.Text = "18";

        cell89.Append(cellValue7);
        Cell cell90 = new Cell() { CellReference = "F7", StyleIndex = (UInt32Value)10U, DataType = CellValues.SharedString };
        CellValue cellValue8 = new CellValue();
        cellValue8.Text = "17";

        cell90.Append(cellValue8);
        // G7 holds index 12 and is the top-left cell of the merge G7:K7, so its text shows across
        // five columns. H7 to J7 use style 22 and K7 uses style 23, so the last cell of the group
        // is formatted differently from the inner ones.
        Cell cell91 = new Cell() { CellReference = "G7", StyleIndex = (UInt32Value)21U, DataType = CellValues.SharedString };
        CellValue cellValue9 = new CellValue();
        cellValue9.Text = "12";

        cell91.Append(cellValue9);
        Cell cell92 = new Cell() { CellReference = "H7", StyleIndex = (UInt32Value)22U };
        Cell cell93 = new Cell() { CellReference = "I7", StyleIndex = (UInt32Value)22U };
        Cell cell94 = new Cell() { CellReference = "J7", StyleIndex = (UInt32Value)22U };
        Cell cell95 = new Cell() { CellReference = "K7", StyleIndex = (UInt32Value)23U };
        // L7, holding index 13, starts the merge L7:O7, and M7 to O7 are empty in style 25.
        Cell cell96 = new Cell() { CellReference = "L7", StyleIndex = (UInt32Value)24U, DataType = CellValues.SharedString };
        CellValue cellValue10 = new CellValue();
        cellValue10.Text = "13";

        cell96.Append(cellValue10);
        Cell cell97 = new Cell() { CellReference = "M7", StyleIndex = (UInt32Value)25U };
        Cell cell98 = new Cell() { CellReference = "N7", StyleIndex = (UInt32Value)25U };
        Cell cell99 = new Cell() { CellReference = "O7", StyleIndex = (UInt32Value)25U };
        // P7 (index 14) and the empty Q7 in style 27 form the two-column merge P7:Q7.
        Cell cell100 = new Cell() { CellReference = "P7", StyleIndex = (UInt32Value)26U, DataType = CellValues.SharedString };
        CellValue cellValue11 = new CellValue();
        cellValue11.Text = "14";

        cell100.Append(cellValue11);
        Cell cell101 = new Cell() { CellReference = "Q7", StyleIndex = (UInt32Value)27U };
        // R7, holding index 15, stands alone and is not part of any merge.
        Cell cell102 = new Cell() { CellReference = "R7", StyleIndex = (UInt32Value)11U, DataType = CellValues.SharedString };
        CellValue cellValue12 = new CellValue();
        cellValue12.Text = "15";

        cell102.Append(cellValue12);
        // S7, holding index 16, heads the merge S7:V7, with T7 to V7 empty in style 20.
        Cell cell103 = new Cell() { CellReference = "S7", StyleIndex = (UInt32Value)19U, DataType = CellValues.SharedString };
        CellValue cellValue13 = new CellValue();
        cellValue13.Text = "16";

        cell103.Append(cellValue13);
        Cell cell104 = new Cell() { CellReference = "T7", StyleIndex = (UInt32Value)20U };
        Cell cell105 = new Cell() { CellReference = "U7", StyleIndex = (UInt32Value)20U };
        Cell cell106 = new Cell() { CellReference = "V7", StyleIndex = (UInt32Value)20U };

        // Although each cell was created next to its value, the append order must still run B7 to
        // V7 in column order.
        row7.Append(cell86);
        row7.Append(cell87);
        row7.Append(cell88);
        row7.Append(cell89);
        row7.Append(cell90);
        row7.Append(cell91);
        row7.Append(cell92);
        row7.Append(cell93);
        row7.Append(cell94);
        row7.Append(cell95);
        row7.Append(cell96);
        row7.Append(cell97);
        row7.Append(cell98);
        row7.Append(cell99);
        row7.Append(cell100);
        row7.Append(cell101);
        row7.Append(cell102);
        row7.Append(cell103);
        row7.Append(cell104);
        row7.Append(cell105);
        row7.Append(cell106);

        // Row 8 is the second header row, under the groups of row 7. CustomHeight true keeps its
        // 61.5-point height as set rather than letting it be recomputed from content.
        Row row8 = new Row() { RowIndex = (UInt32Value)8U, Spans = new ListValue<StringValue>() { InnerText = "2:22" }, Height = 61.5D, CustomHeight = true, DyDescent = 0.25D };

        // B8 to F8 are empty and sit below the single-column labels of row 7. B to D use style 7,
        // E uses style 5 and F uses style 6.
        Cell cell107 = new Cell() { CellReference = "B8", StyleIndex = (UInt32Value)7U };
        Cell cell108 = new Cell() { CellReference = "C8", StyleIndex = (UInt32Value)7U };
        Cell cell109 = new Cell() { CellReference = "D8", StyleIndex = (UInt32Value)7U };
        Cell cell110 = new Cell() { CellReference = "E8", StyleIndex = (UInt32Value)5U };
        Cell cell111 = new Cell() { CellReference = "F8", StyleIndex = (UInt32Value)6U };
        // G8 to J8 carry shared strings 1 to 4 under the G7:K7 group, and K8 closes that group
        // with index 19 in style 13.
        Cell cell112 = new Cell() { CellReference = "G8", StyleIndex = (UInt32Value)12U, DataType = CellValues.SharedString };
        CellValue cellValue14 = new CellValue();
        cellValue14.Text = "1";

        cell112.Append(cellValue14);
        Cell cell113 = new Cell() { CellReference = "H8", StyleIndex = (UInt32Value)12U, DataType = CellValues.SharedString };
        CellValue cellValue15 = new CellValue();
        cellValue15.Text = "2";

        cell113.Append(cellValue15);
        Cell cell114 = new Cell() { CellReference = "I8", StyleIndex = (UInt32Value)12U, DataType = CellValues.SharedString };
        CellValue cellValue16 = new CellValue();
        cellValue16.Text = "3";

        cell114.Append(cellValue16);
        Cell cell115 = new Cell() { CellReference = "J8", StyleIndex = (UInt32Value)12U, DataType = CellValues.SharedString };
        CellValue cellValue17 = new CellValue();
        cellValue17.Text = "4";

        cell115.Append(cellValue17);
        // Index 19 appears in D7, K8, O8 and Q8, so one shared entry serves all four cells and
        // changing that string changes all of them. In row 8 it closes each group: K for G to K, O
        // for L to O, and Q for P to Q.
        Cell cell116 = new Cell() { CellReference = "K8", StyleIndex = (UInt32Value)13U, DataType = CellValues.SharedString };
        CellValue cellValue18 = new CellValue();
        cellValue18.Text = "19";

        cell116.Append(cellValue18);
        // L8 to N8 hold indexes 5 to 7 under the L7:O7 group, and P8 holds index 8 under P7:Q7.
        Cell cell117 = new Cell() { CellReference = "L8", StyleIndex = (UInt32Value)12U, DataType = CellValues.SharedString };
        CellValue cellValue19 = new CellValue();
        cellValue19.Text = "5";

        cell117.Append(cellValue19);
        Cell cell118 = new Cell() { CellReference = "M8", StyleIndex = (UInt32Value)12U, DataType = CellValues.SharedString };
        CellValue cellValue20 = new CellValue();
        cellValue20.Text = "6";

        cell118.Append(cellValue20);
        Cell cell119 = new Cell() { CellReference = "N8", StyleIndex = (UInt32Value)12U, DataType = CellValues.SharedString };
        CellValue cellValue21 = new CellValue();
        cellValue21.Text = "7";

        cell119.Append(cellValue21);
        Cell cell120 = new Cell() { CellReference = "O8", StyleIndex = (UInt32Value)13U, DataType = CellValues.SharedString };
        CellValue cellValue22 = new CellValue();
        cellValue22.Text = "19";

        cell120.Append(cellValue22);
        Cell cell121 = new Cell() { CellReference = "P8", StyleIndex = (UInt32Value)12U, DataType = CellValues.SharedString };
        CellValue cellValue23 = new CellValue();
        cellValue23.Text = "8";

        cell121.Append(cellValue23);
        // Q8 shows the same string as K8 and O8 but uses style 14 rather than their style 13.
        Cell cell122 = new Cell() { CellReference = "Q8", StyleIndex = (UInt32Value)14U, DataType = CellValues.SharedString };
        CellValue cellValue24 = new CellValue();
        cellValue24.Text = "19";

        cell122.Append(cellValue24);
        // R8 has no value because R7 above holds its label alone.
        Cell cell123 = new Cell() { CellReference = "R8", StyleIndex = (UInt32Value)12U };
        // S8 to V8 hold indexes 9, 24, 10 and 11 under the S7:V7 group, all in style 3. Index 24
        // is the highest shared-string index the sheet uses.
        Cell cell124 = new Cell() { CellReference = "S8", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
        CellValue cellValue25 = new CellValue();
        cellValue25.Text = "9";

        cell124.Append(cellValue25);
        Cell cell125 = new Cell() { CellReference = "T8", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
        CellValue cellValue26 = new CellValue();
        cellValue26.Text = "24";

        cell125.Append(cellValue26);
        Cell cell126 = new Cell() { CellReference = "U8", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
        CellValue cellValue27 = new CellValue();
        cellValue27.Text = "10";

        cell126.Append(cellValue27);
        Cell cell127 = new Cell() { CellReference = "V8", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
        CellValue cellValue28 = new CellValue();
        cellValue28.Text = "11";

        cell127.Append(cellValue28);

        // All 21 cells, B8 to V8, are appended in column order.
        row8.Append(cell107);
        row8.Append(cell108);
        row8.Append(cell109);
        row8.Append(cell110);
        row8.Append(cell111);
        row8.Append(cell112);
        row8.Append(cell113);
        row8.Append(cell114);
        row8.Append(cell115);
        row8.Append(cell116);
        row8.Append(cell117);
        row8.Append(cell118);
        row8.Append(cell119);
        row8.Append(cell120);
        row8.Append(cell121);
        row8.Append(cell122);
        row8.Append(cell123);
        row8.Append(cell124);
        row8.Append(cell125);
        row8.Append(cell126);
        row8.Append(cell127);

        // Row 9 sets no height, so it takes the 15-point default. It holds no values, and its 21
        // cells carry only formats: style 17 for B9, 18 for C9 and 16 for D9 to V9.
        Row row9 = new Row() { RowIndex = (UInt32Value)9U, Spans = new ListValue<StringValue>() { InnerText = "2:22" }, DyDescent = 0.25D };

        Cell cell128 = new Cell() { CellReference = "B9", StyleIndex = (UInt32Value)17U };
        Cell cell129 = new Cell() { CellReference = "C9", StyleIndex = (UInt32Value)18U };
        Cell cell130 = new Cell() { CellReference = "D9", StyleIndex = (UInt32Value)16U };
        Cell cell131 = new Cell() { CellReference = "E9", StyleIndex = (UInt32Value)16U };
        Cell cell132 = new Cell() { CellReference = "F9", StyleIndex = (UInt32Value)16U };
        Cell cell133 = new Cell() { CellReference = "G9", StyleIndex = (UInt32Value)16U };
        Cell cell134 = new Cell() { CellReference = "H9", StyleIndex = (UInt32Value)16U };
        Cell cell135 = new Cell() { CellReference = "I9", StyleIndex = (UInt32Value)16U };
        Cell cell136 = new Cell() { CellReference = "J9", StyleIndex = (UInt32Value)16U };
        Cell cell137 = new Cell() { CellReference = "K9", StyleIndex = (UInt32Value)16U };
        Cell cell138 = new Cell() { CellReference = "L9", StyleIndex = (UInt32Value)16U };
        Cell cell139 = new Cell() { CellReference = "M9", StyleIndex = (UInt32Value)16U };
        Cell cell140 = new Cell() { CellReference = "N9", StyleIndex = (UInt32Value)16U };
        Cell cell141 = new Cell() { CellReference = "O9", StyleIndex = (UInt32Value)16U };
        Cell cell142 = new Cell() { CellReference = "P9", StyleIndex = (UInt32Value)16U };
        Cell cell143 = new Cell() { CellReference = "Q9", StyleIndex = (UInt32Value)16U };
        Cell cell144 = new Cell() { CellReference = "R9", StyleIndex = (UInt32Value)16U };
        Cell cell145 = new Cell() { CellReference = "S9", StyleIndex = (UInt32Value)16U };
        Cell cell146 = new Cell() { CellReference = "T9", StyleIndex = (UInt32Value)16U };
        Cell cell147 = new Cell() { CellReference = "U9", StyleIndex = (UInt32Value)16U };
        Cell cell148 = new Cell() { CellReference = "V9", StyleIndex = (UInt32Value)16U };

        row9.Append(cell128);
        row9.Append(cell129);
        row9.Append(cell130);
        row9.Append(cell131);
        row9.Append(cell132);
        row9.Append(cell133);
        row9.Append(cell134);
        row9.Append(cell135);
        row9.Append(cell136);
        row9.Append(cell137);
        row9.Append(cell138);
        row9.Append(cell139);
        row9.Append(cell140);
        row9.Append(cell141);
        row9.Append(cell142);
        row9.Append(cell143);
        row9.Append(cell144);
        row9.Append(cell145);
        row9.Append(cell146);
        row9.Append(cell147);
        row9.Append(cell148);

        // Rows are added to SheetData in RowIndex order, 1 to 9, as the schema's ordering rule
        // requires.
        sheetData1.Append(row1);
        sheetData1.Append(row2);
        sheetData1.Append(row3);
        sheetData1.Append(row4);
        sheetData1.Append(row5);
        sheetData1.Append(row6);
        sheetData1.Append(row7);
        sheetData1.Append(row8);
        sheetData1.Append(row9);

        // Count must equal the number of MergeCell children, seven here, so adding or removing a
        // merge means changing both. The ranges must not overlap one another.
        MergeCells mergeCells1 = new MergeCells() { Count = (UInt32Value)7U };
        // In a merged range only the top-left cell shows a value. That is why S7, G7, L7, P7, B2,
        // B4 and B5 are the cells given text above, and the rest of each range is left empty.
        MergeCell mergeCell1 = new MergeCell() { Reference = "S7:V7" };
        MergeCell mergeCell2 = new MergeCell() { Reference = "G7:K7" };
        MergeCell mergeCell3 = new MergeCell() { Reference = "L7:O7" };
        MergeCell mergeCell4 = new MergeCell() { Reference = "P7:Q7" };
        MergeCell mergeCell5 = new MergeCell() { Reference = "B2:R2" };
        MergeCell mergeCell6 = new MergeCell() { Reference = "B4:R4" };
        MergeCell mergeCell7 = new MergeCell() { Reference = "B5:R5" };

        mergeCells1.Append(mergeCell1);
        mergeCells1.Append(mergeCell2);
        mergeCells1.Append(mergeCell3);
        mergeCells1.Append(mergeCell4);
        mergeCells1.Append(mergeCell5);
        mergeCells1.Append(mergeCell6);
        mergeCells1.Append(mergeCell7);
        // FontId is an index into the stylesheet's font list, so font 6 must exist there.
        PhoneticProperties phoneticProperties1 = new PhoneticProperties() { FontId = (UInt32Value)6U, Type = PhoneticValues.NoConversion };
        // Margins are in inches: 0.7 left and right, 0.75 top and bottom, and 0.3 for the header
        // and footer.
        PageMargins pageMargins1 = new PageMargins() { Left = 0.7D, Right = 0.7D, Top = 0.75D, Bottom = 0.75D, Header = 0.3D, Footer = 0.3D };
        // Id "rId1" is an r: attribute naming a relationship of this worksheet part. A
        // relationship with that id must be added to the part for the reference to resolve.
        PageSetup pageSetup1 = new PageSetup() { PaperSize = (UInt32Value)9U, Orientation = OrientationValues.Portrait, VerticalDpi = (UInt32Value)0U, Id = "rId1" };

        // The children are appended in the order the worksheet schema fixes: dimension, views,
        // format properties, columns, sheet data, merges, phonetic properties, margins and page
        // setup. Any other order gives an element sequence that does not validate.
        worksheet1.Append(sheetDimension1);
        worksheet1.Append(sheetViews1);
        worksheet1.Append(sheetFormatProperties1);
        worksheet1.Append(columns1);
        worksheet1.Append(sheetData1);
        worksheet1.Append(mergeCells1);
        worksheet1.Append(phoneticProperties1);
        worksheet1.Append(pageMargins1);
        worksheet1.Append(pageSetup1);

        // Assigning the finished tree as the part's Worksheet makes it the part's root element.
        // Nothing is written out here; the markup reaches the file when the containing package is
        // saved.
        worksheetPart1.Worksheet = worksheet1;
    }

    #endregion
}
