/*
 * Parser that needs no device file system. The listing text is passed to the constructor and
 * returned unchanged by GetLstFileContent, and the null home directory turns off the disk copy.
 * Element widths come from a fixed table instead of the machine.
 */
using System;
using Lanlafen.DORSANEX.Protocols.Heidenhain.Extensions;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    internal class TestVariableParser : VariableParserBase
    {
        protected override string CfgFilePath => string.Empty;
        protected override string LstFileKey => string.Empty;

        internal TestVariableParser(JHMachineInProcess machine) : base(machine, null)
        {
        }

        internal TestVariableParser(JHMachineInProcess machine, string lstFileContent) : this(machine)
        {
            fileContentString = lstFileContent;
        }

        protected override string GetLstFileContent() => fileContentString;

        protected override uint GetDataLength(VariableType elementType)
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
                    // A fixed 240 replaces the string length that the base class asks the machine
                    // for.
                    return 240;
                default:
                    throw new InvalidOperationException($"Unknown type {elementType} to create array items.");
            }
        }
    }
}
