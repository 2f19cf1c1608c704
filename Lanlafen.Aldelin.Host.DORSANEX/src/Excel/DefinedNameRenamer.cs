/*
 * Rewrites placeholder column and sheet names in the formula text of every workbook-level defined
 * name, then saves the workbook part; a workbook without a DefinedNames element is left unchanged.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
    public class DefinedNameRenamer
    {
        private readonly FormulaTextRenamer formulaRenamer;

        public DefinedNameRenamer(Func<string, string> renamer)
        {
            formulaRenamer = new FormulaTextRenamer(renamer);
        }

        public void UpdateDefinedNameLocalizations(SpreadsheetDocument document)
        {
            DefinedNames definedNames = document.WorkbookPart.Workbook.DefinedNames;
            if (definedNames is null) return;
            foreach (DefinedName definedName in definedNames.Cast<DefinedName>())
            {
                // Columns are rewritten before pages, matching the order used for cell and chart
                // formulas.
                definedName.Text = formulaRenamer.UpdateColumnNames(definedName.Text);
                definedName.Text = formulaRenamer.UpdatePageNames(definedName.Text);
            }

            document.WorkbookPart.RootElement?.Save();
        }
    }
}
