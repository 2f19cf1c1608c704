/*
 * Builds the SpreadsheetML definition of a worksheet table named RawData, and feeds a prebuilt
 * binary block into a printer settings part. The table spans A1:S3 and has 19 columns: two leading
 * columns, eight state-duration columns, an Итого column that sums those eight, and eight legend
 * columns. Each legend column turns one state into a text label of hours and its share of the
 * total. The total and legend columns are calculated column formulas written with structured
 * references, so they depend on the exact column names and on the order in which the columns are
 * appended below.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates
{
    public partial class BTL_StatesBarChartHorisontalWtihDowntimesTemplate : BaseExcelReportGenerator
    {
        #region GenerateReport
        // Generates content of tableDefinitionPart2.
        private void GenerateTableDefinitionPart2Content(TableDefinitionPart tableDefinitionPart2)
        {
            // Reference A1:S3 covers 19 columns, A to S, which matches the 19 TableColumn
            // children: row 1 is the header and rows 2 and 3 hold data. Id 4 identifies this table
            // within the workbook, so no other table part may reuse it. HeaderRowFormatId,
            // DataFormatId and BorderFormatId are indexes into the differential formats list of
            // the styles part, so reordering that list changes what they point to. The Ignorable
            // list lets consumers that do not know the xr and xr3 namespaces skip the uid
            // attributes below.
            Table table2 = new Table() { Id = (UInt32Value)4U, Name = "RawData", DisplayName = "RawData", Reference = "A1:S3", TotalsRowShown = false, HeaderRowFormatId = (UInt32Value)40U, DataFormatId = (UInt32Value)39U, BorderFormatId = ((UInt32Value)38U), MCAttributes = new MarkupCompatibilityAttributes() { Ignorable = "xr xr3" } };
            // The mc, xr and xr3 prefixes are declared on the table element itself because the
            // Ignorable value and every uid attribute set below resolve their prefixes from here.
            table2.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            table2.AddNamespaceDeclaration("xr", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision");
            table2.AddNamespaceDeclaration("xr3", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3");
            // The table, its filter and each of the 19 columns carry a fixed revision uid string
            // in the xr or xr3 namespace.
            table2.SetAttribute(new OpenXmlAttribute("xr", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision", "{00000000-000C-0000-FFFF-FFFF00000000}"));
            // The filter range must match the table Reference, so resizing the table means
            // changing both strings together.
            AutoFilter autoFilter3 = new AutoFilter() { Reference = "A1:S3" };
            autoFilter3.SetAttribute(new OpenXmlAttribute("xr", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision", "{00000000-0009-0000-0100-000004000000}"));

            // Count must equal the number of TableColumn elements appended later, which is 19
            // here.
            TableColumns tableColumns2 = new TableColumns() { Count = (UInt32Value)19U };

            // Column Ids run 1 to 19 in the same order in which the columns are appended. Each
            // Name is the header text that the structured references in the formulas below match
            // by exact string, so renaming a column means editing every formula that cites it. The
            // DataFormatId and TotalsRowDifferentialFormattingId pairs count down from 37/36 to
            // 1/0 across the columns.
            TableColumn tableColumn10 = new TableColumn() { Id = (UInt32Value)1U, Name = "Код оборудования", DataFormatId = (UInt32Value)37U, TotalsRowDifferentialFormattingId = (UInt32Value)36U };
            tableColumn10.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{00000000-0010-0000-0000-000001000000}"));
            TableColumn tableColumn11 = new TableColumn() { Id = (UInt32Value)2U, Name = "Оборудование", DataFormatId = (UInt32Value)35U, TotalsRowDifferentialFormattingId = (UInt32Value)34U };
            tableColumn11.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{00000000-0010-0000-0000-000002000000}"));
            TableColumn tableColumn12 = new TableColumn() { Id = (UInt32Value)3U, Name = "Производство", DataFormatId = (UInt32Value)33U, TotalsRowDifferentialFormattingId = (UInt32Value)32U };
            tableColumn12.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{00000000-0010-0000-0000-000003000000}"));
            TableColumn tableColumn13 = new TableColumn() { Id = (UInt32Value)4U, Name = "Наладка", DataFormatId = (UInt32Value)31U, TotalsRowDifferentialFormattingId = (UInt32Value)30U };
            tableColumn13.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{00000000-0010-0000-0000-000004000000}"));
            TableColumn tableColumn14 = new TableColumn() { Id = (UInt32Value)5U, Name = "Аварийный стоп", DataFormatId = (UInt32Value)29U, TotalsRowDifferentialFormattingId = (UInt32Value)28U };
            tableColumn14.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{00000000-0010-0000-0000-000005000000}"));
            TableColumn tableColumn15 = new TableColumn() { Id = (UInt32Value)6U, Name = "Простой", DataFormatId = (UInt32Value)27U, TotalsRowDifferentialFormattingId = (UInt32Value)26U };
            tableColumn15.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{00000000-0010-0000-0000-000006000000}"));
            TableColumn tableColumn16 = new TableColumn() { Id = (UInt32Value)7U, Name = "Не доступен", DataFormatId = (UInt32Value)25U, TotalsRowDifferentialFormattingId = (UInt32Value)24U };
            tableColumn16.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{00000000-0010-0000-0000-000007000000}"));
            TableColumn tableColumn17 = new TableColumn() { Id = (UInt32Value)8U, Name = "ТОиР", DataFormatId = (UInt32Value)23U, TotalsRowDifferentialFormattingId = (UInt32Value)22U };
            tableColumn17.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{00000000-0010-0000-0000-000008000000}"));
            TableColumn tableColumn18 = new TableColumn() { Id = (UInt32Value)9U, Name = "Внедрение", DataFormatId = (UInt32Value)21U, TotalsRowDifferentialFormattingId = (UInt32Value)20U };
            tableColumn18.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{00000000-0010-0000-0000-000009000000}"));
            TableColumn tableColumn19 = new TableColumn() { Id = (UInt32Value)10U, Name = "Не определено", DataFormatId = (UInt32Value)19U, TotalsRowDifferentialFormattingId = (UInt32Value)18U };
            tableColumn19.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{00000000-0010-0000-0000-00000A000000}"));
            TableColumn tableColumn20 = new TableColumn() { Id = (UInt32Value)11U, Name = "Итого", DataFormatId = (UInt32Value)17U, TotalsRowDifferentialFormattingId = (UInt32Value)16U };
            tableColumn20.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{00000000-0010-0000-0000-00000B000000}"));
            CalculatedColumnFormula calculatedColumnFormula1 = new CalculatedColumnFormula();
            // The range [Производство]:[Не определено] is positional: it sums every column from
            // the third through the tenth, so a column inserted between them would also be added
            // into Итого. For a row with 7200 in Производство, 3600 in Простой and zero in the
            // other states, Итого becomes 10800.
            calculatedColumnFormula1.Text = "SUM(RawData[[#This Row],[Производство]:[Не определено]])";

            tableColumn20.Append(calculatedColumnFormula1);
            TableColumn tableColumn21 = new TableColumn() { Id = (UInt32Value)12U, Name = "Производство_легенда", DataFormatId = (UInt32Value)15U, TotalsRowDifferentialFormattingId = (UInt32Value)14U };
            tableColumn21.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{00000000-0010-0000-0000-00000C000000}"));
            CalculatedColumnFormula calculatedColumnFormula2 = new CalculatedColumnFormula();
            // The formula first computes the state's share of Итого in percent, and if that is
            // below 4 it yields an empty string, so a state under 4 percent, including a zero
            // state, gets no label text. Otherwise it concatenates the state value divided by
            // 3600, the text "ч. (", the percentage and " %)". Each number passes through TEXT
            // with the format "0,0". With the example row above, Производство gives 7200*100/10800
            // ≈ 66.7, so the label is built from 2 and about 66.7.
            calculatedColumnFormula2.Text = "IF(RawData[[#This Row],[Производство]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Производство]]/3600,\"0,0\"), \"ч. (\", TEXT(RawData[[#This Row],[Производство]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";

            tableColumn21.Append(calculatedColumnFormula2);
            TableColumn tableColumn22 = new TableColumn() { Id = (UInt32Value)13U, Name = "Наладка_легенда", DataFormatId = (UInt32Value)13U, TotalsRowDifferentialFormattingId = (UInt32Value)12U };
            tableColumn22.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{00000000-0010-0000-0000-00000D000000}"));
            CalculatedColumnFormula calculatedColumnFormula3 = new CalculatedColumnFormula();
            // This legend formula and the ones after it repeat the Производство pattern, changing
            // only the state column they read, and they keep the same 4 percent cutoff.
            calculatedColumnFormula3.Text = "IF(RawData[[#This Row],[Наладка]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Наладка]]/3600,\"0,0\"), \"ч. (\", TEXT( RawData[[#This Row],[Наладка]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";

            tableColumn22.Append(calculatedColumnFormula3);
            TableColumn tableColumn23 = new TableColumn() { Id = (UInt32Value)14U, Name = "Аварийный стоп_легенда", DataFormatId = (UInt32Value)11U, TotalsRowDifferentialFormattingId = (UInt32Value)10U };
            tableColumn23.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{00000000-0010-0000-0000-00000E000000}"));
            CalculatedColumnFormula calculatedColumnFormula4 = new CalculatedColumnFormula();
            calculatedColumnFormula4.Text = "IF(RawData[[#This Row],[Аварийный стоп]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Аварийный стоп]]/3600,\"0,0\"), \"ч. (\", TEXT( RawData[[#This Row],[Аварийный стоп]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";

            tableColumn23.Append(calculatedColumnFormula4);
            TableColumn tableColumn24 = new TableColumn() { Id = (UInt32Value)15U, Name = "Простой_легенда", DataFormatId = (UInt32Value)9U, TotalsRowDifferentialFormattingId = (UInt32Value)8U };
            tableColumn24.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{00000000-0010-0000-0000-00000F000000}"));
            CalculatedColumnFormula calculatedColumnFormula5 = new CalculatedColumnFormula();
            calculatedColumnFormula5.Text = "IF(RawData[[#This Row],[Простой]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Простой]]/3600,\"0,0\"), \"ч. (\", TEXT( RawData[[#This Row],[Простой]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";

            tableColumn24.Append(calculatedColumnFormula5);
            TableColumn tableColumn25 = new TableColumn() { Id = (UInt32Value)16U, Name = "Не доступен_легенда", DataFormatId = (UInt32Value)7U, TotalsRowDifferentialFormattingId = (UInt32Value)6U };
            tableColumn25.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{00000000-0010-0000-0000-000010000000}"));
            CalculatedColumnFormula calculatedColumnFormula6 = new CalculatedColumnFormula();
            calculatedColumnFormula6.Text = "IF(RawData[[#This Row],[Не доступен]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Не доступен]]/3600,\"0,0\"), \"ч. (\", TEXT(RawData[[#This Row],[Не доступен]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";

            tableColumn25.Append(calculatedColumnFormula6);
            TableColumn tableColumn26 = new TableColumn() { Id = (UInt32Value)17U, Name = "ТОиР_легенда", DataFormatId = (UInt32Value)5U, TotalsRowDifferentialFormattingId = (UInt32Value)4U };
            tableColumn26.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{00000000-0010-0000-0000-000011000000}"));
            CalculatedColumnFormula calculatedColumnFormula7 = new CalculatedColumnFormula();
            calculatedColumnFormula7.Text = "IF(RawData[[#This Row],[ТОиР]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[ТОиР]]/3600,\"0,0\"), \"ч. (\", TEXT(RawData[[#This Row],[ТОиР]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";

            tableColumn26.Append(calculatedColumnFormula7);
            TableColumn tableColumn27 = new TableColumn() { Id = (UInt32Value)18U, Name = "Внедрение_легенда", DataFormatId = (UInt32Value)3U, TotalsRowDifferentialFormattingId = (UInt32Value)2U };
            tableColumn27.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{945C2297-C353-4CF6-9084-CBE17154A12B}"));
            CalculatedColumnFormula calculatedColumnFormula8 = new CalculatedColumnFormula();
            calculatedColumnFormula8.Text = "IF(RawData[[#This Row],[Внедрение]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Внедрение]]/3600,\"0,0\"), \"ч. (\", TEXT(RawData[[#This Row],[Внедрение]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";

            tableColumn27.Append(calculatedColumnFormula8);
            // This name ends in _легенда2 rather than _легенда, so anything that refers to this
            // column by name must use that exact text.
            TableColumn tableColumn28 = new TableColumn() { Id = (UInt32Value)19U, Name = "Не определено_легенда2", DataFormatId = (UInt32Value)1U, TotalsRowDifferentialFormattingId = (UInt32Value)0U };
            tableColumn28.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{F3A31BB0-9D88-4CC3-BE20-D77023F2AA44}"));
            // Column 19's formula references its own state column, like the other legend columns.
            CalculatedColumnFormula calculatedColumnFormula9 = new CalculatedColumnFormula();
            calculatedColumnFormula9.Text = "IF(RawData[[#This Row],[Не определено]]*100/RawData[[#This Row],[Итого]] < 4,\"\",CONCATENATE(TEXT(RawData[[#This Row],[Не определено]]/3600,\"0,0\"), \"ч. (\", TEXT(RawData[[#This Row],[Не определено]]*100/RawData[[#This Row],[Итого]],\"0,0\"), \" %)\"))";

            tableColumn28.Append(calculatedColumnFormula9);

            // The append order sets each column's position within A:S, so this sequence must stay
            // aligned with the Ids and with the positional SUM range used by Итого.
            tableColumns2.Append(tableColumn10);
            tableColumns2.Append(tableColumn11);
            tableColumns2.Append(tableColumn12);
            tableColumns2.Append(tableColumn13);
            tableColumns2.Append(tableColumn14);
            tableColumns2.Append(tableColumn15);
            tableColumns2.Append(tableColumn16);
            tableColumns2.Append(tableColumn17);
            tableColumns2.Append(tableColumn18);
            tableColumns2.Append(tableColumn19);
            tableColumns2.Append(tableColumn20);
            tableColumns2.Append(tableColumn21);
            tableColumns2.Append(tableColumn22);
            tableColumns2.Append(tableColumn23);
            tableColumns2.Append(tableColumn24);
            tableColumns2.Append(tableColumn25);
            tableColumns2.Append(tableColumn26);
            tableColumns2.Append(tableColumn27);
            tableColumns2.Append(tableColumn28);
            // The built-in TableStyleMedium2 style is applied with row stripes on, and with column
            // stripes and first and last column emphasis off.
            TableStyleInfo tableStyleInfo2 = new TableStyleInfo() { Name = "TableStyleMedium2", ShowFirstColumn = false, ShowLastColumn = false, ShowRowStripes = true, ShowColumnStripes = false };

            // SpreadsheetML fixes the child order of a table as autoFilter, then tableColumns,
            // then tableStyleInfo, so these appends must stay in this sequence for the part to
            // validate.
            table2.Append(autoFilter3);
            table2.Append(tableColumns2);
            table2.Append(tableStyleInfo2);

            // Assigning the root element is what attaches the built table to the part; nothing
            // built above reaches the package before this line.
            tableDefinitionPart2.Table = table2;
        }

        // Generates content of spreadsheetPrinterSettingsPart1.
        private void GenerateSpreadsheetPrinterSettingsPart1Content(SpreadsheetPrinterSettingsPart spreadsheetPrinterSettingsPart1)
        {
            // The printer settings are opaque bytes, so they are copied in as a stream rather than
            // built from SDK objects.
            System.IO.Stream data = GetBinaryDataStream(spreadsheetPrinterSettingsPart1Data);
            // FeedData replaces the part's contents with everything read from the stream.
            spreadsheetPrinterSettingsPart1.FeedData(data);
            // The stream is closed only after FeedData has copied its bytes into the part.
            data.Close();
        }
        #endregion

    }
}
