/*
 * Name and formula pair, marked Obsolete with a message pointing to ValueContent.
 */
using System;

namespace DORSANEX.Kpi.Contracts;

[Obsolete("Use ValueContent instead")]
public class VariableFormula
{
    public string Name { get; set; }
    public string Formula { get; set; }
}
