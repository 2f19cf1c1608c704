/*
 * Keeps per-document calculation-chain state in static dictionaries keyed by the
 * SpreadsheetDocument instance, so each open workbook has its own cache until CloseScope drops it.
 * AddCellToCalcChain first calls EnsureCalcChainIsloaded, which loads the workbook's calculation
 * chain part or creates an empty one and indexes its existing cells by a "sheetId.cellRef" key. It
 * then resolves the worksheet's sheet id and appends a calculation cell only when that key is not
 * already present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
    public static class CalcChainHelper
    {
        static Dictionary<SpreadsheetDocument, bool> calcChainIsLoaded = new Dictionary<SpreadsheetDocument, bool>();
        static Dictionary<SpreadsheetDocument, CalculationChainPart> calcChain = new Dictionary<SpreadsheetDocument, CalculationChainPart>();
        static Dictionary<SpreadsheetDocument, Dictionary<Worksheet, DocumentFormat.OpenXml.UInt32Value>> workSheetIndexesCache = new Dictionary<SpreadsheetDocument, Dictionary<Worksheet, DocumentFormat.OpenXml.UInt32Value>>();
        static Dictionary<SpreadsheetDocument, Dictionary<string, CalculationCell>> calcCellsCache = new Dictionary<SpreadsheetDocument, Dictionary<string, CalculationCell>>();

        /// <summary>
        /// Must be called once a document is finished with, since the static dictionaries otherwise
        /// hold a reference to it indefinitely.
        /// </summary>
        internal static void CloseScope(SpreadsheetDocument document)
        {
            calcChainIsLoaded.Remove(document);
            calcChain.Remove(document);
            workSheetIndexesCache.Remove(document);
            calcCellsCache.Remove(document);
        }

        /// <summary>
        /// Both inner caches are created before the early return below, so AddCellToCalcChain can
        /// index them even when the chain part was cached by an earlier call.
        /// </summary>
        static void EnsureCalcChainIsloaded(SpreadsheetDocument document)
        {
            Dictionary<string, CalculationCell> calcCells;
            var resultCalcCells = calcCellsCache.TryGetValue(document, out calcCells);
            if (!resultCalcCells)
            {
                calcCells = new Dictionary<string, CalculationCell>();
                calcCellsCache.Add(document, calcCells);
            }

            Dictionary<Worksheet, DocumentFormat.OpenXml.UInt32Value> workSheetIndexes;
            var resultWorkSheetIndexes = workSheetIndexesCache.TryGetValue(document, out workSheetIndexes);
            if (!resultWorkSheetIndexes)
            {
                workSheetIndexes = new Dictionary<Worksheet, DocumentFormat.OpenXml.UInt32Value>();
                workSheetIndexesCache.Add(document, workSheetIndexes);
            }


            if (calcChain.TryGetValue(document, out CalculationChainPart chPr))
                return;
            chPr = document.WorkbookPart.CalculationChainPart;
            if (chPr is null)
            {
                // CommonHelper supplies the relationship id for the new part, and an empty
                // CalculationChain root is attached so the enumeration below sees no cells.
                chPr = document.WorkbookPart.AddNewPart<CalculationChainPart>(CommonHelper.GetNew_rId(document));
                chPr.CalculationChain = new CalculationChain();
            }
            calcChain.Add(document, chPr);
            foreach (var cal in chPr.CalculationChain.Elements<CalculationCell>())
            {
                // The key format must match the one built in AddCellToCalcChain, e.g. sheet id 2
                // and cell B5 give "2.B5".
                var id = $"{cal.SheetId.Value}.{cal.CellReference.Value}";
                calcCellsCache[document][id] = cal;
            }
            calcChainIsLoaded[document] = true;
        }

        public static void AddCellToCalcChain(SpreadsheetDocument document, Worksheet sheet, string cellReference)
        {
            EnsureCalcChainIsloaded(document);
            DocumentFormat.OpenXml.UInt32Value index;
            // The sheet id is found by matching the Sheet entry whose relationship id equals that
            // of the worksheet's part; First throws InvalidOperationException if no entry matches.
            if (!(workSheetIndexesCache[document].TryGetValue(sheet, out index)))
            {
                index = document.WorkbookPart.Workbook.Sheets.Cast<Sheet>().First(sh => (string)sh.Id == document.WorkbookPart.GetIdOfPart(sheet.WorksheetPart)).SheetId;
                workSheetIndexesCache[document].Add(sheet, index);
            }
            // Despite its name, this flag is true when the chain currently holds no cells.
            var notIsEmpty = calcChain[document].CalculationChain.Elements<CalculationCell>().Count() == 0;
            CalculationCell cellWithSheetIdAndNEwLevel;
            var id = $"{((uint)index)}.{cellReference}";
            if (!calcCellsCache[document].TryGetValue(id, out cellWithSheetIdAndNEwLevel))
            {
                // A cell appended to an empty chain is flagged NewLevel, while later cells are
                // appended without it; a key already in the cache leaves the chain untouched.
                if (!notIsEmpty)
                {
                    cellWithSheetIdAndNEwLevel =
                        new CalculationCell() { CellReference = cellReference, SheetId = (int)(uint)index };
                }
                else
                {
                    cellWithSheetIdAndNEwLevel = new CalculationCell()
                    { CellReference = cellReference, SheetId = (int)(uint)index, NewLevel = true };
                }
                calcChain[document].CalculationChain.Append(cellWithSheetIdAndNEwLevel);
                calcCellsCache[document].Add(id, cellWithSheetIdAndNEwLevel);
            }
        }
    }
}
