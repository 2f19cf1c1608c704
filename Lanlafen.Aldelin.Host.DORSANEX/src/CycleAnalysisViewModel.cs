/*
 * Gives view models for cycle analysis: a base with id and name, and a derived one adding extra
 * fields.
 */
using DORSANEX.Core.Contracts;
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class CycleAnalysisBaseViewModel : IIdContainer, ICycleAnalysisModel
{
	public long Id { get; set; }

	public string Name { get; set; }
}

public class CycleAnalysisViewModel : CycleAnalysisBaseViewModel, IExtraFieldsModel
{
	public Dictionary<string, object?> ExtraFields { get; set; } = new();
}
