/*
 * Describes one named input field of an operation run, with an optional indicator name and a value
 * kept as text.
 */
using System.Text.Json.Serialization;

namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis;

[JsonExcludeTypeInfo]
public class JobOperationRunInputField
{
	public long Id { get; set; }

	public string? Name { get; set; }

	public string? IndicatorName { get; set; }

	public string? Value { get; set; }
}
