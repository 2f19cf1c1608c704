/*
 * Extracts code/value pairs from program text, either as metatags or as the program's name header.
 * ParseMetatags scans each line for separator-led key=value or key:value fragments and keeps known
 * codes unless validation is skipped; TryParseCpSystemName strips ';' comments and surrounding '%'
 * and whitespace, then takes the first O-number header.
 */
using System.Text.RegularExpressions;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MetatagParser
    {
        /// <summary>
        /// Codes accepted by ParseMetatags when validation is on.
        /// </summary>
        private readonly string[] tags;

        public MetatagParser(string[] tags)
        {
            this.tags = tags;
        }

        public IEnumerable<MetatagModel> ParseMetatags(string programText, bool skipValidation = false)
        {
            Regex mtgRegex = new Regex(@"[;,(]\s*[{]?\S+\b[}]?\s*[=:](\s*[\w#-]*\s*)+");
            Regex sepRegex = new Regex(@"[,;(){}]");

            var result = new Dictionary<string, string>();
            foreach (var line in programText.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var matches = mtgRegex.Matches(line);
                foreach (Match match in matches)
                {
                    var pair = sepRegex.Replace(match.Value, "").Split(new char[] { ':', '=' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToArray();
                    // '|' binds tighter than '&&', so a pair is kept when it has exactly two parts
                    // and either its code is known or validation is skipped; a repeated code keeps
                    // its last value. Example: "(DIAM=12" loses '(' and splits into DIAM and 12.
                    if (pair.Length == 2 && tags.Contains(pair[0]) | skipValidation)
                    {
                        result[pair[0]] = pair[1];
                    }
                }
            }
            return result.Select(x => new MetatagModel { Code = x.Key, Value = x.Value });
        }

        public bool TryParseCpSystemName(string programText, NcSystemNameFormatType formatType, out string cpSystemName)
        {
            cpSystemName = null;
            // Removes each ';' up to and including the next newline, so comment text is not
            // searched for the header.
            Regex rg = new Regex(@"[;].*\n");
            programText = rg.Replace(programText, "");
            programText = programText.Trim('%', ' ', '\t', '\n', '\r');

            Regex regex;

            if (formatType == NcSystemNameFormatType.FieldOnly)
            {
                regex = new Regex(@"\s*[oO]\d+");
            }
            else if (formatType == NcSystemNameFormatType.WellItemSequence)
            {
                regex = new Regex(@"\s*[oO]\d+\s*\(.*?\)", RegexOptions.Singleline);
            }
            else
            {
                return false;
            }

            foreach (Match match in regex.Matches(programText))
            {
                if (match.Success)
                {
                    cpSystemName = match.Value;
                    if (formatType == NcSystemNameFormatType.WellItemSequence && !string.IsNullOrWhiteSpace(cpSystemName))
                    {
                        var bracketIndex = cpSystemName.IndexOf('(');
                        if (bracketIndex > -1)
                        {
                            // Keeps only the text inside the brackets: for "O1234 (PART-A)"
                            // bracketIndex is 6 and length 14, giving Substring(7, 6) = "PART-A".
                            cpSystemName = cpSystemName.Substring(bracketIndex + 1, cpSystemName.Length - bracketIndex - 2);
                        }
                    }
                    return true;
                }
            }

            return false;
        }
    }
}
