/*
 * A reason name with an optional color and comment.
 */
namespace Lanlafen.DORSANEX.Host.Contracts.Data.JobAnalysis;

public class Reason
{
	public string? Name { get; set; }

	public string? Color { get; set; }

	public string? Comment { get; set; }
}
