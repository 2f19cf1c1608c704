/*
 * Supplies three helpers for building the report template workbook: one fills the shared string
 * table with every piece of cell text, one stamps a fixed creation time into the package
 * properties, and one turns base64 text into a readable stream. The shared string table works by
 * position. Cells of shared-string type store a zero-based index into it instead of the text
 * itself, so the order in which items are appended is the contract between this table and the
 * worksheet cells. The other two helpers share no state with it and can be called in any order.
 */
using System;
using System.IO;
using System.IO.Packaging;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using A = DocumentFormat.OpenXml.Drawing;
using C = DocumentFormat.OpenXml.Drawing.Charts;
using Xdr = DocumentFormat.OpenXml.Drawing.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.GARRENOR.ExcelReportTemplates
{
  public partial class GARRENOR_TK_EquipmentStateByMasterTableTemplate : BaseExcelReportGenerator
  {
    // Generates content of sharedStringTablePart1.
    private void GenerateSharedStringTablePart1Content(SharedStringTablePart sharedStringTablePart1)
    {
      // UniqueCount must equal the number of items appended below, which is 32 (items 105 through
      // 136). Count is the total number of times cells refer to any shared string, so repeated
      // values push it above UniqueCount, here 49. Adding, removing or reusing strings means
      // updating both attributes to match the worksheet cells.
      SharedStringTable sharedStringTable14 = new SharedStringTable() { Count = (UInt32Value)49U, UniqueCount = (UInt32Value)32U };

      // The first thirteen items, indices 0 to 12, are the column header texts. An item's index is
      // its number minus 105, so this one is index 0 and the reason-for-downtime header (item 117)
      // is index 12.
      SharedStringItem sharedStringItem105 = new SharedStringItem();
      Text text105 = new Text();
      text105.Text = "ТИП_ЗАПИСИ";

      sharedStringItem105.Append(text105);

      SharedStringItem sharedStringItem106 = new SharedStringItem();
      Text text106 = new Text();
      text106.Text = "ДАТА_ПРОИЗВОДСТВА";

      sharedStringItem106.Append(text106);

      SharedStringItem sharedStringItem107 = new SharedStringItem();
      Text text107 = new Text();
      text107.Text = "НОМЕР_СМЕНЫ";

      sharedStringItem107.Append(text107);

      SharedStringItem sharedStringItem108 = new SharedStringItem();
      Text text108 = new Text();
      text108.Text = "КОД_СТАНКА";

      sharedStringItem108.Append(text108);

      SharedStringItem sharedStringItem109 = new SharedStringItem();
      Text text109 = new Text();
      text109.Text = "ОПЕРАТОР";

      sharedStringItem109.Append(text109);

      SharedStringItem sharedStringItem110 = new SharedStringItem();
      Text text110 = new Text();
      text110.Text = "ТАБЕЛЬНЫЙ_НОМЕР";

      sharedStringItem110.Append(text110);

      SharedStringItem sharedStringItem111 = new SharedStringItem();
      Text text111 = new Text();
      text111.Text = "ВРЕМЯ_СТАРТ";

      sharedStringItem111.Append(text111);

      SharedStringItem sharedStringItem112 = new SharedStringItem();
      Text text112 = new Text();
      text112.Text = "ВРЕМЯ_КОНЕЦ";

      sharedStringItem112.Append(text112);

      SharedStringItem sharedStringItem113 = new SharedStringItem();
      Text text113 = new Text();
      text113.Text = "ВРЕМЯ_ДЛИТЕЛЬНОСТЬ";

      sharedStringItem113.Append(text113);

      SharedStringItem sharedStringItem114 = new SharedStringItem();
      Text text114 = new Text();
      text114.Text = "КОЛИЧЕСТВО_ВЫПУСКА";

      sharedStringItem114.Append(text114);

      SharedStringItem sharedStringItem115 = new SharedStringItem();
      Text text115 = new Text();
      text115.Text = "НОМЕНКЛАТУРА_ДТХ";

      sharedStringItem115.Append(text115);

      SharedStringItem sharedStringItem116 = new SharedStringItem();
      Text text116 = new Text();
      text116.Text = "НОМЕНКЛАТУРА_1С";

      sharedStringItem116.Append(text116);

      SharedStringItem sharedStringItem117 = new SharedStringItem();
      Text text117 = new Text();
      text117.Text = "ПРИЧИНА_ПРОСТОЯ";

      sharedStringItem117.Append(text117);

      // Sample data values start here. "Работа" is index 13 (118 − 105), so a shared-string cell
      // with value 13 displays this word.
      SharedStringItem sharedStringItem118 = new SharedStringItem();
      Text text118 = new Text();
      text118.Text = "Работа";

      sharedStringItem118.Append(text118);

      SharedStringItem sharedStringItem119 = new SharedStringItem();
      Text text119 = new Text();
      text119.Text = "P1B1_001";

      sharedStringItem119.Append(text119);

      SharedStringItem sharedStringItem120 = new SharedStringItem();
      Text text120 = new Text();
      text120.Text = "Иван Петров";

      sharedStringItem120.Append(text120);

      SharedStringItem sharedStringItem121 = new SharedStringItem();
      Text text121 = new Text();
      text121.Text = "020.50060-001-0-0000";

      sharedStringItem121.Append(text121);

      SharedStringItem sharedStringItem122 = new SharedStringItem();
      Text text122 = new Text();
      text122.Text = "БП-000562";

      sharedStringItem122.Append(text122);

      SharedStringItem sharedStringItem123 = new SharedStringItem();
      Text text123 = new Text();
      text123.Text = "P1B1_002";

      sharedStringItem123.Append(text123);

      SharedStringItem sharedStringItem124 = new SharedStringItem();
      Text text124 = new Text();
      text124.Text = "P1B1_003";

      sharedStringItem124.Append(text124);

      SharedStringItem sharedStringItem125 = new SharedStringItem();
      Text text125 = new Text();
      // The downtime sample row reuses several earlier entries by index. That is why no text here
      // repeats an earlier one: each distinct string is stored once.
      text125.Text = "Простой";

      sharedStringItem125.Append(text125);

      SharedStringItem sharedStringItem126 = new SharedStringItem();
      Text text126 = new Text();
      text126.Text = "Отсутствие СиМ";

      sharedStringItem126.Append(text126);

      SharedStringItem sharedStringItem127 = new SharedStringItem();
      Text text127 = new Text();
      text127.Text = "Техническое обслуживание";

      sharedStringItem127.Append(text127);

      // A second group of header-like texts begins here at index 23 (128 − 105), followed by
      // sample values at indices 25 to 30.
      SharedStringItem sharedStringItem128 = new SharedStringItem();
      Text text128 = new Text();
      text128.Text = "ИНВ_НОМЕР";

      sharedStringItem128.Append(text128);

      SharedStringItem sharedStringItem129 = new SharedStringItem();
      Text text129 = new Text();
      text129.Text = "ОПИСАНИЕ";

      sharedStringItem129.Append(text129);

      SharedStringItem sharedStringItem130 = new SharedStringItem();
      Text text130 = new Text();
      text130.Text = "первый справа";

      sharedStringItem130.Append(text130);

      SharedStringItem sharedStringItem131 = new SharedStringItem();
      Text text131 = new Text();
      text131.Text = "второй слева";

      sharedStringItem131.Append(text131);

      SharedStringItem sharedStringItem132 = new SharedStringItem();
      Text text132 = new Text();
      text132.Text = "по середине";

      sharedStringItem132.Append(text132);

      SharedStringItem sharedStringItem133 = new SharedStringItem();
      Text text133 = new Text();
      text133.Text = "Ф-123";

      sharedStringItem133.Append(text133);

      SharedStringItem sharedStringItem134 = new SharedStringItem();
      Text text134 = new Text();
      text134.Text = "RT-34578364";

      sharedStringItem134.Append(text134);

      SharedStringItem sharedStringItem135 = new SharedStringItem();
      Text text135 = new Text();
      text135.Text = "786-GG-874";

      sharedStringItem135.Append(text135);

      SharedStringItem sharedStringItem136 = new SharedStringItem();
      Text text136 = new Text();
      // This header text sits at the end, index 31, even though it is a column title. Moving it
      // next to the other headers would shift the indices of every item after it and break the
      // cells that point to them.
      text136.Text = "НОМЕНКЛАТУРА_НАИМЕНОВАНИЕ";

      sharedStringItem136.Append(text136);

      // The append order fixes each item's index. Reordering these calls swaps which text the
      // worksheet cells show, even though none of the items themselves change.
      sharedStringTable14.Append(sharedStringItem105);
      sharedStringTable14.Append(sharedStringItem106);
      sharedStringTable14.Append(sharedStringItem107);
      sharedStringTable14.Append(sharedStringItem108);
      sharedStringTable14.Append(sharedStringItem109);
      sharedStringTable14.Append(sharedStringItem110);
      sharedStringTable14.Append(sharedStringItem111);
      sharedStringTable14.Append(sharedStringItem112);
      sharedStringTable14.Append(sharedStringItem113);
      sharedStringTable14.Append(sharedStringItem114);
      sharedStringTable14.Append(sharedStringItem115);
      sharedStringTable14.Append(sharedStringItem116);
      sharedStringTable14.Append(sharedStringItem117);
      sharedStringTable14.Append(sharedStringItem118);
      sharedStringTable14.Append(sharedStringItem119);
      sharedStringTable14.Append(sharedStringItem120);
      sharedStringTable14.Append(sharedStringItem121);
      sharedStringTable14.Append(sharedStringItem122);
      sharedStringTable14.Append(sharedStringItem123);
      sharedStringTable14.Append(sharedStringItem124);
      sharedStringTable14.Append(sharedStringItem125);
      sharedStringTable14.Append(sharedStringItem126);
      sharedStringTable14.Append(sharedStringItem127);
      sharedStringTable14.Append(sharedStringItem128);
      sharedStringTable14.Append(sharedStringItem129);
      sharedStringTable14.Append(sharedStringItem130);
      sharedStringTable14.Append(sharedStringItem131);
      sharedStringTable14.Append(sharedStringItem132);
      sharedStringTable14.Append(sharedStringItem133);
      sharedStringTable14.Append(sharedStringItem134);
      sharedStringTable14.Append(sharedStringItem135);
      sharedStringTable14.Append(sharedStringItem136);

      // Assigning the root element replaces whatever content the part already held. The method
      // therefore expects a fresh part and writes the whole table in one step.
      sharedStringTablePart1.SharedStringTable = sharedStringTable14;
    }

    // Sets the package properties for OpenXmlPackage.
    private void SetPackageProperties(OpenXmlPackage document)
    {
      // RoundtripKind keeps the trailing "Z", so the parsed value has DateTimeKind.Utc and is not
      // shifted by the server's local time zone. Because the value is a constant, every workbook
      // produced from this template carries the same creation timestamp, whatever time it is
      // actually generated.
      document.PackageProperties.Created = System.Xml.XmlConvert.ToDateTime("2019-01-01T00:00:00Z", System.Xml.XmlDateTimeSerializationMode.RoundtripKind);
    }

    // Converts the specified BASE64 string to a memeory stream.
    private Stream GetBinaryDataStream(string base64String)
    {
      // Convert.FromBase64String throws FormatException on text that is not valid base64 and
      // ArgumentNullException on null. An empty string yields an empty stream. The returned
      // MemoryStream wraps the decoded array at a fixed size, starts at position 0 and must be
      // disposed by the caller.
      return new MemoryStream(System.Convert.FromBase64String(base64String));
    }
  }
}
