/*
 * Builds fixed content for an Excel workbook package with the Open XML SDK: a shared string table,
 * a creation stamp in the package properties, and a stream of decoded binary data. The shared
 * string table holds placeholder tokens wrapped in dollar signs and colons, followed by literal
 * sample values. Cells elsewhere in the workbook refer to these entries by their zero-based
 * position. The three helpers share no state and take everything they work on as arguments, so
 * they can be called in any order.
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Dynamic;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates
{
    /// <summary>
    /// Represents a template for generating an Excel report of line lot information.
    /// </summary>
    public partial class LineLotInfoTableTemplate : BaseExcelReportGenerator
    {
        /// <summary>
        /// Fills the given part with a new shared string table of 29 entries and replaces whatever
        /// root element the part held before; it returns nothing and only changes the part passed
        /// in.
        /// </summary>
        private void GenerateSharedStringTablePart1Content(SharedStringTablePart sharedStringTablePart1)
        {
            // Both Count and UniqueCount are set to 29, the number of items appended below; adding
            // or removing an item without changing these attributes leaves them out of step with
            // the table.
            SharedStringTable sharedStringTable2 = new SharedStringTable() { Count = (UInt32Value)29U, UniqueCount = (UInt32Value)29U };

            // Each entry is built the same way: a Text element holding one string, appended to its
            // own SharedStringItem. This first entry becomes index 0 because it is appended first.
            SharedStringItem sharedStringItem2 = new SharedStringItem();
            Text text3 = new Text();
            text3.Text = "$LineLotInfoReport$";

            sharedStringItem2.Append(text3);

            SharedStringItem sharedStringItem3 = new SharedStringItem();
            Text text4 = new Text();
            // Tokens after the report title share the dollar-colon-name-colon-dollar form, so each
            // one is a single distinct string that can be searched for and replaced as a whole.
            text4.Text = "$:TransportCode:$";

            sharedStringItem3.Append(text4);

            SharedStringItem sharedStringItem4 = new SharedStringItem();
            Text text5 = new Text();
            text5.Text = "$:Model:$";

            sharedStringItem4.Append(text5);

            SharedStringItem sharedStringItem5 = new SharedStringItem();
            Text text6 = new Text();
            text6.Text = "$:Number:$";

            sharedStringItem5.Append(text6);

            SharedStringItem sharedStringItem6 = new SharedStringItem();
            Text text7 = new Text();
            text7.Text = "$:startTime:$";

            sharedStringItem6.Append(text7);

            SharedStringItem sharedStringItem7 = new SharedStringItem();
            Text text8 = new Text();
            text8.Text = "$:EndTime:$";

            sharedStringItem7.Append(text8);

            SharedStringItem sharedStringItem8 = new SharedStringItem();
            Text text9 = new Text();
            text9.Text = "$:TotalDuration:$";

            sharedStringItem8.Append(text9);

            // Variable names skip numbers here and further on, but names play no part in the
            // result; position comes only from the order of the Append calls below.
            SharedStringItem sharedStringItem10 = new SharedStringItem();
            Text text11 = new Text();
            text11.Text = "$:EngineSerial:$";

            sharedStringItem10.Append(text11);

            SharedStringItem sharedStringItem11 = new SharedStringItem();
            Text text12 = new Text();
            text12.Text = "$:EnginePart:$";

            sharedStringItem11.Append(text12);

            SharedStringItem sharedStringItem12 = new SharedStringItem();
            Text text13 = new Text();
            text13.Text = "$:ClutchSerial:$";

            sharedStringItem12.Append(text13);

            SharedStringItem sharedStringItem13 = new SharedStringItem();
            Text text14 = new Text();
            text14.Text = "$:ClutchPart:$";

            sharedStringItem13.Append(text14);

            SharedStringItem sharedStringItem14 = new SharedStringItem();
            Text text15 = new Text();
            text15.Text = "$:ClutchPrSerial:$";

            sharedStringItem14.Append(text15);

            SharedStringItem sharedStringItem15 = new SharedStringItem();
            Text text16 = new Text();
            text16.Text = "$:ClutchPrPart:$";

            sharedStringItem15.Append(text16);

            // This token and the next four entries finish the placeholder group, which ends at
            // index 16 with the starter part token.
            SharedStringItem sharedStringItem17 = new SharedStringItem();
            Text text18 = new Text();
            text18.Text = "$:GearboxSerial:$";

            sharedStringItem17.Append(text18);

            SharedStringItem sharedStringItem35 = new SharedStringItem();
            Text text36 = new Text();
            text36.Text = "$:GearboxPart:$";

            sharedStringItem35.Append(text36);

            SharedStringItem sharedStringItem49 = new SharedStringItem();
            Text text50 = new Text();
            text50.Text = "$:StarterSerial:$";

            sharedStringItem49.Append(text50);

            SharedStringItem sharedStringItem52 = new SharedStringItem();
            Text text53 = new Text();
            text53.Text = "$:StarterPart:$";

            sharedStringItem52.Append(text53);

            // From here on the entries are literal sample values rather than tokens; this one is
            // appended eighteenth, so cells point to it with index 17.
            SharedStringItem sharedStringItem58 = new SharedStringItem();
            Text text59 = new Text();
            text59.Text = "tr-1";

            sharedStringItem58.Append(text59);

            SharedStringItem sharedStringItem70 = new SharedStringItem();
            Text text71 = new Text();
            text71.Text = "model T";

            sharedStringItem70.Append(text71);

            SharedStringItem sharedStringItem72 = new SharedStringItem();
            Text text73 = new Text();
            text73.Text = "ser-1234-5678-90";

            sharedStringItem72.Append(text73);

            SharedStringItem sharedStringItem73 = new SharedStringItem();
            Text text74 = new Text();
            text74.Text = "m-0123";

            sharedStringItem73.Append(text74);

            SharedStringItem sharedStringItem74 = new SharedStringItem();
            Text text75 = new Text();
            text75.Text = "c-098-765";

            sharedStringItem74.Append(text75);

            SharedStringItem sharedStringItem76 = new SharedStringItem();
            Text text77 = new Text();
            text77.Text = "mc-098-765";

            sharedStringItem76.Append(text77);

            SharedStringItem sharedStringItem77 = new SharedStringItem();
            Text text78 = new Text();
            text78.Text = "scp-000123";

            sharedStringItem77.Append(text78);

            SharedStringItem sharedStringItem78 = new SharedStringItem();
            Text text79 = new Text();
            text79.Text = "mcp-0001234";

            sharedStringItem78.Append(text79);

            SharedStringItem sharedStringItem79 = new SharedStringItem();
            Text text80 = new Text();
            text80.Text = "sg-01-02-03";

            sharedStringItem79.Append(text80);

            SharedStringItem sharedStringItem85 = new SharedStringItem();
            Text text86 = new Text();
            text86.Text = "mg-023-034";

            sharedStringItem85.Append(text86);

            SharedStringItem sharedStringItem97 = new SharedStringItem();
            Text text98 = new Text();
            text98.Text = "ss-09-87-65";

            sharedStringItem97.Append(text98);

            // Last sample value, appended twenty-ninth, so its index is 28, the highest index any
            // shared string cell can use with this table.
            SharedStringItem sharedStringItem104 = new SharedStringItem();
            Text text105 = new Text();
            text105.Text = "ms-009-008-007";

            sharedStringItem104.Append(text105);

            // The order of these calls sets every index. For example, the model token is appended
            // third, so a cell whose value is 2 shows it. Reordering these lines changes the text
            // shown by existing cells without any error.
            sharedStringTable2.Append(sharedStringItem2);
            sharedStringTable2.Append(sharedStringItem3);
            sharedStringTable2.Append(sharedStringItem4);
            sharedStringTable2.Append(sharedStringItem5);
            sharedStringTable2.Append(sharedStringItem6);
            sharedStringTable2.Append(sharedStringItem7);
            sharedStringTable2.Append(sharedStringItem8);
            sharedStringTable2.Append(sharedStringItem10);
            sharedStringTable2.Append(sharedStringItem11);
            sharedStringTable2.Append(sharedStringItem12);
            sharedStringTable2.Append(sharedStringItem13);
            sharedStringTable2.Append(sharedStringItem14);
            sharedStringTable2.Append(sharedStringItem15);
            sharedStringTable2.Append(sharedStringItem17);
            sharedStringTable2.Append(sharedStringItem35);
            sharedStringTable2.Append(sharedStringItem49);
            sharedStringTable2.Append(sharedStringItem52);
            sharedStringTable2.Append(sharedStringItem58);
            sharedStringTable2.Append(sharedStringItem70);
            sharedStringTable2.Append(sharedStringItem72);
            sharedStringTable2.Append(sharedStringItem73);
            sharedStringTable2.Append(sharedStringItem74);
            sharedStringTable2.Append(sharedStringItem76);
            sharedStringTable2.Append(sharedStringItem77);
            sharedStringTable2.Append(sharedStringItem78);
            sharedStringTable2.Append(sharedStringItem79);
            sharedStringTable2.Append(sharedStringItem85);
            sharedStringTable2.Append(sharedStringItem97);
            sharedStringTable2.Append(sharedStringItem104);

            // Assigning the table here sets it as the part's root element; until this line runs,
            // the items built above are not attached to the part.
            sharedStringTablePart1.SharedStringTable = sharedStringTable2;
        }

        // Sets the package properties of the document.
        private void SetPackageProperties(OpenXmlPackage document)
        {
            // The creation stamp is a fixed literal rather than the current clock, so every
            // generated document carries the same value. RoundtripKind keeps the trailing Z, so
            // the parsed DateTime has Kind Utc.
            document.PackageProperties.Created = System.Xml.XmlConvert.ToDateTime("2019-01-01T00:00:00Z", System.Xml.XmlDateTimeSerializationMode.RoundtripKind);
        }

        // Gets the Stream from a base64 encoded string
        private Stream GetBinaryDataStream(string base64String)
        {
            // Convert.FromBase64String decodes the whole string into memory before the stream is
            // made, and throws on a null argument or text that is not valid base64. The
            // MemoryStream starts at position 0, cannot grow past the decoded bytes, and is owned
            // by the caller, who should dispose it.
            return new MemoryStream(Convert.FromBase64String(base64String));
        }
    }
}
