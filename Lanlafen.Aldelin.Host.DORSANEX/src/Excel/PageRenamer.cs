/*
 * Renames workbook sheets whose names are wrapped in the "$" markers, passing the inner text to
 * the caller's renaming function and saving the workbook part.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
    public class PageRenamer
    {
        /// <summary>
        /// FormulaTextRenamer also builds its "'$" and "$'" formula tokens from this prefix.
        /// </summary>
        public readonly static string prefix = "$";
        public readonly static string postfix = "$";

        private readonly Func<string, string> renamer;

        public PageRenamer(Func<string, string> renamer)
        {
            this.renamer = renamer;
        }

        public void UpdatePageLocalizations(SpreadsheetDocument document)
        {
            foreach (var sheet in document.WorkbookPart.Workbook.Sheets.Elements<Sheet>().ToArray())
            {
                var sheetName = sheet.Name.Value;
                if (sheetName.StartsWith(prefix) && sheetName.EndsWith(postfix))
                {
                    // TrimStart and TrimEnd strip every leading and trailing '$', so "$$Data$"
                    // becomes "Data", and a name of just "$" passes an empty string to the
                    // renamer.
                    sheetName = sheetName.TrimStart(prefix.ToCharArray()).TrimEnd(postfix.ToCharArray());
                    sheet.Name.Value = renamer(sheetName);
                }
            }
            document.WorkbookPart.RootElement?.Save();
        }
    }
}
