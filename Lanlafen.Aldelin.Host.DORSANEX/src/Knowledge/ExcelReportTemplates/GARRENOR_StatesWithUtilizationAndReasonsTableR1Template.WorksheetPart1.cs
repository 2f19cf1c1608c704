/*
 * Builds a fixed worksheet layout for a report template in memory and attaches it to the worksheet
 * part it is given. The method creates the column definitions, 21 rows, a header row whose cells
 * point into the shared string table, an autofilter over that header, and the print setup. Each
 * piece is built as a detached element and is appended to the root Worksheet only near the end, in
 * the order the spreadsheet schema requires. The part holds no data values, only header string
 * indexes and style indexes, so every text and format it refers to must exist elsewhere in the
 * same package at those positions.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates;

public partial class GARRENOR_StatesWithUtilizationAndReasonsTableR1Template : BaseExcelReportGenerator
{
	
	// Generates content of worksheetPart1.
	private void GenerateWorksheetPart1Content(DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart1)
	{
	    // The mc:Ignorable list names prefixes a reader may skip if it does not know them. Every
	    // prefix listed here must also be declared on this element, which the next six lines do;
	    // an undeclared ignorable prefix makes the markup invalid. The DyDescent values set on
	    // rows below are x14ac attributes, which is why that prefix is among them.
	    DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet1 = new DocumentFormat.OpenXml.Spreadsheet.Worksheet() { MCAttributes = new DocumentFormat.OpenXml.MarkupCompatibilityAttributes() { Ignorable = "x14ac xr xr2 xr3" } };
	    // The "r" prefix is the relationships namespace, which the page setup's Id attribute at
	    // the end of the method uses to refer to a related part.
	    worksheet1.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
	    worksheet1.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
	    worksheet1.AddNamespaceDeclaration("x14ac", "http://schemas.microsoft.com/office/spreadsheetml/2009/9/ac");
	    worksheet1.AddNamespaceDeclaration("xr", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision");
	    worksheet1.AddNamespaceDeclaration("xr2", "http://schemas.microsoft.com/office/spreadsheetml/2015/revision2");
	    worksheet1.AddNamespaceDeclaration("xr3", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3");
	    // A fixed revision identifier is written as an xr:uid attribute, so every worksheet this
	    // method builds carries the same value.
	    worksheet1.SetAttribute(new DocumentFormat.OpenXml.OpenXmlAttribute("xr", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision", "{935B7B59-E819-4404-BE3F-6FAACB15DD0A}"));
	    // FitToPage here turns on the fit-to-page settings in the page setup below; without it the
	    // FitToHeight value there has no effect and the Scale value is used instead.
	    DocumentFormat.OpenXml.Spreadsheet.SheetProperties sheetProperties1 = new DocumentFormat.OpenXml.Spreadsheet.SheetProperties();
	    DocumentFormat.OpenXml.Spreadsheet.PageSetupProperties pageSetupProperties1 = new DocumentFormat.OpenXml.Spreadsheet.PageSetupProperties() { FitToPage = true };
	    sheetProperties1.Append(pageSetupProperties1);
	    // The declared used range covers columns A to Q and rows 1 to 21, matching the widest
	    // styled row (Q2 and Q3) and the last row created. If rows or columns are added beyond it,
	    // this reference should grow with them so readers report the right extent.
	    DocumentFormat.OpenXml.Spreadsheet.SheetDimension sheetDimension1 = new DocumentFormat.OpenXml.Spreadsheet.SheetDimension() { Reference = "A1:Q21" };
	    DocumentFormat.OpenXml.Spreadsheet.SheetViews sheetViews1 = new DocumentFormat.OpenXml.Spreadsheet.SheetViews();
	    // A single view tied to the workbook's first view (index 0) at 100 percent zoom.
	    DocumentFormat.OpenXml.Spreadsheet.SheetView sheetView1 = new DocumentFormat.OpenXml.Spreadsheet.SheetView() { ZoomScaleNormal = (uint)100U, WorkbookViewId = (uint)0U };
	    sheetViews1.Append(sheetView1);
	    // Sheet-wide defaults for any column or row not given its own size; column widths are in
	    // character units and row heights in points. Columns Q onward below reuse this same
	    // 9.140625 width.
	    DocumentFormat.OpenXml.Spreadsheet.SheetFormatProperties sheetFormatProperties1 = new DocumentFormat.OpenXml.Spreadsheet.SheetFormatProperties() { DefaultColumnWidth = 9.140625D, DefaultRowHeight = 15D, DyDescent = 0.25D };
	    // Column ranges use 1-based indexes with Min and Max both inclusive. The ranges below run
	    // from 1 to 16384 without gaps or overlaps and in ascending order, which readers expect;
	    // splitting or merging a range means changing its neighbours' Min or Max too. Style is an
	    // index into the workbook's cell format list and formats empty cells in that column.
	    DocumentFormat.OpenXml.Spreadsheet.Columns columns1 = new DocumentFormat.OpenXml.Spreadsheet.Columns();
	    DocumentFormat.OpenXml.Spreadsheet.Column column1 = new DocumentFormat.OpenXml.Spreadsheet.Column() { Min = (uint)1U, Max = (uint)1U, Width = 31.5703125D, Style = (uint)6U, CustomWidth = true };
	    DocumentFormat.OpenXml.Spreadsheet.Column column2 = new DocumentFormat.OpenXml.Spreadsheet.Column() { Min = (uint)2U, Max = (uint)2U, Width = 16.140625D, Style = (uint)5U, CustomWidth = true };
	    DocumentFormat.OpenXml.Spreadsheet.Column column3 = new DocumentFormat.OpenXml.Spreadsheet.Column() { Min = (uint)3U, Max = (uint)3U, Width = 31.5703125D, Style = (uint)4U, CustomWidth = true };
	    // One definition covers columns D through J (4 to 10), all seven sharing width and style;
	    // to change one of them the range has to be split.
	    DocumentFormat.OpenXml.Spreadsheet.Column column4 = new DocumentFormat.OpenXml.Spreadsheet.Column() { Min = (uint)4U, Max = (uint)10U, Width = 16.140625D, Style = (uint)4U, CustomWidth = true };
	    // Columns K and L (11 to 12) are hidden, yet the header row below still writes strings
	    // into K1 and L1 and the autofilter spans them, so they keep their data and filter but do
	    // not show.
	    DocumentFormat.OpenXml.Spreadsheet.Column column5 = new DocumentFormat.OpenXml.Spreadsheet.Column() { Min = (uint)11U, Max = (uint)12U, Width = 16.140625D, Style = (uint)4U, Hidden = true, CustomWidth = true };
	    DocumentFormat.OpenXml.Spreadsheet.Column column6 = new DocumentFormat.OpenXml.Spreadsheet.Column() { Min = (uint)13U, Max = (uint)13U, Width = 16.140625D, Style = (uint)4U, CustomWidth = true };
	    DocumentFormat.OpenXml.Spreadsheet.Column column7 = new DocumentFormat.OpenXml.Spreadsheet.Column() { Min = (uint)14U, Max = (uint)14U, Width = 47D, Style = (uint)5U, CustomWidth = true };
	    // Columns O and P (15 to 16) are hidden as well, while O1 and P1 still receive header
	    // strings and fall inside the autofilter range.
	    DocumentFormat.OpenXml.Spreadsheet.Column column8 = new DocumentFormat.OpenXml.Spreadsheet.Column() { Min = (uint)15U, Max = (uint)16U, Width = 47D, Style = (uint)6U, Hidden = true, CustomWidth = true };
	    DocumentFormat.OpenXml.Spreadsheet.Column column9 = new DocumentFormat.OpenXml.Spreadsheet.Column() { Min = (uint)17U, Max = (uint)21U, Width = 9.140625D, Style = (uint)6U, CustomWidth = true };
	    // 16384 is the last column a sheet can have, so this range gives every column from V to
	    // the end the default width. It has no CustomWidth flag, unlike the ranges above.
	    DocumentFormat.OpenXml.Spreadsheet.Column column10 = new DocumentFormat.OpenXml.Spreadsheet.Column() { Min = (uint)22U, Max = (uint)16384U, Width = 9.140625D, Style = (uint)6U };
	    // Column elements are appended in the same ascending order they were defined, which keeps
	    // the Min values sorted inside the cols element.
	    columns1.Append(column1);
	    columns1.Append(column2);
	    columns1.Append(column3);
	    columns1.Append(column4);
	    columns1.Append(column5);
	    columns1.Append(column6);
	    columns1.Append(column7);
	    columns1.Append(column8);
	    columns1.Append(column9);
	    columns1.Append(column10);
	    // SheetData holds rows in ascending RowIndex order and, inside each row, cells in
	    // ascending column order; the append calls below keep both orders, and a reader may reject
	    // or repair a file that breaks them.
	    DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData1 = new DocumentFormat.OpenXml.Spreadsheet.SheetData();
	    // Spans "1:17" is an optional hint that the row's cells lie within columns 1 to 17 (A to
	    // Q). The header row is taller than the rest (32.25 points against 15), and ThickBot marks
	    // that it has a thick bottom border so readers can lay out the row without scanning its
	    // cells.
	    DocumentFormat.OpenXml.Spreadsheet.Row row1 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)1U, Spans = new DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue>() { InnerText = "1:17" }, Height = 32.25D, CustomHeight = true, ThickBot = true, DyDescent = 0.3D };
	    // With DataType SharedString the cell value is not the text itself but a zero-based index
	    // into the workbook's shared string table. A1 holds index 4, so it shows the fifth string
	    // in that table; reordering that table changes every header here.
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell1 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "A1", StyleIndex = (uint)1U, DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString };
	    DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue1 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
	    // The sixteen header cells A1 to P1 use the indexes 4, 17, 5, 16, 0, 1, 2, 12, 13, 14, 15,
	    // 19, 3, 6, 7 and 8. Each differs from the others, and the shared string table must hold
	    // at least 20 entries for index 19 in L1 to resolve.
	    cellValue1.Text = "4";
	    cell1.Append(cellValue1);
	    // B1 and M1 use style index 7 while every other header cell uses index 1, so those two
	    // columns differ from the rest of the header in format.
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell2 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "B1", StyleIndex = (uint)7U, DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString };
	    DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue2 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
	    cellValue2.Text = "17";
	    cell2.Append(cellValue2);
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell3 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "C1", StyleIndex = (uint)1U, DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString };
	    DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue3 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
	    cellValue3.Text = "5";
	    cell3.Append(cellValue3);
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell4 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "D1", StyleIndex = (uint)1U, DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString };
	    DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue4 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
	    cellValue4.Text = "16";
	    cell4.Append(cellValue4);
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell5 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "E1", StyleIndex = (uint)1U, DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString };
	    DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue5 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
	    cellValue5.Text = "0";
	    cell5.Append(cellValue5);
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell6 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "F1", StyleIndex = (uint)1U, DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString };
	    DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue6 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
	    cellValue6.Text = "1";
	    cell6.Append(cellValue6);
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell7 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "G1", StyleIndex = (uint)1U, DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString };
	    DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue7 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
	    cellValue7.Text = "2";
	    cell7.Append(cellValue7);
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell8 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "H1", StyleIndex = (uint)1U, DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString };
	    DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue8 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
	    cellValue8.Text = "12";
	    cell8.Append(cellValue8);
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell9 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "I1", StyleIndex = (uint)1U, DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString };
	    DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue9 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
	    cellValue9.Text = "13";
	    cell9.Append(cellValue9);
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell10 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "J1", StyleIndex = (uint)1U, DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString };
	    DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue10 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
	    cellValue10.Text = "14";
	    cell10.Append(cellValue10);
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell11 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "K1", StyleIndex = (uint)1U, DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString };
	    DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue11 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
	    cellValue11.Text = "15";
	    cell11.Append(cellValue11);
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell12 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "L1", StyleIndex = (uint)1U, DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString };
	    DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue12 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
	    cellValue12.Text = "19";
	    cell12.Append(cellValue12);
	    // M1 is the second header cell with style 7; its string index 3 follows the same shared
	    // string lookup as the others.
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell13 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "M1", StyleIndex = (uint)7U, DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString };
	    DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue13 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
	    cellValue13.Text = "3";
	    cell13.Append(cellValue13);
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell14 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "N1", StyleIndex = (uint)1U, DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString };
	    DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue14 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
	    cellValue14.Text = "6";
	    cell14.Append(cellValue14);
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell15 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "O1", StyleIndex = (uint)1U, DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString };
	    DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue15 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
	    cellValue15.Text = "7";
	    cell15.Append(cellValue15);
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell16 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "P1", StyleIndex = (uint)1U, DataType = DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString };
	    DocumentFormat.OpenXml.Spreadsheet.CellValue cellValue16 = new DocumentFormat.OpenXml.Spreadsheet.CellValue();
	    cellValue16.Text = "8";
	    cell16.Append(cellValue16);

	    // Cells are appended A through P in column order. There is no Q1, so column Q has no
	    // header and lies outside the autofilter range.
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
	    row1.Append(cell14);
	    row1.Append(cell15);
	    row1.Append(cell16);

	    // Rows 2 to 5 hold only styled empty cells: no CellValue and no DataType, so they carry
	    // formatting but show nothing until data is written into them.
	    DocumentFormat.OpenXml.Spreadsheet.Row row2 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)2U, Spans = new DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue>() { InnerText = "1:17" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };

	    // Row 2 starts at column B; column A has no cell here and takes its format from the column
	    // definition (style 6). B2 to Q2 all share style index 10.
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell17 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "B2", StyleIndex = (uint)10U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell18 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "C2", StyleIndex = (uint)10U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell19 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "D2", StyleIndex = (uint)10U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell20 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "E2", StyleIndex = (uint)10U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell21 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "F2", StyleIndex = (uint)10U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell22 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "G2", StyleIndex = (uint)10U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell23 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "H2", StyleIndex = (uint)10U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell24 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "I2", StyleIndex = (uint)10U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell25 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "J2", StyleIndex = (uint)10U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell26 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "K2", StyleIndex = (uint)10U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell27 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "L2", StyleIndex = (uint)10U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell28 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "M2", StyleIndex = (uint)10U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell29 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "N2", StyleIndex = (uint)10U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell30 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "O2", StyleIndex = (uint)10U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell31 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "P2", StyleIndex = (uint)10U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell32 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "Q2", StyleIndex = (uint)10U };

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
	    // Row 3 also starts at B and runs to Q, sixteen cells in all.
	    DocumentFormat.OpenXml.Spreadsheet.Row row3 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)3U, Spans = new DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue>() { InnerText = "1:17" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    // B3 and N3 use style index 3 while the other cells in the row use index 2, matching the
	    // two columns that are set apart by style 5 in the column definitions (B and N).
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell33 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "B3", StyleIndex = (uint)3U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell34 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "C3", StyleIndex = (uint)2U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell35 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "D3", StyleIndex = (uint)2U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell36 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "E3", StyleIndex = (uint)2U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell37 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "F3", StyleIndex = (uint)2U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell38 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "G3", StyleIndex = (uint)2U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell39 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "H3", StyleIndex = (uint)2U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell40 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "I3", StyleIndex = (uint)2U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell41 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "J3", StyleIndex = (uint)2U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell42 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "K3", StyleIndex = (uint)2U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell43 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "L3", StyleIndex = (uint)2U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell44 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "M3", StyleIndex = (uint)2U };
	    // N3 repeats the style 3 used for B3.
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell45 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "N3", StyleIndex = (uint)3U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell46 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "O3", StyleIndex = (uint)2U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell47 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "P3", StyleIndex = (uint)2U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell48 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "Q3", StyleIndex = (uint)2U };

	    row3.Append(cell33);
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
	    // Row 4 runs from B to P with style index 9 on every cell; it stops one column short of
	    // rows 2 and 3, which reach Q.
	    DocumentFormat.OpenXml.Spreadsheet.Row row4 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)4U, Spans = new DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue>() { InnerText = "1:17" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell49 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "B4", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell50 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "C4", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell51 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "D4", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell52 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "E4", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell53 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "F4", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell54 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "G4", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell55 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "H4", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell56 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "I4", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell57 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "J4", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell58 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "K4", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell59 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "L4", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell60 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "M4", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell61 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "N4", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell62 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "O4", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell63 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "P4", StyleIndex = (uint)9U };

	    row4.Append(cell49);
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
	    // Row 5 has the same B to P extent and style 9 as row 4, except for its last cell.
	    DocumentFormat.OpenXml.Spreadsheet.Row row5 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)5U, Spans = new DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue>() { InnerText = "1:17" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell64 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "B5", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell65 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "C5", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell66 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "D5", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell67 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "E5", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell68 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "F5", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell69 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "G5", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell70 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "H5", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell71 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "I5", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell72 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "J5", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell73 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "K5", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell74 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "L5", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell75 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "M5", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell76 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "N5", StyleIndex = (uint)9U };
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell77 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "O5", StyleIndex = (uint)9U };
	    // P5 alone in this row uses style index 8 instead of 9.
	    DocumentFormat.OpenXml.Spreadsheet.Cell cell78 = new DocumentFormat.OpenXml.Spreadsheet.Cell() { CellReference = "P5", StyleIndex = (uint)8U };

	    row5.Append(cell64);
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
	    // Rows 6 to 21 have no cells. They exist only to fix the height at 15 points; CustomHeight
	    // keeps readers from resizing them from their content.
	    DocumentFormat.OpenXml.Spreadsheet.Row row6 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)6U, Spans = new DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue>() { InnerText = "1:17" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    DocumentFormat.OpenXml.Spreadsheet.Row row7 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)7U, Spans = new DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue>() { InnerText = "1:17" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    DocumentFormat.OpenXml.Spreadsheet.Row row8 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)8U, Spans = new DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue>() { InnerText = "1:17" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    DocumentFormat.OpenXml.Spreadsheet.Row row9 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)9U, Spans = new DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue>() { InnerText = "1:17" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    DocumentFormat.OpenXml.Spreadsheet.Row row10 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)10U, Spans = new DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue>() { InnerText = "1:17" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    DocumentFormat.OpenXml.Spreadsheet.Row row11 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)11U, Spans = new DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue>() { InnerText = "1:17" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    DocumentFormat.OpenXml.Spreadsheet.Row row12 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)12U, Spans = new DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue>() { InnerText = "1:17" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    DocumentFormat.OpenXml.Spreadsheet.Row row13 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)13U, Spans = new DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue>() { InnerText = "1:17" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    DocumentFormat.OpenXml.Spreadsheet.Row row14 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)14U, Spans = new DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue>() { InnerText = "1:17" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    DocumentFormat.OpenXml.Spreadsheet.Row row15 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)15U, Spans = new DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue>() { InnerText = "1:17" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    DocumentFormat.OpenXml.Spreadsheet.Row row16 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)16U, Spans = new DocumentFormat.OpenXml.ListValue<DocumentFormat.OpenXml.StringValue>() { InnerText = "1:17" }, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    // From row 17 on, the rows carry no Spans hint; Spans is optional, so leaving it out does
	    // not change how the row is read.
	    DocumentFormat.OpenXml.Spreadsheet.Row row17 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)17U, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    DocumentFormat.OpenXml.Spreadsheet.Row row18 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)18U, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    DocumentFormat.OpenXml.Spreadsheet.Row row19 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)19U, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    DocumentFormat.OpenXml.Spreadsheet.Row row20 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)20U, Height = 15D, CustomHeight = true, DyDescent = 0.25D };
	    DocumentFormat.OpenXml.Spreadsheet.Row row21 = new DocumentFormat.OpenXml.Spreadsheet.Row() { RowIndex = (uint)21U, Height = 15D, CustomHeight = true, DyDescent = 0.25D };

	    // Rows are appended in RowIndex order 1 to 21, which keeps sheetData sorted as required; a
	    // new row must be placed at its position in this order, not simply at the end, if its
	    // index falls between existing ones.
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
	    // The autofilter covers only the header row A1:P1; Excel extends the filtered area down to
	    // the data below when filtering. Columns A to P get dropdowns, including the hidden K, L,
	    // O and P, and column Q gets none.
	    DocumentFormat.OpenXml.Spreadsheet.AutoFilter autoFilter1 = new DocumentFormat.OpenXml.Spreadsheet.AutoFilter() { Reference = "A1:P1" };
	    // Like the sheet's own xr:uid, this identifier is a fixed value, so every generated filter
	    // carries the same one.
	    autoFilter1.SetAttribute(new DocumentFormat.OpenXml.OpenXmlAttribute("xr", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision", "{61AAB64A-28DA-4BB8-8CBD-F18D7317A9A8}"));
	    // Margins are in inches: 0.7 left and right, 0.75 top and bottom, with header and footer
	    // placed 0.3 from the page edge.
	    DocumentFormat.OpenXml.Spreadsheet.PageMargins pageMargins1 = new DocumentFormat.OpenXml.Spreadsheet.PageMargins() { Left = 0.7D, Right = 0.7D, Top = 0.75D, Bottom = 0.75D, Header = 0.3D, Footer = 0.3D };
	    // With FitToPage on in the sheet properties, FitToHeight 0 leaves the number of pages tall
	    // unlimited while FitToWidth keeps its default of 1, so printing shrinks the sheet to one
	    // page wide; Scale 48 only applies if fit-to-page is turned off. Id "rId1" is a
	    // relationship reference, so worksheetPart1 must hold a relationship with exactly that id
	    // for it to resolve.
	    DocumentFormat.OpenXml.Spreadsheet.PageSetup pageSetup1 = new DocumentFormat.OpenXml.Spreadsheet.PageSetup() { PaperSize = (uint)9U, Scale = (uint)48U, FitToHeight = (uint)0U, Orientation = DocumentFormat.OpenXml.Spreadsheet.OrientationValues.Landscape, HorizontalDpi = (uint)300U, VerticalDpi = (uint)300U, Id = "rId1" };

	    // The worksheet schema defines a fixed child sequence: sheet properties, dimension, sheet
	    // views, format properties, columns, sheet data, autofilter, page margins, page setup.
	    // These appends follow it; putting an element out of place yields a file that fails
	    // validation or that Excel repairs when it opens.
	    worksheet1.Append(sheetProperties1);
	    worksheet1.Append(sheetDimension1);
	    worksheet1.Append(sheetViews1);
	    worksheet1.Append(sheetFormatProperties1);
	    worksheet1.Append(columns1);
	    worksheet1.Append(sheetData1);
	    // The autofilter must follow sheetData and come before the page margins in this sequence.
	    worksheet1.Append(autoFilter1);
	    worksheet1.Append(pageMargins1);
	    worksheet1.Append(pageSetup1);
	
	    // Assigning the Worksheet makes the element tree the root of this part; since each element
	    // was appended to its parent before this point, the whole sheet is attached in one step
	    // and is written out when the package is saved.
	    worksheetPart1.Worksheet = worksheet1;
	}
}
