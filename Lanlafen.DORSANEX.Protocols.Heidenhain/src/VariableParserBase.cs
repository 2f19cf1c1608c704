/*
 * Turns a PLC listing (LST) file into a dictionary of CncVariable entries keyed by name, ignoring
 * case. Subclasses name the configuration file and the key whose line points to the listing. The
 * listing text is loaded once per instance, from memory, a MainLst.cfg copy or the device, and
 * then reused. ParseToCncVariableType walks each regex-matched declaration. A plain declaration
 * becomes one entry, a bracketed one becomes indexed entries, and an IS line becomes prefixed
 * structure members taken from the structure headers. An array length may name a project define or
 * another variable, and that variable's value is then read live from the machine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.CSharp.RuntimeBinder;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    internal abstract class VariableParserBase : ICncVariableParser
    {
        protected JHMachineInProcess machine;
        /// <summary>
        /// Cached listing text; once set it is never fetched again, and the structure offsets taken
        /// from regex matches depend on it staying the same string.
        /// </summary>
        protected string fileContentString;
        /// <summary>
        /// Rebuilt on each GetCncVariables call; GetArrayLength searches it, so only declarations
        /// parsed earlier in the file can supply a length.
        /// </summary>
        private Dictionary<string, CncVariable> cncVariables;
        /// <summary>
        /// Configuration defines keyed in uppercase; the bool is true for quoted string values and
        /// false for integers.
        /// </summary>
        private Dictionary<string, (object, bool)> projectInfo;
        private string lstSavedFilePath;
        protected abstract string CfgFilePath { get; }
        protected abstract string LstFileKey { get; }

        /// <summary>
        /// Logs in with the PLC password, fetches CfgFilePath and turns the first line containing
        /// LstFileKey into a .LST path. The text is uppercased first, so the key match ignores
        /// case. Example: PLCMAIN = "PLC:\\MAIN.SRC", splits on '=' to the quoted part, the doubled
        /// backslashes collapse, the quotes and comma go, and ChangeExtension gives PLC:\MAIN.LST.
        /// </summary>
        private string GetLstFilePath()
        {
            using (var filesystem = (IJHFileSystem) machine.GetInterface(DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHFILESYSTEM))
            {
                filesystem.LogIn(DNC_ACCESS_MODE.DNC_ACCESS_MODE_PLC, machine.PlcPassword);

                // If no line holds the key, the null-conditional chain yields null and
                // ChangeExtension returns null; a matching line with nothing after '=' throws
                // IndexOutOfRangeException.
                return
                    Path.ChangeExtension(
                        filesystem.ReceiveFile(CfgFilePath, true, true)
                            .EncodeTo(Encoding.ASCII, 0)
                            .ToUpper()
                            .Split(new[] {"\n"}, StringSplitOptions.RemoveEmptyEntries)
                            .FirstOrDefault(x => x.Contains(LstFileKey))
                            ?.DeleteSymbols(" ", "\r")
                            .Split(new[] {"="}, StringSplitOptions.RemoveEmptyEntries)[1]
                            .Replace("\\\\", "\\").DeleteSymbols("\"", ",")
                            ?.ToUpper(), "LST");
            }
        }

        /// <summary>
        /// Parsed once, straight from the cached field, so the listing must already be loaded;
        /// GetCncVariables makes sure of this by loading it before parsing. If parsing throws, the
        /// field stays null and the next call tries again.
        /// </summary>
        private Dictionary<string, (object, bool)> GetProjectInfo() => projectInfo ??
                                                                       (projectInfo = ParseProjectInfo(fileContentString));

        /// <summary>
        /// Each call parses again and returns a new dictionary, but the listing text is fetched
        /// only once.
        /// </summary>
        public Dictionary<string, CncVariable> GetCncVariables() => ParseToCncVariableType(GetLstFileContent());

        /// <summary>
        /// Looks in memory first, then in the MainLst.cfg copy, then on the device. A downloaded
        /// listing is written to disk only when the target directory exists, and deleting that file
        /// makes a new instance download it again.
        /// </summary>
        protected virtual string GetLstFileContent()
        {
            if (this.fileContentString != null) return this.fileContentString;
            if (!string.IsNullOrWhiteSpace(lstSavedFilePath) && File.Exists(lstSavedFilePath))
            {
                this.fileContentString = File.ReadAllText(lstSavedFilePath);
            }
            else
            {
                this.fileContentString = this.ReceiveLstFile();
                if (!string.IsNullOrWhiteSpace(lstSavedFilePath) && Directory.Exists(Path.GetDirectoryName(lstSavedFilePath)))
                {
                    File.WriteAllText(lstSavedFilePath, this.fileContentString);
                }
            }

            return this.fileContentString;
        }

        /// <summary>
        /// GetLstFileContent calls this only while the cache is empty. It logs in again because
        /// GetLstFilePath disposed its own interface, and it fills the cache as well as returning
        /// the text.
        /// </summary>
        protected virtual string ReceiveLstFile()
        {
            if (this.fileContentString == null)
            {
                var lstFilePath = this.GetLstFilePath();
                using (var filesystem = (IJHFileSystem)this.machine.GetInterface(DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHFILESYSTEM))
                {
                    filesystem.LogIn(DNC_ACCESS_MODE.DNC_ACCESS_MODE_PLC, this.machine.PlcPassword);
                    byte[] b = filesystem.ReceiveFile(lstFilePath, true, true);
                    this.fileContentString = b.EncodeTo(Encoding.ASCII, 0);
                }
            }

            return this.fileContentString;
        }

        private Dictionary<string, CncVariable> ParseToCncVariableType(string fileContent)
        {
            // A declaration line has two or more leading spaces, then a listed type letter or IS
            // with address digits, then a second number. Optional #define and /x flags follow, and
            // then a name of at least three word characters. Structure headers look like MyType
            // w:16 MY.DEF : 3.
            var variableRegex = new Regex(" {2,}([B,D,M,W,S,K]|(IS)){1}\\d+ +\\d+( #define )*( */[a-z])* *\\w{3,}.*");
            var structureRegex = new Regex("\\w*\\s*w:\\d*\\s*\\S*(.DEF|.def)\\s*:\\s*\\d*");

            var variableDeclarations = variableRegex.Matches(fileContent);
            var structureDeclarations = structureRegex.Matches(fileContent);

            cncVariables = new Dictionary<string, CncVariable>(StringComparer.InvariantCultureIgnoreCase);

            foreach (Match variableDeclaration in variableDeclarations)
            {
                // Example: "  W20  2 MyWord [4]" gives the tokens W20, 2, MyWord and [4].
                var infoStrings = new Queue<string>(variableDeclaration.Value.Replace("\r", "")
                    .Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries));

                // The type is the letters of the first token, matched ignoring case: W20 gives W,
                // IS100 gives IS.
                var varType = (VariableType) Enum.Parse(typeof(VariableType),
                    new string(infoStrings.Peek().Where(char.IsLetter).ToArray()), true);

                // If AddStructureType throws InvalidOperationException, for an unknown structure
                // type or a member type with no width, the rest of that structure is dropped but
                // members already added remain.
                if (varType == VariableType.IS)
                {
                    try
                    {
                        AddStructureType(infoStrings, structureDeclarations);
                    }
                    catch (InvalidOperationException)
                    {
                        // Unknown structure type, so only this structure is skipped.
                    }
                    continue;
                }

                // The address is the first token without its letter: W20 gives 20.
                var address = uint.Parse(infoStrings.Dequeue().Substring(1));
                // The name is picked by a predicate that needs a letter and rejects '#' and '/';
                // the tokens left in the queue become AdditionalInfo.
                var varName = infoStrings.GetStringFromQueue(x =>
                    x.Any(char.IsLetter) && !x.Contains('#') && !x.Contains("/"));
                var concatedInfo = string.Join(" ", infoStrings);

                if (concatedInfo.Contains('[') && concatedInfo.Contains(']'))
                {
                    // Brackets count only when there is no ';' or the ']' comes before the first
                    // ';', so brackets inside a trailing ';' comment leave the variable scalar.
                    if ((concatedInfo.Contains(';') &&
                         concatedInfo.IndexOf(']') < concatedInfo.IndexOf(';')) ||
                        !concatedInfo.Contains(';'))
                    {
                        // "MyWord [4]" gives the text 4, which parses directly; a name such as
                        // [NUM_ITEMS] goes to GetArrayLength instead.
                        var indexBegin = concatedInfo.IndexOf('[') + 1;
                        var arrayLengthVarName = concatedInfo.Substring(indexBegin,
                            concatedInfo.IndexOf(']') - indexBegin);

                        // try blocks ensure, that if cncVariableParser cache requests will be created, 
                        // so there wont be any exceptions raising
                        try
                        {
                            if (!uint.TryParse(arrayLengthVarName, out uint arrayLength))
                                arrayLength = this.GetArrayLength(arrayLengthVarName);
                            if (arrayLength > 0)
                                this.AddArrayItems(varName, varType, address, arrayLength);
                        }
                        catch
                        {
                            // ignored
                        }

                        // A bracketed declaration never falls through to the scalar entry, even
                        // after a zero length or a failed lookup.
                        continue;
                    }
                }

                // A duplicate name keeps the first declaration; the leftover tokens are kept so
                // that GetArrayLength can search them.
                if (!cncVariables.ContainsKey(varName))
                    cncVariables.Add(varName, new CncVariable(machine, varName, varType, address, concatedInfo));
            }

            return cncVariables;
        }

        /// <summary>
        /// Example: the tokens IS100, 7, S1, MyType[2] give start address 100, name S1, type MyType
        /// and length 2; the second token is discarded.
        /// </summary>
        private void AddStructureType(Queue<string> infoStrings, MatchCollection structureDeclarations)
        {
            var startAddress = uint.Parse(infoStrings.Dequeue().Substring(2));
            infoStrings.Dequeue();

            var structureName = infoStrings.GetStringFromQueue(x =>
                x.Any(char.IsLetter) && !x.Contains('#') && !x.Contains("/"));
            var structureType = infoStrings.GetStringFromQueue(x =>
                x.Any(char.IsLetter) && !x.Contains('#') && !x.Contains("/"));

            var isArray = true;
            string lengthValueString = null;

            try
            {
                // check type declaration [n] (n - array length) 'IS mytype[n]' or '[n] IS mytype'
                if (structureType.Contains('[') && structureType.Contains(']'))
                {
                    // For MyType[2], indBegin is 7 and indEnd is 8 - 7 = 1, so the length text is
                    // "2" and the type becomes MyType.
                    var indBegin = structureType.IndexOf('[') + 1;
                    var indEnd = structureType.IndexOf(']') - indBegin;
                    lengthValueString = structureType.Substring(indBegin, indEnd);
                    structureType = structureType.Substring(0, indBegin - 1);
                }
                else
                {
                    // Otherwise a separate token such as [2] is sought, and dropping its first and
                    // last characters gives 2; a token of [] or no such token means a single
                    // instance.
                    var maybeWeSkippingLength =
                        infoStrings.GetStringFromQueue(x =>
                            x.Contains('[') && x.Contains(']') && !x.Contains('#') && !x.Contains("/"));
                    if (maybeWeSkippingLength?.Length > 0 && maybeWeSkippingLength.Length - 2 > 0)
                        lengthValueString = maybeWeSkippingLength.Substring(1, maybeWeSkippingLength.Length - 2);
                    else
                        isArray = false;
                }
            }
            catch
            {
                isArray = false; // its not an array or incorrect structure type
            }

            if (isArray) // structure array defined in PLC code
            {
                // A length that is not a number is resolved through GetArrayLength; if that
                // throws, nothing from this structure is added.
                if (!uint.TryParse(lengthValueString, out uint arrayLength))
                {
                    try
                    {
                        arrayLength = GetArrayLength(lengthValueString);
                    }
                    catch
                    {
                        return;
                    }
                }

                // Elements S1[0]., S1[1]. and so on follow each other: with w:16 and start 100,
                // S1[1] begins at 116.
                for (var arrIndex = 0; arrIndex < arrayLength; arrIndex++)
                {
                    AddStructureElements(
                        $"{structureName}[{arrIndex}].",
                        structureType,
                        startAddress,
                        structureDeclarations,
                        out uint weightOfStructure);
                    startAddress += weightOfStructure;
                }
            }
            else // single structure defined
            {
                AddStructureElements(
                    structureName + ".",
                    structureType,
                    startAddress,
                    structureDeclarations,
                    out _);
            }
        }

        /// <summary>
        /// Adds one entry per member line of structType, each at startAddress plus its offset.
        /// Example: with prefix S1. and start 100, the line "count W 4" gives S1.count at 104, and
        /// "vals B 8 [3]" gives S1.vals[0] to [2] at 108 to 110.
        /// </summary>
        private void AddStructureElements(string structName,
            string structType,
            uint startAddress,
            MatchCollection structureDeclarations,
            out uint structureWeight)
        {
            var structureInfos = new Queue<string>(
                SelectStructureContent(structType, structureDeclarations, out uint structWeight));
            structureWeight = structWeight;

            foreach (var element in structureInfos)
            {
                // A line with " w:" (the next structure header), or one containing both Project
                // and Info, ends the member list, so later lines are not read as members.
                if (element.Contains(" w:") || (element.CaseInsensitiveContains("Project", StringComparison.CurrentCultureIgnoreCase)
                                                && element.CaseInsensitiveContains("Info", StringComparison.CurrentCultureIgnoreCase)))
                    return;

                var parts = element.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
                var elementName = structName + parts[0];
                // An unknown type name makes Enum.Parse throw ArgumentException, and a line with
                // fewer than three parts throws IndexOutOfRangeException.
                var elementType = (VariableType) Enum.Parse(typeof(VariableType), parts[1], true);
                var elementAddress = uint.Parse(parts[2]) + startAddress;

                if (parts.Length > 3 && parts[3].Contains('[') && parts[3].Contains(']'))
                {
                    var arrayLength = uint.Parse(parts[3].DeleteSymbols("[", "]"));
                    AddArrayItems(elementName, elementType, elementAddress, arrayLength);
                }
                else
                {
                    AddVariable(CreateVariable(elementName, elementType, elementAddress));
                }
            }
        }

        /// <summary>
        /// Creates name[0] up to name[n-1] at consecutive slots: W at 20 with length 3 gives 20, 22
        /// and 24. S elements step by 1 and never call GetDataLength.
        /// </summary>
        private void AddArrayItems(string elementName, VariableType elementType, uint elementAddress,
            uint arrayLength)
        {
            var elementLength = elementType == VariableType.S ? 1 : GetDataLength(elementType);

            for (var j = 0; j < arrayLength; j++)
            {
                AddVariable(CreateVariable($"{elementName}[{j}]", elementType, elementAddress));
                elementAddress += elementLength;
            }
        }

        /// <summary>
        /// Gives the address step per array element. S asks the machine for its string length; any
        /// other unlisted type, such as K or IS, throws InvalidOperationException.
        /// </summary>
        protected virtual uint GetDataLength(VariableType elementType)
        {
            switch (elementType)
            {
                // Single datatypes - 8 bit
                case VariableType.M:
                    return 1;
                case VariableType.B:
                    return 1;
                // Single datatypes - 16 bit
                case VariableType.W:
                    return 2;
                // Single datatypes - 32 bit
                case VariableType.D:
                    return 4;
                case VariableType.S:
                    return ((IJHDataAccess) machine.GetInterface(DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHDATAACCESS))
                        .StringLength;
                default:
                    throw new InvalidOperationException($"Unknown type {elementType} to create array items.");
            }
        }

        /// <returns>
        /// Content of structure declaration in lst-file as array of strings
        /// </returns>
        /// <param name="structType">Type of structure which should be selected from file</param>
        /// <param name="structureDeclarations">Structure declarations</param>
        /// <param name="structureWeight">Structure size</param>
        private string[] SelectStructureContent(string structType, MatchCollection structureDeclarations,
            out uint structureWeight)
        {
            // Uses the first header whose name matches, ignoring case. For header "MyType w:16
            // MY.DEF : 3" the weight is 16, and SubArray gets start 1, past the header line, and
            // count 16 / 4 = 4.
            for (int i = 0; i < structureDeclarations.Count; i++)
            {
                var structInfoMatch = structureDeclarations[i].Value.Split(new[] {' '},
                    StringSplitOptions.RemoveEmptyEntries);

                if (structInfoMatch[0].ToUpperInvariant() != structType.ToUpperInvariant()) continue;

                structureWeight = uint.Parse(structInfoMatch[1].Substring(structInfoMatch[1].IndexOf(':') + 1));
                var byteWeight = structureWeight / 4;

                // The match Index is an offset into the same cached text the regexes ran on, which
                // is why GetLstFileContent must keep returning that string.
                return GetLstFileContent()
                    .Substring(structureDeclarations[i].Index)
                    .Split(new[] {'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries)
                    .SubArray(1, byteWeight);
            }

            throw new InvalidOperationException($"The lst file does not contain any structure type named '{structType}'");
        }

        /// <summary>
        /// Resolves a length name with any '&amp;' removed. A project define takes priority: an
        /// integer define returns its value, while a quoted one throws ArgumentException. Otherwise
        /// it takes the variable of that name, or the first whose AdditionalInfo contains the name,
        /// and reads its live "Value" property. No match gives 0, and so does a missing property,
        /// because Convert.ToUInt32(null) returns 0.
        /// </summary>
        private uint GetArrayLength(string arrayLengthVarName)
        {
            if (arrayLengthVarName.Contains("&"))
            {
                arrayLengthVarName = arrayLengthVarName.Replace("&", "");
            }

            var upperName = arrayLengthVarName.ToUpperInvariant();

            if (GetProjectInfo().ContainsKey(upperName))
            {
                if (!GetProjectInfo()[upperName].Item2)
                    return Convert.ToUInt32(GetProjectInfo()[upperName].Item1);
                throw new ArgumentException(
                    $"The project info variable '{arrayLengthVarName}' is not represented as an integer.");
            }

            var variable =
                cncVariables.ContainsKey(arrayLengthVarName)
                    ? cncVariables[arrayLengthVarName]
                    : cncVariables.Values.FirstOrDefault(x =>
                        x.AdditionalInfo.CaseInsensitiveContains(upperName, StringComparison.CurrentCultureIgnoreCase));

            if (variable != null)
            {
                return Convert.ToUInt32(variable.Value.propertyList
                    .FirstOrDefault(pr => pr.bstrDescription == "Value")
                    ?.value);
            }

            return 0;
        }

        private void AddVariable(CncVariable variable)
        {
            if (!cncVariables.ContainsKey(variable.Name))
                cncVariables.Add(variable.Name, variable);
        }

        private CncVariable CreateVariable(string name, VariableType type, uint address) =>
            new CncVariable(this.machine, name, type, address);

        /// <summary>
        /// Reads the lines between "Configuration Defines:" and "Used Files:" in uppercase, leaving
        /// out the first one. "MAX_T 20" maps to (20, false) and LBL "AB" maps to ("AB", true). A
        /// repeated name keeps its last value, and a missing marker makes Substring throw.
        /// </summary>
        private Dictionary<string, (object, bool)> ParseProjectInfo(string fileContent)
        {
            var indexBegin = fileContent.IndexOf("Configuration Defines:");
            var indexEnd = fileContent.IndexOf("Used Files:");
            var worldsCollection = new Queue<string>((fileContent.Substring(indexBegin, indexEnd - indexBegin)
                .ToUpperInvariant()
                .Split(new[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries)).SubEnumerable(1));
            var result = new Dictionary<string, (object, bool)>();

            foreach (var currentString in worldsCollection)
            {
                var keyValue = currentString.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);

                result[keyValue[0]] = keyValue[1].Contains('\"')
                    ? (keyValue[1].Replace("\"", ""), true)
                    : (int.Parse(keyValue[1]), false);
            }

            return result;
        }

        /// <summary>
        /// A null driverHomeDir turns off the MainLst.cfg disk copy, as TestVariableParser does.
        /// </summary>
        protected VariableParserBase(JHMachineInProcess machine, string driverHomeDir)
        {
            this.machine = machine;
            lstSavedFilePath = driverHomeDir != null ? Path.Combine(driverHomeDir, "MainLst.cfg") : null;
        }
    }
}
