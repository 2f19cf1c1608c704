/*
 * Builds two fixed pieces of the report workbook's XML: the definition of a 13-column table named
 * DowntimeReasonsTable that covers A1:M11, and a calculation chain of 26 formula cells spread over
 * the sheets with ids 3 and 4. Each method takes a part that its caller has already created and
 * replaces that part's root element with a newly built tree. Neither method reads data or shared
 * state, so every call writes the same markup. The table's range, the column header texts and the
 * calculation chain's cell addresses all have to agree with the worksheet content that the rest of
 * the generator writes.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.ExtendedProperties;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.VariantTypes;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Spreadsheet;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Office2010.ExcelAc;
using X15ac = DocumentFormat.OpenXml.Office2013.ExcelAc;
using X14 = DocumentFormat.OpenXml.Office2010.Excel;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates
{
    /// <summary>
    /// Шаблон BTL  состояния горизонтами диаграмма столбцов с простоями по причинам.
    /// </summary>

    public partial class BTL_StatesBarChartHorisontalWtihDowntimesTemplate : BaseExcelReportGenerator
    {

        // Generates content of tableDefinitionPart1.
        private void GenerateTableDefinitionPart1Content(TableDefinitionPart tableDefinitionPart1)
        {
            // The range A1:M11 spans columns A through M, which is 13 columns and matches Count
            // and the 13 TableColumn entries below. Row 1 is the header row, and with no totals
            // row shown, rows 2 to 11 give 10 data rows. Id must be unique among the workbook's
            // tables, and DisplayName is the name that structured references in formulas use. The
            // Ignorable list tells readers that do not know the xr and xr3 prefixes to skip the
            // revision attributes rather than reject the file.
            global::DocumentFormat.OpenXml.Spreadsheet.Table table1 = new global::DocumentFormat.OpenXml.Spreadsheet.Table() { Id = (UInt32Value)1U, Name = (StringValue)"DowntimeReasonsTable", DisplayName = (StringValue)"DowntimeReasonsTable", Reference = (StringValue)"A1:M11", TotalsRowShown = (BooleanValue)false, MCAttributes = new MarkupCompatibilityAttributes() { Ignorable = (StringValue)"xr xr3" } };
            // These prefixes must be declared on the root before the SetAttribute calls below can
            // use them, so that mc:Ignorable and the xr:uid and xr3:uid attributes resolve when
            // the part is saved.
            table1.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            table1.AddNamespaceDeclaration("xr", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision");
            table1.AddNamespaceDeclaration("xr3", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3");
            // This revision uid is an opaque identifier copied as is; the same value is reused on
            // the AutoFilter on the next lines.
            table1.SetAttribute(new OpenXmlAttribute("xr", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision", "{0EE2CFAE-C12E-441B-87D2-394F50CD514B}"));
            // The filter range is kept identical to the table's Reference. If the table is
            // resized, both ranges have to change together, or the filter would cover only part of
            // the table.
            global::DocumentFormat.OpenXml.Spreadsheet.AutoFilter autoFilter1 = new global::DocumentFormat.OpenXml.Spreadsheet.AutoFilter() { Reference = (StringValue)"A1:M11" };
            autoFilter1.SetAttribute(new OpenXmlAttribute("xr", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision", "{0EE2CFAE-C12E-441B-87D2-394F50CD514B}"));

            // Count must equal the number of TableColumn children appended below (13). Adding or
            // removing a column means changing this number, the Reference width and the sequence
            // of Ids together.
            global::DocumentFormat.OpenXml.Spreadsheet.TableColumns tableColumns1 = new global::DocumentFormat.OpenXml.Spreadsheet.TableColumns() { Count = (UInt32Value)13U };

            // Ids run from 1 to 13 in the same order the columns are appended, one per sheet
            // column from A to M. Excel expects each Name to match the text of the header cell in
            // row 1 of its column.
            global::DocumentFormat.OpenXml.Spreadsheet.TableColumn tableColumn1 = new global::DocumentFormat.OpenXml.Spreadsheet.TableColumn() { Id = (UInt32Value)1U, Name = (StringValue)"Наименование рабочего центра" };
            tableColumn1.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{1F57BEE8-CDCF-4EE7-A153-BA68AAD4F227}"));
            global::DocumentFormat.OpenXml.Spreadsheet.TableColumn tableColumn2 = new global::DocumentFormat.OpenXml.Spreadsheet.TableColumn() { Id = (UInt32Value)2U, Name = (StringValue)"Описание" };
            tableColumn2.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{16BAF25A-2F09-4A65-A292-BED8C5DE84F3}"));
            global::DocumentFormat.OpenXml.Spreadsheet.TableColumn tableColumn3 = new global::DocumentFormat.OpenXml.Spreadsheet.TableColumn() { Id = (UInt32Value)3U, Name = (StringValue)"Задание" };
            tableColumn3.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{1DA34FAD-2C5F-41AD-A96D-D18C36755B16}"));
            global::DocumentFormat.OpenXml.Spreadsheet.TableColumn tableColumn4 = new global::DocumentFormat.OpenXml.Spreadsheet.TableColumn() { Id = (UInt32Value)4U, Name = (StringValue)"Общая длительность" };
            tableColumn4.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{27EA0250-8C47-4C7A-A18D-CFFC980D7A02}"));
            global::DocumentFormat.OpenXml.Spreadsheet.TableColumn tableColumn5 = new global::DocumentFormat.OpenXml.Spreadsheet.TableColumn() { Id = (UInt32Value)5U, Name = (StringValue)"Производство" };
            tableColumn5.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{66A659FB-4AC3-4F3A-9282-FAD03B218F46}"));
            // The header text contains two consecutive spaces and is matched exactly as written,
            // so the worksheet's header cell in column F has to carry the same spacing.
            global::DocumentFormat.OpenXml.Spreadsheet.TableColumn tableColumn6 = new global::DocumentFormat.OpenXml.Spreadsheet.TableColumn() { Id = (UInt32Value)6U, Name = (StringValue)"Заправка и приработка  основы" };
            tableColumn6.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{1EEF0122-1FEB-449D-A333-ADE9ECCAA078}"));
            global::DocumentFormat.OpenXml.Spreadsheet.TableColumn tableColumn7 = new global::DocumentFormat.OpenXml.Spreadsheet.TableColumn() { Id = (UInt32Value)7U, Name = (StringValue)"Короткие простои" };
            tableColumn7.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{F8619D07-4A7C-45C6-AE2A-FCC8E442526F}"));
            global::DocumentFormat.OpenXml.Spreadsheet.TableColumn tableColumn8 = new global::DocumentFormat.OpenXml.Spreadsheet.TableColumn() { Id = (UInt32Value)8U, Name = (StringValue)"Ликвидация обрыва нити основы" };
            tableColumn8.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{2B0E7D21-ECFB-4B4F-9DB7-AE56ABBD0694}"));
            global::DocumentFormat.OpenXml.Spreadsheet.TableColumn tableColumn9 = new global::DocumentFormat.OpenXml.Spreadsheet.TableColumn() { Id = (UInt32Value)9U, Name = (StringValue)"Ликвидация обрыва нити утка" };
            tableColumn9.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{9E0263F4-0D2B-4275-8AED-59B2DAACFBC5}"));
            // Columns K to M (Ids 11 to 13) are the last three of the range. Their header texts
            // also follow the exact-match rule, so renaming one here means renaming the worksheet
            // cell as well.
            global::DocumentFormat.OpenXml.Spreadsheet.TableColumn tableColumn10 = new global::DocumentFormat.OpenXml.Spreadsheet.TableColumn() { Id = (UInt32Value)10U, Name = (StringValue)"Не определено" };
            tableColumn10.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{F9FBBAB9-B29E-4E60-802C-3C646A05F507}"));
            global::DocumentFormat.OpenXml.Spreadsheet.TableColumn tableColumn11 = new global::DocumentFormat.OpenXml.Spreadsheet.TableColumn() { Id = (UInt32Value)11U, Name = (StringValue)"Ожидание заказа" };
            tableColumn11.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{1D606A2F-3789-4EEA-B5A7-93E62135BFBF}"));
            global::DocumentFormat.OpenXml.Spreadsheet.TableColumn tableColumn12 = new global::DocumentFormat.OpenXml.Spreadsheet.TableColumn() { Id = (UInt32Value)12U, Name = (StringValue)"Ожидание результатов испытаний" };
            tableColumn12.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{636C3F7E-DDB7-47D4-A835-70B70D43CA5C}"));
            global::DocumentFormat.OpenXml.Spreadsheet.TableColumn tableColumn13 = new global::DocumentFormat.OpenXml.Spreadsheet.TableColumn() { Id = (UInt32Value)13U, Name = (StringValue)"Перерыв между сменами" };
            tableColumn13.SetAttribute(new OpenXmlAttribute("xr3", "uid", "http://schemas.microsoft.com/office/spreadsheetml/2016/revision3", "{2547424C-56AF-4037-BC3A-3E8301B28697}"));

            // Append order sets the left-to-right order of the columns inside the table, so column
            // N of this list maps to the Nth sheet column starting at A.
            tableColumns1.Append(tableColumn1);
            tableColumns1.Append(tableColumn2);
            tableColumns1.Append(tableColumn3);
            tableColumns1.Append(tableColumn4);
            tableColumns1.Append(tableColumn5);
            tableColumns1.Append(tableColumn6);
            tableColumns1.Append(tableColumn7);
            tableColumns1.Append(tableColumn8);
            tableColumns1.Append(tableColumn9);
            tableColumns1.Append(tableColumn10);
            tableColumns1.Append(tableColumn11);
            tableColumns1.Append(tableColumn12);
            tableColumns1.Append(tableColumn13);
            // TableStyleMedium2 is a built-in Excel table style. Only row banding is switched on,
            // so the first and last columns get no special emphasis and the columns are not
            // striped.
            global::DocumentFormat.OpenXml.Spreadsheet.TableStyleInfo tableStyleInfo1 = new global::DocumentFormat.OpenXml.Spreadsheet.TableStyleInfo() { Name = (StringValue)"TableStyleMedium2", ShowFirstColumn = (BooleanValue)false, ShowLastColumn = (BooleanValue)false, ShowRowStripes = (BooleanValue)true, ShowColumnStripes = (BooleanValue)false };

            // The children go in schema order, with autoFilter before tableColumns and
            // tableStyleInfo last. A different order would produce XML that does not validate
            // against the table schema.
            table1.Append(autoFilter1);
            table1.Append(tableColumns1);
            table1.Append(tableStyleInfo1);
            // Assigning the root replaces whatever Table the part held before, so calling the
            // method twice on the same part leaves only the last tree.
            tableDefinitionPart1.Table = table1;
        }


        /// <summary>
        /// Writes the list of formula cells in the order Excel last evaluated them. Each entry
        /// names a cell by address plus the sheet id it lives on. Excel expects every listed cell
        /// to hold a formula, and an entry pointing at a cell without one makes it report the part
        /// as damaged and drop that record. The sheet ids 3 and 4 must match sheetId values
        /// declared in the workbook's sheet list.
        /// </summary>
        private void GenerateCalculationChainPart1Content(CalculationChainPart calculationChainPart1)
        {
            // The chain starts empty, and its final order is exactly the sequence of the Append
            // calls further down.
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationChain calculationChain1 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationChain();
            // The first entry opens a dependency level on sheet 4 with K2, followed by K3 on the
            // same sheet. Every entry states its SheetId explicitly, so no entry relies on
            // inheriting the sheet of the entry before it.
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell1 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"K2", SheetId = (Int32Value)4, NewLevel = (BooleanValue)true };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell2 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"K3", SheetId = (Int32Value)4 };
            // P8 starts a new level on sheet 3. The next seven entries walk that sheet's formula
            // cells in rows 8 and 6 from column P back to D: P8, L8, H8, D8, then P6, L6, H6, D6.
            // These eight cells are the only sheet 3 entries in the chain.
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell3 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"P8", SheetId = (Int32Value)3, NewLevel = (BooleanValue)true };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell4 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"L8", SheetId = (Int32Value)3 };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell5 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"H8", SheetId = (Int32Value)3 };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell6 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"D8", SheetId = (Int32Value)3 };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell7 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"P6", SheetId = (Int32Value)3 };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell8 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"L6", SheetId = (Int32Value)3 };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell9 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"H6", SheetId = (Int32Value)3 };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell10 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"D6", SheetId = (Int32Value)3 };
            // The chain returns to sheet 4 with a new level at S3. From here to the end, 16 cells
            // in rows 2 and 3, columns L to S, are listed in a mixed order: S3, S2, R2, Q3, R3,
            // N2, Q2, O3, N3, P2, O2, P3, M2, L3, M3, L2.
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell11 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"S3", SheetId = (Int32Value)4, NewLevel = (BooleanValue)true };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell12 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"S2", SheetId = (Int32Value)4 };
            // R2 and Q3 on the next line each set NewLevel, as do the entries at K2, P8 and S3
            // earlier. That makes five level starts in all, and the remaining 21 entries carry no
            // level flag.
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell13 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"R2", SheetId = (Int32Value)4, NewLevel = (BooleanValue)true };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell14 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"Q3", SheetId = (Int32Value)4, NewLevel = (BooleanValue)true };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell15 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"R3", SheetId = (Int32Value)4 };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell16 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"N2", SheetId = (Int32Value)4 };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell17 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"Q2", SheetId = (Int32Value)4 };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell18 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"O3", SheetId = (Int32Value)4 };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell19 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"N3", SheetId = (Int32Value)4 };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell20 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"P2", SheetId = (Int32Value)4 };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell21 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"O2", SheetId = (Int32Value)4 };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell22 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"P3", SheetId = (Int32Value)4 };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell23 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"M2", SheetId = (Int32Value)4 };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell24 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"L3", SheetId = (Int32Value)4 };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell25 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"M3", SheetId = (Int32Value)4 };
            global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell calculationCell26 = new global::DocumentFormat.OpenXml.Spreadsheet.CalculationCell() { CellReference = (StringValue)"L2", SheetId = (Int32Value)4 };

            // The Append sequence is the chain order Excel reads. All 26 cells are added once
            // each, 18 of them on sheet 4 and 8 on sheet 3. Adding a formula cell to a sheet does
            // not require an entry here, but removing one that is listed calls for removing its
            // entry too.
            calculationChain1.Append(calculationCell1);
            calculationChain1.Append(calculationCell2);
            calculationChain1.Append(calculationCell3);
            calculationChain1.Append(calculationCell4);
            calculationChain1.Append(calculationCell5);
            calculationChain1.Append(calculationCell6);
            calculationChain1.Append(calculationCell7);
            calculationChain1.Append(calculationCell8);
            calculationChain1.Append(calculationCell9);
            calculationChain1.Append(calculationCell10);
            calculationChain1.Append(calculationCell11);
            calculationChain1.Append(calculationCell12);
            calculationChain1.Append(calculationCell13);
            calculationChain1.Append(calculationCell14);
            calculationChain1.Append(calculationCell15);
            calculationChain1.Append(calculationCell16);
            calculationChain1.Append(calculationCell17);
            calculationChain1.Append(calculationCell18);
            calculationChain1.Append(calculationCell19);
            calculationChain1.Append(calculationCell20);
            calculationChain1.Append(calculationCell21);
            calculationChain1.Append(calculationCell22);
            calculationChain1.Append(calculationCell23);
            calculationChain1.Append(calculationCell24);
            calculationChain1.Append(calculationCell25);
            calculationChain1.Append(calculationCell26);

            // Setting the root replaces any chain already in the part. The caller has to pass the
            // workbook's own calculation chain part for Excel to use this ordering.
            calculationChainPart1.CalculationChain = calculationChain1;
        }
    }
}
