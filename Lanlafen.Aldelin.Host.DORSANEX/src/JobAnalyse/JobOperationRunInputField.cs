/*
 * Holds one input field of an operation run: its id, name, indicator name and value as text.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.JobAnalyse;

[JsonExcludeTypeInfo]
public class JobOperationRunInputField
{
    public long Id { get; set; }

    public string Name { get; set; }

    public string IndicatorName { get; set; }

    public string Value { get; set; }
}
