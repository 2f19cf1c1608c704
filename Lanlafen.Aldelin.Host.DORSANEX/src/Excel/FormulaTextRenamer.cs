/*
 * Replaces placeholder tokens in a formula string using a caller-supplied renaming function, one
 * call per distinct name found.
 */
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
    public class FormulaTextRenamer
    {
        private readonly Func<string, string> renamer;

        public FormulaTextRenamer(Func<string, string> renamer)
        {
            this.renamer = renamer;
        }

        /// <summary>
        /// With PageRenamer.prefix "$", "'$Sales$'!A1" splits on "'$" into "Sales$'!A1", which
        /// yields "Sales"; the token "'$Sales$'" is then replaced by the renamed, trimmed name
        /// wrapped in single quotes.
        /// </summary>
        public string UpdatePageNames(string formulaValue)
        {
            var pagePrefix = "'" + PageRenamer.prefix;
            var formulaPagePostfix = PageRenamer.prefix + "'";
            foreach (var sheetName in formulaValue.Split(new[] { pagePrefix }, StringSplitOptions.RemoveEmptyEntries)
                .Where(p => p.Contains(formulaPagePostfix))
                .Select(p => p.Split(new[] { formulaPagePostfix }, StringSplitOptions.RemoveEmptyEntries)[0]).Distinct()
                .ToArray())
            {
                var newVal = renamer(sheetName).Trim();
                formulaValue = formulaValue.Replace(pagePrefix + sheetName + formulaPagePostfix, "'" + newVal + "'");
            }
            return formulaValue;
        }

        /// <summary>
        /// With "$:" and ":$", "Table1[$:Qty:$]" yields "Qty", and the whole token is replaced by
        /// the untrimmed renamer result, so "Table1[Qty2]" if the renamer returns "Qty2".
        /// </summary>
        public string UpdateColumnNames(string formulaValue)
        {
            foreach (var columnName in formulaValue.Split(new[] { TableColumnRenamer.prefix }, StringSplitOptions.RemoveEmptyEntries)
                .Where(p => p.Contains(TableColumnRenamer.postfix))
                .Select(p => p.Split(new[] { TableColumnRenamer.postfix }, StringSplitOptions.RemoveEmptyEntries)[0]).Distinct()
                .ToArray())
            {
                var newVal = renamer(columnName);

                // Replace rewrites every occurrence, so Distinct keeps the renamer from being
                // called twice for one name.
                formulaValue = formulaValue.Replace(TableColumnRenamer.prefix + columnName + TableColumnRenamer.postfix, newVal);
            }
            return formulaValue;
        }
    }
}
