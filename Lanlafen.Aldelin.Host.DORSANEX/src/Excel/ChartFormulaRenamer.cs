/*
 * Rewrites placeholder sheet and table-column names inside formula text stored in worksheets and
 * in every part reachable from them, delegating the string rewriting to a FormulaTextRenamer built
 * from the caller's renaming function. UpdateAllFormulaLocalizations walks each worksheet part and
 * its descendant parts, rewriting every "f" leaf element and the text links of drawing shapes.
 * UpdateChartSeriesLocalizations follows a fixed element path in each chart part to rewrite only
 * series-name references. In both, column placeholders are replaced before page placeholders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using Charts = DocumentFormat.OpenXml.Drawing.Charts;
using Drawing = DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
    public class ChartFormulaRenamer
    {
        /// <summary>
        /// Local names of the chart-type elements that can sit under plotArea; only series under
        /// these are visited.
        /// </summary>
        private readonly string[] possibleChartTags = new[] { "areaChart", "area3DChart", "lineChart", "line3DChart", "stockChart", "radarChart", "scatterChart", "pieChart", "pie3DChart", "doughnutChart", "barChart", "bar3DChart", "ofPieChart", "surfaceChart", "surface3DChart", "bubbleChart" };
        private readonly FormulaTextRenamer formulaRenamer;

        public ChartFormulaRenamer(Func<string, string> renamer)
        {
            formulaRenamer = new FormulaTextRenamer(renamer);
        }

        /// <summary>
        /// Matches direct children only, by local name regardless of namespace; it also returns
        /// false when the first match is not of type T.
        /// </summary>
        private bool TryGetElement<T>(OpenXmlElement element, string localName, out T result) where T : OpenXmlElement
        {
            result = element.Elements().FirstOrDefault(el => el.LocalName == localName) as T;
            return result != null;
        }

        private bool TryGetElement(OpenXmlElement element, string localName, out OpenXmlElement result)
        {
            result = element.Elements().FirstOrDefault(el => el.LocalName == localName);
            return result != null;
        }

        private IEnumerable<OpenXmlElement> GetElements(OpenXmlElement element, string localName) =>
            element.Elements().Where(el => el.LocalName == localName);

        /// <summary>
        /// Recursive search of every descendant level; Union removes repeated elements from the
        /// combined result.
        /// </summary>
        private IEnumerable<T> GetAllElements<T>(OpenXmlElement element, params string[] localNames) where T : OpenXmlElement =>
            element.Elements().Where(el => localNames.Contains(el.LocalName) && el is T).Cast<T>()
                .Union(element.Elements().SelectMany(se => this.GetAllElements<T>(se, localNames)));

        IEnumerable<OpenXmlElement> GetAllElements(OpenXmlElement element, params string[] localNames) =>
            element.Elements().Where(el => localNames.Contains(el.LocalName))
                .Union(element.Elements().SelectMany(se => GetAllElements(se, localNames)));

        /// <summary>
        /// Collects child parts recursively through the relationship tree, with Union dropping
        /// repeated parts.
        /// </summary>
        private IEnumerable<OpenXmlPart> GetAllParts(OpenXmlPart part) =>
            part.Parts.Select(prt => prt.OpenXmlPart).Union(part.Parts.SelectMany(prt => GetAllParts(prt.OpenXmlPart)));

        public void UpdateAllFormulaLocalizations(SpreadsheetDocument document)
        {
            foreach (WorksheetPart worksheetPart in document.WorkbookPart.WorksheetParts)
            {
                var parts = Enumerable.Empty<OpenXmlPart>();
                // The worksheet part itself is included, and parts without a root element are
                // filtered out because the element search starts from RootElement.
                parts = parts.Concat(new[] { worksheetPart }).Union(GetAllParts(worksheetPart))
                    .Where(prt => prt.RootElement != null).ToList();

                // The list is materialized so the tree walk finishes before any formula text is
                // changed.
                var t1 = parts.SelectMany(prt => GetAllElements<OpenXmlLeafTextElement>(prt.RootElement, "f")).ToList();
                foreach (var formulaElement in t1)
                {
                    string f = formulaElement.Text;
                    f = formulaRenamer.UpdateColumnNames(f);
                    formulaElement.Text = formulaRenamer.UpdatePageNames(f);
                }

                var t2 = parts.SelectMany(prt => GetAllElements(prt.RootElement, "sp")).ToList();
                foreach (var shapeElement in t2)
                {
                    var textLink = string.Empty;
                    StringValue linkValue = null;
                    // Only the chart-drawing and spreadsheet-drawing shape types carry a TextLink;
                    // any other element named "sp" is skipped.
                    switch (shapeElement)
                    {
                        case Drawing.ChartDrawing.Shape shape:
                            linkValue = shape.TextLink;
                            break;
                        case Drawing.Spreadsheet.Shape shape:
                            linkValue = shape.TextLink;
                            break;
                        default:
                            continue;
                    }
                    if (linkValue != null && linkValue.HasValue)
                    {
                        textLink = formulaRenamer.UpdateColumnNames(linkValue.Value);
                        linkValue.Value = formulaRenamer.UpdatePageNames(textLink);
                    }
                }
                // Only the worksheet root is saved here explicitly, not the roots of the
                // descendant parts edited above.
                worksheetPart.RootElement.Save();
            }
        }

        public void UpdateChartSeriesLocalizations(SpreadsheetDocument document)
        {
            foreach (WorksheetPart worksheetPart in document.WorkbookPart.WorksheetParts)
            {
                var chartParts = worksheetPart?.DrawingsPart?.ChartParts;
                if (chartParts != null)
                {
                    foreach (var chartPart in chartParts)
                    {
                        // The path chartSpace/chart/plotArea/<chart type>/ser/tx/strRef/f reaches
                        // the series name reference; charts lacking chart or plotArea are neither
                        // edited nor saved.
                        if (TryGetElement(chartPart.ChartSpace, "chart", out var chartElement) &&
                            TryGetElement(chartElement, "plotArea", out var plotAreaElement))
                        {
                            foreach (var chartTag in possibleChartTags)
                            {
                                foreach (var typedChartElement in GetElements(plotAreaElement, chartTag))
                                {
                                    foreach (var serElement in GetElements(typedChartElement, "ser"))
                                    {
                                        if (TryGetElement(serElement, "tx", out var txElement) &&
                                            TryGetElement(txElement, "strRef", out var strRefElement) &&
                                            TryGetElement(strRefElement, "f", out Charts.Formula formulaElement))
                                        {
                                            var lFormula = formulaElement.Text;
                                            lFormula = formulaRenamer.UpdateColumnNames(lFormula);
                                            formulaElement.Text = formulaRenamer.UpdatePageNames(lFormula);
                                        }
                                    }
                                }
                            }
                            chartPart.RootElement.Save();
                        }
                    }
                }
                worksheetPart.RootElement.Save();
            }
        }
    }
}
