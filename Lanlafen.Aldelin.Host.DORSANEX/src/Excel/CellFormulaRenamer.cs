/*
 * Rewrites the formula text of cells in an Open XML workbook, using a FormulaTextRenamer built
 * from a caller-supplied string delegate. UpdateCellsFormulaLocalization first gathers every cell
 * in every worksheet that has both a formula and a cached value. It then passes the whole list
 * through the column-name step and, after that, the page-name step; each step replaces the formula
 * text in place. Finally it saves the workbook root element.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
    /// <summary>
    /// Ренамер формул в ячейках.
    /// </summary>
    public class CellFormulaRenamer
    {
        /// <summary>
        /// Built once from the constructor's delegate and shared by both renaming passes.
        /// </summary>
        private readonly FormulaTextRenamer formulaRenamer;

        /// <summary> Обновляет локализацию формулы ячейки </summary>
        /// <param name="document">Файл для обработки</param>
        public void UpdateCellsFormulaLocalization(SpreadsheetDocument document)
        {
            // A cell with a formula but no cached CellValue is left out and keeps its formula text
            // unchanged.
            List<Cell> formulaCells = document.WorkbookPart.WorksheetParts
                .SelectMany(part => part.Worksheet.Elements<SheetData>())
                .SelectMany(x => x.Elements<Row>())
                .SelectMany(row => row.Elements<Cell>())
                .Where(cell => cell.CellFormula != null)
                .Where(cell => cell.CellValue != null).ToList();

            UpdateColumnNames(formulaCells);

            UpdatePageNames(formulaCells);

            document.WorkbookPart.RootElement?.Save();

        }

        private void UpdateColumnNames(List<Cell> formulaCells)
        {
            foreach (var formulaCell in formulaCells)
                formulaCell.CellFormula.Text = formulaRenamer.UpdateColumnNames(formulaCell.CellFormula.Text);
        }

        private void UpdatePageNames(List<Cell> formulaCells)
        {
            foreach (var formulaCell in formulaCells)
                formulaCell.CellFormula.Text = formulaRenamer.UpdatePageNames(formulaCell.CellFormula.Text);
        }

        /// <summary> Инициализирует ренамер ячеек </summary>
        /// <param name="renamer">Ренамер</param>
        public CellFormulaRenamer(Func<string, string> renamer)
        {
            formulaRenamer = new FormulaTextRenamer(renamer);
        }
    }
}
