/*
 * Extension and static helpers over Open XML SDK spreadsheets. They find a worksheet by name
 * through the workbook's relationship id, get or create its SheetData, add a new sheet part, place
 * an AutoFilter after the sheet data, step a column letter sequence, and pick child elements by
 * local name. GetSheetByName feeds GetSheetData and SetAutoFilter, and CreateSheet takes its new
 * relationship id from CommonHelper.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
    public static class SheetHelper
    {
        private const string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// Returns the first SheetData child. When there is none, it appends an empty one, so
        /// reading can change the worksheet.
        /// </summary>
        public static SheetData GetSheetData(this Worksheet sheet)
        {
            var sheetData = sheet.Elements<SheetData>().FirstOrDefault();
            if (sheetData == null)
            {
                sheetData = new SheetData();
                sheet.Append(sheetData);
            }

            return sheetData;
        }

        public static SheetData GetSheetData(SpreadsheetDocument document, string sheetName)
        {
            var sheet = GetSheetByName(document, sheetName);
            return GetSheetData(sheet);
        }

        public static Worksheet GetSheetByName(this SpreadsheetDocument document, string name)
        {
            // Returns null when no Sheet entry has this name or the related part is not a
            // WorksheetPart.
            var relationshipId = document.WorkbookPart.Workbook.Sheets.Elements<Sheet>().FirstOrDefault(s => s.Name == name)?.Id;
            return relationshipId == null ? null : (document.WorkbookPart.GetPartById(relationshipId) as WorksheetPart)?.Worksheet;
        }

        public static WorksheetPart CreateSheet(SpreadsheetDocument document, string sheetName)
        {
            // The new id is one past the largest existing SheetId, so ids 1, 2, 5 give 6. The
            // workbook must already hold at least one sheet for Max to have a value.
            uint sheetId = document.WorkbookPart.Workbook.Sheets.Elements<Sheet>().ToArray().Max(sh => sh.SheetId.Value) + 1;
            var relationType = CommonHelper.GetNew_rId(document);

            var newSheet = new Sheet()
            {
                Name = sheetName,
                SheetId = sheetId,
                Id = relationType,
            };

            // The part is registered under the same relationship id the Sheet entry stores, which
            // is how GetSheetByName later finds it.
            var newWsPart = document.WorkbookPart.AddNewPart<WorksheetPart>(relationType);

            document.WorkbookPart.Workbook.Sheets.Append(newSheet);

            return newWsPart;
        }

        public static void SetAutoFilter(SpreadsheetDocument document, string sheetName, string autoFilterReference)
        {
            var sheet = GetSheetByName(document, sheetName);
            var autoFilter = sheet.GetFirstChild<AutoFilter>();

            // An existing AutoFilter keeps its position and only has its Reference replaced; a new
            // one goes directly after SheetData.
            if (autoFilter == null)
            {
                autoFilter = new AutoFilter();

                var sheetData = GetSheetData(sheet);

                sheet.InsertAfter(autoFilter, sheetData);
            }

            autoFilter.Reference = autoFilterReference;
        }

        public static string GetNextColumnAddress(string address)
        {
            var chars = new StringBuilder(address);
            // Counts like a base-26 odometer from the right: each trailing Z becomes A and carries
            // left, and the first other letter is incremented. "AZ" gives "BA".
            for (int i = (address.Length - 1); i >= 0; i--)
            {
                char curLetter = chars[i];

                if (curLetter == 'Z')
                {
                    chars[i] = alphabet[0];
                    continue; // переходим на следующий кардинал
                }

                //'A' => 'B' //'B' => 'C' ...
                chars[i] = alphabet[alphabet.IndexOf(curLetter) + 1];
                return chars.ToString();
            }

            // Reached only when every letter was Z, so "ZZ" became "AA" and gains a leading A to
            // give "AAA".
            chars.Insert(0, alphabet[0]);
            return chars.ToString();
        }

        public static IEnumerable<OpenXmlElement> GetElements(this OpenXmlElement element, string localName)
        {
            return element.Elements().Where(el => el.LocalName == localName);
        }

        public static bool TryGetElement<T>(this OpenXmlElement element, string localName, out T result) where T : OpenXmlElement
        {
            // Only the first element with this name is checked, so the method returns false both
            // when none exists and when that match is not a T.
            result = element.Elements().FirstOrDefault(el => el.LocalName == localName) as T;

            return result != null;
        }

        public static bool TryGetElement(this OpenXmlElement element, string localName, out OpenXmlElement result)
        {
            result = element.Elements().FirstOrDefault(el => el.LocalName == localName);

            return result != null;
        }
    }
}
