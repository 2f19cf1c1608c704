using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.GARRENOR.ExcelReportTemplates
{
    public partial class GARRENOR_TK_EquipmentStateByMasterTableTemplate : BaseExcelReportGenerator
    {
        // Generates content of workbookStylesPart1.
        private void GenerateWorkbookStylesPart1Content(WorkbookStylesPart workbookStylesPart1)
        {
            Stylesheet stylesheet1 = new Stylesheet();
            NumberingFormats numberingFormats1 = new NumberingFormats(){ Count = (UInt32Value)3U };
            NumberingFormat numberingFormat1 = new NumberingFormat(){ NumberFormatId = (UInt32Value)164U, FormatCode = "[h]:mm:ss;@" };
            NumberingFormat numberingFormat2 = new NumberingFormat(){ NumberFormatId = (UInt32Value)165U, FormatCode = "dd/mm/yy hh:mm;@" };
            NumberingFormat numberingFormat3 = new NumberingFormat(){ NumberFormatId = (UInt32Value)166U, FormatCode = "dd/mm/yyyy;@" };
            numberingFormats1.Append(numberingFormat1);
            numberingFormats1.Append(numberingFormat2);
            numberingFormats1.Append(numberingFormat3);

            Fonts fonts1 = new Fonts(){ Count = (UInt32Value)1U };
            Font font1 = new Font();
            FontSize fontSize1 = new FontSize(){ Val = 11D };
            Color color1 = new Color(){ Theme = (UInt32Value)1U };
            FontName fontName1 = new FontName(){ Val = "Calibri" };
            FontFamilyNumbering fontFamilyNumbering1 = new FontFamilyNumbering(){ Val = 2 };
            FontCharSet fontCharSet1 = new FontCharSet(){ Val = 204 };
            FontScheme fontScheme1 = new FontScheme(){ Val = FontSchemeValues.Minor };
            font1.Append(fontSize1);
            font1.Append(color1);
            font1.Append(fontName1);
            font1.Append(fontFamilyNumbering1);
            font1.Append(fontCharSet1);
            font1.Append(fontScheme1);

            fonts1.Append(font1);

            Fills fills1 = new Fills(){ Count = (UInt32Value)2U };
            Fill fill1 = new Fill();
            PatternFill patternFill1 = new PatternFill(){ PatternType = PatternValues.None };
            fill1.Append(patternFill1);

            Fill fill2 = new Fill();
            PatternFill patternFill2 = new PatternFill(){ PatternType = PatternValues.Gray125 };
            fill2.Append(patternFill2);

            fills1.Append(fill1);
            fills1.Append(fill2);

            Borders borders1 = new Borders(){ Count = (UInt32Value)1U };
            Border border1 = new Border();
            LeftBorder leftBorder1 = new LeftBorder();
            RightBorder rightBorder1 = new RightBorder();
            TopBorder topBorder1 = new TopBorder();
            BottomBorder bottomBorder1 = new BottomBorder();
            DiagonalBorder diagonalBorder1 = new DiagonalBorder();
            border1.Append(leftBorder1);
            border1.Append(rightBorder1);
            border1.Append(topBorder1);
            border1.Append(bottomBorder1);
            border1.Append(diagonalBorder1);

            borders1.Append(border1);

            CellStyleFormats cellStyleFormats1 = new CellStyleFormats(){ Count = (UInt32Value)2U };
            CellFormat cellFormat1 = new CellFormat(){ NumberFormatId = (UInt32Value)0U, FontId = (UInt32Value)0U, FillId = (UInt32Value)0U, BorderId = (UInt32Value)0U };
            CellFormat cellFormat2 = new CellFormat(){ NumberFormatId = (UInt32Value)0U, FontId = (UInt32Value)0U, FillId = (UInt32Value)0U, BorderId = (UInt32Value)0U };
            cellStyleFormats1.Append(cellFormat1);
            cellStyleFormats1.Append(cellFormat2);

            CellFormats cellFormats1 = new CellFormats(){ Count = (UInt32Value)5U };
            CellFormat cellFormat3 = new CellFormat(){ NumberFormatId = (UInt32Value)0U, FontId = (UInt32Value)0U, FillId = (UInt32Value)0U, BorderId = (UInt32Value)0U, FormatId = (UInt32Value)0U };
            CellFormat cellFormat4 = new CellFormat(){ NumberFormatId = (UInt32Value)0U, FontId = (UInt32Value)0U, FillId = (UInt32Value)0U, BorderId = (UInt32Value)0U, FormatId = (UInt32Value)1U };
            CellFormat cellFormat5 = new CellFormat(){ NumberFormatId = (UInt32Value)166U, FontId = (UInt32Value)0U, FillId = (UInt32Value)0U, BorderId = (UInt32Value)0U, FormatId = (UInt32Value)1U, ApplyNumberFormat = true };
            CellFormat cellFormat6 = new CellFormat(){ NumberFormatId = (UInt32Value)165U, FontId = (UInt32Value)0U, FillId = (UInt32Value)0U, BorderId = (UInt32Value)0U, FormatId = (UInt32Value)1U, ApplyNumberFormat = true };
            CellFormat cellFormat7 = new CellFormat(){ NumberFormatId = (UInt32Value)164U, FontId = (UInt32Value)0U, FillId = (UInt32Value)0U, BorderId = (UInt32Value)0U, FormatId = (UInt32Value)1U, ApplyNumberFormat = true };
            cellFormats1.Append(cellFormat3);
            cellFormats1.Append(cellFormat4);
            cellFormats1.Append(cellFormat5);
            cellFormats1.Append(cellFormat6);
            cellFormats1.Append(cellFormat7);

            CellStyles cellStyles1 = new CellStyles(){ Count = (UInt32Value)2U };
            CellStyle cellStyle1 = new CellStyle(){ Name = "Обычный", FormatId = (UInt32Value)0U, BuiltinId = (UInt32Value)0U };
            CellStyle cellStyle2 = new CellStyle(){ Name = "Обычный 2", FormatId = (UInt32Value)1U };
            cellStyles1.Append(cellStyle1);
            cellStyles1.Append(cellStyle2);

            DifferentialFormats differentialFormats1 = new DifferentialFormats(){ Count = (UInt32Value)4U };
            DifferentialFormat differentialFormat1 = new DifferentialFormat();
            NumberingFormat numberingFormat4 = new NumberingFormat(){ NumberFormatId = (UInt32Value)164U, FormatCode = "[h]:mm:ss;@" };
            differentialFormat1.Append(numberingFormat4);

            DifferentialFormat differentialFormat2 = new DifferentialFormat();
            NumberingFormat numberingFormat5 = new NumberingFormat(){ NumberFormatId = (UInt32Value)165U, FormatCode = "dd/mm/yy hh:mm;@" };
            differentialFormat2.Append(numberingFormat5);

            DifferentialFormat differentialFormat3 = new DifferentialFormat();
            NumberingFormat numberingFormat6 = new NumberingFormat(){ NumberFormatId = (UInt32Value)165U, FormatCode = "dd/mm/yy hh:mm;@" };
            differentialFormat3.Append(numberingFormat6);

            DifferentialFormat differentialFormat4 = new DifferentialFormat();
            NumberingFormat numberingFormat7 = new NumberingFormat(){ NumberFormatId = (UInt32Value)166U, FormatCode = "dd/mm/yyyy;@" };
            differentialFormat4.Append(numberingFormat7);

            differentialFormats1.Append(differentialFormat1);
            differentialFormats1.Append(differentialFormat2);
            differentialFormats1.Append(differentialFormat3);
            differentialFormats1.Append(differentialFormat4);

            TableStyles tableStyles1 = new TableStyles(){ Count = (UInt32Value)0U, DefaultTableStyle = "TableStyleMedium2", DefaultPivotStyle = "PivotStyleLight16" };
            stylesheet1.Append(numberingFormats1);
            stylesheet1.Append(fonts1);
            stylesheet1.Append(fills1);
            stylesheet1.Append(borders1);
            stylesheet1.Append(cellStyleFormats1);
            stylesheet1.Append(cellFormats1);
            stylesheet1.Append(cellStyles1);
            stylesheet1.Append(differentialFormats1);
            stylesheet1.Append(tableStyles1);

            workbookStylesPart1.Stylesheet = stylesheet1;
        }

        // Generates content of worksheetPart1.
        private void GenerateWorksheetPart1Content(WorksheetPart worksheetPart1)
        {
            Worksheet worksheet1 = new Worksheet();
            worksheet1.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            SheetDimension sheetDimension1 = new SheetDimension(){ Reference = "A1:P6" };
            SheetViews sheetViews1 = new SheetViews();
            SheetView sheetView1 = new SheetView(){ TabSelected = true, WorkbookViewId = (UInt32Value)0U };
            Pane pane1 = new Pane(){ VerticalSplit = 1D, TopLeftCell = "A2", ActivePane = PaneValues.BottomLeft, State = PaneStateValues.Frozen };
            Selection selection1 = new Selection(){ Pane = PaneValues.BottomLeft, ActiveCell = "A2", SequenceOfReferences = new ListValue<StringValue>() { InnerText = "A2" } };
            sheetView1.Append(pane1);
            sheetView1.Append(selection1);

            sheetViews1.Append(sheetView1);

            SheetFormatProperties sheetFormatProperties1 = new SheetFormatProperties(){ DefaultRowHeight = 15D };
            Columns columns1 = new Columns();
            Column column1 = new Column(){ Min = (UInt32Value)1U, Max = (UInt32Value)1U, Width = 14.7109375D, Style = (UInt32Value)1U, CustomWidth = true };
            Column column2 = new Column(){ Min = (UInt32Value)2U, Max = (UInt32Value)16U, Width = 22.7109375D, Style = (UInt32Value)1U, CustomWidth = true };
            columns1.Append(column1);
            columns1.Append(column2);

            SheetData sheetData1 = new SheetData();
            Row row1 = new Row(){ RowIndex = (UInt32Value)1U, Spans = new ListValue<StringValue>() { InnerText = "1:16" } };
            Cell cell1 = new Cell(){ CellReference = "A1", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue1 = new CellValue();
            cellValue1.Text = "0";
            cell1.Append(cellValue1);

            Cell cell2 = new Cell(){ CellReference = "B1", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue2 = new CellValue();
            cellValue2.Text = "1";
            cell2.Append(cellValue2);

            Cell cell3 = new Cell(){ CellReference = "C1", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue3 = new CellValue();
            cellValue3.Text = "2";
            cell3.Append(cellValue3);

            Cell cell4 = new Cell(){ CellReference = "D1", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue4 = new CellValue();
            cellValue4.Text = "3";
            cell4.Append(cellValue4);

            Cell cell5 = new Cell(){ CellReference = "E1", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue5 = new CellValue();
            cellValue5.Text = "23";
            cell5.Append(cellValue5);

            Cell cell6 = new Cell(){ CellReference = "F1", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue6 = new CellValue();
            cellValue6.Text = "24";
            cell6.Append(cellValue6);

            Cell cell7 = new Cell(){ CellReference = "G1", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue7 = new CellValue();
            cellValue7.Text = "4";
            cell7.Append(cellValue7);

            Cell cell8 = new Cell(){ CellReference = "H1", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue8 = new CellValue();
            cellValue8.Text = "5";
            cell8.Append(cellValue8);

            Cell cell9 = new Cell(){ CellReference = "I1", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue9 = new CellValue();
            cellValue9.Text = "6";
            cell9.Append(cellValue9);

            Cell cell10 = new Cell(){ CellReference = "J1", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue10 = new CellValue();
            cellValue10.Text = "7";
            cell10.Append(cellValue10);

            Cell cell11 = new Cell(){ CellReference = "K1", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue11 = new CellValue();
            cellValue11.Text = "8";
            cell11.Append(cellValue11);

            Cell cell12 = new Cell(){ CellReference = "L1", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue12 = new CellValue();
            cellValue12.Text = "9";
            cell12.Append(cellValue12);

            Cell cell13 = new Cell(){ CellReference = "M1", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue13 = new CellValue();
            cellValue13.Text = "10";
            cell13.Append(cellValue13);

            Cell cell14 = new Cell(){ CellReference = "N1", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue14 = new CellValue();
            cellValue14.Text = "11";
            cell14.Append(cellValue14);

            Cell cell15 = new Cell(){ CellReference = "O1", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue15 = new CellValue();
            cellValue15.Text = "31";
            cell15.Append(cellValue15);

            Cell cell16 = new Cell(){ CellReference = "P1", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue16 = new CellValue();
            cellValue16.Text = "12";
            cell16.Append(cellValue16);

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

            Row row2 = new Row(){ RowIndex = (UInt32Value)2U, Spans = new ListValue<StringValue>() { InnerText = "1:16" } };
            Cell cell17 = new Cell(){ CellReference = "A2", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue17 = new CellValue();
            cellValue17.Text = "13";
            cell17.Append(cellValue17);

            Cell cell18 = new Cell(){ CellReference = "B2", StyleIndex = (UInt32Value)2U };
            CellValue cellValue18 = new CellValue();
            cellValue18.Text = "45383";
            cell18.Append(cellValue18);

            Cell cell19 = new Cell(){ CellReference = "C2", StyleIndex = (UInt32Value)1U };
            CellValue cellValue19 = new CellValue();
            cellValue19.Text = "1";
            cell19.Append(cellValue19);

            Cell cell20 = new Cell(){ CellReference = "D2", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue20 = new CellValue();
            cellValue20.Text = "14";
            cell20.Append(cellValue20);

            Cell cell21 = new Cell(){ CellReference = "E2", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue21 = new CellValue();
            cellValue21.Text = "28";
            cell21.Append(cellValue21);

            Cell cell22 = new Cell(){ CellReference = "F2", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue22 = new CellValue();
            cellValue22.Text = "25";
            cell22.Append(cellValue22);

            Cell cell23 = new Cell(){ CellReference = "G2", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue23 = new CellValue();
            cellValue23.Text = "15";
            cell23.Append(cellValue23);

            Cell cell24 = new Cell(){ CellReference = "H2", StyleIndex = (UInt32Value)1U };
            CellValue cellValue24 = new CellValue();
            cellValue24.Text = "1001";
            cell24.Append(cellValue24);

            Cell cell25 = new Cell(){ CellReference = "I2", StyleIndex = (UInt32Value)3U };
            CellValue cellValue25 = new CellValue();
            cellValue25.Text = "45383.333333333336";
            cell25.Append(cellValue25);

            Cell cell26 = new Cell(){ CellReference = "J2", StyleIndex = (UInt32Value)3U };
            CellValue cellValue26 = new CellValue();
            cellValue26.Text = "45383.5";
            cell26.Append(cellValue26);

            Cell cell27 = new Cell(){ CellReference = "K2", StyleIndex = (UInt32Value)4U };
            CellFormula cellFormula1 = new CellFormula();
            cellFormula1.Text = "staffProduction[[#This Row],[ВРЕМЯ_КОНЕЦ]]-staffProduction[[#This Row],[ВРЕМЯ_СТАРТ]]";
            CellValue cellValue27 = new CellValue();
            cellValue27.Text = "0.166666666664241";
            cell27.Append(cellFormula1);
            cell27.Append(cellValue27);

            Cell cell28 = new Cell(){ CellReference = "L2", StyleIndex = (UInt32Value)1U };
            CellValue cellValue28 = new CellValue();
            cellValue28.Text = "120";
            cell28.Append(cellValue28);

            Cell cell29 = new Cell(){ CellReference = "M2", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue29 = new CellValue();
            cellValue29.Text = "16";
            cell29.Append(cellValue29);

            Cell cell30 = new Cell(){ CellReference = "N2", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue30 = new CellValue();
            cellValue30.Text = "17";
            cell30.Append(cellValue30);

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

            Row row3 = new Row(){ RowIndex = (UInt32Value)3U, Spans = new ListValue<StringValue>() { InnerText = "1:16" } };
            Cell cell31 = new Cell(){ CellReference = "A3", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue31 = new CellValue();
            cellValue31.Text = "13";
            cell31.Append(cellValue31);

            Cell cell32 = new Cell(){ CellReference = "B3", StyleIndex = (UInt32Value)2U };
            CellValue cellValue32 = new CellValue();
            cellValue32.Text = "45383";
            cell32.Append(cellValue32);

            Cell cell33 = new Cell(){ CellReference = "C3", StyleIndex = (UInt32Value)1U };
            CellValue cellValue33 = new CellValue();
            cellValue33.Text = "1";
            cell33.Append(cellValue33);

            Cell cell34 = new Cell(){ CellReference = "D3", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue34 = new CellValue();
            cellValue34.Text = "18";
            cell34.Append(cellValue34);

            Cell cell35 = new Cell(){ CellReference = "E3", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue35 = new CellValue();
            cellValue35.Text = "29";
            cell35.Append(cellValue35);

            Cell cell36 = new Cell(){ CellReference = "F3", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue36 = new CellValue();
            cellValue36.Text = "26";
            cell36.Append(cellValue36);

            Cell cell37 = new Cell(){ CellReference = "G3", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue37 = new CellValue();
            cellValue37.Text = "15";
            cell37.Append(cellValue37);

            Cell cell38 = new Cell(){ CellReference = "H3", StyleIndex = (UInt32Value)1U };
            CellValue cellValue38 = new CellValue();
            cellValue38.Text = "1001";
            cell38.Append(cellValue38);

            Cell cell39 = new Cell(){ CellReference = "I3", StyleIndex = (UInt32Value)3U };
            CellValue cellValue39 = new CellValue();
            cellValue39.Text = "45383.5";
            cell39.Append(cellValue39);

            Cell cell40 = new Cell(){ CellReference = "J3", StyleIndex = (UInt32Value)3U };
            CellValue cellValue40 = new CellValue();
            cellValue40.Text = "45383.625";
            cell40.Append(cellValue40);

            Cell cell41 = new Cell(){ CellReference = "K3", StyleIndex = (UInt32Value)4U };
            CellFormula cellFormula2 = new CellFormula();
            cellFormula2.Text = "staffProduction[[#This Row],[ВРЕМЯ_КОНЕЦ]]-staffProduction[[#This Row],[ВРЕМЯ_СТАРТ]]";
            CellValue cellValue41 = new CellValue();
            cellValue41.Text = "0.125";
            cell41.Append(cellFormula2);
            cell41.Append(cellValue41);

            Cell cell42 = new Cell(){ CellReference = "L3", StyleIndex = (UInt32Value)1U };
            CellValue cellValue42 = new CellValue();
            cellValue42.Text = "80";
            cell42.Append(cellValue42);

            Cell cell43 = new Cell(){ CellReference = "M3", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue43 = new CellValue();
            cellValue43.Text = "16";
            cell43.Append(cellValue43);

            Cell cell44 = new Cell(){ CellReference = "N3", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue44 = new CellValue();
            cellValue44.Text = "17";
            cell44.Append(cellValue44);

            row3.Append(cell31);
            row3.Append(cell32);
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

            Row row4 = new Row(){ RowIndex = (UInt32Value)4U, Spans = new ListValue<StringValue>() { InnerText = "1:16" } };
            Cell cell45 = new Cell(){ CellReference = "A4", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue45 = new CellValue();
            cellValue45.Text = "13";
            cell45.Append(cellValue45);

            Cell cell46 = new Cell(){ CellReference = "B4", StyleIndex = (UInt32Value)2U };
            CellValue cellValue46 = new CellValue();
            cellValue46.Text = "45383";
            cell46.Append(cellValue46);

            Cell cell47 = new Cell(){ CellReference = "C4", StyleIndex = (UInt32Value)1U };
            CellValue cellValue47 = new CellValue();
            cellValue47.Text = "2";
            cell47.Append(cellValue47);

            Cell cell48 = new Cell(){ CellReference = "D4", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue48 = new CellValue();
            cellValue48.Text = "19";
            cell48.Append(cellValue48);

            Cell cell49 = new Cell(){ CellReference = "E4", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue49 = new CellValue();
            cellValue49.Text = "30";
            cell49.Append(cellValue49);

            Cell cell50 = new Cell(){ CellReference = "F4", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue50 = new CellValue();
            cellValue50.Text = "27";
            cell50.Append(cellValue50);

            Cell cell51 = new Cell(){ CellReference = "G4", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue51 = new CellValue();
            cellValue51.Text = "15";
            cell51.Append(cellValue51);

            Cell cell52 = new Cell(){ CellReference = "H4", StyleIndex = (UInt32Value)1U };
            CellValue cellValue52 = new CellValue();
            cellValue52.Text = "1001";
            cell52.Append(cellValue52);

            Cell cell53 = new Cell(){ CellReference = "I4", StyleIndex = (UInt32Value)3U };
            CellValue cellValue53 = new CellValue();
            cellValue53.Text = "45383.666666666664";
            cell53.Append(cellValue53);

            Cell cell54 = new Cell(){ CellReference = "J4", StyleIndex = (UInt32Value)3U };
            CellValue cellValue54 = new CellValue();
            cellValue54.Text = "45383.833333333336";
            cell54.Append(cellValue54);

            Cell cell55 = new Cell(){ CellReference = "K4", StyleIndex = (UInt32Value)4U };
            CellFormula cellFormula3 = new CellFormula();
            cellFormula3.Text = "staffProduction[[#This Row],[ВРЕМЯ_КОНЕЦ]]-staffProduction[[#This Row],[ВРЕМЯ_СТАРТ]]";
            CellValue cellValue55 = new CellValue();
            cellValue55.Text = "0.166666666671517";
            cell55.Append(cellFormula3);
            cell55.Append(cellValue55);

            Cell cell56 = new Cell(){ CellReference = "L4", StyleIndex = (UInt32Value)1U };
            CellValue cellValue56 = new CellValue();
            cellValue56.Text = "100";
            cell56.Append(cellValue56);

            Cell cell57 = new Cell(){ CellReference = "M4", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue57 = new CellValue();
            cellValue57.Text = "16";
            cell57.Append(cellValue57);

            Cell cell58 = new Cell(){ CellReference = "N4", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue58 = new CellValue();
            cellValue58.Text = "17";
            cell58.Append(cellValue58);

            row4.Append(cell45);
            row4.Append(cell46);
            row4.Append(cell47);
            row4.Append(cell48);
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

            Row row5 = new Row(){ RowIndex = (UInt32Value)5U, Spans = new ListValue<StringValue>() { InnerText = "1:16" } };
            Cell cell59 = new Cell(){ CellReference = "A5", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue59 = new CellValue();
            cellValue59.Text = "20";
            cell59.Append(cellValue59);

            Cell cell60 = new Cell(){ CellReference = "B5", StyleIndex = (UInt32Value)2U };
            CellValue cellValue60 = new CellValue();
            cellValue60.Text = "45383";
            cell60.Append(cellValue60);

            Cell cell61 = new Cell(){ CellReference = "C5", StyleIndex = (UInt32Value)1U };
            CellValue cellValue61 = new CellValue();
            cellValue61.Text = "2";
            cell61.Append(cellValue61);

            Cell cell62 = new Cell(){ CellReference = "D5", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue62 = new CellValue();
            cellValue62.Text = "14";
            cell62.Append(cellValue62);

            Cell cell63 = new Cell(){ CellReference = "G5", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue63 = new CellValue();
            cellValue63.Text = "15";
            cell63.Append(cellValue63);

            Cell cell64 = new Cell(){ CellReference = "H5", StyleIndex = (UInt32Value)1U };
            CellValue cellValue64 = new CellValue();
            cellValue64.Text = "1001";
            cell64.Append(cellValue64);

            Cell cell65 = new Cell(){ CellReference = "I5", StyleIndex = (UInt32Value)3U };
            CellValue cellValue65 = new CellValue();
            cellValue65.Text = "45383.833333333336";
            cell65.Append(cellValue65);

            Cell cell66 = new Cell(){ CellReference = "J5", StyleIndex = (UInt32Value)3U };
            CellValue cellValue66 = new CellValue();
            cellValue66.Text = "45383.875";
            cell66.Append(cellValue66);

            Cell cell67 = new Cell(){ CellReference = "K5", StyleIndex = (UInt32Value)4U };
            CellFormula cellFormula4 = new CellFormula();
            cellFormula4.Text = "staffProduction[[#This Row],[ВРЕМЯ_КОНЕЦ]]-staffProduction[[#This Row],[ВРЕМЯ_СТАРТ]]";
            CellValue cellValue67 = new CellValue();
            cellValue67.Text = "0.0416666666642413";
            cell67.Append(cellFormula4);
            cell67.Append(cellValue67);

            Cell cell68 = new Cell(){ CellReference = "L5", StyleIndex = (UInt32Value)1U };
            CellValue cellValue68 = new CellValue();
            cellValue68.Text = "0";
            cell68.Append(cellValue68);

            Cell cell69 = new Cell(){ CellReference = "M5", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue69 = new CellValue();
            cellValue69.Text = "16";
            cell69.Append(cellValue69);

            Cell cell70 = new Cell(){ CellReference = "N5", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue70 = new CellValue();
            cellValue70.Text = "17";
            cell70.Append(cellValue70);

            Cell cell71 = new Cell(){ CellReference = "P5", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue71 = new CellValue();
            cellValue71.Text = "21";
            cell71.Append(cellValue71);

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
            row5.Append(cell69);
            row5.Append(cell70);
            row5.Append(cell71);

            Row row6 = new Row(){ RowIndex = (UInt32Value)6U, Spans = new ListValue<StringValue>() { InnerText = "1:16" } };
            Cell cell72 = new Cell(){ CellReference = "A6", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue72 = new CellValue();
            cellValue72.Text = "20";
            cell72.Append(cellValue72);

            Cell cell73 = new Cell(){ CellReference = "B6", StyleIndex = (UInt32Value)2U };
            CellValue cellValue73 = new CellValue();
            cellValue73.Text = "45383";
            cell73.Append(cellValue73);

            Cell cell74 = new Cell(){ CellReference = "C6", StyleIndex = (UInt32Value)1U };
            CellValue cellValue74 = new CellValue();
            cellValue74.Text = "2";
            cell74.Append(cellValue74);

            Cell cell75 = new Cell(){ CellReference = "D6", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue75 = new CellValue();
            cellValue75.Text = "18";
            cell75.Append(cellValue75);

            Cell cell76 = new Cell(){ CellReference = "G6", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue76 = new CellValue();
            cellValue76.Text = "15";
            cell76.Append(cellValue76);

            Cell cell77 = new Cell(){ CellReference = "H6", StyleIndex = (UInt32Value)1U };
            CellValue cellValue77 = new CellValue();
            cellValue77.Text = "1001";
            cell77.Append(cellValue77);

            Cell cell78 = new Cell(){ CellReference = "I6", StyleIndex = (UInt32Value)3U };
            CellValue cellValue78 = new CellValue();
            cellValue78.Text = "45383.875";
            cell78.Append(cellValue78);

            Cell cell79 = new Cell(){ CellReference = "J6", StyleIndex = (UInt32Value)3U };
            CellValue cellValue79 = new CellValue();
            cellValue79.Text = "45383.958333333336";
            cell79.Append(cellValue79);

            Cell cell80 = new Cell(){ CellReference = "K6", StyleIndex = (UInt32Value)4U };
            CellFormula cellFormula5 = new CellFormula();
            cellFormula5.Text = "staffProduction[[#This Row],[ВРЕМЯ_КОНЕЦ]]-staffProduction[[#This Row],[ВРЕМЯ_СТАРТ]]";
            CellValue cellValue80 = new CellValue();
            cellValue80.Text = "0.0833333333357587";
            cell80.Append(cellFormula5);
            cell80.Append(cellValue80);

            Cell cell81 = new Cell(){ CellReference = "L6", StyleIndex = (UInt32Value)1U };
            CellValue cellValue81 = new CellValue();
            cellValue81.Text = "0";
            cell81.Append(cellValue81);

            Cell cell82 = new Cell(){ CellReference = "M6", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue82 = new CellValue();
            cellValue82.Text = "16";
            cell82.Append(cellValue82);

            Cell cell83 = new Cell(){ CellReference = "N6", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue83 = new CellValue();
            cellValue83.Text = "17";
            cell83.Append(cellValue83);

            Cell cell84 = new Cell(){ CellReference = "P6", StyleIndex = (UInt32Value)1U, DataType = CellValues.SharedString };
            CellValue cellValue84 = new CellValue();
            cellValue84.Text = "22";
            cell84.Append(cellValue84);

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

            sheetData1.Append(row1);
            sheetData1.Append(row2);
            sheetData1.Append(row3);
            sheetData1.Append(row4);
            sheetData1.Append(row5);
            sheetData1.Append(row6);

            PageMargins pageMargins1 = new PageMargins(){ Left = 0.7D, Right = 0.7D, Top = 0.75D, Bottom = 0.75D, Header = 0.3D, Footer = 0.3D };
            PageSetup pageSetup1 = new PageSetup(){ PaperSize = (UInt32Value)9U, Orientation = OrientationValues.Landscape, Id = "rId1" };
            TableParts tableParts1 = new TableParts(){ Count = (UInt32Value)1U };
            TablePart tablePart1 = new TablePart(){ Id = "rId2" };
            tableParts1.Append(tablePart1);

            worksheet1.Append(sheetDimension1);
            worksheet1.Append(sheetViews1);
            worksheet1.Append(sheetFormatProperties1);
            worksheet1.Append(columns1);
            worksheet1.Append(sheetData1);
            worksheet1.Append(pageMargins1);
            worksheet1.Append(pageSetup1);
            worksheet1.Append(tableParts1);

            worksheetPart1.Worksheet = worksheet1;
        }

        // Printer settings of the sheet (a DEVMODE for A4 paper), kept as Base64 text.
        private string spreadsheetPrinterSettingsPart1Data = "TQBpAGMAcgBvAHMAbwBmAHQAIABQAHIAaQBuAHQAIAB0AG8AIABQAEQARgAAAAAAAAAAAAAAAAAAAAAAAAAAAAEEAQDcAAAAEw0AAAEACQAAAAAAZAABAAAAWAICAAEAWAIBAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA==";
    }
}
