/*
 * Internal contract yielding CNC variables keyed by string.
 */
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Protocols.Heidenhain
{
    internal interface ICncVariableParser
    {
        Dictionary<string, CncVariable> GetCncVariables();
    }
}
