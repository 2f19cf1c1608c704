/*
 * Builds the full XML tree of one worksheet in memory with the Open XML SDK and sets it as the
 * given WorksheetPart's Worksheet. The sheet holds a header row of shared-string references and
 * two data rows that the formulas address as table RawData. Each data row has a number in A, a
 * shared-string index in B, eight numeric columns, a row total computed by SUM, and eight text
 * formulas that express one column each as hours and a share of the total. Elements are created
 * first and then appended to the Worksheet in the order the SpreadsheetML schema requires. The
 * relationship ids, style indexes and shared-string indexes written here work only if the
 * workbook's other parts define them.
 */
#nullable disable
using System;
using System.Linq;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Drawing;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates
{
    public partial class BTL_StatesBarChartHorisontalWtihDowntimesTemplate : BaseExcelReportGenerator
    {
        // Generates content of worksheetPart2.
        private void GenerateWorksheetPart2Content(WorksheetPart worksheetPart2)
        {
            // The Ignorable list names four prefixes that readers may skip. Each prefix must also
            // be declared as a namespace on this element, which the calls below do, or the list
            // cannot be resolved.
            Worksheet worksheet2 = new Worksheet() { MCAttributes = new MarkupCompatibilityAttributes() { Ignorable = "x14ac xr xr2 xr3" } };
            worksheet2.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            worksheet2.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            // The x14ac declaration is needed by the DyDescent attributes set later on the rows
            // and on the sheet format properties.
            worksheet2.AddNamespaceDeclaration("x14ac", "http://schemas.microsoft.com/office/spreadsheetml/2009/9/ac");
            worksheet2.AddNamespaceDeclaration("xr", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision");
            worksheet2.AddNamespaceDeclaration("xr2", "http://schemas.microsoft.com/office/spreadsheetml/2015/revision2");
            worksheet2.AddNamespaceDeclaration("xr3", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3");
            // http://schemas.microsoft.com/office/spreadsheetml/2014/revision
            worksheet2.SetAttribute(new OpenXmlAttribute("xr", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision", "{00000000-0001-0000-0100-000000000000}"));
            // Declares the used range as columns A to S and rows 1 to 3, matching the 19 cells in
            // each of the three rows built below; keep it in step if rows or columns are added.
            SheetDimension sheetDimension1 = new SheetDimension() { Reference = "A1:S3" };

            SheetViews sheetViews1 = new SheetViews();

            // TopLeftCell B1 opens the sheet scrolled one column to the right, so column A is out
            // of view at first. WorkbookViewId 0 ties this view to the first workbook view.
            SheetView sheetView1 = new SheetView() { TopLeftCell = "B1", WorkbookViewId = (UInt32Value)0U };
            // ActiveCell and the selected range both name I12, which lies outside the filled A1:S3
            // area; the two values must name the same cell for the selection to agree.
            Selection selection1 = new Selection() { ActiveCell = "I12" };
            selection1.SequenceOfReferences = new ListValue<StringValue>() { InnerText = "I12" };

            sheetView1.Append(selection1);

            sheetViews1.Append(sheetView1);
            // Default height in points for rows that set no height of their own.
            SheetFormatProperties sheetFormatProperties1 = new SheetFormatProperties() { DefaultRowHeight = 14.25D, DyDescent = 0.45D };

            // Widths are set only for columns 2 to 19 (B to S), with one Column element each and
            // Min equal to Max, so column A keeps the default width. CustomWidth marks every width
            // as set by hand, and BestFit on B and K marks those two as fitted to content.
            Columns columns1 = new Columns();
            // Column numbers are one-based: Min 2 is column B and Min 19 is column S.
            Column column1 = new Column() { Min = (UInt32Value)2U, Max = (UInt32Value)2U, Width = 20.1328125D, BestFit = true, CustomWidth = true };
            Column column2 = new Column() { Min = (UInt32Value)3U, Max = (UInt32Value)3U, Width = 16D, CustomWidth = true };
            Column column3 = new Column() { Min = (UInt32Value)4U, Max = (UInt32Value)4U, Width = 13.73046875D, CustomWidth = true };
            Column column4 = new Column() { Min = (UInt32Value)5U, Max = (UInt32Value)5U, Width = 18.1328125D, CustomWidth = true };
            Column column5 = new Column() { Min = (UInt32Value)6U, Max = (UInt32Value)6U, Width = 13.73046875D, CustomWidth = true };
            Column column6 = new Column() { Min = (UInt32Value)7U, Max = (UInt32Value)7U, Width = 14.59765625D, CustomWidth = true };
            Column column7 = new Column() { Min = (UInt32Value)8U, Max = (UInt32Value)8U, Width = 13.73046875D, CustomWidth = true };
            Column column8 = new Column() { Min = (UInt32Value)9U, Max = (UInt32Value)9U, Width = 17.59765625D, CustomWidth = true };
            Column column9 = new Column() { Min = (UInt32Value)10U, Max = (UInt32Value)10U, Width = 14.59765625D, CustomWidth = true };
            Column column10 = new Column() { Min = (UInt32Value)11U, Max = (UInt32Value)11U, Width = 12.59765625D, BestFit = true, CustomWidth = true };
            Column column11 = new Column() { Min = (UInt32Value)12U, Max = (UInt32Value)12U, Width = 18.265625D, CustomWidth = true };
            Column column12 = new Column() { Min = (UInt32Value)13U, Max = (UInt32Value)13U, Width = 16D, CustomWidth = true };
            Column column13 = new Column() { Min = (UInt32Value)14U, Max = (UInt32Value)14U, Width = 14.265625D, CustomWidth = true };
            Column column14 = new Column() { Min = (UInt32Value)15U, Max = (UInt32Value)15U, Width = 18.1328125D, CustomWidth = true };
            Column column15 = new Column() { Min = (UInt32Value)16U, Max = (UInt32Value)16U, Width = 14.265625D, CustomWidth = true };
            Column column16 = new Column() { Min = (UInt32Value)17U, Max = (UInt32Value)17U, Width = 14.59765625D, CustomWidth = true };
            Column column17 = new Column() { Min = (UInt32Value)18U, Max = (UInt32Value)18U, Width = 14.265625D, CustomWidth = true };
            Column column18 = new Column() { Min = (UInt32Value)19U, Max = (UInt32Value)19U, Width = 17.59765625D, CustomWidth = true };

            // The col ranges are appended in ascending, non-overlapping order, which the format
            // expects.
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
            columns1.Append(column11);
            columns1.Append(column12);
            columns1.Append(column13);
            columns1.Append(column14);
            columns1.Append(column15);
            columns1.Append(column16);
            columns1.Append(column17);
            columns1.Append(column18);

            // SheetData receives three rows in ascending RowIndex. Each row lists its cells from A
            // to S.
            SheetData sheetData1 = new SheetData();

            // Spans 1:19 is a hint that this row's cells lie in columns 1 to 19; it must cover
            // every cell the row holds.
            Row row1 = new Row() { RowIndex = (UInt32Value)1U, Spans = new ListValue<StringValue>() { InnerText = "1:19" }, DyDescent = 0.45D };

            // Header cells are shared-string cells. The CellValue text is a zero-based index into
            // the workbook's shared string table, not the caption itself, so each index must exist
            // in that table.
            Cell cell1 = new Cell() { CellReference = "A1", StyleIndex = (UInt32Value)2U, DataType = CellValues.SharedString };
            CellValue cellValue1 = new CellValue();
            cellValue1.Text = "10";

            cell1.Append(cellValue1);

            Cell cell2 = new Cell() { CellReference = "B1", StyleIndex = (UInt32Value)2U, DataType = CellValues.SharedString };
            CellValue cellValue2 = new CellValue();
            cellValue2.Text = "11";

            cell2.Append(cellValue2);

            // C1 to I1 use style 3, while A1 and B1 use style 2. Every StyleIndex is a position in
            // the stylesheet's cell format list and must be in range there.
            Cell cell3 = new Cell() { CellReference = "C1", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
            CellValue cellValue3 = new CellValue();
            cellValue3.Text = "0";

            cell3.Append(cellValue3);

            Cell cell4 = new Cell() { CellReference = "D1", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
            CellValue cellValue4 = new CellValue();
            cellValue4.Text = "1";

            cell4.Append(cellValue4);

            Cell cell5 = new Cell() { CellReference = "E1", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
            CellValue cellValue5 = new CellValue();
            cellValue5.Text = "2";

            cell5.Append(cellValue5);

            Cell cell6 = new Cell() { CellReference = "F1", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
            CellValue cellValue6 = new CellValue();
            cellValue6.Text = "3";

            cell6.Append(cellValue6);

            Cell cell7 = new Cell() { CellReference = "G1", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
            CellValue cellValue7 = new CellValue();
            cellValue7.Text = "4";

            cell7.Append(cellValue7);

            Cell cell8 = new Cell() { CellReference = "H1", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
            CellValue cellValue8 = new CellValue();
            cellValue8.Text = "5";

            cell8.Append(cellValue8);

            // The shared-string indexes do not follow column order: I1 points to entry 19, J1 to
            // 6, and R1 and S1 to 21 and 20. Reordering the string table therefore changes which
            // caption each column shows.
            Cell cell9 = new Cell() { CellReference = "I1", StyleIndex = (UInt32Value)3U, DataType = CellValues.SharedString };
            CellValue cellValue9 = new CellValue();
            cellValue9.Text = "19";

            cell9.Append(cellValue9);

            // From J1 onward the header cells carry their own style indexes (30, 29, 34, 35, 38),
            // which differ from those of the earlier columns.
            Cell cell10 = new Cell() { CellReference = "J1", StyleIndex = (UInt32Value)30U, DataType = CellValues.SharedString };
            CellValue cellValue10 = new CellValue();
            cellValue10.Text = "6";

            cell10.Append(cellValue10);

            Cell cell11 = new Cell() { CellReference = "K1", StyleIndex = (UInt32Value)30U, DataType = CellValues.SharedString };
            CellValue cellValue11 = new CellValue();
            cellValue11.Text = "12";

            cell11.Append(cellValue11);

            Cell cell12 = new Cell() { CellReference = "L1", StyleIndex = (UInt32Value)29U, DataType = CellValues.SharedString };
            CellValue cellValue12 = new CellValue();
            cellValue12.Text = "13";

            cell12.Append(cellValue12);

            Cell cell13 = new Cell() { CellReference = "M1", StyleIndex = (UInt32Value)34U, DataType = CellValues.SharedString };
            CellValue cellValue13 = new CellValue();
            cellValue13.Text = "14";

            cell13.Append(cellValue13);

            Cell cell14 = new Cell() { CellReference = "N1", StyleIndex = (UInt32Value)35U, DataType = CellValues.SharedString };
            CellValue cellValue14 = new CellValue();
            cellValue14.Text = "15";

            cell14.Append(cellValue14);

            Cell cell15 = new Cell() { CellReference = "O1", StyleIndex = (UInt32Value)35U, DataType = CellValues.SharedString };
            CellValue cellValue15 = new CellValue();
            cellValue15.Text = "16";

            cell15.Append(cellValue15);

            Cell cell16 = new Cell() { CellReference = "P1", StyleIndex = (UInt32Value)35U, DataType = CellValues.SharedString };
            CellValue cellValue16 = new CellValue();
            cellValue16.Text = "17";

            cell16.Append(cellValue16);

            Cell cell17 = new Cell() { CellReference = "Q1", StyleIndex = (UInt32Value)35U, DataType = CellValues.SharedString };
            CellValue cellValue17 = new CellValue();
            cellValue17.Text = "18";

            cell17.Append(cellValue17);

            Cell cell18 = new Cell() { CellReference = "R1", StyleIndex = (UInt32Value)38U, DataType = CellValues.SharedString };
            CellValue cellValue18 = new CellValue();
            cellValue18.Text = "21";

            cell18.Append(cellValue18);

            Cell cell19 = new Cell() { CellReference = "S1", StyleIndex = (UInt32Value)35U, DataType = CellValues.SharedString };
            CellValue cellValue19 = new CellValue();
            cellValue19.Text = "20";

            cell19.Append(cellValue19);

            // The order of the Append calls, not the CellReference values, decides the order of
            // cells in the XML, so they run from A to S.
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
            row1.Append(cell17);
            row1.Append(cell18);
            row1.Append(cell19);

            // Data row 2 holds the cells that the formulas in K2 to S2 read through [#This Row].
            Row row2 = new Row() { RowIndex = (UInt32Value)2U, Spans = new ListValue<StringValue>() { InnerText = "1:19" }, DyDescent = 0.45D };

            // A2 has no DataType, so its CellValue is read as a number. B2 instead holds
            // shared-string index 7.
            Cell cell20 = new Cell() { CellReference = "A2", StyleIndex = (UInt32Value)4U };
            CellValue cellValue20 = new CellValue();
            cellValue20.Text = "0";

            cell20.Append(cellValue20);

            Cell cell21 = new Cell() { CellReference = "B2", StyleIndex = (UInt32Value)4U, DataType = CellValues.SharedString };
            CellValue cellValue21 = new CellValue();
            cellValue21.Text = "7";

            cell21.Append(cellValue21);

            // C2 to J2 are the eight numeric columns, stored as plain numbers in the CellValue
            // text.
            Cell cell22 = new Cell() { CellReference = "C2", StyleIndex = (UInt32Value)5U };
            CellValue cellValue22 = new CellValue();
            cellValue22.Text = "0";

            cell22.Append(cellValue22);

            Cell cell23 = new Cell() { CellReference = "D2", StyleIndex = (UInt32Value)5U };
            CellValue cellValue23 = new CellValue();
            cellValue23.Text = "3000";

            cell23.Append(cellValue23);

            Cell cell24 = new Cell() { CellReference = "E2", StyleIndex = (UInt32Value)5U };
            CellValue cellValue24 = new CellValue();
            cellValue24.Text = "6000";

            cell24.Append(cellValue24);

            Cell cell25 = new Cell() { CellReference = "F2", StyleIndex = (UInt32Value)5U };
            CellValue cellValue25 = new CellValue();
            cellValue25.Text = "9000";

            cell25.Append(cellValue25);

            Cell cell26 = new Cell() { CellReference = "G2", StyleIndex = (UInt32Value)5U };
            CellValue cellValue26 = new CellValue();
            cellValue26.Text = "12000";

            cell26.Append(cellValue26);

            Cell cell27 = new Cell() { CellReference = "H2", StyleIndex = (UInt32Value)5U };
            CellValue cellValue27 = new CellValue();
            cellValue27.Text = "15000";

            cell27.Append(cellValue27);

            Cell cell28 = new Cell() { CellReference = "I2", StyleIndex = (UInt32Value)5U };
            CellValue cellValue28 = new CellValue();
            cellValue28.Text = "15000";

            cell28.Append(cellValue28);

            // J2 uses style 28 rather than the style 5 of C2 to I2.
            Cell cell29 = new Cell() { CellReference = "J2", StyleIndex = (UInt32Value)28U };
            CellValue cellValue29 = new CellValue();
            cellValue29.Text = "18000";

            cell29.Append(cellValue29);

            // K2 holds the row total. The SUM covers every RawData column placed from
            // [Производство] through [Не определено], so the result depends on the table's column
            // order: any column inserted between those two is summed as well.
            Cell cell30 = new Cell() { CellReference = "K2", StyleIndex = (UInt32Value)31U };
            CellFormula cellFormula1 = new CellFormula();
            cellFormula1.Text = "SUM(RawData[[#This Row],[Производство]:[Не определено]])";
            CellValue cellValue30 = new CellValue();
            // Cached result stored with the formula, equal to the sum of C2 to J2: 0 + 3000 + 6000
            // + 9000 + 12000 + 15000 + 15000 + 18000 = 78000.
            cellValue30.Text = "78000";

            cell30.Append(cellFormula1);
            cell30.Append(cellValue30);

            // DataType String marks the formula's result as a text string stored in the cell, not
            // as a shared string or a number.
            Cell cell31 = new Cell() { CellReference = "L2", StyleIndex = (UInt32Value)32U, DataType = CellValues.String };
            CellFormula cellFormula2 = new CellFormula();
            // Each formula in L to S applies one pattern to one source column. If the column's
            // share of [Итого] (value*100/total) is below 4, the result is empty. Otherwise it
            // joins the value divided by 3600, then "ч. (", then the share, then " %)", with both
            // numbers formatted by TEXT using "0,0". For example, a value of 18000 against a total
            // of 78000 gives 18000*100/78000 ≈ 23.1, which is not below 4, and 18000/3600 = 5 as
            // the first number. When [Итого] is 0, the division in the test yields an error
            // instead of the empty string.
            cellFormula2.Text = "IF(RawData[[#This Row],[Производство]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Производство]]/3600,\"0,0\"), \"ч. (\", TEXT(RawData[[#This Row],[Производство]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";
            CellValue cellValue31 = new CellValue();
            // An empty cached text, which is what the IF returns when the share is below 4.
            cellValue31.Text = "";

            cell31.Append(cellFormula2);
            cell31.Append(cellValue31);

            Cell cell32 = new Cell() { CellReference = "M2", StyleIndex = (UInt32Value)32U, DataType = CellValues.String };
            CellFormula cellFormula3 = new CellFormula();
            cellFormula3.Text = "IF(RawData[[#This Row],[Наладка]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Наладка]]/3600,\"0,0\"), \"ч. (\", TEXT( RawData[[#This Row],[Наладка]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";
            CellValue cellValue32 = new CellValue();
            // Each CellValue holds only the stored last result of its formula; a recalculation
            // replaces it with a string built from the current row values.
            cellValue32.Text = "0,8ч. (16,7 %)";

            cell32.Append(cellFormula3);
            cell32.Append(cellValue32);

            Cell cell33 = new Cell() { CellReference = "N2", StyleIndex = (UInt32Value)32U, DataType = CellValues.String };
            CellFormula cellFormula4 = new CellFormula();
            cellFormula4.Text = "IF(RawData[[#This Row],[Аварийный стоп]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Аварийный стоп]]/3600,\"0,0\"), \"ч. (\", TEXT( RawData[[#This Row],[Аварийный стоп]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";
            CellValue cellValue33 = new CellValue();
            cellValue33.Text = "1,7ч. (33,3 %)";

            cell33.Append(cellFormula4);
            cell33.Append(cellValue33);

            Cell cell34 = new Cell() { CellReference = "O2", StyleIndex = (UInt32Value)32U, DataType = CellValues.String };
            CellFormula cellFormula5 = new CellFormula();
            cellFormula5.Text = "IF(RawData[[#This Row],[Простой]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Простой]]/3600,\"0,0\"), \"ч. (\", TEXT( RawData[[#This Row],[Простой]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";
            CellValue cellValue34 = new CellValue();
            cellValue34.Text = "2,5ч. (50,0 %)";

            cell34.Append(cellFormula5);
            cell34.Append(cellValue34);

            Cell cell35 = new Cell() { CellReference = "P2", StyleIndex = (UInt32Value)32U, DataType = CellValues.String };
            CellFormula cellFormula6 = new CellFormula();
            cellFormula6.Text = "IF(RawData[[#This Row],[Не доступен]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Не доступен]]/3600,\"0,0\"), \"ч. (\", TEXT(RawData[[#This Row],[Не доступен]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";
            CellValue cellValue35 = new CellValue();
            cellValue35.Text = "3,3ч. (66,7 %)";

            cell35.Append(cellFormula6);
            cell35.Append(cellValue35);

            // Q2 uses style 36 while the other text formulas in this row use 32. The same split
            // recurs in row 3 with styles 37 and 33.
            Cell cell36 = new Cell() { CellReference = "Q2", StyleIndex = (UInt32Value)36U, DataType = CellValues.String };
            CellFormula cellFormula7 = new CellFormula();
            cellFormula7.Text = "IF(RawData[[#This Row],[ТОиР]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[ТОиР]]/3600,\"0,0\"), \"ч. (\", TEXT(RawData[[#This Row],[ТОиР]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";
            CellValue cellValue36 = new CellValue();
            cellValue36.Text = "4,2ч. (83,3 %)";

            cell36.Append(cellFormula7);
            cell36.Append(cellValue36);

            Cell cell37 = new Cell() { CellReference = "R2", StyleIndex = (UInt32Value)32U, DataType = CellValues.String };
            CellFormula cellFormula8 = new CellFormula();
            cellFormula8.Text = "IF(RawData[[#This Row],[Внедрение]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Внедрение]]/3600,\"0,0\"), \"ч. (\", TEXT(RawData[[#This Row],[Внедрение]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";
            CellValue cellValue37 = new CellValue();
            cellValue37.Text = "4,2ч. (83,3 %)";

            cell37.Append(cellFormula8);
            cell37.Append(cellValue37);

            Cell cell38 = new Cell() { CellReference = "S2", StyleIndex = (UInt32Value)32U, DataType = CellValues.String };
            CellFormula cellFormula9 = new CellFormula();
            cellFormula9.Text = "IF(RawData[[#This Row],[Не определено]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Не определено]]/3600,\"0,0\"), \"ч. (\", TEXT(RawData[[#This Row],[Не определено]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";
            CellValue cellValue38 = new CellValue();
            cellValue38.Text = "4,2ч. (83,3 %)";

            cell38.Append(cellFormula9);
            cell38.Append(cellValue38);

            // Appending from A to S keeps the cells in the column order the format requires.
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
            row2.Append(cell34);
            row2.Append(cell35);
            row2.Append(cell36);
            row2.Append(cell37);
            row2.Append(cell38);

            // Row 3 repeats the layout of row 2, with 1 in A, shared-string index 8 in B and 5000
            // in each numeric column.
            Row row3 = new Row() { RowIndex = (UInt32Value)3U, Spans = new ListValue<StringValue>() { InnerText = "1:19" }, DyDescent = 0.45D };

            Cell cell39 = new Cell() { CellReference = "A3", StyleIndex = (UInt32Value)6U };
            CellValue cellValue39 = new CellValue();
            cellValue39.Text = "1";

            cell39.Append(cellValue39);

            Cell cell40 = new Cell() { CellReference = "B3", StyleIndex = (UInt32Value)6U, DataType = CellValues.SharedString };
            CellValue cellValue40 = new CellValue();
            cellValue40.Text = "8";

            cell40.Append(cellValue40);

            // C3 to I3 use style 7 and J3 uses style 27, the row-3 counterparts of styles 5 and 28
            // in row 2.
            Cell cell41 = new Cell() { CellReference = "C3", StyleIndex = (UInt32Value)7U };
            CellValue cellValue41 = new CellValue();
            cellValue41.Text = "5000";

            cell41.Append(cellValue41);

            Cell cell42 = new Cell() { CellReference = "D3", StyleIndex = (UInt32Value)7U };
            CellValue cellValue42 = new CellValue();
            cellValue42.Text = "5000";

            cell42.Append(cellValue42);

            Cell cell43 = new Cell() { CellReference = "E3", StyleIndex = (UInt32Value)7U };
            CellValue cellValue43 = new CellValue();
            cellValue43.Text = "5000";

            cell43.Append(cellValue43);

            Cell cell44 = new Cell() { CellReference = "F3", StyleIndex = (UInt32Value)7U };
            CellValue cellValue44 = new CellValue();
            cellValue44.Text = "5000";

            cell44.Append(cellValue44);

            Cell cell45 = new Cell() { CellReference = "G3", StyleIndex = (UInt32Value)7U };
            CellValue cellValue45 = new CellValue();
            cellValue45.Text = "5000";

            cell45.Append(cellValue45);

            Cell cell46 = new Cell() { CellReference = "H3", StyleIndex = (UInt32Value)7U };
            CellValue cellValue46 = new CellValue();
            cellValue46.Text = "5000";

            cell46.Append(cellValue46);

            Cell cell47 = new Cell() { CellReference = "I3", StyleIndex = (UInt32Value)7U };
            CellValue cellValue47 = new CellValue();
            cellValue47.Text = "5000";

            cell47.Append(cellValue47);

            Cell cell48 = new Cell() { CellReference = "J3", StyleIndex = (UInt32Value)27U };
            CellValue cellValue48 = new CellValue();
            cellValue48.Text = "5000";

            cell48.Append(cellValue48);

            // The same SUM as in K2, evaluated for row 3 through [#This Row].
            Cell cell49 = new Cell() { CellReference = "K3", StyleIndex = (UInt32Value)27U };
            CellFormula cellFormula10 = new CellFormula();
            cellFormula10.Text = "SUM(RawData[[#This Row],[Производство]:[Не определено]])";
            CellValue cellValue49 = new CellValue();
            // Eight numeric columns of 5000 each give the cached total 8 * 5000 = 40000.
            cellValue49.Text = "40000";

            cell49.Append(cellFormula10);
            cell49.Append(cellValue49);

            // L3 to S3 use style 33 instead of the style 32 used in row 2, with Q3 again the
            // exception.
            Cell cell50 = new Cell() { CellReference = "L3", StyleIndex = (UInt32Value)33U, DataType = CellValues.String };
            CellFormula cellFormula11 = new CellFormula();
            // If [Итого] is the K3 total of 40000 and a source column holds 5000, the share is
            // 5000*100/40000 = 12.5. That is not below 4, so the formula produces text, with
            // 5000/3600 ≈ 1.39 as the hours figure passed to TEXT.
            cellFormula11.Text = "IF(RawData[[#This Row],[Производство]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Производство]]/3600,\"0,0\"), \"ч. (\", TEXT(RawData[[#This Row],[Производство]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";
            CellValue cellValue50 = new CellValue();
            cellValue50.Text = "1,4ч. (100,0 %)";

            cell50.Append(cellFormula11);
            cell50.Append(cellValue50);

            Cell cell51 = new Cell() { CellReference = "M3", StyleIndex = (UInt32Value)33U, DataType = CellValues.String };
            CellFormula cellFormula12 = new CellFormula();
            cellFormula12.Text = "IF(RawData[[#This Row],[Наладка]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Наладка]]/3600,\"0,0\"), \"ч. (\", TEXT( RawData[[#This Row],[Наладка]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";
            CellValue cellValue51 = new CellValue();
            cellValue51.Text = "1,4ч. (100,0 %)";

            cell51.Append(cellFormula12);
            cell51.Append(cellValue51);

            Cell cell52 = new Cell() { CellReference = "N3", StyleIndex = (UInt32Value)33U, DataType = CellValues.String };
            CellFormula cellFormula13 = new CellFormula();
            cellFormula13.Text = "IF(RawData[[#This Row],[Аварийный стоп]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Аварийный стоп]]/3600,\"0,0\"), \"ч. (\", TEXT( RawData[[#This Row],[Аварийный стоп]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";
            CellValue cellValue52 = new CellValue();
            cellValue52.Text = "1,4ч. (100,0 %)";

            cell52.Append(cellFormula13);
            cell52.Append(cellValue52);

            Cell cell53 = new Cell() { CellReference = "O3", StyleIndex = (UInt32Value)33U, DataType = CellValues.String };
            CellFormula cellFormula14 = new CellFormula();
            cellFormula14.Text = "IF(RawData[[#This Row],[Простой]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Простой]]/3600,\"0,0\"), \"ч. (\", TEXT( RawData[[#This Row],[Простой]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";
            CellValue cellValue53 = new CellValue();
            cellValue53.Text = "1,4ч. (100,0 %)";

            cell53.Append(cellFormula14);
            cell53.Append(cellValue53);

            Cell cell54 = new Cell() { CellReference = "P3", StyleIndex = (UInt32Value)33U, DataType = CellValues.String };
            CellFormula cellFormula15 = new CellFormula();
            cellFormula15.Text = "IF(RawData[[#This Row],[Не доступен]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Не доступен]]/3600,\"0,0\"), \"ч. (\", TEXT(RawData[[#This Row],[Не доступен]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";
            CellValue cellValue54 = new CellValue();
            cellValue54.Text = "1,4ч. (100,0 %)";

            cell54.Append(cellFormula15);
            cell54.Append(cellValue54);

            // Q3 takes style 37 instead of 33, the same exception as Q2.
            Cell cell55 = new Cell() { CellReference = "Q3", StyleIndex = (UInt32Value)37U, DataType = CellValues.String };
            CellFormula cellFormula16 = new CellFormula();
            cellFormula16.Text = "IF(RawData[[#This Row],[ТОиР]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[ТОиР]]/3600,\"0,0\"), \"ч. (\", TEXT(RawData[[#This Row],[ТОиР]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";
            CellValue cellValue55 = new CellValue();
            cellValue55.Text = "1,4ч. (100,0 %)";

            cell55.Append(cellFormula16);
            cell55.Append(cellValue55);

            Cell cell56 = new Cell() { CellReference = "R3", StyleIndex = (UInt32Value)33U, DataType = CellValues.String };
            CellFormula cellFormula17 = new CellFormula();
            cellFormula17.Text = "IF(RawData[[#This Row],[Внедрение]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Внедрение]]/3600,\"0,0\"), \"ч. (\", TEXT(RawData[[#This Row],[Внедрение]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";
            CellValue cellValue56 = new CellValue();
            cellValue56.Text = "1,4ч. (100,0 %)";

            cell56.Append(cellFormula17);
            cell56.Append(cellValue56);

            Cell cell57 = new Cell() { CellReference = "S3", StyleIndex = (UInt32Value)33U, DataType = CellValues.String };
            CellFormula cellFormula18 = new CellFormula();
            cellFormula18.Text = "IF(RawData[[#This Row],[Не определено]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Не определено]]/3600,\"0,0\"), \"ч. (\", TEXT(RawData[[#This Row],[Не определено]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";
            CellValue cellValue57 = new CellValue();
            cellValue57.Text = "1,4ч. (100,0 %)";

            cell57.Append(cellFormula18);
            cell57.Append(cellValue57);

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
            row3.Append(cell50);
            row3.Append(cell51);
            row3.Append(cell52);
            row3.Append(cell53);
            row3.Append(cell54);
            row3.Append(cell55);
            row3.Append(cell56);
            row3.Append(cell57);

            // Rows go into SheetData in ascending RowIndex order, as the format requires.
            sheetData1.Append(row1);
            sheetData1.Append(row2);
            sheetData1.Append(row3);
            // Page margins are measured in inches, as SpreadsheetML defines them.
            PageMargins pageMargins1 = new PageMargins() { Left = 0.7D, Right = 0.7D, Top = 0.75D, Bottom = 0.75D, Header = 0.3D, Footer = 0.3D };
            // Id rId1 is a relationship id on this worksheet part. The part must carry a
            // relationship with that id, or the reference is broken when the file is opened.
            PageSetup pageSetup1 = new PageSetup() { PaperSize = (UInt32Value)9U, Orientation = OrientationValues.Portrait, Id = "rId1" };

            // Count must equal the number of TablePart children, here one.
            TableParts tableParts1 = new TableParts() { Count = (UInt32Value)1U };
            // rId2 must name a table relationship of this worksheet part. The formulas' references
            // to RawData resolve only if the workbook defines a table of that name with the column
            // names they use.
            TablePart tablePart1 = new TablePart() { Id = "rId2" };

            tableParts1.Append(tablePart1);

            // The Append order follows the sequence the worksheet schema fixes: dimension, views,
            // format properties, columns, data, margins, page setup, then table parts. Excel
            // treats any other order as invalid content.
            worksheet2.Append(sheetDimension1);
            worksheet2.Append(sheetViews1);
            worksheet2.Append(sheetFormatProperties1);
            worksheet2.Append(columns1);
            worksheet2.Append(sheetData1);
            worksheet2.Append(pageMargins1);
            worksheet2.Append(pageSetup1);
            worksheet2.Append(tableParts1);

            // Only this assignment links the built tree to the package; every element above exists
            // just in memory until this point.
            worksheetPart2.Worksheet = worksheet2;
        }
    }
}
#nullable restore
