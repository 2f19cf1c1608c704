/*
 * Builds, in memory, the XML of one report worksheet and attaches it to the given WorksheetPart.
 * It sets up namespaces, view and print settings and column widths, then fourteen rows of cells,
 * then page margins, page setup and a drawing link. Most cells carry only a style index into the
 * workbook stylesheet. One cell in row 1 points into the shared string table, and eight cells in
 * rows 6 and 8 hold formulas that show one column of the RawData table as a percentage of the
 * total over that table's column range. The sheet refers to the stylesheet's cell formats, the
 * shared strings, a table named RawData and relationships rId1 and rId2 of worksheetPart3, and it
 * hands the finished tree to the part in a single assignment at the end.
 */
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates
{
    public partial class BTL_StatesBarChartHorisontalWtihDowntimesTemplate: BaseExcelReportGenerator
    {
        // Generates content of worksheetPart3.
        private void GenerateWorksheetPart3Content(WorksheetPart worksheetPart3)
        {
            // Ignorable names the x14ac, xr, xr2 and xr3 prefixes so that a consumer that does not
            // understand them can skip attributes in those namespaces, such as DyDescent on every
            // row below, instead of rejecting the file. Markup compatibility requires each
            // ignorable prefix to be declared, which the calls that follow do.
            Worksheet worksheet3 = new Worksheet(){ MCAttributes = new MarkupCompatibilityAttributes(){ Ignorable = "x14ac xr xr2 xr3" }  };
            // The r prefix is the one the Id properties of PageSetup and Drawing are written
            // under, as r:id, so it has to be in scope for those two references to serialize and
            // resolve.
            worksheet3.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            worksheet3.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            // Declares the namespace that DyDescent belongs to; SheetFormatProperties and every
            // Row below set DyDescent, so removing this declaration would leave those attributes
            // without a bound prefix.
            worksheet3.AddNamespaceDeclaration("x14ac", "http://schemas.microsoft.com/office/spreadsheetml/2009/9/ac");
            worksheet3.AddNamespaceDeclaration("xr", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision");
            worksheet3.AddNamespaceDeclaration("xr2", "http://schemas.microsoft.com/office/spreadsheetml/2015/revision2");
            worksheet3.AddNamespaceDeclaration("xr3", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3");
            // xr:uid is added as a raw namespaced attribute rather than a typed property, so the
            // namespace URI passed here must match the xr declaration above character for
            // character.
            worksheet3.SetAttribute(new DocumentFormat.OpenXml.OpenXmlAttribute("xr", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision", "{00000000-0001-0000-0000-000000000000}"));

            SheetProperties sheetProperties3 = new SheetProperties();
            // With FitToPage set, Excel scales printing by the fitToWidth and fitToHeight settings
            // of PageSetup, each defaulting to 1, so the Scale of 79 given further down does not
            // decide the printed size.
            PageSetupProperties pageSetupProperties2 = new PageSetupProperties(){ FitToPage = true };

            sheetProperties3.Append(pageSetupProperties2);
            // A1:V14 is the used range: rows 1 to 14 built below and columns up to V, the
            // rightmost cell in row 1. If rows or columns are added, this reference should grow
            // with them.
            SheetDimension sheetDimension3 = new SheetDimension(){ Reference = "A1:V14" };

            SheetViews sheetViews3 = new SheetViews();

            // TabSelected makes this sheet the selected tab when the workbook opens.
            // WorkbookViewId 0 refers to the first bookView entry of the workbook part, which has
            // to exist.
            SheetView sheetView3 = new SheetView(){ TabSelected = true, ZoomScaleNormal = (UInt32Value)100U, WorkbookViewId = (UInt32Value)0U };
            Selection selection6 = new Selection(){ ActiveCell = "H3" };
            // The selected range equals the active cell, so the cursor sits on the single cell H3;
            // an active cell outside its selection would be inconsistent.
            selection6.SequenceOfReferences = new ListValue<StringValue>() { InnerText = "H3" };

            sheetView3.Append(selection6);

            sheetViews3.Append(sheetView3);
            // DefaultRowHeight of 14.25 only applies to rows without their own height; every row
            // built here sets 15 with CustomHeight, so the default takes effect from row 15
            // downward.
            SheetFormatProperties sheetFormatProperties3 = new SheetFormatProperties(){ DefaultRowHeight = 14.25D, DyDescent = 0.44999999999999998D };

            Columns columns3 = new Columns();
            // Min and Max are 1-based, inclusive column numbers: 1 to 18 covers A through R, 23 is
            // W and 33 is AG. The three ranges must ascend and must not overlap, and columns
            // without an entry, such as S to V, keep the default width.
            Column column37 = new Column(){ Min = (UInt32Value)1U, Max = (UInt32Value)18U, Width = 9.1328125D, CustomWidth = true };
            Column column38 = new Column(){ Min = (UInt32Value)23U, Max = (UInt32Value)23U, Width = 9.1328125D, CustomWidth = true };
            Column column39 = new Column(){ Min = (UInt32Value)33U, Max = (UInt32Value)33U, Width = 9.1328125D, CustomWidth = true };

            columns3.Append(column37);
            columns3.Append(column38);
            columns3.Append(column39);

            SheetData sheetData4 = new SheetData();

            // Spans "1:22" is a hint that the row's cells lie within columns 1 to 22, that is A to
            // V, matching the sheet dimension. Height 15 only takes effect because CustomHeight is
            // true, and every row in this method uses the same settings.
            Row row87 = new Row(){ RowIndex = (UInt32Value)1U, Spans = new ListValue<StringValue>() { InnerText = "1:22" }, Height = 15D, CustomHeight = true, DyDescent = 0.44999999999999998D };

            // A cell with only a StyleIndex holds no value and exists to carry formatting. The
            // index is zero-based into the stylesheet's CellFormats, so index 1 is the second
            // format, and every index used here must exist there.
            Cell cell507 = new Cell(){ CellReference = "A1", StyleIndex = (UInt32Value)1U };

            Cell cell508 = new Cell(){ CellReference = "B1", StyleIndex = (UInt32Value)1U };

            Cell cell509 = new Cell(){ CellReference = "C1", StyleIndex = (UInt32Value)1U };

            Cell cell510 = new Cell(){ CellReference = "D1", StyleIndex = (UInt32Value)24U };

            // With DataType SharedString, the text "9" is not shown as the number nine. It is a
            // zero-based index, so it selects the tenth entry of the workbook's shared string
            // table, which must have at least ten items.
            Cell cell511 = new Cell(){ CellReference = "E1", StyleIndex = (UInt32Value)21U, DataType = CellValues.SharedString };
            CellValue cellValue45 = new CellValue();
            cellValue45.Text = "9";

            cell511.Append(cellValue45);

            Cell cell512 = new Cell(){ CellReference = "F1", StyleIndex = (UInt32Value)24U };

            Cell cell513 = new Cell(){ CellReference = "H1", StyleIndex = (UInt32Value)1U };

            Cell cell514 = new Cell(){ CellReference = "I1", StyleIndex = (UInt32Value)1U };

            Cell cell515 = new Cell(){ CellReference = "J1", StyleIndex = (UInt32Value)1U };

            Cell cell516 = new Cell(){ CellReference = "U1", StyleIndex = (UInt32Value)25U };

            Cell cell517 = new Cell(){ CellReference = "V1", StyleIndex = (UInt32Value)25U };

            // Cells must be appended in ascending column order within the row; G1 and K1 to T1
            // have no cell element and show default formatting.
            row87.Append(cell507);
            row87.Append(cell508);
            row87.Append(cell509);
            row87.Append(cell510);
            row87.Append(cell511);
            row87.Append(cell512);
            row87.Append(cell513);
            row87.Append(cell514);
            row87.Append(cell515);
            row87.Append(cell516);
            row87.Append(cell517);

            Row row88 = new Row(){ RowIndex = (UInt32Value)2U, Spans = new ListValue<StringValue>() { InnerText = "1:22" }, Height = 15D, CustomHeight = true, DyDescent = 0.44999999999999998D };

            Cell cell518 = new Cell(){ CellReference = "A2", StyleIndex = (UInt32Value)1U };

            Cell cell519 = new Cell(){ CellReference = "B2", StyleIndex = (UInt32Value)1U };

            Cell cell520 = new Cell(){ CellReference = "C2", StyleIndex = (UInt32Value)1U };

            Cell cell521 = new Cell(){ CellReference = "D2", StyleIndex = (UInt32Value)1U };

            Cell cell522 = new Cell(){ CellReference = "E2", StyleIndex = (UInt32Value)1U };

            // Row 2 has no F2 element, so the run of style 19 starts at G2 and ends at P2, while
            // A2 to E2 keep style 1.
            Cell cell523 = new Cell(){ CellReference = "G2", StyleIndex = (UInt32Value)19U };

            Cell cell524 = new Cell(){ CellReference = "H2", StyleIndex = (UInt32Value)19U };

            Cell cell525 = new Cell(){ CellReference = "I2", StyleIndex = (UInt32Value)19U };

            Cell cell526 = new Cell(){ CellReference = "J2", StyleIndex = (UInt32Value)19U };

            Cell cell527 = new Cell(){ CellReference = "K2", StyleIndex = (UInt32Value)19U };

            Cell cell528 = new Cell(){ CellReference = "L2", StyleIndex = (UInt32Value)19U };

            Cell cell529 = new Cell(){ CellReference = "M2", StyleIndex = (UInt32Value)19U };

            Cell cell530 = new Cell(){ CellReference = "N2", StyleIndex = (UInt32Value)19U };

            Cell cell531 = new Cell(){ CellReference = "O2", StyleIndex = (UInt32Value)19U };

            Cell cell532 = new Cell(){ CellReference = "P2", StyleIndex = (UInt32Value)19U };

            row88.Append(cell518);
            row88.Append(cell519);
            row88.Append(cell520);
            row88.Append(cell521);
            row88.Append(cell522);
            row88.Append(cell523);
            row88.Append(cell524);
            row88.Append(cell525);
            row88.Append(cell526);
            row88.Append(cell527);
            row88.Append(cell528);
            row88.Append(cell529);
            row88.Append(cell530);
            row88.Append(cell531);
            row88.Append(cell532);

            Row row89 = new Row(){ RowIndex = (UInt32Value)3U, Spans = new ListValue<StringValue>() { InnerText = "1:22" }, Height = 15D, CustomHeight = true, DyDescent = 0.44999999999999998D };

            Cell cell533 = new Cell(){ CellReference = "A3", StyleIndex = (UInt32Value)1U };

            Cell cell534 = new Cell(){ CellReference = "B3", StyleIndex = (UInt32Value)1U };

            Cell cell535 = new Cell(){ CellReference = "C3", StyleIndex = (UInt32Value)1U };

            Cell cell536 = new Cell(){ CellReference = "D3", StyleIndex = (UInt32Value)1U };

            Cell cell537 = new Cell(){ CellReference = "E3", StyleIndex = (UInt32Value)1U };

            // Rows 3 and 4 share one layout: style 1 across A to E, then style 22 from F through
            // R.
            Cell cell538 = new Cell(){ CellReference = "F3", StyleIndex = (UInt32Value)22U };

            Cell cell539 = new Cell(){ CellReference = "G3", StyleIndex = (UInt32Value)22U };

            Cell cell540 = new Cell(){ CellReference = "H3", StyleIndex = (UInt32Value)22U };

            Cell cell541 = new Cell(){ CellReference = "I3", StyleIndex = (UInt32Value)22U };

            Cell cell542 = new Cell(){ CellReference = "J3", StyleIndex = (UInt32Value)22U };

            Cell cell543 = new Cell(){ CellReference = "K3", StyleIndex = (UInt32Value)22U };

            Cell cell544 = new Cell(){ CellReference = "L3", StyleIndex = (UInt32Value)22U };

            Cell cell545 = new Cell(){ CellReference = "M3", StyleIndex = (UInt32Value)22U };

            Cell cell546 = new Cell(){ CellReference = "N3", StyleIndex = (UInt32Value)22U };

            Cell cell547 = new Cell(){ CellReference = "O3", StyleIndex = (UInt32Value)22U };

            Cell cell548 = new Cell(){ CellReference = "P3", StyleIndex = (UInt32Value)22U };

            Cell cell549 = new Cell(){ CellReference = "Q3", StyleIndex = (UInt32Value)22U };

            Cell cell550 = new Cell(){ CellReference = "R3", StyleIndex = (UInt32Value)22U };

            row89.Append(cell533);
            row89.Append(cell534);
            row89.Append(cell535);
            row89.Append(cell536);
            row89.Append(cell537);
            row89.Append(cell538);
            row89.Append(cell539);
            row89.Append(cell540);
            row89.Append(cell541);
            row89.Append(cell542);
            row89.Append(cell543);
            row89.Append(cell544);
            row89.Append(cell545);
            row89.Append(cell546);
            row89.Append(cell547);
            row89.Append(cell548);
            row89.Append(cell549);
            row89.Append(cell550);

            Row row90 = new Row(){ RowIndex = (UInt32Value)4U, Spans = new ListValue<StringValue>() { InnerText = "1:22" }, Height = 15D, CustomHeight = true, DyDescent = 0.44999999999999998D };

            Cell cell551 = new Cell(){ CellReference = "A4", StyleIndex = (UInt32Value)1U };

            Cell cell552 = new Cell(){ CellReference = "B4", StyleIndex = (UInt32Value)1U };

            Cell cell553 = new Cell(){ CellReference = "C4", StyleIndex = (UInt32Value)1U };

            Cell cell554 = new Cell(){ CellReference = "D4", StyleIndex = (UInt32Value)1U };

            Cell cell555 = new Cell(){ CellReference = "E4", StyleIndex = (UInt32Value)1U };

            Cell cell556 = new Cell(){ CellReference = "F4", StyleIndex = (UInt32Value)22U };

            Cell cell557 = new Cell(){ CellReference = "G4", StyleIndex = (UInt32Value)22U };

            Cell cell558 = new Cell(){ CellReference = "H4", StyleIndex = (UInt32Value)22U };

            Cell cell559 = new Cell(){ CellReference = "I4", StyleIndex = (UInt32Value)22U };

            Cell cell560 = new Cell(){ CellReference = "J4", StyleIndex = (UInt32Value)22U };

            Cell cell561 = new Cell(){ CellReference = "K4", StyleIndex = (UInt32Value)22U };

            Cell cell562 = new Cell(){ CellReference = "L4", StyleIndex = (UInt32Value)22U };

            Cell cell563 = new Cell(){ CellReference = "M4", StyleIndex = (UInt32Value)22U };

            Cell cell564 = new Cell(){ CellReference = "N4", StyleIndex = (UInt32Value)22U };

            Cell cell565 = new Cell(){ CellReference = "O4", StyleIndex = (UInt32Value)22U };

            Cell cell566 = new Cell(){ CellReference = "P4", StyleIndex = (UInt32Value)22U };

            Cell cell567 = new Cell(){ CellReference = "Q4", StyleIndex = (UInt32Value)22U };

            Cell cell568 = new Cell(){ CellReference = "R4", StyleIndex = (UInt32Value)22U };

            row90.Append(cell551);
            row90.Append(cell552);
            row90.Append(cell553);
            row90.Append(cell554);
            row90.Append(cell555);
            row90.Append(cell556);
            row90.Append(cell557);
            row90.Append(cell558);
            row90.Append(cell559);
            row90.Append(cell560);
            row90.Append(cell561);
            row90.Append(cell562);
            row90.Append(cell563);
            row90.Append(cell564);
            row90.Append(cell565);
            row90.Append(cell566);
            row90.Append(cell567);
            row90.Append(cell568);

            Row row91 = new Row(){ RowIndex = (UInt32Value)5U, Spans = new ListValue<StringValue>() { InnerText = "1:22" }, Height = 15D, CustomHeight = true, DyDescent = 0.44999999999999998D };

            // Row 5 has no cells in A to E, so those columns show default formatting, and style 23
            // covers F5 to R5.
            Cell cell569 = new Cell(){ CellReference = "F5", StyleIndex = (UInt32Value)23U };

            Cell cell570 = new Cell(){ CellReference = "G5", StyleIndex = (UInt32Value)23U };

            Cell cell571 = new Cell(){ CellReference = "H5", StyleIndex = (UInt32Value)23U };

            Cell cell572 = new Cell(){ CellReference = "I5", StyleIndex = (UInt32Value)23U };

            Cell cell573 = new Cell(){ CellReference = "J5", StyleIndex = (UInt32Value)23U };

            Cell cell574 = new Cell(){ CellReference = "K5", StyleIndex = (UInt32Value)23U };

            Cell cell575 = new Cell(){ CellReference = "L5", StyleIndex = (UInt32Value)23U };

            Cell cell576 = new Cell(){ CellReference = "M5", StyleIndex = (UInt32Value)23U };

            Cell cell577 = new Cell(){ CellReference = "N5", StyleIndex = (UInt32Value)23U };

            Cell cell578 = new Cell(){ CellReference = "O5", StyleIndex = (UInt32Value)23U };

            Cell cell579 = new Cell(){ CellReference = "P5", StyleIndex = (UInt32Value)23U };

            Cell cell580 = new Cell(){ CellReference = "Q5", StyleIndex = (UInt32Value)23U };

            Cell cell581 = new Cell(){ CellReference = "R5", StyleIndex = (UInt32Value)23U };

            row91.Append(cell569);
            row91.Append(cell570);
            row91.Append(cell571);
            row91.Append(cell572);
            row91.Append(cell573);
            row91.Append(cell574);
            row91.Append(cell575);
            row91.Append(cell576);
            row91.Append(cell577);
            row91.Append(cell578);
            row91.Append(cell579);
            row91.Append(cell580);
            row91.Append(cell581);

            Row row92 = new Row(){ RowIndex = (UInt32Value)6U, Spans = new ListValue<StringValue>() { InnerText = "1:22" }, Height = 15D, CustomHeight = true, DyDescent = 0.44999999999999998D };

            // Rows 6 and 8 repeat a four-cell group: a cell with its own style index, then a
            // formula label, then an empty style 20 cell and a style 18 cell. Across the two rows
            // this gives eight labels, each paired with a distinct format: 9, 13, 11 and 14 in row
            // 6, and 15, 16, 26 and 17 in row 8.
            Cell cell582 = new Cell(){ CellReference = "C6", StyleIndex = (UInt32Value)9U };

            // DataType String marks the cached result as text, so the CellValue appended after the
            // formula is read as a string rather than a number.
            Cell cell583 = new Cell(){ CellReference = "D6", StyleIndex = (UInt32Value)20U, DataType = CellValues.String };
            CellFormula cellFormula11 = new CellFormula();
            // The double-bracket reference takes every RawData column from the Производство column
            // through the Не определено column, so the denominator is the sum of that whole block.
            // Example: if the Производство column sums to 42 and the block to 1000, 42/1000*100 =
            // 4.2 and the label reads as in the cached text. If the block sums to 0, IF yields ""
            // and the cell shows the prefix followed directly by " %", so no division by zero
            // occurs.
            cellFormula11.Text = "CONCATENATE(\"Производство - \",IF(SUM(RawData[[Производство]:[Не определено]]) = 0,\"\",  TEXT(SUM(RawData[Производство])/SUM(RawData[[Производство]:[Не определено]])*100,\"0,0\")),\" %\")";
            CellValue cellValue46 = new CellValue();
            // The cached result is stored next to the formula; a reader that does not evaluate
            // formulas shows this text as it stands. Its comma decimal comes from how the format
            // code "0,0" was applied when the value was computed.
            cellValue46.Text = "Производство - 4,2 %";

            cell583.Append(cellFormula11);
            cell583.Append(cellValue46);

            Cell cell584 = new Cell(){ CellReference = "E6", StyleIndex = (UInt32Value)20U };

            Cell cell585 = new Cell(){ CellReference = "F6", StyleIndex = (UInt32Value)18U };

            Cell cell586 = new Cell(){ CellReference = "G6", StyleIndex = (UInt32Value)13U };

            Cell cell587 = new Cell(){ CellReference = "H6", StyleIndex = (UInt32Value)20U, DataType = CellValues.String };
            CellFormula cellFormula12 = new CellFormula();
            // Same formula as D6; only the leading text and the numerator column change. To add a
            // category, copy this pattern, change both, and keep the denominator range so that all
            // labels divide by the same total.
            cellFormula12.Text = "CONCATENATE(\"Наладка - \",IF(SUM(RawData[[Производство]:[Не определено]]) = 0,\"\",  TEXT(SUM(RawData[Наладка])/SUM(RawData[[Производство]:[Не определено]])*100,\"0,0\")),\" %\")";
            CellValue cellValue47 = new CellValue();
            cellValue47.Text = "Наладка - 6,8 %";

            cell587.Append(cellFormula12);
            cell587.Append(cellValue47);

            Cell cell588 = new Cell(){ CellReference = "I6", StyleIndex = (UInt32Value)20U };

            Cell cell589 = new Cell(){ CellReference = "J6", StyleIndex = (UInt32Value)18U };

            Cell cell590 = new Cell(){ CellReference = "K6", StyleIndex = (UInt32Value)11U };

            Cell cell591 = new Cell(){ CellReference = "L6", StyleIndex = (UInt32Value)20U, DataType = CellValues.String };
            CellFormula cellFormula13 = new CellFormula();
            // The numerator column name contains a space; inside a structured reference it stays
            // as written within the brackets, with no extra quoting.
            cellFormula13.Text = "CONCATENATE(\"Аварийный стоп - \",IF(SUM(RawData[[Производство]:[Не определено]]) = 0,\"\",  TEXT(SUM(RawData[Аварийный стоп])/SUM(RawData[[Производство]:[Не определено]])*100,\"0,0\")),\" %\")";
            CellValue cellValue48 = new CellValue();
            cellValue48.Text = "Аварийный стоп - 9,3 %";

            cell591.Append(cellFormula13);
            cell591.Append(cellValue48);

            Cell cell592 = new Cell(){ CellReference = "M6", StyleIndex = (UInt32Value)20U };

            Cell cell593 = new Cell(){ CellReference = "N6", StyleIndex = (UInt32Value)18U };

            Cell cell594 = new Cell(){ CellReference = "O6", StyleIndex = (UInt32Value)14U };

            Cell cell595 = new Cell(){ CellReference = "P6", StyleIndex = (UInt32Value)20U, DataType = CellValues.String };
            CellFormula cellFormula14 = new CellFormula();
            // The Простой share uses the same shared denominator, so its percentage adds up with
            // the other seven labels only when all eight columns lie inside that range.
            cellFormula14.Text = "CONCATENATE(\"Простой - \",IF(SUM(RawData[[Производство]:[Не определено]]) = 0,\"\",  TEXT(SUM(RawData[Простой])/SUM(RawData[[Производство]:[Не определено]])*100,\"0,0\")),\" %\")";
            CellValue cellValue49 = new CellValue();
            cellValue49.Text = "Простой - 11,9 %";

            cell595.Append(cellFormula14);
            cell595.Append(cellValue49);

            Cell cell596 = new Cell(){ CellReference = "Q6", StyleIndex = (UInt32Value)20U };

            Cell cell597 = new Cell(){ CellReference = "R6", StyleIndex = (UInt32Value)8U };

            row92.Append(cell582);
            row92.Append(cell583);
            row92.Append(cell584);
            row92.Append(cell585);
            row92.Append(cell586);
            row92.Append(cell587);
            row92.Append(cell588);
            row92.Append(cell589);
            row92.Append(cell590);
            row92.Append(cell591);
            row92.Append(cell592);
            row92.Append(cell593);
            row92.Append(cell594);
            row92.Append(cell595);
            row92.Append(cell596);
            row92.Append(cell597);

            // StyleIndex 10 with CustomFormat true makes the row style apply to the columns of row
            // 7 that have no cell element, A to C here. Without CustomFormat the row style is
            // ignored.
            Row row93 = new Row(){ RowIndex = (UInt32Value)7U, Spans = new ListValue<StringValue>() { InnerText = "1:22" }, StyleIndex = (UInt32Value)10U, CustomFormat = true, Height = 15D, CustomHeight = true, DyDescent = 0.44999999999999998D };

            // D7 through R7 carry their own style 12, which overrides the row style 10 for those
            // columns.
            Cell cell598 = new Cell(){ CellReference = "D7", StyleIndex = (UInt32Value)12U };

            Cell cell599 = new Cell(){ CellReference = "E7", StyleIndex = (UInt32Value)12U };

            Cell cell600 = new Cell(){ CellReference = "F7", StyleIndex = (UInt32Value)12U };

            Cell cell601 = new Cell(){ CellReference = "G7", StyleIndex = (UInt32Value)12U };

            Cell cell602 = new Cell(){ CellReference = "H7", StyleIndex = (UInt32Value)12U };

            Cell cell603 = new Cell(){ CellReference = "I7", StyleIndex = (UInt32Value)12U };

            Cell cell604 = new Cell(){ CellReference = "J7", StyleIndex = (UInt32Value)12U };

            Cell cell605 = new Cell(){ CellReference = "K7", StyleIndex = (UInt32Value)12U };

            Cell cell606 = new Cell(){ CellReference = "L7", StyleIndex = (UInt32Value)12U };

            Cell cell607 = new Cell(){ CellReference = "M7", StyleIndex = (UInt32Value)12U };

            Cell cell608 = new Cell(){ CellReference = "N7", StyleIndex = (UInt32Value)12U };

            Cell cell609 = new Cell(){ CellReference = "O7", StyleIndex = (UInt32Value)12U };

            Cell cell610 = new Cell(){ CellReference = "P7", StyleIndex = (UInt32Value)12U };

            Cell cell611 = new Cell(){ CellReference = "Q7", StyleIndex = (UInt32Value)12U };

            Cell cell612 = new Cell(){ CellReference = "R7", StyleIndex = (UInt32Value)12U };

            row93.Append(cell598);
            row93.Append(cell599);
            row93.Append(cell600);
            row93.Append(cell601);
            row93.Append(cell602);
            row93.Append(cell603);
            row93.Append(cell604);
            row93.Append(cell605);
            row93.Append(cell606);
            row93.Append(cell607);
            row93.Append(cell608);
            row93.Append(cell609);
            row93.Append(cell610);
            row93.Append(cell611);
            row93.Append(cell612);

            Row row94 = new Row(){ RowIndex = (UInt32Value)8U, Spans = new ListValue<StringValue>() { InnerText = "1:22" }, Height = 15D, CustomHeight = true, DyDescent = 0.44999999999999998D };

            // Row 8 repeats the row 6 group layout for four more categories, from C8 to R8.
            Cell cell613 = new Cell(){ CellReference = "C8", StyleIndex = (UInt32Value)15U };

            Cell cell614 = new Cell(){ CellReference = "D8", StyleIndex = (UInt32Value)20U, DataType = CellValues.String };
            CellFormula cellFormula15 = new CellFormula();
            // The Не доступен column has to lie between the Производство and Не определено columns
            // of RawData. A numerator column outside that block would not be counted in the total
            // it is divided by.
            cellFormula15.Text = "CONCATENATE(\"Не доступен - \", IF(SUM(RawData[[Производство]:[Не определено]]) = 0,\"\", TEXT(SUM(RawData[Не доступен])/SUM(RawData[[Производство]:[Не определено]])*100,\"0,0\")),\" %\")";
            CellValue cellValue50 = new CellValue();
            cellValue50.Text = "Не доступен - 14,4 %";

            cell614.Append(cellFormula15);
            cell614.Append(cellValue50);

            Cell cell615 = new Cell(){ CellReference = "E8", StyleIndex = (UInt32Value)20U };

            Cell cell616 = new Cell(){ CellReference = "F8", StyleIndex = (UInt32Value)18U };

            Cell cell617 = new Cell(){ CellReference = "G8", StyleIndex = (UInt32Value)16U };

            Cell cell618 = new Cell(){ CellReference = "H8", StyleIndex = (UInt32Value)20U, DataType = CellValues.String };
            CellFormula cellFormula16 = new CellFormula();
            // ТОиР is a column name of RawData as written; the structured reference must match the
            // table header exactly or the formula returns an error.
            cellFormula16.Text = "CONCATENATE(\"ТОиР - \",IF(SUM(RawData[[Производство]:[Не определено]]) = 0,\"\",  TEXT(SUM(RawData[ТОиР])/SUM(RawData[[Производство]:[Не определено]])*100,\"0,0\")),\" %\")";
            CellValue cellValue51 = new CellValue();
            cellValue51.Text = "ТОиР - 16,9 %";

            cell618.Append(cellFormula16);
            cell618.Append(cellValue51);

            Cell cell619 = new Cell(){ CellReference = "I8", StyleIndex = (UInt32Value)20U };

            Cell cell620 = new Cell(){ CellReference = "J8", StyleIndex = (UInt32Value)18U };

            Cell cell621 = new Cell(){ CellReference = "K8", StyleIndex = (UInt32Value)26U };

            Cell cell622 = new Cell(){ CellReference = "L8", StyleIndex = (UInt32Value)20U, DataType = CellValues.String };
            CellFormula cellFormula17 = new CellFormula();
            cellFormula17.Text = "CONCATENATE(\"Внедрение - \",IF(SUM(RawData[[Производство]:[Не определено]]) = 0,\"\",  TEXT(SUM(RawData[Внедрение])/SUM(RawData[[Производство]:[Не определено]])*100,\"0,0\")),\" %\")";
            CellValue cellValue52 = new CellValue();
            cellValue52.Text = "Внедрение - 16,9 %";

            cell622.Append(cellFormula17);
            cell622.Append(cellValue52);

            // M8 and N8 have no cell elements, so O8 comes right after L8 in the row; column order
            // still ascends as required.
            Cell cell625 = new Cell(){ CellReference = "O8", StyleIndex = (UInt32Value)17U };

            Cell cell626 = new Cell(){ CellReference = "P8", StyleIndex = (UInt32Value)20U, DataType = CellValues.String };
            CellFormula cellFormula18 = new CellFormula();
            // Не определено is the right edge of the denominator range, so moving or renaming that
            // RawData column changes which columns every label divides by.
            cellFormula18.Text = "CONCATENATE(\"Не определено - \", IF(SUM(RawData[[Производство]:[Не определено]]) = 0,\"\", TEXT(SUM(RawData[Не определено])/SUM(RawData[[Производство]:[Не определено]])*100,\"0,0\")),\" %\")";
            CellValue cellValue53 = new CellValue();
            cellValue53.Text = "Не определено - 16,9 %";

            cell626.Append(cellFormula18);
            cell626.Append(cellValue53);

            Cell cell627 = new Cell(){ CellReference = "Q8", StyleIndex = (UInt32Value)20U };

            Cell cell628 = new Cell(){ CellReference = "R8", StyleIndex = (UInt32Value)18U };

            row94.Append(cell613);
            row94.Append(cell614);
            row94.Append(cell615);
            row94.Append(cell616);
            row94.Append(cell617);
            row94.Append(cell618);
            row94.Append(cell619);
            row94.Append(cell620);
            row94.Append(cell621);
            row94.Append(cell622);
            row94.Append(cell625);
            row94.Append(cell626);
            row94.Append(cell627);
            row94.Append(cell628);
            // Rows 9 to 14 have no cells. They exist only to carry the custom 15-point height, so
            // they match the rows above instead of falling back to the 14.25 default.
            Row row95 = new Row(){ RowIndex = (UInt32Value)9U, Spans = new ListValue<StringValue>() { InnerText = "1:22" }, Height = 15D, CustomHeight = true, DyDescent = 0.44999999999999998D };
            Row row96 = new Row(){ RowIndex = (UInt32Value)10U, Spans = new ListValue<StringValue>() { InnerText = "1:22" }, Height = 15D, CustomHeight = true, DyDescent = 0.44999999999999998D };
            Row row97 = new Row(){ RowIndex = (UInt32Value)11U, Spans = new ListValue<StringValue>() { InnerText = "1:22" }, Height = 15D, CustomHeight = true, DyDescent = 0.44999999999999998D };
            Row row98 = new Row(){ RowIndex = (UInt32Value)12U, Spans = new ListValue<StringValue>() { InnerText = "1:22" }, Height = 15D, CustomHeight = true, DyDescent = 0.44999999999999998D };
            Row row99 = new Row(){ RowIndex = (UInt32Value)13U, Spans = new ListValue<StringValue>() { InnerText = "1:22" }, Height = 15D, CustomHeight = true, DyDescent = 0.44999999999999998D };
            Row row100 = new Row(){ RowIndex = (UInt32Value)14U, Spans = new ListValue<StringValue>() { InnerText = "1:22" }, Height = 15D, CustomHeight = true, DyDescent = 0.44999999999999998D };

            // Rows must be appended in ascending RowIndex order, from 1 to 14, for the sheet data
            // to be valid.
            sheetData4.Append(row87);
            sheetData4.Append(row88);
            sheetData4.Append(row89);
            sheetData4.Append(row90);
            sheetData4.Append(row91);
            sheetData4.Append(row92);
            sheetData4.Append(row93);
            sheetData4.Append(row94);
            sheetData4.Append(row95);
            sheetData4.Append(row96);
            sheetData4.Append(row97);
            sheetData4.Append(row98);
            sheetData4.Append(row99);
            sheetData4.Append(row100);

            // Margins are in inches: 0.7 on the left and right, 0.75 at the top and bottom, and
            // 0.3 for the header and footer bands.
            PageMargins pageMargins3 = new PageMargins(){ Left = 0.69999999999999996D, Right = 0.69999999999999996D, Top = 0.75D, Bottom = 0.75D, Header = 0.29999999999999999D, Footer = 0.29999999999999999D };
            // PaperSize 9 is the Open XML code for A4, printed in landscape. Id rId1 must name a
            // relationship of worksheetPart3, the printer settings link for this element.
            PageSetup pageSetup2 = new PageSetup(){ PaperSize = (UInt32Value)9U, Scale = (UInt32Value)79U, Orientation = OrientationValues.Landscape, Id = "rId1" };
            // rId2 must be a relationship of worksheetPart3 to a DrawingsPart; anything anchored
            // on this sheet comes from that part, not from the cells above.
            Drawing drawing4 = new Drawing(){ Id = "rId2" };

            // Worksheet children are appended in the order the schema fixes: sheet properties,
            // dimension, views, format properties, columns, sheet data, margins, page setup,
            // drawing. Reordering them produces a file that Excel reports as needing repair.
            worksheet3.Append(sheetProperties3);
            worksheet3.Append(sheetDimension3);
            worksheet3.Append(sheetViews3);
            worksheet3.Append(sheetFormatProperties3);
            worksheet3.Append(columns3);
            worksheet3.Append(sheetData4);
            worksheet3.Append(pageMargins3);
            worksheet3.Append(pageSetup2);
            worksheet3.Append(drawing4);

            // Assigning the tree attaches it to the part, and the part writes it when the package
            // is saved.
            worksheetPart3.Worksheet = worksheet3;
        }
    }
}
