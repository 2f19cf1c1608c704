/*
 * Renames "$:"…":$" placeholder column names in every table of every worksheet and rewrites column
 * and page placeholders inside calculated column formulas, then saves each table part.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
    public class TableColumnRenamer
    {
        public readonly static string prefix = "$:";
        public readonly static string postfix = ":$";

        private readonly FormulaTextRenamer formulaTextRenamer;
        private readonly Func<string, string> renamer;

        public TableColumnRenamer(Func<string, string> renamer)
        {
            this.renamer = renamer;
            formulaTextRenamer = new FormulaTextRenamer(renamer);
        }

        public void UpdateTablesLocalization(SpreadsheetDocument document)
        {

            // Tables are collected up front from the table definition parts of all worksheets.
            var tables = document.WorkbookPart.WorksheetParts.SelectMany(ws => ws.TableDefinitionParts.Select(tp => tp.Table)).ToArray();

            // As character sets, these trim any leading run of '$' or ':' and any trailing run of
            // ':' or '$', so "$:Qty:$" becomes "Qty".
            var chP = prefix.ToCharArray();
            var chE = postfix.ToCharArray();
            foreach (var table in tables)
            {
                // Children that are not TableColumn instances are skipped by the cast and null
                // filter.
                foreach (var tC in table.TableColumns.Select(c => c as TableColumn).Where(c => c != null))
                {
                    // The check uses the trimmed name, so surrounding spaces do not stop a
                    // placeholder from matching.
                    var name = tC.Name.Value.Trim();
                    if (name.StartsWith(prefix) && name.EndsWith(postfix))
                    {
                        name = renamer(name.TrimStart(chP).TrimEnd(chE));
                        tC.Name.Value = name;
                    }
                    // A calculated formula is rewritten whether or not its column was itself a
                    // placeholder, as it may reference placeholder columns or pages.
                    if (tC.CalculatedColumnFormula != null)
                    {
                        tC.CalculatedColumnFormula.Text = formulaTextRenamer.UpdateColumnNames(tC.CalculatedColumnFormula.Text);
                        tC.CalculatedColumnFormula.Text = formulaTextRenamer.UpdatePageNames(tC.CalculatedColumnFormula.Text);
                    }
                }
                table.Save();
            }

        }
    }
}
