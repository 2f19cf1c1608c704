/*
 * Holds the input shape for cycle-analysis records: an id, a name, and a dictionary of extra
 * fields that starts empty.
 */
using DORSANEX.Core.Contracts;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface ICycleAnalysisInputModel : IIdContainer, IExtraFieldsModel
{
	string Name { get; set; }
}

public class CycleAnalysisInputModel : ICycleAnalysisInputModel
{
	public long Id { get; set; }

	public string Name { get; set; }

	public Dictionary<string, object?> ExtraFields { get; set; } = new();
}
